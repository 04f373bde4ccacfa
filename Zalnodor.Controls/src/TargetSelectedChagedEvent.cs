/*
 * Event arguments for a change of selected target: drive letter, name, GUID and initialized flag
 * are readonly, while Cancel is a writable field that starts false and handlers may set.
 */
using System;

namespace Zalnodor.Controls
{
    /// <summary>
    /// 対象デバイス選択状態が変化したときに通知するイベントパラメータです。
    /// </summary>
    public class TargetSelectedChagedEvent : EventArgs
    {
        public readonly string DriveLetter;
        public readonly string TargetName;
        public readonly string TargetGuid;
        public readonly bool Initialized;


        public bool Cancel;

        public TargetSelectedChagedEvent(string driveLetter, string targetName, string targetGuid , bool initialized)
        {
            DriveLetter = driveLetter;
            TargetName = targetName;
            TargetGuid= targetGuid;
            Initialized = initialized;
        }

    }
}

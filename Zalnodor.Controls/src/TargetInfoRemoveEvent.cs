/*
 * Event arguments reporting the removal of a target, with its name and id as readonly fields set
 * by the constructor.
 */
using System;

namespace Zalnodor.Controls
{
    /// <summary>
    /// 対象デバイス情報の削除を通知するイベント引数パラメータです
    /// </summary>
    public class TargetInfoRemoveEvent : EventArgs
    {
        public readonly string TargetName;
        public readonly string TargetId;

        public TargetInfoRemoveEvent(string targetName, string targetId)
        {
            TargetName = targetName;
            TargetId = targetId;
        }
    }
}

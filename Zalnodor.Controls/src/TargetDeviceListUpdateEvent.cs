/*
 * Event arguments carrying a target's name, GUID and update status, all readonly and set once by
 * the constructor, for handlers that update the stored device information.
 */
using System;

namespace Zalnodor.Controls
{
    /// <summary>
    /// TargetDeviceListのデバイス情報のDB更新を行うデリゲート呼び出しのための
    /// EventArgs定義です。
    /// </summary>
    public class TargetDeviceListUpdateEvent : EventArgs
    {     
        public readonly string TargetName; 
        public readonly string TargetGuid;
        public readonly TargetDeviceListUpdateStatus Status;

        /// <summary>
        /// TargetDeviceListのデバイス情報のDB更新を行うデリゲート呼び出しのための
        /// EventArgsのコンストラクタです。
        /// </summary>
        /// <param name="targetName">ドライブ名</param>
        /// <param name="targetGuid">対象GUID</param>
        /// <param name="status">更新状態</param>
        public TargetDeviceListUpdateEvent(string targetName, string targetGuid,  TargetDeviceListUpdateStatus status)
        {
            TargetName = targetName;
            TargetGuid = targetGuid;
            Status = status;
        }

    }
}

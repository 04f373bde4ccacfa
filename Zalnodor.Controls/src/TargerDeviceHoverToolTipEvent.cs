/*
 * Event arguments carrying, as a readonly field, the name of the target that a tooltip event
 * refers to.
 */
using System;

namespace Zalnodor.Controls
{
    /// <summary>
    /// ToolTipタイマーイベントのイベント引数パラメータです
    /// </summary>
    public class TargerDeviceHoverToolTipEvent : EventArgs
    {
        public readonly string TargetName;

        public TargerDeviceHoverToolTipEvent(string targetName)
        {
            TargetName = targetName;
        }
    }
}

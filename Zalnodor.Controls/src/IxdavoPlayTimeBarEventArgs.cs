using System;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Carries the time, in seconds, where a seek drag on the time bar ended.
    /// </summary>
    public class DragTimeBarEventArgs : EventArgs
    {
        private int _seekTime;

        public DragTimeBarEventArgs(int seekTime)
        {
            this._seekTime = seekTime;
        }
        public int SeekTime
        {
            get
            {
                return this._seekTime;
            }
        }
    }

    /// <summary>
    /// Carries the climax (jump point) time being dragged and the drag phase. A handler sets
    /// Cancel on the final event to keep the old climax.
    /// </summary>
    public class ChangedClimaxTimeEventArgs : EventArgs
    {
        private int _climaxTime;
        private ClimaxTimeChangedAction _action;
        private bool _cancel;

        public ChangedClimaxTimeEventArgs(int climaxTime, ClimaxTimeChangedAction action)
        {
            this._climaxTime = climaxTime;
            this._action = action;
        }
        public int ClimaxTime
        {
            get
            {
                return this._climaxTime;
            }
        }
        public ClimaxTimeChangedAction Action
        {
            get
            {
                return this._action;
            }
        }
        public bool Cancel
        {
            get
            {
                return this._cancel;
            }
            set
            {
                this._cancel = value;
            }
        }
    }

    /// <summary>
    /// Carries the climax playback (intro-skip) length being dragged and the drag phase. A
    /// handler sets Cancel on the final event to keep the old length.
    /// </summary>
    public class ChangedClimaxPlaybackTimeEventArgs : EventArgs
    {
        private int _climaxPlaybackTime;
        private ClimaxTimeChangedAction _action;
        private bool _cancel;

        public ChangedClimaxPlaybackTimeEventArgs(int climaxPlaybackTime, ClimaxTimeChangedAction action)
        {
            this._climaxPlaybackTime = climaxPlaybackTime;
            this._action = action;
        }
        public int ClimaxPlaybackTime
        {
            get
            {
                return this._climaxPlaybackTime;
            }
        }
        public ClimaxTimeChangedAction Action
        {
            get
            {
                return this._action;
            }
        }
        public bool Cancel
        {
            get
            {
                return this._cancel;
            }
            set
            {
                this._cancel = value;
            }
        }
    }

    /// <summary>
    /// Tells whether the climax arrow's hover tooltip is to be shown (true) or hidden (false).
    /// </summary>
    public class ClimaxPositionGaugeHoverEventArgs : EventArgs
    {
        private bool _toolTipDisplayed;

        public ClimaxPositionGaugeHoverEventArgs(bool toolTipDisplayed)
        {
            this._toolTipDisplayed = toolTipDisplayed;
        }
        public bool ToolTipDisplayed
        {
            get
            {
                return this._toolTipDisplayed;
            }
        }
    }
}

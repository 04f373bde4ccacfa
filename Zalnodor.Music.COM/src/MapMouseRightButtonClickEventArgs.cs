/*
 * Carries the chart ID of the point pressed with the right button to OnMouseRightButtonClick
 * handlers.
 */
using System;

namespace Zalnodor.Music.COM
{
    public class MapMouseRightButtonClickEventArgs : System.EventArgs
    {
        public readonly int PointId;

        public MapMouseRightButtonClickEventArgs(int pointId)
        {
            this.PointId = pointId;
        }
    }
}

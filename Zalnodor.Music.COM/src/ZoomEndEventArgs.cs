/*
 * Read-only data for OnZoomEnd: the keyword bubble and label flag that the last ZoomIn stored, or
 * None and false when nothing was pending.
 */
using System;

namespace Zalnodor.Music.COM
{
    public class ZoomEndEventArgs : System.EventArgs
    {
        private IxdavoImpressionMap.KeywordBubbleID _keywordId;

        private bool _showLable;

        public ZoomEndEventArgs(IxdavoImpressionMap.KeywordBubbleID keywordId, bool showLable)
        {
            _keywordId = keywordId;
            _showLable = showLable;
        }

        public IxdavoImpressionMap.KeywordBubbleID KeywordBubbleID
        {
            get
            {
                return _keywordId;
            }
        }

        public bool ShowLable
        {
            get
            {
                return _showLable;
            }
        }


    }
}

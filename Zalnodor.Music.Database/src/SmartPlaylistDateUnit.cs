using System;

namespace Zalnodor.Music.Database
{
        /// <summary>
        /// 日付の単位
        /// </summary>
        [Serializable]
        public enum SmartPlaylistDateUnit
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,

            /// <summary>
            /// 日
            /// </summary>
            Day = 1,

            /// <summary>
            /// 週
            /// </summary>
            Week,

            /// <summary>
            /// 月
            /// </summary>
            Month,
        }
}

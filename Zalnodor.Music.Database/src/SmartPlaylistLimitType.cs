using System;

namespace Zalnodor.Music.Database
{
        /// <summary>
        /// リミットの種類
        /// </summary>
        [Serializable]
        public enum SmartPlaylistLimitType
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,

            /// <summary>
            /// 曲
            /// </summary>
            Songs = 1,

            /// <summary>
            /// 分
            /// </summary>
            Minutes,

            /// <summary>
            /// 時間
            /// </summary>
            Hours,

            /// <summary>
            /// メガバイト
            /// </summary>
            MegaBytes,

            /// <summary>
            /// ギガバイト
            /// </summary>
            GigaBytes,
        }
}

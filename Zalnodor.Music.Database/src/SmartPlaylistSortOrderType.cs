using System;

namespace Zalnodor.Music.Database
{
	          /// <summary>
        /// ソート順の種類
        /// </summary>
        [Serializable]
        public enum SmartPlaylistSortOrderType
        {
            /// <summary>
            /// ランダム
            /// </summary>
            Random = -1,

            /// <summary>
            /// なし
            /// </summary>
            None = 0,

            /// <summary>
            /// ジャンル名
            /// </summary>
            GENRE_NAME = 3,

            /// <summary>
            /// アーティスト名
            /// </summary>
            ARTIST_NAME = 2,

            /// <summary>
            /// アルバム名
            /// </summary>
            ALBUM_NAME = 1,

            /// <summary>
            /// 年
            /// </summary>
            YEAR = 6,

            /// <summary>
            /// 作成日
            /// </summary>
            CREATED = 16,

            /// <summary>
            /// ユーザー評価
            /// </summary>
            USER_RATING = 13,
        }
}

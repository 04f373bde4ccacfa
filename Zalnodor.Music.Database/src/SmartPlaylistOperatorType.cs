using System;

namespace Zalnodor.Music.Database
{
        /// <summary>
        /// 検索条件演算子
        /// </summary>
        [Serializable]
        public enum SmartPlaylistOperatorType
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,

            /// <summary>
            /// 含む
            /// </summary>
            Included,

            /// <summary>
            /// 含まない
            /// </summary>
            NotIncluded,

            /// <summary>
            /// が
            /// </summary>
            Equal,

            /// <summary>
            /// が～でない
            /// </summary>
            NotEqual,

            /// <summary>
            /// を超える
            /// </summary>
            Bigger,

            /// <summary>
            /// 未満
            /// </summary>
            Smaller,

            /// <summary>
            /// 後
            /// </summary>
            After,

            /// <summary>
            /// 前
            /// </summary>
            Before,

            /// <summary>
            /// 直近
            /// </summary>
            Within,

            /// <summary>
            /// 次より大きい任意の数
            /// </summary>
            NotWithin,
        }
}

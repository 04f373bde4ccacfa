using System;

namespace Zalnodor.Music.Database
{
    /// <summary>
    /// カラム種別
    /// </summary>
    [Flags]
    public enum ColumnKindType
    {
        /// <summary>
        /// 通常
        /// </summary>
        Normal = 0,

        /// <summary>
        /// プライマリキー
        /// </summary>
        PrimaryKey = 1,

        /// <summary>
        /// NULL許可
        /// </summary>
        AllowNull = (1 << 1),

        /// <summary>
        /// ワーク
        /// </summary>
        Work = (1 << 3),
    };
}

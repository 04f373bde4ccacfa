using System;

namespace Zalnodor.Music.Database
{
    /// <summary>
    /// 選択肢値
    /// </summary>
    [Serializable]
    public enum SmartPlaylistSelectableValue
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// ピクニック
        /// </summary>
        Picnic,

        /// <summary>
        /// パーティ
        /// </summary>
        Pirty,

        /// <summary>
        /// ポップ
        /// </summary>
        Pop,

        /// <summary>
        /// メランコリック
        /// </summary>
        Melancholy,

        /// <summary>
        /// コンフォート
        /// </summary>
        Comfort,

        /// <summary>
        /// ハイスピード
        /// </summary>
        HighSpeed,

        /// <summary>
        /// スローペース
        /// </summary>
        SlowSpeed,

        /// <summary>
        /// ハード
        /// </summary>
        Hard,


        /// <summary>
        /// MP3
        /// </summary>
        MP3,

        /// <summary>
        /// WMA
        /// </summary>
        WMA,

        /// <summary>
        /// AAC
        /// </summary>
        AAC,

        /// <summary>
        /// WAV
        /// </summary>
        WAV,
    }
}

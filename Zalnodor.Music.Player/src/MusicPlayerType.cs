using Zalnodor.Music.File;

namespace Zalnodor.Music.Player
{
    /// <summary>
    /// 音楽プレイヤーのライブラリタイプ
    /// </summary>
    public enum MusicLibraryType
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Windows Media Player
        /// </summary>
        WindowsMediaPlayer = 1,
        /// <summary>
        /// QuickTime
        /// </summary>
        QuickTime = 2,
    }

    /// <summary>
    /// プレイヤーの再生/停止を表す
    /// </summary>
    public enum PlayState
    {
        /// <summary>
        /// 再生可能なデータではない状態
        /// </summary>
        NotReady = 0,
        /// <summary>
        /// 再生可能
        /// </summary>
        Ready = 1,
        /// <summary>
        /// 再生状態
        /// </summary>
        Playing = 2,
        /// <summary>
        /// ZAP再生状態
        /// </summary>
        ZapPlaying = 3,
        /// <summary>
        /// 停止
        /// </summary>
        Stopped = 4,
        /// <summary>
        /// 一時停止
        /// </summary>
        Paused = 5,
        /// <summary>
        /// ZAP再生の一時停止中
        /// </summary>
        ZapPaused = 6
    }

    /// <summary>
    /// 再生終了の様子
    /// </summary>
    public enum PlaybackStopState
    {
        /// <summary>
        /// 利用者による停止
        /// </summary>
        UserStop = 0,
        /// <summary>
        /// コンテンツ終了による停止
        /// </summary>
        MediaEnded = 1,
    }

    /// <summary>
    /// プレビュープレーヤータイプ
    /// </summary>
    public enum PreviewPlayerType
    {
        /// <summary>
        /// Spelling is part of the public name; renaming changes every caller.
        /// </summary>
        Unkwon = 0,
        WMP = 1,
        QuickTime = 2,
    }
}

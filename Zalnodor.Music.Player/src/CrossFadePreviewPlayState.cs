namespace Zalnodor.Music.Player
{
    /// <summary>
    /// クロスフェード・プレビューの再生状態を表す。
    /// </summary>
    public enum CrossfadePreviewPlayState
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
        /// 再生中
        /// </summary>
        Playing = 2,
        /// <summary>
        /// 一時停止
        /// </summary>
        Pause = 3,
        /// <summary>
        /// 停止
        /// </summary>
        Stop = 4,
    }

    /// <summary>
    /// PreviewPlayerの再生/停止を表す
    /// </summary>
    public enum SoundPreviewPlayState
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
        /// 停止
        /// </summary>
        Stop = 3
    }

    /// <summary>
    /// 再生の終了に伴って発生するイベント識別
    /// </summary>
    public enum CrossfadePreviewStopType
    {
        /// <summary>
        /// 空
        /// </summary>
        Empty = 0,
        /// <summary>
        /// コンテキが終了
        /// </summary>
        MediaEnd = 1,
        /// <summary>
        /// 再生していたコンテキを停止
        /// </summary>
        UserStop = 2,
    }
}

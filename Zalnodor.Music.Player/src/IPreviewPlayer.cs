namespace Zalnodor.Music.Player
{
    /// <summary>
    /// プレビュークラスで使用するインタフェース
    /// </summary>
    internal interface IPreviewPlayer
    {
        /// <summary>
        /// プレビュークラスのタイプ
        /// </summary>
        PreviewPlayerType PlayerType
        {
            // Lets callers tell which player implementation is behind the interface.
            get;
        }

        /// <summary>
        /// リソースの開放
        /// </summary>
        void ReleaseObject();

        #region API

        /// <summary>
        /// 再生
        /// </summary>
        void Play();

        /// <summary>
        /// 再生
        /// </summary>
        void ResumePlay();

        /// <summary>
        /// 停止
        /// </summary>
        void Stop();

        /// <summary>
        /// 一時停止
        /// </summary>
        void Pause();

        /// <summary>
        /// 再生状態のリセット
        /// </summary>
        void Reset();

        /// <summary>
        /// 再生状態
        /// </summary>
        CrossfadePreviewPlayState PlayState
        {
            get;
        }

        /// <summary>
        /// フェードアウト開始時間
        /// </summary>
        int OverlapTime
        {
            // Setting it also recomputes the fade-out start from the duration and the fade-in end.
            get;
            set;
        }

        /// <summary>
        /// マージン時間
        /// </summary>
        int MarginTime
        {
            // Extra seconds a fade-in preview plays after the fade-in end before stopping itself.
            get;
            set;
        }

        /// <summary>
        /// サウンド音量設定
        /// </summary>
        int Volume
        {
            get;
            set;
        }

        /// <summary>
        /// ミュート状態
        /// </summary>
        bool VolumeMute
        {
            get;
            set;
        }

        /// <summary>
        /// プレビュー開始時間 ［Secongs]
        /// </summary>
        double CurrentPosition
        {
            // Seeks past the duration are clamped to it.
            get;
            set;
        }

        /// <summary>
        /// プレビューしている楽曲の時間
        /// </summary>
        double Duration
        {
            // Media duration read when the file is loaded.
            get;
        }

        /// <summary>
        /// ファイルの設定
        /// </summary>
        /// <param name="fileName"></param>
        bool SetFileInfo(string fileName, int overlapTime, bool isFadeIn);

        #endregion
        /// <summary>
        /// 現在位置が変更されたときに発生するイベント
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベント データを格納している <see cref="CrossfadePreviewCurrentPositionChangedEventArgs"/> です。</param>
        event CrossfadeCurrentPositionChangedEventHandler OnCurrentPositionChanged;

        /// <summary>
        /// 再生状態の変更通知に使用するイベント ハンドラを表します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        event CrossfadePlayStateChangedEventHandler OnPlayStateChanged;
    }
}

/*
 * Wraps a hidden Windows Media Player ActiveX control as a crossfade preview player behind
 * IPreviewPlayer. The constructor creates the control and, only if that succeeds, builds a 100 ms
 * timer and subscribes to WMP play-state changes. SetFileInfo must then load a file, which sets
 * IsReady, reads the duration and derives the fade boundaries from the overlap time. Playing,
 * Pause and Ready are announced directly by the calls that cause them, while a stop is announced
 * from the WMP Stopped notification, where a flag set on MediaEnded decides between MediaEnd and
 * UserStop. Timer ticks compare the position with the fade boundaries and publish
 * OnCurrentPositionChanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zalnodor.Music.Player
{
    /// <summary>
    /// Handler signatures for IPreviewPlayer's position and play-state events; the position is the
    /// raw WMP currentPosition in seconds, fractional part kept.
    /// </summary>
    public delegate void CrossfadeCurrentPositionChangedEventHandler(object sender, CrossfadePreviewCurrentPositionChangedEventArgs e);
    public delegate void CrossfadePlayStateChangedEventHandler(object sender, CrossfadePreviewPlayStateChangedEventArgs e);

    /// <summary>
    /// WMPプレビュークラス
    /// </summary>
    internal class PreviewWMP : Control, IPreviewPlayer
    {
        /// <summary>
        /// If creating or initializing the ActiveX control throws COMException, the partly added
        /// control is removed and _IsAvailable stays false. Any other exception is shown in a
        /// message box and also leaves _IsAvailable false.
        /// </summary>
        public PreviewWMP()
        {
            try
            {
                axWindowsMediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
                ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer)).BeginInit();
                Controls.Add(this.axWindowsMediaPlayer);
                ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer)).EndInit();

                // Set last, so a failure in any earlier step leaves the player unavailable.
                _IsAvailable = true;
            }
            catch (COMException)
            {
                if (axWindowsMediaPlayer != null)
                {
                    Controls.Remove(axWindowsMediaPlayer);
                    axWindowsMediaPlayer = null;
                }
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The finally block runs on every path, including the early return in the
                // COMException handler, so the timer and the WMP event hookup exist only when
                // availability was set.
                if (IsAvailable)
                {
                    InitializeWMPWrapper();
                }
            }
        }

        #region 現在位置が変更されたときに発生するイベント
        public event CrossfadeCurrentPositionChangedEventHandler OnCurrentPositionChanged;
        #endregion

        #region 再生状態が変更されたときに発生するイベント
        public event CrossfadePlayStateChangedEventHandler OnPlayStateChanged;
        #endregion

        #region API

        /// <summary>
        /// Seconds of play allowed past the fade-in end before a fade-in preview is stopped; see
        /// UpdateTimer_Tick.
        /// </summary>
        private int _marginTime = 5;

        /// <summary>
        /// WMPプレビュークラスの再生タイプ
        /// </summary>
        public PreviewPlayerType PlayerType
        {
            get { return PreviewPlayerType.WMP; }
        }

        /// <summary>
        /// WMPプレビュークラスの再生状態
        /// </summary>
        public CrossfadePreviewPlayState PlayState
        {
            get { return _playState; }
        }

        /// <summary>
        /// リソースの解放
        /// </summary>
        public void ReleaseObject()
        {
            // Control.Dispose ends in Dispose(true), which detaches and disposes the WMP control.
            Dispose();
        }

        /// <summary>
        /// 再生開始
        /// </summary>
        public void Play()
        {
            // Playing is raised right away instead of waiting for WMP's own Playing transition,
            // which axWindowsMediaPlayer_PlayStateChange ignores.
            axWindowsMediaPlayer.Ctlcontrols.play();
            PlayStateChangedEvent(CrossfadePreviewPlayState.Playing, CrossfadePreviewStopType.Empty);
        }

        /// <summary>
        /// Makes the same calls as Play; resuming relies on play() continuing from where pause()
        /// left the control.
        /// </summary>
        public void ResumePlay()
        {
            axWindowsMediaPlayer.Ctlcontrols.play();
            PlayStateChangedEvent(CrossfadePreviewPlayState.Playing, CrossfadePreviewStopType.Empty);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // No event is raised here: the Stopped transition from WMP reaches
            // axWindowsMediaPlayer_PlayStateChange, which stops the timer and reports Stop.
            if (IsReady)
            {
                axWindowsMediaPlayer.Ctlcontrols.stop();
            }
        }

        /// <summary>
        /// 一時停止
        /// </summary>
        public void Pause()
        {
            // Unlike Play, Pause does nothing when no file is loaded, so no Pause state is
            // announced in that case.
            if (IsReady)
            {
                 axWindowsMediaPlayer.Ctlcontrols.pause();
                PlayStateChangedEvent(CrossfadePreviewPlayState.Pause, CrossfadePreviewStopType.Empty);
            }
        }

        /// <summary>
        /// プレビューしている楽曲の時間
        /// </summary>
        public double Duration
        {
            get { return _duration; }
        }

        /// <summary>
        /// フェードアウト開始時間
        /// </summary>
        public int OverlapTime
        {
            set
            {
                _overlapTime = value;
                // Derived from the current _duration, so SetFileInfo recomputes both boundaries
                // after it has read the new file's duration.
                _fadeOutStartTime = _duration - value;
                _fadeInEndTime = value;
            }

            get { return _overlapTime; }
        }

        /// <summary>
        /// マージン時間
        /// </summary>
        public int MarginTime
        {
            set { _marginTime = value; }
            get { return _marginTime; }
        }

        /// <summary>
        /// 再生状態のリセット
        /// </summary>
        public void Reset()
        {
            // Only the timer is stopped here directly; Stop() acts only when a file is loaded, and
            // the stop notification then comes back through the WMP Stopped transition.
            if (IsAvailable)
            {
                _updateTimer.Stop();
                Stop();
            }
        }

        /// <summary>
        /// サウンド音量設定
        /// </summary>
        public int Volume
        {
            get
            {
                if (IsAvailable)
                {
                    return axWindowsMediaPlayer.settings.volume;
                }
                return 0;
            }
            set
            {
                if (IsAvailable)
                {
                    // Clamped to WMP's 0–100 range, e.g. 150 stores 100 and -5 stores 0;
                    // _orgVolume then holds the level actually applied. When the control is
                    // unavailable, writes are dropped and the getter returns 0.
                    if (value > 100)
                    {
                        axWindowsMediaPlayer.settings.volume = 100;
                    }
                    else if (value < 0)
                    {
                        axWindowsMediaPlayer.settings.volume = 0;
                    }
                    else
                    {
                        axWindowsMediaPlayer.settings.volume = value;
                    }
                    _orgVolume = axWindowsMediaPlayer.settings.volume;
                }
            }
        }

        /// <summary>
        /// ミュート状態
        /// </summary>
        public bool VolumeMute
        {
            get
            {
                if (IsAvailable)
                {
                    return axWindowsMediaPlayer.settings.mute;
                }
                return false;
            }
            set
            {
                // Mute goes straight to the control; when unavailable the getter reports false and
                // writes are dropped.
                if (IsAvailable)
                {
                    axWindowsMediaPlayer.settings.mute = value;
                }
            }
        }

        /// <summary>
        /// プレビュー開始時間 ［Secongs]
        /// </summary>
        public double CurrentPosition
        {
            set
            {
                if (IsReady)
                {
                    // Positions past the end are clamped to the loaded duration, e.g. 300 on a
                    // 240-second file seeks to 240. Nothing happens before a file is loaded, and
                    // the getter then returns 0.
                    if (_duration < value)
                    {
                        axWindowsMediaPlayer.Ctlcontrols.currentPosition = _duration;
                        return;
                    }

                    axWindowsMediaPlayer.Ctlcontrols.currentPosition = value;
                }
            }

            get
            {
                if (IsReady)
                {
                    return axWindowsMediaPlayer.Ctlcontrols.currentPosition;
                }
                return 0;
            }
        }

        /// <summary>
        /// WMPプレビュークラスのファイルの設定
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool SetFileInfo(string filePath, int overlapTime, bool fadeIn)
        {
            bool isSuccess = false;

            // IsReady is cleared before anything else, so a null path, an unavailable control or a
            // failed load all leave the player not ready.
            IsReady = false;
            if (IsAvailable && filePath != null)
            {
                // Stopping the timer first keeps ticks from evaluating the old file's fade
                // boundaries while the new file loads.
                _updateTimer.Stop();

                // The OverlapTime setter derives the boundaries from the previous _duration; the
                // two assignments after GetMediaInfo recompute them with the new duration.
                OverlapTime = overlapTime;                                  // フェードパラメータの設定
                isSuccess = GetMediaInfo(filePath);
                _fadeIn = fadeIn;
                // With a 240-second file and overlapTime 10, fading out starts past 230 s and
                // fading in ends at 10 s.
                _fadeOutStartTime = _duration - overlapTime;
                _fadeInEndTime = overlapTime;
                // Limits counted in 100 ms timer ticks: an overlap of 10 seconds gives 100 ticks.
                _maxFadeInCounter = _maxFadeOutCounter = overlapTime * 10;

                // Captures the control's present volume as the level that fades are measured
                // against.
                _orgVolume = axWindowsMediaPlayer.settings.volume;

                // Ready is announced whenever the control is available and the path is non-null,
                // independent of isSuccess; the return value tells whether the media could be
                // read.
                PlayStateChangedEvent(CrossfadePreviewPlayState.Ready, CrossfadePreviewStopType.Empty);
            }
            return isSuccess;
        }
        private void VolumeFadeIn()
        {
        }
        private void VolumeFadeOut()
        {
        }
        #endregion

        #region Privateメソッド
        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal releases the ActiveX control; nulling the field makes a
            // second Dispose skip the release.
            if (disposing)
            {
                if (axWindowsMediaPlayer != null)
                {
                    Controls.Remove(axWindowsMediaPlayer);
                    axWindowsMediaPlayer.Dispose();
                    axWindowsMediaPlayer = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// WMPプレビュークラスのコントロールの初期化を行います
        /// </summary>
        private void InitializeWMPWrapper()
        {
            // The timer is created here but not started; once started, UpdateTimer_Tick runs every
            // 100 ms.
            _updateTimer = new System.Windows.Forms.Timer();
            _updateTimer.Interval = 100;                                    //0.1秒
            _updateTimer.Tick += new EventHandler(UpdateTimer_Tick);

            //axWindowsMediaPlayer で発生するイベントを制御
            this.axWindowsMediaPlayer.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(
                            axWindowsMediaPlayer_PlayStateChange);
        }

        /// <summary>
        /// プレイ状態が変更された時に発行されるイベント処理をおこないます
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void axWindowsMediaPlayer_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            // Only two WMP states matter: MediaEnded merely records that the file played to the
            // end, and Stopped produces the stop notification; every other state returns with no
            // effect.
            WMPLib.WMPPlayState newState = (WMPLib.WMPPlayState)e.newState;

            switch (newState)
            {
                //ファイルの終了
                case WMPLib.WMPPlayState.wmppsMediaEnded:
                    // The flag is consumed by the next Stopped transition, so that stop is
                    // reported as MediaEnd instead of UserStop.
                    _mediaEndded = true;
                    return;

                //停止
                case WMPLib.WMPPlayState.wmppsStopped:
                    break;

                //ファイルの終了以外
                case WMPLib.WMPPlayState.wmppsPaused:
                case WMPLib.WMPPlayState.wmppsPlaying:
                case WMPLib.WMPPlayState.wmppsScanForward:
                case WMPLib.WMPPlayState.wmppsScanReverse:
                case WMPLib.WMPPlayState.wmppsBuffering:
                case WMPLib.WMPPlayState.wmppsWaiting:
                case WMPLib.WMPPlayState.wmppsReady:
                case WMPLib.WMPPlayState.wmppsReconnecting:
                case WMPLib.WMPPlayState.wmppsTransitioning:
                case WMPLib.WMPPlayState.wmppsUndefined:
                default:
                    return;
            }

            //再生/一時停止の終了
            _updateTimer.Stop();
            // Clearing the flag makes it apply to one stop only; a later stop by the user reports
            // UserStop.
            if (_mediaEndded)
            {
                _mediaEndded = false;
                PlayStateChangedEvent(CrossfadePreviewPlayState.Stop, CrossfadePreviewStopType.MediaEnd);
            }
            else
            {
                PlayStateChangedEvent(CrossfadePreviewPlayState.Stop, CrossfadePreviewStopType.UserStop);
            }
            // The final position is sent after the state change, so listeners learn where playback
            // ended.
            CurrentPositionChangedEvent(axWindowsMediaPlayer.Ctlcontrols.currentPosition);
        }

        /// <summary>
        /// 再生タイムアウトイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // Fade-in mode plays a short preview: with _fadeInEndTime 10 and MarginTime 5,
            // fade-out begins once the position passes 14 s, and once it passes 15 s the preview
            // is stopped and reported.
            if (_fadeIn)                        // フェードイン後フェードアウトする場合
            {
                if (axWindowsMediaPlayer.Ctlcontrols.currentPosition > 0)
                {
                    VolumeFadeIn();
                }
                if (axWindowsMediaPlayer.Ctlcontrols.currentPosition > (_fadeInEndTime + MarginTime - 1))
                {
                    VolumeFadeOut();
                }
                if (axWindowsMediaPlayer.Ctlcontrols.currentPosition > (_fadeInEndTime + MarginTime))
                {
                    // Reported as MediaEnd here because the preview ended at its own limit rather
                    // than at the end of the file.
                    Stop();
                    PlayStateChangedEvent(CrossfadePreviewPlayState.Stop, CrossfadePreviewStopType.MediaEnd);
                }
            }
            else                             // フェードアウトする場合
            {
                // Fade-out mode compares against _fadeOutStartTime, e.g. positions past 230 s on a
                // 240-second file with a 10-second overlap.
                if (axWindowsMediaPlayer.Ctlcontrols.currentPosition > _fadeOutStartTime)
                {
                    VolumeFadeOut();
                }
                else
                {
                    VolumeFadeIn();
                }
            }

            // フェート様子を通知
            CurrentPositionChangedEvent(axWindowsMediaPlayer.Ctlcontrols.currentPosition);
        }

        /// <summary>
        /// WMPの再生時間１秒は、axWindowsMediaPlayer.Ctlcontrols.currentPosition で 1.00 のカウントとなる。
        /// </summary>
        /// <param name="currentPosition"></param>
        /// <returns>再生時間</returns>
        private int CurrentTimeToSecond(double currentPosition)
        {
            int second = (int)(currentPosition * 100);
            return second;
        }

        /// <summary>
        /// 現在位置が変更されたときに、呼び出す
        /// </summary>
        /// <param name="currentPosition">再生時間</param>
        private void CurrentPositionChangedEvent(double currentPosition)
        {
            // Raised only when a handler is attached; the position is passed unchanged, in
            // seconds.
            if (OnCurrentPositionChanged != null)
            {
                OnCurrentPositionChanged(this, new CrossfadePreviewCurrentPositionChangedEventArgs(currentPosition));
            }
        }

        /// <summary>
        /// 再生の終了に伴って、呼び出す
        /// </summary>
        /// <param name="state">再生状態</param>
        /// <param name="stopType">停止状態</param>
        private void PlayStateChangedEvent(CrossfadePreviewPlayState state, CrossfadePreviewStopType stopType)
        {
            if (OnPlayStateChanged != null)
            {
                _playState = state;
                OnPlayStateChanged(this, new CrossfadePreviewPlayStateChangedEventArgs(state, stopType));
            }
        }

        /// <summary>
        /// 再生の準備状態
        /// </summary>
        private bool IsReady
        {
            // True only between a successful GetMediaInfo and the next SetFileInfo call; Stop,
            // Pause and CurrentPosition check it.
            get { return _IsReady; }
            set { _IsReady = value; }
        }

        /// <summary>
        /// 再生のファイル情報の取得
        /// </summary>
        /// <param name="filePath">対象のファイル名</param>
        /// <returns></returns>
        private bool GetMediaInfo(string filePath)
        {
            bool isSuccess = false;

            // autoStart must be off before URL is assigned, since with autoStart on, assigning the
            // URL starts playback.
            axWindowsMediaPlayer.settings.autoStart = false;         //ファイル情報取得時に再生を抑止
            axWindowsMediaPlayer.URL = filePath;                     //ファイル情報の取得

            // newMedia builds a separate media object for the same path, from which the duration
            // in seconds is read; the URL assignment above is what playback later uses.
            WMPLib.IWMPMedia Media = axWindowsMediaPlayer.newMedia(filePath);
            if (Media != null)
            {
                _duration = Media.duration;
                IsReady = true;
                isSuccess = true;
            }
            return isSuccess;
        }

        #region SetFileInfoのPrivateメンバ

        /// <summary>
        /// WMPプレビュークラスの利用可能判定
        /// </summary>
        internal bool IsAvailable
        {
            get { return _IsAvailable; }
        }

        /// <summary>
        /// WMPプレビュークラスのバージョン
        /// </summary>
        internal string Version
        {
            get
            {
                // Returns null when the control could not be created.
                if (IsAvailable)
                {
                    return axWindowsMediaPlayer.versionInfo;
                }
                return null;
            }
        }

        /// <summary>
        /// WMPラッパークラスの再生状態
        /// </summary>
        private CrossfadePreviewPlayState _playState;
        #endregion

        #region バインダプロパティ
        /// <summary>
        /// Windows Media Player コントロール
        /// </summary>
        private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer;

        /// <summary>
        /// 再生位置の更新タイマー
        /// </summary>
        private System.Windows.Forms.Timer _updateTimer;

        /// <summary>
        /// 最後まで再生するかの判別
        /// </summary>
        private bool _mediaEndded;

        /// <summary>
        /// プレビューコンテンツのデータ準備
        /// </summary>
        private bool _IsReady;

        /// <summary>
        /// 再生の利用状態
        /// </summary>
        private bool _IsAvailable;

        /// <summary>
        /// フェードアウトを開始する時間
        /// </summary>
        private double _fadeOutStartTime;

        /// <summary>
        /// フェードインを終了する時間
        /// </summary>
        private double _fadeInEndTime;

        /// <summary>
        /// プレビューしている楽曲の時間
        /// </summary>
        private double _duration;

        /// <summary>
        /// プレビュー開始位置から、フェードイン終了と
        /// フェードアウト開始までの時間
        /// </summary>
        private int _overlapTime;

        /// <summary>
        /// プレビュー中フェードイン中か
        /// </summary>
        private bool _fadeIn;

        /// <summary>
        /// フェード―用最大カウンタ
        /// </summary>
        private int _maxFadeInCounter;

        /// <summary>
        /// フェード―用最大カウンタ
        /// </summary>
        private int _maxFadeOutCounter;

        /// <summary>
        /// オリジナルのボリューム値
        /// </summary>
        private int _orgVolume;
        #endregion

        #endregion
    }
}

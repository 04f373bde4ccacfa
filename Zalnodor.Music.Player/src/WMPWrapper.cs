/*
 * Drives a Windows Media Player ActiveX control for full and ZAP playback, where ZAP plays a
 * window of _zapPlaybackTime seconds from _zapTime with a short fade-in and a fade-out before its
 * end. The constructor creates the control and, only on success, a 200 ms timer and a WMP
 * play-state subscription. SetFileInfo must load a file before Play, ZapPlay, Pause, Stop or
 * SeekTime act. Each tick publishes the whole-second position with the caller-supplied duration
 * and, in ZAP mode, steps the fades and closes the window. Stops go out through
 * OnStopMusicPlayback as MediaEnded or UserStop, chosen by a flag set when the media or the ZAP
 * window ends.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zalnodor.Music.Player
{
    /// <summary>
    /// WMPラッパークラス
    /// </summary>
    internal class WMPWrapper : Control
    {
        /// <summary>
        /// Default ZAP window length in seconds; replaced by SetFileInfo, ZapPlay and
        /// ChangeZapTime.
        /// </summary>
        private int _zapPlaybackTime = 30;
        public WMPWrapper()
        {
            // Same pattern as PreviewWMP: a COMException removes the partly added control, any
            // other exception is shown in a message box, and either way _IsAvailable stays false,
            // so the finally block skips creating the timer and the handler.
            try
            {
                axWindowsMediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
                ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer)).BeginInit();
                Controls.Add(this.axWindowsMediaPlayer);
                ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer)).EndInit();

                _IsAvailable = true;
            }
            catch (System.Runtime.InteropServices.COMException)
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
                if (IsAvailable)
                {
                    InitializeWMPWrapper();
                }
            }
        }

        #region 現在位置が変更されたときに発生するイベント
        /// <summary>
        /// WMPラッパークラスの現在位置が変更されたときに発生するイベント ハンドラを表します。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベント データを格納している <see cref="CurrentPositionChangedEventArgs"/> です。</param>
        public delegate void CurrentPositionChangedEventHandler(object sender, CurrentPositionChangedEventArgs e);

        //次のイベントは明示的に制御
        public event CurrentPositionChangedEventHandler OnCurrentPositionChanged
        {
            // The public event forwards to a private delegate field, which
            // CurrentPositionChangedEvent and StopMusicPlaybackEvent invoke after a null check.
            add { CurrentPositionChanged += value; }
            remove { CurrentPositionChanged -= value; }
        }
        private CurrentPositionChangedEventHandler CurrentPositionChanged;
        #endregion

        #region 同期/非同期の再生の終了に伴って発生するイベント
        /// <summary>
        /// 同期/非同期の再生の終了に伴って発生するイベント ハンドラを表します。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベント データを格納している <see cref="StopMusicPlaybackEventArgs"/> です。</param>
        internal delegate void StopMusicPlaybackEventHandler(object sender, StopMusicPlaybackEventArgs e);

        //次のイベントは明示的に制御
        internal event StopMusicPlaybackEventHandler OnStopMusicPlayback
        {
            add { StopMusicPlayback += value; }
            remove { StopMusicPlayback -= value; }
        }
        private StopMusicPlaybackEventHandler StopMusicPlayback;
        #endregion

        /// <summary>
        /// WMP コントロールの初期化
        /// </summary>
        private void InitializeWMPWrapper()
        {
            _updateTimer = new System.Windows.Forms.Timer();
            // Once started, ticks come every 200 ms; each tick both reports position and advances
            // the ZAP fades by one step, so fade lengths are counted in ticks.
            _updateTimer.Interval = 200;                                    //0.2秒
            _updateTimer.Tick += new EventHandler(UpdateTimer_Tick);

            //axWindowsMediaPlayer で発生するイベントを制御
            this.axWindowsMediaPlayer.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(
                            axWindowsMediaPlayer_PlayStateChange);
        }

        /// <summary>
        /// プレイ状態が変更された時のイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void axWindowsMediaPlayer_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            WMPLib.WMPPlayState newState = (WMPLib.WMPPlayState)e.newState;

            switch (newState)
            {
                //ファイルの終了
                case WMPLib.WMPPlayState.wmppsMediaEnded:
                    // Only recorded here; the following Stopped transition reads it to choose
                    // MediaEnded over UserStop.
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
            // Clearing the flag keeps it from turning a later stop by the user into MediaEnded.
            if (_mediaEndded)
            {
                _mediaEndded = false;
                StopMusicPlaybackEvent(PlaybackStopState.MediaEnded, null);
            }
            else
            {
                StopMusicPlaybackEvent(PlaybackStopState.UserStop, null);
            }
            // The position is truncated to whole seconds before it is reported.
            CurrentPositionChangedEvent((int)axWindowsMediaPlayer.Ctlcontrols.currentPosition);
        }

        /// <summary>
        /// _updatetimer_Tickメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // Truncating to whole seconds makes the equality test in IsZapPlayEndTime true on
            // every tick within that second, about five ticks at 200 ms.
            int now = (int)axWindowsMediaPlayer.Ctlcontrols.currentPosition;

            CurrentPositionChangedEvent(now);
            if (IsZapPlayEndTime(now))
            {
                // The flag is set before Stop() because stopping the control can deliver the
                // Stopped notification while Stop() is still running; that handler then reports
                // MediaEnded and clears the flag. The check below raises MediaEnded only if the
                // flag is still set, so the end is reported once.
                _mediaEndded = true;
                Stop();
                if (_mediaEndded)
                {
                    _mediaEndded = false;
                    StopMusicPlaybackEvent(PlaybackStopState.MediaEnded, null);
                }
            }
        }

        /// <summary>
        /// WMPの再生時間１秒は、axWindowsMediaPlayer.Ctlcontrols.currentPosition で 1.00 のカウントとなる。
        /// </summary>
        /// <param name="currentPosition"></param>
        /// <returns></returns>
        private int CurrentTimeToSecond(double currentPosition)
        {
            int second = (int)(currentPosition * 100);
            return second;
        }

        /// <summary>
        /// ZAP再生の停止時間の判定
        /// </summary>
        /// <param name="now"></param>
        /// <returns>ZAPで終了時間になったらtrue</returns>
        private bool IsZapPlayEndTime(int now)
        {
            // With _zapTime 60 and _zapPlaybackTime 30, the window closes on the first tick where
            // now exceeds 90, i.e. at 91, and fade-out is armed while now equals 87.
            if (_IsZapPlay)
            {
                if (_zapTime + _zapPlaybackTime < now)
                {
                    return true;
                }
                // Both fades are stepped on every tick, but each one does nothing unless its
                // enable flag is set.
                VolumeFadeIn();

                if ((_zapTime + _zapPlaybackTime - 3) == now)
                {
                    _fadeOutEnable = true;
                }
                VolumeFadeOut();
            }
            return false;
        }

        /// <summary>
        /// 現在位置が変更されたときに、呼び出す
        /// </summary>
        /// <param name="currentPosition"></param>
        private void CurrentPositionChangedEvent(int currentPosition)
        {
            if (CurrentPositionChanged != null)
            {
                // The event carries whole seconds plus _duration as given to SetFileInfo, not the
                // media's own length.
                int cp = currentPosition;
                CurrentPositionChangedEventArgs e = new CurrentPositionChangedEventArgs(cp, _duration);
                CurrentPositionChanged(this, e);
            }
        }

        /// <summary>
        /// 再生の終了に伴って、呼び出す
        /// </summary>
        /// <param name="state"></param>
        private void StopMusicPlaybackEvent(PlaybackStopState state, object userData)
        {
            if (StopMusicPlayback != null)
            {
                StopMusicPlaybackEventArgs e = new StopMusicPlaybackEventArgs(state, userData);
                StopMusicPlayback(this, e);
            }
        }

        /// <summary>
        /// 再生の準備状態
        /// </summary>
        private bool IsReady
        {
            // Set only by GetMediaInfo and cleared at the start of SetFileInfo.
            get { return _IsReady; }
            set { _IsReady = value; }
        }

        /// <summary>
        /// 再生のファイル情報の取得
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool GetMediaInfo(string filePath)
        {
            bool isSuccess = false;

            // autoStart is turned off before URL is assigned, so loading the file does not start
            // playback.
            axWindowsMediaPlayer.settings.autoStart = false;         //ファイル情報取得時に再生を抑止
            axWindowsMediaPlayer.URL = filePath;                     //ファイル情報の取得

            // A non-null media object is the only success test; unlike PreviewWMP, this method
            // does not read the duration from it.
            WMPLib.IWMPMedia Media = axWindowsMediaPlayer.newMedia(filePath);
            if (Media != null)
            {
                IsReady = true;
                isSuccess = true;
            }
            return isSuccess;
        }

        #region API for Program

        /// <summary>
        /// WMPラッパークラスの利用可能判定
        /// </summary>
        internal bool IsAvailable
        {
            get { return _IsAvailable; }
        }

        /// <summary>
        /// WMPラッパークラスのバージョン
        /// </summary>
        internal string Version
        {
            get
            {
                if (IsAvailable)
                {
                    return axWindowsMediaPlayer.versionInfo;
                }
                return null;
            }
        }

        /// <summary>
        /// 再生
        /// </summary>
        public void Play()
        {
            // Play leaves _IsZapPlay as it is; timer ticks drive fades and the window end only
            // while that flag is true.
            if (IsReady)
            {
                axWindowsMediaPlayer.Ctlcontrols.play();
                _updateTimer.Start();
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            if (IsReady)
            {
                _updateTimer.Stop();
                // The volume goes back to _orgVolume before stopping, so a fade cut short does not
                // leave the control quiet.
                if (_IsZapPlay)
                {
                    ResetFadeInOutVolume();
                }
                axWindowsMediaPlayer.Ctlcontrols.stop();
                // The stop notification itself comes from the WMP Stopped transition, not from
                // this call.
                CurrentPositionChangedEvent((int)axWindowsMediaPlayer.Ctlcontrols.currentPosition);
            }
            // Cleared even when no file is loaded.
            _IsZapPlay = false;
        }

        /// <summary>
        /// 一時停止
        /// </summary>
        public void Pause()
        {
            if (IsReady)
            {
                // The fade counters are not reset here; a later Play restarts the ticks with the
                // counters where they stopped.
                _updateTimer.Stop();
                axWindowsMediaPlayer.Ctlcontrols.pause();
            }
        }

        /// <summary>
        /// ZAP再生
        /// </summary>
        private void ZapPlay()
        {
            // Restarts the window with the stored start and length.
            ZapPlay(_zapTime, _zapPlaybackTime);
        }
        /// <summary>
        /// ZAP再生
        /// </summary>
        /// <param name="zapTime"></param>
        public void ZapPlay(int zapTime, int zapPlaybackTime)
        {
            if (IsReady)
            {
                // Negative arguments keep the stored values, e.g. ZapPlay(-1, 20) starts again at
                // the previous start with a 20-second window.
                if (zapTime >= 0)
                {
                    _zapTime = zapTime;
                }

                if (zapPlaybackTime >= 0)
                {
                    _zapPlaybackTime = zapPlaybackTime;
                }
                axWindowsMediaPlayer.Ctlcontrols.currentPosition = _zapTime;
                axWindowsMediaPlayer.Ctlcontrols.play();
                _updateTimer.Start();
                _IsZapPlay = true;

                // Called after play(): it captures the current volume as _orgVolume, drops the
                // control to 0 unless muted, and arms the fade-in, so the first ticks ramp the
                // volume back up.
                ResetFadeInOut();
            }
        }

        /// <summary>
        /// ZAP再生状態
        /// </summary>
        public bool IsZapPlay
        {
            get { return _IsZapPlay; }
            set
            {
                _IsZapPlay = value;
                // Leaving ZAP mode restores _orgVolume through the Volume setter, which does
                // nothing while muted.
                if (!_IsZapPlay)     // 通常再生状態になったら、音量値をセット
                {
                    Volume = _orgVolume;
                }
            }
        }

        /// <summary>
        /// 再生状態のリセット
        /// </summary>
        public void Reset()
        {
            if (IsAvailable)
            {
                // Stop() also stops the timer, but only when a file is loaded; this call covers
                // the case where none is.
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
                    // While muted, the request is dropped entirely and _orgVolume is not updated
                    // either.
                    if (VolumeMute == true)
                    {
                        return;
                    }
                    // Clamped to 0–100, e.g. 120 becomes 100 and -10 becomes 0.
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
                    // The clamped level becomes the target for fades and for every volume restore.
                    _orgVolume = axWindowsMediaPlayer.settings.volume;
                }
            }
        }

        /// <summary>
        /// ミュート状態
        /// </summary>
        public bool VolumeMute
        {
            get { return _volumeMute; }
            set
            {
                // The flag is kept even when the control is missing; the fade and restore methods
                // check it before writing the volume.
                _volumeMute = value;
                if (IsAvailable)
                {
                    axWindowsMediaPlayer.settings.mute = _volumeMute;
                }
            }
        }

        /// <summary>
        /// シーク時間 ［Secongs]
        /// </summary>
        public int SeekTime
        {
            set
            {
                if (IsReady)
                {
                    // Seeks past _duration are clamped to it, e.g. 400 on a 300-second track seeks
                    // to 300.
                    if (_duration < value)
                    {
                        axWindowsMediaPlayer.Ctlcontrols.currentPosition = (double)_duration;
                        return;
                    }

                    axWindowsMediaPlayer.Ctlcontrols.currentPosition = value;
                }
            }
        }

        /// <summary>
        /// ZAP再生開始時間を変更
        /// </summary>
        /// <param name="zapTime"></param>
        public void ChangeZapTime(int zapTime, int zapPlaybackTime)
        {
            // Restores the volume and disarms both fades before the new window applies.
            // IsZapPlayEndTime reads these fields on every tick, so a running ZAP playback uses
            // the new end from the next tick. No negative check is made here, unlike in ZapPlay.
            ResetFadeInOutVolume();
            _zapTime = zapTime;
            _zapPlaybackTime = zapPlaybackTime;
        }

        /// <summary>
        /// ファイルの設定
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="zapTime"></param>
        public bool SetFileInfo(string filePath, int zapTime, int zapPlaybackTime, int duration)
        {
            bool isSuccess = false;

            // IsReady is cleared first, so a null path, an unavailable control or a failed load
            // leaves every playback command inert.
            IsReady = false;
            if (IsAvailable && filePath != null)
            {
                _updateTimer.Stop();
                _zapTime = zapTime;
                _zapPlaybackTime = zapPlaybackTime;
                // The duration comes from the caller and is used by SeekTime and by position
                // events.
                _duration = duration;

                isSuccess = GetMediaInfo(filePath);
            }
            return isSuccess;
        }
        #endregion

        #region ZAP再生時のフェードイン/アウトの処理
        /// <summary>
        /// フェードイン ／ アウト初期化
        /// </summary>
        private void ResetFadeInOut()
        {
            _fadeInCounter = 0;
            _fadeOutCounter = 0;

            // The current volume is captured before being zeroed, so the fade-in climbs back to
            // the level in use when ZAP started.
            _orgVolume = axWindowsMediaPlayer.settings.volume;
            if (VolumeMute == false)
            {
                axWindowsMediaPlayer.settings.volume = 0;
            }

            _fadeInEnable = true;
            // Fade-out stays off until IsZapPlayEndTime arms it three seconds before the window
            // end.
            _fadeOutEnable = false;
        }

        /// <summary>
        /// フェードイン
        /// </summary>
        private void VolumeFadeIn()
        {
            if (_fadeInEnable)
            {
                // Counter values 0 to 3 give a quarter of the steps each: volumes orig×0/3, 1/3,
                // 2/3 and 3/3, e.g. 0, 20, 40, 60 for an original volume of 60, over four ticks.
                // The fifth tick disarms the fade. The counter advances even while muted.
                if (_fadeInCounter <= 3)        // 0.3Sec
                {
                    float progress = (float)_fadeInCounter / (float)3;
                    int vol = (int)(_orgVolume * progress);
                    if (VolumeMute == false)
                    {
                        axWindowsMediaPlayer.settings.volume = vol;
                    }
                    _fadeInCounter++;
                }
                else
                {
                    _fadeInEnable = false;
                }
            }
        }

        /// <summary>
        /// フェードアウト
        /// </summary>
        private void VolumeFadeOut()
        {
            if (_fadeOutEnable)
            {
                if (_fadeOutCounter <= 15)
                {
                    // Counter values 0 to 15 lower the volume in fifteenths of the original, e.g.
                    // 60, 56, 52 … 0 for 60, over 16 ticks, about 3.2 s at 200 ms; the next tick
                    // disarms the fade. While muted only the write is skipped, so the counters
                    // still advance.
                    float progress = (float)(15 - _fadeOutCounter) / (float)15;
                    int vol = (int)(_orgVolume * progress);
                    if (VolumeMute == false)
                    {
                        axWindowsMediaPlayer.settings.volume = vol;
                    }
                    _fadeOutCounter++;
                }
                else
                {
                    _fadeOutEnable = false;
                }
            }
        }

        /// <summary>
        /// Public, so callers can cancel both fades and put the control back at _orgVolume; the
        /// volume is left alone while muted.
        /// </summary>
        public void ResetFadeInOutVolume()
        {
            _fadeInEnable = false;
            _fadeInCounter = 0;

            _fadeOutEnable = false;
            _fadeOutCounter = 0;

            if (VolumeMute == false)
            {
                axWindowsMediaPlayer.settings.volume = _orgVolume;
            }
        }
        #endregion

        #region Privateメンバ
        /// <summary>
        /// Windows Media Player コントロール
        /// </summary>
        private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer;

        /// <summary>
        /// ZAP再生開始時間
        /// </summary>
        private int _zapTime;

        /// <summary>
        /// 楽曲の時間
        /// </summary>
        private int _duration;

        /// <summary>
        /// 再生位置の更新タイマー
        /// </summary>
        private System.Windows.Forms.Timer _updateTimer;

        /// <summary>
        /// ZAP再生状態
        /// </summary>
        private bool _IsZapPlay;

        /// <summary>
        /// ミュート状態
        /// </summary>
        private bool _volumeMute;

        /// <summary>
        /// 最後まで再生したかの判別
        /// </summary>
        private bool _mediaEndded;

        /// <summary>
        /// 再生の準備状態
        /// </summary>
        private bool _IsReady;

        /// <summary>
        /// 再生の利用状態
        /// </summary>
        private bool _IsAvailable;

        /// <summary>
        /// フェードイン用カウンタ
        /// </summary>
        private int _fadeInCounter;

        /// <summary>
        /// フェードアウト用カウンタ
        /// </summary>
        private int _fadeOutCounter;

        /// <summary>
        /// フェードイン有効
        /// </summary>
        private bool _fadeInEnable;

        /// <summary>
        /// フェードアウト有効
        /// </summary>
        private bool _fadeOutEnable;

        /// <summary>
        /// オリジナルのボリューム値
        /// </summary>
        private int _orgVolume;
        #endregion
    }
}

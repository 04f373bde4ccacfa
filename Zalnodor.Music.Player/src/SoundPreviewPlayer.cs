/*
 * Plays a sound file through a hidden Windows Media Player control and reports the control's
 * Ready, Playing and Stopped transitions as SoundPreviewPlayState changes. A file is chosen by
 * assigning FileName, which loads it without starting, because autoStart is turned off in the
 * constructor. Play and Stop then drive the control and return whether they could act. State lives
 * only in _playState, which changes solely in the WMP play-state handler, so IsPlaying follows
 * WMP's notifications rather than the calls made here. SoundPreviewPlayStateChangedEventArgs
 * carries each new state to PlayStateChanged subscribers.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zalnodor.Music.Player
{
    /// <summary>
    /// サウンドのプレビュー再生クラス
    /// </summary>
    public class SoundPreviewPlayer : Control
    {
        /// <summary>
        /// PreviewPlayerの再生状態が変更されたときに発生するイベント ハンドラを表します。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e">イベント データを格納している <see cref="SoundPreviewPlayStateChangedEventArgs"/> です。</param>
        public delegate void PlayStateChangedEventHandler(object sender, SoundPreviewPlayStateChangedEventArgs e);

        public event PlayStateChangedEventHandler PlayStateChanged;

        public SoundPreviewPlayer()
        {
            // Both catch blocks remove and null the partly created control, so IsAvailable, which
            // is only a null check on that field, ends up false.
            try
            {
                _axWindowsMediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
                ((System.ComponentModel.ISupportInitialize)(this._axWindowsMediaPlayer)).BeginInit();
                Controls.Add(this._axWindowsMediaPlayer);
                ((System.ComponentModel.ISupportInitialize)(this._axWindowsMediaPlayer)).EndInit();
            }
            catch (COMException)
            {
                if (_axWindowsMediaPlayer != null)
                {
                    Controls.Remove(_axWindowsMediaPlayer);
                    _axWindowsMediaPlayer = null;
                }
                return;
            }
            catch (Exception ex)
            {
                if (_axWindowsMediaPlayer != null)
                {
                    Controls.Remove(_axWindowsMediaPlayer);
                    _axWindowsMediaPlayer = null;
                }
                MessageBox.Show(ex.Message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // The finally block still runs after either catch returns, so it configures the
                // control only when creation succeeded.
                if (IsAvailable)
                {
                    // With autoStart off, assigning FileName loads the file without playing it.
                    _axWindowsMediaPlayer.settings.autoStart = false;                   //再生の自動開始をfalse
                    _axWindowsMediaPlayer.Visible = false;
                    _axWindowsMediaPlayer.PlayStateChange += new
                    AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(axWindowsMediaPlayer_PlayStateChange);
                }
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only explicit disposal releases the control; nulling the field makes IsAvailable
                // false afterwards and lets a second Dispose skip the release.
                if (_axWindowsMediaPlayer != null)
                {
                    Controls.Remove(_axWindowsMediaPlayer);
                    _axWindowsMediaPlayer.Dispose();
                    _axWindowsMediaPlayer = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// プレビュープレーヤーの利用可能判定
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                if (_axWindowsMediaPlayer != null) return true;
                return false;
            }
        }

        /// <summary>
        /// プレビュー再生状態判定
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                // Reflects the last state handled by the WMP event, not the last Play call; it
                // stays false until WMP reports Playing.
                if (_playState == SoundPreviewPlayState.Playing) return true;
                return false;
            }
        }

        #region API

        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName
        {
            get
            {
                if (IsAvailable)
                {
                    // Returns the URL as the control holds it, or null when no control exists.
                    return _axWindowsMediaPlayer.URL;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (IsAvailable)
                {
                    _axWindowsMediaPlayer.URL = value;
                }
            }
        }

        /// <summary>
        /// プレビュー処理の再生開始
        /// </summary>
        /// <returns>true:成功</returns>
        public bool Play()
        {
            bool result = false;
            // Play and Stop do nothing and return false when the control is missing or the URL is
            // empty; true means the command was sent, not that WMP has reached the new state.
            if (IsAvailable && _axWindowsMediaPlayer.URL != string.Empty)
            {
                _axWindowsMediaPlayer.Ctlcontrols.play();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// プレビュー処理の再生停止
        /// </summary>
        /// <returns>true:成功</returns>
        public bool Stop()
        {
            bool result = false;
            if (IsAvailable && _axWindowsMediaPlayer.URL != string.Empty)
            {
                _axWindowsMediaPlayer.Ctlcontrols.stop();
                result = true;
            }
            return result;
        }
        #endregion

        #region サブ メソッド

        /// <summary>
        /// _axWindowsMediaPlayerプレイヤーの再生状態変更通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void axWindowsMediaPlayer_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            WMPLib.WMPPlayState newState = (WMPLib.WMPPlayState)e.newState;

            // Ready, Playing and Stopped each update _playState and notify. Paused, MediaEnded,
            // Transitioning, Undefined and any state not listed leave _playState unchanged and
            // raise nothing.
            switch (newState)
            {
                case WMPLib.WMPPlayState.wmppsReady:
                    _playState = SoundPreviewPlayState.Ready;
                    PlayStateChangedEventNotify();
                    break;

                case WMPLib.WMPPlayState.wmppsPlaying:
                    _playState = SoundPreviewPlayState.Playing;
                    PlayStateChangedEventNotify();
                    break;

                case WMPLib.WMPPlayState.wmppsStopped:
                    _playState = SoundPreviewPlayState.Stop;
                    PlayStateChangedEventNotify();
                    break;

                case WMPLib.WMPPlayState.wmppsUndefined:
                case WMPLib.WMPPlayState.wmppsPaused:
                case WMPLib.WMPPlayState.wmppsMediaEnded:
                case WMPLib.WMPPlayState.wmppsTransitioning:
                    break;
            }
        }

        /// <summary>
        /// 情報通知
        /// </summary>
        private void PlayStateChangedEventNotify()
        {
            if (PlayStateChanged != null)
            {
                // Passes the already updated _playState, so a handler reading IsPlaying sees the
                // same state as the argument.
                PlayStateChanged(this, new SoundPreviewPlayStateChangedEventArgs(_playState));
            }
        }
        #endregion

        #region Privateメンバ
        /// <summary>
        /// Windows Media Player コントロール
        /// </summary>
        private AxWMPLib.AxWindowsMediaPlayer _axWindowsMediaPlayer;

        /// <summary>
        /// 再生状態
        /// </summary>
        private SoundPreviewPlayState _playState;
        #endregion
    }

    /// <summary>
    /// SoundPreviewPlayerの再生状態の変更通知に渡す引数
    /// </summary>
    public class SoundPreviewPlayStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 再生状態を表す変数
        /// </summary>
        public readonly SoundPreviewPlayState NewPlayState;

        /// <summary>
        /// 再生状態の変更通知/[引数]再生状態
        /// </summary>
        /// <param name="newState">SoundPreviewPlayState</param>
        public SoundPreviewPlayStateChangedEventArgs(SoundPreviewPlayState newState)
        {
            NewPlayState = newState;
        }
    }
}

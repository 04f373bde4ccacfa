/*
 * Plays one audio file through one of two wrapper libraries, WMP for .mp3, .wma and .wav and
 * QuickTime for .m4a, and reports state, position and stops through events with readonly argument
 * objects. Both wrappers are created in the constructor. SetPlayFileInfo picks one by extension
 * and availability, resets the wrapper in use, and records the choice in _IsQuickTime. Each later
 * control call and property routes through _IsQuickTime to the active wrapper. State changes go
 * through PlayStateChange, which raises OnPlayStateChanged only on an actual change, and position
 * and stop events from either wrapper are forwarded.
 */
using System;
using System.Windows.Forms;
using Zalnodor.Music.File;

namespace Zalnodor.Music.Player {
    /// <summary>
    /// プレイヤーのステータスが変更された時のイベント通知のパラメータクラス
    /// </summary>
    public class PlayStateChangedEventArgs : EventArgs {
        /// <summary>
        /// 現在のプレイヤーのステータス
        /// </summary>
        public readonly PlayState State;

        /// <summary>
        /// 現在再生している音源のライブラリタイプ
        /// </summary>
        public readonly MusicLibraryType LibraryType;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="state">現在のプレイヤーのステータス</param>
        /// <param name="type">現在再生している音源のライブラリタイプ</param>
        public PlayStateChangedEventArgs( PlayState state,
            MusicLibraryType type ) {

            State = state;
            LibraryType = type;

        }
    }

    /// <summary>
    /// 再生位置の変更のイベント通知のパラメータクラス
    /// </summary>
    public class CurrentPositionChangedEventArgs : EventArgs {
        /// <summary>
        /// プレイヤーの再生位置[second]
        /// </summary>
        public readonly int CurrentPosition;

        /// <summary>
        /// 再生ファイルの再生時間[second]
        /// </summary>
        public readonly int Duration;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="position">プレイヤーの再生位置[second]</param>
        /// <param name="duration">プレイヤーの再生時間[second]</param>
        public CurrentPositionChangedEventArgs( int position, int duration ) {
            CurrentPosition = position;
            Duration = duration;
        }
    }

    /// <summary>
    /// 再生停止のイベント通知のパラメータクラス
    /// </summary>
    public class StopMusicPlaybackEventArgs : EventArgs {
        /// <summary>
        /// プレイヤーの停止タイプ
        /// </summary>
        public readonly PlaybackStopState State;

        /// <summary>
        /// ユーザーデータ
        /// </summary>
        public readonly object UserData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="state">プレイヤーの停止タイプ</param>
        /// <param name="userData">ユーザーデータ</param>
        public StopMusicPlaybackEventArgs(
            PlaybackStopState state, object userData ) {

            State = state;
            UserData = userData;
        }
    }

    /// <summary>
    /// 音源ファイルの再生を管理するモジュールのクラス
    /// </summary>
    public class MusicPlayer {
        /// <summary>
        /// プレイヤーのステータスが変更された時の通知イベントのデリゲート
        /// </summary>
        /// <param name="sender">このメソッドを実行したオブジェクト</param>
        /// <param name="e">通知イベントの引数</param>
        public delegate void PlayStateChnagedEventHandler(
                object sender, PlayStateChangedEventArgs e );

        /// <summary>
        /// 再生の現在位置変更のイベント通知のデリゲート
        /// </summary>
        /// <param name="sender">このメソッドを実行したオブジェクト</param>
        /// <param name="e">通知イベントの引数</param>
        public delegate void CurrentPositionChangedEventHandler(
                object sender, CurrentPositionChangedEventArgs e );

        /// <summary>
        /// 再生停止のイベント通知のデリゲート
        /// </summary>
        /// <param name="sender">このメソッドを実行したオブジェクト</param>
        /// <param name="e">通知イベントの引数</param>
        public delegate void StopMusicPlaybackEventHandler(
                object sender, StopMusicPlaybackEventArgs e );

        // WMPラッパーのインスタンス
        private WMPWrapper wmpWrapper = null;

        // QTラッパーのインスタンス
        private QTWrapper qtWrapper = null;

        // QuickTimeかWMPかを判断するのフラグ
        private bool _IsQuickTime = false;

        // ZAP再生のタイムと再生時間
        private int _zapTime = -1;
        /// <summary>
        /// Both stay -1 until ZapPlay or ChangeToZapPlay stores a value; ZapPlay(int, int) keeps
        /// the stored value when given a negative argument.
        /// </summary>
        private int _zapPlaybackTime = -1;

        // ステータス
        private PlayState _playState = PlayState.NotReady;

        // 再生時間
        private int _duration = 0;

        // QTのインストール情報
        private bool _IsQuickTimeAvailable = false;

        /// <summary>
        /// Both flags are set once in CreateMediaWrapperModule; CheckMediaType uses them, not the
        /// wrapper properties, to accept a file type.
        /// </summary>
        private bool _IsWmpAvailable = false;

        // ミュート情報
        private bool _volumeMute = false;

        /// <summary>
        /// プレイヤーのステータスが変更された時のイベント通知
        /// </summary>
        public event PlayStateChnagedEventHandler
            OnPlayStateChanged = null;

        /// <summary>
        /// 再生停止のイベント通知
        /// </summary>
        public event StopMusicPlaybackEventHandler
            OnStopMusicPlayback = null;

        /// <summary>
        /// 再生位置の変更のイベント通知
        /// </summary>
        public event CurrentPositionChangedEventHandler
            OnCurrentPositionChanged = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MusicPlayer() {

            // メディアプレーヤーのラッパーモジュールのインスタンスの生成
            CreateMediaWrapperModule();


            // プレーヤーのイベントハンドラの登録
            wmpWrapper.OnCurrentPositionChanged +=
                delegate( object sender, CurrentPositionChangedEventArgs e ) {
                    // Position events are forwarded unchanged; both wrappers stay subscribed
                    // whichever one is active.
                    CurrentPositionChangeEvnet( e );
                };

            wmpWrapper.OnStopMusicPlayback += delegate(
                    object sender, StopMusicPlaybackEventArgs e ) {

                        // The state is set to Stopped before forwarding, so OnStopMusicPlayback
                        // subscribers already see PlayState as Stopped.
                        PlayStateChange( PlayState.Stopped );

                        StopMusicPlaybackEvnet( e );
                };


            qtWrapper.OnCurrentPositionChanged +=
                delegate( object sender, CurrentPositionChangedEventArgs e ) {
                    CurrentPositionChangeEvnet( e );
                };

            qtWrapper.OnStopMusicPlayback += delegate(
                    object sender, StopMusicPlaybackEventArgs e ) {

                // The QuickTime wrapper's stop is handled the same way as WMP's.
                PlayStateChange( PlayState.Stopped );

                StopMusicPlaybackEvnet( e );
            };

            // ステータスを再生準備中
            PlayStateChange( PlayState.NotReady );

        }

        /// <summary>
        /// 再生モジュールのインスタンスを生成
        /// </summary>
        /// <returns></returns>
        private bool CreateMediaWrapperModule() {
            // QuickTimeの起動情報取得
            qtWrapper = new QTWrapper();
            if( qtWrapper.IsAvailable ) {
                Int32 quickTimeVersion = qtWrapper.QuickTimeVersion;
                // QuickTime counts as usable only when the wrapper is available and its version is
                // at or above this threshold; otherwise CheckMediaType rejects .m4a files.
                if( quickTimeVersion >= ( Int32 )0x07000000 ) {
                    _IsQuickTimeAvailable = true;
                }
            }

            // WMPの起動情報取得
            wmpWrapper = new WMPWrapper();
            if( wmpWrapper.IsAvailable ) {
                _IsWmpAvailable = true;
            }
            // Returns true whatever the availability, and the constructor ignores the result.
            return true;
        }

        /// <summary>
        /// 再生位置が変更されたイベント
        /// </summary>
        /// <param name="e"></param>
        private void CurrentPositionChangeEvnet(
                CurrentPositionChangedEventArgs e ) {

            // イベントハンドラを呼び出す
            if( OnCurrentPositionChanged != null )
                OnCurrentPositionChanged( this, e );

        }

        /// <summary>
        /// 再生を停止したイベント
        /// </summary>
        /// <param name="e"></param>
        private void StopMusicPlaybackEvnet( StopMusicPlaybackEventArgs e ) {

            // イベントハンドラを呼び出す
            if( OnStopMusicPlayback != null ) {

                // Ready状態に戻る
                PlayStateChange( PlayState.Stopped );

                // The wrapper handler has already set Stopped, so the PlayStateChange call just
                // before this raises no second state event.
                OnStopMusicPlayback( this, e );
            }
        }

        /// <summary>
        /// プレーヤーのステータスを変更する
        /// </summary>
        /// <param name="newState"></param>
        /// <returns></returns>
        private bool PlayStateChange( PlayState newState ) {
            bool ret = false;

            // Asking for the current state returns false and raises nothing; the constructor's
            // NotReady call matches the initial value and does nothing.
            if( _playState != newState ) {
                // ステータスを変更する
                _playState = newState;


                // イベントハンドラを呼び出す
                if( OnPlayStateChanged != null ) {

                    // The library type follows the wrapper chosen by the last SetPlayFileInfo, and
                    // is WMP before any file is set.
                    PlayStateChangedEventArgs arg =
                        new PlayStateChangedEventArgs( _playState,
                            _IsQuickTime ? MusicLibraryType.QuickTime :
                                MusicLibraryType.WindowsMediaPlayer );

                    OnPlayStateChanged( this, arg );
                }

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// 再生の現在位置を更新
        /// </summary>
        /// <param name="currentPosition"></param>
        private void UpdateCurrentPosition( int currentPosition ) {

            // イベントハンドラを呼び出す
            if( OnCurrentPositionChanged != null ) {

                // Uses the duration stored by the last SetPlayFileInfo.
                CurrentPositionChangedEventArgs e =
                    new CurrentPositionChangedEventArgs(
                        currentPosition, _duration );

                OnCurrentPositionChanged( this, e );
            }
        }

        /// <summary>
        /// 指定のファイルが存在するかどうかを確認する
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool IsExists( string filePath ) {
            /* ファイルが存在するか確認 */
            if( System.IO.File.Exists( filePath ) ) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 指定のファイルの拡張子を取得する
        /// </summary>
        /// <param name="filePath">パス名を含んだファイル名</param>
        /// <returns>ライブラリタイプ</returns>
        private MusicLibraryType CheckMediaType( string filePath ) {

            // 拡張子取得
            if( string.IsNullOrEmpty( filePath ) ) {
                return MusicLibraryType.Unknown;
            }
            // The match is case-insensitive through ToLower. A supported extension whose library
            // is unavailable falls through to Unknown, as .m4a does without a usable QuickTime.
            string ext = System.IO.Path.GetExtension( filePath );

            // WMPが利用可能
            if( ext.ToLower().Equals( ".mp3" )
                || ext.ToLower().Equals( ".wma" )
                || ext.ToLower().Equals( ".wav" ) ) {
                // 二重の条件文で書くのは可読性の観点など鑑み許容範囲とする。
                if( _IsWmpAvailable == true ) {
                    return MusicLibraryType.WindowsMediaPlayer;
                }
            }

            // QTが利用可能
            if( ext.ToLower().Equals( ".m4a" ) ) {
                // 二重の条件文で書くのは可読性の観点など鑑み許容範囲とする。
                if( _IsQuickTimeAvailable == true ) {
                    return MusicLibraryType.QuickTime;
                }
            }

            return MusicLibraryType.Unknown;
        }

        /// <summary>
        /// ミュート状態を設定する
        /// </summary>
        private void SetVolumeMute() {

            // Applies the stored mute flag to the active wrapper; SetPlayFileInfo calls this so
            // mute carries across a switch of wrapper.
            if( IsQuickTimeUsed == true ) {
                qtWrapper.VolumeMute = VolumeMute;
            }
            else {
                wmpWrapper.VolumeMute = VolumeMute;
            }
        }

        /// <summary>
        /// QuickTimeが利用可能か取得する
        /// </summary>
        public bool IsQuickTimeAvailable {
            get {
                // Reports the wrapper's availability without the version threshold behind
                // _IsQuickTimeAvailable, so it can be true while .m4a files are still rejected.
                return qtWrapper.IsAvailable;
            }
        }

        /// <summary>
        /// WMPが利用可能か取得する
        /// </summary>
        public bool IsWindowsMediaPlayerAvailable {
            get {
                return wmpWrapper.IsAvailable;
            }
        }

        /// <summary>
        /// QuickTimeが使われるかを取得する
        /// </summary>
        public bool IsQuickTimeUsed {
            get {
                if( _IsQuickTime == true ) {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 音源を再生する
        /// </summary>
        public void Play() {

            // ステータスを再生中
            PlayStateChange( PlayState.Playing );

            // The state becomes Playing before the wrapper is told to play. Clearing IsZapPlay
            // selects normal playback in the wrapper.
            if( IsQuickTimeUsed ) {
                qtWrapper.IsZapPlay = false;
                qtWrapper.Play();
            }
            else {
                wmpWrapper.IsZapPlay = false;
                wmpWrapper.Play();
            }
        }

        /// <summary>
        /// 音源の再生を停止する
        /// </summary>
        public void Stop() {

            // ステータスを停止
            PlayStateChange( PlayState.Stopped );

            if( IsQuickTimeUsed ) {
                qtWrapper.Stop();
            }
            else {
                wmpWrapper.Stop();
            }
        }

        /// <summary>
        /// 音源の再生を一時停止する
        /// </summary>
        public void Pause() {

            // ステータスを一時停止中
            if( _playState.Equals( PlayState.Playing ) ) {
                // Any state other than Playing becomes ZapPaused, for example pausing while
                // ZapPlaying or while only Ready.
                PlayStateChange( PlayState.Paused );
            }
            else {
                PlayStateChange( PlayState.ZapPaused );
            }

            if( IsQuickTimeUsed ) {
                qtWrapper.Pause();
            }
            else {
                wmpWrapper.Pause();
            }
        }

        /// <summary>
        /// ZAP再生する
        /// </summary>
        public void ZapPlay() {

            // ステータスを再生中
            PlayStateChange( PlayState.ZapPlaying );

            if( IsQuickTimeUsed ) {
                qtWrapper.IsZapPlay = true;
                qtWrapper.Play();
            }
            else {
                wmpWrapper.IsZapPlay = true;
                wmpWrapper.Play();
            }
        }

        /// <summary>
        /// ZAPのタイムと再生時間を指定してZAP再生する
        /// </summary>
        /// <param name="zapTime">ZAP再生のタイム</param>
        /// <param name="zapPlaybackTime">ZAP再生の再生時間</param>
        public void ZapPlay( int zapTime, int zapPlaybackTime ) {

            // A negative argument keeps the value stored earlier. ZapPlay(-1, 30) keeps the
            // previous zap time and sets the playback time to 30; if nothing was stored yet, -1 is
            // passed on.
            if( zapTime >= 0 ) {
                _zapTime = zapTime;
            }
            if( zapPlaybackTime >= 0 ) {
                _zapPlaybackTime = zapPlaybackTime;
            }

            // ステータスを再生中
            PlayStateChange( PlayState.ZapPlaying );

            if( IsQuickTimeUsed ) {
                qtWrapper.ZapPlay( _zapTime, _zapPlaybackTime );
            }
            else {
                wmpWrapper.ZapPlay( _zapTime, _zapPlaybackTime );
            }
        }

        /// <summary>
        /// 再生のモジュールをリセットする
        /// </summary>
        public void Reset() {

            // 現在のライブラリを利用してリセットする
            if( IsQuickTimeUsed ) {
                // Only stops the active wrapper; the NotReady state that follows means a new
                // SetPlayFileInfo is needed before playing.
                qtWrapper.Stop();
            }
            else {
                wmpWrapper.Stop();
            }

            // ステータスを再生準備中
            PlayStateChange( PlayState.NotReady );
        }


        /// <summary>
        /// 再生の音源ファイル情報を設定する
        /// （パス名を含んだファイル名、ZAP再生のタイムと再生時間、再生の音量を設定する）
        /// </summary>
        /// <param name="filePath">パス名を含んだファイル名</param>
        /// <param name="zapTime">ZAP再生のタイム</param>
        /// <param name="zapPlaybackTime">ZAP再生の再生時間</param>
        /// <param name="duration">音源ファイルの再生時間</param>
        /// <param name="volume">音量</param>
        /// <returns></returns>
        public bool SetPlayFileInfo( string filePath, int zapTime,
                int zapPlaybackTime, int duration, int volume ) {

            bool ret = false;

            // 再生するライブラリを取得する
            MusicLibraryType type = CheckMediaType( filePath );

            // Unknown types return false before anything is reset, so the previous file and state
            // remain.
            if( type.Equals( MusicLibraryType.WindowsMediaPlayer ) ) {
                /* WMPを利用して再生する */

                // 現在使用中のライブラリをリセットする
                if( _IsQuickTime ) {
                    // The wrapper in use before the call is reset, whichever library the new file
                    // needs.
                    qtWrapper.Reset();
                }
                else {
                    wmpWrapper.Reset();
                }

                // ライブラリの情報を設定する
                _IsQuickTime = false;

                // 音量を設定する
                wmpWrapper.Volume = volume;
                // On the WMP path the duration comes from the caller; on the QuickTime path the
                // wrapper writes it into _duration through the ref argument.
                _duration = duration;

                // 音源ファイルの情報を設定する
                ret = wmpWrapper.SetFileInfo( filePath, zapTime,
                                              zapPlaybackTime, duration );
            }
            else if( type.Equals( MusicLibraryType.QuickTime ) ) {
                /* QTを利用して再生する */

                // 現在使用中のライブラリをリセットする
                if( _IsQuickTime ) {
                    qtWrapper.Reset();
                }
                else {
                    wmpWrapper.Reset();
                }

                // ライブラリの情報を設定する
                _IsQuickTime = true;

                // 音量を設定する
                qtWrapper.Volume = volume;

                // 音源ファイルの情報を設定する
                ret = qtWrapper.SetFileInfo( filePath, zapTime,
                                                zapPlaybackTime, ref _duration );
            }
            else {
                return false;
            }

            // On failure the state is left unchanged, although the previous wrapper has been reset
            // and _IsQuickTime already names the new library.
            if( ret == true ) {

                // ミュート状態を設定する
                SetVolumeMute();

                // ステータスを再生準備完了にする
                PlayStateChange( PlayState.Ready );

                // 再生タイムバーをリセットする
                CurrentPositionChangedEventArgs e =
                    new CurrentPositionChangedEventArgs( 0, duration );

                // The reset position event carries the caller's duration argument, not _duration,
                // on both paths.
                CurrentPositionChangeEvnet( e );
            }

            return ret;
        }

        /// <summary>
        /// フェードイン・フェードアウトの途中で音量が書き換わっているので、再生モジュールに設定されている音量を参照して、強制的にFADEIN・FADEOUTを止める
        /// </summary>
        public void ResetFadeInOutVolume() {

            if( IsQuickTimeUsed == true ) {
                qtWrapper.ResetFadeInOutVolume();
            }
            else {
                wmpWrapper.ResetFadeInOutVolume();
            }
        }

        /// <summary>
        /// 音量の初期値を返す
        /// </summary>
        public int InitVolume {
            get {
                // Always reads the WMP wrapper, whichever library is active.
                return wmpWrapper.Volume;
            }
        }

        /// <summary>
        /// 音量のプロパティ
        /// </summary>
        public int Volume {
            get {
                int ret;
                // Volume is not stored in this class; it lives in the active wrapper and is set
                // again on each SetPlayFileInfo.
                if( IsQuickTimeUsed == true ) {
                    ret = qtWrapper.Volume;
                }
                else {
                    ret = wmpWrapper.Volume;
                }
                return ret;
            }
            set {
                if( IsQuickTimeUsed == true ) {
                    qtWrapper.Volume = value;
                }
                else {
                    wmpWrapper.Volume = value;
                }
            }
        }

        /// <summary>
        /// 音量ミュートを設定・取得する
        /// </summary>
        public bool VolumeMute {
            get {
                return _volumeMute;
            }
            set {
                // Storing the flag lets SetVolumeMute reapply it after a load switches wrapper.
                _volumeMute = value;
                if( IsQuickTimeUsed == true ) {
                    qtWrapper.VolumeMute = value;
                }
                else {
                    wmpWrapper.VolumeMute = value;
                }
            }
        }

        /// <summary>
        /// 再生位置を更新するプロパティ
        /// </summary>
        public int SeekPosition {
            set {
                if( IsQuickTimeUsed == true ) {
                    // Write-only; the seek goes straight to the active wrapper.
                    qtWrapper.SeekTime = value;
                }
                else {
                    wmpWrapper.SeekTime = value;
                }
            }
        }

        /// <summary>
        /// プレーヤーのステータスを返す
        /// </summary>
        public PlayState PlayState {
            get {
                return _playState;
            }
        }


        // 以下V2.3追加 //////////////////////////////////////////////////

        /// <summary>
        /// 通常再生に変更する
        /// </summary>
        public void ChangeToNormalPlay() {

            // ZAP再生中の場合は通常再生に切り替える
            if( _playState == PlayState.ZapPlaying ) {

                // ステータスを再生中
                PlayStateChange( PlayState.Playing );

                // Only a zap-playing player becomes Playing and has its wrapper's zap flag
                // cleared; any other state is relabelled Paused without a wrapper call.
                if( IsQuickTimeUsed == true ) {
                    qtWrapper.IsZapPlay = false;
                }
                else {
                    wmpWrapper.IsZapPlay = false;
                }
            }
            else {
                // ステータスを一時停止中
                PlayStateChange( PlayState.Paused );
            }
        }

        /// <summary>
        /// ZAP再生に変更する
        /// </summary>
        public void ChangeToZapPlay( int zapTime, int zapPlaybackTime ) {
            // Unlike ZapPlay(int, int), negative values are stored as given.
            _zapTime = zapTime;
            _zapPlaybackTime = zapPlaybackTime;

            // ステータスを再生中
            PlayStateChange( PlayState.ZapPlaying );

            if( IsQuickTimeUsed == true ) {
                qtWrapper.ZapPlay( _zapTime, _zapPlaybackTime );
            }
            else {
                wmpWrapper.ZapPlay( _zapTime, _zapPlaybackTime );
            }
        }

        /// <summary>
        /// ZAP再生のタイムと再生時間を変更する
        /// </summary>
        public void ChangeZapTime( int zapTime, int zapPlaybackTime ) {
            // Updates the stored times and the active wrapper without changing the play state.
            _zapTime = zapTime;
            _zapPlaybackTime = zapPlaybackTime;

            if( IsQuickTimeUsed == true ) {
                qtWrapper.ChangeZapTime( _zapTime, _zapPlaybackTime );
            }
            else {
                wmpWrapper.ChangeZapTime( _zapTime, _zapPlaybackTime );
            }
        }
    }
}

/*
 * Plays a short crossfade preview between two audio files. Player one plays the tail of the first
 * file and player two plays the head of the second, with volumes ramped so the two overlap.
 * SetPreviewFileInfo must succeed before Play, Stop, Pause or the volume setters act; it picks a
 * QuickTime-backed player for .m4a and a WMP-backed one otherwise, reusing instances from per-type
 * pools. During playback a thread-pool timer counts tenths of a second into _syncronousCounter,
 * and a Windows Forms timer reads that count every 100 ms to start player two, step the fades and
 * stop player two. Player two's Stop notification halts both timers, and state changes are passed
 * on through PlayStateChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Zalnodor.Music.Player {
    /// <summary>
    /// プレビューの再生を制御するクラス
    /// </summary>
    public class CrossfadePreviewPlayer {

        /// <summary>
        /// プレイヤーのステータスが変更された時の通知イベントのデリゲート
        /// </summary>
        /// <param name="e">通知イベントの引数</param>
        public delegate void PlayStateChangedEventHandler(
            CrossfadePreviewPlayStateChangedEventArgs e );


        // 再生時間更新用のタイマー（現状は 0.1 sec）
        private int _syncTimerInterval = 100;
        /// <summary>
        /// Source of the shared tenth-of-a-second count. It is created disabled in the constructor,
        /// then switched between firing every _syncTimerInterval ms and disabled (due time -1) by
        /// Play, Stop, Pause, ResetPlayer and player two's Stop handler. Its callback runs on a
        /// thread-pool thread.
        /// </summary>
        private System.Threading.Timer _timerElapsed = null;
        /// <summary>
        /// Its Tick runs TimerSync_Tick on the UI thread. The fade logic reads _syncronousCounter
        /// rather than counting these ticks, and this timer is always started and stopped together
        /// with _timerElapsed.
        /// </summary>
        private Timer _timerSync = new Timer();


        // クロスフェード再生時のマージン[sec]（クロスフェード開始位置より前にフェードイン出来る時間）
        // ※ 再生時間が合わないパターンがある為、確保しておく
        private int _marginTime = 5;

        // 先頭・末尾のフェード時間を指定
        private int _startStopFadeInOutMargin = 1;


        /// <summary>
        /// Player one plays the end of the first file and fades out; player two plays the start of
        /// the second file and fades in. Both stay null until the first SetPreviewFileInfo call,
        /// which is why the public methods check IsReady before touching them.
        /// </summary>
        private IPreviewPlayer _player1 = null;
        private IPreviewPlayer _player2 = null;

        // 再生時間更新用のカウンタ
        private int _syncronousCounter = 0;

        // 再開再生時のプレイヤーの再生時間
        private double _player1Position = 0;
        private double _player2Position = 0;



        /// <summary>
        /// Written only inside PlayStateChangedEvent, which skips the update when PlayStateChanged
        /// has no subscriber.
        /// </summary>
        private CrossfadePreviewPlayState _playState = CrossfadePreviewPlayState.NotReady;
        /// <summary>
        /// Target volume that every fade step scales; with 50, a fade-in step at 3 of 10 sets 15.
        /// </summary>
        private int _volume = 50;
        private bool _volumeMute = false;

        /// <summary>
        /// Overlap in whole seconds; it is multiplied by 10 wherever it is compared with the
        /// tenth-of-a-second counter.
        /// </summary>
        private int _overlapTime = 0;
        /// <summary>
        /// Set true only when both players accepted their files in SetPreviewFileInfo.
        /// </summary>
        private bool _isReady = false;



        // 保持しているWMPPlayerのオブジェクトリスト
        private List<PreviewWMP> _wmpObjectList = new List<PreviewWMP>();

        // 保持しているQTPlayerのオブジェクトリスト
        private List<PreviewQT> _qtObjectList = new List<PreviewQT>();



        // 以下、フェードイン・フェードアウト・クロスフェードイン・クロスフェードアウトの設定用Private変数

        private bool _fadeInEnabled = true;          // プレイヤー1のフェードインイベント実行の有無
        /// <summary>
        /// Counts from 0 up to _fadeInCountMax inclusive, so a ramp of max 10 takes 11 ticks.
        /// </summary>
        private int _fadeInCount = 0;                // プレイヤー1のフェードインイベントの実行回数（プレビューの再生開始時の音量調整用）
        /// <summary>
        /// These initial maxima are replaced by ResetFadeInOutParameters before any fade runs. The
        /// start and end fades become _startStopFadeInOutMargin * 10 ticks, and the crossfades
        /// become _overlapTime * 10 ticks.
        /// </summary>
        private int _fadeInCountMax = 10;            // フェードインの回数

        private bool _fadeOutEnabled = true;         // プレイヤー2のフェードアウトイベント実行の有無
        private int _fadeOutCount = 0;               // プレイヤー2のフェードアウトイベントの実行回数（プレビューの終了時の音量調整用）
        private int _fadeOutCountMax = 10;           // フェードアウトの回数

        /// <summary>
        /// Cleared when the second file is shorter than twice the overlap. Player two then starts
        /// later by the whole overlap and gets no crossfade ramp.
        /// </summary>
        private bool _crossfadeInEnabled = true;     // プレイヤー2のクロスフェードイベント実行の有無
        private int _crossfadeInCount = 0;           // プレイヤー2のクロスフェードイベントの実行回数
        private int _crossfadeInCountMax = 50;       // クロスフェードインの回数

        /// <summary>
        /// Cleared when the first file is shorter than twice the overlap. The fade-out point then
        /// moves to the end of the file, and no fade-out ramp runs.
        /// </summary>
        private bool _crossfadeOutEnabled = true;    // プレイヤー1のクロスフェードアウトイベント実行の有無
        private int _crossfadeOutCount = 0;          // プレイヤー1のクロスフェードアウトイベントの実行回数
        private int _crossfadeOutCountMax = 50;      // クロスフェードアウトの回数
        /// <summary>
        /// Player-one position in seconds where its fade-out begins: Duration minus the overlap, or
        /// Duration itself when crossfade-out is disabled.
        /// </summary>
        private double _crossfadeOutStartTime = 0;   // クロスフェードアウトの実行時間

        /// <summary>
        /// 再生の現在位置変更のイベント通知
        /// </summary>
        public event CrossfadeCurrentPositionChangedEventHandler
            OnCurrentPositionChanged = null;

        /// <summary>
        /// プレイヤーのStatusが変更された時のイベント通知イベント
        /// </summary>
        public event PlayStateChangedEventHandler
            PlayStateChanged = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CrossfadePreviewPlayer() {

            // A due time of -1 creates the timer disabled. Play later calls Change(0, interval) so
            // it fires at once and then every 100 ms.
            _timerElapsed = new System.Threading.Timer(
                                new System.Threading.TimerCallback(
                                TimerElapsed_Tick ), null, -1, _syncTimerInterval );
            _timerSync.Interval = _syncTimerInterval;
            _timerSync.Tick += new EventHandler(TimerSync_Tick);
            // The Tick handler is attached only here; afterwards the Forms timer is only started
            // and stopped.
            _timerSync.Stop();
        }

        /// <summary>
        /// プレイヤーのステータスを取得する
        /// </summary>
        public CrossfadePreviewPlayState PlayState {
            get {
                return _playState;
            }
        }

        /// <summary>
        /// プレビューの再生を行う（一時停止時の再開・再生用）
        /// </summary>
        /// <param name="isResume">再開有無（一時停止時で無ければ再開ではなく、再生となる）</param>
        public void Play( bool isResume ) {

            // Does nothing before a successful SetPreviewFileInfo, because the player fields are
            // null or not loaded until then.
            if( IsReady == true ) {

                // ミュート状態を設定（ミュートの場合は真）
                _player1.VolumeMute = VolumeMute;
                // Mute is pushed on every Play because ResetFadeInOutParameters pushes it only
                // when muted.
                _player2.VolumeMute = VolumeMute;

                // Resume continues only players that are paused, and the counter keeps its paused
                // value. A player two that had not started yet is therefore still started by
                // TimerSync_Tick once the count reaches its threshold.
                if( isResume == true ) {
                    if( _player1.PlayState == CrossfadePreviewPlayState.Pause ) {
                        _player1.ResumePlay();
                    }
                    if( _player2.PlayState == CrossfadePreviewPlayState.Pause ) {
                        _player2.ResumePlay();
                    }

                    _timerSync.Start();
                    // Due time 0 fires the counter callback immediately, so resuming adds one tick
                    // at once.
                    _timerElapsed.Change( 0, _syncTimerInterval );
                }
                else {
                    // クロスフェード再生用変数の初期化
                    ResetFadeInOutParameters();

                    // Only player one starts here; TimerSync_Tick starts player two once the
                    // counter passes the margin.
                    _player1.Play();
                    _timerSync.Start();
                    _timerElapsed.Change( 0, _syncTimerInterval );
                }

                // Playing is raised here because Player2_PlayStateChangedEventHandler does not
                // forward Playing.
                PlayStateChangedEvent( CrossfadePreviewPlayState.Playing ,CrossfadePreviewStopType.Empty);
            }
        }

        /// <summary>
        /// プレビューの再生を停止する
        /// </summary>
        public void Stop() {

            if( IsReady == true ) {
                _timerSync.Stop();
                // The timers stop before the players do. Otherwise the next tick would see player
                // two not playing and start it again.
                _timerElapsed.Change( -1, _syncTimerInterval );

                _player1.Stop();
                _player2.Stop();

                // UserStop marks this as a stop requested by the caller, unlike the stop types
                // that player two reports itself.
                PlayStateChangedEvent( CrossfadePreviewPlayState.Stop, CrossfadePreviewStopType.UserStop );
    
            }
        }

        /// <summary>
        /// プレビューの再生を一時停止する
        /// 再生中のプレイヤーを一時停止し、
        /// ステータスを「CrossfadePreviewPlayState.Pause」にする
        /// </summary>
        public void Pause() {

            if( IsReady == true ) {
                _timerSync.Stop();
                _timerElapsed.Change( -1, _syncTimerInterval );

                // 再生状態なら一時停止にする
                if( _player1.PlayState == CrossfadePreviewPlayState.Playing ) {
                    _player1.Pause();
                    _player1Position = _player1.CurrentPosition;
                }
                // Only a playing player is paused, so a player two that has not started stays
                // stopped.
                if( _player2.PlayState == CrossfadePreviewPlayState.Playing ) {
                    _player2.Pause();
                    _player2Position = _player2.CurrentPosition;
                }

                PlayStateChangedEvent(CrossfadePreviewPlayState.Pause,CrossfadePreviewStopType.Empty);
            }
        }

        /// <summary>
        /// 音量のプロパティ
        /// </summary>
        public int Volume {
            get {
                return _volume;
            }
            set {
                _volume = value;
                // Before loading, the value is only stored and applied to the players chosen by
                // the next SetPreviewFileInfo. During playback it sets both players to full volume
                // at once, and the next fade step in TimerSync_Tick overwrites it.
                if( IsReady == true ) {
                    _player1.Volume = _volume;
                    _player2.Volume = _volume;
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
                _volumeMute = value;
                // The flag is kept even when not ready, so Play and ResetFadeInOutParameters can
                // apply it later.
                if( IsReady == true ) {
                    _player1.VolumeMute = _volumeMute;
                    _player2.VolumeMute = _volumeMute;
                }
            }
        }

        /// <summary>
        /// 音源プレビューの音源ファイル情報に設定するオーバーラップタイム
        /// </summary>
        public int OverlapTime {
            get {
                return _overlapTime;
            }
            set {
                // Setting this does not rerun ResetFadeInOutParameters, so the ramp lengths
                // computed at load stay as they were while TimerSync_Tick uses the new value.
                _overlapTime = value;
            }
        }

        /// <summary>
        /// プレビューの音源ファイル情報を設定する
        /// （パス名を含んだファイル名、オーバーラップタイム）
        /// </summary>
        /// <param name="file1">パス名を含んだファイル名１</param>
        /// <param name="file2">パス名を含んだファイル名２</param>
        /// <param name="overlapTime">オーバーラップタイム</param>
        /// <returns>音源ファイルの設定成否</returns>
        public bool SetPreviewFileInfo( string file1, string file2, int overlapTime ) {
            bool ret = false;

            // Null or empty paths and negative overlaps are rejected before the current players
            // are touched, so the previously loaded preview stays ready.
            if( string.IsNullOrEmpty( file1 ) || string.IsNullOrEmpty( file2 ) || overlapTime < 0 ) {
                return false;
            }

            // まずはStop
            ResetPlayer();

            // プレイヤーのデリゲート設定を元に戻し、オブジェクトをストックしておく
            ReleasePlayerObject( _player1, _player2 );

            // オーバーラップタイム
            _overlapTime = overlapTime;

            // The later extension test is case-insensitive through ToLower. A path without an
            // extension yields an empty string and gets a WMP-backed player.
            string ext1 = Path.GetExtension( file1 );
            string ext2 = Path.GetExtension( file2 );

            // Player1のインスタンス生成
            if( ext1.ToLower() == ".m4a" ) {
                /* QuickTimeで再生 */
                _player1 = GetPlayerInstance( PreviewPlayerType.QuickTime );
                // Each player gets the stored volume now; ResetFadeInOutParameters sets it back to
                // 0 once loading succeeds.
                _player1.Volume = Volume;
            }
            else {
                _player1 = GetPlayerInstance( PreviewPlayerType.WMP );
                _player1.Volume = Volume;
            }
                

            // Player2のインスタンス生成
            if( ext2.ToLower() == ".m4a" ) {
                /* QuickTimeで再生 */
                _player2 = GetPlayerInstance( PreviewPlayerType.QuickTime );
                _player2.Volume = Volume;
            }
            else {
                _player2 = GetPlayerInstance( PreviewPlayerType.WMP );
                _player2.Volume = Volume;
            }


            // Player1、Player2のイベントハンドラを更新する
            SetPlayer1EventHandler( _player1 );
            // Handlers are attached to whichever instance the pool returned. ReleasePlayerObject
            // detaches them on the next load, so a pooled instance does not keep handlers from its
            // previous slot.
            SetPlayer2EventHandler( _player2 );


            // 音源ファイル情報を設定し、プレビュー待機状態に移行する
            ret = _player1.SetFileInfo( file1, overlapTime, false );

            // 音源ファイル情報を設定し、プレビュー待機状態に移行する
            ret = _player2.SetFileInfo( file2, overlapTime, true ) && ret;

            // マージンタイムをセットする
            _player1.MarginTime = _marginTime;
            // TimerSync_Tick reads MarginTime back from player one to decide when player two
            // starts.
            _player2.MarginTime = _marginTime;


            if( ret == true ) {
                // _isReady must be set first, because ResetFadeInOutParameters does nothing unless
                // IsReady is true.
                _isReady = true;

                // クロスフェード再生用変数の初期化（プレビュー待機状態になった時点で初期化する）
                ResetFadeInOutParameters();

                // プレビュー待機状態イベントを送る
                PlayStateChangedEvent( CrossfadePreviewPlayState.Ready ,CrossfadePreviewStopType.Empty);
            }
            else {
                // On failure the new players stay assigned but the public methods ignore them, and
                // no state event is raised.
                _isReady = false;
            }

            return ret;
        }

        /// <summary>
        /// プレイヤーのプレビュー待機状態を取得する（IsReady == true　ならプレビュー待機状態）
        /// </summary>
        public bool IsReady {
            get {
                return _isReady;
            }
        }

        /// <summary>
        /// プレイヤーをリセットする（stop状態になる）
        /// </summary>
        public void ResetPlayer() {
            // The timers stop before the players reset, so no tick runs against a player being
            // reset.
            _timerSync.Stop();
            _timerElapsed.Change( -1, _syncTimerInterval );

            // The null checks cover the first load, before any player has been created.
            if( _player1 != null ) {
                _player1.Reset();
            }
            if( _player2 != null ) {
                _player2.Reset();
            }
        }

        /// <summary>
        /// プレイヤーのインスタンス駆動部（インスタンス生成時）
        /// </summary>
        /// <param name="type">プレイヤータイプ</param>
        /// <returns>プレイヤーインスタンス</returns>
        private IPreviewPlayer GetPlayerInstance( PreviewPlayerType type ) {
            IPreviewPlayer ret = null;

            switch( type ) {
                case PreviewPlayerType.WMP:
                    // Hands out the first pooled instance of the requested type and removes it
                    // from the pool, so one instance cannot fill both slots; with an empty pool a
                    // new one is constructed.
                    if( _wmpObjectList.Count > 0 ) {
                        // ストックしているオブジェクト
                        ret = _wmpObjectList[ 0 ];
                        _wmpObjectList.RemoveAt( 0 );
                    }
                    else {
                        // 新規オブジェクト
                        ret = new PreviewWMP();
                    }
                    break;
                case PreviewPlayerType.QuickTime:
                    if( _qtObjectList.Count > 0 ) {
                        // ストックしているオブジェクト
                        ret = _qtObjectList[ 0 ];
                        _qtObjectList.RemoveAt( 0 );
                    }
                    else {
                        // 新規オブジェクト
                        ret = new PreviewQT();
                    }
                    break;
            }

            // A type other than WMP or QuickTime leaves ret null.
            return ret;
        }

        /// <summary>
        /// プレイヤーのインスタンス解放部（インスタンスの再利用用リスト生成時）
        /// </summary>
        /// <param name="player1">プレイヤー1</param>
        /// <param name="player2">プレイヤー2</param>
        private void ReleasePlayerObject( IPreviewPlayer player1, IPreviewPlayer player2 ) {
            // プレイヤー1
            if( player1 != null ) {
                // A new delegate for the same method on this object compares equal to the one
                // SetPlayer1EventHandler added, so this removes it.
                player1.OnCurrentPositionChanged -= new CrossfadeCurrentPositionChangedEventHandler( Player1_CurrentPositionChangedEventHandler );
                player1.OnPlayStateChanged -= new CrossfadePlayStateChangedEventHandler( Player1_PlayStateChangedEventHandler );

                // Every player type other than WMP is cast to PreviewQT and returned to the
                // QuickTime pool.
                if( player1.PlayerType == PreviewPlayerType.WMP ) {
                    _wmpObjectList.Add( ( PreviewWMP )player1 );
                }
                else {
                    _qtObjectList.Add( ( PreviewQT )player1 );
                }
            }

            // プレイヤー2
            if( player2 != null ) {
                player2.OnCurrentPositionChanged -= new CrossfadeCurrentPositionChangedEventHandler( Player2_CurrentPositionChangedEventHandler );
                player2.OnPlayStateChanged -= new CrossfadePlayStateChangedEventHandler( Player2_PlayStateChangedEventHandler );

                if( player2.PlayerType == PreviewPlayerType.WMP ) {
                    _wmpObjectList.Add( ( PreviewWMP )player2 );
                }
                else {
                    _qtObjectList.Add( ( PreviewQT )player2 );
                }
            }
        }

        /// <summary>
        /// 再生時間更新用タイマーのイベント（0.1 [sec]）
        /// </summary>
        /// <param name="o"></param>
        public void TimerElapsed_Tick( Object o ) {
            // Runs on a thread-pool thread; each increment stands for one tenth of a second of
            // preview time.
            _syncronousCounter++;
        }

        /// <summary>
        /// クロスフェード再生の制御タイマーイベント
        /// </summary>
        private void TimerSync_Tick( object sender, EventArgs e ) {
            // The counter is read once so every comparison in this tick uses the same value while
            // the thread-pool callback keeps counting. The position reported at the end is this
            // count divided by 10; for example, 37 becomes 3.7 seconds.
            int syncCount = _syncronousCounter;

            // プレイヤー2が再生中でなければ再生を開始する
            if( _player2.PlayState != CrossfadePreviewPlayState.Playing ) {

                // ※ クロスフェード再生時は、再生の進行を元に再生するので、オーバーラップタイムを考慮しておく
                // 1列目を再生終了前にクロスフェードさせたい場合の実装。マージンを差し引いた時間の1列目を再生する。
                // ※ タイマーメソッド内で、ミリ秒の比較を行うのは、精度的に不安なので、（1 / 10秒）単位で管理する
                int playbackTimer = _player1.MarginTime * 10;
                // With crossfade-in disabled, player two starts later by the whole overlap. With
                // margin 5 and overlap 3 it starts at count 50 normally and at 80 without
                // crossfade.
                if( _crossfadeInEnabled == false ) {
                    // クロスフェードしない場合は、オーバーラップタイムを加える
                    playbackTimer += OverlapTime * 10;
                }

                // This runs on every tick while player two is not playing. After player two stops,
                // only the timer stop in Player2_PlayStateChangedEventHandler keeps it from being
                // started again.
                if( syncCount >= playbackTimer ) {

                    // クロスフェードしない場合は、ここで音量を上げる
                    if( OverlapTime == 0 && VolumeMute == false ) {
                        // With no overlap player two has no fade-in ramp, so its volume jumps from
                        // 0 to full here.
                        _player2.Volume = Volume;
                    }

                    _player2.Play();
                }
            }

            // プレイヤー1が再生中であれば
            if( _player1.PlayState == CrossfadePreviewPlayState.Playing ) {

                // The start fade waits until player one reports a position above 0.
                if( _player1.CurrentPosition > 0 ) {
                    Player1_VolumeFadeIn();
                }

                // フェードアウトして開始する時間になってたら
                if( _player1.CurrentPosition > _crossfadeOutStartTime && OverlapTime > 0 ) {
                    // This call comes after the fade-in in the same tick, so where both apply, the
                    // fade-out volume is the one left set. The OverlapTime > 0 test also keeps the
                    // ramp from running with a zero step count.
                    Player1_VolumeFadeOut();
                }
            }

            // プレイヤー2が再生中であれば
            if( _player2.PlayState == CrossfadePreviewPlayState.Playing ) {

                // フェードインして開始
                if( _player2.CurrentPosition > 0 && OverlapTime > 0 ) {
                    // Player two's crossfade ramp runs only when there is an overlap, and only
                    // once player two reports a position above 0.
                    Player2_VolumeFadeIn();
                }


                // Player two fades out during the last second of a window of overlap plus two
                // margins. With overlap 3 and margin 5, the fade starts after count 120 and player
                // two stops after 130, matching the 10-step fade-out.
                if( syncCount > ( _overlapTime + _marginTime * 2 - 1 ) * 10 ) {
                    Player2_VolumeFadeOut();
                }

                if( syncCount > ( _overlapTime + _marginTime * 2 ) * 10 ) {
                    // Once player two reports Stop, Player2_PlayStateChangedEventHandler halts
                    // both timers.
                    _player2.Stop();
                }
            }


            // 現在の再生時間を送信する
            CurrentPositionChangedEvent( ( double )syncCount / ( double )10 );
        }

        /// <summary>
        /// プレイヤーのステータスが変更された時のイベント通知
        /// </summary>
        /// <param name="newState">プレイヤーのステータス</param>
        /// <param name="stopType">停止タイプ</param>
        private void PlayStateChangedEvent( CrossfadePreviewPlayState newState ,CrossfadePreviewStopType stopType) {


            // Without a subscriber the state is not stored either, so PlayState keeps its old
            // value.
            if( PlayStateChanged != null ) {

                _playState = newState;

                CrossfadePreviewPlayStateChangedEventArgs arg =
                    new CrossfadePreviewPlayStateChangedEventArgs( newState , stopType);

                // Subscribers run synchronously on the thread that raised the change, the UI
                // thread when it comes from Play, Stop or Pause.
                PlayStateChanged( arg );
            }
        }

        /// <summary>
        /// 再生の現在の再生位置が変更されたイベント
        /// </summary>
        private void CurrentPositionChangedEvent( double currentPosiotion ) {

            // イベントハンドラを呼び出す
            if( OnCurrentPositionChanged != null ) {

                CrossfadePreviewCurrentPositionChangedEventArgs e =
                    new CrossfadePreviewCurrentPositionChangedEventArgs( currentPosiotion );

                OnCurrentPositionChanged( this, e );
            }
        }

        /// <summary>
        /// フェードイン・フェードアウトのパラメータ初期化
        /// </summary>
        private void ResetFadeInOutParameters() {

            // プレビュー待機状態なら初期化する
            if( IsReady == true ) {

                // 1秒あたりのタイマー実行回数
                int UnitSecCount = 1000 / _syncTimerInterval; // 0.1秒単位で動かすので、数で設定変更を可能に

                // プレイヤー1のフェードイン時間を判断 
                _fadeInEnabled = true;
                _fadeInCount = 0;
                // With the 100 ms interval, UnitSecCount is 10, so the one-second start and end
                // fades each have 10 steps.
                _fadeInCountMax = _startStopFadeInOutMargin * UnitSecCount;

                // プレイヤー1のクロスフェードアウト時間を判断
                _crossfadeOutCount = 0;
                // Crossfade is used only when the file is at least twice the overlap. A 4-second
                // file with overlap 3 fails this test, because 4 < 6.
                if( _player1.Duration >= ( _overlapTime * 2 ) ) {

                    // クロスフェード時間が１曲の時間を超えていなければ、クロスフェードさせる
                    _crossfadeOutEnabled = true;
                    // For example, overlap 3 gives a fade-out of 30 steps.
                    _crossfadeOutCountMax = _overlapTime * UnitSecCount;
                }
                else {
                    _crossfadeOutEnabled = false;
                    _crossfadeOutCountMax = 0;
                }

                // プレイヤー2のクロスフェードイン時間を判断
                _crossfadeInCount = 0;
                // Same rule for the second file. When it fails, TimerSync_Tick starts player two
                // after margin plus overlap instead of the margin alone.
                if( _player2.Duration >= ( _overlapTime * 2 ) ) {

                    // クロスフェード時間が１曲の時間を超えていなければ、クロスフェードさせる
                    _crossfadeInEnabled = true;
                    _crossfadeInCountMax = _overlapTime * UnitSecCount;
                }
                else {
                    _crossfadeInEnabled = false;
                    _crossfadeInCountMax = 0;
                }

                // プレイヤー2のフェードアウト時間を判断
                _fadeOutEnabled = true;
                _fadeOutCount = 0;
                _fadeOutCountMax = _startStopFadeInOutMargin * UnitSecCount;

                // クロスフェードアウトのスタート時間を初期化
                if( _crossfadeOutEnabled == true ) {
                    // The fade-out begins overlap seconds before the end; a 180-second file with
                    // overlap 3 starts fading at 177.
                    _crossfadeOutStartTime = _player1.Duration - _overlapTime;
                }
                else {
                    _crossfadeOutStartTime = _player1.Duration;
                }

                // タイマーカウンタ初期化
                _syncronousCounter = 0;

                // 再生開始位置の初期化
                // Player1は、クロスフェードアウト実行時間-（1/10秒単位）マージンタイムから再生を判断する為。
                if( _crossfadeOutStartTime > _marginTime ) {
                    // Player one starts margin seconds before the fade-out point, at 177 - 5 =
                    // 172. With the counter at 0 it reaches 177 at count 50, the tick at which
                    // player two starts when crossfade-in is enabled.
                    _player1.CurrentPosition = _crossfadeOutStartTime - _marginTime;
                }
                else {
                    // The file is too short to seek back by the full margin, so it plays from 0
                    // and the counter is advanced by the missing lead-in.
                    _player1.CurrentPosition = 0;

                    // 1曲目の演奏時間がクロスフェード時間より短い場合は、開始から再生する為に、カウンタを足しておく
                    if( _crossfadeOutEnabled == true ) {
                        // For duration 7, overlap 3 and margin 5, the fade-out point is 4 and the
                        // count starts at (5 - 4) * 10 = 10, so player one reaches 4 seconds at
                        // count 50.
                        _syncronousCounter = ( int )( ( _marginTime - ( _player1.Duration - OverlapTime ) ) * (double)UnitSecCount );
                    }
                    else {
                        // Without crossfade-out the whole file is the lead-in; duration 4 and
                        // margin 5 start the count at (5 - 4) * 10 = 10.
                        _syncronousCounter = ( int )( ( _marginTime - _player1.Duration ) * UnitSecCount );
                    }
                }

                // Player two always starts from the beginning of its file.
                _player2.CurrentPosition = 0;


                // 初期Volume
                _player1.Volume = 0;
                // Both players start silent; the ramps or the jumps to full volume raise them from
                // here.
                _player2.Volume = 0;


                // ミュート状態設定（ミュートの場合は真）
                if( VolumeMute == true ) {
                    // Only muting is pushed here; Play pushes the current mute flag in either
                    // case.
                    _player1.VolumeMute = this.VolumeMute;
                    _player2.VolumeMute = this.VolumeMute;
                }
            }
        }

        /// <summary>
        /// プレイヤー1のFaedInイベント
        /// </summary>
        private void Player1_VolumeFadeIn() {

            // フェードイン演算は、プレイヤーの再生時刻を基にして行う
            if( _fadeInEnabled == true ) {

                // With max 10 and volume 50 the steps set 0, 5, 10 and so on up to 50 over 11
                // ticks. The tick after that disables the fade-in.
                if( _fadeInCount <= _fadeInCountMax ) {

                    float volumne_per = 0.0f;

                    volumne_per = ( ( float )_fadeInCount / ( float )_fadeInCountMax );

                    // While muted, the count still advances so the ramp keeps time with playback,
                    // but the volume is left alone.
                    if( VolumeMute == false ) {
                        _player1.Volume = ( int )( ( float )( Volume ) * volumne_per );
                    }

                    // フェードインの実施回数をカウント
                    _fadeInCount++;
                }
                else {
                    _fadeInEnabled = false;
                }
            }
        }

        /// <summary>
        /// プレイヤー1のFaedOutイベント
        /// </summary>
        private void Player1_VolumeFadeOut() {

            // フェードアウト演算は、プレイヤーの再生時刻を基にして行う
            if( _crossfadeOutEnabled == true ) {

                // Volume falls from full to 0; with max 30 and volume 50, step 15 gives 50 * 15 /
                // 30 = 25. After the last step the count stays past the max, leaving player one at
                // 0.
                if( _crossfadeOutCount <= _crossfadeOutCountMax ) {

                    float volumne_per = 0.0f;

                    volumne_per = ( ( float )( _crossfadeOutCountMax - _crossfadeOutCount ) / ( float )_crossfadeOutCountMax );

                    if( VolumeMute == false ) {
                        _player1.Volume = ( int )( ( float )( Volume ) * volumne_per );
                    }

                    // フェードアウトの実施回数をカウント
                    _crossfadeOutCount++;
                }
            }
        }

        /// <summary>
        /// プレイヤー2のFaedInイベント
        /// </summary>
        private void Player2_VolumeFadeIn() {

            // フェードイン演算は、プレイヤーの再生時刻を基にして行う
            if( _crossfadeInEnabled == true ) {

                // Rises from 0 to full over _crossfadeInCountMax steps while player one falls over
                // the same number.
                if( _crossfadeInCount <= _crossfadeInCountMax ) {

                    float volumne_per = 0.0f;

                    volumne_per = ( ( float )_crossfadeInCount / ( float )_crossfadeInCountMax );

                    if( VolumeMute == false ) {
                        _player2.Volume = ( int )( ( float )( Volume ) * volumne_per );
                    }

                    // フェードインの実施回数をカウント
                    _crossfadeInCount++;
                }
                else {
                    if( _player2.Volume != Volume && OverlapTime == 0 && VolumeMute == false ) {
                        _player2.Volume = Volume;
                    }
                }
            }
        }

        /// <summary>
        /// プレイヤー2のFaedOutイベント
        /// </summary>
        private void Player2_VolumeFadeOut() {

            // フェードアウト演算は、プレイヤーの再生時刻を基にして行う
            if( _fadeOutEnabled == true ) {

                // The 10 steps fit the gap between the fade-out start and the stop in
                // TimerSync_Tick, so player two reaches 0 just as it is stopped.
                if( _fadeOutCount <= _fadeOutCountMax ) {

                    float volumne_per = 0.0f;

                    volumne_per = ( ( float )( _fadeOutCountMax - _fadeOutCount ) / ( float )_fadeOutCountMax );

                    if( VolumeMute == false ) {
                        _player2.Volume = ( int )( ( float )( Volume ) * volumne_per );
                    }
                    // フェードアウトの実施回数をカウント
                    _fadeOutCount++;
                }
                else {
                    _fadeOutEnabled = false;
                }
            }
        }

        /// <summary>
        /// プレイヤー1のイベントデリゲートのセット
        /// </summary>
        /// <param name="playerObj"></param>
        private void SetPlayer1EventHandler( IPreviewPlayer playerObj ) {

            // プレイヤーの再生時刻イベントのデリゲートを登録
            playerObj.OnCurrentPositionChanged +=
                new CrossfadeCurrentPositionChangedEventHandler( Player1_CurrentPositionChangedEventHandler );

            playerObj.OnPlayStateChanged +=
                new CrossfadePlayStateChangedEventHandler( Player1_PlayStateChangedEventHandler );
        }

        /// <summary>
        /// プレイヤー2のイベントデリゲートのセット
        /// </summary>
        /// <param name="playerObj"></param>
        private void SetPlayer2EventHandler( IPreviewPlayer playerObj ) {

            // プレイヤーの再生時刻イベントのデリゲートを登録
            playerObj.OnCurrentPositionChanged +=
                new CrossfadeCurrentPositionChangedEventHandler( Player2_CurrentPositionChangedEventHandler );

            playerObj.OnPlayStateChanged +=
                new CrossfadePlayStateChangedEventHandler( Player2_PlayStateChangedEventHandler );
        }

        /// <summary>
        /// プレイヤー1の再生時間が変更された時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Player1_CurrentPositionChangedEventHandler( object sender, CrossfadePreviewCurrentPositionChangedEventArgs e ) {
            
        }

        /// <summary>
        /// プレイヤー2の再生時間が変更された時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Player2_CurrentPositionChangedEventHandler( object sender, CrossfadePreviewCurrentPositionChangedEventArgs e ) {
            
        }
        /// <summary>
        /// プレイヤー1のステータスが変更された時のイベント通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">通知イベントの引数</param>
        private void Player1_PlayStateChangedEventHandler( object sender, CrossfadePreviewPlayStateChangedEventArgs e ) {


            // Only Stop is handled; other states from player one are neither forwarded nor acted
            // on.
            switch( e.PlayState ) {

                case CrossfadePreviewPlayState.Stop:

                    // 逐一再生は次の逐一再生ファイルに飛ぶため、イベントを切りつなげの再生ならば連続的な再生を実装する
                    if( e.StopType == CrossfadePreviewStopType.MediaEnd ) {
                        if( _player2.PlayState != CrossfadePreviewPlayState.Playing ) {
                            // Applies only when player two has not started and will not crossfade
                            // in; the end of file one then hands over to file two at full volume.
                            if( _crossfadeInEnabled == false ) {
                                
                                // 前のファイルが停止したかつ、クロスフェードイベント実行フラグが折れている場合は再生完了音量を設定する
                                if( VolumeMute == false ) {
                                    _player2.Volume = Volume;
                                }

                                // 停止フェードを入れる場合はマージン＋オーバーラップタイムを入れない
                                if( _crossfadeOutEnabled == false ) {
                                    // Jumps the counter to margin plus overlap, (5 + 3) * 10 = 80,
                                    // which is the start threshold TimerSync_Tick uses without
                                    // crossfade-in, so player two starts on the next tick.
                                    _syncronousCounter = ( _marginTime + _overlapTime ) * 10;
                                }
                            }
                        }
                    }                    

                    break;
            }
        }

        /// <summary>
        /// プレイヤー2のステータスが変更された時のイベント通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">通知イベントの引数</param>
        private void Player2_PlayStateChangedEventHandler( object sender, CrossfadePreviewPlayStateChangedEventArgs e ) {


            switch( e.PlayState ) {

                case CrossfadePreviewPlayState.Stop:

                    // プレイヤー1、プレイヤー2のStop処理
                    _timerSync.Stop();
                    // Player two's stop ends the preview; stopping the timers also keeps
                    // TimerSync_Tick from starting player two again.
                    _timerElapsed.Change( -1, _syncTimerInterval );
                    break;
            }

            // Every state other than Playing, including Stop with its stop type, is passed on;
            // Play raises Playing itself.
            if( e.PlayState != CrossfadePreviewPlayState.Playing ) {
                PlayStateChangedEvent( e.PlayState , e.StopType);
            }
        }
    }
}

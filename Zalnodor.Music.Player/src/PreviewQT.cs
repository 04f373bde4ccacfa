/*
 * Hosts a QuickTime ActiveX control as a child control and drives one side of a crossfade preview.
 * SetFileInfo loads a file and derives the fade-out start and fade-in end times from OverlapTime
 * and MarginTime; Play, Pause, ResumePlay and Stop then control the movie. A 100 ms timer handler
 * reads the movie time in seconds, picks a fade or stop action by whether this player is the
 * fade-in side, and reports the position. State changes go out through OnPlayStateChanged, and
 * PlayState only follows them while a subscriber is attached. Most operations do nothing until a
 * file has loaded successfully.
 */
namespace Zalnodor.Music.Player
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using AxQTOControlLib;
	using QTOLibrary;

	/// <summary>
	/// <br>Explanation of class name	: 	QuickTime CROSSFADE PREVIEW PLAY CLASS</br>
	/// </summary>
	public class PreviewQT : Control , IPreviewPlayer
	{
		//--- DELEGATE ---//
		private CrossfadeCurrentPositionChangedEventHandler _currentPositionChanged;
        /// <summary>
        /// Backing delegate for OnPlayStateChanged; PlayStateChangedEvent updates _playState only
        /// when this is non-null.
        /// </summary>
        private CrossfadePlayStateChangedEventHandler _playStateChanged;

		/// <summary>Quick Time Wrapperオブジェクト</summary>
		public AxQTControl axQTControl;

        #region ### フィールド ###
		/// <summary>
		/// Set only after the QuickTime control initialises without a COM error; IsAvailable,
		/// SetFileInfo and Reset test it.
		/// </summary>
		private bool				_IsAvailable = false;		// 利用可能
		private Timer				_updateTimer;
		/// <summary>
		/// Seconds as a fraction; GetMediaInfo writes it through its ref parameter, so it already
		/// holds the new length when the fade times are computed.
		/// </summary>
		private double				_duration;					// ソースファイルの演奏時間
		private CrossfadePreviewPlayState _playState;			// 演奏状態

		/// <summary>
		/// True once GetMediaInfo has loaded a movie; playback, seek and volume members return
		/// early while it is false.
		/// </summary>
		private bool				_IsReady = false;			// 再生準備完了
		private string				_prevFilePath;

		/// <summary>
		/// True when this player is the incoming side of the crossfade; selects the branch taken in
		/// UpdateTimer_Tick.
		/// </summary>
		private bool				_fadeIn;

		/// <summary>
		/// Example: a 180 s duration with OverlapTime 5 and MarginTime 2 gives 173 s, after which
		/// the outgoing side fades out.
		/// </summary>
		private double				_fadeOutStartTime;			// フェードアウト開始時間
		/// <summary>
		/// Overlap plus margin, e.g. 5 + 2 = 7 s; the incoming side stops once playback passes this
		/// value plus MarginTime again.
		/// </summary>
		private double				_fadeInEndTime;				// フェードイン終了時間
		private int					_overlapTime;				// オーバーラップタイム

		private int					_marginTime;				// 余韻時間（演奏すべき時間から、超過したときのバッファ時間）
		private int					_volume;					// ボリューム
		/// <summary>
		/// Set to overlapTime * 10, the number of 100 ms timer ticks in the overlap, e.g. 5 s gives
		/// 50.
		/// </summary>
		private int					_maxFadeInCounter;			// フェードイン最大カウンター
		private int					_maxFadeOutCounter;			// フェードアウト最大カウンター
		/// <summary>
		/// Reset to the stored Volume whenever SetAudioVolume or GetMediaInfo runs.
		/// </summary>
		private int					_orgVolume;					// オリジナルボリューム
        #endregion

		#region ### ★イベント  ###
		/// <summary>現在の演奏位置変更時に発生</summary>
		public event CrossfadeCurrentPositionChangedEventHandler OnCurrentPositionChanged
		{
			add
			{
				// Serializes subscription changes on this instance.
				lock(this)
				{
					this._currentPositionChanged += value;
				}
			}
			remove
			{
				lock(this)
				{
					this._currentPositionChanged -= value;
				}
			}
		}

		/// <summary>演奏状態変更時に発生</summary>
		public event CrossfadePlayStateChangedEventHandler OnPlayStateChanged
		{
			add
			{
				lock(this)
				{
					this._playStateChanged += value;
				}
			}
			remove
			{
				lock(this)
				{
					this._playStateChanged -= value;
				}
			}
		}
        #endregion 

		/// <summary>
		/// <br>Explanation		: コンストラクタ</br>
		/// </summary>
		public PreviewQT()
		{
			// If any step throws a COMException the control is detached and dropped, so
			// IsAvailable stays false; other exceptions are swallowed, leaving whatever state was
			// reached.
			try
			{
				// クイックタイムの初期化
				axQTControl = new AxQTOControlLib.AxQTControl();
				axQTControl.BeginInit();
				Controls.Add(axQTControl);
				axQTControl.EndInit();
				axQTControl.QuickTimeInitialize();
				// Reached only when QuickTime started; an exception from InitializeQTWrapper after
				// this point still leaves IsAvailable true.
				_IsAvailable = true;

				// プレビュー設定
				InitializeQTWrapper();
			}
			catch(COMException)
			{
				// QuickTime Player未インストール
				if(axQTControl != null)
				{
					Controls.Remove(axQTControl);
					axQTControl = null;
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				bool ready = IsAvailable;
			}
		}

        #region ### プロパティ ###
		/// <summary>
        /// 演奏デバイス種別プロパティ
        /// </summary>
        public PreviewPlayerType PlayerType
        {
            get { return PreviewPlayerType.QuickTime; }
        }

        /// <summary>
        /// 演奏状態参照プロパティ
        /// </summary>
        public CrossfadePreviewPlayState PlayState
        {
            get { return _playState; }
        }

        /// <summary>
        ///  COM オブジェクトを解放します。
        /// </summary>
        public void ReleaseObject()
        {            
            // Goes through Control.Dispose, which calls the override below with disposing set to
            // true.
            this.Dispose();
        }
        #endregion

        #region ### メソッド ###
        /// <summary>
        /// Dispose メソッドのオーバーライド
        /// </summary>
        /// <param name="disposing">破棄フラグ</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Null when the constructor's COM failure path already discarded the control.
				if (axQTControl != null)
				{
					Controls.Remove(axQTControl);
					axQTControl.Dispose();
					axQTControl = null;
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// <br>Explanation		: コントロールの初期化処理</br>
		/// </summary>
		private void InitializeQTWrapper()
		{
			// 演奏位置更新用Timerの生成
			_updateTimer = new Timer();
			// 100 ms period, so each tick advances the reported position by about 0.1 s and the
			// fade counters count ten ticks per second.
			_updateTimer.Interval = 100;	// 0.1秒毎にイベントを起こす

			// イベントハンドラを登録
			_updateTimer.Tick += new EventHandler(UpdateTimer_Tick);
			// The movie-end notification arrives here once GetMediaInfo registers its listener on
			// the loaded movie.
			axQTControl.QTEvent += new _IQTControlEvents_QTEventEventHandler(axQTControl_QTEvent);
        }
		#endregion

        #region ### member variable set/reference ###
		private bool IsReady
		{
			get {return _IsReady;}
			set {_IsReady = value;}
		}
        #endregion

        #region ### delegate method ###
		/// <summary>Updateタイマーイベントハンドラ</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UpdateTimer_Tick(object sender, EventArgs e)
		{
			// Time is in movie units; dividing by TimeScale gives seconds, e.g. Time 1200 at
			// TimeScale 600 is 2.0 s.
			int nn = axQTControl.Movie.Time;
			double now = (double)nn / (double)axQTControl.Movie.TimeScale;
			// Incoming side: with _fadeInEndTime 7 and MarginTime 2, the fade-out call starts
			// after 8 s and playback stops after 9 s; the outgoing side fades out after
			// _fadeOutStartTime and fades in before it.
			if(_fadeIn)
			{
				if(now > 0)
				{
					this.VolumeFadeIn();
				}
				if(now > _fadeInEndTime + this.MarginTime- 1)
				{
					this.VolumeFadeOut();
				}
				if(now > _fadeInEndTime + this.MarginTime)
				{
					// フェードイン終了
					this.Stop();
					// Stop has already raised UserStop when ready, so subscribers then receive
					// MediaEnd as the final state.
					this.PlayStateChangedEvent(CrossfadePreviewPlayState.Stop,CrossfadePreviewStopType.MediaEnd);
				}
			}
			else if(now > _fadeOutStartTime)
			{
				this.VolumeFadeOut();
			}
			else
			{
				this.VolumeFadeIn();
			}
			// Reported on every tick, including the one that stopped playback.
			this.CurrentPositionChangedEvent(now);
		}

		/// <summary>QuickTimeコントロール イベントハンドラ</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void axQTControl_QTEvent(object sender, _IQTControlEvents_QTEventEvent e)
		{
            int nEventValue = e.eventID;

            switch (nEventValue)
			{
			// Delivered because GetMediaInfo adds a qtEventMovieDidEnd listener to each loaded
			// movie; handled like the timed stop.
			case (int)QTEventIDsEnum.qtEventMovieDidEnd:		// Stop
				Stop();
				PlayStateChangedEvent(CrossfadePreviewPlayState.Stop,CrossfadePreviewStopType.MediaEnd);
				break;
			default:
				break;
			}
		}

		/// <summary>現在の演奏位置変更通知を発生</summary>
		/// <remarks>Updateタイマーイベントハンドラより呼び出される
		/// <seealso cref="UpdateTimer_Tick"/>
		/// </remarks>
		private void CurrentPositionChangedEvent(double currentPosition)
		{
			// No event args are built when nobody listens.
			if(this._currentPositionChanged != null)
			{
				CrossfadePreviewCurrentPositionChangedEventArgs args = new CrossfadePreviewCurrentPositionChangedEventArgs(currentPosition);

				this._currentPositionChanged(this, args);
			}
		}

		/// <summary>演奏状態変更通知を発生</summary>
		/// <remarks>演奏状態を参照する場合はこちらのメソッドで通知を行わないと
		/// PlayStateプロパティの値が更新されないが正しい。
		/// </remarks>
		private void PlayStateChangedEvent(CrossfadePreviewPlayState state,CrossfadePreviewStopType stopType)
		{
			// _playState is written inside the check, so with no subscriber PlayState keeps its
			// previous value.
			if(_playStateChanged != null)
			{
				_playState = state;
				CrossfadePreviewPlayStateChangedEventArgs args = new CrossfadePreviewPlayStateChangedEventArgs(state,stopType);
				_playStateChanged(this, args);
			}
		}

		#endregion

		#region ### common method ###
		/// <summary>Quick Time Playerを制御するメソッド群</summary>
		/// <param name="filePath">音声ファイルのパス、名前付き</param>
		/// <param name="duration">格納先の指定子</param>
		/// <returns>Bool型の値。演奏時間の取得に成功したかを示す</returns>
		private bool GetMediaInfo(string filePath, ref double duration)
		{
			// Loads the file by assigning URL, then on success stores the path, converts Duration
			// to seconds, registers the movie-end listener, marks the player ready and derives
			// both fade times from OverlapTime and MarginTime, which callers must set first.
			bool operationResult = false;
			if(!this.IsAvailable)
			{
				IsReady = false;
				return false;
			}

			// sourceの取得
			string cacheFilePath = axQTControl.URL;

			axQTControl.URL = filePath;

			// Rejects a load where a movie exists, the URL is unchanged after assignment and the
			// requested path differs from the last accepted one; the player is marked not ready.
			if((axQTControl.Movie != null) && (axQTControl.URL.Equals(cacheFilePath) == true) &&
				_prevFilePath.Equals(filePath) == false)
			{
				IsReady = false;
				return false;
			}

			if(axQTControl.Movie != null)
			{
				// Example: Duration 108000 at TimeScale 600 gives 180.0 s; when called from
				// SetFileInfo the ref target is _duration itself, so the fade-out start below
				// already uses it.
				_prevFilePath = filePath;

				// durationの取得
				// Quicktimeの仕様でDurationはunit*scale = 1/秒 になっているようだ → TimeScale
				duration = (double)(axQTControl.Movie.Duration) / axQTControl.Movie.TimeScale;

				// 停止イベントを追加
				axQTControl.Movie.EventListeners.Add(QTEventClassesEnum.qtEventClassStateChange, QTEventIDsEnum.qtEventMovieDidEnd, 0, null);

				operationResult = true;
				IsReady = true;
				// Captures the current Volume before any fade scales it.
				_orgVolume = Volume;
				_fadeOutStartTime = _duration - (this.OverlapTime + MarginTime);
				_fadeInEndTime = this.OverlapTime + MarginTime;
			}
			return operationResult;
		}

		/// <summary>音量を設定する</summary>
		private void SetAudioVolume(int volume)
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			// Volume 0–100 maps to 0.0–1.0, e.g. 75 gives 0.75.
			axQTControl.Movie.AudioVolume = volume/100.0f;
			// Follows the stored Volume rather than the argument, so a scaled fade value never
			// replaces the reference level.
			_orgVolume = this.Volume;
		}

		/// <summary>演奏位置を設定する</summary>
		private void SetSeekTime(double seekTime)
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			// Seconds to movie units, truncated: 2.5 s at TimeScale 600 is 1500.
			axQTControl.Movie.Time = (int)(seekTime * axQTControl.Movie.TimeScale);
		}

		#endregion


        #region ### IPreviewPlayer restatement propaty ###
        /// <summary>使用可能フラグ</summary>
        /// <value>Quick Time Plyerの使用可否を表すプロパティ。Gets only.</value>
        public bool IsAvailable
		{
			get {return _IsAvailable;}
		}

		/// <summary>バージョン</summary>
		/// <value>Quick Time Plyerのバージョンを示すプロパティ。Gets only.</value>
		public string Version
		{
			get
			{
				if (this.IsAvailable)
				{
					return axQTControl.Version;
				}else{
					return null;
				}
			}
		}

		/// <summary>Quick Time バージョン</summary>
		/// <value>Quick Time Plyerの動作バージョンを示すプロパティ。Gets only.</value>
		public int QuickTimeVersion
		{
			get
			{
				if (this.IsAvailable)
				{
					return axQTControl.QuickTimeVersion;
				}else{
					return 0;
				}
			}
		}

		/// <summary>演奏開始</summary>
		public void Play()
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			// Reapplies the stored Volume to the loaded movie before starting at rate 1.0.
			SetAudioVolume(this.Volume);

			axQTControl.Movie.Play(1.0);
			PlayStateChangedEvent(CrossfadePreviewPlayState.Playing,CrossfadePreviewStopType.Empty );
		}

		/// <summary>演奏再開</summary>
		/// <remarks>一時停止中のソースを演奏再開する場合に使用する。</remarks>
		public void ResumePlay()
		{
			// Unlike Play, this neither checks IsReady nor reapplies the volume, so a movie must
			// already be loaded.
			axQTControl.Movie.Play(1.0);
			PlayStateChangedEvent(CrossfadePreviewPlayState.Playing,CrossfadePreviewStopType.Empty );
		}

		/// <summary>演奏終了</summary>
		/// <remarks>クロスフェード演奏が完全に終了する時に呼び出されるメソッド</remarks>
		public void Stop()
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			axQTControl.Movie.Stop();
			// Rewinds so the next Play begins at zero.
			axQTControl.Movie.Time = 0;
			// Raised only when ready; the timer and movie-end handlers follow it with their own
			// MediaEnd notification.
			PlayStateChangedEvent(CrossfadePreviewPlayState.Stop,CrossfadePreviewStopType.UserStop );
		}

		/// <summary>演奏一時停止</summary>
		public void Pause()
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			axQTControl.Movie.Pause();
			PlayStateChangedEvent(CrossfadePreviewPlayState.Pause,CrossfadePreviewStopType.Empty);
		}

		/// <summary>演奏時間の参照プロパティ</summary>
		public double Duration
		{
			get {return _duration;}
		}

		/// <summary>オーバーラップタイム</summary>
		public int OverlapTime
		{
			get {return _overlapTime;}
			set {_overlapTime = value;}
		}

		/// <summary>余韻時間</summary>
		public int MarginTime
		{
			get {return _marginTime;}
			set {_marginTime = value;}
		}

		/// <summary>リセットメソッド</summary>
		/// <remarks>ソースファイルを完全に解放し、演奏を終了する。</remarks>
		public void Reset()
		{
			if(this.IsAvailable)
			{
				// The timer is stopped first so no tick runs against the stopped movie; when
				// ready, Stop and the next call each raise UserStop, so subscribers receive it
				// twice.
				_updateTimer.Stop();
				Stop();
				PlayStateChangedEvent(CrossfadePreviewPlayState.Stop,CrossfadePreviewStopType.UserStop);
			}
		}

        /// <summary>再生音量 (0～100)</summary>
        public int Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                // Clamps to 0–100, e.g. 150 becomes 100 and -5 becomes 0, before applying it to
                // the movie.
                if (value > 100)
                {
                    _volume = 100;
                }
                else
                {
                    if (value < 0)
                    {
                        _volume = 0;
                    }
                    else
                    {
                        _volume = value;
                    }
                }
                SetAudioVolume(_volume);
            }
        }

       /// <summary>消音フラグ</summary>
       public bool VolumeMute
		{
			get
			{
				// Reads the movie's own mute flag; false when nothing is loaded, and writes are
				// dropped in that case.
				if (this.IsReady)
				{
					return axQTControl.Movie.AudioMute;
				}else{
					return false;
				}
			}
			set
			{
				if(this.IsReady)
				{
					axQTControl.Movie.AudioMute = value;
				}
			}
		}

		/// <summary>演奏位置プロパティ</summary>
		public double CurrentPosition
		{
			get
			{
				double returnValue = 0.0;

				if(this.IsReady)
				{
					// Movie units to seconds, as in the timer handler.
					returnValue = (double)(axQTControl.Movie.Time) / axQTControl.Movie.TimeScale;
				}
				return returnValue;
			}
			set
			{
				if(this.IsReady)
				{
					// Seeks past the end clamp to the duration, e.g. 200 with a 180.5 s file seeks
					// to 180.5.
					if(_duration < value)
					{
						SetSeekTime(_duration);
					}
					else
					{
						SetSeekTime(value);
					}
				}
			}
		}

		/// <summary>演奏ファイル情報セットメソッド</summary>
		/// <param name="filePath">音声ファイルのパス、名前付き</param>
		/// <param name="overlapTime">オーバーラップタイム</param>
		/// <param name="fadeIn">フェードイン側の演奏か</param>
		/// <returns>Bool型の値。演奏時間の取得に成功したかを示す</returns>
		public bool SetFileInfo(string filePath,int overlapTime,bool fadeIn)
		{
			bool successOption = false;

			// Returns false without touching any state when QuickTime is unavailable or the path
			// is null.
			if (this.IsAvailable && filePath != null)
			{
				// Set before GetMediaInfo because the fade times are derived from OverlapTime
				// there; MarginTime likewise has to be set beforehand.
				this.OverlapTime = overlapTime;
				successOption = GetMediaInfo(filePath, ref _duration);
				_maxFadeInCounter = _maxFadeOutCounter = (int)(overlapTime*10);
				_fadeIn = fadeIn;
				// Raised whenever a load was attempted, even if GetMediaInfo returned false.
				PlayStateChangedEvent(CrossfadePreviewPlayState.Ready,CrossfadePreviewStopType.Empty);
			}
			return successOption;
		}

		private void VolumeFadeIn()
		{
		}
		private void VolumeFadeOut()
		{
		}
        #endregion
    }
}

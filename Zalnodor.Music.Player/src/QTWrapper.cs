/*
 * Wraps a QuickTime control for background playback of a file plus a timed excerpt mode.
 * SetFileInfo stores the excerpt start and length, loads the file and rounds its duration up to
 * whole seconds; Play starts normal playback, while ZapPlay seeks to the excerpt start at volume
 * zero and starts a 200 ms timer. Each tick reports the position in whole seconds and, in excerpt
 * mode, steps a short fade-in, arms a fade-out three seconds before the end, then stops and raises
 * OnStopMusicPlayback with MediaEnded. Fades scale from _orgVolume, which SetAudioVolume resets to
 * the stored Volume on every call.
 */
namespace Zalnodor.Music.Player
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using AxQTOControlLib;
	using Zalnodor.Music.File;
	using QTOLibrary;

	/// <summary>QuickTimeWrapper コントロールクラス</summary>
	internal class QTWrapper : Control
	{
		//--- DELEGATE ---//
		private CurrentPositionChangedEventHandler _currentPositionChanged;
		/// <summary>
		/// Backing delegate for OnStopMusicPlayback; raised on excerpt end, movie end and Reset.
		/// </summary>
		private StopMusicPlaybackEventHandler _stopMusicPlayback;

		/// <summary>Quick Time Wrapperオブジェクト</summary>
		internal NonstopQTControl axQTControl;

		#region ### 非公開フィールド ###
		/// <summary>利用可能フラグ</summary>
		/// <remarks>QuickTimePlayerが使用可能かを知らせるフラグ
		/// Trueで使用可能。</remarks>
		private bool	_IsAvailable = false;

		/// <summary>演奏位置更新用Timerオブジェクト</summary>
		private Timer	_updateTimer;

		/// <summary>先頭スキップ秒数のキャッシュ</summary>
		private int		_zapTime = 0;

		/// <summary>再生の演奏時間（秒）</summary>
		private int		_duration;

		/// <summary>先頭スキップ再生フラグ</summary>
		private bool	_IsZapPlay = false;

		/// <summary>消音フラグ</summary>
		private bool	_volumeMute = false;

		/// <summary>Audio部の準備が完了しているかどうかを示すフラグ</summary>
		private bool	_IsReady = false;

		/// <summary>Audio部の音量制御用のフィールド</summary>
		private int		_volume;

		/// <summary>フェードイン用カウンタ</summary>
		private int		_fadeInCounter = 0;

		/// <summary>フェードアウト用カウンタ</summary>
		private int		_fadeOutCounter= 0;

		/// <summary>フェードインを実行するかどうか</summary>
		private bool	_fadeInEnable = false;

		/// <summary>フェードアウトを実行するかどうか</summary>
		private bool	_fadeOutEnable = false;

		/// <summary>オリジナルのボリューム</summary>
		private int		_orgVolume;
		#endregion

		#region ### イベント属性 ###
		/// <summary>現在の演奏位置変更時に発生</summary>
		internal event CurrentPositionChangedEventHandler OnCurrentPositionChanged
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

		/// <summary>バックグラウンド演奏停止指示時に発生</summary>
		internal event StopMusicPlaybackEventHandler OnStopMusicPlayback
		{
			add
			{
				lock(this)
				{
					this._stopMusicPlayback += value;
				}
			}
			remove
			{
				lock(this)
				{
					this._stopMusicPlayback -= value;
				}
			}
		}
		#endregion

		#region ### フィールド ###
		/// <summary>先頭演奏の演奏時間</summary>
		private int		_zapPlaybackTime = 30;	// 30秒

		/// <summary>前回設定したファイルパス</summary>
		private string	_prevFilePath = String.Empty;
		#endregion

		/// <summary>コンストラクタ</summary>
		internal QTWrapper()
		{
			// On a COMException the control is removed and dropped, leaving IsAvailable false;
			// other exceptions are swallowed.
			try
			{
				// クイックタイムの初期化
				axQTControl = new Zalnodor.Music.File.NonstopQTControl();
				axQTControl.BeginInit();
				Controls.Add(axQTControl);
				axQTControl.EndInit();
				axQTControl.QuickTimeInitialize();
				_IsAvailable = true;

				// 動画用設定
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

		#region ### コントロールの初期化処理 ###
		private void InitializeQTWrapper()
		{
			// 演奏位置更新用Timerの生成
			_updateTimer = new Timer();
			// At 200 ms the excerpt fade-in spans 4 steps and the fade-out 16, about 0.8 s and 3.2
			// s.
			_updateTimer.Interval = 200;	// 0.2秒毎にイベントを起こす

			// イベントハンドラを登録
			_updateTimer.Tick += new EventHandler(UpdateTimer_Tick);
			// Receives the movie-end event that GetMediaInfo registers for each movie.
			axQTControl.QTEvent +=new _IQTControlEvents_QTEventEventHandler(axQTControl_QTEvent);
		}
		#endregion

		#region ### プロパティ ###
		private bool IsReady
		{
			get {return _IsReady;}
			set {_IsReady = value;}
		}
		#endregion

		#region ### メソッド ###
		#region ### Updateタイマーイベントハンドラ ###
		private void UpdateTimer_Tick(object sender, EventArgs e)
		{
			// Integer division gives whole seconds, e.g. Time 5999 at TimeScale 600 yields 9.
			int duration = axQTControl.Movie.Time;
			int now = duration / axQTControl.Movie.TimeScale;
			// Reported before the end check, so the last reported value can be one second past the
			// excerpt end before Stop reports 0.
			CurrentPositionChangedEvent(now);

			if(IsZapPlayEndTime(now))
			{
				Stop();
				// 指定演奏時間経過したら演奏を自動的に停止
				StopMusicPlaybackEvent(PlaybackStopState.MediaEnded,null);
			}
		}
		#endregion

		#region ### QuickTimeコントロール イベントハンドラ ###
		private void axQTControl_QTEvent(object sender, _IQTControlEvents_QTEventEvent e)
		{
			int nEventValue = e.eventID;

            switch (nEventValue)
            {
                // Ends normal and excerpt playback the same way as the timed stop.
                case (int)QTEventIDsEnum.qtEventMovieDidEnd:		// Stop
					// 指定演奏時間経過したら演奏を自動的に停止
					Stop();
					StopMusicPlaybackEvent(PlaybackStopState.MediaEnded,null);
					break;
                default:
                    break;
            }
		}
		#endregion

		#region ### イベント通知donfigur ###
		/// <summary>演奏位置変更通知の発生</summary>
		/// <remarks>Updateタイマーイベントハンドラにより呼び出される</remarks>
		private void CurrentPositionChangedEvent(int currentPosition)
		{
			if(this._currentPositionChanged != null)
			{
				int currentTime			= (int)currentPosition;
				// Pairs the whole-second position with the rounded-up duration.
				CurrentPositionChangedEventArgs args = new CurrentPositionChangedEventArgs(currentTime,_duration);
				this._currentPositionChanged(this, args);
			}
		}

		/// <summary>バックグラウンド演奏停止指示通知の発生</summary>
		private void StopMusicPlaybackEvent(PlaybackStopState state,object userData)
		{
			if(_stopMusicPlayback != null)
			{
				StopMusicPlaybackEventArgs args = new StopMusicPlaybackEventArgs(state, userData);
				_stopMusicPlayback(this, args);
			}
		}
		#endregion

		#region ### 演奏停止時刻経過判定 ###
		private bool IsZapPlayEndTime(int now)
		{
			// With _zapTime 10 and _zapPlaybackTime 30 this returns true once now reaches 41;
			// before that each tick advances the fade-in, and every tick in second 37 arms the
			// fade-out, which steps to zero by about 40 s. Outside excerpt mode it returns false,
			// so the timer never stops normal playback.
			if(_IsZapPlay)
			{
				if((_zapTime + _zapPlaybackTime) < now)
				{
					return true;
				}
				this.VolumeFadeIn();
				if((_zapTime + _zapPlaybackTime - 3) == now)
				{
					_fadeOutEnable = true;
				}
				this.VolumeFadeOut();
			}
			return false;
		}
		#endregion

		#region ### 音声セットアップ ###
		/// <summary>Q01再生準備　または　MP3再生準備</summary>
		/// <param name="filePath">再生するファイルのパス</param>
		/// <param name="duration">再生時間</param>
		/// <returns>成功したらTrue、失敗したらFalse</returns>
		private bool GetMediaInfo(string filePath, ref int duration)
		{
			// Assigning URL loads the file; a null Movie afterwards counts as failure and clears
			// readiness.
			bool operationResult = false;
			if(!this.IsAvailable)
			{
				IsReady = false;
				return false;
			}

			string cacheFilePath = axQTControl.URL;

			axQTControl.URL = filePath;

			if(axQTControl.Movie != null)
			{
				_prevFilePath = filePath;

				// durationの取得
				// Quicktimeの仕様でDurationはunit*scale = 1/秒 になっているようだ → TimeScale
				double du = (double)(axQTControl.Movie.Duration) / (double)(axQTControl.Movie.TimeScale);
				// Rounded up: 183.2 s becomes 184, so seeks and position reports work in whole
				// seconds.
				_duration = (int)Math.Ceiling(du);
				// Written to both the field and the caller's argument; on failure the argument is
				// left as passed.
				duration = _duration;

				// 停止イベントを追加
				axQTControl.Movie.EventListeners.Add(QTEventClassesEnum.qtEventClassStateChange, QTEventIDsEnum.qtEventMovieDidEnd, 0, null);

				operationResult = true;
				IsReady = true;
			}
			else
			{
				IsReady = false;
				operationResult = false;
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
			// While muted the movie volume is left unchanged, but _orgVolume still follows Volume.
			if(!VolumeMute)
			{
				axQTControl.Movie.AudioVolume = volume/100.0f;
			}
			// Taken from the stored Volume on every call, so fades passing scaled values still
			// compute their ratios against the user's level.
			_orgVolume = this.Volume;
		}

		/// <summary>演奏位置を設定する</summary>
		private void SetSeekTime(int seekTime)
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			// Whole seconds to movie units, e.g. 10 s at TimeScale 600 is 6000.
			axQTControl.Movie.Time = seekTime*axQTControl.Movie.TimeScale;
		}
		#endregion

		#region ### 公開プロパティ ###
		/// <summary>使用可能フラグ</summary>
		/// <value>Quick Time Plyerの使用可否を表すプロパティ。Gets only.</value>
		internal bool IsAvailable
		{
			get {return _IsAvailable;}
		}

		/// <summary>バージョン</summary>
		/// <value>Quick Time Plyerのバージョンを示すプロパティ。Gets only.</value>
		internal string Version
		{
			get
			{
				if (this.IsAvailable)
				{
					return axQTControl.Version;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>Quick Time バージョン</summary>
		/// <value>Quick Time Plyerの動作バージョンを示すプロパティ。Gets only.</value>
		internal int QuickTimeVersion
		{
			get
			{
				if (this.IsAvailable)
				{
					return axQTControl.QuickTimeVersion;
				}
				else
				{
					return 0;
				}
			}
		}
		#endregion

		#region ### 通常演奏系 ###
		/// <summary>演奏開始</summary>
		internal void Play()
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			// Applies the stored level, undoing any fade, then starts the timer so positions are
			// reported.
			SetAudioVolume(_volume);

			axQTControl.Movie.Play(1.0);
			_updateTimer.Start();
		}

		/// <summary>演奏終了</summary>
		/// <remarks>演奏が完全に終了する時に呼び出されるメソッド</remarks>
		internal void Stop()
		{
			// 試聴準備が完了していれば停止処理を行う
			if(this.IsReady)
			{
				// The timer stops first so no further tick acts on the rewound movie.
				_updateTimer.Stop();
				axQTControl.Movie.Stop();
				axQTControl.Movie.Time = 0;
				// Restores the reference level that a fade may have scaled down.
				SetAudioVolume(_orgVolume);	// 音量レベルを原音に戻す
				// Position 0 is reported right away.
				CurrentPositionChangedEvent(0);
			}
			// Excerpt mode is cleared whether or not a movie is ready.
			_IsZapPlay = false;
		}

		/// <summary>演奏一時停止</summary>
		internal void Pause()
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			_updateTimer.Stop();
			axQTControl.Movie.Pause();
		}
		#endregion

		#region ### 先頭演奏系 ###
		/// <summary>先頭演奏開始メソッド</summary>
		internal void ZapPlay()
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			// 既にセットしてある演奏時間と演奏停止時間を使用して先頭演奏を行う
			ZapPlay(_zapTime, _zapPlaybackTime);
		}

		/// <summary>先頭演奏開始メソッド</summary>
		/// <param name="zapTime">先頭から演奏を開始する秒数</param>
		/// <param name="zapPlaybackTime">演奏停止までの秒数</param>
		/// <remarks>
		/// 演奏停止までの秒数分演奏し、その後バックグラウンド演奏停止イベントを発生する。
		/// <seealso cref="StopMusicPlaybackEvent"/>
		/// </remarks>
		internal void ZapPlay(int zapTime, int zapPlaybackTime)
		{
			// 試聴準備が完了してなければ即リターン
			if(!this.IsReady)
			{
				return;
			}
			// Negative arguments keep the previous values, e.g. ZapPlay(-1, 20) keeps the cached
			// start and plays 20 s.
			if(zapTime >= 0)
			{
				_zapTime = zapTime;
			}
			if(zapPlaybackTime >= 0)
			{
				_zapPlaybackTime = zapPlaybackTime;
			}
			if(this.IsReady)
			{
				// Volume is zeroed before seeking and playing so the excerpt starts silent;
				// ResetFadeInOut then captures the stored Volume as the fade target and arms the
				// fade-in for the timer.
				SetAudioVolume(0);								// フェードイン用に0にしておく
				SetSeekTime(_zapTime);							// 先頭演奏開始時間に移動
				axQTControl.Movie.Play(1.0);
				_IsZapPlay = true;								// 先頭演奏モードをON
				ResetFadeInOut();
				_updateTimer.Start();
			}
		}

		#region ### 先頭演奏フラグ・プロパティ ###
		public bool IsZapPlay
		{
			get{return _IsZapPlay;}
			set
			{
				_IsZapPlay = value;
				// Leaving excerpt mode restores the reference level.
				if(_IsZapPlay != true)
				{
					SetAudioVolume(_orgVolume);	// 音量レベルを原音に戻す
				}
			}
		}
		#endregion
		#endregion

		/// <summary>リセットメソッド</summary>
		/// <remarks>ソースファイルを完全に解放し、演奏を終了する。</remarks>
		public void Reset()
		{
			if(IsAvailable)
			{
				// When ready, Stop resets the movie; UserStop goes to any subscriber whenever
				// QuickTime is available, even with no file loaded.
				_updateTimer.Stop();
				Stop();
				StopMusicPlaybackEvent(PlaybackStopState.UserStop,null);
			}
		}

		#region ### パラメータ設定 ###
		/// <summary>先頭演奏パラメータ更新メソッド</summary>
		/// <param name="zapTime">先頭から演奏を開始する秒数</param>
		/// <param name="zapPlaybackTime">演奏停止までの秒数</param>
		internal void ChangeZapTime(int zapTime,int zapPlaybackTime)
		{
			// Fades are cancelled and the level restored before the new bounds apply; a running
			// excerpt uses them from the next tick. Negative values are stored as given.
			ResetFadeInOutVolume();
			_zapTime = zapTime;
			_zapPlaybackTime = zapPlaybackTime;
		}

		/// <summary>音量設定</summary>
		internal int Volume
		{
			get {return _volume;}
			set
			{
				// Clamps to 0–100, e.g. 150 becomes 100 and -5 becomes 0.
				if(value > 100)
				{
					_volume = 100;
				}
				else
				{
					if(value < 0)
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

		internal bool VolumeMute
		{
			get
			{
				return _volumeMute;
			}
			set
			{
				// Stored before SetAudioVolume runs, so unmuting passes its mute check and
				// reapplies Volume; the movie's own mute flag is set last.
				_volumeMute = value;
				if(this.IsReady)
				{
					if(!_volumeMute)
					{
						SetAudioVolume(this.Volume);
					}
					// 他で使用したプレビューと干渉する不具合に対応するため、
					axQTControl.Movie.AudioMute = value;
				}
			}
		}

		/// <summary>演奏位置プロパティ</summary>
		internal int SeekTime
		{
			set
			{
				if(this.IsReady)
				{
					// Seeks beyond the rounded duration clamp to it, e.g. 200 with 184 seeks to
					// 184 s.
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
		#endregion

		#region ### ファイルセットアップ ###
		/// <summary>演奏ファイルパス設定メソッド</summary>
		/// <param name="filePath">音声ファイルのパス、名前付き</param>
		/// <param name="zapTime">先頭から演奏を開始する秒数</param>
		/// <param name="zapPlaybackTime">演奏停止までの秒数</param>
		/// <param name="duration">演奏時間取得の引数指定子</param>
		/// <returns>Bool型の値。演奏時間の取得に成功したかを示す</returns>
		public bool SetFileInfo(string filePath, int zapTime, int zapPlaybackTime, ref int duration)
		{
			bool successOption = false;

			if(IsAvailable)
			{
				// Excerpt bounds are stored before loading; if QuickTime is unavailable or the
				// path is null nothing changes and false is returned.
				if(filePath != null)
				{
					_zapTime = zapTime;
					_zapPlaybackTime = zapPlaybackTime;
					successOption = GetMediaInfo(filePath, ref duration);
				}
			}
			return successOption;
		}
		#endregion

		#region ### 音声フェードイン／フェードアウト ###
		private void ResetFadeInOut()
		{
			// Prepares a fresh excerpt: counters to zero, the stored Volume captured as the fade
			// target, the movie at 0, fade-in armed and fade-out held until IsZapPlayEndTime arms
			// it.
			_fadeInCounter = 0;
			_fadeOutCounter = 0;
			_orgVolume = this.Volume;
			SetAudioVolume(0);
			_fadeInEnable = true;
			_fadeOutEnable = false;
		}

		private void VolumeFadeIn()
		{
			// フェードイン中はカウンタをインクリメントし、音量を徐々に上げていく
			if(_fadeInEnable)
			{
				// Counter 0–3 gives ratios 0, 1/3, 2/3 and 1; with _orgVolume 90 the levels are 0,
				// 30, 60 and 90, and the fifth call ends the fade.
				if(_fadeInCounter <= 3)
				{
					float fadeInRatio = (float)(_fadeInCounter)/3;
					int fadeInVolume = (int)((float)(_orgVolume)* fadeInRatio);
					SetAudioVolume(fadeInVolume);
					_fadeInCounter++;
				}
				else
				{
					_fadeInEnable = false;	// フェードイン終了
				}
			}
		}

		private void VolumeFadeOut()
		{
			if(_fadeOutEnable)
			{
				// Counter 0–15 gives ratios from 15/15 down to 0/15; with _orgVolume 60 the first
				// step sets 60, the sixteenth sets 0 and the seventeenth ends the fade.
				if(_fadeOutCounter <= 15)
				{
					float fadeOutRatio = (float)(15 - _fadeOutCounter)/15;
					int fadeOutVolume = (int)((float)(_orgVolume)* fadeOutRatio);
					SetAudioVolume(fadeOutVolume);
					_fadeOutCounter++;
				}
				else
				{
					_fadeOutEnable = false;	// フェードアウト終了
				}
			}
		}

		public void ResetFadeInOutVolume()
		{
			// Cancels both fades and restores the reference level; excerpt mode itself stays on.
			_fadeInEnable = false;
			_fadeInCounter = 0;
			_fadeOutEnable = false;
			_fadeOutCounter = 0;
			SetAudioVolume(_orgVolume);
		}
		#endregion

		#endregion

		#region ### デリゲート宣言 ###
		/// <summary>演奏位置変更通知デリゲート</summary>
		/// <remarks>演奏位置変更通知イベントを登録する先。
		/// <seealso cref="OnCurrentPositionChanged"/>
		/// </remarks>
		internal delegate void CurrentPositionChangedEventHandler(object sender, CurrentPositionChangedEventArgs e);

		/// <summary>演奏停止通知デリゲート</summary>
		/// <remarks>演奏停止通知イベントを登録する先。
		/// <seealso cref="OnStopMusicPlayback"/>
		/// </remarks>
		internal delegate void StopMusicPlaybackEventHandler(object sender, StopMusicPlaybackEventArgs e);
		#endregion
	}
}

/*
 * Wraps one QuickTime ActiveX control, held by a shared thread object, so that other threads can
 * read its properties, change them and control the movie. The work is passed as delegates, either
 * to Invoke on the control or to the thread's invokeObjectMethod. All instances share the static
 * _QTThread and _Qt, and most members lock on _Qt, so calls from different instances run one at a
 * time. The movie COM object is fetched lazily and cached until URL is set again. QTEvent attaches
 * one handler to the shared control when its first subscriber arrives and detaches it after the
 * last one leaves. Events are re-raised on this control's own thread with BeginInvoke, which needs
 * a window handle; BeginInit creates that handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using AxQTOControlLib;
using QTOLibrary;

using Zalnodor.Utility;

namespace Zalnodor.Music.File
{
	/// <summary>
	/// QTControl制御オブジェクト
	/// </summary>
	public class NonstopQTControl : Control, IQTControlProxy, IQTMovieProxy, IQTEventListenersProxy
	{
		/// <summary> 排他制御用オブジェクト </summary>
		private object _eventLock = new object();

		/// <summary>
		/// QTControlスレッド
		/// </summary>
		private static readonly QTThread _QTThread = QTThread._threads[1];

		/// <summary>
		/// QTControl
		/// </summary>
		private static readonly AxQTControl _Qt = _QTThread._qt.ctlQT;

		/// <summary>
		/// イベント用デリゲートリスト
		/// </summary>
		private _IQTControlEvents_QTEventEventHandler _events;

		//各値を保持するメンバ変数
		private bool _bGetMovie;
		/// <summary>
		/// Cached TimeScale value; null means it has not been read since the last URL change. The
		/// URL setter resets it.
		/// </summary>
		private int? _timeScale = null;
		/// <summary>
		/// Cached movie COM object, meaningful only while _bGetMovie is true. It is released before
		/// it is replaced or cleared.
		/// </summary>
		private QTMovie _tmpMovie;

		/// <summary>
		/// QTControlインスタンスのコンストラクタ
		/// </summary>
		public NonstopQTControl()
		{
			// Refuses to build an instance when the thread's form has no control, so every other
			// member can use _Qt directly.
			if (_Qt == null)
				throw new InvalidOperationException();
		}

		/// <summary>
		/// ダミーのハンドルを作成します
		/// </summary>
		public void BeginInit()
		{
			// Forces a window handle even if the control is never shown, because asyncEventHandler
			// relies on BeginInvoke, which needs one.
			if (!this.IsHandleCreated)
				this.CreateHandle();
		}

		/// <summary>
		/// [未実装]
		/// </summary>
		public void EndInit()
		{
		}

		/// <summary>
		/// Runs on whatever thread the QuickTime control raises its event on. It queues
		/// syncEventHandler on this control's thread and does not wait for it.
		/// </summary>
		private void asyncEventHandler(object sender, _IQTControlEvents_QTEventEvent e)
		{
			_IQTControlEvents_QTEventEventHandler del = new _IQTControlEvents_QTEventEventHandler(syncEventHandler);
			base.BeginInvoke(del, sender, e);
		}

		private void syncEventHandler(object sender, _IQTControlEvents_QTEventEvent e)
		{
			if (_events != null)
			{
				// Passes this as the sender, so subscribers see the proxy instead of the
				// underlying AxQTControl.
				_events(this, e);
			}
		}

		/// <summary>
		/// QTEventイベントのハンドラを登録・解除します。
		/// このイベントが抜けやすいという問題があるため、いくつかの
		/// 対応を盛り込んだ実装になっています。
		/// </summary>
		public event _IQTControlEvents_QTEventEventHandler QTEvent
		{
			add
			{
				// Null-ness is compared before and after the change to detect the first
				// subscriber. Only then is asyncEventHandler attached, so it is attached once
				// however many handlers are added.
				bool old_events_is_null = (_events == null);
				lock (_eventLock)
				{
					this._events += value;
				}
				bool current_events_is_null = (_events == null);

				if (old_events_is_null != current_events_is_null)
				{
					// Fetches the add accessor of the control's QTEvent as a delegate and runs it
					// on the QuickTime thread.
					SubDelegate<_IQTControlEvents_QTEventEventHandler> DG_AddEvent = DelegateUtil.GetEventAddDelegate<_IQTControlEvents_QTEventEventHandler>(_Qt, "QTEvent");
					_QTThread.invokeObjectMethod(DG_AddEvent, new _IQTControlEvents_QTEventEventHandler(this.asyncEventHandler));
				}
			}

			remove
			{
				bool old_events_is_null = (_events == null);
				lock (_eventLock)
				{
					this._events -= value;
				}
				bool current_events_is_null = (_events == null);

				// Mirrors add: asyncEventHandler is detached only when the last handler leaves
				// _events null.
				if (old_events_is_null != current_events_is_null)
				{
					SubDelegate<_IQTControlEvents_QTEventEventHandler> DG_RemoveEvent = DelegateUtil.GetEventRemoveDelegate<_IQTControlEvents_QTEventEventHandler>(_Qt, "QTEvent");
					// A new delegate to the same method and target compares equal, so this removes
					// the one attached in add.
					_QTThread.invokeObjectMethod(DG_RemoveEvent, new _IQTControlEvents_QTEventEventHandler(this.asyncEventHandler));
				}
			}
		}

		/// <summary>
		/// QTMovieを取得します
		/// </summary>
		public IQTMovieProxy Movie
		{
			get
			{
				// Returns null when the control has no movie; otherwise returns this, because this
				// class implements the movie proxy itself.
				if (getMovie() == null)
					return null;

				return this;
			}
		}

		/// <summary>
		/// URLを設定します
		/// </summary>
		public string URL
		{
			get
			{
				string result;

				lock (_Qt)
				{
					FunctionDelegate<string> getURL = Zalnodor.Utility.DelegateUtil.GetPropertyGetDelegate<string>(_Qt, "URL");
					result = (string)_Qt.Invoke(getURL);
				}

				return result;
			}

			set
			{
				// Releases the old movie and clears _bGetMovie and _timeScale before loading. The
				// next getMovie or TimeScale call then fetches values for the new media.
				lock (_Qt)
				{
					//取得済みのQTMovieがあれば解放する
					if (_tmpMovie != null && Marshal.IsComObject(_tmpMovie))
						Marshal.ReleaseComObject(_tmpMovie);
					_tmpMovie = null;
					_bGetMovie = false;

					_timeScale = null;

					SubDelegate<string> setURL = DelegateUtil.GetPropertySetDelegate<string>(_Qt, "URL");
					_Qt.Invoke(setURL, value);
				}
			}
		}

		/// <summary>
		/// QTControlバージョン
		/// </summary>
		public string Version
		{
			get
			{
				string result;

				lock (_Qt)
				{
					FunctionDelegate<string> getVersion = DelegateUtil.GetPropertyGetDelegate<string>(_Qt, "Version");
					result = (string)_Qt.Invoke(getVersion);
				}

				return result;
			}
		}

		/// <summary>
		/// QuickTimeバージョン
		/// </summary>
		public int QuickTimeVersion
		{
			get
			{
				int result;

				lock (_Qt)
				{
					FunctionDelegate<int> getQuickTimeVersion = DelegateUtil.GetPropertyGetDelegate<int>(_Qt, "QuickTimeVersion");
					result = (int)_Qt.Invoke(getQuickTimeVersion);
				}

				return result;
			}
		}

		/// <summary>
		/// QuickTime初期化
		/// </summary>
		public int QuickTimeInitialize()
		{
			int result;

			lock (_Qt)
			{
				FunctionDelegate<int> initialize = new FunctionDelegate<int>(_Qt.QuickTimeInitialize);
				result = (int)_Qt.Invoke(initialize);
			}

			return result;
		}

		/// <summary>
		/// QuickTime初期化（オプション、フラグ指定）
		/// </summary>
		public int QuickTimeInitialize(object initOptions, object initFlags)
		{
			int result;

			lock (_Qt)
			{
				FunctionDelegate<int, object, object> initialize = new FunctionDelegate<int, object, object>(_Qt.QuickTimeInitialize);
				result = (int)_Qt.Invoke(initialize, initOptions, initFlags);
			}

			return result;
		}

		/// <summary>
		/// 内部でCOMオブジェクトのMovieを取得する場合、主にこちらを使う。
		/// ロックする。
		/// </summary>
		private QTMovie getMovie()
		{
			// After the first fetch the cached object is returned without a COM call, until the
			// URL setter clears _bGetMovie.
			if (!_bGetMovie)
			{
				lock (_Qt)
				{
					if (_tmpMovie != null && Marshal.IsComObject(_tmpMovie))
						Marshal.ReleaseComObject(_tmpMovie);
					_tmpMovie = null;

					FunctionDelegate<QTOLibrary.QTMovie> getMovie = Zalnodor.Utility.DelegateUtil.GetPropertyGetDelegate<QTOLibrary.QTMovie>(_Qt, "Movie");

					// The Movie getter runs through Control.Invoke on the control's thread.
					_tmpMovie = (QTMovie)(_Qt.Invoke(getMovie));
					_bGetMovie = true;
				}
			}

			return _tmpMovie;
		}

		/// <summary>
		/// Holds the _Qt lock across getMovie and the call, so the movie cannot be swapped in
		/// between. getMovie's own lock is re-entered, since Monitor locks are reentrant.
		/// </summary>
		private T getMovieProperty<T>(string propName)
		{
			lock (_Qt)
			{
				QTMovie tmpMovie = getMovie();

				FunctionDelegate<T> getPropertyValue = DelegateUtil.GetPropertyGetDelegate<T>(tmpMovie, propName);

				return (T)_QTThread.invokeObjectMethod(getPropertyValue);
			}
		}

		private void setMovieProperty<T>(string propName, T value)
		{
			lock (_Qt)
			{
				QTMovie tmpMovie = getMovie();

				SubDelegate<T> setPropertyValue = DelegateUtil.GetPropertySetDelegate<T>(tmpMovie, propName);

				_QTThread.invokeObjectMethod(setPropertyValue, value);
			}
		}

		/// <summary>
		/// 再生時間(msec)
		/// </summary>
		public int Time
		{
			get
			{
				//_QTThread.MovieTimeの時点ではキャッシュから取りだすので、
				//threadインスタンスに存在するMovieが正しくない場合がある。
				int time = _QTThread.MovieTime;
				// The thread reports a negative MovieTime when there is no movie.
				if (time < 0)
					throw new InvalidOperationException("No Movie.");
				else
					return time;
			}

			set
			{
				// Writes go straight to the movie, but reads come from the thread's MovieTime.
				this.setMovieProperty<int>("Time", value);
			}
		}

		/// <summary>
		/// 長さ(msec)
		/// </summary>
		public int Duration
		{
			get
			{
				return this.getMovieProperty<int>("Duration");
			}
		}

		/// <summary>
		/// タイムスケール
		/// ここだけ値を持つ。
		/// </summary>
		public int TimeScale
		{
			get
			{
				// Read from the movie once per URL; later calls return the cached value.
				if (_timeScale == null)
					_timeScale = this.getMovieProperty<int>("TimeScale");

				return (int)_timeScale;
			}
		}


		/// <summary>
		/// ビデオファイルの音声ボリュームを取得します[dB]。
		/// </summary>
		public float AudioVolume
		{
			get
			{
				return this.getMovieProperty<float>("AudioVolume");
			}

			set
			{
				this.setMovieProperty<float>("AudioVolume", value);
			}
		}

		/// <summary>
		/// 再生
		/// </summary>
		public void Play(object movieRate)
		{
			lock (_Qt)
			{
				QTMovie tmpMovie = getMovie();

				// movieRate is passed through to QTMovie.Play unchanged.
				SubDelegate<object> DG_PlayMovie = new SubDelegate<object>(tmpMovie.Play);

				_QTThread.invokeObjectMethod(DG_PlayMovie, movieRate);
			}
		}

		/// <summary>
		/// 停止
		/// </summary>
		public void Stop()
		{
			lock (_Qt)
			{
				QTMovie tmpMovie = getMovie();

				SubDelegate DG_StopMovie = new SubDelegate(tmpMovie.Stop);

				_QTThread.invokeObjectMethod(DG_StopMovie);
			}			
		}

		/// <summary>
		/// 一時停止
		/// </summary>
		public void Pause()
		{
			lock (_Qt)
			{
				QTMovie tmpMovie = getMovie();

				SubDelegate DG_PauseMovie = new SubDelegate(tmpMovie.Pause);

				_QTThread.invokeObjectMethod(DG_PauseMovie);
			}
		}

		/// <summary>
		/// 音声のミュート
		/// </summary>
		public bool AudioMute
		{
			get
			{
				return this.getMovieProperty<bool>("AudioMute");
			}
			set
			{
				this.setMovieProperty<bool>("AudioMute", value);
			}
		}

		/// <summary>
		/// イベントリスナを返します
		/// </summary>
		public IQTEventListenersProxy EventListeners
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// イベントリクエストを作成する
		/// AxQTControl.Movieパラメータが書き換わるために、
		/// 固有スレッドで実行。
		/// </summary>
		/// <param name="eventClass">イベントクラス</param>
		/// <param name="eventID">イベントID</param>
		/// <param name="flags">指定しない場合は0</param>
		/// <param name="context">指定しない場合は0</param>
		public void Add(QTEventClassesEnum eventClass, QTEventIDsEnum eventID, object flags, object context)
		{
			lock (_Qt)
			{
				// MTA Event thread対策
				QTEventListeners eventLs = null;
				try
				{
					// Fetches the listener collection, runs Add on the QuickTime thread and
					// releases the collection in finally, even when Add throws.
					eventLs = this.getMovieProperty<QTEventListeners>("EventListeners");

					SubDelegate<QTEventClassesEnum, QTEventIDsEnum, object, object> addEvent = new SubDelegate<QTEventClassesEnum, QTEventIDsEnum, object, object>(eventLs.Add);

					_QTThread.invokeObjectMethod(addEvent, eventClass, eventID, flags, context);
				}
				finally
				{
					if (Marshal.IsComObject(eventLs))
						Marshal.ReleaseComObject(eventLs);
					eventLs = null;
				}
			}
		}
	}
}

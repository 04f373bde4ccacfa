using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace Zalnodor.Music.File
{
	public class QTThread : IQTContext, IDisposable
	{
		public int MovieTime
		{
			get
			{
				int result;
				lock ( _movie_time_lock )
				{
					result = _movie_time;
				}
				return result;
			}

			set
			{
				lock ( _movie_time_lock )
				{
					_movie_time = value;
				}
			}
		}

		public static void Initialize()
		{
			// The second thread is the player thread, which also polls the movie time while idle.
			_threads = new QTThread[] { new QTThread(), new QTThread( true ) };
			// NonstopQTControl reads the player thread's control once, so the contexts must exist first.
			foreach ( QTThread thread in _threads )
			{
				while ( thread._qt == null )
				{
					Thread.Sleep( 10 );
				}
			}
			try
			{
				// Both wrappers are initialized here; a missing QuickTime DLL is swallowed,
				// leaving them uninitialized so stream creation later throws.
				QTMLPCMStream._qtmlWrappers[0].InitializeQuickTime();
				QTMLPCMStream._qtmlWrappers[1].InitializeQuickTime();
			}
			catch ( DllNotFoundException )
			{
			}
		}
		
		internal static QTThread ReadyThread
		{
			get
			{
				foreach ( QTThread thread in _threads )
				{
					if ( thread.IsBusy == false )
					{
						return thread;
					}
				}
				// When all threads are busy, the first is used and callers queue on its instance
				// lock.
				return _threads[0];
			}
		}

		public static void Terminate()
		{
			if (QTMLPCMStream._qtmlWrappers[0].Initialized)
			{
				QTMLPCMStream._qtmlWrappers[0].TerminateQuickTime();
			}

			if (QTMLPCMStream._qtmlWrappers[1].Initialized)
			{
				QTMLPCMStream._qtmlWrappers[1].TerminateQuickTime();
			}

			foreach ( QTThread thread in _threads )
			{
				thread.ExitThread();
			}
		}

		private string _url = "";
		private int _movie_time = -1;
		private object _movie_time_lock = new object();

		internal QTThread()
			: this( false )
		{
		}

		internal QTThread( bool bPlayer )
		{
			_appCtx = new ApplicationContext();
			_aThread = new Thread( ThreadFunc );
			_instanceLock = _aThread;

			// The ActiveX control needs an STA thread; its stand-in needs no message loop (see
			// ThreadFunc).
			_aThread.SetApartmentState( ApartmentState.STA );
			// A foreground thread keeps the process alive until Terminate ends it.
			_aThread.IsBackground = false;

			_bPlayer = bPlayer;

			_aThread.Start( this );
		}

		internal void ExitThread()
		{
			if ( _aThread.IsAlive )
			{
                _appCtx.ExitThread();
				// The thread waits in ThreadFunc, not in a message loop, so ExitThread does not end
				// it; an abort does.
				_aThread.Abort();
			}
		}

		private static void ThreadFunc( Object o )
		{
			QTThread me = (QTThread)o;
			// Run by the thread's wait below, in place of the Application.Idle of a message loop.
			EventHandler idle = null;

			if ( me._bPlayer )
			{
				int lastTick = 0;
				idle = ( object sender, EventArgs args ) =>
				{
					// Polls at most every 10 ms; TickCount wraps after about 24.9 days, so the
					// comparison can then misbehave.
					if ( lastTick + 10 <= Environment.TickCount )
					{
						if ( me._qt != null && me._qt.ctlQT != null )
						{
              QTOLibrary.QTMovie movie = null;
							try
							{
								movie = me._qt.ctlQT.Movie;
								if ( movie != null )
								{
									me.MovieTime = movie.Time;
								}
								else
								{
									me.MovieTime = -1;
								}
							}
							finally
							{
								if ( movie != null && Marshal.IsComObject( movie ) ) { Marshal.ReleaseComObject( movie ); movie = null; }
							}
						}
						else
						{
							me.MovieTime = -1;
						}
						lastTick = Environment.TickCount;
					}
				};
			}

			bool bLoop = true;
			while ( bLoop )
			{
				// If the wait fails with an ordinary exception, the context is rebuilt and
				// the wait restarted; aborts and interrupts end it.
				me._qt = new QTContext();
				try
				{
					//############################################
					// isAvailable() を初回のみ実施し、再起動時はスキップする。
					// ⇒ キャッシュ値を利用するようにする。
					// 起動時のプリチェック限定で利用しているので、問題なしです。
					//############################################
					lock ( _classLock )
					{
						// Only the first context created decides availability; _IsAvailable blocks
						// on the event until then.
						if ( _isAvailable.HasValue == false )
						{
							_isAvailable = me._qt.IsAvailable;
							_readyIsAlivable.Set();
						}
					}

					lock ( me._instanceLock )
					{
						// Published under the instance lock so GetAnnotations never reads a
						// half-set delegate.
						me._getAnnotation = me._qt.GetAnnotations_URL;
						Monitor.PulseAll( me._instanceLock );
					}
					try
					{
						// No Application.Run here: on Mono every message loop reads the X connection
						// that all threads share and drops the GraphicsExpose/NoExpose events it takes,
						// and a scroll on the UI thread then waits for them for ever. The context's
						// calls run on the caller's thread (GetAnnotations, NonstopQTControl).
						while ( idle != null )
						{
							Thread.Sleep( 10 );
							idle( null, EventArgs.Empty );
						}
						Thread.Sleep( Timeout.Infinite );
					}
					catch ( ThreadAbortException )
					{
						bLoop = false;
					}
					catch ( ThreadInterruptedException )
					{
						bLoop = false;
					}
					catch ( Exception ex )
					{
						Trace.WriteLine( ex.GetType().Name );
						Trace.WriteLine( ex.Message );
						Trace.WriteLine( ex.StackTrace );
					}
				}
				finally
				{
					if ( me._qt != null )
					{
						me._qt.Dispose();
					}
				}
			}
		}




		public bool IsBusy
		{
			get
			{
				return _bBusy;
			}
		}

		public delegate IAnnotationDictionary AnnotationFunc( string url );
		public delegate byte[] PCMFunc( string url, int start, int duration );


		internal object invokeObjectMethod( Delegate d, params object[] prms )
		{
			object rt = d.DynamicInvoke(prms);
			return rt;
		}

		public bool IsAvailable
		{
			// Throws if read before any thread has checked availability; _IsAvailable waits
			// instead.
			get { return _isAvailable.Value; }
		}

		public static bool _IsAvailable
		{
			get
			{
				// Without Initialize no thread will ever decide, so QuickTime counts as unavailable.
				if ( _threads == null )
				{
					return false;
				}
				_readyIsAlivable.WaitOne();
				return _isAvailable.Value;
			}
		}

		public string URL
		{
			set { _url = value; }
			get { return _url; }
		}

		public IAnnotationDictionary GetAnnotations()
		{
			IAnnotationDictionary result;
			lock ( _instanceLock )
			{
				while ( _getAnnotation == null )
				{
					Monitor.Wait( _instanceLock );
				}
				_bBusy = true;
				try
				{
					// The QuickTime stand-in's context has no window and its thread no message loop
					// (see ThreadFunc), so the call runs on this thread, under the instance lock.
					result = _getAnnotation( _url );
				}
				finally
				{
					_bBusy = false;
				}
			}
			return result;
		}

		static ManualResetEvent _readyIsAlivable = new ManualResetEvent( false );
		static object _classLock = new object();
		static bool? _isAvailable;
		internal static QTThread[] _threads;
		Thread _aThread;
		ApplicationContext _appCtx;
		internal QTContext _qt;
		AnnotationFunc _getAnnotation;

		bool _bBusy;
		readonly object _instanceLock;
		bool _bPlayer;

		public void Dispose()
		{
		}
	}
}

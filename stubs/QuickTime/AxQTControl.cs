// Stand-in for the QuickTime ActiveX control's wrapper (AxQTOControlLib.AxQTControl). Mono cannot host
// ActiveX, so this is a plain Control; its movie comes from QTOLibrary's stand-in. It creates no window:
// the QuickTime threads that own it run no message loop (see QTThread), so its calls run on the caller's
// thread.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QTOControlLib;
using QTOLibrary;

namespace AxQTOControlLib
{
	public delegate void _IQTControlEvents_QTEventEventHandler(object sender, _IQTControlEvents_QTEventEvent e);

	public class _IQTControlEvents_QTEventEvent
	{
		public int eventID;

		public _IQTControlEvents_QTEventEvent(int eventID)
		{
			this.eventID = eventID;
		}
	}

	public class AxQTControl : Control, ISupportInitialize
	{
		private string _url = "";
		private QTMovie _movie;

		public event _IQTControlEvents_QTEventEventHandler QTEvent;

		/// <summary>Without ffmpeg/ffprobe this machine has no "QuickTime": the control is not registered.</summary>
		public AxQTControl()
		{
			if (!FFmpeg.Available)
				throw new COMException("QuickTime is not available (ffmpeg/ffprobe not found).", unchecked((int)0x80040154));
		}

		public void BeginInit()
		{
		}

		/// <summary>Creates no window (see the top of the file).</summary>
		public void EndInit()
		{
		}

		/// <summary>
		/// Runs the call on the caller's thread: Control.Invoke needs a window, and the owning thread
		/// runs no loop to take the call.
		/// </summary>
		public new object Invoke(Delegate method, params object[] args)
		{
			return method.DynamicInvoke(args);
		}

		public int QuickTimeInitialize()
		{
			return 0;
		}

		public int QuickTimeInitialize(object initOptions, object initFlags)
		{
			return 0;
		}

		/// <summary>The file to open; Movie is null when it cannot be read.</summary>
		public string URL
		{
			get { return _url; }
			set
			{
				if (_movie != null)
					_movie.Close();
				_url = value ?? "";
				MediaInfo info = FFmpeg.Probe(_url);
				_movie = info == null ? null : new QTMovie(info, RaiseQTEvent);
			}
		}

		public QTMovie Movie
		{
			get { return _movie; }
		}

		public string Version
		{
			get { return "7.0.0"; }
		}

		/// <summary>The QuickTime level this stand-in offers: 7.0.</summary>
		public int QuickTimeVersion
		{
			get { return 0x07000000; }
		}

		/// <summary>
		/// Events are raised on the control's own thread when it has a window, as the ActiveX control
		/// does; without one (QTThread's controls), on the clock's thread, and NonstopQTControl posts
		/// them on to its own window's thread.
		/// </summary>
		private void RaiseQTEvent(int eventID)
		{
			_IQTControlEvents_QTEventEvent e = new _IQTControlEvents_QTEventEvent(eventID);
			if (IsHandleCreated && InvokeRequired)
			{
				BeginInvoke((MethodInvoker)delegate { OnQTEvent(e); });
			}
			else
			{
				OnQTEvent(e);
			}
		}

		private void OnQTEvent(_IQTControlEvents_QTEventEvent e)
		{
			_IQTControlEvents_QTEventEventHandler handler = QTEvent;
			if (handler != null)
				handler(this, e);
		}
	}
}

// Stand-in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer). Mono cannot host
// ActiveX, so this is a plain Control. There is no sound device: a clock moves currentPosition in real time,
// durations come from the file (ffprobe), and the play states are raised as the control raises them.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
	public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

	public class _WMPOCXEvents_PlayStateChangeEvent
	{
		public int newState;

		public _WMPOCXEvents_PlayStateChangeEvent(int newState)
		{
			this.newState = newState;
		}
	}

	public class AxWindowsMediaPlayer : Control, ISupportInitialize
	{
		private class Media : IWMPMedia
		{
			private double _duration;

			/// <summary>A file that cannot be read has duration 0, as the control reports for media it cannot open.</summary>
			public Media(string path)
			{
				int rate, channels;
				try
				{
					Yeti.WMFSdk.FFmpeg.Probe(path, out _duration, out rate, out channels);
				}
				catch (System.IO.IOException)
				{
					_duration = 0;
				}
			}

			public double duration { get { return _duration; } }
		}

		private class Player : IWMPControls, IWMPSettings
		{
			private readonly AxWindowsMediaPlayer _owner;
			private readonly Stopwatch _clock = new Stopwatch();
			private double _startPosition;

			public Player(AxWindowsMediaPlayer owner)
			{
				_owner = owner;
				volume = 50;
				autoStart = true;
			}

			public int volume { get; set; }
			public bool mute { get; set; }
			public bool autoStart { get; set; }

			public double currentPosition
			{
				get
				{
					double pos = _startPosition + _clock.Elapsed.TotalSeconds;
					return (_owner._media != null && pos > _owner._media.duration) ? _owner._media.duration : pos;
				}
				set
				{
					_startPosition = value < 0 ? 0 : value;
					if (_clock.IsRunning)
						_clock.Restart();
					else
						_clock.Reset();
				}
			}

			public void play()
			{
				if (_owner._media == null || _clock.IsRunning)
					return;
				_clock.Start();
				_owner._endTimer.Start();
				_owner.RaiseState(WMPPlayState.wmppsPlaying);
			}

			public void stop()
			{
				if (_owner._media == null)
					return;
				Halt();
				_startPosition = 0;
				_owner.RaiseState(WMPPlayState.wmppsStopped);
			}

			public void pause()
			{
				if (!_clock.IsRunning)
					return;
				Halt();
				_owner.RaiseState(WMPPlayState.wmppsPaused);
			}

			/// <summary>Stops the clock, keeping the position reached.</summary>
			public void Halt()
			{
				_startPosition = currentPosition;
				_clock.Reset();
				_owner._endTimer.Stop();
			}

			public bool AtEnd
			{
				get { return _clock.IsRunning && _startPosition + _clock.Elapsed.TotalSeconds >= _owner._media.duration; }
			}
		}

		private readonly Player _player;
		private readonly Timer _endTimer = new Timer();
		private Media _media;
		private string _url = string.Empty;

		public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

		public AxWindowsMediaPlayer()
		{
			_player = new Player(this);
			_endTimer.Interval = 50;
			_endTimer.Tick += new EventHandler(EndTimer_Tick);
		}

		public void BeginInit() { }

		public void EndInit() { }

		public IWMPControls Ctlcontrols { get { return _player; } }

		public IWMPSettings settings { get { return _player; } }

		public string versionInfo
		{
			get { return typeof(AxWindowsMediaPlayer).Assembly.GetName().Version.ToString(); }
		}

		/// <summary>Setting URL stops what plays, opens the file and, with autoStart, starts playing it.</summary>
		public string URL
		{
			get { return _url; }
			set
			{
				if (_media != null)
				{
					_player.Halt();
					_player.currentPosition = 0;
				}
				_url = value ?? string.Empty;
				_media = null;
				if (_url.Length == 0)
					return;
				RaiseState(WMPPlayState.wmppsTransitioning);
				_media = new Media(_url);
				RaiseState(WMPPlayState.wmppsReady);
				if (_player.autoStart)
					_player.play();
			}
		}

		public IWMPMedia newMedia(string bstrURL)
		{
			return new Media(bstrURL);
		}

		private void EndTimer_Tick(object sender, EventArgs e)
		{
			if (_media != null && _player.AtEnd)
			{
				_player.Halt();
				RaiseState(WMPPlayState.wmppsMediaEnded);
				_player.currentPosition = 0;
				RaiseState(WMPPlayState.wmppsStopped);
			}
		}

		private void RaiseState(WMPPlayState state)
		{
			if (PlayStateChange != null)
				PlayStateChange(this, new _WMPOCXEvents_PlayStateChangeEvent((int)state));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_endTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}

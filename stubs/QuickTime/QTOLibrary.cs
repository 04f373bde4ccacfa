// Stand-in for QuickTime's QTOLibrary (the object model of the QuickTime ActiveX control): a movie
// made from what ffprobe reads in the file, played on a real-time clock with no sound device.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using QTOControlLib;

namespace QTOLibrary
{
	public enum QTEventClassesEnum
	{
		qtEventClassStateChange = 1937011316	// 'stat'
	}

	public enum QTEventIDsEnum
	{
		qtEventMovieDidEnd = 1701733476	// 'endd'
	}

	public class QTMovie
	{
		private readonly MediaInfo _info;
		private readonly object _lock = new object();
		private int _timeScale;
		/// <summary>Position in seconds while stopped; start of the running clock while playing.</summary>
		private double _position;
		private double _rate;
		private readonly Stopwatch _clock = new Stopwatch();
		private Timer _endTimer;
		private float _audioVolume = 1.0f;
		private bool _audioMute;
		private readonly QTEventListeners _eventListeners = new QTEventListeners();
		private readonly Action<int> _raiseEvent;

		internal QTMovie(MediaInfo info, Action<int> raiseEvent)
		{
			_info = info;
			_timeScale = info.BaseScale;
			_raiseEvent = raiseEvent;
		}

		private double DurationSeconds
		{
			get { return (double)_info.DurationUnits / _info.BaseScale; }
		}

		private double PositionSeconds
		{
			get { return Math.Min(DurationSeconds, _position + _rate * _clock.Elapsed.TotalSeconds); }
		}

		/// <summary>Current position in TimeScale units.</summary>
		public int Time
		{
			get { lock (_lock) { return (int)Math.Round(PositionSeconds * _timeScale); } }
			set
			{
				lock (_lock)
				{
					_position = Math.Max(0, Math.Min(DurationSeconds, (double)value / _timeScale));
					if (_clock.IsRunning)
						_clock.Restart();
					ArmEndTimer();
				}
			}
		}

		public int Duration
		{
			get { return (int)(_info.DurationUnits * _timeScale / _info.BaseScale); }
		}

		/// <summary>Units per second of Time and Duration; changing it keeps the position.</summary>
		public int TimeScale
		{
			get { return _timeScale; }
			set { lock (_lock) { _timeScale = value; } }
		}

		/// <summary>Bytes per second.</summary>
		public int DataRate
		{
			get { return _info.DataRate; }
		}

		public float AudioVolume
		{
			get { return _audioVolume; }
			set { _audioVolume = value; }
		}

		public bool AudioMute
		{
			get { return _audioMute; }
			set { _audioMute = value; }
		}

		public QTEventListeners EventListeners
		{
			get { return _eventListeners; }
		}

		public QTTracks Tracks
		{
			get { return new QTTracks(_info); }
		}

		public CFObject Annotations
		{
			get { return CFObject.FromTags(_info.Tags); }
		}

		public void Play(object rate)
		{
			lock (_lock)
			{
				_position = PositionSeconds;
				_rate = Convert.ToDouble(rate);
				_clock.Restart();
				ArmEndTimer();
			}
		}

		public void Stop()
		{
			Pause();
		}

		public void Pause()
		{
			lock (_lock)
			{
				_position = PositionSeconds;
				_clock.Reset();
				ArmEndTimer();
			}
		}

		/// <summary>Called when the movie is replaced: the clock stops and no end event follows.</summary>
		internal void Close()
		{
			Pause();
		}

		/// <summary>While the clock runs, a timer waits for the end of the movie.</summary>
		private void ArmEndTimer()
		{
			if (_endTimer != null)
			{
				_endTimer.Dispose();
				_endTimer = null;
			}
			if (_clock.IsRunning && _rate > 0)
			{
				double left = (DurationSeconds - PositionSeconds) / _rate;
				_endTimer = new Timer(OnEnd, null, (long)Math.Max(0, Math.Ceiling(left * 1000)), Timeout.Infinite);
			}
		}

		private void OnEnd(object state)
		{
			lock (_lock)
			{
				if (!_clock.IsRunning)
					return;
				if (PositionSeconds < DurationSeconds)
				{
					ArmEndTimer();
					return;
				}
				// At the end the movie stops there.
				_position = DurationSeconds;
				_clock.Reset();
				_endTimer.Dispose();
				_endTimer = null;
			}
			if (_eventListeners.Has(QTEventClassesEnum.qtEventClassStateChange, QTEventIDsEnum.qtEventMovieDidEnd))
				_raiseEvent((int)QTEventIDsEnum.qtEventMovieDidEnd);
		}
	}

	public class QTEventListeners
	{
		private readonly List<KeyValuePair<QTEventClassesEnum, QTEventIDsEnum>> _listeners = new List<KeyValuePair<QTEventClassesEnum, QTEventIDsEnum>>();

		public void Add(QTEventClassesEnum eventClass, QTEventIDsEnum eventID, object flags, object context)
		{
			lock (_listeners)
				_listeners.Add(new KeyValuePair<QTEventClassesEnum, QTEventIDsEnum>(eventClass, eventID));
		}

		internal bool Has(QTEventClassesEnum eventClass, QTEventIDsEnum eventID)
		{
			lock (_listeners)
				return _listeners.Contains(new KeyValuePair<QTEventClassesEnum, QTEventIDsEnum>(eventClass, eventID));
		}
	}

	/// <summary>The movie's tracks, 1-based.</summary>
	public class QTTracks
	{
		private readonly MediaInfo _info;

		internal QTTracks(MediaInfo info)
		{
			_info = info;
		}

		public int Count
		{
			get { return _info.Tracks.Count; }
		}

		public QTTrack this[int index]
		{
			get { return new QTTrack(_info.Tracks[index - 1]); }
		}
	}

	public class QTTrack
	{
		private readonly Dictionary<string, string> _stream;

		internal QTTrack(Dictionary<string, string> stream)
		{
			_stream = stream;
		}

		/// <summary>The codec's name as QuickTime shows it, e.g. "AAC".</summary>
		public string Format
		{
			get { string c; return _stream.TryGetValue("codec_name", out c) ? c.ToUpperInvariant() : ""; }
		}

		public float AudioSampleRate
		{
			get { return FFmpeg.Int(_stream, "sample_rate"); }
		}

		public int AudioChannelCount
		{
			get { return FFmpeg.Int(_stream, "channels"); }
		}

		/// <summary>
		/// Bits per sample; compressed formats such as AAC have none in the file and count as 16
		/// bits, the PCM they decode to.
		/// </summary>
		public int AudioSampleSize
		{
			get
			{
				int bits = FFmpeg.Int(_stream, "bits_per_sample");
				if (bits == 0)
					bits = FFmpeg.Int(_stream, "bits_per_raw_sample");
				return bits == 0 ? 16 : bits;
			}
		}
	}

	/// <summary>A Core Foundation value; the movie's annotations are a dictionary of them.</summary>
	public class CFObject
	{
		/// <summary>QuickTime's annotation names for the tags ffprobe reports.</summary>
		private static readonly string[,] _annotationNames =
		{
			{ "title", "FullName" }, { "artist", "Artist" }, { "album", "Album" }, { "genre", "Genre" },
			{ "comment", "Comments" }, { "composer", "Composer" }, { "copyright", "Copyright" },
			{ "date", "CreationDate" }, { "description", "Description" }, { "encoder", "Software" },
		};

		private readonly string _key;
		private readonly object _value;
		private readonly CFObjects _childItems;

		private CFObject(string key, object value, CFObjects childItems)
		{
			_key = key;
			_value = value;
			_childItems = childItems;
		}

		internal static CFObject FromTags(Dictionary<string, string> tags)
		{
			List<CFObject> items = new List<CFObject>();
			for (int i = 0; i < _annotationNames.GetLength(0); i++)
			{
				string value;
				if (tags.TryGetValue(_annotationNames[i, 0], out value))
					items.Add(new CFObject(_annotationNames[i, 1], value, null));
			}
			return new CFObject(null, null, new CFObjects(items));
		}

		public string Key
		{
			get { return _key; }
		}

		public object Value
		{
			get { return _value; }
		}

		public CFObjects ChildItems
		{
			get { return _childItems; }
		}
	}

	/// <summary>A list of CFObjects, 1-based.</summary>
	public class CFObjects
	{
		private readonly List<CFObject> _items;

		internal CFObjects(List<CFObject> items)
		{
			_items = items;
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public CFObject this[int index]
		{
			get { return _items[index - 1]; }
		}
	}
}

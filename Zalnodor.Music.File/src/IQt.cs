/*
 * Declares managed interfaces for QuickTime playback. They cover a disposable context holding a
 * URL and annotations, a control that initializes QuickTime and exposes a movie, the movie's
 * timing, volume and transport members, and the movie's event listener list.
 */
using System;
using System.IO;
using AxQTOControlLib;
using QTOLibrary;

namespace Zalnodor.Music.File
{
	#region Quick Time Interface
	public interface IQTContext : IDisposable
	{
		bool IsAvailable {get;}
		string URL { get; set; }
		IAnnotationDictionary GetAnnotations();
	}
	#endregion

	#region Quick Time Control Interface
	public interface IQTControlProxy
	{
		int QuickTimeInitialize();
		int QuickTimeInitialize(object initOptions, object initFlags);
		event _IQTControlEvents_QTEventEventHandler QTEvent;

		IQTMovieProxy Movie { get; }
		string URL { get; set; }
		string Version { get; }
		int QuickTimeVersion { get; }
	}
	#endregion

	#region Quick Time Movie Interface
	public interface IQTMovieProxy
	{
		void BeginInit();
		void EndInit();
		/// <summary>
		/// In QuickTime, Time and Duration are counted in TimeScale units per second; a Duration of
		/// 6000 at a TimeScale of 600 is 10 seconds.
		/// </summary>
		int Time { get; set; }
		int Duration { get; }
		int TimeScale { get; }
		float AudioVolume { get; set; }
		bool AudioMute { get; set; }
		void Play(object movieRate);
		void Stop();
		void Pause();
		IQTEventListenersProxy EventListeners { get; }
	}
	#endregion

	#region Quick Time Event Listeners Interface
	public interface IQTEventListenersProxy
	{
		void Add(QTEventClassesEnum eventClass, QTEventIDsEnum eventID, object flags, object context);
	}
	#endregion
}

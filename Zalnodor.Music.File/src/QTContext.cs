/*
 * Hosts a QuickTime ActiveX control inside a Windows Forms control and reads metadata from the
 * media loaded into it. Setting URL loads the media and keeps it only if it has a track whose
 * format is "AAC"; the movie's time scale is then set to that track's sample rate, and otherwise
 * the URL is reset to empty. GetAnnotations copies the movie's annotation pairs and a fixed set of
 * movie and track properties into a dictionary, and GetAnnotations_URL wraps loading, reading and
 * clearing in one call. Every COM object obtained is released in finally blocks. Callers should
 * check IsAvailable first, because the other members use ctlQT directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AxQTOControlLib;
using QTOLibrary;
namespace Zalnodor.Music.File
{
	// Developer Note:
	// The QTContext object is used as part of the QTThread implementation, but is private to the assembly.

	internal class QTContext : Control, IQTContext, IDisposable
	{
		/// <summary>
		/// Null when the ActiveX control could not be created; IsAvailable reports exactly this.
		/// </summary>
		internal AxQTControl ctlQT;

		public QTContext()
		{
			// Any failure here (COMException, a missing QuickTime library, no display) leaves the
			// context usable but unavailable instead of failing construction.
			try
			{
				ctlQT = new AxQTControl();
				// The control is added to this container between BeginInit and EndInit, the usual
				// order for initializing a hosted ActiveX control.
				ctlQT.BeginInit();
				this.Controls.Add(ctlQT);
				ctlQT.EndInit();
			}
			catch (Exception)
			{
				//In case if QT7 is not installed on the environment.
				if (ctlQT != null)
				{
					// The control is removed from the collection before it is disposed, so the
					// container keeps no disposed child.
					if (this.Controls.Contains(ctlQT))
					{
						this.Controls.Remove(ctlQT);
					}
					ctlQT.Dispose();
					ctlQT = null;
				}
			}
		}

		public bool IsAvailable
		{
			get { return !(ctlQT == null); }
		}

		/// <summary>
		/// URLを取得する。
		/// </summary>
		public string URL
		{
			get
			{
				return ctlQT.URL;
			}
			// URLを設定する。
			set
			{
				// The URL is reset to empty before the new value is assigned, so each assignment
				// starts from no movie.
				ctlQT.URL = "";
				ctlQT.URL = value;

				QTMovie movie = null;
				QTTracks tracks = null;
				QTTrack track = null;
				try
				{
					movie = ctlQT.Movie;
					if (movie == null)
					{
						ctlQT.URL = String.Empty;
						return;
					}

					tracks = movie.Tracks;
					track = GetAACTrack(tracks);
					if (track == null)
					{
						ctlQT.URL = String.Empty;
						return;
					}

					// A 44100 Hz AAC track gives TimeScale 44100, so one movie time unit becomes
					// one sample; the cast truncates any fractional rate.
					movie.TimeScale = (int)track.AudioSampleRate;
				}
				finally
				{
					// Objects are released in reverse order of acquisition, each only if it is a
					// COM wrapper.
					if (track != null && Marshal.IsComObject(track)) { Marshal.ReleaseComObject(track); track = null; }
					if (tracks != null && Marshal.IsComObject(tracks)) { Marshal.ReleaseComObject(tracks); tracks = null; }
					if (movie != null && Marshal.IsComObject(movie)) { Marshal.ReleaseComObject(movie); movie = null; }
				}
			}
		}

		public IAnnotationDictionary GetAnnotations()
		{
			IAnnotationDictionary dict = new AnnotationDictionary();
			QTMovie movie = null;
			CFObject annotations = null;
			CFObjects childItems = null;
			QTTracks tracks = null;
			QTTrack track = null;
			try
			{
				movie = ctlQT.Movie;
				if (movie == null)
				{
					return dict;
				}

				tracks = movie.Tracks;
				track = GetAACTrack(tracks);
				if (track == null)
				{
					return dict;
				}

				annotations = movie.Annotations;
				childItems = annotations.ChildItems;

				// The QuickTime collections are indexed from 1, so the loop runs from 1 to Count
				// inclusive.
				for (int i = 1; i <= childItems.Count; i++)
				{
					CFObject childItem = null;
					object key = null;
					object value = null;
					try
					{
						childItem = childItems[i];

						key = childItem.Key;
						value = childItem.Value;

						// Only plain values such as strings and numbers are stored; nested COM
						// values are skipped and released in the finally block.
						if (value != null && !value.GetType().IsCOMObject)
						{
							dict.Add(key.ToString(), value);
						}
					}
					finally
					{
						if (value != null && value.GetType().IsCOMObject) { Marshal.ReleaseComObject(value); value = null; }
						if (key != null && key.GetType().IsCOMObject) { Marshal.ReleaseComObject(key); key = null; }
						if (childItem != null && Marshal.IsComObject(childItem)) { Marshal.ReleaseComObject(childItem); childItem = null; }
					}
				}

				// These entries are added after the annotations, under fixed "Movie." and "Track."
				// key prefixes.
				dict.Add("Movie.Duration", movie.Duration);
				dict.Add("Movie.TimeScale", movie.TimeScale);
				dict.Add("Movie.DataRate", movie.DataRate);

				dict.Add("Track.AudioChannelCount", track.AudioChannelCount);
				dict.Add("Track.AudioSampleRate", track.AudioSampleRate);
				dict.Add("Track.AudioSampleSize", track.AudioSampleSize);
				dict.Add("Track.Format", track.Format);
			}
			finally
			{
				if (childItems != null && Marshal.IsComObject(childItems)) { Marshal.ReleaseComObject(childItems); childItems = null; }
				if (annotations != null && Marshal.IsComObject(annotations)) { Marshal.ReleaseComObject(annotations); annotations = null; }
				if (track != null && Marshal.IsComObject(track)) { Marshal.ReleaseComObject(track); track = null; }
				if (tracks != null && Marshal.IsComObject(tracks)) { Marshal.ReleaseComObject(tracks); tracks = null; }
				if (movie != null && Marshal.IsComObject(movie)) { Marshal.ReleaseComObject(movie); movie = null; }
			}

			return dict;
		}

		/// <summary>
		/// Returns the first track whose Format is exactly "AAC" and leaves it unreleased for the
		/// caller to release; each non-matching track is released here. Returns null for null input
		/// or when nothing matches.
		/// </summary>
		public QTTrack GetAACTrack(QTTracks tracks)
		{
			if (tracks != null)
			{
				QTTrack track = null;

				int count = tracks.Count;
				for (int i = 1; i <= count; i++)
				{
					track = tracks[i];
					if (track.Format == "AAC")
					{
						return track;
					}
					if (Marshal.IsComObject(track)) Marshal.ReleaseComObject(track);
					track = null;
				}
			}
			return null;
		}

		public IAnnotationDictionary GetAnnotations_URL(string url)
		{
			try
			{
				this.URL = url;
				return GetAnnotations();
			}
			finally
			{
				// Runs even when reading throws, so the control does not keep the media loaded.
				this.URL = String.Empty;
			}
		}
	}
}

// Stand-in for the QuickTime engine under QTOControlLib (the QuickTime control library): what QuickTime
// read from a media file (length, time scale, tracks, annotations) is asked of Debian's ffprobe, and
// decoding to PCM is handed on to Debian's ffmpeg.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace QTOControlLib
{
	/// <summary>What ffprobe reports about one media file.</summary>
	internal class MediaInfo
	{
		internal string Path;
		/// <summary>Length in units of BaseScale (the first audio track's time base).</summary>
		internal long DurationUnits;
		internal int BaseScale;
		/// <summary>Bytes per second.</summary>
		internal int DataRate;
		internal List<Dictionary<string, string>> Tracks = new List<Dictionary<string, string>>();
		internal Dictionary<string, string> Tags = new Dictionary<string, string>();

		internal int Channels
		{
			get { return Tracks.Count == 0 ? 0 : FFmpeg.Int(Tracks[0], "channels"); }
		}
	}

	internal static class FFmpeg
	{
		private static bool? _available;

		/// <summary>True when ffprobe and ffmpeg can be started (QuickTime "installed").</summary>
		internal static bool Available
		{
			get
			{
				if (_available == null)
				{
					_available = Run("ffprobe", "-version") != null && Run("ffmpeg", "-version") != null;
				}
				return _available.Value;
			}
		}

		internal static string Quote(string s)
		{
			return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		/// <summary>Runs a tool and returns its standard output, or null when it fails or is missing.</summary>
		private static string Run(string file, string args)
		{
			try
			{
				ProcessStartInfo psi = new ProcessStartInfo(file, args);
				psi.UseShellExecute = false;
				psi.RedirectStandardOutput = true;
				psi.RedirectStandardError = true;
				using (Process p = Process.Start(psi))
				{
					p.ErrorDataReceived += delegate { };
					p.BeginErrorReadLine();
					string output = p.StandardOutput.ReadToEnd();
					p.WaitForExit();
					return p.ExitCode == 0 ? output : null;
				}
			}
			catch (System.ComponentModel.Win32Exception)
			{
				return null;
			}
		}

		internal static int Int(Dictionary<string, string> d, string key)
		{
			string v;
			int i;
			return d.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
		}

		/// <summary>
		/// Reads the file's format, streams and tags with ffprobe. Null when the file cannot be read
		/// or holds no audio.
		/// </summary>
		internal static MediaInfo Probe(string path)
		{
			if (string.IsNullOrEmpty(path) || !Available)
				return null;
			string output = Run("ffprobe", "-v error -of flat -show_format -show_streams -i " + Quote(path));
			if (output == null)
				return null;

			Dictionary<string, string> format = new Dictionary<string, string>();
			SortedDictionary<int, Dictionary<string, string>> streams = new SortedDictionary<int, Dictionary<string, string>>();
			foreach (string line in output.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq < 0)
					continue;
				string key = line.Substring(0, eq);
				string value = line.Substring(eq + 1);
				if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
					value = value.Substring(1, value.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
				if (key.StartsWith("format."))
				{
					format[key.Substring(7)] = value;
				}
				else if (key.StartsWith("streams.stream."))
				{
					string rest = key.Substring(15);
					int dot = rest.IndexOf('.');
					int index = int.Parse(rest.Substring(0, dot), CultureInfo.InvariantCulture);
					if (!streams.ContainsKey(index))
						streams[index] = new Dictionary<string, string>();
					streams[index][rest.Substring(dot + 1)] = value;
				}
			}

			MediaInfo info = new MediaInfo();
			info.Path = path;
			foreach (Dictionary<string, string> s in streams.Values)
			{
				// Cover art is a picture stream for ffprobe, not a track.
				if (Int(s, "disposition.attached_pic") == 0)
					info.Tracks.Add(s);
			}
			info.Tracks.Sort((a, b) => (a["codec_type"] == "audio" ? 0 : 1) - (b["codec_type"] == "audio" ? 0 : 1));
			if (info.Tracks.Count == 0 || info.Tracks[0]["codec_type"] != "audio")
				return null;

			Dictionary<string, string> audio = info.Tracks[0];
			string timeBase;
			long units;
			if (audio.TryGetValue("time_base", out timeBase) && timeBase.StartsWith("1/")
				&& long.TryParse(audio.ContainsKey("duration_ts") ? audio["duration_ts"] : "", out units))
			{
				info.BaseScale = int.Parse(timeBase.Substring(2), CultureInfo.InvariantCulture);
				info.DurationUnits = units;
			}
			else
			{
				// No exact track length: the container's length in seconds, counted in 1/600 s
				// (QuickTime's usual movie time scale).
				double seconds;
				if (!format.ContainsKey("duration") || !double.TryParse(format["duration"], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return null;
				info.BaseScale = 600;
				info.DurationUnits = (long)Math.Round(seconds * 600);
			}
			info.DataRate = Int(format, "bit_rate") / 8;
			foreach (KeyValuePair<string, string> kv in format)
			{
				if (kv.Key.StartsWith("tags."))
					info.Tags[kv.Key.Substring(5).ToLowerInvariant()] = kv.Value;
			}
			return info;
		}

		/// <summary>
		/// Starts ffmpeg decoding the file from startSeconds to signed 16-bit little-endian PCM at the
		/// given rate and channel count, written to its standard output.
		/// </summary>
		internal static Process Decode(string path, double startSeconds, int sampleRate, int channels)
		{
			ProcessStartInfo psi = new ProcessStartInfo("ffmpeg",
				"-v error -nostdin -ss " + startSeconds.ToString("0.######", CultureInfo.InvariantCulture)
				+ " -i " + Quote(path) + " -vn -f s16le -acodec pcm_s16le -ar " + sampleRate + " -ac " + channels + " -");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			Process p = Process.Start(psi);
			p.ErrorDataReceived += delegate { };
			p.BeginErrorReadLine();
			return p;
		}
	}
}

// Stand-in helper for the Windows Media codecs: runs Debian's ffmpeg/ffprobe, which do the decoding and encoding here.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Yeti.WMFSdk
{
	internal static class FFmpeg
	{
		/// <summary>Runs ffmpeg or ffprobe, copies its standard output to output (if given), throws on a non-zero exit.</summary>
		public static string Run(string tool, string args, Stream output = null)
		{
			ProcessStartInfo psi = new ProcessStartInfo(tool, args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.RedirectStandardInput = true;
			using (Process p = Process.Start(psi))
			{
				p.StandardInput.Close();
				string err = null;
				Thread errReader = new Thread(() => err = p.StandardError.ReadToEnd());
				errReader.IsBackground = true;
				errReader.Start();
				string text = null;
				if (output != null)
					p.StandardOutput.BaseStream.CopyTo(output);
				else
					text = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				errReader.Join();
				if (p.ExitCode != 0)
					throw new IOException(tool + " failed: " + err);
				return text;
			}
		}

		public static string Quote(string path)
		{
			return "\"" + path.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		/// <summary>Duration in seconds, sample rate and channel count of the first audio stream.</summary>
		public static void Probe(string path, out double seconds, out int rate, out int channels)
		{
			int bitrate;
			Probe(path, out seconds, out rate, out channels, out bitrate);
		}

		/// <summary>Also the audio stream's bitrate (bits/s; the file's when the stream gives none).</summary>
		public static void Probe(string path, out double seconds, out int rate, out int channels, out int bitrate)
		{
			string text = Run("ffprobe", "-v error -select_streams a:0 -show_entries stream=sample_rate,channels,bit_rate:format=duration,bit_rate -of default=noprint_wrappers=1 " + Quote(path));
			seconds = 0; rate = 0; channels = 0; bitrate = 0;
			foreach (string line in text.Split('\n'))
			{
				string[] kv = line.Trim().Split('=');
				if (kv.Length != 2) continue;
				switch (kv[0])
				{
					case "duration": double.TryParse(kv[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds); break;
					case "sample_rate": int.TryParse(kv[1], out rate); break;
					case "channels": int.TryParse(kv[1], out channels); break;
					case "bit_rate":
						int b;
						if (bitrate == 0 && int.TryParse(kv[1], out b))
							bitrate = b;
						break;
				}
			}
			if (rate == 0 || channels == 0)
				throw new IOException("No audio stream in " + path);
		}

		public static string Num(double v)
		{
			return v.ToString("0.######", CultureInfo.InvariantCulture);
		}
	}
}

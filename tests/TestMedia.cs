using System;
using System.Diagnostics;
using System.IO;

namespace Zalnodor.Tests
{
	/// <summary>
	/// Makes small media files for the tests: a sine tone encoded by ffmpeg, optionally with tags.
	/// </summary>
	public static class TestMedia
	{
		public static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "zt_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Writes a tone of the given length to path; the extension chooses the format (.wav .mp3 .wma .m4a).</summary>
		public static string Tone(string path, double seconds, int frequency = 440, params string[] tags)
		{
			string meta = "";
			for (int i = 0; i + 1 < tags.Length; i += 2)
				meta += " -metadata " + tags[i] + "=\"" + tags[i + 1] + "\"";
			string codec = path.EndsWith(".m4a") ? " -c:a aac" : path.EndsWith(".wma") ? " -c:a wmav2" : "";
			Run("ffmpeg", "-y -loglevel error -f lavfi -i \"sine=frequency=" + frequency + ":sample_rate=44100:duration="
				+ seconds.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\" -ac 2" + codec + meta + " \"" + path + "\"");
			return path;
		}

		public static void Run(string file, string args)
		{
			var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardError = true };
			using (var p = Process.Start(psi))
			{
				string err = p.StandardError.ReadToEnd();
				p.WaitForExit();
				if (p.ExitCode != 0)
					throw new InvalidOperationException(file + " failed: " + err);
			}
		}
	}
}

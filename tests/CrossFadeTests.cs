using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;
using Yeti.WMFSdk;
using Zalnodor.Music.File;

namespace Zalnodor.Tests
{
	/// <summary>
	/// Crossfaded playlist files as device sync makes them (CrossFadeFileBuilder, synchronous mode), rendered by the
	/// DirectShow stand-in.
	/// </summary>
	public class CrossFadeTests
	{
		[Fact]
		public void TonesMakeOneFileAsLongAsAllLessTheOverlaps()
		{
			string dir = TestMedia.NewFolder();
			List<string> sources = new List<string>
			{
				TestMedia.Tone(Path.Combine(dir, "first.wma"), 8, 440),
				TestMedia.Tone(Path.Combine(dir, "second.wav"), 6, 660),
				TestMedia.Tone(Path.Combine(dir, "third.m4a"), 6, 880),
				// a file of a kind that cannot be crossfaded is left out
				Path.Combine(dir, "notes.txt")
			};
			File.WriteAllText(sources[3], "");
			HashSet<string> temporary = new HashSet<string>(Directory.GetFiles(Path.GetTempPath(), "temp_*.wma"));
			// Sync names the file under LocalApplicationData, joined with backslashes.
			string saved = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
			string output;
			try
			{
				output = CrossFadeFileBuilder.GetNewCrossFadeFileName();
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_DATA_HOME", saved);
			}

			// a cancel while the m4a is converted stops the converter
			CrossFadeFileBuilder cancelled = new CrossFadeFileBuilder();
			Assert.True(cancelled.InitializeForSynchronization(sources, output, 2, WMProfileIds.WMProfile_V80_128StereoAudio));
			Assert.False(cancelled.DoWorkForSynchronization(() => true));

			CrossFadeFileBuilder builder = new CrossFadeFileBuilder();
			Assert.True(builder.InitializeForSynchronization(sources, output, 2, WMProfileIds.WMProfile_V80_128StereoAudio));
			// Sync asks whether the user has cancelled while the m4a is converted.
			Assert.True(builder.DoWorkForSynchronization(() => false));

			string written = Path.Combine(dir, "Zalnodor_Corporation", "SolbetorCrossFade", Path.GetFileName(output));
			Assert.True(File.Exists(written));
			Assert.InRange(Seconds(written), 16 - 0.15, 16 + 0.15);
			Assert.True(builder.ComfirmCrossfadeFileAfterCreated());
			// an output whose header cannot be read fails the check and is deleted
			File.WriteAllText(written, "");
			Assert.False(builder.ComfirmCrossfadeFileAfterCreated());
			Assert.False(File.Exists(written));
			// neither run leaves a converted m4a behind
			Assert.Subset(temporary, new HashSet<string>(Directory.GetFiles(Path.GetTempPath(), "temp_*.wma")));
		}

		private static double Seconds(string path)
		{
			var psi = new System.Diagnostics.ProcessStartInfo("ffprobe",
				"-v error -show_entries format=duration -of default=noprint_wrappers=1:nokey=1 \"" + path + "\"")
			{ UseShellExecute = false, RedirectStandardOutput = true };
			using (var p = System.Diagnostics.Process.Start(psi))
			{
				string text = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return double.Parse(text.Trim(), CultureInfo.InvariantCulture);
			}
		}
	}
}

/*
 * Runs a generated AAC tone through QTMLWrapper and checks the PCM it yields: stereo at 44.1 kHz,
 * about as long as the tone, and not silent. A file that is not a movie must make the extraction
 * throw ApplicationException.
 */
using System;
using System.IO;
using Xunit;
using Zalnodor.Music.File;

namespace Zalnodor.Tests
{
	/// <summary>The QuickTime C API path (QTMLWrapper over the QTMLClient stand-in): AAC to 44.1 kHz 16-bit PCM.</summary>
	public class QuickTimeTests
	{
		[Fact]
		public void ExtractDeliversTheFilesAudioAsPcm()
		{
			string m4a = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "tone.m4a"), 1.5, 440);
			QTMLWrapper qtml = new QTMLWrapper();
			Assert.True(qtml.InitializeQuickTime());

			MemoryStream pcm = new MemoryStream();
			foreach (byte[] chunk in qtml.Extract(m4a))
				pcm.Write(chunk, 0, chunk.Length);

			Assert.Equal(2u, qtml.Asbd.mChannelsPerFrame);
			Assert.Equal(44100.0, qtml.Asbd.mSampleRate);
			// 1.5 s of stereo 16-bit frames.
			Assert.InRange(pcm.Length, (long)(1.49 * 44100) * 4, (long)(1.51 * 44100) * 4);
			byte[] data = pcm.ToArray();
			double sum = 0;
			// Each sample is little-endian signed 16-bit, so 1.5 s of stereo gives 132300 samples
			// whose mean absolute value must exceed 1000.
			for (int i = 0; i + 1 < data.Length; i += 2)
				sum += Math.Abs((short)(data[i] | data[i + 1] << 8));
			Assert.True(sum / (data.Length / 2) > 1000, "the tone decodes to silence");
		}

		[Fact]
		public void ExtractOfAnUnreadableFileFails()
		{
			string bad = Path.Combine(TestMedia.NewFolder(), "bad.m4a");
			File.WriteAllText(bad, "not a movie");
			QTMLWrapper qtml = new QTMLWrapper();
			qtml.InitializeQuickTime();

			// The loop sits inside the lambda, so the throw is caught whether it comes from the
			// call or from the enumeration.
			Assert.Throws<ApplicationException>(() => { foreach (byte[] chunk in qtml.Extract(bad)) { } });
		}
	}
}

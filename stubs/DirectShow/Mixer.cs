// Stand-in for the DirectShow Editing Services render and the WM ASF Writer: mixes a timeline group's clips
// (each source decoded by ffmpeg from its media start, at the group's rate, 16-bit stereo), applying each clip's
// volume envelope, and pipes the mix to ffmpeg, which writes the WMA file at the writer's bitrate.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Zalnodor.Music.File
{
	internal static class Mixer
	{
		private const int Channels = 2;
		private const int BlockFrames = 4096;

		/// <summary>A clip's decoder while the mix passes through it.</summary>
		private class ClipReader : IDisposable
		{
			public readonly TimelineClip Clip;
			public readonly long FirstFrame, EndFrame;
			private readonly Process _ffmpeg;
			private readonly Stream _pcm;
			private readonly byte[] _bytes = new byte[BlockFrames * Channels * 2];

			public ClipReader(TimelineClip clip, int rate)
			{
				Clip = clip;
				FirstFrame = (long)Math.Round(clip.Start * rate);
				EndFrame = (long)Math.Round(clip.Stop * rate);
				_ffmpeg = Start("-v error -nostdin -ss " + Yeti.WMFSdk.FFmpeg.Num(clip.MediaStart) + " -i " + Yeti.WMFSdk.FFmpeg.Quote(clip.Source)
					+ " -t " + Yeti.WMFSdk.FFmpeg.Num(clip.Stop - clip.Start) + " -vn -f s16le -acodec pcm_s16le -ar " + rate + " -ac " + Channels + " -", false);
				_pcm = _ffmpeg.StandardOutput.BaseStream;
			}

			/// <summary>Adds count frames of the clip, times its envelope, into mix from frame 'at' of the timeline.</summary>
			public void AddTo(float[] mix, int offset, int count, long at, int rate)
			{
				int want = count * Channels * 2, got = 0, n;
				while (got < want && (n = _pcm.Read(_bytes, got, want - got)) > 0)
					got += n;
				for (int i = 0; i < got / (Channels * 2); i++)
				{
					float gain = (float)Clip.Gain((at + i - FirstFrame) / (double)rate);
					for (int ch = 0; ch < Channels; ch++)
					{
						int b = (i * Channels + ch) * 2;
						mix[(offset + i) * Channels + ch] += (short)(_bytes[b] | (_bytes[b + 1] << 8)) * gain;
					}
				}
			}

			public void Dispose()
			{
				Stop(_ffmpeg);
			}
		}

		public static void Render(AsfWriterFilter writer, Func<bool> cancelled)
		{
			// Only one connected group is accepted here, while the WM ASF Writer takes as many
			// inputs as its profile has streams.
			if (writer.Inputs.Count != 1)
				throw new NotSupportedException("The writer takes one audio group.");
			TimelineGroup group = writer.Inputs[0];
			int rate = group.SamplingRate;
			long total = (long)Math.Round(group.Length * rate);
			Interlocked.Exchange(ref writer.Duration, TimeSpan.TicksPerSecond * total / rate);
			Interlocked.Exchange(ref writer.Position, 0);

			List<TimelineClip> pending = new List<TimelineClip>(group.Clips);
			pending.Sort((a, b) => a.Start.CompareTo(b.Start));
			List<ClipReader> active = new List<ClipReader>();
			float[] mix = new float[BlockFrames * Channels];
			byte[] output = new byte[BlockFrames * Channels * 2];

			// The profile comes down to a bitrate here: the mix is always encoded as WMA v2 stereo
			// at the group's rate, whereas the WM ASF Writer encodes with the codecs and formats
			// its profile names.
			Process encoder = Start(string.Format("-v error -nostdin -y -f s16le -ar {0} -ac {1} -i - -c:a wmav2 -b:a {2} -f asf {3}",
				rate, Channels, writer.Bitrate, Yeti.WMFSdk.FFmpeg.Quote(writer.FileName)), true);
			Stream encoderInput = encoder.StandardInput.BaseStream;
			try
			{
				for (long frame = 0; frame < total && !cancelled(); frame += BlockFrames)
				{
					int count = (int)Math.Min(BlockFrames, total - frame);
					Array.Clear(mix, 0, mix.Length);
					while (pending.Count > 0 && (long)Math.Round(pending[0].Start * rate) < frame + count)
					{
						active.Add(new ClipReader(pending[0], rate));
						pending.RemoveAt(0);
					}
					foreach (ClipReader clip in active)
					{
						long from = Math.Max(frame, clip.FirstFrame);
						long to = Math.Min(frame + count, clip.EndFrame);
						if (to > from)
							clip.AddTo(mix, (int)(from - frame), (int)(to - from), from, rate);
					}
					active.RemoveAll(clip =>
					{
						if (clip.EndFrame > frame + count)
							return false;
						clip.Dispose();
						return true;
					});
					for (int i = 0; i < count * Channels; i++)
					{
						int v = (int)Math.Round(mix[i]);
						v = v > short.MaxValue ? short.MaxValue : v < short.MinValue ? short.MinValue : v;
						output[i * 2] = (byte)v;
						output[i * 2 + 1] = (byte)(v >> 8);
					}
					encoderInput.Write(output, 0, count * Channels * 2);
					Interlocked.Exchange(ref writer.Position, TimeSpan.TicksPerSecond * (frame + count) / rate);
				}
				if (cancelled())
					return;
				encoderInput.Close();
				string error = encoder.StandardError.ReadToEnd();
				encoder.WaitForExit();
				if (encoder.ExitCode != 0)
					throw new IOException("ffmpeg failed: " + error);
			}
			finally
			{
				foreach (ClipReader clip in active)
					clip.Dispose();
				Stop(encoder);
			}
		}

		/// <summary>Ends an ffmpeg that still runs and frees it.</summary>
		private static void Stop(Process ffmpeg)
		{
			try
			{
				if (!ffmpeg.HasExited)
					ffmpeg.Kill();
			}
			catch (InvalidOperationException)
			{
			}
			catch (System.ComponentModel.Win32Exception)
			{
				// ffmpeg ended between the check and the kill.
			}
			ffmpeg.Dispose();
		}

		private static Process Start(string args, bool input)
		{
			ProcessStartInfo psi = new ProcessStartInfo("ffmpeg", args);
			psi.UseShellExecute = false;
			psi.RedirectStandardInput = input;
			psi.RedirectStandardOutput = !input;
			psi.RedirectStandardError = input;
			return Process.Start(psi);
		}
	}
}

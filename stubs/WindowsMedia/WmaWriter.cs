// Stand-in for Yeti.WMFSdk.WmaWriter (the Format SDK's writer): PCM written to it is encoded by ffmpeg into a
// WMA (ASF) stream at the bitrate of the given system profile, written to the output stream on Close.
using System;
using System.IO;
using WaveLib;

namespace Yeti.WMFSdk
{
	public class WmaWriter : BinaryWriter
	{
		private readonly WaveFormat _format;
		private readonly Profile _profile;
		private string _pcmFile;
		private FileStream _pcm;

		public WmaWriter(Stream output, WaveFormat format, IWMProfile profile)
			: base(output)
		{
			_format = format;
			_profile = (Profile)profile;
			_pcmFile = Path.GetTempFileName();
			_pcm = new FileStream(_pcmFile, FileMode.Create, FileAccess.Write);
		}

		public override void Write(byte[] buffer, int index, int count)
		{
			_pcm.Write(buffer, index, count);
		}

		public override void Flush()
		{
			_pcm.Flush();
		}

		/// <summary>Encodes what was written and puts the WMA file into the output stream, then closes it.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _pcm != null)
			{
				_pcm.Dispose();
				_pcm = null;
				string wma = Path.ChangeExtension(_pcmFile, ".wma");
				try
				{
					FFmpeg.Run("ffmpeg", string.Format("-v error -nostdin -y -f s{0}le -ar {1} -ac {2} -i {3} -c:a wmav2 -b:a {4} -f asf {5}",
						_format.wBitsPerSample, _format.nSamplesPerSec, _format.nChannels, FFmpeg.Quote(_pcmFile), _profile.Bitrate, FFmpeg.Quote(wma)));
					using (FileStream encoded = File.OpenRead(wma))
						encoded.CopyTo(OutStream);
				}
				finally
				{
					File.Delete(_pcmFile);
					File.Delete(wma);
				}
			}
			base.Dispose(disposing);
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Yeti.WMFSdk;
using WaveLib;
using Zalnodor.Utility;

namespace Zalnodor.Music.File
{
	/// <summary>
	/// The standard WMA profiles offered for cross-fade files, by bitrate in kbps (128, 96, 64).
	/// </summary>
	public class WmaEncoderBase
	{
		/// <summary>
		/// Progress of an encode, in percent of the PCM written.
		/// </summary>
		public delegate void ProgressNotifyCallback(int now);

		/// <summary>
		/// Bitrates (kbps) and their profiles; the first is the default.
		/// </summary>
		protected static readonly int[] StandardBitrates = { 128, 96, 64 };
		protected static readonly Guid[] StandardProfileIds =
		{
			WMProfileIds.WMProfile_V80_128StereoAudio,
			WMProfileIds.WMProfile_V80_96StereoAudio,
			WMProfileIds.WMProfile_V70_64Audio
		};

		/// <summary>
		/// Profile of a bitrate in kbps; an unknown bitrate gives the 128 kbps profile.
		/// </summary>
		public static Guid GetStandardProfileIdByBitrate(int bitrate)
		{
			int index = Array.IndexOf(StandardBitrates, bitrate);
			return StandardProfileIds[Math.Max(0, index)];
		}

		/// <summary>
		/// Bitrate in kbps of a standard profile; an unknown profile gives 128.
		/// </summary>
		public static int GetBitrateByStandardProfileID(Guid profileId)
		{
			int index = Array.IndexOf(StandardProfileIds, profileId);
			return StandardBitrates[Math.Max(0, index)];
		}
	}

	/// <summary>
	/// Encodes PCM into WMA through the Windows Media writer.
	/// </summary>
	public class WmaEncoder : WmaEncoderBase
	{
		/// <summary>
		/// Encodes pcmWav (a RIFF WAVE stream, or raw 44.1 kHz 16-bit stereo PCM) into wmaOut with
		/// the 128 kbps cross-fade profile. Returns false when cancel is set during the encode or
		/// the encode fails.
		/// </summary>
		public bool EncodeForCrossFade(Stream pcmWav, Stream wmaOut, ref bool cancel, ProgressNotifyCallback callback)
		{
			WmaWriter writer = null;
			try
			{
				BinaryReader reader = new BinaryReader(pcmWav, Encoding.ASCII);
				WaveFormat format = new WaveFormat((uint)44100, (ushort)16, (ushort)2);
				long start = pcmWav.Position;
				long dataLength = pcmWav.Length - start;
				if (dataLength >= 12 && new string(reader.ReadChars(4)) == "RIFF")
				{
					reader.ReadInt32();
					if (new string(reader.ReadChars(4)) != "WAVE")
					{
						return false;
					}
					// Chunks up to "data"; "fmt " gives the format.
					while (true)
					{
						string chunkId = new string(reader.ReadChars(4));
						int chunkSize = reader.ReadInt32();
						if (chunkId == "data")
						{
							dataLength = Math.Min(chunkSize, pcmWav.Length - pcmWav.Position);
							break;
						}
						long next = pcmWav.Position + chunkSize + (chunkSize & 1);
						if (chunkId == "fmt ")
						{
							reader.ReadUInt16();
							ushort channels = reader.ReadUInt16();
							uint rate = reader.ReadUInt32();
							reader.ReadUInt32();
							reader.ReadUInt16();
							ushort bits = reader.ReadUInt16();
							format = new WaveFormat(rate, bits, channels);
						}
						pcmWav.Position = next;
					}
				}
				else
				{
					pcmWav.Position = start;
				}

				IWMProfile wmProfile = null;
				IWMProfileManager profileManager = WM.CreateProfileManager();
				Guid pid = WMProfile.V80_128StereoAudio;
				profileManager.LoadProfileByID(ref pid, out wmProfile);
				writer = new WmaWriter(wmaOut, format, wmProfile);

				// One second of PCM per write.
				byte[] buffer = new byte[format.nSamplesPerSec * format.nChannels * (format.wBitsPerSample / 8)];
				long done = 0;
				while (done < dataLength)
				{
					if (cancel)
					{
						return false;
					}
					int read = pcmWav.Read(buffer, 0, (int)Math.Min(buffer.Length, dataLength - done));
					if (read <= 0)
					{
						break;
					}
					writer.Write(buffer, 0, read);
					done += read;
					if (callback != null)
					{
						callback((int)(done * 100 / dataLength));
					}
				}
				writer.Flush();
				// Closing the writer finishes the WMA stream.
				writer.Close();
				writer = null;
				return !cancel;
			}
			catch (Exception ex)
			{
				ExceptionLog.Write(ex, "WmaEncoder.EncodeForCrossFade");
				return false;
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// The three standard profiles with the given display texts, for quality selection lists.
		/// </summary>
		public IList<WmaProfileInfo> GetStandardWmaProfileInfo(string text128kbps, string text96kbps, string text64kbps)
		{
			string[] texts = { text128kbps, text96kbps, text64kbps };
			List<WmaProfileInfo> list = new List<WmaProfileInfo>();
			for (int i = 0; i < StandardBitrates.Length; i++)
			{
				list.Add(new WmaProfileInfo(texts[i], StandardBitrates[i]));
			}
			return list;
		}
	}

	/// <summary>
	/// One entry of a quality selection list: display text and bitrate in kbps.
	/// </summary>
	public class WmaProfileInfo
	{
		private readonly string _displayText;
		private readonly int _bitrate;

		public WmaProfileInfo(string displayText, int bitrate)
		{
			_displayText = displayText;
			_bitrate = bitrate;
		}

		public string DisplayText
		{
			get { return _displayText; }
		}

		public int Bitrate
		{
			get { return _bitrate; }
		}
	}
}

// Stand-in for WaveLib.WaveFormat (the WAVEFORMATEX wrapper of the Yeti audio library): PCM format description.
using System.Runtime.InteropServices;

namespace WaveLib
{
	[StructLayout(LayoutKind.Sequential)]
	public class WaveFormat
	{
		public short wFormatTag;
		public short nChannels;
		public int nSamplesPerSec;
		public int nAvgBytesPerSec;
		public short nBlockAlign;
		public short wBitsPerSample;
		public short cbSize;

		/// <summary>PCM format of the given rate (Hz), bits per sample and channel count.</summary>
		public WaveFormat(uint rate, ushort bits, ushort channels)
		{
			wFormatTag = 1;
			nChannels = (short)channels;
			nSamplesPerSec = (int)rate;
			wBitsPerSample = (short)bits;
			cbSize = 0;
			nBlockAlign = (short)(channels * (bits / 8));
			nAvgBytesPerSec = nSamplesPerSec * nBlockAlign;
		}
	}
}

/*
 * Declares managed mirrors of native DirectShow and COM structures and enums so they can be passed
 * through interop to the filter-graph and storage interfaces. Each struct uses sequential layout
 * with an explicit packing value, so field order and field types fix the native byte layout and
 * must not be reordered or retyped. The structs hold no logic; callers fill or read them around
 * COM calls.
 */
namespace Zalnodor.Music.File
{
	using System;
	using System.Runtime.InteropServices;
	using Yeti.MMedia;
	using WaveLib;
	using QTOControlLib;
	using QTOLibrary;

	public enum _FilterState
	{
		State_Stopped,
		State_Paused,
		State_Running
	}

	public enum _PinDirection
	{
		PINDIR_INPUT,
		PINDIR_OUTPUT
	}

	/// <summary>
	/// Pack=4, with two leading ushorts and then uints, keeps the fields at the offsets of the
	/// native wave format header. cbSize counts extra format bytes that follow the header in native
	/// memory, and this type does not hold those bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct WAVEFORMATEX
	{
		public ushort wFormatTag;
		public ushort nChannels;
		public uint nSamplesPerSec;
		public uint nAvgBytesPerSec;
		public ushort nBlockAlign;
		public ushort wBitsPerSample;
		public ushort cbSize;
	}

	[StructLayout(LayoutKind.Sequential, Pack=4)]
	[ComConversionLoss]
	public struct _AMMediaType
	{
		public Guid MajorType;
		public Guid Subtype;
		public int bFixedSizeSamples;
		public int bTemporalCompression;
		public uint lSampleSize;
		public Guid formattype;
		[MarshalAs(UnmanagedType.IUnknown)]
		public object pUnk;
		/// <summary>
		/// cbFormat is the byte length of the block that pbFormat points to. The struct carries
		/// only the raw pointer, so reading the format block needs Marshal calls on pbFormat.
		/// </summary>
		public uint cbFormat;
		[ComConversionLoss]
		public IntPtr pbFormat;
	}

	[StructLayout(LayoutKind.Sequential, Pack=8)]
	public struct _ULARGE_INTEGER
	{
		public ulong QuadPart;
	}

	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct _FILETIME
	{
		public uint dwLowDateTime;
		public uint dwHighDateTime;
	}


	[StructLayout(LayoutKind.Sequential, Pack=8)]
	public struct tagSTATSTG
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string pwcsName;
		public uint type;
		public _ULARGE_INTEGER cbSize;
		public _FILETIME mtime;
		public _FILETIME ctime;
		public _FILETIME atime;
		public uint grfMode;
		public uint grfLocksSupported;
		public Guid clsid;
		public uint grfStateBits;
		public uint reserved;
	}

	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct _FilterInfo
	{
		/// <summary>
		/// The name is a fixed block of 128 16-bit characters stored inline in the struct, not a
		/// pointer to a string.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
		public ushort[] achName;
		[MarshalAs(UnmanagedType.Interface)]
		public IFilterGraph pGraph;
	}

	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct _PinInfo
	{
		[MarshalAs(UnmanagedType.Interface)]
		public IBaseFilter pFilter;
		public _PinDirection dir;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=128)]
		public ushort[] achName;
	}

	[StructLayout(LayoutKind.Sequential, Pack=4)]
	[ComConversionLoss]
	public struct tagRemSNB
	{
		public uint ulCntStr;
		public uint ulCntChar;
		[ComConversionLoss]
		public IntPtr rgString;
	}

	[StructLayout(LayoutKind.Sequential, Pack=8)]
	public struct _LARGE_INTEGER
	{
		public long QuadPart;
	}

}//End of namespace

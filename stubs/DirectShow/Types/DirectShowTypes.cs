// Stand-in for DirectShow / DirectShow Editing Services (quartz.dll, qedit.dll): the interfaces, structs and
// enums that the interop interfaces declared in Zalnodor.Music.File name but that the repository lacks.
// Nothing calls their members, so they carry none.
using System.Runtime.InteropServices;

namespace Zalnodor.Music.File
{
	[ComImport, Guid("56A86895-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IBaseFilter
	{
	}

	[ComImport, Guid("56A86893-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEnumFilters
	{
	}

	[ComImport, Guid("56A86897-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IReferenceClock
	{
	}

	[ComImport, Guid("56A868B8-0AD4-11CE-B03A-0020AF0BA770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDeferredCommand
	{
	}

	/// <summary>IMediaSeeking capability flags (AM_SEEKING_SEEKING_CAPABILITIES).</summary>
	[System.Flags]
	public enum AMSeekingSeekingCapabilities
	{
		CanGetCurrentPos = 0x8,
		CanGetDuration = 0x20
	}

	/// <summary>IMediaSeeking positioning flags (AM_SEEKING_SEEKING_FLAGS).</summary>
	[System.Flags]
	public enum AMSeekingSeekingFlags
	{
	}

	/// <summary>A DES property name (DEXTER_PARAM).</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct DEXTER_PARAM
	{
	}

	/// <summary>A DES property value at a time (DEXTER_VALUE).</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct DEXTER_VALUE
	{
	}
}

/*
 * Declares kernel32 entry points and structures for converting between long and 8.3 short paths,
 * listing drives, reading volume information, mapping DOS device names and enumerating directory
 * entries.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace Zalnodor.Utility
{
	/// <summary>
	/// Win32 API dll import class
	/// </summary>
	internal static class Win32API
	{
		public const int MAX_PATH = 260;
		public const int MAX_ALTERNATE = 14;
		/// <summary>
		/// Returned by FindFirstFile when nothing matches or the call fails.
		/// </summary>
		public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

		/// <summary>
		/// Returns the characters written without the terminator, or the buffer size needed if
		/// cchBuffer is too small, or 0 on failure with the code in Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetShortPathName", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern uint GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, uint cchBuffer);

		[DllImport("kernel32.dll", EntryPoint = "GetLongPathName", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern uint GetLongPathName(string lpszShortPath, StringBuilder lpszLongPath, uint cchBuffer);

		/// <summary>
		/// A bit mask of drives: bit 0 is A:, bit 2 is C:, so 5 means A: and C:.
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint = "GetLogicalDrives", SetLastError = true)]
		internal static extern uint GetLogicalDrives();

		[DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern bool GetVolumeInformation(string PathName,
			StringBuilder VolumeNameBuffer, uint VolumeNameSize, ref uint VolumeSerialNumber,
			ref uint MaximumComponentLength, ref uint FileSystemFlags, StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);

		[DllImport("kernel32.dll", EntryPoint = "QueryDosDevice", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, int ucchMax);

		/// <summary>
		/// Halves of a 64-bit count of 100-nanosecond intervals since 1601 UTC; (high &lt;&lt; 32)
		/// | low rebuilds it for DateTime.FromFileTimeUtc.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct FILETIME
		{
			public UInt32 dwLowDateTime;
			public UInt32 dwHighDateTime;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct WIN32_FIND_DATA
		{
			public FileAttributes dwFileAttributes;
			public FILETIME ftCreationTime;
			public FILETIME ftLastAccessTime;
			public FILETIME ftLastWriteTime;

			/// <summary>
			/// The size is split likewise: ((long)(uint)nFileSizeHigh &lt;&lt; 32) |
			/// (uint)nFileSizeLow.
			/// </summary>
			public int nFileSizeHigh;
			public int nFileSizeLow;
			public int dwReserved0;
			public int dwReserved1;
			//MAX_PATH is 260
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string cFileName;

			//MAX_ALTERNATE is 14
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
			public string cAlternate;
		}

		[DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern IntPtr FindFirstFile(string lpFileName, out WIN32_FIND_DATA lpFindFileData);

		[DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern bool FindNextFile(IntPtr hFindFile, out WIN32_FIND_DATA lpFindFileData);

		/// <summary>
		/// Closes a search handle from FindFirstFile; each valid one must be closed here.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		internal static extern bool FindClose(IntPtr hFindFile);
	}
}

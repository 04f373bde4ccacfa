/*
 * Declares the native shell entry points and COM interface layouts through which a special
 * folder's item ID list is fetched, bound to its parent IShellFolder, named with GetDisplayNameOf
 * and StrRetToBuf, and freed with the shell allocator. The interfaces are imported by vtable
 * order, so each call reaches the right slot only because every earlier method is declared in the
 * same order.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Zalnodor.Utility
{
	/// <summary>
	/// shell32 / shlwapi imports for ShellFolderUtility
	/// </summary>
	public static class ShellApi
	{
		public static class ShellGuid
		{
			/// <summary>
			/// Same GUID as the IShellFolder import below, so it can be passed as riid to
			/// SHBindToParent.
			/// </summary>
			public static readonly Guid IID_IShellFolder = new Guid( "000214E6-0000-0000-C000-000000000046" );
		}

		/// <summary>
		/// A name returned by IShellFolder.GetDisplayNameOf (uType 0 = wide string pointer, 1 = offset, 2 = ANSI buffer).
		/// </summary>
		[StructLayout( LayoutKind.Explicit, Size = 264 )]
		public struct STRRET
		{
			/// <summary>
			/// A size of 264 leaves room after uType for the inline name buffer that uType 2 uses.
			/// </summary>
			[FieldOffset( 0 )]
			public uint uType;
			/// <summary>
			/// pOleStr and uOffset overlap, and uType tells which one holds the name.
			/// </summary>
			[FieldOffset( 4 )]
			public IntPtr pOleStr;
			[FieldOffset( 4 )]
			public uint uOffset;
		}

		[DllImport( "shell32.dll" )]
		public static extern int SHGetFolderLocation( IntPtr hwndOwner, int nFolder, IntPtr hToken, int dwReserved, out IntPtr ppidl );

		/// <summary>
		/// LPStruct passes the Guid by pointer, as a REFIID.
		/// </summary>
		[DllImport( "shell32.dll" )]
		public static extern int SHBindToParent( IntPtr pidl, [MarshalAs( UnmanagedType.LPStruct )] Guid riid, out IntPtr ppv, ref IntPtr ppidlLast );

		[DllImport( "shell32.dll" )]
		public static extern int SHGetMalloc( out IntPtr hObject );

		/// <summary>
		/// CharSet.Unicode makes the name come back as UTF-16, and cchBuf is the StringBuilder's
		/// capacity in characters.
		/// </summary>
		[DllImport( "shlwapi.dll", CharSet = CharSet.Unicode )]
		public static extern int StrRetToBuf( ref STRRET pstr, IntPtr pidl, StringBuilder pszBuf, uint cchBuf );
	}

	/// <summary>
	/// COM IMalloc (shell task allocator); Alloc and Realloc hold their vtable slots before Free.
	/// </summary>
	[ComImport, Guid( "00000002-0000-0000-C000-000000000046" ), InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
	public interface IMalloc
	{
		[PreserveSig] IntPtr Alloc( int cb );
		[PreserveSig] IntPtr Realloc( IntPtr pv, int cb );
		[PreserveSig] void Free( IntPtr pv );
	}

	/// <summary>
	/// COM IShellFolder; the methods before GetDisplayNameOf hold their vtable slots.
	/// </summary>
	[ComImport, Guid( "000214E6-0000-0000-C000-000000000046" ), InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
	public interface IShellFolder
	{
		void ParseDisplayName( IntPtr hwnd, IntPtr pbc, IntPtr pszDisplayName, IntPtr pchEaten, IntPtr ppidl, IntPtr pdwAttributes );
		void EnumObjects( IntPtr hwnd, int grfFlags, IntPtr ppenumIDList );
		void BindToObject( IntPtr pidl, IntPtr pbc, IntPtr riid, IntPtr ppv );
		void BindToStorage( IntPtr pidl, IntPtr pbc, IntPtr riid, IntPtr ppv );
		/// <summary>
		/// PreserveSig returns the HRESULT as an int, while the methods without it throw a
		/// COMException on a failing HRESULT.
		/// </summary>
		[PreserveSig] int CompareIDs( IntPtr lParam, IntPtr pidl1, IntPtr pidl2 );
		void CreateViewObject( IntPtr hwndOwner, IntPtr riid, IntPtr ppv );
		void GetAttributesOf( uint cidl, IntPtr apidl, IntPtr rgfInOut );
		void GetUIObjectOf( IntPtr hwndOwner, uint cidl, IntPtr apidl, IntPtr riid, IntPtr rgfReserved, IntPtr ppv );
		void GetDisplayNameOf( IntPtr pidl, uint uFlags, out ShellApi.STRRET pName );
	}
}

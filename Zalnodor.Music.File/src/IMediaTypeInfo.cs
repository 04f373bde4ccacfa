/*
 * Declares a dual COM interface with two string properties of a media type, type and Subtype; each
 * is returned as a BSTR that the interop marshaler turns into a managed string.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalnodor.Music.File
{
	#region IMediaTypeInfo interface
	[Guid("56A868BC-0AD4-11CE-B03A-0020AF0BA770")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface IMediaTypeInfo
	{
		[DispId(1610743808)]
		string type { [DispId(1610743808)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(1610743809)]
		string Subtype { [DispId(1610743809)] [return: MarshalAs(UnmanagedType.BStr)] get; }
	}
	#endregion
}

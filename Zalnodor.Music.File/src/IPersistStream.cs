/*
 * Declares an imported interface that saves an object's state to a COM IStream and loads it back.
 * GetClassID is declared again, and first, because the native vtable begins with the inherited
 * IPersist method.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Zalnodor.Music.File
{
	#region IPersistStream interface
	[Guid("00000109-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	public interface IPersistStream
	{
		void GetClassID(
			out Guid pClassID );

		void IsDirty();

		void Load(
			[In, MarshalAs(UnmanagedType.Interface)] IStream pstm );

		void Save(
			[In, MarshalAs(UnmanagedType.Interface)] IStream pstm,
			[In] int fClearDirty );

		void GetSizeMax(
			out _ULARGE_INTEGER pcbSize );
	}
	#endregion
}

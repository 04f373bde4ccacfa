/*
 * Declares the imported IUnknown-based interface through which an object reports its class
 * identifier as a Guid.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalnodor.Music.File
{
	#region IPersist interface
	[Guid("0000010C-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	public interface IPersist
	{
		void GetClassID(
			out Guid pClassID );
	}
	#endregion
}

/*
 * COM import of the enumerator over storage element statistics, with its slots in IUnknown order.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("0000000D-0000-0000-C000-000000000046")]
[ComImport]
public interface IEnumSTATSTG
{
    /// <summary>
    /// Only one tagSTATSTG out slot exists, so celt is 1, and a pceltFetched of 0 ends the walk.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void RemoteNext([In] uint celt, out tagSTATSTG rgelt, out uint pceltFetched);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Skip([In] uint celt);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Reset();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Clone(
        [MarshalAs(UnmanagedType.Interface)] out IEnumSTATSTG ppenum);
}

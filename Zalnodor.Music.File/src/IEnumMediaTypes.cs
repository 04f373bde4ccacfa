/*
 * COM import of an enumerator over media types. Its calls go through vtable slots after IUnknown
 * in declaration order, so reordering the members breaks them.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComConversionLoss]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("89C31040-846B-11CE-97D3-00AA0055595A")]
[ComImport]
public interface IEnumMediaTypes
{
    /// <summary>
    /// ppMediaTypes is a raw address supplied by the caller, and pcFetched reports how many entries
    /// were filled.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Next([In] uint cMediaTypes, [Out] nint ppMediaTypes, out uint pcFetched);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Skip([In] uint cMediaTypes);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Reset();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Clone(
        [MarshalAs(UnmanagedType.Interface)] out IEnumMediaTypes ppenum);
}

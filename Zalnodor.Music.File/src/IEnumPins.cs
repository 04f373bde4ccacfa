/*
 * COM import of an enumerator over pins, read through Next. The order of the members sets the
 * vtable slots.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("56A86892-0AD4-11CE-B03A-0020AF0BA770")]
[ComImport]
public interface IEnumPins
{
    /// <summary>
    /// Only one IPin out slot is declared, so cPins is 1 and a pcFetched of 0 marks the end of the
    /// pins.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Next(
        [In] uint cPins,
        [MarshalAs(UnmanagedType.Interface)] out IPin ppPins,
        out uint pcFetched);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Skip([In] uint cPins);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Reset();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Clone(
        [MarshalAs(UnmanagedType.Interface)] out IEnumPins ppenum);
}

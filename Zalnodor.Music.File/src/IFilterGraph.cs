/*
 * COM import of the graph interface for adding, finding, removing and wiring filters and pins. The
 * order of the members fixes the vtable slots after IUnknown, and IGraphBuilder repeats these same
 * members first so that it keeps the same slots. No member preserves its signature, so a failing
 * HRESULT comes back as an exception.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("56A8689F-0AD4-11CE-B03A-0020AF0BA770")]
[ComImport]
public interface IFilterGraph
{
    /// <summary>
    /// pName is the label that FindFilterByName looks up later.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void AddFilter(
        [In] [MarshalAs(UnmanagedType.Interface)] IBaseFilter pFilter,
        [In] [MarshalAs(UnmanagedType.LPWStr)] string pName);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void RemoveFilter(
        [In] [MarshalAs(UnmanagedType.Interface)] IBaseFilter pFilter);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void EnumFilters(
        [MarshalAs(UnmanagedType.Interface)] out IEnumFilters ppenum);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void FindFilterByName(
        [In] [MarshalAs(UnmanagedType.LPWStr)] string pName,
        [MarshalAs(UnmanagedType.Interface)] out IBaseFilter ppFilter);

    /// <summary>
    /// ConnectDirect joins ppinOut to ppinIn with the media type passed by reference and inserts no
    /// other filters.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ConnectDirect(
        [In] [MarshalAs(UnmanagedType.Interface)] IPin ppinOut,
        [In] [MarshalAs(UnmanagedType.Interface)] IPin ppinIn,
        [In] ref _AMMediaType pmt);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Reconnect(
        [In] [MarshalAs(UnmanagedType.Interface)] IPin pPin);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Disconnect(
        [In] [MarshalAs(UnmanagedType.Interface)] IPin pPin);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetDefaultSyncSource();
}

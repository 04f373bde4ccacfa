/*
 * COM import of the graph builder, which adds, connects and renders filters, from single pins up
 * to whole files. The first eight members repeat IFilterGraph in the same order, because COM
 * interop does not carry the slots of a base interface; the members for building graphs follow
 * them. Moving any member shifts every later vtable slot, and calls then reach the wrong native
 * method.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("56A868A9-0AD4-11CE-B03A-0020AF0BA770")]
[ComImport]
public interface IGraphBuilder
{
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

    /// <summary>
    /// Unlike ConnectDirect, Connect takes no media type and may add filters in between to join the
    /// two pins.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Connect(
        [In] [MarshalAs(UnmanagedType.Interface)] IPin ppinOut,
        [In] [MarshalAs(UnmanagedType.Interface)] IPin ppinIn);

    /// <summary>
    /// Render builds the rest of the chain downstream of one output pin.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Render([In] [MarshalAs(UnmanagedType.Interface)] IPin ppinOut);

    /// <summary>
    /// RenderFile builds a full playback graph from a file name.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void RenderFile(
        [In] [MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFile,
        [In] [MarshalAs(UnmanagedType.LPWStr)] string lpcwstrPlayList);

    /// <summary>
    /// AddSourceFilter adds a source for the file under lpcwstrFilterName and returns it, so its
    /// pins can then be connected.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void AddSourceFilter(
        [In] [MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFileName,
        [In] [MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFilterName,
        [MarshalAs(UnmanagedType.Interface)] out IBaseFilter ppFilter);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetLogFile([In] [ComAliasName("DesWrapper.ULONG_PTR")] uint hFile);

    /// <summary>
    /// Abort and ShouldOperationContinue signal and query the cancelling of a build in progress;
    /// their result code shows only as an exception on failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Abort();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void ShouldOperationContinue();
}

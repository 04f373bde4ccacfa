/*
 * Dual interface for running a graph and building it from files: Run, Pause and Stop drive
 * playback, and GetState reports the current state. DispIds go up by one from 1610743808 in the
 * same order as the members, so the vtable order and the dispatch order agree. The collection
 * properties come back as IDispatch objects.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("56A868B1-0AD4-11CE-B03A-0020AF0BA770")]
[ComImport]
public interface IMediaControl
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743808)]
    void Run();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743809)]
    void Pause();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743810)]
    void Stop();

    /// <summary>
    /// GetState waits up to msTimeout milliseconds and writes the state into pfs as an int.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743811)]
    void GetState([In] int msTimeout, out int pfs);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743812)]
    void RenderFile([In] [MarshalAs(UnmanagedType.BStr)] string strFilename);

    /// <summary>
    /// The added source comes back as an IDispatch object, not as a typed filter.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743813)]
    void AddSourceFilter(
        [In] [MarshalAs(UnmanagedType.BStr)] string strFilename,
        [MarshalAs(UnmanagedType.IDispatch)] out object ppUnk);

    [DispId(1610743814)]
    object FilterCollection {[MethodImpl(MethodImplOptions.InternalCall),DispId(1610743814)] [return: MarshalAs(UnmanagedType.IDispatch)] get;}

    [DispId(1610743815)]
    object RegFilterCollection {[MethodImpl(MethodImplOptions.InternalCall),DispId(1610743815)] [return: MarshalAs(UnmanagedType.IDispatch)] get;}

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743816)]
    void StopWhenReady();
}

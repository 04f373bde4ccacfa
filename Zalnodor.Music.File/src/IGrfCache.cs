/*
 * Dispatchable cache interface that takes filters and pin pairs, each tagged with a long id and a
 * chained cache, and takes a graph builder through SetGraph. It has no InterfaceType attribute, so
 * interop treats it as dual and its slots follow those of IDispatch.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[TypeLibType(TypeLibTypeFlags.FDispatchable)]
[Guid("AE9472BE-B0C3-11D2-8D24-00A0C9441E20")]
[ComImport]
public interface IGrfCache
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    void AddFilter(
        [MarshalAs(UnmanagedType.Interface)] IGrfCache ChainedCache,
        long Id,
        [MarshalAs(UnmanagedType.Interface)] IBaseFilter pFilter,
        [MarshalAs(UnmanagedType.LPWStr)] string pName);

    /// <summary>
    /// Each pin is paired with its own id: PinID1 goes with pPin1 and PinID2 with pPin2.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ConnectPins(
        [MarshalAs(UnmanagedType.Interface)] IGrfCache ChainedCache,
        long PinID1,
        [MarshalAs(UnmanagedType.Interface)] IPin pPin1,
        long PinID2,
        [MarshalAs(UnmanagedType.Interface)] IPin pPin2);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetGraph([MarshalAs(UnmanagedType.Interface)] IGraphBuilder pGraph);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void DoConnectionsNow();
}

/*
 * Dual interface for reading graph events: a wait handle, single events with two parameters each,
 * and waiting for completion. DispIds go up by one from 1610743808 in member order.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("56A868B6-0AD4-11CE-B03A-0020AF0BA770")]
[ComImport]
public interface IMediaEvent
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743808)]
    void GetEventHandle([ComAliasName("DesWrapper.LONG_PTR")] out int hEvent);

    /// <summary>
    /// GetEvent waits up to msTimeout for an event. Once handled, the lParam1 and lParam2 it
    /// returns go back through FreeEventParams with the same code.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743809)]
    void GetEvent(
        out int lEventCode,
        [ComAliasName("DesWrapper.LONG_PTR")] out int lParam1,
        [ComAliasName("DesWrapper.LONG_PTR")] out int lParam2,
        [In] int msTimeout);

    /// <summary>
    /// pEvCode receives the event code that ended the wait.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743810)]
    void WaitForCompletion([In] int msTimeout, out int pEvCode);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743811)]
    void CancelDefaultHandling([In] int lEvCode);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743812)]
    void RestoreDefaultHandling([In] int lEvCode);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743813)]
    void FreeEventParams(
        [In] int lEvCode,
        [In] [ComAliasName("DesWrapper.LONG_PTR")] int lParam1,
        [In] [ComAliasName("DesWrapper.LONG_PTR")] int lParam2);
}

/*
 * Extended event interface. The six members of IMediaEvent repeat first in the same order, because
 * interop does not inherit the slots of a base interface, and three notification members follow
 * them. Handles and parameters travel as int under LONG_PTR aliases. It has no InterfaceType
 * attribute, so interop treats it as dual.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[TypeLibType(TypeLibTypeFlags.FDispatchable)]
[Guid("56A868C0-0AD4-11CE-B03A-0020AF0BA770")]
[ComImport]
public interface IMediaEventEx
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetEventHandle([ComAliasName("DesWrapper.LONG_PTR")] out int hEvent);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetEvent(
        out int lEventCode,
        [ComAliasName("DesWrapper.LONG_PTR")] out int lParam1,
        [ComAliasName("DesWrapper.LONG_PTR")] out int lParam2,
        [In] int msTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void WaitForCompletion([In] int msTimeout, out int pEvCode);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void CancelDefaultHandling([In] int lEvCode);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void RestoreDefaultHandling([In] int lEvCode);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void FreeEventParams(
        [In] int lEvCode,
        [In] [ComAliasName("DesWrapper.LONG_PTR")] int lParam1,
        [In] [ComAliasName("DesWrapper.LONG_PTR")] int lParam2);

    /// <summary>
    /// SetNotifyWindow asks for lMsg to be posted to hwnd when events arrive, carrying
    /// lInstanceData with it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetNotifyWindow(
        [In] [ComAliasName("DesWrapper.LONG_PTR")] int hwnd,
        [In] int lMsg,
        [In] [ComAliasName("DesWrapper.LONG_PTR")] int lInstanceData);

    /// <summary>
    /// SetNotifyFlags and GetNotifyFlags set and read the no-notify flags as an int.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetNotifyFlags([In] int lNoNotifyFlags);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetNotifyFlags(out int lplNoNotifyFlags);
}

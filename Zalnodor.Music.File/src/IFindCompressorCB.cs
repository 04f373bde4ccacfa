/*
 * Callback that hands back, through ppFilter, a compressor filter for the two media types passed
 * by reference.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("F03FA8DE-879A-4D59-9B2C-26BB1CF83461")]
[ComImport]
public interface IFindCompressorCB
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCompressor(
        ref _AMMediaType pType,
        ref _AMMediaType pCompType,
        [MarshalAs(UnmanagedType.Interface)] out IBaseFilter ppFilter);
}

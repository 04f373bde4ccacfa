/*
 * COM import for a filter that writes to a file: SetFileName names the target, and GetCurFile
 * reads it back with its media type.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("A2104830-7C70-11CF-8BCE-00AA00A3F1A6")]
[ComImport]
public interface IFileSinkFilter
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFileName(
        [In] [MarshalAs(UnmanagedType.LPWStr)] string pszFileName,
        [In] ref _AMMediaType pmt);

    /// <summary>
    /// The marshaler copies the out string from native memory into a managed string.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCurFile(
        [MarshalAs(UnmanagedType.LPWStr)] out string ppszFileName,
        out _AMMediaType pmt);
}

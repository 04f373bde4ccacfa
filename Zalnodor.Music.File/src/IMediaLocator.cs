/*
 * COM import for locating media files by name, filter string and flags, with directories supplied
 * through AddFoundLocation.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("288581E0-66CE-11D2-918F-00C0DF10D434")]
[ComImport]
public interface IMediaLocator
{
    /// <summary>
    /// pOutput is a BSTR passed by reference, so the located path comes back in it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void FindMediaFile(
        [MarshalAs(UnmanagedType.BStr)] string Input,
        [MarshalAs(UnmanagedType.BStr)] string FilterString,
        [MarshalAs(UnmanagedType.BStr)] ref string pOutput,
        int Flags);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void AddFoundLocation([MarshalAs(UnmanagedType.BStr)] string DirectoryName);
}

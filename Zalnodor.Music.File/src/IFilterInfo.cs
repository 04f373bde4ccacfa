/*
 * Dispatch wrapper that describes one filter in a graph: its name, its vendor, the filter object,
 * its pins and its file details. DispIds go up by one from 1610743808 for FindPin, so Name is
 * 1610743809 and Filename is 1610743814. Each accessor repeats the DispId of its property.
 */
namespace Zalnodor.Music.File;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("56A868BA-0AD4-11CE-B03A-0020AF0BA770")]
[ComImport]
public interface IFilterInfo
{
    /// <summary>
    /// The pin comes back as an IDispatch object, not as an IPin.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743808)]
    void FindPin(
        [In] [MarshalAs(UnmanagedType.BStr)] string strPinID,
        [MarshalAs(UnmanagedType.IDispatch)] out object ppUnk);

    [DispId(1610743809)]
    string Name {[MethodImpl(MethodImplOptions.InternalCall),DispId(1610743809)] [return: MarshalAs(UnmanagedType.BStr)] get;}

    [DispId(1610743810)]
    string VendorInfo {[MethodImpl(MethodImplOptions.InternalCall),DispId(1610743810)] [return: MarshalAs(UnmanagedType.BStr)] get;}

    [DispId(1610743811)]
    object Filter {[MethodImpl(MethodImplOptions.InternalCall),DispId(1610743811)] [return: MarshalAs(UnmanagedType.IUnknown)] get;}

    [DispId(1610743812)]
    object Pins {[MethodImpl(MethodImplOptions.InternalCall),DispId(1610743812)] [return: MarshalAs(UnmanagedType.IDispatch)] get;}

    /// <summary>
    /// IsFileSource is read as an int, not as a bool.
    /// </summary>
    [DispId(1610743813)]
    int IsFileSource {[MethodImpl(MethodImplOptions.InternalCall),DispId(1610743813)] get;}

    /// <summary>
    /// The getter and setter of Filename share one DispId, and both pass BSTR strings.
    /// </summary>
    [DispId(1610743814)]
    string Filename {[MethodImpl(MethodImplOptions.InternalCall),DispId(1610743814)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall),DispId(1610743814)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set;}
}

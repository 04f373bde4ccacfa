/*
 * Declares the COM interface for a timeline group. A group is linked to its IAMTimeline through
 * SetTimeline and GetTimeline, and it carries an _AMMediaType, an output frame rate, a name,
 * preview and buffering settings, and a recompression format. SetRecompFormatFromSource takes an
 * IAMTimelineSrc, tying this interface to the source interface declared beside it. Because it
 * derives from IUnknown only, declaration order is the vtable order.
 */
namespace Zalnodor.Music.File
{
    /// <summary>
    /// ComConversionLoss marks that some type information was lost when the interface was brought
    /// into .NET. GetSmartRecompressFormat's bare IntPtr parameter is one place where the caller
    /// must handle memory directly.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.ComConversionLoss()]
    [System.Runtime.InteropServices.Guid("9EED4F00-B8A6-11D2-8023-00C0DF10D434")]
    public interface IAMTimelineGroup
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetTimeline([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IAMTimeline pTimeline);

        /// <summary>
        /// GetTimeline returns the IAMTimeline as a runtime-callable wrapper, so it can be used
        /// with the IAMTimeline members directly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetTimeline([System.Runtime.InteropServices.Out()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IAMTimeline ppTimeline);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetPriority(ref int pPriority);

        /// <summary>
        /// The media type is copied into a managed _AMMediaType struct on return. Any pointers
        /// inside that struct are not followed or freed by the marshaller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMediaType([System.Runtime.InteropServices.Out()] out _AMMediaType __MIDL__IAMTimelineGroup0000);

        /// <summary>
        /// ref with In passes the struct's address for reading only, so changes made on the native
        /// side are not copied back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaType([System.Runtime.InteropServices.In()] ref _AMMediaType __MIDL__IAMTimelineGroup0001);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOutputFPS([System.Runtime.InteropServices.In()] double FPS);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOutputFPS(ref double pFPS);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetGroupName([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pGroupName);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetGroupName();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPreviewMode([System.Runtime.InteropServices.In()] int fPreview);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetPreviewMode(ref int pfPreview);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaTypeForVB([System.Runtime.InteropServices.In()] int Val);

        /// <summary>
        /// This uses out, unlike most getters here, so pnBuffer needs no initial value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOutputBuffering([System.Runtime.InteropServices.Out()] out int pnBuffer);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOutputBuffering([System.Runtime.InteropServices.In()] int nBuffer);

        /// <summary>
        /// The format is passed as the address of a single int. The marshaller copies only that
        /// int, not any larger block behind it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSmartRecompressFormat(ref int pFormat);

        /// <summary>
        /// The caller supplies a raw address. The runtime neither allocates nor frees anything
        /// through it, so reading and releasing the result is up to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSmartRecompressFormat(System.IntPtr ppFormat);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsSmartRecompressFormatSet(ref int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsRecompressFormatDirty(ref int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearRecompressFormatDirty();

        /// <summary>
        /// The source is passed as a COM interface pointer, so any object cast to IAMTimelineSrc
        /// can be given here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetRecompFormatFromSource([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IAMTimelineSrc pSource);
    }
}

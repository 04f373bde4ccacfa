/*
 * Declares the COM interface for a media source node on the timeline. It holds media start and
 * stop times, media length, a media name, a stream number, a default frame rate and a stretch
 * mode. Each time value has a long form and a double form, the double version marked by a 2
 * suffix. SpliceWithNext takes an IAMTimelineObj, and IAMTimelineGroup.SetRecompFormatFromSource
 * takes this interface, linking the three types. Getters fill caller-initialised ref variables,
 * and a failing HRESULT surfaces as an exception.
 */
namespace Zalnodor.Music.File
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.Guid("78530B79-61F9-11D2-8CAD-00A024580902")]
    public interface IAMTimelineSrc
    {

        /// <summary>
        /// These media times are separate from the IAMTimelineObj start and stop pair on the same
        /// object, which must be queried through that interface instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMediaTimes(ref long pStart, ref long pStop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMediaTimes2(ref double pStart, ref double pStop);

        /// <summary>
        /// Only the stop value is passed, by value. The long and double forms must not be mixed
        /// within one set of related calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ModifyStopTime([System.Runtime.InteropServices.In()] long Stop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ModifyStopTime2([System.Runtime.InteropServices.In()] double Stop);

        /// <summary>
        /// The pair is read and rewritten in place through the caller's variables, so both must be
        /// assigned before the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FixMediaTimes(ref long pStart, ref long pStop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FixMediaTimes2(ref double pStart, ref double pStop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaTimes([System.Runtime.InteropServices.In()] long Start, [System.Runtime.InteropServices.In()] long Stop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaTimes2([System.Runtime.InteropServices.In()] double Start, [System.Runtime.InteropServices.In()] double Stop);

        /// <summary>
        /// Setting and reading the length use matching long or double forms: SetMediaLength with
        /// GetMediaLength, and SetMediaLength2 with GetMediaLength2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaLength([System.Runtime.InteropServices.In()] long Length);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaLength2([System.Runtime.InteropServices.In()] double Length);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMediaLength(ref long plength);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMediaLength2(ref double plength);

        /// <summary>
        /// The name returns as a managed string converted from a BSTR. SetMediaName sends one back
        /// the same way.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetMediaName();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMediaName([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string newVal);

        /// <summary>
        /// The next node is passed as a general IAMTimelineObj pointer, not as IAMTimelineSrc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SpliceWithNext([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IAMTimelineObj pNext);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetStreamNumber(ref int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetStreamNumber([System.Runtime.InteropServices.In()] int Val);

        /// <summary>
        /// The result is an int written into the caller's variable, not a bool, so the caller must
        /// read its numeric value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsNormalRate(ref int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultFPS(ref double pFPS);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultFPS([System.Runtime.InteropServices.In()] double FPS);

        /// <summary>
        /// pnStretchMode is a ref int that must be initialised. SetStretchMode takes the same kind
        /// of value by value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetStretchMode(ref int pnStretchMode);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetStretchMode(int nStretchMode);
    }
}

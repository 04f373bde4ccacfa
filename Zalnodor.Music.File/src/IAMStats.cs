/*
 * Declares a COM interface for a table of named numeric statistics. GetIndex maps a name to an
 * integer slot, AddValue feeds a sample into a slot, and GetValueByIndex or GetValueByName return
 * that slot's accumulated figures in one call. No InterfaceType attribute is given, so the runtime
 * treats the interface as dual. The DispId values serve late-bound calls, while member order still
 * fixes the vtable.
 */
namespace Zalnodor.Music.File
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType(((short)(4160)))]
    [System.Runtime.InteropServices.Guid("BC9BCF80-DCD2-11D2-ABF6-00A0C905F375")]
    public interface IAMStats
    {
        /// <summary>
        /// Because the interface is dual, the vtable position of each member is set by declaration
        /// order, so reordering these members breaks early-bound calls.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743808)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Reset();

        [System.Runtime.InteropServices.DispId(1610743809)]
        int Count
        {
            [System.Runtime.InteropServices.DispId(1610743809)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// All eight values come back in one call. szName arrives as a BSTR, which the runtime
        /// converts to a managed string, and a failing HRESULT is raised as an exception rather
        /// than returned.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743810)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetValueByIndex([System.Runtime.InteropServices.In] int lIndex, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string szName, out int lCount, out double dLast, out double dAverage, out double dStdDev, out double dMin, out double dMax);

        /// <summary>
        /// This returns the same figures as GetValueByIndex but is keyed by name, with the slot
        /// number coming back in lIndex in place of the name.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743811)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetValueByName([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szName, out int lIndex, out int lCount, out double dLast, out double dAverage, out double dStdDev, out double dMin, out double dMax);

        /// <summary>
        /// lCreate is passed as a plain int, so the caller chooses its numeric value directly. The
        /// resulting slot number arrives through plIndex.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743812)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetIndex([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szName, [System.Runtime.InteropServices.In] int lCreate, out int plIndex);

        /// <summary>
        /// Nothing is returned, so only an exception from a failing HRESULT signals a bad index or
        /// value.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743813)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddValue([System.Runtime.InteropServices.In] int lIndex, [System.Runtime.InteropServices.In] double dValue);
    }
}

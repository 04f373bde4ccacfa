/*
 * Declares the COM interface for a transition node. It holds a cut point, in long and double
 * forms, plus two int settings, SwapInputs and CutsOnly, each with a getter that fills a ref
 * variable and a setter taking a plain int.
 */
namespace Zalnodor.Music.File
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("BCE0C265-622D-11D2-8CAD-00A024580902")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMTimelineTrans
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCutPoint(ref long pTLTime);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCutPoint2(ref double pTLTime);

        /// <summary>
        /// TLTime is passed by value. The double form SetCutPoint2 takes the same value as a
        /// double.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetCutPoint([System.Runtime.InteropServices.In()] long TLTime);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetCutPoint2([System.Runtime.InteropServices.In()] double TLTime);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSwapInputs(ref int pVal);

        /// <summary>
        /// Despite the name pVal, this argument goes by value, so nothing is written back to the
        /// caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSwapInputs([System.Runtime.InteropServices.In()] int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCutsOnly(ref int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetCutsOnly([System.Runtime.InteropServices.In()] int pVal);
    }
}

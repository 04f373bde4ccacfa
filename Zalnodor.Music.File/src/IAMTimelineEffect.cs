/*
 * Declares a one-method COM interface whose single call fills an int through a ref parameter. That
 * variable must be initialised before the call.
 */
namespace Zalnodor.Music.File
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("BCE0C264-622D-11D2-8CAD-00A024580902")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMTimelineEffect
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EffectGetPriority(ref int pVal);
    }
}

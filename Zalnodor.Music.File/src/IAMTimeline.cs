/*
 * Declares the root COM interface of an editing timeline. CreateEmptyNode makes IAMTimelineObj
 * nodes of a chosen TIMELINE_MAJOR_TYPE, and AddGroup, GetGroup and RemGroupFromList manage the
 * nodes held as groups. Other members set timeline-wide defaults, such as frame rate, default
 * transition and default effect, and report duration and dirty state. Values come back mostly
 * through ref parameters, and several settings exist in two forms: long and double, or Guid and
 * BSTR string.
 */
namespace Zalnodor.Music.File
{
    /// <summary>
    /// As an IUnknown-only interface, calls bind by vtable slot in declaration order, so members
    /// must stay in this order and none may be added or removed in between.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("78530B74-61F9-11D2-8CAD-00A024580902")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMTimeline
    {

        /// <summary>
        /// The out parameter comes first, mirroring the native argument order. The node returned is
        /// a plain IAMTimelineObj, and casting it to another interface here makes the runtime ask
        /// the object for it through QueryInterface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateEmptyNode([System.Runtime.InteropServices.Out()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IAMTimelineObj ppObj, [System.Runtime.InteropServices.In()][System.Runtime.InteropServices.ComAliasName("DesWrapper.TIMELINE_MAJOR_TYPE")] TIMELINE_MAJOR_TYPE type);

        /// <summary>
        /// Groups travel as IAMTimelineObj, the same type CreateEmptyNode hands out, so a node
        /// created there can be passed straight in.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddGroup([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IAMTimelineObj pGroup);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemGroupFromList([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IAMTimelineObj pGroup);

        /// <summary>
        /// WhichGroup is an integer position. Iterating pairs this with the count from
        /// GetGroupCount.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGroup([System.Runtime.InteropServices.Out()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IAMTimelineObj ppGroup, [System.Runtime.InteropServices.In()] int WhichGroup);

        /// <summary>
        /// ref rather than out means the caller must initialise pCount before the call, for example
        /// to 0, and reads the result from the same variable afterwards.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGroupCount(ref int pCount);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearAllGroups();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetInsertMode(ref int pMode);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetInsertMode([System.Runtime.InteropServices.In()] int Mode);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableTransitions([System.Runtime.InteropServices.In()] int fEnabled);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void TransitionsEnabled(ref int pfEnabled);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableEffects([System.Runtime.InteropServices.In()] int fEnabled);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EffectsEnabled(ref int pfEnabled);

        /// <summary>
        /// Start and Stop are plain 64-bit values, the same units as the long overloads such as
        /// GetDuration and GetDirtyRange.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetInterestRange([System.Runtime.InteropServices.In()] long Start, [System.Runtime.InteropServices.In()] long Stop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDuration(ref long pDuration);

        /// <summary>
        /// This is the double counterpart of GetDuration. Every long/double pair in these
        /// interfaces follows the same split, so a caller picks one numeric form and stays with it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDuration2(ref double pDuration);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultFPS([System.Runtime.InteropServices.In()] double FPS);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultFPS(ref double pFPS);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsDirty(ref int pDirty);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDirtyRange(ref long pStart, ref long pStop);

        /// <summary>
        /// Two counts come back at once, pVal and pValWithComps, for the group index and major type
        /// given. Both must be initialised because they are passed by ref.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCountOfType([System.Runtime.InteropServices.In()] int Group, ref int pVal, ref int pValWithComps, [System.Runtime.InteropServices.In()][System.Runtime.InteropServices.ComAliasName("DesWrapper.TIMELINE_MAJOR_TYPE")] TIMELINE_MAJOR_TYPE MajorType);

        /// <summary>
        /// NotifyEventHandle is declared as an int alias of LONG_PTR and passed by value. pOverride
        /// is marshalled as a COM interface pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ValidateSourceNames([System.Runtime.InteropServices.In()] int ValidateFlags, [System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IMediaLocator pOverride, [System.Runtime.InteropServices.In()][System.Runtime.InteropServices.ComAliasName("DesWrapper.LONG_PTR")] int NotifyEventHandle);

        /// <summary>
        /// The GUID is passed by reference, so the native side receives the address of the caller's
        /// Guid variable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultTransition(ref System.Guid pGuid);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultTransition(ref System.Guid pGuid);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultEffect(ref System.Guid pGuid);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDefaultEffect(ref System.Guid pGuid);

        /// <summary>
        /// This is the string form of SetDefaultTransition: the value crosses as a BSTR instead of
        /// a binary Guid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultTransitionB([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pGuid);

        /// <summary>
        /// The native out value becomes the managed return value. The runtime frees the BSTR after
        /// copying it into the returned string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDefaultTransitionB();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDefaultEffectB([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string pGuid);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDefaultEffectB();
    }
}

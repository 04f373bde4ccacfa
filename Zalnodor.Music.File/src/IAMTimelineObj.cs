/*
 * Declares the general COM interface of every timeline node handed out by
 * IAMTimeline.CreateEmptyNode. It covers start and stop times in long and double form, a property
 * setter, a sub-object given as an IUnknown or a GUID, a major type, user ID, name and data, muted
 * and locked flags, and a dirty range. GetTimelineNoRef and GetGroupIBelongTo lead back to the
 * owning IAMTimeline and IAMTimelineGroup. Remove and RemoveAll detach nodes. Output values mostly
 * travel through ref parameters that must be initialised first.
 */
namespace Zalnodor.Music.File
{
    /// <summary>
    /// Only IUnknown is declared as the base, so binding is by vtable slot. Inserting, removing or
    /// reordering members shifts every later call onto the wrong native method.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("78530B77-61F9-11D2-8CAD-00A024580902")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMTimelineObj
    {

        /// <summary>
        /// Both times come back through the caller's own variables. Initialise them, for example to
        /// 0, since ref demands a definitely assigned value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetStartStop(ref long pStart, ref long pStop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetStartStop2(ref double pStart, ref double pStop);

        /// <summary>
        /// pStart and pStop go in and come back through the same variables, so the caller reads the
        /// adjusted pair from its own locals after the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FixTimes(ref long pStart, ref long pStop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FixTimes2(ref double pStart, ref double pStop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetStartStop([System.Runtime.InteropServices.In()] long Start, [System.Runtime.InteropServices.In()] long Stop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetStartStop2([System.Runtime.InteropServices.In()] double Start, [System.Runtime.InteropServices.In()] double Stop);

        /// <summary>
        /// The native out value becomes the return value, marshalled as an IPropertySetter
        /// interface pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        IPropertySetter GetPropertySetter();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetPropertySetter([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IPropertySetter newVal);

        /// <summary>
        /// The sub-object comes back as a bare object holding an IUnknown. Casting it to a
        /// ComImport interface makes the runtime query for that interface and throw
        /// InvalidCastException if the object does not support it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        object GetSubObject();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSubObject([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object newVal);

        /// <summary>
        /// Here the Guid goes by value. GetSubObjectGUID fills one by reference, and the B forms
        /// carry the same value as a BSTR string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSubObjectGUID([System.Runtime.InteropServices.In()] System.Guid newVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetSubObjectGUIDB([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string newVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSubObjectGUID(ref System.Guid pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSubObjectGUIDB();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSubObjectLoaded(ref int pVal);

        /// <summary>
        /// The enum travels as a ref to the caller's variable, so seed it with any
        /// TIMELINE_MAJOR_TYPE value before calling.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetTimelineType([System.Runtime.InteropServices.ComAliasName("DesWrapper.TIMELINE_MAJOR_TYPE")] ref TIMELINE_MAJOR_TYPE pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetTimelineType([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.ComAliasName("DesWrapper.TIMELINE_MAJOR_TYPE")] TIMELINE_MAJOR_TYPE newVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetUserID(ref int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetUserID([System.Runtime.InteropServices.In()] int newVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGenID(ref int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetUserName();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetUserName([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string newVal);

        /// <summary>
        /// pData is a ref to one byte, so the native side receives that byte's address. To pass a
        /// buffer, the caller passes its first element. pSize goes by ref, so its value on entry
        /// reaches the native side and any change is read back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetUserData(ref byte pData, ref int pSize);

        /// <summary>
        /// This follows the same address-of-first-byte pattern as GetUserData. Size is passed by
        /// value alongside it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetUserData(ref byte pData, [System.Runtime.InteropServices.In()] int Size);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMuted(ref int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMuted([System.Runtime.InteropServices.In()] int newVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetLocked(ref int pVal);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetLocked([System.Runtime.InteropServices.In()] int newVal);

        /// <summary>
        /// This range has long and double forms like the start/stop pair. Pick one consistently
        /// with SetDirtyRange or SetDirtyRange2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDirtyRange(ref long pStart, ref long pStop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDirtyRange2(ref double pStart, ref double pStop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDirtyRange([System.Runtime.InteropServices.In()] long Start, [System.Runtime.InteropServices.In()] long Stop);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetDirtyRange2([System.Runtime.InteropServices.In()] double Start, [System.Runtime.InteropServices.In()] double Stop);

        /// <summary>
        /// ClearDirty has no arguments or result, so only an exception from a failing HRESULT
        /// reports a problem.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearDirty();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Remove();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveAll();

        /// <summary>
        /// ppResult goes by ref, so the caller passes a variable, which may be null, and reads the
        /// IAMTimeline wrapper written into it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetTimelineNoRef([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ref IAMTimeline ppResult);

        /// <summary>
        /// This uses out, so no initial value is needed. The result is typed as IAMTimelineGroup
        /// and can be used with the group members directly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGroupIBelongTo([System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IAMTimelineGroup ppGroup);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetEmbedDepth(ref int pVal);
    }
}

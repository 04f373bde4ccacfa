/*
 * COM import of the state and clock control of a filter: Stop, Pause and Run change its state, and
 * the sync source members set or read its reference clock. GetClassID sits first because the
 * native interface extends IPersist.
 */
namespace Zalnodor.Music.File;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("56A86899-0AD4-11CE-B03A-0020AF0BA770")]
[ComImport]
public interface IMediaFilter
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetClassID(out Guid pClassID);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Stop();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void Pause();

    /// <summary>
    /// tStart is the reference time at which the stream starts.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Run(long tStart);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetState([In] uint dwMilliSecsTimeout, out _FilterState State);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetSyncSource([In] [MarshalAs(UnmanagedType.Interface)] IReferenceClock pClock);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSyncSource([MarshalAs(UnmanagedType.Interface)] out IReferenceClock pClock);
}

/*
 * Declares an imported IUnknown-based interface that queries and sets a media stream's seek
 * capabilities, time formats, positions, rate and preroll. Every method keeps its native
 * signature, so the HRESULT comes back as the int result and a failure raises no exception;
 * callers must check that value. Member order must match the native vtable.
 * SuppressUnmanagedCodeSecurity drops the unmanaged-code permission stack walk on each call.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;

namespace Zalnodor.Music.File
{
	[ComImport]
	[Guid("36b73880-c2c8-11cf-8b46-00805f6cef60")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[SuppressUnmanagedCodeSecurity()]
	public interface IMediaSeeking 
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetCapabilities(out AMSeekingSeekingCapabilities pCapabilities);
		
		/// <summary>
		/// The flags travel by reference in both directions, so the native side can write back
		/// which of the requested capabilities it supports.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int CheckCapabilities([In, Out] ref AMSeekingSeekingCapabilities pCapabilities);
		
		/// <summary>
		/// LPStruct marshals the Guid as a pointer to a GUID, which is what the native method
		/// expects for a format identifier.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int IsFormatSupported([MarshalAs(UnmanagedType.LPStruct), In] Guid pFormat);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int QueryPreferredFormat(out Guid pFormat);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetTimeFormat(out Guid pFormat);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int IsUsingTimeFormat([MarshalAs(UnmanagedType.LPStruct), In] Guid pFormat);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int SetTimeFormat([MarshalAs(UnmanagedType.LPStruct), In] Guid pFormat);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetDuration(out long pDuration);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetStopPosition(out long pStop);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetCurrentPosition(out long pCurrent);
		
		/// <summary>
		/// Target and source formats use the same LPStruct marshaling as the other format
		/// methods.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int ConvertTimeFormat(out long pTarget, [MarshalAs(UnmanagedType.LPStruct), In] Guid pTargetFormat, [In] long Source, [MarshalAs(UnmanagedType.LPStruct), In] Guid pSourceFormat);
		
		/// <summary>
		/// Positions are passed by reference, as the native method takes pointers; a filter may
		/// write the actual positions back.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int SetPositions([In, Out] ref long pCurrent, [In] AMSeekingSeekingFlags dwCurrentFlags, [In, Out] ref long pStop, 
			[In] AMSeekingSeekingFlags dwStopFlags);
		
		/// <summary>
		/// Both positions come back in the stream's current time format, the one GetTimeFormat
		/// reports.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetPositions(out long pCurrent, out long pStop);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetAvailable(out long pEarliest, out long pLatest);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int SetRate([In] double dRate);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetRate(out double pdRate);
		
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetPreroll(out long pllPreroll);
	}
}

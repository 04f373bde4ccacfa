/*
 * Declares a managed view of a native COM interface that reads and moves a media stream's
 * position, duration, stop and preroll times and playback rate, and asks whether seeking forward
 * or backward is possible. The interface is dual and imported, so the runtime supplies every
 * member body through its COM wrapper. Member order must follow the native vtable, and each DispId
 * must match the native dispatch ID.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Zalnodor.Music.File
{
	#region IMediaPosition interface
	[Guid("56A868B2-0AD4-11CE-B03A-0020AF0BA770")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface IMediaPosition
	{
		[DispId(1610743808)]
		double Duration { [DispId(1610743808)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }

		[DispId(1610743809)]
		double CurrentPosition 
		{ 
			// A property's getter and setter share one DispId, because dispatch tells reading from
			// writing by the invoke kind, not by the ID.
			[DispId(1610743809)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]get;
			[DispId(1610743809)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set;
		}

		[DispId(1610743811)]
		double StopTime { [DispId(1610743811)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(1610743811)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }

		[DispId(1610743813)]
		double PrerollTime { [DispId(1610743813)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(1610743813)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }

		[DispId(1610743815)]
		double Rate { [DispId(1610743815)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(1610743815)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }


		[DispId(1610743817)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int CanSeekForward();
		
		[DispId(1610743818)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		int CanSeekBackward();
	}
	#endregion
}

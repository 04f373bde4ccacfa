/*
 * Declares an imported IUnknown-based interface that queues an automation call to run at a given
 * time. The target is named by iid and dispidMethod, and the call returns an IDeferredCommand for
 * the pending call.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalnodor.Music.File
{
	#region IQueueCommand interface
	[Guid("56A868B7-0AD4-11CE-B03A-0020AF0BA770")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	public interface IQueueCommand
	{
		void InvokeAtStreamTime(
			[Out, MarshalAs(UnmanagedType.Interface)] out IDeferredCommand pCmd,
			[In] double time,
			[In] ref Guid iid,
			[In] int dispidMethod,
			[In] short wFlags,
			[In] int cArgs,
			[In, MarshalAs(UnmanagedType.Struct)] ref object pDispParams,
			[Out, In, MarshalAs(UnmanagedType.Struct)] ref object pvarResult,
			out short puArgErr );

		/// <summary>
		/// Takes the same arguments as InvokeAtStreamTime, but measures the time as presentation
		/// time rather than stream time.
		/// </summary>
		void InvokeAtPresentationTime(
			[Out, MarshalAs(UnmanagedType.Interface)] out IDeferredCommand pCmd,
			[In] double time,
			[In] ref Guid iid,
			[In] int dispidMethod,
			[In] short wFlags,
			[In] int cArgs,
			[In, MarshalAs(UnmanagedType.Struct)] ref object pDispParams,
			[Out, In, MarshalAs(UnmanagedType.Struct)] ref object pvarResult,
			out short puArgErr );
	}
	#endregion
}

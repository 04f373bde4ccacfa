/*
 * Declares two imported interfaces for a media pin. IPin is called through the vtable: it
 * connects, disconnects and queries pins, and carries end-of-stream, flush and new-segment
 * notices. IPinInfo is a dual interface that exposes similar connection and identity data as
 * automation properties and methods. Members of neither interface may be reordered, because vtable
 * slots are matched by position and dispatch members by DispId.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalnodor.Music.File
{
	#region IPin interface
	[Guid("56A86891-0AD4-11CE-B03A-0020AF0BA770")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	public interface IPin
	{
		/// <summary>
		/// The media type is passed by reference so that the native method receives a pointer to
		/// the structure; [In] keeps any changes from being copied back.
		/// </summary>
		void Connect(
			[In, MarshalAs(UnmanagedType.Interface)] IPin pReceivePin,
			[In] ref _AMMediaType pmt );

		void ReceiveConnection(
			[In, MarshalAs(UnmanagedType.Interface)] IPin pConnector, 
			[In] ref _AMMediaType pmt );

		void Disconnect();

		void ConnectedTo(
			[Out, MarshalAs(UnmanagedType.Interface)] out IPin pPin);

		void ConnectionMediaType(
			out _AMMediaType pmt);

		void QueryPinInfo(
			out _PinInfo pInfo );

		void QueryDirection(
			out _PinDirection pPinDir);

		/// <summary>
		/// The marshaler builds a managed string from the returned wide string and frees the native
		/// buffer with CoTaskMemFree.
		/// </summary>
		void QueryId(
			[Out, MarshalAs(UnmanagedType.LPWStr)] out string Id );

		void QueryAccept(
			[In] ref _AMMediaType pmt);

		void EnumMediaTypes(
			[Out, MarshalAs(UnmanagedType.Interface)] out IEnumMediaTypes ppenum );

		void QueryInternalConnections(
			[Out, MarshalAs(UnmanagedType.Interface)] 
			out IPin apPin, [In, Out] ref uint nPin );

		void EndOfStream();

		/// <summary>
		/// BeginFlush and EndFlush are separate calls; each flush is bracketed by one of each.
		/// </summary>
		void BeginFlush();

		void EndFlush();

		void NewSegment(
			[In] long tStart,
			[In] long tStop,
			[In] double dRate);
	}
	#endregion

	#region IPinInfo interface
	[Guid("56A868BD-0AD4-11CE-B03A-0020AF0BA770")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface IPinInfo
	{
		/// <summary>
		/// Object properties are marshaled as IUnknown or IDispatch pointers, so callers cast them
		/// to the interface they need.
		/// </summary>
		[DispId(1610743808)]
		object Pin { [DispId(1610743808)] [return: MarshalAs(UnmanagedType.IUnknown)] get; }
		[DispId(1610743809)]
		object ConnectedTo { [DispId(1610743809)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
		[DispId(1610743810)]
		object ConnectionMediaType { [DispId(1610743810)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
		[DispId(1610743811)]
		object FilterInfo { [DispId(1610743811)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
		[DispId(1610743812)]
		string Name { [DispId(1610743812)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(1610743813)]
		int Direction { [DispId(1610743813)] get; }
		[DispId(1610743814)]
		string PinID { [DispId(1610743814)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[DispId(1610743815)]
		object MediaTypes { [DispId(1610743815)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

		[DispId(1610743816)]
		void Connect([In, MarshalAs(UnmanagedType.IUnknown)] object pPin);
		
		[DispId(1610743817)]
		void ConnectDirect([In, MarshalAs(UnmanagedType.IUnknown)] object pPin);
		
		[DispId(1610743818)]
		void ConnectWithType([In, MarshalAs(UnmanagedType.IUnknown)] object pPin, 
			[In, MarshalAs(UnmanagedType.IDispatch)] object pMediaType);
		
		[DispId(1610743819)]
		void Disconnect();

		[DispId(1610743820)]
		void Render();
	}
	#endregion
}

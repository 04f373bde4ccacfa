/*
 * Declares COM interop interfaces for Windows Media Format buffers, bandwidth sharing and codec
 * enumeration. The buffer interfaces form a chain in which each level adds methods: first length
 * and raw pointer access, then sample properties, then keyed properties. Buffer contents come back
 * as raw pointers, so callers copy the bytes with Marshal.
 */
namespace Yeti.WMFSdk
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.Expando;

	[ComImport,
	Guid("E1CD3524-03D7-11d2-9EED-006097D2D7CF"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface INSSBuffer
	{
		void GetLength([Out]out System.UInt32 pdwLength);
		void SetLength([In]System.UInt32 dwLength);
		void GetMaxLength([Out]out System.UInt32 pdwLength);
		void GetBuffer([Out]out System.IntPtr ppdwBuffer);
		void GetBufferAndLength([Out]out System.IntPtr ppdwBuffer,
			[Out]out System.UInt32 pdwLength);
	}

	/// <summary>
	/// IUnknown-based interop interfaces do not inherit their base vtable slots. Each derived
	/// interface therefore repeats its base members with new, first and in the same order, before
	/// adding its own.
	/// </summary>
	[ComImport,
	Guid("4F528693-1035-43fe-B428-757561AD3A68"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface INSSBuffer2 : INSSBuffer
	{
		new void GetLength([Out]out System.UInt32 pdwLength);
		new void SetLength([In]System.UInt32 dwLength);
		new void GetMaxLength([Out]out System.UInt32 pdwLength);
		new void GetBuffer([Out]out System.IntPtr ppdwBuffer);

		new void GetBufferAndLength([Out]out System.IntPtr ppdwBuffer,
			[Out]out System.UInt32 pdwLength);

		void GetSampleProperties([In]System.UInt32 cbProperties, out System.Byte pbProperties);

		void SetSampleProperties([In]System.UInt32 cbProperties, 
			[In]ref System.Byte pbProperties);
	}

	[ComImport,
	Guid("C87CEAAF-75BE-4bc4-84EB-AC2798507672"),
	   InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface INSSBuffer3 : INSSBuffer2
	{
		new void GetLength([Out]out System.UInt32 pdwLength);
		new void SetLength([In]System.UInt32 dwLength);
		new void GetMaxLength([Out]out System.UInt32 pdwLength);
		new void GetBuffer([Out]out System.IntPtr ppdwBuffer);

		new void GetBufferAndLength([Out]out System.IntPtr ppdwBuffer,
			[Out]out System.UInt32 pdwLength);

		new void GetSampleProperties([In]System.UInt32 cbProperties, out System.Byte pbProperties);

		new void SetSampleProperties([In]System.UInt32 cbProperties, 
			[In]ref System.Byte pbProperties);

		void SetProperty([In]Guid guidBufferProperty, [In]IntPtr pvBufferProperty,
			[In]System.UInt32 dwBufferPropertySize);

		/// <summary>
		/// pdwBufferPropertySize is passed in and comes back out, so it carries the caller's size
		/// for the block at pvBufferProperty in and a size out.
		/// </summary>
		void GetProperty([In]Guid guidBufferProperty, IntPtr pvBufferProperty,
			[In, Out]ref System.UInt32 pdwBufferPropertySize);
	}

	[ComImport,
	Guid("AD694AF1-F8D9-42F8-BC47-70311B0C4F9E"),
	   InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IWMBandwidthSharing : IWMStreamList
	{
		/// <summary>
		/// The caller supplies the array and its capacity in pcStreams, and the stream count is
		/// written back into the same variable.
		/// </summary>
		new void GetStreams(
			[Out, MarshalAs(UnmanagedType.LPArray)]
			UInt16[] pwStreamNumArray, [In, Out]ref UInt16 pcStreams);
		new void AddStream([In]UInt16 wStreamNum);
		new void RemoveStream([In]UInt16 wStreamNum);

		void GetType(out Guid pguidType);
		void SetType([In]ref Guid guidType);
		void GetBandwidth(out UInt32 pdwBitrate, out UInt32 pmsBufferWindow);
		void SetBandwidth([In]UInt32 dwBitrate, [In]UInt32 msBufferWindow);
	}

	[ComImport,
	Guid("A970F41E-34DE-4a98-B3BA-E4B3CA7528F0"),
	   InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IWMCodecInfo
	{
		/// <summary>
		/// Codecs and formats are reached in nesting order: count the codecs for a type, count the
		/// formats for one codec index, then fetch one format by both indices as a stream
		/// configuration.
		/// </summary>
		void GetCodecInfoCount([In]ref Guid guidType, out UInt32 pcCodecs);
		void GetCodecFormatCount([In]ref Guid guidType, [In]UInt32 dwCodecIndex,
			out UInt32 pcFormat);
		void GetCodecFormat([In]ref Guid guidType, [In]UInt32 dwCodecIndex, 
			[In]UInt32 dwFormatIndex, 
			[MarshalAs(UnmanagedType.Interface)]out IWMStreamConfig ppIStreamConfig);
	}
}

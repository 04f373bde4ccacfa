/*
 * Declares the COM interface that converts between timeline objects, XML text or files, and filter
 * graphs, plus the enum of timeline object types. All arguments pass as untyped IUnknown objects
 * or BSTR strings, so callers hand over timeline and graph objects as plain object references and
 * cast them afterward. No state is kept on the managed side; each call goes straight to the COM
 * object.
 */
namespace Zalnodor.Music.File
{
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


	/// <summary>
	/// Because the interface is ComImport, its methods bind to native vtable slots in declaration
	/// order, so members must not be reordered, inserted or removed.
	/// </summary>
	[
	ComImport, 
	TypeLibType((short)0x1000), 
	Guid("18C628ED-962A-11D2-8D08-00A0C9441E20")
	]
	public interface IXml2Dex
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CreateGraphFromFile(
			[MarshalAs(UnmanagedType.IUnknown)] out object ppGraph, 
			[MarshalAs(UnmanagedType.IUnknown)] object pTimeline, 
			[MarshalAs(UnmanagedType.BStr)] string Filename);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void WriteGrfFile([MarshalAs(UnmanagedType.IUnknown)] object pGraph, 
			[MarshalAs(UnmanagedType.BStr)] string Filename);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void WriteXMLFile([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, 
			[MarshalAs(UnmanagedType.BStr)] string Filename);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ReadXMLFile([MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[MarshalAs(UnmanagedType.BStr)] string XMLName);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Delete([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart, double dEnd);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void WriteXMLPart([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart, double dEnd, 
			[MarshalAs(UnmanagedType.BStr)] string Filename);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PasteXMLFile([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart, 
			[MarshalAs(UnmanagedType.BStr)] string Filename);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CopyXML([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart, double dEnd);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PasteXML([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, double dStart);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Reset();
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ReadXML([MarshalAs(UnmanagedType.IUnknown)] object pTimeline,
			[MarshalAs(UnmanagedType.IUnknown)] object pxml);
		/// <summary>
		/// pbstrXML is passed by ref, so the XML string comes back through the argument rather than
		/// as a return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void WriteXML([MarshalAs(UnmanagedType.IUnknown)] object pTimeline, 
			[MarshalAs(UnmanagedType.BStr)] ref string pbstrXML);
	}

	/// <summary>
	/// Each value is a separate bit, so values can be OR-ed into a mask and tested with AND; 32 and
	/// 64 are not used.
	/// </summary>
	public enum TIMELINE_MAJOR_TYPE
	{
		TIMELINE_MAJOR_TYPE_COMPOSITE = 1,
		TIMELINE_MAJOR_TYPE_TRACK = 2,
		TIMELINE_MAJOR_TYPE_SOURCE = 4,
		TIMELINE_MAJOR_TYPE_TRANSITION = 8,
		TIMELINE_MAJOR_TYPE_EFFECT = 16,
		TIMELINE_MAJOR_TYPE_GROUP = 128
	}
}//End of namespace

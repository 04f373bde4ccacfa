/*
 * Declares an imported IUnknown-based interface that holds timed properties. It loads and prints
 * them as XML, saves and loads them as a binary blob, clones them over a time range, and applies
 * them to a target object at a given time. ComConversionLoss marks that some native parameter
 * types could not be carried over exactly.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalnodor.Music.File
{
	#region IPropertySetter interface
	[Guid("AE9472BD-B0C3-11D2-8D24-00A0C9441E20")]
	[ComConversionLoss()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	public interface IPropertySetter
	{
		void LoadXML(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pxml );

		void PrintXML(
			out sbyte pszXML,
			[In] int cbXML,
			out int pcbPrinted,
			[In] int indent );

		void CloneProps(
			[Out, MarshalAs(UnmanagedType.Interface)] out IPropertySetter ppSetter,
			[In] long rtStart,
			[In] long rtStop );

		/// <summary>
		/// ComAliasName keeps the type library's alias for the parameter type and does not change
		/// marshaling.
		/// </summary>
		void AddProp(
			[In, ComAliasName("DesWrapper.DEXTER_PARAM")] DEXTER_PARAM Param, 
			[In, ComAliasName("DesWrapper.DEXTER_VALUE")] ref DEXTER_VALUE paValue );

		void GetProps(
			out int pcParams,
			[Out, ComAliasName("DesWrapper.DEXTER_PARAM")] IntPtr paParam,
			[Out, ComAliasName("DesWrapper.DEXTER_VALUE")] IntPtr paValue );

		void FreeProps(
			[In] int cParams,
			[In, ComAliasName("DesWrapper.DEXTER_PARAM")] ref DEXTER_PARAM paParam, 
			[In, ComAliasName("DesWrapper.DEXTER_VALUE")] ref DEXTER_VALUE paValue );

		void ClearProps();

		void SaveToBlob(
			out int pcSize,
			[Out] IntPtr ppb );

		void LoadFromBlob(
			[In] int cSize,
			[In] ref byte pb );

		void SetProps(
			[In, MarshalAs(UnmanagedType.IUnknown)] object pTarget,
			[In] long rtNow );

		void PrintXMLW(
			out ushort pszXML,
			[In] int cchXML,
			out int pcchPrinted,
			[In] int indent );
	}
	#endregion
}

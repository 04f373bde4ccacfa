/*
 * Declares the managed view of the DirectShow video window interface, used to place, size, style
 * and own the window that shows rendered video. Properties read and write window attributes one at
 * a time, while methods such as SetWindowPosition change several at once and the Get methods
 * return their values through out parameters. Nothing is stored on the managed side; each access
 * is a COM call.
 */
namespace Zalnodor.Music.File {
using System;
using System.Runtime.InteropServices;
    /// <summary>
    /// With no InterfaceType attribute the interface is treated as dual, so both the DispId values
    /// and the declaration order decide how calls reach the native object; keep both unchanged when
    /// editing.
    /// </summary>
    [
    ComImport, 
	TypeLibType((short)0x1040), 
	Guid("56A868B4-0AD4-11CE-B03A-0020AF0BA770")
    ]
	public interface IVideoWindow
	{
		/// <summary>
		/// Each property's getter and setter share one DispId, and property ids step by two, while
		/// the methods that follow step by one.
		/// </summary>
		[DispId(0x60020000)]
		string Caption { [return:MarshalAs(UnmanagedType.BStr)][DispId(0x60020000)] get; [DispId(0x60020000)] set; }
		[DispId(0x60020002)]
		int WindowStyle { [DispId(0x60020002)] get; [DispId(0x60020002)] set; }
		[DispId(0x60020004)]
		int WindowStyleEx { [DispId(0x60020004)] get; [DispId(0x60020004)] set; }
		[DispId(0x60020006)]
		int AutoShow { [DispId(0x60020006)] get; [DispId(0x60020006)] set; }
		[DispId(0x60020008)]
		int WindowState { [DispId(0x60020008)] get; [DispId(0x60020008)] set; }
		[DispId(0x6002000a)]
		int BackgroundPalette { [DispId(0x6002000a)] get; [DispId(0x6002000a)] set; }
		[DispId(0x6002000c)]
		int Visible { [DispId(0x6002000c)] get; [DispId(0x6002000c)] set; }
		[DispId(0x6002000e)]
		int Left { [DispId(0x6002000e)] get; [DispId(0x6002000e)] set; }
		[DispId(0x60020010)]
		int Width { [DispId(0x60020010)] get; [DispId(0x60020010)] set; }
		[DispId(0x60020012)]
		int Top { [DispId(0x60020012)] get; [DispId(0x60020012)] set; }
		[DispId(0x60020014)]
		int Height { [DispId(0x60020014)] get; [DispId(0x60020014)] set; }
		[DispId(0x60020016)]
		[ComAliasName("DesWrapper.LONG_PTR")] 
		int Owner { [return:ComAliasName("DesWrapper.LONG_PTR")][DispId(0x60020016)] get; [DispId(0x60020016)] set; }
		[DispId(0x60020018)]
		[ComAliasName("DesWrapper.LONG_PTR")] 
		int MessageDrain { [return:ComAliasName("DesWrapper.LONG_PTR")][DispId(0x60020018)] get; [DispId(0x60020018)] set; }
		[DispId(0x6002001a)]
		int BorderColor { [DispId(0x6002001a)] get; [DispId(0x6002001a)] set; }
		[DispId(0x6002001c)]
		int FullScreenMode { [DispId(0x6002001c)] get; [DispId(0x6002001c)] set; }
		[DispId(0x6002001e)]
		void SetWindowForeground([In] int Focus);
		[DispId(0x6002001f)]
		void NotifyOwnerMessage([In, ComAliasName("DesWrapper.LONG_PTR")] int hwnd, [In] int uMsg, [In, ComAliasName("DesWrapper.LONG_PTR")] int wParam, [In, ComAliasName("DesWrapper.LONG_PTR")] int lParam);
		/// <summary>
		/// Sets left, top, width and height in one call instead of four separate property writes.
		/// </summary>
		[DispId(0x60020020)]
		void SetWindowPosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);
		[DispId(0x60020021)]
		void GetWindowPosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);
		[DispId(0x60020022)]
		void GetMinIdealImageSize(out int pWidth, out int pHeight);
		[DispId(0x60020023)]
		void GetMaxIdealImageSize(out int pWidth, out int pHeight);
		[DispId(0x60020024)]
		void GetRestorePosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);
		[DispId(0x60020025)]
		void HideCursor([In] int HideCursor);
		[DispId(0x60020026)]
		void IsCursorHidden(out int CursorHidden);
	}
}//End of namespace

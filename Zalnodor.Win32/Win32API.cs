using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zalnodor.Win32
{
	/// <summary>
	/// The window, message, drag-image and device-change calls of user32/comctl32 that the program uses,
	/// done through Windows Forms so that they work where those DLLs do not exist (Mono on X11):
	/// a handle is resolved to its Control in this process and the message goes to that control's WndProc.
	/// </summary>
	public static class Win32API
	{
		/// <summary>
		/// Window messages posted by the program itself.
		/// </summary>
		public enum WM
		{
			/// <summary>
			/// WM_APP + 1: MainFrameForm updates the library (wParam = USER_UPDATELIBRARY_MODE).
			/// Not WM_USER + 1: Mono's Windows Forms uses that for its own mouse-enter message.
			/// </summary>
			USER_UPDATE_LIBRARY = 0x8001
		}

		public const int WM_PAINT = 0x000F;
		public const int WM_TIMER = 0x0113;

		public enum PeekMsgOption
		{
			PM_REMOVE = 0x0001
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MSG
		{
			public IntPtr hwnd;
			public int message;
			public IntPtr wParam;
			public IntPtr lParam;
		}

		/// <summary>
		/// wParam of WM_DEVICECHANGE.
		/// </summary>
		public enum DEVICECHANGE : ushort
		{
			DBT_DEVICEARRIVAL = 0x8000,
			DBT_DEVICEREMOVECOMPLETE = 0x8004
		}

		public const int DBT_DEVTYP_VOLUME = 0x00000002;

		[StructLayout(LayoutKind.Sequential)]
		public struct DEV_BROADCAST_HEADER
		{
			public int dbcd_size;
			public int dbcd_devicetype;
			public int dbcd_reserved;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct DEV_BROADCAST_VOLUME
		{
			public int dbcv_size;
			public int dbcv_devicetype;
			public int dbcv_reserved;
			public uint dbcv_unitmask;
		}

		/// <summary>
		/// Puts the message in the window's queue: its WndProc gets it later, on the window's UI thread.
		/// Returns false when the handle is no window of this process.
		/// </summary>
		public static bool PostMessage(IntPtr hWnd, WM msg, int wParam, int lParam)
		{
			Control c = Control.FromHandle(hWnd);
			if (c == null || c.IsDisposed)
				return false;
			c.BeginInvoke(new MethodInvoker(delegate { deliver(c, (int)msg, (IntPtr)wParam, (IntPtr)lParam); }));
			return true;
		}

		/// <summary>
		/// Hands the message to the window's WndProc now (on its UI thread) and returns its result.
		/// </summary>
		public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
		{
			Control c = Control.FromHandle(hWnd);
			if (c == null || c.IsDisposed)
				return 0;
			if (c.InvokeRequired)
				return (int)c.Invoke(new Func<int>(delegate { return deliver(c, msg, (IntPtr)wParam, (IntPtr)lParam); }));
			return deliver(c, msg, (IntPtr)wParam, (IntPtr)lParam);
		}

		private static int deliver(Control c, int msg, IntPtr wParam, IntPtr lParam)
		{
			if (c.IsDisposed)
				return 0;
			Message m = Message.Create(c.Handle, msg, wParam, lParam);
			c.WindowTarget.OnMessage(ref m);
			return (int)(long)m.Result;
		}

		/// <summary>
		/// Lets the paint messages waiting for this thread's windows run now (nothing else is dispatched).
		/// </summary>
		public static void PeekPaintMessage()
		{
			Form[] forms = new Form[Application.OpenForms.Count];
			((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
			foreach (Form f in forms)
			{
				if (!f.InvokeRequired)
					update(f);
			}
		}

		private static void update(Control c)
		{
			if (!c.Visible || !c.IsHandleCreated)
				return;
			c.Update();
			foreach (Control child in c.Controls)
				update(child);
		}

		/// <summary>
		/// Paint messages are dispatched here at once (PeekPaintMessage), so the queue holds none to return.
		/// </summary>
		public static bool PeekMessage(ref MSG msg, int hWnd, int wMsgFilterMin, int wMsgFilterMax, PeekMsgOption wRemoveMsg)
		{
			if (wMsgFilterMin <= WM_PAINT && WM_PAINT <= wMsgFilterMax)
				PeekPaintMessage();
			return false;
		}

		public static int DispatchMessage(ref MSG msg)
		{
			return SendMessage(msg.hwnd, msg.message, (int)msg.wParam, (int)msg.lParam);
		}

		/// <summary>
		/// True when the window is a minimized Form of this process, or an iconic window of another one.
		/// </summary>
		public static bool IsIconic(IntPtr hWnd)
		{
			Form f = Control.FromHandle(hWnd) as Form;
			if (f == null)
				return X11.Run(hWnd, delegate(IntPtr d, IntPtr w) { return X11.WmState(d, w) == 3; });
			return f.WindowState == FormWindowState.Minimized;
		}

		/// <summary>
		/// Sets the show state of a Form of this process later on its UI thread
		/// (0 hide, 1/9 normal, 2/6/7 minimized, 3 maximized, others show).
		/// </summary>
		public static bool ShowWindowAsync(IntPtr hWnd, int nCmdShow)
		{
			Form f = Control.FromHandle(hWnd) as Form;
			if (f == null)
				return nCmdShow != 0 && X11.Run(hWnd, delegate(IntPtr d, IntPtr w) { return X11.XMapRaised(d, w) != 0; });
			if (f.IsDisposed)
				return false;
			f.BeginInvoke(new MethodInvoker(delegate
			{
				switch (nCmdShow)
				{
					case 0:
						f.Hide();
						return;
					case 1:
					case 9:
						f.WindowState = FormWindowState.Normal;
						break;
					case 2:
					case 6:
					case 7:
						f.WindowState = FormWindowState.Minimized;
						break;
					case 3:
						f.WindowState = FormWindowState.Maximized;
						break;
				}
				f.Show();
			}));
			return true;
		}

		/// <summary>
		/// Brings a Form of this process (or another process's window) to the front and activates it.
		/// </summary>
		public static bool SetForegroundWindow(IntPtr hWnd)
		{
			Form f = Control.FromHandle(hWnd) as Form;
			if (f == null)
				return X11.Run(hWnd, delegate(IntPtr d, IntPtr w) { return X11.XMapRaised(d, w) != 0; });
			if (f.IsDisposed)
				return false;
			f.BeginInvoke(new MethodInvoker(delegate
			{
				f.BringToFront();
				f.Activate();
			}));
			return true;
		}

		/// <summary>
		/// A window of another process (the copy started first) is reached through the X server:
		/// the handle is Mono's client window, its top-level is the ancestor the window manager
		/// marks with WM_STATE, or the child of the root where none runs. Mapping it raised also
		/// brings an iconified window back (the window manager restores it on the map request).
		/// </summary>
		private static class X11
		{
			[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
			[DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr d);
			[DllImport("libX11.so.6")] static extern int XFlush(IntPtr d);
			[DllImport("libX11.so.6")] static extern int XFree(IntPtr data);
			[DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
			[DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
			[DllImport("libX11.so.6")] static extern int XGetWindowProperty(IntPtr d, IntPtr w, IntPtr property, IntPtr offset, IntPtr length, bool delete,
				IntPtr reqType, out IntPtr actualType, out int actualFormat, out IntPtr items, out IntPtr bytesAfter, out IntPtr prop);
			[DllImport("libX11.so.6")] public static extern int XMapRaised(IntPtr d, IntPtr w);

			public static bool Run(IntPtr hWnd, Func<IntPtr, IntPtr, bool> action)
			{
				IntPtr d = XOpenDisplay(IntPtr.Zero);
				if (d == IntPtr.Zero)
					return false;
				try
				{
					IntPtr w = hWnd, root, parent, children;
					int count;
					while (WmState(d, w) < 0 && XQueryTree(d, w, out root, out parent, out children, out count) != 0)
					{
						if (children != IntPtr.Zero)
							XFree(children);
						if (parent == root)
							break;
						w = parent;
					}
					bool result = action(d, w);
					XFlush(d);
					return result;
				}
				finally
				{
					XCloseDisplay(d);
				}
			}

			/// <summary>
			/// WM_STATE of the window (1 normal, 3 iconic), -1 when it has none.
			/// </summary>
			public static int WmState(IntPtr d, IntPtr w)
			{
				IntPtr atom = XInternAtom(d, "WM_STATE", false), type, items, after, prop;
				int format, state = -1;
				if (XGetWindowProperty(d, w, atom, IntPtr.Zero, (IntPtr)2, false, atom, out type, out format, out items, out after, out prop) == 0 && prop != IntPtr.Zero)
				{
					if ((long)items > 0)
						state = Marshal.ReadInt32(prop);
					XFree(prop);
				}
				return state;
			}
		}

		/// <summary>
		/// The comctl32 drag-image calls. Windows Forms draws no drag image of its own, so these
		/// draw nothing and report success; the drag and drop itself goes on as usual.
		/// </summary>
		public static class DragHelper
		{
			public static bool ImageList_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot)
			{
				return true;
			}

			public static bool ImageList_DragEnter(IntPtr hwndLock, int x, int y)
			{
				return true;
			}

			public static void ImageList_EndDrag()
			{
			}

			public static bool ImageList_DragMove(int x, int y)
			{
				return true;
			}

			public static bool ImageList_DragShowNolock(bool fShow)
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Window messages shared by the forms.
	/// </summary>
	public static class CommonWindows
	{
		public const int WM_DEVICECHANGE = 0x0219;
	}

	[Serializable]
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	/// <summary>
	/// Saved window placement (showCmd: 1 normal, 2 minimized, 3 maximized).
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWPLACEMENT
	{
		public int Length;
		public int showCmd;
		public RECT rcNormalPosition;
	}
}

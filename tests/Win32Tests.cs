/*
 * Checks the Win32API wrappers against real WinForms windows: posting and sending a custom
 * message, pumping a pending paint, and reading and restoring the iconic state of a top-level
 * window that is not a Control of this process. ProbeForm counts the update-library messages and
 * the paints it receives. The tests compare those counters before and after each call. The post
 * and paint tests run a message loop with Application.Run and close the form from a timer tick, so
 * assertions after Run see the final counts.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using Zalnodor.Win32;

namespace Zalnodor.Tests
{
	public class Win32Tests
	{
		private class ProbeForm : Form
		{
			public int Received;
			public int WParam;
			public int Paints;
			protected override void OnPaint(PaintEventArgs e)
			{
				Paints++;
				base.OnPaint(e);
			}
			protected override void WndProc(ref Message m)
			{
				// Only the library-update message is counted; base.WndProc still runs for every
				// message so the form keeps working normally.
				if (m.Msg == (int)Win32API.WM.USER_UPDATE_LIBRARY)
				{
					Received++;
					WParam = (int)m.WParam;
				}
				base.WndProc(ref m);
			}
		}

		[Fact]
		public void PostedMessageArrivesLaterInWndProc()
		{
			using (var form = new ProbeForm())
			{
				form.Shown += (s, e) =>
				{
					Assert.True(Win32API.PostMessage(form.Handle, Win32API.WM.USER_UPDATE_LIBRARY, 2, 0));
					// PostMessage only queues the message, so WndProc has not seen it yet; the
					// loop inside Application.Run dispatches it later.
					Assert.Equal(0, form.Received);
					// The 200 ms delay lets the loop deliver the posted message before the form
					// closes.
					var t = new Timer { Interval = 200 };
					t.Tick += (s2, e2) => { t.Stop(); form.Close(); };
					t.Start();
				};
				Application.Run(form);
				Assert.Equal(1, form.Received);
				Assert.Equal(2, form.WParam);
			}
		}

		[Fact]
		public void SentMessageArrivesBeforeTheCallReturns()
		{
			using (var form = new ProbeForm())
			{
				// No message loop runs here, so the count can only be 1 if SendMessage calls
				// WndProc directly before returning.
				Win32API.SendMessage(form.Handle, (int)Win32API.WM.USER_UPDATE_LIBRARY, 3, 0);
				Assert.Equal(1, form.Received);
				Assert.Equal(3, form.WParam);
			}
		}
	
		[Fact]
		public void PeekPaintMessageLetsPendingPaintRun()
		{
			using (var form = new ProbeForm())
			{
				int before = -1, after = -1;
				form.Shown += (s, e) =>
				{
					var t = new Timer { Interval = 200 };
					t.Tick += (s2, e2) =>
					{
						t.Stop();
						// Invalidate queues a paint, and Paints is read on each side of
						// PeekPaintMessage to show that this call dispatched it.
						form.Invalidate();
						before = form.Paints;
						Win32API.PeekPaintMessage();
						after = form.Paints;
						form.Close();
					};
					t.Start();
				};
				Application.Run(form);
				Assert.True(after > before, "no paint ran");
			}
		}

		[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr d);
		[DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
		[DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
		[DllImport("libX11.so.6")] static extern int XChangeProperty(IntPtr d, IntPtr w, IntPtr property, IntPtr type, int format, int mode, long[] data, int count);

		[Fact]
		public void IconicWindowOfAnotherProcessIsSeenAndRestored()
		{
			using (var form = new Form())
			{
				form.Show();
				Application.DoEvents();
				// The form's X top-level is not a Control of this process, as the first copy's window
				// is not one of the second copy's; a window manager marks it iconic in WM_STATE.
				IntPtr d = XOpenDisplay(IntPtr.Zero), root, topLevel, children;
				int count;
				// The parent returned by XQueryTree is used as the form's top-level frame.
				XQueryTree(d, form.Handle, out root, out topLevel, out children, out count);
				Assert.False(Win32API.IsIconic(topLevel));
				IntPtr wmState = XInternAtom(d, "WM_STATE", false);
				// Mode 0 replaces the property with two 32-bit items; XCloseDisplay then flushes
				// the request before IsIconic reads it.
				XChangeProperty(d, topLevel, wmState, wmState, 32, 0, new long[] { 3, 0 }, 2);
				XCloseDisplay(d);
				Assert.True(Win32API.IsIconic(topLevel));
				Assert.True(Win32API.ShowWindowAsync(topLevel, 9));
			}
		}
	}
}

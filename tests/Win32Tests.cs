using System;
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
					Assert.Equal(0, form.Received);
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
	}
}

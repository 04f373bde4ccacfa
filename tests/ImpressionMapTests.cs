/*
 * Checks the impression map control while it sits on a shown form. Each test builds the map
 * through ShowMap and adds song points by map coordinates. It then checks selection, label counts,
 * zoom and panning, or the events raised by mouse presses. PumpUntil runs the message loop so that
 * a zoom that ends later can still report back. Press turns a map point into client pixels and
 * hands a mouse message straight to the control.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalnodor.Music.COM;

namespace Zalnodor.Tests
{
	/// <summary>
	/// The impression map (IxdavoImpressionMap over AxJChart) on a shown Form, drawn by the JCHART
	/// stand-in of stubs/JChart. Needs a display (xvfb-run).
	/// </summary>
	public class ImpressionMapTests
	{
		/// <summary>
		/// Pumps messages every 5 ms until done returns true or 5 seconds pass; a timeout returns
		/// silently, so callers must assert afterwards.
		/// </summary>
		static void PumpUntil(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(5);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
		}

		static IxdavoImpressionMap ShowMap(Form form)
		{
			IxdavoImpressionMap map = new IxdavoImpressionMap();
			map.Size = new Size(400, 400);
			form.ClientSize = new Size(400, 400);
			form.Controls.Add(map);
			form.Show();
			map.InitializeImpressionMap(form.Font.FontFamily.Name, "Active", "Quiet", "Hard", "Soft");
			// Lets the layout and paint messages queued by Show and initialisation run before the
			// caller adds points.
			Application.DoEvents();
			return map;
		}

		/// <summary>Sends a button-down message (with its MK_ button flags) to the map at the pixel of map point (x, y).</summary>
		static void Press(IxdavoImpressionMap map, int message, int buttons, double x, double y)
		{
			IxdavoImpressionMap.DiplayedAreaInfo area = new IxdavoImpressionMap.DiplayedAreaInfo();
			map.GetDisplayArea(ref area.dxMin, ref area.dxMax, ref area.dyMin, ref area.dyMax, ref area.dzMin, ref area.dzMax);
			// Maps the shown area linearly onto the client area, with y flipped because pixel rows
			// grow downward; e.g. with x from -4 to 4 on 400 pixels, x = -2 gives (2 / 8) * 400 =
			// 100.
			int px = (int)Math.Round((x - area.dxMin) / (area.dxMax - area.dxMin) * map.ClientSize.Width);
			int py = (int)Math.Round((area.dyMax - y) / (area.dyMax - area.dyMin) * map.ClientSize.Height);
			// The y pixel goes in the high word and the x pixel in the low word of lParam, as in
			// Windows mouse messages; wParam carries the MK_ button flags.
			Message m = Message.Create(map.Handle, message, (IntPtr)buttons, (IntPtr)((py << 16) | px));
			// Calls the protected WndProc through reflection, so the map handles the message at
			// once on this thread without any real input.
			typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map, new object[] { m });
		}

		[Fact]
		public void PointsAreKeptAndZoomAndMoveChangeTheShownArea()
		{
			using (Form form = new Form())
			{
				IxdavoImpressionMap map = ShowMap(form);
				int a = map.AddSongPoint("Song A", 1.0, 1.5);
				int b = map.AddSongPoint("Song B", -2.0, -2.0);
				map.EnablePointLabel(a);

				Assert.Equal(2, map.GetEnablePointCnt());
				Assert.Equal(1, map.GetEnableLabelCnt());
				Assert.Equal(a, map.SelecteedPointId);

				ZoomEndEventArgs zoomEnd = null;
				map.OnZoomEnd += (s, e) => zoomEnd = e;
				// The zoom ends through the message loop, so the test pumps until OnZoomEnd has
				// fired; the KEYWORD_PARTY request comes back as the Party bubble id.
				map.ZoomIn(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_PARTY, true);
				PumpUntil(() => zoomEnd != null);

				Assert.NotNull(zoomEnd);
				Assert.Equal(IxdavoImpressionMap.KeywordBubbleID.Party, zoomEnd.KeywordBubbleID);
				Assert.Equal(-1.2, map.DisplayedArea.dxMin, 3);
				Assert.Equal(3.2, map.DisplayedArea.dyMax, 3);
				Assert.Equal(4.0, map.DisplayedRangeArea.dxMax, 3);

				map.MoveRight();
				double xMin = 0, xMax = 0, yMin = 0, yMax = 0, zMin = 0, zMax = 0;
				map.GetDisplayArea(ref xMin, ref xMax, ref yMin, ref yMax, ref zMin, ref zMax);
				// The expectation takes the zoomed width as 3.4 and MoveRight as a shift of 30 %
				// of it: -1.2 + 1.02 = -0.18.
				Assert.Equal(-1.2 + 3.4 * 0.3, xMin, 3);
			}
		}

		[Fact]
		public void LeftClickOnAPointSelectsItAndRaisesTheChartEventWithItsId()
		{
			using (Form form = new Form())
			{
				IxdavoImpressionMap map = ShowMap(form);
				map.AddSongPoint("Song A", 1.0, 1.5);
				int b = map.AddSongPoint("Song B", -2.0, -2.0);
				AxJCHARTLib._DJChartEvents_JChartEventEvent raised = null;
				map.JChartEvent += (s, e) => raised = e;

				// 0x0201 is a left button-down message with the MK_LBUTTON flag, placed exactly on
				// Song B.
				Press(map, 0x0201, 1, -2.0, -2.0);

				Assert.NotNull(raised);
				Assert.Equal(2, raised.nActionID);
				Assert.Equal(b, raised.dwID);
				Assert.Equal(b, map.SelecteedPointId);
				Assert.Equal(1, map.GetEnableLabelCnt());
			}
		}

		[Fact]
		public void RightClickOnAPointRaisesTheMapsRightClickEvent()
		{
			using (Form form = new Form())
			{
				IxdavoImpressionMap map = ShowMap(form);
				int a = map.AddSongPoint("Song A", 1.0, 1.5);
				MapMouseRightButtonClickEventArgs clicked = null;
				map.OnMouseRightButtonClick += (s, e) => clicked = e;

				// 0x0204 is a right button-down message with MK_RBUTTON; the press at (3, -3) hits
				// no point, so no event is expected until the press on Song A.
				Press(map, 0x0204, 2, 3.0, -3.0);
				Assert.Null(clicked);
				Press(map, 0x0204, 2, 1.0, 1.5);

				Assert.NotNull(clicked);
				Assert.Equal(a, clicked.PointId);
				Assert.Equal(a, map.SelecteedPointId);
			}
		}
	}
}

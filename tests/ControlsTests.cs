using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalnodor.Controls;

namespace Zalnodor.Tests
{
	/// <summary>
	/// The Zalnodor.Controls controls on a shown Form (needs a display: run under xvfb-run). Mouse input is
	/// given through the controls' own OnMouseDown/OnMouseMove/OnMouseUp.
	/// </summary>
	public class ControlsTests
	{
		private static Form Show(Control control)
		{
			Form form = new Form();
			form.ClientSize = new Size(500, 300);
			form.Controls.Add(control);
			form.Show();
			return form;
		}

		private static void Mouse(Control control, string method, MouseButtons button, int x, int y)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
		}

		private static void Click(Control control, int x, int y)
		{
			Mouse(control, "OnMouseDown", MouseButtons.Left, x, y);
			Mouse(control, "OnMouseUp", MouseButtons.Left, x, y);
		}

		/// <summary>Paints the control once, as a WM_PAINT would, so it lays out its hit areas.</summary>
		private static Bitmap Paint(Control control)
		{
			Bitmap bmp = new Bitmap(control.Width, control.Height);
			control.DrawToBitmap(bmp, new Rectangle(0, 0, control.Width, control.Height));
			return bmp;
		}

		[Fact]
		public void StarRatingTakesTheStarUnderTheClick()
		{
			IxdavoStarRatingButton stars = new IxdavoStarRatingButton();
			using (Show(stars))
			{
				int changed = 0;
				stars.OnSelectedChanged += (s, e) => changed++;

				// 120 px wide with the clear button: six 19 px slots at 1, 20, 39, 58, 77, 96.
				Click(stars, 60, 8);
				Assert.Equal(3, stars.SelectedStars);
				Assert.Equal(1, changed);

				// The first slot is the clear button.
				Click(stars, 5, 8);
				Assert.Equal(0, stars.SelectedStars);
				Assert.Equal(2, changed);
			}
		}

		/// <summary>400 px bar, no digits: the progress runs from x 6 over 384 px.</summary>
		private static IxdavoPlayTimeBar NewTimeBar()
		{
			IxdavoPlayTimeBar bar = new IxdavoPlayTimeBar();
			bar.Size = new Size(400, 30);
			bar.TimeBarLeftImage = new Bitmap(6, 14);
			bar.ClimaxPointImage = new Bitmap(10, 10);
			bar.TimeEnd = 240;
			bar.MinimumIntroSkipPlaybackTime = 5;
			bar.MaximumIntroSkipPlaybackTime = 60;
			return bar;
		}

		[Fact]
		public void TimeBarMapsTimeAndPosition()
		{
			IxdavoPlayTimeBar bar = NewTimeBar();
			using (Show(bar))
			{
				// 384 px for 240 s is 1.6 px a second: 60 s fills 96 px of the bar.
				bar.TimeNow = 60;
				using (Bitmap bmp = Paint(bar))
				{
					Assert.Equal(Color.FromArgb(27, 91, 157).ToArgb(), bmp.GetPixel(6 + 90, 16).ToArgb());
					Assert.NotEqual(Color.FromArgb(27, 91, 157).ToArgb(), bmp.GetPixel(6 + 100, 16).ToArgb());
				}

				// A seek drag released 192 px into the bar asks for 120 s.
				List<int> seeks = new List<int>();
				bar.OnDragTimeBarChanged += (s, e) => seeks.Add(e.SeekTime);
				Mouse(bar, "OnMouseDown", MouseButtons.Left, 6 + 10, 16);
				Mouse(bar, "OnMouseMove", MouseButtons.Left, 6 + 100, 16);
				Mouse(bar, "OnMouseUp", MouseButtons.Left, 6 + 192, 16);
				Assert.Equal(new[] { 120 }, seeks);
				Assert.Equal(120, bar.TimeNow);
			}
		}

		[Fact]
		public void DraggedClimaxArrowIsReportedForSaving()
		{
			IxdavoPlayTimeBar bar = NewTimeBar();
			using (Show(bar))
			{
				bar.TimeClimax = 60;
				bar.TimeClimaxPalyback = 30;
				Paint(bar).Dispose();

				List<ClimaxTimeChangedAction> actions = new List<ClimaxTimeChangedAction>();
				int reported = -1;
				bar.OnChangedClimaxTime += (s, e) => { actions.Add(e.Action); reported = e.ClimaxTime; };

				// The arrow over 60 s sits at x 97..106, above the bar.
				Mouse(bar, "OnMouseDown", MouseButtons.Left, 101, 5);
				Mouse(bar, "OnMouseMove", MouseButtons.Left, 6 + 192, 5);
				Mouse(bar, "OnMouseMove", MouseButtons.Left, 6 + 208, 5);
				Mouse(bar, "OnMouseUp", MouseButtons.Left, 6 + 208, 5);
				Assert.Equal(new[] { ClimaxTimeChangedAction.Start, ClimaxTimeChangedAction.ArrowMouseHovered, ClimaxTimeChangedAction.ArrowMouseUp }, actions.ToArray());
				Assert.Equal(130, reported);
				Assert.Equal(130, bar.TimeClimax);

				// Pressing and releasing the arrow without moving it changes nothing to store.
				Paint(bar).Dispose();
				actions.Clear();
				Click(bar, 6 + 208, 5);
				Assert.Equal(new[] { ClimaxTimeChangedAction.ArrowMouseHoveredUp }, actions.ToArray());
				Assert.Equal(130, bar.TimeClimax);
			}
		}

		[Fact]
		public void DraggedIntroSkipLengthIsReportedForSaving()
		{
			IxdavoPlayTimeBar bar = NewTimeBar();
			using (Show(bar))
			{
				bar.TimeClimax = 60;
				bar.TimeClimaxPalyback = 30;
				Paint(bar).Dispose();

				List<ClimaxTimeChangedAction> actions = new List<ClimaxTimeChangedAction>();
				int reported = -1;
				bar.OnChangedClimaxPlaybackTime += (s, e) => { actions.Add(e.Action); reported = e.ClimaxPlaybackTime; };

				// The 30 s band from x 101 ends at 149; dragging its edge 32 px adds 20 s.
				Mouse(bar, "OnMouseDown", MouseButtons.Left, 149, 15);
				Mouse(bar, "OnMouseMove", MouseButtons.Left, 149 + 32, 15);
				Mouse(bar, "OnMouseUp", MouseButtons.Left, 149 + 32, 15);
				Assert.Equal(new[] { ClimaxTimeChangedAction.ArrowOutSide, ClimaxTimeChangedAction.Start, ClimaxTimeChangedAction.ArrowMouseUp }, actions.ToArray());
				Assert.Equal(50, reported);
				Assert.Equal(50, bar.TimeClimaxPalyback);
			}
		}

		[Fact]
		public void GridMarksThePlayingRowUnlessItsFileIsMissing()
		{
			IxdavoDataGridView grid = new IxdavoDataGridView();
			grid.Size = new Size(400, 200);
			Bitmap normal = new Bitmap(16, 16), play = new Bitmap(16, 16), missing = new Bitmap(16, 16);
			grid.PlayStateIconDefault = normal;
			grid.PlayStateIconPlay = play;
			grid.PlayStateIconNotFound = missing;
			grid.AddPlayStatusColumn();
			grid.AddMusicSommelierAnalyzeStatusColumn();

			DataTable table = new DataTable();
			table.Columns.Add("SONG_ID", typeof(string));
			table.Columns.Add("LISTSONG_ID", typeof(int));
			table.Columns.Add("PLAY_STATUS", typeof(int));
			table.Columns.Add("_SOM_STAT", typeof(int));
			table.Rows.Add("a", 0, (int)IxdavoDataGridView.PlayStatus.Normal, 0);
			table.Rows.Add("b", 0, (int)IxdavoDataGridView.PlayStatus.Normal, 0);
			table.Rows.Add("c", 0, (int)IxdavoDataGridView.PlayStatus.FileNotFount, 0);
			using (Show(grid))
			{
				grid.DataSource = table;
				Func<int, object> icon = row => grid.Rows[row].Cells["PLAY_STATUS_IMAGE"].FormattedValue;

				// The row hint 0 is wrong; the song is found by its id.
				Assert.True(grid.SetPlayBackStatus(0, "b", 0, 0, IxdavoDataGridView.PlayStatus.ToPlay));
				Assert.Same(play, icon(1));
				Assert.Same(normal, icon(0));

				// A row whose file is missing keeps its icon, and another device's song marks nothing.
				Assert.True(grid.SetPlayBackStatus(0, "c", 0, 2, IxdavoDataGridView.PlayStatus.ToPlay));
				Assert.Same(missing, icon(2));
				Assert.False(grid.SetPlayBackStatus(7, "a", 0, 0, IxdavoDataGridView.PlayStatus.ToPlay));
				Assert.Same(normal, icon(0));
			}
		}

		[Fact]
		public void ListKeepsAllApartFromOtherItems()
		{
			IxdavoMultiSelectableListBox list = new IxdavoMultiSelectableListBox();
			list.Initialize("All");
			using (Show(list))
			{
				list.ClearItems();
				list.Items.AddRange(new object[] { "A", "B", "C" });
				Assert.Equal(new[] { 0 }, Selected(list));

				// Picking items while "all" is the choice drops "all".
				list.SetSelected(2, true);
				Assert.Equal(new[] { 2 }, Selected(list));
				list.SetSelected(3, true);
				Assert.Equal(new[] { 2, 3 }, Selected(list));

				// Picking "all" among items leaves "all" alone; an empty selection falls back to it.
				list.SetSelected(0, true);
				Assert.Equal(new[] { 0 }, Selected(list));
				list.SetSelected(0, false);
				Assert.Equal(new[] { 0 }, Selected(list));
			}
		}

		private static int[] Selected(ListBox list)
		{
			int[] result = new int[list.SelectedIndices.Count];
			list.SelectedIndices.CopyTo(result, 0);
			Array.Sort(result);
			return result;
		}
	}
}

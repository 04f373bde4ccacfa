/*
 * Starts the program's real main window on its own STA thread, with the XDG data and config
 * folders pointed at a temporary folder. Each run therefore gets a new library and new settings,
 * and a second run on the same folder sees what the first one stored. Tests reach private fields
 * and handlers by reflection through Get and Call. Some input is sent by calling handlers
 * directly. Drags, clicks and wheel turns go through MouseDrag, which sends real X events from a
 * second connection while the UI thread pumps messages. A timer in RunMainForm answers modal
 * prompts and records their type names for the tests to check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalnodor.Music.Database;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;

namespace Zalnodor.Tests
{
	/// <summary>
	/// Runs these tests one after another, because RunMainForm changes process-wide environment
	/// variables and the static MainThreadID field.
	/// </summary>
	[CollectionDefinition("MainForm", DisableParallelization = true)]
	public class MainFormCollection { }

	/// <summary>
	/// Starts the program's main window on a temporary data folder and drives it through its own
	/// handlers (search bar, device playlist tree, background analysis, start and close).
	/// </summary>
	[Collection("MainForm")]
	public class MainFormTests
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

		static T Get<T>(object o, string name)
		{
			// Looks the field up on MainFrameForm by name, whether public or not and whether
			// static or instance; an unknown name gives a null FieldInfo and a wrong T fails the
			// cast.
			return (T)typeof(MainFrameForm).GetField(name, Any).GetValue(o);
		}

		static object Call(object o, string name, params object[] args)
		{
			// Picks the first method with this name and argument count; overloads with the same
			// count are not told apart by their argument types.
			MethodInfo m = typeof(MainFrameForm).GetMethods(Any).First(x => x.Name == name && x.GetParameters().Length == args.Length);
			try
			{
				return m.Invoke(o, args);
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the handler's own exception with its original stack trace, so a failure
				// shows the real cause and not the reflection wrapper; the bare throw after it is
				// never reached.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Runs the window on its own UI thread with LocalApplicationData pointing at dataDir; after
		/// Shown, onShown runs on that thread and the window is closed. Modal prompts are answered
		/// with answer(form). Returns the names of the prompts seen.
		/// </summary>
		static List<string> RunMainForm(string dataDir, Action<MainFrameForm> onShown, Func<Form, DialogResult> answer = null)
		{
			// Program.Main starts QuickTime before the window.
			PlayerTests.StartQuickTime();
			// These locals are captured by the UI thread's lambda and read only after Join has
			// returned.
			var prompts = new List<string>();
			Exception error = null;
			bool closed = false;
			var thread = new Thread(() =>
			{
				// LocalApplicationData (database) and ApplicationData (user settings) on Mono
				string saved = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
				// The old values are put back in the finally block, even when the window fails to
				// start.
				string savedConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
				Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataDir);
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dataDir, "config"));
				try
				{
					// The window takes the thread that first touched its type as the UI thread.
					typeof(MainFrameForm).GetField("MainThreadID", Any).SetValue(null, Thread.CurrentThread.ManagedThreadId);
					// Keeps only the first unhandled exception of the UI thread, so the reported
					// error is the earliest one.
					ThreadExceptionEventHandler onError = (s, e) => error = error ?? e.Exception;
					Application.ThreadException += onError;
					var form = new MainFrameForm();
					// Every 200 ms, each visible modal form other than the main window is recorded
					// and dismissed with answer(f), or with No when no answer is given. A prompt
					// still open at the next tick is counted again. After 21 records the main
					// window is closed, so an endless run of prompts ends the test instead of
					// waiting out the two-minute join.
					var timer = new System.Windows.Forms.Timer { Interval = 200 };
					timer.Tick += (s, e) =>
					{
						foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
						{
							if (f != form && f.Modal && f.Visible)
							{
								prompts.Add(f.GetType().Name);
								f.DialogResult = answer != null ? answer(f) : DialogResult.No;
								if (prompts.Count > 20)
								{
									error = error ?? new Exception("prompts keep coming: " + string.Join(", ", prompts.Distinct()));
									form.Close();
								}
							}
						}
					};
					timer.Start();
					// BeginInvoke queues the test body to run after the Shown handlers have
					// finished; the window is closed even when the body throws, and that exception
					// becomes the reported error.
					form.Shown += (s, e) => form.BeginInvoke((MethodInvoker)delegate
					{
						try { onShown(form); }
						catch (Exception ex) { error = ex; }
						form.Close();
					});
					form.FormClosed += (s, e) => closed = true;
					// Run blocks until the window closes; the worker threads are then stopped, so
					// background work does not outlive this run or touch the folder during the
					// next one.
					Application.Run(form);
					timer.Dispose();
					form.StopWorkerThreads();
					Application.ThreadException -= onError;
				}
				catch (Exception ex)
				{
					error = error ?? ex;
				}
				finally
				{
					Environment.SetEnvironmentVariable("XDG_DATA_HOME", saved);
					Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfig);
				}
			});
			// Windows Forms needs an STA thread; as a background thread, a hung window cannot keep
			// the test process alive after the failed join.
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start();
			Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the main window did not close: " + error);
			if (error != null)
				throw new Exception("main window: " + error, error);
			Assert.True(closed);
			return prompts;
		}

		/// <summary>Adds a song file to the library the way the import form writes it.</summary>
		static string AddSong(IMasterDatabase2 db, string path)
		{
			ISongInfo info = SongFinder.GetSongFile(path).readSongInfo();
			// The delegate answers true for any pair of old and new song info it is given.
			string id = db.AddSong_NoEvent(0, info, delegate (ISongInfo o, ISongInfo n) { return true; });
			// Writes attribute 1001/0 as four zeros; the analysis test waits for this row to stop
			// being all zero.
			db.SetSongAtt(id, 1001, 0, new int[] { 0, 0, 0, 0 }, null);
			return id;
		}

		static int Rows(MainFrameForm form)
		{
			return Get<DataGridView>(form, "fileListDataGridView").Rows.Count;
		}

		/// <summary>Lists the library's songs in the song list and selects the first row.</summary>
		static DataGridView ShowSongs(MainFrameForm form)
		{
			// The database view is refreshed before the form rebuilds its list; selecting row 0
			// needs at least one song in the library.
			Get<IMasterDatabase2>(form, "_dbMaster").RefreshView();
			Call(form, "RefreshViewWithoutTargetView", true);
			var grid = Get<DataGridView>(form, "fileListDataGridView");
			grid.Rows[0].Selected = true;
			return grid;
		}

		/// <summary>Registers a device on a new folder, selects it and makes a playlist through the device tree's menu; returns its name.</summary>
		static string NewDevicePlaylist(MainFrameForm form, out ITargetDevice device)
		{
			var db = Get<IMasterDatabase2>(form, "_dbMaster");
			var ctx = Get<ManagedPathContext>(form, "_managedPathContext");
			device = StandardTargetDevice.CreateCDRDevice("Stick", ctx.GetManagedPath(TestMedia.NewFolder()), 640, PictureContents.FromImage(new System.Drawing.Bitmap(16, 16)), FileMask.All);
			db.AddDevice(device);
			var selector = Get<Zalnodor.Controls.IxdavoTargetSelector>(form, "ixdavoTargetSelector");
			selector.AddTargetDeviceInfo(null, "Stick", new System.Drawing.Bitmap(16, 16), device.TargetID.ToString(), true);
			selector.SelectTarget(device.TargetID, true);
			var tree = Get<Zalnodor.Controls.IxdavoTreeView>(form, "targetTreeView");
			// Focusing the tree and calling its Enter handler makes the form treat the device tree
			// as active before the New Playlist menu handler runs.
			tree.Focus();
			Call(form, "TargetTreeView_Enter_EventHandler", tree, EventArgs.Empty);
			Call(form, "targetContext_NewPalylist_Click", form, EventArgs.Empty);
			Application.DoEvents();
			// Takes the first name, so callers expect this to be the device's only playlist.
			return db.TargetPlaylistNames[0];
		}

		[Fact]
		public void FirstStartCreatesLibraryAndAsksForImport_NextStartOpensIt()
		{
			string data = TestMedia.NewFolder();
			string music = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "a.mp3"), 1, 440, "title", "Kept", "artist", "X");
			int libraryNodes = 0;
			// The first run on an empty folder creates the database and shows the import prompt,
			// which the timer answers No. The second run on the same folder opens that database
			// with the song added in the first run and shows no import prompt.
			var prompts = RunMainForm(data, form =>
			{
				libraryNodes = Get<TreeView>(form, "libraryTreeView").Nodes.Count;
				AddSong(Get<IMasterDatabase2>(form, "_dbMaster"), music);
			});
			Assert.Equal(9, libraryNodes);
			Assert.Contains("ConfirmStartupFileImportForm", prompts);
			Assert.True(File.Exists(Path.Combine(data, "Zalnodor_Corporation", "zalnodor.db")));

			int rows = -1;
			prompts = RunMainForm(data, form => rows = Rows(form));
			Assert.Equal(1, rows);
			Assert.DoesNotContain("ConfirmStartupFileImportForm", prompts);
		}

		[Fact]
		public void DoubleClickOnASongRowPlaysIt()
		{
			string song = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "a.mp3"), 5, 440, "title", "Played", "artist", "X");
			RunMainForm(TestMedia.NewFolder(), form =>
			{
				var db = Get<IMasterDatabase2>(form, "_dbMaster");
				AddSong(db, song);
				ShowSongs(form);
				// Double-clicks the cell at column 0 of row 0, the row ShowSongs selected.
				Call(form, "FileListDataGridView_CellDoubleClick_EventHandler", form, new DataGridViewCellEventArgs(0, 0));
				Assert.Equal(Zalnodor.Music.Player.PlayState.Playing, Get<Zalnodor.Music.Player.MusicPlayer>(form, "_musicPlayer").PlayState);
			});
		}

		[Fact]
		public void SearchBarFiltersByTextFieldAndRating()
		{
			string dir = TestMedia.NewFolder();
			string a = TestMedia.Tone(Path.Combine(dir, "a.mp3"), 1, 440, "title", "Alpha Song", "artist", "Bravo");
			string b = TestMedia.Tone(Path.Combine(dir, "b.mp3"), 1, 660, "title", "Charlie", "artist", "Alpha Band");
			RunMainForm(TestMedia.NewFolder(), form =>
			{
				var db = Get<IMasterDatabase2>(form, "_dbMaster");
				string idA = AddSong(db, a);
				AddSong(db, b);
				// Only song A carries a user rating; the three-star filter later leaves it as the
				// single row.
				db.UpdateSongs(0, new[] { idA }, UpdateSongsMask.UserRating, new SongInfo { USER_RATING = 4 });
				db.RefreshView();
				Call(form, "RefreshViewWithoutTargetView", true);
				Assert.Equal(2, Rows(form));

				var text = Get<Zalnodor.Controls.IxdavoSearchTextBox>(form, "searchBar_SearchText");
				text.Text = "Alpha";                           // all fields: both songs
				// Setting Text alone refilters the list, with no handler call.
				Assert.Equal(2, Rows(form));
				// With the Title condition only "Alpha Song" matches; switching to Artist replaces
				// that condition, so only "Charlie" by "Alpha Band" is left.
				Call(form, "searchBar_Condition_Title_Click", form, EventArgs.Empty);
				Assert.Equal(1, Rows(form));
				Assert.True(Get<ToolStripMenuItem>(form, "searchBar_Condition_Title").Checked);
				Call(form, "searchBar_Condition_Artist_Click", form, EventArgs.Empty);
				Assert.Equal(1, Rows(form));
				Assert.Equal("Charlie", Get<DataGridView>(form, "fileListDataGridView").Rows[0].Cells["SONG_NAME"].Value);

				// Clearing the search text through its delete button brings both rows back.
				Call(form, "SearchBar_DeleteButton_Click_EventHandler", Get<object>(form, "buttonDeleteSearchText"), EventArgs.Empty);
				Assert.Equal(2, Rows(form));

				Call(form, "searchBar_Condition_Favorite_Click", form, EventArgs.Empty);
				Get<Zalnodor.Controls.IxdavoStarRatingButton>(form, "searchBar_SearchFavoriteButton").SelectedStars = 3;
				Call(form, "SearchBar_SearchFavoriteButton_SelectedChanged_EventHandler", form, EventArgs.Empty);
				Assert.Equal(1, Rows(form));
			});
		}

		/// <summary>Edits a node's label the way a user does: the tree raises the label-edit events.</summary>
		static void Rename(TreeView tree, string from, string to)
		{
			// Takes the first top-level node with this text; nodes with the same text further down
			// are never reached.
			TreeNode node = tree.Nodes.Cast<TreeNode>().First(n => n.Text == from);
			tree.SelectedNode = node;
			node.BeginEdit();
			// BeginEdit puts an edit TextBox on the tree; filling it and calling EndEdit(false)
			// commits the text through the tree's label-edit events.
			tree.Controls.OfType<TextBox>().First().Text = to;
			node.EndEdit(false);
			Application.DoEvents();
		}

		[Fact]
		public void DevicePlaylistIsCreatedRenamedAndDeletedThroughTheTree()
		{
			RunMainForm(TestMedia.NewFolder(), form =>
			{
				var db = Get<IMasterDatabase2>(form, "_dbMaster");
				ITargetDevice device;
				string created = NewDevicePlaylist(form, out device);
				Assert.Single(db.TargetPlaylistNames);
				var tree = Get<Zalnodor.Controls.IxdavoTreeView>(form, "targetTreeView");

				Rename(tree, created, "Road trip");
				Assert.Equal(new[] { "Road trip" }, db.TargetPlaylistNames.ToArray());
				Assert.Contains(tree.Nodes.Cast<TreeNode>(), n => n.Text == "Road trip");

				// an empty name is refused (its message box is answered by the harness)
				Rename(tree, "Road trip", "  ");
				// The refused name leaves both the stored name and the node unchanged.
				Assert.Equal(new[] { "Road trip" }, db.TargetPlaylistNames.ToArray());

				tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => n.Text == "Road trip");
				// The delete handler acts on the selected node; its confirmation is answered OK by
				// the timer.
				Call(form, "targetContext_Delete_Click", form, EventArgs.Empty);
				Application.DoEvents();
				Assert.Empty(db.TargetPlaylistNames);
			}, f => DialogResult.OK);
		}

		[Fact]
		public void LibraryTreeHasItsMenuRenamesAMoodListAndDeletingItIsSafe()
		{
			RunMainForm(TestMedia.NewFolder(), form =>
			{
				var tree = Get<Zalnodor.Controls.IxdavoTreeView>(form, "libraryTreeView");
				Assert.Same(Get<ContextMenuStrip>(form, "libraryViewContextMenu"), tree.ContextMenuStrip);
				// A new library has a Picnic list at the top level of the library tree.
				TreeNode picnic = tree.Nodes.Cast<TreeNode>().First(n => n.Text == "Picnic");
				tree.SelectedNode = picnic;
				// The rename menu starts a label edit on the selected node, which the test then
				// fills and commits by hand.
				Call(form, "libraryContext_ChangePlaylistName_Click", form, EventArgs.Empty);
				Assert.True(picnic.IsEditing);
				tree.Controls.OfType<TextBox>().First().Text = "Outdoors";
				picnic.EndEdit(false);
				Assert.Equal("Outdoors", picnic.Text);
				// Deleting the renamed list must not raise an exception; one would reach error
				// through onShown or ThreadException and fail the run.
				Call(form, "libraryContext_DeletePlaylist_Click", form, EventArgs.Empty);
				Application.DoEvents();
			}, f => DialogResult.OK);
		}

		/// <summary>
		/// The fields follow the X button event layout in order, and Size = 192 pads the struct to
		/// the full size of an X event, because XSendEvent reads a whole event.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 192)]
		struct XButtonEvent
		{
			public int type;
			public IntPtr serial;
			public int send_event;
			public IntPtr display, window, root, subwindow, time;
			public int x, y, x_root, y_root;
			public uint state, button;
			public int same_screen;
		}

		[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr d);
		[DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr d);
		[DllImport("libX11.so.6")] static extern int XWarpPointer(IntPtr d, IntPtr src, IntPtr dest, int srcX, int srcY, uint srcWidth, uint srcHeight, int x, int y);
		[DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr d, IntPtr w, bool propagate, IntPtr mask, ref XButtonEvent e);
		[DllImport("libX11.so.6")] static extern int XFlush(IntPtr d);
		[DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr d, IntPtr keysym);
		[DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
		[DllImport("libX11.so.6")] static extern int XChangeProperty(IntPtr d, IntPtr w, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int elements);

		/// <summary>Makes form the active window as a window manager does; none runs under xvfb-run.</summary>
		static void Activate(Form form)
		{
			IntPtr d = XOpenDisplay(IntPtr.Zero), window = form.Handle;
			// Writes the form's window handle as the root window's _NET_ACTIVE_WINDOW property,
			// then pumps for up to 5 seconds until Windows Forms reports the form as active.
			XChangeProperty(d, XDefaultRootWindow(d), XInternAtom(d, "_NET_ACTIVE_WINDOW", false), (IntPtr)33, 32, 0, ref window, 1);
			XCloseDisplay(d);
			for (DateTime end = DateTime.Now.AddSeconds(5); Form.ActiveForm != form && DateTime.Now < end; Thread.Sleep(20))
				Application.DoEvents();
		}

		/// <summary>
		/// Drags with the left button as X delivers a mouse to the program: the button goes down on
		/// source at from, the pointer moves to to in steps of 4 pixels, the button comes up (screen points).
		/// Another X connection does it while this UI thread runs its messages. Returns how many more
		/// releases it took until the UI thread came back from the drag: 0 when the release ended it.
		/// From == to is a click; with ctrl the Control key is held down around it. Pressed 4 or 5 turns
		/// the wheel a notch up or down.
		/// </summary>
		internal static int MouseDrag(Control source, System.Drawing.Point from, System.Drawing.Point to, bool ctrl = false, uint pressed = 1)
		{
			// The handle and screen origin are read on the UI thread before the X thread starts,
			// because control members belong to the thread that created them.
			IntPtr window = source.Handle;
			System.Drawing.Point origin = source.PointToScreen(System.Drawing.Point.Empty);
			// released is set by the X thread once the first release is sent; back is set by the
			// UI loop after a DoEvents call that began after released was seen has returned.
			bool released = false, back = false;
			int extra = 0;
			var mouse = new Thread(() =>
			{
				IntPtr d = XOpenDisplay(IntPtr.Zero), root = XDefaultRootWindow(d);
				// a key event has the button event's layout, with the keycode in place of the button
				Action<int, System.Drawing.Point, uint> send = (type, at, detail) =>
				{
					// x and y are relative to the control's client area through origin, and x_root
					// and y_root are screen points; the same event carries a keycode in place of
					// the button when the control key is sent.
					var e = new XButtonEvent { type = type, display = d, window = window, root = root, x = at.X - origin.X, y = at.Y - origin.Y, x_root = at.X, y_root = at.Y, state = (type == 5 ? 0x100u : 0) | (ctrl ? 4u : 0), button = detail, same_screen = 1 };
					XSendEvent(d, window, false, IntPtr.Zero, ref e);
					XFlush(d);
				};
				Action<int, System.Drawing.Point> button = (type, at) => send(type, at, pressed);
				uint control = XKeysymToKeycode(d, (IntPtr)0xffe3);  // Control_L
				XWarpPointer(d, IntPtr.Zero, root, 0, 0, 0, 0, from.X, from.Y);
				if (ctrl)
					send(2, from, control);
				button(4, from);
				// Moves in steps of about 4 pixels along the longer axis; e.g. from (100, 100) to
				// (140, 110) gives 40 / 4 + 1 = 11 steps, and the last step lands exactly on to. A
				// click has one step onto its own point.
				int steps = Math.Max(Math.Abs(to.X - from.X), Math.Abs(to.Y - from.Y)) / 4 + 1;
				for (int i = 1; i <= steps; i++)
				{
					Thread.Sleep(50);
					XWarpPointer(d, IntPtr.Zero, root, 0, 0, 0, 0, from.X + (to.X - from.X) * i / steps, from.Y + (to.Y - from.Y) * i / steps);
					XFlush(d);
				}
				// Waits before releasing so the UI thread has handled the last pointer move.
				Thread.Sleep(300);
				button(5, to);
				Volatile.Write(ref released, true);
				// Waits up to 5 seconds (100 × 50 ms) for the UI thread to come back from handling
				// the release.
				for (int i = 0; i < 100 && !Volatile.Read(ref back); i++)
					Thread.Sleep(50);
				// Mono reads the key state when it takes an event off the X queue: Control comes up once the release is handled
				if (ctrl)
					send(3, to, control);
				// a drag still running waits for a release that will not come: end it
				for (; extra < 20 && !Volatile.Read(ref back); extra++)
				{
					// Up to 20 more releases 500 ms apart, each counted in extra, which MouseDrag
					// returns.
					button(5, to);
					Thread.Sleep(500);
				}
				XCloseDisplay(d);
			});
			mouse.Start();
			// The UI thread pumps messages while the X thread runs; a drag's message loop keeps
			// DoEvents from returning until the drag ends, which is why back means the UI thread
			// is free again.
			while (mouse.IsAlive)
			{
				bool after = Volatile.Read(ref released);
				Application.DoEvents();
				if (after)
					Volatile.Write(ref back, true);
				Thread.Sleep(20);
			}
			// Handles whatever the last events queued before the caller checks the result.
			Application.DoEvents();
			return extra;
		}

		static System.Drawing.Point Centre(Control c, System.Drawing.Rectangle r)
		{
			// Turns the centre of r, given in c's client coordinates, into a screen point; odd
			// sizes round down.
			return c.PointToScreen(new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2));
		}

		[Fact]
		public void MouseDragsAddSongsToADevicePlaylistOnceAndCopyALibraryPlaylistThere()
		{
			string song = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "a.mp3"), 1, 440, "title", "Dropped", "artist", "X");
			RunMainForm(TestMedia.NewFolder(), form =>
			{
				var db = Get<IMasterDatabase2>(form, "_dbMaster");
				string id = AddSong(db, song);
				ITargetDevice device;
				string name = NewDevicePlaylist(form, out device);
				var tree = Get<Zalnodor.Controls.IxdavoTreeView>(form, "targetTreeView");
				var library = Get<Zalnodor.Controls.IxdavoTreeView>(form, "libraryTreeView");
				library.Focus();
				Call(form, "LibraryTreeView_Enter_EventHandler", library, EventArgs.Empty);
				// the song list's selected song onto the playlist node
				var grid = ShowSongs(form);
				Application.DoEvents();
				int column = grid.Columns["SONG_NAME"].Index;
				TreeNode node = tree.Nodes.Cast<TreeNode>().First(n => n.Text == name);
				// Drags the song name cell of row 0 onto the playlist node; 0 means the first
				// release ended the drag, and the song must be in the playlist exactly once.
				Assert.Equal(0, MouseDrag(grid, Centre(grid, grid.GetCellDisplayRectangle(column, 0, true)), Centre(tree, node.Bounds)));
				Assert.Equal(new[] { id }, db.ReadPlaylistSong(device.TargetID, name).ToArray());

				// a library playlist onto the device tree
				TreeNode party = library.Nodes.Cast<TreeNode>().First(n => n.Text == "Party");
				// The drop point is a 10-pixel strip 20 pixels above the tree's bottom edge rather
				// than a node.
				Assert.Equal(0, MouseDrag(library, Centre(library, party.Bounds), Centre(tree, new System.Drawing.Rectangle(0, tree.Height - 20, tree.Width, 10))));
				Assert.Contains("Party", db.TargetPlaylistNames);
			}, f => DialogResult.OK);
		}

		[Fact]
		public void CtrlClicksInTheSongListAddRowsToTheSelectionAndTakeThemOut_ARefreshSelectsOnlyThoseAgain()
		{
			string dir = TestMedia.NewFolder();
			string[] songs = Enumerable.Range(1, 5).Select(i => TestMedia.Tone(Path.Combine(dir, i + ".mp3"), 1, 220 * i, "title", "Song " + i, "artist", "X")).ToArray();
			RunMainForm(TestMedia.NewFolder(), form =>
			{
				var db = Get<IMasterDatabase2>(form, "_dbMaster");
				foreach (string song in songs)
					AddSong(db, song);
				var grid = ShowSongs(form);
				Application.DoEvents();
				Func<int, System.Drawing.Point> row = i => Centre(grid, grid.GetCellDisplayRectangle(grid.Columns["SONG_NAME"].Index, i, true));
				Func<int[]> selected = () => grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
				// A plain click selects row 1 alone, the two control-clicks add rows 2 and 4, and
				// a later control-click on row 2 takes it out again.
				MouseDrag(grid, row(1), row(1));
				MouseDrag(grid, row(2), row(2), true);
				MouseDrag(grid, row(4), row(4), true);
				Assert.Equal(new[] { 1, 2, 4 }, selected());
				MouseDrag(grid, row(2), row(2), true);
				Assert.Equal(new[] { 1, 4 }, selected());
				// the context menu acts on the selection it is opened on
				MouseDrag(grid, row(4), row(4), false, 3);
				Get<ContextMenuStrip>(form, "fileListContext").Close();
				Assert.Equal(new[] { 1, 4 }, selected());
				// a refresh (after Properties or an import) selects the rows selected before it, and no others
				Call(form, "RefreshFileListView");
				Assert.Equal(new[] { 1, 4 }, selected());
			});
		}

		[Fact]
		public void TheWheelScrollsTheListUnderThePointer()
		{
			string dir = TestMedia.NewFolder();
			// Forty songs make the list taller than its view, so a wheel turn has room to scroll.
			string[] songs = Enumerable.Range(1, 40).Select(i => TestMedia.Tone(Path.Combine(dir, i + ".mp3"), 1, 220 + i, "title", "Song " + i, "artist", "Artist " + i)).ToArray();
			RunMainForm(TestMedia.NewFolder(), form =>
			{
				var db = Get<IMasterDatabase2>(form, "_dbMaster");
				foreach (string song in songs)
					AddSong(db, song);
				var grid = ShowSongs(form);
				// The window is made active and the grid focused before the wheel turns; each
				// MouseDrag with pressed 5 is one notch down over row 2.
				Activate(form);
				grid.Focus();
				Application.DoEvents();
				System.Drawing.Point row = Centre(grid, grid.GetCellDisplayRectangle(grid.Columns["SONG_NAME"].Index, 2, true));
				for (int i = 0; i < 3; i++)
					MouseDrag(grid, row, row, false, 5);
				Assert.True(grid.VerticalScrollingOffset > 0, "the song list did not scroll");
				// the artist list under the pointer scrolls while the song list keeps the focus
				var artists = Get<ListBox>(form, "artistListBox");
				System.Drawing.Point artist = Centre(artists, artists.GetItemRectangle(1));
				for (int i = 0; i < 3; i++)
					MouseDrag(artists, artist, artist, false, 5);
				Assert.True(artists.TopIndex > 0, "the artist list did not scroll");
			});
		}

		[Fact]
		public void SongsCopiedFromTheLibraryArePastedIntoADevicePlaylist()
		{
			string song = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "a.mp3"), 1, 440, "title", "Copied", "artist", "X");
			RunMainForm(TestMedia.NewFolder(), form =>
			{
				var db = Get<IMasterDatabase2>(form, "_dbMaster");
				string id = AddSong(db, song);
				var grid = ShowSongs(form);
				grid.Focus();
				Call(form, "mainMenu_EditMenu_Copy_Click", form, EventArgs.Empty);
				Application.DoEvents();

				ITargetDevice device;
				string name = NewDevicePlaylist(form, out device);
				var tree = Get<Zalnodor.Controls.IxdavoTreeView>(form, "targetTreeView");
				tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => n.Text == name);
				tree.Focus();
				Application.DoEvents();

				// Paste is offered once songs are copied from the focused grid and a device
				// playlist is selected in the focused tree.
				Assert.True((bool)typeof(MainFrameForm).GetProperty("IsPasteMenuAvialable", Any).GetValue(form));
				Call(form, "mainMenu_EditMenu_Paste_Click", form, EventArgs.Empty);
				Assert.Equal(new[] { id }, db.ReadPlaylistSong(device.TargetID, name).ToArray());
			}, f => DialogResult.OK);
		}

		[Fact]
		public void AnalyzeRequestAnalysesTheSelectedSongInTheBackground()
		{
			string song = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "a.mp3"), 20, 440, "title", "Tone", "artist", "X");
			RunMainForm(TestMedia.NewFolder(), form =>
			{
				var db = Get<IMasterDatabase2>(form, "_dbMaster");
				string id = AddSong(db, song);
				var grid = ShowSongs(form);
				// the auto playlist dialog, opened before and closed, is kept and shows the song once analysed
				Call(form, "AutoPlaylistDialog", new object[] { null });
				var dialog = Get<AutoPlaylistForm2>(form, "_autoPlaylistForm");
				dialog.Close();
				Call(form, "fileListContext_AnalyzeRequest_Click", form, EventArgs.Empty);

				// the module writes the impression point (song attribute 1001/0) when it is done
				Func<bool> analysed = () =>
				{
					// Analysis counts as done once the song's 1001/0 row no longer has its first
					// three values all zero, as AddSong wrote them; the loop waits up to 60
					// seconds.
					using (var view = new DataView(db.GetSongAttTable(), string.Format("SONG_ID='{0}' and ATT_ID=1001 and ATT_SUB_ID=0 and NOT(INT_VALUE1=0 and INT_VALUE2=0 and INT_VALUE3=0)", id), "", DataViewRowState.CurrentRows))
						return view.Count == 1;
				};
				DateTime end = DateTime.Now.AddSeconds(60);
				while (!analysed() && DateTime.Now < end)
				{
					Application.DoEvents();
					Thread.Sleep(50);
				}
				Assert.True(analysed(), "the song was not analysed");
				// The closed dialog is kept, and its _impressionValueList must come to hold
				// exactly one entry for the analysed song.
				var map = (System.Collections.IDictionary)typeof(AutoPlaylistForm2).GetField("_impressionValueList", Any).GetValue(dialog);
				for (end = DateTime.Now.AddSeconds(5); map.Count == 0 && DateTime.Now < end; Thread.Sleep(20))
					Application.DoEvents();
				Assert.Equal(1, map.Count);
				// Suspends background analysis before the window closes.
				Call(form, "BackgroundAnalyzeSuspend");
			});
		}

		[Fact]
		public void AnalysisSettingMenuAppliesAndKeepsTheChoice()
		{
			string data = TestMedia.NewFolder();
			RunMainForm(data, form =>
			{
				var module = Get<Zalnodor.Music.COM.BackgroundAnalyze>(form, "_backgroundAnalyzeModule");
				Assert.False(module.IsStopped);
				// The handler reads the choice from its sender, so the Stop menu item itself is
				// passed in.
				Call(form, "ContextMenuBackAnalysis_Click_EventHandler", Get<object>(form, "contextMenuBackAnalysis_Stop"), EventArgs.Empty);
				Assert.True(module.IsStopped);
				// Opening the menu sets the check marks from the module's current state.
				Call(form, "ContextMenuBackAnalysis_Opening_EventHandler", form, new System.ComponentModel.CancelEventArgs());
				Assert.True(Get<ToolStripMenuItem>(form, "contextMenuBackAnalysis_Stop").Checked);
				Assert.False(Get<ToolStripMenuItem>(form, "contextMenuBackAnalysis_Normal").Checked);
			});
			bool stoppedAtNextStart = false;
			// A second run on the same folder must read the stored choice and start with the
			// module stopped.
			RunMainForm(data, form => stoppedAtNextStart = Get<Zalnodor.Music.COM.BackgroundAnalyze>(form, "_backgroundAnalyzeModule").IsStopped);
			Assert.True(stoppedAtNextStart);
		}
	}
}

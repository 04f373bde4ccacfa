/*
 * Opens each of the program's dialogs modally on an STA thread of its own, checks its layout once
 * shown, drives it by reading private control fields through reflection and clicking its buttons,
 * then checks what it wrote to the library, the settings or the device. Show ties these together:
 * a WinForms timer from Answer answers any other window or records it as a failure, and any
 * failure sets DialogResult.Abort so ShowDialog returns and the error is rethrown. Each test
 * builds a new library and device in temporary folders, and settings go to a new XDG_CONFIG_HOME.
 * One test runs the program's own Main in a separate AppDomain through ProgramRunner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalnodor.Common;
using Zalnodor.Controls;
using Zalnodor.DataManager;
using Zalnodor.Music.Database;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;

namespace Zalnodor.Tests
{
	/// <summary>
	/// The program's dialogs, each opened under Xvfb with what its opener in the main window
	/// passes, laid out from its resources, driven through its own controls and closed.
	/// </summary>
	[Collection("Database")]
	public class DialogsTests
	{
		/// <summary>
		/// Covers private and public instance members alike, since the dialogs keep their controls
		/// in private fields.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		static T F<T>(object o, string name)
		{
			// GetField looks on the object's runtime type. A wrong name gives null, so GetValue
			// throws NullReferenceException; a wrong T throws InvalidCastException.
			return (T)o.GetType().GetField(name, Any).GetValue(o);
		}

		/// <summary>Runs body on a UI thread of its own and rethrows what it threw.</summary>
		static void OnUiThread(Action body)
		{
			// The failure is caught here and rethrown on the test thread with its type and
			// message, so it fails the test instead of ending the UI thread unseen.
			Exception error = null;
			var thread = new Thread(() =>
			{
				try { body(); }
				catch (Exception ex) { error = ex; }
			});
			// WinForms dialogs need a single-threaded apartment.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// The 60-second limit turns a dialog that never closes into a failure instead of a
			// hung run.
			Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the dialog did not close");
			if (error != null)
				throw new Exception(error.GetType().Name + ": " + error.Message, error);
		}

		/// <summary>
		/// Shows form modally; once shown, checks that it is usable and runs drive (which closes it
		/// through its own buttons). Other windows that come up meanwhile (message boxes) are answered
		/// with answer(text), or fail the test when no answer is given. Returns the dialog result.
		/// </summary>
		static DialogResult Show(Form form, Action<Form> drive, Func<string, DialogResult> answer = null)
		{
			Exception error = null;
			// Only the first failure is kept: the prompt handler sets error only while it is still
			// null.
			var timer = Answer(form, answer, e => error = error ?? e);
			// drive is queued with BeginInvoke from Shown, so it runs inside the dialog's message
			// loop after the dialog has appeared.
			form.Shown += (s, e) => form.BeginInvoke((MethodInvoker)delegate
			{
				try
				{
					AssertUsable(form);
					drive(form);
				}
				catch (Exception ex) { error = ex; }
				// Setting Abort closes the modal dialog, so ShowDialog returns even when drive
				// failed before clicking anything.
				if (error != null)
					form.DialogResult = DialogResult.Abort;
			});
			DialogResult result = form.ShowDialog();
			// The timer stops answering once the dialog has closed; it is disposed before the
			// failure is rethrown.
			timer.Dispose();
			if (error != null)
				throw new Exception(form.GetType().Name + ": " + error.Message, error);
			return result;
		}

		/// <summary>Answers the message boxes and other windows that come up over form.</summary>
		static System.Windows.Forms.Timer Answer(Form form, Func<string, DialogResult> answer, Action<Exception> fail)
		{
			// Every 300 ms the tick looks at each visible open form other than the dialog itself.
			// The list is copied first, because answering can close forms while the loop runs.
			var timer = new System.Windows.Forms.Timer { Interval = 300 };
			timer.Tick += (s, e) =>
			{
				foreach (Form other in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (other == form || !other.Visible)
						continue;
					// A message box keeps its text in a field of its own.
					FieldInfo field = other.GetType().GetField("msgbox_text", Any);
					// Forms without that field are known by their caption.
					string text = field != null ? (string)field.GetValue(other) : other.Text;
					// With no answer function, any prompt is recorded as a failure and cancelled
					// so the dialog can go on; otherwise answer picks the result from the text.
					if (answer == null)
						fail(new Exception("unexpected prompt: " + text));
					other.DialogResult = answer != null ? answer(text) : DialogResult.Cancel;
				}
			};
			timer.Start();
			return timer;
		}

		static void Click(Form form, string button)
		{
			// The field may be a Button or another IButtonControl. DoEvents after the click lets
			// the messages it queued, such as closing, run before the caller goes on.
			object b = form.GetType().GetField(button, Any).GetValue(form);
			if (b is Button)
				((Button)b).PerformClick();
			else
				((IButtonControl)b).PerformClick();
			Application.DoEvents();
		}

		/// <summary>
		/// Every shown control has a size, lies inside its parent and does not cover a shown sibling;
		/// shown buttons carry a text.
		/// </summary>
		static void AssertUsable(Control parent)
		{
			// Only visible children are checked; messages name each one by the form type and the
			// control name.
			var shown = parent.Controls.Cast<Control>().Where(c => c.Visible).ToList();
			foreach (Control c in shown)
			{
				string name = parent.FindForm().GetType().Name + "." + c.Name;
				Assert.True(c.Width > 0 && c.Height > 0, name + " has no size");
				// Bounds and overlap checks are skipped inside tab controls, whose pages share the
				// same area, and inside auto-scrolling containers, whose children may lie beyond
				// the visible area.
				if (!(parent is TabControl) && !(parent is ScrollableControl && ((ScrollableControl)parent).AutoScroll))
				{
					Rectangle r = parent.DisplayRectangle;
					Assert.True(c.Left >= r.Left && c.Top >= r.Top && c.Right <= r.Right && c.Bottom <= r.Bottom,
						name + " " + c.Bounds + " lies outside " + parent.Name + " " + r);
					foreach (Control o in shown)
						if (o != c && !(parent is TabControl))
							Assert.False(c.Bounds.IntersectsWith(o.Bounds), name + " " + c.Bounds + " covers " + o.Name + " " + o.Bounds);
				}
				// Buttons and radio buttons must show some text.
				if (c is Button || c is RadioButton)
					Assert.False(string.IsNullOrEmpty(c.Text), name + " has no text");
				if (c is TabControl)
				{
					// Every page is shown in turn.
					var tabs = (TabControl)c;
					// Each page is selected in turn, with DoEvents so it is laid out before it is
					// checked. The first selection is restored afterwards, so drive finds the
					// dialog as it opened.
					int selected = tabs.SelectedIndex;
					for (int i = 0; i < tabs.TabCount; i++)
					{
						tabs.SelectedIndex = i;
						Application.DoEvents();
						AssertUsable(tabs.TabPages[i]);
					}
					tabs.SelectedIndex = selected;
				}
				else if (!(c is UserControl) && !(c is ListControl) && !(c is TextBoxBase) && !(c is IxdavoCollapsibleGroupBox && ((IxdavoCollapsibleGroupBox)c).Collapsed))
					AssertUsable(c);
			}
		}

		/// <summary>A text of the program's string resources.</summary>
		static string Text(string name)
		{
			// Reads the static non-public property of the generated Resources class in the
			// program's assembly, so an expected text matches the one the dialog shows in the
			// current culture.
			Type resources = typeof(MainFrameForm).Assembly.GetType("Zalnodor.Properties.Resources");
			return (string)resources.GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		}

		static string Managed(string realFolder)
		{
			// Same form as DatabaseTests.Managed: <//machine>, then the folder with exactly one
			// trailing slash.
			return "<//" + Environment.MachineName + ">" + realFolder.TrimEnd('/') + "/";
		}

		static ISongInfo Song(string folder, string file, string title, string artist)
		{
			// Each song gets a new GUID; album and track are fixed as Album and 1.
			SongInfo s = new SongInfo();
			s.SONG_ID = Guid.NewGuid().ToString();
			s.FILE_DIR = new ManagedFilePath(Managed(folder));
			s.FILE_NAME = file;
			s.SONG_NAME = title;
			s.ARTIST_NAME = artist;
			s.ALBUM_NAME = "Album";
			s.ALBUM_TRACK = 1;
			s.FILE_DATE = DateTime.Now;
			return s;
		}

		/// <summary>A new library (the program creates it on first start) with the given songs.</summary>
		static IMasterDatabase2 Library(params string[] titles)
		{
			// Each library lives in a new folder and is created before it is opened. Every title
			// becomes a song "title.mp3" by Artist, each in a new folder of its own, and
			// RaiseAddSongEvent follows once for the batch.
			string path = Path.Combine(TestMedia.NewFolder(), "zalnodor.db");
			IMasterDatabase2 db = DatabaseObjectBuilder.CreateMasterDBObject2();
			db.CreateDatabase(path);
			db.OpenDatabase(path);
			foreach (string t in titles)
				db.AddSong_NoEvent(0, Song(TestMedia.NewFolder(), t + ".mp3", t, "Artist"), null);
			db.RaiseAddSongEvent();
			return db;
		}

		/// <summary>A registered USB device of the given model type.</summary>
		static ITargetDevice Device(IMasterDatabase2 db, string modelType = "")
		{
			// The device folder is new for each call; TargetID is 0x1234.
			ITargetDevice dev = StandardTargetDevice.CreateUSBDevice("dev", new ManagedFilePath(Managed(TestMedia.NewFolder())), 0,
				PictureContents.FromImage(new Bitmap(16, 16)), FileMask.All);
			dev.TargetID = 0x1234;
			var info = new TargetExtendInfo { ModelType = modelType, ModelName = modelType };
			// SetTargetExtendInfo is a static non-public method of MainFrameForm, called through
			// reflection to attach the model type and name before the device is added.
			typeof(MainFrameForm).GetMethod("SetTargetExtendInfo", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { dev, info });
			db.AddDevice(dev);
			return dev;
		}

		/// <summary>The main window's song grid showing the library, with the first rows selected.</summary>
		static IxdavoDataGridView Grid(Form host, IMasterDatabase2 db, int selected)
		{
			var grid = new IxdavoDataGridView();
			host.Controls.Add(grid);
			// The grid shows a copy of the filtered view, made by ToTable, so library changes
			// after this do not reach it.
			grid.DataSource = db.FilteredView.ToTable();
			// The host is created before rows are selected, and ClearSelection drops any selection
			// the grid made by itself, so exactly the first selected rows are chosen.
			host.CreateControl();
			grid.ClearSelection();
			for (int i = 0; i < selected; i++)
				grid.Rows[i].Selected = true;
			return grid;
		}

		/// <summary>Points the user's application-data folder at a new folder for the settings file.</summary>
		static void NewSettingsFolder()
		{
			// A UserSettingAccesser made after this reads and writes its settings in the new
			// folder, so settings left by other tests are not seen.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", TestMedia.NewFolder());
		}

		[Fact]
		public void ConfirmTargetRegistration_YesWithDatabaseOnly()
		{
			OnUiThread(() =>
			{
				using (var form = new ConfirmTargetRegistrationForm())
				{
					var result = Show(form, f =>
					{
						// The radio button is checked through its field before Yes, so
						// OperationMode reflects it.
						F<RadioButton>(f, "radioButtonCreateDataBaseOnly").Checked = true;
						Click(f, "buttonYes");
					});
					Assert.Equal(DialogResult.Yes, result);
					Assert.Equal(ConfirmNewTargetOperationMode.CreateDataBaseOnlyWithoutResistration, form.OperationMode);
				}
			});
		}

		[Fact]
		public void DeleteCdFolder_AnswersNo()
		{
			OnUiThread(() =>
			{
				using (var form = new DeleteCdFolderForm())
					Assert.Equal(DialogResult.No, Show(form, f => Click(f, "buttonNo")));
			});
		}

		[Fact]
		public void OverflowPlaylist_ReturnsChosenPlaylist()
		{
			OnUiThread(() =>
			{
				var list = new List<OverflowPlaylistForm.PlaylistInfo>();
				foreach (string n in new[] { "One", "Two" })
					list.Add(new OverflowPlaylistForm.PlaylistInfo { playlistId = n, text = n });
				using (var form = new OverflowPlaylistForm(list))
				{
					var result = Show(form, f =>
					{
						F<ListBox>(f, "listBoxPlaylistName").SelectedIndex = 1;
						Click(f, "buttonOk");
					});
					Assert.Equal(DialogResult.OK, result);
					Assert.Equal("Two", form.SelectedPlaylistName);
				}
			});
		}

		[Fact]
		public void ConfirmStartupFileImport_YesKeepsFileTypesForTheNextStart()
		{
			// The dialog starts from the settings found in a new folder.
			NewSettingsFolder();
			OnUiThread(() =>
			{
				using (var form = new ConfirmStartupFileImportForm(new UserSettingAccesser()))
				{
					var result = Show(form, f =>
					{
						F<CheckBox>(f, "checkBoxFileTypeWAV").Checked = false;
						Click(f, "buttonYes");
					});
					Assert.Equal(DialogResult.Yes, result);
				}
			});
			// A new accessor reads what the dialog saved: with WAV unticked, the saved file mask
			// is MP3, WMA and M4A.
			var again = new UserSettingAccesser();
			Assert.False(again.LoadFileSettingInfo().EnableWAV);
			Assert.True(again.LoadFileSettingInfo().EnableMP3);
			Assert.Equal(FileMask.MP3 | FileMask.WMA | FileMask.M4A, again.LoadFileSettingFileMask());
		}

		[Fact]
		public void OptionSetting_OkSavesDisplayItemsAndTransferSetting()
		{
			NewSettingsFolder();
			IMasterDatabase2 db = Library("Song A");
			var setting = new UserSettingAccesser();
			OnUiThread(() =>
			{
				using (var host = new Form())
				using (var form = new OptionSettingForm(db, setting, new DataGridView(), (s, e) => { }, e => { }))
				{
					var result = Show(form, f =>
					{
						F<CheckBox>(f, "checkBoxDisplayItem_Artist").Checked = false;
						F<RadioButton>(f, "radioButton_SameName_NotOverwrite").Checked = true;
						Click(f, "okButton");
					});
					Assert.Equal(DialogResult.OK, result);
				}
			});
			// OK changes the settings object in memory; Save writes it, and a new accessor reads
			// Artist as hidden and absent from SelectedItems, and the same-name setting as
			// NotOverwrite.
			Assert.False(setting.Items.Single(i => i.itemId == DisplayItemId.ArtistName).visible);
			Assert.Equal((int)TrnasSettingSameName.NotOverwrite, setting.SameNameSetting);
			setting.Save();
			var again = new UserSettingAccesser();
			Assert.False(again.Items.Single(i => i.itemId == DisplayItemId.ArtistName).visible);
			Assert.DoesNotContain(again.SelectedItems, i => i.itemId == DisplayItemId.ArtistName);
			Assert.Equal((int)TrnasSettingSameName.NotOverwrite, again.SameNameSetting);
		}
	
		[Fact]
		public void PropertySetting_ShowsDrmAndPath_OkWritesTheEditedTitle()
		{
			string folder = TestMedia.NewFolder();
			// The song has a real one-second file, so the dialog can show its full path.
			// IS_PROTECTED is expected to show the DRM-valid resource text.
			string file = TestMedia.Tone(Path.Combine(folder, "a.mp3"), 1);
			IMasterDatabase2 db = Library();
			ISongInfo song = Song(folder, "a.mp3", "Song A", "Artist");
			song.IS_PROTECTED = true;
			string id = db.AddSong_NoEvent(0, song, null);
			db.RaiseAddSongEvent();
			OnUiThread(() =>
			{
				using (var host = new Form())
				{
					// One row is selected, so the dialog edits that song.
					IxdavoDataGridView grid = Grid(host, db, 1);
					using (var form = new PropertySettingForm(db, grid, null))
					{
						var result = Show(form, f =>
						{
							Assert.Equal(Text("String_DRM_Valid"), F<Label>(f, "protecedValue").Text);
							Assert.Equal(file, F<Label>(f, "filePathValue").Text);
							F<TextBox>(f, "songNameTextBox").Text = "Renamed";
							Click(f, "okButton");
						});
						Assert.Equal(DialogResult.OK, result);
					}
				}
			});
			// After OK the library holds the new title.
			Assert.Equal("Renamed", db.FindSongByID(0, id).SONG_NAME);
		}

		[Fact]
		public void MultiPropertySetting_OkWritesTickedArtistToAllSelected()
		{
			IMasterDatabase2 db = Library("Song A", "Song B", "Song C");
			OnUiThread(() =>
			{
				using (var host = new Form())
				{
					IxdavoDataGridView grid = Grid(host, db, 2);
					// The ids of the two selected rows are read before the dialog opens, to check
					// afterwards that both got the artist.
					var ids = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["SONG_ID"].Value).ToList();
					using (var form = new MultiPropertySettingForm(db, grid, null))
					{
						var result = Show(form, f =>
						{
							// The artist box is ticked, so the text in textBoxArtist is applied to
							// every selected song.
							F<CheckBox>(f, "checkBoxArtist").Checked = true;
							F<TextBox>(f, "textBoxArtist").Text = "Both";
							Click(f, "buttonOk");
						});
						Assert.Equal(DialogResult.OK, result);
					}
					foreach (string id in ids)
						Assert.Equal("Both", db.FindSongByID(0, id).ARTIST_NAME);
				}
			});
		}

		[Fact]
		public void SmartPlaylist_NewWritesTheRuleSetInTheRow()
		{
			var info = new SmartPlaylistProperty();
			string name = null;
			OnUiThread(() =>
			{
				using (var form = new SmartPlaylistForm(AutoplaylistEditMode.New, info))
				{
					var result = Show(form, f =>
					{
						// Rule rows are PanelRuleGroup controls kept in _panelGroupList; the first
						// is the row the dialog opens with.
						PanelRuleGroup row = F<List<PanelRuleGroup>>(f, "_panelGroupList")[0];
						// A second row makes the window grow; it must stay usable.
						row.buttonAdd.PerformClick();
						Application.DoEvents();
						AssertUsable(f);
						F<TextBox>(f, "textBoxPlaylistName").Text = "Mine";
						F<CheckBox>(f, "checkBoxUseRules").Checked = true;
						row.checkBoxUseCondition.Checked = true;
						// The first row is filled as ARTIST_NAME Equal "Artist 1", with its
						// condition ticked.
						F<ComboBox>(row, "comboBoxFirstKey").SelectedValue = SmartPlaylistTarget.ARTIST_NAME;
						F<ComboBox>(row, "comboBoxThirdKey").SelectedValue = SmartPlaylistOperatorType.Equal;
						F<TextBox>(row, "textBoxSecondKeyString").Text = "Artist 1";
						Click(f, "buttonOk");
					});
					Assert.Equal(DialogResult.OK, result);
					name = form.PlaylistName;
				}
			});
			// OK writes into the object given to the constructor: the filled row first, then the
			// added one, two rules in all.
			Assert.Equal(2, info.Rules.Count);
			SmartPlaylistRuleRecord rule = info.Rules[0];
			Assert.True(rule.UseCondition);
			Assert.Equal(SmartPlaylistTarget.ARTIST_NAME, rule.Target);
			Assert.Equal(SmartPlaylistOperatorType.Equal, rule.Operator);
			Assert.Equal("Artist 1", rule.Value);
			Assert.Equal("Mine", name);
		}

		[Fact]
		public void SmartPlaylist_PropertyNamesThePlaylistAfterItsOnlyRule()
		{
			var info = new SmartPlaylistProperty();
			info.Rules.Add(new SmartPlaylistRuleRecord { UseCondition = true, Target = SmartPlaylistTarget.GENRE_NAME, Operator = SmartPlaylistOperatorType.Equal, Value = "Jazz" });
			string name = null;
			OnUiThread(() =>
			{
				using (var form = new SmartPlaylistForm(AutoplaylistEditMode.Propery, info))
				{
					// In property mode with one Jazz genre rule, OK must replace the name Old with
					// the rule's value.
					form.PlaylistName = "Old";
					Assert.Equal(DialogResult.OK, Show(form, f => Click(f, "buttonOk")));
					name = form.PlaylistName;
				}
			});
			Assert.Equal("Jazz", name);
		}

		[Fact]
		public void AutoPlaylist_OpensOnTheLibraryAndCancels()
		{
			IMasterDatabase2 db = Library("Song A");
			OnUiThread(() =>
			{
				using (var form = new AutoPlaylistForm2(db))
				{
					// Opening on a one-song library and cancelling must raise no prompt, since
					// Show fails on any.
					Show(form, f => Click(f, "buttonCancelPlaylist"));
				}
			});
		}

		[Fact]
		public void AutoPlaylist_OkWithTheDefaultSelectionMakesThePlaylist()
		{
			IMasterDatabase2 db = Library();
			var ids = new List<string>();
			// Three songs are added, and a device is registered and made the target so the new
			// playlist is created for it.
			for (int i = 1; i <= 3; i++)
				ids.Add(db.AddSong_NoEvent(0, Song(TestMedia.NewFolder(), "s.mp3", "Song " + i, "Artist"), null));
			ITargetDevice dev = Device(db);
			db.TargetDevice = dev.TargetID;
			string name = null;
			OnUiThread(() =>
			{
				using (var form = new AutoPlaylistForm2(db))
				{
					var result = Show(form, f =>
					{
						// songs analysed while the dialog is open come onto the map; "All" stays selected
						for (int i = 0; i < ids.Count; i++)
							form.AddImpressionPointForBackgroundAnalyzing(ids[i], "Song " + i, 0.5f * (i + 1), 0.5f);
						// The name the dialog proposes is read before OK, so the playlist can be
						// looked up afterwards; all three songs must be in it.
						name = F<TextBox>(f, "textBox_PlaylistName").Text;
						Click(f, "buttonCreatePlaylist");
					});
					Assert.Equal(DialogResult.OK, result);
				}
			});
			Assert.Equal(3, db.ReadPlaylistSong(dev.TargetID, name).Count);
		}

		/// <summary>
		/// Runs the program's Main in a domain of its own, where no thread has made a control yet; once
		/// the main window shows, opens the auto playlist dialog on its library and returns the songs on the map.
		/// </summary>
		public class ProgramRunner : MarshalByRefObject
		{
			/// <summary>
			/// A background watcher polls every 100 ms for a visible MainFrameForm with a handle.
			/// It then opens the dialog on the window's own _dbMaster library, on the window's
			/// thread, and pumps messages for up to 20 s until _impressionValueList holds the given
			/// number of songs. It records the count and closes the main window so Main ends; -1
			/// means the dialog never ran.
			/// </summary>
			public int AutoPlaylistPoints(int songs)
			{
				int points = -1;
				var watcher = new Thread(() =>
				{
					Form main = null;
					while (main == null || !main.IsHandleCreated || !main.Visible)
					{
						Thread.Sleep(100);
						main = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is MainFrameForm);
					}
					main.BeginInvoke((MethodInvoker)delegate
					{
						using (var form = new AutoPlaylistForm2(F<IMasterDatabase2>(main, "_dbMaster")))
						{
							form.Show(main);
							var map = F<System.Collections.IDictionary>(form, "_impressionValueList");
							// Each pass sleeps 20 ms after pumping messages, so the dialog's work
							// can go on while the loop waits.
							for (DateTime end = DateTime.Now.AddSeconds(20); map.Count < songs && DateTime.Now < end; Thread.Sleep(20))
								Application.DoEvents();
							points = map.Count;
						}
						main.Close();
					});
				});
				// As a background thread the watcher does not keep the process alive if the main
				// window never shows.
				watcher.IsBackground = true;
				watcher.Start();
				// Main is invoked through the assembly entry point on an STA thread, with no
				// arguments.
				var ui = new Thread(() => typeof(MainFrameForm).Assembly.EntryPoint.Invoke(null, null));
				ui.SetApartmentState(ApartmentState.STA);
				ui.Start();
				Assert.True(ui.Join(TimeSpan.FromMinutes(1)), "the program did not end");
				return points;
			}
		}

		[Fact]
		public void AutoPlaylist_MapShowsEveryAnalysedSongWhenMainStartsQuickTime()
		{
			// The library is created at the path under XDG_DATA_HOME that Main opens. Each of the
			// three songs gets attribute 1001 with four int values, and the database is closed
			// before Main opens it.
			string data = TestMedia.NewFolder();
			IMasterDatabase2 db = DatabaseObjectBuilder.CreateMasterDBObject2();
			string path = Path.Combine(data, "Zalnodor_Corporation", "zalnodor.db");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			db.CreateDatabase(path);
			db.OpenDatabase(path);
			for (int i = 1; i <= 3; i++)
				db.SetSongAtt(db.AddSong_NoEvent(0, Song(TestMedia.NewFolder(), "s.mp3", "Song " + i, "Artist"), null), 1001, 0, new[] { 10 * i, 20 * i, 30, 0 }, null);
			db.CloseDatabase();
			// The data, config and temp folders are redirected for the program and restored in
			// finally; the new domain shares the process environment.
			string[] names = { "XDG_DATA_HOME", "XDG_CONFIG_HOME", "TMPDIR" };
			string[] saved = names.Select(Environment.GetEnvironmentVariable).ToArray();
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", TestMedia.NewFolder());
			Environment.SetEnvironmentVariable("TMPDIR", TestMedia.NewFolder());
			AppDomain domain = AppDomain.CreateDomain("Program", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				// ProgramRunner derives from MarshalByRefObject, so it is created in the new
				// domain and called through a proxy; only the int result crosses back.
				var runner = (ProgramRunner)domain.CreateInstanceAndUnwrap(typeof(ProgramRunner).Assembly.FullName, typeof(ProgramRunner).FullName);
				Assert.Equal(3, runner.AutoPlaylistPoints(3));
			}
			finally
			{
				// Unloading the domain drops what Main loaded and left in it, before the variables
				// are restored.
				AppDomain.Unload(domain);
				for (int i = 0; i < names.Length; i++)
					Environment.SetEnvironmentVariable(names[i], saved[i]);
			}
		}

		[Fact]
		public void PlaylistProperty_OkRenamesThePlaylist()
		{
			IMasterDatabase2 db = Library("Song A");
			ITargetDevice dev = Device(db, "08");
			db.TargetDevice = dev.TargetID;
			db.AddNewPlaylist(dev.TargetID, "List");
			OnUiThread(() =>
			{
				// The dialog gets the library, the playlist name, 50, false and three callbacks
				// that do nothing.
				using (var form = new PlaylistPropertyForm(db, "List", 50, false, delegate { }, delegate { }, delegate { }))
				{
					var result = Show(form, f =>
					{
						F<TextBox>(f, "textBoxPlaylistName").Text = "Renamed";
						Click(f, "buttonOk");
					});
					Assert.Equal(DialogResult.OK, result);
				}
			});
			// After OK the playlist is found under its new name.
			Assert.NotNull(db.GetPlaylistID(dev.TargetID, "Renamed"));
		}

		[Fact]
		public void PlaylistProperty_AClickOnTheDisabledPreviousButtonLeavesThePreviewOpen()
		{
			IMasterDatabase2 db = Library();
			ITargetDevice dev = Device(db, "08");
			db.TargetDevice = dev.TargetID;
			db.AddNewPlaylist(dev.TargetID, "List");
			// Two songs are put in List, and PlaylistName names it, so the preview has a playlist
			// to work on.
			ISongInfo a = Song(TestMedia.NewFolder(), "a.mp3", "Song A", "Artist"), b = Song(TestMedia.NewFolder(), "b.mp3", "Song B", "Artist");
			db.AddSong_NoEvent(0, a, null);
			db.AddSong_NoEvent(0, b, null);
			db.ReplacePlaylistSong(dev.TargetID, "List", new[] { a.SONG_ID, b.SONG_ID });
			db.PlaylistName = "List";
			OnUiThread(() =>
			{
				using (var form = new PlaylistPropertyForm(db, "List", 50, false, delegate { }, delegate { }, delegate { }))
				{
					Show(form, f =>
					{
						// Crossfade is ticked before the disabled previous button is pressed.
						F<CheckBox>(f, "checkBoxCrossfade").Checked = true;
						var preview = F<IxdavoCollapsibleGroupBox>(f, "groupBoxPreview");
						var previous = F<Control>(f, "preview_ButtonBackward");
						Assert.False(previous.Enabled);
						// The press and release both land at the centre of the button in screen
						// coordinates, through MainFormTests.MouseDrag; the preview group box must
						// stay expanded.
						System.Drawing.Point centre = previous.PointToScreen(new System.Drawing.Point(previous.Width / 2, previous.Height / 2));
						MainFormTests.MouseDrag(previous, centre, centre);
						Assert.False(preview.Collapsed, "the preview collapsed");
						Click(f, "buttonCancel");
					});
				}
			});
		}

		[Fact]
		public void PlaylistNameGenerator_GivesTheFirstNameNotTaken()
		{
			IMasterDatabase2 db = Library();
			ITargetDevice dev = Device(db);
			// Auto and Auto(1) are taken, so names are tried in the generator's order until
			// AddNewPlaylist stops throwing PLAYLIST_EXISTED; the first free one must be Auto(2).
			db.AddNewPlaylist(dev.TargetID, "Auto");
			db.AddNewPlaylist(dev.TargetID, "Auto(1)");
			// As AutoPlaylistForm2 names its new playlist: the next name until one is free.
			var generator = new PlaylistNameGenerator("Auto");
			string name;
			while (true)
			{
				name = generator.GetPlaylistName();
				try
				{
					db.AddNewPlaylist(dev.TargetID, name);
					break;
				}
				catch (MusicRecordException e)
				{
					Assert.Equal(MusicRecordException.ErrorType.PLAYLIST_EXISTED, e.errorType);
				}
			}
			Assert.Equal("Auto(2)", name);
		}

		[Fact]
		public void MusicFileImport_ImportsAFileIntoTheLibrary()
		{
			IMasterDatabase2 db = Library();
			// The tone file carries the title tag Imported, which the library must take as the
			// song name.
			string file = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "a.mp3"), 1, 440, "title", "Imported", "artist", "X");
			OnUiThread(() =>
			{
				// drive does nothing: the dialog must close by itself once the import ends, and
				// any prompt is answered No.
				using (var form = new MusicFileImportForm(db, false, 0, null, false, "Checking", "Checking files", "Importing", "Imported"))
				{
					form.SetImportFileMask(FileMask.All);
					form.FilePaths = new[] { file };
					Show(form, f => { }, text => DialogResult.No);
				}
			});
			// RefreshView reloads the view, and the library must then hold exactly one song,
			// titled from the file's tag.
			db.RefreshView();
			Assert.Equal("Imported", Assert.Single(db.FilteredView.Cast<DataRowView>())["SONG_NAME"]);
		}

		[Fact]
		public void TargetInitWizard_CompletesWithNameAndModel()
		{
			OnUiThread(() =>
			{
				using (var form = new TargetInitWizardForm("guid", "Stick", "1.00GB", "512MB"))
				{
					var result = Show(form, f =>
					{
						F<TextBox>(f, "textBoxTargetName").Text = "My stick";
						// Next leads to the page where Complite finishes with OK; the name typed
						// on the first page comes back in TargetSettingInfo.
						Click(f, "buttonNext");
						Click(f, "buttonComplite");
					});
					Assert.Equal(DialogResult.OK, result);
					Assert.Equal("My stick", form.TargetSettingInfo.targetName);
				}
			});
		}

		[Fact]
		public void CdrTargetInitWizard_CompletesWithAFolderDevice()
		{
			IMasterDatabase2 db = Library();
			string folder = TestMedia.NewFolder();
			OnUiThread(() =>
			{
				using (var form = new CdrTargetInitWizardForm(db))
				{
					var result = Show(form, f =>
					{
						F<TextBox>(f, "textBoxTargetName").Text = "Disc";
						// The folder path points at an existing new folder, used as the disc
						// device's folder.
						F<TextBox>(f, "textBoxFolderPath").Text = folder;
						Click(f, "buttonNext");
						Click(f, "buttonComplite");
					});
					Assert.Equal(DialogResult.OK, result);
					Assert.Equal("Disc", form.CdrTargetDeviceInfo.TargetName);
				}
			});
		}

		[Fact]
		public void TargetDeviceInfo_OkReturnsTheNewName()
		{
			IMasterDatabase2 db = Library();
			ITargetDevice dev = Device(db);
			OnUiThread(() =>
			{
				using (var form = new TargetDeviceInfoForm(new Bitmap(32, 32), "Model", "dev", "1.0 GB", dev.TargetFolder, false))
				{
					var result = Show(form, f =>
					{
						F<TextBox>(f, "textBoxDeviceName").Text = "Renamed";
						Click(f, "buttonOk");
					});
					Assert.Equal(DialogResult.OK, result);
					// Changing the name must set IsChanged and return the new name in DeviceName.
					Assert.True(form.IsChanged);
					Assert.Equal("Renamed", form.DeviceName);
				}
			});
		}

		[Fact]
		public void DataBaseOutputProgress_WritesADeviceDatabase()
		{
			string drive = TestMedia.NewFolder();
			// The folder used as the drive holds one tagged MP3.
			TestMedia.Tone(Path.Combine(drive, "a.mp3"), 1, 440, "title", "On drive");
			bool done = false;
			OnUiThread(() =>
			{
				using (var form = new DataBaseOutputProgressForm(drive))
				using (Answer(form, text => DialogResult.OK, e => { }))
				{
					form.Shown += (s, e) => AssertUsable(form);
					// Run is called directly, not through Show. Answer acknowledges any prompt
					// with OK and ignores failures, and the sync-problem callback always answers
					// Continue.
					done = form.Run(ManagedPathContext.Create(), delegate { return FileSyncAnswer.Continue; });
				}
			});
			Assert.True(done);
			// Run must report success and leave at least one file other than the MP3 under the
			// drive folder, the database it wrote.
			Assert.Contains(Directory.GetFiles(drive, "*", SearchOption.AllDirectories), p => !p.EndsWith(".mp3"));
		}
	}
}

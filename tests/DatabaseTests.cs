/*
 * Exercises the song library database on SQLite files in new temporary folders. NewLibrary opens a
 * library (creating it on NotFound) and adds three songs, AddDevice registers a USB device under
 * the fixed DeviceId, and SyncedDevice combines them to copy songs to a device, make a playlist
 * and synchronize; DAPTests reuses it. Most tests reopen the same file with a new object to check
 * that writes persisted: songs, playlists, smart-playlist rules, artist and album selection, song
 * attributes, watch folders, device sync and cleanup. The last test changes a DataTable from a
 * task and fails if AutomaticLimitedTable does not finish within five seconds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Xunit;
using Zalnodor.Music.Database;
using Zalnodor.Music.Types;

namespace Zalnodor.Tests
{
	/// <summary>
	/// The library database (MasterDBObject3 on SQLite) on a temporary file. The classes using it run
	/// one at a time.
	/// </summary>
	[Collection("Database")]
	public class DatabaseTests
	{
		/// <summary>
		/// TargetID set on every device that AddDevice registers; the tests pass it to the copy,
		/// playlist and sync calls to address that device.
		/// </summary>
		internal const uint DeviceId = 0x1234;

		/// <summary>
		/// Builds a managed path from a local folder: the machine name inside &lt;// and &gt;, then
		/// the folder with trailing slashes trimmed and exactly one added. For example, on machine
		/// H, /tmp/x/ becomes &lt;//H&gt;/tmp/x/.
		/// </summary>
		internal static string Managed(string realFolder)
		{
			return "<//" + Environment.MachineName + ">" + realFolder.TrimEnd('/') + "/";
		}

		/// <summary>
		/// Each call takes a new GUID as SONG_ID, so songs with equal fields are still distinct;
		/// FILE_DATE is the current time and the fields not set keep their defaults.
		/// </summary>
		internal static ISongInfo Song(string folder, string file, string title, string artist, string album, int track)
		{
			SongInfo s = new SongInfo();
			s.SONG_ID = Guid.NewGuid().ToString();
			s.FILE_DIR = new ManagedFilePath(Managed(folder));
			s.FILE_NAME = file;
			s.SONG_NAME = title;
			s.ARTIST_NAME = artist;
			s.ALBUM_NAME = album;
			s.ALBUM_TRACK = track;
			s.FILE_DATE = DateTime.Now;
			return s;
		}

		/// <summary>A library at path (created on first open, as the program does) with three songs.</summary>
		internal static IMasterDatabase2 NewLibrary(string path, List<string> ids)
		{
			IMasterDatabase2 db = DatabaseObjectBuilder.CreateMasterDBObject2();
			try
			{
				// A path that does not exist yet is expected to make OpenDatabase throw with
				// NotFound. The handler asserts that kind, creates the folder and the database,
				// and opens again. Any other error kind fails the assertion.
				db.OpenDatabase(path);
			}
			catch (MusicDatabaseException e)
			{
				Assert.Equal(MusicDatabaseException.ErrorType.NotFound, e.errorType);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				db.CreateDatabase(path);
				db.OpenDatabase(path);
			}
			// Songs point at a src folder beside the database file. Nothing is written there here;
			// only SyncedDevice writes real files for a.mp3 and b.mp3.
			string src = Path.Combine(Path.GetDirectoryName(path), "src");
			// The returned ids are collected in the order a, b, c, which the tests index as
			// ids[0..2]. RaiseAddSongEvent follows once, for the whole batch.
			ids.Add(db.AddSong_NoEvent(0, Song(src, "a.mp3", "Song A", "Artist 1", "Album X", 1), null));
			ids.Add(db.AddSong_NoEvent(0, Song(src, "b.mp3", "Song B", "Artist 1", "Album X", 2), null));
			ids.Add(db.AddSong_NoEvent(0, Song(src, "c.mp3", "Song C", "Artist 2", "Album Y", 1), null));
			db.RaiseAddSongEvent();
			return db;
		}

		internal static ITargetDevice AddDevice(IMasterDatabase2 db, string root)
		{
			ITargetDevice dev = StandardTargetDevice.CreateUSBDevice("dev", new ManagedFilePath(Managed(root)), 0,
				PictureContents.FromImage(new System.Drawing.Bitmap(16, 16)), FileMask.All);
			// TargetID is set before AddDevice, so the device is stored under DeviceId.
			dev.TargetID = DeviceId;
			db.AddDevice(dev);
			return dev;
		}

		/// <summary>
		/// Every call uses a new temporary folder, so no two tests share a library file.
		/// </summary>
		private static string LibraryPath()
		{
			// The data folder does not exist yet, as on a first start.
			return Path.Combine(TestMedia.NewFolder(), "data", "zalnodor.db");
		}

		[Fact]
		public void LibraryIsCreatedOnFirstOpenAndKeepsSongs()
		{
			string path = LibraryPath();
			List<string> ids = new List<string>();
			using (IMasterDatabase2 db = NewLibrary(path, ids))
			{
				Assert.Equal(3, db.GetTotalSongCount(0));
				// an update that names a missing song fails, and the songs it names are left as they were
				Assert.Throws<MusicRecordException>(() => db.UpdateSongs(0, new[] { ids[1], "no-such-song" }, UpdateSongsMask.UserRating, new SongInfo { USER_RATING = 5 }));
			}
			// A second object on the same path shows what was stored: song b keeps USER_RATING 0
			// after the failed update, and all three songs remain in the count and in the
			// unfiltered view.
			using (IMasterDatabase2 db = DatabaseObjectBuilder.CreateMasterDBObject2())
			{
				db.OpenDatabase(path);
				ISongInfo s = db.FindSongByID(0, ids[1]);
				Assert.Equal(0, s.USER_RATING);
				Assert.Equal("Song B", s.SONG_NAME);
				Assert.Equal(2, s.ALBUM_TRACK);
				Assert.Equal(3, db.GetTotalSongCount(0));
				Assert.Equal(3, db.FilteredView.Count);
			}
		}

		[Fact]
		public void PlaylistsAddRenameReorderDelete()
		{
			string path = LibraryPath();
			List<string> ids = new List<string>();
			using (IMasterDatabase2 db = NewLibrary(path, ids))
			{
				AddDevice(db, TestMedia.NewFolder());
				// All three songs are copied to the device first, so its playlists can name them.
				db.CopyMasterSongsToTarget(DeviceId, ids, null);
				db.AddNewPlaylist(DeviceId, "P1");
				// P1 gets a, c; after the rename to P2 its songs are replaced with c, a, and that
				// order is what the reopened file must return.
				db.ReplacePlaylistSong(DeviceId, "P1", new[] { ids[0], ids[2] });
				db.RenamePlaylist(DeviceId, "P1", "P2");
				db.ReplacePlaylistSong(DeviceId, "P2", new[] { ids[2], ids[0] });
				db.AddNewPlaylist(DeviceId, "Gone");
				db.DeletePlaylist(DeviceId, "Gone");
				// Gone was added and deleted, so only P2 remains; adding P2 again must throw with
				// RecordExists.
				MusicRecordException dup = Assert.Throws<MusicRecordException>(() => db.AddNewPlaylist(DeviceId, "P2"));
				Assert.Equal(MusicRecordException.ErrorType.RecordExists, dup.errorType);
			}
			using (IMasterDatabase2 db = DatabaseObjectBuilder.CreateMasterDBObject2())
			{
				db.OpenDatabase(path);
				// TargetPlaylistNames lists the playlists of the device chosen here.
				db.TargetDevice = DeviceId;
				Assert.Equal(new[] { "P2" }, db.TargetPlaylistNames);
				Assert.Equal(new[] { ids[2], ids[0] }, db.ReadPlaylistSong(DeviceId, "P2"));
			}
		}

		[Fact]
		public void SmartPlaylistFiltersByRule()
		{
			List<string> ids = new List<string>();
			using (IMasterDatabase2 db = NewLibrary(LibraryPath(), ids))
			{
				AddDevice(db, TestMedia.NewFolder());
				db.CopyMasterSongsToTarget(DeviceId, ids, null);
				db.AddNewPlaylist(DeviceId, "Smart");
				// The rule is ARTIST_NAME Equal "Artist 2", with no limit.
				// SmartPlaylistFunction.ToString serializes it, and it is stored as an attribute
				// of the Smart playlist with the SmartPlaylist attribute ids and one int value 1.
				SmartPlaylistProperty spp = new SmartPlaylistProperty();
				SmartPlaylistRuleRecord rule = new SmartPlaylistRuleRecord();
				rule.UseCondition = true;
				rule.Target = SmartPlaylistTarget.ARTIST_NAME;
				rule.Operator = SmartPlaylistOperatorType.Equal;
				rule.Value = "Artist 2";
				spp.Rules.Add(rule);
				spp.LimitType = SmartPlaylistLimitType.None;
				spp.AutoUpdate = true;
				db.SetPlaylistAtt(DeviceId, db.GetPlaylistID(DeviceId, "Smart"), PlaylistAttTableColumnName.SmartPlaylist.ATT_ID,
					PlaylistAttTableColumnName.SmartPlaylist.ATT_SUB_ID, new List<int> { 1 }, new List<string> { SmartPlaylistFunction.ToString(spp) });
				// The view applies the stored rule. Only song c has Artist 2, so it holds one row
				// with c's id.
				using (DataView view = db.CreateCustomFilteredView(DeviceId, "Smart", null, null))
				{
					Assert.Equal(1, view.Count);
					Assert.Equal(ids[2], view[0]["SONG_ID"]);
				}
			}
		}

		[Fact]
		public void ArtistAndAlbumListsFollowSelection()
		{
			List<string> ids = new List<string>();
			using (IMasterDatabase2 db = NewLibrary(LibraryPath(), ids))
			{
				// Each name appears once, although songs a and b share Artist 1 and Album X.
				Assert.Equal(new[] { "Artist 1", "Artist 2" }, db.ArtistNames);
				Assert.Equal(new[] { "Album X", "Album Y" }, db.AlbumNames);
				bool albumsChanged = false;
				db.ChangeAlbumNames += delegate { albumsChanged = true; };
				// Selecting Artist 2 raises ChangeAlbumNames and narrows both the album list and
				// the filtered view to song c alone.
				db.SelectArtists(new[] { "Artist 2" });
				Assert.True(albumsChanged);
				Assert.Equal(new[] { "Album Y" }, db.AlbumNames);
				Assert.Equal(1, db.FilteredView.Count);
			}
		}

		[Fact]
		public void SongAttributesAndCleanup()
		{
			string path = LibraryPath();
			List<string> ids = new List<string>();
			using (IMasterDatabase2 db = NewLibrary(path, ids))
			{
				// Song a gets attribute 1003, sub id 1, with int value -6. The next call names a
				// song id that does not exist, and it must not throw.
				db.SetSongAtt(ids[0], 1003, 1, new List<int> { -6 }, new List<string>());
				db.SetSongAtt("no-such-song", 1003, 1, new List<int> { 3 }, new List<string>());
				Assert.Equal(-6, db.FindSongByID(0, ids[0]).SONGATT[0].INT_VALUE[0]);
				// The clean-up menu reaches it through "as IDatabaseUtility".
				(db as IDatabaseUtility).CleanupDatabase(null);
				// After cleanup exactly one row with ATT_ID 1003 is left.
				Assert.Equal(1, db.GetSongAttTable().Select("ATT_ID=1003").Length);
			}
		}

		[Fact]
		public void WatchFoldersAreWrittenOnAFreshlyOpenedLibrary()
		{
			string path = LibraryPath();
			using (IMasterDatabase2 db = NewLibrary(path, new List<string>()))
			{
				db.WriteWatchFolders(new[] { "/music/b", "/music/a" });
				// The second write replaces the first: /music/b is gone, and after reopening the
				// list reads a, c.
				db.WriteWatchFolders(new[] { "/music/a", "/music/c" });
			}
			using (IMasterDatabase2 db = DatabaseObjectBuilder.CreateMasterDBObject2())
			{
				db.OpenDatabase(path);
				Assert.Equal(new[] { "/music/a", "/music/c" }, db.ReadWatchFolders());
			}
		}

		/// <summary>
		/// A library whose songs a.mp3, b.mp3 have files, copied to a device with playlist "P1" (b, a)
		/// and synchronized; returns the device.
		/// </summary>
		internal static ITargetDevice SyncedDevice(out string deviceRoot, string playlist = "P1")
		{
			string path = LibraryPath();
			// Short real tones are written for a.mp3 and b.mp3 in the src folder that NewLibrary
			// points songs at, so sync has files to copy; c has no file and is not copied.
			string src = Path.Combine(Path.GetDirectoryName(path), "src");
			Directory.CreateDirectory(src);
			TestMedia.Tone(Path.Combine(src, "a.mp3"), 0.2);
			TestMedia.Tone(Path.Combine(src, "b.mp3"), 0.2);
			deviceRoot = TestMedia.NewFolder();
			List<string> ids = new List<string>();
			using (IMasterDatabase2 db = NewLibrary(path, ids))
			{
				ITargetDevice dev = AddDevice(db, deviceRoot);
				// Only a and b go to the device, and the playlist then holds b before a.
				db.CopyMasterSongsToTarget(DeviceId, new[] { ids[0], ids[1] }, null);
				db.AddNewPlaylist(DeviceId, playlist);
				db.ReplacePlaylistSong(DeviceId, playlist, new[] { ids[1], ids[0] });
				int lastPhase = 0;
				// Passing true lets OpenUSBDatabase create the device database when it is not
				// there yet.
				using (IUSBDatabase2 usb = DatabaseObjectBuilder.OpenUSBDatabase(dev, true))
				{
					// The progress callback records the last phase and returns true to go on. The
					// problem callback throws, so any file problem fails the sync with its kind
					// and target path.
					Assert.True(db.SyncToTarget(usb, dev, delegate(int n, int total) { lastPhase = n; return true; },
						delegate(FileSyncProblem p, string from, string to, Exception ex) { throw new Exception(p + " " + to, ex); }));
				}
				Assert.True(0 < lastPhase);
				// The library is disposed on return; callers reopen the device database through
				// the returned device.
				return dev;
			}
		}

		[Fact]
		public void SyncCopiesDeviceSongsAndWritesMusiclib()
		{
			string root;
			ITargetDevice dev = SyncedDevice(out root);
			// Sync put the song files in MyMusic and the device database, musiclib.db, under
			// zalnodor.dap in the device root.
			Assert.True(File.Exists(Path.Combine(root, "MyMusic", "a.mp3")));
			Assert.True(File.Exists(Path.Combine(root, "MyMusic", "b.mp3")));
			Assert.True(File.Exists(Path.Combine(root, "zalnodor.dap", "musiclib.db")));
			using (IUSBDatabase2 usb = DatabaseObjectBuilder.OpenUSBDatabase(dev, false))
			{
				// The device database is a MasterDBObject3, so its tables are counted directly:
				// two songs and two playlist entries.
				MasterDBObject3 m = (MasterDBObject3)usb;
				Assert.Equal(2, m._T_SONG_MASTER.Table.Rows.Count);
				Assert.Equal(2, m.T_PLAYLIST_SONG.Table.Rows.Count);
				// CleanupTarget with true also removes the song files from the device, as the
				// check on a.mp3 below shows.
				Assert.True(usb.CleanupTarget(true, null, null));
			}
			Assert.False(File.Exists(Path.Combine(root, "MyMusic", "a.mp3")));
			// a device database that is there but cannot be opened is not handed out as opened, even when sync asks to create it
			File.WriteAllText(Path.Combine(root, "zalnodor.dap", "musiclib.db"), "");
			Assert.Throws<MusicDatabaseException>(() => DatabaseObjectBuilder.OpenUSBDatabase(dev, true));
		}

		[Fact]
		public void TemporaryDatabaseInMemoryTakesPlaylistAttributes()
		{
			using (IUSBDatabase2 tmp = DatabaseObjectBuilder.CreateTmpUSBDatabase())
			{
				// The in-memory database takes an attribute for playlist "p" given by name, and
				// its table then holds one row.
				tmp.SetPlaylistAtt(0, "p", 2001, 1, new List<int> { 1 }, new List<string> { "x" });
				Assert.Equal(1, tmp.GetPlaylistAttTable().Rows.Count);
			}
		}

		[Fact]
		public void LimitedTableFollowsItsViewWhenRowsMoveAndGo()
		{
			// Five rows, A to E, with N from 0 to 4, keyed by ID.
			DataTable songs = new DataTable("S");
			songs.Columns.Add("ID", typeof(string));
			songs.Columns.Add("N", typeof(int));
			songs.PrimaryKey = new[] { songs.Columns["ID"] };
			foreach (string id in new[] { "A", "B", "C", "D", "E" })
			{
				songs.Rows.Add(id, id[0] - 'A');
			}
			AutomaticLimitedTable top = new AutomaticLimitedTable("T");
			AutomaticLimitedTable.LimitCountOperation op = new AutomaticLimitedTable.LimitCountOperation();
			op.LimitCount = 3;
			// The view sorts by N, so with LimitCount 3 the limited table starts with A, B and C.
			top.View = new DataView(songs, "", "N", DataViewRowState.CurrentRows);
			top.LimitOperation = op;
			// C sorts to the end, then the first two rows go: the refill meets C, already shown.
			System.Threading.Tasks.Task change = System.Threading.Tasks.Task.Run(() =>
			{
				// C moves to N 9 and A and B are deleted; the table is expected to end with two
				// rows.
				songs.Rows.Find("C")["N"] = 9;
				songs.Rows.Find("A").Delete();
				songs.Rows.Find("B").Delete();
			});
			// The changes run on a task, so a loop shows as a five-second timeout instead of a
			// test that never ends.
			Assert.True(change.Wait(5000), "the limited table loops");
			Assert.Equal(2, top.Rows.Count);
		}
	}
}

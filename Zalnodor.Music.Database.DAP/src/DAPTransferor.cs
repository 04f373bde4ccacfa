/*
 * Reads the song, playlist and playlist-song tables of the device database and copies them into
 * working tables, numbering the songs in artist, album, track and file-name order. It then writes
 * zalnodor.dap in one forward pass: zeros stand in for the table of contents until every section's
 * offset is known, and then the offsets are written over them. After that it writes one .kad file
 * per playlist. Progress is reported after staging, after zalnodor.dap and after each .kad file,
 * and a false answer stops the remaining work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Zalnodor.Music.Database;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;

namespace Zalnodor.Music.Database.DAP
{
	/// <summary>
	/// 機器のデータベース(USBDB)から、DAP用のデータベースファイルを作成します。
	/// </summary>
	/// <remarks>
	/// The files go to the device's system folder: "zalnodor.dap" and one ".kad" per playlist.
	/// zalnodor.dap starts with the version (4 DWORDs) and the table of contents (TOC.COUNT
	/// DWORDs, each the byte offset of its section). A list section is a DWORD count followed by
	/// its entries; a string is NUL-terminated UTF-16. Track ids are the 1-based row numbers of
	/// the song table staged in artist/album/track order.
	/// </remarks>
	public class DAPTransferor
	{
		/// <summary>DAPデータベースのファイル名</summary>
		public const string DAPDataBaseFileName = "zalnodor.dap";
		/// <summary>プレイリストファイルの拡張子</summary>
		public const string KadFileExtension = ".kad";
		/// <summary>Offset of the table of contents in zalnodor.dap (after the version).</summary>
		public const int TocOffset = 4 * sizeof(int);

		public DAPTransferor()
		{
		}

		/// <summary>
		/// 機器上のDAPファイルをすべて削除します。
		/// </summary>
		public void DeleteDapDB(ITargetDevice target)
		{
			// An empty path or a missing folder means there is nothing to delete, and the method
			// returns quietly.
			string folder = ManagedPathContext.Create().GetRealPath2(target.SystemFolder);
			if (folder == "" || !Directory.Exists(folder))
			{
				return;
			}
			string dap = Path.Combine(folder, DAPDataBaseFileName);
			if (System.IO.File.Exists(dap))
			{
				System.IO.File.Delete(dap);
			}
			// Every .kad file in the folder is removed, whatever its number.
			foreach (string kad in Directory.GetFiles(folder, "*" + KadFileExtension))
			{
				System.IO.File.Delete(kad);
			}
		}

		/// <summary>
		/// 機器のデータベースからDAPファイルを作成します。progress には (現在のフェーズ, 全フェーズ数) が
		/// 通知され、false が返されると中断します。
		/// </summary>
		/// <returns>最後まで作成した場合 true</returns>
		public bool Run(IUSBDatabase2 usbDb, ITargetDevice target, ProgressDelegate progress, Version version)
		{
			// The cast throws InvalidCastException if the object is not a MasterDBObject3.
			MasterDBObject3 db = (MasterDBObject3)usbDb;
			string folder = ManagedPathContext.Create().GetRealPath2(target.SystemFolder);
			Directory.CreateDirectory(folder);

			// 作業テーブルを作る
			DAPSongTbl songs = new DAPSongTbl();
			DAPAllPlaylistSongTbl playlistSongs = new DAPAllPlaylistSongTbl();
			List<string> playlistNames = new List<string>();
			List<string> crossfadeFiles = new List<string>();
			Dictionary<string, int> songIdToTrack = new Dictionary<string, int>();
			List<int> durations = new List<int>();
			List<int> fileSizes = new List<int>();
			// This sort order fixes the track ids: the nth row seen becomes SONG_ID n. The empty
			// filter takes all current rows.
			using (DataView view = new DataView(db._T_SONG_MASTER.Table, "", "ARTIST_NAME, ALBUM_NAME, ALBUM_TRACK, FILE_NAME", DataViewRowState.CurrentRows))
			{
				foreach (DataRowView src in view)
				{
					DataRow row = songs.NewRow();
					row["SONG_ID"] = songs.Rows.Count + 1;
					// Split again later at the last '/', so the folder part written is everything
					// up to and including that slash.
					row["FILE_DIR"] = (string)src["TARGET_FOLDER"] + (string)src["FILE_NAME"];
					row["SONG_NAME"] = src["SONG_NAME"];
					row["ALBUM_TRACK"] = src["ALBUM_TRACK"];
					row["ALBUM_NAME"] = src["ALBUM_NAME"];
					row["ARTIST_NAME"] = src["ARTIST_NAME"];
					row["GENRE_NAME"] = src["GENRE_NAME"];
					songs.Rows.Add(row);
					// Maps the database song id to its track id, which playlist entries need
					// further down.
					songIdToTrack[(string)src["SONG_ID"]] = (int)row["SONG_ID"];
					// A duration or size that is not an int, DBNull included, is stored as 0, so
					// both lists stay aligned with the song rows.
					durations.Add(src["DURATION"] is int ? (int)src["DURATION"] : 0);
					fileSizes.Add(src["FILE_SIZE"] is int ? (int)src["FILE_SIZE"] : 0);
				}
			}
			using (DataView lists = new DataView(db.T_PLAYLIST.Table, "", "PLAYLIST_NAME", DataViewRowState.CurrentRows))
			using (DataView listSongs = new DataView(db.T_PLAYLIST_SONG.Table, "", "PLAYLIST_ID", DataViewRowState.CurrentRows))
			using (DataView crossfades = new DataView(db.T_PLAYLISTATT.Table, "ATT_ID=2001 and ATT_SUB_ID=1", "PLAYLIST_ID", DataViewRowState.CurrentRows))
			{
				foreach (DataRowView list in lists)
				{
					string playlistId = (string)list["PLAYLIST_ID"];
					string name = (string)list["PLAYLIST_NAME"];
					playlistNames.Add(name);
					int cf = crossfades.Find(playlistId);
					// Find gives -1 when there is no row. The name is taken only when INT_VALUE1
					// is positive, otherwise "", so the list keeps one entry per playlist.
					crossfadeFiles.Add(0 <= cf && 0 < (int)crossfades[cf]["INT_VALUE1"] ? Path.GetFileName((string)crossfades[cf]["STR_VALUE1"]) : "");
					foreach (DataRowView entry in listSongs.FindRows(playlistId))
					{
						int track;
						// A playlist entry whose song is not in the song table is left out.
						if (!songIdToTrack.TryGetValue((string)entry["SONG_ID"], out track)) continue;
						DataRow row = playlistSongs.NewRow();
						row["WORK"] = 0;
						// The 1-based position of the playlist in name order, read right after the
						// Add; the .kad loop selects by this number.
						row["PLAYLIST_ID"] = playlistNames.Count;
						row["PLAYLIST_NAME"] = name;
						row["PLAYLIST_NO"] = entry["PLAYLIST_NO"];
						row["SONG_ID"] = track;
						playlistSongs.Rows.Add(row);
					}
				}
			}
			// One phase for staging and zalnodor.dap, then one per playlist. With 3 playlists,
			// progress gets (1,5) through (5,5).
			int nTotalPhase = 2 + playlistNames.Count;
			int nPhase = 1;
			// Returning false here stops before any file is written.
			if (!progress(nPhase, nTotalPhase)) return false;

			// zalnodor.dap
			using (DAPWriter w = new DAPWriter(new FileStream(Path.Combine(folder, DAPDataBaseFileName), FileMode.Create, FileAccess.Write)))
			{
				int[] toc = new int[TOC.COUNT];
				w.writeDWORD(version.Major);
				w.writeDWORD(version.Minor);
				w.writeDWORD(version.Build);
				w.writeDWORD(version.Revision);
				// Zeros reserve TOC.COUNT DWORDs; the offsets are written over them at the end.
				w.writeNULL(TOC.COUNT * sizeof(int));

				// Each list is sorted by value, and a value's index in it is the group number
				// written as a WORD in the track info.
				List<string> genres = distinct(songs, "GENRE_NAME");
				List<string> artists = distinct(songs, "ARTIST_NAME");
				List<string> albums = distinct(songs, "ALBUM_NAME");

				toc[TOC.TrackInfoPointer] = w.getCurrentPos();
				w.writeDWORD(songs.Rows.Count);
				foreach (DataRow row in songs.Rows)
				{
					w.writeDWORD((int)row["SONG_ID"]);
					w.writeWORD(genres.IndexOf((string)row["GENRE_NAME"]));
					w.writeWORD(artists.IndexOf((string)row["ARTIST_NAME"]));
					w.writeWORD(albums.IndexOf((string)row["ALBUM_NAME"]));
					w.writeWORD((int)row["ALBUM_TRACK"]);
				}
				// Titles follow song-table order, so the nth string belongs to track n.
				toc[TOC.TrackTitlePointer] = writeStrings(w, column(songs, "SONG_NAME"));
				List<string> folders = new List<string>();
				List<string> files = new List<string>();
				foreach (DataRow row in songs.Rows)
				{
					string path = (string)row["FILE_DIR"];
					// "/Music/A/song.mp3" gives folder "/Music/A/" and file "song.mp3". Without a
					// '/', the folder is "" and the file is the whole path.
					folders.Add(path.Substring(0, path.LastIndexOf('/') + 1));
					files.Add(path.Substring(path.LastIndexOf('/') + 1));
				}
				toc[TOC.FolderPathPointer] = writeStrings(w, folders);
				toc[TOC.FileNamePointer] = writeStrings(w, files);
				// The long form of the folders uses backslashes; the long file names are the same
				// as the short ones.
				toc[TOC.LongFolderPathPointer] = writeStrings(w, folders.ConvertAll(delegate(string s) { return s.Replace('/', '\\'); }));
				toc[TOC.LongFileNamePointer] = writeStrings(w, files);
				// All track ids sorted by title, with equal titles in id order.
				toc[TOC.TrackSortAlphabetPointer] = writeIds(w, trackIds(songs, "", "SONG_NAME, SONG_ID"));

				// Group info and group ids are written from the same ordered list and the same
				// filter, so each group's first index and count point into the group-id section
				// that follows.
				toc[TOC.GenreInfoPointer] = writeGroupInfo(w, songs, "GENRE_NAME", genres);
				toc[TOC.GenreTitlePointer] = writeStrings(w, genres);
				toc[TOC.GenreTrackIdPointer] = writeGroupIds(w, songs, "GENRE_NAME", genres, "SONG_NAME, SONG_ID");
				toc[TOC.GenreTrackId2Pointer] = writeGroupIds(w, songs, "GENRE_NAME", genres, "SONG_ID");

				toc[TOC.ArtistInfoPointer] = writeGroupInfo(w, songs, "ARTIST_NAME", artists);
				toc[TOC.ArtistTitlePointer] = writeStrings(w, artists);
				toc[TOC.ArtistTrackIdPointer] = writeGroupIds(w, songs, "ARTIST_NAME", artists, "SONG_NAME, SONG_ID");
				toc[TOC.ArtistTrackId2Pointer] = writeGroupIds(w, songs, "ARTIST_NAME", artists, "SONG_ID");

				toc[TOC.AlbumInfoPointer] = writeGroupInfo(w, songs, "ALBUM_NAME", albums);
				toc[TOC.AlbumTitlePointer] = writeStrings(w, albums);
				// Three orders for each album: by track number, by title and by id.
				toc[TOC.AlbumTrackIdPointer] = writeGroupIds(w, songs, "ALBUM_NAME", albums, "ALBUM_TRACK, SONG_ID");
				toc[TOC.AlbumTrackId2Pointer] = writeGroupIds(w, songs, "ALBUM_NAME", albums, "SONG_NAME, SONG_ID");
				toc[TOC.AlbumTrackId3Pointer] = writeGroupIds(w, songs, "ALBUM_NAME", albums, "SONG_ID");

				// Playlist songs are grouped by name, in the name order of playlistNames.
				toc[TOC.PlaylistInfoPointer] = writeGroupInfo(w, playlistSongs, "PLAYLIST_NAME", playlistNames);
				toc[TOC.PlaylistTitlePointer] = writeStrings(w, playlistNames);
				// Within each playlist, the entries are in PLAYLIST_NO order.
				toc[TOC.PlaylistTrackIdPointer] = writeGroupIds(w, playlistSongs, "PLAYLIST_NAME", playlistNames, "PLAYLIST_NO");

				// Album art is not transferred: no entries.
				toc[TOC.AlbumArtInfoPointer] = writeIds(w, new List<int>());
				toc[TOC.AlbumArtPathPointer] = writeStrings(w, new List<string>());
				// One DWORD with the value 1 per album.
				toc[TOC.AlbumVolulmePointer] = writeIds(w, albums.ConvertAll(delegate(string s) { return 1; }));

				// A second track list with the duration and file size of each track, in track-id
				// order.
				toc[TOC.TrackInfoPointer2] = w.getCurrentPos();
				w.writeDWORD(songs.Rows.Count);
				for (int i = 0; i < durations.Count; i++)
				{
					w.writeDWORD(durations[i]);
					w.writeDWORD(fileSizes[i]);
				}
				toc[TOC.ExtendBrowsToc] = writeIds(w, new List<int>());
				// No voice index files: the voice index TOC is all zero.
				toc[TOC.VoiceIndexTocPointer] = w.getCurrentPos();
				w.writeNULL(VoiceIndexToc.VoiceIndexTocSize);
				// One flag per playlist, 1 if it has a crossfade file; the names follow, with ""
				// for a playlist without one.
				toc[TOC.PlaylistInfoPointer2] = writeIds(w, crossfadeFiles.ConvertAll(delegate(string s) { return s == "" ? 0 : 1; }));
				toc[TOC.CrossfadePathPointer] = writeStrings(w, crossfadeFiles);

				// Goes back to offset 16 and writes the section offsets in TOC index order over
				// the zeros reserved before.
				w.Position = TocOffset;
				foreach (int p in toc)
				{
					w.writeDWORD(p);
				}
				w.flush();
			}
			if (!progress(++nPhase, nTotalPhase)) return false;

			// プレイリストごとの .kad : playlist number, track count, track ids (big-endian words),
			// then the 16-bit checksum of the bytes before it.
			for (int i = 0; i < playlistNames.Count; i++)
			{
				// The playlist's songs, selected by its 1-based number and ordered by PLAYLIST_NO.
				DataRow[] entries = playlistSongs.Select(string.Format("PLAYLIST_ID={0}", i + 1), "PLAYLIST_NO");
				// Four-digit, zero-padded name: playlist 7 goes to "0007.kad".
				using (KADWriter k = new KADWriter(new FileStream(Path.Combine(folder, string.Format("{0:D4}{1}", i + 1, KadFileExtension)), FileMode.Create, FileAccess.Write)))
				{
					k.WriteWord(i + 1);
					k.WriteWord(entries.Length);
					foreach (DataRow row in entries)
					{
						k.WriteWord((int)row["SONG_ID"]);
					}
					k.WriteWord(k.CheckSum);
					k.Flush();
				}
				// Returning false leaves the files already written on the device.
				if (!progress(++nPhase, nTotalPhase)) return false;
			}
			return true;
		}

		private static List<string> column(DataTable table, string col)
		{
			List<string> list = new List<string>();
			foreach (DataRow row in table.Rows)
			{
				list.Add((string)row[col]);
			}
			return list;
		}

		/// <summary>
		/// Sorted unique values; the first occurrence of each is kept.
		/// </summary>
		private static List<string> distinct(DataTable table, string col)
		{
			List<string> list = new List<string>();
			foreach (DataRow row in table.Select("", col))
			{
				if (!list.Contains((string)row[col])) list.Add((string)row[col]);
			}
			return list;
		}

		/// <summary>
		/// The filter and sort are DataTable.Select expressions; an empty filter takes every row.
		/// </summary>
		private static List<int> trackIds(DataTable table, string filter, string sort)
		{
			List<int> list = new List<int>();
			foreach (DataRow row in table.Select(filter, sort))
			{
				list.Add((int)row["SONG_ID"]);
			}
			return list;
		}

		/// <summary>
		/// Returns the offset where the section starts, which the caller stores in the TOC.
		/// </summary>
		private static int writeStrings(DAPWriter w, List<string> strings)
		{
			int pos = w.getCurrentPos();
			w.writeDWORD(strings.Count);
			foreach (string s in strings)
			{
				w.writeSZ(s);
			}
			return pos;
		}

		private static int writeIds(DAPWriter w, List<int> ids)
		{
			int pos = w.getCurrentPos();
			w.writeDWORD(ids.Count);
			foreach (int id in ids)
			{
				w.writeDWORD(id);
			}
			return pos;
		}

		/// <summary>Per group: index of its first entry in the group track-id section, and its entry count.</summary>
		private static int writeGroupInfo(DAPWriter w, DataTable table, string col, List<string> groups)
		{
			// Example: Pop with 3 songs and Rock with 2 give the entries (0,3) and (3,2).
			int pos = w.getCurrentPos();
			w.writeDWORD(groups.Count);
			int first = 0;
			foreach (string g in groups)
			{
				int count = table.Select(string.Format("{0}='{1}'", col, TableUtilitiy.dbEsc(g, false))).Length;
				w.writeDWORD(first);
				w.writeDWORD(count);
				first += count;
			}
			return pos;
		}

		/// <summary>
		/// Writes each group's ids one after another in group order, under a single count for the
		/// whole section.
		/// </summary>
		private static int writeGroupIds(DAPWriter w, DataTable table, string col, List<string> groups, string sort)
		{
			List<int> ids = new List<int>();
			foreach (string g in groups)
			{
				ids.AddRange(trackIds(table, string.Format("{0}='{1}'", col, TableUtilitiy.dbEsc(g, false)), sort));
			}
			return writeIds(w, ids);
		}
	}
}

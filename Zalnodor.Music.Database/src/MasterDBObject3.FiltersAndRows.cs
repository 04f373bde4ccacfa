/*
 * Builds DataView row-filter expressions for songs and playlists, and reads and writes song,
 * picture and song-attribute rows in the in-memory tables. finalFilterString joins a keyword
 * search over flagged columns, an artist choice and an album choice with "and". fillArtist and
 * fillAlbum rebuild the name lists from that filter with some selections left out. updateSongsCore
 * suspends updates on the song, picture and attribute tables and writes each song through
 * songToRow, replaceAttributes and setSongAttCore. It then resumes all three in one transaction,
 * keeping the changes only when no song failed. Several methods temporarily change the Sort and
 * RowFilter of a table's shared DefaultView inside a SaveViewParam scope.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalnodor.Music.Types;
using Zalnodor.Utility;
using System.Collections;
using Zalnodor.Music.Database.DataTables;
using Zalnodor.Music.File;
using System.Drawing;
using Zalnodor.Music.Database.Properties;
using System.Globalization;
using System.ComponentModel;

namespace Zalnodor.Music.Database
{
	public partial class MasterDBObject3 : IMasterDatabase2, IUSBDatabase2, IMasterDatabaseBase, IDisposable
	{

		#region Variables


		/// <summary>
		/// Cached view of the song master table sorted by SONG_ID. getSongDataViewForFind creates
		/// it on first use, and findSongByID reuses it so the sort index is not rebuilt on each
		/// lookup.
		/// </summary>
		protected System.Data.DataView _view_T_SONG_MASTER;

		#endregion

		#region IMasterDatabase2 Members

		/// <summary>
		/// Returns one target's playlist names in name order from the playlist table's shared
		/// DefaultView. Rows marked for deletion are left out, so an empty list means the target
		/// has no live playlists.
		/// </summary>
		protected IList<string> readPlaylists(uint targetID)
		{
			using (Lock())
			{
				List<string> playlists = new List<string>();
				DataTable playlistTable = T_PLAYLIST.Table;
				DataView view = playlistTable.DefaultView;
				using (TableUtilitiy.SaveViewParam(view))
				{
					view.Sort = "PLAYLIST_NAME";
					view.RowFilter = string.Format("TARGET_ID={0}", (int)targetID);
					for (int i = 0; i < view.Count; i++)
					{
						// Rows marked SyncAction.Delete stay in the table but are hidden here, as
						// they are by the SYNC_ACTION terms in containerFilterString and
						// getPlaylistID.
						if ((int)view[i]["SYNC_ACTION"] == (int)SyncAction.Delete)
							continue;
						playlists.Add((string)view[i]["PLAYLIST_NAME"]);
					}
				}
				return playlists;
			}
		}

		/// <summary>
		/// bArtist and bAlbum choose whether the current artist and album selections take part,
		/// while the search column and keyword always apply. fillArtist passes false for both so
		/// that the artist list is not narrowed by its own selection.
		/// </summary>
		protected string filterString(bool bArtist, bool bAlbum)
		{
			return finalFilterString(bArtist ? _selectedArtistNames : EMPTY_STRINGS,
				bAlbum ? _selectedAlbumNames : EMPTY_STRINGS, _searchColumn, _searchKeyword);
		}

		/// <summary>
		/// The result has the form "(search terms joined by or)", then the artist terms joined by
		/// or, then the album terms joined by or, with the groups joined by "and". A part with no
		/// input adds no group.
		/// </summary>
		protected string finalFilterString(string[] artistNames, string[] albumNames, SearchColumn searchColumn, string searchKeyword)
		{
			List<string> conditions = new List<string>();
			if (searchColumn != SearchColumn.None && searchKeyword != string.Empty)
			{
				List<string> searchConditions = new List<string>();
				DataColumnCollection columns = _T_SONG_MASTER.Table.Columns;
				// The SearchColumn value is a bit mask in which bit i selects column i of the song
				// master table, in column order. For example, 5 (binary 101) selects columns 0 and
				// 2. After column 2 the mask is 0, so the loop stops at column 3.
				ulong targets = (ulong)searchColumn;
				ulong flag = 1;
				for (int i = 0; i < columns.Count; i++)
				{
					if (targets == 0)
						break;
					DataColumn column = columns[i];
					if ((targets & flag) != 0)
					{
						// Non-string columns are converted to text first, so that the like pattern
						// can also match numbers as their string form.
						if (column.DataType == typeof(string))
						{
							// The keyword is escaped with dbEsc's like-pattern flag set to true,
							// unlike the equality terms below, which pass false.
							searchConditions.Add(string.Format("{0} like '%{1}%'", columns[i].ColumnName, TableUtilitiy.dbEsc(searchKeyword, true)));
						}
						else
						{
							searchConditions.Add(string.Format("Convert({0}, 'System.String') like '%{1}%'", columns[i].ColumnName, TableUtilitiy.dbEsc(searchKeyword, true)));
						}
						targets ^= flag;
					}
					flag <<= 1;
				}
				// If no flagged bit maps to an existing column, no group is added at all, rather
				// than an empty pair of parentheses.
				if (0 < searchConditions.Count)
				{
					conditions.Add(string.Format("({0})", string.Join(" or ", searchConditions.ToArray())));
				}
			}
			// A null array and an empty array both mean no artist restriction. The EMPTY_STRINGS
			// passed by filterString takes this path.
			if (artistNames != null && 0 < artistNames.Length)
			{
				List<string> artistConditions = new List<string>();
				foreach (string name in artistNames)
				{
					artistConditions.Add(string.Format("ARTIST_NAME = '{0}'", TableUtilitiy.dbEsc(name, false)));
				}
				conditions.Add(TableUtilitiy.JoinConditions("or", artistConditions.ToArray()));
			}
			if (albumNames != null && 0 < albumNames.Length)
			{
				List<string> albumConditions = new List<string>();
				foreach (string name in albumNames)
				{
					albumConditions.Add(string.Format("ALBUM_NAME = '{0}'", TableUtilitiy.dbEsc(name, false)));
				}
				conditions.Add(TableUtilitiy.JoinConditions("or", albumConditions.ToArray()));
			}
			return TableUtilitiy.JoinConditions("and", conditions.ToArray());
		}

		/// <summary>
		/// Builds the filter for one container's rows: always the target ID and not marked for
		/// deletion. For target 0 the playlist name may pick a built-in playlist whose extra
		/// condition comes from GenSomFilter, and any other name adds nothing. For other targets, a
		/// named playlist is looked up and an empty name selects the target's default container.
		/// </summary>
		protected string containerFilterString(uint targetID, string playlistName)
		{
			List<string> conditions = new List<string>();
			conditions.Add(string.Format("TARGET_ID = {0}", (int)targetID));
			conditions.Add(string.Format("SYNC_ACTION <> {0}", (int)SyncAction.Delete));
			if (targetID == 0)
			{
				string sf = string.Empty;
				// Each branch accepts either the localized keyword or a fixed identifier string,
				// so both forms select the same extra condition.
				if (playlistName == Resources.String_Keyword_Picnic || playlistName == "13277d3f-fbe8-4158-9907-da61c85b99d9")
				{
					sf = TableUtilitiy.GenSomFilter(-1.6, 0.0, 1.2);
				}
				else if (playlistName == Resources.String_Keyword_Party || playlistName == "b5ff37ef-da91-4451-b3ba-05449a3c2cc0")
				{
					sf = TableUtilitiy.GenSomFilter(0.5, 1.5, 1.2);
				}
				else if (playlistName == Resources.String_Keyword_Pop || playlistName == "09205891-76e4-4451-ab91-30c9410f3208")
				{
					sf = TableUtilitiy.GenSomFilter(0.4, -0.2, 1.0);
				}
				else if (playlistName == Resources.String_Keyword_Melancholy || playlistName == "2326dea7-c25b-4f4c-a206-d1f041a6e2f9")
				{
					sf = TableUtilitiy.GenSomFilter(1.2, -1.3, 1.0);
				}
				else if (playlistName == Resources.String_Keyword_Comfort || playlistName == "d0999564-6816-42e3-9a1a-24666cdb810b")
				{
					sf = TableUtilitiy.GenSomFilter(1.6, -3.2, 1.2);
				}
				else if (playlistName == Resources.String_Keyword_HighSpeed || playlistName == "20857e18-95b0-46b3-be98-536253db0670")
				{
					sf = TableUtilitiy.GenSomFilter(-0.4, -1.1, 1.0);
				}
				else if (playlistName == Resources.String_Keyword_SlowSpeed || playlistName == "f10b1d0c-3da8-4188-994b-f41cae4996e0")
				{
					sf = TableUtilitiy.GenSomFilter(0.5, -1.5, 0.9);
				}
				else if (playlistName == Resources.String_Keyword_Hard || playlistName == "42bb1957-233e-4ff3-a617-8d6c592a3d48")
				{
					sf = TableUtilitiy.GenSomFilter(-1.3, 1.3, 1.1);
				}
				if (sf != string.Empty)
					conditions.Add(sf);
			}
			else
			{
				if (playlistName != "")
				{
					string playlistID = getPlaylistID(targetID, playlistName);
					// A name that is not found on the target gives "". No PLAYLIST_ID term is then
					// added, so the filter covers every live row of that target.
					if (playlistID != null && playlistID != "")
					{
						conditions.Add(string.Format("PLAYLIST_ID = '{0}'", playlistID));
					}
				}
				else
				{
					conditions.Add(string.Format("PLAYLIST_ID = '{0}'", Const.GetDefaultContainerID(targetID)));
				}
			}
			return TableUtilitiy.JoinConditions("and", conditions.ToArray());
		}

		#endregion IMasterDatabase2 Members

		#region Protected Methods

		/// <summary>
		/// Removes playlist-song and attribute rows whose SONG_ID has no live song, then removes
		/// picture rows that no live song references. Each table is written back inside BeginTrans
		/// only when something was deleted.
		/// </summary>
		protected void normalizeDatabaseRecords()
		{
			Dictionary<string, DataRow> songRowBySongID = new Dictionary<string, DataRow>();
			foreach (DataRow row in _T_SONG_MASTER.Table.Rows)
			{
				int syncAct = (int)row["SYNC_ACTION"];
				if (syncAct != (int)SyncAction.Delete)
				{
					string songID = (string)row["SONG_ID"];
					// Dictionary.Add throws ArgumentException if two live rows share a SONG_ID.
					songRowBySongID.Add(songID, row);
				}
			}

			// remove songs that does not exist
			foreach (ITableAccessor accessor in new ITableAccessor[] { T_PLAYLIST_SONG, T_SONGATT })
			{
				DataTable table = accessor.Table;
				List<DataRow> toBeDeleted = new List<DataRow>();
				List<DataRow> normalRows = new List<DataRow>();
				foreach (DataRow row in LoopContext.Counter(table.Rows))
				{
					string songID = (string)row["SONG_ID"];
					if (!songRowBySongID.ContainsKey(songID))
					{
						toBeDeleted.Add(row);
					}
					else
					{
						normalRows.Add(row);
					}
				}
				// Rows are deleted only after the enumeration of table.Rows ends, because deleting
				// during the foreach would change the collection it is walking.
				foreach (DataRow row in toBeDeleted)
				{
					row.Delete();
				}
				if (0 < toBeDeleted.Count)
				{
					using (this.BeginTrans()) accessor.Update();
				}
			}

			// remove pictures that does not exist
			Dictionary<string, DataRow> pictByPictID = new Dictionary<string, DataRow>();
			// Only live songs count as references. An empty PICT_ID means the song has no picture,
			// so it keeps no picture row alive.
			foreach (DataRow row in songRowBySongID.Values)
			{
				string pictID = (string)row["PICT_ID"];
				if (pictID == string.Empty)
					continue;
				if (!pictByPictID.ContainsKey(pictID))
					pictByPictID.Add(pictID, row);
			}
			{
				List<DataRow> pictToBeDeleted = new List<DataRow>();
				foreach (DataRow row in T_PICT.Table.Rows)
				{
					string pictID = (string)row["PICT_ID"];
					if (!pictByPictID.ContainsKey(pictID))
					{
						pictToBeDeleted.Add(row);
					}
				}
				foreach (DataRow row in pictToBeDeleted)
					row.Delete();
				if (0 < pictToBeDeleted.Count)
				{
					using (this.BeginTrans()) T_PICT.Update();
				}
			}
		}

		/// <summary>
		/// Raises ev with this object as the sender. If the delegate's Target is an
		/// ISynchronizeInvoke that needs marshaling, the call is posted with BeginInvoke and not
		/// awaited; otherwise it runs synchronously. Only the delegate's Target is checked, which
		/// for a multicast delegate is its last handler.
		/// </summary>
		protected void safeInvoke(EventHandler ev)
		{
			if (ev != null)
			{
				EventArgs args = new EventArgs();
				ISynchronizeInvoke isi = ev.Target as ISynchronizeInvoke;
				if (isi != null && isi.InvokeRequired)
				{
					isi.BeginInvoke(ev, new object[] { this, args });
					return;
				}
				ev(this, args);
			}
		}

		/// <summary>
		/// Only the table behind _finalFilteredView is used, so that view's own RowFilter does not
		/// apply; the search-only filter here replaces it.
		/// </summary>
		protected void fillArtist()
		{
			using (DataView av = new DataView())
			{
				av.Table = _finalFilteredView.Table;
				av.RowFilter = filterString(false, false);
				av.Sort = "ARTIST_NAME";
				_artistNames.Clear();
				foreach (string name in getAllSpecifiedNames(av, "ARTIST_NAME").Values)
				{
					_artistNames.Add(name);
				}
			}
		}

		/// <summary>
		/// The album list honours the artist selection but not the album selection, so choosing one
		/// album does not hide the other albums of the chosen artists.
		/// </summary>
		protected void fillAlbum()
		{
			using (DataView av = new DataView())
			{
				av.Table = _finalFilteredView.Table;
				av.RowFilter = filterString(true, false);
				av.Sort = "ALBUM_NAME";
				_albumNames.Clear();
				foreach (string name in getAllSpecifiedNames(av, "ALBUM_NAME").Values)
				{
					_albumNames.Add(name);
				}
			}
		}

		/// <summary>
		/// Together with getViewingPlaylistName, this gives the arguments containerFilterString
		/// expects. With no target selected, they yield target 0 and the local playlist name.
		/// </summary>
		protected uint getViewingTargetID()
		{
			if (IsTargetSelected)
				return _currentTergetID;
			return 0;
		}

		protected string getViewingPlaylistName()
		{
			if (IsTargetSelected)
				return _currentTargetPlaylist;
			return _currentPlaylist;
		}

		/// <summary>
		/// Returns the PLAYLIST_ID of the first live playlist in view order with this name on the
		/// target, or "" when there is none. The name is escaped before it goes into the filter.
		/// </summary>
		private string getPlaylistID(uint targetID, string playlistName)
		{
			DataTable playlistTable = T_PLAYLIST.Table;
			DataView view = playlistTable.DefaultView;
			using (TableUtilitiy.SaveViewParam(view))
			{
				view.RowFilter = string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}' and SYNC_ACTION <> {2}",
					(int)targetID, TableUtilitiy.dbEsc(playlistName, false), (int)SyncAction.Delete);
				if (0 < view.Count)
					return (string)view[0]["PLAYLIST_ID"];
				return "";
			}
		}

		#endregion Protected Methods

		#region File Management

		/// <summary>
		/// The view has no RowFilter, so rows marked for deletion are included. DataView.Find
		/// searches on the Sort key, so the sort must stay SONG_ID.
		/// </summary>
		protected DataView getSongDataViewForFind()
		{
			DataView view = _view_T_SONG_MASTER;
			if (view == null)
			{
				view = new DataView();
				ITableAccessor accessor = _T_SONG_MASTER;
				view.Table = accessor.Table;
				view.Sort = "SONG_ID";
				_view_T_SONG_MASTER = view;
			}
			return view;
		}

		protected int findSongByID(string songID)
		{
			DataView view = getSongDataViewForFind();
			// Returns the row's index within that cached view, or -1 if it is not found. The index
			// is only meaningful against the same view.
			return view.Find(new object[] { songID });
		}

		/// <summary>
		/// Copies every column into a new SongInfo. FILE_DATE is stored as UTC text in the same
		/// format songToRow writes, and text in any other format makes ParseExact throw
		/// FormatException. The picture and attributes are loaded through findPicture and
		/// findAttributes.
		/// </summary>
		protected ISongInfo songFromRow(DataRow row)
		{
			SongInfo info = new SongInfo();
			T_SONG_MASTER.Row r = new T_SONG_MASTER.Row(row);
			info.SONG_ID = r.SONG_ID;
			info.ALBUM_NAME = r.ALBUM_NAME;
			info.ALBUM_TRACK = r.ALBUM_TRACK;
			info.ARTIST_NAME = r.ARTIST_NAME;
			info.AUTHOR_NAME = r.AUTHOR_NAME;
			info.BIT_RATE = r.BIT_RATE;
			info.COMPOSER_NAME = r.COMPOSER_NAME;
			info.CONDUCTOR_NAME = r.CONDUCTOR_NAME;
			info.DESCRIPTION = r.DESCRIPTION;
			info.DURATION = r.DURATION;
			info.ENC_TYPE = r.ENC_TYPE;
			info.FILE_DATE = DateTime.ParseExact(r.FILE_DATE, "yyyy'-'MM'-'dd' 'HH':'mm':'ss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal).ToUniversalTime();
			info.FILE_DIR = new ManagedFilePath(r.IMPORT_FOLDER);
			info.FILE_EXT = r.FILE_EXT;
			info.FILE_NAME = r.FILE_NAME;
			info.FILE_SIZE = r.FILE_SIZE;
			info.GENRE_NAME = r.GENRE_NAME;
			info.IS_PROTECTED = r.IS_PROTECTED;
			info.IS_VBR = r.IS_VBR;
			info.PICT_ID = findPicture(r.PICT_ID);
			info.PUBLISHER = r.PUBLISHER;
			info.SAMPLE_BIT = r.SAMPLE_BIT;
			info.SAMPLE_CH = r.SAMPLE_CH;
			info.SAMPLE_RATE = r.SAMPLE_RATE;
			info.SONG_NAME = r.SONG_NAME;
			info.USER_RATING = r.USER_RATING;
			info.WRITER_NAME = r.WRITER_NAME;
			info.YEAR = r.YEAR;
			info.SONGATT = findAttributes(info.SONG_ID);
			info.ALBUM_ARTIST_NAME = r.ALBUM_ARTIST_NAME;
			return info;
		}

		/// <summary>
		/// Writes only the fields selected by mask. TARGET_FOLDER is rebuilt from info's artist and
		/// album together, even when only one of them is flagged. ReCreate also copies the file and
		/// format fields.
		/// </summary>
		public void songToRow(DataRow row, UpdateSongsMask mask, ISongInfo info)
		{
			T_SONG_MASTER.Row r = new T_SONG_MASTER.Row(row);
			ISongInfo songInfo = info;
			if ((mask & UpdateSongsMask.AlbumName) != 0)
				r.ALBUM_NAME = songInfo.ALBUM_NAME;
			if ((mask & UpdateSongsMask.AlbumTrack) != 0)
				r.ALBUM_TRACK = songInfo.ALBUM_TRACK;
			if ((mask & UpdateSongsMask.ArtistName) != 0)
				r.ARTIST_NAME = songInfo.ARTIST_NAME;
			if ((mask & UpdateSongsMask.GenreName) != 0)
				r.GENRE_NAME = songInfo.GENRE_NAME;
			if ((mask & UpdateSongsMask.PictID) != 0)
			{
				// A missing picture is stored as an empty string, which normalizeDatabaseRecords
				// and updateSongsCore both treat as no picture.
				if (songInfo.PICT_ID != null)
					r.PICT_ID = songInfo.PICT_ID.UniqueID;
				else
					r.PICT_ID = "";
			}
			if ((mask & UpdateSongsMask.SongID) != 0)
				r.SONG_ID = songInfo.SONG_ID;
			if ((mask & UpdateSongsMask.SongName) != 0)
				r.SONG_NAME = songInfo.SONG_NAME;
			if ((mask & UpdateSongsMask.UserRating) != 0)
				r.USER_RATING = songInfo.USER_RATING;
			if ((mask & UpdateSongsMask.Year) != 0)
				r.YEAR = songInfo.YEAR;
			if ((mask & (UpdateSongsMask.ArtistName | UpdateSongsMask.AlbumName)) != 0) // (リフレッシュ)のときは、TargetFolderは必ず更新する
				r.TARGET_FOLDER = genDirName(info.ARTIST_NAME, info.ALBUM_NAME);
			if ((mask & UpdateSongsMask.ReCreate) != 0)
			{
				r.AUTHOR_NAME = songInfo.AUTHOR_NAME;
				r.BIT_RATE = songInfo.BIT_RATE;
				r.COMPOSER_NAME = songInfo.COMPOSER_NAME;
				r.CONDUCTOR_NAME = songInfo.CONDUCTOR_NAME;
				r.DESCRIPTION = songInfo.DESCRIPTION;
				r.DURATION = songInfo.DURATION;
				r.ENC_TYPE = songInfo.ENC_TYPE;
				// This format matches the ParseExact pattern in songFromRow, so a date written
				// here reads back as the same UTC time.
				r.FILE_DATE = string.Format("{0:yyyy'-'MM'-'dd' 'HH':'mm':'ss}", songInfo.FILE_DATE.ToUniversalTime());
				r.IMPORT_FOLDER = songInfo.FILE_DIR.ManagedPath;
				r.FILE_EXT = songInfo.FILE_EXT;
				r.FILE_NAME = songInfo.FILE_NAME;
				r.FILE_SIZE = songInfo.FILE_SIZE;
				r.IS_PROTECTED = songInfo.IS_PROTECTED;
				r.IS_VBR = songInfo.IS_VBR;
				r.PUBLISHER = songInfo.PUBLISHER;
				r.SAMPLE_BIT = songInfo.SAMPLE_BIT;
				r.SAMPLE_CH = songInfo.SAMPLE_CH;
				r.SAMPLE_RATE = songInfo.SAMPLE_RATE;
				r.WRITER_NAME = songInfo.WRITER_NAME;
				r.ALBUM_ARTIST_NAME = songInfo.ALBUM_ARTIST_NAME;
			}
		}

		/// <summary>
		/// Reads the consecutive rows for songID starting at the index from Find, so the attribute
		/// view must keep each song's rows adjacent. An unknown song returns an empty set.
		/// </summary>
		protected ISongAttributes findAttributes(string songID)
		{
			SongAttributes atts = new SongAttributes();
			using (Lock())
			{
				DataView view = getSongAttForFind();
				int index = view.Find(songID);
				if (index < 0)
					return atts;
				for (int i = 0; index + i < view.Count; i++)
				{
					DataRow row = view[index + i].Row;
					if ((string)row["SONG_ID"] != songID)
						break;
					SongAttribute att = new SongAttribute();
					att.ATT_ID = (int)row["ATT_ID"];
					att.ATT_SUB_ID = (int)row["ATT_SUB_ID"];
					// Values end at the first null slot. A stored value 1, null, 3 therefore reads
					// back as the single value 1.
					for (int j = 1; j <= 5; j++)
					{
						string col = string.Format("INT_VALUE{0}", j);
						if (row.IsNull(col))
							break;
						att.INT_VALUE.Add((int)row[col]);
					}
					for (int j = 1; j <= 5; j++)
					{
						string col = string.Format("STR_VALUE{0}", j);
						if (row.IsNull(col))
							break;
						att.STR_VALUE.Add((string)row[col]);
					}
					atts.Add(att);
				}
			}
			return atts;
		}

		/// <summary>
		/// Applies the same info to every listed song. A mask of 0 does nothing. A missing song or
		/// one marked for deletion throws MusicRecordException, which sets bCommit to false so the
		/// finally block discards every change.
		/// </summary>
		public void updateSongsCore(IList<string> songIDs, UpdateSongsMask mask, ISongInfo info, bool bReCreate)
		{
			if (mask == 0)
				return;
			ITableAccessor accessor = _T_SONG_MASTER;
			Dictionary<string, string> pictsToBeDeleted = new Dictionary<string, string>();
			bool bCommit = true;
			using (Lock())
			{
				try
				{
					// Updates to all three tables are suspended while the songs are edited. They
					// are resumed in the finally block in one transaction: committed when every
					// song was updated, and rolled back in memory when an update failed.
					accessor.SuspendUpdate();
					T_PICT.SuspendUpdate();
					T_SONGATT.SuspendUpdate();

					// The picture row is added before the loop, so it exists by the time songs
					// reference its ID.
					if ((mask & UpdateSongsMask.PictID) != 0)
						// 画像がない場合は、info.PICT_ID==null
						addPicture(info.PICT_ID);

					using (DataView view = new DataView())
					{
						view.Table = accessor.Table;
						view.Sort = "SONG_ID";
						foreach (string songID in songIDs)
						{
							int index = view.Find(songID);
							if (index < 0)
								throw new MusicRecordException(_databasePath, view.Table.TableName,
									MusicRecordException.ErrorType.RecordNotFound, string.Format("SONG_ID='{0}' not found.", songID));
							DataRowView rview = view[index];
							if ((int)rview["SYNC_ACTION"] == (int)SyncAction.Delete)
								throw new MusicRecordException(_databasePath, view.Table.TableName,
									MusicRecordException.ErrorType.RecordNotFound, string.Format("SONG_ID='{0}' not found.", songID));
							// The old PICT_ID is read before songToRow overwrites it.
							string regPictID = (string)rview["PICT_ID"];
							rview.BeginEdit();
							songToRow(rview.Row, mask, info);
							if ((mask & UpdateSongsMask.PictID) != 0)
							{
								string songPictID = info.PICT_ID != null ? info.PICT_ID.UniqueID : "";
								// The dictionary removes duplicates. For example, if two songs
								// both move from picture P to Q, P is recorded once and is deleted
								// after the loop only if no song still uses it.
								if (regPictID != songPictID && regPictID != "")
								{
									if (!pictsToBeDeleted.ContainsKey(regPictID))
										pictsToBeDeleted.Add(regPictID, regPictID);
								}
							}
							rview["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
							if (bReCreate)
							{
								rview["CREATED"] = rview["MODIFIED"];
							}
							// 更新ありの時
							if (bReCreate)
							{
								//convert attribute
								replaceAttributes((uint)(int)rview["TARGET_ID"], songID, info.SONGATT);
							}
							rview.EndEdit();
							accessor.Update();
						}
					}
					// Old pictures are removed only after every song has been rewritten, so
					// deleteNoUsePicture sees the new PICT_ID values.
					foreach (string pictID in pictsToBeDeleted.Keys)
						deleteNoUsePicture(pictID);
				}
				catch (Exception)
				{
					bCommit = false;
					throw;
				}
				finally
				{
					using (var trans = BeginTrans())
					{
						try
						{
							accessor.ResumeUpdate(bCommit);
							T_PICT.ResumeUpdate(bCommit);
							T_SONGATT.ResumeUpdate(bCommit);
						}
						catch (Exception)
						{
							// The tables not yet written are resumed without their changes, and
							// the transaction is left to roll back.
							accessor.ResumeUpdate(false);
							T_PICT.ResumeUpdate(false);
							T_SONGATT.ResumeUpdate(false);
							throw;
						}
						trans.Commit();
					}
				}
			}
		}

		/// <summary>
		/// A null name throws NullReferenceException at the length check. A 40-character name keeps
		/// its first 35 characters before SafeFileName runs.
		/// </summary>
		protected static string safeFileName(string name)
		{
			if (35 < name.Length)
				name = name.Substring(0, 35); // 製品内でこの文字数に制限しているのでこれに合わせる
			name = StringFunctions.SafeFileName(name);
			return name;
		}

		protected string genDirName(string artist, string album)
		{
			artist = safeFileName(artist);
			album = safeFileName(album);

			// Uses forward slashes and a trailing slash. For example, artist "A" and album "B"
			// give "MyMusic/A/B/" when SafeFileName leaves them unchanged.
			string path = string.Format("{0}/{1}/{2}/", "MyMusic", artist, album);
			return path;
		}

		/// <summary>
		/// Rewrites each given attribute through setSongAttCore, then deletes the song's attribute
		/// rows whose ATT_ID-ATT_SUB_ID key is not in atts. A duplicate key in atts makes
		/// Dictionary.Add throw before Commit.
		/// </summary>
		protected void replaceAttributes(uint targetID, string songID, ISongAttributes atts)
		{
			using (Lock())
			using (var trans = BeginTrans())
			{
				Dictionary<string, int[]> regAtt = new Dictionary<string, int[]>();
				foreach (ISongAttribute att in atts)
				{
					string key = string.Format("{0}-{1}", att.ATT_ID, att.ATT_SUB_ID);
					regAtt.Add(key, new int[] { att.ATT_ID, att.ATT_SUB_ID });
					// バックアップなどのため常時再書き込み
					setSongAttCore(songID, att.ATT_ID, att.ATT_SUB_ID, att.INT_VALUE, att.STR_VALUE);
				}
				using (DataView view = new DataView())
				{
					view.Table = T_SONGATT.Table;
					view.Sort = "SONG_ID";
					int index = view.Find(songID);
					// A deleted row drops out of the view, so the same index then points at the
					// next row; index advances only past kept rows. For example, with rows keyed
					// 1-0, 2-0 and 3-0 and atts {1-0, 3-0}, the index moves past 1-0, stays in
					// place while 2-0 is deleted, then moves past 3-0.
					while (0 <= index && index < view.Count)
					{
						DataRowView rview = view[index];
						if (songID != (string)rview["SONG_ID"])
							break;
						string testKey = string.Format("{0}-{1}", (int)rview["ATT_ID"], (int)rview["ATT_SUB_ID"]);
						if (!regAtt.ContainsKey(testKey))
							rview.Delete();
						else
							index++;
					}
				}
				trans.Commit();
			}
		}

		/// <summary>
		/// Does nothing for a null picture or one whose UniqueID findPicture already returns.
		/// Otherwise it decodes the bitmap only to record its width and height, then inserts the
		/// row and writes the table.
		/// </summary>
		protected void addPicture(IPictureContents pict)
		{
			if (pict == null)
				return;
			IPictureContents picta = findPicture(pict.UniqueID);
			if (picta != null)
				return;
			Bitmap image = pict.CreateBitmap();
			DataTable table = T_PICT.Table;
			DataRow row = table.NewRow();
			row["PICT_ID"] = pict.UniqueID;
			row["PICT_WIDTH"] = image.Width;
			row["PICT_HEIGHT"] = image.Height;
			row["CONTENT_TYPE"] = pict.ContentType;
			row["DESCRIPTION"] = pict.Description;
			row["PICT_TYPE"] = pict.PictureType;
			row["PICT_SIZE"] = pict.Bytes.Length;
			row["PICT_DATA"] = pict.Bytes;
			row["CREATED"] = row["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
			table.Rows.Add(row);
			T_PICT.Update();
			if (image != null)
			{
				image.Dispose();
				image = null;
			}
		}

		/// <summary>
		/// Returns false when the ID is empty, when any song row references it (the filter does not
		/// exclude rows marked for deletion), or when no picture row matches. Otherwise it deletes
		/// the picture rows and writes the table.
		/// </summary>
		protected bool deleteNoUsePicture(string pictureID)
		{
			if (pictureID == null || pictureID == "")
				return false;
			using (TableUtilitiy.SaveViewParam(_T_SONG_MASTER.Table.DefaultView))
			{
				DataView view = _T_SONG_MASTER.Table.DefaultView;
				view.RowFilter = string.Format("{0}='{1}'", "PICT_ID", pictureID);
				if (0 < view.Count)
				{
					return false;
				}
			}
			using (TableUtilitiy.SaveViewParam(T_PICT.Table.DefaultView))
			{
				DataView view = T_PICT.Table.DefaultView;
				view.RowFilter = string.Format("{0}='{1}'", "PICT_ID", pictureID);
				if (view.Count < 1)
					return false;
				for (int i = 0; i < view.Count; i++)
				{
					view.Delete(i);
				}
				T_PICT.Update();
				return true;
			}
		}

		/// <summary>
		/// Finds the row for (songID, attID, subID) and then acts on four cases. No row but values:
		/// add a row with TARGET_ID 0. No row and no values: add nothing. Row but no values: delete
		/// it. Row and values: rewrite only if a slot differs. At most five values fit, because
		/// only INT_VALUE1-5 and STR_VALUE1-5 are used elsewhere.
		/// </summary>
		protected void setSongAttCore(string songID, int attID, int subID, IList<int> intValues, IList<string> strValues)
		{
			if (intValues == null)
				intValues = new int[0];
			if (strValues == null)
				strValues = new string[0];
			using (Lock())
			{
				DataView view = getSongAttForFind();
				int index = view.Find(songID);
				bool hit = false;
				DataRow existRow = null;
				// The scan stops at the first row of another song. existRow is the matching row
				// only when hit is set.
				for (; 0 <= index && index < view.Count; index++)
				{
					existRow = view[index].Row;
					if ((string)existRow["SONG_ID"] != songID)
						break;
					if ((int)existRow["ATT_ID"] == attID && (int)existRow["ATT_SUB_ID"] == subID)
					{
						hit = true;
						break;
					}
				}
				if (!hit)
				{
					if (0 < intValues.Count || 0 < strValues.Count)
					{
						DataRow row = view.Table.NewRow();
						row["SONG_ID"] = songID;
						row["ATT_ID"] = attID;
						row["ATT_SUB_ID"] = subID;
						row["TARGET_ID"] = 0;
						if (intValues != null)
						{
							for (int i = 0; i < intValues.Count; i++)
							{
								string col = string.Format("INT_VALUE{0}", i + 1);
								row[col] = intValues[i];
							}
						}
						if (strValues != null)
						{
							for (int i = 0; i < strValues.Count; i++)
							{
								string col = string.Format("STR_VALUE{0}", i + 1);
								row[col] = strValues[i];
							}
						}
						row["CREATED"] = row["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
						view.Table.Rows.Add(row);
					}
				}
				else
				{
					// データベースには行があるが、設定は削除する
					if (intValues.Count == 0 && strValues.Count == 0)
					{
						// index still points at the matching row, because the search loop broke
						// there.
						view.Delete(index);
					}
					else
					{
						bool bModified = false;
						DataRow row = existRow;
						// The comparison stops at the first difference. For example, stored ints
						// (3, null) against new ints {3, 4} match at slot 1 and then find slot 2
						// null, so the row is rewritten.
						for (int i = 0; i < 5; i++)
						{
							string colInt = string.Format("INT_VALUE{0}", i + 1);
							string colStr = string.Format("STR_VALUE{0}", i + 1);
							// nullの恐れあり
							if (i < intValues.Count)
							{
								if (row.IsNull(colInt))
								{
									bModified = true;
									break;
								}
								if ((int)row[colInt] != intValues[i])
								{
									bModified = true;
									break;
								}
							}
							else
							{
								if (!row.IsNull(colInt))
								{
									bModified = true;
								}
							}
							if (i < strValues.Count)
							{
								if (row.IsNull(colStr))
								{
									bModified = true;
									break;
								}
								if ((string)row[colStr] != strValues[i])
								{
									bModified = true;
									break;
								}
							}
							else
							{
								if (!row.IsNull(colStr))
								{
									bModified = true;
								}
							}
						}
						if (bModified)
						{
							row.BeginEdit();
							for (int i = 0; i < 5; i++)
							{
								if (intValues == null)
									intValues = new int[0];
								if (strValues == null)
									strValues = new string[0];

								string colInt = string.Format("INT_VALUE{0}", i + 1);
								string colStr = string.Format("STR_VALUE{0}", i + 1);
								// Slots beyond the new counts are set to DBNull, so a shorter list
								// clears trailing values, in line with findAttributes stopping at
								// the first null.
								row[colInt] = i < intValues.Count ? intValues[i] : (object)DBNull.Value;
								row[colStr] = i < strValues.Count ? strValues[i] : (object)DBNull.Value;
							}
							row["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
							row.EndEdit();
						}
					}
				}
				// 常に更新
				T_SONGATT.Update();
			}
		}

		#endregion
	}
}

/*
 * Provides song lookups, song totals and playlist maintenance for the master database and for each
 * numbered target. Target 0 reads song rows from _T_SONG_MASTER, while any other target reads the
 * rows it owns in T_PLAYLIST_SONG. Playlist edits generally take Lock(), open a transaction,
 * change rows in T_PLAYLIST, T_PLAYLIST_SONG or T_PLAYLISTATT, push them with Update() and then
 * commit. On targets other than 0, playlist rows carry a SYNC_ACTION flag (ADD, MODIFY or DELETE)
 * and a deleted row is usually only flagged. After changes, the cached playlist names are reread
 * and change events are raised through safeInvoke.
 */
namespace Zalnodor.Music.Database
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SQLite;
	using System.Drawing.Imaging;
	using System.Globalization;
	using System.IO;
	using System.Runtime.Remoting.Metadata.W3cXsd2001;
	using System.Runtime.Serialization.Formatters.Soap;
	using System.Text;
	using System.Threading;
	using System.Runtime.CompilerServices;

	using Zalnodor.Music.Types;
	using Zalnodor.Music.File;
	using Zalnodor.Music.Database.DataTables;
	
	
	public partial class MasterDBObject3 : IMasterDatabase2, IUSBDatabase2, IMasterDatabaseBase, IDisposable
	{
		#region Fields
		#endregion


		public ISongInfo FindSongByID(uint targetID, string songID)
		{
			targetID = 0;

			// A null or empty ID returns null without taking the lock.
			if (songID == null || songID == "")
			{
				return null;
			}
			else
			{
				using (this.Lock())
				{
					DataView view = this.getSongDataViewForFind();
					// The index returned by findSongByID is used as a position in the view from
					// getSongDataViewForFind, so that view must be fetched first and read while
					// the lock is still held.
					int index = this.findSongByID(songID);
					if (index < 0)
					{
						return null;
					}
					else
					{
						DataRow row = view[index].Row;
						return this.songFromRow(row);
					}
				}
			}
		}


		/// <summary>
		/// Target 0 lists names from the master song table and any other target lists them from its
		/// playlist song rows. Rows are filtered by TARGET_ID and sorted by the name column before
		/// getAllSpecifiedNames builds the dictionary.
		/// </summary>
		public Dictionary<string, string> GetAllAlbumNames(uint targetID)
		{
			using (DataView view = new DataView())
			{
				view.Table = targetID == 0 ? this._T_SONG_MASTER.Table : this.T_PLAYLIST_SONG.Table;
				view.RowFilter = string.Format("TARGET_ID = {0}", (int)targetID);
				view.Sort = "ALBUM_NAME";
				return this.getAllSpecifiedNames(view, "ALBUM_NAME"); 
			}
		}


		public Dictionary<string, string> GetAllArtistNames(uint targetID)
		{
			using (DataView view = new DataView())
			{
				view.Table = targetID == 0 ? this._T_SONG_MASTER.Table : this.T_PLAYLIST_SONG.Table;
				view.RowFilter = string.Format("TARGET_ID = {0}", (int)targetID);
				view.Sort = "ARTIST_NAME";
				return this.getAllSpecifiedNames(view, "ARTIST_NAME");
			}
		}


		public Dictionary<string, string> GetAllGenreNames(uint targetID)
		{
			using (DataView view = new DataView())
			{
				view.Table = targetID == 0 ? this._T_SONG_MASTER.Table : this.T_PLAYLIST_SONG.Table;
				view.RowFilter = string.Format("TARGET_ID = {0}", (int)targetID);
				view.Sort = "GENRE_NAME";
				return this.getAllSpecifiedNames(view, "GENRE_NAME");
			}
		}


		public Dictionary<string, string> GetAllPlaylistNames(uint targetID)
		{
			using (DataView view = new DataView())
			{
				view.Table = this.T_PLAYLIST.Table;
				// The list leaves out playlists flagged for deletion and the target's default
				// container playlist, which holds every song on that target.
				view.RowFilter = string.Format("TARGET_ID={0} and SYNC_ACTION<>{1} and PLAYLIST_ID<>'{2}'", (int)targetID, (int)SyncAction.DELETE, Const.GetDefaultContainerID(targetID));
				view.Sort = "PLAYLIST_NAME";
				return this.getAllSpecifiedNames(view, "PLAYLIST_NAME");
			}
		}


		public Dictionary<string, string> GetAllTTrackNames(uint targetID)
		{
			using (DataView view = new DataView())
			{
				view.Table = targetID == 0 ? this._T_SONG_MASTER.Table : this.T_PLAYLIST_SONG.Table;
				view.RowFilter = string.Format("TARGET_ID = {0}", (int)targetID);
				view.Sort = "SONG_NAME";
				return this.getAllSpecifiedNames(view, "SONG_NAME");
			}
		}


		public virtual IDictionary<string, DateTime> GetFileDateTimeDictionary(FinderCallback callback)
		{
			ManagedPathContext mpc = ManagedPathContext.Create();
			// The dictionary uses CustomComparer built with CompareOptions.IgnoreCase, and the
			// ContainsKey check keeps the date from the first row found for each resolved path.
			Dictionary<string, DateTime> retList = new Dictionary<string, DateTime>(new Zalnodor.Utility.CustomComparer(CompareOptions.IgnoreCase));
			foreach (DataRow row in this._T_SONG_MASTER.Table.Rows)
			{
				string directory = (string)row["IMPORT_FOLDER"];
				string fileName = (string)row["FILE_NAME"];
				string dt = (string)row["FILE_DATE"];
				string path = mpc.GetRealPath(new ManagedFilePath(directory + fileName));
				if (!retList.ContainsKey(path))
				{
					// FILE_DATE holds text such as "yyyy-MM-dd HH:mm:ss". It is read with the
					// invariant culture, treated as UTC and returned as UTC. Text in any other
					// layout makes ParseExact throw a FormatException.
					DateTime time = DateTime.ParseExact(dt, "yyyy'-'MM'-'dd' 'HH':'mm':'ss", System.Globalization.DateTimeFormatInfo.InvariantInfo,	System.Globalization.DateTimeStyles.AssumeUniversal).ToUniversalTime();
					retList.Add(path, time);
				}
			}
			return retList;
		}


		public virtual uint GetTargetIDFromSong(string songID)
		{
			// The base class gives 0, the master target, for any song ID.
			return 0;
		}


		public int GetTotalSongCount(uint targetID)
		{
			// On the master target every row of the song table is one song.
			if (targetID == 0)
			{
				return this._T_SONG_MASTER.Table.Rows.Count;
			}
			else
			{
				using (DataView view = new DataView())
				{
					view.Table = this.T_PLAYLIST_SONG.Table;
					view.RowFilter = string.Format("TARGET_ID = {0}", (int)targetID);

					// ToTable(true, "SONG_ID") keeps only distinct IDs. For example, a song found
					// in two playlists on the same target is counted once.
					using (DataTable table = view.ToTable(true, "SONG_ID"))
					{
						return table.Rows.Count;
					}
				}
			}
		}


		/// <summary>
		/// Runs DataTable.Compute and turns the boxed result into a ulong. DBNull, which SUM gives
		/// when no rows match, becomes 0.
		/// </summary>
		public static ulong tableCompute(DataTable table, string expression, string filter)
		{
			ulong num = 0L;
			object obj2 = table.Compute(expression, filter);
			if (obj2 is DBNull)
			{
				return 0L;
			}
			if (obj2 is int)
			{
				num = (ulong) ((int) obj2);
				return num;
			}
			if (obj2 is uint)
			{
				num = (uint) obj2;
				return num;
			}
			if (obj2 is long)
			{
				num = (ulong) ((long) obj2);
				return num;
			}
			if (obj2 is ulong)
			{
				num = (ulong) obj2;
				return num;
			}
			if (obj2 is float)
			{
				// Floating-point and decimal results lose their fraction, so 12.9 becomes 12.
				num = (ulong) ((float) obj2);
				return num;
			}
			if (obj2 is double)
			{
				num = (ulong) ((double) obj2);
				return num;
			}
			if (obj2 is decimal)
			{
				num = (ulong) ((decimal) obj2);
				return num;
			}
			// Any other boxed type can only be unboxed as ulong, so a result of any other type
			// throws InvalidCastException here.
			num = (ulong) obj2;
			return num;
		}

		public ulong GetTotalSongFileSize(uint targetID)
		{
			ulong num = 0L;
			using (Lock())
			{
				using (DataView view = this.CreateCustomFilteredView(targetID, string.Empty, null, null))
				{
					// The sum runs over the view's whole underlying table, using the view's
					// RowFilter as the condition, so only rows that pass the filter are added up.
					num = tableCompute(view.Table, "SUM(FILE_SIZE)", view.RowFilter);
				}
			}
			return num;
		}

		public void RaiseAddSongEvent()
		{
			// The filtered view is refreshed first. Then the artist and album lists are rebuilt,
			// and each is announced right after it is filled.
			this.fireChangeFilteredView();
			this.fillArtist();
			this.safeInvoke(this.ChangeArtistNames);
			this.fillAlbum();
			this.safeInvoke(this.ChangeAlbumNames);
		}

		public void SetSongAtt(string songID, int attID, int subID, IList<int> intValues, IList<string> strValues)
		{
			using (Lock())
			{
				this.setSongAttCore(songID, attID, subID, intValues, strValues);
			}
		}

		public void UpdateSong(uint targetID, ISongInfo song)
		{
			// 0xff sets every mask bit, so every field of song is written to the row for that
			// song's ID.
			UpdateSongsMask mask = (UpdateSongsMask)0xff;
			this.updateSongsCore(new string[] { song.SONG_ID }, mask, song, false);
			this.RefreshView();
		}

		public virtual void UpdateSongs(uint targetID, IList<string> songIDs, UpdateSongsMask mask, ISongInfo info)
		{
			this.updateSongsCore(songIDs, mask, info, false);
			this.RefreshView();
		}

		/// <summary>
		/// Adds a playlist row with a new lowercase GUID as its ID. If a row with the same name is
		/// only flagged for deletion, that row is brought back as MODIFY instead of being added
		/// again. A live duplicate throws a Duplicate error, and the transaction is left
		/// uncommitted.
		/// </summary>
		public void AddNewPlaylist(uint targetID, string playlistName)
		{
			using (Lock())
			using (IDbTransaction trans = BeginTrans())
			{
				DataTable table = this.T_PLAYLIST.Table;
				DataView view = table.DefaultView;

				DataRow newRow = null;
				using (TableUtilitiy.SaveViewParam(view))
				{
					// The default view's filter is changed only inside this SaveViewParam scope.
					// The name is passed through dbEsc before it goes into the filter expression.
					view.RowFilter = string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}'", (int)targetID, TableUtilitiy.dbEsc(playlistName, false));
					if (view.Count < 1)
					{
						newRow = table.NewRow();
						newRow["PLAYLIST_ID"] = System.Guid.NewGuid().ToString().ToLower();
						// Master playlists need no sync, so they start as NONE, while target
						// playlists start as ADD.
						if (targetID == 0)
						{
							newRow["SYNC_ACTION"] = (int)SyncAction.NONE;
						}
						else
						{
							newRow["SYNC_ACTION"] = (int)SyncAction.ADD;
						}
						newRow["TARGET_ID"] = (int)targetID;
						newRow["PLAYLIST_NAME"] = playlistName;
						newRow["MODIFIED"] = newRow["CREATED"] = TableUtilitiy.CurrentDateTimeStr();
						newRow["SYNCHRONIZED"] = "";
						table.Rows.Add(newRow);
					}
					else if ((int)view[0]["SYNC_ACTION"] == (int)SyncAction.DELETE)
					{
						newRow = view[0].Row;
						newRow.BeginEdit();
						newRow["SYNC_ACTION"] = (int)SyncAction.MODIFY;
						newRow["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
						newRow.EndEdit();
					}
					else
					{
						throw new MusicRecordException(this._databasePath, table.TableName, MusicRecordException.ErrorType.Duplicate, string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}' always exists.", targetID, playlistName));
					}
				}
				this.T_PLAYLIST.Update();
				trans.Commit();
			}
			// The name list is reread only after the commit, and only when the target is the
			// master target or the current target.
			if ((targetID == this._currentTergetID) || (targetID == 0))
			{
				this._targetPlaylistNames = this.readPlaylists(targetID);
				this.safeInvoke(this.ChangeTargetPlaylistNames);
			}
		}

		/// <summary>
		/// Appends songIDs to the named playlist and adds any song not yet in the target's default
		/// container to that container as well. For example, with a container of {a, b} and songIDs
		/// [b, c, c], the playlist gains b, c, c, and the container gains c once.
		/// </summary>
		public bool AddPlaylistSongs(uint toTargetID, string playlistName, uint fromTargetID, IList<string> songIDs, ProgressDelegate callback)
		{
			bool bRet = true;
			using (Lock())
			{
				string playlistID = this.getPlaylistID(toTargetID, playlistName);
				if (playlistID == "")
				{
					// The check runs before any update is suspended, so a missing playlist throws
					// without touching either table.
					throw new MusicRecordException(this._databasePath, "T_PLAYLIST", MusicRecordException.ErrorType.NotFound, string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}' not found.", (int)toTargetID, playlistName));
				}
				try
				{
					// Row updates for both tables are suspended while the lists are rebuilt. The
					// finally block resumes them inside one transaction, so the changes are
					// written even when the block above stops early.
					this.T_PLAYLIST.SuspendUpdate();
					this.T_PLAYLIST_SONG.SuspendUpdate();

					IList<string> list = this.readPlaylistSongCore(toTargetID, playlistID);		// 追加先のプレイリストの曲
					IList<string> masterList = this.readPlaylistSongCore(toTargetID, Const.GetDefaultContainerID(toTargetID));		// データベースの全曲
					// 重複を排除するためにハッシュテーブルを使用
					Dictionary<string, string> hash = new Dictionary<string, string>();
					foreach (string songID in masterList)
					{
						if (!hash.ContainsKey(songID))
						{
							hash.Add(songID, songID);
						}
					}

					foreach (string songID in songIDs)
					{
						// The playlist list itself is not checked for duplicates; only the
						// container list goes through the hash.
						list.Add(songID);
						if (!hash.ContainsKey(songID))
						{
							masterList.Add(songID);
							hash.Add(songID, songID);
						}
					}
					this.replacePlaylistSongCore(toTargetID, playlistID, list, null);
					this.replacePlaylistSongCore(toTargetID, Const.GetDefaultContainerID(toTargetID), masterList, null);

					using (DataView view = new DataView())
					{
						view.Table = this.T_PLAYLIST.Table;
						view.RowFilter = string.Format("PLAYLIST_ID = '{0}'", playlistID);
						if (0 < view.Count)
						{
							for (int i = 0; i < view.Count; i++)
							{
								DataRow row = view[i].Row;
								row.BeginEdit();
								// Only a synced playlist on a real target moves from NONE to
								// MODIFY. An ADD flag is left as it is, because the playlist still
								// counts as new.
								if ((toTargetID != 0) && ((int)row["SYNC_ACTION"] == (int)SyncAction.NONE))
								{
									row["SYNC_ACTION"] = (int)SyncAction.MODIFY;
								}
								row["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
								row.EndEdit();
							}
							this.T_PLAYLIST.Update();
						}
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					using (IDbTransaction trans = BeginTrans())
					{
						try
						{
							this.T_PLAYLIST.ResumeUpdate(true);
							this.T_PLAYLIST_SONG.ResumeUpdate(true);
						}
						catch (Exception)
						{
						}
						trans.Commit();
					}
				}
			}

			// The visible lists are refreshed only when the changed playlist is the one currently
			// shown on the matching side, master or target.
			if (((toTargetID == 0) && !this._bTargetSelected && (this._currentPlaylist == playlistName)) ||
				((toTargetID != 0) && this._bTargetSelected && (this._currentTargetPlaylist == playlistName)))
			{
				this.fireChangeFilteredView();
				this.fillArtist();
				this.safeInvoke(this.ChangeArtistNames);
				this.fillAlbum();
				this.safeInvoke(this.ChangeAlbumNames);
			}

			return bRet;
		}

		public DataTable CopyPlaylistSongTable(uint targetID)
		{
			DataView view = new DataView()
			{
				Table = this.T_PLAYLIST_SONG.Table,
				RowFilter = string.Format("TARGET_ID={0}", (int)targetID),
				Sort = "PLAYLIST_NAME, PLAYLIST_NO"
			};
			// ToTable returns a separate table, so the caller gets a copy sorted by playlist name
			// and then playlist number, and changing it does not touch T_PLAYLIST_SONG.
			return view.ToTable();
		}

		/// <summary>
		/// Removes a playlist by name, along with its song rows and attribute rows. A playlist
		/// still flagged ADD was never synced, so its row is deleted outright; any other playlist
		/// is flagged DELETE. If the name is not found, the method returns before committing.
		/// </summary>
		public void DeletePlaylist(uint targetID, string playlistName)
		{
			using (Lock())
			using (IDbTransaction trans = BeginTrans())
			{
				string playlistID = null;
				string afterDefault = this._currentTargetPlaylist;

				using (TableUtilitiy.SaveViewParam(this.T_PLAYLIST.Table.DefaultView))
				{
					DataTable playlist = T_PLAYLIST.Table;
					DataView playlistView = playlist.DefaultView;
					playlistView.RowFilter = string.Format("TARGET_ID={0} and SYNC_ACTION<>{1}", (int)targetID, (int)SyncAction.DELETE);
					playlistView.Sort = "PLAYLIST_NAME";
					// Find needs the view sorted on PLAYLIST_NAME, which is why Sort is set just
					// above.
					int index = playlistView.Find(playlistName);

					if (index < 0)
						return;

					playlistID = (string)playlistView[index]["PLAYLIST_ID"];
					switch ((SyncAction)(int)playlistView[index]["SYNC_ACTION"])
					{
						case SyncAction.ADD:
						{
							playlistView.Delete(index);
							break;
						}

						case SyncAction.DELETE:
						{
							return;
						}

						default:
						{
							DataRow row = playlistView[index].Row;
							row.BeginEdit();
							row["SYNC_ACTION"] = (int)SyncAction.DELETE;
							row["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
							row.EndEdit();
							break;
						}
					}
					this.T_PLAYLIST.Update();
					if (playlistName == this._currentTargetPlaylist)
					{
						// Once its row is deleted or flagged, the playlist leaves the filtered
						// view, so index now points at the playlist that came after it. For
						// example, with A, B, C, deleting B at index 1 leaves A, C, and index 1
						// selects C. Deleting C at index 2 leaves two rows, so the selection
						// becomes "".
						if (index < playlistView.Count)
						{
							afterDefault = (string)playlistView[index]["PLAYLIST_NAME"];
						}
						else
						{
							afterDefault = "";
						}
					}
				}

				using (TableUtilitiy.SaveViewParam(this.T_PLAYLIST_SONG.Table.DefaultView))
				{
					DataTable songTable = this.T_PLAYLIST_SONG.Table;
					DataView songView = songTable.DefaultView;
					songView.RowFilter = string.Format("PLAYLIST_ID = '{0}'", playlistID);
					// Rows are deleted from the end so that the indexes still to be visited stay
					// valid as the view shrinks.
					for (int i = songView.Count - 1; 0 <= i; i--)
					{
						songView.Delete(i);
					}
					this.T_PLAYLIST_SONG.Update();
				}

				using (TableUtilitiy.SaveViewParam(this.T_PLAYLISTATT.Table.DefaultView))
				{
					DataTable table = this.T_PLAYLISTATT.Table;
					DataView view = table.DefaultView;
					view.RowFilter = string.Format("PLAYLIST_ID = '{0}'", playlistID);
					for (int i = view.Count - 1; 0 <= i; i--)
					{
						DataRowView rowview = view[i];
						// For an attribute row with ATT_ID 2001 and ATT_SUB_ID 1, STR_VALUE1 holds
						// a file path. That file, and the file with the same name and an "xtl"
						// extension, are deleted from disk before the row is removed.
						if ((int)rowview["ATT_ID"] == 2001 &&
							(int)rowview["ATT_SUB_ID"] == 1)
						{
							string cachePath = (string)rowview["STR_VALUE1"];
							if (File.Exists(cachePath))
							{
								File.Delete(cachePath);
							}
							string xltPath = Path.ChangeExtension(cachePath, "xtl");
							if (File.Exists(xltPath))
							{
								File.Delete(xltPath);
							}
						}
						view.Delete(i);
					}
					this.T_PLAYLISTATT.Update();
				}

				this._targetPlaylistNames = this.readPlaylists(targetID);
				this.safeInvoke(this.ChangeTargetPlaylistNames);
				// Setting TargetPlaylistName happens before the commit and only when the selection
				// really changes.
				if (this._currentTargetPlaylist != afterDefault)
				{
					TargetPlaylistName = afterDefault;
				}

				trans.Commit();
			}
		}

		public void DeletePlaylistSong(uint targetID, string playlistName, IList<int> listSongIDs)
		{
			using (Lock())
			using (IDbTransaction trans = BeginTrans())
			{
				string playlistID = this.getPlaylistID(targetID, playlistName);
				if (playlistID == "")
				{
					throw new MusicRecordException(this._databasePath, "T_PLAYLIST", MusicRecordException.ErrorType.NotFound, string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}' not found.", (int)targetID, playlistName));
				}
				this.deletePlaylistSongCore(targetID, playlistID, listSongIDs, null);
				using (DataView view = new DataView())
				{
					view.Table = this.T_PLAYLIST.Table;
					view.RowFilter = string.Format("PLAYLIST_ID = '{0}'", playlistID);
					if (0 < view.Count)
					{
						for (int i = 0; i < view.Count; i++)
						{
							DataRow row = view[i].Row;
							row.BeginEdit();
							// Follows the same flag rule as AddPlaylistSongs: on a real target,
							// only a NONE playlist becomes MODIFY.
							if ((targetID != 0) && ((int)row["SYNC_ACTION"] == (int)SyncAction.NONE))
							{
								row["SYNC_ACTION"] = (int)SyncAction.MODIFY;
							}
							row["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
							row.EndEdit();
						}
						this.T_PLAYLIST.Update();
					}
				}

				// The visible lists are refreshed whenever the selected side has a current
				// playlist, whichever playlist was edited.
				if ((this.IsTargetSelected && (this._currentTargetPlaylist != "")) ||
					(!this.IsTargetSelected && (this._currentPlaylist != "")))
				{
					this.fireChangeFilteredView();
					this.fillArtist();
					this.safeInvoke(this.ChangeArtistNames);
					this.fillAlbum();
					this.safeInvoke(this.ChangeAlbumNames);
				}
				trans.Commit();
			}
		}

		public DataTable GetPlaylistAttTable()
		{
			using (this.Lock())
			{
				// The lock is held only while the reference is fetched. The caller then gets the
				// live table, not a copy.
				return this.T_PLAYLISTATT.Table;
			}
		}


		public void ExportPlaylist(uint targetID, string playlistName, string outputFilename)
		{
			using (Lock())
			{
				ManagedPathContext mpc = ManagedPathContext.Create();
				this.getPlaylistID(targetID, playlistName);
				Encoding enc = Encoding.Default;
				// The comparison is case-sensitive, so only a lowercase ".m3u8" extension switches
				// the file to UTF-8. Any other extension uses Encoding.Default.
				if (Path.GetExtension(outputFilename) == ".m3u8")
				{
					enc = Encoding.UTF8;
				}
				using (StreamWriter sw = new StreamWriter(outputFilename, false, enc))
				{
					using (DataView provider = this.CreateCustomFilteredView(targetID, playlistName, null, null))
					{
						foreach (DataRowView rowView in provider)
						{
							string folder = (string)rowView["IMPORT_FOLDER"];
							string filename = (string)rowView["FILE_NAME"];
							ManagedFilePath mfp = new ManagedFilePath(folder + filename);
							string path = mpc.GetRealPath(mfp);
							// Rows whose real path resolves to an empty string are skipped, so the
							// file holds one resolved path per line for the rest.
							if (path != string.Empty)
							{
								sw.WriteLine(path);
							}
						}
					}
					sw.Flush();
				}
			}
		}


		public DataTable GetSongAttTable()
		{
			return this.T_SONGATT.Table;
		}


		public string GetPlaylistID(uint targetID, string playlistName)
		{
			return this.getPlaylistID(targetID, playlistName);
		}


		public string GetPlaylistName(uint targetID, string playlistID)
		{
			return this.getPlaylistName(targetID, playlistID);
		}


		public PlaylistAttTableInfo GetPlaylistTableInfo(uint target, string playlistID, int attID, int attSubID)
		{
			// Stays null when no attribute row matches, so callers must handle a null result.
			PlaylistAttTableInfo pati = null;
			using (Lock())
			using (DataView view = new DataView())
			{
				view.Table = this.T_PLAYLISTATT.Table;
				view.RowFilter = string.Format("PLAYLIST_ID='{0}' and ATT_ID={1} and ATT_SUB_ID={2}", playlistID, attID, attSubID);
				if (view.Count > 0)
				{
					DataRow drow = view[0].Row;
					if (((string)drow["PLAYLIST_ID"]	== playlistID) &&
						((int)drow["ATT_ID"]			== attID) &&
						((int)drow["ATT_SUB_ID"]		== attSubID))
					{
						pati = new PlaylistAttTableInfo();
						pati.PLAYLIST_ID = (string)drow["PLAYLIST_ID"];
						pati.ATT_ID = (int)drow["ATT_ID"];
						pati.ATT_SUB_ID = (int)drow["ATT_SUB_ID"];
						// A column that is DBNull leaves its property at its default value.
						if (!drow.IsNull("INT_VALUE1"))
						{
							pati.INT_VALUE1 = (int)drow["INT_VALUE1"];
						}
						if (!drow.IsNull("INT_VALUE2"))
						{
							pati.INT_VALUE2 = (int)drow["INT_VALUE2"];
						}
						if (!drow.IsNull("INT_VALUE3"))
						{
							pati.INT_VALUE3 = (int)drow["INT_VALUE3"];
						}
						if (!drow.IsNull("INT_VALUE4"))
						{
							pati.INT_VALUE4 = (int)drow["INT_VALUE4"];
						}
						if (!drow.IsNull("INT_VALUE5"))
						{
							pati.INT_VALUE5 = (int)drow["INT_VALUE5"];
						}
						if (!drow.IsNull("STR_VALUE1"))
						{
							pati.STR_VALUE1 = (string)drow["STR_VALUE1"];
						}
						if (!drow.IsNull("STR_VALUE2"))
						{
							pati.STR_VALUE2 = (string)drow["STR_VALUE2"];
						}
						if (!drow.IsNull("STR_VALUE3"))
						{
							pati.STR_VALUE3 = (string)drow["STR_VALUE3"];
						}
						if (!drow.IsNull("STR_VALUE4"))
						{
							pati.STR_VALUE4 = (string)drow["STR_VALUE4"];
						}
						if (!drow.IsNull("STR_VALUE5"))
						{
							pati.STR_VALUE5 = (string)drow["STR_VALUE5"];
						}
					}
				}
			}
			return pati;
		}


		/// <summary>
		/// Throws NotFound when the name has no playlist, and otherwise returns the song IDs from
		/// readPlaylistSongCore.
		/// </summary>
		public IList<string> ReadPlaylistSong(uint targetID, string playlistName)
		{
			IList<string> songIDs;
			using (Lock())
			{
				string playlistID = this.getPlaylistID(targetID, playlistName);
				if (playlistID == "")
				{
					throw new MusicRecordException(this._databasePath, "T_PLAYLIST", MusicRecordException.ErrorType.NotFound, string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}' not found.", (int)targetID, playlistName));
				}
				songIDs = this.readPlaylistSongCore(targetID, playlistID);
			}
			return songIDs;
		}


		public void RenamePlaylist(uint targetID, string oldName, string newName)
		{
			using (Lock())
			using (IDbTransaction trans = BeginTrans())
			{
				DataTable table = T_PLAYLIST.Table;
				DataView view = table.DefaultView;
				string oldID = getPlaylistID(targetID, oldName);
				using (TableUtilitiy.SaveViewParam(view))
				{
					// Leaving out the playlist's own ID lets a rename to the same name pass this
					// check. Only another live playlist with the new name throws Duplicate.
					view.RowFilter = string.Format("TARGET_ID={0} and PLAYLIST_ID<>'{1}' and PLAYLIST_NAME='{2}' and SYNC_ACTION<>{3}", (int)targetID, oldID, TableUtilitiy.dbEsc(newName, false), (int)SyncAction.DELETE);

					if (0 < view.Count)
					{
						throw new MusicRecordException(this._databasePath, table.TableName, MusicRecordException.ErrorType.Duplicate, string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}' always exists.", targetID, newName));
					}

					// The row to rename is looked up by its old name among playlists not flagged
					// for deletion. No match throws NotFound.
					view.RowFilter = string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}' and SYNC_ACTION<>{2}", (int)targetID, TableUtilitiy.dbEsc(oldName, false), (int)SyncAction.DELETE);
					if (view.Count < 1)
					{
						throw new MusicRecordException(this._databasePath, table.TableName, MusicRecordException.ErrorType.NotFound, string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}' not found.", targetID, oldName));
					}

					DataRow row = view[0].Row;
					row.BeginEdit();
					row["PLAYLIST_NAME"] = newName;
					if ((targetID != 0) && ((int)row["SYNC_ACTION"] == (int)SyncAction.NONE))
					{
						row["SYNC_ACTION"] = (int)SyncAction.MODIFY;
					}
					row["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
					row.EndEdit();
					this.T_PLAYLIST.Update();
				}

				// The current name of the renamed playlist's side follows the rename.
				if (targetID == 0)
				{
					if (_currentPlaylist == oldName)
					{
						_currentPlaylist = newName;
					}
				}
				else if ((targetID == _currentTergetID) && (_currentTargetPlaylist == oldName))
				{
					_currentTargetPlaylist = newName;
				}
				// The names are reread before the commit, so listeners are notified while the
				// transaction is still open.
				_targetPlaylistNames = readPlaylists(targetID);
				safeInvoke(ChangeTargetPlaylistNames);
				trans.Commit();
			}
		}


		/// <summary>
		/// Replaces the whole song list of the named playlist. It then applies the same MODIFY and
		/// MODIFIED updates and the same refresh as DeletePlaylistSong.
		/// </summary>
		public void ReplacePlaylistSong(uint targetID, string playlistName, IList<string> songIDs)
		{
			using (Lock())
			using (IDbTransaction trans = BeginTrans())
			{
				string playlistID = this.getPlaylistID(targetID, playlistName);
				if (playlistID == "")
				{
					throw new MusicRecordException(this._databasePath, "T_PLAYLIST", MusicRecordException.ErrorType.NotFound, string.Format("TARGET_ID={0} and PLAYLIST_NAME='{1}' not found.", (int)targetID, playlistName));
				}
				this.replacePlaylistSongCore(targetID, playlistID, songIDs, null);
				using (DataView view = new DataView())
				{
					view.Table = this.T_PLAYLIST.Table;
					view.RowFilter = string.Format("PLAYLIST_ID = '{0}'", playlistID);
					if (0 < view.Count)
					{
						for (int i = 0; i < view.Count; i++)
						{
							DataRow row = view[i].Row;
							row.BeginEdit();
							if ((targetID != 0) && ((int)row["SYNC_ACTION"] == (int)SyncAction.NONE))
							{
								row["SYNC_ACTION"] = (int)SyncAction.MODIFY;
							}
							row["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
							row.EndEdit();
						}
						this.T_PLAYLIST.Update();
					}
				}

				if ((this.IsTargetSelected && (this._currentTargetPlaylist != "")) ||
					(!this.IsTargetSelected && (this._currentPlaylist != "")))
				{
					this.fireChangeFilteredView();
					this.fillArtist();
					this.safeInvoke(this.ChangeArtistNames);
					this.fillAlbum();
					this.safeInvoke(this.ChangeAlbumNames);
				}
				trans.Commit();
			}
		}


		public void SetPlaylistAtt(uint targetID, string playlistID, int attID, int subID, IList<int> intValues, IList<string> strValues)
		{
			// Takes no lock itself. Only target changes raise ChangeTargetPlaylistNames.
			this.setPlaylistAttCore(targetID, playlistID, attID, subID, intValues, strValues);
			if (targetID != 0)
			{
				this.safeInvoke(this.ChangeTargetPlaylistNames);
			}
		}

		
		/// <summary>
		/// Creates the playlist on toTarget through AddNewPlaylist, which throws if a live playlist
		/// with that name already exists there. It then copies the song list and every attribute
		/// row of the source playlist.
		/// </summary>
		public virtual void CopyPlaylist(uint toTarget, uint fromTarget, string playlistName)
		{
			using (Lock())
			using (IDbTransaction trans = BeginTrans())
			{
				AddNewPlaylist(toTarget, playlistName);
				String fromID = this.getPlaylistID(fromTarget, playlistName);
				String toID = this.getPlaylistID(toTarget, playlistName);
				IList<string> list = this.readPlaylistSongCore(fromTarget, fromID);
				this.replacePlaylistSongCore(toTarget, toID, list, null);
				foreach (DataRowView rowView in this.getPlaylistAttForFind().FindRows(fromID))
				{
					DataRow prow = rowView.Row;
					DataRow nrow = this.T_PLAYLISTATT.Table.NewRow();
					foreach (DataColumn col in this.T_PLAYLISTATT.Table.Columns)
					{
						// Each copied attribute row keeps all column values except TARGET_ID and
						// PLAYLIST_ID, which are rewritten so the row belongs to the new playlist.
						if (col.ColumnName == "TARGET_ID")
						{
							nrow[col] = (int)toTarget;
						}
						else if (col.ColumnName == "PLAYLIST_ID")
						{
							nrow[col] = toID;
						}
						else
						{
							nrow[col] = prow[col];
						}
					}
					this.T_PLAYLISTATT.Table.Rows.Add(nrow);
				}
				this.T_PLAYLISTATT.Update();
				trans.Commit();
			}

			// The name list is refreshed only when the destination is the currently selected
			// target.
			if (_currentTergetID == toTarget)
			{
				_targetPlaylistNames = readPlaylists(toTarget);
				safeInvoke(ChangeTargetPlaylistNames);
			}
		}
	}
}

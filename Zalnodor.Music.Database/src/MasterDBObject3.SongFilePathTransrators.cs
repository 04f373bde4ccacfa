/*
 * Holds the playlist and attribute editing routines of MasterDBObject3, along with helpers that
 * decide where each song lives on a target and how a target row compares with its source.
 * Playlist-song and playlist-attribute changes are made on in-memory DataTables under Lock() and
 * then written back through each table's Update. One method instead runs a fixed series of SQL
 * resource statements in a single transaction on the raw connection. The three
 * ISongFilePathTransrator classes share one contract: CnvTargetFolder and CnvTargetFile give a
 * source row's target folder and file, Comp orders a destination row against a source row by
 * SONG_ID and reports Add, Delete, Update or None, and SyncCopy copies the source into the
 * destination. SolvimexSongFilePathTransrator does all its folder and file assignment in its
 * constructor, so its answers are fixed once it is built.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.Common;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Zalnodor.Utility;
using Zalnodor.Music.Types;
using Zalnodor.Music.Database.DataTables;
using Zalnodor.Music.File;
using System.IO;

namespace Zalnodor.Music.Database
{
    public partial class MasterDBObject3
    {
        /// <summary>
        /// One zero-length array kept for reuse wherever an empty string array is needed, so none
        /// has to be allocated each time.
        /// </summary>
        private static readonly string[] EMPTY_STRINGS = new string[0];

        #region V20

        /// <summary>
        /// Wraps a ProgressDelegate so that progress reports never go out of range and a missing
        /// delegate never stops the work.
        /// </summary>
        private class SafetyCallback
        {
            private readonly ProgressDelegate _progressCallback;

            public SafetyCallback(ProgressDelegate progressCallback)
            {
                _progressCallback = progressCallback;
            }
            /// <summary>
            /// Returns true without calling anything when no delegate was given or nTotalPhase is
            /// zero or less. Otherwise nPhase is clamped into 0..nTotalPhase before the call, so
            /// (-3, 10) is sent as (0, 10) and (12, 10) as (10, 10). The delegate's own return
            /// value is passed back to the caller.
            /// </summary>
            public bool progressCallback(int nPhase, int nTotalPhase)
            {
                bool ret = true;

                if (_progressCallback != null)
                {
                    if (0 < nTotalPhase)
                    {
                        ret = _progressCallback(Math.Min(Math.Max(0, nPhase), nTotalPhase), nTotalPhase);
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Looks up a picture row by PICT_ID and returns null when no row matches. Otherwise the
        /// bytes, content type, description and picture type of the first matching row are copied
        /// into a new PictureContents.
        /// </summary>
        protected IPictureContents findPicture(string pictureID)
        {
            DataTable table = T_PICT.Table;
            DataView view = table.DefaultView;

            using (TableUtilitiy.SaveViewParam(view))
            {
                // The filter is set on the table's shared DefaultView, inside the SaveViewParam
                // scope opened just above.
                view.RowFilter = string.Format("{0}='{1}'", DBConsts.COL_NAME_PICT_ID, pictureID);
                if (view.Count < 1)
                {
                    return null;
                }

                return new PictureContents {
                    Bytes = (byte[])view[0][DBConsts.COL_NAME_PICT_DATA],
                    ContentType = (string)view[0][DBConsts.COL_NAME_CONTENT_TYPE],
                    Description = (string)view[0][DBConsts.COL_NAME_DESCRIPTION],
                    PictureType = (int)view[0][DBConsts.COL_NAME_PICT_TYPE]
                };
            }
        }
        /// <summary>
        /// Cached view of T_SONGATT sorted by SONG_ID. It is created on first use by
        /// getSongAttForFind and reused afterwards.
        /// </summary>
        protected DataView _view_T_SONGATT = null;
        /// <summary>
        /// Returns a separate DataView rather than the DefaultView, so its sort by SONG_ID stays in
        /// place for Find calls and filters set on DefaultView elsewhere neither change it nor are
        /// changed by it.
        /// </summary>
        protected DataView getSongAttForFind()
        {
            DataView view = this._view_T_SONGATT;
            if (view == null)
            {
                view = new DataView();
                view.Table = T_SONGATT.Table;
                view.Sort = DBConsts.COL_NAME_SONG_ID;
                this._view_T_SONGATT = view;
            }
            return view;
        }

        /// <summary>
        /// Collects the distinct non-empty values of one column, keyed by lower-cased text and
        /// keeping the spelling seen first. For values "Rock" then "ROCK", the map holds only
        /// "rock" -&gt; "Rock".
        /// </summary>
        private Dictionary<string, string> getAllSpecifiedNames(DataView view, string columnName)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();

            foreach (DataRowView rowView in view)
            {
                // ToString on a DBNull cell gives an empty string, so null cells are skipped by
                // the check below along with empty ones.
                string name = rowView[columnName].ToString();
                if ((name != null) && !name.Equals(string.Empty))
                {
                    if (!map.ContainsKey(name.ToLower()))
                    {
                        map.Add(name.ToLower(), name);
                    }
                }
            }

            return map;
        }

        #region replacePlaylistSongCore

        /// <summary>
        /// Rewrites the song list of one playlist so that row i holds songIDs[i] with PLAYLIST_NO i
        /// + 1. Existing rows are reused in LISTSONG_ID order, rows are added when the new list is
        /// longer, and surplus rows are deleted when it is shorter.
        /// </summary>
        protected void replacePlaylistSongCore(uint targetID, string playlistID, IList<string> songIDs, ProgressDelegate callback)
        {
            // Defaults to a no-op so the finally block can always call it; it is replaced only
            // when expressions are cleared below.
            SubDelegate restoreIndex = () => { };

            using (this.Lock())
            {
                try
                {
                    // For ten or more songs, ClearAllExpression runs before the edits and
                    // SetAllExpression is queued for the finally block, so it also runs when an
                    // exception occurs.
                    if (10 <= songIDs.Count)
                    {
                        T_PLAYLIST_SONG.TableDirect.ClearAllExpression();
                        restoreIndex = T_PLAYLIST_SONG.TableDirect.SetAllExpression;
                    }
                    var tableSong = T_PLAYLIST_SONG.Table;
                    // Existing rows of this playlist sorted by LISTSONG_ID; position i in this
                    // list pairs with position i in songIDs.
                    IList<DataRow> rows = tableSong.Select(
                        string.Format("{0}='{1}'", DBConsts.COL_NAME_PLAYLIST_ID, playlistID),
                        DBConsts.COL_NAME_LISTSONG_ID);

                    // Tracks the highest LISTSONG_ID seen while updating, and new rows continue
                    // from it. With existing ids 4, 7 and 9 and five songs, the two added rows get
                    // 10 and 11.
                    int nMaxRecordID = 0;
                    bool cancel = false;
                    // The loop runs to the longer of the two lists. The callback gets (i + 1,
                    // count), and a false return stops the loop after the current row.
                    for (int i = 0, count = Math.Max(rows.Count, songIDs.Count); !cancel && i < count; ++i)
                    {
                        // The position exists in both lists, so the existing row is renumbered and
                        // pointed at the new song.
                        if ((i < rows.Count) && (i < songIDs.Count))
                        {
                            #region Update
                            DataRow row = rows[i];
                            nMaxRecordID = Math.Max(nMaxRecordID, (int)row[DBConsts.COL_NAME_LISTSONG_ID]);
                            row.BeginEdit();
                            row[DBConsts.COL_NAME_PLAYLIST_NO] = (i + 1);
                            row[DBConsts.COL_NAME_SONG_ID] = songIDs[i];
                            row.EndEdit();
                            #endregion
                        }
                        else if (rows.Count <= i)
                        {
                            #region Create
                            // Reached only after all existing rows have been used, that is, when
                            // songIDs is longer. In this method TARGET_ID is written only on these
                            // new rows.
                            DataRow newRow = tableSong.NewRow();
                            newRow[DBConsts.COL_NAME_PLAYLIST_ID] = playlistID;
                            newRow[DBConsts.COL_NAME_LISTSONG_ID] = ++nMaxRecordID;
                            newRow[DBConsts.COL_NAME_PLAYLIST_NO] = (i + 1);
                            newRow[DBConsts.COL_NAME_SONG_ID] = songIDs[i];
                            newRow[DBConsts.COL_NAME_TARGET_ID] = (int)targetID;
                            tableSong.Rows.Add(newRow);
                            #endregion
                        }
                        else
                        {
                            #region Delete
                            // Surplus existing row when songIDs is shorter; it is marked deleted
                            // and removed from the database by the Update below.
                            rows[i].Delete();
                            #endregion
                        }
                        if (callback != null)
                        {
                            cancel = !callback(i + 1, count);
                        }
                    }
                    // On cancel, RejectChanges undoes every pending change in T_PLAYLIST_SONG, not
                    // only the edits of this call, and nothing is written.
                    if (cancel)
                    {
                        T_PLAYLIST_SONG.Table.RejectChanges();
                    }
                    else
                    {
                        // Changes are saved inside a transaction. An empty songIDs with no
                        // existing rows still reaches this Update, with nothing to write.
                        using (var trans = BeginTrans())
                        {
                            T_PLAYLIST_SONG.Update();
                            trans.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure rolls back pending table changes and is only logged; the
                    // exception is not passed on to the caller.
                    T_PLAYLIST_SONG.Table.RejectChanges();
                    ExceptionLog.Write(ex, "replacePlaylistSongCore");
                }
                finally
                {
                    restoreIndex();
                }
            }
        }

        #endregion

        #region protected void deletePlaylistSongCore(
        /// <summary>
        /// Deletes from one playlist the rows whose LISTSONG_ID is in listSongIDs, then saves the
        /// table through Update.
        /// </summary>
        protected void deletePlaylistSongCore(uint targetID, string playlistID, IList<int> listSongIDs, ProgressDelegate callback)
        {
            using (this.Lock())
            using (TableUtilitiy.SaveViewParam(this.T_PLAYLIST_SONG.Table.DefaultView))
            {
                DataTable table = this.T_PLAYLIST_SONG.Table;
                DataView view = table.DefaultView;
                // The filter and sort are set on the table's shared DefaultView, inside the
                // SaveViewParam scope.
                view.RowFilter = string.Format("{0} = '{1}'", DBConsts.COL_NAME_PLAYLIST_ID, playlistID);
                view.Sort = DBConsts.COL_NAME_LISTSONG_ID;
                int count = view.Count;
                // Walks the view from the last row back to the first, so deleting row i leaves the
                // indices of the rows still to visit unchanged. Because i is decremented before
                // the callback, the callback receives 1 first and count last, and a false return
                // ends the walk.
                for (int i = count; (0 <= --i) && ((callback == null) || callback(count - i, count)); )
                {
                    DataRow row = view[i].Row;
                    int id = (int)row[DBConsts.COL_NAME_LISTSONG_ID];
                    if (listSongIDs.Contains(id))
                    {
                        // view.Delete marks the underlying row deleted; the Update below carries
                        // the deletion to the database.
                        view.Delete(i);
                    }
                }
                // Update runs even after the callback stops the walk, so deletions made before the
                // stop are saved.
                this.T_PLAYLIST_SONG.Update();
            }
        }

        #endregion

        #region getPlaylistName
        /// <summary>
        /// Returns the PLAYLIST_NAME of the first row for this target and playlist whose
        /// SYNC_ACTION is not Delete, or an empty string when there is none.
        /// </summary>
        private string getPlaylistName(uint targetID, string playlistID)
        {
            DataTable table = this.T_PLAYLIST.Table;
            DataView view = table.DefaultView;

            using (TableUtilitiy.SaveViewParam(view))
            {
                view.RowFilter = string.Format(@"TARGET_ID={0} and PLAYLIST_ID='{1}' "
                    + @"and SYNC_ACTION <> {2}", (int)targetID, playlistID, (int)SyncAction.Delete);
                if (0 < view.Count)
                {
                    return (string)view[0][DBConsts.COL_NAME_PLAYLIST_NAME];
                }
                return "";
            }
        }
        #endregion

        #region readPlaylistSongCore
        /// <summary>
        /// Returns the playlist's SONG_ID values ordered by PLAYLIST_NO. The list is empty when the
        /// playlist has no rows, and only PLAYLIST_ID is used in the filter.
        /// </summary>
        protected IList<string> readPlaylistSongCore(uint targetID, string playlistID)
        {
            using (this.Lock())
            {
                List<string> listSongs = new List<string>();

                DataTable tblPlaylistSong = this.T_PLAYLIST_SONG.Table;
                var view = tblPlaylistSong.DefaultView;
                using (TableUtilitiy.SaveViewParam(view))
                {
                    view.Sort = DBConsts.COL_NAME_PLAYLIST_NO;
                    view.RowFilter = string.Format("PLAYLIST_ID = '{0}'", playlistID);
                    for (int i = 0; i < view.Count; ++i)
                    {
                        listSongs.Add((string)view[i][DBConsts.COL_NAME_SONG_ID]);
                    }
                }
                return listSongs;
            }
        }
        #endregion

        #region setPlaylistAttCore
        /// <summary>
        /// Sets, replaces or removes one (attID, subID) attribute of a playlist. A missing
        /// attribute with values is added, an existing one with no values is deleted, and an
        /// existing one with values is rewritten only when a value differs. A missing one with no
        /// values leaves the table unchanged, and T_PLAYLISTATT.Update is called in every case.
        /// </summary>
        protected void setPlaylistAttCore(uint targetID, string playlistID, int attID, int subID, IList<int> intValues, IList<string> strValues)
        {
            // Null lists are treated as empty, so null and empty mean the same thing in the rest
            // of the method.
            if (intValues == null)
            {
                intValues = new int[0];
            }
            if (strValues == null)
            {
                strValues = new string[0];
            }

            using (this.Lock())
            {
                var view = getPlaylistAttForFind();
                // Find on the PLAYLIST_ID-sorted view gives an index for this playlist, or -1. The
                // loop walks forward from there while PLAYLIST_ID still matches, looking for the
                // attID and subID pair.
                int index = view.Find(playlistID);
                bool bExist = false;
                DataRow exRow = null;
                for (; (0 <= index) && (index < view.Count); ++index)
                {
                    exRow = view[index].Row;
                    if ((string)exRow[DBConsts.COL_NAME_PLAYLIST_ID] != playlistID)
                    {
                        break;
                    }
                    if (((int)exRow[DBConsts.COL_NAME_ATT_ID] == attID) && ((int)exRow[DBConsts.COL_NAME_ATT_SUB_ID] == subID))
                    {
                        bExist = true;
                        break;
                    }
                }

                if (!bExist)
                {
                    if ((0 < intValues.Count) || (0 < strValues.Count))
                    {
                        // A new row gets its keys, target, every supplied value and equal CREATED
                        // and MODIFIED time stamps.
                        DataRow newRow = view.Table.NewRow();
                        newRow[DBConsts.COL_NAME_PLAYLIST_ID] = playlistID;
                        newRow[DBConsts.COL_NAME_ATT_ID] = attID;
                        newRow[DBConsts.COL_NAME_ATT_SUB_ID] = subID;
                        newRow[DBConsts.COL_NAME_TARGET_ID] = (int)targetID;
                        if (intValues != null)
                        {
                            // InValues
                            for (int i = 0; i < intValues.Count; ++i)
                            {
                                // Index 0 goes to COL_NAME_INT_VALUE followed by "1", index 1 to
                                // the same prefix followed by "2", and so on.
                                string colName = string.Format("{0}{1}", DBConsts.COL_NAME_INT_VALUE, i + 1);
                                newRow[colName] = intValues[i];
                            }
                        }

                        if (strValues != null)
                        {
                            // StrValues
                            for (int i = 0; i < strValues.Count; ++i)
                            {
                                // String values use COL_NAME_SRR_VALUE with the same 1-based
                                // suffix.
                                string colName = string.Format("{0}{1}", DBConsts.COL_NAME_SRR_VALUE, i + 1);
                                newRow[colName] = strValues[i];
                            }
                        }
                        // Time stamp
                        newRow[DBConsts.COL_NAME_CREATED] = newRow[DBConsts.COL_NAME_MODIFIED] = TableUtilitiy.CurrentDateTimeStr();

                        view.Table.Rows.Add(newRow);
                    }
                }
                else
                {
                    // An existing attribute with both lists empty is removed. index still points
                    // at the matching row because the search loop broke there.
                    if ((intValues.Count == 0) && (strValues.Count == 0))
                    {
                        // Delete
                        view.Delete(index);
                    }
                    else
                    {
                        // Update
                        bool bModified = false;
                        // Compares all five integer and all five string slots first, so the row is
                        // edited, and its MODIFIED time changed, only when some slot really
                        // differs.
                        DataRow row = exRow;
                        for (int i = 0; i < 5; ++i)
                        {
                            string colNameInt = string.Format("{0}{1}", DBConsts.COL_NAME_INT_VALUE, i + 1);
                            string colNameStr = string.Format("{0}{1}", DBConsts.COL_NAME_SRR_VALUE, i + 1);
                            if (i < intValues.Count)
                            {
                                if (row.IsNull(colNameInt))
                                {
                                    bModified = true;
                                }
                                else if ((int)row[colNameInt] != intValues[i])
                                {
                                    bModified = true;
                                }
                            }
                            else
                            {
                                // A slot beyond the supplied values counts as changed if it still
                                // holds a value, since the rewrite will clear it.
                                if (!row.IsNull(colNameInt))
                                {
                                    bModified = true;
                                }
                            }

                            if (i < strValues.Count)
                            {
                                if (row.IsNull(colNameStr))
                                {
                                    bModified = true;
                                }
                                else if ((string)row[colNameStr] != strValues[i])
                                {
                                    bModified = true;
                                }
                            }
                            else
                            {
                                if (!row.IsNull(colNameStr))
                                {
                                    bModified = true;
                                }
                            }
                        }

                        // Rewrites all five slots, filling those past the end of each list with
                        // DBNull. For intValues [3] against stored values 3 and 7, slot 2 is what
                        // triggers the rewrite, and it is cleared here.
                        if (bModified)
                        {
                            row.BeginEdit();
                            for (int i = 0; i < 5; ++i)
                            {
                                string colNameInt = string.Format("{0}{1}", DBConsts.COL_NAME_INT_VALUE, i + 1);
                                string colNameStr = string.Format("{0}{1}", DBConsts.COL_NAME_SRR_VALUE, i + 1);
                                row[colNameInt] = (i < intValues.Count) ? (object)intValues[i] : DBNull.Value;
                                row[colNameStr] = (i < strValues.Count) ? (object)strValues[i] : DBNull.Value;
                            }
                            row[DBConsts.COL_NAME_MODIFIED] = TableUtilitiy.CurrentDateTimeStr();

                            row.EndEdit();
                        }
                    }
                }

                // Update is called on every path, including when nothing was added, deleted or
                // changed.
                this.T_PLAYLISTATT.Update();
            }
        }

        /// <summary>
        /// Cached view of T_PLAYLISTATT sorted by PLAYLIST_ID, built once by getPlaylistAttForFind
        /// for the Find lookup in setPlaylistAttCore.
        /// </summary>
        protected DataView _view_T_PLAYLISTATT = null;
        /// <summary>
        /// Creates the view on the first call and returns the same instance afterwards.
        /// </summary>
        protected DataView getPlaylistAttForFind()
        {
            DataView view = this._view_T_PLAYLISTATT;
            if (view == null)
            {
                view = new DataView();
                view.Table = T_PLAYLISTATT.Table;
                view.Sort = DBConsts.COL_NAME_PLAYLIST_ID;
                this._view_T_PLAYLISTATT = view;
            }
            return view;
        }
        #endregion

        #region SOLBETOR-2 対応

        /// <summary>
        /// Update Database Target ID between Target related Table and Library related Table
        /// </summary>
        protected bool updateDataForSOLBETOR2(uint newVirtualTargetID)
        {
            // Receives the affected-row count of the MoveLibraryPlaylistToTarget statement, which
            // alone decides the return value; the counts of the other statements are ignored.
            int nDBTargetID = 0;

            using (var cmd = this._conn.CreateCommand())
            {
                cmd.Connection = this._conn;
                // The target id is bound as @targetId on the shared command, and the last four
                // statements also have it formatted into their text through string.Format.
                cmd.Parameters.Add(TableUtilitiy.CreateParam("@targetId", DbType.Int32, (int)newVirtualTargetID));

                bool bOpenConn = false;
                // The connection is opened here and closed after the commit. All eight statements
                // run in the order written, on the same command, within one transaction.
                this._conn.Open();
                bOpenConn = true;
                using (var trans = this._conn.BeginTransaction())
                {
                    cmd.CommandText = Properties.Resources.UpdateStatementSOLBETOR2_CopyTargetSongToDefaultContainer;
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = Properties.Resources.UpdateStatementSOLBETOR2_ReplacePlaylistSongTargetToLibrary;
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = Properties.Resources.UpdateStatementSOLBETOR2_DeleteTargetSongAttribute;
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = Properties.Resources.UpdateStatementSOLBETOR2_DeleteTargetSong;
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = string.Format(Properties.Resources.UpdateStatementSOLBETOR2_MoveLibraryPlaylistToTarget, (int)newVirtualTargetID);
                    nDBTargetID = cmd.ExecuteNonQuery();
                    cmd.CommandText = string.Format(Properties.Resources.UpdateStatementSOLBETOR2_MoveLibraryPlaylistSongToTarget, (int)newVirtualTargetID);
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = string.Format(Properties.Resources.UpdateStatementSOLBETOR2_MoveLibraryPlaylistAttToTarget1, (int)newVirtualTargetID);
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = string.Format(Properties.Resources.UpdateStatementSOLBETOR2_CreateTargetAllSongRecords, (int)newVirtualTargetID);
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                }
                if (bOpenConn)
                {
                    this._conn.Close();
                }
            }

            // True only when the MoveLibraryPlaylistToTarget statement changed at least one row.
            return 0 < nDBTargetID;
        }

        #endregion
        #endregion // V20

        #region private static RowCompResult compareSongRow

        /// <summary>
        /// Orders two song rows by SONG_ID using string.CompareTo, a current-culture comparison.
        /// Equal ids give Update when MODIFIED differs and None otherwise. A USB id that sorts
        /// after the song id gives Delete, and one that sorts before gives Add; for song "B" and
        /// USB "C" the result is Delete.
        /// </summary>
        private static RowCompResult compareSongRow(DataRow rowSong, DataRow rowUSB)
        {
            RowCompResult result = RowCompResult.None;

            string songID = (string)rowSong[DBConsts.COL_NAME_SONG_ID];
            string modified = (string)rowSong[DBConsts.COL_NAME_MODIFIED];
            string usbSongID = (string)rowUSB[DBConsts.COL_NAME_SONG_ID];
            string usbModified = (string)rowUSB[DBConsts.COL_NAME_MODIFIED];

            if (songID == usbSongID)
            {
                if (modified != usbModified)
                {
                    result = RowCompResult.Update;
                }
            }
            else if (0 < usbSongID.CompareTo(songID))
            {
                result = RowCompResult.Delete;
            }
            else
            {
                result = RowCompResult.Add;
            }

            return result;
        }

        #endregion //private static RowCompResult compareSongRow


        #region Artist / Album / Playlist(SQLite)用
        /// <summary>
        /// Path translator for rows whose target folder and file name are already final; it returns
        /// them unchanged from the source row.
        /// </summary>
        internal class ArtistAlbumSongFilePathTransrator : ISongFilePathTransrator
        {
            public string CnvTargetFolder(DataRow rSrc)
            {
                return (string)rSrc[DBConsts.COL_NAME_TARGET_FOLDER];
            }
            public string CnvTargetFile(DataRow rSrc)
            {
                return (string)rSrc[DBConsts.COL_NAME_FILE_NAME];
            }

            /// <summary>
            /// A source id that sorts before the destination id gives Add, and one that sorts after
            /// gives Delete. Equal ids give Update when MODIFIED, TARGET_FOLDER or FILE_NAME
            /// differ, and None when all of them match.
            /// </summary>
            public RowCompResult Comp(DataRow rDst, DataRow rSrc)
            {
                string songID = (string)rSrc[DBConsts.COL_NAME_SONG_ID];
                string dstSongID = (string)rDst[DBConsts.COL_NAME_SONG_ID];
                int iComp = songID.CompareTo(dstSongID);
                if (iComp < 0)
                {
                    return RowCompResult.Add;
                }
                else if (0 < iComp)
                {
                    return RowCompResult.Delete;
                }

                if ((string)rSrc[DBConsts.COL_NAME_SONG_ID] != (string)rDst[DBConsts.COL_NAME_SONG_ID])
                {
                    return RowCompResult.Update;
                }
                if ((string)rSrc[DBConsts.COL_NAME_MODIFIED] != (string)rDst[DBConsts.COL_NAME_MODIFIED])
                {
                    return RowCompResult.Update;
                }
                if (CnvTargetFolder(rSrc) != (string)rDst[DBConsts.COL_NAME_TARGET_FOLDER])
                {
                    return RowCompResult.Update;
                }
                if (CnvTargetFile(rSrc) != (string)rDst[DBConsts.COL_NAME_FILE_NAME])
                {
                    return RowCompResult.Update;
                }

                return RowCompResult.None;
            }

            public void SyncCopy(DataRow rDst, DataRow rSrc)
            {
                // Copies the row through TableUtilitiy.StandardSyncCopy with no path rewrite,
                // since the source already carries the final folder and file.
                TableUtilitiy.StandardSyncCopy(rDst, rSrc);
            }
        }
        #endregion


        /// <summary>
        /// Assigns each song a numbered folder under MyMusic on the target and a file name unique
        /// within that folder, keeping at most 255 entries per folder. The assignments are built
        /// once in the constructor and read by CnvTargetFolder and CnvTargetFile.
        /// </summary>
        internal class SolvimexSongFilePathTransrator : ISongFilePathTransrator
        {
            /// <summary>
            /// Maximum number of entries per folder map; a folder holding this many is passed over
            /// when a file needs a place.
            /// </summary>
            private const int LIMIT_FILES = 255;
            private const string MUSIC_ROOT = "MyMusic";

            /// <summary>
            /// Folder name and file name assigned to one song id; the field defaults are replaced
            /// by the constructor.
            /// </summary>
            private class DirAndFile
            {
                public string nDir = "00";
                public string fileName = "";
                public DirAndFile(string nDir, string fileName)
                {
                    this.nDir = nDir;
                    this.fileName = fileName;
                }
            }
            /// <summary>
            /// Folder name -&gt; (file name -&gt; song id). An empty id marks a file or subfolder
            /// found on disk that no song has claimed.
            /// </summary>
            private Dictionary<string, Dictionary<string, string>> _files = null;
            /// <summary>
            /// Matches MyMusic/ followed by a folder name and a slash, capturing the name in group
            /// 1. The name is either exactly two hex digits, or three or more hex digits not
            /// starting with 0. "MyMusic/0a/" gives "0a", "MyMusic/100/" gives "100", and
            /// "MyMusic/0ab/" does not match.
            /// </summary>
            private readonly Regex _re = new Regex(string.Format(@"{0}/(([1-9a-fA-F][0-9a-fA-F]{{2,}})|([0-9a-fA-F]{{2}}))/", MUSIC_ROOT));
            /// <summary>
            /// Song id -&gt; assigned folder and file; this is the answer CnvTargetFolder and
            /// CnvTargetFile return.
            /// </summary>
            private readonly IDictionary<string, DirAndFile> _dictID2File = new Dictionary<string, DirAndFile>();
            /// <summary>
            /// Comparer built with CompareOptions.IgnoreCase and used for every folder and
            /// file-name dictionary.
            /// </summary>
            private CustomComparer cmp = new CustomComparer(CompareOptions.IgnoreCase);

            public SolvimexSongFilePathTransrator
            (
                string sTargetRoot
                , DataTable tblSongLast
                , DataTable tblSongNow
                , int iTargetID
                , bool bV20Recover
            )
            {
                // The constructor works in a fixed order: scan the disk, attach ids from
                // tblSongLast, free the slots of rows marked Delete, then place rows marked
                // AddNew. Because of this order, slots freed by deletions can be taken by new
                // songs.
                _files = new Dictionary<string, Dictionary<string, string>>(cmp);
                string sRoot = Path.Combine(sTargetRoot, MUSIC_ROOT);
                // Each subfolder of MyMusic whose name passes the regex gets a map. Its own
                // subfolders and files are entered with an empty id, so new names cannot collide
                // with them.
                if (Directory.Exists(sRoot))
                {
                    foreach (string sDirNow in Directory.GetDirectories(sRoot))
                    {
                        string sDirTag = string.Format("{0}/{1}/", MUSIC_ROOT, Path.GetFileName(sDirNow));
                        Match m = _re.Match(sDirTag);
                        if (m.Success)
                        {
                            string nDir = m.Groups[1].Value;
                            if (!_files.ContainsKey(nDir))
                            {
                                _files.Add(nDir, new Dictionary<string, string>(cmp));
                            }
                            if (Directory.Exists(sDirNow))
                            {
                                foreach (string sDirAAA in Directory.GetDirectories(sDirNow))
                                {
                                    _files[nDir].Add(Path.GetFileName(sDirAAA), "");
                                }

                                foreach (string sFile in Directory.GetFiles(sDirNow))
                                {
                                    // With bV20Recover set, files in two-digit folders whose
                                    // lower-cased extension is .m4a, .mp3, .wav or .wma are
                                    // deleted unless read-only, and a deleted file is not entered
                                    // into the map. If the delete throws an IO, security or access
                                    // exception, the file is entered as usual.
                                    if (bV20Recover && nDir.Length == 2)
                                    {
                                        try
                                        {
                                            FileInfo fi = new FileInfo(sFile);
                                            if (!fi.IsReadOnly)
                                            {
                                                string ex = fi.Extension.ToLower();
                                                if ((ex == ".m4a") || (ex == ".mp3") || (ex == ".wav") || (ex == ".wma"))
                                                {
                                                    fi.Delete();
                                                    continue;
                                                }
                                            }
                                        }
                                        catch (IOException) { }
                                        catch (System.Security.SecurityException) { }
                                        catch (UnauthorizedAccessException) { }
                                    }
                                    // Files that stay on disk are listed with an empty id until a
                                    // song claims them in _initLastTable or _addNewRec.
                                    _files[nDir].Add(Path.GetFileName(sFile), "");
                                }
                            }
                        }
                    }
                }
                // These three steps rely on the disk scan above and on each other, so they must
                // stay in this order.
                _initLastTable(tblSongLast);
                _removeDeleteRec(tblSongNow, iTargetID);
                _addNewRec(tblSongNow, iTargetID);
            }

            /// <summary>
            /// Attaches song ids from the previous table to the folder map. A row whose file is
            /// already listed in its folder claims that entry. Otherwise the file is added to that
            /// folder or, when the folder is full, to the first folder from "00" upward that is
            /// absent or has room.
            /// </summary>
            private void _initLastTable(DataTable tblSong)
            {
                DataView view = null;
                try
                {
                    view = new DataView();
                    view.Table = tblSong;
                    // Rows are visited in album name and track order, which decides which rows
                    // land in the earlier folders when a folder overflows.
                    view.Sort = "ALBUM_NAME, ALBUM_TRACK";

                    foreach (int i in LoopContext.Counter(view.Count))
                    {
                        string sFolder = (string)view[i][DBConsts.COL_NAME_TARGET_FOLDER];
                        string sFile = (string)view[i][DBConsts.COL_NAME_FILE_NAME];
                        string id = (string)view[i][DBConsts.COL_NAME_SONG_ID];

                        // Rows whose TARGET_FOLDER does not match the regex are skipped and get no
                        // assignment, so their id later maps to empty folder and file strings.
                        Match m = _re.Match(sFolder);
                        if (m.Success)
                        {
                            string nDir = m.Groups[1].Value;
                            if (!_files.ContainsKey(nDir))
                            {
                                _files.Add(nDir, new Dictionary<string, string>(cmp));
                            }
                            if (_files[nDir].ContainsKey(sFile))
                            {
                                _files[nDir][sFile] = id;
                            }
                            else
                            {
                                // A new name goes into the row's own folder unless that folder
                                // already holds 255 entries.
                                if (LIMIT_FILES <= _files[nDir].Count)
                                {
                                    int n = 0;
                                    while (true)
                                    {
                                        // Folder names are the counter in lowercase hex with at
                                        // least two digits: 0 gives "00", 10 gives "0a", 256 gives
                                        // "100".
                                        nDir = string.Format("{0:x02}", n);
                                        if (!_files.ContainsKey(nDir))
                                        {
                                            Dictionary<string, string> d = new Dictionary<string, string>(cmp);
                                            _files.Add(nDir, d);
                                            break;
                                        }
                                        if (_files[nDir].Count < LIMIT_FILES)
                                        {
                                            break;
                                        }
                                        ++n;
                                    }
                                }
                                _files[nDir].Add(sFile, id);
                            }

                            // A later row with the same id overwrites the earlier assignment.
                            if (_dictID2File.ContainsKey(id))
                            {
                                _dictID2File[id].nDir = nDir;
                                _dictID2File[id].fileName = sFile;
                            }
                            else
                            {
                                _dictID2File.Add(id, new DirAndFile(nDir, sFile));
                            }
                        }
                    }
                }
                finally
                {
                    if (view != null)
                    {
                        view.Dispose();
                        view = null;
                    }
                }
            }

            /// <summary>
            /// Frees the entries of this target's rows whose SYNC_ACTION is Delete: the file leaves
            /// its folder map and the id loses its assignment. Both happen only when the row's
            /// folder already has a map.
            /// </summary>
            private void _removeDeleteRec(DataTable tblSong, int iTargetID)
            {
                // CaseSensitive is set to true for the filter and sort and restored in finally, so
                // the caller's table setting is unchanged afterwards.
                bool bCaseSensitive = tblSong.CaseSensitive;
                DataView view = null;
                try
                {
                    tblSong.CaseSensitive = true;
                    view = new DataView();
                    view.Table = tblSong;
                    view.Sort = "ALBUM_NAME, ALBUM_TRACK";
                    view.RowFilter = string.Format("TARGET_ID = {0} AND SYNC_ACTION = {1}", iTargetID, (int)SyncAction.Delete);

                    foreach (int i in LoopContext.Counter(view.Count))
                    {
                        string sFolder = (string)view[i][DBConsts.COL_NAME_TARGET_FOLDER];
                        string sFile = (string)view[i][DBConsts.COL_NAME_FILE_NAME];
                        string id = (string)view[i][DBConsts.COL_NAME_SONG_ID];

                        Match m = _re.Match(sFolder);
                        if (m.Success)
                        {
                            string nDir = m.Groups[1].Value;
                            if (_files.ContainsKey(nDir))
                            {
                                if (_files[nDir].ContainsKey(sFile))
                                {
                                    _files[nDir].Remove(sFile);
                                }
                                if (_dictID2File.ContainsKey(id))
                                {
                                    _dictID2File.Remove(id);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (view != null)
                    {
                        view.Dispose();
                        view = null;
                    }
                    tblSong.CaseSensitive = bCaseSensitive;
                }
            }

            /// <summary>
            /// Places this target's AddNew rows. Each row goes into the current folder if it has
            /// fewer than 255 entries; otherwise the search moves to the next hex folder name,
            /// creating that folder when it is absent.
            /// </summary>
            private void _addNewRec(DataTable tblSong, int iTargetID)
            {
                bool bCaseSensitive = tblSong.CaseSensitive;
                DataView view = null;
                try
                {
                    tblSong.CaseSensitive = true;
                    view = new DataView();
                    view.Table = tblSong;
                    view.Sort = "ALBUM_NAME, ALBUM_TRACK";
                    view.RowFilter = string.Format("TARGET_ID = {0} AND SYNC_ACTION = {1}", iTargetID, (int)SyncAction.AddNew);

                    // nDirSel is kept across rows, so the search resumes from the last chosen
                    // folder and lower folders are not revisited in this call. If "00" holds 255
                    // entries and "01" holds 10, rows go to "01" until it fills.
                    int nDirSel = 0;
                    foreach (int i in LoopContext.Counter(view.Count))
                    {
                        string sFile = (string)view[i][DBConsts.COL_NAME_FILE_NAME];
                        string id = (string)view[i][DBConsts.COL_NAME_SONG_ID];
                        Dictionary<string, string> d = null;
                        string nDir = null;

                        while (true)
                        {
                            nDir = string.Format("{0:x02}", nDirSel);
                            if (!_files.ContainsKey(nDir))
                            {
                                d = new Dictionary<string, string>(cmp);
                                _files.Add(nDir, d);
                                break;
                            }
                            d = _files[nDir];
                            if (d.Count < LIMIT_FILES)
                            {
                                break;
                            }
                            ++nDirSel;
                        }

                        // On a name clash, an entry with an empty id (found on disk but unclaimed)
                        // is taken over. Otherwise "name(1).ext", "name(2).ext" and so on are
                        // tried; with "a.mp3" and "a(1).mp3" both claimed, the song becomes
                        // "a(2).mp3".
                        if (d.ContainsKey(sFile))
                        {
                            string originalFile = sFile;
                            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(originalFile);
                            string extension = Path.GetExtension(originalFile);
                            int n = 1;

                            while (true)
                            {
                                // The first pass checks the original name; each later pass checks
                                // a generated name that was already present.
                                if (d[sFile] == string.Empty)
                                {
                                    d[sFile] = id;
                                    break;
                                }
                                // retry add
                                sFile = string.Format("{0}({1}){2}", fileNameWithoutExtension, n, extension);
                                ++n;
                                if (!d.ContainsKey(sFile))
                                {
                                    d.Add(sFile, id);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            d.Add(sFile, id);
                        }

                        // The assignment stored for the id is the chosen folder and the possibly
                        // renamed file.
                        if (_dictID2File.ContainsKey(id))
                        {
                            _dictID2File[id].nDir = nDir;
                            _dictID2File[id].fileName = sFile;
                        }
                        else
                        {
                            _dictID2File.Add(id, new DirAndFile(nDir, sFile));
                        }
                    }
                }
                finally
                {
                    if (view != null)
                    {
                        view.Dispose();
                        view = null;
                    }
                    tblSong.CaseSensitive = bCaseSensitive;
                }
            }

            /// <summary>
            /// Returns "MyMusic/&lt;folder&gt;/" for an assigned id, and an empty string for an id
            /// with no assignment.
            /// </summary>
            public virtual string CnvTargetFolder(DataRow rSrc)
            {
                string id = (string)rSrc[DBConsts.COL_NAME_SONG_ID];
                if (!_dictID2File.ContainsKey(id))
                {
                    return string.Empty;
                }
                return string.Format("{0}/{1}/", MUSIC_ROOT, _dictID2File[id].nDir);
            }
            /// <summary>
            /// Returns the assigned, possibly renamed file name, or an empty string when the id has
            /// none.
            /// </summary>
            public virtual string CnvTargetFile(DataRow rSrc)
            {
                string id = (string)rSrc[DBConsts.COL_NAME_SONG_ID];
                if (!_dictID2File.ContainsKey(id))
                {
                    return string.Empty;
                }
                return _dictID2File[id].fileName;
            }

            /// <summary>
            /// Uses the same ordering as the other translators, but the folder and file checks
            /// compare the destination with the assigned values. A song moved to another folder or
            /// renamed during assignment therefore reports Update.
            /// </summary>
            public virtual RowCompResult Comp(DataRow rDst, DataRow rSrc)
            {
                string srcSongID = (string)rSrc[DBConsts.COL_NAME_SONG_ID];
                string dstSongID = (string)rDst[DBConsts.COL_NAME_SONG_ID];
                int iComp = srcSongID.CompareTo(dstSongID);

                if (iComp < 0)
                {
                    return RowCompResult.Add;
                }
                else if (0 < iComp)
                {
                    return RowCompResult.Delete;
                }
                else // iComp == 0
                {
                    if ((string)rSrc[DBConsts.COL_NAME_MODIFIED] != (string)rDst[DBConsts.COL_NAME_MODIFIED])
                    {
                        return RowCompResult.Update;
                    }

                    if (CnvTargetFolder(rSrc) != (string)rDst[DBConsts.COL_NAME_TARGET_FOLDER])
                    {
                        return RowCompResult.Update;
                    }

                    if (CnvTargetFile(rSrc) != (string)rDst[DBConsts.COL_NAME_FILE_NAME])
                    {
                        return RowCompResult.Update;
                    }
                }

                return RowCompResult.None;
            }

            /// <summary>
            /// After the standard copy, TARGET_FOLDER and FILE_NAME are overwritten with the
            /// assigned values.
            /// </summary>
            public virtual void SyncCopy(DataRow rDst, DataRow rSrc)
            {
                TableUtilitiy.StandardSyncCopy(rDst, rSrc);
                rDst[DBConsts.COL_NAME_TARGET_FOLDER] = CnvTargetFolder(rSrc);
                rDst[DBConsts.COL_NAME_FILE_NAME] = CnvTargetFile(rSrc);
            }
        }

        internal partial class V1_6SongFilePathTransrator
 : ISongFilePathTransrator
        {
            /// <summary>
            /// Song id -&gt; file name map held by reference as passed to the constructor, so later
            /// changes to that dictionary are seen by CnvTargetFile.
            /// </summary>
            private readonly IDictionary<string, string> _dictID2File;

            public V1_6SongFilePathTransrator(IDictionary<string, string> dictID2File)
            {
                _dictID2File = dictID2File;
            }

            /// <summary>
            /// Every song maps to the single MyMusic/ folder, whatever the row holds.
            /// </summary>
            public virtual string CnvTargetFolder(DataRow rSrc)
            {
                return "MyMusic/";
            }
            /// <summary>
            /// File name from the map, or an empty string when the id is not in it.
            /// </summary>
            public virtual string CnvTargetFile(DataRow rSrc)
            {
                string id = (string)rSrc[DBConsts.COL_NAME_SONG_ID];
                if (!_dictID2File.ContainsKey(id))
                {
                    return string.Empty;
                }
                return _dictID2File[id];
            }

            /// <summary>
            /// Equal ids give Update when MODIFIED differs, when the destination folder is not
            /// "MyMusic/", or when the destination file name differs from the mapped one.
            /// </summary>
            public virtual RowCompResult Comp(DataRow rDst, DataRow rSrc)
            {
                string srcSongID = (string)rSrc[DBConsts.COL_NAME_SONG_ID];
                string dstSongID = (string)rDst[DBConsts.COL_NAME_SONG_ID];
                int iComp = srcSongID.CompareTo(dstSongID);

                if (iComp < 0)
                {
                    return RowCompResult.Add;
                }
                else if (0 < iComp)
                {
                    return RowCompResult.Delete;
                }
                else // iComp == 0
                {
                    if ((string)rSrc[DBConsts.COL_NAME_MODIFIED] != (string)rDst[DBConsts.COL_NAME_MODIFIED])
                    {
                        return RowCompResult.Update;
                    }

                    if (CnvTargetFolder(rSrc) != (string)rDst[DBConsts.COL_NAME_TARGET_FOLDER])
                    {
                        return RowCompResult.Update;
                    }

                    if (CnvTargetFile(rSrc) != (string)rDst[DBConsts.COL_NAME_FILE_NAME])
                    {
                        return RowCompResult.Update;
                    }
                }

                return RowCompResult.None;
            }

            /// <summary>
            /// TARGET_FOLDER always becomes "MyMusic/", and FILE_NAME becomes the mapped name, or
            /// empty when the id is unmapped.
            /// </summary>
            public virtual void SyncCopy(DataRow rDst, DataRow rSrc)
            {
                TableUtilitiy.StandardSyncCopy(rDst, rSrc);
                rDst[DBConsts.COL_NAME_TARGET_FOLDER] = CnvTargetFolder(rSrc);
                rDst[DBConsts.COL_NAME_FILE_NAME] = CnvTargetFile(rSrc);
            }
        }
    }
}

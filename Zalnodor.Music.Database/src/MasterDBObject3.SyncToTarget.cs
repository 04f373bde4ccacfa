/*
 * Pushes one target device's share of the master music database onto the device's own database and
 * file tree. SyncToTarget first builds detached copies of the target's songs, song attributes and
 * playlist songs, then walks them against the device's song table by SONG_ID to mark each song
 * Added, Updated or Deleted. It deletes and copies song files, asking problemCallback whenever a
 * file conflicts or fails, marks playlists as synchronized, builds crossfade files and stages them
 * in the device's system folder, and finally passes six table pairs to TableSync. The helper
 * classes carry shared state into delegates: SyncToTarget_local holds the path context and the
 * phase counters that every progress step updates, FileCopyLocal resolves per-song paths, and
 * CrossFadeProgress relays builder events into those counters and a shared cancel flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;
using Zalnodor.Utility;

namespace Zalnodor.Music.Database {
  public partial class MasterDBObject3 : IMasterDatabase2, IUSBDatabase2, IMasterDatabaseBase, IDisposable {

    /// <summary>
    /// Returns false when the user answers Cancel at a prompt or the progress callback returns
    /// false, and true otherwise; exceptions propagate. Both transactions are committed, and the
    /// device's extended info is saved, in finally blocks, so a cancelled or failed run keeps the
    /// files and rows it already handled. dbUSBBase is cast straight to MasterDBObject3, so any
    /// other implementation of IUSBDatabase2 fails the cast before the try is entered.
    /// </summary>
    public virtual bool SyncToTarget(IUSBDatabase2 dbUSBBase, ITargetDevice dev, ProgressDelegate progressCallback, FileSyncCallback problemCallback) {
        SyncToTarget_arg arg = new SyncToTarget_arg();
        arg.dev = dev;
        arg.progressCallback = progressCallback;

        // RecoverSync is read once and cleared before any work starts, so recover mode applies to
        // this one call only, even if the call later fails or is cancelled.
        bool bRecoverSync = RecoverSync;
        RecoverSync = false;

        DataTable table_targetSongMaster = null;
        DataTable table_targetSongAtt = null;
        DataTable table_targetListSongAdded = null;
        MasterDBObject3 USBdb = (MasterDBObject3)dbUSBBase;
        try {
            SyncToTarget_local sl = new SyncToTarget_local();
            sl.arg = arg;

            // From here on every progress report goes through the SafetyCallback wrapper,
            // including those made by FileCopyLocal and CrossFadeProgress, because they reach the
            // callback through the same arg object.
            SafetyCallback callbackWrapper = new SafetyCallback(arg.progressCallback);
            arg.progressCallback = new ProgressDelegate(callbackWrapper.progressCallback);

            // The target ID as an int; it appears in every row filter built below and is written
            // into TARGET_ID of rows inserted by the merge.
            sl.iTargetID = (int)arg.dev.TargetID;
            RowCopyDelegate songRowCopy = new RowCopyDelegate(sl.songRowCopy);

            // A detached copy of this target's song rows. SYNC_ACTION marks and Delete calls later
            // touch only this copy; the device database sees the result only through the TableSync
            // calls at the end.
            using (DataView custom_viewTargetSong = CreateCustomFilteredView(arg.dev.TargetID, string.Empty, null, null))
            {
                table_targetSongMaster = CopyTableWithAction(custom_viewTargetSong, songRowCopy);
            }

            DataView view_tmp1 = new DataView();
            view_tmp1.Table = table_targetSongMaster;
            // Dictionary.Add throws on a repeated SONG_ID, so the filtered song view must hold at
            // most one row per song. The map then decides which song attributes are copied, and it
            // is passed to getTargetPicture for the picture sync.
            Dictionary<string, DataRow> dict_SONG_ID2Row = new Dictionary<string, DataRow>();
            foreach (DataRow dr_s in table_targetSongMaster.Rows) {
                string strSONG_ID = (string)dr_s["SONG_ID"];
                dict_SONG_ID2Row.Add(strSONG_ID, dr_s);
            }

            // The attribute schema is rebuilt column by column, taking name, type and default
            // value only, so the new table can receive rows through songRowCopy.
            table_targetSongAtt = new DataTable(T_SONGATT.Table.TableName);
            foreach (DataColumn c_s in T_SONGATT.Table.Columns) {
                DataColumn col = new DataColumn();
                col.ColumnName = c_s.ColumnName;
                col.DataType = c_s.DataType;
                col.DefaultValue = c_s.DefaultValue;
                table_targetSongAtt.Columns.Add(col);
            }
            // Only attributes of songs present in this target are copied. AcceptChanges leaves
            // each copied row Unchanged, so the table starts as a clean snapshot.
            foreach (DataRow dr_ss in this.T_SONGATT.Table.Rows) {
                string strSONG_IDatt = (string)dr_ss["SONG_ID"];
                if (dict_SONG_ID2Row.ContainsKey(strSONG_IDatt)) {
                    DataRow drNew = table_targetSongAtt.NewRow();
                    songRowCopy(drNew, dr_ss);
                    table_targetSongAtt.Rows.Add(drNew);
                    drNew.AcceptChanges();
                }
            }

            // Playlists of this target that still carry a pending sync action. The view drives the
            // playlist phase later and its count goes into the progress total.
            DataView TargetListChangedView = new DataView();
            TargetListChangedView.Table = this.T_PLAYLIST.Table;
            TargetListChangedView.RowFilter = string.Format("TARGET_ID={0} and SYNC_ACTION<>{1}", sl.iTargetID, (int)SyncAction.NoNeed);

            // Rows with ATT_ID 2001 and ATT_SUB_ID 1 hold each playlist's crossfade settings and
            // build state in their INT_VALUE and STR_VALUE columns, as read below. The view is
            // refiltered several times, and each use sets its own filter first.
            DataView CrossfadeView = new DataView();
            CrossfadeView.Table = this.T_PLAYLISTATT.Table;
            CrossfadeView.RowFilter = string.Format("TARGET_ID={0} and ATT_ID={1} and ATT_SUB_ID={2}", sl.iTargetID, 2001, 1);

            using (DataView viewInvalidPlayListSong = new DataView()) {
                viewInvalidPlayListSong.Table = this.T_PLAYLIST_SONG.Table;
                // The target ID in text form is the PLAYLIST_ID the merge below gives to
                // device-only song rows, so this filter keeps rows of other playlists only.
                // CopyTable makes a detached table to which dynamic playlists are appended next.
                viewInvalidPlayListSong.RowFilter = string.Format("TARGET_ID={0} and PLAYLIST_ID<>'{0}'", sl.iTargetID);
                table_targetListSongAdded = CopyTable(viewInvalidPlayListSong);
            }
            using (DataView custom_viewChangedListSong = new DataView()) {
                custom_viewChangedListSong.Table = this.T_PLAYLIST.Table;
                custom_viewChangedListSong.RowFilter = string.Format("TARGET_ID={0} and SYNC_ACTION<>{1}", sl.iTargetID, (int)SyncAction.Deleted);
                // Playlists marked Deleted are skipped. A playlist whose _DYN_MOD equals
                // PlaylistIconType.Dynamic has its songs computed now by CreateCustomFilteredView
                // with the playlist's name, and those rows are appended to the playlist-song copy.
                foreach (DataRowView drvList in custom_viewChangedListSong) {
                    object objIconType = drvList["_DYN_MOD"];
                    string strListName = (string)drvList["PLAYLIST_NAME"];
                    string strPlaylistId = (string)drvList["PLAYLIST_ID"];
                    // A DBNull or null _DYN_MOD is treated as not dynamic; the int cast runs only
                    // after both checks pass.
                    if (!(objIconType is DBNull) && objIconType != null && (int)objIconType == (int)PlaylistIconType.Dynamic) {
                        using (DataView custom_viewListSong = CreateCustomFilteredView(arg.dev.TargetID, strListName, null, null)) {
                            for (int ci = 0; ci < custom_viewListSong.Count; ci++) {
                                DataRowView drvListSong = custom_viewListSong[ci];
                                DataRow drlALChanged = table_targetListSongAdded.NewRow();
                                TableUtilitiy.StandardRowCopy(drlALChanged, drvListSong.Row);
                                drlALChanged["TARGET_ID"] = sl.iTargetID;
                                drlALChanged["PLAYLIST_ID"] = drvList["PLAYLIST_ID"];
                                // Numbering restarts at 1 for each dynamic playlist: a list of
                                // three songs yields LISTSONG_ID and PLAYLIST_NO 1, 2 and 3, the
                                // key that the playlist-song TableSync sorts and matches on
                                // together with PLAYLIST_ID.
                                drlALChanged["LISTSONG_ID"] = ci + 1;
                                drlALChanged["PLAYLIST_NO"] = ci + 1;
                                table_targetListSongAdded.Rows.Add(drlALChanged);
                            }
                        }
                    }
                }
            }

            // One path context serves every path lookup in this run; it is refreshed before a
            // retried copy or a retried delete.
            sl.ctx = ManagedPathContext.Create();

            //Delete all
            if (bRecoverSync) {
                DataRow[] dra = new DataRow[USBdb._T_SONG_MASTER.Table.Rows.Count];
                for (int i = 0; i < dra.Length; i++) {
                    dra[i] = USBdb._T_SONG_MASTER.Table.Rows[i];
                }
                foreach (DataRow dr_all in dra) {
                    dr_all.Delete();
                }
                USBdb._T_SONG_MASTER.Update();
            }


            // Sorted merge: both views are ordered by SONG_ID, j walks the target copy and i walks
            // the device table. Results are named from the device's side: Delete means the target
            // row sorts before the device row and is missing on the device, Add means the device
            // row is missing from the target.
            using (DataView U_tempView = new DataView()) {
                view_tmp1.Sort = "SONG_ID";
                U_tempView.Table = USBdb._T_SONG_MASTER.Table;
                U_tempView.Sort = "SONG_ID";

                bool changed = false;
                int j = 0;
                // Equal IDs give Update when the MODIFIED strings differ and None when they match;
                // unequal IDs are ordered with string.CompareTo.
                RowCompDelegate rowCompSong = new RowCompDelegate(delegate(DataRow rowSong, DataRow rowUSB) {
                    RowCompResult result = RowCompResult.None;
                    string strSong = (string)rowSong["SONG_ID"];
                    string strSongV = (string)rowSong["MODIFIED"];
                    string strSongTarget = (string)rowUSB["SONG_ID"];
                    string strSongTargetV = (string)rowUSB["MODIFIED"];
                    if (strSong == strSongTarget) {
                        if (strSongV != strSongTargetV) {
                            result = RowCompResult.Update;
                        }
                    } else if (0 < strSongTarget.CompareTo(strSong)) {
                        result = RowCompResult.Delete;
                    } else {
                        result = RowCompResult.Add;
                    }
                    return result;
                });

                for (int i = 0; i < U_tempView.Count; i++) {
                    // comp starts as Add, so once the target copy is used up (j equals Count)
                    // every remaining device row falls into the Add case.
                    RowCompResult comp = RowCompResult.Add;
                    // Each target row that sorts before the current device row is new to the
                    // device and is marked Added. comp is reset to Add after each one, so when the
                    // loop ends by exhausting j, the device row is still handled as Add.
                    while (j < view_tmp1.Count && (comp = rowCompSong(view_tmp1[j].Row, U_tempView[i].Row)) == RowCompResult.Delete) {
                        DataRowView drv = view_tmp1[j];
                        drv.BeginEdit();
                        drv["SYNC_ACTION"] = (int)SyncAction.Added;
                        drv.EndEdit();
                        changed = true;
                        j++;
                        comp = RowCompResult.Add;
                    }
                    switch (comp) {
                        case RowCompResult.None:
                            j++;
                            break;
                        case RowCompResult.Add: {
                                // A device-only song is copied into the target table as a Deleted
                                // row, carrying this target's ID and the target ID text as
                                // PLAYLIST_ID. After EndEdit the sorted view places it at index j,
                                // since its SONG_ID is below that of view_tmp1[j], and j++ steps
                                // past it. Example: target A, C and device B, C: at B, A is marked
                                // Added, B is inserted before C, and j lands on C, which then
                                // matches with None.
                                DataRowView drvAdd = view_tmp1.AddNew();
                                TableUtilitiy.StandardRowCopy(drvAdd.Row, U_tempView[i].Row);
                                drvAdd["TARGET_ID"] = sl.iTargetID;
                                drvAdd["PLAYLIST_ID"] = sl.iTargetID.ToString();
                                drvAdd["SYNC_ACTION"] = (int)SyncAction.Deleted;
                                drvAdd.EndEdit();
                                changed = true;
                                j++;
                            }
                            break;
                        case RowCompResult.Update: {
                                // Same SONG_ID with a different MODIFIED string: the target row is
                                // marked Updated so its file is copied again.
                                DataRowView drvUpdate = view_tmp1[j];
                                drvUpdate.BeginEdit();
                                drvUpdate["SYNC_ACTION"] = (int)SyncAction.Updated;
                                drvUpdate.EndEdit();
                                changed = true;
                                j++;
                            }
                            break;
                    }
                }
                // Target rows left over after the last device row are missing on the device and
                // are marked Added.
                for (; j < view_tmp1.Count; j++) {
                    DataRowView drv = view_tmp1[j];
                    drv.BeginEdit();
                    drv["SYNC_ACTION"] = (int)SyncAction.Added;
                    drv.EndEdit();
                    changed = true;
                }
                // AcceptChanges commits the marks, so every row, including the inserted
                // device-only rows, starts the file phases as Unchanged.
                if (changed) {
                    view_tmp1.Table.AcceptChanges();
                }
            }


            // Crossfade files are staged in the device's system folder, resolved once here.
            string strXferCachePath = sl.ctx.GetRealPath(arg.dev.SystemFolder);
            TargetExtendInfo ExScript = getTargetExtendInfo(arg.dev);
            ISongFilePathTransrator songFilePathTransrator = null;

            // ModelType picks how device folder and file names are derived from a song row: empty
            // uses ArtistAlbumSongFilePathTransrator, "ACDrive" ImportPathSongPathTransrator,
            // "08TOS" SolvimexSongFilePathTransrator, and any other value
            // V1_6SongFilePathTransrator with an ID-to-file map built from the target song table.
            // The chosen translator also supplies Comp and SyncCopy for the song-master TableSync.
            if (ExScript.ModelType == string.Empty) {
                songFilePathTransrator = new ArtistAlbumSongFilePathTransrator();
            } else if (ExScript.ModelType == "ACDrive") {
                songFilePathTransrator = new ImportPathSongPathTransrator();
            } else if (ExScript.ModelType == "08TOS") {
                songFilePathTransrator = new SolvimexSongFilePathTransrator(
                      sl.ctx.GetRealPath(arg.dev.TargetFolder), USBdb._T_SONG_MASTER.Table, table_targetSongMaster
                    , sl.iTargetID, bRecoverSync);
            } else {
                songFilePathTransrator = new V1_6SongFilePathTransrator(
                    V1_6SongFilePathTransrator.GetDictID2File_FromPlaylistSongTable(arg.dev, table_targetSongMaster));
            }

            // The crossfade filter is set again before the scan, so the view holds this target's
            // crossfade rows.
            CrossfadeView.RowFilter = string.Format("TARGET_ID={0} and ATT_ID={1} and ATT_SUB_ID={2}", sl.iTargetID, 2001, 1);
            Dictionary<string, CrossFadeFileBuilder> dict_XFadeId2Builder = null;
            List<string> xfadeIdList = new List<string>();
            int crossfadePhaseCount = 0;

              Dictionary<string, string> dict_XFadeId2File = new Dictionary<string, string>();
              // Playlists returned by getExceedLimitTotalTimePlaylist get no crossfade build; they
              // are treated like empty playlists below.
              IList<string> cancelPlaylistId = getExceedLimitTotalTimePlaylist((uint)sl.iTargetID);
              if (CrossfadeView.Count > 0) {
                  Dictionary<string, string> dict_XFadeId2FileName = new Dictionary<string, string>();
                  Dictionary<string, int> dict_XFadeId2Overlap = new Dictionary<string, int>();
                  Dictionary<string, Guid> dict_XFadeId2StandardProfileId = new Dictionary<string, Guid>();
                  // Only enabled rows (INT_VALUE1 above 0) are examined. A playlist with songs
                  // that is not over the limit is queued for building when one of the checks below
                  // asks for it; an empty or over-limit playlist has its file name put into
                  // dict_XFadeId2File, which later removes its staged file and keeps it from being
                  // staged again.
                  for (int ci = 0; ci < CrossfadeView.Count; ci++) {
                      DataRow drXFade = CrossfadeView[ci].Row;
                      if ((int)drXFade["INT_VALUE1"] > 0) {
                          System.IO.FileInfo fi = null;
                          string strXFadeId = (string)drXFade["PLAYLIST_ID"];
                          string strFile = (string)drXFade["STR_VALUE1"];
                          string strXFadeList = GetPlaylistName((uint)sl.iTargetID, strXFadeId);
                          IList<string> lstPlaylistSongId = ReadPlaylistSong((uint)sl.iTargetID, strXFadeList);
                          if (lstPlaylistSongId.Count > 0 && !cancelPlaylistId.Contains(strXFadeId)) {
                              bool doMake = false;
                              string strListDateTime = getPlaylistTableUpdateTime((uint)sl.iTargetID, strXFadeId);
                              int intOverlap = (int)drXFade["INT_VALUE2"];
                              // INT_VALUE2 is the overlap and INT_VALUE3 the bitrate, turned into
                              // a WMA standard profile ID for the builder.
                              Guid standardProfileId = WmaEncoderBase.GetStandardProfileIdByBitrate((int)drXFade["INT_VALUE3"]);
                              if (strFile != string.Empty) {
                                  fi = new System.IO.FileInfo(strFile);
                              }
                              // The first check that holds ends the chain: INT_VALUE4 above 0, no
                              // file recorded, the file missing on disk, STR_VALUE3 differing from
                              // the playlist's update time, or the file's UTC write time
                              // (formatted by TimeFormat) or length differing from STR_VALUE2 or
                              // INT_VALUE5.
                              if ((int)drXFade["INT_VALUE4"] > 0) {
                                  doMake = true;
                              } else if (strFile == string.Empty) {
                                  doMake = true;
                              } else if (!System.IO.File.Exists(strFile)) {
                                  doMake = true;
                              } else if ((string)drXFade["STR_VALUE3"] != strListDateTime) {
                                  doMake = true;
                              } else if (fi == null) {
                                  doMake = true;
                              } else if (CrossFadeFileBuilder.TimeFormat(fi.LastWriteTimeUtc) != (string)drXFade["STR_VALUE2"]) {
                                  doMake = true;
                              } else if (fi.Length != (int)drXFade["INT_VALUE5"]) {
                                  doMake = true;
                              }
                              if (doMake) {
                                  xfadeIdList.Add(strXFadeId);
                                  // A playlist with no recorded file gets a new name from
                                  // GetNewCrossFadeFileName.
                                  if (strFile == string.Empty) {
                                      strFile = CrossFadeFileBuilder.GetNewCrossFadeFileName();
                                  }
                                  // These Add calls throw if the view holds two rows with the same
                                  // PLAYLIST_ID.
                                  dict_XFadeId2FileName.Add(strXFadeId, strFile);
                                  dict_XFadeId2Overlap.Add(strXFadeId, intOverlap);
                                  dict_XFadeId2StandardProfileId.Add(strXFadeId, standardProfileId);
                              }
                          } else {
                              // Only the file name part is kept, since the staging cleanup matches
                              // files by name in the system folder.
                              string filter = System.IO.Path.GetFileName(strFile);
                              dict_XFadeId2File.Add(strXFadeId, filter);
                          }
                      }
                  } // for(...)

                // One builder is prepared per queued playlist, fed with the source files of its
                // songs in playlist order.
                if (xfadeIdList.Count > 0) {
                    ManagedPathContext contextCrossFade = sl.ctx;
                    dict_XFadeId2Builder = new Dictionary<string, CrossFadeFileBuilder>();
                    foreach (string strList in xfadeIdList) {
                        List<string> lstSrcSongFile = new List<string>();
                        string strXFadeList = GetPlaylistName((uint)sl.iTargetID, strList);
                        IList<string> lstSrcSongFS = ReadPlaylistSong((uint)sl.iTargetID, strXFadeList);
                        // Songs that are not found, or whose file is missing on disk, are left
                        // out, so a builder can receive fewer files than the playlist holds, or
                        // none.
                        foreach (string strSongID in lstSrcSongFS) {
                            ISongInfo song = FindSongByID((uint)sl.iTargetID, strSongID);
                            if (song != null) {
                                string dir = contextCrossFade.GetRealPath(song.FILE_DIR);
                                string file = System.IO.Path.Combine(dir, song.FILE_NAME);
                                if (System.IO.File.Exists(file)) {
                                    lstSrcSongFile.Add(file);
                                }
                            }
                        }
                        CrossFadeFileBuilder builder = new CrossFadeFileBuilder();
                        builder.InitializeForSynchronization(lstSrcSongFile, dict_XFadeId2FileName[strList], dict_XFadeId2Overlap[strList], dict_XFadeId2StandardProfileId[strList]);
                        // Each builder's phase count is added now so the progress total covers the
                        // builds that run later.
                        crossfadePhaseCount += builder.GetProcessPhaseCount();
                        dict_XFadeId2Builder.Add(strList, builder);
                    }
                    // From here on only the builders hold the names, overlaps and profiles.
                    dict_XFadeId2FileName.Clear();
                    dict_XFadeId2FileName = null;
                    dict_XFadeId2Overlap.Clear();
                    dict_XFadeId2Overlap = null;
                    dict_XFadeId2StandardProfileId.Clear();
                    dict_XFadeId2StandardProfileId = null;
                }
            }
            // The progress total budgets one step per target song row (including device-only rows
            // inserted by the merge), per pending playlist, per crossfade row, and per builder
            // phase. Each step clamps nCurrentPhase to nTotalPhase, so the value reported never
            // exceeds the total.
            sl.nTotalPhase = view_tmp1.Count + TargetListChangedView.Count + CrossfadeView.Count + crossfadePhaseCount;
            sl.nCurrentPhase = 0;
            bool seqError = false;
            // tran2 belongs to the master database and tran1 to the device database. The finally
            // below commits both, master first, on every exit from the try, including the false
            // returns after a cancel.
            IDbTransaction tran2 = BeginTrans();
            IDbTransaction tran1 = USBdb.BeginTrans();
            try {
                {
                    // The filter keeps rows whose TARGET_ID is this target, which includes the
                    // device-only rows inserted by the merge, and the sort groups rows by
                    // SYNC_ACTION, newest MODIFIED first. The rows go into an array because later
                    // SYNC_ACTION edits and Delete calls would reorder or shrink the view while it
                    // is walked.
                    view_tmp1.RowFilter = string.Format("TARGET_ID={0}", sl.iTargetID);
                    view_tmp1.Sort = "SYNC_ACTION, MODIFIED desc";
                    DataRow[] targetSongMaster_drs = new DataRow[view_tmp1.Count];
                    for (int i = 0; i < targetSongMaster_drs.Length; i++) {
                        targetSongMaster_drs[i] = view_tmp1[i].Row;
                    }
                    // findSongByID returns an index into this view, or a negative value when the
                    // song is not on the device; both file loops read device rows through that
                    // index.
                    DataView view = USBdb.getSongDataViewForFind();

                    //曲ファイル削除
                    foreach (DataRow dr_s in targetSongMaster_drs) {
                        string strUSBFilePath = string.Empty;
                        string strTargetFilePath = string.Empty;

                        // Deletion pass: removes the file a song occupied on the device when the
                        // song is being deleted or its device path has changed. Added rows have no
                        // old file and are skipped; for Deleted rows strTargetFilePath stays
                        // empty.
                        string songId = (string)dr_s["SONG_ID"];
                        SyncAction action = (SyncAction)(int)dr_s["SYNC_ACTION"];
                        switch (action) {
                            case SyncAction.Added: {
                                continue;
                            }
                            case SyncAction.Deleted: {
                            } break;
                            default: {
                                // The new device path is the target root plus the translator's
                                // folder and file name, and is compared below with the stored path
                                // built from TARGET_FOLDER and FILE_NAME.
                                string strTargetPath = string.Format("{0}{1}{2}", arg.dev.TargetFolder.ManagedPath, songFilePathTransrator.CnvTargetFolder(dr_s), songFilePathTransrator.CnvTargetFile(dr_s));
                                strTargetFilePath = sl.ctx.GetRealPath2(new ManagedFilePath(strTargetPath));
                                break;
                            }
                        }
                        int iSongRow = USBdb.findSongByID(songId);
                        if (0 <= iSongRow) {
                            string strUSBPath = string.Format("{0}{1}{2}", arg.dev.TargetFolder.ManagedPath, (string)view[iSongRow]["TARGET_FOLDER"], (string)view[iSongRow]["FILE_NAME"]);
                            strUSBFilePath = sl.ctx.GetRealPath2(new ManagedFilePath(strUSBPath));
                        }
                        if (strUSBFilePath != string.Empty) {
                            // Paths are compared in upper case, so a change only in letter case
                            // leaves the file in place.
                            if ((action == SyncAction.Deleted) || strUSBFilePath.ToUpper() != strTargetFilePath.ToUpper()) {
                                bool RETRY = false;
                                bool bDoDelete = false;
                                // Decides bDoDelete. A missing file needs nothing. A moved song's
                                // old file is deleted without asking. A Deleted song asks
                                // DeleteFile: Cancel aborts the sync, Ignore keeps the file, Retry
                                // confirms the delete, and any other answer asks again. An
                                // exception asks FileDeleteError, where Cancel and Ignore end the
                                // loop and other answers check again.
                                while (!RETRY) {
                                    try {
                                        if (!System.IO.File.Exists(strUSBFilePath)) {
                                            bDoDelete = false;
                                            RETRY = true;
                                            continue;
                                        }
                                        if (action != SyncAction.Deleted) {
                                            bDoDelete = true;
                                            RETRY = true;
                                            continue;
                                        }
                                        FileSyncAnswer ans = problemCallback(FileSyncProblem.DeleteFile, "", strUSBFilePath, null);
                                        if (ans == FileSyncAnswer.Cancel) {
                                            return false;
                                        } else if (ans == FileSyncAnswer.Ignore) {
                                            bDoDelete = false;
                                            RETRY = true;
                                            continue;
                                        } else if (ans == FileSyncAnswer.Retry) {
                                            bDoDelete = true;
                                            RETRY = true;
                                            continue;
                                        }
                                    } catch (Exception ex) {
                                        ExceptionLog.Write(ex, "SyncToTarget.FileDeleteCheck");
                                        FileSyncAnswer ans = problemCallback(FileSyncProblem.FileDeleteError, "", strUSBFilePath, ex);
                                        if (ans == FileSyncAnswer.Cancel) {
                                            return false;
                                        } else if (ans == FileSyncAnswer.Ignore) {
                                            bDoDelete = false;
                                            RETRY = true;
                                            continue;
                                        }
                                    }
                                }
                                // Deletes the file, then removes emptied parent folders upward,
                                // stopping at the first folder that still holds files or folders,
                                // or on reaching the target or song folder (both compared in upper
                                // case).
                                bool RETRY2 = false;
                                while (bDoDelete && !RETRY2) {
                                    try {
                                        System.IO.File.Delete(strUSBFilePath);
                                        RETRY2 = true;
                                        string topLimit = sl.ctx.GetRealPath2(arg.dev.TargetFolder).ToUpper();
                                        string midLimit = sl.ctx.GetRealPath2(arg.dev.SongFolder).ToUpper();
                                        for (System.IO.DirectoryInfo di = System.IO.Directory.GetParent(strUSBFilePath); ((topLimit != di.FullName.ToUpper()) && (midLimit != di.FullName.ToUpper())); di = di.Parent) {
                                            if (0 < di.GetDirectories().Length || 0 < di.GetFiles().Length) {
                                                break;
                                            } else {
                                                di.Delete();
                                            }
                                        }
                                    } catch (Exception ex) {
                                        ExceptionLog.Write(ex, "SyncToTarget.FileDelete");
                                        FileSyncAnswer ans = problemCallback(FileSyncProblem.FileDeleteError, "", strUSBFilePath, ex);
                                        if (ans == FileSyncAnswer.Cancel) {
                                            return false;
                                        } else if (ans == FileSyncAnswer.Ignore) {
                                            bDoDelete = false;
                                            RETRY2 = true;
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //曲ファイルコピー
                    for (int i = targetSongMaster_drs.Length - 1; 0 <= i; i--) {
                        // Copy pass over the same array, walked from the end, so rows come in the
                        // reverse of the SYNC_ACTION, MODIFIED desc order.
                        FileCopyLocal local = new FileCopyLocal();
                        local._local = sl;
                        local._arg = arg;
                        DataRow dr_s = targetSongMaster_drs[i];
                        ISongInfo song = songFromRow(dr_s);
                        string strUSBFilePath = "";

                        // strUSBFilePath stays empty when the song is not on the device, so it
                        // then differs from any computed destination.
                        int iSongRow = USBdb.findSongByID(song.SONG_ID);
                        if (0 <= iSongRow) {
                            DataRowView drvUSB = view[iSongRow];
                            string filename = (string)drvUSB["TARGET_FOLDER"];
                            string songname = (string)drvUSB["FILE_NAME"];
                            string strUSBFullDirPath = sl.ctx.GetRealPath(new ManagedFilePath(arg.dev.TargetFolder.ManagedPath));
                            string strUSBPathDropEnd = strUSBFullDirPath + "/" + filename;
                            if (strUSBPathDropEnd.EndsWith("/")) {
                                strUSBPathDropEnd = strUSBPathDropEnd.Substring(0, strUSBPathDropEnd.Length - 1);
                            }
                            strUSBPathDropEnd = strUSBPathDropEnd.Replace('/', System.IO.Path.DirectorySeparatorChar);
                            strUSBFilePath = string.Format("{0}{1}{2}", strUSBPathDropEnd, System.IO.Path.DirectorySeparatorChar, songname);
                        }

                        string songId = (string)dr_s["SONG_ID"];
                        SyncAction action = (SyncAction)(int)dr_s["SYNC_ACTION"];
                        // Source name and IMPORT_FOLDER come from the target row, destination name
                        // and folder from the translator; createPath turns them into the four full
                        // paths.
                        local.fromName = (string)dr_s["FILE_NAME"];
                        local.fromFolder = (string)dr_s["IMPORT_FOLDER"];
                        local.toName = songFilePathTransrator.CnvTargetFile(dr_s);
                        local.toFolder = songFilePathTransrator.CnvTargetFolder(dr_s);
                        local.fromFolderPath = "";
                        local.fromFilePath = "";
                        local.toFolderPath = "";
                        local.toFilePath = "";
                        SubDelegate createPath = new SubDelegate(local.createPath);
                        createPath();

                        // A NoNeed song is copied again, as Updated, when its new device path
                        // differs from the stored one or its file is missing on the device.
                        if (action == SyncAction.NoNeed) {
                            if (strUSBFilePath != local.toFilePath) {
                                action = SyncAction.Updated;
                            } else {
                                if (!System.IO.File.Exists(local.toFilePath)) {
                                    action = SyncAction.Updated;
                                }
                            }
                        }
                        switch (action) {
                            case SyncAction.Added:
                            case SyncAction.Updated:
                                // A missing source file skips the song: no copy, no prompt and no
                                // row change.
                                if (!System.IO.File.Exists(local.fromFilePath)) {
                                    continue;
                                }
                                bool bDoCopy = false;
                                // An existing destination is overwritten directly only for an
                                // Updated song at its own stored device path. For an Added song,
                                // or a destination different from the stored path, DuplicatedFile
                                // is asked first.
                                if (System.IO.File.Exists(local.toFilePath)) {
                                    if (action == SyncAction.Added) {
                                        bDoCopy = false;
                                    } else if (strUSBFilePath != local.toFilePath) {
                                        bDoCopy = false;
                                    } else {
                                        bDoCopy = true;
                                    }
                                } else {
                                    bDoCopy = true;
                                }

                                bool bCopied = false;
                                if (!bDoCopy) {
                                    // Retry overwrites, Ignore records the song as copied without
                                    // copying, Cancel aborts the sync, and any other answer skips
                                    // the song without touching its rows.
                                    FileSyncAnswer ans = problemCallback(FileSyncProblem.DuplicatedFile, local.fromFilePath, local.toFilePath, null);
                                    switch (ans) {
                                        case FileSyncAnswer.Cancel:
                                            return false;
                                        case FileSyncAnswer.Retry:
                                            bDoCopy = true;
                                            break;
                                        case FileSyncAnswer.Ignore:
                                            bDoCopy = false;
                                            bCopied = true;
                                            break;
                                        default:
                                            continue;
                                    }
                                }
                                while (bDoCopy) {
                                    try {
                                        // The destination folder is created when missing; Refresh
                                        // updates the DirectoryInfo after Create.
                                        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(local.toFolderPath);
                                        if (!di.Exists) {
                                            di.Create();
                                            di.Refresh();
                                        }
                                        // bDoCopy is cleared before copying, so an error answered
                                        // with anything but Retry leaves the loop.
                                        bDoCopy = false;

                                        System.IO.File.Copy(local.fromFilePath, local.toFilePath, true);

                                        // The read-only flag is removed from the copy so a later
                                        // overwrite or delete of it is not refused.
                                        System.IO.FileAttributes attr = System.IO.File.GetAttributes(local.toFilePath);
                                        if ((attr & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) {
                                            System.IO.File.SetAttributes(local.toFilePath, attr & ~System.IO.FileAttributes.ReadOnly);
                                        }

                                        // With EnableUpdateTag the song's info is written into the
                                        // copied file. A format that throws NotSupportedException
                                        // keeps the file untagged; any other tag failure deletes
                                        // the copy and rethrows into the catch below, where it is
                                        // handled as a FileWriteError.
                                        if (ExScript.EnableUpdateTag) {
                                            try {
                                                ISongFile dstSong = SongFinder.GetSongFile(local.toFilePath);
                                                dstSong.writeSongInfo(song);
                                            } catch (NotSupportedException) {
                                            } catch (Exception ex) {
                                                ExceptionLog.Write(ex, "TagWriteError");
                                                try {
                                                    System.IO.File.Delete(local.toFilePath);
                                                } catch (Exception exDel) {
                                                    ExceptionLog.Write(exDel, "DeleteFile@TagWriteError({0})", local.toFilePath);
                                                }
                                                throw;
                                            }
                                        }

                                        bCopied = true;
                                    } catch (Exception ex) {
                                        // Retry refreshes the path context and recomputes every
                                        // path before the next attempt; any other answer that is
                                        // not Cancel leaves bCopied false, so neither the target
                                        // row nor the device row changes.
                                        ExceptionLog.Write(ex, "SyncToTarget.FileCopy");
                                        FileSyncAnswer ans = problemCallback(FileSyncProblem.FileWriteError, local.fromFilePath, local.toFilePath, ex);
                                        switch (ans) {
                                            case FileSyncAnswer.Cancel:
                                                return false;
                                            case FileSyncAnswer.Retry:
                                                sl.ctx.Refresh();
                                                createPath();
                                                bDoCopy = true;
                                                break;
                                        }
                                    }
                                }
                                // The target row becomes NoNeed with a SYNCHRONIZED stamp, and the
                                // device row is updated, or added when absent, through the
                                // translator's SyncCopy. The device song table is saved after each
                                // song, so songs copied before a cancel stay recorded.
                                if (bCopied) {
                                    dr_s.BeginEdit();
                                    dr_s["SYNC_ACTION"] = (int)SyncAction.NoNeed;
                                    dr_s["SYNCHRONIZED"] = TableUtilitiy.CurrentDateTimeStr();
                                    dr_s.EndEdit();

                                    int uRow = USBdb.findSongByID(song.SONG_ID);
                                    if (0 <= uRow) {
                                        DataRow drUSB = view[uRow].Row;
                                        drUSB.BeginEdit();
                                        songFilePathTransrator.SyncCopy(drUSB, dr_s);
                                        drUSB.EndEdit();
                                    } else {
                                        DataRow drUSB = view.Table.NewRow();
                                        songFilePathTransrator.SyncCopy(drUSB, dr_s);
                                        view.Table.Rows.Add(drUSB);
                                    }
                                    USBdb._T_SONG_MASTER.Update();
                                }
                                break;
                            // For Deleted rows toFilePath comes from the translator applied to the
                            // device row copied in by the merge.
                            case SyncAction.Deleted:
                                bool bDeleted = false;
                                if (System.IO.File.Exists(local.toFilePath)) {
                                    // The first answer must be Retry for the delete to run. A
                                    // successful delete sets bDeleted and resets ans to
                                    // default(FileSyncAnswer). A failed delete asks
                                    // FileDeleteError; Retry refreshes the paths and tries again.
                                    FileSyncAnswer ans = problemCallback(FileSyncProblem.DeleteFile, "", local.toFilePath, null);
                                    while (ans == FileSyncAnswer.Retry) {
                                        try {
                                            System.IO.File.Delete(local.toFilePath);
                                            ans = default(FileSyncAnswer);
                                            bDeleted = true;
                                        } catch (Exception ex) {
                                            ExceptionLog.Write(ex, "SyncToTarget.FileDelete");
                                            ans = problemCallback(FileSyncProblem.FileDeleteError, "", local.toFilePath, ex);
                                            if (ans == FileSyncAnswer.Retry) {
                                                sl.ctx.Refresh();
                                                createPath();
                                            }
                                        }
                                    }
                                    if (ans == FileSyncAnswer.Cancel) {
                                        return false;
                                    }
                                } else {
                                    // When no file is there, the row counts as deleted.
                                    bDeleted = true;
                                }
                                if (bDeleted) {
                                    // Delete marks the target row removed, so it no longer appears
                                    // in the views that feed the song-master TableSync.
                                    dr_s.Delete();
                                }
                                break;
                        }
                        // One progress step per song row; a false from the callback aborts, still
                        // passing through the commits.
                        sl.nCurrentPhase++;
                        if (sl.nTotalPhase < sl.nCurrentPhase) {
                            sl.nCurrentPhase = sl.nTotalPhase;
                        }
                        if (!arg.progressCallback(sl.nCurrentPhase, sl.nTotalPhase)) {
                            return false;
                        }
                    }
                }

                {
                    // Playlist phase: the setup filter is applied again, sorted newest first and
                    // walked from the end, so the oldest goes first. Each edit drops the row from
                    // the filtered view, and walking backwards keeps the indices below i valid.
                    TargetListChangedView.RowFilter = string.Format("TARGET_ID={0} and SYNC_ACTION<>{1}", sl.iTargetID, (int)SyncAction.NoNeed);
                    TargetListChangedView.Sort = "MODIFIED desc";
                    DataView view_TargetListSong = new DataView();
                    view_TargetListSong.Table = table_targetListSongAdded;
                    view_TargetListSong.Sort = "PLAYLIST_ID";
                    for (int i = TargetListChangedView.Count - 1; 0 <= i; i--) {
                        DataRow dr_s = TargetListChangedView[i].Row;
                        SyncAction action = (SyncAction)(int)dr_s["SYNC_ACTION"];
                        string strListName = (string)dr_s["PLAYLIST_NAME"];
                        string strPlaylistId = (string)dr_s["PLAYLIST_ID"];
                        switch (action) {
                            case SyncAction.Added:
                            case SyncAction.Updated: {
                                    dr_s.BeginEdit();
                                    dr_s["SYNC_ACTION"] = (int)SyncAction.NoNeed;
                                    dr_s["SYNCHRONIZED"] = TableUtilitiy.CurrentDateTimeStr();
                                    dr_s.EndEdit();
                                } break;
                            // Deleted playlists are removed from the master table; any other
                            // action value is left as is and only saved.
                            case SyncAction.Deleted: {
                                    dr_s.Delete();
                                } break;
                        }

                        // T_PLAYLIST is saved after every playlist.
                        T_PLAYLIST.Update();
                        sl.nCurrentPhase++;
                        if (sl.nTotalPhase < sl.nCurrentPhase) {
                            sl.nCurrentPhase = sl.nTotalPhase;
                        }
                        if (!arg.progressCallback(sl.nCurrentPhase, sl.nTotalPhase)) {
                            return false;
                        }
                    }
                    // crossfadePhaseCount rises only where builders are created, so
                    // dict_XFadeId2Builder is set whenever this branch runs.
                    if (0 < crossfadePhaseCount) {
                        // One cancel flag is shared by all builders: crossfadeProgress sets it
                        // when the progress callback returns false, and getUserCancel lets the
                        // running builder see it.
                        CrossFadeCancel cp = new CrossFadeCancel();
                        cp.crossfadeCancel = false;
                        foreach (string s in dict_XFadeId2Builder.Keys) {
                            CrossFadeProgress local = new CrossFadeProgress();
                            local.cp = cp;
                            local._local = sl;
                            local._arg = arg;
                            local.builder = dict_XFadeId2Builder[s];
                            local.crossfadePhaseCount = 0;
                            local.completed = false;
                            bool success = false;
                            // Handlers are attached to each builder before
                            // DoWorkForSynchronization; completedWork sets local.completed only
                            // for a Success result.
                            local.builder.ProgressChanged += new CrossFadeFileBuilder.ProgressChangedEventHandler(local.crossfadeProgress);
                            local.builder.DoWorkCompleted += new CrossFadeFileBuilder.DoWorkCompletedEventHandler(local.completedWork);
                            success = local.builder.DoWorkForSynchronization(new MediaConverterPeekUserCancel(local.getUserCancel));
                            // A cancel ends the sync with false; builders not yet run leave their
                            // attribute rows as they were.
                            if (cp.crossfadeCancel) {
                                return false;
                            }
                            // On success the attribute row is rewritten with the new file's
                            // overlap, bitrate, size and the playlist's update time, and the
                            // fourth number is written as 0. When ComfirmCrossfadeFileAfterCreated
                            // returns false, the same numbers are stored but the file name and
                            // time strings are left empty.
                            if (local.completed && success != false) {
                                CrossFadeFileInfo cfi = local.builder.GetCrossFadeFileInfo();
                                string strListDateTime = getPlaylistTableUpdateTime((uint)sl.iTargetID, s);
                                int iBitrate = WmaEncoderBase.GetBitrateByStandardProfileID(cfi.ProfileID);
                                List<int> intValueM = new List<int>();
                                List<string> strValueM = new List<string>();
                                if (local.builder.ComfirmCrossfadeFileAfterCreated()) {
                                    intValueM.Add((int)CrossfadeStatus.MakeSuccessful);
                                    intValueM.Add(cfi.OverlapTime);
                                    intValueM.Add(iBitrate);
                                    intValueM.Add(0);
                                    intValueM.Add((int)cfi.FileSize);
                                    strValueM.Add(cfi.FileName);
                                    strValueM.Add(cfi.LastUpdate);
                                    strValueM.Add(strListDateTime);
                                    strValueM.Add(string.Empty);
                                    strValueM.Add(string.Empty);
                                } else {
                                    intValueM.Add((int)CrossfadeStatus.MakeSuccessful);
                                    intValueM.Add(cfi.OverlapTime);
                                    intValueM.Add(iBitrate);
                                    intValueM.Add(0);
                                    intValueM.Add((int)cfi.FileSize);
                                    strValueM.Add(string.Empty);
                                    strValueM.Add(string.Empty);
                                    strValueM.Add(strListDateTime);
                                    strValueM.Add(string.Empty);
                                    strValueM.Add(string.Empty);
                                }
                                SetPlaylistAtt((uint)sl.iTargetID, s, 2001, 1, intValueM, strValueM);
                            } else {
                                local.builder.DeleteCrossfadeFile();
                                PlaylistAttTableInfo pati = GetPlaylistTableInfo((uint)sl.iTargetID, s, 2001, 1);
                                List<int> intValueM = new List<int>();
                                List<string> strValueM = new List<string>();
                                intValueM.Add(pati.INT_VALUE1);
                                intValueM.Add(pati.INT_VALUE2);
                                intValueM.Add(pati.INT_VALUE3);
                                intValueM.Add(0);
                                intValueM.Add(0);
                                strValueM.Add(string.Empty);
                                strValueM.Add(string.Empty);
                                strValueM.Add(pati.STR_VALUE3);
                                strValueM.Add(string.Empty);
                                strValueM.Add(string.Empty);
                                SetPlaylistAtt((uint)sl.iTargetID, s, 2001, 1, intValueM, strValueM);
                            }
                        } // foreach(...)
                    } // if (0 < crossfadePhaseCount)
                    // Cleans the staging folder against the device's crossfade rows, which carry
                    // TARGET_ID 0 in the device database. The staged file is deleted when deleted
                    // is true: the master row for that playlist is missing, has a different
                    // MODIFIED, is disabled (INT_VALUE1 0) or was skipped as empty or over the
                    // limit.
                    DataView view_Target = new DataView();
                    view_Target.Table = USBdb.T_PLAYLISTATT.Table;
                    view_Target.RowFilter = string.Format("TARGET_ID={0} and ATT_ID={1} and ATT_SUB_ID={2}", 0, 2001, 1);
                    bool deleted = false;
                    for (int i = view_Target.Count - 1; 0 <= i; i--) {
                        DataRow drPL = view_Target[i].Row;
                        string strList = (string)drPL["PLAYLIST_ID"];
                        string filter = System.IO.Path.GetFileName((string)drPL["STR_VALUE1"]);
                        // CrossfadeView is filtered by PLAYLIST_ID alone, without TARGET_ID; the
                        // next loop sets the target filter back.
                        CrossfadeView.RowFilter = string.Format("PLAYLIST_ID='{0}' and ATT_ID={1} and ATT_SUB_ID={2}", strList, 2001, 1);
                        if (CrossfadeView.Count > 0) {
                            DataRowView drvt = CrossfadeView[0];
                            if ((string)drvt["MODIFIED"] != (string)drPL["MODIFIED"]) {
                                deleted = true;
                            } else if ((int)drvt["INT_VALUE1"] == 0) {
                                deleted = true;
                            } else {
                                string strb = string.Empty;
                                if (dict_XFadeId2File.TryGetValue(strList, out strb)) {
                                    deleted = true;
                                }
                            }
                        } else {
                            deleted = true;
                        }
                        if (deleted) {
                            string targetPath = System.IO.Path.Combine(strXferCachePath, filter);
                            if (System.IO.File.Exists(targetPath)) {
                                System.IO.File.Delete(targetPath);
                            }
                        }
                    }

                    // Stages files: each enabled master crossfade row not skipped above has its
                    // file copied into the system folder, unless a file of that name is already
                    // there. Each row is one progress step.
                    CrossfadeView.RowFilter = string.Format("TARGET_ID={0} and ATT_ID={1} and ATT_SUB_ID={2}", sl.iTargetID, 2001, 1);
                    for (int i = CrossfadeView.Count - 1; 0 <= i; i--) {
                        DataRowView drv = CrossfadeView[i];
                        bool bSuccessfully = (((int)drv["INT_VALUE1"] > 0) ? true : false);
                        if (bSuccessfully) {
                            string strWritePathBuilded;
                            if (!dict_XFadeId2File.TryGetValue((string)drv["PLAYLIST_ID"], out strWritePathBuilded)) {
                                string strReadPath = (string)drv["STR_VALUE1"];
                                if (strReadPath != "" && strReadPath != null) {
                                    string filename = System.IO.Path.GetFileName(strReadPath);
                                    string strWritePath = System.IO.Path.Combine(strXferCachePath, filename);
                                    if (!System.IO.File.Exists(strWritePath)) {
                                        System.IO.File.Copy(strReadPath, strWritePath);
                                    }
                                }
                            }
                        }
                        sl.nCurrentPhase++;

                        if (sl.nTotalPhase < sl.nCurrentPhase) {
                            sl.nCurrentPhase = sl.nTotalPhase;
                        }
                        if (!arg.progressCallback(sl.nCurrentPhase, sl.nTotalPhase)) {
                            return false;
                        }
                    }


                    // Expression columns are cleared on the device song and playlist-song tables
                    // while rows are synchronized; the finally sets them on both tables afterwards
                    // whether or not they were set before.
                    try {
                        if (USBdb._T_SONG_MASTER.TableDirect._bSetExpression) {
                            USBdb._T_SONG_MASTER.TableDirect.ClearAllExpression();
                        }
                        if (USBdb.T_PLAYLIST_SONG.TableDirect._bSetExpression) {
                            USBdb.T_PLAYLIST_SONG.TableDirect.ClearAllExpression();
                        }
                        DataView view_targetSongMaster = new DataView();
                        DataView view_USBSongMaster = new DataView();
                        RowChecker songRowChecker = null;

                        view_targetSongMaster.Table = table_targetSongMaster;
                        view_targetSongMaster.RowFilter = string.Format("TARGET_ID={0}", sl.iTargetID);
                        view_targetSongMaster.Sort = "SONG_ID";
                        view_USBSongMaster.Table = USBdb._T_SONG_MASTER.Table;
                        view_USBSongMaster.RowFilter = "";
                        view_USBSongMaster.Sort = "SONG_ID";
                        
                        // Each TableSync pairs the unfiltered device view with a target view
                        // sorted on the same key, and the device table is saved only when
                        // TableSync returns true. Song master uses the translator's Comp and
                        // SyncCopy and passes true as the last argument; the other five pass false
                        // and use a RowChecker with StandardSyncCopy.
                        if (TableSync(view_USBSongMaster, view_targetSongMaster
                              , new RowCompDelegate(songFilePathTransrator.Comp)
                              , new RowCopyDelegate(songFilePathTransrator.SyncCopy)
                            , true)) {
                            USBdb._T_SONG_MASTER.Update();
                        }

                        view_targetSongMaster.Table = table_targetSongAtt;
                        view_targetSongMaster.RowFilter = string.Format("TARGET_ID={0}", sl.iTargetID);
                        view_targetSongMaster.Sort = "SONG_ID, ATT_ID, ATT_SUB_ID";
                        view_USBSongMaster.Table = USBdb.T_SONGATT.Table;
                        view_USBSongMaster.RowFilter = "";
                        view_USBSongMaster.Sort = "SONG_ID, ATT_ID, ATT_SUB_ID";
                        // RowChecker takes the key columns first and the columns compared for a
                        // change second.
                        songRowChecker = new RowChecker(new string[] { "SONG_ID", "ATT_ID", "ATT_SUB_ID" }
                            , new string[] { "MODIFIED" });
                        if (TableSync(view_USBSongMaster, view_targetSongMaster
                              , new RowCompDelegate(songRowChecker.Comp)
                                , new RowCopyDelegate(TableUtilitiy.StandardSyncCopy)
                            , false)) {
                            USBdb.T_SONGATT.Update();
                        }

                        // Playlists come straight from the master T_PLAYLIST, whose rows were just
                        // marked synchronized or deleted.
                        view_targetSongMaster.Table = this.T_PLAYLIST.Table;
                        view_targetSongMaster.RowFilter = string.Format("TARGET_ID={0}", sl.iTargetID);
                        view_targetSongMaster.Sort = "PLAYLIST_ID";
                        view_USBSongMaster.Table = USBdb.T_PLAYLIST.Table;
                        view_USBSongMaster.RowFilter = "";
                        view_USBSongMaster.Sort = "PLAYLIST_ID";
                        songRowChecker = new RowChecker(new string[] { "PLAYLIST_ID" }, new string[] { "MODIFIED" });
                        if (TableSync(view_USBSongMaster, view_targetSongMaster
                              , new RowCompDelegate(songRowChecker.Comp)
                                , new RowCopyDelegate(TableUtilitiy.StandardSyncCopy)
                            , false)) {
                            USBdb.T_PLAYLIST.Update();
                        }
                        
                        // Playlist songs come from the detached table built at setup, with dynamic
                        // playlists expanded, rather than from T_PLAYLIST_SONG.
                        view_targetSongMaster.Table = table_targetListSongAdded;
                        view_targetSongMaster.RowFilter = string.Format("TARGET_ID={0} and PLAYLIST_ID<>'{0}'", sl.iTargetID);
                        view_targetSongMaster.Sort = "PLAYLIST_ID, LISTSONG_ID";
                        view_USBSongMaster.Table = USBdb.T_PLAYLIST_SONG.Table;
                        view_USBSongMaster.RowFilter = "";
                        view_USBSongMaster.Sort = "PLAYLIST_ID, LISTSONG_ID";
                        songRowChecker = new RowChecker(new string[] { "PLAYLIST_ID", "LISTSONG_ID" }, new string[] { "PLAYLIST_NO", "SONG_ID", "PLAYLIST_NAME" });

                        if (TableSync(view_USBSongMaster, view_targetSongMaster
                                , new RowCompDelegate(songRowChecker.Comp)
                                    , new RowCopyDelegate(TableUtilitiy.StandardSyncCopy)
                            , false)) {
                            USBdb.T_PLAYLIST_SONG.Update();
                        }

                        view_targetSongMaster.Table = T_PLAYLISTATT.Table;
                        view_targetSongMaster.RowFilter = string.Format("TARGET_ID={0}", sl.iTargetID);
                        view_targetSongMaster.Sort = "PLAYLIST_ID, ATT_ID, ATT_SUB_ID";
                        view_USBSongMaster.Table = USBdb.T_PLAYLISTATT.Table;
                        view_USBSongMaster.RowFilter = "";
                        view_USBSongMaster.Sort = "PLAYLIST_ID, ATT_ID, ATT_SUB_ID";
                        songRowChecker = new RowChecker(new string[] { "PLAYLIST_ID", "ATT_ID", "ATT_SUB_ID" }, new string[] { "MODIFIED" });
                        if (TableSync(view_USBSongMaster, view_targetSongMaster
                                , new RowCompDelegate(songRowChecker.Comp)
                                    , new RowCopyDelegate(TableUtilitiy.StandardSyncCopy)
                            , false)) {
                            USBdb.T_PLAYLISTATT.Update();
                        }

                        // Pictures are limited to those getTargetPicture selects from the target's
                        // song map.
                        view_targetSongMaster.Table = getTargetPicture(dict_SONG_ID2Row);
                        view_targetSongMaster.RowFilter = "";
                        view_targetSongMaster.Sort = "PICT_ID";
                        view_USBSongMaster.Table = USBdb.T_PICT.Table;
                        view_USBSongMaster.RowFilter = "";
                        view_USBSongMaster.Sort = "PICT_ID";
                        songRowChecker = new RowChecker(new string[] { "PICT_ID" }, new string[] { "MODIFIED" });
                        if (TableSync(view_USBSongMaster, view_targetSongMaster
                                , new RowCompDelegate(songRowChecker.Comp)
                                    , new RowCopyDelegate(TableUtilitiy.StandardSyncCopy)
                            , false)) {
                            USBdb.T_PICT.Update();
                        }

                        USBdb.normalizeDatabaseRecords();
                    } finally {
                        if (!USBdb._T_SONG_MASTER.TableDirect._bSetExpression) {
                            USBdb._T_SONG_MASTER.TableDirect.SetAllExpression();
                        }
                        if (!USBdb.T_PLAYLIST_SONG.TableDirect._bSetExpression) {
                            USBdb.T_PLAYLIST_SONG.TableDirect.SetAllExpression();
                        }
                    }
                    // A failure writing the device configuration is logged and reported through
                    // problemCallback, whose answer is not used, so the sync goes on.
                    try {
                        writeConfigSettings(sl.ctx, arg.dev);
                    } catch (Exception ex) {
                        ExceptionLog.Write(ex, "SyncToTarget.WriteConfigure");
                        problemCallback(FileSyncProblem.WriteConfigFileError, "", "", ex);
                    }
                    writeSyncInfo();
                    USBdb.writeSyncInfo();
                }
            } finally {
                // Commits the master transaction, then the device one; both are disposed even if a
                // commit throws.
                try {
                    tran2.Commit();
                    tran1.Commit();
                } finally {
                    tran2.Dispose();
                    tran1.Dispose();
                }
            }

            // Empty subfolders of the song folder are removed after both commits.
            deleteEmptySubFolder(sl.ctx.GetRealPath2(arg.dev.SongFolder));

            if (seqError.Equals(true)) {
                return false;
            }
        } finally {
            // Runs on every exit, including cancels and exceptions: stores the device's song row
            // count and SUM(FILE_SIZE) plus one in the target's extended info, saves the device,
            // then disposes the three detached tables.
            TargetExtendInfo extendInfo = getTargetExtendInfo(arg.dev);
            extendInfo.TotalSongCount = USBdb._T_SONG_MASTER.Table.Rows.Count;
            extendInfo.TotalSongFileSize = tableCompute(USBdb._T_SONG_MASTER.Table, "SUM(FILE_SIZE)", string.Empty) + 1;
            setTargetExtendInfo(arg.dev, extendInfo);
            UpdateDevice(arg.dev);

            if (table_targetSongMaster != null) {
                table_targetSongMaster.Dispose();
                table_targetSongMaster = null;
            }
            if (table_targetSongAtt != null) {
                table_targetSongAtt.Dispose();
                table_targetSongAtt = null;
            }
            if (table_targetListSongAdded != null) {
                table_targetListSongAdded.Dispose();
                table_targetListSongAdded = null;
            }
        }
        return true;
    }

    /// <summary>
    /// SyncToTarget の引数
    /// </summary>
    private class SyncToTarget_arg {
        /// <summary>
        /// Shared by SyncToTarget_local, FileCopyLocal and CrossFadeProgress; progressCallback is
        /// replaced by the SafetyCallback wrapper before any of them reads it.
        /// </summary>
        public ITargetDevice dev;
        public ProgressDelegate progressCallback;
    }

    /// <summary>
    /// SyncToTarget の作業状態
    /// </summary>
    private class SyncToTarget_local {
        public SyncToTarget_arg arg;
        public int iTargetID;
        /// <summary>
        /// Created once per sync; FileCopyLocal.createPath resolves paths through it, and retries
        /// refresh it.
        /// </summary>
        public ManagedPathContext ctx;
        /// <summary>
        /// Phase counters advanced by the song, playlist, staging and crossfade steps; each step
        /// clamps nCurrentPhase to nTotalPhase before reporting.
        /// </summary>
        public int nTotalPhase;
        public int nCurrentPhase;

        /// <summary>
        /// Bound to a RowCopyDelegate for both the song-master copy and the song-attribute copy.
        /// </summary>
        public void songRowCopy(DataRow rDst, DataRow rSrc) {
            TableUtilitiy.StandardRowCopy(rDst, rSrc);
        }
    }

    /// <summary>
    /// 曲ファイルコピーのパス
    /// </summary>
    private class FileCopyLocal {
        public SyncToTarget_local _local;
        public SyncToTarget_arg _arg;
        /// <summary>
        /// Inputs set by SyncToTarget before createPath runs; the four path fields after them are
        /// its outputs and are recomputed after a Retry.
        /// </summary>
        public string fromName;
        public string fromFolder;
        public string toName;
        public string toFolder;
        public string fromFolderPath;
        public string fromFilePath;
        public string toFolderPath;
        public string toFilePath;

        /// <summary>
        /// Resolves the source and device paths. The device path is built in the same form as the
        /// stored USB path in SyncToTarget, so an unchanged song compares equal.
        /// </summary>
        public void createPath() {
            fromFolderPath = _local.ctx.GetRealPath(new ManagedFilePath(fromFolder));
            fromFilePath = System.IO.Path.Combine(fromFolderPath, fromName);
            toFolderPath = _local.ctx.GetRealPath(new ManagedFilePath(_arg.dev.TargetFolder.ManagedPath)) + "/" + toFolder;
            // Trimming the end slash keeps an empty toFolder from leaving a trailing separator:
            // root R gives "R/", trimmed to "R", so the file path becomes R, one separator, then
            // the name.
            if (toFolderPath.EndsWith("/")) {
                toFolderPath = toFolderPath.Substring(0, toFolderPath.Length - 1);
            }
            toFolderPath = toFolderPath.Replace('/', System.IO.Path.DirectorySeparatorChar);
            toFilePath = string.Format("{0}{1}{2}", toFolderPath, System.IO.Path.DirectorySeparatorChar, toName);
        }
    }

    /// <summary>
    /// クロスフェード作成の中断フラグ
    /// </summary>
    private class CrossFadeCancel {
        /// <summary>
        /// One instance per sync, shared by every CrossFadeProgress; once set to true it is never
        /// cleared.
        /// </summary>
        public bool crossfadeCancel;
    }

    /// <summary>
    /// クロスフェード作成の進捗
    /// </summary>
    private class CrossFadeProgress {
        public CrossFadeCancel cp;
        public SyncToTarget_local _local;
        public SyncToTarget_arg _arg;
        public CrossFadeFileBuilder builder;
        /// <summary>
        /// Counts this builder's progress events; completed records whether the builder reported
        /// Success.
        /// </summary>
        public int crossfadePhaseCount;
        public bool completed;

        /// <summary>
        /// Each builder progress event is one step in the shared phase counters. A false from the
        /// progress callback sets the shared cancel flag, which the builder reads through
        /// getUserCancel and SyncToTarget checks once the build returns.
        /// </summary>
        public void crossfadeProgress(CrossFadeFileProgressChangedEventArgs e) {
            crossfadePhaseCount++;
            _local.nCurrentPhase++;
            if (_local.nTotalPhase < _local.nCurrentPhase) {
                _local.nCurrentPhase = _local.nTotalPhase;
            }
            if (!_arg.progressCallback(_local.nCurrentPhase, _local.nTotalPhase)) {
                cp.crossfadeCancel = true;
            }
        }

        public void completedWork(CrossFadeFileCompetedEventArgs e) {
            // completed is true only for CrossFadeFileResultCode.Success; SyncToTarget also
            // requires DoWorkForSynchronization to return true before saving the result.
            completed = (e.Result == CrossFadeFileResultCode.Success);
        }

        /// <summary>
        /// Passed to the builder as its MediaConverterPeekUserCancel callback, so a cancel raised
        /// during one progress event is visible to the builder right away.
        /// </summary>
        public bool getUserCancel() {
            return cp.crossfadeCancel;
        }
    }
    }
}

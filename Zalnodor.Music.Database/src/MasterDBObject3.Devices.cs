/*
 * Opens a SQLite music library file and keeps an in-memory set of table accessors, cached device
 * records and a chain of filtered views in step with it. It also maintains device rows and song
 * membership for the master library and for target devices. OpenDatabase must run first: it
 * creates the connection, checks the schema version, fills every table accessor, builds the view
 * chain and caches the device dictionary. AddDevice, DeleteDevice and UpdateDevice later refresh
 * that cache through ReadDevices. Device and song writes mostly run under Lock() inside a
 * transaction, editing DataTable rows and pushing them with each accessor's Update before Commit.
 * Several song-membership changes then raise the filtered-view, artist and album change
 * notifications so listeners see the new state.
 */
using System;
using Zalnodor.Music.Types;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Zalnodor.Utility;
using System.Collections;
using Zalnodor.Music.File;
using System.Drawing;
using System.Data.SQLite;
using System.Runtime.Serialization.Formatters.Soap;

namespace Zalnodor.Music.Database
{
    using File = System.IO.File;
    #region MasterDBObject3
    public partial class MasterDBObject3 : IMasterDatabase2, IUSBDatabase2
    {
        #region IMasterDatabase2 メンバ

        /// <summary>
        /// Loads the database at path, replacing any connection already open, and resets all
        /// selection, search and view state to a fresh baseline. Order matters here. T_DBATT is
        /// validated before anything else is filled. T_TARGET must be filled before the
        /// past-playlist device is considered, because AddDevice checks and writes through
        /// T_TARGET. Throws MusicDatabaseException when the file is missing, cannot be prepared, or
        /// lacks the expected schema version.
        /// </summary>
        public virtual void OpenDatabase(string path)
        {
            using (Lock())
            {
                // 属性を変更してから開く
                try
                {
                    // The read-only flag is cleared on the file itself before the connection is
                    // created. XOR removes just that bit and keeps the other attributes, e.g.
                    // ReadOnly|Archive becomes Archive.
                    FileAttributes fa = File.GetAttributes(path);
                    if ((fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        fa ^= FileAttributes.ReadOnly;
                        File.SetAttributes(path, fa);
                    }
                }
                catch (System.IO.IOException e) when (e is System.IO.FileNotFoundException || e is System.IO.DirectoryNotFoundException)
                {
                    // A missing file or folder is reported as FILE_NOT_EXISTS; any other failure
                    // while reading or changing the attributes becomes FAIL_OPEN below.
                    throw new MusicDatabaseException(_databasePath, MusicDatabaseException.ErrorType.FILE_NOT_EXISTS, e.Message, e);
                }
                catch (Exception e)
                {
                    throw new MusicDatabaseException(_databasePath, MusicDatabaseException.ErrorType.FAIL_OPEN, e.Message, e);
                }

                // The previous connection is disposed and the path cleared before the new one is
                // made, so a failure in CreateNewConnection leaves _conn null and _databasePath
                // empty.
                if (_conn != null)
                {
                    _conn.Dispose();
                    _conn = null;
                    _databasePath = "";
                }
                _conn = TableUtilitiy.CreateNewConnection(path);
                _databasePath = path;

                if (!TableUtilitiy.TableExists(_conn, "T_DBATT"))
                {
                    throw new MusicDatabaseException(path, MusicDatabaseException.ErrorType.SCHEMA_ERROR, "T_DBATT not found.");
                }
                T_DBATT.Connection = _conn;
                T_DBATT.Fill();
                // The schema-version record is the row with ATT_ID 1 and ATT_SUB_ID 1. Its
                // STR_VALUE1 must equal _CurrentSchemaVersion exactly, otherwise opening stops
                // with SCHEMA_ERROR.
                T_DBATT.Table.DefaultView.RowFilter = "ATT_ID=1 and ATT_SUB_ID=1";
                try
                {
                    if (1 > T_DBATT.Table.DefaultView.Count)
                    {
                        throw new MusicDatabaseException(path, MusicDatabaseException.ErrorType.SCHEMA_ERROR, "Schema version record not found.");
                    }
                    if ((string)T_DBATT.Table.DefaultView[0]["STR_VALUE1"] != _CurrentSchemaVersion)
                    {
                        throw new MusicDatabaseException(path, MusicDatabaseException.ErrorType.SCHEMA_ERROR, "Invalid Schema Version");
                    }
                }
                finally
                {
                    // The filter is cleared in finally so the shared DefaultView of T_DBATT is
                    // left unfiltered even when the version check throws.
                    T_DBATT.Table.DefaultView.RowFilter = "";
                }

                //機器情報を読み込む
                T_TARGET.Connection = _conn;
                T_TARGET.Fill();

                // Only the file name is lowercased and compared, so "MusicLib.DB" in any folder
                // counts as musiclib.db and skips both the past-playlist device and the preset
                // playlists further down.
                if ((System.IO.Path.GetFileName(path)).ToLower() != "musiclib.db")
                {
                    //いろいろ作成
                    string strVolumeSerialNo = @"<#" + string.Format("{0:x8}", Zalnodor.Utility.FileUtil.GenVolumeSerial()) + ">";
                    // The device folder is a token built from a generated volume serial formatted
                    // as eight lowercase hex digits, e.g. a serial of 0x1A2B gives "<#00001a2b>".
                    ITargetDevice device =
                        StandardTargetDevice.CreateUSBDevice(
                        Properties.Resources.String_PastPlaylist
                        , new ManagedFilePath(strVolumeSerialNo)
                        , 0
                        , PictureContents.FromImage(Properties.Resources.pastlist01)
                        , FileMask.Empty);
                    device.TargetKind = TargetKind.USB;
                    // AddDevice runs only when updateDataForSOLBETOR2 returns true for this device's
                    // ID, so this device is not added on every open.
                    if (updateDataForSOLBETOR2(device.TargetID))
                    {
                        AddDevice(device);
                    }
                }

                //マスタ曲配列を読み込む
                _T_SONG_MASTER.Connection = _conn;
                _T_SONG_MASTER.Fill();

                //曲属性を読み込む
                T_SONGATT.Connection = _conn;
                T_SONGATT.Fill();

                //プレイリストを読み込む
                T_PLAYLIST.Connection = _conn;
                T_PLAYLIST.Fill();

                //プレイリスト内順序を読み込む
                T_PLAYLIST_SONG.Connection = _conn;
                T_PLAYLIST_SONG.Fill();

                //画像情報を設定
                T_PICT.Connection = _conn;
                T_PICT.Fill();

                //ウォッチフォルダを設定
                T_WATCHFOLDER.Connection = _conn;
                T_WATCHFOLDER.Fill();

                // プレイリスト属性を読み込む
                T_PLAYLISTATT.Connection = _conn;
                T_PLAYLISTATT.Fill();

                // Same file-name test as above. For any other database, eight smart playlists are
                // added under TARGET_ID 0, and this runs only after T_PLAYLIST and T_PLAYLISTATT
                // have been filled.
                if ((System.IO.Path.GetFileName(path)).ToLower() != "musiclib.db")
                {
                    //初期プレイリストを作る
                    DataTable t_playlist = T_PLAYLIST.Table;
                    DataTable t_playlistatt = T_PLAYLISTATT.Table;

                    // One SmartPlaylistProperty is reused for all eight playlists: a single rule
                    // on AnalyzedResult with Equal, no limit and no sort. Only Rules[0].Value
                    // changes per pass, and it is serialized right after being set, so each stored
                    // string carries its own value.
                    SmartPlaylistProperty spp = new SmartPlaylistProperty();
                    spp.Rules.Add(new SmartPlaylistRuleRecord());
                    spp.SortOrder = SmartPlaylistSortOrderType.None;
                    spp.ExceedLimit = false;
                    spp.LimitType = SmartPlaylistLimitType.None;
                    spp.LimitValue = 0;
                    spp.AutoUpdate = true;
                    spp.Rules[0].UseCondition = true;
                    spp.Rules[0].Target = SmartPlaylistTarget.AnalyzedResult;
                    spp.Rules[0].Operator = SmartPlaylistOperatorType.Equal;

                    // keywordcodes, playlistids and keywords are parallel arrays read by the same
                    // index, so entry i of each belongs to one playlist. They must keep the same
                    // length and order, since the loop runs over playlistids.Length.
                    string[] keywordcodes = new string[] {
                        SmartPlaylistSelectableValue.Picnic.ToString()
                        ,SmartPlaylistSelectableValue.Pirty.ToString()
                        ,SmartPlaylistSelectableValue.Pop.ToString()
                        , SmartPlaylistSelectableValue.Melancholy.ToString()
                        , SmartPlaylistSelectableValue.Comfort.ToString()
                        , SmartPlaylistSelectableValue.HighSpeed.ToString()
                        , SmartPlaylistSelectableValue.SlowSpeed.ToString()
                        , SmartPlaylistSelectableValue.Hard.ToString()
                    };
                    string[] playlistids = new string[] {
                        "13277d3f-fbe8-4158-9907-da61c85b99d9"
                        ,"b5ff37ef-da91-4451-b3ba-05449a3c2cc0"
                        ,"09205891-76e4-4451-ab91-30c9410f3208"
                        , "2326dea7-c25b-4f4c-a206-d1f041a6e2f9"
                        , "d0999564-6816-42e3-9a1a-24666cdb810b"
                        , "20857e18-95b0-46b3-be98-536253db0670"
                        , "f10b1d0c-3da8-4188-994b-f41cae4996e0"
                        , "42bb1957-233e-4ff3-a617-8d6c592a3d48"
                    };
                    string[] keywords = new string[] {
                        Properties.Resources.String_Keyword_Picnic
                        , Properties.Resources.String_Keyword_Party
                        , Properties.Resources.String_Keyword_Pop
                        , Properties.Resources.String_Keyword_Melancholy
                        , Properties.Resources.String_Keyword_Comfort
                        , Properties.Resources.String_Keyword_HighSpeed
                        , Properties.Resources.String_Keyword_SlowSpeed
                        , Properties.Resources.String_Keyword_Hard
                    };
                    for (int i = 0; i < playlistids.Length; i++)
                    {
                        string playlistid = playlistids[i];
                        string keyword = keywords[i];
                        string keywordcode = keywordcodes[i];

                        DataRow row = t_playlist.NewRow();
                        row["TARGET_ID"] = 0;
                        row["PLAYLIST_ID"] = playlistid;
                        row["PLAYLIST_NAME"] = keyword;
                        row["SYNC_ACTION"] = 0;
                        row["CREATED"]
                            = row["MODIFIED"]
                            = TableUtilitiy.CurrentDateTimeStr();
                        row["SYNCHRONIZED"] = "";
                        t_playlist.Rows.Add(row);
                        // AcceptChanges marks the new row Unchanged, so it is not left as a
                        // pending insert in the loaded table. The preset playlists are built again
                        // in memory on each open of such a file.
                        row.AcceptChanges();

                        spp.Rules[0].Value = keywordcode;
                        string spp_str = SmartPlaylistFunction.ToString(spp);
                        //プレイリスト属性を設定
                        row = t_playlistatt.NewRow();
                        row["TARGET_ID"] = 0;
                        row["PLAYLIST_ID"] = playlistid;
                        // The attribute row with ATT_ID 2002 and ATT_SUB_ID 1 holds the serialized
                        // smart-playlist definition in STR_VALUE1. It is keyed by the same
                        // TARGET_ID and PLAYLIST_ID as the playlist row.
                        row["ATT_ID"] = 2002;
                        row["ATT_SUB_ID"] = 1;
                        row["INT_VALUE1"] = 1;
                        row["STR_VALUE1"] = spp_str;
                        row["CREATED"]
                            = row["MODIFIED"]
                            = TableUtilitiy.CurrentDateTimeStr();
                        t_playlistatt.Rows.Add(row);
                        row.AcceptChanges();
                    }
                }

                //テーブルアクセス器を初期化
                _T_SONG_MASTER.TableDirect.SetAllExpression();
                // Expressions are set on the song, playlist-song and playlist tables only after
                // every fill. AddSong_NoEvent and DeleteSongs clear the song table's expressions
                // again before changing its rows.
                T_PLAYLIST_SONG.TableDirect.SetAllExpression();
                T_PLAYLIST.TableDirect.SetAllExpression();

                // 初期状態の設定
                _currentPlaylist = "";

                //機器情報の準備
                _targetDevices = ReadDevices();
                _currentTergetID = 0;
                _targetPlaylistNames = new List<string>();
                _currentTargetPlaylist = "";

                // The first key yielded by the device dictionary becomes the current target and
                // its playlists are loaded. With no devices, the target ID stays 0 and the
                // playlist list stays empty.
                foreach (uint targetId in _targetDevices.Keys)
                {
                    _currentTergetID = targetId;
                    _targetPlaylistNames = readPlaylists(targetId);
                    break;
                }

                _bTargetSelected = false;
                _searchKeyword = "";
                _searchColumn = SearchColumn.ALL;
                _selectedArtistNames = EMPTY_STRINGS;
                _selectedAlbumNames = EMPTY_STRINGS;

                // フィルタ済みテーブルは、_selectedPlaylistNameによって作成されるViewの結合なので、
                // _selectedPlaylistNameの情報から必要な元のテーブルを逆算することは困難
                // ユニオンするViewの数が一定しないという問題もある
                // そのため、フィルタ済みテーブルを、この段階でリフレッシュする
                // containerSelectView
                _containerSelectView.Table = _T_SONG_MASTER.Table;
                // The chain is assigned from the song table outward: _containerSelectView over the
                // song master, _limitedContainerTable over that view, then _finalFilteredView over
                // the limited table. Each stage reads the one before it.
                _containerSelectView.RowFilter = string.Empty;
                _containerSelectView.Sort = "ARTIST_NAME, ALBUM_NAME, ALBUM_TRACK";
                // limitedContainerTable
                // LimitOperationを強制的にnullにする必要がある
                _limitedContainerTable.LimitOperation = null;
                // LimitOperationをnullにしてからViewを設定しないといけない
                _limitedContainerTable.View = _containerSelectView;
                // finalFilteredView
                _finalFilteredView.Table = _limitedContainerTable;
                _finalFilteredView.RowFilter = filterString(false, false);
                _finalFilteredView.Sort = string.Empty;

                // SelectTargetPlaylist("") runs through safeInvoke only when the current target
                // has playlists. The change notifications and the artist and album refills below
                // run in either case.
                if (0 < _targetPlaylistNames.Count)
                {
                    safeInvoke(delegate
                    {
                        SelectTargetPlaylist("");
                    }
                    );
                    // 通常はこの状態で、SelectTergetPlaylistを呼ぶので、_statusをOPENEDにする必要はない
                }
                // CHANGE_FILTERED_VIEWを発火する
                fireChangeFilteredView();
                // Each list is refilled before its change event is raised through safeInvoke.
                fillArtist();
                safeInvoke(fireChangeArtist);
                fillAlbum();
                safeInvoke(fireChangeAlbum);

                // スレッドの管理をする
                __tOpenedThread = System.Threading.Thread.CurrentThread;
            }
        }

        /// <summary>
        /// Runs SQLite's VACUUM on _conn, which rewrites the database file to reclaim unused space,
        /// so OpenDatabase must have created the connection first. SQLite rejects VACUUM while a
        /// transaction is open on the connection, so this must not be called from inside the
        /// transactional methods here.
        /// </summary>
        public void Vacuum()
        {
            using (DbCommand dbcmd = _conn.CreateCommand())
            {
                dbcmd.Connection = _conn;
                dbcmd.CommandText = "VACUUM;";
                bool opened = false;
                // The connection is opened only for the VACUUM and closed after it; opened is always
                // true here, so the close runs whenever ExecuteNonQuery does not throw.
                _conn.Open();
                opened = true;
                dbcmd.ExecuteNonQuery();
                if (opened) _conn.Close();
            }
        }

        /// <summary>
        /// Inserts one T_TARGET row for device inside a transaction and refreshes the cached device
        /// dictionary before committing. TARGET_FOLDER must be unique: a row already holding the
        /// same managed path makes it throw FOUND_DUPLICATE and insert nothing. TARGET_CLASS stores
        /// the assembly-qualified type name so ReadDevices can rebuild the same device class.
        /// </summary>
        public virtual void AddDevice(ITargetDevice device)
        {
            using (Lock())
            using (IDbTransaction dbt = BeginTrans())
            {
                // Table系
                DataTable t_target = T_TARGET.Table;

                // View系
                DataView sortApproved = t_target.DefaultView;

                // 曲の表示条件を保存
                using (TableUtilitiy.SaveViewParam(sortApproved))
                {
                    // データベースへ反映
                    sortApproved.Sort = "TARGET_ID";

                    // 検索 製品仕向けが被るものは存在してはならない
                    sortApproved.RowFilter = "TARGET_FOLDER" + "='" + TableUtilitiy.dbEsc(device.TargetFolder.ManagedPath, false) + "'";
                    if (sortApproved.Count > 0)
                        throw new MusicRecordException(_databasePath
                            , t_target.TableName
                            , MusicRecordException.ErrorType.FOUND_DUPLICATE
                            , "TARGET_FOLDER" + "='" + device.TargetFolder + "'" + " always exists.");
                    sortApproved.RowFilter = "";

                    string dateTimeStr = TableUtilitiy.CurrentDateTimeStr();

                    DataRow row = t_target.NewRow();
                    // TargetID is stored as int; ReadDevices unboxes it as int and converts it
                    // back to uint.
                    row["TARGET_ID"] = (int)device.TargetID;
                    row["TARGET_KIND"] = device.TargetKind;
                    row["TARGET_FOLDER"] = device.TargetFolder.ManagedPath;
                    // A device without an icon stores DBNull, which ReadDevices turns back into a
                    // null Icon.
                    row["ICON_IMAGE"] = device.Icon != null ? (object)device.Icon.Bytes : DBNull.Value;
                    row["TARGET_NAME"] = device.TargetName;
                    row["TARGET_SIZE"] = device.TargetSize;
                    row["TARGET_PLAYER"] = device.TargetPlayer;
                    row["TARGET_CLASS"] = device.GetType().AssemblyQualifiedName;
                    row["EXTEND_PROPERTY"] = device.ExtendProperty;
                    row["CREATED"] = dateTimeStr;
                    row["MODIFIED"] = dateTimeStr;
                    t_target.Rows.Add(row);
                    T_TARGET.Update();
                }

                // The cache is rebuilt from T_TARGET's in-memory rows, which already hold the new
                // row, so TargetDevices shows it once the method returns.
                _targetDevices = ReadDevices();

                // コミット
                dbt.Commit();
            }
        }

        /// <summary>
        /// Removes a device and everything filed under its TARGET_ID: the T_TARGET row, its
        /// playlist-song rows, its playlists and its playlist attributes. Each table is pushed with
        /// Update before the single Commit. Throws NOT_FOUND if no T_TARGET row has that ID.
        /// </summary>
        public virtual void DeleteDevice(ITargetDevice device)
        {
            using (Lock())
            using (IDbTransaction dbt = BeginTrans())
            {
                DataTable t_target = T_TARGET.Table;

                // 曲の表示条件を保存
                DataView sortApproved = t_target.DefaultView;
                using (TableUtilitiy.SaveViewParam(sortApproved))
                {
                    // データベースへ反映
                    sortApproved.Sort = "TARGET_ID";

                    // 検索
                    sortApproved.RowFilter =
                        "TARGET_ID" + "='" + (int)device.TargetID + "'";
                    if (sortApproved.Count < 1)
                        throw new MusicRecordException(_databasePath
                            , t_target.TableName
                            , MusicRecordException.ErrorType.NOT_FOUND
                            , "TARGET_ID" + "='" + (int)device.TargetID + "' not found.");
                    for (int i = 0; i < sortApproved.Count; i++)
                    {
                        sortApproved[i].Delete();
                    }
                    T_TARGET.Update();
                }

                // プレイリスト順を削除する
                DataView dv = new DataView();
                dv.Table = T_PLAYLIST_SONG.Table;
                dv.RowFilter = "TARGET_ID" + "=" + (int)device.TargetID;
                // Walking from the last index down keeps each remaining index valid as deleted
                // rows drop out of the view.
                for (int iRow = dv.Count - 1; 0 <= iRow; iRow--)
                {
                    dv[iRow].Delete();
                }
                T_PLAYLIST_SONG.Update();
                // プレイリスト表を削除する
                dv.Table = T_PLAYLIST.Table;
                dv.RowFilter = "TARGET_ID" + "=" + (int)device.TargetID;
                for (int iRow = dv.Count - 1; 0 <= iRow; iRow--)
                {
                    dv[iRow].Delete();
                }
                T_PLAYLIST.Update();
                // プレイリスト属性表を削除する
                DataRowView playlistAtt;
                string fileName;
                dv.Table = T_PLAYLISTATT.Table;
                dv.RowFilter = "TARGET_ID" + "=" + (int)device.TargetID;
                for (int iRow = dv.Count - 1; 0 <= iRow; iRow--)
                {
                    playlistAtt = dv[iRow];
                    // Attribute rows with ATT_ID 2001 and ATT_SUB_ID 1 hold a file path in
                    // STR_VALUE1. That file and the same name with an .xtl extension are removed
                    // when present, e.g. "lists\a.m3u" also removes "lists\a.xtl". These file
                    // deletions happen at once and are not part of the database transaction.
                    if ((int)playlistAtt["ATT_ID"] == 2001 &&
                        (int)playlistAtt["ATT_SUB_ID"] == 1)
                    {
                        fileName = (string)playlistAtt["STR_VALUE1"];
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        if (File.Exists(Path.ChangeExtension(fileName, "xtl")))
                        {
                            File.Delete(Path.ChangeExtension(fileName, "xtl"));
                        }
                    }
                    dv[iRow].Delete();
                }
                T_PLAYLISTATT.Update();


                _targetDevices = ReadDevices();

                // コミット
                dbt.Commit();
            }
        }

        /// <summary>
        /// Builds a fresh dictionary keyed by TargetID from T_TARGET's in-memory rows, visited in
        /// TARGET_KIND then TARGET_NAME order. Each device object is created from the stored
        /// TARGET_CLASS name with Activator.CreateInstance, which needs a public parameterless
        /// constructor. Rows whose type cannot be resolved, or that do not implement ITargetDevice,
        /// are skipped without error. The remaining columns are then copied onto the new object.
        /// </summary>
        public virtual ITargetDictionary ReadDevices()
        {
            using (Lock())
            {
                ITargetDictionary devices = new TargetDictionary();

                DataView sort = T_TARGET.Table.DefaultView;
                using (TableUtilitiy.SaveViewParam(sort))
                {
                    sort.Sort = string.Format("{0}, {1}", "TARGET_KIND", "TARGET_NAME");
                    for (int i = 0; i < sort.Count; i++)
                    {
                        DataRowView row = (DataRowView)sort[i];

                        string clsname = (string)row["TARGET_CLASS"];
                        Type cls = Type.GetType(clsname);
                        if (cls != null)
                        {
                            ITargetDevice device = Activator.CreateInstance(cls) as ITargetDevice;
                            if (device != null)
                            {
                                // TARGET_ID and TARGET_SIZE are unboxed as int first, because a
                                // boxed int cannot be unboxed directly as uint, and then
                                // converted.
                                device.TargetID = (uint)(int)row["TARGET_ID"];
                                device.TargetKind = (TargetKind)(int)row["TARGET_KIND"];
                                device.TargetFolder = new ManagedFilePath((string)row["TARGET_FOLDER"]);
                                if (row["ICON_IMAGE"] != null && row["ICON_IMAGE"] != DBNull.Value)
                                {
                                    device.Icon = new PictureContents((byte[])row["ICON_IMAGE"]);
                                }
                                else
                                {
                                    device.Icon = null;
                                }
                                device.TargetName = (string)row["TARGET_NAME"];
                                device.TargetSize = (uint)(int)row["TARGET_SIZE"];
                                device.TargetPlayer = (string)row["TARGET_PLAYER"];
                                device.ExtendProperty = (string)row["EXTEND_PROPERTY"];
                                devices.Add(device.TargetID, device);
                            }
                        }
                    }
                }


                return devices;
            }
        }

        /// <summary>
        /// Returns the dictionary cached by OpenDatabase and the device write methods rather than
        /// reading T_TARGET again. Callers get the same instance until the next refresh replaces
        /// the field.
        /// </summary>
        public virtual ITargetDictionary TargetDevices
        {
            get
            {
                using (Lock())
                {
                    return _targetDevices;
                }
            }
        }

        /// <summary>
        /// Reports whether AddDevice would accept device: false when T_TARGET already has a row
        /// with the same TARGET_FOLDER, true otherwise. It filters its own DataView, so the
        /// DefaultView's sort and filter are left unchanged.
        /// </summary>
        public virtual bool TestAddDevice(ITargetDevice device)
        {
            bool ret = true;

            DataTable t_target = T_TARGET.Table;

            using (DataView dv = new DataView())
            {
                dv.Table = t_target;
                dv.RowFilter = "TARGET_FOLDER" + "='" + TableUtilitiy.dbEsc(device.TargetFolder.ManagedPath, false) + "'";
                if (dv.Count > 0) ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Overwrites every stored column of the T_TARGET row matching device.TargetID except
        /// CREATED, stamps MODIFIED, and reloads the cached device dictionary before committing.
        /// Throws NOT_FOUND when no row has that ID, and only the first matching row is edited.
        /// Unlike AddDevice, no TARGET_FOLDER duplicate check is made.
        /// </summary>
        public virtual void UpdateDevice(ITargetDevice device)
        {
            // トランザクションを開始
            using (Lock())
            using (IDbTransaction dbt = BeginTrans())
            {
                DataTable t_target = T_TARGET.Table;

                // 曲の表示条件を保存
                DataView sortApproved = t_target.DefaultView;
                using (TableUtilitiy.SaveViewParam(sortApproved))
                {
                    // データベースへ反映
                    sortApproved.Sort = "TARGET_ID";

                    // 検索
                    sortApproved.RowFilter =
                        "TARGET_ID" + "='" + (int)device.TargetID + "'";
                    if (sortApproved.Count < 1)
                        throw new MusicRecordException(_databasePath
                            , t_target.TableName
                            , MusicRecordException.ErrorType.NOT_FOUND
                            , "TARGET_ID" + "='" + (int)device.TargetID + "' not found.");

                    string dateTimeStr = TableUtilitiy.CurrentDateTimeStr();

                    DataRowView row = sortApproved[0];
                    row.BeginEdit();
                    row["TARGET_ID"] = (int)device.TargetID;
                    row["TARGET_KIND"] = device.TargetKind;
                    row["TARGET_FOLDER"] = device.TargetFolder.ManagedPath;
                    row["ICON_IMAGE"] = device.Icon != null ? (object)device.Icon.Bytes : DBNull.Value;
                    row["TARGET_NAME"] = device.TargetName;
                    row["TARGET_SIZE"] = device.TargetSize;
                    row["TARGET_PLAYER"] = device.TargetPlayer;
                    row["TARGET_CLASS"] = device.GetType().AssemblyQualifiedName;
                    row["EXTEND_PROPERTY"] = device.ExtendProperty;
                    row["MODIFIED"] = dateTimeStr;
                    row.EndEdit();
                    T_TARGET.Update();
                }

                _targetDevices = ReadDevices();


                // コミット
                dbt.Commit();
            }
        }

        /// <summary>
        /// Adds or overwrites one song in the master library (targetID 0) and returns its SONG_ID;
        /// any other target ID returns "". An existing song is overwritten only when callback
        /// returns true, and then only through updateSongsCore. A new song gets its row, its
        /// SONGATT attributes and its picture in one transaction. No change notifications are
        /// raised here.
        /// </summary>
        public string AddSong_NoEvent(uint targetID, ISongInfo song, OverWriteConfirmDelegate callback)
        {
            // Before any early return, the final filtered view is detached from its table and the
            // song table's expressions are cleared. OpenDatabase's SetAllExpression call is what
            // sets them again.
            _finalFilteredView.Table = null;
            if (_T_SONG_MASTER.TableDirect._bSetExpression)
            {
                _T_SONG_MASTER.TableDirect.ClearAllExpression();
            }

            if (targetID != 0)
            {
                return "";
            }

            //既に存在していれば、ブレーク
            ISongInfo si = FindSongByID(targetID, song.SONG_ID);
            if (si != null)
            {
                // A false answer from callback keeps the stored song unchanged and returns "".
                if (!callback(si, song))
                {
                    return "";
                }
                using (Lock())
                {
                    updateSongsCore(new string[] { song.SONG_ID }
                        , UpdateSongsMask.ALL, song, true);
                }
                return song.SONG_ID;
            }

            using (Lock())
            using (IDbTransaction dbt = BeginTrans())
            {
                DataTable song_t = _T_SONG_MASTER.Table;

                DataView song_dv = getSongDataViewForFind();
                int idx = findSongByID(song.SONG_ID);

                DataRow playlistrow = null;
                // A negative index from findSongByID means no row with this SONG_ID exists, so a
                // new row is created.
                if (idx < 0)
                {
                    playlistrow = song_t.NewRow();
                }
                else
                {
                    playlistrow = song_dv[0].Row;
                }

                songToRow(playlistrow, UpdateSongsMask.ALL, song);

                // 値を挿入
                playlistrow["MODIFIED"]
                    = playlistrow["CREATED"]
                    = TableUtilitiy.CurrentDateTimeStr();
                // CREATED and MODIFIED receive the same timestamp, and TARGET_ID is stored as int.
                playlistrow["TARGET_ID"] = (int)targetID;
                playlistrow["SONG_ID"] = song.SONG_ID;
                song_t.Rows.Add(playlistrow);
                _T_SONG_MASTER.Update();

                // 子要素を挿入
                foreach (SongAttribute pa in song.SONGATT)
                {
                    // Each SongAttribute is written through setSongAttCore within the same
                    // transaction as the song row.
                    setSongAttCore(song.SONG_ID, pa.ATT_ID, pa.ATT_SUB_ID, pa.INT_VALUE, pa.STR_VALUE);
                }

                addPicture(song.PICT_ID);

                // コミット
                dbt.Commit();
            }
            return song.SONG_ID;
        }

        /// <summary>
        /// Appends songIDs to the target's default container list and writes the whole list back
        /// with replacePlaylistSongCore in one transaction. Existing order is kept, and any ID
        /// already present or repeated in the request is skipped. Example: existing [a, b] plus
        /// request [b, c, c] gives [a, b, c]. Notifications fire only when a target is selected
        /// with no target playlist chosen. The method returns true in every case.
        /// </summary>
        public virtual bool CopyMasterSongsToTarget(uint targetID
            , IList<string> songIDs
            , ProgressDelegate callback)
        {
            bool ret = true;

            using (Lock())
            {
                IList<string> songids = readPlaylistSongCore(targetID, Const.GetDefaultContainerID(targetID));
                // The dictionary serves only as a set of IDs already placed in songids.
                Dictionary<string, string> hash = new Dictionary<string, string>();
                foreach (string songid in songids)
                {
                    if (!hash.ContainsKey(songid))
                    {
                        hash.Add(songid, songid);
                    }
                }
                foreach (string songid in songIDs)
                {
                    if (!hash.ContainsKey(songid))
                    {
                        hash.Add(songid, songid);
                        songids.Add(songid);
                    }
                }

                using (IDbTransaction dbt = BeginTrans())
                {
                    replacePlaylistSongCore(targetID, Const.GetDefaultContainerID(targetID), songids, callback);
                    dbt.Commit();
                }

            }

            if (_bTargetSelected && _currentTargetPlaylist == string.Empty)
            {
                fireChangeFilteredView();
                fillArtist();
                safeInvoke(fireChangeArtist);
                fillAlbum();
                safeInvoke(fireChangeAlbum);
            }
            return ret;
        }

        /// <summary>
        /// Returns a detached copy of the whole song master table, sorted by artist, album, track
        /// and file name. A temporary DataView is used so the shared views keep their own sort.
        /// Changes to the copy do not reach the database.
        /// </summary>
        public DataTable CopySongTable(uint targetID)
        {
            using (DataView dv = new DataView())
            {
                dv.Table = _T_SONG_MASTER.Table;
                dv.Sort = "ARTIST_NAME, ALBUM_NAME, ALBUM_TRACK, FILE_NAME";
                return dv.ToTable();
            }
        }

        /// <summary>
        /// For a non-zero targetID, only the songs' T_PLAYLIST_SONG rows under that target are
        /// removed, and the master songs stay. For targetID 0, the songs are deleted from the
        /// master table along with their attributes, every playlist-song row naming them, and
        /// pictures left unused. callback receives progress counts and can stop the work early,
        /// which makes the result false.
        /// </summary>
        public bool DeleteSongs(uint targetID
            , IList<string> songIDs
            , ProgressDelegate callback)
        {
            if (targetID != 0)
            {
                bool owMode = true;

                List<DataRow> target_rows = new List<DataRow>();
                using (Lock())
                {
                    using (DataView song_dv = new DataView())
                    {
                        song_dv.Table = T_PLAYLIST_SONG.Table;
                        song_dv.Sort = "TARGET_ID, SONG_ID";
                        foreach (string songid in songIDs)
                        {
                            // FindRows on the (TARGET_ID, SONG_ID) sort returns every row for that
                            // song in any of the target's playlists. Rows are gathered first and
                            // deleted afterwards, so deleting does not disturb the view being
                            // searched.
                            DataRowView[] drvs
                                = song_dv.FindRows(new object[] { (int)targetID, songid });
                            foreach (DataRowView drv in drvs)
                            {
                                target_rows.Add(drv.Row);
                            }
                        }
                    }
                    foreach (DataRow row in LoopContext.Counter(target_rows))
                    {
                        // callback gets the running count and the total before each deletion.
                        // Returning false stops the loop, keeps the remaining rows and makes the
                        // method return false. Rows already deleted are still saved by the Update
                        // below.
                        if (callback != null)
                        {
                            if (!callback(LoopContext.Count, target_rows.Count))
                            {
                                owMode = false;
                                break;
                            }
                        }
                        row.Delete();
                    }

                    if (0 < target_rows.Count)
                    {
                        using (IDbTransaction dbt = BeginTrans())
                        {
                            T_PLAYLIST_SONG.Update();
                            dbt.Commit();
                        }
                    }
                }

                // When the target's whole list is shown, RefreshView is used instead of the
                // separate notifications below.
                if (this.IsTargetSelected && this.TargetPlaylistName == string.Empty)
                {
                    RefreshView();
                    return owMode;
                }
                fireChangeFilteredView();
                fillArtist();
                safeInvoke(fireChangeArtist);
                fillAlbum();
                safeInvoke(fireChangeAlbum);
                return owMode;
            }



            //曲を削除する
            try
            {
                int total_count = songIDs.Count;
                int deleted_count = 0;

                Dictionary<string, string> picids
                    = new Dictionary<string, string>();
                using (Lock())
                {
                    // As in AddSong_NoEvent, the filtered view is detached and the song
                    // expressions are cleared before any master rows change.
                    _finalFilteredView.Table = null;
                    if (_T_SONG_MASTER.TableDirect._bSetExpression)
                    {
                        _T_SONG_MASTER.TableDirect.ClearAllExpression();
                    }
                    using (IDbTransaction dbt = BeginTrans())
                    {
                        ITableAccessor song_t = _T_SONG_MASTER;
                        DataView song_dv = new DataView();
                        song_dv.Table = song_t.Table;
                        song_dv.Sort = "SONG_ID";

                        DataView playlist_dv = new DataView();
                        playlist_dv.Table = T_PLAYLIST_SONG.Table;
                        playlist_dv.Sort = "SONG_ID";

                        DataView songatt_dv = new DataView();
                        songatt_dv.Table = T_SONGATT.Table;
                        songatt_dv.Sort = "SONG_ID";

                        foreach (string songid in songIDs)
                        {
                            // Find gives the index of a row with this SONG_ID. Each deleted row
                            // leaves the view, so the loop keeps reading the same index until the
                            // row there has another ID or the view ends.
                            int start_idx = song_dv.Find(songid);
                            while (0 <= start_idx && start_idx < song_dv.Count)
                            {
                                DataRowView song_drv = song_dv[start_idx];
                                if ((string)song_drv["SONG_ID"] != songid)
                                {
                                    break;
                                }
                                // Each non-empty picture ID is collected once and handed to
                                // deleteNoUsePicture only after the song, attribute and
                                // playlist-song tables have been updated.
                                string pictid = (string)song_drv["PICT_ID"];
                                if (pictid != "" && !picids.ContainsKey(pictid))
                                {
                                    picids.Add(pictid, pictid);
                                }
                                song_drv.Delete();
                            }
                            int song_att_idx = songatt_dv.Find(songid);
                            while (0 <= song_att_idx && song_att_idx < songatt_dv.Count)
                            {
                                if ((string)songatt_dv[song_att_idx]["SONG_ID"] != songid)
                                {
                                    break;
                                }
                                songatt_dv.Delete(song_att_idx);
                            }
                            // playlist_dv is sorted by SONG_ID alone, so this song's rows are
                            // removed under every target and playlist.
                            int pl_si_id = playlist_dv.Find(songid);
                            while (0 <= pl_si_id && pl_si_id < playlist_dv.Count)
                            {
                                if ((string)playlist_dv[pl_si_id]["SONG_ID"] != songid)
                                {
                                    break;
                                }
                                playlist_dv.Delete(pl_si_id);
                            }

                            // The counter rises before callback is asked, so stopping on the last
                            // ID still counts it. With 5 IDs, stopping after the third gives 3 < 5
                            // and returns false, while stopping on the fifth returns true.
                            deleted_count++;
                            if (callback != null)
                            {
                                if (!callback(deleted_count, total_count))
                                {
                                    break;
                                }
                            }
                        }

                        song_t.Update();
                        T_SONGATT.Update();
                        T_PLAYLIST_SONG.Update();

                        foreach (string picid in picids.Keys)
                        {
                            deleteNoUsePicture(picid);
                        }

                        dbt.Commit();
                    }

                }

                fireChangeFilteredView();
                fillArtist();
                safeInvoke(fireChangeArtist);
                fillAlbum();
                safeInvoke(fireChangeAlbum);

                return (total_count <= deleted_count);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Removes the given song IDs from the target's default container list, keeps the order of
        /// the rest, and writes the list back through replacePlaylistSongCore; master songs are not
        /// deleted. Example: list [a, b, c, b] with songIDs [b] becomes [a, c].
        /// </summary>
        public void DeleteSpecifiedSongWhichIsNotPlaylist(uint targetID
            , IList<string> songIDs
            , ProgressDelegate callback)
        {
            Dictionary<string, string> hash = new Dictionary<string, string>();
            foreach (string sid in songIDs)
            {
                if (!hash.ContainsKey(sid))
                {
                    hash.Add(sid, sid);
                }
            }

            IList<string> target_songids = readPlaylistSongCore(targetID, Const.GetDefaultContainerID(targetID));
            // Walking backward lets RemoveAt drop an entry without shifting the entries still to
            // be checked.
            for (int i = target_songids.Count - 1; 0 <= i; i--)
            {
                if (hash.ContainsKey(target_songids[i]))
                {
                    target_songids.RemoveAt(i);
                }
            }

            replacePlaylistSongCore(targetID, Const.GetDefaultContainerID(targetID), target_songids, callback);

            // As in CopyMasterSongsToTarget, views refresh only when a target is selected and no
            // target playlist is chosen.
            if (_bTargetSelected && _currentTargetPlaylist == string.Empty)
            {
                fireChangeFilteredView();
                fillArtist();
                safeInvoke(fireChangeArtist);
                fillAlbum();
                safeInvoke(fireChangeAlbum);
            }
        }

        #endregion
    }

    #endregion

}

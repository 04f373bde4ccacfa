/*
 * Keeps the selection state of a music database and turns it into DataViews: the local or
 * target-device playlist, the search column and keyword, and the chosen artists and albums. A
 * setter changes its field under Lock(). setupContainerView or setupTargetAllSongsView then points
 * _containerSelectView at playlist-only rows and attaches it to _limitedContainerTable with any
 * smart-playlist limit. fireChangeFilteredView binds _finalFilteredView to that table with the
 * artist, album and search filter, after which the artist and album lists are refilled and their
 * events raised. _bTargetSelected picks which playlist drives the view, and watch-folder storage
 * and device cleanup follow.
 */
using System;
using System.Threading;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using Zalnodor.Music.Database.DataTables;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Zalnodor.Utility;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;
using System.Drawing.Imaging;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Soap;

namespace Zalnodor.Music.Database
{
    /// <summary>
    /// データベースファイルへの作業を行うライブラリ。
    /// </summary>
    public partial class MasterDBObject3 : IMasterDatabase2, IUSBDatabase2, IMasterDatabaseBase, IDisposable
    {
        #region フィールド

        /// <summary>
        /// 現在選択しているターゲット機器のID
        /// </summary>
        protected uint _currentTergetID;
        /// <summary>
        /// ターゲット機器側のプレイリストを選択しているかどうか
        /// </summary>
        protected bool _bTargetSelected;
        #endregion

        #region ターゲット機器設定処理
        /// <summary>
        /// ターゲット機器のプレイリスト名の一覧が変化したときに通知されます。
        /// </summary>
        public event EventHandler ChangeTargetPlaylistNames;

        /// <summary>
        /// 選択しているターゲット機器のIDを取得、または設定します。
        /// </summary>
        public uint TargetDevice
        {
            get
            {
                using (Lock())
                {
                    return _currentTergetID;
                }
            }
            set
            {
                using (Lock())
                {
                    // Setting the same ID returns before anything is reloaded, so no
                    // ChangeTargetPlaylistNames event fires and the current playlist selection is
                    // kept.
                    if (_currentTergetID == value)
                    {
                        return;     //変化なしなので無視
                    }
                    _currentTergetID = value;
                    // 選択したターゲットIDに該当するプレイリストの名前を先に取得して保持しておく
                    if (_targetDevices.ContainsKey(value))
                    {
                        // Names are read only for an ID present in _targetDevices; any other ID
                        // leaves TargetPlaylistNames null rather than an empty list, so readers
                        // must handle null.
                        _targetPlaylistNames = readPlaylists(_currentTergetID);
                    }
                    else
                    {
                        _targetPlaylistNames = null;
                    }
                    // Raised after _targetPlaylistNames is replaced, so handlers reading
                    // TargetPlaylistNames get the new device's list.
                    safeInvoke(ChangeTargetPlaylistNames);

                    // When a device playlist is showing, the view must follow the new device, so
                    // the selection is reset to all songs of that device.
                    if (_bTargetSelected)
                    {
                        // The single space differs from "", so the TargetPlaylistName setter's
                        // no-change check cannot return early; the setter then stores "" and
                        // builds the all-songs view for the new ID. Without it, switching devices
                        // while "" was already selected would return at once and leave the old
                        // device's songs in the view.
                        _currentTargetPlaylist = " ";
                        TargetPlaylistName = "";
                    }
                    else
                    {
                        // With a local playlist selected, only the remembered device playlist is
                        // cleared; the local view is left untouched and IsTargetSelected stays
                        // false.
                        _currentTargetPlaylist = "";
                    }
                }
            }
        }

        /// <summary>
        /// 選択しているターゲット機器のプレイリスト名を取得、または設定します。
        /// 空文字列の場合はターゲット機器にある全曲を対象にします。
        /// </summary>
        public string TargetPlaylistName
        {
            get
            {
                using (Lock())
                {
                    return _currentTargetPlaylist;
                }
            }
            set
            {
                using (Lock())
                {
                    // The no-change shortcut applies only while the target side is already
                    // selected; coming from a local playlist, even the same name is applied again
                    // so the view switches over.
                    if (_bTargetSelected)
                    {
                        if (_currentTargetPlaylist == value)
                        {
                            return;     //変化なしなので無視
                        }
                    }
                    // The flag is set before the view is built, so fireChangeFilteredView, which
                    // may rebuild the container, rebuilds it from the target playlist.
                    _bTargetSelected = true;
                    _currentTargetPlaylist = value;
                    // An empty name means every song on the current device, built through the work
                    // table in mode 1; any other name goes through setupContainerView, which may
                    // apply a smart-playlist limit.
                    if (_currentTargetPlaylist == string.Empty)
                    {
                        setupTargetAllSongsView(_currentTergetID);
                    }
                    else
                    {
                        setupContainerView(_currentTergetID, _currentTargetPlaylist);
                    }
                    // The filtered view is refreshed first, and each list fill runs before its
                    // change event so handlers read the new list.
                    fireChangeFilteredView();
                    fillArtist();
                    safeInvoke(ChangeArtistNames);
                    fillAlbum();
                    safeInvoke(ChangeAlbumNames);
                }
            }
        }

        /// <summary>
        /// 選択しているターゲット機器にあるプレイリストの名前を列挙します。
        /// MasterDBObject3 と派生クラスでは、予め取得した
        /// IList を返します。
        /// </summary>
        public IList<string> TargetPlaylistNames
        {
            get
            {
                using (Lock())
                {
                    return _targetPlaylistNames;
                }
            }
        }

        /// <summary>
        /// ターゲット機器側のプレイリストを選択しているかどうかを取得します。
        /// </summary>
        public bool IsTargetSelected
        {
            get
            {
                bool selected;
                using (Lock())
                {
                    selected = _bTargetSelected;
                }
                return selected;
            }
        }
        #endregion

        #region プレイリスト選択処理

        /// <summary>
        /// フィルター実施結果が変化したときに通知されます。
        /// </summary>
        public event EventHandler ChangeFilteredView;
        /// <summary>
        /// フィルター実施結果の DataView を取得します。
        /// </summary>
        public DataView FilteredView
        {
            get
            {
                using (Lock())
                {
                    return _finalFilteredView;
                }
            }
        }
        /// <summary>
        /// フィルター実施結果の更新を UI に対して行うように通知する
        /// </summary>
        private void fireChangeFilteredView()
        {
            // The view is detached while the container may be rebuilt below, so it is not bound to
            // _limitedContainerTable during that change; it is attached again afterwards.
            _finalFilteredView.Table = null;

            // When _bSetExpression is false, SetAllExpression runs first and the container is
            // rebuilt from whichever side _bTargetSelected names, using target ID 0 for a local
            // playlist.
            if (!_T_SONG_MASTER.TableDirect._bSetExpression)
            {
                _T_SONG_MASTER.TableDirect.SetAllExpression();

                // listingが終わった時に、listing の影響を受けないテーブルを設定しなおす
                if (_bTargetSelected)
                {
                    setupContainerView(_currentTergetID, _currentTargetPlaylist);
                }
                else
                {
                    setupContainerView(0, _currentPlaylist);
                }
            }

            _finalFilteredView.Table = _limitedContainerTable;
            // filterString(true, true) supplies the artist, album and search conditions; the empty
            // Sort leaves rows in the order _limitedContainerTable gives them.
            _finalFilteredView.RowFilter = filterString(true, true);
            _finalFilteredView.Sort = string.Empty;

            // Raised last, once the view is attached and filtered.
            safeInvoke(ChangeFilteredView);
        }

        /// <summary>
        /// 検索対象の列を取得、または設定します。
        /// </summary>
        public SearchColumn SearchColumn
        {
            get
            {
                SearchColumn column;
                using (Lock())
                {
                    column = _searchColumn;
                }
                return column;
            }
            set
            {
                using (Lock())
                {
                    // Only a different column triggers the refresh; the filter is set here and
                    // again inside fireChangeFilteredView after the table is attached, then the
                    // artist and album lists follow.
                    if (_searchColumn != value)
                    {
                        _searchColumn = value;
                        _finalFilteredView.RowFilter = filterString(true, true);
                        fireChangeFilteredView();
                        fillArtist();
                        safeInvoke(ChangeArtistNames);
                        fillAlbum();
                        safeInvoke(ChangeAlbumNames);
                    }
                }
            }
        }

        /// <summary>
        /// 検索キーワードを取得、または設定します。
        /// </summary>
        public string SearchKeyword
        {
            get
            {
                string keyword;
                using (Lock())
                {
                    keyword = _searchKeyword;
                }
                return keyword;
            }
            set
            {
                using (Lock())
                {
                    // Same refresh sequence as SearchColumn. The comparison is an ordinal string
                    // test, so a change in letter case alone, or null versus "", counts as a
                    // change.
                    if (_searchKeyword != value)
                    {
                        _searchKeyword = value;
                        _finalFilteredView.RowFilter = filterString(true, true);
                        fireChangeFilteredView();
                        fillArtist();
                        safeInvoke(ChangeArtistNames);
                        fillAlbum();
                        safeInvoke(ChangeAlbumNames);
                    }
                }
            }
        }

        /// <summary>
        /// 現在選択しているプレイリストを選択しなおして、表示を更新します。
        /// </summary>
        public void RefreshView()
        {
            using (Lock())
            {
                // Expressions are set up under the lock here, before reselecting, so the reselect
                // below builds its container on tables whose expressions are already set.
                if (!_T_SONG_MASTER.TableDirect._bSetExpression)
                {
                    _T_SONG_MASTER.TableDirect.SetAllExpression();
                }
            }
            // Both branches store "\0" as the current name before calling the setter, so the
            // setter's equality check sees a different value and rebuilds the same selection in
            // full.
            if (IsTargetSelected)
            {
                string targetPlaylist = _currentTargetPlaylist;
                _currentTargetPlaylist = "\0";
                TargetPlaylistName = targetPlaylist;
                return;
            }
            // For a local playlist this also resets the album and artist selection, because the
            // PlaylistName setter clears both.
            string playlist = _currentPlaylist;
            _currentPlaylist = "\0";
            PlaylistName = playlist;
        }

        /// <summary>
        /// プレイリストの名前を列挙します。
        /// </summary>
        public virtual IList<string> PlaylistNames
        {
            get
            {
                // Virtual, so a derived class can supply its own list.
                return _playlistNames;
            }
        }

        /// <summary>
        /// 選択しているプレイリストの名前を取得、または設定します。
        /// 設定するとアルバム名、アーティスト名の選択は解除されます。
        /// </summary>
        public string PlaylistName
        {
            get
            {
                string name;
                using (Lock())
                {
                    name = _currentPlaylist;
                }
                return name;
            }
            set
            {
                using (Lock())
                {
                    // The same name returns early only when the local side is already selected;
                    // selecting it while the target side is active always switches back.
                    if (!_bTargetSelected && _currentPlaylist == value)
                    {
                        return;     //変化なしなので無視
                    }
                    _bTargetSelected = false;
                    _currentPlaylist = value;
                    // Album and artist selections are reset to EMPTY_STRINGS before the container
                    // and filtered view are rebuilt, so names chosen in the previous playlist do
                    // not carry over.
                    _selectedAlbumNames = EMPTY_STRINGS;
                    _selectedArtistNames = EMPTY_STRINGS;
                    // Target ID 0 selects the local song-master branch of setupDataViewParam.
                    setupContainerView(0, _currentPlaylist);
                    fireChangeFilteredView();
                    fillArtist();
                    safeInvoke(ChangeArtistNames);
                    fillAlbum();
                    safeInvoke(ChangeAlbumNames);
                }
            }
        }

        /// <summary>
        /// 指定されたプレイリストを元に、コンテナとなる DataView と件数の制限を設定する
        /// </summary>
        private void setupContainerView(uint targetID, string playlistName)
        {
            DataViewParams param = new DataViewParams();
            // Artist, album and search arguments are passed as null, default and empty, so the
            // container holds only the playlist's own rows; those finer conditions are applied
            // later on _finalFilteredView.
            SmartPlaylistProperty dynProp = setupDataViewParam(param, targetID, playlistName, null, null, default(SearchColumn), string.Empty);
            // The limited table is detached from the view and its limit cleared before either is
            // changed, and attached again only after EndInit, so it is not bound to the old view
            // while the new limit is chosen.
            _limitedContainerTable.View = null;
            _limitedContainerTable.LimitOperation = null;
            // A null dynProp means a plain playlist or all songs, which gets no limit operation.
            if (null != dynProp)
            {
                SmartPlaylistLimitType limitType = dynProp.LimitType;
                // When ExceedLimit is false the limit type is ignored, and the default branch caps
                // rows at 9999 by count.
                if (!dynProp.ExceedLimit)
                {
                    limitType = SmartPlaylistLimitType.None;
                }
                switch (limitType)
                {
                    case SmartPlaylistLimitType.Songs:
                        _limitCountOperation.LimitCount = dynProp.LimitValue;
                        _limitedContainerTable.LimitOperation = _limitCountOperation;
                        break;
                    case SmartPlaylistLimitType.MegaBytes:
                        // Sizes are scaled by 1024 per step: a 2 MegaBytes limit gives 2 * 1024 *
                        // 1024 = 2097152, and 2 GigaBytes gives 2147483648.
                        _limitSizeOperation.LimitValue = dynProp.LimitValue * 1024L * 1024L;
                        _limitedContainerTable.LimitOperation = _limitSizeOperation;
                        break;
                    case SmartPlaylistLimitType.GigaBytes:
                        _limitSizeOperation.LimitValue = dynProp.LimitValue * 1024L * 1024L * 1024L;
                        _limitedContainerTable.LimitOperation = _limitSizeOperation;
                        break;
                    case SmartPlaylistLimitType.Minutes:
                        // Time limits are scaled by 60 per step: 90 Minutes gives 5400 and 2 Hours
                        // gives 7200, the same scale getLimitIterator uses against summed DURATION
                        // values.
                        _limitTimeOperation.LimitValue = dynProp.LimitValue * 60L;
                        _limitedContainerTable.LimitOperation = _limitTimeOperation;
                        break;
                    case SmartPlaylistLimitType.Hours:
                        _limitTimeOperation.LimitValue = dynProp.LimitValue * 60L * 60L;
                        _limitedContainerTable.LimitOperation = _limitTimeOperation;
                        break;
                    // Covers None after the ExceedLimit override, and any other limit type.
                    default:
                        _limitCountOperation.LimitCount = 9999;
                        _limitedContainerTable.LimitOperation = _limitCountOperation;
                        break;
                }
            }
            else
            {
                _limitedContainerTable.LimitOperation = null;
            }
            // BeginInit and EndInit group the table, filter and sort changes so the view applies
            // them together at EndInit.
            _containerSelectView.BeginInit();
            _containerSelectView.Table = param.Table;
            _containerSelectView.RowFilter = param.RowFilter;
            _containerSelectView.Sort = param.Sort;
            _containerSelectView.EndInit();
            _limitedContainerTable.View = _containerSelectView;
        }

        /// <summary>
        /// ターゲット機器にある全曲をコンテナとなる DataView に設定する
        /// </summary>
        private void setupTargetAllSongsView(uint targetID)
        {
            // Mode 1 is the set this selection view uses; CreateCustomFilteredView builds mode 0,
            // so both sets can sit in the shared work table, told apart by the _0 column.
            setupTargetAllSongsTable((int)targetID, 1);
            _limitedContainerTable.View = null;
            _limitedContainerTable.LimitOperation = null;
            _containerSelectView.BeginInit();
            _containerSelectView.Table = _TargetAllSongWorkTable;
            // The filter picks this target's mode-1 rows, because the work table can also hold
            // rows of other targets and modes. No limit operation is set, so all matching rows
            // pass through.
            _containerSelectView.RowFilter = string.Format("TARGET_ID={0} and _0=1", (int)targetID);
            _containerSelectView.Sort = "ARTIST_NAME, ALBUM_NAME, ALBUM_TRACK";
            _containerSelectView.EndInit();
            _limitedContainerTable.View = _containerSelectView;
        }

        /// <summary>
        /// TargetAllSong 作業用テーブルに、ターゲット機器のプレイリストに含まれる曲を作成する。
        /// 各曲の _1 列には、その曲を含むプレイリストの種類がビットの組み合わせで格納される。
        /// </summary>
        private void setupTargetAllSongsTable(int iTargetID, int mode)
        {
            // playlistTypes maps each playlist name of the target to its type bit; songTypes maps
            // SONG_ID to the OR of the bits of every playlist that holds the song.
            Dictionary<string, int> playlistTypes = new Dictionary<string, int>();
            Dictionary<string, int> songTypes = new Dictionary<string, int>();
            // BeginLoadData and EndLoadData bracket every change below, which suspends
            // notifications, index upkeep and constraints on the work table until the end.
            _TargetAllSongWorkTable.BeginLoadData();

            // Copies one source row into the work table. Read-only columns are skipped, _0 gets
            // mode, _1 gets the given type, TARGET_ID gets the requested ID, and every other
            // column gets the same-named value of rowOrg, which must therefore have each such
            // column.
            SubDelegate<DataTable, DataRow, int> addWorkRow = delegate(DataTable table, DataRow rowOrg, int playlistType)
            {
                DataRow newRow = table.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    if (column.ReadOnly)
                    {
                        continue;
                    }
                    if (column.ColumnName == "_0")
                    {
                        newRow[column] = mode;
                    }
                    else if (column.ColumnName == "_1")
                    {
                        newRow[column] = playlistType;
                    }
                    else if (column.ColumnName == "TARGET_ID")
                    {
                        newRow[column] = iTargetID;
                    }
                    else
                    {
                        newRow[column] = rowOrg[column.ColumnName];
                    }
                }
                table.Rows.Add(newRow);
                // AcceptChanges leaves the new row Unchanged instead of Added.
                newRow.AcceptChanges();
            };

            // The first time a SONG_ID is seen, a work row is created with that type; later
            // sightings only OR their bit into songTypes, so each song gets one row per build. For
            // example, a song in a type-2 playlist that a smart playlist also matches ends with 2
            // | 8 = 10.
            Action<DataRowView, int> addSong = delegate(DataRowView song, int playlistType)
            {
                string songID = (string)song["SONG_ID"];
                if (!songTypes.ContainsKey(songID))
                {
                    songTypes.Add(songID, playlistType);
                    addWorkRow(_TargetAllSongWorkTable, song.Row, playlistType);
                }
                else
                {
                    songTypes[songID] = songTypes[songID] | playlistType;
                }
            };

            // Helper views over the work, song-master, playlist and playlist-song tables; all four
            // are disposed when the block ends.
            using (DataView workView = new DataView())
            using (DataView songView = new DataView())
            using (DataView playlistView = new DataView())
            using (DataView playlistSongView = new DataView())
            {
                workView.Table = _TargetAllSongWorkTable;
                songView.Table = _T_SONG_MASTER.Table;
                playlistView.Table = T_PLAYLIST.Table;
                playlistSongView.Table = T_PLAYLIST_SONG.Table;

                // Library-wide totals over every song-master row, used only to test whether a
                // smart-playlist limit could be reached at all. For example, a totalSize of
                // 1610612736 stays under a 2 GigaBytes limit of 2147483648.
                long totalDuration = 0L;
                long totalSize = 0L;
                foreach (DataRow song in _T_SONG_MASTER.Table.Rows)
                {
                    totalDuration += (int)song["DURATION"];
                    totalSize += (int)song["FILE_SIZE"];
                }

                // 以前に作成した同じターゲット、同じモードの行を削除する
                workView.Sort = "TARGET_ID, _0";
                DataRowView[] oldViews = workView.FindRows(new object[] { iTargetID, mode });
                // If every work row belongs to this target and mode, Clear empties the table at
                // once. Otherwise the matching rows are copied out of their DataRowViews first and
                // then deleted one by one, leaving other targets and modes in place.
                if (oldViews.Length == _TargetAllSongWorkTable.Rows.Count)
                {
                    _TargetAllSongWorkTable.Clear();
                }
                else
                {
                    DataRow[] oldRows = new DataRow[oldViews.Length];
                    for (int i = 0; i < oldViews.Length; ++i)
                    {
                        oldRows[i] = oldViews[i].Row;
                    }
                    foreach (DataRow oldRow in oldRows)
                    {
                        oldRow.Delete();
                    }
                }

                // プレイリストごとの種類を求める
                playlistView.Sort = "TARGET_ID";
                // Playlists with SYNC_ACTION 3 get no entry, so their songs fall back to type 1
                // below. The type is 2 by default, 4 for _DYN_MOD 0 and 8 for _DYN_MOD 1.
                // Dictionary.Add throws if one target has two playlists with the same name.
                foreach (DataRowView playlist in playlistView.FindRows(iTargetID))
                {
                    int syncAction = (int)playlist["SYNC_ACTION"];
                    if (syncAction == 3)
                    {
                        continue;
                    }
                    string playlistName = (string)playlist["PLAYLIST_NAME"];
                    int playlistType = 2;
                    object dynMod = playlist["_DYN_MOD"];
                    if (!(dynMod is DBNull))
                    {
                        if ((int)dynMod == 0)
                        {
                            playlistType = 4;
                        }
                        else if ((int)dynMod == 1)
                        {
                            playlistType = 8;
                        }
                    }
                    playlistTypes.Add(playlistName, playlistType);
                }

                // プレイリストに登録されている曲
                playlistSongView.RowFilter = string.Format("TARGET_ID={0}", iTargetID);
                // Every playlist-song row of the target is added; a playlist name missing from
                // playlistTypes, such as a skipped playlist, yields type 1.
                foreach (DataRowView playlistSong in playlistSongView)
                {
                    string playlistName = (string)playlistSong["PLAYLIST_NAME"];
                    int playlistType = 1;
                    if (playlistTypes.ContainsKey(playlistName))
                    {
                        playlistType = playlistTypes[playlistName];
                    }
                    addSong(playlistSong, playlistType);
                }

                // スマートプレイリストに該当する曲
                playlistView.Sort = "TARGET_ID, _DYN_MOD";
                List<string> unlimitedFilters = new List<string>();
                // Only playlists with _DYN_MOD 1 are evaluated against the song master here, and
                // their songs get bit 8.
                foreach (DataRowView playlist in playlistView.FindRows(new object[] { iTargetID, 1 }))
                {
                    string dynData = (string)playlist["_DYN_DAT"];
                    SmartPlaylistProperty dynProp = SmartPlaylistFunction.FromString(dynData);
                    string filter = SmartPlaylistFunction.GenFilterString(dynProp);
                    SmartPlaylistLimitType limitType = dynProp.LimitType;
                    long limitValue = dynProp.LimitValue;
                    // Without ExceedLimit the playlist is treated as a 9999-song limit, the same
                    // cap getLimitIterator applies in that case.
                    if (!dynProp.ExceedLimit)
                    {
                        limitType = SmartPlaylistLimitType.Songs;
                        limitValue = 9999L;
                    }

                    // 全曲でも制限を超えない場合は、後でまとめてフィルターする
                    bool withinLimit;
                    // withinLimit is true when the whole library fits inside the limit, so the
                    // limit cannot remove any match; for example, a Songs limit of 500 with 300
                    // song rows. Such filters are deferred and evaluated together. An unknown type
                    // counts as not within the limit, and getLimitIterator then yields no rows for
                    // it.
                    switch (limitType)
                    {
                        case SmartPlaylistLimitType.GigaBytes:
                            withinLimit = totalSize <= limitValue * 1024L * 1024L * 1024L;
                            break;
                        case SmartPlaylistLimitType.MegaBytes:
                            withinLimit = totalSize <= limitValue * 1024L * 1024L;
                            break;
                        case SmartPlaylistLimitType.Hours:
                            withinLimit = totalDuration <= limitValue * 60L * 60L;
                            break;
                        case SmartPlaylistLimitType.Minutes:
                            withinLimit = totalDuration <= limitValue * 60L;
                            break;
                        case SmartPlaylistLimitType.Songs:
                            withinLimit = songView.Table.Rows.Count <= limitValue;
                            break;
                        default:
                            withinLimit = false;
                            break;
                    }
                    if (withinLimit)
                    {
                        unlimitedFilters.Add(filter);
                        continue;
                    }

                    // Otherwise the playlist's filter and sort are applied, so the limit keeps the
                    // first rows in the playlist's own order.
                    songView.RowFilter = filter;
                    songView.Sort = SmartPlaylistFunction.GenSortString(dynProp);
                    foreach (DataRowView song in getLimitIterator(songView, dynProp))
                    {
                        addSong(song, 8);
                    }
                }

                // An empty filter matches every row, so if any deferred playlist has one, the
                // others need not be joined. Otherwise the filters are OR-joined and the song
                // master is scanned once for all of them.
                if (0 < unlimitedFilters.Count)
                {
                    if (unlimitedFilters.Contains(string.Empty))
                    {
                        songView.RowFilter = string.Empty;
                    }
                    else
                    {
                        songView.RowFilter = TableUtilitiy.JoinConditions("or", unlimitedFilters.ToArray());
                    }
                    foreach (DataRowView song in songView)
                    {
                        addSong(song, 8);
                    }
                }

                // 作成した行にプレイリストの種類を設定する
                workView.Table = _TargetAllSongWorkTable;
                workView.RowFilter = string.Empty;
                workView.Sort = "TARGET_ID, _0";
                DataRowView[] newViews = workView.FindRows(new object[] { iTargetID, mode });
                DataRow[] newRows = new DataRow[newViews.Length];
                for (int i = 0; i < newViews.Length; ++i)
                {
                    newRows[i] = newViews[i].Row;
                }
                foreach (DataRow newRow in newRows)
                {
                    string songID = (string)newRow["SONG_ID"];
                    if (songTypes.ContainsKey(songID))
                    {
                        newRow.BeginEdit();
                        newRow["_1"] = songTypes[songID];
                        newRow.EndEdit();
                        newRow.AcceptChanges();
                    }
                }
            }
            _TargetAllSongWorkTable.EndLoadData();
        }

        /// <summary>
        /// 現在の選択状態とは別に、指定された条件でフィルターした DataView を作成します。
        /// </summary>
        public DataView CreateCustomFilteredView(uint targetID, string playlistName, string[] artistNames, string[] albumNames)
        {
            using (Lock())
            {
                // A target with an empty playlist name uses the work table in mode 0, apart from
                // the mode-1 rows of the selected view. Each such call rebuilds that target's
                // mode-0 rows, including the rows seen by views returned earlier, and returns a
                // new DataView.
                if (targetID != 0 && playlistName == string.Empty)
                {
                    setupTargetAllSongsTable((int)targetID, 0);
                    DataView view = new DataView();
                    view.BeginInit();
                    view.Table = _TargetAllSongWorkTable;
                    string targetFilter = string.Format("TARGET_ID={0} and _0=0", (int)targetID);
                    // The search column and keyword are left at their defaults, so only the artist
                    // and album arguments narrow the result.
                    string finalFilter = finalFilterString(artistNames, albumNames, default(SearchColumn), string.Empty);
                    view.RowFilter = TableUtilitiy.JoinConditions("and", new string[] { targetFilter, finalFilter });
                    view.Sort = "ARTIST_NAME, ALBUM_NAME, ALBUM_TRACK";
                    view.EndInit();
                    return view;
                }
                // Every other case, including target 0 for the local library, goes through
                // createCustomFilteredViewCore.
                return createCustomFilteredViewCore(targetID, playlistName, artistNames, albumNames);
            }
        }

        /// <summary>
        /// スマートプレイリストの制限（曲数、サイズ、時間）の範囲内にある行を列挙する
        /// </summary>
        protected static IEnumerable<DataRowView> getLimitIterator(DataView view, SmartPlaylistProperty dynProp)
        {
            // Rows are enumerated lazily with yield, so the view must not change while a caller
            // walks it. Every branch stops at 9999 rows. Without ExceedLimit only that cap
            // applies, and a Songs limit also stops at LimitValue.
            if (!dynProp.ExceedLimit)
            {
                for (int i = 0; i < view.Count && i < 9999; ++i)
                {
                    yield return view[i];
                }
            }
            else if (dynProp.LimitType == SmartPlaylistLimitType.Songs)
            {
                for (int i = 0; i < view.Count && i < dynProp.LimitValue && i < 9999; ++i)
                {
                    yield return view[i];
                }
            }
            else
            {
                // Size and time limits add up each row's FILE_SIZE or DURATION and stop at the
                // first row that would push the sum past the limit, even if later rows are
                // smaller. For example, a 10 MegaBytes limit is 10485760: rows of 4194304, 4194304
                // and 3145728 reach 8388608 after two, the third would make 11534336, so two rows
                // are yielded.
                string sColumn = string.Empty;
                long limit = 0L;
                switch (dynProp.LimitType)
                {
                    case SmartPlaylistLimitType.Minutes:
                        sColumn = "DURATION";
                        limit = dynProp.LimitValue * 60L;
                        break;
                    case SmartPlaylistLimitType.Hours:
                        sColumn = "DURATION";
                        limit = dynProp.LimitValue * 60L * 60L;
                        break;
                    case SmartPlaylistLimitType.MegaBytes:
                        sColumn = "FILE_SIZE";
                        limit = dynProp.LimitValue * 1024L * 1024L;
                        break;
                    case SmartPlaylistLimitType.GigaBytes:
                        sColumn = "FILE_SIZE";
                        limit = dynProp.LimitValue * 1024L * 1024L * 1024L;
                        break;
                    // An unknown limit type yields no rows.
                    default:
                        yield break;
                }
                long sum = 0L;
                int i = 0;
                while (i < view.Count && i < 9999)
                {
                    DataRowView row = view[i];
                    // The column value is unboxed as int, so it must hold an int, not DBNull.
                    long now = (int)row[sColumn];
                    if (limit < sum + now)
                    {
                        break;
                    }
                    yield return row;
                    sum += now;
                    ++i;
                }
            }
        }

        /// <summary>
        /// 指定されたプレイリストの DataView を作成する。
        /// スマートプレイリストの場合は制限を適用した行を別のテーブルに作成する。
        /// </summary>
        protected DataView createCustomFilteredViewCore(uint targetID, string playlistName, string[] artistNames, string[] albumNames)
        {
            DataView view = new DataView();
            // setupDataViewParam writes the table, sort and filter into this view through
            // DataViewParamsAdapter.
            SmartPlaylistProperty dynProp = setupDataViewParam(new DataViewParamsAdapter(view), targetID, playlistName, null, null, default(SearchColumn), string.Empty);
            if (null == dynProp)
            {
                // For a non-smart container, the artist and album condition is joined onto the
                // container filter and the view is returned directly.
                view.RowFilter = TableUtilitiy.JoinConditions("and", new string[] { view.RowFilter, finalFilterString(artistNames, albumNames, default(SearchColumn), string.Empty) });
                return view;
            }

            // For a smart playlist the limit is applied first to the smart-filtered rows, and
            // artist and album are applied only afterwards, so they narrow the limited set rather
            // than change which songs fall inside the limit.
            string playlistID = getPlaylistID(targetID, playlistName);
            DataTable table = new TargetAllSongWorkTable();
            foreach (DataRowView song in getLimitIterator(view, dynProp))
            {
                DataRow newRow = table.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    if (column.ReadOnly)
                    {
                        continue;
                    }
                    // Copied rows get _0 as 0, _1 as 1, and the playlist's target, name and ID;
                    // every other column is copied by name from the song row.
                    if (column.ColumnName == "_0")
                    {
                        newRow[column] = 0;
                    }
                    else if (column.ColumnName == "_1")
                    {
                        newRow[column] = 1;
                    }
                    else if (column.ColumnName == "TARGET_ID")
                    {
                        newRow[column] = (int)targetID;
                    }
                    else if (column.ColumnName == "PLAYLIST_NAME")
                    {
                        newRow[column] = playlistName;
                    }
                    else if (column.ColumnName == "PLAYLIST_ID")
                    {
                        newRow[column] = playlistID;
                    }
                    else
                    {
                        newRow[column] = song[column.ColumnName];
                    }
                }
                table.Rows.Add(newRow);
                newRow.AcceptChanges();
            }
            // The source view is done with once its rows are copied. A TableView over the new
            // table replaces it and is returned with only the artist and album filter and no sort,
            // so rows keep the limit order.
            view.Dispose();

            view = new TableView(table);
            view.RowFilter = finalFilterString(artistNames, albumNames, default(SearchColumn), string.Empty);
            view.Sort = string.Empty;
            return view;
        }

        /// <summary>
        /// プレイリストテーブルから該当する行を取得する。見つからない場合は null
        /// </summary>
        private DataRow getPlaylistTableRow(uint targetID, string playlistName)
        {
            // A temporary view sorted on (TARGET_ID, PLAYLIST_NAME) is used to Find the key, with
            // targetID passed as int as elsewhere in this file for TARGET_ID. Find returns a
            // single index; a result below 0 gives null.
            using (DataView view = new DataView())
            {
                view.Table = T_PLAYLIST.Table;
                view.Sort = "TARGET_ID, PLAYLIST_NAME";
                int index = view.Find(new object[] { (int)targetID, playlistName });
                if (0 <= index)
                {
                    return view[index].Row;
                }
            }
            return null;
        }

        /// <summary>
        /// 指定された条件でテーブル、ソート、フィルターを設定する。
        /// スマートプレイリストの場合はそのプロパティを返し、それ以外は null を返す。
        /// </summary>
        private SmartPlaylistProperty setupDataViewParam(IDataViewParams view, uint targetID, string playlistName, string[] artistNames, string[] albumNames, SearchColumn searchColumn, string searchKeyword)
        {
            SmartPlaylistProperty dynProp = null;
            string containerFilter = containerFilterString(targetID, playlistName);
            string finalFilter = finalFilterString(artistNames, albumNames, searchColumn, searchKeyword);
            // There are three sources. Target 0 means the local song master. A target with an
            // empty name means all of that target's playlist-song rows. A named target playlist is
            // either smart (_DYN_MOD 1) or a plain list.
            if (targetID == 0)
            {
                view.Table = _T_SONG_MASTER.Table;
                view.Sort = "ARTIST_NAME, ALBUM_NAME, ALBUM_TRACK";
                view.RowFilter = TableUtilitiy.JoinConditions("and", new string[] { containerFilter, finalFilter });
            }
            else if (playlistName == string.Empty)
            {
                view.Table = T_PLAYLIST_SONG.Table;
                view.Sort = "ARTIST_NAME, ALBUM_NAME, ALBUM_TRACK";
                view.RowFilter = TableUtilitiy.JoinConditions("and", new string[] { containerFilter, finalFilter });
            }
            else
            {
                DataRow playlistRow = getPlaylistTableRow(targetID, playlistName);
                int dynMod = -1;
                string dynData = string.Empty;
                // A missing playlist row or a null _DYN_MOD leaves dynMod at -1, so the plain
                // playlist-song branch is used.
                if (null != playlistRow && !playlistRow.IsNull("_DYN_MOD"))
                {
                    dynMod = (int)playlistRow["_DYN_MOD"];
                    dynData = (string)playlistRow["_DYN_DAT"];
                }
                if (dynMod == 1)
                {
                    SmartPlaylistProperty smartProp = SmartPlaylistFunction.FromString(dynData);
                    // A smart playlist is evaluated against the whole song master, narrowed by the
                    // target-0 all-songs container filter rather than by its own target's rows.
                    string allSongFilter = containerFilterString(0, string.Empty);
                    string smartFilter = SmartPlaylistFunction.GenFilterString(smartProp);
                    view.Table = _T_SONG_MASTER.Table;
                    view.Sort = SmartPlaylistFunction.GenSortString(smartProp);
                    view.RowFilter = TableUtilitiy.JoinConditions("and", new string[] { allSongFilter, smartFilter, finalFilter });
                    dynProp = smartProp;
                }
                else
                {
                    view.Table = T_PLAYLIST_SONG.Table;
                    // Plain playlists keep their stored order by PLAYLIST_NO, with SONG_NAME
                    // breaking ties.
                    view.Sort = "PLAYLIST_NO, SONG_NAME";
                    view.RowFilter = TableUtilitiy.JoinConditions("and", new string[] { containerFilter, finalFilter });
                }
            }
            return dynProp;
        }

        #endregion

        #region プレイリスト閲覧モード/プレイリスト関数

        /// <summary>
        /// アルバム名の一覧が変化したときに通知されます。
        /// </summary>
        public event EventHandler ChangeAlbumNames;
        /// <summary>
        /// アーティスト名の一覧が変化したときに通知されます。
        /// </summary>
        public event EventHandler ChangeArtistNames;

        /// <summary>
        /// アーティスト名の一覧の変化を通知します。
        /// </summary>
        private void fireChangeArtist(object sender, EventArgs e)
        {
            // Has the EventHandler signature, so it can be attached as a handler and forward the
            // notification as ChangeArtistNames.
            safeInvoke(ChangeArtistNames);
        }
        /// <summary>
        /// アルバム名の一覧の変化を通知します。
        /// </summary>
        private void fireChangeAlbum(object sender, EventArgs e)
        {
            // Same pattern as fireChangeArtist, forwarding as ChangeAlbumNames.
            safeInvoke(ChangeAlbumNames);
        }

        /// <summary>
        /// ターゲット機器のプレイリストを選択します。
        /// </summary>
        public void SelectTargetPlaylist(string playlistName)
        {
            // Same as setting TargetPlaylistName, including the switch of the view to the target
            // side.
            TargetPlaylistName = playlistName;
        }

        /// <summary>
        /// 選択するアルバム名を設定し、以前に選択されていたアルバム名を返します。
        /// </summary>
        public string[] SelectAlbums(string[] albumNames)
        {
            string[] old;
            using (Lock())
            {
                old = _selectedAlbumNames;
                // A null argument becomes EMPTY_STRINGS; a non-null array is kept by reference,
                // not copied. The previous array is returned, and the album list itself is not
                // refilled here.
                _selectedAlbumNames = (null == albumNames) ? EMPTY_STRINGS : albumNames;
                _finalFilteredView.RowFilter = filterString(true, true);
                fireChangeFilteredView();
            }
            // return old
            return old;
        }
        /// <summary>
        /// 選択されているアルバム名を取得します。
        /// </summary>
        public string[] GetSelectedAlbums()
        {
            string[] o;
            using (Lock())
            {
                o = _selectedAlbumNames;
            }
            return o;
        }
        /// <summary>
        /// 選択されているアルバム名を取得、または設定します。
        /// このラッパーでは、アルバム名を配列で格納しておりますので
        /// このプロパティで取得、設定できるのは最初の要素です。
        /// </summary>
        public string AlbumName
        {
            get
            {
                string[] album = GetSelectedAlbums();
                // An empty selection reads as ""; with several albums selected, only the first is
                // returned.
                if (0 >= album.Length)
                {
                    return string.Empty;
                }
                else
                {
                    return album[0];
                }
            }
            set
            {
                // Null or "" clears the selection; any other value replaces all selected albums
                // with that one name.
                if (string.IsNullOrEmpty(value))
                {
                    SelectAlbums(EMPTY_STRINGS);
                }
                else
                {
                    SelectAlbums(new string[] { value });
                }
            }
        }
        /// <summary>
        /// 現在選択されているプレイリストによって使用可能なアルバム名のリストを取得します。
        /// このリストに含まれる名前のアルバム名のみを使用可能です。
        /// </summary>
        public IList<string> AlbumNames
        {
            get
            {
                IList<string> list;
                using (Lock())
                {
                    list = _albumNames;
                }
                return list;
            }
        }
        /// <summary>
        /// 選択するアーティスト名を設定し、以前に選択されていたアーティスト名を返します。
        /// アルバム名の一覧も更新されます。
        /// </summary>
        public string[] SelectArtists(string[] artistNames)
        {
            string[] o;
            using (Lock())
            {
                o = _selectedArtistNames;
                // As in SelectAlbums, null becomes EMPTY_STRINGS and the array is kept by
                // reference. Unlike SelectAlbums, the album list is refilled and ChangeAlbumNames
                // is raised, while the album selection itself is left as it is.
                _selectedArtistNames = (null == artistNames) ? EMPTY_STRINGS : artistNames;
                _finalFilteredView.RowFilter = filterString(true, true);
                fireChangeFilteredView();
                fillAlbum();
                safeInvoke(ChangeAlbumNames);
            }
            // return old
            return o;
        }
        /// <summary>
        /// 選択されているアーティスト名を取得します。
        /// </summary>
        public string[] GetSelectedArtists()
        {
            string[] o;
            using (Lock())
            {
                o = _selectedArtistNames;
            }
            return o;
        }

        /// <summary>
        /// 選択されているアーティスト名を取得、または設定します。
        /// このラッパーでは、アーティスト名を配列で格納しておりますので
        /// このプロパティで取得、設定できるのは最初の要素です。
        /// </summary>
        public string ArtistName
        {
            get
            {
                // An empty selection reads as ""; with several artists selected, only the first is
                // returned.
                string[] artist = GetSelectedArtists();
                if (0 >= artist.Length)
                {
                    return string.Empty;
                }
                else
                {
                    return artist[0];
                }
            }
            set
            {
                // Null or "" clears the selection; any other value replaces all selected artists
                // with that one name and refills the album list through SelectArtists.
                if (string.IsNullOrEmpty(value))
                {
                    SelectArtists(EMPTY_STRINGS);
                }
                else
                {
                    SelectArtists(new string[] { value });
                }
            }
        }
        /// <summary>
        /// 現在選択されているプレイリストによって使用可能なアーティスト名のリストを取得します。
        /// このリストに含まれる名前のアーティスト名のみを使用可能です。
        ///</summary>
        public IList<string> ArtistNames
        {
            get
            {
                IList<string> list;
                using (Lock())
                {
                    list = _artistNames;
                }
                return list;
            }
        }
        #endregion

        #region 機器への転送処理関連

        /// <summary>
        /// データベースファイルにウォッチフォルダのリストを読み込む。
        /// </summary>
        /// <returns>格納されているリスト</returns>
        public IList<string> ReadWatchFolders()
        {

            using (Lock())
            {
                List<string> watchFolders = new List<string>();
                // The table's shared DefaultView is re-sorted by FOLDER_PATH, which also changes
                // the order other users of that DefaultView see. The list comes back sorted, and a
                // DBNull path becomes null through the as cast.
                DataView view = T_WATCHFOLDER.Table.DefaultView;
                view.Sort = "FOLDER_PATH";
                for (int i = 0; i < view.Count; ++i)
                {
                    watchFolders.Add(view[i]["FOLDER_PATH"] as string);
                }
                return watchFolders;
            }
        }

        /// <summary>
        /// データベースファイルにウォッチフォルダを書き込む。
        /// 一覧に含まれないフォルダは削除される。
        /// </summary>
        /// <param name="watchFolders">格納するリスト</param>
        public void WriteWatchFolders(IList<string> watchFolders)
        {
            using (Lock())
            using (IDbTransaction trans = BeginTrans())
            {
                // proced records every path of the input; Dictionary.Add throws when the same path
                // is given twice, before Update is called.
                Dictionary<string, string> proced = new Dictionary<string, string>();
                DataTable table = T_WATCHFOLDER.Table;
                DataView view = table.DefaultView;
                view.Sort = "FOLDER_PATH";

                //追加
                foreach (string p in watchFolders)
                {
                    // Find searches by the DefaultView's sort on FOLDER_PATH, set above.
                    if (view.Find(p) < 0)
                    {
                        DataRow row = table.NewRow();
                        row["FOLDER_PATH"] = p;
                        // New rows share one timestamp for MODIFIED and CREATED, and SYNCHRONIZED
                        // starts as "".
                        row["MODIFIED"] = row["CREATED"] = TableUtilitiy.CurrentTimestampStr();
                        row["SYNCHRONIZED"] = "";
                        table.Rows.Add(row);
                    }
                    proced.Add(p, p);
                }

                //除去
                foreach (DataRow row in table.Rows)
                {
                    // Rows added above are in proced, so only existing rows whose path was not
                    // listed are marked deleted; an empty list marks every folder deleted.
                    if (!proced.ContainsKey((string)row["FOLDER_PATH"]))
                    {
                        //一覧に含まれないもの
                        row.Delete();
                    }
                }

                // Update writes the added and deleted rows inside the transaction, and Commit
                // makes them permanent; an exception before Commit leaves the transaction
                // uncommitted when the using block disposes it.
                T_WATCHFOLDER.Update();
                trans.Commit();
            }
        }

        public bool DeleteSyncFiles(ITargetDevice dev, ProgressDelegate progressCallback, FileSyncCallback problemCallback)
        {
            return true;
        }

        /// <summary>
        /// OpenUSBDatabase で開いたターゲット機器
        /// </summary>
        internal ITargetDevice _usbTarget;

        /// <summary>
        /// ターゲット機器の名前
        /// </summary>
        public string DeviceName
        {
            // Reads through _usbTarget, so that field must already be set, or a
            // NullReferenceException is thrown; VolumeSerial below has the same need.
            get { return _usbTarget.TargetName; }
        }

        /// <summary>
        /// ターゲット機器のボリュームシリアル
        /// </summary>
        public uint VolumeSerial
        {
            get { return _usbTarget.TargetFolder.VolumeSerial; }
        }

        /// <summary>
        /// Empties the device database; with bDeleteMusicFile the synced song files are deleted
        /// first, problems going to problemCallback (Cancel stops, Retry tries again).
        /// </summary>
        public bool CleanupTarget(bool bDeleteMusicFile, ProgressDelegate progressCallback, FileSyncCallback problemCallback)
        {
            // Each song's file path is the target's managed folder path followed by TARGET_FOLDER
            // and FILE_NAME, joined with no separator added, then resolved to a real path.
            ManagedPathContext ctx = ManagedPathContext.Create();
            DataRow[] songs = _T_SONG_MASTER.Table.Select();
            for (int i = 0; i < songs.Length; i++)
            {
                string path = ctx.GetRealPath2(new ManagedFilePath(_usbTarget.TargetFolder.ManagedPath
                    + (string)songs[i]["TARGET_FOLDER"] + (string)songs[i]["FILE_NAME"]));
                // The loop runs while the file still exists. Retry tries again, Cancel returns
                // false with the database untouched, and any other answer leaves the file and
                // moves on. problemCallback is called only when Delete throws.
                while (bDeleteMusicFile && System.IO.File.Exists(path))
                {
                    try
                    {
                        System.IO.File.Delete(path);
                    }
                    catch (Exception ex)
                    {
                        FileSyncAnswer ans = problemCallback(FileSyncProblem.FileDeleteError, "", path, ex);
                        if (ans == FileSyncAnswer.Cancel) return false;
                        if (ans != FileSyncAnswer.Retry) break;
                    }
                }
                // Progress counts from 1: for 3 songs it reports 1/3, 2/3 and 3/3. A false return
                // stops before the database is cleared, though files already removed stay removed.
                // Without bDeleteMusicFile, the loop only reports progress.
                if (progressCallback != null && !progressCallback(i + 1, songs.Length)) return false;
            }
            using (IDbTransaction trans = BeginTrans())
            {
                // All rows of the six listed tables are marked deleted and each table is updated
                // inside one transaction, committed at the end. Select() returns an array, so
                // deleting inside the loop does not disturb the enumeration.
                foreach (ITableAccessor accessor in new ITableAccessor[] { _T_SONG_MASTER, T_SONGATT, T_PLAYLIST, T_PLAYLIST_SONG, T_PLAYLISTATT, T_PICT })
                {
                    foreach (DataRow row in accessor.Table.Select())
                    {
                        row.Delete();
                    }
                    accessor.Update();
                }
                trans.Commit();
            }
            if (bDeleteMusicFile)
            {
                // Empty subfolders under the device's song folder are removed only when song files
                // were deleted.
                deleteEmptySubFolder(ctx.GetRealPath2(_usbTarget.SongFolder));
            }
            return true;
        }

        /// <summary>
        /// 存在しない曲への参照を除き、データベースファイルを最適化します。
        /// </summary>
        public void CleanupDatabase(ManagedPathContext ctx)
        {
            using (Lock())
            {
                // Both steps run under one Lock(): normalization first, then Vacuum.
                normalizeDatabaseRecords();
                Vacuum();
            }
        }
        #endregion
    }
}

/*
 * Rebuilds the main window's views from the state held in _dbMaster: the artist and album list
 * boxes, the file grid and the target playlist tree. Each rebuild carries the user's selection,
 * scroll position and column layout across the reload. The same data source also feeds
 * auto-complete lists, creates the four default smart playlists for a target, and classifies
 * target playlists from their row in T_PLAYLIST. A message filter reroutes mouse-wheel messages to
 * the control under the cursor. The selections written back to _dbMaster and the _changingNode
 * flag are shared between these refresh paths.
 */
namespace Zalnodor
{
    public partial class MainFrameForm : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Win32 message identifiers compared against Message.Msg in PreFilterMessage.
        /// </summary>
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WM_ENTERIDLE = 0x0121;
        /// <summary>
        /// Set by PreFilterMessage when any message other than WM_ENTERIDLE arrives on the form's
        /// own thread; messages posted from other threads leave it unchanged.
        /// </summary>
        private bool _messageBeforeIdle;

        /// <summary>
        /// Translates the smart-playlist rule target into the matching auto-complete category. For
        /// example, COMPOSER_NAME becomes ComposerName and is answered with the distinct composer
        /// names.
        /// </summary>
        private void SmartPlaylist_AutoCompleteDataRequested (object sender, SmartPlaylistAutoCompleteDataRequestEventArgs e)
        {
            Zalnodor.Common.AutoCompleteDataType dataType = Zalnodor.Common.AutoCompleteDataType.None;
            switch (e.SmartPlaylistTarget)
            {
                case Zalnodor.Music.Database.SmartPlaylistTarget.ARTIST_NAME:
                    dataType = Zalnodor.Common.AutoCompleteDataType.AritstName;
                    break;
                case Zalnodor.Music.Database.SmartPlaylistTarget.ALBUM_NAME:
                    dataType = Zalnodor.Common.AutoCompleteDataType.AlbumName;
                    break;
                case Zalnodor.Music.Database.SmartPlaylistTarget.GENRE_NAME:
                    dataType = Zalnodor.Common.AutoCompleteDataType.GenreName;
                    break;
                case Zalnodor.Music.Database.SmartPlaylistTarget.PUBLISHER:
                    dataType = Zalnodor.Common.AutoCompleteDataType.Publisher;
                    break;
                case Zalnodor.Music.Database.SmartPlaylistTarget.WRITER_NAME:
                    dataType = Zalnodor.Common.AutoCompleteDataType.WritterName;
                    break;
                case Zalnodor.Music.Database.SmartPlaylistTarget.COMPOSER_NAME:
                    dataType = Zalnodor.Common.AutoCompleteDataType.ComposerName;
                    break;
            }
            // A target with no case above stays at None, and GetAutoCompleteData returns an empty
            // list for None.
            e.AutoCompleteDataList = GetAutoCompleteData(dataType);
        }

        /// <summary>
        /// Builds a sorted list of distinct values for one column, with duplicates compared
        /// case-insensitively. The source is the custom filtered view for target 0 with an empty
        /// playlist name.
        /// </summary>
        private System.Collections.Generic.List<string> GetAutoCompleteData (Zalnodor.Common.AutoCompleteDataType autoCompleteType)
        {
            System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
            // The view is disposed when the block ends, so every value is copied into result
            // before that.
            using (System.Data.DataView view = _dbMaster.CreateCustomFilteredView(0u, string.Empty, null, null))
            {
                string columnName = null;
                // The sort column and the column that is read are set by the same assignment, so
                // the output comes out in that column's order. SongName, TrackNo and Year are
                // mapped here but are never produced by SmartPlaylist_AutoCompleteDataRequested.
                switch (autoCompleteType)
                {
                    case Zalnodor.Common.AutoCompleteDataType.SongName:
                        view.Sort = columnName = "SONG_NAME";
                        break;
                    case Zalnodor.Common.AutoCompleteDataType.AritstName:
                        view.Sort = columnName = "ARTIST_NAME";
                        break;
                    case Zalnodor.Common.AutoCompleteDataType.AlbumName:
                        view.Sort = columnName = "ALBUM_NAME";
                        break;
                    case Zalnodor.Common.AutoCompleteDataType.GenreName:
                        view.Sort = columnName = "GENRE_NAME";
                        break;
                    case Zalnodor.Common.AutoCompleteDataType.TrackNo:
                        view.Sort = columnName = "ALBUM_TRACK";
                        break;
                    case Zalnodor.Common.AutoCompleteDataType.Year:
                        view.Sort = columnName = "YEAR";
                        break;
                    case Zalnodor.Common.AutoCompleteDataType.Publisher:
                        view.Sort = columnName = "PUBLISHER";
                        break;
                    case Zalnodor.Common.AutoCompleteDataType.WritterName:
                        view.Sort = columnName = "WRITER_NAME";
                        break;
                    case Zalnodor.Common.AutoCompleteDataType.ComposerName:
                        view.Sort = columnName = "COMPOSER_NAME";
                        break;
                }

                System.Collections.Generic.List<string> lowerValues = new System.Collections.Generic.List<string>();
                // None, or any other type without a case, leaves columnName null, and the method
                // returns an empty list.
                if (!string.IsNullOrEmpty(columnName))
                {
                    for (int index = 0; index < view.Count; index++)
                    {
                        // A DBNull cell becomes an empty string through ToString, so empty values
                        // collapse into a single "" entry.
                        string value = view[index][columnName].ToString();
                        // lowerValues holds the lower-cased form of each value already taken, so
                        // only the first spelling met in sort order is kept. For example, from
                        // "ABBA", "Abba", "abba" only the one that sorts first is returned.
                        if (!lowerValues.Contains(value.ToLower()))
                        {
                            lowerValues.Add(value.ToLower());
                            result.Add(value);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Property dialogs name the category directly, so no mapping from a rule target is needed
        /// here.
        /// </summary>
        private void Property_AutoCompleteDataRequested (object sender, PropertyAutoCompleteDataRequestArgs e)
        {
            e.AutoCompleteDataList = GetAutoCompleteData(e.AutoCompleteDataType);
        }

        /// <summary>
        /// Creates four smart playlists on a target, fills each one's songs, stores its rule text,
        /// then refreshes the view. A target id of 0 does nothing.
        /// </summary>
        private void CreateDefaultPaylists (uint targetId)
        {
            if (targetId == 0u)
            {
                return;
            }

            // playlistNames and playlistTypes are matched by position through nameIndex, so both
            // arrays must keep the same order and length.
            string[] playlistNames = new string[]
            {
                Zalnodor.Properties.Resources.String_DefaultPlaylist_LatestResisteredSongs,
                Zalnodor.Properties.Resources.String_DefaultPlaylist_LatestReleasedSongs,
                Zalnodor.Properties.Resources.String_DefaultPlaylist_FavariteSongs,
                Zalnodor.Properties.Resources.String_DefaultPlaylist_WakuWakuSongs
            };
            DefaultSmartPlaylistTypes[] playlistTypes = new DefaultSmartPlaylistTypes[]
            {
                DefaultSmartPlaylistTypes.LatestResisteredSongs,
                DefaultSmartPlaylistTypes.LatestReleasedSongs,
                DefaultSmartPlaylistTypes.FavariteSongs,
                DefaultSmartPlaylistTypes.WakuwakuSongs
            };

            int nameIndex = 0;
            foreach (DefaultSmartPlaylistTypes playlistType in playlistTypes)
            {
                // Begin and end are guarded by the same test, so the tree's update calls stay
                // paired for every type, with WakuwakuSongs left unbracketed.
                if (playlistType != DefaultSmartPlaylistTypes.WakuwakuSongs)
                {
                    targetTreeView.BeginUpdateTargetTreeView();
                }
                Zalnodor.Music.Database.SmartPlaylistProperty property = GetSmartPlaylistProperty(playlistType);
                // The playlist is created first, and its id is then looked up by the name
                // CreateNewPlaylist returned. That name is used for every later database call, so
                // a name the creation step changed still matches.
                string playlistName = CreateNewPlaylist(targetId, Zalnodor.Controls.TreeViewPlaylistIcon.SmartPlaylist, playlistNames[nameIndex]);
                string playlistId = _dbMaster.GetPlaylistID(targetId, playlistName);
                // Any exception while filling one playlist is swallowed. The loop then moves on to
                // the next type, and the finally block still advances nameIndex and closes the
                // tree update.
                try
                {
                    int autoUpdate = property.AutoUpdate ? 1 : 0;
                    string propertyText = Zalnodor.Music.Database.SmartPlaylistFunction.ToString(property);
                    // All four default properties have AutoUpdate false, so each default playlist
                    // takes this branch and receives a snapshot of the songs matching its rules.
                    if (!property.AutoUpdate)
                    {
                        // Attribute 2002 is written with value 1 and the rule text before the
                        // filtered view for this playlist is created, so the view is built after
                        // the rule text is stored.
                        _dbMaster.SetPlaylistAtt(targetId, playlistId, 2002, 1, new int[] { 1 }, new string[] { propertyText });
                        System.Collections.Generic.List<string> songIds = new System.Collections.Generic.List<string>();
                        using (System.Data.DataView view = _dbMaster.CreateCustomFilteredView(targetId, playlistName, null, null))
                        {
                            for (int index = 0; index < view.Count; index++)
                            {
                                songIds.Add((string)view[index]["SONG_ID"]);
                            }
                        }
                        // The snapshot's SONG_ID values replace the playlist's song list, in the
                        // order the view returned them.
                        _dbMaster.ReplacePlaylistSong(targetId, playlistName, songIds);
                    }
                    else
                    {
                        // An auto-updating playlist is stored with no songs of its own.
                        _dbMaster.ReplacePlaylistSong(targetId, playlistName, new string[0]);
                    }
                    // The attribute is written again with the real AutoUpdate flag. For a snapshot
                    // playlist this turns the value 1 from the earlier write into 0.
                    _dbMaster.SetPlaylistAtt(targetId, playlistId, 2002, 1, new int[] { autoUpdate }, new string[] { propertyText });
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    nameIndex++;
                    if (playlistType != DefaultSmartPlaylistTypes.WakuwakuSongs)
                    {
                        targetTreeView.EndUpdateTargetTreeView();
                    }
                }
            }

            // If no target is selected yet, the new target becomes the selection with an empty
            // playlist name before the view is refreshed.
            if (!_dbMaster.IsTargetSelected)
            {
                _dbMaster.TargetDevice = targetId;
                _dbMaster.TargetPlaylistName = "";
            }
            _dbMaster.RefreshView();
        }

        /// <summary>
        /// Returns the fixed rule set for one default playlist type. Each type is limited to 10
        /// songs with AND matching and no auto update. A type with no case returns the property as
        /// constructed.
        /// </summary>
        private Zalnodor.Music.Database.SmartPlaylistProperty GetSmartPlaylistProperty (DefaultSmartPlaylistTypes playlistType)
        {
            Zalnodor.Music.Database.SmartPlaylistProperty property = new Zalnodor.Music.Database.SmartPlaylistProperty();
            switch (playlistType)
            {
                case DefaultSmartPlaylistTypes.LatestResisteredSongs:
                    property.AndMatch = true;
                    property.AutoUpdate = false;
                    property.ExceedLimit = true;
                    property.LimitType = Zalnodor.Music.Database.SmartPlaylistLimitType.Songs;
                    property.LimitValue = 10;
                    property.RandomSeed = 174842343;
                    property.SortOrder = Zalnodor.Music.Database.SmartPlaylistSortOrderType.CREATED;
                    property.SortOrderReverce = true;
                    property.UseRules = false;
                    break;
                case DefaultSmartPlaylistTypes.LatestReleasedSongs:
                    {
                        property.AndMatch = true;
                        property.AutoUpdate = false;
                        property.ExceedLimit = true;
                        property.LimitType = Zalnodor.Music.Database.SmartPlaylistLimitType.Songs;
                        property.LimitValue = 10;
                        property.RandomSeed = 15052770;
                        property.SortOrder = Zalnodor.Music.Database.SmartPlaylistSortOrderType.None;
                        property.SortOrderReverce = false;
                        property.UseRules = true;
                        Zalnodor.Music.Database.SmartPlaylistRuleRecord rule = new Zalnodor.Music.Database.SmartPlaylistRuleRecord();
                        // The YEAR rule's value is the current year minus 3, minus 1 again, so it
                        // is four below the current year, compared with Bigger.
                        int fromYear = System.DateTime.Now.Year - 3;
                        rule.DateUnit = Zalnodor.Music.Database.SmartPlaylistDateUnit.Day;
                        rule.Operator = Zalnodor.Music.Database.SmartPlaylistOperatorType.Bigger;
                        rule.RandomSeed = 0;
                        rule.Target = Zalnodor.Music.Database.SmartPlaylistTarget.YEAR;
                        rule.UseCondition = true;
                        rule.Value = (fromYear - 1).ToString();
                        property.Rules.Add(rule);
                        break;
                    }
                case DefaultSmartPlaylistTypes.FavariteSongs:
                    {
                        property.AndMatch = true;
                        property.AutoUpdate = false;
                        property.ExceedLimit = true;
                        property.LimitType = Zalnodor.Music.Database.SmartPlaylistLimitType.Songs;
                        property.LimitValue = 10;
                        property.RandomSeed = 0;
                        property.SortOrder = Zalnodor.Music.Database.SmartPlaylistSortOrderType.USER_RATING;
                        property.SortOrderReverce = false;
                        property.UseRules = true;
                        Zalnodor.Music.Database.SmartPlaylistRuleRecord rule = new Zalnodor.Music.Database.SmartPlaylistRuleRecord();
                        rule.DateUnit = Zalnodor.Music.Database.SmartPlaylistDateUnit.Day;
                        rule.Operator = Zalnodor.Music.Database.SmartPlaylistOperatorType.Bigger;
                        rule.RandomSeed = 0;
                        rule.Target = Zalnodor.Music.Database.SmartPlaylistTarget.USER_RATING;
                        rule.UseCondition = true;
                        // The rating rule compares USER_RATING against "2" with Bigger, and
                        // results are sorted by USER_RATING.
                        rule.Value = "2";
                        property.Rules.Add(rule);
                        break;
                    }
                case DefaultSmartPlaylistTypes.WakuwakuSongs:
                    {
                        property.AndMatch = true;
                        property.AutoUpdate = false;
                        property.ExceedLimit = true;
                        property.LimitType = Zalnodor.Music.Database.SmartPlaylistLimitType.Songs;
                        property.LimitValue = 10;
                        property.RandomSeed = 1866335777;
                        property.SortOrder = Zalnodor.Music.Database.SmartPlaylistSortOrderType.None;
                        property.SortOrderReverce = false;
                        property.UseRules = true;
                        Zalnodor.Music.Database.SmartPlaylistRuleRecord rule = new Zalnodor.Music.Database.SmartPlaylistRuleRecord();
                        rule.DateUnit = Zalnodor.Music.Database.SmartPlaylistDateUnit.Day;
                        rule.Operator = Zalnodor.Music.Database.SmartPlaylistOperatorType.Included;
                        rule.RandomSeed = 0;
                        rule.Target = Zalnodor.Music.Database.SmartPlaylistTarget.DESCRIPTION;
                        rule.UseCondition = true;
                        // The rule compares DESCRIPTION against the text "Picnic" with the
                        // Included operator.
                        rule.Value = "Picnic";
                        property.Rules.Add(rule);
                        break;
                    }
            }
            return property;
        }

        /// <summary>
        /// Picks the tree icon for a target playlist from its T_PLAYLIST row. A playlist that is
        /// not found keeps the plain Playlist icon.
        /// </summary>
        private Zalnodor.Controls.TreeViewPlaylistIcon GetTargetPlaylistIcon (uint targetId, string playlistName)
        {
            Zalnodor.Controls.TreeViewPlaylistIcon icon = Zalnodor.Controls.TreeViewPlaylistIcon.Playlist;
            System.Data.DataTable playlistTable = Zalnodor.Music.Database._MasterDatabaseAccessor2.GetTable(_dbMaster, "T_PLAYLIST");
            using (System.Data.DataView view = new System.Data.DataView())
            {
                view.Table = playlistTable;
                view.Sort = "TARGET_ID, PLAYLIST_NAME";
                // Find relies on the two-column sort just set, and the key values must be given in
                // the same order. A negative result means no row matched.
                int index = view.Find(new object[] { (int)targetId, playlistName });
                if (0 <= index)
                {
                    System.Data.DataRow row = view[index].Row;
                    // Crossfade is checked first, so a row with _CFD_ON above 0 gets the crossfade
                    // icon even when _DYN_MOD is set. GetTargetPlaylistType gives the same row
                    // type Dynamic.
                    if (!row.IsNull("_CFD_ON") && 0 < (int)row["_CFD_ON"])
                    {
                        icon = Zalnodor.Controls.TreeViewPlaylistIcon.CrossfadePlaylist;
                    }
                    else if (!row.IsNull("_DYN_MOD"))
                    {
                        icon = Zalnodor.Controls.TreeViewPlaylistIcon.SmartPlaylist;
                    }
                }
            }
            return icon;
        }

        /// <summary>
        /// Tests the row's "_1" cell for the bit with value 8. This happens only in TARGET display
        /// mode; every other mode returns false, and a null row throws.
        /// </summary>
        private System.Boolean ContainsDynamicPlaylistSongs (System.Windows.Forms.DataGridViewRow row)
        {
            bool contains = false;
            if (row == null)
            {
                throw new System.ArgumentNullException("row");
            }
            if (fileListDataGridView.DisplayMode == Zalnodor.Controls.DISPLAY_MODE.TARGET)
            {
                // The cell value is unboxed as int, so it must hold a non-null int in TARGET mode
                // or the cast throws.
                int flags = (int)row.Cells["_1"].Value;
                if ((flags & 8) > 0)
                {
                    contains = true;
                }
            }
            return contains;
        }

        /// <summary>
        /// Classifies a target playlist. A null _DYN_MOD means Static, with the Crossfade or Normal
        /// subtype from _CFD_ON. A non-null value means Dynamic, and 0 or 1 selects the live-update
        /// subtype. Target 0, an empty name or a missing row gives None for both.
        /// </summary>
        private PlaylistTypeInfo GetTargetPlaylistType (uint targetId, string playlistName)
        {
            if (targetId == 0u || string.IsNullOrEmpty(playlistName))
            {
                return new PlaylistTypeInfo(PlaylistTypes.None, PlaylistSubTypes.None);
            }

            PlaylistTypes type = PlaylistTypes.None;
            PlaylistSubTypes subType = PlaylistSubTypes.None;
            System.Data.DataTable playlistTable = Zalnodor.Music.Database._MasterDatabaseAccessor2.GetTable(_dbMaster, "T_PLAYLIST");
            using (System.Data.DataView view = new System.Data.DataView())
            {
                view.Table = playlistTable;
                view.Sort = "TARGET_ID, PLAYLIST_NAME";
                int index = view.Find(new object[] { (int)targetId, playlistName });
                if (0 <= index)
                {
                    System.Data.DataRow row = view[index].Row;
                    if (row.IsNull("_DYN_MOD"))
                    {
                        type = PlaylistTypes.Static;
                        if (!row.IsNull("_CFD_ON") && 0 < (int)row["_CFD_ON"])
                        {
                            subType = PlaylistSubTypes.Crossfade;
                        }
                        else
                        {
                            subType = PlaylistSubTypes.Normal;
                        }
                    }
                    else
                    {
                        type = PlaylistTypes.Dynamic;
                        // A _DYN_MOD value other than 0 or 1 leaves the subtype None while the
                        // type stays Dynamic.
                        switch ((int)row["_DYN_MOD"])
                        {
                            case 0:
                                subType = PlaylistSubTypes.WithoutLiveUpdate;
                                break;
                            case 1:
                                subType = PlaylistSubTypes.WithLiveUpdate;
                                break;
                        }
                    }
                }
            }
            return new PlaylistTypeInfo(type, subType);
        }

        /// <summary>
        /// IsStaticPlaylist is true only for a playlist that exists and has a null _DYN_MOD. A
        /// missing playlist reports false.
        /// </summary>
        private void OptionSettingForm_OnCrossfadePlaylistType (StaticPlaylistTypeEventArgs e)
        {
            PlaylistTypeInfo typeInfo = GetTargetPlaylistType(e.TargetID, e.PlaylistName);
            e.IsStaticPlaylist = typeInfo.PlaylistTypes == PlaylistTypes.Static;
        }

        /// <summary>
        /// Sets each Edit menu item from its availability property. During synchronous processing
        /// the items are turned off by EditMenuEnabledForSynchronousProcessing instead, and nothing
        /// else is set.
        /// </summary>
        private void EditMenu_EnableControl ()
        {
            if (IsSynchronousProcessing)
            {
                EditMenuEnabledForSynchronousProcessing(false);
                return;
            }
            mainMenu_EditMenu_Copy.Enabled = IsCopyMenuAvialable;
            mainMenu_EditMenu_Paste.Enabled = IsPasteMenuAvialable;
            mainMenu_EditMenu_Delete.Enabled = IsDeleteMenuAvialable;
            // Read once so the menu item and the toolbar button always agree.
            bool propertyAvailable = IsPropertyMenuAvailable;
            mainMenu_EditMenu_Property.Enabled = propertyAvailable;
            toolBar_Property.Enabled = propertyAvailable;
            mainMenu_EditMenu_SelectAll.Enabled = IsSelectAllMenuAvailable;
        }

        /// <summary>
        /// Message filter for the application's message loop. Returning true swallows the message.
        /// Only mouse-wheel messages are ever swallowed, and only while this form is active and the
        /// message's window belongs to a known Control.
        /// </summary>
        public System.Boolean PreFilterMessage (ref System.Windows.Forms.Message m)
        {
            // Mono hands its idle loop a WM_ENTERIDLE each time it wakes; any other message of the
            // form's thread lets Application_Idle run once.
            if (m.Msg != WM_ENTERIDLE && !this.InvokeRequired)
            {
                _messageBeforeIdle = true;
            }
            // Every message other than the wheel passes through untouched after the idle flag is
            // updated.
            if (m.Msg != WM_MOUSEWHEEL)
            {
                return false;
            }
            // Wheel messages while another form is active are left to normal dispatch.
            if (this != System.Windows.Forms.Form.ActiveForm)
            {
                return false;
            }
            System.Windows.Forms.Control source = System.Windows.Forms.Control.FromHandle(m.HWnd);
            if (source == null)
            {
                return false;
            }

            // The cursor position in screen coordinates, converted to client space separately for
            // each level of the walk. It is read from the cursor, not from lParam: Mono's
            // WM_MOUSEWHEEL carries the point relative to the window under the cursor.
            System.Drawing.Point screenPoint = System.Windows.Forms.Control.MousePosition;
            System.Windows.Forms.Control target = this;
            System.Drawing.Point clientPoint = this.PointToClient(screenPoint);
            System.Windows.Forms.Control child;
            // Descends from the form to the deepest visible, enabled child under the cursor,
            // converting the point into each child's client space on the way. The loop ends when
            // no child contains the point.
            while ((child = target.GetChildAtPoint(clientPoint, System.Windows.Forms.GetChildAtPointSkip.Invisible | System.Windows.Forms.GetChildAtPointSkip.Disabled)) != null)
            {
                target = child;
                clientPoint = child.PointToClient(screenPoint);
            }

            // If the control that received the wheel is already the one under the cursor, the
            // message is dispatched normally.
            if (source != target)
            {
                // Matching uses the runtime type's simple name, so only those four exact class
                // names get the forwarded message; a subclass with another name does not.
                switch (target.GetType().Name)
                {
                    case "IxdavoDataGridView":
                    case "IxdavoMultiSelectableListBox":
                    case "IxdavoTreeView":
                    case "IxdavoVolume":
                        // WParam and LParam are truncated to their low 32 bits, which hold the
                        // wheel delta, key state and packed point.
                        Zalnodor.Win32.Win32API.SendMessage(target.Handle, m.Msg, unchecked((int)m.WParam.ToInt64()), unchecked((int)m.LParam.ToInt64()));
                        break;
                }
                // The original message is swallowed whenever the target differs, even when the
                // target's type is not listed and nothing is forwarded.
                return true;
            }
            return false;
        }

        private void RefreshViewWithoutTargetView ()
        {
            RefreshViewWithoutTargetView(false);
        }

        /// <summary>
        /// With isReset, the artist and album selections in _dbMaster are cleared first, and both
        /// lists start at the top with no selection. The order matters: the artist list writes its
        /// selection back to _dbMaster before the album list and the file grid are rebuilt.
        /// </summary>
        private void RefreshViewWithoutTargetView (bool isReset)
        {
            if (isReset)
            {
                _dbMaster.SelectArtists(null);
                _dbMaster.SelectAlbums(null);
            }
            RefreshArtistList(isReset);
            RefreshAlbumList(isReset);
            RefreshFileListView();
        }

        private void RefreshFileListAndAlbumList ()
        {
            RefreshAlbumList();
            RefreshFileListView();
        }

        /// <summary>
        /// Rebinds the file grid to a fresh copy of _dbMaster.FilteredView while keeping the column
        /// layout, selection state and top visible song. Row-selection changes stay locked from the
        /// start until the rebinding is finished.
        /// </summary>
        private void RefreshFileListView ()
        {
            fileListDataGridView.LockRowSelectionChangingState();

            uint topTargetId = 0u;
            string topSongId = null;
            int topListSongId = 0;
            // The top visible row is recorded by target id, SONG_ID and LISTSONG_ID rather than by
            // index, because the new table's rows may be in a different order. If reading these
            // fails, the defaults stay and the later lookup can still run.
            int rowIndex = fileListDataGridView.FirstDisplayedScrollingRowIndex;
            if (rowIndex >= 0)
            {
                try
                {
                    System.Windows.Forms.DataGridViewRow topRow = fileListDataGridView.Rows[rowIndex];
                    topTargetId = fileListDataGridView.NowTargetID;
                    topSongId = (string)topRow.Cells["SONG_ID"].Value;
                    topListSongId = (int)topRow.Cells["LISTSONG_ID"].Value;
                }
                catch
                {
                }
            }

            // Column info is captured before the old table is replaced and applied again after the
            // display mode and sort are set.
            System.Collections.Generic.List<Zalnodor.DataManager.DisplayItemInfo> columnInfo = GetDisplayedColumnInfo();
            System.Data.DataTable oldTable = fileListDataGridView.DataSource as System.Data.DataTable;
            if (oldTable != null)
            {
                oldTable.Dispose();
            }
            // ToTable makes a standalone copy, so later changes to FilteredView do not reach the
            // grid until the next refresh. ApplySearchRatingFilter then works on that copy.
            System.Data.DataTable newTable = _dbMaster.FilteredView.ToTable();
            ApplySearchRatingFilter(newTable);
            // Mono rebuilds the bound columns when DataSource changes, so their layout is carried
            // over by name.
            System.Collections.Generic.Dictionary<string, System.Windows.Forms.DataGridViewColumn> oldColumns = new System.Collections.Generic.Dictionary<string, System.Windows.Forms.DataGridViewColumn>();
            foreach (System.Windows.Forms.DataGridViewColumn column in fileListDataGridView.Columns)
            {
                oldColumns[column.Name] = column;
            }
            fileListDataGridView.DataSource = newTable;
            foreach (System.Windows.Forms.DataGridViewColumn column in fileListDataGridView.Columns)
            {
                System.Windows.Forms.DataGridViewColumn oldColumn;
                // Layout is copied only to columns whose object changed but whose name matches. A
                // column that is new by name keeps its defaults.
                if (oldColumns.TryGetValue(column.Name, out oldColumn) && oldColumn != column)
                {
                    column.MinimumWidth = oldColumn.MinimumWidth;
                    column.Width = oldColumn.Width;
                    column.HeaderText = oldColumn.HeaderText;
                    column.DefaultCellStyle = oldColumn.DefaultCellStyle;
                    column.Visible = oldColumn.Visible;
                }
            }

            // Display mode follows from two facts: whether a target is selected, and whether the
            // matching playlist name is empty. No target with no library playlist gives LIBRARY. A
            // target with a playlist gives TARGET_PLAYLIST.
            if (!_dbMaster.IsTargetSelected)
            {
                if (_dbMaster.PlaylistName == string.Empty)
                {
                    fileListDataGridView.DisplayMode = Zalnodor.Controls.DISPLAY_MODE.LIBRARY;
                }
                else
                {
                    fileListDataGridView.DisplayMode = Zalnodor.Controls.DISPLAY_MODE.LIBRARY_PLAYLIST;
                }
            }
            else if (_dbMaster.TargetPlaylistName == string.Empty)
            {
                fileListDataGridView.DisplayMode = Zalnodor.Controls.DISPLAY_MODE.TARGET;
            }
            else
            {
                fileListDataGridView.DisplayMode = Zalnodor.Controls.DISPLAY_MODE.TARGET_PLAYLIST;
            }

            // The new table must contain an IMPORT_FOLDER column; otherwise the indexer returns
            // null and setting the alignment throws.
            System.Windows.Forms.DataGridViewColumn importFolderColumn = fileListDataGridView.Columns["IMPORT_FOLDER"];
            importFolderColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;

            UpdateNowTargetIdForFileListView();
            SetSortedColumnToFileList();
            SetDisplayedColumnInfo(columnInfo);
            // The saved row selection is rolled back while the lock is still held, and only then
            // unlocked.
            fileListDataGridView.RollbackRowSelectionChangingState();
            fileListDataGridView.UnlockRowSelectionChangingState();

            try
            {
                // The scroll position is not restored while the selected tree node is changing, so
                // a node switch shows its list from the top. Failures in the lookup are ignored.
                if (!IsChangingSelectedNode)
                {
                    rowIndex = fileListDataGridView.GetRowIndexBySongId(topTargetId, topSongId, topListSongId, true);
                    if (rowIndex >= 0)
                    {
                        fileListDataGridView.FirstDisplayedScrollingRowIndex = rowIndex;
                    }
                }
            }
            catch
            {
            }

            // The player panel and file count are updated last, after the grid holds the new rows.
            UpdatePlayerPanelDisplayForChangeFilteredView();
            UpdateNumberOfFilesDisplay(false);
            IsUpdateNumberOfFilesDisplay = true;
        }

        private void RefreshArtistList ()
        {
            RefreshArtistList(false);
        }

        /// <summary>
        /// Rebuilds the artist list box from _dbMaster.ArtistNames and keeps the previous
        /// selection, matching names case-insensitively. Any surviving selection is written back to
        /// _dbMaster.
        /// </summary>
        private void RefreshArtistList (bool isReset)
        {
            System.Collections.Generic.IList<string> artistNames = _dbMaster.ArtistNames;
            int topIndex = -1;
            System.Collections.Generic.Dictionary<string, string> selectedArtists = new System.Collections.Generic.Dictionary<string, string>();

            if (isReset)
            {
                if (artistListBox.Items.Count > 0)
                {
                    topIndex = 0;
                }
            }
            else
            {
                if (artistListBox.Items.Count > 0)
                {
                    topIndex = artistListBox.TopIndex;
                }
                // Selection comes from _dbMaster first, and from the list box's own selected items
                // only when _dbMaster reports none. Keys are upper-cased, so two selected names
                // differing only in case make Add throw.
                foreach (string artist in _dbMaster.GetSelectedArtists())
                {
                    selectedArtists.Add(artist.ToUpper(), artist);
                }
                if (selectedArtists.Count == 0)
                {
                    foreach (string artist in artistListBox.SelectedItems)
                    {
                        selectedArtists.Add(artist.ToUpper(), artist);
                    }
                }
            }

            artistListBox.BeginUpdate();
            // Selection events are suppressed while items are cleared and re-added, so the rebuilt
            // selection does not fire handlers one item at a time.
            artistListBox.AllowSelectedEventNotify = false;
            artistListBox.ClearItems();

            bool anySelected = false;
            for (int index = 0; index < artistNames.Count; index++)
            {
                string artistName = artistNames[index];
                int itemIndex = artistListBox.Items.Add(artistName);
                // A name that differs only in case from a remembered one is still re-selected. For
                // example, "abba" selected before matches a new item "ABBA".
                if (selectedArtists.ContainsKey(artistName.ToUpper()))
                {
                    artistListBox.SelectedIndices.Add(itemIndex);
                    anySelected = true;
                }
            }

            // If something was selected before but none of it survived the reload, the list and
            // _dbMaster are both cleared. If nothing was selected before, neither is touched.
            if (selectedArtists.Count != 0 && !anySelected)
            {
                artistListBox.SelectedIndices.Clear();
                _dbMaster.SelectArtists(null);
            }
            else if (anySelected)
            {
                // The names written back are the list box's current items, so _dbMaster receives
                // the new list's spelling rather than the remembered one.
                int selectedCount = artistListBox.SelectedItems.Count;
                string[] selectedNames = new string[selectedCount];
                for (int index = 0; index < selectedCount; index++)
                {
                    selectedNames[index] = artistListBox.SelectedItems[index].ToString();
                }
                // The old scroll position is restored only when the new list has more items than
                // that index. For example, an old TopIndex of 5 is dropped when only 3 artists
                // remain.
                if (artistListBox.Items.Count > topIndex)
                {
                    artistListBox.TopIndex = topIndex;
                }
                _dbMaster.SelectArtists(selectedNames);
            }

            artistListBox.AllowSelectedEventNotify = true;
            artistListBox.EndUpdate();
            UpdateIsAllArtistAlbumSelected();
        }

        private System.Boolean RefreshAlbumList ()
        {
            return RefreshAlbumList(false);
        }

        /// <summary>
        /// Rebuilds the album list box with the same selection and scroll rules as
        /// RefreshArtistList, writing to SelectAlbums instead. The result is always false.
        /// </summary>
        private System.Boolean RefreshAlbumList (bool isReset)
        {
            System.Collections.Generic.IList<string> albumNames = _dbMaster.AlbumNames;
            int topIndex = -1;
            System.Collections.Generic.Dictionary<string, string> selectedAlbums = new System.Collections.Generic.Dictionary<string, string>();

            if (isReset)
            {
                if (albumListBox.Items.Count > 0)
                {
                    topIndex = 0;
                }
            }
            else
            {
                if (albumListBox.Items.Count > 0)
                {
                    topIndex = albumListBox.TopIndex;
                }
                foreach (string album in _dbMaster.GetSelectedAlbums())
                {
                    selectedAlbums.Add(album.ToUpper(), album);
                }
                if (selectedAlbums.Count == 0)
                {
                    foreach (string album in albumListBox.SelectedItems)
                    {
                        selectedAlbums.Add(album.ToUpper(), album);
                    }
                }
            }

            albumListBox.BeginUpdate();
            albumListBox.AllowSelectedEventNotify = false;
            albumListBox.ClearItems();

            bool anySelected = false;
            _dbMaster.GetSelectedArtists();
            for (int index = 0; index < albumNames.Count; index++)
            {
                string albumName = albumNames[index];
                int itemIndex = albumListBox.Items.Add(albumName);
                if (selectedAlbums.ContainsKey(albumName.ToUpper()))
                {
                    albumListBox.SelectedIndices.Add(itemIndex);
                    anySelected = true;
                }
            }

            if (selectedAlbums.Count != 0 && !anySelected)
            {
                albumListBox.SelectedIndices.Clear();
                _dbMaster.SelectAlbums(null);
            }
            else if (anySelected)
            {
                int selectedCount = albumListBox.SelectedItems.Count;
                string[] selectedNames = new string[selectedCount];
                for (int index = 0; index < selectedCount; index++)
                {
                    selectedNames[index] = albumListBox.SelectedItems[index].ToString();
                }
                if (albumListBox.Items.Count > topIndex)
                {
                    albumListBox.TopIndex = topIndex;
                }
                _dbMaster.SelectAlbums(selectedNames);
            }

            albumListBox.AllowSelectedEventNotify = true;
            albumListBox.EndUpdate();
            UpdateIsAllArtistAlbumSelected();
            return false;
        }

        /// <summary>
        /// Rebuilds the target tree from _dbMaster.TargetPlaylistNames, setting each node's icon
        /// with GetTargetPlaylistIcon, and then restores a selection. Nothing happens while the
        /// tree reports an update in progress or when the name list is null.
        /// </summary>
        private void RefreshTargetView (string selectPlaylistName)
        {
            if (targetTreeView.IsNowUpdating)
            {
                return;
            }

            System.Collections.Generic.IList<string> playlistNames = _dbMaster.TargetPlaylistNames;
            // The selected node and node count are captured before ClearNodes, because the
            // selection rules below compare against the old tree.
            System.Windows.Forms.TreeNode selectedNode = targetTreeView.SelectedNode;
            int oldNodeCount = targetTreeView.Nodes.Count;
            if (playlistNames == null)
            {
                return;
            }

            // The new count includes one node beyond the playlist names.
            int newNodeCount = playlistNames.Count + 1;
            targetTreeView.BeginUpdate();
            targetTreeView.ClearNodes();
            uint targetId = _dbMaster.TargetDevice;
            for (int index = 0; index < playlistNames.Count; index++)
            {
                Zalnodor.Controls.TreeViewPlaylistIcon icon = GetTargetPlaylistIcon(targetId, playlistNames[index]);
                targetTreeView.AddPlaylist("Playlist", playlistNames[index], (int)icon);
            }

            if (string.IsNullOrEmpty(selectPlaylistName))
            {
                if (targetTreeView.Nodes.Count > 0 && selectedNode != null)
                {
                    // When the tree has grown, the old selection is found again by its text,
                    // because indexes may have shifted. Otherwise the old index is reused. For
                    // example, 4 old nodes and 4 playlists give 5 > 4, so selection is by text.
                    if (newNodeCount > oldNodeCount)
                    {
                        targetTreeView.SelectPlaylist(selectedNode.Text);
                    }
                    else
                    {
                        targetTreeView.SelectedNodeIndex = selectedNode.Index;
                    }
                }
                else
                {
                    // An empty tree or no prior selection falls back to the all-songs node.
                    targetTreeView.SelectAllSongsNode();
                }
            }
            else
            {
                // An explicit playlist name always wins over the remembered selection.
                targetTreeView.SelectPlaylist(selectPlaylistName);
            }

            targetTreeView.EndUpdate();
            targetTreeView.Refresh();
        }

        /// <summary>
        /// BeginNodeUpdate and EndNodeUpdate set and clear _changingNode. While it is set,
        /// RefreshFileListView skips restoring the grid's scroll position.
        /// </summary>
        private void BeginNodeUpdate ()
        {
            _changingNode = true;
        }

        private void EndNodeUpdate ()
        {
            _changingNode = false;
        }

        private bool IsChangingSelectedNode
        {
            get { return _changingNode; }
        }

        /// <summary>
        /// These handlers only forward their arguments to the matching _EventHandler methods.
        /// </summary>
        private void EachViewQueryContinueDrag (object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
        {
            EachViewQueryContinueDrag_EventHandler(sender, e);
        }

        private void libraryTreeView_MouseClick (object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LibraryTreeView_MouseClick_EventHandler(sender, e);
        }

        private void Playback_DoubleClick (object sender, System.EventArgs e)
        {
            Playback_DoubleClick_EventHandler(sender, e);
        }

        private void libraryTreeView_Enter (object sender, System.EventArgs e)
        {
            LibraryTreeView_Enter_EventHandler(sender, e);
        }
    }
}

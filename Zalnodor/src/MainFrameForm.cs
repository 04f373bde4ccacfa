/*
 * Builds and runs the application's main window, of which this part holds startup, layout and
 * file-list helpers. The constructor shows the splash screen, creates the master database object,
 * music player and managed-path context, and applies any /lang= culture. Only then does it build
 * the designer controls, set splitter minimums and run the InitializeApplication chain. The
 * file-list grid's column layout is shared with _userSettingAccesser.Items: context-menu items
 * carry a DisplayItemId tag, toggling one rewrites column display indices and saves the settings.
 * Other helpers fill the add-to-playlist submenus, draw drag images through DragHelper, persist
 * window placement as a Win32 WINDOWPLACEMENT, and route private and device-change messages in
 * WndProc.
 */
namespace Zalnodor
{
    using Zalnodor.Controls;
    using Zalnodor.DataManager;
    using Zalnodor.DeviceManager;
    using Zalnodor.Music.COM;
    using Zalnodor.Music.Database;
    using Zalnodor.Music.Database.DAP;
    using Zalnodor.Music.File;
    using Zalnodor.Music.Player;
    using Zalnodor.Music.Types;
    using Zalnodor.Utility;
    using Zalnodor.Win32;
    using static Zalnodor.Win32.Win32API;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization.Formatters.Soap;
    using System.Threading;
    using System.Windows.Forms;

    public partial class MainFrameForm : Form, IMessageFilter
    {
        private string analyzingSongID = "";
        private bool _allowTextChanedEvent = true;
        private List<OverflowPlaylistForm.PlaylistInfo> _otherPlaylistListForLibrary = new List<OverflowPlaylistForm.PlaylistInfo>();
        private List<OverflowPlaylistForm.PlaylistInfo> _otherPlaylistListForTarget = new List<OverflowPlaylistForm.PlaylistInfo>();
        private Point _displayItemContextMenuClickPoint = Point.Empty;
        /// <summary>
        /// Full path of the database file under the per-user local application data folder; only
        /// the path string is built here, no folder or file is created.
        /// </summary>
        private string _localAppDataPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalnodor_Corporation"), "zalnodor.db");
        /// <summary>
        /// Holds the file-list column settings (Items) and the saved window placement (LastWinPos);
        /// UpdateFileListViewColumn writes Items back and calls Save, while SetWindowPosition only
        /// assigns LastWinPos.
        /// </summary>
        private UserSettingAccesser _userSettingAccesser = new UserSettingAccesser();
        private bool _initializingDeviceManager = true;
        private TargetDeviceFileSystemWatcher _targetFileSystemWatcher = new TargetDeviceFileSystemWatcher();
        /// <summary>
        /// AutoReset handles: each Set releases a single waiting thread and the handle returns to
        /// unsignaled by itself, so every wait needs its own Set.
        /// </summary>
        private EventWaitHandle _syncConfirmOverwriteWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
        private EventWaitHandle _syncConfirmSyncStopWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
        private IMasterDatabase2 _dbMaster;
        private MusicPlayer _musicPlayer;
        private ManagedPathContext _managedPathContext;
        private AutoPlaylistForm2 _autoPlaylistForm;
        private BackgroundAnalyze _backgroundAnalyzeModule;
        private string _dbConnectionString;
        private ITargetDictionary _dbDevices;
        private System.Windows.Forms.Timer _amazonTimer;
        private BackgroundWorker _backgroundWorkerSplash;
        private SplashScreenForm _splash;
        private CDBurn _cdBurn;
        private STABackgroundWorker backgroundWorkerSync;
        private ImageList _dragImage;
        private DelegateNextPlaybackSong _playbackCallback;
        private Size _lastSize;
        private Point _lastLocation;
        private Point _mouseDownPoint = Point.Empty;
        private bool _resumePlayback;
        private bool _lockfileListViewSort;
        private bool _fileListViewContextMenuCancel;
        private bool _changingNode;
        private bool _updateNumberOfFilesDisplay;
        private bool _synchronousProcessing;
        private bool _updateTargetFreeSpace;
        private bool _selectedLibraryView;
        private bool _fileListViewUpdateDisable;
        private bool _IsOnePassCompleted;
        private bool _syncCancel;
        private Zalnodor.Common.ConfirmDialogResult _confirmOverwriteDialogResult;
        private Zalnodor.Common.ConfirmDialogResult _confirmWriteErrorDialogResult;
        private Zalnodor.Common.SearchType _searchType = Zalnodor.Common.SearchType.All;
        private const int C_DELETE_PROGRESS_ITEM_MIN_COUNT = 100;

        /// <summary>
        /// Values passed with WM.USER_UPDATE_LIBRARY to UpUpdateLibraryUserMessaheHandler.
        /// </summary>
        internal enum USER_UPDATELIBRARY_MODE
        {
            /// <summary>
            /// WndProc passes WParam.ToInt32() on unchanged, so these members arrive as their plain
            /// int values.
            /// </summary>
            UPDATELIBRARY = 0,
            FORCECM = 1,
        }

        /// <summary>
        /// GetCommandLineStartUpArgs runs before InitializeComponent because the designer loads
        /// localized resources using the thread's CurrentUICulture, so the culture must already be
        /// set when the controls are built.
        /// </summary>
        public MainFrameForm()
        {
            // The splash screen is shown before any heavy construction; if any later step throws,
            // the catch closes it and rethrows with the original stack trace.
            this.SplashScreenShow();
            try
            {
                this._dbMaster = DatabaseObjectBuilder.CreateMasterDBObject2();
                this._musicPlayer = new MusicPlayer();
                this._managedPathContext = ManagedPathContext.Create();
                this.GetCommandLineStartUpArgs();
                this.InitializeComponent();
                this.InitializeSplitContainer();
                this.InitializeApplication();
                // Attaching any DataError handler stops DataGridView from showing its default
                // error dialog, so this empty handler silently drops grid data errors.
                this.fileListDataGridView.DataError += delegate (object sender1, DataGridViewDataErrorEventArgs arg1)
                {
                };
            }
            catch (Exception)
            {
                this.SplashScreenClose();
                throw;
            }
            // Registered only when construction succeeded, since any failure above rethrows before
            // this line is reached.
            Application.AddMessageFilter(this);
        }

        /// <summary>
        /// Only the first real argument (index 1, as index 0 is the program) is examined. Contains
        /// is checked on the lowercased text, but Replace and the list match are case-sensitive.
        /// "/lang=fr" gives "fr", which is found, and CreateSpecificCulture yields fr-FR.
        /// "/LANG=fr" passes the check but Replace leaves it unchanged, nothing matches, and it
        /// falls back to "en". "/lang=pt" also falls back to "en". With no such argument the thread
        /// culture is left untouched.
        /// </summary>
        private void GetCommandLineStartUpArgs()
        {
            string str = "/lang=";
            string[] strArray = new string[] { "en", "ja", "fr", "de", "es", "it", "nl", "ru", "zh-CN" };
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            if ((commandLineArgs.Length > 1) && commandLineArgs[1].ToLower().Contains(str))
            {
                string strCountSetting = commandLineArgs[1].Replace(str, "");
                string name = null;
                int num = 0;
                foreach (string strCount in strArray)
                {
                    if (strCountSetting.Equals(strCount))
                    {
                        name = strArray[num];
                        break;
                    }
                    num++;
                }
                if (name == null)
                {
                    name = strArray[0];
                }
                // UI culture is copied from the specific culture so resource lookup and
                // number/date formatting agree.
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(name);
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            }
        }

        /// <summary>
        /// Each display-item menu entry gets its DisplayItemId in Tag; UpdateFileListViewColumn
        /// unboxes menuItem.Tag to that enum, so any entry passed there must have been tagged here
        /// first or the cast fails.
        /// </summary>
        private void IntilaizeDisplayItemContextMenu()
        {
            this.contextMenuDisplayItem_Album.Tag = DataManager.DisplayItemId.AlbumName;
            this.contextMenuDisplayItem_Artist.Tag = DataManager.DisplayItemId.ArtistName;
            this.contextMenuDisplayItem_Genre.Tag = DataManager.DisplayItemId.GenreName;
            this.contextMenuDisplayItem_TrackNo.Tag = DataManager.DisplayItemId.TrackNumber;
            this.contextMenuDisplayItem_Publisher.Tag = DataManager.DisplayItemId.Publisher;
            this.contextMenuDisplayItem_Year.Tag = DataManager.DisplayItemId.Year;
            this.contextMenuDisplayItem_Size.Tag = DataManager.DisplayItemId.FileSize;
            this.contextMenuDisplayItem_Comment.Tag = DataManager.DisplayItemId.Comment;
            this.contextMenuDisplayItem_Duration.Tag = DataManager.DisplayItemId.Duration;
            this.contextMenuDisplayItem_EncFormat.Tag = DataManager.DisplayItemId.EncodeType;
            this.contextMenuDisplayItem_SamplingRate.Tag = DataManager.DisplayItemId.SamplingRate;
            this.contextMenuDisplayItem_BitRate.Tag = DataManager.DisplayItemId.Bitrate;
            this.contextMenuDisplayItem_Favarite.Tag = DataManager.DisplayItemId.Rating;
            this.contextMenuDisplayItem_AnalysisState.Tag = DataManager.DisplayItemId.AnalyzeStatus;
            this.contextMenuDisplayItem_Writter.Tag = DataManager.DisplayItemId.SongWriter;
            this.contextMenuDisplayItem_Composer.Tag = DataManager.DisplayItemId.Composer;
            this.contextMenuDisplayItem_FileName.Tag = DataManager.DisplayItemId.FileName;
            this.contextMenuDisplayItem_FilePath.Tag = DataManager.DisplayItemId.FilePath;
            this.contextMenuDisplayItem_ResistDate.Tag = DataManager.DisplayItemId.RegisterdDay;
            this.contextMenuDisplayItem_FileCreatedDate.Tag = DataManager.DisplayItemId.CreatedDay;
        }

        /// <summary>
        /// Keeps each of the three splitters from pushing its second panel off the edge after a
        /// resize. For each one, if the container is larger than Panel2MinSize and SplitterDistance
        /// plus Panel2 size plus SplitterWidth exceeds the container, the splitter is pulled back
        /// so Panel2 gets exactly its minimum. Example: client width 1000, Panel2MinSize 450,
        /// SplitterDistance 600, Panel2 width 420, splitter 4: 1024 &gt; 1000, so the distance
        /// becomes 550.
        /// </summary>
        private void CheckSplitContainerSizeAfterFormSized()
        {
            int num;
            Size clientSize = base.ClientSize;
            if (clientSize.Width > this.splitContainer_MainFrame.Panel2MinSize)
            {
                int num2 = (this.splitContainer_MainFrame.SplitterDistance + this.splitContainer_MainFrame.Panel2.Width) + this.splitContainer_MainFrame.SplitterWidth;
                if (num2 > base.ClientSize.Width)
                {
                    this.splitContainer_MainFrame.SplitterDistance = base.ClientSize.Width - this.splitContainer_MainFrame.Panel2MinSize;
                }
            }
            // The two inner splitters are measured by height against the main splitter's panels:
            // NavigationFileListSplit against Panel2, LeftSplit against Panel1.
            if (this.splitContainer_MainFrame.Panel2.Height > this.splitContainer_NavigationFileListSplit.Panel2MinSize)
            {
                num = (this.splitContainer_NavigationFileListSplit.SplitterDistance + this.splitContainer_NavigationFileListSplit.Panel2.Height) + this.splitContainer_NavigationFileListSplit.SplitterWidth;
                if (num > this.splitContainer_MainFrame.Panel2.Height)
                {
                    this.splitContainer_NavigationFileListSplit.SplitterDistance = this.splitContainer_MainFrame.Panel2.Height - this.splitContainer_NavigationFileListSplit.Panel2MinSize;
                }
            }
            if (this.splitContainer_MainFrame.Panel1.Height > this.splitContainer_LeftSplit.Panel2MinSize)
            {
                num = (this.splitContainer_LeftSplit.SplitterDistance + this.splitContainer_LeftSplit.Panel2.Height) + this.splitContainer_LeftSplit.SplitterWidth;
                if (num > this.splitContainer_MainFrame.Panel1.Height)
                {
                    this.splitContainer_LeftSplit.SplitterDistance = this.splitContainer_MainFrame.Panel1.Height - this.splitContainer_LeftSplit.Panel2MinSize;
                }
            }
        }

        /// <summary>
        /// Linear search of the saved display items; returns null when no entry has itemId, and
        /// UpdateFileListViewColumn uses the result directly, so every tagged menu id needs an
        /// entry in Items.
        /// </summary>
        private DataManager.DisplayItemInfo GetDisplayItemInfoByItemId(DataManager.DisplayItemId itemId)
        {
            DataManager.DisplayItemInfo result = null;
            int count = this._userSettingAccesser.Items.Count;
            for (int i = 0; i < count; i++)
            {
                DataManager.DisplayItemInfo info = this._userSettingAccesser.Items[i];
                if (info.itemId == itemId)
                {
                    result = info;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Subtraction is a valid comparison here because DisplayIndex values are small
        /// non-negative integers and cannot overflow.
        /// </summary>
        private int _columnCompareByDisplayIndex(DataGridViewColumn column1, DataGridViewColumn column2)
        {
            return (column1.DisplayIndex - column2.DisplayIndex);
        }

        /// <summary>
        /// Shows or hides the column tied to menuItem, placing a newly shown column at the display
        /// slot of the column that was right-clicked, then saves the whole layout. Every visible
        /// column except the target and USER_RATING is collected in display order. If
        /// menuItem.Checked the target is hidden; otherwise it is inserted at the clicked slot.
        /// Example: visible A(0), B(1), C(2), clicked on B, showing D: the list [A,B,C] becomes
        /// [A,D,B,C], renumbered 0 to 3, so D lands just left of B.
        /// </summary>
        private void UpdateFileListViewColumn(int clickColumnIndex, ToolStripMenuItem menuItem)
        {
            DataGridViewColumn column;
            DataGridViewColumn column2;
            DataGridViewColumn column3;
            string startImageColumnName = this.fileListDataGridView.GetStartImageColumnName();
            int num = this.fileListDataGridView.Columns[clickColumnIndex].DisplayIndex;
            DataManager.DisplayItemInfo displayItemInfoByItemId = this.GetDisplayItemInfoByItemId((DataManager.DisplayItemId)menuItem.Tag);
            DataGridViewColumn item = null;
            List<DataGridViewColumn> columnList = new List<DataGridViewColumn>();
            int count = this.fileListDataGridView.Columns.Count;
            for (int i = 0; i < count; i++)
            {
                column = this.fileListDataGridView.Columns[i];
                // The Rating item has no column of its own name; it is represented by the star
                // image column, which becomes the target instead.
                if ((column.Name == startImageColumnName) && (displayItemInfoByItemId.itemId == DataManager.DisplayItemId.Rating))
                {
                    item = column;
                }
                else if (column.Name == "USER_RATING")
                {
                }
                else if (column.Name == displayItemInfoByItemId.columnName)
                {
                    item = column;
                }
                else if (column.Visible)
                {
                    // The target column is never added to this list, so hiding it simply leaves it
                    // out of the renumbering below.
                    columnList.Add(column);
                }
            }
            columnList.Sort(new Comparison<DataGridViewColumn>(this._columnCompareByDisplayIndex));
            if (menuItem.Checked)
            {
                this.fileListDataGridView.Columns[item.Name].Visible = false;
            }
            else
            {
                int index = num;
                // Slot 0 is bumped to 1, so a column shown from a click on the first column is
                // placed second and never becomes first.
                if (num == 0)
                {
                    index = 1;
                }
                columnList.Insert(index, item);
            }
            num = 0;
            int num5 = columnList.Count;
            // Renumbers the kept columns 0..n-1 in list order and marks them visible, closing the
            // gap left by a hidden column or opening one for an inserted column.
            for (int j = 0; j < num5; j++)
            {
                column2 = columnList[j];
                column2.DisplayIndex = num;
                column2.Visible = true;
                num++;
            }
            List<DataManager.DisplayItemInfo> items = this._userSettingAccesser.Items;
            int num7 = items.Count;
            // Copies visibility, position and width of every configured column back into the
            // settings, again reading Rating from the star image column, before the list is saved.
            for (int k = 0; k < num7; k++)
            {
                DataManager.DisplayItemInfo info = items[k];
                column3 = this.fileListDataGridView.Columns[info.columnName];
                if (info.itemId == DataManager.DisplayItemId.Rating)
                {
                    column3 = this.fileListDataGridView.Columns[startImageColumnName];
                }
                info.visible = column3.Visible;
                info.position = column3.DisplayIndex;
                info.width = column3.Width;
            }
            this._userSettingAccesser.Items = items;
            this._userSettingAccesser.Save();
        }

        /// <summary>
        /// Returns 0 when the library tree is selected; otherwise it returns _dbMaster.TargetDevice
        /// whether or not a target playlist name is set.
        /// </summary>
        public uint GetTargetIdForFileListView()
        {
            if (this.libraryTreeView.SelectedTreeView)
            {
                return 0;
            }
            if ((this._dbMaster.TargetPlaylistName != null) && (this._dbMaster.TargetPlaylistName != string.Empty))
            {
                return this._dbMaster.TargetDevice;
            }
            return this._dbMaster.TargetDevice;
        }

        private void UpdateNowTargetIdForFileListView()
        {
            // 0 stands for no target here, the same value GetTargetIdForFileListView returns for
            // the library view.
            this.fileListDataGridView.NowTargetID = this._dbMaster.IsTargetSelected ? this._dbMaster.TargetDevice : ((uint)0);
        }

        /// <summary>
        /// Rebuilds a playlist submenu from the top-level nodes of currentTreeView. Playlist nodes
        /// are kept unless the playlist type is Dynamic with WithLiveUpdate. Example with 8 such
        /// playlists: the first five become items, and when the sixth arrives a separator and an
        /// "other playlists" entry are added, bringing the count to 7 so that branch never repeats.
        /// The sixth to eighth go into otherPlaylist. The parent is enabled only when at least one
        /// entry was added.
        /// </summary>
        private void FileListViewContextMenu_AddToPlaylistNme(ToolStripMenuItem parentItem, IxdavoTreeView currentTreeView, List<OverflowPlaylistForm.PlaylistInfo> otherPlaylist, EventHandler addPlaylistClickEventHandler, EventHandler addOtherPlaylistClickEventHandler)
        {
            parentItem.DropDownItems.Clear();
            otherPlaylist.Clear();
            int count = currentTreeView.Nodes.Count;
            for (int i = 0; i < count; i++)
            {
                TreeNode node = currentTreeView.Nodes[i];
                if (currentTreeView.IsPlaylistNode(node))
                {
                    // The playlist type is always looked up on _dbMaster.TargetDevice, whichever
                    // tree is being read.
                    PlaylistTypeInfo targetPlaylistType = this.GetTargetPlaylistType(this._dbMaster.TargetDevice, node.Text);
                    if ((targetPlaylistType.PlaylistTypes != PlaylistTypes.Dynamic) || (targetPlaylistType.PlaylistSubTypes != PlaylistSubTypes.WithLiveUpdate))
                    {
                        if (parentItem.DropDownItems.Count < 5)
                        {
                            ToolStripMenuItem item = new ToolStripMenuItem();
                            // The node Name is the playlist identifier, as the overflow entries
                            // also store it in playlistId, so click handlers can read it from the
                            // item Name.
                            item.Name = node.Name;
                            item.Text = node.Text;
                            item.Click += new EventHandler(addPlaylistClickEventHandler);
                            parentItem.DropDownItems.Add(item);
                        }
                        else
                        {
                            if (parentItem.DropDownItems.Count.Equals(5))
                            {
                                ToolStripSeparator separator = new ToolStripSeparator();
                                separator.Name = "PlaylistSeparator";
                                parentItem.DropDownItems.Add(separator);
                                ToolStripMenuItem item2 = new ToolStripMenuItem();
                                item2.Name = "OtherPlaylists";
                                item2.Text = Zalnodor.Properties.Resources.String_OtherPlaylists;
                                item2.Click += new EventHandler(addOtherPlaylistClickEventHandler);
                                parentItem.DropDownItems.Add(item2);
                            }
                            OverflowPlaylistForm.PlaylistInfo info2 = new OverflowPlaylistForm.PlaylistInfo();
                            info2.playlistId = node.Name;
                            info2.text = node.Text;
                            otherPlaylist.Add(info2);
                        }
                    }
                }
            }
            if (parentItem.DropDownItems.Count > 0)
            {
                parentItem.Enabled = true;
            }
            else
            {
                parentItem.Enabled = false;
            }
        }

        /// <summary>
        /// Captures only visible columns, with just position and columnName filled in, then orders
        /// them with DisplayItemInfo's own comparison; SetDisplayedColumnInfo takes such a list
        /// back.
        /// </summary>
        private List<DataManager.DisplayItemInfo> GetDisplayedColumnInfo()
        {
            List<DataManager.DisplayItemInfo> list = new List<DataManager.DisplayItemInfo>();
            int count = this.fileListDataGridView.Columns.Count;
            for (int i = 0; i < count; i++)
            {
                DataGridViewColumn column = this.fileListDataGridView.Columns[i];
                if (column.Visible)
                {
                    DataManager.DisplayItemInfo info = new DataManager.DisplayItemInfo();
                    info.position = column.DisplayIndex;
                    info.columnName = column.Name;
                    list.Add(info);
                }
            }
            list.Sort();
            return list;
        }

        /// <summary>
        /// Positions are applied one after another and each DisplayIndex assignment shifts other
        /// columns, so the final layout depends on the order of itemInfoList. Any failure, such as
        /// an unknown column name, stops the loop with the rest unapplied.
        /// </summary>
        private void SetDisplayedColumnInfo(List<DataManager.DisplayItemInfo> itemInfoList)
        {
            int count = itemInfoList.Count;
            for (int i = 0; i < count; i++)
            {
                DataManager.DisplayItemInfo info = itemInfoList[i];
                try
                {
                    DataGridViewColumn column = this.fileListDataGridView.Columns[info.columnName];
                    this.SetColumnDisplayIndex(column, info.position);
                }
                catch (Exception exception)
                {
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Mono puts a column moved onto one of lower index just after it; that one is then moved
        /// on past it, so the column takes its place.
        /// </summary>
        private void SetColumnDisplayIndex(DataGridViewColumn column, int position)
        {
            column.DisplayIndex = position;
            // The correction runs only when the column did not land where asked and some column
            // can follow it. Example: asked for 2, it lands at 3; the column still at 2 is given
            // index 4, the columns between close up, and the moved column ends at 2.
            if (column.DisplayIndex != position && column.DisplayIndex + 1 < this.fileListDataGridView.Columns.Count)
            {
                foreach (DataGridViewColumn other in this.fileListDataGridView.Columns)
                {
                    if (other.DisplayIndex == position)
                    {
                        other.DisplayIndex = column.DisplayIndex + 1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// False when no row is selected. With a selection it returns true in artist/album mode and
        /// in every mode other than playlist. In playlist mode, Static and Dynamic playlists
        /// without live update allow deletion, live-update playlists do not, and any other type
        /// returns false.
        /// </summary>
        private bool IsFileDeleteMenuAvailable()
        {
            bool flag = false;
            if (this.fileListDataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
            {
                uint nowTargetID = this.fileListDataGridView.NowTargetID;
                if (this.fileListDataGridView.DisplayMode == DISPLAY_MODE.DISPLAY_ARTIST_ALBUM)
                {
                    return true;
                }
                if (this.fileListDataGridView.DisplayMode == DISPLAY_MODE.DISPLAY_PLAYLIST)
                {
                    string targetPlaylistName = this._dbMaster.TargetPlaylistName;
                    PlaylistTypeInfo targetPlaylistType = this.GetTargetPlaylistType(nowTargetID, targetPlaylistName);
                    switch (targetPlaylistType.PlaylistTypes)
                    {
                        case PlaylistTypes.Static:
                            return true;

                        case PlaylistTypes.Dynamic:
                            if (targetPlaylistType.PlaylistSubTypes != PlaylistSubTypes.WithLiveUpdate)
                            {
                                return true;
                            }
                            return false;
                    }
                    return flag;
                }
                flag = true;
            }
            return flag;
        }

        private void UpdateFileListViewTitle(string title)
        {
            this.headerStrip_FileList_Label.Text = title;
        }

        /// <summary>
        /// These only flip the flag; nothing here refreshes the grid, so code that reads
        /// FileListViewUpdateDisabled decides what to skip.
        /// </summary>
        private void EnableFileListViewUpdate()
        {
            this._fileListViewUpdateDisable = false;
        }

        private void DisableFileListViewUpdate()
        {
            this._fileListViewUpdateDisable = true;
        }

        private bool FileListViewUpdateDisabled
        {
            get
            {
                return this._fileListViewUpdateDisable;
            }
        }

        /// <summary>
        /// One-shot check, since the timer stops itself first, that runs when exactly one row is
        /// selected. It compares the row's stored play status with whether the file now exists on
        /// disk. An empty real path counts as missing. When the status changed, it updates the
        /// master table row, then the grid's bound row, and repaints the status cell. Any exception
        /// is swallowed so a failed check leaves the display as it was.
        /// </summary>
        private void timerFileListSelect_Tick(object sender, EventArgs e)
        {
            this.timerFileListSelect.Stop();
            if ((0 < this.fileListDataGridView.Rows.Count) && (this.fileListDataGridView.SelectedRows.Count == 1))
            {
                try
                {
                    IDisposable disposable;
                    DataRow row;
                    DataGridViewRow selectedRow = this.fileListDataGridView.SelectedRows[0];
                    DataGridViewCell cell = selectedRow.Cells["IMPORT_FOLDER"];
                    ManagedFilePath path = new ManagedFilePath((string)selectedRow.Cells["IMPORT_FOLDER"].Value);
                    string realPath = this._managedPathContext.GetRealPath(path);
                    string str2 = (string)selectedRow.Cells["FILE_NAME"].Value;
                    IxdavoDataGridView.PlayStatus status = (IxdavoDataGridView.PlayStatus)selectedRow.Cells["PLAY_STATUS_IMAGE"].Value;
                    IxdavoDataGridView.PlayStatus status2 = status;
                    string g_id = (string)selectedRow.Cells["SONG_ID"].Value;
                    if (realPath == "")
                    {
                        status2 = IxdavoDataGridView.PlayStatus.NOT_EXIST;
                    }
                    else if (System.IO.File.Exists(System.IO.Path.Combine(realPath, str2)))
                    {
                        status2 = IxdavoDataGridView.PlayStatus.EXIST;
                    }
                    else
                    {
                        status2 = IxdavoDataGridView.PlayStatus.NOT_EXIST;
                    }
                    if (status != status2)
                    {
                        // TryLock may return null when the database is busy; the table write is
                        // then skipped, but the grid row below is still updated.
                        disposable = this._dbMaster.TryLock();
                        if (disposable != null)
                        {
                            using (disposable)
                            {
                                DataTable table = _MasterDatabaseAccessor2.GetTable(this._dbMaster, "T_SONG_MASTER");
                                row = table.Rows.Find(g_id);
                                row.BeginEdit();
                                row["PLAY_STATUS"] = (int)status2;
                                row.EndEdit();
                                // AcceptChanges marks the row Unchanged, so this status refresh is
                                // not treated as a pending edit of the master table.
                                row.AcceptChanges();
                            }
                        }
                        // The grid may be bound to a DataView or directly to a DataTable; the
                        // table's DefaultView is used in the latter case.
                        DataView dataSource = this.fileListDataGridView.DataSource as DataView;
                        if (dataSource == null)
                        {
                            DataTable table2 = this.fileListDataGridView.DataSource as DataTable;
                            if (table2 != null)
                            {
                                dataSource = table2.DefaultView;
                            }
                        }
                        if (dataSource != null)
                        {
                            // The view is indexed by the grid row index, which assumes grid rows
                            // appear in the same order as the bound view.
                            DataRowView view = dataSource[selectedRow.Index];
                            view.BeginEdit();
                            view["PLAY_STATUS"] = (int)status2;
                            view.EndEdit();
                            DataGridViewCell cell2 = this.fileListDataGridView.Rows[selectedRow.Index].Cells["PLAY_STATUS_IMAGE"];
                            cell2.Selected = true;
                            this.fileListDataGridView.InvalidateCell(cell2);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Stop followed by Start restarts the countdown, so timerFileListSelect_Tick runs only
        /// after a full quiet interval with exactly one row selected.
        /// </summary>
        private void _timerFileListSelect_Tick(object sender, EventArgs e)
        {
            this.timerFileListSelect.Stop();
            if (this.fileListDataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) == 1)
            {
                this.timerFileListSelect.Start();
            }
        }

        /// <summary>
        /// Snapshots the whole control, crops an item-sized strip from it and starts a Win32
        /// image-list drag with that strip. The crop starts at x=2, 2 pixels below the item, is the
        /// control width minus 22, and is capped at 256 in both directions. Example: control 300
        /// wide, item at Y 40 and 20 high gives (2, 42, 256, 20). Returns true only if both
        /// BeginDrag and DragEnter succeed. A control narrower than 23 pixels makes the Bitmap
        /// constructor throw, which is caught and returns false.
        /// </summary>
        private bool BeginDragImage(Control ctl, Rectangle itemRect)
        {
            bool flag = false;
            try
            {
                itemRect.X = 2;
                itemRect.Y += 2;
                itemRect.Width = ctl.Width - 0x16;
                itemRect.Width = Math.Min(itemRect.Width, 0x100);
                itemRect.Height = Math.Min(itemRect.Height, 0x100);
                Bitmap image = new Bitmap(itemRect.Width, itemRect.Height);
                using (Bitmap bitmap2 = new Bitmap(ctl.Width, ctl.Height))
                {
                    ctl.DrawToBitmap(bitmap2, new Rectangle(0, 0, bitmap2.Width, bitmap2.Height));
                    using (Graphics graphics = Graphics.FromImage(image))
                    {
                        graphics.DrawImage(bitmap2, 0, 0, itemRect, GraphicsUnit.Pixel);
                    }
                }
                this._dragImage = new ImageList();
                this._dragImage.ColorDepth = ColorDepth.Depth32Bit;
                this._dragImage.ImageSize = new Size(itemRect.Width, itemRect.Height);
                this._dragImage.Images.Add(image);
                if (flag = DragHelper.ImageList_BeginDrag(this._dragImage.Handle, 0, 0, 0))
                {
                    flag = DragHelper.ImageList_DragEnter(IntPtr.Zero, Cursor.Position.X, Cursor.Position.Y);
                }
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Ends the drag started by BeginDragImage and repaints the form; errors are ignored so a
        /// drag that never began can be ended without harm.
        /// </summary>
        private void EndDragImage()
        {
            try
            {
                DragHelper.ImageList_EndDrag();
                Invalidate();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves the drag image to the current cursor; BeginDragImage must have run first, since
        /// _dragImage is read without a null check.
        /// </summary>
        private void EachViewQueryContinueDrag_EventHandler(object sender, QueryContinueDragEventArgs e)
        {
            if (this._dragImage.Images.Count != 0)
            {
                Point position = Cursor.Position;
                DragHelper.ImageList_DragMove(position.X, Cursor.Position.Y);
            }
        }

        /// <summary>
        /// Applies the saved placement only when all four edges are non-zero, so an all-zero,
        /// never-saved value is ignored. A window saved with an edge exactly at 0 is ignored too.
        /// Example: (100,50)-(900,650) gives an 800x600 window at 100,50. Size and location are
        /// also copied to _lastSize/_lastLocation so SetWindowPosition can save normal bounds
        /// later.
        /// </summary>
        private void SetStartupWindowPosition()
        {
            WINDOWPLACEMENT lastWinPos = this._userSettingAccesser.LastWinPos;
            if ((((lastWinPos.rcNormalPosition.top != 0) && (lastWinPos.rcNormalPosition.left != 0)) && (lastWinPos.rcNormalPosition.bottom != 0)) && (lastWinPos.rcNormalPosition.right != 0))
            {
                int width = lastWinPos.rcNormalPosition.right - lastWinPos.rcNormalPosition.left;
                int height = lastWinPos.rcNormalPosition.bottom - lastWinPos.rcNormalPosition.top;
                base.Size = new Size(width, height);
                this._lastSize = base.Size;
                base.Location = new Point(lastWinPos.rcNormalPosition.left, lastWinPos.rcNormalPosition.top);
                this._lastLocation = base.Location;
                // showCmd follows the Win32 show-window codes: 2 is minimized, 3 maximized, and
                // any other value restores a normal window.
                switch (lastWinPos.showCmd)
                {
                    default:
                        base.WindowState = FormWindowState.Normal;
                        return;

                    case 2:
                        base.WindowState = FormWindowState.Minimized;
                        return;

                    case 3:
                        base.WindowState = FormWindowState.Maximized;
                        return;
                }
            }
        }

        /// <summary>
        /// Saves the last normal bounds from _lastLocation/_lastSize rather than the current
        /// bounds, so a maximized or minimized window still keeps its restore rectangle. Length is
        /// set because Win32 requires WINDOWPLACEMENT to carry its own size. Only the accessor
        /// property is set; nothing here writes to disk.
        /// </summary>
        private void SetWindowPosition()
        {
            WINDOWPLACEMENT placement;
            placement = new WINDOWPLACEMENT();
            placement.Length = Marshal.SizeOf(placement);
            placement.rcNormalPosition.top = this._lastLocation.Y;
            placement.rcNormalPosition.bottom = this._lastLocation.Y + this._lastSize.Height;
            placement.rcNormalPosition.left = this._lastLocation.X;
            placement.rcNormalPosition.right = this._lastLocation.X + this._lastSize.Width;
            switch (base.WindowState)
            {
                case FormWindowState.Normal:
                    placement.showCmd = 1;
                    break;

                case FormWindowState.Maximized:
                    placement.showCmd = 3;
                    break;

                case FormWindowState.Minimized:
                    placement.showCmd = 2;
                    break;
            }
            this._userSettingAccesser.LastWinPos = placement;
        }

        /// <summary>
        /// Handles the application's private message USER_UPDATE_LIBRARY and WM_DEVICECHANGE, then always
        /// passes the message to the base so normal processing continues.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)Win32API.WM.USER_UPDATE_LIBRARY:
                    this.UpUpdateLibraryUserMessaheHandler(m.WParam.ToInt32());
                    break;

                case CommonWindows.WM_DEVICECHANGE:
                    this.DeviceChangeMessageHandler(m.WParam, m.LParam);
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Bit 0 of the mask is drive A, bit 1 is B, and so on. Example: 0x10 has bit 4 set, so the
        /// loop stops at 4 and returns "E". A zero mask runs all 26 shifts and yields the character
        /// right after Z.
        /// </summary>
        private string FirstDriveFromMask(uint unitmask)
        {
            int num = 0;
            while (num < 0x1a)
            {
                if ((unitmask & 1) == 1)
                {
                    break;
                }
                unitmask = unitmask >> 1;
                num++;
            }
            return ((char)(num + 0x41)).ToString();
        }

        /// <summary>
        /// Runs once from the constructor after InitializeComponent and InitializeSplitContainer,
        /// so every designer control it configures already exists. The library view is selected
        /// last, after database, target selector, analysis module and player are set up.
        /// </summary>
        private void InitializeApplication()
        {
            ToolStripManager.Renderer = new IxdavoToolStripRenderer();
            MemorySizeUtility.Initialize(Zalnodor.Properties.Resources.String_Unit_GB, Zalnodor.Properties.Resources.String_Unit_MB);
            MusicFileInfoUtility.Initialize(Zalnodor.Properties.Resources.String_Unit_kHz, Zalnodor.Properties.Resources.String_Unit_kbps);
            this.openFileImportDialog.Title = Zalnodor.Properties.Resources.String_FileOpneDlalogTitle;
            this.openFileImportDialog.Filter = Zalnodor.Properties.Resources.String_FileImportFilter;
            this.folderImportBrowserDialog.Description = Zalnodor.Properties.Resources.String_FolderOpenDlalogDiscription;
            this.folderImportBrowserDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            this.InitializeLibraryViewControl();
            this.InitializeTargetViewControl();
            this.InitializeArtistAlbumListBox();
            this.InitializeDataBase();
            this.InitializeTargetSelector();
            this.InitializeBackgroundAnalizeModule();
            this.InitializeBacjgroundAnalysisContextMenu();
            this.InitionalizeMusicPlayer();
            this.InitilalizeSearchStarButton();
            this.SetSelectedLibraryView(true);
        }

        private void InitializeSplitContainer()
        {
            // The left pane starts at its own minimum width of 248 pixels; these minimums are the
            // limits CheckSplitContainerSizeAfterFormSized later enforces.
            this.splitContainer_MainFrame.Panel1MinSize = 0xf8;
            this.splitContainer_MainFrame.Panel2MinSize = 450;
            this.splitContainer_MainFrame.SplitterDistance = 0xf8;
            this.splitContainer_NavigationFileListSplit.Panel1MinSize = 80;
            this.splitContainer_NavigationFileListSplit.Panel2MinSize = 150;
            this.splitContainer_LeftSplit.Panel1MinSize = 80;
            this.splitContainer_LeftSplit.Panel2MinSize = 150;
        }

        /// <summary>
        /// When the player's component is missing and the notice flag is on, the notice dialog is
        /// shown and an OK result turns the flag off and saves it. When the component is present
        /// and the flag is off, the flag is turned back on, so a later loss of the component shows
        /// the notice again.
        /// </summary>
        private void CheckCOMCompornentExist()
        {
            if (!this._musicPlayer.IsQuickTimeAvailable)
            {
                if (Zalnodor.Properties.Settings.Default.IsDisplayUnavailableQT)
                {
                    using (QuickTimeNotInstalledForm form = new QuickTimeNotInstalledForm())
                    {
                        if (form.ShowDialog().Equals(DialogResult.OK))
                        {
                            Zalnodor.Properties.Settings.Default.IsDisplayUnavailableQT = false;
                            Zalnodor.Properties.Settings.Default.Save();
                        }
                    }
                }
            }
            else if (Zalnodor.Properties.Settings.Default.IsDisplayUnavailableQT.Equals(false))
            {
                Zalnodor.Properties.Settings.Default.IsDisplayUnavailableQT = true;
                Zalnodor.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Puts the player panel into its empty startup state and then refreshes which playback
        /// buttons are enabled.
        /// </summary>
        private void StartupPlayerPanelInfoDisplay()
        {
            this.UpdatePlayerPanelDisplay(null, null, null, "0", null);
            this.UpdatePlaybackButtonEnabled();
        }
    }
}

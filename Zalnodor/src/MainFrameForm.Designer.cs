namespace Zalnodor
{
    public partial class MainFrameForm : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrameForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            // Left pane
            this.splitContainer_LeftSplit = new Controls.IxdavoSplitContainerNF();
            this.panel_Library = new System.Windows.Forms.Panel();
            this.libraryTreeView = new Controls.IxdavoTreeView();
            this.imgaeListCategory = new Controls.IxdavoImgaeList(this.components);
            this.headerStrip_Library = new Controls.IxdavoHeaderStrip();
            this.headerStrip_Library_Label = new System.Windows.Forms.ToolStripStatusLabel();
            this.targetTreeView = new Controls.IxdavoTreeView();
            this.targetViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.targetContext_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.targetContext_ChangePalylistName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.targetContext_NewPalylist = new System.Windows.Forms.ToolStripMenuItem();
            this.targetContext_NewAutoPalylist = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.targetContext_Property = new System.Windows.Forms.ToolStripMenuItem();
            this.imgaeListTargetView = new Controls.IxdavoImgaeList(this.components);
            this.headerStrip_Target = new Controls.IxdavoHeaderStrip();
            this.headerStrip_Target_Label = new System.Windows.Forms.ToolStripStatusLabel();
            this.headerStrip_Target_Arrow = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelTarget = new System.Windows.Forms.Panel();
            this.ixdavoTargetSelector = new Controls.IxdavoTargetSelector();
            this.contextMenuTargetSelector = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.targetSelectorContextMenu_DeviceInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.targetSelectorContextMenu_SetupTargetCondition = new System.Windows.Forms.ToolStripMenuItem();
            this.targetSelectorContextMenu_CDWritting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.targetSelectorContextMenu_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.targetSelectorContextMenu_CreateCdrFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip_Target = new Controls.IxdavoStatusStrip();
            this.statusStrip_Target_Label = new System.Windows.Forms.ToolStripStatusLabel();
            // file List context menu
            this.fileListContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fileListContext_Property = new System.Windows.Forms.ToolStripMenuItem();
            this.fileListContext_Favarite = new System.Windows.Forms.ToolStripMenuItem();
            this.fileListContext_Favarite_None = new System.Windows.Forms.ToolStripMenuItem();
            this.fileListContext_Favarite_1 = new Controls.IxdavoToolStripFavariteMenuItem();
            this.fileListContext_Favarite_2 = new Controls.IxdavoToolStripFavariteMenuItem();
            this.fileListContext_Favarite_3 = new Controls.IxdavoToolStripFavariteMenuItem();
            this.fileListContext_Favarite_4 = new Controls.IxdavoToolStripFavariteMenuItem();
            this.fileListContext_Favarite_5 = new Controls.IxdavoToolStripFavariteMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.fileListContext_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.fileListContext_AddPlaylistToTarget = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.fileListContext_AnalyzeRequest = new System.Windows.Forms.ToolStripMenuItem();
            this.fileListContext_CreateAutoPlaylist = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.webSearchAmazonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webSearchWikipediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            // Display item context menu
            this.contextMenuDisplayItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuDisplayItem_Album = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Artist = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Genre = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_TrackNo = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Publisher = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Year = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Size = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Comment = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Duration = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_EncFormat = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_SamplingRate = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_BitRate = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Favarite = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_AnalysisState = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Writter = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_Composer = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_FileName = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_FilePath = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_ResistDate = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuDisplayItem_FileCreatedDate = new System.Windows.Forms.ToolStripMenuItem();
            // Library tree view context menu
            this.libraryViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.libraryContext_DeletePlaylist = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.libraryContext_ChangePlaylistName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.libraryContext_AddNewPlaylist = new System.Windows.Forms.ToolStripMenuItem();
            // Climax Context
            this.contextMenu_ClimaxTime = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenu_ClimaxTime_Undo = new System.Windows.Forms.ToolStripMenuItem();
            // Menu
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.mainMenu_FileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_FileMenu_FileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_FileMenu_FolderImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_FileMenu_CleanupDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_FileMenu_NewPlaylist = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_FileMenu_AutoPlaylist = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_FileMenu_ImportPlaylist = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_FileMenu_ExportPlaylist = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_FileMenu_AddCdrFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_FileMenu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_EditMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_EditMenu_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_EditMenu_Paste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_EditMenu_Property = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_EditMenu_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_EditMenu_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_PlayMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_PlayMenu_Play = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_PlayMenu_Previous = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_PlayMenu_Next = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_PlayMenu_IntroSkipPlay = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_PlayMenu_VolumeUp = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_PlayMenu_VolumeDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_PlayMenu_VolumeMute = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_ToolMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_ToolMenu_UpdateLibrary = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_ToolMenu_OptionSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_HelpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu_HelpMenu_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_HelpMenu_UpdateInfomation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.mainMenu_HelpMenu_Version = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileImportDialog = new System.Windows.Forms.OpenFileDialog();
            this.folderImportBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.executeProcess = new System.Diagnostics.Process();
            this.dragImageList = new System.Windows.Forms.ImageList(this.components);
            this.playlistExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolTipMainFrame = new System.Windows.Forms.ToolTip(this.components);
            this.playerPanel_ButtonZapPlaybackChange = new Controls.IxdavoImageButton();
            this.syncExcuteButton = new Controls.IxdavoSyncButton();
            this.playerPanel_ButtonForward = new Controls.IxdavoImageButton();
            this.playerPanel_ButtonBackward = new Controls.IxdavoImageButton();
            this.playerPanel_ButtonPlayPause = new Controls.IxdavoImageButton();
            this.panelChartMap = new Controls.IxdavoChartMap();
            this.searchBar_SelectItemList = new Controls.IxdavoImageButton();
            this.searchBar_SearchFavoriteButton = new Controls.IxdavoStarRatingButton();
            this.searchBar_SearchText = new Controls.IxdavoSearchTextBox();
            this.searchBar_SelectedItemIcon = new Controls.IxdavoImagePanel();
            this.buttonShowSong = new Controls.IxdavoImageButton();
            this.buttonBackAnalysisSetting = new System.Windows.Forms.CheckBox();
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.toolBar_FileImport = new Controls.IxdavoToolStripButton();
            this.toolBar_FolderImport = new Controls.IxdavoToolStripButton();
            this.toolBar_NewPlaylist = new Controls.IxdavoToolStripButton();
            this.toolBar_AutoPlaylist = new Controls.IxdavoToolStripButton();
            this.toolBar_Property = new Controls.IxdavoToolStripButton();
            this.toolBar_LibraryUpdate = new Controls.IxdavoToolStripButton();
            this.toolBar_OptionSetting = new Controls.IxdavoToolStripButton();
            this.toolBar_Help = new Controls.IxdavoToolStripButton();
            this.contextMenu_IntroSkipTime = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenu_IntroSkipTime_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.panelUpper = new System.Windows.Forms.Panel();
            this.playerButtonPanel = new Controls.IxdavoBackImagePanel();
            this.playerPanel_Volume = new Controls.IxdavoVolume();
            this.ixdavoSyncPanel = new Controls.IxdavoBackImagePanel();
            this.syncPanel_Percentage = new System.Windows.Forms.Label();
            this.ixdavoPlayerPanel = new Controls.IxdavoBorderPanel();
            this.playerPanel_TimeBar = new Controls.IxdavoPlayTimeBar();
            this.playerPanel_TrackName = new Controls.IxdavoTrackNameLabel();
            this.playerPanel_ArtistName = new Controls.IxdavoAlbumArtistLabel();
            this.playerPanel_AlbumArt = new Controls.IxdavoAlbumArtPictureBox();
            this.tableLayoutPanelToolBar = new System.Windows.Forms.TableLayoutPanel();
            this.searchPanel = new Controls.IxdavoSearchPanel();
            this.buttonDeleteSearchText = new Controls.IxdavoImageButton();
            this.searchBar_SearchIcon = new Controls.IxdavoImagePanel();
            this.pictureBoxZalnodorLogo = new System.Windows.Forms.PictureBox();
            this.contextMenuSearchType = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.searchBar_Condition_All = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBar_Condition_Title = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBar_Condition_Artist = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBar_Condition_Album = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBar_Condition_Genre = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBar_Condition_Year = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBar_Condition_Favorite = new System.Windows.Forms.ToolStripMenuItem();
            this.timerFileListSelect = new System.Windows.Forms.Timer(this.components);
            this.splitContainer_MainFrame = new Controls.IxdavoSplitContainerNF();
            this.splitContainer_NavigationFileListSplit = new Controls.IxdavoSplitContainerNF();
            this.splitContainer_NavigationSplit = new Controls.IxdavoSplitContainerNF();
            this.artistListBox = new Controls.IxdavoMultiSelectableListBox();
            this.headerStrip_Artist = new Controls.IxdavoHeaderStrip();
            this.headerStrip_Artist_Label = new System.Windows.Forms.ToolStripStatusLabel();
            this.albumListBox = new Controls.IxdavoMultiSelectableListBox();
            this.headerStrip_Album = new Controls.IxdavoHeaderStrip();
            this.headerStrip_Album_Label = new System.Windows.Forms.ToolStripStatusLabel();
            this.analysisProgressBar = new Controls.IxdavoAnalysisProgressBar();
            this.labelAnalysisFileName = new Controls.IxdavoAnalysisFileNameLable();
            this.fileListDataGridView = new Controls.IxdavoDataGridView();
            this.headerStrip_FileList = new Controls.IxdavoHeaderStrip();
            this.headerStrip_FileList_Label = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip_FileList = new Controls.IxdavoStatusStrip();
            this.statusStrip_FileList_Label = new System.Windows.Forms.ToolStripStatusLabel();
            this.contextMenuBackAnalysis = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuBackAnalysis_Highest = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuBackAnalysis_Normal = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuBackAnalysis_Stop = new System.Windows.Forms.ToolStripMenuItem();
            this.playlistImportFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer_LeftSplit.Panel1.SuspendLayout();
            this.splitContainer_LeftSplit.Panel2.SuspendLayout();
            this.splitContainer_LeftSplit.SuspendLayout();
            this.panel_Library.SuspendLayout();
            this.headerStrip_Library.SuspendLayout();
            this.targetViewContextMenu.SuspendLayout();
            this.headerStrip_Target.SuspendLayout();
            this.contextMenuTargetSelector.SuspendLayout();
            this.statusStrip_Target.SuspendLayout();
            this.fileListContext.SuspendLayout();
            this.contextMenuDisplayItem.SuspendLayout();
            this.libraryViewContextMenu.SuspendLayout();
            this.contextMenu_ClimaxTime.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.toolBar.SuspendLayout();
            this.contextMenu_IntroSkipTime.SuspendLayout();
            this.panelUpper.SuspendLayout();
            this.playerButtonPanel.SuspendLayout();
            this.ixdavoSyncPanel.SuspendLayout();
            this.ixdavoPlayerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.playerPanel_AlbumArt)).BeginInit();
            this.tableLayoutPanelToolBar.SuspendLayout();
            this.searchPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxZalnodorLogo)).BeginInit();
            this.contextMenuSearchType.SuspendLayout();
            this.splitContainer_MainFrame.Panel1.SuspendLayout();
            this.splitContainer_MainFrame.Panel2.SuspendLayout();
            this.splitContainer_MainFrame.SuspendLayout();
            this.splitContainer_NavigationFileListSplit.Panel1.SuspendLayout();
            this.splitContainer_NavigationFileListSplit.Panel2.SuspendLayout();
            this.splitContainer_NavigationFileListSplit.SuspendLayout();
            this.splitContainer_NavigationSplit.Panel1.SuspendLayout();
            this.splitContainer_NavigationSplit.Panel2.SuspendLayout();
            this.splitContainer_NavigationSplit.SuspendLayout();
            this.headerStrip_Artist.SuspendLayout();
            this.headerStrip_Album.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileListDataGridView)).BeginInit();
            this.headerStrip_FileList.SuspendLayout();
            this.statusStrip_FileList.SuspendLayout();
            this.contextMenuBackAnalysis.SuspendLayout();
            this.SuspendLayout();
            //
            // splitContainer_LeftSplit
            //
            resources.ApplyResources(this.splitContainer_LeftSplit, "splitContainer_LeftSplit");
            this.splitContainer_LeftSplit.DrawBackground = true;
            this.splitContainer_LeftSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer_LeftSplit.Name = "splitContainer_LeftSplit";
            //
            // splitContainer_LeftSplit.Panel1
            //
            this.splitContainer_LeftSplit.Panel1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.splitContainer_LeftSplit.Panel1, "splitContainer_LeftSplit.Panel1");
            this.splitContainer_LeftSplit.Panel1.Controls.Add(this.panel_Library);
            //
            // splitContainer_LeftSplit.Panel2
            //
            this.splitContainer_LeftSplit.Panel2.Controls.Add(this.targetTreeView);
            this.splitContainer_LeftSplit.Panel2.Controls.Add(this.headerStrip_Target);
            this.splitContainer_LeftSplit.Panel2.Controls.Add(this.panelTarget);
            this.splitContainer_LeftSplit.Panel2.Controls.Add(this.ixdavoTargetSelector);
            this.splitContainer_LeftSplit.Panel2.Controls.Add(this.statusStrip_Target);
            this.splitContainer_LeftSplit.TabStop = false;
            //
            // panel_Library
            //
            resources.ApplyResources(this.panel_Library, "panel_Library");
            this.panel_Library.Controls.Add(this.libraryTreeView);
            this.panel_Library.Controls.Add(this.headerStrip_Library);
            this.panel_Library.Name = "panel_Library";
            //
            // libraryTreeView
            //
            this.libraryTreeView.AllowFileDrop = true;
            this.libraryTreeView.AllowDrop = true;
            resources.ApplyResources(this.libraryTreeView, "libraryTreeView");
            this.libraryTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.libraryTreeView.FullRowSelect = true;
            this.libraryTreeView.GradColorEnd = System.Drawing.Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(186)))), ((int)(((byte)(224)))));
            this.libraryTreeView.GradColorStart = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(120)))), ((int)(((byte)(150)))));
            this.libraryTreeView.GradMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.libraryTreeView.HideSelection = false;
            this.libraryTreeView.HotTracking = true;
            this.libraryTreeView.IconImageList = this.imgaeListCategory;
            this.libraryTreeView.ItemHeight = 20;
            this.libraryTreeView.Name = "libraryTreeView";
            this.libraryTreeView.SelectedNodeIndex = -1;
            this.libraryTreeView.SelectedTreeView = false;
            this.libraryTreeView.ShowLines = false;
            this.libraryTreeView.ShowPlusMinus = false;
            this.libraryTreeView.ShowRootLines = false;
            this.libraryTreeView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.EachViewQueryContinueDrag);
            this.libraryTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.libraryTreeView_MouseClick);
            this.libraryTreeView.DoubleClick += new System.EventHandler(this.Playback_DoubleClick);
            this.libraryTreeView.Enter += new System.EventHandler(this.libraryTreeView_Enter);
            this.libraryTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.libraryTreeView_DragDrop);
            this.libraryTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.libraryTreeView_AfterSelect);
            this.libraryTreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.libraryTreeView_MouseMove);
            this.libraryTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.libraryTreeView_MouseDown);
            this.libraryTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.libraryTreeView_DragEnter);
            this.libraryTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.libraryTreeView_ItemDrag);
            this.libraryTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.libraryTreeView_DragOver);
            // 
            // imgaeListCategory
            // 
            this.imgaeListCategory.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListCategory.Items"))));
            this.imgaeListCategory.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListCategory.Items1"))));
            this.imgaeListCategory.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListCategory.Items2"))));
            this.imgaeListCategory.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListCategory.Items3"))));
            this.imgaeListCategory.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListCategory.Items4"))));
            this.imgaeListCategory.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListCategory.Items5"))));
            this.imgaeListCategory.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListCategory.Items6"))));
            this.imgaeListCategory.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListCategory.Items7"))));
            this.imgaeListCategory.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListCategory.Items8"))));
            // 
            // headerStrip_Library
            // 
            resources.ApplyResources(this.headerStrip_Library, "headerStrip_Library");
            this.headerStrip_Library.IsActive = false;
            this.headerStrip_Library.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.headerStrip_Library_Label});
            this.headerStrip_Library.Name = "headerStrip_Library";
            this.headerStrip_Library.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.headerStrip_Library.SizingGrip = false;
            // 
            // headerStrip_Library_Label
            // 
            this.headerStrip_Library_Label.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.headerStrip_Library_Label.Name = "headerStrip_Library_Label";
            resources.ApplyResources(this.headerStrip_Library_Label, "headerStrip_Library_Label");
            //
            // targetTreeView
            //
            this.targetTreeView.AllowFileDrop = false;
            this.targetTreeView.ContextMenuStrip = this.targetViewContextMenu;
            this.targetTreeView.AllowDrop = true;
            resources.ApplyResources(this.targetTreeView, "targetTreeView");
            this.targetTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.targetTreeView.FullRowSelect = true;
            this.targetTreeView.GradColorEnd = System.Drawing.Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(186)))), ((int)(((byte)(224)))));
            this.targetTreeView.GradColorStart = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(120)))), ((int)(((byte)(150)))));
            this.targetTreeView.GradMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.targetTreeView.HideSelection = false;
            this.targetTreeView.HotTracking = true;
            this.targetTreeView.IconImageList = this.imgaeListTargetView;
            this.targetTreeView.ItemHeight = 20;
            this.targetTreeView.LabelEdit = true;
            this.targetTreeView.Name = "targetTreeView";
            this.targetTreeView.SelectedNodeIndex = -1;
            this.targetTreeView.SelectedTreeView = false;
            this.targetTreeView.ShowLines = false;
            this.targetTreeView.ShowPlusMinus = false;
            this.targetTreeView.ShowRootLines = false;
            this.targetTreeView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.EachViewQueryContinueDrag);
            this.targetTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.targetTreeView_MouseClick);
            this.targetTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.targetTreeView_AfterLabelEdit);
            this.targetTreeView.DoubleClick += new System.EventHandler(this.Playback_DoubleClick);
            this.targetTreeView.Enter += new System.EventHandler(this.targetTreeView_Enter);
            this.targetTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.targetTreeView_DragDrop);
            this.targetTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.targetTreeView_AfterSelect);
            this.targetTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.targetTreeView_MouseDown);
            this.targetTreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.targetTreeView_DragEnter);
            this.targetTreeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.targetTreeView_BeforeLabelEdit);
            this.targetTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.targetTreeView_KeyDown);
            this.targetTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.targetTreeView_ItemDrag);
            this.targetTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.targetTreeView_DragOver);
            //
            // targetViewContextMenu
            //
            this.targetViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.targetContext_Delete,
                this.toolStripSeparator14,
                this.targetContext_ChangePalylistName,
                this.toolStripSeparator15,
                this.targetContext_NewPalylist,
                this.targetContext_NewAutoPalylist,
                this.toolStripSeparator19,
                this.targetContext_Property});
            this.targetViewContextMenu.Name = "targetViewContextMenu";
            resources.ApplyResources(this.targetViewContextMenu, "targetViewContextMenu");
            this.targetViewContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.targetViewContextMenu_Opening);
            //
            // targetContext_Delete
            //
            this.targetContext_Delete.Name = "targetContext_Delete";
            resources.ApplyResources(this.targetContext_Delete, "targetContext_Delete");
            this.targetContext_Delete.Click += new System.EventHandler(this.targetContext_Delete_Click);
            //
            // toolStripSeparator14
            //
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            //
            // targetContext_ChangePalylistName
            //
            this.targetContext_ChangePalylistName.Name = "targetContext_ChangePalylistName";
            resources.ApplyResources(this.targetContext_ChangePalylistName, "targetContext_ChangePalylistName");
            this.targetContext_ChangePalylistName.Click += new System.EventHandler(this.targetContext_ChangePalylistName_Click);
            //
            // toolStripSeparator15
            //
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
            //
            // targetContext_NewPalylist
            //
            this.targetContext_NewPalylist.Name = "targetContext_NewPalylist";
            resources.ApplyResources(this.targetContext_NewPalylist, "targetContext_NewPalylist");
            this.targetContext_NewPalylist.Click += new System.EventHandler(this.targetContext_NewPalylist_Click);
            //
            // targetContext_NewAutoPalylist
            //
            this.targetContext_NewAutoPalylist.Name = "targetContext_NewAutoPalylist";
            resources.ApplyResources(this.targetContext_NewAutoPalylist, "targetContext_NewAutoPalylist");
            this.targetContext_NewAutoPalylist.Click += new System.EventHandler(this.mainMenu_FileMenu_AutoPlaylist_Click);
            //
            // toolStripSeparator19
            //
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            resources.ApplyResources(this.toolStripSeparator19, "toolStripSeparator19");
            //
            // targetContext_Property
            //
            this.targetContext_Property.Name = "targetContext_Property";
            resources.ApplyResources(this.targetContext_Property, "targetContext_Property");
            this.targetContext_Property.Click += new System.EventHandler(this.targetContext_Property_Click);
            //
            // imgaeListTargetView
            //
            this.imgaeListTargetView.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListTargetView.Items"))));
            this.imgaeListTargetView.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListTargetView.Items1"))));
            this.imgaeListTargetView.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListTargetView.Items2"))));
            this.imgaeListTargetView.Items.Add(((Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListTargetView.Items3"))));
            //
            // headerStrip_Target
            //
            resources.ApplyResources(this.headerStrip_Target, "headerStrip_Target");
            this.headerStrip_Target.IsActive = false;
            this.headerStrip_Target.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.headerStrip_Target_Label, this.headerStrip_Target_Arrow});
            this.headerStrip_Target.Name = "headerStrip_Target";
            this.headerStrip_Target.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.headerStrip_Target.SizingGrip = false;
            //
            // headerStrip_Target_Label
            //
            this.headerStrip_Target_Label.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.headerStrip_Target_Label.Name = "headerStrip_Target_Label";
            resources.ApplyResources(this.headerStrip_Target_Label, "headerStrip_Target_Label");
            //
            // headerStrip_Target_Arrow
            // 
            this.headerStrip_Target_Arrow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.headerStrip_Target_Arrow, "headerStrip_Target_Arrow");
            this.headerStrip_Target_Arrow.Margin = new System.Windows.Forms.Padding(50, 3, 0, 2);
            this.headerStrip_Target_Arrow.Name = "headerStrip_Target_Arrow";
            //
            // panelTarget
            //
            resources.ApplyResources(this.panelTarget, "panelTarget");
            this.panelTarget.Name = "panelTarget";
            //
            // ixdavoTargetSelector
            //
            this.ixdavoTargetSelector.AllowDrop = true;
            this.ixdavoTargetSelector.BackColorEnd = System.Drawing.Color.Black;
            this.ixdavoTargetSelector.BackColorGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.ixdavoTargetSelector.BackColorMid = System.Drawing.Color.SteelBlue;
            this.ixdavoTargetSelector.BackColorStart = System.Drawing.Color.White;
            resources.ApplyResources(this.ixdavoTargetSelector, "ixdavoTargetSelector");
            this.ixdavoTargetSelector.BlendPosition = 0.5F;
            this.ixdavoTargetSelector.ButtonDownHoverImage = ((System.Drawing.Image)(resources.GetObject("ixdavoTargetSelector.ButtonDownHoverImage")));
            this.ixdavoTargetSelector.ButtonDownInactiveImage = ((System.Drawing.Image)(resources.GetObject("ixdavoTargetSelector.ButtonDownInactiveImage")));
            this.ixdavoTargetSelector.ButtonDownNormal = ((System.Drawing.Image)(resources.GetObject("ixdavoTargetSelector.ButtonDownNormal")));
            this.ixdavoTargetSelector.ButtonDownPressed = ((System.Drawing.Image)(resources.GetObject("ixdavoTargetSelector.ButtonDownPressed")));
            this.ixdavoTargetSelector.ButtonHight = 14;
            this.ixdavoTargetSelector.ButtonUpHoverImage = ((System.Drawing.Image)(resources.GetObject("ixdavoTargetSelector.ButtonUpHoverImage")));
            this.ixdavoTargetSelector.ButtonUpInactiveImage = ((System.Drawing.Image)(resources.GetObject("ixdavoTargetSelector.ButtonUpInactiveImage")));
            this.ixdavoTargetSelector.ButtonUpNormal = ((System.Drawing.Image)(resources.GetObject("ixdavoTargetSelector.ButtonUpNormal")));
            this.ixdavoTargetSelector.ButtonUpPressed = ((System.Drawing.Image)(resources.GetObject("ixdavoTargetSelector.ButtonUpPressed")));
            this.ixdavoTargetSelector.ButtonWidth = 33;
            this.ixdavoTargetSelector.ContextMenuStrip = this.contextMenuTargetSelector;
            this.ixdavoTargetSelector.MaximumSize = new System.Drawing.Size(48, 0);
            this.ixdavoTargetSelector.Name = "ixdavoTargetSelector";
            this.ixdavoTargetSelector.SelectedTabImage = ((System.Drawing.Image)(resources.GetObject("ixdavoTargetSelector.SelectedTabImage")));
            this.ixdavoTargetSelector.TabStop = false;
            this.ixdavoTargetSelector.TargetIconSize = new System.Drawing.Size(32, 32);
            this.toolTipMainFrame.SetToolTip(this.ixdavoTargetSelector, resources.GetString("ixdavoTargetSelector.ToolTip"));
            this.ixdavoTargetSelector.DragOver += new System.Windows.Forms.DragEventHandler(this.ixdavoTargetSelector_DragOver);
            this.ixdavoTargetSelector.DragDrop += new System.Windows.Forms.DragEventHandler(this.ixdavoTargetSelector_DragDrop);
            //
            // contextMenuTargetSelector
            //
            this.contextMenuTargetSelector.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.targetSelectorContextMenu_DeviceInfo,
            this.targetSelectorContextMenu_SetupTargetCondition,
            this.targetSelectorContextMenu_CDWritting,
            this.toolStripSeparator21,
            this.targetSelectorContextMenu_Delete,
            this.toolStripSeparator22,
            this.targetSelectorContextMenu_CreateCdrFolder});
            this.contextMenuTargetSelector.Name = "contextMenuTargetSelector";
            resources.ApplyResources(this.contextMenuTargetSelector, "contextMenuTargetSelector");
            this.contextMenuTargetSelector.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuTargetSelector_Opening);
            // 
            // targetSelectorContextMenu_DeviceInfo
            // 
            this.targetSelectorContextMenu_DeviceInfo.Name = "targetSelectorContextMenu_DeviceInfo";
            resources.ApplyResources(this.targetSelectorContextMenu_DeviceInfo, "targetSelectorContextMenu_DeviceInfo");
            this.targetSelectorContextMenu_DeviceInfo.Click += new System.EventHandler(this.targetSelectorContextMenu_DeviceInfo_Click);
            // 
            // targetSelectorContextMenu_SetupTargetCondition
            // 
            this.targetSelectorContextMenu_SetupTargetCondition.Name = "targetSelectorContextMenu_SetupTargetCondition";
            resources.ApplyResources(this.targetSelectorContextMenu_SetupTargetCondition, "targetSelectorContextMenu_SetupTargetCondition");
            this.targetSelectorContextMenu_SetupTargetCondition.Click += new System.EventHandler(this.targetSelectorContextMenu_SetupTargetCondition_Click);
            // 
            // targetSelectorContextMenu_CDWritting
            // 
            this.targetSelectorContextMenu_CDWritting.Name = "targetSelectorContextMenu_CDWritting";
            resources.ApplyResources(this.targetSelectorContextMenu_CDWritting, "targetSelectorContextMenu_CDWritting");
            this.targetSelectorContextMenu_CDWritting.Click += new System.EventHandler(this.targetSelectorContextMenu_CDWritting_Click);
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            resources.ApplyResources(this.toolStripSeparator21, "toolStripSeparator21");
            // 
            // targetSelectorContextMenu_Delete
            // 
            this.targetSelectorContextMenu_Delete.Name = "targetSelectorContextMenu_Delete";
            resources.ApplyResources(this.targetSelectorContextMenu_Delete, "targetSelectorContextMenu_Delete");
            this.targetSelectorContextMenu_Delete.Click += new System.EventHandler(this.targetSelectorContextMenu_Delete_Click);
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            resources.ApplyResources(this.toolStripSeparator22, "toolStripSeparator22");
            // 
            // targetSelectorContextMenu_CreateCdrFolder
            // 
            this.targetSelectorContextMenu_CreateCdrFolder.Name = "targetSelectorContextMenu_CreateCdrFolder";
            resources.ApplyResources(this.targetSelectorContextMenu_CreateCdrFolder, "targetSelectorContextMenu_CreateCdrFolder");
            this.targetSelectorContextMenu_CreateCdrFolder.Click += new System.EventHandler(this.targetSelectorContextMenu_CreateCdrFolder_Click);
            //
            // statusStrip_Target
            // 
            this.statusStrip_Target.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusStrip_Target_Label});
            resources.ApplyResources(this.statusStrip_Target, "statusStrip_Target");
            this.statusStrip_Target.Name = "statusStrip_Target";
            this.statusStrip_Target.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusStrip_Target.SizingGrip = false;
            //
            // statusStrip_Target_Label
            //
            this.statusStrip_Target_Label.Margin = new System.Windows.Forms.Padding(48, 3, 0, 2);
            this.statusStrip_Target_Label.Name = "statusStrip_Target_Label";
            resources.ApplyResources(this.statusStrip_Target_Label, "statusStrip_Target_Label");
            //
            // fileListContext
            //
            this.fileListContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileListContext_Property,
            this.fileListContext_Favarite,
            this.toolStripSeparator12,
            this.fileListContext_Delete,
            this.toolStripSeparator13,
            this.fileListContext_AddPlaylistToTarget,
            this.toolStripSeparator16,
            this.fileListContext_AnalyzeRequest,
            this.fileListContext_CreateAutoPlaylist,
            this.toolStripMenuItem1,
            this.webSearchAmazonToolStripMenuItem,
            this.webSearchWikipediaToolStripMenuItem});
            this.fileListContext.Name = "fileListContext";
            resources.ApplyResources(this.fileListContext, "fileListContext");
            this.fileListContext.Opening += new System.ComponentModel.CancelEventHandler(this.fileListContext_Opening);
            //
            // fileListContext_Property
            //
            this.fileListContext_Property.Name = "fileListContext_Property";
            resources.ApplyResources(this.fileListContext_Property, "fileListContext_Property");
            this.fileListContext_Property.Click += new System.EventHandler(this.fileListContext_Property_Click);
            //
            // fileListContext_Favarite
            //
            this.fileListContext_Favarite.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileListContext_Favarite_None,
            this.fileListContext_Favarite_1,
            this.fileListContext_Favarite_2,
            this.fileListContext_Favarite_3,
            this.fileListContext_Favarite_4,
            this.fileListContext_Favarite_5});
            this.fileListContext_Favarite.Name = "fileListContext_Favarite";
            resources.ApplyResources(this.fileListContext_Favarite, "fileListContext_Favarite");
            //
            // fileListContext_Favarite_None
            //
            this.fileListContext_Favarite_None.Checked = true;
            this.fileListContext_Favarite_None.CheckState = System.Windows.Forms.CheckState.Checked;
            this.fileListContext_Favarite_None.Name = "fileListContext_Favarite_None";
            resources.ApplyResources(this.fileListContext_Favarite_None, "fileListContext_Favarite_None");
            this.fileListContext_Favarite_None.Tag = "0";
            this.fileListContext_Favarite_None.Click += new System.EventHandler(this.fileListContext_Favarite_Click);
            //
            // fileListContext_Favarite_1
            //
            this.fileListContext_Favarite_1.Name = "fileListContext_Favarite_1";
            resources.ApplyResources(this.fileListContext_Favarite_1, "fileListContext_Favarite_1");
            this.fileListContext_Favarite_1.StarCount = 1;
            this.fileListContext_Favarite_1.StarImage = ((System.Drawing.Image)(resources.GetObject("fileListContext_Favarite_1.StarImage")));
            this.fileListContext_Favarite_1.Tag = "1";
            this.fileListContext_Favarite_1.Click += new System.EventHandler(this.fileListContext_Favarite_Click);
            //
            // fileListContext_Favarite_2
            //
            this.fileListContext_Favarite_2.Name = "fileListContext_Favarite_2";
            resources.ApplyResources(this.fileListContext_Favarite_2, "fileListContext_Favarite_2");
            this.fileListContext_Favarite_2.StarCount = 2;
            this.fileListContext_Favarite_2.StarImage = ((System.Drawing.Image)(resources.GetObject("fileListContext_Favarite_2.StarImage")));
            this.fileListContext_Favarite_2.Tag = "2";
            this.fileListContext_Favarite_2.Click += new System.EventHandler(this.fileListContext_Favarite_Click);
            //
            // fileListContext_Favarite_3
            //
            this.fileListContext_Favarite_3.Name = "fileListContext_Favarite_3";
            resources.ApplyResources(this.fileListContext_Favarite_3, "fileListContext_Favarite_3");
            this.fileListContext_Favarite_3.StarCount = 3;
            this.fileListContext_Favarite_3.StarImage = ((System.Drawing.Image)(resources.GetObject("fileListContext_Favarite_3.StarImage")));
            this.fileListContext_Favarite_3.Tag = "3";
            this.fileListContext_Favarite_3.Click += new System.EventHandler(this.fileListContext_Favarite_Click);
            //
            // fileListContext_Favarite_4
            //
            this.fileListContext_Favarite_4.Name = "fileListContext_Favarite_4";
            resources.ApplyResources(this.fileListContext_Favarite_4, "fileListContext_Favarite_4");
            this.fileListContext_Favarite_4.StarCount = 4;
            this.fileListContext_Favarite_4.StarImage = ((System.Drawing.Image)(resources.GetObject("fileListContext_Favarite_4.StarImage")));
            this.fileListContext_Favarite_4.Tag = "4";
            this.fileListContext_Favarite_4.Click += new System.EventHandler(this.fileListContext_Favarite_Click);
            //
            // fileListContext_Favarite_5
            //
            this.fileListContext_Favarite_5.Name = "fileListContext_Favarite_5";
            resources.ApplyResources(this.fileListContext_Favarite_5, "fileListContext_Favarite_5");
            this.fileListContext_Favarite_5.StarCount = 5;
            this.fileListContext_Favarite_5.StarImage = ((System.Drawing.Image)(resources.GetObject("fileListContext_Favarite_5.StarImage")));
            this.fileListContext_Favarite_5.Tag = "5";
            this.fileListContext_Favarite_5.Click += new System.EventHandler(this.fileListContext_Favarite_Click);
            //
            // toolStripSeparator12
            //
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            //
            // fileListContext_Delete
            //
            this.fileListContext_Delete.Name = "fileListContext_Delete";
            resources.ApplyResources(this.fileListContext_Delete, "fileListContext_Delete");
            this.fileListContext_Delete.Click += new System.EventHandler(this.fileListContext_Delete_Click);
            //
            // toolStripSeparator13
            //
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            //
            // fileListContext_AddPlaylistToTarget
            //
            this.fileListContext_AddPlaylistToTarget.Name = "fileListContext_AddPlaylistToTarget";
            resources.ApplyResources(this.fileListContext_AddPlaylistToTarget, "fileListContext_AddPlaylistToTarget");
            //
            // toolStripSeparator16
            //
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            resources.ApplyResources(this.toolStripSeparator16, "toolStripSeparator16");
            //
            // fileListContext_AnalyzeRequest
            //
            this.fileListContext_AnalyzeRequest.Name = "fileListContext_AnalyzeRequest";
            resources.ApplyResources(this.fileListContext_AnalyzeRequest, "fileListContext_AnalyzeRequest");
            this.fileListContext_AnalyzeRequest.Click += new System.EventHandler(this.fileListContext_AnalyzeRequest_Click);
            //
            // fileListContext_CreateAutoPlaylist
            //
            this.fileListContext_CreateAutoPlaylist.Name = "fileListContext_CreateAutoPlaylist";
            resources.ApplyResources(this.fileListContext_CreateAutoPlaylist, "fileListContext_CreateAutoPlaylist");
            this.fileListContext_CreateAutoPlaylist.Click += new System.EventHandler(this.fileListContext_CreateAutoPlaylist_Click);
            //
            // toolStripMenuItem1
            //
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            //
            // webSearchAmazonToolStripMenuItem
            //
            this.webSearchAmazonToolStripMenuItem.Name = "webSearchAmazonToolStripMenuItem";
            resources.ApplyResources(this.webSearchAmazonToolStripMenuItem, "webSearchAmazonToolStripMenuItem");
            this.webSearchAmazonToolStripMenuItem.Click += new System.EventHandler(this.webSearchAmazonToolStripMenuItem_Click);
            //
            // webSearchWikipediaToolStripMenuItem
            //
            this.webSearchWikipediaToolStripMenuItem.Name = "webSearchWikipediaToolStripMenuItem";
            resources.ApplyResources(this.webSearchWikipediaToolStripMenuItem, "webSearchWikipediaToolStripMenuItem");
            this.webSearchWikipediaToolStripMenuItem.Click += new System.EventHandler(this.webSearchWikipediaToolStripMenuItem_Click);
            //
            // contextMenuDisplayItem
            //
            this.contextMenuDisplayItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuDisplayItem_Album,
            this.contextMenuDisplayItem_Artist,
            this.contextMenuDisplayItem_Genre,
            this.contextMenuDisplayItem_TrackNo,
            this.contextMenuDisplayItem_Publisher,
            this.contextMenuDisplayItem_Year,
            this.contextMenuDisplayItem_Size,
            this.contextMenuDisplayItem_Comment,
            this.contextMenuDisplayItem_Duration,
            this.contextMenuDisplayItem_EncFormat,
            this.contextMenuDisplayItem_SamplingRate,
            this.contextMenuDisplayItem_BitRate,
            this.contextMenuDisplayItem_Favarite,
            this.contextMenuDisplayItem_AnalysisState,
            this.contextMenuDisplayItem_Writter,
            this.contextMenuDisplayItem_Composer,
            this.contextMenuDisplayItem_FileName,
            this.contextMenuDisplayItem_FilePath,
            this.contextMenuDisplayItem_ResistDate,
            this.contextMenuDisplayItem_FileCreatedDate});
            this.contextMenuDisplayItem.Name = "contextMenuDisplayItem";
            resources.ApplyResources(this.contextMenuDisplayItem, "contextMenuDisplayItem");
            this.contextMenuDisplayItem.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuDisplayItem_Opening);
            //
            // contextMenuDisplayItem_Album
            //
            this.contextMenuDisplayItem_Album.Name = "contextMenuDisplayItem_Album";
            resources.ApplyResources(this.contextMenuDisplayItem_Album, "contextMenuDisplayItem_Album");
            this.contextMenuDisplayItem_Album.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Artist
            //
            this.contextMenuDisplayItem_Artist.Name = "contextMenuDisplayItem_Artist";
            resources.ApplyResources(this.contextMenuDisplayItem_Artist, "contextMenuDisplayItem_Artist");
            this.contextMenuDisplayItem_Artist.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Genre
            //
            this.contextMenuDisplayItem_Genre.Name = "contextMenuDisplayItem_Genre";
            resources.ApplyResources(this.contextMenuDisplayItem_Genre, "contextMenuDisplayItem_Genre");
            this.contextMenuDisplayItem_Genre.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_TrackNo
            //
            this.contextMenuDisplayItem_TrackNo.Name = "contextMenuDisplayItem_TrackNo";
            resources.ApplyResources(this.contextMenuDisplayItem_TrackNo, "contextMenuDisplayItem_TrackNo");
            this.contextMenuDisplayItem_TrackNo.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Publisher
            //
            this.contextMenuDisplayItem_Publisher.Name = "contextMenuDisplayItem_Publisher";
            resources.ApplyResources(this.contextMenuDisplayItem_Publisher, "contextMenuDisplayItem_Publisher");
            this.contextMenuDisplayItem_Publisher.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Year
            //
            this.contextMenuDisplayItem_Year.Name = "contextMenuDisplayItem_Year";
            resources.ApplyResources(this.contextMenuDisplayItem_Year, "contextMenuDisplayItem_Year");
            this.contextMenuDisplayItem_Year.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Size
            //
            this.contextMenuDisplayItem_Size.Name = "contextMenuDisplayItem_Size";
            resources.ApplyResources(this.contextMenuDisplayItem_Size, "contextMenuDisplayItem_Size");
            this.contextMenuDisplayItem_Size.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Comment
            //
            this.contextMenuDisplayItem_Comment.Name = "contextMenuDisplayItem_Comment";
            resources.ApplyResources(this.contextMenuDisplayItem_Comment, "contextMenuDisplayItem_Comment");
            this.contextMenuDisplayItem_Comment.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Duration
            //
            this.contextMenuDisplayItem_Duration.Name = "contextMenuDisplayItem_Duration";
            resources.ApplyResources(this.contextMenuDisplayItem_Duration, "contextMenuDisplayItem_Duration");
            this.contextMenuDisplayItem_Duration.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_EncFormat
            //
            this.contextMenuDisplayItem_EncFormat.Name = "contextMenuDisplayItem_EncFormat";
            resources.ApplyResources(this.contextMenuDisplayItem_EncFormat, "contextMenuDisplayItem_EncFormat");
            this.contextMenuDisplayItem_EncFormat.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_SamplingRate
            //
            this.contextMenuDisplayItem_SamplingRate.Name = "contextMenuDisplayItem_SamplingRate";
            resources.ApplyResources(this.contextMenuDisplayItem_SamplingRate, "contextMenuDisplayItem_SamplingRate");
            this.contextMenuDisplayItem_SamplingRate.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_BitRate
            //
            this.contextMenuDisplayItem_BitRate.Name = "contextMenuDisplayItem_BitRate";
            resources.ApplyResources(this.contextMenuDisplayItem_BitRate, "contextMenuDisplayItem_BitRate");
            this.contextMenuDisplayItem_BitRate.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Favarite
            //
            this.contextMenuDisplayItem_Favarite.Name = "contextMenuDisplayItem_Favarite";
            resources.ApplyResources(this.contextMenuDisplayItem_Favarite, "contextMenuDisplayItem_Favarite");
            this.contextMenuDisplayItem_Favarite.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_AnalysisState
            //
            this.contextMenuDisplayItem_AnalysisState.Name = "contextMenuDisplayItem_AnalysisState";
            resources.ApplyResources(this.contextMenuDisplayItem_AnalysisState, "contextMenuDisplayItem_AnalysisState");
            this.contextMenuDisplayItem_AnalysisState.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Writter
            //
            this.contextMenuDisplayItem_Writter.Name = "contextMenuDisplayItem_Writter";
            resources.ApplyResources(this.contextMenuDisplayItem_Writter, "contextMenuDisplayItem_Writter");
            this.contextMenuDisplayItem_Writter.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_Composer
            //
            this.contextMenuDisplayItem_Composer.Name = "contextMenuDisplayItem_Composer";
            resources.ApplyResources(this.contextMenuDisplayItem_Composer, "contextMenuDisplayItem_Composer");
            this.contextMenuDisplayItem_Composer.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_FileName
            //
            this.contextMenuDisplayItem_FileName.Name = "contextMenuDisplayItem_FileName";
            resources.ApplyResources(this.contextMenuDisplayItem_FileName, "contextMenuDisplayItem_FileName");
            this.contextMenuDisplayItem_FileName.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_FilePath
            //
            this.contextMenuDisplayItem_FilePath.Name = "contextMenuDisplayItem_FilePath";
            resources.ApplyResources(this.contextMenuDisplayItem_FilePath, "contextMenuDisplayItem_FilePath");
            this.contextMenuDisplayItem_FilePath.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_ResistDate
            //
            this.contextMenuDisplayItem_ResistDate.Name = "contextMenuDisplayItem_ResistDate";
            resources.ApplyResources(this.contextMenuDisplayItem_ResistDate, "contextMenuDisplayItem_ResistDate");
            this.contextMenuDisplayItem_ResistDate.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // contextMenuDisplayItem_FileCreatedDate
            //
            this.contextMenuDisplayItem_FileCreatedDate.Name = "contextMenuDisplayItem_FileCreatedDate";
            resources.ApplyResources(this.contextMenuDisplayItem_FileCreatedDate, "contextMenuDisplayItem_FileCreatedDate");
            this.contextMenuDisplayItem_FileCreatedDate.Click += new System.EventHandler(this.contextMenuDisplayItem_Click);
            //
            // libraryViewContextMenu
            //
            this.libraryViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.libraryContext_DeletePlaylist,
            this.toolStripSeparator10,
            this.libraryContext_ChangePlaylistName,
            this.toolStripSeparator11,
            this.libraryContext_AddNewPlaylist});
            this.libraryViewContextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.libraryViewContextMenu, "libraryViewContextMenu");
            this.libraryViewContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.libraryViewContextMenu_Opening);
            //
            // libraryContext_DeletePlaylist
            //
            this.libraryContext_DeletePlaylist.Name = "libraryContext_DeletePlaylist";
            resources.ApplyResources(this.libraryContext_DeletePlaylist, "libraryContext_DeletePlaylist");
            this.libraryContext_DeletePlaylist.Click += new System.EventHandler(this.libraryContext_DeletePlaylist_Click);
            //
            // toolStripSeparator10
            //
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            //
            // libraryContext_ChangePlaylistName
            //
            this.libraryContext_ChangePlaylistName.Name = "libraryContext_ChangePlaylistName";
            resources.ApplyResources(this.libraryContext_ChangePlaylistName, "libraryContext_ChangePlaylistName");
            this.libraryContext_ChangePlaylistName.Click += new System.EventHandler(this.libraryContext_ChangePlaylistName_Click);
            //
            // toolStripSeparator11
            //
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            //
            // libraryContext_AddNewPlaylist
            //
            this.libraryContext_AddNewPlaylist.Name = "libraryContext_AddNewPlaylist";
            resources.ApplyResources(this.libraryContext_AddNewPlaylist, "libraryContext_AddNewPlaylist");
            this.libraryContext_AddNewPlaylist.Click += new System.EventHandler(this.libraryContext_AddNewPlaylist_Click);
            //
            // contextMenu_ClimaxTime
            //
            this.contextMenu_ClimaxTime.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenu_ClimaxTime_Undo});
            this.contextMenu_ClimaxTime.Name = "contextMenu_ClimaxTime";
            resources.ApplyResources(this.contextMenu_ClimaxTime, "contextMenu_ClimaxTime");
            this.contextMenu_ClimaxTime.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_ClimaxTime_Opening);
            //
            // contextMenu_ClimaxTime_Undo
            //
            this.contextMenu_ClimaxTime_Undo.Name = "contextMenu_ClimaxTime_Undo";
            resources.ApplyResources(this.contextMenu_ClimaxTime_Undo, "contextMenu_ClimaxTime_Undo");
            this.contextMenu_ClimaxTime_Undo.Click += new System.EventHandler(this.contextMenu_ClimaxTime_Undo_Click);
            //
            // mainMenu
            //
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainMenu_FileMenu,
            this.mainMenu_EditMenu,
            this.mainMenu_PlayMenu,
            this.mainMenu_ToolMenu,
            this.mainMenu_HelpMenu});
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Name = "mainMenu";
            //
            // mainMenu_FileMenu
            //
            this.mainMenu_FileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainMenu_FileMenu_FileImport,
            this.mainMenu_FileMenu_FolderImport,
            this.toolStripSeparator20,
            this.mainMenu_FileMenu_CleanupDatabase,
            this.toolStripSeparator1,
            this.mainMenu_FileMenu_NewPlaylist,
            this.mainMenu_FileMenu_AutoPlaylist,
            this.toolStripSeparator2,
            this.mainMenu_FileMenu_ImportPlaylist,
            this.mainMenu_FileMenu_ExportPlaylist,
            this.toolStripSeparator3,
            this.mainMenu_FileMenu_AddCdrFolder,
            this.toolStripSeparator17,
            this.mainMenu_FileMenu_Exit});
            this.mainMenu_FileMenu.Name = "mainMenu_FileMenu";
            resources.ApplyResources(this.mainMenu_FileMenu, "mainMenu_FileMenu");
            this.mainMenu_FileMenu.DropDownOpening += new System.EventHandler(this.mainMenu_FileMenu_DropDownOpening);
            //
            // mainMenu_FileMenu_FileImport
            //
            this.mainMenu_FileMenu_FileImport.Name = "mainMenu_FileMenu_FileImport";
            resources.ApplyResources(this.mainMenu_FileMenu_FileImport, "mainMenu_FileMenu_FileImport");
            this.mainMenu_FileMenu_FileImport.Click += new System.EventHandler(this.mainMenu_FileMenu_FileImport_Click);
            //
            // mainMenu_FileMenu_FolderImport
            //
            this.mainMenu_FileMenu_FolderImport.Name = "mainMenu_FileMenu_FolderImport";
            resources.ApplyResources(this.mainMenu_FileMenu_FolderImport, "mainMenu_FileMenu_FolderImport");
            this.mainMenu_FileMenu_FolderImport.Click += new System.EventHandler(this.mainMenu_FileMenu_FolderImport_Click);
            //
            // toolStripSeparator20
            //
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            resources.ApplyResources(this.toolStripSeparator20, "toolStripSeparator20");
            //
            // mainMenu_FileMenu_CleanupDatabase
            //
            this.mainMenu_FileMenu_CleanupDatabase.Name = "mainMenu_FileMenu_CleanupDatabase";
            resources.ApplyResources(this.mainMenu_FileMenu_CleanupDatabase, "mainMenu_FileMenu_CleanupDatabase");
            this.mainMenu_FileMenu_CleanupDatabase.Click += new System.EventHandler(this.mainMenu_FileMenu_CleanupDatabase_Click);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            //
            // mainMenu_FileMenu_NewPlaylist
            //
            this.mainMenu_FileMenu_NewPlaylist.Name = "mainMenu_FileMenu_NewPlaylist";
            resources.ApplyResources(this.mainMenu_FileMenu_NewPlaylist, "mainMenu_FileMenu_NewPlaylist");
            this.mainMenu_FileMenu_NewPlaylist.Click += new System.EventHandler(this.mainMenu_FileMenu_NewPlaylist_Click);
            //
            // mainMenu_FileMenu_AutoPlaylist
            //
            this.mainMenu_FileMenu_AutoPlaylist.Name = "mainMenu_FileMenu_AutoPlaylist";
            resources.ApplyResources(this.mainMenu_FileMenu_AutoPlaylist, "mainMenu_FileMenu_AutoPlaylist");
            this.mainMenu_FileMenu_AutoPlaylist.Click += new System.EventHandler(this.mainMenu_FileMenu_AutoPlaylist_Click);
            //
            // toolStripSeparator2
            //
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            //
            // mainMenu_FileMenu_ImportPlaylist
            //
            this.mainMenu_FileMenu_ImportPlaylist.Name = "mainMenu_FileMenu_ImportPlaylist";
            resources.ApplyResources(this.mainMenu_FileMenu_ImportPlaylist, "mainMenu_FileMenu_ImportPlaylist");
            this.mainMenu_FileMenu_ImportPlaylist.Click += new System.EventHandler(this.mainMenu_FileMenu_ImportPlaylist_Click);
            //
            // mainMenu_FileMenu_ExportPlaylist
            //
            this.mainMenu_FileMenu_ExportPlaylist.Name = "mainMenu_FileMenu_ExportPlaylist";
            resources.ApplyResources(this.mainMenu_FileMenu_ExportPlaylist, "mainMenu_FileMenu_ExportPlaylist");
            this.mainMenu_FileMenu_ExportPlaylist.Click += new System.EventHandler(this.mainMenu_FileMenu_ExportPlaylist_Click);
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            //
            // mainMenu_FileMenu_AddCdrFolder
            //
            this.mainMenu_FileMenu_AddCdrFolder.Name = "mainMenu_FileMenu_AddCdrFolder";
            resources.ApplyResources(this.mainMenu_FileMenu_AddCdrFolder, "mainMenu_FileMenu_AddCdrFolder");
            this.mainMenu_FileMenu_AddCdrFolder.Click += new System.EventHandler(this.mainMenu_FileMenu_AddCdrFolder_Click);
            //
            // toolStripSeparator17
            //
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            resources.ApplyResources(this.toolStripSeparator17, "toolStripSeparator17");
            //
            // mainMenu_FileMenu_Exit
            //
            this.mainMenu_FileMenu_Exit.Name = "mainMenu_FileMenu_Exit";
            resources.ApplyResources(this.mainMenu_FileMenu_Exit, "mainMenu_FileMenu_Exit");
            this.mainMenu_FileMenu_Exit.Click += new System.EventHandler(this.mainMenu_FileMenu_Exit_Click);
            //
            // mainMenu_EditMenu
            //
            this.mainMenu_EditMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainMenu_EditMenu_Copy,
            this.mainMenu_EditMenu_Paste,
            this.toolStripSeparator4,
            this.mainMenu_EditMenu_Property,
            this.toolStripSeparator5,
            this.mainMenu_EditMenu_Delete,
            this.toolStripSeparator6,
            this.mainMenu_EditMenu_SelectAll});
            this.mainMenu_EditMenu.Name = "mainMenu_EditMenu";
            resources.ApplyResources(this.mainMenu_EditMenu, "mainMenu_EditMenu");
            this.mainMenu_EditMenu.DropDownOpening += new System.EventHandler(this.mainMenu_EditMenu_DropDownOpening);
            //
            // mainMenu_EditMenu_Copy
            //
            this.mainMenu_EditMenu_Copy.Name = "mainMenu_EditMenu_Copy";
            resources.ApplyResources(this.mainMenu_EditMenu_Copy, "mainMenu_EditMenu_Copy");
            this.mainMenu_EditMenu_Copy.Click += new System.EventHandler(this.mainMenu_EditMenu_Copy_Click);
            //
            // mainMenu_EditMenu_Paste
            //
            this.mainMenu_EditMenu_Paste.Name = "mainMenu_EditMenu_Paste";
            resources.ApplyResources(this.mainMenu_EditMenu_Paste, "mainMenu_EditMenu_Paste");
            this.mainMenu_EditMenu_Paste.Click += new System.EventHandler(this.mainMenu_EditMenu_Paste_Click);
            //
            // toolStripSeparator4
            //
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            //
            // mainMenu_EditMenu_Property
            //
            this.mainMenu_EditMenu_Property.Name = "mainMenu_EditMenu_Property";
            resources.ApplyResources(this.mainMenu_EditMenu_Property, "mainMenu_EditMenu_Property");
            this.mainMenu_EditMenu_Property.Click += new System.EventHandler(this.mainMenu_EditMenu_Property_Click);
            //
            // toolStripSeparator5
            //
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            //
            // mainMenu_EditMenu_Delete
            //
            this.mainMenu_EditMenu_Delete.Name = "mainMenu_EditMenu_Delete";
            resources.ApplyResources(this.mainMenu_EditMenu_Delete, "mainMenu_EditMenu_Delete");
            this.mainMenu_EditMenu_Delete.Click += new System.EventHandler(this.mainMenu_EditMenu_Delete_Click);
            //
            // toolStripSeparator6
            //
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            //
            // mainMenu_EditMenu_SelectAll
            //
            this.mainMenu_EditMenu_SelectAll.Name = "mainMenu_EditMenu_SelectAll";
            resources.ApplyResources(this.mainMenu_EditMenu_SelectAll, "mainMenu_EditMenu_SelectAll");
            this.mainMenu_EditMenu_SelectAll.Click += new System.EventHandler(this.mainMenu_EditMenu_SelectAll_Click);
            //
            // mainMenu_PlayMenu
            //
            this.mainMenu_PlayMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainMenu_PlayMenu_Play,
            this.mainMenu_PlayMenu_Previous,
            this.mainMenu_PlayMenu_Next,
            this.toolStripSeparator23,
            this.mainMenu_PlayMenu_IntroSkipPlay,
            this.toolStripSeparator24,
            this.mainMenu_PlayMenu_VolumeUp,
            this.mainMenu_PlayMenu_VolumeDown,
            this.mainMenu_PlayMenu_VolumeMute});
            this.mainMenu_PlayMenu.Name = "mainMenu_PlayMenu";
            resources.ApplyResources(this.mainMenu_PlayMenu, "mainMenu_PlayMenu");
            this.mainMenu_PlayMenu.DropDownOpening += new System.EventHandler(this.mainMenu_PlayMenu_DropDownOpening);
            //
            // mainMenu_PlayMenu_Play
            //
            this.mainMenu_PlayMenu_Play.Name = "mainMenu_PlayMenu_Play";
            resources.ApplyResources(this.mainMenu_PlayMenu_Play, "mainMenu_PlayMenu_Play");
            this.mainMenu_PlayMenu_Play.Click += new System.EventHandler(this.mainMenu_PlayMenu_Play_Click);
            //
            // mainMenu_PlayMenu_Previous
            //
            this.mainMenu_PlayMenu_Previous.Name = "mainMenu_PlayMenu_Previous";
            resources.ApplyResources(this.mainMenu_PlayMenu_Previous, "mainMenu_PlayMenu_Previous");
            this.mainMenu_PlayMenu_Previous.Click += new System.EventHandler(this.mainMenu_PlayMenu_Previou_Click);
            //
            // mainMenu_PlayMenu_Next
            //
            this.mainMenu_PlayMenu_Next.Name = "mainMenu_PlayMenu_Next";
            resources.ApplyResources(this.mainMenu_PlayMenu_Next, "mainMenu_PlayMenu_Next");
            this.mainMenu_PlayMenu_Next.Click += new System.EventHandler(this.mainMenu_PlayMenu_Next_Click);
            //
            // toolStripSeparator23
            //
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            resources.ApplyResources(this.toolStripSeparator23, "toolStripSeparator23");
            //
            // mainMenu_PlayMenu_IntroSkipPlay
            //
            this.mainMenu_PlayMenu_IntroSkipPlay.Name = "mainMenu_PlayMenu_IntroSkipPlay";
            resources.ApplyResources(this.mainMenu_PlayMenu_IntroSkipPlay, "mainMenu_PlayMenu_IntroSkipPlay");
            this.mainMenu_PlayMenu_IntroSkipPlay.Click += new System.EventHandler(this.mainMenu_PlayMenu_IntroSkipPlay_Click);
            //
            // toolStripSeparator24
            //
            this.toolStripSeparator24.Name = "toolStripSeparator24";
            resources.ApplyResources(this.toolStripSeparator24, "toolStripSeparator24");
            //
            // mainMenu_PlayMenu_VolumeUp
            //
            this.mainMenu_PlayMenu_VolumeUp.Name = "mainMenu_PlayMenu_VolumeUp";
            resources.ApplyResources(this.mainMenu_PlayMenu_VolumeUp, "mainMenu_PlayMenu_VolumeUp");
            this.mainMenu_PlayMenu_VolumeUp.Click += new System.EventHandler(this.mainMenu_PlayMenu_VolumeUp_Click);
            //
            // mainMenu_PlayMenu_VolumeDown
            //
            this.mainMenu_PlayMenu_VolumeDown.Name = "mainMenu_PlayMenu_VolumeDown";
            resources.ApplyResources(this.mainMenu_PlayMenu_VolumeDown, "mainMenu_PlayMenu_VolumeDown");
            this.mainMenu_PlayMenu_VolumeDown.Click += new System.EventHandler(this.mainMenu_PlayMenu_VolumeDown_Click);
            //
            // mainMenu_PlayMenu_VolumeMute
            //
            this.mainMenu_PlayMenu_VolumeMute.Name = "mainMenu_PlayMenu_VolumeMute";
            resources.ApplyResources(this.mainMenu_PlayMenu_VolumeMute, "mainMenu_PlayMenu_VolumeMute");
            this.mainMenu_PlayMenu_VolumeMute.Click += new System.EventHandler(this.mainMenu_PlayMenu_VolumeMute_Click);
            //
            // mainMenu_ToolMenu
            //
            this.mainMenu_ToolMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainMenu_ToolMenu_UpdateLibrary,
            this.toolStripSeparator7,
            this.mainMenu_ToolMenu_OptionSetting});
            this.mainMenu_ToolMenu.Name = "mainMenu_ToolMenu";
            resources.ApplyResources(this.mainMenu_ToolMenu, "mainMenu_ToolMenu");
            this.mainMenu_ToolMenu.DropDownOpening += new System.EventHandler(this.mainMenu_ToolMenu_DropDownOpening);
            //
            // mainMenu_ToolMenu_UpdateLibrary
            //
            this.mainMenu_ToolMenu_UpdateLibrary.Name = "mainMenu_ToolMenu_UpdateLibrary";
            resources.ApplyResources(this.mainMenu_ToolMenu_UpdateLibrary, "mainMenu_ToolMenu_UpdateLibrary");
            this.mainMenu_ToolMenu_UpdateLibrary.Click += new System.EventHandler(this.mainMenu_ToolMenu_UpdateLibrary_Click);
            //
            // toolStripSeparator7
            //
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            //
            // mainMenu_ToolMenu_OptionSetting
            //
            this.mainMenu_ToolMenu_OptionSetting.Name = "mainMenu_ToolMenu_OptionSetting";
            resources.ApplyResources(this.mainMenu_ToolMenu_OptionSetting, "mainMenu_ToolMenu_OptionSetting");
            this.mainMenu_ToolMenu_OptionSetting.Click += new System.EventHandler(this.mainMenu_ToolMenu_OptionSetting_Click);
            //
            // mainMenu_HelpMenu
            //
            this.mainMenu_HelpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainMenu_HelpMenu_Help,
            this.toolStripSeparator8,
            this.mainMenu_HelpMenu_UpdateInfomation,
            this.toolStripSeparator9,
            this.mainMenu_HelpMenu_Version});
            this.mainMenu_HelpMenu.Name = "mainMenu_HelpMenu";
            resources.ApplyResources(this.mainMenu_HelpMenu, "mainMenu_HelpMenu");
            //
            // mainMenu_HelpMenu_Help
            //
            this.mainMenu_HelpMenu_Help.Name = "mainMenu_HelpMenu_Help";
            resources.ApplyResources(this.mainMenu_HelpMenu_Help, "mainMenu_HelpMenu_Help");
            this.mainMenu_HelpMenu_Help.Click += new System.EventHandler(this.mainMenu_HelpMenu_Help_Click);
            //
            // toolStripSeparator8
            //
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            //
            // mainMenu_HelpMenu_UpdateInfomation
            //
            this.mainMenu_HelpMenu_UpdateInfomation.Name = "mainMenu_HelpMenu_UpdateInfomation";
            resources.ApplyResources(this.mainMenu_HelpMenu_UpdateInfomation, "mainMenu_HelpMenu_UpdateInfomation");
            this.mainMenu_HelpMenu_UpdateInfomation.Click += new System.EventHandler(this.mainMenu_HelpMenu_UpdateInfomation_Click);
            //
            // toolStripSeparator9
            //
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            //
            // mainMenu_HelpMenu_Version
            //
            this.mainMenu_HelpMenu_Version.Name = "mainMenu_HelpMenu_Version";
            resources.ApplyResources(this.mainMenu_HelpMenu_Version, "mainMenu_HelpMenu_Version");
            this.mainMenu_HelpMenu_Version.Click += new System.EventHandler(this.mainMenu_HelpMenu_Version_Click);
            //
            // openFileImportDialog
            //
            this.openFileImportDialog.Multiselect = true;
            //
            // executeProcess
            // 
            this.executeProcess.StartInfo.Domain = "";
            this.executeProcess.StartInfo.LoadUserProfile = false;
            this.executeProcess.StartInfo.Password = null;
            this.executeProcess.StartInfo.StandardErrorEncoding = null;
            this.executeProcess.StartInfo.StandardOutputEncoding = null;
            this.executeProcess.StartInfo.UserName = "";
            this.executeProcess.SynchronizingObject = this;
            //
            // dragImageList
            //
            this.dragImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.dragImageList, "dragImageList");
            this.dragImageList.TransparentColor = System.Drawing.Color.Transparent;
            //
            // playlistExportFileDialog
            //
            this.playlistExportFileDialog.RestoreDirectory = true;
            this.playlistExportFileDialog.SupportMultiDottedExtensions = true;
            //
            // toolTipMainFrame
            //
            this.toolTipMainFrame.AutoPopDelay = 5000;
            this.toolTipMainFrame.InitialDelay = 500;
            this.toolTipMainFrame.ReshowDelay = 100;
            this.toolTipMainFrame.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTipMainFrame_Popup);
            //
            // playerPanel_ButtonZapPlaybackChange
            //
            this.playerPanel_ButtonZapPlaybackChange.AllowClick = true;
            this.playerPanel_ButtonZapPlaybackChange.AutoCheck = true;
            this.playerPanel_ButtonZapPlaybackChange.BackColor = System.Drawing.Color.Transparent;
            this.playerPanel_ButtonZapPlaybackChange.Checked = false;
            this.playerPanel_ButtonZapPlaybackChange.CheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonZapPlaybackChange.CheckedHoverImage")));
            this.playerPanel_ButtonZapPlaybackChange.CheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonZapPlaybackChange.CheckedInactiveImage")));
            this.playerPanel_ButtonZapPlaybackChange.CheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonZapPlaybackChange.CheckedNormalImage")));
            this.playerPanel_ButtonZapPlaybackChange.CheckedPressImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonZapPlaybackChange.CheckedPressImage")));
            resources.ApplyResources(this.playerPanel_ButtonZapPlaybackChange, "playerPanel_ButtonZapPlaybackChange");
            this.playerPanel_ButtonZapPlaybackChange.Name = "playerPanel_ButtonZapPlaybackChange";
            this.playerPanel_ButtonZapPlaybackChange.RegionStyle = Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles.Ellipse;
            this.playerPanel_ButtonZapPlaybackChange.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.playerPanel_ButtonZapPlaybackChange, resources.GetString("playerPanel_ButtonZapPlaybackChange.ToolTip"));
            this.playerPanel_ButtonZapPlaybackChange.TwoState = true;
            this.playerPanel_ButtonZapPlaybackChange.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonZapPlaybackChange.UncheckedHoverImage")));
            this.playerPanel_ButtonZapPlaybackChange.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonZapPlaybackChange.UncheckedInactiveImage")));
            this.playerPanel_ButtonZapPlaybackChange.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonZapPlaybackChange.UncheckedNormalImage")));
            this.playerPanel_ButtonZapPlaybackChange.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonZapPlaybackChange.UncheckedPressImage")));
            this.playerPanel_ButtonZapPlaybackChange.CheckedChange += new Controls.IxdavoImageButton.CheckedChangeEventHandler(this.playerPanel_ButtonZapPlaybackChange_CheckedChange);
            //
            // syncExcuteButton
            // 
            this.syncExcuteButton.AnimationIntervalTime = 100;
            this.syncExcuteButton.BackColor = System.Drawing.Color.Transparent;
            this.syncExcuteButton.ButtonAnimationImage01 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage01")));
            this.syncExcuteButton.ButtonAnimationImage02 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage02")));
            this.syncExcuteButton.ButtonAnimationImage03 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage03")));
            this.syncExcuteButton.ButtonAnimationImage04 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage04")));
            this.syncExcuteButton.ButtonAnimationImage05 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage05")));
            this.syncExcuteButton.ButtonAnimationImage06 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage06")));
            this.syncExcuteButton.ButtonAnimationImage07 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage07")));
            this.syncExcuteButton.ButtonAnimationImage08 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage08")));
            this.syncExcuteButton.ButtonAnimationImage09 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage09")));
            this.syncExcuteButton.ButtonAnimationImage10 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage10")));
            this.syncExcuteButton.ButtonAnimationImage11 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage11")));
            this.syncExcuteButton.ButtonAnimationImage12 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonAnimationImage12")));
            this.syncExcuteButton.ButtonHoverImage = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonHoverImage")));
            this.syncExcuteButton.ButtonInactiveImage = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonInactiveImage")));
            this.syncExcuteButton.ButtonNormalImage = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonNormalImage")));
            this.syncExcuteButton.ButtonPressedImage = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ButtonPressedImage")));
            resources.ApplyResources(this.syncExcuteButton, "syncExcuteButton");
            this.syncExcuteButton.MinimumSize = new System.Drawing.Size(11, 11);
            this.syncExcuteButton.Name = "syncExcuteButton";
            this.syncExcuteButton.Percentage = 0;
            this.syncExcuteButton.ProgressImage01 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage01")));
            this.syncExcuteButton.ProgressImage02 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage02")));
            this.syncExcuteButton.ProgressImage03 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage03")));
            this.syncExcuteButton.ProgressImage04 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage04")));
            this.syncExcuteButton.ProgressImage05 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage05")));
            this.syncExcuteButton.ProgressImage06 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage06")));
            this.syncExcuteButton.ProgressImage07 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage07")));
            this.syncExcuteButton.ProgressImage08 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage08")));
            this.syncExcuteButton.ProgressImage09 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage09")));
            this.syncExcuteButton.ProgressImage10 = ((System.Drawing.Image)(resources.GetObject("syncExcuteButton.ProgressImage10")));
            this.syncExcuteButton.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.syncExcuteButton, resources.GetString("syncExcuteButton.ToolTip"));
            this.syncExcuteButton.Click += new System.EventHandler(this.syncExcuteButton_Click);
            //
            // playerPanel_ButtonForward
            //
            this.playerPanel_ButtonForward.AllowClick = true;
            this.playerPanel_ButtonForward.AutoCheck = true;
            this.playerPanel_ButtonForward.BackColor = System.Drawing.Color.Transparent;
            this.playerPanel_ButtonForward.Checked = false;
            this.playerPanel_ButtonForward.CheckedHoverImage = null;
            this.playerPanel_ButtonForward.CheckedInactiveImage = null;
            this.playerPanel_ButtonForward.CheckedNormalImage = null;
            this.playerPanel_ButtonForward.CheckedPressImage = null;
            resources.ApplyResources(this.playerPanel_ButtonForward, "playerPanel_ButtonForward");
            this.playerPanel_ButtonForward.MinimumSize = new System.Drawing.Size(11, 11);
            this.playerPanel_ButtonForward.Name = "playerPanel_ButtonForward";
            this.playerPanel_ButtonForward.RegionStyle = Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles.Ellipse;
            this.playerPanel_ButtonForward.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.playerPanel_ButtonForward, resources.GetString("playerPanel_ButtonForward.ToolTip"));
            this.playerPanel_ButtonForward.TwoState = false;
            this.playerPanel_ButtonForward.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonForward.UncheckedHoverImage")));
            this.playerPanel_ButtonForward.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonForward.UncheckedInactiveImage")));
            this.playerPanel_ButtonForward.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonForward.UncheckedNormalImage")));
            this.playerPanel_ButtonForward.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonForward.UncheckedPressImage")));
            this.playerPanel_ButtonForward.Click += new System.EventHandler(this.playerPanel_ButtonForward_Click);
            //
            // playerPanel_ButtonBackward
            //
            this.playerPanel_ButtonBackward.AllowClick = true;
            this.playerPanel_ButtonBackward.AutoCheck = true;
            this.playerPanel_ButtonBackward.BackColor = System.Drawing.Color.Transparent;
            this.playerPanel_ButtonBackward.Checked = false;
            this.playerPanel_ButtonBackward.CheckedHoverImage = null;
            this.playerPanel_ButtonBackward.CheckedInactiveImage = null;
            this.playerPanel_ButtonBackward.CheckedNormalImage = null;
            this.playerPanel_ButtonBackward.CheckedPressImage = null;
            resources.ApplyResources(this.playerPanel_ButtonBackward, "playerPanel_ButtonBackward");
            this.playerPanel_ButtonBackward.MinimumSize = new System.Drawing.Size(11, 11);
            this.playerPanel_ButtonBackward.Name = "playerPanel_ButtonBackward";
            this.playerPanel_ButtonBackward.RegionStyle = Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles.Ellipse;
            this.playerPanel_ButtonBackward.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.playerPanel_ButtonBackward, resources.GetString("playerPanel_ButtonBackward.ToolTip"));
            this.playerPanel_ButtonBackward.TwoState = false;
            this.playerPanel_ButtonBackward.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonBackward.UncheckedHoverImage")));
            this.playerPanel_ButtonBackward.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonBackward.UncheckedInactiveImage")));
            this.playerPanel_ButtonBackward.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonBackward.UncheckedNormalImage")));
            this.playerPanel_ButtonBackward.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonBackward.UncheckedPressImage")));
            this.playerPanel_ButtonBackward.Click += new System.EventHandler(this.playerPanel_ButtonBackward_Click);
            //
            // playerPanel_ButtonPlayPause
            //
            this.playerPanel_ButtonPlayPause.AllowClick = true;
            this.playerPanel_ButtonPlayPause.AutoCheck = false;
            this.playerPanel_ButtonPlayPause.BackColor = System.Drawing.Color.Transparent;
            this.playerPanel_ButtonPlayPause.Checked = false;
            this.playerPanel_ButtonPlayPause.CheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonPlayPause.CheckedHoverImage")));
            this.playerPanel_ButtonPlayPause.CheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonPlayPause.CheckedInactiveImage")));
            this.playerPanel_ButtonPlayPause.CheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonPlayPause.CheckedNormalImage")));
            this.playerPanel_ButtonPlayPause.CheckedPressImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonPlayPause.CheckedPressImage")));
            resources.ApplyResources(this.playerPanel_ButtonPlayPause, "playerPanel_ButtonPlayPause");
            this.playerPanel_ButtonPlayPause.Name = "playerPanel_ButtonPlayPause";
            this.playerPanel_ButtonPlayPause.RegionStyle = Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles.Ellipse;
            this.playerPanel_ButtonPlayPause.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.playerPanel_ButtonPlayPause, resources.GetString("playerPanel_ButtonPlayPause.ToolTip"));
            this.playerPanel_ButtonPlayPause.TwoState = true;
            this.playerPanel_ButtonPlayPause.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonPlayPause.UncheckedHoverImage")));
            this.playerPanel_ButtonPlayPause.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonPlayPause.UncheckedInactiveImage")));
            this.playerPanel_ButtonPlayPause.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonPlayPause.UncheckedNormalImage")));
            this.playerPanel_ButtonPlayPause.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_ButtonPlayPause.UncheckedPressImage")));
            this.playerPanel_ButtonPlayPause.MouseUp += new System.Windows.Forms.MouseEventHandler(this.playerPanel_ButtonPlayPause_MouseUp);
            //
            // panelChartMap
            //
            resources.ApplyResources(this.panelChartMap, "panelChartMap");
            this.panelChartMap.BackColor = System.Drawing.Color.White;
            this.panelChartMap.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(220)))), ((int)(((byte)(236)))));
            this.panelChartMap.ImapressionPointImage = ((System.Drawing.Image)(resources.GetObject("panelChartMap.ImapressionPointImage")));
            this.panelChartMap.MinimumSize = new System.Drawing.Size(11, 11);
            this.panelChartMap.Name = "panelChartMap";
            this.panelChartMap.PointVisible = false;
            this.panelChartMap.SongPoint = ((System.Drawing.PointF)(resources.GetObject("panelChartMap.SongPoint")));
            this.panelChartMap.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.panelChartMap, resources.GetString("panelChartMap.ToolTip"));
            //
            // searchBar_SelectItemList
            //
            this.searchBar_SelectItemList.AllowClick = true;
            resources.ApplyResources(this.searchBar_SelectItemList, "searchBar_SelectItemList");
            this.searchBar_SelectItemList.AutoCheck = true;
            this.searchBar_SelectItemList.BackColor = System.Drawing.Color.Transparent;
            this.searchBar_SelectItemList.Checked = false;
            this.searchBar_SelectItemList.CheckedHoverImage = null;
            this.searchBar_SelectItemList.CheckedInactiveImage = null;
            this.searchBar_SelectItemList.CheckedNormalImage = null;
            this.searchBar_SelectItemList.CheckedPressImage = null;
            this.searchBar_SelectItemList.Name = "searchBar_SelectItemList";
            this.searchBar_SelectItemList.RegionStyle = Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles.Rectangle;
            this.searchBar_SelectItemList.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.searchBar_SelectItemList, resources.GetString("searchBar_SelectItemList.ToolTip"));
            this.searchBar_SelectItemList.TwoState = false;
            this.searchBar_SelectItemList.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("searchBar_SelectItemList.UncheckedHoverImage")));
            this.searchBar_SelectItemList.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("searchBar_SelectItemList.UncheckedInactiveImage")));
            this.searchBar_SelectItemList.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("searchBar_SelectItemList.UncheckedNormalImage")));
            this.searchBar_SelectItemList.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("searchBar_SelectItemList.UncheckedPressImage")));
            this.searchBar_SelectItemList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.searchBar_SelectItemList_MouseDown);
            //
            // searchBar_SearchFavoriteButton
            //
            this.searchBar_SearchFavoriteButton.BackColor = System.Drawing.Color.White;
            this.searchBar_SearchFavoriteButton.DrawClearButton = false;
            resources.ApplyResources(this.searchBar_SearchFavoriteButton, "searchBar_SearchFavoriteButton");
            this.searchBar_SearchFavoriteButton.Name = "searchBar_SearchFavoriteButton";
            this.searchBar_SearchFavoriteButton.NumberOfStars = 5;
            this.searchBar_SearchFavoriteButton.SelectedStars = 0;
            this.searchBar_SearchFavoriteButton.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.searchBar_SearchFavoriteButton, resources.GetString("searchBar_SearchFavoriteButton.ToolTip"));
            //
            // searchBar_SearchText
            //
            resources.ApplyResources(this.searchBar_SearchText, "searchBar_SearchText");
            this.searchBar_SearchText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.searchBar_SearchText.ControlEnabled = true;
            this.searchBar_SearchText.ForeColor = System.Drawing.Color.Black;
            this.searchBar_SearchText.Name = "searchBar_SearchText";
            this.toolTipMainFrame.SetToolTip(this.searchBar_SearchText, resources.GetString("searchBar_SearchText.ToolTip"));
            this.searchBar_SearchText.TextChanged += new System.EventHandler(this.searchBar_SearchText_TextChanged);
            //
            // searchBar_SelectedItemIcon
            //
            resources.ApplyResources(this.searchBar_SelectedItemIcon, "searchBar_SelectedItemIcon");
            this.searchBar_SelectedItemIcon.Image = ((System.Drawing.Image)(resources.GetObject("searchBar_SelectedItemIcon.Image")));
            this.searchBar_SelectedItemIcon.Name = "searchBar_SelectedItemIcon";
            this.searchBar_SelectedItemIcon.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.searchBar_SelectedItemIcon, resources.GetString("searchBar_SelectedItemIcon.ToolTip"));
            //
            // buttonShowSong
            //
            this.buttonShowSong.AllowClick = true;
            resources.ApplyResources(this.buttonShowSong, "buttonShowSong");
            this.buttonShowSong.AutoCheck = true;
            this.buttonShowSong.BackColor = System.Drawing.Color.White;
            this.buttonShowSong.Checked = false;
            this.buttonShowSong.CheckedHoverImage = null;
            this.buttonShowSong.CheckedInactiveImage = null;
            this.buttonShowSong.CheckedNormalImage = null;
            this.buttonShowSong.CheckedPressImage = null;
            this.buttonShowSong.MinimumSize = new System.Drawing.Size(11, 11);
            this.buttonShowSong.Name = "buttonShowSong";
            this.buttonShowSong.RegionStyle = Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles.Ellipse;
            this.buttonShowSong.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.buttonShowSong, resources.GetString("buttonShowSong.ToolTip"));
            this.buttonShowSong.TwoState = false;
            this.buttonShowSong.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("buttonShowSong.UncheckedHoverImage")));
            this.buttonShowSong.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("buttonShowSong.UncheckedInactiveImage")));
            this.buttonShowSong.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonShowSong.UncheckedNormalImage")));
            this.buttonShowSong.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("buttonShowSong.UncheckedPressImage")));
            this.buttonShowSong.Click += new System.EventHandler(this.buttonShowSong_Click);
            //
            // buttonBackAnalysisSetting
            //
            resources.ApplyResources(this.buttonBackAnalysisSetting, "buttonBackAnalysisSetting");
            this.buttonBackAnalysisSetting.AutoCheck = false;
            this.buttonBackAnalysisSetting.Name = "buttonBackAnalysisSetting";
            this.buttonBackAnalysisSetting.TabStop = false;
            this.toolTipMainFrame.SetToolTip(this.buttonBackAnalysisSetting, resources.GetString("buttonBackAnalysisSetting.ToolTip"));
            this.buttonBackAnalysisSetting.UseVisualStyleBackColor = true;
            this.buttonBackAnalysisSetting.Click += new System.EventHandler(this.buttonBackAnalysisSetting_Click);
            //
            // toolBar
            //
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBar_FileImport,
            this.toolBar_FolderImport,
            this.toolBar_NewPlaylist,
            this.toolBar_AutoPlaylist,
            this.toolBar_Property,
            this.toolBar_LibraryUpdate,
            this.toolBar_OptionSetting,
            this.toolBar_Help});
            this.toolBar.Name = "toolBar";
            //
            // toolBar_FileImport
            // 
            this.toolBar_FileImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBar_FileImport.HoverButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_FileImport.HoverButtonImage")));
            resources.ApplyResources(this.toolBar_FileImport, "toolBar_FileImport");
            this.toolBar_FileImport.InactiveButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_FileImport.InactiveButtonImage")));
            this.toolBar_FileImport.Name = "toolBar_FileImport";
            this.toolBar_FileImport.NormalButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_FileImport.NormalButtonImage")));
            this.toolBar_FileImport.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.toolBar_FileImport.PressedButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_FileImport.PressedButtonImage")));
            this.toolBar_FileImport.Click += new System.EventHandler(this.mainMenu_FileMenu_FileImport_Click);
            //
            // toolBar_FolderImport
            // 
            this.toolBar_FolderImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBar_FolderImport.HoverButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_FolderImport.HoverButtonImage")));
            resources.ApplyResources(this.toolBar_FolderImport, "toolBar_FolderImport");
            this.toolBar_FolderImport.InactiveButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_FolderImport.InactiveButtonImage")));
            this.toolBar_FolderImport.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.toolBar_FolderImport.Name = "toolBar_FolderImport";
            this.toolBar_FolderImport.NormalButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_FolderImport.NormalButtonImage")));
            this.toolBar_FolderImport.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.toolBar_FolderImport.PressedButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_FolderImport.PressedButtonImage")));
            this.toolBar_FolderImport.Click += new System.EventHandler(this.mainMenu_FileMenu_FolderImport_Click);
            //
            // toolBar_NewPlaylist
            // 
            this.toolBar_NewPlaylist.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBar_NewPlaylist.HoverButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_NewPlaylist.HoverButtonImage")));
            resources.ApplyResources(this.toolBar_NewPlaylist, "toolBar_NewPlaylist");
            this.toolBar_NewPlaylist.InactiveButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_NewPlaylist.InactiveButtonImage")));
            this.toolBar_NewPlaylist.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.toolBar_NewPlaylist.Name = "toolBar_NewPlaylist";
            this.toolBar_NewPlaylist.NormalButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_NewPlaylist.NormalButtonImage")));
            this.toolBar_NewPlaylist.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.toolBar_NewPlaylist.PressedButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_NewPlaylist.PressedButtonImage")));
            this.toolBar_NewPlaylist.Click += new System.EventHandler(this.mainMenu_FileMenu_NewPlaylist_Click);
            //
            // toolBar_AutoPlaylist
            //
            this.toolBar_AutoPlaylist.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBar_AutoPlaylist.HoverButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_AutoPlaylist.HoverButtonImage")));
            resources.ApplyResources(this.toolBar_AutoPlaylist, "toolBar_AutoPlaylist");
            this.toolBar_AutoPlaylist.InactiveButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_AutoPlaylist.InactiveButtonImage")));
            this.toolBar_AutoPlaylist.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.toolBar_AutoPlaylist.Name = "toolBar_AutoPlaylist";
            this.toolBar_AutoPlaylist.NormalButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_AutoPlaylist.NormalButtonImage")));
            this.toolBar_AutoPlaylist.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.toolBar_AutoPlaylist.PressedButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_AutoPlaylist.PressedButtonImage")));
            this.toolBar_AutoPlaylist.Click += new System.EventHandler(this.mainMenu_FileMenu_AutoPlaylist_Click);
            //
            // toolBar_Property
            // 
            this.toolBar_Property.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBar_Property.HoverButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_Property.HoverButtonImage")));
            resources.ApplyResources(this.toolBar_Property, "toolBar_Property");
            this.toolBar_Property.InactiveButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_Property.InactiveButtonImage")));
            this.toolBar_Property.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.toolBar_Property.Name = "toolBar_Property";
            this.toolBar_Property.NormalButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_Property.NormalButtonImage")));
            this.toolBar_Property.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.toolBar_Property.PressedButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_Property.PressedButtonImage")));
            this.toolBar_Property.Click += new System.EventHandler(this.mainMenu_EditMenu_Property_Click);
            //
            // toolBar_LibraryUpdate
            // 
            this.toolBar_LibraryUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBar_LibraryUpdate.HoverButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_LibraryUpdate.HoverButtonImage")));
            resources.ApplyResources(this.toolBar_LibraryUpdate, "toolBar_LibraryUpdate");
            this.toolBar_LibraryUpdate.InactiveButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_LibraryUpdate.InactiveButtonImage")));
            this.toolBar_LibraryUpdate.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.toolBar_LibraryUpdate.Name = "toolBar_LibraryUpdate";
            this.toolBar_LibraryUpdate.NormalButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_LibraryUpdate.NormalButtonImage")));
            this.toolBar_LibraryUpdate.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.toolBar_LibraryUpdate.PressedButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_LibraryUpdate.PressedButtonImage")));
            this.toolBar_LibraryUpdate.Click += new System.EventHandler(this.mainMenu_ToolMenu_UpdateLibrary_Click);
            //
            // toolBar_OptionSetting
            // 
            this.toolBar_OptionSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBar_OptionSetting.HoverButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_OptionSetting.HoverButtonImage")));
            resources.ApplyResources(this.toolBar_OptionSetting, "toolBar_OptionSetting");
            this.toolBar_OptionSetting.InactiveButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_OptionSetting.InactiveButtonImage")));
            this.toolBar_OptionSetting.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this.toolBar_OptionSetting.Name = "toolBar_OptionSetting";
            this.toolBar_OptionSetting.NormalButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_OptionSetting.NormalButtonImage")));
            this.toolBar_OptionSetting.PressedButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_OptionSetting.PressedButtonImage")));
            this.toolBar_OptionSetting.Click += new System.EventHandler(this.mainMenu_ToolMenu_OptionSetting_Click);
            //
            // toolBar_Help
            // 
            this.toolBar_Help.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBar_Help.HoverButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_Help.HoverButtonImage")));
            resources.ApplyResources(this.toolBar_Help, "toolBar_Help");
            this.toolBar_Help.InactiveButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_Help.InactiveButtonImage")));
            this.toolBar_Help.Name = "toolBar_Help";
            this.toolBar_Help.NormalButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_Help.NormalButtonImage")));
            this.toolBar_Help.PressedButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar_Help.PressedButtonImage")));
            this.toolBar_Help.Click += new System.EventHandler(this.mainMenu_HelpMenu_Help_Click);
            //
            // contextMenu_IntroSkipTime
            //
            this.contextMenu_IntroSkipTime.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenu_IntroSkipTime_Undo});
            this.contextMenu_IntroSkipTime.Name = "contextMenu_IntroSkipTime";
            resources.ApplyResources(this.contextMenu_IntroSkipTime, "contextMenu_IntroSkipTime");
            this.contextMenu_IntroSkipTime.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_IntroSkipTime_Opening);
            //
            // contextMenu_IntroSkipTime_Undo
            //
            this.contextMenu_IntroSkipTime_Undo.Name = "contextMenu_IntroSkipTime_Undo";
            resources.ApplyResources(this.contextMenu_IntroSkipTime_Undo, "contextMenu_IntroSkipTime_Undo");
            this.contextMenu_IntroSkipTime_Undo.Click += new System.EventHandler(this.contextMenu_IntroSkipTime_Undo_Click);
            //
            // panelUpper
            //
            resources.ApplyResources(this.panelUpper, "panelUpper");
            this.panelUpper.Controls.Add(this.playerButtonPanel);
            this.panelUpper.Controls.Add(this.ixdavoSyncPanel);
            this.panelUpper.Controls.Add(this.ixdavoPlayerPanel);
            this.panelUpper.Name = "panelUpper";
            //
            // playerButtonPanel
            //
            this.playerButtonPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.playerButtonPanel, "playerButtonPanel");
            this.playerButtonPanel.Controls.Add(this.playerPanel_ButtonZapPlaybackChange);
            this.playerButtonPanel.Controls.Add(this.playerPanel_Volume);
            this.playerButtonPanel.Controls.Add(this.playerPanel_ButtonBackward);
            this.playerButtonPanel.Controls.Add(this.playerPanel_ButtonForward);
            this.playerButtonPanel.Controls.Add(this.playerPanel_ButtonPlayPause);
            this.playerButtonPanel.EdgeLeftImage = ((System.Drawing.Image)(resources.GetObject("playerButtonPanel.EdgeLeftImage")));
            this.playerButtonPanel.EdgeMidImage = ((System.Drawing.Image)(resources.GetObject("playerButtonPanel.EdgeMidImage")));
            this.playerButtonPanel.EdgeRightImage = ((System.Drawing.Image)(resources.GetObject("playerButtonPanel.EdgeRightImage")));
            this.playerButtonPanel.MinimumSize = new System.Drawing.Size(100, 90);
            this.playerButtonPanel.Name = "playerButtonPanel";
            this.playerButtonPanel.TabStop = false;
            //
            // playerPanel_Volume
            //
            this.playerPanel_Volume.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.playerPanel_Volume, "playerPanel_Volume");
            this.playerPanel_Volume.HoverVolumeKnobImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_Volume.HoverVolumeKnobImage")));
            this.playerPanel_Volume.InactiveVolumeKnobImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_Volume.InactiveVolumeKnobImage")));
            this.playerPanel_Volume.MaxVolumeValue = 100;
            this.playerPanel_Volume.MinimumSize = new System.Drawing.Size(134, 0);
            this.playerPanel_Volume.MinVolumeValue = 0;
            this.playerPanel_Volume.Name = "playerPanel_Volume";
            this.playerPanel_Volume.NormalVolumeKnobImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_Volume.NormalVolumeKnobImage")));
            this.playerPanel_Volume.NowVolumeValue = 20;
            this.playerPanel_Volume.PressedVolumeKnobImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_Volume.PressedVolumeKnobImage")));
            this.playerPanel_Volume.TabStop = false;
            this.playerPanel_Volume.VolumeBarImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_Volume.VolumeBarImage")));
            this.playerPanel_Volume.VolumeBarMuteImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_Volume.VolumeBarMuteImage")));
            this.playerPanel_Volume.VolumeControlToolTipText = null;
            this.playerPanel_Volume.VolumeMute = false;
            this.playerPanel_Volume.OnVolumeChanged += new Controls.IxdavoVolume.VolumeChangedEventHandler(this.playerPanel_Volume_OnVolumeChanged);
            this.playerPanel_Volume.MuteChanged += new Controls.IxdavoVolume.VolumeMuteChangedEventhandler(this.playerPanel_Volume_MuteChanged);
            //
            // ixdavoSyncPanel
            //
            this.ixdavoSyncPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ixdavoSyncPanel, "ixdavoSyncPanel");
            this.ixdavoSyncPanel.Controls.Add(this.syncPanel_Percentage);
            this.ixdavoSyncPanel.Controls.Add(this.syncExcuteButton);
            this.ixdavoSyncPanel.EdgeLeftImage = ((System.Drawing.Image)(resources.GetObject("ixdavoSyncPanel.EdgeLeftImage")));
            this.ixdavoSyncPanel.EdgeMidImage = ((System.Drawing.Image)(resources.GetObject("ixdavoSyncPanel.EdgeMidImage")));
            this.ixdavoSyncPanel.EdgeRightImage = ((System.Drawing.Image)(resources.GetObject("ixdavoSyncPanel.EdgeRightImage")));
            this.ixdavoSyncPanel.MinimumSize = new System.Drawing.Size(60, 90);
            this.ixdavoSyncPanel.Name = "ixdavoSyncPanel";
            this.ixdavoSyncPanel.TabStop = false;
            //
            // syncPanel_Percentage
            //
            resources.ApplyResources(this.syncPanel_Percentage, "syncPanel_Percentage");
            this.syncPanel_Percentage.BackColor = System.Drawing.Color.Transparent;
            this.syncPanel_Percentage.Name = "syncPanel_Percentage";
            //
            // ixdavoPlayerPanel
            //
            resources.ApplyResources(this.ixdavoPlayerPanel, "ixdavoPlayerPanel");
            this.ixdavoPlayerPanel.BackColor = System.Drawing.Color.Transparent;
            this.ixdavoPlayerPanel.BavelWidth = 4;
            this.ixdavoPlayerPanel.BorderLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(220)))), ((int)(((byte)(236)))));
            this.ixdavoPlayerPanel.BorderWidth = 2;
            this.ixdavoPlayerPanel.Controls.Add(this.playerPanel_TimeBar);
            this.ixdavoPlayerPanel.Controls.Add(this.playerPanel_TrackName);
            this.ixdavoPlayerPanel.Controls.Add(this.buttonShowSong);
            this.ixdavoPlayerPanel.Controls.Add(this.panelChartMap);
            this.ixdavoPlayerPanel.Controls.Add(this.playerPanel_ArtistName);
            this.ixdavoPlayerPanel.Controls.Add(this.playerPanel_AlbumArt);
            this.ixdavoPlayerPanel.InsideColor = System.Drawing.Color.White;
            this.ixdavoPlayerPanel.MinimumSize = new System.Drawing.Size(200, 88);
            this.ixdavoPlayerPanel.Name = "ixdavoPlayerPanel";
            this.ixdavoPlayerPanel.TabStop = false;
            //
            // playerPanel_TimeBar
            //
            this.playerPanel_TimeBar.AllowClimaxChange = true;
            resources.ApplyResources(this.playerPanel_TimeBar, "playerPanel_TimeBar");
            this.playerPanel_TimeBar.ClimaxPlaying = false;
            this.playerPanel_TimeBar.ClimaxPlayingProgressButtonImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.ClimaxPlayingProgressButtonImage")));
            this.playerPanel_TimeBar.ClimaxPointImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.ClimaxPointImage")));
            this.playerPanel_TimeBar.ClimaxPointOrgPosImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.ClimaxPointOrgPosImage")));
            this.playerPanel_TimeBar.ColonImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.ColonImage")));
            this.playerPanel_TimeBar.ContextMenuClimax = this.contextMenu_ClimaxTime;
            this.playerPanel_TimeBar.ContextMenuIntroSkipTime = this.contextMenu_IntroSkipTime;
            this.playerPanel_TimeBar.HoverProgressButtonImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.HoverProgressButtonImage")));
            this.playerPanel_TimeBar.InactiveProgressButtonImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.InactiveProgressButtonImage")));
            this.playerPanel_TimeBar.IsToolTipValid = false;
            this.playerPanel_TimeBar.MaximumIntroSkipPlaybackTime = 0;
            this.playerPanel_TimeBar.MinimumIntroSkipPlaybackTime = 0;
            this.playerPanel_TimeBar.Name = "playerPanel_TimeBar";
            this.playerPanel_TimeBar.NormalProgressButtonImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.NormalProgressButtonImage")));
            this.playerPanel_TimeBar.Number0Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number0Image")));
            this.playerPanel_TimeBar.Number1Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number1Image")));
            this.playerPanel_TimeBar.Number2Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number2Image")));
            this.playerPanel_TimeBar.Number3Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number3Image")));
            this.playerPanel_TimeBar.Number4Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number4Image")));
            this.playerPanel_TimeBar.Number5Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number5Image")));
            this.playerPanel_TimeBar.Number6Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number6Image")));
            this.playerPanel_TimeBar.Number7Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number7Image")));
            this.playerPanel_TimeBar.Number8Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number8Image")));
            this.playerPanel_TimeBar.Number9Image = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.Number9Image")));
            this.playerPanel_TimeBar.PressedProgressButtonImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.PressedProgressButtonImage")));
            this.playerPanel_TimeBar.TabStop = false;
            this.playerPanel_TimeBar.TimeBarLeftImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.TimeBarLeftImage")));
            this.playerPanel_TimeBar.TimeBarMidImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.TimeBarMidImage")));
            this.playerPanel_TimeBar.TimeBarRightImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TimeBar.TimeBarRightImage")));
            this.playerPanel_TimeBar.TimeChangingClimax = -1;
            this.playerPanel_TimeBar.TimeChangingClimaxPalyback = -1;
            this.playerPanel_TimeBar.TimeClimax = -1;
            this.playerPanel_TimeBar.TimeClimaxPalyback = -1;
            this.playerPanel_TimeBar.TimeEnd = 0;
            this.playerPanel_TimeBar.TimeNow = 0;
            this.playerPanel_TimeBar.OnChangedClimaxPlaybackTime += new Controls.IxdavoPlayTimeBar.ChangedClimaxPlaybackTimeEventhandler(this.playerPanel_TimeBar_OnChangedClimaxPlaybackTime);
            this.playerPanel_TimeBar.OnClimaxArrowButtonHovered += new Controls.IxdavoPlayTimeBar.ClimaxArrowButtonHoveredEventhandler(this.playerPanel_TimeBar_OnClimaxArrowButtonHovered);
            this.playerPanel_TimeBar.OnChangedClimaxTime += new Controls.IxdavoPlayTimeBar.ChangedClimaxTimeEventhandler(this.playerPanel_TimeBar_OnChangedClimaxTime);
            this.playerPanel_TimeBar.OnDragTimeBarChanged += new Controls.IxdavoPlayTimeBar.DragTimeBarEventhandler(this.playerPanel_TimeBar_OnDragTimeBarChanged);
            //
            // playerPanel_TrackName
            //
            resources.ApplyResources(this.playerPanel_TrackName, "playerPanel_TrackName");
            this.playerPanel_TrackName.BackColor = System.Drawing.Color.White;
            this.playerPanel_TrackName.DisplayText = "It\'s All Coming Back to Me Now";
            this.playerPanel_TrackName.IconImage = ((System.Drawing.Image)(resources.GetObject("playerPanel_TrackName.IconImage")));
            this.playerPanel_TrackName.IsHorizonScrolling = false;
            this.playerPanel_TrackName.MinimumSize = new System.Drawing.Size(100, 26);
            this.playerPanel_TrackName.Name = "playerPanel_TrackName";
            this.playerPanel_TrackName.TabStop = false;
            this.playerPanel_TrackName.TrackNameTextSize = new System.Drawing.SizeF(167.2656F, 13.5F);
            //
            // playerPanel_ArtistName
            //
            this.playerPanel_ArtistName.AlbumName = "Album DisplayName";
            this.playerPanel_ArtistName.AlbumNameTextSize = new System.Drawing.SizeF(0F, 0F);
            resources.ApplyResources(this.playerPanel_ArtistName, "playerPanel_ArtistName");
            this.playerPanel_ArtistName.ArtistName = "Artist DisplayName";
            this.playerPanel_ArtistName.ArtistNameTextSize = new System.Drawing.SizeF(0F, 0F);
            this.playerPanel_ArtistName.BackColor = System.Drawing.Color.White;
            this.playerPanel_ArtistName.IconImageAlbum = ((System.Drawing.Image)(resources.GetObject("playerPanel_ArtistName.IconImageAlbum")));
            this.playerPanel_ArtistName.IconImageArtsit = ((System.Drawing.Image)(resources.GetObject("playerPanel_ArtistName.IconImageArtsit")));
            this.playerPanel_ArtistName.IsHorizonScrolling = false;
            this.playerPanel_ArtistName.MinimumSize = new System.Drawing.Size(100, 26);
            this.playerPanel_ArtistName.Name = "playerPanel_ArtistName";
            this.playerPanel_ArtistName.TabStop = false;
            this.playerPanel_ArtistName.TextChnageIntervalTimeSec = 11;
            //
            // playerPanel_AlbumArt
            //
            this.playerPanel_AlbumArt.AlbumArt = null;
            resources.ApplyResources(this.playerPanel_AlbumArt, "playerPanel_AlbumArt");
            this.playerPanel_AlbumArt.Caption = null;
            this.playerPanel_AlbumArt.Cursor = System.Windows.Forms.Cursors.Default;
            this.playerPanel_AlbumArt.IsAlbumArtChanged = false;
            this.playerPanel_AlbumArt.Name = "playerPanel_AlbumArt";
            this.playerPanel_AlbumArt.TabStop = false;
            this.playerPanel_AlbumArt.AlbumArtChange += new Controls.IxdavoAlbumArtPictureBox.AlbumArtChangeEventHandler(this.playerPanel_AlbumArt_AlbumArtChange);
            this.playerPanel_AlbumArt.DragDrop += new System.Windows.Forms.DragEventHandler(this.playerPanel_AlbumArt_DragDrop);
            this.playerPanel_AlbumArt.DragEnter += new System.Windows.Forms.DragEventHandler(this.playerPanel_AlbumArt_DragEnter);
            //
            // tableLayoutPanelToolBar
            //
            this.tableLayoutPanelToolBar.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tableLayoutPanelToolBar, "tableLayoutPanelToolBar");
            this.tableLayoutPanelToolBar.Controls.Add(this.searchPanel, 2, 0);
            this.tableLayoutPanelToolBar.Controls.Add(this.toolBar, 0, 0);
            this.tableLayoutPanelToolBar.Controls.Add(this.pictureBoxZalnodorLogo, 3, 0);
            this.tableLayoutPanelToolBar.Name = "tableLayoutPanelToolBar";
            //
            // searchPanel
            //
            this.searchPanel.BorderFrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(220)))), ((int)(((byte)(236)))));
            this.searchPanel.Controls.Add(this.searchBar_SelectItemList);
            this.searchPanel.Controls.Add(this.searchBar_SearchFavoriteButton);
            this.searchPanel.Controls.Add(this.searchBar_SearchText);
            this.searchPanel.Controls.Add(this.buttonDeleteSearchText);
            this.searchPanel.Controls.Add(this.searchBar_SelectedItemIcon);
            this.searchPanel.Controls.Add(this.searchBar_SearchIcon);
            resources.ApplyResources(this.searchPanel, "searchPanel");
            this.searchPanel.DrawFrameStartX = 60;
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.TabStop = false;
            //
            // buttonDeleteSearchText
            //
            this.buttonDeleteSearchText.AllowClick = true;
            this.buttonDeleteSearchText.AutoCheck = true;
            this.buttonDeleteSearchText.BackColor = System.Drawing.Color.Transparent;
            this.buttonDeleteSearchText.Checked = false;
            this.buttonDeleteSearchText.CheckedHoverImage = null;
            this.buttonDeleteSearchText.CheckedInactiveImage = null;
            this.buttonDeleteSearchText.CheckedNormalImage = null;
            this.buttonDeleteSearchText.CheckedPressImage = null;
            resources.ApplyResources(this.buttonDeleteSearchText, "buttonDeleteSearchText");
            this.buttonDeleteSearchText.Name = "buttonDeleteSearchText";
            this.buttonDeleteSearchText.RegionStyle = Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles.Rectangle;
            this.buttonDeleteSearchText.TabStop = false;
            this.buttonDeleteSearchText.TwoState = false;
            this.buttonDeleteSearchText.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("buttonDeleteSearchText.UncheckedHoverImage")));
            this.buttonDeleteSearchText.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("buttonDeleteSearchText.UncheckedInactiveImage")));
            this.buttonDeleteSearchText.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonDeleteSearchText.UncheckedNormalImage")));
            this.buttonDeleteSearchText.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("buttonDeleteSearchText.UncheckedPressImage")));
            this.buttonDeleteSearchText.Click += new System.EventHandler(this.searchBar_DeleteButton_Click);
            //
            // searchBar_SearchIcon
            //
            resources.ApplyResources(this.searchBar_SearchIcon, "searchBar_SearchIcon");
            this.searchBar_SearchIcon.Image = ((System.Drawing.Image)(resources.GetObject("searchBar_SearchIcon.Image")));
            this.searchBar_SearchIcon.Name = "searchBar_SearchIcon";
            this.searchBar_SearchIcon.TabStop = false;
            //
            // pictureBoxZalnodorLogo
            //
            resources.ApplyResources(this.pictureBoxZalnodorLogo, "pictureBoxZalnodorLogo");
            this.pictureBoxZalnodorLogo.Name = "pictureBoxZalnodorLogo";
            this.pictureBoxZalnodorLogo.TabStop = false;
            //
            // contextMenuSearchType
            //
            this.contextMenuSearchType.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchBar_Condition_All,
            this.searchBar_Condition_Title,
            this.searchBar_Condition_Artist,
            this.searchBar_Condition_Album,
            this.searchBar_Condition_Genre,
            this.searchBar_Condition_Year,
            this.searchBar_Condition_Favorite});
            this.contextMenuSearchType.Name = "contextMenuSearchType";
            resources.ApplyResources(this.contextMenuSearchType, "contextMenuSearchType");
            this.contextMenuSearchType.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuSearchType_Closing);
            //
            // searchBar_Condition_All
            //
            resources.ApplyResources(this.searchBar_Condition_All, "searchBar_Condition_All");
            this.searchBar_Condition_All.Name = "searchBar_Condition_All";
            this.searchBar_Condition_All.Click += new System.EventHandler(this.searchBar_Condition_All_Click);
            //
            // searchBar_Condition_Title
            //
            resources.ApplyResources(this.searchBar_Condition_Title, "searchBar_Condition_Title");
            this.searchBar_Condition_Title.Name = "searchBar_Condition_Title";
            this.searchBar_Condition_Title.Click += new System.EventHandler(this.searchBar_Condition_Title_Click);
            //
            // searchBar_Condition_Artist
            //
            resources.ApplyResources(this.searchBar_Condition_Artist, "searchBar_Condition_Artist");
            this.searchBar_Condition_Artist.Name = "searchBar_Condition_Artist";
            this.searchBar_Condition_Artist.Click += new System.EventHandler(this.searchBar_Condition_Artist_Click);
            //
            // searchBar_Condition_Album
            //
            resources.ApplyResources(this.searchBar_Condition_Album, "searchBar_Condition_Album");
            this.searchBar_Condition_Album.Name = "searchBar_Condition_Album";
            this.searchBar_Condition_Album.Click += new System.EventHandler(this.searchBar_Condition_Album_Click);
            //
            // searchBar_Condition_Genre
            //
            resources.ApplyResources(this.searchBar_Condition_Genre, "searchBar_Condition_Genre");
            this.searchBar_Condition_Genre.Name = "searchBar_Condition_Genre";
            this.searchBar_Condition_Genre.Click += new System.EventHandler(this.searchBar_Condition_Genre_Click);
            //
            // searchBar_Condition_Year
            //
            resources.ApplyResources(this.searchBar_Condition_Year, "searchBar_Condition_Year");
            this.searchBar_Condition_Year.Name = "searchBar_Condition_Year";
            this.searchBar_Condition_Year.Click += new System.EventHandler(this.searchBar_Condition_Year_Click);
            //
            // searchBar_Condition_Favorite
            //
            resources.ApplyResources(this.searchBar_Condition_Favorite, "searchBar_Condition_Favorite");
            this.searchBar_Condition_Favorite.Name = "searchBar_Condition_Favorite";
            this.searchBar_Condition_Favorite.Click += new System.EventHandler(this.searchBar_Condition_Favorite_Click);
            //
            // timerFileListSelect
            //
            this.timerFileListSelect.Interval = 500;
            this.timerFileListSelect.Tick += new System.EventHandler(this.timerFileListSelect_Tick);
            //
            // splitContainer_MainFrame
            //
            resources.ApplyResources(this.splitContainer_MainFrame, "splitContainer_MainFrame");
            this.splitContainer_MainFrame.DrawBackground = false;
            this.splitContainer_MainFrame.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer_MainFrame.Name = "splitContainer_MainFrame";
            //
            // splitContainer_MainFrame.Panel1
            //
            this.splitContainer_MainFrame.Panel1.Controls.Add(this.splitContainer_LeftSplit);
            //
            // splitContainer_MainFrame.Panel2
            //
            this.splitContainer_MainFrame.Panel2.Controls.Add(this.splitContainer_NavigationFileListSplit);
            this.splitContainer_MainFrame.TabStop = false;
            //
            // splitContainer_NavigationFileListSplit
            //
            resources.ApplyResources(this.splitContainer_NavigationFileListSplit, "splitContainer_NavigationFileListSplit");
            this.splitContainer_NavigationFileListSplit.DrawBackground = false;
            this.splitContainer_NavigationFileListSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer_NavigationFileListSplit.Name = "splitContainer_NavigationFileListSplit";
            //
            // splitContainer_NavigationFileListSplit.Panel1
            //
            this.splitContainer_NavigationFileListSplit.Panel1.Controls.Add(this.splitContainer_NavigationSplit);
            //
            // splitContainer_NavigationFileListSplit.Panel2
            //
            this.splitContainer_NavigationFileListSplit.Panel2.Controls.Add(this.buttonBackAnalysisSetting);
            this.splitContainer_NavigationFileListSplit.Panel2.Controls.Add(this.analysisProgressBar);
            this.splitContainer_NavigationFileListSplit.Panel2.Controls.Add(this.labelAnalysisFileName);
            this.splitContainer_NavigationFileListSplit.Panel2.Controls.Add(this.fileListDataGridView);
            this.splitContainer_NavigationFileListSplit.Panel2.Controls.Add(this.headerStrip_FileList);
            this.splitContainer_NavigationFileListSplit.Panel2.Controls.Add(this.statusStrip_FileList);
            this.splitContainer_NavigationFileListSplit.TabStop = false;
            //
            // splitContainer_NavigationSplit
            //
            resources.ApplyResources(this.splitContainer_NavigationSplit, "splitContainer_NavigationSplit");
            this.splitContainer_NavigationSplit.DrawBackground = false;
            this.splitContainer_NavigationSplit.Name = "splitContainer_NavigationSplit";
            //
            // splitContainer_NavigationSplit.Panel1
            //
            this.splitContainer_NavigationSplit.Panel1.Controls.Add(this.artistListBox);
            this.splitContainer_NavigationSplit.Panel1.Controls.Add(this.headerStrip_Artist);
            //
            // splitContainer_NavigationSplit.Panel2
            //
            this.splitContainer_NavigationSplit.Panel2.Controls.Add(this.albumListBox);
            this.splitContainer_NavigationSplit.Panel2.Controls.Add(this.headerStrip_Album);
            this.splitContainer_NavigationSplit.TabStop = false;
            //
            // artistListBox
            //
            this.artistListBox.AllowSelectedEventNotify = true;
            this.artistListBox.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.artistListBox, "artistListBox");
            this.artistListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.artistListBox.FormattingEnabled = true;
            this.artistListBox.Name = "artistListBox";
            this.artistListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.artistListBox.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.EachViewQueryContinueDrag);
            this.artistListBox.DoubleClick += new System.EventHandler(this.Playback_DoubleClick);
            //
            // headerStrip_Artist
            //
            resources.ApplyResources(this.headerStrip_Artist, "headerStrip_Artist");
            this.headerStrip_Artist.IsActive = false;
            this.headerStrip_Artist.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.headerStrip_Artist_Label});
            this.headerStrip_Artist.Name = "headerStrip_Artist";
            this.headerStrip_Artist.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.headerStrip_Artist.SizingGrip = false;
            //
            // headerStrip_Artist_Label
            //
            this.headerStrip_Artist_Label.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.headerStrip_Artist_Label.Name = "headerStrip_Artist_Label";
            resources.ApplyResources(this.headerStrip_Artist_Label, "headerStrip_Artist_Label");
            //
            // albumListBox
            //
            this.albumListBox.AllowSelectedEventNotify = true;
            this.albumListBox.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.albumListBox, "albumListBox");
            this.albumListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.albumListBox.FormattingEnabled = true;
            this.albumListBox.Name = "albumListBox";
            this.albumListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.albumListBox.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.EachViewQueryContinueDrag);
            this.albumListBox.DoubleClick += new System.EventHandler(this.Playback_DoubleClick);
            //
            // headerStrip_Album
            //
            resources.ApplyResources(this.headerStrip_Album, "headerStrip_Album");
            this.headerStrip_Album.IsActive = false;
            this.headerStrip_Album.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.headerStrip_Album_Label});
            this.headerStrip_Album.Name = "headerStrip_Album";
            this.headerStrip_Album.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.headerStrip_Album.SizingGrip = false;
            //
            // headerStrip_Album_Label
            //
            this.headerStrip_Album_Label.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.headerStrip_Album_Label.Name = "headerStrip_Album_Label";
            resources.ApplyResources(this.headerStrip_Album_Label, "headerStrip_Album_Label");
            //
            // analysisProgressBar
            //
            resources.ApplyResources(this.analysisProgressBar, "analysisProgressBar");
            this.analysisProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.analysisProgressBar.DisplayText = "99999 / 99999";
            this.analysisProgressBar.EdgeLeftImage = ((System.Drawing.Image)(resources.GetObject("analysisProgressBar.EdgeLeftImage")));
            this.analysisProgressBar.EdgeMidImage = ((System.Drawing.Image)(resources.GetObject("analysisProgressBar.EdgeMidImage")));
            this.analysisProgressBar.EdgeRightImage = ((System.Drawing.Image)(resources.GetObject("analysisProgressBar.EdgeRightImage")));
            this.analysisProgressBar.MinimumSize = new System.Drawing.Size(50, 11);
            this.analysisProgressBar.Name = "analysisProgressBar";
            this.analysisProgressBar.PercentageValue = 0;
            this.analysisProgressBar.ProgressBarColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(91)))), ((int)(((byte)(157)))));
            this.analysisProgressBar.ProgressBarDrawStartPointX = 2;
            this.analysisProgressBar.ProgressBarHight = 3;
            this.analysisProgressBar.ProgressMaximumValue = ((long)(100));
            this.analysisProgressBar.ProgressValue = ((long)(0));
            this.analysisProgressBar.TabStop = false;
            //
            // labelAnalysisFileName
            //
            resources.ApplyResources(this.labelAnalysisFileName, "labelAnalysisFileName");
            this.labelAnalysisFileName.Name = "labelAnalysisFileName";
            this.labelAnalysisFileName.TabStop = false;
            //
            // fileListDataGridView
            //
            this.fileListDataGridView.AllowDrop = true;
            this.fileListDataGridView.AllowUserToAddRows = false;
            this.fileListDataGridView.AllowUserToDeleteRows = false;
            this.fileListDataGridView.AllowUserToOrderColumns = true;
            this.fileListDataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(225)))), ((int)(((byte)(235)))));
            this.fileListDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.fileListDataGridView.AnalyzeStateIconAnalyzed = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.AnalyzeStateIconAnalyzed")));
            this.fileListDataGridView.AnalyzeStateIconFailure = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.AnalyzeStateIconFailure")));
            this.fileListDataGridView.AnalyzeStateIconNotYet = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.AnalyzeStateIconNotYet")));
            this.fileListDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.fileListDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fileListDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.fileListDataGridView.ContextMenuStrip = this.fileListContext;
            this.fileListDataGridView.DataGridManagedPathContext = null;
            this.fileListDataGridView.DisplayItemContextMenu = this.contextMenuDisplayItem;
            this.fileListDataGridView.DisplayMode = Zalnodor.Controls.DISPLAY_MODE.ARTIST_ALBUM;
            resources.ApplyResources(this.fileListDataGridView, "fileListDataGridView");
            this.fileListDataGridView.EnableHeadersVisualStyles = false;
            this.fileListDataGridView.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.fileListDataGridView.IsAutoPlaylist = false;
            this.fileListDataGridView.IsSelectedAllAtristAndAlbbum = false;
            this.fileListDataGridView.IsSerchText = false;
            this.fileListDataGridView.Name = "fileListDataGridView";
            this.fileListDataGridView.NowTargetID = ((uint)(0u));
            this.fileListDataGridView.PlayStateIconDefault = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.PlayStateIconDefault")));
            this.fileListDataGridView.PlayStateIconGeneratingFingerprint = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.PlayStateIconGeneratingFingerprint")));
            this.fileListDataGridView.PlayStateIconLookup = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.PlayStateIconLookup")));
            this.fileListDataGridView.PlayStateIconLookupWait = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.PlayStateIconLookupWait")));
            this.fileListDataGridView.PlayStateIconNotFound = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.PlayStateIconNotFound")));
            this.fileListDataGridView.PlayStateIconPause = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.PlayStateIconPause")));
            this.fileListDataGridView.PlayStateIconPlay = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.PlayStateIconPlay")));
            this.fileListDataGridView.ReadOnly = true;
            this.fileListDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("MS UI Gothic", 8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.fileListDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.fileListDataGridView.RowHeadersVisible = false;
            this.fileListDataGridView.RowTemplate.Height = 18;
            this.fileListDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.fileListDataGridView.ShowCellToolTips = false;
            this.fileListDataGridView.SortImageAscending = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.SortImageAscending")));
            this.fileListDataGridView.SortImageDescending = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.SortImageDescending")));
            this.fileListDataGridView.StandardTab = true;
            this.fileListDataGridView.StartImage = ((System.Drawing.Image)(resources.GetObject("fileListDataGridView.StartImage")));
            this.fileListDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.fileListDataGridView_CellDoubleClick);
            this.fileListDataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.fileListDataGridView_CellMouseDown);
            this.fileListDataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.fileListDataGridView_DragOver);
            this.fileListDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.fileListDataGridView_CellFormatting);
            this.fileListDataGridView.DragEnter += new System.Windows.Forms.DragEventHandler(this.fileListDataGridView_DragEnter);
            this.fileListDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fileListDataGridView_KeyDown);
            this.fileListDataGridView.OnColumnSorted += new Controls.IxdavoDataGridView.ColumnSortedEventHandler(this.fileListDataGridView_OnColumnSorted);
            this.fileListDataGridView.SelectionChanged += new System.EventHandler(this.fileListDataGridView_SelectionChanged);
            this.fileListDataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.fileListDataGridView_DragDrop);
            //
            // headerStrip_FileList
            //
            resources.ApplyResources(this.headerStrip_FileList, "headerStrip_FileList");
            this.headerStrip_FileList.IsActive = false;
            this.headerStrip_FileList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.headerStrip_FileList_Label});
            this.headerStrip_FileList.Name = "headerStrip_FileList";
            this.headerStrip_FileList.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.headerStrip_FileList.SizingGrip = false;
            //
            // headerStrip_FileList_Label
            //
            this.headerStrip_FileList_Label.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.headerStrip_FileList_Label.Name = "headerStrip_FileList_Label";
            resources.ApplyResources(this.headerStrip_FileList_Label, "headerStrip_FileList_Label");
            //
            // statusStrip_FileList
            //
            this.statusStrip_FileList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusStrip_FileList_Label});
            resources.ApplyResources(this.statusStrip_FileList, "statusStrip_FileList");
            this.statusStrip_FileList.Name = "statusStrip_FileList";
            this.statusStrip_FileList.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            //
            // statusStrip_FileList_Label
            //
            this.statusStrip_FileList_Label.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.statusStrip_FileList_Label.Name = "statusStrip_FileList_Label";
            resources.ApplyResources(this.statusStrip_FileList_Label, "statusStrip_FileList_Label");
            //
            // contextMenuBackAnalysis
            //
            this.contextMenuBackAnalysis.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuBackAnalysis_Highest,
            this.contextMenuBackAnalysis_Normal,
            this.contextMenuBackAnalysis_Stop});
            this.contextMenuBackAnalysis.Name = "contextMenuBackAnalysis";
            resources.ApplyResources(this.contextMenuBackAnalysis, "contextMenuBackAnalysis");
            this.contextMenuBackAnalysis.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuBackAnalysis_Opening);
            //
            // contextMenuBackAnalysis_Highest
            //
            this.contextMenuBackAnalysis_Highest.Name = "contextMenuBackAnalysis_Highest";
            resources.ApplyResources(this.contextMenuBackAnalysis_Highest, "contextMenuBackAnalysis_Highest");
            this.contextMenuBackAnalysis_Highest.Click += new System.EventHandler(this.contextMenuBackAnalysis_Click);
            //
            // contextMenuBackAnalysis_Normal
            //
            this.contextMenuBackAnalysis_Normal.Name = "contextMenuBackAnalysis_Normal";
            resources.ApplyResources(this.contextMenuBackAnalysis_Normal, "contextMenuBackAnalysis_Normal");
            this.contextMenuBackAnalysis_Normal.Click += new System.EventHandler(this.contextMenuBackAnalysis_Click);
            //
            // contextMenuBackAnalysis_Stop
            //
            this.contextMenuBackAnalysis_Stop.Name = "contextMenuBackAnalysis_Stop";
            resources.ApplyResources(this.contextMenuBackAnalysis_Stop, "contextMenuBackAnalysis_Stop");
            this.contextMenuBackAnalysis_Stop.Click += new System.EventHandler(this.contextMenuBackAnalysis_Click);
            //
            // playlistImportFileDialog
            //
            this.playlistImportFileDialog.RestoreDirectory = true;
            this.playlistImportFileDialog.SupportMultiDottedExtensions = true;
            //
            // MainFrameForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer_MainFrame);
            this.Controls.Add(this.panelUpper);
            this.Controls.Add(this.tableLayoutPanelToolBar);
            this.Controls.Add(this.mainMenu);
            this.Name = "MainFrameForm";
            this.Deactivate += new System.EventHandler(this.MainFrameForm_Deactivate);
            this.Load += new System.EventHandler(this.MainFrameForm_Load);
            this.Shown += new System.EventHandler(this.MainFrameForm_Shown);
            this.Activated += new System.EventHandler(this.MainFrameForm_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainFrameForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFrameForm_FormClosing);
            this.Resize += new System.EventHandler(this.MainFrameForm_Resize);
            this.ResizeEnd += new System.EventHandler(this.MainFrameForm_ResizeEnd);
            this.splitContainer_LeftSplit.Panel1.ResumeLayout(false);
            this.splitContainer_LeftSplit.Panel2.ResumeLayout(false);
            this.splitContainer_LeftSplit.Panel2.PerformLayout();
            this.splitContainer_LeftSplit.ResumeLayout(false);
            this.panel_Library.ResumeLayout(false);
            this.panel_Library.PerformLayout();
            this.headerStrip_Library.ResumeLayout(false);
            this.headerStrip_Library.PerformLayout();
            this.targetViewContextMenu.ResumeLayout(false);
            this.headerStrip_Target.ResumeLayout(false);
            this.headerStrip_Target.PerformLayout();
            this.contextMenuTargetSelector.ResumeLayout(false);
            this.statusStrip_Target.ResumeLayout(false);
            this.statusStrip_Target.PerformLayout();
            this.fileListContext.ResumeLayout(false);
            this.contextMenuDisplayItem.ResumeLayout(false);
            this.libraryViewContextMenu.ResumeLayout(false);
            this.contextMenu_ClimaxTime.ResumeLayout(false);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.toolBar.ResumeLayout(false);
            this.toolBar.PerformLayout();
            this.contextMenu_IntroSkipTime.ResumeLayout(false);
            this.panelUpper.ResumeLayout(false);
            this.playerButtonPanel.ResumeLayout(false);
            this.ixdavoSyncPanel.ResumeLayout(false);
            this.ixdavoPlayerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.playerPanel_AlbumArt)).EndInit();
            this.tableLayoutPanelToolBar.ResumeLayout(false);
            this.tableLayoutPanelToolBar.PerformLayout();
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxZalnodorLogo)).EndInit();
            this.contextMenuSearchType.ResumeLayout(false);
            this.splitContainer_MainFrame.Panel1.ResumeLayout(false);
            this.splitContainer_MainFrame.Panel2.ResumeLayout(false);
            this.splitContainer_MainFrame.ResumeLayout(false);
            this.splitContainer_NavigationFileListSplit.Panel1.ResumeLayout(false);
            this.splitContainer_NavigationFileListSplit.Panel2.ResumeLayout(false);
            this.splitContainer_NavigationFileListSplit.Panel2.PerformLayout();
            this.splitContainer_NavigationFileListSplit.ResumeLayout(false);
            this.splitContainer_NavigationSplit.Panel1.ResumeLayout(false);
            this.splitContainer_NavigationSplit.Panel1.PerformLayout();
            this.splitContainer_NavigationSplit.Panel2.ResumeLayout(false);
            this.splitContainer_NavigationSplit.Panel2.PerformLayout();
            this.splitContainer_NavigationSplit.ResumeLayout(false);
            this.headerStrip_Artist.ResumeLayout(false);
            this.headerStrip_Artist.PerformLayout();
            this.headerStrip_Album.ResumeLayout(false);
            this.headerStrip_Album.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileListDataGridView)).EndInit();
            this.headerStrip_FileList.ResumeLayout(false);
            this.headerStrip_FileList.PerformLayout();
            this.statusStrip_FileList.ResumeLayout(false);
            this.statusStrip_FileList.PerformLayout();
            this.contextMenuBackAnalysis.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private Controls.IxdavoSplitContainerNF splitContainer_LeftSplit;
        private System.Windows.Forms.Panel panel_Library;
        private Controls.IxdavoTreeView libraryTreeView;
        private Controls.IxdavoImgaeList imgaeListCategory;
        private Controls.IxdavoHeaderStrip headerStrip_Library;
        private System.Windows.Forms.ToolStripStatusLabel headerStrip_Library_Label;
        private Controls.IxdavoTreeView targetTreeView;
        private System.Windows.Forms.ContextMenuStrip targetViewContextMenu;
        private System.Windows.Forms.ToolStripMenuItem targetContext_Delete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem targetContext_ChangePalylistName;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem targetContext_NewPalylist;
        private System.Windows.Forms.ToolStripMenuItem targetContext_NewAutoPalylist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripMenuItem targetContext_Property;
        private Controls.IxdavoImgaeList imgaeListTargetView;
        private Controls.IxdavoHeaderStrip headerStrip_Target;
        private System.Windows.Forms.ToolStripStatusLabel headerStrip_Target_Label;
        private System.Windows.Forms.ToolStripStatusLabel headerStrip_Target_Arrow;
        private System.Windows.Forms.Panel panelTarget;
        private Controls.IxdavoTargetSelector ixdavoTargetSelector;
        private System.Windows.Forms.ContextMenuStrip contextMenuTargetSelector;
        private System.Windows.Forms.ToolStripMenuItem targetSelectorContextMenu_DeviceInfo;
        private System.Windows.Forms.ToolStripMenuItem targetSelectorContextMenu_SetupTargetCondition;
        private System.Windows.Forms.ToolStripMenuItem targetSelectorContextMenu_CDWritting;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        private System.Windows.Forms.ToolStripMenuItem targetSelectorContextMenu_Delete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
        private System.Windows.Forms.ToolStripMenuItem targetSelectorContextMenu_CreateCdrFolder;
        private Controls.IxdavoStatusStrip statusStrip_Target;
        private System.Windows.Forms.ToolStripStatusLabel statusStrip_Target_Label;
        private System.Windows.Forms.ContextMenuStrip fileListContext;
        private System.Windows.Forms.ToolStripMenuItem fileListContext_Property;
        private System.Windows.Forms.ToolStripMenuItem fileListContext_Favarite;
        private System.Windows.Forms.ToolStripMenuItem fileListContext_Favarite_None;
        private Controls.IxdavoToolStripFavariteMenuItem fileListContext_Favarite_1;
        private Controls.IxdavoToolStripFavariteMenuItem fileListContext_Favarite_2;
        private Controls.IxdavoToolStripFavariteMenuItem fileListContext_Favarite_3;
        private Controls.IxdavoToolStripFavariteMenuItem fileListContext_Favarite_4;
        private Controls.IxdavoToolStripFavariteMenuItem fileListContext_Favarite_5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem fileListContext_Delete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem fileListContext_AddPlaylistToTarget;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem fileListContext_AnalyzeRequest;
        private System.Windows.Forms.ToolStripMenuItem fileListContext_CreateAutoPlaylist;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem webSearchAmazonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem webSearchWikipediaToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuDisplayItem;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Album;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Artist;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Genre;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_TrackNo;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Publisher;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Year;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Size;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Comment;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Duration;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_EncFormat;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_SamplingRate;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_BitRate;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Favarite;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_AnalysisState;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Writter;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_Composer;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_FileName;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_FilePath;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_ResistDate;
        private System.Windows.Forms.ToolStripMenuItem contextMenuDisplayItem_FileCreatedDate;
        private System.Windows.Forms.ContextMenuStrip libraryViewContextMenu;
        private System.Windows.Forms.ToolStripMenuItem libraryContext_DeletePlaylist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem libraryContext_ChangePlaylistName;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem libraryContext_AddNewPlaylist;
        private System.Windows.Forms.ContextMenuStrip contextMenu_ClimaxTime;
        private System.Windows.Forms.ToolStripMenuItem contextMenu_ClimaxTime_Undo;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu_FileImport;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu_FolderImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu_CleanupDatabase;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu_NewPlaylist;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu_AutoPlaylist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu_ImportPlaylist;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu_ExportPlaylist;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu_AddCdrFolder;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_FileMenu_Exit;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_EditMenu;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_EditMenu_Copy;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_EditMenu_Paste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_EditMenu_Property;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_EditMenu_Delete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_EditMenu_SelectAll;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_PlayMenu;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_PlayMenu_Play;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_PlayMenu_Previous;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_PlayMenu_Next;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_PlayMenu_IntroSkipPlay;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_PlayMenu_VolumeUp;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_PlayMenu_VolumeDown;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_PlayMenu_VolumeMute;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_ToolMenu;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_ToolMenu_UpdateLibrary;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_ToolMenu_OptionSetting;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_HelpMenu;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_HelpMenu_Help;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_HelpMenu_UpdateInfomation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem mainMenu_HelpMenu_Version;
        private System.Windows.Forms.OpenFileDialog openFileImportDialog;
        private System.Windows.Forms.FolderBrowserDialog folderImportBrowserDialog;
        private System.Diagnostics.Process executeProcess;
        private System.Windows.Forms.ImageList dragImageList;
        private System.Windows.Forms.SaveFileDialog playlistExportFileDialog;
        private System.Windows.Forms.ToolTip toolTipMainFrame;
        private Controls.IxdavoImageButton playerPanel_ButtonZapPlaybackChange;
        private Controls.IxdavoSyncButton syncExcuteButton;
        private Controls.IxdavoImageButton playerPanel_ButtonForward;
        private Controls.IxdavoImageButton playerPanel_ButtonBackward;
        private Controls.IxdavoImageButton playerPanel_ButtonPlayPause;
        private Controls.IxdavoChartMap panelChartMap;
        private Controls.IxdavoImageButton searchBar_SelectItemList;
        private Controls.IxdavoStarRatingButton searchBar_SearchFavoriteButton;
        private Controls.IxdavoSearchTextBox searchBar_SearchText;
        private Controls.IxdavoImagePanel searchBar_SelectedItemIcon;
        private Controls.IxdavoImageButton buttonShowSong;
        private System.Windows.Forms.CheckBox buttonBackAnalysisSetting;
        private System.Windows.Forms.ToolStrip toolBar;
        private Controls.IxdavoToolStripButton toolBar_FileImport;
        private Controls.IxdavoToolStripButton toolBar_FolderImport;
        private Controls.IxdavoToolStripButton toolBar_NewPlaylist;
        private Controls.IxdavoToolStripButton toolBar_AutoPlaylist;
        private Controls.IxdavoToolStripButton toolBar_Property;
        private Controls.IxdavoToolStripButton toolBar_LibraryUpdate;
        private Controls.IxdavoToolStripButton toolBar_OptionSetting;
        private Controls.IxdavoToolStripButton toolBar_Help;
        private System.Windows.Forms.ContextMenuStrip contextMenu_IntroSkipTime;
        private System.Windows.Forms.ToolStripMenuItem contextMenu_IntroSkipTime_Undo;
        private System.Windows.Forms.Panel panelUpper;
        private Controls.IxdavoBackImagePanel playerButtonPanel;
        private Controls.IxdavoVolume playerPanel_Volume;
        private Controls.IxdavoBackImagePanel ixdavoSyncPanel;
        private System.Windows.Forms.Label syncPanel_Percentage;
        private Controls.IxdavoBorderPanel ixdavoPlayerPanel;
        private Controls.IxdavoPlayTimeBar playerPanel_TimeBar;
        private Controls.IxdavoTrackNameLabel playerPanel_TrackName;
        private Controls.IxdavoAlbumArtistLabel playerPanel_ArtistName;
        private Controls.IxdavoAlbumArtPictureBox playerPanel_AlbumArt;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelToolBar;
        private Controls.IxdavoSearchPanel searchPanel;
        private Controls.IxdavoImageButton buttonDeleteSearchText;
        private Controls.IxdavoImagePanel searchBar_SearchIcon;
        private System.Windows.Forms.PictureBox pictureBoxZalnodorLogo;
        private System.Windows.Forms.ContextMenuStrip contextMenuSearchType;
        private System.Windows.Forms.ToolStripMenuItem searchBar_Condition_All;
        private System.Windows.Forms.ToolStripMenuItem searchBar_Condition_Title;
        private System.Windows.Forms.ToolStripMenuItem searchBar_Condition_Artist;
        private System.Windows.Forms.ToolStripMenuItem searchBar_Condition_Album;
        private System.Windows.Forms.ToolStripMenuItem searchBar_Condition_Genre;
        private System.Windows.Forms.ToolStripMenuItem searchBar_Condition_Year;
        private System.Windows.Forms.ToolStripMenuItem searchBar_Condition_Favorite;
        private System.Windows.Forms.Timer timerFileListSelect;
        private Controls.IxdavoSplitContainerNF splitContainer_MainFrame;
        private Controls.IxdavoSplitContainerNF splitContainer_NavigationFileListSplit;
        private Controls.IxdavoSplitContainerNF splitContainer_NavigationSplit;
        private Controls.IxdavoMultiSelectableListBox artistListBox;
        private Controls.IxdavoHeaderStrip headerStrip_Artist;
        private System.Windows.Forms.ToolStripStatusLabel headerStrip_Artist_Label;
        private Controls.IxdavoMultiSelectableListBox albumListBox;
        private Controls.IxdavoHeaderStrip headerStrip_Album;
        private System.Windows.Forms.ToolStripStatusLabel headerStrip_Album_Label;
        private Controls.IxdavoAnalysisProgressBar analysisProgressBar;
        private Controls.IxdavoAnalysisFileNameLable labelAnalysisFileName;
        private Controls.IxdavoDataGridView fileListDataGridView;
        private Controls.IxdavoHeaderStrip headerStrip_FileList;
        private System.Windows.Forms.ToolStripStatusLabel headerStrip_FileList_Label;
        private Controls.IxdavoStatusStrip statusStrip_FileList;
        private System.Windows.Forms.ToolStripStatusLabel statusStrip_FileList_Label;
        private System.Windows.Forms.ContextMenuStrip contextMenuBackAnalysis;
        private System.Windows.Forms.ToolStripMenuItem contextMenuBackAnalysis_Highest;
        private System.Windows.Forms.ToolStripMenuItem contextMenuBackAnalysis_Normal;
        private System.Windows.Forms.ToolStripMenuItem contextMenuBackAnalysis_Stop;
        private System.Windows.Forms.OpenFileDialog playlistImportFileDialog;
    }
}

/*
 * Implements a modal options dialog for a music library. It loads user settings and database
 * values into controls, lets the user edit them, and writes them back only when OK is clicked.
 * Each tab has an Initialize method, run from the constructor, and a Finalize method, run from
 * okButton_Click. Display columns and transfer rules go to UserSettingAccesser, watch folders go
 * to the database, and import file types go through LoadFileSettingInfo and SaveFileSettingInfo.
 * The crossfade tab caches per-playlist edits in a dictionary keyed by playlist id while the user
 * switches devices and playlists, then saves every cached entry as a playlist attribute record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zalnodor.Music.Database;
using System.Runtime.Serialization.Formatters.Soap;
using Zalnodor.Utility;
using Zalnodor.Music.Types;
using Zalnodor.DataManager;
using Zalnodor.Music.File;
using Zalnodor.Properties;
using System.IO;
using Zalnodor.Controls;
using System.Xml.Serialization;

namespace Zalnodor
{
    public class OptionSettingForm : Form
    {
        /// <summary>
        /// Container that owns components created with it, such as the crossfade tooltip; Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl optionTabControl;
        private System.Windows.Forms.TabPage folderWatchingTabPage;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button deleteFolderButton;
        private System.Windows.Forms.Button addFolderButton;
        private System.Windows.Forms.ListView folderPathListView;
        private System.Windows.Forms.CheckBox startupUpdateLibraryCheckBox;
        private System.Windows.Forms.TabPage displayItemTabPage;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader folderPath;
        private System.Windows.Forms.GroupBox groupBoxDisplayItem;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Rating;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Publisher;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_SongWriter;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Composer;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_CreateDate;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_RegistrationDate;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Year;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_FilePath;
        private System.Windows.Forms.CheckBox checkBoxDIsplayItem_TrackNumber;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Duration;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_FileName;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_FileSize;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_EncodeFormat;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_SamplingFrequency;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Comment;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Bitrate;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Album;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Genre;
        private System.Windows.Forms.TabPage transferTabPage;
        private System.Windows.Forms.GroupBox groupBoxTransfer_DoNotTransfer;
        private System.Windows.Forms.GroupBox groupBoxTransfer_SameName;
        private System.Windows.Forms.FolderBrowserDialog folderWatcherBrowserDialog;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_Artist;
        private System.Windows.Forms.RadioButton radioButton_NotTrans_Continue;
        private System.Windows.Forms.RadioButton radioButton_NotTrans_StopAndDialog;
        private System.Windows.Forms.RadioButton radioButton_SameName_StopAndDialog;
        private System.Windows.Forms.RadioButton radioButton_SameName_NotOverwrite;
        private System.Windows.Forms.RadioButton radioButton_SameName_LatestOverwrite;
        private System.Windows.Forms.RadioButton radioButton_SameName_AlwaysOverwrite;
        private System.Windows.Forms.Button updateButton;
        private System.Windows.Forms.CheckBox checkBoxDisplayItem_AnalyzeStatus;
        private System.Windows.Forms.TabPage crossFadeTabPage;
        private System.Windows.Forms.GroupBox groupBoxCrossfadeDetailSetting;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxQuality;
        private System.Windows.Forms.Label labelQuality;
        private System.Windows.Forms.TrackBar trackBarCrossFadeTime;
        private System.Windows.Forms.Label labelOverlap;
        private System.Windows.Forms.Label labelTimeMax;
        private System.Windows.Forms.Label labelTime0;
        private IxdavoIconComboBox comboBoxTargetNameList;
        private System.Windows.Forms.CheckedListBox checkedListBoxPlaylistName;
        private System.Windows.Forms.Label labelTarget;
        private System.Windows.Forms.GroupBox groupBoxCrossfadeSetting;
        private System.Windows.Forms.Label labelPlaylist;
        private System.Windows.Forms.Label labelNowOverlapTime;
        private System.Windows.Forms.Label labelTimeUint;
        private System.Windows.Forms.TabPage fileTabPage;
        private System.Windows.Forms.GroupBox groupBoxImportFileType;
        private System.Windows.Forms.CheckBox checkBoxFileTypeMP3;
        private System.Windows.Forms.CheckBox checkBoxFileTypeM4A;
        private System.Windows.Forms.CheckBox checkBoxFileTypeWMA;
        private System.Windows.Forms.CheckBox checkBoxFileTypeWAV;
        private System.Windows.Forms.Label labelFileTypeAACDescription;
        private System.Windows.Forms.Label labelFileTypeDescription;
        private System.Windows.Forms.Label labelFileTypeWMADescription;
        private System.Windows.Forms.Label labelFileTypeMP3Description;
        private System.Windows.Forms.Label labelCrossfadeErrorMessage;
        private System.Windows.Forms.ToolTip toolTipCrossfadeCaution;

        /// <summary>
        /// Database access used by folder watching and crossfade; crossfade records are written to
        /// it in FinalizeCrossFade.
        /// </summary>
        private IMasterDatabase2 _dbMaster;
        private UserSettingAccesser userSettingAccesser;
        private DataGridView _fileListView;
        /// <summary>
        /// Set while SetPlaylistNames refills the playlist list, so the list's SelectedIndexChanged
        /// and ItemCheck handlers ignore events raised by that refill.
        /// </summary>
        private bool _listBoxInitializing;
        /// <summary>
        /// True only for the crossfade-only constructor; it makes okButton_Click finalize the
        /// crossfade settings alone.
        /// </summary>
        private bool _onlyCrossFade;
        /// <summary>
        /// Cached entry for the playlist now shown in the detail group. The trackbar, quality and
        /// check handlers write into it. It is null until UpdateCrossfadeDetailSetting first runs,
        /// and again after HoldeCrossfadeInfo.
        /// </summary>
        private TargetPlaylistNameInfo _currentCrossfadeInfo;
        /// <summary>
        /// Quality choices bound to comboBoxQuality; UpdateCrossfadeDetailSetting scans it for the
        /// entry whose Bitrate matches the cached one.
        /// </summary>
        private IList<WmaProfileInfo> _profileList;
        /// <summary>
        /// Becomes true when FinalizeCrossFade writes at least one record and is exposed through
        /// CrossfadeSettingChanged; nothing sets it back to false.
        /// </summary>
        private bool _crossfadeSettingChanged;

        /// <summary>
        /// Pending watch-folder list, kept in the same order and content as folderPathListView. The
        /// update button and FinalizeFolderWatchingSetting read this list, not the database.
        /// </summary>
        private List<string> _watchFoldersWorkList = new List<string>();
        /// <summary>
        /// Crossfade edits keyed by playlist id, filled lazily by SetPlaylistNames for each target
        /// shown. Entries survive switching target or playlist, so all edits can be saved together
        /// on OK.
        /// </summary>
        private Dictionary<string, TargetPlaylistNameInfo> _dictPlaylistInfoList = new Dictionary<string, TargetPlaylistNameInfo>();
        private string _currentPlaylistId = string.Empty;
        /// <summary>
        /// Summed song duration per playlist id, computed by GetTotalTime, so each playlist's songs
        /// are read at most once while the form is open.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> _dictTotalTimeList = new System.Collections.Generic.Dictionary<string, int>();
        private string _crossfadeFileName = string.Empty;
        
        /// <summary>
        /// Full-dialog constructor. InitializeComponent must run before anything touches a control.
        /// The database and settings references must be assigned before the Initialize calls, which
        /// all read them, and the static-playlist callback must be set before InitializeCrossFade
        /// lists playlists.
        /// </summary>
        public OptionSettingForm(IMasterDatabase2 dataBaseMaster, UserSettingAccesser userSetting, DataGridView fileListView, EventHandler updateLibraryHandler, OptionSettingForm.StaticPlaylistType staticPlaylsitTypeHandler)
        {            
            _updateLibraryHandler = updateLibraryHandler;
            this.OnStaticPlaylistType = new StaticPlaylistType(staticPlaylsitTypeHandler);
            InitializeComponent();

            this.toolTipCrossfadeCaution.ToolTipTitle = Resources.String_Crossfade;
            this.toolTipCrossfadeCaution.SetToolTip(this.checkedListBoxPlaylistName, Resources.String_CrossfadeCaution);

            _dbMaster = dataBaseMaster;
            userSettingAccesser = userSetting;
            _fileListView = fileListView;
            InitializeDisplayItem();
            InitializeFolderWatching();
            InitializeTransferSetting();
            InitializeCrossFade();
            this.InitializeFileSetting();
        }
        
        /// <summary>
        /// クロスフェードのみのオプションフォーム初期化関数
        /// </summary>
        /// <param name="dataBaseMaster"></param>
        /// <param name="userSetting"></param>
        /// <param name="targeId"></param>
        /// <param name="playlistName"></param>
        public OptionSettingForm(IMasterDatabase2 dataBaseMaster, UserSettingAccesser userSetting, uint targeId, string playlistName)
        {
            // Set before anything else so that okButton_Click takes the crossfade-only branch.
            _onlyCrossFade = true;
            InitializeComponent();

            this.toolTipCrossfadeCaution.ToolTipTitle = Resources.String_Crossfade;
            this.toolTipCrossfadeCaution.SetToolTip(this.checkedListBoxPlaylistName, Resources.String_CrossfadeCaution);

            _dbMaster = dataBaseMaster;
            InitializeCrossFade(targeId, playlistName);
        }

        /// <summary>
        /// Disposes the component container when called from Dispose(), then lets the base Form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer-generated layout. ApplyResources fills the text, size and position of each
        /// control from the form's localized resources, so captions are not set in code. The radio
        /// buttons sit in two separate group boxes, which makes each group an independent exclusive
        /// choice. The trackbar runs from 0 (Minimum left at its default) to 20 and starts at 10.
        /// OK and Cancel carry DialogResult values, so clicking either one closes the dialog after
        /// its Click handler runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionSettingForm));
            this.optionTabControl = new System.Windows.Forms.TabControl();
            this.displayItemTabPage = new System.Windows.Forms.TabPage();
            this.groupBoxDisplayItem = new System.Windows.Forms.GroupBox();
            this.checkBoxDisplayItem_AnalyzeStatus = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Artist = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Rating = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Publisher = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_SongWriter = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Composer = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_CreateDate = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_RegistrationDate = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Year = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_FilePath = new System.Windows.Forms.CheckBox();
            this.checkBoxDIsplayItem_TrackNumber = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Duration = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_FileName = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_FileSize = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_EncodeFormat = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_SamplingFrequency = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Comment = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Bitrate = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Album = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayItem_Genre = new System.Windows.Forms.CheckBox();
            this.folderWatchingTabPage = new System.Windows.Forms.TabPage();
            this.updateButton = new System.Windows.Forms.Button();
            this.deleteFolderButton = new System.Windows.Forms.Button();
            this.addFolderButton = new System.Windows.Forms.Button();
            this.folderPathListView = new System.Windows.Forms.ListView();
            this.folderPath = new System.Windows.Forms.ColumnHeader();
            this.startupUpdateLibraryCheckBox = new System.Windows.Forms.CheckBox();
            this.transferTabPage = new System.Windows.Forms.TabPage();
            this.groupBoxTransfer_DoNotTransfer = new System.Windows.Forms.GroupBox();
            this.radioButton_NotTrans_Continue = new System.Windows.Forms.RadioButton();
            this.radioButton_NotTrans_StopAndDialog = new System.Windows.Forms.RadioButton();
            this.groupBoxTransfer_SameName = new System.Windows.Forms.GroupBox();
            this.radioButton_SameName_StopAndDialog = new System.Windows.Forms.RadioButton();
            this.radioButton_SameName_NotOverwrite = new System.Windows.Forms.RadioButton();
            this.radioButton_SameName_LatestOverwrite = new System.Windows.Forms.RadioButton();
            this.radioButton_SameName_AlwaysOverwrite = new System.Windows.Forms.RadioButton();
            this.crossFadeTabPage = new System.Windows.Forms.TabPage();
            this.labelTarget = new System.Windows.Forms.Label();
            this.comboBoxTargetNameList = new IxdavoIconComboBox();
            this.groupBoxCrossfadeSetting = new System.Windows.Forms.GroupBox();
            this.labelPlaylist = new System.Windows.Forms.Label();
            this.checkedListBoxPlaylistName = new System.Windows.Forms.CheckedListBox();
            this.groupBoxCrossfadeDetailSetting = new System.Windows.Forms.GroupBox();
            this.labelCrossfadeErrorMessage = new System.Windows.Forms.Label();
            this.labelTimeUint = new System.Windows.Forms.Label();
            this.labelNowOverlapTime = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxQuality = new System.Windows.Forms.ComboBox();
            this.labelQuality = new System.Windows.Forms.Label();
            this.trackBarCrossFadeTime = new System.Windows.Forms.TrackBar();
            this.labelOverlap = new System.Windows.Forms.Label();
            this.labelTimeMax = new System.Windows.Forms.Label();
            this.labelTime0 = new System.Windows.Forms.Label();
            this.fileTabPage = new System.Windows.Forms.TabPage();
            this.groupBoxImportFileType = new System.Windows.Forms.GroupBox();
            this.labelFileTypeAACDescription = new System.Windows.Forms.Label();
            this.labelFileTypeDescription = new System.Windows.Forms.Label();
            this.labelFileTypeWMADescription = new System.Windows.Forms.Label();
            this.labelFileTypeMP3Description = new System.Windows.Forms.Label();
            this.checkBoxFileTypeWAV = new System.Windows.Forms.CheckBox();
            this.checkBoxFileTypeMP3 = new System.Windows.Forms.CheckBox();
            this.checkBoxFileTypeM4A = new System.Windows.Forms.CheckBox();
            this.checkBoxFileTypeWMA = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.folderWatcherBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTipCrossfadeCaution = new System.Windows.Forms.ToolTip(this.components);
            this.optionTabControl.SuspendLayout();
            this.displayItemTabPage.SuspendLayout();
            this.groupBoxDisplayItem.SuspendLayout();
            this.folderWatchingTabPage.SuspendLayout();
            this.transferTabPage.SuspendLayout();
            this.groupBoxTransfer_DoNotTransfer.SuspendLayout();
            this.groupBoxTransfer_SameName.SuspendLayout();
            this.crossFadeTabPage.SuspendLayout();
            this.groupBoxCrossfadeSetting.SuspendLayout();
            this.groupBoxCrossfadeDetailSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCrossFadeTime)).BeginInit();
            this.fileTabPage.SuspendLayout();
            this.groupBoxImportFileType.SuspendLayout();
            this.SuspendLayout();
            // 
            // optionTabControl
            // 
            resources.ApplyResources(this.optionTabControl, "optionTabControl");
            this.optionTabControl.Controls.Add(this.displayItemTabPage);
            this.optionTabControl.Controls.Add(this.folderWatchingTabPage);
            this.optionTabControl.Controls.Add(this.transferTabPage);
            this.optionTabControl.Controls.Add(this.crossFadeTabPage);
            this.optionTabControl.Controls.Add(this.fileTabPage);
            this.optionTabControl.Name = "optionTabControl";
            this.optionTabControl.SelectedIndex = 0;
            // 
            // displayItemTabPage
            // 
            this.displayItemTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.displayItemTabPage.Controls.Add(this.groupBoxDisplayItem);
            resources.ApplyResources(this.displayItemTabPage, "displayItemTabPage");
            this.displayItemTabPage.Name = "displayItemTabPage";
            // 
            // groupBoxDisplayItem
            // 
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_AnalyzeStatus);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Artist);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Rating);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Publisher);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_SongWriter);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Composer);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_CreateDate);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_RegistrationDate);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Year);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_FilePath);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDIsplayItem_TrackNumber);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Duration);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_FileName);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_FileSize);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_EncodeFormat);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_SamplingFrequency);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Comment);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Bitrate);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Album);
            this.groupBoxDisplayItem.Controls.Add(this.checkBoxDisplayItem_Genre);
            resources.ApplyResources(this.groupBoxDisplayItem, "groupBoxDisplayItem");
            this.groupBoxDisplayItem.Name = "groupBoxDisplayItem";
            this.groupBoxDisplayItem.TabStop = false;
            // 
            // checkBoxDisplayItem_AnalyzeStatus
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_AnalyzeStatus, "checkBoxDisplayItem_AnalyzeStatus");
            this.checkBoxDisplayItem_AnalyzeStatus.Name = "checkBoxDisplayItem_AnalyzeStatus";
            this.checkBoxDisplayItem_AnalyzeStatus.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Artist
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Artist, "checkBoxDisplayItem_Artist");
            this.checkBoxDisplayItem_Artist.Name = "checkBoxDisplayItem_Artist";
            this.checkBoxDisplayItem_Artist.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Rating
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Rating, "checkBoxDisplayItem_Rating");
            this.checkBoxDisplayItem_Rating.Name = "checkBoxDisplayItem_Rating";
            this.checkBoxDisplayItem_Rating.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Publisher
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Publisher, "checkBoxDisplayItem_Publisher");
            this.checkBoxDisplayItem_Publisher.Name = "checkBoxDisplayItem_Publisher";
            this.checkBoxDisplayItem_Publisher.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_SongWriter
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_SongWriter, "checkBoxDisplayItem_SongWriter");
            this.checkBoxDisplayItem_SongWriter.Name = "checkBoxDisplayItem_SongWriter";
            this.checkBoxDisplayItem_SongWriter.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Composer
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Composer, "checkBoxDisplayItem_Composer");
            this.checkBoxDisplayItem_Composer.Name = "checkBoxDisplayItem_Composer";
            this.checkBoxDisplayItem_Composer.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_CreateDate
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_CreateDate, "checkBoxDisplayItem_CreateDate");
            this.checkBoxDisplayItem_CreateDate.Name = "checkBoxDisplayItem_CreateDate";
            this.checkBoxDisplayItem_CreateDate.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_RegistrationDate
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_RegistrationDate, "checkBoxDisplayItem_RegistrationDate");
            this.checkBoxDisplayItem_RegistrationDate.Name = "checkBoxDisplayItem_RegistrationDate";
            this.checkBoxDisplayItem_RegistrationDate.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Year
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Year, "checkBoxDisplayItem_Year");
            this.checkBoxDisplayItem_Year.Name = "checkBoxDisplayItem_Year";
            this.checkBoxDisplayItem_Year.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_FilePath
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_FilePath, "checkBoxDisplayItem_FilePath");
            this.checkBoxDisplayItem_FilePath.Name = "checkBoxDisplayItem_FilePath";
            this.checkBoxDisplayItem_FilePath.UseVisualStyleBackColor = true;
            // 
            // checkBoxDIsplayItem_TrackNumber
            // 
            resources.ApplyResources(this.checkBoxDIsplayItem_TrackNumber, "checkBoxDIsplayItem_TrackNumber");
            this.checkBoxDIsplayItem_TrackNumber.Name = "checkBoxDIsplayItem_TrackNumber";
            this.checkBoxDIsplayItem_TrackNumber.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Duration
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Duration, "checkBoxDisplayItem_Duration");
            this.checkBoxDisplayItem_Duration.Name = "checkBoxDisplayItem_Duration";
            this.checkBoxDisplayItem_Duration.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_FileName
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_FileName, "checkBoxDisplayItem_FileName");
            this.checkBoxDisplayItem_FileName.Name = "checkBoxDisplayItem_FileName";
            this.checkBoxDisplayItem_FileName.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_FileSize
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_FileSize, "checkBoxDisplayItem_FileSize");
            this.checkBoxDisplayItem_FileSize.Name = "checkBoxDisplayItem_FileSize";
            this.checkBoxDisplayItem_FileSize.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_EncodeFormat
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_EncodeFormat, "checkBoxDisplayItem_EncodeFormat");
            this.checkBoxDisplayItem_EncodeFormat.Name = "checkBoxDisplayItem_EncodeFormat";
            this.checkBoxDisplayItem_EncodeFormat.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_SamplingFrequency
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_SamplingFrequency, "checkBoxDisplayItem_SamplingFrequency");
            this.checkBoxDisplayItem_SamplingFrequency.Name = "checkBoxDisplayItem_SamplingFrequency";
            this.checkBoxDisplayItem_SamplingFrequency.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Comment
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Comment, "checkBoxDisplayItem_Comment");
            this.checkBoxDisplayItem_Comment.Name = "checkBoxDisplayItem_Comment";
            this.checkBoxDisplayItem_Comment.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Bitrate
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Bitrate, "checkBoxDisplayItem_Bitrate");
            this.checkBoxDisplayItem_Bitrate.Name = "checkBoxDisplayItem_Bitrate";
            this.checkBoxDisplayItem_Bitrate.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Album
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Album, "checkBoxDisplayItem_Album");
            this.checkBoxDisplayItem_Album.Name = "checkBoxDisplayItem_Album";
            this.checkBoxDisplayItem_Album.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayItem_Genre
            // 
            resources.ApplyResources(this.checkBoxDisplayItem_Genre, "checkBoxDisplayItem_Genre");
            this.checkBoxDisplayItem_Genre.Name = "checkBoxDisplayItem_Genre";
            this.checkBoxDisplayItem_Genre.UseVisualStyleBackColor = true;
            // 
            // folderWatchingTabPage
            // 
            this.folderWatchingTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.folderWatchingTabPage.Controls.Add(this.updateButton);
            this.folderWatchingTabPage.Controls.Add(this.deleteFolderButton);
            this.folderWatchingTabPage.Controls.Add(this.addFolderButton);
            this.folderWatchingTabPage.Controls.Add(this.folderPathListView);
            this.folderWatchingTabPage.Controls.Add(this.startupUpdateLibraryCheckBox);
            resources.ApplyResources(this.folderWatchingTabPage, "folderWatchingTabPage");
            this.folderWatchingTabPage.Name = "folderWatchingTabPage";
            // 
            // updateButton
            // 
            resources.ApplyResources(this.updateButton, "updateButton");
            this.updateButton.Name = "updateButton";
            this.updateButton.UseVisualStyleBackColor = true;
            this.updateButton.Click += new System.EventHandler(this.updateLibraryButton_Click);
            // 
            // deleteFolderButton
            // 
            resources.ApplyResources(this.deleteFolderButton, "deleteFolderButton");
            this.deleteFolderButton.Name = "deleteFolderButton";
            this.deleteFolderButton.UseVisualStyleBackColor = true;
            this.deleteFolderButton.Click += new System.EventHandler(this.deleteFolderButton_Click);
            // 
            // addFolderButton
            // 
            resources.ApplyResources(this.addFolderButton, "addFolderButton");
            this.addFolderButton.Name = "addFolderButton";
            this.addFolderButton.UseVisualStyleBackColor = true;
            this.addFolderButton.Click += new System.EventHandler(this.addFolderButton_Click);
            // 
            // folderPathListView
            // 
            resources.ApplyResources(this.folderPathListView, "folderPathListView");
            this.folderPathListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.folderPath});
            this.folderPathListView.FullRowSelect = true;
            this.folderPathListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.folderPathListView.Name = "folderPathListView";
            this.folderPathListView.UseCompatibleStateImageBehavior = false;
            this.folderPathListView.View = System.Windows.Forms.View.Details;
            // 
            // folderPath
            // 
            resources.ApplyResources(this.folderPath, "folderPath");
            // 
            // startupUpdateLibraryCheckBox
            // 
            resources.ApplyResources(this.startupUpdateLibraryCheckBox, "startupUpdateLibraryCheckBox");
            this.startupUpdateLibraryCheckBox.Name = "startupUpdateLibraryCheckBox";
            this.startupUpdateLibraryCheckBox.UseVisualStyleBackColor = true;
            // 
            // transferTabPage
            // 
            this.transferTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.transferTabPage.Controls.Add(this.groupBoxTransfer_DoNotTransfer);
            this.transferTabPage.Controls.Add(this.groupBoxTransfer_SameName);
            resources.ApplyResources(this.transferTabPage, "transferTabPage");
            this.transferTabPage.Name = "transferTabPage";
            // 
            // groupBoxTransfer_DoNotTransfer
            // 
            this.groupBoxTransfer_DoNotTransfer.Controls.Add(this.radioButton_NotTrans_Continue);
            this.groupBoxTransfer_DoNotTransfer.Controls.Add(this.radioButton_NotTrans_StopAndDialog);
            resources.ApplyResources(this.groupBoxTransfer_DoNotTransfer, "groupBoxTransfer_DoNotTransfer");
            this.groupBoxTransfer_DoNotTransfer.Name = "groupBoxTransfer_DoNotTransfer";
            this.groupBoxTransfer_DoNotTransfer.TabStop = false;
            // 
            // radioButton_NotTrans_Continue
            // 
            resources.ApplyResources(this.radioButton_NotTrans_Continue, "radioButton_NotTrans_Continue");
            this.radioButton_NotTrans_Continue.Name = "radioButton_NotTrans_Continue";
            this.radioButton_NotTrans_Continue.TabStop = true;
            this.radioButton_NotTrans_Continue.UseVisualStyleBackColor = true;
            // 
            // radioButton_NotTrans_StopAndDialog
            // 
            resources.ApplyResources(this.radioButton_NotTrans_StopAndDialog, "radioButton_NotTrans_StopAndDialog");
            this.radioButton_NotTrans_StopAndDialog.Name = "radioButton_NotTrans_StopAndDialog";
            this.radioButton_NotTrans_StopAndDialog.TabStop = true;
            this.radioButton_NotTrans_StopAndDialog.UseVisualStyleBackColor = true;
            // 
            // groupBoxTransfer_SameName
            // 
            this.groupBoxTransfer_SameName.Controls.Add(this.radioButton_SameName_StopAndDialog);
            this.groupBoxTransfer_SameName.Controls.Add(this.radioButton_SameName_NotOverwrite);
            this.groupBoxTransfer_SameName.Controls.Add(this.radioButton_SameName_LatestOverwrite);
            this.groupBoxTransfer_SameName.Controls.Add(this.radioButton_SameName_AlwaysOverwrite);
            resources.ApplyResources(this.groupBoxTransfer_SameName, "groupBoxTransfer_SameName");
            this.groupBoxTransfer_SameName.Name = "groupBoxTransfer_SameName";
            this.groupBoxTransfer_SameName.TabStop = false;
            // 
            // radioButton_SameName_StopAndDialog
            // 
            resources.ApplyResources(this.radioButton_SameName_StopAndDialog, "radioButton_SameName_StopAndDialog");
            this.radioButton_SameName_StopAndDialog.Name = "radioButton_SameName_StopAndDialog";
            this.radioButton_SameName_StopAndDialog.TabStop = true;
            this.radioButton_SameName_StopAndDialog.UseVisualStyleBackColor = true;
            // 
            // radioButton_SameName_NotOverwrite
            // 
            resources.ApplyResources(this.radioButton_SameName_NotOverwrite, "radioButton_SameName_NotOverwrite");
            this.radioButton_SameName_NotOverwrite.Name = "radioButton_SameName_NotOverwrite";
            this.radioButton_SameName_NotOverwrite.TabStop = true;
            this.radioButton_SameName_NotOverwrite.UseVisualStyleBackColor = true;
            // 
            // radioButton_SameName_LatestOverwrite
            // 
            resources.ApplyResources(this.radioButton_SameName_LatestOverwrite, "radioButton_SameName_LatestOverwrite");
            this.radioButton_SameName_LatestOverwrite.Name = "radioButton_SameName_LatestOverwrite";
            this.radioButton_SameName_LatestOverwrite.TabStop = true;
            this.radioButton_SameName_LatestOverwrite.UseVisualStyleBackColor = true;
            // 
            // radioButton_SameName_AlwaysOverwrite
            // 
            resources.ApplyResources(this.radioButton_SameName_AlwaysOverwrite, "radioButton_SameName_AlwaysOverwrite");
            this.radioButton_SameName_AlwaysOverwrite.Name = "radioButton_SameName_AlwaysOverwrite";
            this.radioButton_SameName_AlwaysOverwrite.TabStop = true;
            this.radioButton_SameName_AlwaysOverwrite.UseVisualStyleBackColor = true;
            // 
            // crossFadeTabPage
            // 
            this.crossFadeTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.crossFadeTabPage.Controls.Add(this.labelTarget);
            this.crossFadeTabPage.Controls.Add(this.comboBoxTargetNameList);
            this.crossFadeTabPage.Controls.Add(this.groupBoxCrossfadeSetting);
            resources.ApplyResources(this.crossFadeTabPage, "crossFadeTabPage");
            this.crossFadeTabPage.Name = "crossFadeTabPage";
            // 
            // labelTarget
            // 
            resources.ApplyResources(this.labelTarget, "labelTarget");
            this.labelTarget.Name = "labelTarget";
            // 
            // comboBoxTargetNameList
            // 
            this.comboBoxTargetNameList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxTargetNameList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTargetNameList.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTargetNameList, "comboBoxTargetNameList");
            this.comboBoxTargetNameList.Name = "comboBoxTargetNameList";
            this.comboBoxTargetNameList.SelectedIndexChanged += new System.EventHandler(this.comboBoxTargetNameList_SelectedIndexChanged);
            // 
            // groupBoxCrossfadeSetting
            // 
            this.groupBoxCrossfadeSetting.Controls.Add(this.labelPlaylist);
            this.groupBoxCrossfadeSetting.Controls.Add(this.checkedListBoxPlaylistName);
            this.groupBoxCrossfadeSetting.Controls.Add(this.groupBoxCrossfadeDetailSetting);
            resources.ApplyResources(this.groupBoxCrossfadeSetting, "groupBoxCrossfadeSetting");
            this.groupBoxCrossfadeSetting.Name = "groupBoxCrossfadeSetting";
            this.groupBoxCrossfadeSetting.TabStop = false;
            // 
            // labelPlaylist
            // 
            resources.ApplyResources(this.labelPlaylist, "labelPlaylist");
            this.labelPlaylist.Name = "labelPlaylist";
            // 
            // checkedListBoxPlaylistName
            // 
            this.checkedListBoxPlaylistName.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxPlaylistName, "checkedListBoxPlaylistName");
            this.checkedListBoxPlaylistName.Name = "checkedListBoxPlaylistName";
            this.checkedListBoxPlaylistName.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxPlaylistName_SelectedIndexChanged);
            this.checkedListBoxPlaylistName.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxPlaylistName_ItemCheck);
            // 
            // groupBoxCrossfadeDetailSetting
            // 
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.labelCrossfadeErrorMessage);
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.labelTimeUint);
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.labelNowOverlapTime);
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.label3);
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.comboBoxQuality);
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.labelQuality);
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.trackBarCrossFadeTime);
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.labelOverlap);
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.labelTimeMax);
            this.groupBoxCrossfadeDetailSetting.Controls.Add(this.labelTime0);
            resources.ApplyResources(this.groupBoxCrossfadeDetailSetting, "groupBoxCrossfadeDetailSetting");
            this.groupBoxCrossfadeDetailSetting.Name = "groupBoxCrossfadeDetailSetting";
            this.groupBoxCrossfadeDetailSetting.TabStop = false;
            // 
            // labelCrossfadeErrorMessage
            // 
            this.labelCrossfadeErrorMessage.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.labelCrossfadeErrorMessage, "labelCrossfadeErrorMessage");
            this.labelCrossfadeErrorMessage.Name = "labelCrossfadeErrorMessage";
            // 
            // labelTimeUint
            // 
            resources.ApplyResources(this.labelTimeUint, "labelTimeUint");
            this.labelTimeUint.Name = "labelTimeUint";
            // 
            // labelNowOverlapTime
            // 
            resources.ApplyResources(this.labelNowOverlapTime, "labelNowOverlapTime");
            this.labelNowOverlapTime.Name = "labelNowOverlapTime";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboBoxQuality
            // 
            this.comboBoxQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxQuality.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxQuality, "comboBoxQuality");
            this.comboBoxQuality.Name = "comboBoxQuality";
            this.comboBoxQuality.SelectedIndexChanged += new System.EventHandler(this.comboBoxQuality_SelectedIndexChanged);
            // 
            // labelQuality
            // 
            resources.ApplyResources(this.labelQuality, "labelQuality");
            this.labelQuality.Name = "labelQuality";
            // 
            // trackBarCrossFadeTime
            // 
            resources.ApplyResources(this.trackBarCrossFadeTime, "trackBarCrossFadeTime");
            this.trackBarCrossFadeTime.Maximum = 20;
            this.trackBarCrossFadeTime.Name = "trackBarCrossFadeTime";
            this.trackBarCrossFadeTime.TickFrequency = 5;
            this.trackBarCrossFadeTime.Value = 10;
            this.trackBarCrossFadeTime.ValueChanged += new System.EventHandler(this.trackBarCrossFadeTime_ValueChanged);
            // 
            // labelOverlap
            // 
            resources.ApplyResources(this.labelOverlap, "labelOverlap");
            this.labelOverlap.Name = "labelOverlap";
            // 
            // labelTimeMax
            // 
            resources.ApplyResources(this.labelTimeMax, "labelTimeMax");
            this.labelTimeMax.Name = "labelTimeMax";
            // 
            // labelTime0
            // 
            resources.ApplyResources(this.labelTime0, "labelTime0");
            this.labelTime0.Name = "labelTime0";
            // 
            // fileTabPage
            // 
            this.fileTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.fileTabPage.Controls.Add(this.groupBoxImportFileType);
            resources.ApplyResources(this.fileTabPage, "fileTabPage");
            this.fileTabPage.Name = "fileTabPage";
            // 
            // groupBoxImportFileType
            // 
            this.groupBoxImportFileType.Controls.Add(this.labelFileTypeAACDescription);
            this.groupBoxImportFileType.Controls.Add(this.labelFileTypeDescription);
            this.groupBoxImportFileType.Controls.Add(this.labelFileTypeWMADescription);
            this.groupBoxImportFileType.Controls.Add(this.labelFileTypeMP3Description);
            this.groupBoxImportFileType.Controls.Add(this.checkBoxFileTypeWAV);
            this.groupBoxImportFileType.Controls.Add(this.checkBoxFileTypeMP3);
            this.groupBoxImportFileType.Controls.Add(this.checkBoxFileTypeM4A);
            this.groupBoxImportFileType.Controls.Add(this.checkBoxFileTypeWMA);
            resources.ApplyResources(this.groupBoxImportFileType, "groupBoxImportFileType");
            this.groupBoxImportFileType.Name = "groupBoxImportFileType";
            this.groupBoxImportFileType.TabStop = false;
            // 
            // labelFileTypeAACDescription
            // 
            resources.ApplyResources(this.labelFileTypeAACDescription, "labelFileTypeAACDescription");
            this.labelFileTypeAACDescription.Name = "labelFileTypeAACDescription";
            // 
            // labelFileTypeDescription
            // 
            resources.ApplyResources(this.labelFileTypeDescription, "labelFileTypeDescription");
            this.labelFileTypeDescription.Name = "labelFileTypeDescription";
            // 
            // labelFileTypeWMADescription
            // 
            resources.ApplyResources(this.labelFileTypeWMADescription, "labelFileTypeWMADescription");
            this.labelFileTypeWMADescription.Name = "labelFileTypeWMADescription";
            // 
            // labelFileTypeMP3Description
            // 
            resources.ApplyResources(this.labelFileTypeMP3Description, "labelFileTypeMP3Description");
            this.labelFileTypeMP3Description.Name = "labelFileTypeMP3Description";
            // 
            // checkBoxFileTypeWAV
            // 
            resources.ApplyResources(this.checkBoxFileTypeWAV, "checkBoxFileTypeWAV");
            this.checkBoxFileTypeWAV.Name = "checkBoxFileTypeWAV";
            this.checkBoxFileTypeWAV.UseVisualStyleBackColor = true;
            this.checkBoxFileTypeWAV.CheckedChanged += new System.EventHandler(this.checkBoxFileType_CheckedChanged);
            // 
            // checkBoxFileTypeMP3
            // 
            resources.ApplyResources(this.checkBoxFileTypeMP3, "checkBoxFileTypeMP3");
            this.checkBoxFileTypeMP3.Name = "checkBoxFileTypeMP3";
            this.checkBoxFileTypeMP3.UseVisualStyleBackColor = true;
            this.checkBoxFileTypeMP3.CheckedChanged += new System.EventHandler(this.checkBoxFileType_CheckedChanged);
            // 
            // checkBoxFileTypeM4A
            // 
            resources.ApplyResources(this.checkBoxFileTypeM4A, "checkBoxFileTypeM4A");
            this.checkBoxFileTypeM4A.Name = "checkBoxFileTypeM4A";
            this.checkBoxFileTypeM4A.UseVisualStyleBackColor = true;
            this.checkBoxFileTypeM4A.CheckedChanged += new System.EventHandler(this.checkBoxFileType_CheckedChanged);
            // 
            // checkBoxFileTypeWMA
            // 
            resources.ApplyResources(this.checkBoxFileTypeWMA, "checkBoxFileTypeWMA");
            this.checkBoxFileTypeWMA.Name = "checkBoxFileTypeWMA";
            this.checkBoxFileTypeWMA.UseVisualStyleBackColor = true;
            this.checkBoxFileTypeWMA.CheckedChanged += new System.EventHandler(this.checkBoxFileType_CheckedChanged);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // folderWatcherBrowserDialog
            // 
            this.folderWatcherBrowserDialog.ShowNewFolderButton = false;
            // 
            // toolTipCrossfadeCaution
            // 
            this.toolTipCrossfadeCaution.AutoPopDelay = 10000;
            this.toolTipCrossfadeCaution.InitialDelay = 0;
            this.toolTipCrossfadeCaution.IsBalloon = true;
            this.toolTipCrossfadeCaution.ReshowDelay = 100;
            this.toolTipCrossfadeCaution.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // OptionSettingForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.cancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.optionTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionSettingForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OptionSettingForm_Load);
            this.optionTabControl.ResumeLayout(false);
            this.displayItemTabPage.ResumeLayout(false);
            this.groupBoxDisplayItem.ResumeLayout(false);
            this.groupBoxDisplayItem.PerformLayout();
            this.folderWatchingTabPage.ResumeLayout(false);
            this.folderWatchingTabPage.PerformLayout();
            this.transferTabPage.ResumeLayout(false);
            this.groupBoxTransfer_DoNotTransfer.ResumeLayout(false);
            this.groupBoxTransfer_DoNotTransfer.PerformLayout();
            this.groupBoxTransfer_SameName.ResumeLayout(false);
            this.groupBoxTransfer_SameName.PerformLayout();
            this.crossFadeTabPage.ResumeLayout(false);
            this.crossFadeTabPage.PerformLayout();
            this.groupBoxCrossfadeSetting.ResumeLayout(false);
            this.groupBoxCrossfadeSetting.PerformLayout();
            this.groupBoxCrossfadeDetailSetting.ResumeLayout(false);
            this.groupBoxCrossfadeDetailSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCrossFadeTime)).EndInit();
            this.fileTabPage.ResumeLayout(false);
            this.groupBoxImportFileType.ResumeLayout(false);
            this.groupBoxImportFileType.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private void OptionSettingForm_Load(object sender, EventArgs e)
        {
            
        }

        protected override void OnShown(EventArgs e)
        {
            // タイトルバー以外にフォーカスを持って来るにはFormがOnShownとか
            // FormClosedでやらないと正しく動作しないらしい。
            this.optionTabControl.Focus();
            base.OnShown(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        /// <summary>
        /// Runs before the dialog closes with DialogResult.OK. Cancel has no handler, so cancelling
        /// discards every pending edit. In crossfade-only mode, only the crossfade records are
        /// written.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if(_onlyCrossFade == true)
            {
                this.FinalizeCrossFade();
            }
            else
            {
                this.FinalizeDisplaySetting();
                this.FinalizeFolderWatchingSetting();
                this.FinalizeTransferSetting();
                this.FinalizeCrossFade();
                this.FinalizeFileSettingInfo();
            }
        }

        #region DisplaySetting
        /// <summary>
        /// Checks each box whose item is marked visible. The boxes start unchecked, so an item
        /// absent from SelectedItems, or with visible false, stays unchecked.
        /// </summary>
        private void InitializeDisplayItem()
        {
            List<DisplayItemInfo> selectedItems = userSettingAccesser.SelectedItems;
            
            foreach( DisplayItemInfo info in selectedItems )
            {
                if (info.visible == true)
                {
                    this.SetDisplayItemChecked(info.itemId);
                }
            }
        }
        /// <summary>
        /// Maps one item id to its check box; ids without a box, such as Title or PlaylistNumber,
        /// fall through the switch and change nothing.
        /// </summary>
        private void SetDisplayItemChecked(DisplayItemId itemId)
        {
            switch (itemId)
            {
            case DisplayItemId.ArtistName:
                this.checkBoxDisplayItem_Artist.Checked = true;
                break;
            case DisplayItemId.AlbumName:
                this.checkBoxDisplayItem_Album.Checked = true;
                break;
            case DisplayItemId.Bitrate:
                this.checkBoxDisplayItem_Bitrate.Checked = true;
                break;
            case DisplayItemId.EncodeType:
                this.checkBoxDisplayItem_EncodeFormat.Checked = true;
                break;
            case DisplayItemId.Comment:
                this.checkBoxDisplayItem_Comment.Checked = true;
                break;
            case DisplayItemId.Composer:
                this.checkBoxDisplayItem_Composer.Checked = true;
                break;
            case DisplayItemId.Publisher:
                this.checkBoxDisplayItem_Publisher.Checked = true;
                break;
            case DisplayItemId.CreatedDay:
                this.checkBoxDisplayItem_CreateDate.Checked = true;
                break;
            case DisplayItemId.Duration:
                this.checkBoxDisplayItem_Duration.Checked = true;
                break;
            case DisplayItemId.FileName:
                this.checkBoxDisplayItem_FileName.Checked = true;
                break;
            case DisplayItemId.FilePath:
                this.checkBoxDisplayItem_FilePath.Checked = true;
                break;
            case DisplayItemId.FileSize:
                this.checkBoxDisplayItem_FileSize.Checked = true;
                break;
            case DisplayItemId.GenreName:
                this.checkBoxDisplayItem_Genre.Checked = true;
                break;
            case DisplayItemId.Rating:
                this.checkBoxDisplayItem_Rating.Checked = true;
                break;
            case DisplayItemId.RegisterdDay:
                this.checkBoxDisplayItem_RegistrationDate.Checked = true;
                break;
            case DisplayItemId.SamplingRate:
                this.checkBoxDisplayItem_SamplingFrequency.Checked = true;
                break;
            case DisplayItemId.TrackNumber:
                this.checkBoxDIsplayItem_TrackNumber.Checked = true;
                break;
            case DisplayItemId.SongWriter:
                this.checkBoxDisplayItem_SongWriter.Checked = true;
                break;
            case DisplayItemId.Year:
                this.checkBoxDisplayItem_Year.Checked = true;
                break;
            case DisplayItemId.AnalyzeStatus:
                this.checkBoxDisplayItem_AnalyzeStatus.Checked = true;
                break;
            }
        }
        /// <summary>
        /// Rebuilds the full Items list in its existing order and takes each visible flag from the
        /// matching box. Title is forced visible, while PlaylistNumber and any id not in the switch
        /// keep their current visible value. Every item is added, so the list keeps its length, and
        /// the new list replaces Items as a whole.
        /// </summary>
        private void FinalizeDisplaySetting()
        {
            List<DisplayItemInfo> items = userSettingAccesser.Items;
            List<DisplayItemInfo> targetItems = new List<DisplayItemInfo>();
            foreach (DisplayItemInfo info in items)
            {
                DisplayItemInfo newInfo = new DisplayItemInfo();
                newInfo = info;
                switch (info.itemId)
                {
                case DisplayItemId.Title:
                    newInfo.visible = true;
                    break;
                case DisplayItemId.ArtistName:
                    newInfo.visible = checkBoxDisplayItem_Artist.Checked;
                    break;
                case DisplayItemId.AlbumName:
                    newInfo.visible = checkBoxDisplayItem_Album.Checked;
                    break;
                case DisplayItemId.Bitrate:
                    newInfo.visible = checkBoxDisplayItem_Bitrate.Checked;
                    break;
                case DisplayItemId.EncodeType:
                    newInfo.visible = checkBoxDisplayItem_EncodeFormat.Checked;
                    break;
                case DisplayItemId.Comment:
                    newInfo.visible = checkBoxDisplayItem_Comment.Checked;
                    break;
                case DisplayItemId.Composer:
                    newInfo.visible = checkBoxDisplayItem_Composer.Checked;
                    break;
                case DisplayItemId.Publisher:
                    newInfo.visible = checkBoxDisplayItem_Publisher.Checked;
                    break;
                case DisplayItemId.CreatedDay:
                    newInfo.visible = checkBoxDisplayItem_CreateDate.Checked;
                    break;
                case DisplayItemId.Duration:
                    newInfo.visible = checkBoxDisplayItem_Duration.Checked;
                    break;
                case DisplayItemId.FileName:
                    newInfo.visible = checkBoxDisplayItem_FileName.Checked;
                    break;
                case DisplayItemId.FilePath:
                    newInfo.visible = checkBoxDisplayItem_FilePath.Checked;
                    break;
                case DisplayItemId.FileSize:
                    newInfo.visible = checkBoxDisplayItem_FileSize.Checked;
                    break;
                case DisplayItemId.GenreName:
                    newInfo.visible = checkBoxDisplayItem_Genre.Checked;
                    break;
                case DisplayItemId.Rating:
                    newInfo.visible = checkBoxDisplayItem_Rating.Checked;
                    break;
                case DisplayItemId.RegisterdDay:
                    newInfo.visible = checkBoxDisplayItem_RegistrationDate.Checked;
                    break;
                case DisplayItemId.SamplingRate:
                    newInfo.visible = checkBoxDisplayItem_SamplingFrequency.Checked;
                    break;
                case DisplayItemId.TrackNumber:
                    newInfo.visible = checkBoxDIsplayItem_TrackNumber.Checked;
                    break;
                case DisplayItemId.SongWriter:
                    newInfo.visible = checkBoxDisplayItem_SongWriter.Checked;
                    break;
                case DisplayItemId.Year:
                    newInfo.visible = checkBoxDisplayItem_Year.Checked;
                    break;
                case DisplayItemId.AnalyzeStatus:
                    newInfo.visible = checkBoxDisplayItem_AnalyzeStatus.Checked;
                    break;
                case DisplayItemId.PlaylistNumber:
                    break;
                }
                targetItems.Add(newInfo);
            }
            userSettingAccesser.Items = targetItems;
        }
        #endregion

        #region FolderWatching
        /// <summary>
        /// Fills the list from the database through SetFolderPath, which also skips duplicates,
        /// then updates the button state. That last call unchecks the startup box loaded just above
        /// if the database returns no folders.
        /// </summary>
        private void InitializeFolderWatching()
        {
            startupUpdateLibraryCheckBox.Checked = userSettingAccesser.EnableStartupFolderWatching;
            
            IList<string> watchFolders = _dbMaster.ReadWatchFolders();
            foreach (string folderPath in watchFolders )
            {
                this.SetFolderPath(folderPath);
            }
            UpdateLibraryButtonEnabled();
        }

        /// <summary>
        /// Replaces the stored folders with the pending list; additions and removals made in the
        /// dialog reach the database only here.
        /// </summary>
        private void FinalizeFolderWatchingSetting()
        {
            userSettingAccesser.EnableStartupFolderWatching = startupUpdateLibraryCheckBox.Checked;
            
            _dbMaster.WriteWatchFolders(_watchFoldersWorkList);
        }

        private void addFolderButton_Click(object sender, EventArgs e)
        {
            folderWatcherBrowserDialog.Description = Resources.String_Option_AddFolderWatchingDiscription;
            // Only a confirmed choice adds a path; the chosen path goes through SetFolderPath, so
            // picking a folder already listed changes nothing.
            if (folderWatcherBrowserDialog.ShowDialog().Equals(DialogResult.OK))
            {
                string addFolderPath = folderWatcherBrowserDialog.SelectedPath;
                SetFolderPath(addFolderPath);
                UpdateLibraryButtonEnabled();
            }
        }

        /// <summary>
        /// Copies the selection first, because removing items from the list view changes
        /// SelectedItems while it would still be enumerated. Each item's Text is the exact string
        /// that was added to the work list, so Remove finds it there.
        /// </summary>
        private void deleteFolderButton_Click(object sender, EventArgs e)
        {
            if (folderPathListView.SelectedItems.Count > 0)
            {
                List<ListViewItem> deleteItemList = new List<ListViewItem>();
                foreach (ListViewItem item in folderPathListView.SelectedItems)
                {
                    deleteItemList.Add(item);
                }

                folderPathListView.BeginUpdate();
                foreach (ListViewItem deleteItem in deleteItemList)
                {
                    folderPathListView.Items.Remove(deleteItem);
                    _watchFoldersWorkList.Remove(deleteItem.Text);
                }
                folderPathListView.EndUpdate();
                
                UpdateLibraryButtonEnabled();
            }
        }

        /// <summary>
        /// Sends the pending list to the caller's handler inside UpdateLibraryEventArgs, including
        /// folders not yet saved. The same list instance is passed, not a copy. Nothing happens
        /// when the list is empty.
        /// </summary>
        private void updateLibraryButton_Click(object sender, EventArgs e)
        {
            if( _watchFoldersWorkList.Count == 0 )
                return;
            this._updateLibraryHandler((object)this, (EventArgs) new OptionSettingForm.UpdateLibraryEventArgs((IList<string>) this._watchFoldersWorkList));
        }

        /// <summary>
        /// Adds the path to both the list view and the work list only when it is not already
        /// present. List&lt;string&gt;.Contains compares ordinally and case-sensitively, so two
        /// paths that differ only in letter case are both kept.
        /// </summary>
        private void SetFolderPath(string folderPath)
        {
            ListViewItem item;
            if (_watchFoldersWorkList.Contains(folderPath).Equals(false))
            {
                item = new ListViewItem(folderPath);
                folderPathListView.BeginUpdate();
                folderPathListView.Items.Add(item);
                folderPathListView.EndUpdate();

                _watchFoldersWorkList.Add(folderPath);
            }
        }
        
        /// <summary>
        /// Returns the list view texts in display order; for example, two listed folders give a
        /// two-element array.
        /// </summary>
        private string[] GetFolderWatcherPaths()
        {
            string[] result = new string[folderPathListView.Items.Count];
            int index = 0;
            foreach( ListViewItem item in folderPathListView.Items )
            {
                result[index] = item.Text;
                index++;
            }
            return result;
        }
        
        /// <summary>
        /// With at least one folder, the update button and the startup box are enabled. With none,
        /// both are disabled and the startup box is unchecked, so FinalizeFolderWatchingSetting
        /// cannot save startup updating with an empty folder list.
        /// </summary>
        private void UpdateLibraryButtonEnabled()
        {
            if (_watchFoldersWorkList.Count > 0 )
            {
                updateButton.Enabled = true;
                startupUpdateLibraryCheckBox.Enabled = true;
            }
            else
            {
                updateButton.Enabled = false;
                
                startupUpdateLibraryCheckBox.Enabled = false;
                startupUpdateLibraryCheckBox.Checked = false;
            }
        }
        #endregion

        #region TransferSetting
        private void InitializeTransferSetting()
        {
            this.SetTranferSetting();
        }

        /// <summary>
        /// Casts the stored integers to the two enums. Any value that matches no case, including an
        /// out-of-range one, selects LatestOverwrite for the duplicate option and StopAndDialog for
        /// the disconnected option.
        /// </summary>
        private void SetTranferSetting()
        {
            // 重複オプション
            int same = userSettingAccesser.SameNameSetting;
            switch( (TrnasSettingSameName)same)
            {
                case TrnasSettingSameName.AlwaysOverwrite:
                    this.radioButton_SameName_AlwaysOverwrite.Checked = true;
                    break;
                case TrnasSettingSameName.NotOverwrite:
                    this.radioButton_SameName_NotOverwrite.Checked = true;
                    break;
                case TrnasSettingSameName.StopAndDialog:
                    this.radioButton_SameName_StopAndDialog.Checked = true;
                    break;
                case TrnasSettingSameName.LatestOverwrite:
                default:
                    this.radioButton_SameName_LatestOverwrite.Checked = true;
                    break;
            }
            
            // 未接続の動作
            int notTrans = userSettingAccesser.NotTransferSetting;
            switch((TrnasSettingNotTrnas)notTrans)
            {
                case TrnasSettingNotTrnas.Continue:
                    this.radioButton_NotTrans_Continue.Checked = true;
                    break;
                case TrnasSettingNotTrnas.StopAndDialog:
                default:
                    this.radioButton_NotTrans_StopAndDialog.Checked = true;
                    break;
            }
        }
        
        /// <summary>
        /// Writes fixed codes. For duplicates, LatestOverwrite is 1, AlwaysOverwrite 0,
        /// NotOverwrite 2 and StopAndDialog 3, with 1 if no button is checked. For the other group,
        /// StopAndDialog is 0 and Continue is 1, with 0 as the default. SetTranferSetting reads
        /// these back through enum casts, so a setting round-trips only if the enum members carry
        /// the same numbers.
        /// </summary>
        private void FinalizeTransferSetting()
        {
            // 重複オプション
            int selSame = 1;
            if( this.radioButton_SameName_LatestOverwrite.Checked == true )
            {
                selSame = 1;
            }
            else if( this.radioButton_SameName_AlwaysOverwrite.Checked == true )
            {
                selSame = 0;
            }
            else if( this.radioButton_SameName_NotOverwrite.Checked == true )
            {
                selSame = 2;
            }
            else if( this.radioButton_SameName_StopAndDialog.Checked == true )
            {
                selSame = 3;
            }
            
            userSettingAccesser.SameNameSetting = selSame;
            
            int selNotTrans = 0;
            if( this.radioButton_NotTrans_StopAndDialog.Checked == true )
            {
                selNotTrans = 0;
            }
            else if( this.radioButton_NotTrans_Continue.Checked == true )
            {
                selNotTrans = 1;
            }
            userSettingAccesser.NotTransferSetting = selNotTrans;
        }
        #endregion

        #region CrossFade

        //クロスフェード情報
        internal class TargetPlaylistNameInfo
        {
            /// <summary>
            /// Holds one playlist's pending crossfade state: target, playlist id and name, overlap
            /// time, bitrate, and whether crossfade is on.
            /// </summary>
            private uint _targetId;
            private string _playlistId = string.Empty;
            private string _playlistName = string.Empty;
            private int _overlapTime;
            private int _bitrate;
            private bool _checked;

            internal TargetPlaylistNameInfo(uint targetId, string playlistId, string playlistName, int overlapTime, int bitrate, bool isChecked)
            {
                this._targetId = targetId;
                this._playlistId = playlistId;
                this._playlistName = playlistName;
                this._overlapTime = overlapTime;
                this._bitrate = bitrate;
                this._checked = isChecked;
            }

            /// <summary>
            /// Copies every field into a new instance, so later edits to this object do not change
            /// the returned one.
            /// </summary>
            internal TargetPlaylistNameInfo Clone()
            {
                TargetPlaylistNameInfo result = new TargetPlaylistNameInfo(this.TargetID, this.PlaylistID, this.PlaylistName, this.OverlapTime, this.Bitrate, this.IsChecked);

                return result;
            }

            internal uint TargetID
            {
                get { return this._targetId; }
                set { this._targetId = value; }
            }

            internal string PlaylistID
            {
                get { return this._playlistId; }
                set { this._playlistId = value; }
            }

            internal string PlaylistName
            {
                get { return this._playlistName; }
                set { this._playlistName = value; }
            }

            internal int OverlapTime
            {
                get { return this._overlapTime; }
                set { this._overlapTime = value; }
            }

            internal int Bitrate
            {
                get { return this._bitrate; }
                set { this._bitrate = value; }
            }

            internal bool IsChecked
            {
                get { return this._checked; }
                set { this._checked = value; }
            }
        }

        /// <summary>
        /// Lists only devices whose model passes CrossfadeUtility.IsAvailableModel, each added with
        /// its icon bitmap. The quality list is bound first so UpdateCrossfadeDetailSetting can
        /// select a bitrate when the first device's playlists load. With no eligible device, the
        /// target controls are disabled and the detail group ends up disabled through
        /// EnableCrossFadeDetailSettingControls(false).
        /// </summary>
        private void InitializeCrossFade()
        {
            this.labelCrossfadeErrorMessage.Text = Resources.String_Message_ThisPlaylistTotalTimeExceedsTheAllowedLimit;
            this.labelCrossfadeErrorMessage.Visible = false;

            this.InitializeQualitySetting();

            this.comboBoxTargetNameList.ClearItem();
            List<KeyValuePair<uint, string>> targetKeyValueList = new List<KeyValuePair<uint, string>>();
            foreach (uint targetId in this._dbMaster.TargetDevices.Keys)
            {
                ITargetDevice target = this._dbMaster.TargetDevices[targetId];
                TargetExtendInfo targetExtendInfo = this.GetTargetExtendInfo(target);
                // A device whose ExtendProperty is missing or unreadable gets an empty model name
                // and type from GetTargetExtendInfo, and is judged on those.
                if (CrossfadeUtility.IsAvailableModel(targetExtendInfo.ModelName, targetExtendInfo.ModelType))
                {
                    targetKeyValueList.Add(new KeyValuePair<uint, string>(targetId, target.TargetName));

                    IPictureContents sameContents = target.Icon;
                    System.Drawing.Bitmap bitmap = sameContents.CreateBitmap();
                    this.comboBoxTargetNameList.AddItem(target.TargetName, targetId, bitmap);
                }
            }
            
            this.comboBoxTargetNameList.SetDataSource();

            // Selects the first listed device and loads its playlists.
            if (this.comboBoxTargetNameList.Items.Count > 0)
            {
                this.comboBoxTargetNameList.SelectedIndex = 0;

                uint targetId = (uint)this.comboBoxTargetNameList.SelectedValue;
                this.SetPlaylistNames(targetId);
            }
            else
            {
                this.comboBoxTargetNameList.Enabled = false;
                this.labelTarget.Enabled = false;
                this.labelPlaylist.Enabled = false;
                this.checkedListBoxPlaylistName.Enabled = true;
                this.groupBoxCrossfadeDetailSetting.Enabled = true;

                this.EnableCrossFadeDetailSettingControls(false);
            }

            // Fills the overlap label from the trackbar's current value: 10 from the designer
            // unless a playlist was loaded.
            this.UpdateNowOverlapTime();
        }

        private void InitializeCrossFade(uint targetId, string playlistName)
        {
        }

        /// <summary>
        /// Binds the standard profiles, showing DisplayText and using Bitrate as the SelectedValue
        /// that comboBoxQuality_SelectedIndexChanged stores. If binding raises
        /// SelectedIndexChanged, nothing is stored, because _currentCrossfadeInfo is still null at
        /// this point.
        /// </summary>
        private void InitializeQualitySetting()
        {
            WmaEncoder encoder = new WmaEncoder();
            this._profileList = encoder.GetStandardWmaProfileInfo(Resources.String_Quality_128kbps, Resources.String_Quality_96kbps, Resources.String_Quality_64kbps);

            this.comboBoxQuality.DataSource = this._profileList;
            this.comboBoxQuality.DisplayMember = "DisplayText";   // 表示するデータ
            this.comboBoxQuality.ValueMember = "Bitrate";   // 値とする項目
        }

        /// <summary>
        /// Looks up by playlist id alone, not by target; returns null when that id was never
        /// cached.
        /// </summary>
        private TargetPlaylistNameInfo GetCurrentCrossfadeInfo(uint targetId, string playlistId)
        {
            TargetPlaylistNameInfo result;
            this._dictPlaylistInfoList.TryGetValue(playlistId, out result);
            return result;
        }

        /// <summary>
        /// Rebuilds the playlist list for one target with the initializing flag set. Only playlists
        /// that the static-playlist callback accepts are listed. The first time a playlist id is
        /// seen, its stored record under keys 2001 and 1 is read into a new cache entry. When no
        /// record exists, the entry defaults to off, overlap 10 and bitrate 128. Later visits reuse
        /// the cached entry, so unsaved edits survive switching targets.
        /// </summary>
        private void SetPlaylistNames(uint targetId)
        {
            this._listBoxInitializing = true;
            this.checkedListBoxPlaylistName.Items.Clear();

            ITargetDevice target;
            if (this._dbMaster.TargetDevices.TryGetValue(targetId, out target))
            {
                Dictionary<string, string> tmpList = this._dbMaster.GetAllPlaylistNames(targetId);
                foreach (string name in tmpList.Values)
                {
                    bool isCheck = false;
                    int overlapTime = 10;
                    int bitrate = 128;
                    
                    if (GetStaticPlaylistType(targetId, name) == true)
                    {
                        string playlistId = this._dbMaster.GetPlaylistID(targetId, name);
                        if (_dictPlaylistInfoList.ContainsKey(playlistId) == false)
                        {
                            // INT_VALUE1 above zero means on, INT_VALUE2 is the overlap and
                            // INT_VALUE3 the bitrate. For example, a record of 1, 5 and 96 gives a
                            // checked entry with overlap 5 and bitrate 96.
                            PlaylistAttTableInfo attInfo = this._dbMaster.GetPlaylistTableInfo(targetId, playlistId, 2001, 1);
                            if (attInfo != null)
                            {
                                isCheck = attInfo.INT_VALUE1 > 0 ? true : false;
                                overlapTime = attInfo.INT_VALUE2;
                                bitrate = attInfo.INT_VALUE3;
                            }

                            TargetPlaylistNameInfo info = new TargetPlaylistNameInfo(targetId, playlistId, name, overlapTime, bitrate, isCheck);
                            _dictPlaylistInfoList.Add(playlistId, info);
                        }
                        else
                        {
                            // Only the check state is needed here; UpdateCrossfadeDetailSetting
                            // loads overlap and bitrate from the cache.
                            isCheck = _dictPlaylistInfoList[playlistId].IsChecked;
                        }

                        this.checkedListBoxPlaylistName.Items.Add(name,isCheck);
                    }
                }
            }
            
            // Selects the first playlist and shows its details. The flag is still set here, so the
            // list's own handlers ignore this selection and the SetItemChecked call inside
            // UpdateCrossfadeDetailSetting.
            if (this.checkedListBoxPlaylistName.Items.Count > 0)
            {
                this.checkedListBoxPlaylistName.SelectedIndex = 0;
                this.labelPlaylist.Enabled = true;
                this.checkedListBoxPlaylistName.Enabled = true;

                this.EnableCrossFadeDetailSettingControls(this.checkedListBoxPlaylistName.GetItemChecked(0));

                this.UpdateCrossfadeDetailSetting();
            }
            else
            {
                this.labelPlaylist.Enabled = false;
                this.checkedListBoxPlaylistName.Enabled = false;

                this.EnableCrossFadeDetailSettingControls(false);
            }
            // Cleared last, so every event raised by the refill above is ignored.
            this._listBoxInitializing = false;
        }

        /// <summary>
        /// Entries are class instances taken from the dictionary, so edits made through
        /// _currentCrossfadeInfo already change the cached entry. This replaces that entry with a
        /// copy and clears the field, so control events cannot write into it until the next
        /// playlist is loaded. A null argument does nothing.
        /// </summary>
        private void HoldeCrossfadeInfo(ref TargetPlaylistNameInfo holdInfo)
        {
            if (holdInfo != null)
            {
                TargetPlaylistNameInfo clone = holdInfo.Clone();
                _dictPlaylistInfoList.Remove(clone.PlaylistID);
                _dictPlaylistInfoList.Add(clone.PlaylistID, clone);

                holdInfo = null;
            }
        }
        
        /// <summary>
        /// Compares the cached entry with the stored record and writes only when something differs;
        /// returns true when it wrote. Check state is compared as 0 or 1, so a stored 3 and a
        /// checked entry count as equal. A change of overlap or bitrate also sets INT_VALUE4 to 1,
        /// but a check-state change alone does not. Example: stored 1/10/128 against checked/15/128
        /// writes INT_VALUE2 = 15 and INT_VALUE4 = 1, then returns true.
        /// </summary>
        private bool SaveCrossfadeInfo(TargetPlaylistNameInfo crossfadeInfo)
        {
            bool isNeedSave = false;
            bool isDataChanged = false;
            bool isNeedAnalyze = false;
            PlaylistAttTableInfo playlistAttInfo = this._dbMaster.GetPlaylistTableInfo(crossfadeInfo.TargetID, crossfadeInfo.PlaylistID, 2001, 1);
            if (playlistAttInfo != null)
            {
                int checked1 = playlistAttInfo.INT_VALUE1 > 0 ? 1 : 0;
                int checked2 = crossfadeInfo.IsChecked == true ? 1 : 0;
                if (checked1 != checked2)
                {
                    isDataChanged = true;
                    playlistAttInfo.INT_VALUE1 = checked2;
                }

                if (playlistAttInfo.INT_VALUE2 != crossfadeInfo.OverlapTime)
                {
                    isDataChanged = true;
                    isNeedAnalyze = true;
                    playlistAttInfo.INT_VALUE2 = crossfadeInfo.OverlapTime;
                }

                if (playlistAttInfo.INT_VALUE3 != crossfadeInfo.Bitrate)
                {
                    isDataChanged = true;
                    isNeedAnalyze = true;
                    playlistAttInfo.INT_VALUE3 = crossfadeInfo.Bitrate;
                }
            }
            else if (crossfadeInfo.IsChecked == true)
            {
                isDataChanged = true;
                isNeedAnalyze = true;
                playlistAttInfo = new PlaylistAttTableInfo();
                playlistAttInfo.INT_VALUE1 = 1;
                playlistAttInfo.INT_VALUE2 = crossfadeInfo.OverlapTime;
                playlistAttInfo.INT_VALUE3 = crossfadeInfo.Bitrate;
            }

            if (isDataChanged)
            {
                if (isNeedAnalyze)
                {
                    playlistAttInfo.INT_VALUE4 = 1;
                }
                // Writes the whole record back under the same key pair that was read above.
                this._dbMaster.SetPlaylistAtt(crossfadeInfo.TargetID, crossfadeInfo.PlaylistID, 2001, 1, playlistAttInfo.IntValues, playlistAttInfo.StrValues);
                isNeedSave = true;
            }
            return isNeedSave;
        }

        /// <summary>
        /// Loads the selected playlist's cached entry into the controls. Every listed name was
        /// cached by SetPlaylistNames under the id that GetPlaylistID returns, so the lookup finds
        /// it. Setting the trackbar and the quality index raises their change handlers, which write
        /// the same values back into the entry just loaded. If no profile's bitrate matches, the
        /// quality combo keeps its previous selection.
        /// </summary>
        private void UpdateCrossfadeDetailSetting()
        {
            uint targetId = (uint)this.comboBoxTargetNameList.SelectedValue;
            string playlistName = (string)this.checkedListBoxPlaylistName.SelectedItem;
            
            string playlistId = this._dbMaster.GetPlaylistID(targetId, playlistName);
            
            this._currentCrossfadeInfo = this.GetCurrentCrossfadeInfo(targetId, playlistId); ;

            // Restores the check from the cache. Outside SetPlaylistNames this raises ItemCheck,
            // which writes the same value back.
            this.checkedListBoxPlaylistName.SetItemChecked(this.checkedListBoxPlaylistName.SelectedIndex, this._currentCrossfadeInfo.IsChecked);
            this.trackBarCrossFadeTime.Value = this._currentCrossfadeInfo.OverlapTime;

            int index = 0;
            foreach (WmaProfileInfo profileInfo in this._profileList)
            {
                if (profileInfo.Bitrate == this._currentCrossfadeInfo.Bitrate)
                {
                    this.comboBoxQuality.SelectedIndex = index;
                    break;
                }
                index++;
            }

            // The error label shows when the playlist's total song duration exceeds 4800; the
            // settings stay editable either way.
            if (this.CheckTotalTime(targetId, playlistId) == true)
            {
                this.labelCrossfadeErrorMessage.Visible = false;
            }
            else
            {
                this.labelCrossfadeErrorMessage.Visible = true;
            }

            this.EnableCrossFadeDetailSettingControls(this._currentCrossfadeInfo.IsChecked);
        }
        
        #region Events
        /// <summary>
        /// Ignores a cleared selection, then refills the playlist list for the newly chosen device.
        /// </summary>
        private void comboBoxTargetNameList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxTargetNameList.SelectedIndex < 0)
            {
                return;
            }

            uint targetId = (uint)this.comboBoxTargetNameList.SelectedValue;

            this.SetPlaylistNames(targetId);
        }
        
        private void checkedListBoxPlaylistName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 初期中にこのイベントが呼ばれるとうまくいかないので初期化中は動作させないため
            if (_listBoxInitializing == true)
            {
                return;
            }

            if (this.checkedListBoxPlaylistName.SelectedIndex < 0)
            {
                return;
            }

            // The cache holds every playlist listed so far, across all targets visited, so a
            // normal selection index is below its count.
            if (this.checkedListBoxPlaylistName.SelectedIndex >= this._dictPlaylistInfoList.Count)
            {
                return;
            }

            // Stores the previous playlist's entry as a copy and clears the field before the newly
            // selected playlist is loaded.
            this.HoldeCrossfadeInfo(ref this._currentCrossfadeInfo);

            this.UpdateCrossfadeDetailSetting();
        }
        
        /// <summary>
        /// ItemCheck fires before the item's state changes, so the new state is read from
        /// e.NewValue rather than from the list. The detail group follows the box, and the flag
        /// goes into the current entry when one is loaded.
        /// </summary>
        private void checkedListBoxPlaylistName_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_listBoxInitializing == true)
            {
                return;
            }

            bool isCheck = false;
            if (e.NewValue == CheckState.Checked)
            {
                this.EnableCrossFadeDetailSettingControls(true);
                isCheck = true;
            }
            else
            {
                this.EnableCrossFadeDetailSettingControls(false);
            }

            if (this._currentCrossfadeInfo != null)
            {
                this._currentCrossfadeInfo.IsChecked = isCheck;
            }
        }

        /// <summary>
        /// Stores the slider value, 0 to 20 per the designer range, as the overlap time, then
        /// refreshes the label.
        /// </summary>
        private void trackBarCrossFadeTime_ValueChanged(object sender, EventArgs e)
        {
            if (this._currentCrossfadeInfo != null)
            {
                this._currentCrossfadeInfo.OverlapTime = this.trackBarCrossFadeTime.Value;
            }

            this.UpdateNowOverlapTime();
        }

        /// <summary>
        /// SelectedValue is the bound profile's Bitrate, because ValueMember was set to Bitrate in
        /// InitializeQualitySetting.
        /// </summary>
        private void comboBoxQuality_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._currentCrossfadeInfo != null)
            {
                this._currentCrossfadeInfo.Bitrate = (int)this.comboBoxQuality.SelectedValue;
            }
        }

        #endregion
        #region private_method
        /// <summary>
        /// Deserializes the device's ExtendProperty XML into TargetExtendInfo. It starts from an
        /// empty model name and type. A null or empty property, or any exception while
        /// deserializing, returns those empty values.
        /// </summary>
        private TargetExtendInfo GetTargetExtendInfo(ITargetDevice target)
        {
            TargetExtendInfo result;
            result = default(TargetExtendInfo);
            result.ModelName = "";
            result.ModelType = "";

            if (target.ExtendProperty != null && target.ExtendProperty != "")
            {
                try
                {
                    using (StringReader reader = new StringReader(target.ExtendProperty))
                    {
                        XmlSerializer serializer = new XmlSerializer(result.GetType());
                        result = (TargetExtendInfo)serializer.Deserialize(reader);
                    }
                }
                catch
                {
                    ;
                }

            }
            return result;
        }

        /// <summary>
        /// Reads one playlist's stored record straight from the database by name, bypassing the
        /// cache. INT_VALUE1 non-zero means on, INT_VALUE2 is the overlap, INT_VALUE3 the bitrate
        /// and STR_VALUE1 the file name. Returns false and leaves the ref arguments unchanged when
        /// no record exists.
        /// </summary>
        private bool GetCrossFadeInfo(uint targetId, string playlistName,
            ref bool crossFadeOn, ref int overlapTime, ref int bitrate, ref string fileName)
        {
            bool isGetPlaylistInfo = false;

            string playlistId = this._dbMaster.GetPlaylistID(targetId, playlistName);

            PlaylistAttTableInfo playlistAttInfo = this._dbMaster.GetPlaylistTableInfo(targetId, playlistId, 2001, 1);
            if (playlistAttInfo != null)
            { 
                crossFadeOn = playlistAttInfo.INT_VALUE1 == 0 ? false : true;
                overlapTime = playlistAttInfo.INT_VALUE2;
                bitrate = playlistAttInfo.INT_VALUE3;
                fileName = playlistAttInfo.STR_VALUE1;

                isGetPlaylistInfo = true;
            }

            return isGetPlaylistInfo;
        }

        /// <summary>
        /// Enables or disables the whole detail group, so the trackbar and quality combo always
        /// change together.
        /// </summary>
        private void EnableCrossFadeDetailSettingControls(bool enabled)
        {
            this.groupBoxCrossfadeDetailSetting.Enabled = enabled;
        }

        /// <summary>
        /// Sums DURATION over the playlist's songs. It resolves the name from the id first, because
        /// songs are read by name, and skips songs that FindSongByID does not find. For example,
        /// durations 1200 and 1800 plus one missing song give 3000.
        /// </summary>
        private int GetTotalTime(uint targetId, string playlistId)
        {
            int totalTime = 0;

            string playlistName = this._dbMaster.GetPlaylistName(targetId, playlistId);

            IList<string> tmpList = this._dbMaster.ReadPlaylistSong(targetId, playlistName);
            foreach (string songId in tmpList)
            {
                ISongInfo info = this._dbMaster.FindSongByID(targetId, songId);
                if (info != null)
                {
                    totalTime += info.DURATION;
                }
            }

            return totalTime;
        }

        /// <summary>
        /// Uses the cached total when present; otherwise it computes and caches it. The check
        /// passes when the total is at most 4800, so 4800 passes and 4801 fails. The cache is keyed
        /// by playlist id only and is never refreshed, so changes to a playlist's songs while the
        /// form is open are not seen.
        /// </summary>
        private bool CheckTotalTime(uint targetId, string playlistId)
        {
            int totalTime = 0;
            if (!this._dictTotalTimeList.TryGetValue(playlistId, out totalTime))
            {
                totalTime = this.GetTotalTime(targetId, playlistId);

                this._dictTotalTimeList.Add(playlistId, totalTime);
            }

            if (totalTime <= 4800 )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the display, folder-watching and transfer pages from the tab control, leaving
        /// the crossfade and file pages.
        /// </summary>
        private void RemoveTabPageExceptCrossFade()
        {
            this.optionTabControl.Controls.Remove(this.displayItemTabPage);
            this.optionTabControl.Controls.Remove(this.folderWatchingTabPage);
            this.optionTabControl.Controls.Remove(this.transferTabPage);
        }

        /// <summary>
        /// Uses the plural format for values above 1 and the singular format for 0 and 1, then
        /// wraps the result in parentheses.
        /// </summary>
        private void UpdateNowOverlapTime()
        {
            string timeString = string.Empty;
            if (this.trackBarCrossFadeTime.Value > 1)
            {
                timeString = string.Format(Resources.String_Format_Seconds, this.trackBarCrossFadeTime.Value);
            }
            else
            {
                timeString = string.Format(Resources.String_Format_Second, this.trackBarCrossFadeTime.Value);
            }
            this.labelNowOverlapTime.Text = "(" + timeString + ")";
        }

        /// <summary>
        /// Holds the current entry first, so its latest edits are in the cache, then saves every
        /// cached entry, including playlists of other devices visited in this session. Playlists
        /// never listed are not cached and are not touched.
        /// </summary>
        private void FinalizeCrossFade()
        {
            this.HoldeCrossfadeInfo(ref this._currentCrossfadeInfo);

            foreach (TargetPlaylistNameInfo crossfadeInfo in this._dictPlaylistInfoList.Values)
            {
                if ( this.SaveCrossfadeInfo(crossfadeInfo) == true )
                {
                    this._crossfadeSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// クロスフェード情報が変更されたかどうか
        /// </summary>
        public bool CrossfadeSettingChanged
        {
            // True after OK when FinalizeCrossFade wrote any crossfade record.
            get { return this._crossfadeSettingChanged; }
        }

        #endregion

        #endregion

        #region FileSetting
        /// <summary>
        /// Loads the four import types. If all four are off, it checks MP3, so at least one is on,
        /// matching the rule that checkBoxFileType_CheckedChanged enforces.
        /// </summary>
        private void InitializeFileSetting()
        {
            UserSettingEnableFileType info = this.userSettingAccesser.LoadFileSettingInfo();

            this.checkBoxFileTypeMP3.Checked = info.EnableMP3;
            this.checkBoxFileTypeWMA.Checked = info.EnableWMA;
            this.checkBoxFileTypeWAV.Checked = info.EnableWAV;
            this.checkBoxFileTypeM4A.Checked = info.EnabelM4A;

            if( checkBoxFileTypeMP3.Checked == false &&
                checkBoxFileTypeWMA.Checked == false &&
                checkBoxFileTypeWAV.Checked == false &&
                checkBoxFileTypeM4A.Checked == false )
            {
                checkBoxFileTypeMP3.Checked = true;
            }
        }

        /// <summary>
        /// Saves all four states as a new settings object; the check-box rule keeps at least one of
        /// them true.
        /// </summary>
        private void FinalizeFileSettingInfo()
        {
            UserSettingEnableFileType info = new UserSettingEnableFileType();

            info.EnableMP3 = this.checkBoxFileTypeMP3.Checked;
            info.EnableWMA = this.checkBoxFileTypeWMA.Checked;
            info.EnableWAV = this.checkBoxFileTypeWAV.Checked;
            info.EnabelM4A = this.checkBoxFileTypeM4A.Checked;

            this.userSettingAccesser.SaveFileSettingInfo(info);
        }

        /// <summary>
        /// Counts the checked boxes after the change. When the change left none, the box just
        /// cleared is checked again, which raises this handler once more with a count of 1 and
        /// stops there.
        /// </summary>
        private void checkBoxFileType_CheckedChanged(object sender, EventArgs e)
        {
            int count = 0;
            if (this.checkBoxFileTypeMP3.Checked == true)
            {
                count++;
            }

            if (this.checkBoxFileTypeWMA.Checked == true)
            {
                count++;
            }

            if (this.checkBoxFileTypeWAV.Checked == true)
            {
                count++;
            }

            if (this.checkBoxFileTypeM4A.Checked == true)
            {
                count++;
            }

            //「少なくとも1つのチェックボックスはONにしなければ、ONを解除出来ない」ようにする
            if (count == 0)
            {
                ((CheckBox)sender).Checked = true;
            }
        }
        #endregion

        #region Event callbacks
        /// <summary>
        /// Carries the pending watch-folder list to the library update handler; WatchFolders
        /// returns the list given to the constructor.
        /// </summary>
        public class UpdateLibraryEventArgs : EventArgs
        {
            private IList<string> _WatchFolders;

            public UpdateLibraryEventArgs(IList<string> watchFolders)
            {
                _WatchFolders = watchFolders;
            }

            public IList<string> WatchFolders
            {
                get { return _WatchFolders; }
            }
        }

        /// <summary>
        /// ライブラリ更新用デリゲート
        /// </summary>
        private EventHandler _updateLibraryHandler;

        /// <summary>
        /// Signature of the caller's callback, which reports through
        /// StaticPlaylistTypeEventArgs.IsStaticPlaylist whether a playlist is static.
        /// </summary>
        public delegate void StaticPlaylistType(StaticPlaylistTypeEventArgs e);
        private event StaticPlaylistType OnStaticPlaylistType;

        /// <summary>
        /// Raises the callback with a fresh args object and returns the flag it set. With no
        /// callback attached, every playlist counts as not static, so SetPlaylistNames lists none.
        /// </summary>
        private bool GetStaticPlaylistType(uint targetId, string playlistName)
        {
            bool result = false;
            if (this.OnStaticPlaylistType != null)
            {
                StaticPlaylistTypeEventArgs args = new StaticPlaylistTypeEventArgs(targetId, playlistName);
                this.OnStaticPlaylistType(args);
                result = args.IsStaticPlaylist;
            }

            return result;
        }
        
        /// <summary>
        /// Read-only pair of a target id and a playlist name.
        /// </summary>
        private class PlaylistNameInfo
        {
            private uint _targetId;
            private string _playlistName = string.Empty;

            public PlaylistNameInfo(uint targetId, string playlistName)
            {
                this._targetId = targetId;
                this._playlistName = playlistName;
            }

            public uint TargetId
            {
                get { return this._targetId; }
            }

            public string PlaylistName
            {
                get { return this._playlistName; }
            }
        }

        #endregion
    }
}

namespace Zalnodor
{
	partial class AutoPlaylistForm2
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoPlaylistForm2));
			this.labelPlaylistNumber = new System.Windows.Forms.Label();
			this.labelPlaylistName = new System.Windows.Forms.Label();
			this.textBox_PlaylistName = new System.Windows.Forms.TextBox();
			this.backgroundWorker_DisplayPoint = new System.ComponentModel.BackgroundWorker();
			this.contextMenu_Map = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.contextMenu_Map_KeySong = new System.Windows.Forms.ToolStripMenuItem();
			this.textBox_SelectiveNum = new Zalnodor.Controls.IxdavoNumericTextBox();
			this.buttonCancelPlaylist = new Zalnodor.Controls.IxdavoImageButton();
			this.buttonCreatePlaylist = new Zalnodor.Controls.IxdavoImageButton();
			this.ixdavoBorderPanel2 = new Zalnodor.Controls.IxdavoBorderPanel();
			this.textBox_KeySong = new System.Windows.Forms.TextBox();
			this.label_Keyword_KeySong = new System.Windows.Forms.Label();
			this.button_Keyword_KeySong = new Zalnodor.Controls.IxdavoImageButton();
			this.panelMapBorder = new Zalnodor.Controls.IxdavoBorderPanel();
			this.label_TitleNumber = new System.Windows.Forms.Label();
			this.impressionMap = new Zalnodor.Music.COM.IxdavoImpressionMap();
			this.moveleft = new Zalnodor.Controls.IxdavoImageButton();
			this.moveDown = new Zalnodor.Controls.IxdavoImageButton();
			this.moveRight = new Zalnodor.Controls.IxdavoImageButton();
			this.moveUp = new Zalnodor.Controls.IxdavoImageButton();
			this.button_Keyword_All = new Zalnodor.Controls.IxdavoImageButton();
			this.label_Keyword_All = new System.Windows.Forms.Label();
			this.button_keyword_Hard = new Zalnodor.Controls.IxdavoImageButton();
			this.button_keyword_SlowSpeed = new Zalnodor.Controls.IxdavoImageButton();
			this.button_keyword_HighSpeed = new Zalnodor.Controls.IxdavoImageButton();
			this.button_keyword_Comfort = new Zalnodor.Controls.IxdavoImageButton();
			this.button_keyword_Melancholy = new Zalnodor.Controls.IxdavoImageButton();
			this.button_keyword_Pop = new Zalnodor.Controls.IxdavoImageButton();
			this.button_keyword_Party = new Zalnodor.Controls.IxdavoImageButton();
			this.button_keyword_Picnic = new Zalnodor.Controls.IxdavoImageButton();
			this.label_Keyword_Hard = new System.Windows.Forms.Label();
			this.label_Keyword_SlowSpeed = new System.Windows.Forms.Label();
			this.label_Keyword_HighSpeed = new System.Windows.Forms.Label();
			this.label_Keyword_Comfort = new System.Windows.Forms.Label();
			this.label_Keyword_Melancholy = new System.Windows.Forms.Label();
			this.label_Keyword_Pop = new System.Windows.Forms.Label();
			this.label_Keyword_Party = new System.Windows.Forms.Label();
			this.label_Keyword_Picnic = new System.Windows.Forms.Label();
			this.ixdavoAutoPlaylistHeaderBar1 = new Zalnodor.Controls.IxdavoHeaderStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.ixdavoAutoPlaylistHeaderBar2 = new Zalnodor.Controls.IxdavoHeaderStrip();
			this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.upliftGraph = new Zalnodor.Controls.IxdavoUpliftGraph();
			this.labelHard = new System.Windows.Forms.Label();
			this.labelSoft = new System.Windows.Forms.Label();
			this.labelFirstTrack = new System.Windows.Forms.Label();
			this.labelFinalTrack = new System.Windows.Forms.Label();
			this.button_Preset1 = new Zalnodor.Controls.IxdavoImageButton();
			this.button_Preset2 = new Zalnodor.Controls.IxdavoImageButton();
			this.button_Preset3 = new Zalnodor.Controls.IxdavoImageButton();
			this.button_Preset4 = new Zalnodor.Controls.IxdavoImageButton();
			this.button_Preset5 = new Zalnodor.Controls.IxdavoImageButton();
			this.button_PresetDefault = new Zalnodor.Controls.IxdavoImageButton();
			this.ixdavoBorderPanel1 = new Zalnodor.Controls.IxdavoBorderPanel();
			this.contextMenu_Map.SuspendLayout();
			this.ixdavoBorderPanel2.SuspendLayout();
			this.panelMapBorder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.impressionMap)).BeginInit();
			this.ixdavoAutoPlaylistHeaderBar1.SuspendLayout();
			this.ixdavoAutoPlaylistHeaderBar2.SuspendLayout();
			this.ixdavoBorderPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelPlaylistNumber
			// 
			this.labelPlaylistNumber.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelPlaylistNumber, "labelPlaylistNumber");
			this.labelPlaylistNumber.Name = "labelPlaylistNumber";
			// 
			// labelPlaylistName
			// 
			this.labelPlaylistName.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelPlaylistName, "labelPlaylistName");
			this.labelPlaylistName.Name = "labelPlaylistName";
			// 
			// textBox_PlaylistName
			// 
			resources.ApplyResources(this.textBox_PlaylistName, "textBox_PlaylistName");
			this.textBox_PlaylistName.Name = "textBox_PlaylistName";
			// 
			// backgroundWorker_DisplayPoint
			// 
			this.backgroundWorker_DisplayPoint.WorkerReportsProgress = true;
			this.backgroundWorker_DisplayPoint.WorkerSupportsCancellation = true;
			this.backgroundWorker_DisplayPoint.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DisplayPoint_DoWork);
			this.backgroundWorker_DisplayPoint.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_DisplayPoint_RunWorkerCompleted);
			this.backgroundWorker_DisplayPoint.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_DisplayPoint_ProgressChanged);
			// 
			// contextMenu_Map
			// 
			this.contextMenu_Map.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.contextMenu_Map_KeySong});
			this.contextMenu_Map.Name = "contextMenu_Map";
			resources.ApplyResources(this.contextMenu_Map, "contextMenu_Map");
			// 
			// contextMenu_Map_KeySong
			// 
			this.contextMenu_Map_KeySong.Name = "contextMenu_Map_KeySong";
			resources.ApplyResources(this.contextMenu_Map_KeySong, "contextMenu_Map_KeySong");
			this.contextMenu_Map_KeySong.Click += new System.EventHandler(this.contextMenu_Map_KeySong_Click);
			// 
			// textBox_SelectiveNum
			// 
			resources.ApplyResources(this.textBox_SelectiveNum, "textBox_SelectiveNum");
			this.textBox_SelectiveNum.MaxValue = 99;
			this.textBox_SelectiveNum.MinValue = 1;
			this.textBox_SelectiveNum.Name = "textBox_SelectiveNum";
			// 
			// buttonCancelPlaylist
			// 
			this.buttonCancelPlaylist.AllowClick = true;
			this.buttonCancelPlaylist.AutoCheck = true;
			this.buttonCancelPlaylist.BackColor = System.Drawing.Color.Transparent;
			this.buttonCancelPlaylist.Checked = false;
			this.buttonCancelPlaylist.CheckedHoverImage = null;
			this.buttonCancelPlaylist.CheckedInactiveImage = null;
			this.buttonCancelPlaylist.CheckedNormalImage = null;
			this.buttonCancelPlaylist.CheckedPressImage = null;
			resources.ApplyResources(this.buttonCancelPlaylist, "buttonCancelPlaylist");
			this.buttonCancelPlaylist.Name = "buttonCancelPlaylist";
			this.buttonCancelPlaylist.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.buttonCancelPlaylist.TabStop = false;
			this.buttonCancelPlaylist.TwoState = false;
			this.buttonCancelPlaylist.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("buttonCancelPlaylist.UncheckedHoverImage")));
			this.buttonCancelPlaylist.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("buttonCancelPlaylist.UncheckedInactiveImage")));
			this.buttonCancelPlaylist.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonCancelPlaylist.UncheckedNormalImage")));
			this.buttonCancelPlaylist.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("buttonCancelPlaylist.UncheckedPressImage")));
			this.buttonCancelPlaylist.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonCreatePlaylist
			// 
			this.buttonCreatePlaylist.AllowClick = true;
			this.buttonCreatePlaylist.AutoCheck = true;
			this.buttonCreatePlaylist.BackColor = System.Drawing.Color.Transparent;
			this.buttonCreatePlaylist.Checked = false;
			this.buttonCreatePlaylist.CheckedHoverImage = null;
			this.buttonCreatePlaylist.CheckedInactiveImage = null;
			this.buttonCreatePlaylist.CheckedNormalImage = null;
			this.buttonCreatePlaylist.CheckedPressImage = null;
			resources.ApplyResources(this.buttonCreatePlaylist, "buttonCreatePlaylist");
			this.buttonCreatePlaylist.Name = "buttonCreatePlaylist";
			this.buttonCreatePlaylist.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.buttonCreatePlaylist.TabStop = false;
			this.buttonCreatePlaylist.TwoState = false;
			this.buttonCreatePlaylist.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("buttonCreatePlaylist.UncheckedHoverImage")));
			this.buttonCreatePlaylist.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("buttonCreatePlaylist.UncheckedInactiveImage")));
			this.buttonCreatePlaylist.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonCreatePlaylist.UncheckedNormalImage")));
			this.buttonCreatePlaylist.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("buttonCreatePlaylist.UncheckedPressImage")));
			this.buttonCreatePlaylist.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// ixdavoBorderPanel2
			// 
			this.ixdavoBorderPanel2.BackColor = System.Drawing.Color.Transparent;
			this.ixdavoBorderPanel2.BavelWidth = 3;
			this.ixdavoBorderPanel2.BorderLineColor = System.Drawing.Color.FromArgb(205, 220, 236);
			this.ixdavoBorderPanel2.BorderWidth = 2;
			this.ixdavoBorderPanel2.Controls.Add(this.textBox_KeySong);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_KeySong);
			this.ixdavoBorderPanel2.Controls.Add(this.button_Keyword_KeySong);
			this.ixdavoBorderPanel2.Controls.Add(this.panelMapBorder);
			this.ixdavoBorderPanel2.Controls.Add(this.button_Keyword_All);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_All);
			this.ixdavoBorderPanel2.Controls.Add(this.button_keyword_Hard);
			this.ixdavoBorderPanel2.Controls.Add(this.button_keyword_SlowSpeed);
			this.ixdavoBorderPanel2.Controls.Add(this.button_keyword_HighSpeed);
			this.ixdavoBorderPanel2.Controls.Add(this.button_keyword_Comfort);
			this.ixdavoBorderPanel2.Controls.Add(this.button_keyword_Melancholy);
			this.ixdavoBorderPanel2.Controls.Add(this.button_keyword_Pop);
			this.ixdavoBorderPanel2.Controls.Add(this.button_keyword_Party);
			this.ixdavoBorderPanel2.Controls.Add(this.button_keyword_Picnic);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_Hard);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_SlowSpeed);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_HighSpeed);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_Comfort);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_Melancholy);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_Pop);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_Party);
			this.ixdavoBorderPanel2.Controls.Add(this.label_Keyword_Picnic);
			this.ixdavoBorderPanel2.Controls.Add(this.ixdavoAutoPlaylistHeaderBar1);
			this.ixdavoBorderPanel2.InsideColor = System.Drawing.Color.White;
			resources.ApplyResources(this.ixdavoBorderPanel2, "ixdavoBorderPanel2");
			this.ixdavoBorderPanel2.MinimumSize = new System.Drawing.Size(50, 50);
			this.ixdavoBorderPanel2.Name = "ixdavoBorderPanel2";
			this.ixdavoBorderPanel2.TabStop = false;
			// 
			// textBox_KeySong
			// 
			this.textBox_KeySong.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.textBox_KeySong, "textBox_KeySong");
			this.textBox_KeySong.Name = "textBox_KeySong";
			this.textBox_KeySong.ReadOnly = true;
			// 
			// label_Keyword_KeySong
			// 
			resources.ApplyResources(this.label_Keyword_KeySong, "label_Keyword_KeySong");
			this.label_Keyword_KeySong.Name = "label_Keyword_KeySong";
			// 
			// button_Keyword_KeySong
			// 
			this.button_Keyword_KeySong.AllowClick = true;
			this.button_Keyword_KeySong.AutoCheck = true;
			this.button_Keyword_KeySong.BackColor = System.Drawing.Color.Transparent;
			this.button_Keyword_KeySong.Checked = false;
			this.button_Keyword_KeySong.CheckedHoverImage = null;
			this.button_Keyword_KeySong.CheckedInactiveImage = null;
			this.button_Keyword_KeySong.CheckedNormalImage = null;
			this.button_Keyword_KeySong.CheckedPressImage = null;
			resources.ApplyResources(this.button_Keyword_KeySong, "button_Keyword_KeySong");
			this.button_Keyword_KeySong.Name = "button_Keyword_KeySong";
			this.button_Keyword_KeySong.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_Keyword_KeySong.TabStop = false;
			this.button_Keyword_KeySong.TwoState = false;
			this.button_Keyword_KeySong.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_Keyword_KeySong.UncheckedHoverImage")));
			this.button_Keyword_KeySong.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_Keyword_KeySong.UncheckedInactiveImage")));
			this.button_Keyword_KeySong.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_Keyword_KeySong.UncheckedNormalImage")));
			this.button_Keyword_KeySong.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_Keyword_KeySong.UncheckedPressImage")));
			this.button_Keyword_KeySong.Click += new System.EventHandler(this.button_Keyword_KeySong_Click);
			// 
			// panelMapBorder
			// 
			this.panelMapBorder.BackColor = System.Drawing.Color.Transparent;
			this.panelMapBorder.BavelWidth = 3;
			this.panelMapBorder.BorderLineColor = System.Drawing.Color.FromArgb(205, 220, 236);
			this.panelMapBorder.BorderWidth = 1;
			this.panelMapBorder.Controls.Add(this.label_TitleNumber);
			this.panelMapBorder.Controls.Add(this.impressionMap);
			this.panelMapBorder.Controls.Add(this.moveleft);
			this.panelMapBorder.Controls.Add(this.moveDown);
			this.panelMapBorder.Controls.Add(this.moveRight);
			this.panelMapBorder.Controls.Add(this.moveUp);
			this.panelMapBorder.InsideColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.panelMapBorder, "panelMapBorder");
			this.panelMapBorder.Name = "panelMapBorder";
			this.panelMapBorder.TabStop = false;
			// 
			// label_TitleNumber
			// 
			resources.ApplyResources(this.label_TitleNumber, "label_TitleNumber");
			this.label_TitleNumber.Name = "label_TitleNumber";
			// 
			// impressionMap
			// 
			resources.ApplyResources(this.impressionMap, "impressionMap");
			this.impressionMap.Name = "impressionMap";
			this.impressionMap.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("impressionMap.OcxState")));
			this.impressionMap.TabStop = false;
			// 
			// moveleft
			// 
			this.moveleft.AllowClick = true;
			this.moveleft.AutoCheck = true;
			this.moveleft.BackColor = System.Drawing.Color.Transparent;
			this.moveleft.Checked = false;
			this.moveleft.CheckedHoverImage = null;
			this.moveleft.CheckedInactiveImage = null;
			this.moveleft.CheckedNormalImage = null;
			this.moveleft.CheckedPressImage = null;
			resources.ApplyResources(this.moveleft, "moveleft");
			this.moveleft.Name = "moveleft";
			this.moveleft.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.moveleft.TabStop = false;
			this.moveleft.TwoState = false;
			this.moveleft.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("moveleft.UncheckedHoverImage")));
			this.moveleft.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("moveleft.UncheckedInactiveImage")));
			this.moveleft.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("moveleft.UncheckedNormalImage")));
			this.moveleft.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("moveleft.UncheckedPressImage")));
			this.moveleft.Click += new System.EventHandler(this.moveleft_Click);
			// 
			// moveDown
			// 
			this.moveDown.AllowClick = true;
			this.moveDown.AutoCheck = true;
			this.moveDown.BackColor = System.Drawing.Color.Transparent;
			this.moveDown.Checked = false;
			this.moveDown.CheckedHoverImage = null;
			this.moveDown.CheckedInactiveImage = null;
			this.moveDown.CheckedNormalImage = null;
			this.moveDown.CheckedPressImage = null;
			resources.ApplyResources(this.moveDown, "moveDown");
			this.moveDown.Name = "moveDown";
			this.moveDown.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.moveDown.TabStop = false;
			this.moveDown.TwoState = false;
			this.moveDown.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("moveDown.UncheckedHoverImage")));
			this.moveDown.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("moveDown.UncheckedInactiveImage")));
			this.moveDown.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("moveDown.UncheckedNormalImage")));
			this.moveDown.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("moveDown.UncheckedPressImage")));
			this.moveDown.Click += new System.EventHandler(this.moveDown_Click);
			// 
			// moveRight
			// 
			this.moveRight.AllowClick = true;
			this.moveRight.AutoCheck = true;
			this.moveRight.BackColor = System.Drawing.Color.Transparent;
			this.moveRight.Checked = false;
			this.moveRight.CheckedHoverImage = null;
			this.moveRight.CheckedInactiveImage = null;
			this.moveRight.CheckedNormalImage = null;
			this.moveRight.CheckedPressImage = null;
			resources.ApplyResources(this.moveRight, "moveRight");
			this.moveRight.Name = "moveRight";
			this.moveRight.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.moveRight.TabStop = false;
			this.moveRight.TwoState = false;
			this.moveRight.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("moveRight.UncheckedHoverImage")));
			this.moveRight.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("moveRight.UncheckedInactiveImage")));
			this.moveRight.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("moveRight.UncheckedNormalImage")));
			this.moveRight.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("moveRight.UncheckedPressImage")));
			this.moveRight.Click += new System.EventHandler(this.moveRight_Click);
			// 
			// moveUp
			// 
			this.moveUp.AllowClick = true;
			this.moveUp.AutoCheck = true;
			this.moveUp.BackColor = System.Drawing.Color.Transparent;
			this.moveUp.Checked = false;
			this.moveUp.CheckedHoverImage = null;
			this.moveUp.CheckedInactiveImage = null;
			this.moveUp.CheckedNormalImage = null;
			this.moveUp.CheckedPressImage = null;
			resources.ApplyResources(this.moveUp, "moveUp");
			this.moveUp.Name = "moveUp";
			this.moveUp.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.moveUp.TabStop = false;
			this.moveUp.TwoState = false;
			this.moveUp.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("moveUp.UncheckedHoverImage")));
			this.moveUp.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("moveUp.UncheckedInactiveImage")));
			this.moveUp.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("moveUp.UncheckedNormalImage")));
			this.moveUp.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("moveUp.UncheckedPressImage")));
			this.moveUp.Click += new System.EventHandler(this.moveUp_Click);
			// 
			// button_Keyword_All
			// 
			this.button_Keyword_All.AllowClick = true;
			this.button_Keyword_All.AutoCheck = true;
			this.button_Keyword_All.BackColor = System.Drawing.Color.Transparent;
			this.button_Keyword_All.Checked = false;
			this.button_Keyword_All.CheckedHoverImage = null;
			this.button_Keyword_All.CheckedInactiveImage = null;
			this.button_Keyword_All.CheckedNormalImage = null;
			this.button_Keyword_All.CheckedPressImage = null;
			resources.ApplyResources(this.button_Keyword_All, "button_Keyword_All");
			this.button_Keyword_All.Name = "button_Keyword_All";
			this.button_Keyword_All.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_Keyword_All.TabStop = false;
			this.button_Keyword_All.TwoState = false;
			this.button_Keyword_All.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_Keyword_All.UncheckedHoverImage")));
			this.button_Keyword_All.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_Keyword_All.UncheckedInactiveImage")));
			this.button_Keyword_All.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_Keyword_All.UncheckedNormalImage")));
			this.button_Keyword_All.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_Keyword_All.UncheckedPressImage")));
			this.button_Keyword_All.Click += new System.EventHandler(this.button_Keyword_All_Click);
			// 
			// label_Keyword_All
			// 
			resources.ApplyResources(this.label_Keyword_All, "label_Keyword_All");
			this.label_Keyword_All.Name = "label_Keyword_All";
			// 
			// button_keyword_Hard
			// 
			this.button_keyword_Hard.AllowClick = true;
			this.button_keyword_Hard.AutoCheck = true;
			this.button_keyword_Hard.BackColor = System.Drawing.Color.Transparent;
			this.button_keyword_Hard.Checked = false;
			this.button_keyword_Hard.CheckedHoverImage = null;
			this.button_keyword_Hard.CheckedInactiveImage = null;
			this.button_keyword_Hard.CheckedNormalImage = null;
			this.button_keyword_Hard.CheckedPressImage = null;
			resources.ApplyResources(this.button_keyword_Hard, "button_keyword_Hard");
			this.button_keyword_Hard.Name = "button_keyword_Hard";
			this.button_keyword_Hard.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_keyword_Hard.TabStop = false;
			this.button_keyword_Hard.TwoState = false;
			this.button_keyword_Hard.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Hard.UncheckedHoverImage")));
			this.button_keyword_Hard.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Hard.UncheckedInactiveImage")));
			this.button_keyword_Hard.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Hard.UncheckedNormalImage")));
			this.button_keyword_Hard.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Hard.UncheckedPressImage")));
			this.button_keyword_Hard.Click += new System.EventHandler(this.button_keyword_Hard_Click);
			// 
			// button_keyword_SlowSpeed
			// 
			this.button_keyword_SlowSpeed.AllowClick = true;
			this.button_keyword_SlowSpeed.AutoCheck = true;
			this.button_keyword_SlowSpeed.BackColor = System.Drawing.Color.Transparent;
			this.button_keyword_SlowSpeed.Checked = false;
			this.button_keyword_SlowSpeed.CheckedHoverImage = null;
			this.button_keyword_SlowSpeed.CheckedInactiveImage = null;
			this.button_keyword_SlowSpeed.CheckedNormalImage = null;
			this.button_keyword_SlowSpeed.CheckedPressImage = null;
			resources.ApplyResources(this.button_keyword_SlowSpeed, "button_keyword_SlowSpeed");
			this.button_keyword_SlowSpeed.Name = "button_keyword_SlowSpeed";
			this.button_keyword_SlowSpeed.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_keyword_SlowSpeed.TabStop = false;
			this.button_keyword_SlowSpeed.TwoState = false;
			this.button_keyword_SlowSpeed.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_SlowSpeed.UncheckedHoverImage")));
			this.button_keyword_SlowSpeed.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_SlowSpeed.UncheckedInactiveImage")));
			this.button_keyword_SlowSpeed.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_SlowSpeed.UncheckedNormalImage")));
			this.button_keyword_SlowSpeed.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_SlowSpeed.UncheckedPressImage")));
			this.button_keyword_SlowSpeed.Click += new System.EventHandler(this.button_keyword_SlowSpeed_Click);
			// 
			// button_keyword_HighSpeed
			// 
			this.button_keyword_HighSpeed.AllowClick = true;
			this.button_keyword_HighSpeed.AutoCheck = true;
			this.button_keyword_HighSpeed.BackColor = System.Drawing.Color.Transparent;
			this.button_keyword_HighSpeed.Checked = false;
			this.button_keyword_HighSpeed.CheckedHoverImage = null;
			this.button_keyword_HighSpeed.CheckedInactiveImage = null;
			this.button_keyword_HighSpeed.CheckedNormalImage = null;
			this.button_keyword_HighSpeed.CheckedPressImage = null;
			resources.ApplyResources(this.button_keyword_HighSpeed, "button_keyword_HighSpeed");
			this.button_keyword_HighSpeed.Name = "button_keyword_HighSpeed";
			this.button_keyword_HighSpeed.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_keyword_HighSpeed.TabStop = false;
			this.button_keyword_HighSpeed.TwoState = false;
			this.button_keyword_HighSpeed.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_HighSpeed.UncheckedHoverImage")));
			this.button_keyword_HighSpeed.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_HighSpeed.UncheckedInactiveImage")));
			this.button_keyword_HighSpeed.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_HighSpeed.UncheckedNormalImage")));
			this.button_keyword_HighSpeed.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_HighSpeed.UncheckedPressImage")));
			this.button_keyword_HighSpeed.Click += new System.EventHandler(this.button_keyword_HighSpeed_Click);
			// 
			// button_keyword_Comfort
			// 
			this.button_keyword_Comfort.AllowClick = true;
			this.button_keyword_Comfort.AutoCheck = true;
			this.button_keyword_Comfort.BackColor = System.Drawing.Color.Transparent;
			this.button_keyword_Comfort.Checked = false;
			this.button_keyword_Comfort.CheckedHoverImage = null;
			this.button_keyword_Comfort.CheckedInactiveImage = null;
			this.button_keyword_Comfort.CheckedNormalImage = null;
			this.button_keyword_Comfort.CheckedPressImage = null;
			resources.ApplyResources(this.button_keyword_Comfort, "button_keyword_Comfort");
			this.button_keyword_Comfort.Name = "button_keyword_Comfort";
			this.button_keyword_Comfort.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_keyword_Comfort.TabStop = false;
			this.button_keyword_Comfort.TwoState = false;
			this.button_keyword_Comfort.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Comfort.UncheckedHoverImage")));
			this.button_keyword_Comfort.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Comfort.UncheckedInactiveImage")));
			this.button_keyword_Comfort.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Comfort.UncheckedNormalImage")));
			this.button_keyword_Comfort.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Comfort.UncheckedPressImage")));
			this.button_keyword_Comfort.Click += new System.EventHandler(this.button_keyword_Comfort_Click);
			// 
			// button_keyword_Melancholy
			// 
			this.button_keyword_Melancholy.AllowClick = true;
			this.button_keyword_Melancholy.AutoCheck = true;
			this.button_keyword_Melancholy.BackColor = System.Drawing.Color.Transparent;
			this.button_keyword_Melancholy.Checked = false;
			this.button_keyword_Melancholy.CheckedHoverImage = null;
			this.button_keyword_Melancholy.CheckedInactiveImage = null;
			this.button_keyword_Melancholy.CheckedNormalImage = null;
			this.button_keyword_Melancholy.CheckedPressImage = null;
			resources.ApplyResources(this.button_keyword_Melancholy, "button_keyword_Melancholy");
			this.button_keyword_Melancholy.Name = "button_keyword_Melancholy";
			this.button_keyword_Melancholy.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_keyword_Melancholy.TabStop = false;
			this.button_keyword_Melancholy.TwoState = false;
			this.button_keyword_Melancholy.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Melancholy.UncheckedHoverImage")));
			this.button_keyword_Melancholy.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Melancholy.UncheckedInactiveImage")));
			this.button_keyword_Melancholy.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Melancholy.UncheckedNormalImage")));
			this.button_keyword_Melancholy.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Melancholy.UncheckedPressImage")));
			this.button_keyword_Melancholy.Click += new System.EventHandler(this.button_keyword_Melancholy_Click);
			// 
			// button_keyword_Pop
			// 
			this.button_keyword_Pop.AllowClick = true;
			this.button_keyword_Pop.AutoCheck = true;
			this.button_keyword_Pop.BackColor = System.Drawing.Color.Transparent;
			this.button_keyword_Pop.Checked = false;
			this.button_keyword_Pop.CheckedHoverImage = null;
			this.button_keyword_Pop.CheckedInactiveImage = null;
			this.button_keyword_Pop.CheckedNormalImage = null;
			this.button_keyword_Pop.CheckedPressImage = null;
			resources.ApplyResources(this.button_keyword_Pop, "button_keyword_Pop");
			this.button_keyword_Pop.Name = "button_keyword_Pop";
			this.button_keyword_Pop.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_keyword_Pop.TabStop = false;
			this.button_keyword_Pop.TwoState = false;
			this.button_keyword_Pop.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Pop.UncheckedHoverImage")));
			this.button_keyword_Pop.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Pop.UncheckedInactiveImage")));
			this.button_keyword_Pop.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Pop.UncheckedNormalImage")));
			this.button_keyword_Pop.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Pop.UncheckedPressImage")));
			this.button_keyword_Pop.Click += new System.EventHandler(this.button_keyword_Pop_Click);
			// 
			// button_keyword_Party
			// 
			this.button_keyword_Party.AllowClick = true;
			this.button_keyword_Party.AutoCheck = true;
			this.button_keyword_Party.BackColor = System.Drawing.Color.Transparent;
			this.button_keyword_Party.Checked = false;
			this.button_keyword_Party.CheckedHoverImage = null;
			this.button_keyword_Party.CheckedInactiveImage = null;
			this.button_keyword_Party.CheckedNormalImage = null;
			this.button_keyword_Party.CheckedPressImage = null;
			resources.ApplyResources(this.button_keyword_Party, "button_keyword_Party");
			this.button_keyword_Party.Name = "button_keyword_Party";
			this.button_keyword_Party.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_keyword_Party.TabStop = false;
			this.button_keyword_Party.TwoState = false;
			this.button_keyword_Party.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Party.UncheckedHoverImage")));
			this.button_keyword_Party.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Party.UncheckedInactiveImage")));
			this.button_keyword_Party.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Party.UncheckedNormalImage")));
			this.button_keyword_Party.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Party.UncheckedPressImage")));
			this.button_keyword_Party.Click += new System.EventHandler(this.button_keyword_Party_Click);
			// 
			// button_keyword_Picnic
			// 
			this.button_keyword_Picnic.AllowClick = true;
			this.button_keyword_Picnic.AutoCheck = true;
			this.button_keyword_Picnic.BackColor = System.Drawing.Color.Transparent;
			this.button_keyword_Picnic.Checked = false;
			this.button_keyword_Picnic.CheckedHoverImage = null;
			this.button_keyword_Picnic.CheckedInactiveImage = null;
			this.button_keyword_Picnic.CheckedNormalImage = null;
			this.button_keyword_Picnic.CheckedPressImage = null;
			resources.ApplyResources(this.button_keyword_Picnic, "button_keyword_Picnic");
			this.button_keyword_Picnic.Name = "button_keyword_Picnic";
			this.button_keyword_Picnic.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_keyword_Picnic.TabStop = false;
			this.button_keyword_Picnic.TwoState = false;
			this.button_keyword_Picnic.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Picnic.UncheckedHoverImage")));
			this.button_keyword_Picnic.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Picnic.UncheckedInactiveImage")));
			this.button_keyword_Picnic.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Picnic.UncheckedNormalImage")));
			this.button_keyword_Picnic.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_keyword_Picnic.UncheckedPressImage")));
			this.button_keyword_Picnic.Click += new System.EventHandler(this.button_keyword_Picnic_Click);
			// 
			// label_Keyword_Hard
			// 
			resources.ApplyResources(this.label_Keyword_Hard, "label_Keyword_Hard");
			this.label_Keyword_Hard.Name = "label_Keyword_Hard";
			// 
			// label_Keyword_SlowSpeed
			// 
			resources.ApplyResources(this.label_Keyword_SlowSpeed, "label_Keyword_SlowSpeed");
			this.label_Keyword_SlowSpeed.Name = "label_Keyword_SlowSpeed";
			// 
			// label_Keyword_HighSpeed
			// 
			resources.ApplyResources(this.label_Keyword_HighSpeed, "label_Keyword_HighSpeed");
			this.label_Keyword_HighSpeed.Name = "label_Keyword_HighSpeed";
			// 
			// label_Keyword_Comfort
			// 
			resources.ApplyResources(this.label_Keyword_Comfort, "label_Keyword_Comfort");
			this.label_Keyword_Comfort.Name = "label_Keyword_Comfort";
			// 
			// label_Keyword_Melancholy
			// 
			resources.ApplyResources(this.label_Keyword_Melancholy, "label_Keyword_Melancholy");
			this.label_Keyword_Melancholy.Name = "label_Keyword_Melancholy";
			// 
			// label_Keyword_Pop
			// 
			resources.ApplyResources(this.label_Keyword_Pop, "label_Keyword_Pop");
			this.label_Keyword_Pop.Name = "label_Keyword_Pop";
			// 
			// label_Keyword_Party
			// 
			resources.ApplyResources(this.label_Keyword_Party, "label_Keyword_Party");
			this.label_Keyword_Party.Name = "label_Keyword_Party";
			// 
			// label_Keyword_Picnic
			// 
			resources.ApplyResources(this.label_Keyword_Picnic, "label_Keyword_Picnic");
			this.label_Keyword_Picnic.Name = "label_Keyword_Picnic";
			// 
			// ixdavoAutoPlaylistHeaderBar1
			// 
			resources.ApplyResources(this.ixdavoAutoPlaylistHeaderBar1, "ixdavoAutoPlaylistHeaderBar1");
			this.ixdavoAutoPlaylistHeaderBar1.IsActive = false;
			this.ixdavoAutoPlaylistHeaderBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabel1});
			this.ixdavoAutoPlaylistHeaderBar1.Name = "ixdavoAutoPlaylistHeaderBar1";
			this.ixdavoAutoPlaylistHeaderBar1.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
			this.ixdavoAutoPlaylistHeaderBar1.SizingGrip = false;
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Margin = new System.Windows.Forms.Padding(6, 3, 0, 2);
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
			// 
			// ixdavoAutoPlaylistHeaderBar2
			// 
			resources.ApplyResources(this.ixdavoAutoPlaylistHeaderBar2, "ixdavoAutoPlaylistHeaderBar2");
			this.ixdavoAutoPlaylistHeaderBar2.IsActive = false;
			this.ixdavoAutoPlaylistHeaderBar2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabel2});
			this.ixdavoAutoPlaylistHeaderBar2.Name = "ixdavoAutoPlaylistHeaderBar2";
			this.ixdavoAutoPlaylistHeaderBar2.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
			this.ixdavoAutoPlaylistHeaderBar2.SizingGrip = false;
			// 
			// toolStripStatusLabel2
			// 
			this.toolStripStatusLabel2.Margin = new System.Windows.Forms.Padding(6, 3, 0, 2);
			this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
			resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
			// 
			// upliftGraph
			// 
			this.upliftGraph.BackColor = System.Drawing.Color.White;
			this.upliftGraph.BackgroundColor = System.Drawing.Color.White;
			this.upliftGraph.GridLineColor = System.Drawing.Color.FromArgb(205, 220, 236);
			resources.ApplyResources(this.upliftGraph, "upliftGraph");
			this.upliftGraph.MinimumSize = new System.Drawing.Size(100, 100);
			this.upliftGraph.Name = "upliftGraph";
			this.upliftGraph.TabStop = false;
			this.upliftGraph.UpliftFirst = 5;
			this.upliftGraph.UpliftFourth = 5;
			this.upliftGraph.UpliftLineColor = System.Drawing.Color.FromArgb(89, 120, 150);
			this.upliftGraph.UpliftLineWidth = 2;
			this.upliftGraph.UpliftPointType = Zalnodor.Controls.IxdavoUpliftGraph.UpliftLineType.Circle;
			this.upliftGraph.UpliftSecond = 5;
			this.upliftGraph.UpliftThird = 5;
			// 
			// labelHard
			// 
			resources.ApplyResources(this.labelHard, "labelHard");
			this.labelHard.Name = "labelHard";
			// 
			// labelSoft
			// 
			resources.ApplyResources(this.labelSoft, "labelSoft");
			this.labelSoft.Name = "labelSoft";
			// 
			// labelFirstTrack
			// 
			resources.ApplyResources(this.labelFirstTrack, "labelFirstTrack");
			this.labelFirstTrack.Name = "labelFirstTrack";
			// 
			// labelFinalTrack
			// 
			resources.ApplyResources(this.labelFinalTrack, "labelFinalTrack");
			this.labelFinalTrack.Name = "labelFinalTrack";
			// 
			// button_Preset1
			// 
			this.button_Preset1.AllowClick = true;
			this.button_Preset1.AutoCheck = true;
			this.button_Preset1.BackColor = System.Drawing.Color.Transparent;
			this.button_Preset1.Checked = false;
			this.button_Preset1.CheckedHoverImage = null;
			this.button_Preset1.CheckedInactiveImage = null;
			this.button_Preset1.CheckedNormalImage = null;
			this.button_Preset1.CheckedPressImage = null;
			resources.ApplyResources(this.button_Preset1, "button_Preset1");
			this.button_Preset1.Name = "button_Preset1";
			this.button_Preset1.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_Preset1.TabStop = false;
			this.button_Preset1.TwoState = false;
			this.button_Preset1.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_Preset1.UncheckedHoverImage")));
			this.button_Preset1.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_Preset1.UncheckedInactiveImage")));
			this.button_Preset1.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_Preset1.UncheckedNormalImage")));
			this.button_Preset1.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_Preset1.UncheckedPressImage")));
			this.button_Preset1.Click += new System.EventHandler(this.button_PresetButton_Click);
			// 
			// button_Preset2
			// 
			this.button_Preset2.AllowClick = true;
			this.button_Preset2.AutoCheck = true;
			this.button_Preset2.BackColor = System.Drawing.Color.Transparent;
			this.button_Preset2.Checked = false;
			this.button_Preset2.CheckedHoverImage = null;
			this.button_Preset2.CheckedInactiveImage = null;
			this.button_Preset2.CheckedNormalImage = null;
			this.button_Preset2.CheckedPressImage = null;
			resources.ApplyResources(this.button_Preset2, "button_Preset2");
			this.button_Preset2.Name = "button_Preset2";
			this.button_Preset2.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_Preset2.TabStop = false;
			this.button_Preset2.TwoState = false;
			this.button_Preset2.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_Preset2.UncheckedHoverImage")));
			this.button_Preset2.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_Preset2.UncheckedInactiveImage")));
			this.button_Preset2.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_Preset2.UncheckedNormalImage")));
			this.button_Preset2.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_Preset2.UncheckedPressImage")));
			this.button_Preset2.Click += new System.EventHandler(this.button_PresetButton_Click);
			// 
			// button_Preset3
			// 
			this.button_Preset3.AllowClick = true;
			this.button_Preset3.AutoCheck = true;
			this.button_Preset3.BackColor = System.Drawing.Color.Transparent;
			this.button_Preset3.Checked = false;
			this.button_Preset3.CheckedHoverImage = null;
			this.button_Preset3.CheckedInactiveImage = null;
			this.button_Preset3.CheckedNormalImage = null;
			this.button_Preset3.CheckedPressImage = null;
			resources.ApplyResources(this.button_Preset3, "button_Preset3");
			this.button_Preset3.Name = "button_Preset3";
			this.button_Preset3.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_Preset3.TabStop = false;
			this.button_Preset3.TwoState = false;
			this.button_Preset3.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_Preset3.UncheckedHoverImage")));
			this.button_Preset3.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_Preset3.UncheckedInactiveImage")));
			this.button_Preset3.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_Preset3.UncheckedNormalImage")));
			this.button_Preset3.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_Preset3.UncheckedPressImage")));
			this.button_Preset3.Click += new System.EventHandler(this.button_PresetButton_Click);
			// 
			// button_Preset4
			// 
			this.button_Preset4.AllowClick = true;
			this.button_Preset4.AutoCheck = true;
			this.button_Preset4.BackColor = System.Drawing.Color.Transparent;
			this.button_Preset4.Checked = false;
			this.button_Preset4.CheckedHoverImage = null;
			this.button_Preset4.CheckedInactiveImage = null;
			this.button_Preset4.CheckedNormalImage = null;
			this.button_Preset4.CheckedPressImage = null;
			resources.ApplyResources(this.button_Preset4, "button_Preset4");
			this.button_Preset4.Name = "button_Preset4";
			this.button_Preset4.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_Preset4.TabStop = false;
			this.button_Preset4.TwoState = false;
			this.button_Preset4.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_Preset4.UncheckedHoverImage")));
			this.button_Preset4.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_Preset4.UncheckedInactiveImage")));
			this.button_Preset4.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_Preset4.UncheckedNormalImage")));
			this.button_Preset4.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_Preset4.UncheckedPressImage")));
			this.button_Preset4.Click += new System.EventHandler(this.button_PresetButton_Click);
			// 
			// button_Preset5
			// 
			this.button_Preset5.AllowClick = true;
			this.button_Preset5.AutoCheck = true;
			this.button_Preset5.BackColor = System.Drawing.Color.Transparent;
			this.button_Preset5.Checked = false;
			this.button_Preset5.CheckedHoverImage = null;
			this.button_Preset5.CheckedInactiveImage = null;
			this.button_Preset5.CheckedNormalImage = null;
			this.button_Preset5.CheckedPressImage = null;
			resources.ApplyResources(this.button_Preset5, "button_Preset5");
			this.button_Preset5.Name = "button_Preset5";
			this.button_Preset5.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_Preset5.TabStop = false;
			this.button_Preset5.TwoState = false;
			this.button_Preset5.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_Preset5.UncheckedHoverImage")));
			this.button_Preset5.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_Preset5.UncheckedInactiveImage")));
			this.button_Preset5.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_Preset5.UncheckedNormalImage")));
			this.button_Preset5.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_Preset5.UncheckedPressImage")));
			this.button_Preset5.Click += new System.EventHandler(this.button_PresetButton_Click);
			// 
			// button_PresetDefault
			// 
			this.button_PresetDefault.AllowClick = true;
			this.button_PresetDefault.AutoCheck = true;
			this.button_PresetDefault.BackColor = System.Drawing.Color.Transparent;
			this.button_PresetDefault.Checked = false;
			this.button_PresetDefault.CheckedHoverImage = null;
			this.button_PresetDefault.CheckedInactiveImage = null;
			this.button_PresetDefault.CheckedNormalImage = null;
			this.button_PresetDefault.CheckedPressImage = null;
			resources.ApplyResources(this.button_PresetDefault, "button_PresetDefault");
			this.button_PresetDefault.Name = "button_PresetDefault";
			this.button_PresetDefault.RegionStyle = default(Zalnodor.Controls.IxdavoImageButton.ButtonRegionStyles);
			this.button_PresetDefault.TabStop = false;
			this.button_PresetDefault.TwoState = false;
			this.button_PresetDefault.UncheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("button_PresetDefault.UncheckedHoverImage")));
			this.button_PresetDefault.UncheckedInactiveImage = ((System.Drawing.Image)(resources.GetObject("button_PresetDefault.UncheckedInactiveImage")));
			this.button_PresetDefault.UncheckedNormalImage = ((System.Drawing.Image)(resources.GetObject("button_PresetDefault.UncheckedNormalImage")));
			this.button_PresetDefault.UncheckedPressImage = ((System.Drawing.Image)(resources.GetObject("button_PresetDefault.UncheckedPressImage")));
			this.button_PresetDefault.Click += new System.EventHandler(this.button_PresetButton_Click);
			// 
			// ixdavoBorderPanel1
			// 
			this.ixdavoBorderPanel1.BackColor = System.Drawing.Color.Transparent;
			this.ixdavoBorderPanel1.BavelWidth = 3;
			this.ixdavoBorderPanel1.BorderLineColor = System.Drawing.Color.FromArgb(205, 220, 236);
			this.ixdavoBorderPanel1.BorderWidth = 2;
			this.ixdavoBorderPanel1.Controls.Add(this.button_PresetDefault);
			this.ixdavoBorderPanel1.Controls.Add(this.button_Preset5);
			this.ixdavoBorderPanel1.Controls.Add(this.button_Preset4);
			this.ixdavoBorderPanel1.Controls.Add(this.button_Preset3);
			this.ixdavoBorderPanel1.Controls.Add(this.button_Preset2);
			this.ixdavoBorderPanel1.Controls.Add(this.button_Preset1);
			this.ixdavoBorderPanel1.Controls.Add(this.labelFinalTrack);
			this.ixdavoBorderPanel1.Controls.Add(this.labelFirstTrack);
			this.ixdavoBorderPanel1.Controls.Add(this.labelSoft);
			this.ixdavoBorderPanel1.Controls.Add(this.labelHard);
			this.ixdavoBorderPanel1.Controls.Add(this.upliftGraph);
			this.ixdavoBorderPanel1.Controls.Add(this.ixdavoAutoPlaylistHeaderBar2);
			this.ixdavoBorderPanel1.InsideColor = System.Drawing.Color.White;
			resources.ApplyResources(this.ixdavoBorderPanel1, "ixdavoBorderPanel1");
			this.ixdavoBorderPanel1.MinimumSize = new System.Drawing.Size(50, 50);
			this.ixdavoBorderPanel1.Name = "ixdavoBorderPanel1";
			this.ixdavoBorderPanel1.TabStop = false;
			// 
			// AutoPlaylistForm2
			// 
			this.AcceptButton = this.buttonCreatePlaylist;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.buttonCancelPlaylist;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.textBox_SelectiveNum);
			this.Controls.Add(this.textBox_PlaylistName);
			this.Controls.Add(this.buttonCancelPlaylist);
			this.Controls.Add(this.labelPlaylistName);
			this.Controls.Add(this.buttonCreatePlaylist);
			this.Controls.Add(this.labelPlaylistNumber);
			this.Controls.Add(this.ixdavoBorderPanel2);
			this.Controls.Add(this.ixdavoBorderPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoPlaylistForm2";
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.AutoPlaylistForm2_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoPlaylistForm2_FormClosing);
			this.contextMenu_Map.ResumeLayout(false);
			this.ixdavoBorderPanel2.ResumeLayout(false);
			this.ixdavoBorderPanel2.PerformLayout();
			this.panelMapBorder.ResumeLayout(false);
			this.panelMapBorder.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.impressionMap)).EndInit();
			this.ixdavoAutoPlaylistHeaderBar1.ResumeLayout(false);
			this.ixdavoAutoPlaylistHeaderBar1.PerformLayout();
			this.ixdavoAutoPlaylistHeaderBar2.ResumeLayout(false);
			this.ixdavoAutoPlaylistHeaderBar2.PerformLayout();
			this.ixdavoBorderPanel1.ResumeLayout(false);
			this.ixdavoBorderPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private Zalnodor.Music.COM.IxdavoImpressionMap impressionMap;
		private Zalnodor.Controls.IxdavoBorderPanel ixdavoBorderPanel2;
		private System.Windows.Forms.Label label_Keyword_HighSpeed;
		private System.Windows.Forms.Label label_Keyword_Comfort;
		private System.Windows.Forms.Label label_Keyword_Melancholy;
		private System.Windows.Forms.Label label_Keyword_Pop;
		private System.Windows.Forms.Label label_Keyword_Party;
		private System.Windows.Forms.Label label_Keyword_Picnic;
		private System.Windows.Forms.Label label_Keyword_Hard;
		private System.Windows.Forms.Label label_Keyword_SlowSpeed;
		private Zalnodor.Controls.IxdavoImageButton button_keyword_Picnic;
		private Zalnodor.Controls.IxdavoImageButton button_keyword_Party;
		private Zalnodor.Controls.IxdavoImageButton button_keyword_Pop;
		private Zalnodor.Controls.IxdavoImageButton button_keyword_Melancholy;
		private Zalnodor.Controls.IxdavoImageButton button_keyword_Comfort;
		private Zalnodor.Controls.IxdavoImageButton button_keyword_Hard;
		private Zalnodor.Controls.IxdavoImageButton button_keyword_SlowSpeed;
		private Zalnodor.Controls.IxdavoImageButton button_keyword_HighSpeed;
		private System.Windows.Forms.Label labelPlaylistNumber;
		private System.Windows.Forms.Label label_Keyword_All;
		private Zalnodor.Controls.IxdavoImageButton button_Keyword_All;
		private System.Windows.Forms.Label labelPlaylistName;
		private System.Windows.Forms.TextBox textBox_PlaylistName;
		private Zalnodor.Controls.IxdavoImageButton moveleft;
		private Zalnodor.Controls.IxdavoImageButton moveUp;
		private Zalnodor.Controls.IxdavoImageButton moveRight;
		private Zalnodor.Controls.IxdavoImageButton moveDown;
		private Zalnodor.Controls.IxdavoBorderPanel panelMapBorder;
		private Zalnodor.Controls.IxdavoNumericTextBox textBox_SelectiveNum;
		private Zalnodor.Controls.IxdavoImageButton buttonCancelPlaylist;
		private Zalnodor.Controls.IxdavoImageButton buttonCreatePlaylist;
		private System.ComponentModel.BackgroundWorker backgroundWorker_DisplayPoint;
		private Zalnodor.Controls.IxdavoImageButton button_Keyword_KeySong;
		private System.Windows.Forms.Label label_Keyword_KeySong;
		private System.Windows.Forms.TextBox textBox_KeySong;
		private System.Windows.Forms.ContextMenuStrip contextMenu_Map;
		private System.Windows.Forms.ToolStripMenuItem contextMenu_Map_KeySong;
		private System.Windows.Forms.Label label_TitleNumber;
		private Zalnodor.Controls.IxdavoHeaderStrip ixdavoAutoPlaylistHeaderBar1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private Zalnodor.Controls.IxdavoHeaderStrip ixdavoAutoPlaylistHeaderBar2;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
		private Zalnodor.Controls.IxdavoUpliftGraph upliftGraph;
		private System.Windows.Forms.Label labelHard;
		private System.Windows.Forms.Label labelSoft;
		private System.Windows.Forms.Label labelFirstTrack;
		private System.Windows.Forms.Label labelFinalTrack;
		private Zalnodor.Controls.IxdavoImageButton button_Preset1;
		private Zalnodor.Controls.IxdavoImageButton button_Preset2;
		private Zalnodor.Controls.IxdavoImageButton button_Preset3;
		private Zalnodor.Controls.IxdavoImageButton button_Preset4;
		private Zalnodor.Controls.IxdavoImageButton button_Preset5;
		private Zalnodor.Controls.IxdavoImageButton button_PresetDefault;
		private Zalnodor.Controls.IxdavoBorderPanel ixdavoBorderPanel1;
	}
}

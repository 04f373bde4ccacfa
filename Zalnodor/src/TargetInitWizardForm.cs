/*
 * Runs a two-step dialog that collects settings for a new USB-type media target into one shared
 * TargetSettingInfo, which callers read through the TargetSettingInfo property. The constructor
 * fills the info with the id, name and size strings, and Load adds the model at _selectedIndex and
 * opens page 0. Next validates the trimmed name and the parsed free space, copies page-one values
 * onto the confirmation page and switches to page 1. Back returns to page 0. Complete writes the
 * confirmation values back into the info, and its DialogResult.OK closes the dialog. ButtonEnabled
 * must follow every page change so that buttons, header text and icon match the page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Zalnodor.Music.Types;
using Zalnodor.Music.Player;
using System.Drawing;

namespace Zalnodor
{
    /// <summary>デバイス初期化ウィザードフォーム</summary>
    public class TargetInitWizardForm : Form
    {
        /// <summary>デバイス設定情報</summary>
        private TargetSettingInfo _settingInfo = new TargetSettingInfo();

        /// <summary>コンストラクタ</summary>
        /// <param name="targetId">メディアのGUID文字列</param>
        /// <param name="targetName">メディア名</param>
        /// <param name="totalSize">総容量</param>
        /// <param name="freeAreaSize">空き容量</param>
        public TargetInitWizardForm
            (string targetId, string targetName, string totalSize, string freeAreaSize)
        {
            // Creates the controls, so it must run before InitializeControl and before any field
            // is copied into a control.
            InitializeComponent();

            // Model fields start empty and are overwritten in Load from the selected entry of
            // _models.
            _settingInfo.modelName = "";
            _settingInfo.modelType = "";
            _settingInfo.targetGuId = targetId;

            // タイトルなしに対応
            if (targetName == null || targetName == "")
            {
                // A null or empty name becomes the resource string, so the name box never starts
                // blank and buttonNext_Click has a value to restore.
                targetName = Properties.Resources.String_NewMedia;
            }
            _settingInfo.targetName = targetName;

            // Sizes are stored as display text; buttonNext_Click later parses freeAreaSize back
            // into megabytes.
            _settingInfo.totalSize = totalSize;
            _settingInfo.freeAreaSize = freeAreaSize;

            InitializeControl();
        }

        /// <summary>コントロールの初期化</summary>
        private void InitializeControl()
        {
            textBoxTargetName.Text = _settingInfo.targetName;
            labelTotalSizeValue1.Text = _settingInfo.totalSize;
            labelFreeAreaSizeValue1.Text = _settingInfo.freeAreaSize;
            // Default icon; buttonIconChange_Click may replace it, and UpdateConfirmWaindow copies
            // whatever is shown here.
            pictureBoxTargetIcon1.Image = Properties.CommonImageResource.usb_normal;
        }

        /// <summary>
        /// Index into _models; a negative value from the browse dialog means no model is chosen,
        /// and Load assumes index 0 exists.
        /// </summary>
        private int _selectedIndex = 0;
        /// <summary>
        /// Loaded when the form is built; indexes returned by ModelBrowseForm are applied to this
        /// array.
        /// </summary>
        private SOLBETORModel[]  _models = ModelBrowseForm.GetSOLBETORModels(ModelBrowseForm.DeiveType.USB);
  
        #region イベントハンドラ
        /// <summary>キャンセルボタンのクリックイベント</summary>
        /// <param name="sender">呼出し元オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>次へボタンのクリックイベント</summary>
        /// <param name="sender">呼出し元オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Errors are gathered so that every failed check appears in one message box instead of
            // stopping at the first.
            List<string> errMsgList = new List<string>();
            errMsgList.Clear();

            // 入力文字列を切り取る
            this.textBoxTargetName.Text = this.textBoxTargetName.Text.Trim();

            // メディア名の文字数をチェック
            int textLength = this.textBoxTargetName.Text.Length;
            // The text was trimmed just before, so a name of only spaces counts as empty.
            if (textLength.Equals(0))
            {
                errMsgList.Add(Properties.Resources.String_NoTargetName);
            }

            //メディア容量チェック
            int max = 0;
            // Matches a whole or decimal number directly followed by the MB or GB unit string,
            // anywhere in the text; group 1 is the number and group 3 the unit.
            Regex reg = new Regex(string.Format(@"([0-9]+(\.[0-9]+)?)({0}|{1})", Properties.Resources.String_Unit_MB, Properties.Resources.String_Unit_GB));
            // No match leaves max at 0, so the size check below fails.
            Match m = reg.Match(_settingInfo.freeAreaSize);
            if (m.Success)
            {
                try
                {
                    // If parsing throws, the empty catch leaves max at 0 and the capacity error is
                    // reported.
                    float size = float.Parse(m.Groups[1].ToString());
                    if (m.Groups[3].ToString() == Properties.Resources.String_Unit_GB)
                    {
                        // GB is turned into MB, so "1.5" with the GB unit gives 1536. The MB
                        // branch truncates, so 31.9 becomes 31.
                        max = (int)(size * 1024);
                    }
                    else
                    {
                        max = (int)size;
                    }
                }
                catch
                {
                }
            }
            // Requires at least 32 MB free, so 31 fails and 32 passes.
            if (max < 32)
            {
                errMsgList.Add(Properties.Resources.String_LowerMediaSize);
            }

            // エラーなし
            if (errMsgList.Count.Equals(0))
            {
                // Fills the confirmation page before switching to it, and ButtonEnabled runs
                // afterwards because it reads SelectedIndex.
                this.UpdateConfirmWaindow();
                // 確認画面に遷移
                this.tabControlWizard.SelectedIndex = 1;
                this.ButtonEnabled();
            }
            // エラーあり
            else
            {
                // Builds the message as the header, a blank line, then one error per line.
                string message = Properties.Resources.String_FollowingSettingErrorPleaseResetting;
                message += Environment.NewLine;
                foreach (string errorMessage in errMsgList)
                {
                    message += Environment.NewLine;
                    message += errorMessage;
                }

                MessageBox.Show
                (
                    message,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );

                // Puts the starting name back only when the trimmed input was empty; other input
                // stays for correction.
                if (string.IsNullOrEmpty(this.textBoxTargetName.Text))
                {
                    this.textBoxTargetName.Text = _settingInfo.targetName;
                }
            }
        }

        /// <summary>戻るボタンのクリックイベント</summary>
        /// <param name="sender">呼出し元オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            // Leaves page-one values as they are, so Next recomputes the confirmation page from
            // them.
            this.tabControlWizard.SelectedIndex = 0;
            this.ButtonEnabled();
        }

        /// <summary>完了ボタンのクリックイベント</summary>
        /// <param name="sender">呼出し元オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void buttonComplite_Click(object sender, EventArgs e)
        {
            // Reads from the confirmation page, not page one, so the values saved are those
            // UpdateConfirmWaindow last showed.
            _settingInfo.targetName = labelTargetNameValue.Text;
            _settingInfo.targetIcon = pictureBoxTargetIcon2.Image;
            // These two values only round-trip: UpdateConfirmWaindow copied them from _settingInfo
            // into the labels.
            _settingInfo.transImage = this.labelTransAlbumArtValue.Text;
            _settingInfo.mediaFormatsString = this.labelFormatsValue.Text;
            // Every completed setting gets the full format mask, whatever the formats label shows.
            _settingInfo.mediaFormatMask = FileMask.ALL;
        }

        /// <summary>アイコン変更ボタンのクリックイベント</summary>
        /// <param name="sender">呼出し元オブジェクト</param>
        /// <param name="e">EventArgs</param>
        private void buttonIconChange_Click(object sender, EventArgs e)
        {
            // Opens the picker on the current icon; only OK changes both the info and the picture,
            // and using disposes the picker.
            using (SelectIconForm form = new SelectIconForm(pictureBoxTargetIcon1.Image, false))
            {
                if (form.ShowDialog().Equals(DialogResult.OK))
                {
                    // The icon is saved here and again in buttonComplite_Click from the
                    // confirmation picture, which holds the same image.
                    _settingInfo.targetIcon = form.SelectedImage;
                    pictureBoxTargetIcon1.Image = _settingInfo.targetIcon;
                }
            }
        }
        #endregion

        /// <summary>デバイスの設定情報</summary>
        public TargetSettingInfo TargetSettingInfo
        {
            // Returns the live instance, so callers see every change the handlers made, including
            // after Cancel.
            get { return _settingInfo; }
        }

        /// <summary>確認ウィンドウの更新</summary>
        private void UpdateConfirmWaindow()
        {
            // Copies the already trimmed name and the page-one icon and sizes onto page two.
            labelTargetNameValue.Text = textBoxTargetName.Text;
            pictureBoxTargetIcon2.Image = pictureBoxTargetIcon1.Image;
            labelTotalSizeValue2.Text = labelTotalSizeValue1.Text;
            labelFreeAreaSizeValue2.Text = labelFreeAreaSizeValue1.Text;
            labelFormatsValue.Text = _settingInfo.mediaFormatsString;
            labelTransAlbumArtValue.Text = _settingInfo.transImage;
            this.SetModelInfo();
        }

        /// <summary>モデル情報の設定</summary>
        private void SetModelInfo()
        {
        }

        /// <summary>ウィザードウィンドウとボタンの有効化</summary>
        private void ButtonEnabled()
        {
            // Page 0 shows Next and hides Complete; any other page does the reverse. TabStop
            // follows visibility so hidden buttons are skipped by Tab.
            if (this.tabControlWizard.SelectedIndex.Equals(0))
            {
                buttonBack.Enabled = false;
                buttonNext.Enabled = true;
                buttonNext.Visible = true;
                buttonNext.TabStop = true;
                buttonComplite.Enabled = false;
                buttonComplite.Visible = false;
                buttonComplite.TabStop = false;
                // The header text is taken from a hidden label in panel1 that holds the
                // page-specific wording.
                labelWizardMessage.Text = labelInputTagerInformation.Text;
                pictureBoxSysIcon.Image = SystemIcons.Information.ToBitmap();
                textBoxTargetName.Focus();
            }
            else
            {
                buttonBack.Enabled = true;
                buttonNext.Enabled = false;
                buttonNext.Visible = false;
                buttonNext.TabStop = false;

                // ボタン位置調整
                this.buttonComplite.Bounds = this.buttonNext.Bounds;

                buttonComplite.Enabled = true;
                buttonComplite.Visible = true;
                buttonComplite.TabStop = true;
                labelWizardMessage.Text = labelConfirmContents.Text;
                pictureBoxSysIcon.Image = SystemIcons.Question.ToBitmap();
                buttonComplite.Focus();
            }
        }

        /// <summary>
        /// Indexes _models with _selectedIndex, so at least one model must exist before the form
        /// loads.
        /// </summary>
        private void TargetInitWizardForm_Load(object sender, EventArgs e)
        {
            txtModelName.Text = this._models[this._selectedIndex].ModelName;
            this.labelModelNameValue.Text = this._models[this._selectedIndex].ModelName;
            this._settingInfo.modelName = this._models[this._selectedIndex].ModelName;
            this._settingInfo.modelType = this._models[this._selectedIndex].ModelType;

            // Forces page 0 and sets the matching button state, whatever tab was last shown in the
            // designer.
            this.tabControlWizard.SelectedIndex = 0;
            this.ButtonEnabled();
        }

        private void btnBrowseModels_Click(object sender, EventArgs e)
        {
            // The dialog is not disposed here; it opens with the current index selected.
            ModelBrowseForm dlg = new ModelBrowseForm(ModelBrowseForm.DeiveType.USB);
            dlg.SelectedModelIndex = this._selectedIndex;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this._selectedIndex = dlg.SelectedModelIndex;
                // A negative index means no model: both model texts show the not-specified string,
                // the info fields are cleared, and the return skips the array access.
                if (this._selectedIndex < 0)
                {
                    this.txtModelName.Text = Properties.Resources.String_ModelName_NotSpecified;
                    this.labelModelNameValue.Text = Properties.Resources.String_ModelName_NotSpecified;
                    this._settingInfo.modelName = "";
                    this._settingInfo.modelType = "";
                    return;
                }
                // The control texts and the info are updated together, so the confirmation page
                // and the result always agree.
                this.txtModelName.Text = this._models[this._selectedIndex].ModelName;
                this.labelModelNameValue.Text = this._models[this._selectedIndex].ModelName;
                this._settingInfo.modelName = this._models[this._selectedIndex].ModelName;
                this._settingInfo.modelType = this._models[this._selectedIndex].ModelType;
            }
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// Holds designer components that are released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>使用中のリソースをすべてクリーンアップします。</summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on explicit disposal, then lets the base form
            // free its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from localized resources. Cancel and Complete carry DialogResult
        /// Cancel and OK, which close the dialog when clicked. Tab pages are switched only from
        /// code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetInitWizardForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBoxTargetIcon1 = new System.Windows.Forms.PictureBox();
            this.labelTargetName = new System.Windows.Forms.Label();
            this.labelModelName = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnBrowseModels = new System.Windows.Forms.Button();
            this.buttonIconChange = new System.Windows.Forms.Button();
            this.labelFreeAreaSizeValue1 = new System.Windows.Forms.Label();
            this.labelTotalSizeValue1 = new System.Windows.Forms.Label();
            this.labelFreeAreaSize = new System.Windows.Forms.Label();
            this.labelTotalSize = new System.Windows.Forms.Label();
            this.txtModelName = new System.Windows.Forms.TextBox();
            this.textBoxTargetName = new System.Windows.Forms.TextBox();
            this.labelInputTagerInformation = new System.Windows.Forms.Label();
            this.labelTargetName2 = new System.Windows.Forms.Label();
            this.labelTransAlbumArtValue = new System.Windows.Forms.Label();
            this.labelTransAlbumArt = new System.Windows.Forms.Label();
            this.labelFormatsValue = new System.Windows.Forms.Label();
            this.labelFormats = new System.Windows.Forms.Label();
            this.labelModelNameValue = new System.Windows.Forms.Label();
            this.labelTargetNameValue = new System.Windows.Forms.Label();
            this.labelModelName2 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.labelFreeAreaSizeValue2 = new System.Windows.Forms.Label();
            this.labelTotalSizeValue2 = new System.Windows.Forms.Label();
            this.labelFreeAreaSize2 = new System.Windows.Forms.Label();
            this.labelTotalSize2 = new System.Windows.Forms.Label();
            this.labelConfirmContents = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.pictureBoxTargetIcon2 = new System.Windows.Forms.PictureBox();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonComplite = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxSysIcon = new System.Windows.Forms.PictureBox();
            this.labelWizardMessage = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.page1 = new System.Windows.Forms.Panel();
            this.page2 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.tabControlWizard = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetIcon1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetIcon2)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSysIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.page1.SuspendLayout();
            this.page2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.tabControlWizard.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBoxTargetIcon1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pictureBoxTargetIcon1
            // 
            this.pictureBoxTargetIcon1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.pictureBoxTargetIcon1, "pictureBoxTargetIcon1");
            this.pictureBoxTargetIcon1.Name = "pictureBoxTargetIcon1";
            this.pictureBoxTargetIcon1.TabStop = false;
            // 
            // labelTargetName
            // 
            resources.ApplyResources(this.labelTargetName, "labelTargetName");
            this.labelTargetName.Name = "labelTargetName";
            // 
            // labelModelName
            // 
            resources.ApplyResources(this.labelModelName, "labelModelName");
            this.labelModelName.Name = "labelModelName";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnBrowseModels
            // 
            resources.ApplyResources(this.btnBrowseModels, "btnBrowseModels");
            this.btnBrowseModels.Name = "btnBrowseModels";
            this.btnBrowseModels.UseVisualStyleBackColor = true;
            this.btnBrowseModels.Click += new System.EventHandler(this.btnBrowseModels_Click);
            // 
            // buttonIconChange
            // 
            resources.ApplyResources(this.buttonIconChange, "buttonIconChange");
            this.buttonIconChange.Name = "buttonIconChange";
            this.buttonIconChange.UseVisualStyleBackColor = true;
            this.buttonIconChange.Click += new System.EventHandler(this.buttonIconChange_Click);
            // 
            // labelFreeAreaSizeValue1
            // 
            resources.ApplyResources(this.labelFreeAreaSizeValue1, "labelFreeAreaSizeValue1");
            this.labelFreeAreaSizeValue1.Name = "labelFreeAreaSizeValue1";
            // 
            // labelTotalSizeValue1
            // 
            resources.ApplyResources(this.labelTotalSizeValue1, "labelTotalSizeValue1");
            this.labelTotalSizeValue1.Name = "labelTotalSizeValue1";
            // 
            // labelFreeAreaSize
            // 
            resources.ApplyResources(this.labelFreeAreaSize, "labelFreeAreaSize");
            this.labelFreeAreaSize.Name = "labelFreeAreaSize";
            // 
            // labelTotalSize
            // 
            resources.ApplyResources(this.labelTotalSize, "labelTotalSize");
            this.labelTotalSize.Name = "labelTotalSize";
            // 
            // txtModelName
            // 
            resources.ApplyResources(this.txtModelName, "txtModelName");
            this.txtModelName.Name = "txtModelName";
            this.txtModelName.ReadOnly = true;
            // 
            // textBoxTargetName
            // 
            resources.ApplyResources(this.textBoxTargetName, "textBoxTargetName");
            this.textBoxTargetName.Name = "textBoxTargetName";
            // 
            // labelInputTagerInformation
            // 
            resources.ApplyResources(this.labelInputTagerInformation, "labelInputTagerInformation");
            this.labelInputTagerInformation.Name = "labelInputTagerInformation";
            // 
            // labelTargetName2
            // 
            resources.ApplyResources(this.labelTargetName2, "labelTargetName2");
            this.labelTargetName2.Name = "labelTargetName2";
            // 
            // labelTransAlbumArtValue
            // 
            resources.ApplyResources(this.labelTransAlbumArtValue, "labelTransAlbumArtValue");
            this.labelTransAlbumArtValue.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelTransAlbumArtValue.Name = "labelTransAlbumArtValue";
            // 
            // labelTransAlbumArt
            // 
            resources.ApplyResources(this.labelTransAlbumArt, "labelTransAlbumArt");
            this.labelTransAlbumArt.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelTransAlbumArt.Name = "labelTransAlbumArt";
            // 
            // labelFormatsValue
            // 
            resources.ApplyResources(this.labelFormatsValue, "labelFormatsValue");
            this.labelFormatsValue.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelFormatsValue.Name = "labelFormatsValue";
            // 
            // labelFormats
            // 
            resources.ApplyResources(this.labelFormats, "labelFormats");
            this.labelFormats.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelFormats.Name = "labelFormats";
            // 
            // labelModelNameValue
            // 
            resources.ApplyResources(this.labelModelNameValue, "labelModelNameValue");
            this.labelModelNameValue.Name = "labelModelNameValue";
            // 
            // labelTargetNameValue
            // 
            resources.ApplyResources(this.labelTargetNameValue, "labelTargetNameValue");
            this.labelTargetNameValue.Name = "labelTargetNameValue";
            // 
            // labelModelName2
            // 
            resources.ApplyResources(this.labelModelName2, "labelModelName2");
            this.labelModelName2.Name = "labelModelName2";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // labelFreeAreaSizeValue2
            // 
            resources.ApplyResources(this.labelFreeAreaSizeValue2, "labelFreeAreaSizeValue2");
            this.labelFreeAreaSizeValue2.Name = "labelFreeAreaSizeValue2";
            // 
            // labelTotalSizeValue2
            // 
            resources.ApplyResources(this.labelTotalSizeValue2, "labelTotalSizeValue2");
            this.labelTotalSizeValue2.Name = "labelTotalSizeValue2";
            // 
            // labelFreeAreaSize2
            // 
            resources.ApplyResources(this.labelFreeAreaSize2, "labelFreeAreaSize2");
            this.labelFreeAreaSize2.Name = "labelFreeAreaSize2";
            // 
            // labelTotalSize2
            // 
            resources.ApplyResources(this.labelTotalSize2, "labelTotalSize2");
            this.labelTotalSize2.Name = "labelTotalSize2";
            // 
            // labelConfirmContents
            // 
            resources.ApplyResources(this.labelConfirmContents, "labelConfirmContents");
            this.labelConfirmContents.Name = "labelConfirmContents";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.pictureBoxTargetIcon2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // pictureBoxTargetIcon2
            // 
            resources.ApplyResources(this.pictureBoxTargetIcon2, "pictureBoxTargetIcon2");
            this.pictureBoxTargetIcon2.Name = "pictureBoxTargetIcon2";
            this.pictureBoxTargetIcon2.TabStop = false;
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonComplite
            // 
            resources.ApplyResources(this.buttonComplite, "buttonComplite");
            this.buttonComplite.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonComplite.Name = "buttonComplite";
            this.buttonComplite.UseVisualStyleBackColor = true;
            this.buttonComplite.Click += new System.EventHandler(this.buttonComplite_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pictureBoxSysIcon);
            this.panel1.Controls.Add(this.labelInputTagerInformation);
            this.panel1.Controls.Add(this.labelWizardMessage);
            this.panel1.Controls.Add(this.labelConfirmContents);
            this.panel1.Controls.Add(this.pictureBox3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBoxSysIcon
            // 
            resources.ApplyResources(this.pictureBoxSysIcon, "pictureBoxSysIcon");
            this.pictureBoxSysIcon.Name = "pictureBoxSysIcon";
            this.pictureBoxSysIcon.TabStop = false;
            // 
            // labelWizardMessage
            // 
            resources.ApplyResources(this.labelWizardMessage, "labelWizardMessage");
            this.labelWizardMessage.Name = "labelWizardMessage";
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // page1
            // 
            this.page1.Controls.Add(this.groupBox1);
            this.page1.Controls.Add(this.labelTargetName);
            this.page1.Controls.Add(this.textBoxTargetName);
            this.page1.Controls.Add(this.labelModelName);
            this.page1.Controls.Add(this.txtModelName);
            this.page1.Controls.Add(this.pictureBox1);
            this.page1.Controls.Add(this.labelTotalSize);
            this.page1.Controls.Add(this.btnBrowseModels);
            this.page1.Controls.Add(this.labelFreeAreaSize);
            this.page1.Controls.Add(this.buttonIconChange);
            this.page1.Controls.Add(this.labelTotalSizeValue1);
            this.page1.Controls.Add(this.labelFreeAreaSizeValue1);
            resources.ApplyResources(this.page1, "page1");
            this.page1.Name = "page1";
            // 
            // page2
            // 
            this.page2.Controls.Add(this.labelTargetName2);
            this.page2.Controls.Add(this.groupBox2);
            this.page2.Controls.Add(this.labelTransAlbumArtValue);
            this.page2.Controls.Add(this.labelTransAlbumArt);
            this.page2.Controls.Add(this.labelTotalSize2);
            this.page2.Controls.Add(this.labelFormatsValue);
            this.page2.Controls.Add(this.labelFreeAreaSize2);
            this.page2.Controls.Add(this.labelFormats);
            this.page2.Controls.Add(this.labelTotalSizeValue2);
            this.page2.Controls.Add(this.labelModelNameValue);
            this.page2.Controls.Add(this.labelFreeAreaSizeValue2);
            this.page2.Controls.Add(this.labelTargetNameValue);
            this.page2.Controls.Add(this.pictureBox2);
            this.page2.Controls.Add(this.labelModelName2);
            resources.ApplyResources(this.page2, "page2");
            this.page2.Name = "page2";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonComplite);
            this.panel2.Controls.Add(this.buttonBack);
            this.panel2.Controls.Add(this.buttonNext);
            this.panel2.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.tabControlWizard);
            resources.ApplyResources(this.panelMiddle, "panelMiddle");
            this.panelMiddle.Name = "panelMiddle";
            // 
            // tabControlWizard
            // 
            this.tabControlWizard.Controls.Add(this.tabPage1);
            this.tabControlWizard.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControlWizard, "tabControlWizard");
            this.tabControlWizard.Name = "tabControlWizard";
            this.tabControlWizard.SelectedIndex = 0;
            this.tabControlWizard.TabStop = false;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.page1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.page2);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            // 
            // TargetInitWizardForm
            // 
            this.AcceptButton = this.buttonComplite;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TargetInitWizardForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.TargetInitWizardForm_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetIcon1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetIcon2)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSysIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.page1.ResumeLayout(false);
            this.page1.PerformLayout();
            this.page2.ResumeLayout(false);
            this.page2.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.tabControlWizard.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Designer-created controls; page1 holds the input controls and page2 the confirmation
        /// labels.
        /// </summary>
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonComplite;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBoxTargetIcon1;
        private System.Windows.Forms.Label labelTargetName;
        private System.Windows.Forms.Label labelModelName;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonIconChange;
        private System.Windows.Forms.Label labelFreeAreaSizeValue1;
        private System.Windows.Forms.Label labelTotalSizeValue1;
        private System.Windows.Forms.Label labelFreeAreaSize;
        private System.Windows.Forms.Label labelTotalSize;
        private System.Windows.Forms.TextBox textBoxTargetName;
        private System.Windows.Forms.Label labelTargetName2;
        private System.Windows.Forms.Label labelTransAlbumArtValue;
        private System.Windows.Forms.Label labelTransAlbumArt;
        private System.Windows.Forms.Label labelFormatsValue;
        private System.Windows.Forms.Label labelFormats;
        private System.Windows.Forms.Label labelModelNameValue;
        private System.Windows.Forms.Label labelTargetNameValue;
        private System.Windows.Forms.Label labelModelName2;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label labelFreeAreaSizeValue2;
        private System.Windows.Forms.Label labelTotalSizeValue2;
        private System.Windows.Forms.Label labelFreeAreaSize2;
        private System.Windows.Forms.Label labelTotalSize2;
        private System.Windows.Forms.Label labelConfirmContents;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PictureBox pictureBoxTargetIcon2;
        private System.Windows.Forms.Label labelInputTagerInformation;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label labelWizardMessage;
        private System.Windows.Forms.PictureBox pictureBoxSysIcon;
        private System.Windows.Forms.Button btnBrowseModels;
        private System.Windows.Forms.TextBox txtModelName;
        private System.Windows.Forms.Panel page1;
        private System.Windows.Forms.Panel page2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.TabControl tabControlWizard;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;

        #endregion
    }
}

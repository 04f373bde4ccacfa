/*
 * Asks at startup whether to import the music files on the disk, and which of four file types to
 * import. The constructor loads the saved type flags into the checkboxes. It also fills the
 * message with the music folder's display name, or the documents folder's name when that is empty.
 * Each checkbox change re-runs the check that enables Yes only while some type is ticked. Yes
 * writes the four flags back through the same settings accessor, and the buttons' DialogResult
 * values become the ShowDialog result, Yes or No. Enter maps to Yes and Esc to No.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Zalnodor.DataManager;
using Zalnodor.Utility;


namespace Zalnodor
{
    /// <summary>
    /// 起動時にHDD内の楽曲ファイルを取り込むか問い合わせを行うためのダイアログ
    /// </summary>
    public class ConfirmStartupFileImportForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Used both to load the saved checkbox states and, on Yes, to store the chosen types.
        /// </summary>
        private UserSettingAccesser _userSetting;

        #region private パーツ(デザイナ生成のコード)
        private Button buttonYes;
        private Button buttonNo;
        private PictureBox pictureBoxSysIcon;
        private Label labelMessage;
        private GroupBox groupBoxImportFileType;
        private Label labelFileTypeAACDescription;
        private Label labelFileTypeDescription;
        private Label labelFileTypeWMADescription;
        private Label labelFileTypeMP3Description;
        private CheckBox checkBoxFileTypeWAV;
        private CheckBox checkBoxFileTypeMP3;
        private CheckBox checkBoxFileTypeM4A;
        private CheckBox checkBoxFileTypeWMA;
        #endregion

        /// <summary>
        /// The designer container is disposed only when disposing is true; the base call runs in
        /// both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfirmStartupFileImportForm));
            this.buttonYes = new System.Windows.Forms.Button();
            this.buttonNo = new System.Windows.Forms.Button();
            this.pictureBoxSysIcon = new System.Windows.Forms.PictureBox();
            this.labelMessage = new System.Windows.Forms.Label();
            this.groupBoxImportFileType = new System.Windows.Forms.GroupBox();
            this.labelFileTypeAACDescription = new System.Windows.Forms.Label();
            this.labelFileTypeDescription = new System.Windows.Forms.Label();
            this.labelFileTypeWMADescription = new System.Windows.Forms.Label();
            this.labelFileTypeMP3Description = new System.Windows.Forms.Label();
            this.checkBoxFileTypeWAV = new System.Windows.Forms.CheckBox();
            this.checkBoxFileTypeMP3 = new System.Windows.Forms.CheckBox();
            this.checkBoxFileTypeM4A = new System.Windows.Forms.CheckBox();
            this.checkBoxFileTypeWMA = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSysIcon)).BeginInit();
            this.groupBoxImportFileType.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonYes
            // 
            this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.buttonYes, "buttonYes");
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // buttonNo
            // 
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.buttonNo, "buttonNo");
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.UseVisualStyleBackColor = true;
            // 
            // pictureBoxSysIcon
            // 
            resources.ApplyResources(this.pictureBoxSysIcon, "pictureBoxSysIcon");
            this.pictureBoxSysIcon.Name = "pictureBoxSysIcon";
            this.pictureBoxSysIcon.TabStop = false;
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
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
            // ConfirmStartupFileImportForm
            // 
            this.AcceptButton = this.buttonYes;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonNo;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxImportFileType);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.pictureBoxSysIcon);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.buttonYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmStartupFileImportForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSysIcon)).EndInit();
            this.groupBoxImportFileType.ResumeLayout(false);
            this.groupBoxImportFileType.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// userSetting is dereferenced directly for the load, so it must not be null.
        /// </summary>
        public ConfirmStartupFileImportForm(UserSettingAccesser userSetting)
        {
            // This must run first, since it creates the checkboxes and wires their CheckedChanged
            // handlers that the loading below relies on.
            this.InitializeComponent();

            // ファイルタイプ情報の保存用
            this._userSetting = userSetting;

            //
            // システムアイコン
            //
            this.Text = this.ProductName;
            this.pictureBoxSysIcon.Image = SystemIcons.Question.ToBitmap();
                       
            // ファイルタイプの表示データ取得
            UserSettingEnableFileType ret = userSetting.LoadFileSettingInfo();

            // ファイルタイプ
            this.checkBoxFileTypeMP3.Checked = ret.EnableMP3;
            // Setting Checked raises CheckedChanged only when the value differs from the current
            // one, so some loads may fire no event.
            this.checkBoxFileTypeWMA.Checked = ret.EnableWMA;
            this.checkBoxFileTypeWAV.Checked = ret.EnableWAV;
            this.checkBoxFileTypeM4A.Checked = ret.EnabelM4A;

            //
            // メッセージ情報
            //
            string folderName = ShellFolderUtility.GetDisplayNameOfSpecialFolder(ShellFolderUtility.SpecialFolderType.MyMusic);
            // If the music folder has no display name, the personal folder's name is shown in the
            // message instead.
            if (String.IsNullOrEmpty(folderName))
            {
                    folderName = ShellFolderUtility.GetDisplayNameOfSpecialFolder(ShellFolderUtility.SpecialFolderType.MyDocument);
            }
            // The folder name fills the resource format string; if both folder lookups return
            // empty, the message shows an empty name.
            this.labelMessage.Text = String.Format(Zalnodor.Properties.Resources.String_Confirm_ScanHDDSong, folderName);            

            // If every saved type is off, no CheckedChanged fires while loading, so without this
            // call Yes would stay enabled with nothing selected.
            OkButtonEnabled();
        }

        #region フォーム操作
        /// <summary>
        /// 「はい」押下
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void buttonYes_Click(object sender, EventArgs e)
        {
            // 初回起動HDD音楽ファイル取り込みのファイルタイプ情報を保存
            UserSettingEnableFileType fileType = new UserSettingEnableFileType();
            // The Click handler runs before the dialog closes with Yes, so the save is done by the
            // time ShowDialog returns.
            fileType.EnableMP3 = this.checkBoxFileTypeMP3.Checked;
            fileType.EnableWMA = this.checkBoxFileTypeWMA.Checked;
            fileType.EnableWAV = this.checkBoxFileTypeWAV.Checked;
            fileType.EnabelM4A = this.checkBoxFileTypeM4A.Checked;
            // The types are saved only on Yes; No or Esc closes the dialog and leaves the stored
            // settings unchanged.
            _userSetting.SaveFileSettingInfo(fileType);
        }

        /// <summary>
        /// ファイルタイプ変化
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void checkBoxFileType_CheckedChanged(object sender, EventArgs e)
        {
            // All four checkboxes share this handler, and it also fires while the constructor
            // loads the saved states.
            OkButtonEnabled();
        }

        /// <summary>
        /// Yes is enabled only while at least one file type is checked.
        /// </summary>
        private void OkButtonEnabled()
        {
            // For example, only WAV ticked gives true, while none ticked leaves false and disables
            // Yes.
            bool Enable = false;
            if (this.checkBoxFileTypeMP3.Checked) Enable = true;
            if (this.checkBoxFileTypeWMA.Checked) Enable = true;
            if (this.checkBoxFileTypeWAV.Checked) Enable = true;
            if (this.checkBoxFileTypeM4A.Checked) Enable = true;

            this.buttonYes.Enabled = Enable;
        }

        #endregion
    }

}

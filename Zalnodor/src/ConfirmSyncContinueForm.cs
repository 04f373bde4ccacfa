/*
 * Warning dialog with a fixed message; Yes and No set DialogResult and close the modal form, Enter
 * picks Yes and Escape picks No.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnodor
{
    /// <summary>
    /// クロスフェードできないプレイリスト（制限時間超過、QuickTime の無い AAC 曲）があるときに同期を続けるかの確認ダイアログ。
    /// はい = DialogResult.Yes。
    /// </summary>
    public class ConfirmSyncContinueForm : Form
    {
        private PictureBox pictureBoxSysIcon;
        private Label labelMessage;
        private Button buttonYes;
        private Button buttonNo;

        public ConfirmSyncContinueForm()
        {
            InitializeComponent();
            this.Text = Zalnodor.DataManager.AssemblyInfoAccesser.ProductName;
            // The title comes from the product name.
            this.pictureBoxSysIcon.Image = SystemIcons.Warning.ToBitmap();
        }

        private void InitializeComponent()
        {
            this.pictureBoxSysIcon = new PictureBox();
            this.labelMessage = new Label();
            this.buttonYes = new Button();
            this.buttonNo = new Button();
            this.SuspendLayout();
            this.pictureBoxSysIcon.Location = new Point(12, 12);
            this.pictureBoxSysIcon.Size = new Size(32, 32);
            this.labelMessage.Location = new Point(56, 12);
            this.labelMessage.Size = new Size(360, 64);
            this.labelMessage.Text = "Some playlists cannot be crossfaded (total time over the limit, or AAC songs without QuickTime). They will be transferred without crossfade. Continue the sync?";
            this.buttonYes.DialogResult = DialogResult.Yes;
            this.buttonYes.Location = new Point(244, 88);
            this.buttonYes.Size = new Size(80, 26);
            this.buttonYes.TabIndex = 0;
            this.buttonYes.Text = "Yes";
            this.buttonNo.DialogResult = DialogResult.No;
            this.buttonNo.Location = new Point(336, 88);
            this.buttonNo.Size = new Size(80, 26);
            this.buttonNo.TabIndex = 1;
            this.buttonNo.Text = "No";
            this.AcceptButton = this.buttonYes;
            this.CancelButton = this.buttonNo;
            this.ClientSize = new Size(430, 126);
            this.Controls.Add(this.pictureBoxSysIcon);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ConfirmSyncContinueForm";
            this.ResumeLayout(false);
        }
    }
}

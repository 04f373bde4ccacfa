/*
 * Modal yes/no dialog that shows a description and a read-only file path. The caller sets
 * Description and FilePath, then reads the answer from ShowDialog, because each button's
 * DialogResult closes the form. Enter answers Yes and Escape answers No.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnodor
{
    /// <summary>
    /// 取り込み済みの曲の情報を上書きするかの確認ダイアログ。はい = DialogResult.Yes、いいえ = DialogResult.No。
    /// </summary>
    public class ConfirmImportFileOverwriteForm : Form
    {
        private PictureBox pictureBoxSysIcon;
        private Label labelDescription;
        private TextBox textBoxFilePath;
        private Button buttonYes;
        private Button buttonNo;

        public ConfirmImportFileOverwriteForm()
        {
            InitializeComponent();
            this.Text = Zalnodor.DataManager.AssemblyInfoAccesser.ProductName;
            // Closing the form with the title-bar button gives DialogResult.Cancel, not No.
            this.pictureBoxSysIcon.Image = SystemIcons.Question.ToBitmap();
        }

        /// <summary>説明文</summary>
        public string Description
        {
            set { this.labelDescription.Text = value; }
        }

        /// <summary>対象ファイルのパス</summary>
        public string FilePath
        {
            set { this.textBoxFilePath.Text = value; }
        }

        private void InitializeComponent()
        {
            this.pictureBoxSysIcon = new PictureBox();
            this.labelDescription = new Label();
            this.textBoxFilePath = new TextBox();
            this.buttonYes = new Button();
            this.buttonNo = new Button();
            this.SuspendLayout();
            this.pictureBoxSysIcon.Location = new Point(12, 12);
            this.pictureBoxSysIcon.Size = new Size(32, 32);
            this.labelDescription.Location = new Point(56, 12);
            this.labelDescription.Size = new Size(380, 40);
            this.textBoxFilePath.Location = new Point(56, 60);
            this.textBoxFilePath.Size = new Size(380, 20);
            this.textBoxFilePath.ReadOnly = true;
            this.textBoxFilePath.TabIndex = 2;
            this.buttonYes.DialogResult = DialogResult.Yes;
            this.buttonYes.Location = new Point(264, 96);
            this.buttonYes.Size = new Size(80, 26);
            this.buttonYes.TabIndex = 0;
            this.buttonYes.Text = "Yes";
            this.buttonNo.DialogResult = DialogResult.No;
            this.buttonNo.Location = new Point(356, 96);
            this.buttonNo.Size = new Size(80, 26);
            this.buttonNo.TabIndex = 1;
            this.buttonNo.Text = "No";
            this.AcceptButton = this.buttonYes;
            this.CancelButton = this.buttonNo;
            this.ClientSize = new Size(450, 134);
            this.Controls.Add(this.pictureBoxSysIcon);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxFilePath);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ConfirmImportFileOverwriteForm";
            this.ResumeLayout(false);
        }
    }
}

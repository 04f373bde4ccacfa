/*
 * Retry/ignore/abort dialog for a failed write during sync. The constructor fills in the reason
 * and file path and tags each button with its ConfirmDialogResult. The shared click handler stores
 * the clicked button's tag and closes the form. Callers read ConfirmWriteErrorDialogResult
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalnodor.Common;

namespace Zalnodor
{
    /// <summary>
    /// 同期中の書き込みエラーの確認ダイアログ（再試行／無視／中止）。
    /// </summary>
    public class ConfirmSyncFileWriteErrorForm : Form
    {
        private PictureBox pictureBoxSysIcon;
        private Label labelReason;
        private TextBox textBoxFilePath;
        private Button buttonRetry;
        private Button buttonIgnore;
        private Button buttonAbort;
        /// <summary>
        /// The field starts as Abort, so closing by the title bar counts as abort.
        /// </summary>
        private ConfirmDialogResult _result = ConfirmDialogResult.Abort;

        /// <param name="reason">エラーの理由</param>
        /// <param name="errorFile">書き込めなかったファイル</param>
        public ConfirmSyncFileWriteErrorForm(string reason, string errorFile)
        {
            InitializeComponent();
            this.Text = Zalnodor.DataManager.AssemblyInfoAccesser.ProductName;
            this.pictureBoxSysIcon.Image = SystemIcons.Warning.ToBitmap();
            this.labelReason.Text = reason;
            this.textBoxFilePath.Text = errorFile;
            // button_Click unboxes these tags, so each of the three buttons needs one.
            this.buttonRetry.Tag = ConfirmDialogResult.Retry;
            this.buttonIgnore.Tag = ConfirmDialogResult.Ignore;
            this.buttonAbort.Tag = ConfirmDialogResult.Abort;
        }

        /// <summary>
        /// 選ばれた答え（閉じるボタンは中止）
        /// </summary>
        public ConfirmDialogResult ConfirmWriteErrorDialogResult
        {
            get { return _result; }
        }

        private void button_Click(object sender, EventArgs e)
        {
            _result = (ConfirmDialogResult)((Button)sender).Tag;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.pictureBoxSysIcon = new PictureBox();
            this.labelReason = new Label();
            this.textBoxFilePath = new TextBox();
            this.buttonRetry = new Button();
            this.buttonIgnore = new Button();
            this.buttonAbort = new Button();
            this.SuspendLayout();
            this.pictureBoxSysIcon.Location = new Point(12, 12);
            this.pictureBoxSysIcon.Size = new Size(32, 32);
            this.labelReason.Location = new Point(56, 12);
            this.labelReason.Size = new Size(380, 56);
            this.textBoxFilePath.Location = new Point(56, 76);
            this.textBoxFilePath.Size = new Size(380, 20);
            this.textBoxFilePath.ReadOnly = true;
            this.textBoxFilePath.TabIndex = 3;
            Button[] buttons = new Button[] { this.buttonRetry, this.buttonIgnore, this.buttonAbort };
            string[] texts = new string[] { "Retry", "Ignore", "Abort" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(172 + i * 92, 110);
                buttons[i].Size = new Size(80, 26);
                buttons[i].TabIndex = i;
                buttons[i].Text = texts[i];
                buttons[i].Click += new EventHandler(this.button_Click);
                this.Controls.Add(buttons[i]);
            }
            this.AcceptButton = this.buttonRetry;
            this.ClientSize = new Size(450, 148);
            this.Controls.Add(this.pictureBoxSysIcon);
            this.Controls.Add(this.labelReason);
            this.Controls.Add(this.textBoxFilePath);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ConfirmSyncFileWriteErrorForm";
            this.ResumeLayout(false);
        }
    }
}

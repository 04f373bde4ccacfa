/*
 * Five-answer overwrite dialog. The constructor fills in the message and path and tags each button
 * with its ConfirmDialogResult. One shared click handler copies the clicked button's tag into
 * _result and closes the form. Callers read ConfirmOverwriteDialogResult after the dialog closes,
 * not the form's DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalnodor.Common;

namespace Zalnodor
{
    /// <summary>
    /// 同期時に転送済みのファイルを上書きするかの確認ダイアログ（はい／すべてはい／いいえ／すべていいえ／キャンセル）。
    /// </summary>
    public class ConfirmOverwiteForm : Form
    {
        private PictureBox pictureBoxSysIcon;
        private Label labelMessage;
        private TextBox textBoxFilePath;
        private Button buttonYes;
        private Button buttonAllYes;
        private Button buttonNo;
        private Button buttonAllNo;
        private Button buttonCancel;
        /// <summary>
        /// The field starts as Cancel, so closing the window any way other than a button leaves
        /// Cancel.
        /// </summary>
        private ConfirmDialogResult _result = ConfirmDialogResult.Cancel;

        /// <param name="message">メッセージ</param>
        /// <param name="filePath">対象ファイル</param>
        public ConfirmOverwiteForm(string message, string filePath)
        {
            InitializeComponent();
            this.Text = Zalnodor.DataManager.AssemblyInfoAccesser.ProductName;
            this.pictureBoxSysIcon.Image = SystemIcons.Question.ToBitmap();
            this.labelMessage.Text = message;
            this.textBoxFilePath.Text = filePath;
            // These tags must be set before any click, because button_Click unboxes Tag and a
            // button without a tag would throw.
            this.buttonYes.Tag = ConfirmDialogResult.Yes;
            this.buttonAllYes.Tag = ConfirmDialogResult.AllYes;
            this.buttonNo.Tag = ConfirmDialogResult.No;
            this.buttonAllNo.Tag = ConfirmDialogResult.AllNo;
            this.buttonCancel.Tag = ConfirmDialogResult.Cancel;
        }

        /// <summary>
        /// 選ばれた答え（閉じるボタンはキャンセル）
        /// </summary>
        public ConfirmDialogResult ConfirmOverwriteDialogResult
        {
            get { return _result; }
        }

        private void button_Click(object sender, EventArgs e)
        {
            _result = (ConfirmDialogResult)((Button)sender).Tag;
            this.Close();
        }

        /// <summary>
        /// All five buttons are laid out 94 pixels apart in one row and wired to button_Click here.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxSysIcon = new PictureBox();
            this.labelMessage = new Label();
            this.textBoxFilePath = new TextBox();
            this.buttonYes = new Button();
            this.buttonAllYes = new Button();
            this.buttonNo = new Button();
            this.buttonAllNo = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.pictureBoxSysIcon.Location = new Point(12, 12);
            this.pictureBoxSysIcon.Size = new Size(32, 32);
            this.labelMessage.Location = new Point(56, 12);
            this.labelMessage.Size = new Size(420, 40);
            this.textBoxFilePath.Location = new Point(56, 60);
            this.textBoxFilePath.Size = new Size(420, 20);
            this.textBoxFilePath.ReadOnly = true;
            this.textBoxFilePath.TabIndex = 5;
            Button[] buttons = new Button[] { this.buttonYes, this.buttonAllYes, this.buttonNo, this.buttonAllNo, this.buttonCancel };
            string[] texts = new string[] { "Yes", "Yes to all", "No", "No to all", "Cancel" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(12 + i * 94, 96);
                buttons[i].Size = new Size(88, 26);
                buttons[i].TabIndex = i;
                buttons[i].Text = texts[i];
                buttons[i].Click += new EventHandler(this.button_Click);
                this.Controls.Add(buttons[i]);
            }
            this.AcceptButton = this.buttonYes;
            this.ClientSize = new Size(490, 134);
            this.Controls.Add(this.pictureBoxSysIcon);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.textBoxFilePath);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ConfirmOverwiteForm";
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows an information notice with a system icon, a message and a don't-show-again check box. The
 * dialog result tells the caller whether that box was ticked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnodor
{
    /// <summary>
    /// QuickTime が無いことの通知。「次回から表示しない」をチェックして閉じると DialogResult.OK を返す。
    /// </summary>
    public class QuickTimeNotInstalledForm : Form
    {
        private PictureBox pictureBoxSysIcon;
        private Label labelMessage;
        private CheckBox checkBoxNotDisplay;
        private Button buttonOk;

        public QuickTimeNotInstalledForm()
        {
            InitializeComponent();
            this.Text = Zalnodor.DataManager.AssemblyInfoAccesser.ProductName;
            this.pictureBoxSysIcon.Image = SystemIcons.Information.ToBitmap();
            this.labelMessage.Text = Properties.Resources.String_NoSoftware_QuickTimeNotIstalled;
            this.checkBoxNotDisplay.Text = Properties.Resources.Strig_NotDisplayedMessageIfCeck;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog. OK means ticked and Cancel means not
            // ticked, and Enter gives the same result through AcceptButton.
            this.DialogResult = this.checkBoxNotDisplay.Checked ? DialogResult.OK : DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.pictureBoxSysIcon = new PictureBox();
            this.labelMessage = new Label();
            this.checkBoxNotDisplay = new CheckBox();
            this.buttonOk = new Button();
            this.SuspendLayout();
            this.pictureBoxSysIcon.Location = new Point(12, 12);
            this.pictureBoxSysIcon.Size = new Size(32, 32);
            this.labelMessage.Location = new Point(56, 12);
            this.labelMessage.Size = new Size(320, 60);
            this.checkBoxNotDisplay.Location = new Point(56, 80);
            this.checkBoxNotDisplay.Size = new Size(320, 22);
            this.checkBoxNotDisplay.TabIndex = 1;
            this.buttonOk.Location = new Point(296, 112);
            this.buttonOk.Size = new Size(80, 26);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new Size(390, 150);
            this.Controls.Add(this.pictureBoxSysIcon);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.checkBoxNotDisplay);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "QuickTimeNotInstalledForm";
            this.ResumeLayout(false);
        }
    }
}

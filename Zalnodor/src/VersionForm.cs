using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnodor
{
    /// <summary>
    /// バージョン情報ダイアログ（製品名、バージョン、著作権）
    /// </summary>
    public class VersionForm : Form
    {
        private Label labelProductName;
        private Label labelVersion;
        private Label labelCopyright;
        private Button buttonOk;

        public VersionForm(string productName, string version, string copyright)
        {
            InitializeComponent();
            this.Text = productName;
            this.labelProductName.Text = productName;
            // Only the version gets a prefix; the other strings are shown as passed.
            this.labelVersion.Text = "Version " + version;
            this.labelCopyright.Text = copyright;
        }

        private void InitializeComponent()
        {
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelCopyright = new Label();
            this.buttonOk = new Button();
            this.SuspendLayout();
            this.labelProductName.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.labelProductName.Location = new Point(16, 16);
            this.labelProductName.Size = new Size(320, 24);
            this.labelVersion.Location = new Point(16, 48);
            this.labelVersion.Size = new Size(320, 20);
            this.labelCopyright.Location = new Point(16, 72);
            this.labelCopyright.Size = new Size(320, 20);
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(256, 104);
            this.buttonOk.Size = new Size(80, 26);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonOk;
            this.ClientSize = new Size(352, 142);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "VersionForm";
            this.ResumeLayout(false);
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnodor
{
    /// <summary>
    /// 起動中に表示するスプラッシュ画面（製品名、バージョン、著作権）
    /// </summary>
    public class SplashScreenForm : Form
    {
        private Label labelProductName;
        private Label labelVersion;
        private Label labelCopyright;

        public SplashScreenForm(string productName, string version, string copyright)
        {
            // The labels are created in InitializeComponent, so the texts can only be set after it
            // has run.
            InitializeComponent();
            this.labelProductName.Text = productName;
            this.labelVersion.Text = version;
            this.labelCopyright.Text = copyright;
        }

        private void InitializeComponent()
        {
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelCopyright = new Label();
            this.SuspendLayout();
            this.labelProductName.Font = new Font(this.Font.FontFamily, 18F, FontStyle.Bold);
            this.labelProductName.Location = new Point(20, 30);
            this.labelProductName.Size = new Size(360, 40);
            this.labelVersion.Location = new Point(20, 80);
            this.labelVersion.Size = new Size(360, 20);
            this.labelCopyright.Location = new Point(20, 110);
            this.labelCopyright.Size = new Size(360, 20);
            this.ClientSize = new Size(400, 160);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.White;
            this.Name = "SplashScreenForm";
            this.ResumeLayout(false);
        }
    }
}

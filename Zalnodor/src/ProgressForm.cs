/*
 * Shows a label, a progress bar and a Cancel button, all public fields for the caller to drive,
 * and runs a given delegate on a new thread.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Zalnodor
{
    /// <summary>
    /// 時間のかかる処理（データベースのクリーンアップ）の進行中表示ダイアログ
    /// </summary>
    public class ProgressForm : Form
    {
        public Label filePathLabel;
        public ProgressBar fileImportProgressBar;
        public Button cancelButton;

        public ProgressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// クリーンアップ処理を別スレッドで開始する
        /// </summary>
        /// <param name="method">別スレッドで実行する処理</param>
        public void BeginCleanupDatabaseMethod(MethodInvoker method)
        {
            Thread thread = new Thread(new ThreadStart(method));
            // As a background thread it does not keep the process alive on exit.
            thread.IsBackground = true;
            thread.Start();
        }

        private void InitializeComponent()
        {
            this.filePathLabel = new Label();
            this.fileImportProgressBar = new ProgressBar();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.filePathLabel.Location = new Point(12, 12);
            this.filePathLabel.Size = new Size(376, 20);
            this.fileImportProgressBar.Location = new Point(12, 40);
            this.fileImportProgressBar.Size = new Size(376, 20);
            this.cancelButton.Location = new Point(308, 72);
            this.cancelButton.Size = new Size(80, 26);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Cancel";
            this.ClientSize = new Size(400, 110);
            this.Controls.Add(this.filePathLabel);
            this.Controls.Add(this.fileImportProgressBar);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ProgressForm";
            this.ResumeLayout(false);
        }
    }
}

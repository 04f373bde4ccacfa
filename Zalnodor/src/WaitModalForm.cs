/*
 * Shows a modal wait dialog whose label and marquee progress bar are exposed so the work delegates
 * can update them. The delegates run in the Shown handler, after the form is visible, and a null
 * delegate counts as success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnodor
{
    /// <summary>
    /// 処理中を表示するモーダルダイアログ。表示されたら PrepareMethod、DoWorkMethod の順に UI スレッドで実行する。
    /// どちらかが false を返すと DialogResult.Abort で閉じる。
    /// </summary>
    public class WaitModalForm : Form
    {
        private Label label;
        private ProgressBar progressBar;

        public WaitModalForm()
        {
            InitializeComponent();
            this.Shown += new EventHandler(WaitModalForm_Shown);
        }

        /// <summary>メッセージ</summary>
        public Label Label
        {
            get { return label; }
        }

        /// <summary>進行状況</summary>
        public ProgressBar ProgressBar
        {
            get { return progressBar; }
        }

        /// <summary>準備処理（false で中断）</summary>
        public Func<bool> PrepareMethod { get; set; }

        /// <summary>本処理（false で中断）</summary>
        public Func<bool> DoWorkMethod { get; set; }

        private void WaitModalForm_Shown(object sender, EventArgs e)
        {
            // Abort is set before returning, so a failed preparation both closes the dialog and
            // skips DoWorkMethod.
            if (PrepareMethod != null && !PrepareMethod())
            {
                this.DialogResult = DialogResult.Abort;
                return;
            }
            if (DoWorkMethod != null && !DoWorkMethod())
            {
                // Only a false return sets a result; on success DialogResult is left untouched.
                this.DialogResult = DialogResult.Abort;
            }
        }

        private void InitializeComponent()
        {
            this.label = new Label();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();
            this.label.Location = new Point(12, 12);
            this.label.Size = new Size(336, 20);
            this.progressBar.Location = new Point(12, 40);
            this.progressBar.Size = new Size(336, 20);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.ClientSize = new Size(360, 76);
            this.Controls.Add(this.label);
            this.Controls.Add(this.progressBar);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "WaitModalForm";
            this.ResumeLayout(false);
        }
    }
}

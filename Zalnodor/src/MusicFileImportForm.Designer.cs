namespace Zalnodor {
	partial class MusicFileImportForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MusicFileImportForm));
			this.filePathLabel = new System.Windows.Forms.Label();
			this.fileImportProgressBar = new System.Windows.Forms.ProgressBar();
			this.fileNumberLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.fileAccessBackgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// filePathLabel
			// 
			resources.ApplyResources(this.filePathLabel, "filePathLabel");
			this.filePathLabel.BackColor = System.Drawing.Color.Transparent;
			this.filePathLabel.MaximumSize = new System.Drawing.Size(400, 0);
			this.filePathLabel.Name = "filePathLabel";
			// 
			// fileImportProgressBar
			// 
			resources.ApplyResources(this.fileImportProgressBar, "fileImportProgressBar");
			this.fileImportProgressBar.MarqueeAnimationSpeed = 50;
			this.fileImportProgressBar.Name = "fileImportProgressBar";
			this.fileImportProgressBar.Step = 1;
			// 
			// fileNumberLabel
			// 
			resources.ApplyResources(this.fileNumberLabel, "fileNumberLabel");
			this.fileNumberLabel.BackColor = System.Drawing.Color.Transparent;
			this.fileNumberLabel.Name = "fileNumberLabel";
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.BackColor = System.Drawing.Color.Transparent;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = false;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// fileAccessBackgroundWorker
			// 
			this.fileAccessBackgroundWorker.WorkerReportsProgress = true;
			this.fileAccessBackgroundWorker.WorkerSupportsCancellation = true;
			// 
			// MusicFileImportForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.cancelButton;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.fileNumberLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.fileImportProgressBar);
			this.Controls.Add(this.filePathLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MusicFileImportForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.MusicFileImportForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label filePathLabel;
		private System.Windows.Forms.ProgressBar fileImportProgressBar;
		private System.Windows.Forms.Label fileNumberLabel;
		private System.Windows.Forms.Button cancelButton;
		private System.ComponentModel.BackgroundWorker fileAccessBackgroundWorker;
	}
}

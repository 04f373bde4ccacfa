namespace Zalnodor
{
    partial class TargetDeviceInfoForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetDeviceInfoForm));
            this.labelFolderPath = new System.Windows.Forms.Label();
            this.pictureBox_DeviceIcon = new System.Windows.Forms.PictureBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.textBox_FolderPath = new System.Windows.Forms.TextBox();
            this.labelTotalSizeValue = new System.Windows.Forms.Label();
            this.groupBoxDeviceInfo = new System.Windows.Forms.GroupBox();
            this.labelModelTypeValue = new System.Windows.Forms.Label();
            this.labelModelType = new System.Windows.Forms.Label();
            this.textBoxDeviceName = new System.Windows.Forms.TextBox();
            this.buttonChangeIcon = new System.Windows.Forms.Button();
            this.labelTotalSize = new System.Windows.Forms.Label();
            this.labelDeviceName = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_DeviceIcon)).BeginInit();
            this.groupBoxDeviceInfo.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.labelFolderPath, "labelFolderPath");
            this.labelFolderPath.Name = "labelFolderPath";
            resources.ApplyResources(this.pictureBox_DeviceIcon, "pictureBox_DeviceIcon");
            this.pictureBox_DeviceIcon.Name = "pictureBox_DeviceIcon";
            this.pictureBox_DeviceIcon.TabStop = false;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            resources.ApplyResources(this.textBox_FolderPath, "textBox_FolderPath");
            this.textBox_FolderPath.Name = "textBox_FolderPath";
            this.textBox_FolderPath.ReadOnly = true;
            resources.ApplyResources(this.labelTotalSizeValue, "labelTotalSizeValue");
            this.labelTotalSizeValue.Name = "labelTotalSizeValue";
            resources.ApplyResources(this.groupBoxDeviceInfo, "groupBoxDeviceInfo");
            this.groupBoxDeviceInfo.Controls.Add(this.labelModelTypeValue);
            this.groupBoxDeviceInfo.Controls.Add(this.labelModelType);
            this.groupBoxDeviceInfo.Controls.Add(this.textBoxDeviceName);
            this.groupBoxDeviceInfo.Controls.Add(this.buttonChangeIcon);
            this.groupBoxDeviceInfo.Controls.Add(this.textBox_FolderPath);
            this.groupBoxDeviceInfo.Controls.Add(this.labelFolderPath);
            this.groupBoxDeviceInfo.Controls.Add(this.pictureBox_DeviceIcon);
            this.groupBoxDeviceInfo.Controls.Add(this.labelTotalSizeValue);
            this.groupBoxDeviceInfo.Controls.Add(this.labelTotalSize);
            this.groupBoxDeviceInfo.Controls.Add(this.labelDeviceName);
            this.groupBoxDeviceInfo.Name = "groupBoxDeviceInfo";
            this.groupBoxDeviceInfo.TabStop = false;
            resources.ApplyResources(this.labelModelTypeValue, "labelModelTypeValue");
            this.labelModelTypeValue.Name = "labelModelTypeValue";
            resources.ApplyResources(this.labelModelType, "labelModelType");
            this.labelModelType.Name = "labelModelType";
            resources.ApplyResources(this.textBoxDeviceName, "textBoxDeviceName");
            this.textBoxDeviceName.Name = "textBoxDeviceName";
            resources.ApplyResources(this.buttonChangeIcon, "buttonChangeIcon");
            this.buttonChangeIcon.Name = "buttonChangeIcon";
            this.buttonChangeIcon.UseVisualStyleBackColor = true;
            this.buttonChangeIcon.Click += new System.EventHandler(this.buttonChangeIcon_Click);
            resources.ApplyResources(this.labelTotalSize, "labelTotalSize");
            this.labelTotalSize.Name = "labelTotalSize";
            resources.ApplyResources(this.labelDeviceName, "labelDeviceName");
            this.labelDeviceName.Name = "labelDeviceName";
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.AcceptButton = this.buttonOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupBoxDeviceInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TargetDeviceInfoForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_DeviceIcon)).EndInit();
            this.groupBoxDeviceInfo.ResumeLayout(false);
            this.groupBoxDeviceInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelFolderPath;
        private System.Windows.Forms.PictureBox pictureBox_DeviceIcon;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.TextBox textBox_FolderPath;
        private System.Windows.Forms.Label labelTotalSizeValue;
        private System.Windows.Forms.GroupBox groupBoxDeviceInfo;
        private System.Windows.Forms.Button buttonChangeIcon;
        private System.Windows.Forms.Label labelTotalSize;
        private System.Windows.Forms.Label labelDeviceName;
        private System.Windows.Forms.TextBox textBoxDeviceName;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelModelTypeValue;
        private System.Windows.Forms.Label labelModelType;

    }
}

namespace Zalnodor
{
    partial class CdrTargetInitWizardForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TabControl tabControlWizard;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;

        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ウィンドウ フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CdrTargetInitWizardForm));
            this.tabControlWizard = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.labelModelName = new System.Windows.Forms.Label();
            this.txtModelName = new System.Windows.Forms.TextBox();
            this.btnBrowseModels = new System.Windows.Forms.Button();
            this.buttonReferenceFolder = new System.Windows.Forms.Button();
            this.textBoxFolderPath = new System.Windows.Forms.TextBox();
            this.labelMegaBytes = new System.Windows.Forms.Label();
            this.ixdavoNumericTextBoxMediaSize = new Zalnodor.Controls.IxdavoNumericTextBox();
            this.groupBoxIcon = new System.Windows.Forms.GroupBox();
            this.pictureBoxTargetIcon1 = new System.Windows.Forms.PictureBox();
            this.labelTargetName = new System.Windows.Forms.Label();
            this.labelFolderName = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonIconChange = new System.Windows.Forms.Button();
            this.labelTotalSize = new System.Windows.Forms.Label();
            this.textBoxTargetName = new System.Windows.Forms.TextBox();
            this.labelInputTagerInformation = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.labelModelNameValue = new System.Windows.Forms.Label();
            this.labelModelName2 = new System.Windows.Forms.Label();
            this.labelFolderPathValue = new System.Windows.Forms.Label();
            this.labelFolder = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.labelMediaSizeValue = new System.Windows.Forms.Label();
            this.labelMediaSize = new System.Windows.Forms.Label();
            this.labelTargetNameValue = new System.Windows.Forms.Label();
            this.labelTargetName2 = new System.Windows.Forms.Label();
            this.labelConfirmContents = new System.Windows.Forms.Label();
            this.groupBoxIcon2 = new System.Windows.Forms.GroupBox();
            this.pictureBoxTargetIcon2 = new System.Windows.Forms.PictureBox();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonComplite = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxSysIcon = new System.Windows.Forms.PictureBox();
            this.labelWizardMessage = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.tabControlWizard.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBoxIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetIcon1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.groupBoxIcon2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetIcon2)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSysIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlWizard
            // 
            resources.ApplyResources(this.tabControlWizard, "tabControlWizard");
            this.tabControlWizard.Controls.Add(this.tabPage1);
            this.tabControlWizard.Controls.Add(this.tabPage2);
            this.tabControlWizard.Name = "tabControlWizard";
            this.tabControlWizard.SelectedIndex = 0;
            this.tabControlWizard.TabStop = false;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.labelModelName);
            this.tabPage1.Controls.Add(this.txtModelName);
            this.tabPage1.Controls.Add(this.btnBrowseModels);
            this.tabPage1.Controls.Add(this.buttonReferenceFolder);
            this.tabPage1.Controls.Add(this.textBoxFolderPath);
            this.tabPage1.Controls.Add(this.labelMegaBytes);
            this.tabPage1.Controls.Add(this.ixdavoNumericTextBoxMediaSize);
            this.tabPage1.Controls.Add(this.groupBoxIcon);
            this.tabPage1.Controls.Add(this.labelTargetName);
            this.tabPage1.Controls.Add(this.labelFolderName);
            this.tabPage1.Controls.Add(this.pictureBox1);
            this.tabPage1.Controls.Add(this.buttonIconChange);
            this.tabPage1.Controls.Add(this.labelTotalSize);
            this.tabPage1.Controls.Add(this.textBoxTargetName);
            this.tabPage1.Controls.Add(this.labelInputTagerInformation);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            // 
            // labelModelName
            // 
            resources.ApplyResources(this.labelModelName, "labelModelName");
            this.labelModelName.Name = "labelModelName";
            // 
            // txtModelName
            // 
            resources.ApplyResources(this.txtModelName, "txtModelName");
            this.txtModelName.Name = "txtModelName";
            this.txtModelName.ReadOnly = true;
            this.txtModelName.TabStop = false;
            // 
            // btnBrowseModels
            // 
            resources.ApplyResources(this.btnBrowseModels, "btnBrowseModels");
            this.btnBrowseModels.Name = "btnBrowseModels";
            this.btnBrowseModels.UseVisualStyleBackColor = true;
            this.btnBrowseModels.Click += new System.EventHandler(this.btnBrowseModels_Click);
            // 
            // buttonReferenceFolder
            // 
            resources.ApplyResources(this.buttonReferenceFolder, "buttonReferenceFolder");
            this.buttonReferenceFolder.Name = "buttonReferenceFolder";
            this.buttonReferenceFolder.UseVisualStyleBackColor = true;
            this.buttonReferenceFolder.Click += new System.EventHandler(this.buttonReferenceFolder_Click);
            // 
            // textBoxFolderPath
            // 
            resources.ApplyResources(this.textBoxFolderPath, "textBoxFolderPath");
            this.textBoxFolderPath.Name = "textBoxFolderPath";
            // 
            // labelMegaBytes
            // 
            resources.ApplyResources(this.labelMegaBytes, "labelMegaBytes");
            this.labelMegaBytes.Name = "labelMegaBytes";
            // 
            // ixdavoNumericTextBoxMediaSize
            // 
            resources.ApplyResources(this.ixdavoNumericTextBoxMediaSize, "ixdavoNumericTextBoxMediaSize");
            this.ixdavoNumericTextBoxMediaSize.MaxValue = 9999;
            this.ixdavoNumericTextBoxMediaSize.MinValue = 32;
            this.ixdavoNumericTextBoxMediaSize.Name = "ixdavoNumericTextBoxMediaSize";
            // 
            // groupBoxIcon
            // 
            this.groupBoxIcon.Controls.Add(this.pictureBoxTargetIcon1);
            resources.ApplyResources(this.groupBoxIcon, "groupBoxIcon");
            this.groupBoxIcon.Name = "groupBoxIcon";
            this.groupBoxIcon.TabStop = false;
            // 
            // pictureBoxTargetIcon1
            // 
            this.pictureBoxTargetIcon1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.pictureBoxTargetIcon1, "pictureBoxTargetIcon1");
            this.pictureBoxTargetIcon1.Name = "pictureBoxTargetIcon1";
            this.pictureBoxTargetIcon1.TabStop = false;
            // 
            // labelTargetName
            // 
            resources.ApplyResources(this.labelTargetName, "labelTargetName");
            this.labelTargetName.Name = "labelTargetName";
            // 
            // labelFolderName
            // 
            resources.ApplyResources(this.labelFolderName, "labelFolderName");
            this.labelFolderName.Name = "labelFolderName";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // buttonIconChange
            // 
            resources.ApplyResources(this.buttonIconChange, "buttonIconChange");
            this.buttonIconChange.Name = "buttonIconChange";
            this.buttonIconChange.UseVisualStyleBackColor = true;
            this.buttonIconChange.Click += new System.EventHandler(this.buttonIconChange_Click);
            // 
            // labelTotalSize
            // 
            resources.ApplyResources(this.labelTotalSize, "labelTotalSize");
            this.labelTotalSize.Name = "labelTotalSize";
            // 
            // textBoxTargetName
            // 
            resources.ApplyResources(this.textBoxTargetName, "textBoxTargetName");
            this.textBoxTargetName.Name = "textBoxTargetName";
            // 
            // labelInputTagerInformation
            // 
            resources.ApplyResources(this.labelInputTagerInformation, "labelInputTagerInformation");
            this.labelInputTagerInformation.Name = "labelInputTagerInformation";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.labelModelNameValue);
            this.tabPage2.Controls.Add(this.labelModelName2);
            this.tabPage2.Controls.Add(this.labelFolderPathValue);
            this.tabPage2.Controls.Add(this.labelFolder);
            this.tabPage2.Controls.Add(this.pictureBox2);
            this.tabPage2.Controls.Add(this.labelMediaSizeValue);
            this.tabPage2.Controls.Add(this.labelMediaSize);
            this.tabPage2.Controls.Add(this.labelTargetNameValue);
            this.tabPage2.Controls.Add(this.labelTargetName2);
            this.tabPage2.Controls.Add(this.labelConfirmContents);
            this.tabPage2.Controls.Add(this.groupBoxIcon2);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            // 
            // labelModelNameValue
            // 
            resources.ApplyResources(this.labelModelNameValue, "labelModelNameValue");
            this.labelModelNameValue.Name = "labelModelNameValue";
            // 
            // labelModelName2
            // 
            resources.ApplyResources(this.labelModelName2, "labelModelName2");
            this.labelModelName2.Name = "labelModelName2";
            // 
            // labelFolderPathValue
            // 
            resources.ApplyResources(this.labelFolderPathValue, "labelFolderPathValue");
            this.labelFolderPathValue.MaximumSize = new System.Drawing.Size(450, 65);
            this.labelFolderPathValue.Name = "labelFolderPathValue";
            // 
            // labelFolder
            // 
            resources.ApplyResources(this.labelFolder, "labelFolder");
            this.labelFolder.Name = "labelFolder";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // labelMediaSizeValue
            // 
            resources.ApplyResources(this.labelMediaSizeValue, "labelMediaSizeValue");
            this.labelMediaSizeValue.Name = "labelMediaSizeValue";
            // 
            // labelMediaSize
            // 
            resources.ApplyResources(this.labelMediaSize, "labelMediaSize");
            this.labelMediaSize.Name = "labelMediaSize";
            // 
            // labelTargetNameValue
            // 
            resources.ApplyResources(this.labelTargetNameValue, "labelTargetNameValue");
            this.labelTargetNameValue.Name = "labelTargetNameValue";
            // 
            // labelTargetName2
            // 
            resources.ApplyResources(this.labelTargetName2, "labelTargetName2");
            this.labelTargetName2.Name = "labelTargetName2";
            // 
            // labelConfirmContents
            // 
            resources.ApplyResources(this.labelConfirmContents, "labelConfirmContents");
            this.labelConfirmContents.Name = "labelConfirmContents";
            // 
            // groupBoxIcon2
            // 
            this.groupBoxIcon2.Controls.Add(this.pictureBoxTargetIcon2);
            resources.ApplyResources(this.groupBoxIcon2, "groupBoxIcon2");
            this.groupBoxIcon2.Name = "groupBoxIcon2";
            this.groupBoxIcon2.TabStop = false;
            // 
            // pictureBoxTargetIcon2
            // 
            resources.ApplyResources(this.pictureBoxTargetIcon2, "pictureBoxTargetIcon2");
            this.pictureBoxTargetIcon2.Name = "pictureBoxTargetIcon2";
            this.pictureBoxTargetIcon2.TabStop = false;
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonComplite
            // 
            resources.ApplyResources(this.buttonComplite, "buttonComplite");
            this.buttonComplite.Name = "buttonComplite";
            this.buttonComplite.UseVisualStyleBackColor = true;
            this.buttonComplite.Click += new System.EventHandler(this.buttonComplite_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pictureBoxSysIcon);
            this.panel1.Controls.Add(this.labelWizardMessage);
            this.panel1.Controls.Add(this.pictureBox3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBoxSysIcon
            // 
            resources.ApplyResources(this.pictureBoxSysIcon, "pictureBoxSysIcon");
            this.pictureBoxSysIcon.Name = "pictureBoxSysIcon";
            this.pictureBoxSysIcon.TabStop = false;
            // 
            // labelWizardMessage
            // 
            resources.ApplyResources(this.labelWizardMessage, "labelWizardMessage");
            this.labelWizardMessage.Name = "labelWizardMessage";
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // CdrTargetInitWizardForm
            // 
            this.AcceptButton = this.buttonComplite;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonComplite);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.tabControlWizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CdrTargetInitWizardForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.CdrTargetInitWizardForm_Load);
            this.tabControlWizard.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBoxIcon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetIcon1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.groupBoxIcon2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTargetIcon2)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSysIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxIcon;
        private System.Windows.Forms.PictureBox pictureBoxTargetIcon1;
        private System.Windows.Forms.Label labelTargetName;
        private System.Windows.Forms.Label labelFolderName;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonIconChange;
        private System.Windows.Forms.Label labelTotalSize;
        private System.Windows.Forms.TextBox textBoxTargetName;
        private System.Windows.Forms.GroupBox groupBoxIcon2;
        private System.Windows.Forms.Label labelInputTagerInformation;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label labelWizardMessage;
        private System.Windows.Forms.PictureBox pictureBoxTargetIcon2;
        private System.Windows.Forms.Button buttonComplite;
        private System.Windows.Forms.Label labelMegaBytes;
        private Zalnodor.Controls.IxdavoNumericTextBox ixdavoNumericTextBoxMediaSize;
        private System.Windows.Forms.Button buttonReferenceFolder;
        private System.Windows.Forms.TextBox textBoxFolderPath;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label labelTargetName2;
        private System.Windows.Forms.Label labelConfirmContents;
        private System.Windows.Forms.Label labelFolderPathValue;
        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label labelMediaSizeValue;
        private System.Windows.Forms.Label labelMediaSize;
        private System.Windows.Forms.Label labelTargetNameValue;
        private System.Windows.Forms.PictureBox pictureBoxSysIcon;
        private System.Windows.Forms.Label labelModelName;
        private System.Windows.Forms.TextBox txtModelName;
        private System.Windows.Forms.Button btnBrowseModels;
        private System.Windows.Forms.Label labelModelNameValue;
        private System.Windows.Forms.Label labelModelName2;
    }
}

namespace Zalnodor
{
    partial class SmartPlaylistForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartPlaylistForm));
            this.checkBoxUseRules = new System.Windows.Forms.CheckBox();
            this.checkBoxExceedLimit = new System.Windows.Forms.CheckBox();
            this.textBoxLimitValue = new Zalnodor.Controls.IxdavoNumericTextBox();
            this.comboBoxLimitValue = new System.Windows.Forms.ComboBox();
            this.checkBoxAutoUpdate = new System.Windows.Forms.CheckBox();
            this.groupBoxExceedLimit = new System.Windows.Forms.GroupBox();
            this.groupBoxSelectionMode = new System.Windows.Forms.GroupBox();
            this.checkBoxReverse = new System.Windows.Forms.CheckBox();
            this.comboBoxSelectionMode = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxRules = new System.Windows.Forms.GroupBox();
            this.radioButtonOrMatch = new System.Windows.Forms.RadioButton();
            this.radioButtonAndMatch = new System.Windows.Forms.RadioButton();
            this.panelBack = new System.Windows.Forms.Panel();
            this.panelConditions = new System.Windows.Forms.Panel();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.groupBoxPlyalistInfo = new System.Windows.Forms.GroupBox();
            this.textBoxPlaylistName = new System.Windows.Forms.TextBox();
            this.labelPlaylistName = new System.Windows.Forms.Label();
            this.imgaeListKeyword = new Zalnodor.Controls.IxdavoImgaeList(this.components);
            this.groupBoxExceedLimit.SuspendLayout();
            this.groupBoxSelectionMode.SuspendLayout();
            this.groupBoxRules.SuspendLayout();
            this.panelBack.SuspendLayout();
            this.groupBoxPlyalistInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxUseRules
            // 
            resources.ApplyResources(this.checkBoxUseRules, "checkBoxUseRules");
            this.checkBoxUseRules.Name = "checkBoxUseRules";
            this.checkBoxUseRules.UseVisualStyleBackColor = true;
            this.checkBoxUseRules.CheckedChanged += new System.EventHandler(this.checkBoxUseRules_CheckedChanged);
            // 
            // checkBoxExceedLimit
            // 
            resources.ApplyResources(this.checkBoxExceedLimit, "checkBoxExceedLimit");
            this.checkBoxExceedLimit.Name = "checkBoxExceedLimit";
            this.checkBoxExceedLimit.UseVisualStyleBackColor = true;
            this.checkBoxExceedLimit.CheckedChanged += new System.EventHandler(this.checkBoxExceedLimit_CheckedChanged);
            // 
            // textBoxLimitValue
            // 
            resources.ApplyResources(this.textBoxLimitValue, "textBoxLimitValue");
            this.textBoxLimitValue.MaxValue = 9999;
            this.textBoxLimitValue.MinValue = 0;
            this.textBoxLimitValue.Name = "textBoxLimitValue";
            // 
            // comboBoxLimitValue
            // 
            resources.ApplyResources(this.comboBoxLimitValue, "comboBoxLimitValue");
            this.comboBoxLimitValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLimitValue.FormattingEnabled = true;
            this.comboBoxLimitValue.Name = "comboBoxLimitValue";
            // 
            // checkBoxAutoUpdate
            // 
            resources.ApplyResources(this.checkBoxAutoUpdate, "checkBoxAutoUpdate");
            this.checkBoxAutoUpdate.Name = "checkBoxAutoUpdate";
            this.checkBoxAutoUpdate.UseVisualStyleBackColor = true;
            // 
            // groupBoxExceedLimit
            // 
            resources.ApplyResources(this.groupBoxExceedLimit, "groupBoxExceedLimit");
            this.groupBoxExceedLimit.Controls.Add(this.checkBoxExceedLimit);
            this.groupBoxExceedLimit.Controls.Add(this.textBoxLimitValue);
            this.groupBoxExceedLimit.Controls.Add(this.comboBoxLimitValue);
            this.groupBoxExceedLimit.Name = "groupBoxExceedLimit";
            this.groupBoxExceedLimit.TabStop = false;
            // 
            // groupBoxSelectionMode
            // 
            resources.ApplyResources(this.groupBoxSelectionMode, "groupBoxSelectionMode");
            this.groupBoxSelectionMode.Controls.Add(this.checkBoxReverse);
            this.groupBoxSelectionMode.Controls.Add(this.comboBoxSelectionMode);
            this.groupBoxSelectionMode.Name = "groupBoxSelectionMode";
            this.groupBoxSelectionMode.TabStop = false;
            // 
            // checkBoxReverse
            // 
            resources.ApplyResources(this.checkBoxReverse, "checkBoxReverse");
            this.checkBoxReverse.Name = "checkBoxReverse";
            this.checkBoxReverse.UseVisualStyleBackColor = true;
            // 
            // comboBoxSelectionMode
            // 
            resources.ApplyResources(this.comboBoxSelectionMode, "comboBoxSelectionMode");
            this.comboBoxSelectionMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSelectionMode.FormattingEnabled = true;
            this.comboBoxSelectionMode.Name = "comboBoxSelectionMode";
            this.comboBoxSelectionMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxSelectionMode_SelectedIndexChanged);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxRules
            // 
            resources.ApplyResources(this.groupBoxRules, "groupBoxRules");
            this.groupBoxRules.Controls.Add(this.checkBoxUseRules);
            this.groupBoxRules.Controls.Add(this.radioButtonOrMatch);
            this.groupBoxRules.Controls.Add(this.radioButtonAndMatch);
            this.groupBoxRules.Controls.Add(this.panelBack);
            this.groupBoxRules.Controls.Add(this.vScrollBar);
            this.groupBoxRules.Name = "groupBoxRules";
            this.groupBoxRules.TabStop = false;
            // 
            // radioButtonOrMatch
            // 
            resources.ApplyResources(this.radioButtonOrMatch, "radioButtonOrMatch");
            this.radioButtonOrMatch.Name = "radioButtonOrMatch";
            this.radioButtonOrMatch.TabStop = true;
            this.radioButtonOrMatch.UseVisualStyleBackColor = true;
            // 
            // radioButtonAndMatch
            // 
            resources.ApplyResources(this.radioButtonAndMatch, "radioButtonAndMatch");
            this.radioButtonAndMatch.Name = "radioButtonAndMatch";
            this.radioButtonAndMatch.TabStop = true;
            this.radioButtonAndMatch.UseVisualStyleBackColor = true;
            // 
            // panelBack
            // 
            resources.ApplyResources(this.panelBack, "panelBack");
            this.panelBack.Controls.Add(this.panelConditions);
            this.panelBack.Name = "panelBack";
            // 
            // panelConditions
            // 
            resources.ApplyResources(this.panelConditions, "panelConditions");
            this.panelConditions.Name = "panelConditions";
            // 
            // vScrollBar
            // 
            resources.ApplyResources(this.vScrollBar, "vScrollBar");
            this.vScrollBar.LargeChange = 1;
            this.vScrollBar.Maximum = 1;
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            // 
            // groupBoxPlyalistInfo
            // 
            resources.ApplyResources(this.groupBoxPlyalistInfo, "groupBoxPlyalistInfo");
            this.groupBoxPlyalistInfo.Controls.Add(this.textBoxPlaylistName);
            this.groupBoxPlyalistInfo.Controls.Add(this.labelPlaylistName);
            this.groupBoxPlyalistInfo.Name = "groupBoxPlyalistInfo";
            this.groupBoxPlyalistInfo.TabStop = false;
            // 
            // textBoxPlaylistName
            // 
            resources.ApplyResources(this.textBoxPlaylistName, "textBoxPlaylistName");
            this.textBoxPlaylistName.Name = "textBoxPlaylistName";
            // 
            // labelPlaylistName
            // 
            resources.ApplyResources(this.labelPlaylistName, "labelPlaylistName");
            this.labelPlaylistName.Name = "labelPlaylistName";
            // 
            // imgaeListKeyword
            // 
            this.imgaeListKeyword.Items.Add(((Zalnodor.Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListKeyword.Items"))));
            this.imgaeListKeyword.Items.Add(((Zalnodor.Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListKeyword.Items1"))));
            this.imgaeListKeyword.Items.Add(((Zalnodor.Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListKeyword.Items2"))));
            this.imgaeListKeyword.Items.Add(((Zalnodor.Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListKeyword.Items3"))));
            this.imgaeListKeyword.Items.Add(((Zalnodor.Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListKeyword.Items4"))));
            this.imgaeListKeyword.Items.Add(((Zalnodor.Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListKeyword.Items5"))));
            this.imgaeListKeyword.Items.Add(((Zalnodor.Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListKeyword.Items6"))));
            this.imgaeListKeyword.Items.Add(((Zalnodor.Controls.IxdavoImgaeList.IxdavoImageItem)(resources.GetObject("imgaeListKeyword.Items7"))));
            // 
            // SmartPlaylistForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxPlyalistInfo);
            this.Controls.Add(this.groupBoxRules);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupBoxSelectionMode);
            this.Controls.Add(this.groupBoxExceedLimit);
            this.Controls.Add(this.checkBoxAutoUpdate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmartPlaylistForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SmartPlaylistForm_Load);
            this.groupBoxExceedLimit.ResumeLayout(false);
            this.groupBoxExceedLimit.PerformLayout();
            this.groupBoxSelectionMode.ResumeLayout(false);
            this.groupBoxSelectionMode.PerformLayout();
            this.groupBoxRules.ResumeLayout(false);
            this.groupBoxRules.PerformLayout();
            this.panelBack.ResumeLayout(false);
            this.groupBoxPlyalistInfo.ResumeLayout(false);
            this.groupBoxPlyalistInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxUseRules;
        private System.Windows.Forms.CheckBox checkBoxExceedLimit;
        private Zalnodor.Controls.IxdavoNumericTextBox textBoxLimitValue;
        private System.Windows.Forms.ComboBox comboBoxLimitValue;
        private System.Windows.Forms.CheckBox checkBoxAutoUpdate;
        private System.Windows.Forms.GroupBox groupBoxExceedLimit;
        private System.Windows.Forms.GroupBox groupBoxSelectionMode;
        private System.Windows.Forms.ComboBox comboBoxSelectionMode;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxRules;
        private System.Windows.Forms.Panel panelConditions;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.Panel panelBack;
        private System.Windows.Forms.RadioButton radioButtonOrMatch;
        private System.Windows.Forms.RadioButton radioButtonAndMatch;
        private System.Windows.Forms.CheckBox checkBoxReverse;
        private System.Windows.Forms.GroupBox groupBoxPlyalistInfo;
        private System.Windows.Forms.TextBox textBoxPlaylistName;
        private System.Windows.Forms.Label labelPlaylistName;
        private Zalnodor.Controls.IxdavoImgaeList imgaeListKeyword;
    }
}

namespace Zalnodor {
    partial class PanelRuleGroup {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent() {
            this.comboBoxFirstKey = new System.Windows.Forms.ComboBox();
            this.comboBoxThirdKey = new System.Windows.Forms.ComboBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.labelUnit = new System.Windows.Forms.Label();
            this.comboBoxSecondKey = new System.Windows.Forms.ComboBox();
            this.textBoxDate = new Zalnodor.Controls.IxdavoNumericTextBox();
            this.comboBoxDate = new System.Windows.Forms.ComboBox();
            this.starRatingButton = new Zalnodor.Controls.IxdavoStarRatingButton();
            this.textBoxDuration = new Zalnodor.Controls.IxdavoDurationTextBox();
            this.textBoxNumberValue = new Zalnodor.Controls.IxdavoNumericTextBox();
            this.textBoxSecondKeyString = new Zalnodor.Controls.IxdavoSmartPlaylistTextBox();
            this.checkBoxUseCondition = new Zalnodor.Controls.IxdavoFocusCheckBox();
            this.SuspendLayout();
            // 
            // comboBoxFirstKey
            // 
            this.comboBoxFirstKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFirstKey.FormattingEnabled = true;
            this.comboBoxFirstKey.Location = new System.Drawing.Point(26, 2);
            this.comboBoxFirstKey.MaxDropDownItems = 12;
            this.comboBoxFirstKey.Name = "comboBoxFirstKey";
            this.comboBoxFirstKey.Size = new System.Drawing.Size(172, 20);
            this.comboBoxFirstKey.TabIndex = 1;
            this.comboBoxFirstKey.SelectedIndexChanged += new System.EventHandler(this.comboBoxFirstKey_SelectedIndexChanged);
            this.comboBoxFirstKey.Enter += new System.EventHandler(this.comboBoxFirstKey_Enter);
            // 
            // comboBoxThirdKey
            // 
            this.comboBoxThirdKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxThirdKey.FormattingEnabled = true;
            this.comboBoxThirdKey.Location = new System.Drawing.Point(204, 2);
            this.comboBoxThirdKey.Name = "comboBoxThirdKey";
            this.comboBoxThirdKey.Size = new System.Drawing.Size(150, 20);
            this.comboBoxThirdKey.TabIndex = 2;
            this.comboBoxThirdKey.SelectedIndexChanged += new System.EventHandler(this.comboBoxThirdKey_SelectedIndexChanged);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(659, 2);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(30, 22);
            this.buttonAdd.TabIndex = 22;
            this.buttonAdd.Text = "+";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(623, 2);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(30, 22);
            this.buttonDelete.TabIndex = 21;
            this.buttonDelete.Text = "-";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // labelUnit
            // 
            this.labelUnit.AutoSize = true;
            this.labelUnit.Location = new System.Drawing.Point(552, 6);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(22, 12);
            this.labelUnit.TabIndex = 7;
            this.labelUnit.Text = "MB";
            // 
            // comboBoxSecondKey
            // 
            this.comboBoxSecondKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSecondKey.FormattingEnabled = true;
            this.comboBoxSecondKey.Location = new System.Drawing.Point(359, 2);
            this.comboBoxSecondKey.Name = "comboBoxSecondKey";
            this.comboBoxSecondKey.Size = new System.Drawing.Size(258, 20);
            this.comboBoxSecondKey.TabIndex = 8;
            // 
            // textBoxDate
            // 
            this.textBoxDate.Location = new System.Drawing.Point(359, 2);
            this.textBoxDate.MaxLength = 5;
            this.textBoxDate.Name = "textBoxDate";
            this.textBoxDate.Size = new System.Drawing.Size(129, 19);
            this.textBoxDate.TabIndex = 10;
            // 
            // comboBoxDate
            // 
            this.comboBoxDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDate.FormattingEnabled = true;
            this.comboBoxDate.Location = new System.Drawing.Point(493, 2);
            this.comboBoxDate.Name = "comboBoxDate";
            this.comboBoxDate.Size = new System.Drawing.Size(124, 20);
            this.comboBoxDate.TabIndex = 11;
            // 
            // starRatingButton
            // 
            this.starRatingButton.DrawClearButton = true;
            this.starRatingButton.Location = new System.Drawing.Point(369, 3);
            this.starRatingButton.Name = "starRatingButton";
            this.starRatingButton.NumberOfStars = 5;
            this.starRatingButton.SelectedStars = 0;
            this.starRatingButton.Size = new System.Drawing.Size(132, 18);
            this.starRatingButton.TabIndex = 12;
            this.starRatingButton.TabStop = false;
            // 
            // textBoxDuration
            // 
            this.textBoxDuration.IntegerNumber = 0;
            this.textBoxDuration.Location = new System.Drawing.Point(358, 2);
            this.textBoxDuration.Name = "textBoxDuration";
            this.textBoxDuration.Size = new System.Drawing.Size(260, 19);
            this.textBoxDuration.TabIndex = 9;
            this.textBoxDuration.Text = "0:00";
            // 
            // textBoxNumberValue
            // 
            this.textBoxNumberValue.Location = new System.Drawing.Point(359, 2);
            this.textBoxNumberValue.MaxValue = ((int)(2147483647));
            this.textBoxNumberValue.MinValue = 0;
            this.textBoxNumberValue.Name = "textBoxNumberValue";
            this.textBoxNumberValue.Size = new System.Drawing.Size(189, 19);
            this.textBoxNumberValue.TabIndex = 6;
            // 
            // textBoxSecondKeyString
            // 
            this.textBoxSecondKeyString.Location = new System.Drawing.Point(359, 2);
            this.textBoxSecondKeyString.MaxValue = ((int)(2147483647));
            this.textBoxSecondKeyString.MinValue = 0;
            this.textBoxSecondKeyString.Name = "textBoxSecondKeyString";
            this.textBoxSecondKeyString.OnlyNumber = false;
            this.textBoxSecondKeyString.Size = new System.Drawing.Size(258, 19);
            this.textBoxSecondKeyString.TabIndex = 2;
            // 
            // checkBoxUseCondition
            // 
            this.checkBoxUseCondition.AutoSize = true;
            this.checkBoxUseCondition.Location = new System.Drawing.Point(4, 2);
            this.checkBoxUseCondition.Name = "checkBoxUseCondition";
            this.checkBoxUseCondition.Padding = new System.Windows.Forms.Padding(3);
            this.checkBoxUseCondition.Size = new System.Drawing.Size(21, 20);
            this.checkBoxUseCondition.TabIndex = 0;
            this.checkBoxUseCondition.UseVisualStyleBackColor = true;
            this.checkBoxUseCondition.Enter += new System.EventHandler(this.checkBoxUseCondition_Enter);
            this.checkBoxUseCondition.CheckedChanged += new System.EventHandler(this.checkBoxUseCondition_CheckedChanged);
            // 
            // PanelRuleGroup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.starRatingButton);
            this.Controls.Add(this.comboBoxDate);
            this.Controls.Add(this.textBoxDate);
            this.Controls.Add(this.textBoxDuration);
            this.Controls.Add(this.comboBoxSecondKey);
            this.Controls.Add(this.labelUnit);
            this.Controls.Add(this.textBoxNumberValue);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.comboBoxThirdKey);
            this.Controls.Add(this.textBoxSecondKeyString);
            this.Controls.Add(this.comboBoxFirstKey);
            this.Controls.Add(this.checkBoxUseCondition);
            this.MinimumSize = new System.Drawing.Size(692, 26);
            this.Name = "PanelRuleGroup";
            this.Size = new System.Drawing.Size(692, 26);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public Zalnodor.Controls.IxdavoFocusCheckBox checkBoxUseCondition;
        public System.Windows.Forms.ComboBox comboBoxFirstKey;
        public Zalnodor.Controls.IxdavoSmartPlaylistTextBox textBoxSecondKeyString;
        public System.Windows.Forms.ComboBox comboBoxThirdKey;
        public System.Windows.Forms.Button buttonAdd;
        public System.Windows.Forms.Button buttonDelete;
        private Zalnodor.Controls.IxdavoNumericTextBox textBoxNumberValue;
        private System.Windows.Forms.Label labelUnit;
        private System.Windows.Forms.ComboBox comboBoxSecondKey;
        private Zalnodor.Controls.IxdavoDurationTextBox textBoxDuration;
        private Zalnodor.Controls.IxdavoNumericTextBox textBoxDate;
        private System.Windows.Forms.ComboBox comboBoxDate;
        private Controls.IxdavoStarRatingButton starRatingButton;
    }
}

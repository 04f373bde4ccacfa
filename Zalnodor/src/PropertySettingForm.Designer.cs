namespace Zalnodor
{
    partial class PropertySettingForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySettingForm));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.prevButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.propertyGroupBox = new System.Windows.Forms.GroupBox();
            this.genreComboBox = new Zalnodor.Controls.IxdavoGenreComboBox();
            this.ratingStarButton = new Zalnodor.Controls.IxdavoStarRatingButton();
            this.fileInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.codecValue = new System.Windows.Forms.Label();
            this.codecLabel = new System.Windows.Forms.Label();
            this.fileSizeValue = new System.Windows.Forms.Label();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.filePathGroupBox = new System.Windows.Forms.GroupBox();
            this.filePathValue = new System.Windows.Forms.Label();
            this.protecedValue = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.resisteredDayValue = new System.Windows.Forms.Label();
            this.channelValue = new System.Windows.Forms.Label();
            this.sanplingRateValue = new System.Windows.Forms.Label();
            this.bitrateValue = new System.Windows.Forms.Label();
            this.durationValue = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.labelChannel = new System.Windows.Forms.Label();
            this.labelSamplingRate = new System.Windows.Forms.Label();
            this.labelBitrate = new System.Windows.Forms.Label();
            this.labelDuration = new System.Windows.Forms.Label();
            this.groupBoxAlbumArt = new System.Windows.Forms.GroupBox();
            this.albumArtPictureBox = new Zalnodor.Controls.IxdavoAlbumArtPictureBox();
            this.referenceImageButton = new System.Windows.Forms.Button();
            this.deleteImageButton = new System.Windows.Forms.Button();
            this.ratingLabel = new System.Windows.Forms.Label();
            this.yaerTextBox = new Zalnodor.Controls.IxdavoNumericTextBox();
            this.yearLabel = new System.Windows.Forms.Label();
            this.trackNumberTextBox = new Zalnodor.Controls.IxdavoNumericTextBox();
            this.trackNoLabel = new System.Windows.Forms.Label();
            this.albumNameTextBox = new System.Windows.Forms.TextBox();
            this.artistNameTextBox = new System.Windows.Forms.TextBox();
            this.genreNameLabel = new System.Windows.Forms.Label();
            this.albumNameLabel = new System.Windows.Forms.Label();
            this.artistNameLabel = new System.Windows.Forms.Label();
            this.songNameTextBox = new System.Windows.Forms.TextBox();
            this.songNameLabel = new System.Windows.Forms.Label();
            this.propertyGroupBox.SuspendLayout();
            this.fileInfoGroupBox.SuspendLayout();
            this.filePathGroupBox.SuspendLayout();
            this.groupBoxAlbumArt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.albumArtPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // prevButton
            // 
            resources.ApplyResources(this.prevButton, "prevButton");
            this.prevButton.Name = "prevButton";
            this.prevButton.UseVisualStyleBackColor = true;
            this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // propertyGroupBox
            // 
            this.propertyGroupBox.Controls.Add(this.genreComboBox);
            this.propertyGroupBox.Controls.Add(this.ratingStarButton);
            this.propertyGroupBox.Controls.Add(this.fileInfoGroupBox);
            this.propertyGroupBox.Controls.Add(this.groupBoxAlbumArt);
            this.propertyGroupBox.Controls.Add(this.ratingLabel);
            this.propertyGroupBox.Controls.Add(this.yaerTextBox);
            this.propertyGroupBox.Controls.Add(this.yearLabel);
            this.propertyGroupBox.Controls.Add(this.trackNumberTextBox);
            this.propertyGroupBox.Controls.Add(this.trackNoLabel);
            this.propertyGroupBox.Controls.Add(this.albumNameTextBox);
            this.propertyGroupBox.Controls.Add(this.artistNameTextBox);
            this.propertyGroupBox.Controls.Add(this.genreNameLabel);
            this.propertyGroupBox.Controls.Add(this.albumNameLabel);
            this.propertyGroupBox.Controls.Add(this.artistNameLabel);
            this.propertyGroupBox.Controls.Add(this.songNameTextBox);
            this.propertyGroupBox.Controls.Add(this.songNameLabel);
            resources.ApplyResources(this.propertyGroupBox, "propertyGroupBox");
            this.propertyGroupBox.Name = "propertyGroupBox";
            this.propertyGroupBox.TabStop = false;
            // 
            // genreComboBox
            // 
            this.genreComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.genreComboBox, "genreComboBox");
            this.genreComboBox.Name = "genreComboBox";
            // 
            // ratingStarButton
            // 
            this.ratingStarButton.DrawClearButton = true;
            resources.ApplyResources(this.ratingStarButton, "ratingStarButton");
            this.ratingStarButton.Name = "ratingStarButton";
            this.ratingStarButton.NumberOfStars = 5;
            this.ratingStarButton.SelectedStars = 0;
            this.ratingStarButton.TabStop = false;
            // 
            // fileInfoGroupBox
            // 
            this.fileInfoGroupBox.Controls.Add(this.codecValue);
            this.fileInfoGroupBox.Controls.Add(this.codecLabel);
            this.fileInfoGroupBox.Controls.Add(this.fileSizeValue);
            this.fileInfoGroupBox.Controls.Add(this.sizeLabel);
            this.fileInfoGroupBox.Controls.Add(this.filePathGroupBox);
            this.fileInfoGroupBox.Controls.Add(this.protecedValue);
            this.fileInfoGroupBox.Controls.Add(this.label17);
            this.fileInfoGroupBox.Controls.Add(this.resisteredDayValue);
            this.fileInfoGroupBox.Controls.Add(this.channelValue);
            this.fileInfoGroupBox.Controls.Add(this.sanplingRateValue);
            this.fileInfoGroupBox.Controls.Add(this.bitrateValue);
            this.fileInfoGroupBox.Controls.Add(this.durationValue);
            this.fileInfoGroupBox.Controls.Add(this.label10);
            this.fileInfoGroupBox.Controls.Add(this.labelChannel);
            this.fileInfoGroupBox.Controls.Add(this.labelSamplingRate);
            this.fileInfoGroupBox.Controls.Add(this.labelBitrate);
            this.fileInfoGroupBox.Controls.Add(this.labelDuration);
            resources.ApplyResources(this.fileInfoGroupBox, "fileInfoGroupBox");
            this.fileInfoGroupBox.Name = "fileInfoGroupBox";
            this.fileInfoGroupBox.TabStop = false;
            // 
            // codecValue
            // 
            resources.ApplyResources(this.codecValue, "codecValue");
            this.codecValue.Name = "codecValue";
            // 
            // codecLabel
            // 
            resources.ApplyResources(this.codecLabel, "codecLabel");
            this.codecLabel.Name = "codecLabel";
            // 
            // fileSizeValue
            // 
            resources.ApplyResources(this.fileSizeValue, "fileSizeValue");
            this.fileSizeValue.Name = "fileSizeValue";
            // 
            // sizeLabel
            // 
            resources.ApplyResources(this.sizeLabel, "sizeLabel");
            this.sizeLabel.Name = "sizeLabel";
            // 
            // filePathGroupBox
            // 
            this.filePathGroupBox.Controls.Add(this.filePathValue);
            resources.ApplyResources(this.filePathGroupBox, "filePathGroupBox");
            this.filePathGroupBox.Name = "filePathGroupBox";
            this.filePathGroupBox.TabStop = false;
            // 
            // filePathValue
            // 
            resources.ApplyResources(this.filePathValue, "filePathValue");
            this.filePathValue.MaximumSize = new System.Drawing.Size(560, 0);
            this.filePathValue.Name = "filePathValue";
            // 
            // protecedValue
            // 
            resources.ApplyResources(this.protecedValue, "protecedValue");
            this.protecedValue.Name = "protecedValue";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // resisteredDayValue
            // 
            resources.ApplyResources(this.resisteredDayValue, "resisteredDayValue");
            this.resisteredDayValue.Name = "resisteredDayValue";
            // 
            // channelValue
            // 
            resources.ApplyResources(this.channelValue, "channelValue");
            this.channelValue.Name = "channelValue";
            // 
            // sanplingRateValue
            // 
            resources.ApplyResources(this.sanplingRateValue, "sanplingRateValue");
            this.sanplingRateValue.Name = "sanplingRateValue";
            // 
            // bitrateValue
            // 
            resources.ApplyResources(this.bitrateValue, "bitrateValue");
            this.bitrateValue.Name = "bitrateValue";
            // 
            // durationValue
            // 
            resources.ApplyResources(this.durationValue, "durationValue");
            this.durationValue.Name = "durationValue";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // labelChannel
            // 
            resources.ApplyResources(this.labelChannel, "labelChannel");
            this.labelChannel.Name = "labelChannel";
            // 
            // labelSamplingRate
            // 
            resources.ApplyResources(this.labelSamplingRate, "labelSamplingRate");
            this.labelSamplingRate.Name = "labelSamplingRate";
            // 
            // labelBitrate
            // 
            resources.ApplyResources(this.labelBitrate, "labelBitrate");
            this.labelBitrate.Name = "labelBitrate";
            // 
            // labelDuration
            // 
            resources.ApplyResources(this.labelDuration, "labelDuration");
            this.labelDuration.Name = "labelDuration";
            // 
            // groupBoxAlbumArt
            // 
            this.groupBoxAlbumArt.Controls.Add(this.albumArtPictureBox);
            this.groupBoxAlbumArt.Controls.Add(this.referenceImageButton);
            this.groupBoxAlbumArt.Controls.Add(this.deleteImageButton);
            resources.ApplyResources(this.groupBoxAlbumArt, "groupBoxAlbumArt");
            this.groupBoxAlbumArt.Name = "groupBoxAlbumArt";
            this.groupBoxAlbumArt.TabStop = false;
            // 
            // albumArtPictureBox
            // 
            this.albumArtPictureBox.AlbumArt = null;
            this.albumArtPictureBox.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.albumArtPictureBox, "albumArtPictureBox");
            this.albumArtPictureBox.Caption = null;
            this.albumArtPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.albumArtPictureBox.IsAlbumArtChanged = false;
            this.albumArtPictureBox.Name = "albumArtPictureBox";
            this.albumArtPictureBox.TabStop = false;
            // 
            // referenceImageButton
            // 
            resources.ApplyResources(this.referenceImageButton, "referenceImageButton");
            this.referenceImageButton.Name = "referenceImageButton";
            this.referenceImageButton.UseVisualStyleBackColor = true;
            this.referenceImageButton.Click += new System.EventHandler(this.referenceImageButton_Click);
            // 
            // deleteImageButton
            // 
            resources.ApplyResources(this.deleteImageButton, "deleteImageButton");
            this.deleteImageButton.Name = "deleteImageButton";
            this.deleteImageButton.UseVisualStyleBackColor = true;
            this.deleteImageButton.Click += new System.EventHandler(this.deleteImageButton_Click);
            // 
            // ratingLabel
            // 
            resources.ApplyResources(this.ratingLabel, "ratingLabel");
            this.ratingLabel.Name = "ratingLabel";
            // 
            // yaerTextBox
            // 
            resources.ApplyResources(this.yaerTextBox, "yaerTextBox");
            this.yaerTextBox.MaxValue = 9999;
            this.yaerTextBox.MinValue = 0;
            this.yaerTextBox.Name = "yaerTextBox";
            // 
            // yearLabel
            // 
            resources.ApplyResources(this.yearLabel, "yearLabel");
            this.yearLabel.Name = "yearLabel";
            // 
            // trackNumberTextBox
            // 
            resources.ApplyResources(this.trackNumberTextBox, "trackNumberTextBox");
            this.trackNumberTextBox.MaxValue = 999;
            this.trackNumberTextBox.MinValue = 0;
            this.trackNumberTextBox.Name = "trackNumberTextBox";
            // 
            // trackNoLabel
            // 
            resources.ApplyResources(this.trackNoLabel, "trackNoLabel");
            this.trackNoLabel.Name = "trackNoLabel";
            // 
            // albumNameTextBox
            // 
            resources.ApplyResources(this.albumNameTextBox, "albumNameTextBox");
            this.albumNameTextBox.Name = "albumNameTextBox";
            // 
            // artistNameTextBox
            // 
            resources.ApplyResources(this.artistNameTextBox, "artistNameTextBox");
            this.artistNameTextBox.Name = "artistNameTextBox";
            // 
            // genreNameLabel
            // 
            resources.ApplyResources(this.genreNameLabel, "genreNameLabel");
            this.genreNameLabel.Name = "genreNameLabel";
            // 
            // albumNameLabel
            // 
            resources.ApplyResources(this.albumNameLabel, "albumNameLabel");
            this.albumNameLabel.Name = "albumNameLabel";
            // 
            // artistNameLabel
            // 
            resources.ApplyResources(this.artistNameLabel, "artistNameLabel");
            this.artistNameLabel.Name = "artistNameLabel";
            // 
            // songNameTextBox
            // 
            resources.ApplyResources(this.songNameTextBox, "songNameTextBox");
            this.songNameTextBox.Name = "songNameTextBox";
            this.songNameTextBox.TextChanged += new System.EventHandler(this.songNameTextBox_TextChanged);
            // 
            // songNameLabel
            // 
            resources.ApplyResources(this.songNameLabel, "songNameLabel");
            this.songNameLabel.Name = "songNameLabel";
            // 
            // PropertySettingForm
            // 
            this.AcceptButton = this.okButton;
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.propertyGroupBox);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.prevButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropertySettingForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PropertySettingForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.PropertySettingForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.PropertySettingForm_DragEnter);
            this.propertyGroupBox.ResumeLayout(false);
            this.propertyGroupBox.PerformLayout();
            this.fileInfoGroupBox.ResumeLayout(false);
            this.fileInfoGroupBox.PerformLayout();
            this.filePathGroupBox.ResumeLayout(false);
            this.filePathGroupBox.PerformLayout();
            this.groupBoxAlbumArt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.albumArtPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button prevButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.GroupBox propertyGroupBox;
        private System.Windows.Forms.Label ratingLabel;
        private Zalnodor.Controls.IxdavoNumericTextBox yaerTextBox;
        private System.Windows.Forms.Label yearLabel;
        private Zalnodor.Controls.IxdavoNumericTextBox trackNumberTextBox;
        private System.Windows.Forms.Label trackNoLabel;
        private System.Windows.Forms.TextBox albumNameTextBox;
        private System.Windows.Forms.TextBox artistNameTextBox;
        private System.Windows.Forms.Label genreNameLabel;
        private System.Windows.Forms.Label albumNameLabel;
        private System.Windows.Forms.Label artistNameLabel;
        private System.Windows.Forms.TextBox songNameTextBox;
        private System.Windows.Forms.Label songNameLabel;
        private System.Windows.Forms.GroupBox fileInfoGroupBox;
        private System.Windows.Forms.GroupBox filePathGroupBox;
        private System.Windows.Forms.Label filePathValue;
        private System.Windows.Forms.Label resisteredDayValue;
        private System.Windows.Forms.Label channelValue;
        private System.Windows.Forms.Label sanplingRateValue;
        private System.Windows.Forms.Label bitrateValue;
        private System.Windows.Forms.Label durationValue;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label labelChannel;
        private System.Windows.Forms.Label labelSamplingRate;
        private System.Windows.Forms.Label labelBitrate;
        private System.Windows.Forms.Label labelDuration;
        private System.Windows.Forms.GroupBox groupBoxAlbumArt;
        private System.Windows.Forms.Button referenceImageButton;
        private System.Windows.Forms.Button deleteImageButton;
        private System.Windows.Forms.Label fileSizeValue;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.Label codecValue;
        private System.Windows.Forms.Label codecLabel;
        private Zalnodor.Controls.IxdavoStarRatingButton ratingStarButton;
        private Zalnodor.Controls.IxdavoGenreComboBox genreComboBox;
        private System.Windows.Forms.Label protecedValue;
        private System.Windows.Forms.Label label17;
        private Zalnodor.Controls.IxdavoAlbumArtPictureBox albumArtPictureBox;
    }
}

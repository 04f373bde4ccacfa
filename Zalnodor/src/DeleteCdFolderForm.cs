/*
 * Asks the user a Yes/No/Cancel question before CD import when a folder is duplicated. Each button
 * closes the form, and the caller reads the answer from DialogResult. Enter maps to Yes and Esc to
 * Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalnodor
{
	/// <summary>
	/// CD取り込み時のフォルダ重複確認フォーム
	/// </summary>
	public class DeleteCdFolderForm : Form
	{
		/// <summary>
		/// フォームデザイナで使用する変数
		/// </summary>
		private System.ComponentModel.IContainer components;

        private PictureBox sysIcon;
        private Label label1;
        private Label label2;
        private Button buttonYes;
        private Button buttonNo;
        private Button buttonCancel;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DeleteCdFolderForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// フォームロード
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">EventArgs</param>
		private void DeleteCdFolderForm_Load(object sender, EventArgs e)
		{
            //
            // システムアイコン
            //
            this.sysIcon.Image = SystemIcons.Question.ToBitmap();

            // Cancel gets initial focus, while Enter still triggers the accept button, Yes.
            this.buttonCancel.Focus();
		}

		#region ボタン動作
		/// <summary>
		/// フォーム終了
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">EventArgs</param>
		private void button_Click(object sender, EventArgs e)
		{
			// Before Click fires, the button's DialogResult property has already set the form's
			// DialogResult. Close then ends the form even when it was shown modeless.
			this.Close();
		}
		#endregion

		#region 終了処理

        /// <summary>
        /// リソースを破棄します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false</param>
        protected override void Dispose( bool disposing )
        {
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows フォーム デザイナで生成されたコード 

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteCdFolderForm));
            this.sysIcon = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonYes = new System.Windows.Forms.Button();
            this.buttonNo = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.sysIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // sysIcon
            // 
            resources.ApplyResources(this.sysIcon, "sysIcon");
            this.sysIcon.Name = "sysIcon";
            this.sysIcon.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonYes
            // 
            this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.buttonYes, "buttonYes");
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonYes.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonNo
            // 
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.buttonNo, "buttonNo");
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.UseVisualStyleBackColor = true;
            this.buttonNo.Click += new System.EventHandler(this.button_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.button_Click);
            // 
            // DeleteCdFolderForm
            // 
            this.AcceptButton = this.buttonYes;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.sysIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteCdFolderForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DeleteCdFolderForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sysIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}

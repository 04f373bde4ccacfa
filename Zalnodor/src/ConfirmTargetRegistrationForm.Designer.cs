using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zalnodor.Common;

namespace Zalnodor
{
  public partial class ConfirmTargetRegistrationForm : Form
  {
    private IContainer components;

    private PictureBox pictureBoxSysIcon;
    private Label      labelMessage;
    private RadioButton radioButtonResisterTarget;
    private RadioButton radioButtonCreateDataBaseOnly;
    private Button     buttonYes;
    private Button     buttonNo;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmTargetRegistrationForm));
      this.pictureBoxSysIcon = new System.Windows.Forms.PictureBox();
      this.labelMessage = new System.Windows.Forms.Label();
      this.radioButtonResisterTarget = new System.Windows.Forms.RadioButton();
      this.radioButtonCreateDataBaseOnly = new System.Windows.Forms.RadioButton();
      this.buttonYes = new System.Windows.Forms.Button();
      this.buttonNo = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize) (this.pictureBoxSysIcon)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBoxSysIcon
      // 
      resources.ApplyResources(this.pictureBoxSysIcon, "pictureBoxSysIcon");
      this.pictureBoxSysIcon.Name = "pictureBoxSysIcon";
      this.pictureBoxSysIcon.TabStop = false;
      // 
      // labelMessage
      // 
      resources.ApplyResources(this.labelMessage, "labelMessage");
      this.labelMessage.Name = "labelMessage";
      // 
      // radioButtonResisterTarget
      // 
      resources.ApplyResources(this.radioButtonResisterTarget, "radioButtonResisterTarget");
      this.radioButtonResisterTarget.Name = "radioButtonResisterTarget";
      this.radioButtonResisterTarget.TabStop = true;
      this.radioButtonResisterTarget.UseVisualStyleBackColor = true;
      // 
      // radioButtonCreateDataBaseOnly
      // 
      resources.ApplyResources(this.radioButtonCreateDataBaseOnly, "radioButtonCreateDataBaseOnly");
      this.radioButtonCreateDataBaseOnly.Name = "radioButtonCreateDataBaseOnly";
      this.radioButtonCreateDataBaseOnly.TabStop = true;
      this.radioButtonCreateDataBaseOnly.UseVisualStyleBackColor = true;
      // 
      // buttonYes
      // 
      this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
      resources.ApplyResources(this.buttonYes, "buttonYes");
      this.buttonYes.Name = "buttonYes";
      this.buttonYes.UseVisualStyleBackColor = true;
      this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
      // 
      // buttonNo
      // 
      this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
      resources.ApplyResources(this.buttonNo, "buttonNo");
      this.buttonNo.Name = "buttonNo";
      this.buttonNo.UseVisualStyleBackColor = true;
      this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
      // 
      // ConfirmTargetRegistrationForm
      // 
      this.AcceptButton = this.buttonYes;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.CancelButton = this.buttonNo;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.buttonNo);
      this.Controls.Add(this.buttonYes);
      this.Controls.Add(this.radioButtonCreateDataBaseOnly);
      this.Controls.Add(this.radioButtonResisterTarget);
      this.Controls.Add(this.labelMessage);
      this.Controls.Add(this.pictureBoxSysIcon);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ConfirmTargetRegistrationForm";
      this.ShowInTaskbar = false;
      ((System.ComponentModel.ISupportInitialize) (this.pictureBoxSysIcon)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}

/*
 * Code side of a Yes/No dialog that asks how a new target should be handled. After the designer
 * builds the controls, InitializeControl sets the caption, question icon and default choice.
 * Callers read OperationMode once the dialog closes.
 */
using System;
using System.Drawing;
using Zalnodor.Common;

namespace Zalnodor
{
  public partial class ConfirmTargetRegistrationForm
  {
    public ConfirmTargetRegistrationForm()
    {
      this.InitializeComponent();
      // Must run after InitializeComponent, because it uses controls that call creates.
      this.InitializeControl();
    }

    public ConfirmNewTargetOperationMode OperationMode
    {
      get
      {
        // Any state other than the register option being checked maps to the database-only mode,
        // including neither option being checked.
        if (this.radioButtonResisterTarget.Checked)
        {
          return ConfirmNewTargetOperationMode.ResisterTarget;
        }
        else
        {
          return ConfirmNewTargetOperationMode.CreateDataBaseOnlyWithoutResistration;
        }
      }
    }

    private void buttonYes_Click(object sender, EventArgs e)
    {
    }

    private void buttonNo_Click(object sender, EventArgs e)
    {
    }

    private void InitializeControl()
    {
      this.Text                          = this.ProductName;
      this.pictureBoxSysIcon.Image       = SystemIcons.Question.ToBitmap();
      // Registration is the default choice when the dialog opens.
      this.radioButtonResisterTarget.Checked = true;
    }
  }
}

using System.Windows.Forms;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Check box that draws its focus rectangle around the whole control, so focus shows even
    /// when it has no text.
    /// </summary>
    public class IxdavoFocusCheckBox : CheckBox
    {
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (this.Focused && this.ShowFocusCues)
            {
                ControlPaint.DrawFocusRectangle(pevent.Graphics, this.ClientRectangle);
            }
        }
    }
}

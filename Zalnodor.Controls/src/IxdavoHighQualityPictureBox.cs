using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Picture box that scales its image with high-quality bicubic interpolation.
    /// </summary>
    public class IxdavoHighQualityPictureBox : PictureBox
    {
        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            pe.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            base.OnPaint(pe);
        }
    }
}

/*
 * Lets the base class draw the item, then paints the stars over it to the right of the text.
 * GetPreferredSize adds the stars' total width so the menu leaves room for them. Either property's
 * setter invalidates, so a change is repainted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Drawing;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Menu item that shows its rating as StarCount copies of StarImage after its text.
    /// </summary>
    public class IxdavoToolStripFavariteMenuItem : ToolStripMenuItem
    {
        private int _starCount;
        private Image _starImage;

        /// <summary>
        /// Left edge of the text in a drop-down menu, after the check/image margin.
        /// </summary>
        private int _textLeft = 32;

        [Description("表示する星の数を指定します。")]
        [Category("星イメージ設定")]
        public int StarCount
        {
            set
            {
                this._starCount = value;
                this.Invalidate();
            }
            get { return this._starCount; }
        }

        [Description("星イメージを指定します。")]
        [Category("星イメージ設定")]
        public Image StarImage
        {
            set
            {
                this._starImage = value;
                this.Invalidate();
            }
            get { return this._starImage; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (this._starImage == null)
            {
                return;
            }
            // Example: text measured at 30 px puts the first star at x = 62 and the next at 62
            // plus the star width. With no text the stars start at 32.
            int x = this._textLeft;
            if (!string.IsNullOrEmpty(this.Text))
            {
                x += TextRenderer.MeasureText(this.Text, this.Font).Width;
            }
            // Centred vertically: a 22 px item and a 16 px star give y = 3.
            int y = (this.Height - this._starImage.Height) / 2;
            for (int i = 0; i < this._starCount; i++)
            {
                e.Graphics.DrawImage(this._starImage, x + (i * this._starImage.Width), y, this._starImage.Width, this._starImage.Height);
            }
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            // Wide enough for the stars after the text.
            Size size = base.GetPreferredSize(constrainingSize);
            if (this._starImage != null)
            {
                // Example: 3 stars of 16 px add 48 px.
                size.Width += this._starCount * this._starImage.Width;
                size.Height = Math.Max(size.Height, this._starImage.Height);
            }
            return size;
        }
    }
}

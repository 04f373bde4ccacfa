using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Small impression map: draws a grid over the -4..4 impression range on both axes (x to the
    /// right, y upwards, as the impression map) and the playing song's point on it.
    /// </summary>
    public class IxdavoChartMap : Control
    {
        /// <summary>
        /// Half-width of the map in impression units.
        /// </summary>
        private const float MAX_IMPRESSION_VALUE = 4.0f;

        private Color _gridLineColor = Color.FromArgb(205, 220, 236);
        private Image _impressionPointImage;
        private bool _pointVisible;
        private PointF _songPoint = PointF.Empty;

        /// <summary>
        /// constructor
        /// </summary>
        public IxdavoChartMap()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// on paint
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // The point is painted last so it stays on top of the grid.
            using (Brush brush = new SolidBrush(this.BackColor))
            {
                pe.Graphics.FillRectangle(brush, this.ClientRectangle);
            }
            this.DrawGridLine(pe.Graphics);
            if (this.PointVisible)
            {
                this.DrawSongPoint(pe.Graphics);
            }
        }

        /// <summary>
        /// グリッド線の描画
        /// </summary>
        /// <param name="g"></param>
        private void DrawGridLine(Graphics g)
        {
            int right = this.Width - 1;
            int bottom = this.Height - 1;
            using (Pen gridPen = new Pen(this.GridLineColor))
            {
                g.DrawRectangle(gridPen, 0, 0, right, bottom);
                // The two axes through 0 are solid; one dashed line per impression unit between.
                g.DrawLine(gridPen, right / 2, 0, right / 2, bottom);
                g.DrawLine(gridPen, 0, bottom / 2, right, bottom / 2);
                gridPen.DashStyle = DashStyle.Dash;
                int count = (int)(MAX_IMPRESSION_VALUE * 2);
                for (int n = 1; n < count; n++)
                {
                    int x = right * n / count;
                    int y = bottom * n / count;
                    g.DrawLine(gridPen, x, 0, x, bottom);
                    g.DrawLine(gridPen, 0, y, right, y);
                }
            }
        }

        /// <summary>
        /// 曲ポイントの描画
        /// </summary>
        /// <param name="g"></param>
        private void DrawSongPoint(Graphics g)
        {
            Point center = this.ToClientPoint(this.SongPoint);
            if (this.ImapressionPointImage != null)
            {
                g.DrawImage(this.ImapressionPointImage,
                    center.X - this.ImapressionPointImage.Width / 2,
                    center.Y - this.ImapressionPointImage.Height / 2,
                    this.ImapressionPointImage.Width,
                    this.ImapressionPointImage.Height);
            }
            else
            {
                using (Brush brush = new SolidBrush(this.ForeColor))
                {
                    g.FillEllipse(brush, center.X - 2, center.Y - 2, 5, 5);
                }
            }
        }

        /// <summary>
        /// Maps an impression value to client pixels; values outside -4..4 stay on the edge.
        /// For example, (2, 2) on a 81x81 map is at (60, 20).
        /// </summary>
        private Point ToClientPoint(PointF value)
        {
            float x = System.Math.Max(-MAX_IMPRESSION_VALUE, System.Math.Min(MAX_IMPRESSION_VALUE, value.X));
            float y = System.Math.Max(-MAX_IMPRESSION_VALUE, System.Math.Min(MAX_IMPRESSION_VALUE, value.Y));
            int px = (int)((x + MAX_IMPRESSION_VALUE) / (MAX_IMPRESSION_VALUE * 2) * (this.Width - 1));
            int py = (int)((MAX_IMPRESSION_VALUE - y) / (MAX_IMPRESSION_VALUE * 2) * (this.Height - 1));
            return new Point(px, py);
        }

        #region プロパティ
        /// <summary>
        /// グリッド線の色
        /// </summary>
        [Category("表示")]
        public Color GridLineColor
        {
            get { return _gridLineColor; }
            set { _gridLineColor = value; Invalidate(); }
        }

        /// <summary>
        /// 曲ポイントのイメージ
        /// </summary>
        [Category("表示")]
        public Image ImapressionPointImage
        {
            get { return _impressionPointImage; }
            set { _impressionPointImage = value; Invalidate(); }
        }

        /// <summary>
        /// 曲ポイントを表示するかどうか
        /// </summary>
        [Category("表示")]
        public bool PointVisible
        {
            get { return _pointVisible; }
            set { _pointVisible = value; Invalidate(); }
        }

        /// <summary>
        /// 曲ポイント(印象値)
        /// </summary>
        [Category("表示")]
        public PointF SongPoint
        {
            get { return _songPoint; }
            set { _songPoint = value; Invalidate(); }
        }
        #endregion
    }
}

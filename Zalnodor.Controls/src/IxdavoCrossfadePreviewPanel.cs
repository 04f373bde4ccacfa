/*
 * Draws a crossfade preview as a timeline made of a left margin, an overlap band and a right
 * margin. An outgoing shape falls across the band and an incoming shape rises across it, under a
 * frame with dashed guides and an optional time cursor. OnPaint turns OverlapTime and MarginTime
 * into a pixel scale and hands the centre point and half the overlap width to each helper, which
 * work out the band edges from them. Every property setter calls Invalidate, so each change
 * appears on the next paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    public class IxdavoCrossfadePreviewPanel : Control
    {
        /// <summary>
        /// Cursor position in seconds, counted from the start of the left margin. At 0 the cursor
        /// sits at the left edge of the area, and at MarginTime it sits at the start of the
        /// overlap. Values past the span are not clamped.
        /// </summary>
        private double _currentTime;
        /// <summary>
        /// Overlap width in seconds; it defaults to 10 and the setter caps it at 20.
        /// </summary>
        private int _overlapTime = 10;
        private int _marginTime = 5;
        private int _volume;
        private Color _frameColor = Color.FromArgb(208, 208, 191);
        private bool _enableCursol;
        private System.ComponentModel.IContainer components;

        public IxdavoCrossfadePreviewPanel()
        {
            InitializeComponent();

            // Double buffering with all painting in WM_PAINT avoids a separate background erase.
            // ResizeRedraw is needed because every coordinate below comes from Width and Height.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.Width == 0 || this.Height == 0)
            {
                return;
            }

            // With both times zero the span below would be zero, and the pixel scale would be a
            // division by zero, so nothing is drawn.
            if (this.OverlapTime == 0 && this.MarginTime == 0)
            {
                return;
            }

            // 楽曲エリア
            Rectangle drawRect = new Rectangle(2, 2, this.Width - 4, this.Height - 4);
            // 図形の中心座標
            float xCenter = this.Width / 2f;
            float yCenter = this.Height / 2f;
            PointF centerPoint = new PointF(xCenter, yCenter);
            // 1秒の描画幅
            int totalTime = (this.OverlapTime + (this.MarginTime * 2));
            // Pixels per tenth of a second; the helpers multiply it by 10 to get pixels per
            // second. For example, Width 204 gives a 200 px area, and with overlap 10 and margin 5
            // the span is 20 s, so the scale is 1 px per tenth.
            float unitTimeWidth = (float)drawRect.Width / (float)(totalTime * 10);
            // In that example this is 10 * 1 * 10 / 2 = 50. The band then runs from x 52 to x 152
            // around the centre at 102, which leaves 50 px (5 s) of margin on each side.
            float halfOverlapTime = (float)(this.OverlapTime * unitTimeWidth * 10f) / 2f;

            // 楽曲状態
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The song shapes are filled first, the frame and guides are drawn over them, and the
            // cursor is drawn last so it stays on top.
            this.DrawLeftSong(pe.Graphics, drawRect, centerPoint, halfOverlapTime);
            this.DrawRightSong(pe.Graphics, drawRect, centerPoint, halfOverlapTime);
            this.DrawFrameLine(pe.Graphics, drawRect, centerPoint, halfOverlapTime);
            if (this.EnableCursol)
            {
                this.DrawCurrentTime(pe.Graphics, drawRect, centerPoint, halfOverlapTime, unitTimeWidth);
            }
        }

        private void DrawBackground(Graphics g, Rectangle drawRect)
        {
            using (Brush brush = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(brush, drawRect);
            }
        }

        private void DrawFrameLine(Graphics g, Rectangle drawRect, PointF centerPoint, float halfOverlapTime)
        {
            float xLeft = centerPoint.X - halfOverlapTime;
            float xRight = centerPoint.X + halfOverlapTime;

            using (Pen pen = new Pen(this.FrameColor))
            {
                g.DrawRectangle(pen, drawRect);
                // The dash style is set after the border is drawn, so the border is solid and only
                // the three vertical guides are dashed: overlap start, centre and overlap end.
                pen.DashStyle = DashStyle.Dash;
                g.DrawLine(pen,
                    new PointF(xLeft, drawRect.Top),
                    new PointF(xLeft, drawRect.Bottom));
                g.DrawLine(pen,
                    new PointF(centerPoint.X, drawRect.Top),
                    new PointF(centerPoint.X, drawRect.Bottom));
                g.DrawLine(pen,
                    new PointF(xRight, drawRect.Top),
                    new PointF(xRight, drawRect.Bottom));
            }
        }

        /// <summary>
        /// The outgoing song is full height (inset 4 px top and bottom) up to the overlap start.
        /// Its top edge then slopes down to the bottom at the overlap end, so the shape tapers to
        /// nothing across the band.
        /// </summary>
        private void DrawLeftSong(Graphics g, Rectangle drawRect, PointF centerPoint, float halfOverlapTime)
        {
            float xLeft = centerPoint.X - halfOverlapTime;
            float xRight = centerPoint.X + halfOverlapTime;

            PointF[] polygonPoints = new PointF[] {
                new PointF(drawRect.Left, drawRect.Top + 4),
                new PointF(xLeft, drawRect.Top + 4),
                new PointF(xRight, drawRect.Bottom - 4),
                new PointF(drawRect.Left, drawRect.Bottom - 4),
                new PointF(drawRect.Left, drawRect.Top + 4)
            };

            RectangleF pgfRect = new RectangleF(drawRect.X, drawRect.Y, xRight, drawRect.Height);

            using (LinearGradientBrush lgb = new LinearGradientBrush(pgfRect,
                Color.FromArgb(50, Color.FromArgb(230, 171, 129)),
                Color.FromArgb(255, Color.FromArgb(230, 171, 129)),
                LinearGradientMode.Horizontal))
            {
                g.FillPolygon(lgb, polygonPoints);
            }
        }

        /// <summary>
        /// The incoming song mirrors the outgoing one: its top edge rises from the bottom at the
        /// overlap start to the top at the overlap end, then stays full height to the right edge,
        /// crossing the left shape.
        /// </summary>
        private void DrawRightSong(Graphics g, Rectangle drawRect, PointF centerPoint, float halfOverlapTime)
        {
            float xLeft = centerPoint.X - halfOverlapTime;
            float xRight = centerPoint.X + halfOverlapTime;

            PointF[] polygonPoints = new PointF[] {
                new PointF(drawRect.Right, drawRect.Top + 4),
                new PointF(drawRect.Right, drawRect.Bottom - 4),
                new PointF(xLeft, drawRect.Bottom - 4),
                new PointF(xRight, drawRect.Top + 4),
                new PointF(drawRect.Right, drawRect.Top + 4)
            };

            RectangleF pgfRect = new RectangleF(xLeft, drawRect.Y, xRight, drawRect.Height);

            using (LinearGradientBrush lgb = new LinearGradientBrush(pgfRect,
                Color.FromArgb(255, Color.FromArgb(157, 243, 218)),
                Color.FromArgb(50, Color.FromArgb(157, 243, 218)),
                LinearGradientMode.Horizontal))
            {
                g.FillPolygon(lgb, polygonPoints);
            }
        }

        private void DrawCurrentTime(Graphics g, Rectangle drawRect, PointF centerPoint, float halfOverlapTime, float unitTimeWidth)
        {
            int cursolWidth = 4;
            // Takes the x of the overlap start minus the seconds still left before it. With the
            // numbers above, CurrentTime 7.5 gives 102 - 50 - (5 - 7.5) * 10 = 77. The cast
            // truncates, and the 4 px bar starts at that x instead of centring on it.
            int cursolX = (int)(centerPoint.X - halfOverlapTime - ((this.MarginTime - this.CurrentTime) * unitTimeWidth * 10));
            Rectangle cursolRect = new Rectangle(cursolX, drawRect.Y, cursolWidth, drawRect.Height);
            using (Brush b = new SolidBrush(Color.FromArgb(192, 27, 91)))
            {
                g.FillRectangle(b, cursolRect);
            }
        }

        public double CurrentTime
        {
            get { return _currentTime; }
            set
            {
                _currentTime = value;
                this.Invalidate();
            }
        }

        public int OverlapTime
        {
            get
            {
                return _overlapTime;
            }
            set
            {
                // Only the upper bound of 20 is applied; smaller values, negatives included, are
                // stored as given.
                if (value > 20)
                {
                    _overlapTime = 20;
                }
                else
                {
                    _overlapTime = value;
                }
                this.Invalidate();
            }
        }

        public int Volume
        {
            get { return _volume; }
            set
            {
                if (value > 100)
                {
                    _volume = 100;
                }
                else
                {
                    _volume = value;
                }
                this.Invalidate();
            }
        }

        public int MarginTime
        {
            get
            {
                return _marginTime;
            }
            set
            {
                _marginTime = value;
                this.Invalidate();
            }
        }

        public Color FrameColor
        {
            get { return _frameColor; }
            set
            {
                _frameColor = value;
                this.Invalidate();
            }
        }

        public bool EnableCursol
        {
            get
            {
                return _enableCursol;
            }
            set
            {
                _enableCursol = value;
                this.Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}

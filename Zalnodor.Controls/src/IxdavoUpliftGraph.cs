/*
 * Draws a line graph of four integer levels over a fixed grid of three columns and ten rows.
 * OnLayout works out the plot rectangle and cell sizes from the control size and stores them in
 * fields. OnPaint then fills the background, draws the grid and draws the line from those fields,
 * so correct output relies on layout having run before painting. Each public property stores its
 * value and calls Invalidate, which causes a repaint with the new setting.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zalnodor.Controls
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1501")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1806")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502")]
    public class IxdavoUpliftGraph : Control
    {
        /*  --------    列挙体      --------    */
        public enum UpliftLineType
        {
            Straight,
            Bezier,
            /// <summary>
            /// Circle is given Bezier's value, so the two names compare equal and cannot be told
            /// apart in a comparison or switch.
            /// </summary>
            Circle = Bezier,
        }

        /*  --------    メンバ変数  --------    */
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Plot area inside the margin, shared by all three drawing methods; it stays Empty until
        /// OnLayout first runs.
        /// </summary>
        private Rectangle _drawGraphRect = Rectangle.Empty;
        private int _drawGraphMargin = 10;
        private int _drawGridWidth;
        private int _drawGridHight;
        private Color _gridLineColor = Color.FromArgb(205, 220, 236);

        private Color _backgroundColor = Color.White;

        /// <summary>
        /// Levels on a 0 to 10 scale, where 10 maps to the top grid edge and 0 to the bottom; the
        /// default of 5 puts every point at mid-height.
        /// </summary>
        private int _upliftFirst = 5;
        private int _upliftSecond = 5;
        private int _upliftThird = 5;
        private int _upliftFourth = 5;
        private Color _upliftLineColor = Color.FromArgb(89, 120, 150);
        private int _upliftLineWidth = 3;
        private UpliftLineType _upliftPointType = UpliftLineType.Bezier;

        /// <summary>
        /// constructor
        /// </summary>
        public IxdavoUpliftGraph()
        {
            InitializeComponent();

            // With UserPaint and AllPaintingInWmPaint set, the control skips the separate
            // background erase and paints everything in OnPaint into an off-screen buffer, which
            // avoids flicker. ResizeRedraw repaints the whole control on each resize.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// initialize component
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.MinimumSize = new Size(100, 100);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// on layout
        /// </summary>
        /// <param name="levent"></param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Height minus both margins is rounded down to a multiple of 10, so each of the ten
            // rows is a whole number of pixels; Height 100 gives 80 and a row height of 8. Width
            // is rounded down to a multiple of 3 before the margins are removed; Width 200 gives
            // 198 - 20 = 178 and a column width of 178 / 3 = 59.
            _drawGraphRect = new Rectangle(
                    _drawGraphMargin,
                    _drawGraphMargin,
                    ((Width / 3) * 3) - (_drawGraphMargin * 2),
                    ((Height - (_drawGraphMargin * 2)) / 10) * 10
            );
            _drawGridWidth = _drawGraphRect.Width / 3;
            _drawGridHight = _drawGraphRect.Height / 10;

            base.OnLayout(levent);
        }

        /// <summary>
        /// on paint
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Order matters because each step paints over the previous one, so the line ends on
            // top of the grid and the grid on top of the background.
            this.DrawBackground(pe.Graphics);
            this.DrawGridLine(pe.Graphics);
            this.DrawUpliftLine(pe.Graphics);
        }

        /// <summary>
        /// 背景の描画
        /// </summary>
        /// <param name="g"></param>
        private void DrawBackground(Graphics g)
        {
            using (Brush brush = new SolidBrush(this.BackgroundColor))
            {
                g.FillRectangle(brush, this.ClientRectangle);
            }
        }

        /// <summary>
        /// グリッド線の描画
        /// </summary>
        /// <param name="g"></param>
        private void DrawGridLine(Graphics g)
        {
            using (Pen gridPen = new Pen(this.GridLineColor))
            {
                // The outer border closes the grid, so the loops draw only the 2 inner vertical
                // lines and the 9 inner horizontal lines.
                g.DrawRectangle(gridPen, _drawGraphRect);
                for (int n = 1; n < 3; n++)
                {   // 縦線描画
                    g.DrawLine(
                            gridPen,
                            new Point(_drawGraphMargin + (_drawGridWidth * n), _drawGraphMargin),
                            new Point(_drawGraphMargin + (_drawGridWidth * n), _drawGraphMargin + _drawGraphRect.Height)
                    );
                }
                // Dash style is switched only after the border and vertical lines are drawn, so
                // those stay solid and only the horizontal lines are dashed.
                gridPen.DashStyle = DashStyle.Dash;
                for (int n = 1; n < 10; n++)
                {   // 横線描画
                    g.DrawLine(
                            gridPen,
                            new Point(_drawGraphMargin, _drawGraphMargin + (_drawGridHight * n)),
                            new Point(_drawGraphMargin + _drawGraphRect.Width, _drawGraphMargin + (_drawGridHight * n))
                    );
                }
            }
        }

        /// <summary>
        /// 高揚度線の描画
        /// </summary>
        /// <param name="g"></param>
        private void DrawUpliftLine(Graphics g)
        {
            Point[] points = new Point[4];
            points[0].X = _drawGraphMargin;
            // Y counts down from the top edge. With a margin of 10 and a row height of 8, a level
            // of 7 gives 10 + (10 - 7) * 8 = 34. Levels are not clamped, so values above 10 or
            // below 0 place the point outside the grid.
            points[0].Y = _drawGraphMargin + ((10 - this.UpliftFirst) * _drawGridHight);
            points[1].X = _drawGraphMargin + _drawGridWidth;
            points[1].Y = _drawGraphMargin + ((10 - this.UpliftSecond) * _drawGridHight);
            points[2].X = _drawGraphMargin + (_drawGridWidth * 2);
            points[2].Y = _drawGraphMargin + ((10 - this.UpliftThird) * _drawGridHight);
            // The last point sits three full columns to the right. This can stop short of the
            // rectangle's right edge by the remainder of the width divided by 3, which is 1 pixel
            // in the 178-wide example.
            points[3].X = _drawGraphMargin + (_drawGridWidth * 3);
            points[3].Y = _drawGraphMargin + ((10 - this.UpliftFourth) * _drawGridHight);

            using (Pen upliftPen = new Pen(this.UpliftLineColor, this.UpliftLineWidth))
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    // AddLines joins the four points in order with straight segments, forming one
                    // open path that is stroked with a single pen.
                    path.AddLines(points);
                    g.DrawPath(upliftPen, path);
                }
            }
        }


        /// <summary>
        /// グリッド線色
        /// </summary>
        [System.ComponentModel.Category("色設定")]
        [System.ComponentModel.Description("グリッド線の色を指定します。")]
        public Color GridLineColor
        {
            get { return _gridLineColor; }
            // Setting this property, or any of the properties below, calls Invalidate so the
            // control repaints with the new value; the value itself is stored without any check.
            set { _gridLineColor = value; Invalidate(); }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        [System.ComponentModel.Category("色設定")]
        [System.ComponentModel.Description("グラフの背景色を指定します。")]
        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; Invalidate(); }
        }

        /// <summary>
        /// 高揚度１
        /// </summary>
        [System.ComponentModel.Category("高揚度設定")]
        [System.ComponentModel.Description("高揚度１を指定します。")]
        public int UpliftFirst
        {
            get { return _upliftFirst; }
            set { _upliftFirst = value; Invalidate(); }
        }

        /// <summary>
        /// 高揚度２
        /// </summary>
        [System.ComponentModel.Category("高揚度設定")]
        [System.ComponentModel.Description("高揚度2を指定します。")]
        public int UpliftSecond
        {
            get { return _upliftSecond; }
            set { _upliftSecond = value; Invalidate(); }
        }

        /// <summary>
        /// 高揚度３
        /// </summary>
        [System.ComponentModel.Category("高揚度設定")]
        [System.ComponentModel.Description("高揚度3を指定します。")]
        public int UpliftThird
        {
            get { return _upliftThird; }
            set { _upliftThird = value; Invalidate(); }
        }

        /// <summary>
        /// 高揚度４
        /// </summary>
        [System.ComponentModel.Category("高揚度設定")]
        [System.ComponentModel.Description("高揚度4を指定します。")]
        public int UpliftFourth
        {
            get { return _upliftFourth; }
            set { _upliftFourth = value; Invalidate(); }
        }

        /// <summary>
        /// 高揚度線色
        /// </summary>
        [System.ComponentModel.Category("高揚度設定")]
        [System.ComponentModel.Description("高揚度線色を指定します。")]
        public Color UpliftLineColor
        {
            get { return _upliftLineColor; }
            set { _upliftLineColor = value; Invalidate(); }
        }

        /// <summary>
        /// 高揚度線の線幅
        /// </summary>
        [System.ComponentModel.Category("高揚度設定")]
        [System.ComponentModel.Description("高揚度線の線幅を指定します。")]
        public int UpliftLineWidth
        {
            get { return _upliftLineWidth; }
            set { _upliftLineWidth = value; Invalidate(); }
        }

        /// <summary>
        /// 高揚度線のタイプ
        /// </summary>
        [System.ComponentModel.Category("高揚度設定")]
        [System.ComponentModel.Description("高揚度線のタイプを指定します。")]
        public UpliftLineType UpliftPointType
        {
            get { return _upliftPointType; }
            set { _upliftPointType = value; Invalidate(); }
        }
    }
}

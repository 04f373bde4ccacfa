// Stands in for the JCHART ActiveX chart control (the OCX behind JCHARTLib._DJChart, CLSID
// 1BE5DA52-F5BB-477A-BE83-7F0B15D4F339): a plain managed renderer drawn by JChartHost. It keeps the
// points, point labels, type labels and bubbles it is given, draws them inside the display area, zooms
// and pans that area, and raises JChartEvent to connected sinks as the OCX does: mouse actions
// 1/2/4/8/16/32 (right/left down, double click, up) with the point under the mouse or -1, and 237
// when a zoom ends. Colours are BGR-packed ints; -1 means none.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JCHARTLib;

namespace JChartStandIn
{
    public class JChartRenderer : _DJChart, IDisposable
    {
        private const int ZoomEndAction = 237;
        private const int ZoomSteps = 6;

        private class ChartPoint
        {
            public int Id;
            public double X, Y, Z;
            public string Label;
            public int Color;
            public bool Enabled = true;
            public bool LabelEnabled;
        }

        private class TypeLabel
        {
            public short Id;
            public string Text;
            public int TextColor, BackColor, FrameColor;
            public double X, Y, Z;
            public bool Enabled = true;
        }

        private class Bubble
        {
            public short Id;
            public double X, Y, Z, Radius;
            public int Color;
            public bool Enabled = true;
        }

        private readonly Control _host;
        private readonly List<ChartPoint> _points = new List<ChartPoint>();
        private readonly List<TypeLabel> _typeLabels = new List<TypeLabel>();
        private readonly List<Bubble> _bubbles = new List<Bubble>();
        private readonly List<_DJChartEvents> _sinks = new List<_DJChartEvents>();
        private short _nextTypeLabelId = 1;
        private short _nextBubbleId = 1;

        // whole map range and the part of it shown (min/max for x, y, z)
        private double[] _range = { -1, 1, -1, 1, 0, 0 };
        private double[] _display = { -1, 1, -1, 1, 0, 0 };

        private int _mouseEvents;
        private int _autoZoom;
        private bool _zoomEnabled = true;
        private int _backColor = 0xFFFFFF;
        private short _pointRadius = 4;
        private short _labelHeight = 12;
        private string _labelFace = SystemFonts.DefaultFont.FontFamily.Name;
        private int _labelTextColor = 0;
        private int _labelBackColor = 0xFFFFFF;
        private int _labelFrameColor = 0;

        private Timer _zoomTimer;
        private double[] _zoomFrom;
        private double[] _zoomTo;
        private int _zoomStep;

        public JChartRenderer(Control host)
        {
            _host = host;
        }

        #region events
        internal void Advise(_DJChartEvents sink)
        {
            _sinks.Add(sink);
        }

        internal void Unadvise(_DJChartEvents sink)
        {
            _sinks.Remove(sink);
        }

        private void Raise(int action, int id, int x, int y, double dX, double dY)
        {
            foreach (_DJChartEvents sink in _sinks.ToArray())
            {
                sink.JChartEvent(action, id, x, y, dX, dY);
            }
        }

        /// <summary>Mouse action on the host at pixel (x, y): raises the enabled action and runs the auto zoom.</summary>
        internal void MouseAction(MouseButtons button, bool doubleClick, bool up, int x, int y, Rectangle area)
        {
            bool left = button == MouseButtons.Left;
            if (!left && button != MouseButtons.Right)
            {
                return;
            }
            int action = up ? (left ? 32 : 16) : doubleClick ? (left ? 8 : 4) : (left ? 2 : 1);
            double dX = _display[0] + (_display[1] - _display[0]) * x / Math.Max(1, area.Width);
            double dY = _display[3] - (_display[3] - _display[2]) * y / Math.Max(1, area.Height);
            ChartPoint hit = HitTest(x, y, area);
            int id = hit == null ? -1 : hit.Id;

            if ((_mouseEvents & action) != 0)
            {
                Raise(action, id, x, y, dX, dY);
            }

            // auto zoom flags: 1/2 single click on space, 4/8 double click on space, 16/32 and 64/128 on a point
            if (!up && _zoomEnabled)
            {
                int flag = (doubleClick ? (left ? 8 : 4) : (left ? 2 : 1)) << (hit == null ? 0 : 4);
                if ((_autoZoom & flag) != 0)
                {
                    double factor = left ? 0.5 : 2.0;
                    double halfW = (_display[1] - _display[0]) * factor / 2;
                    double halfH = (_display[3] - _display[2]) * factor / 2;
                    ZoomArea(dX - halfW, dY + halfH, dX + halfW, dY - halfH);
                }
            }
        }

        private ChartPoint HitTest(int x, int y, Rectangle area)
        {
            for (int i = _points.Count - 1; i >= 0; i--)
            {
                ChartPoint p = _points[i];
                if (p.Enabled)
                {
                    PointF c = ToPixel(p.X, p.Y, area);
                    double dx = c.X - x;
                    double dy = c.Y - y;
                    if (dx * dx + dy * dy <= (_pointRadius + 2) * (_pointRadius + 2))
                    {
                        return p;
                    }
                }
            }
            return null;
        }
        #endregion

        #region drawing
        private PointF ToPixel(double x, double y, Rectangle area)
        {
            double w = _display[1] - _display[0];
            double h = _display[3] - _display[2];
            return new PointF(
                (float)(area.Left + (w == 0 ? 0 : (x - _display[0]) / w * area.Width)),
                (float)(area.Top + (h == 0 ? 0 : (_display[3] - y) / h * area.Height)));
        }

        private static Color ToColor(int bgr)
        {
            return Color.FromArgb(bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF);
        }

        internal void Draw(Graphics g, Rectangle area)
        {
            g.Clear(ToColor(_backColor));
            foreach (Bubble b in _bubbles)
            {
                if (b.Enabled)
                {
                    PointF c = ToPixel(b.X, b.Y, area);
                    PointF e = ToPixel(b.X + b.Radius, b.Y - b.Radius, area);
                    float rx = e.X - c.X;
                    float ry = e.Y - c.Y;
                    using (Brush brush = new SolidBrush(Color.FromArgb(128, ToColor(b.Color))))
                    {
                        g.FillEllipse(brush, c.X - rx, c.Y - ry, 2 * rx, 2 * ry);
                    }
                }
            }
            using (Font font = new Font(_labelFace, _labelHeight, GraphicsUnit.Pixel))
            {
                foreach (TypeLabel t in _typeLabels)
                {
                    if (t.Enabled)
                    {
                        PointF c = ToPixel(t.X, t.Y, area);
                        SizeF s = g.MeasureString(t.Text, font);
                        DrawLabel(g, font, t.Text, new RectangleF(c.X - s.Width / 2, c.Y - s.Height / 2, s.Width, s.Height),
                            t.TextColor, t.BackColor, t.FrameColor);
                    }
                }
                foreach (ChartPoint p in _points)
                {
                    if (p.Enabled)
                    {
                        PointF c = ToPixel(p.X, p.Y, area);
                        using (Brush brush = new SolidBrush(ToColor(p.Color)))
                        {
                            g.FillEllipse(brush, c.X - _pointRadius, c.Y - _pointRadius, 2 * _pointRadius, 2 * _pointRadius);
                        }
                    }
                }
                foreach (ChartPoint p in _points)
                {
                    if (p.Enabled && p.LabelEnabled && !string.IsNullOrEmpty(p.Label))
                    {
                        PointF c = ToPixel(p.X, p.Y, area);
                        SizeF s = g.MeasureString(p.Label, font);
                        DrawLabel(g, font, p.Label, new RectangleF(c.X + _pointRadius + 2, c.Y - s.Height / 2, s.Width, s.Height),
                            _labelTextColor, _labelBackColor, _labelFrameColor);
                    }
                }
            }
        }

        private static void DrawLabel(Graphics g, Font font, string text, RectangleF r, int textColor, int backColor, int frameColor)
        {
            if (backColor != -1)
            {
                using (Brush back = new SolidBrush(ToColor(backColor)))
                {
                    g.FillRectangle(back, r);
                }
            }
            if (frameColor != -1)
            {
                using (Pen frame = new Pen(ToColor(frameColor)))
                {
                    g.DrawRectangle(frame, r.X, r.Y, r.Width, r.Height);
                }
            }
            using (Brush brush = new SolidBrush(ToColor(textColor)))
            {
                g.DrawString(text, font, brush, r.Location);
            }
        }

        private void Changed()
        {
            _host.Invalidate();
        }
        #endregion

        #region lookups
        private ChartPoint FindPoint(int id)
        {
            return _points.Find(p => p.Id == id);
        }

        private TypeLabel FindTypeLabel(short id)
        {
            return _typeLabels.Find(t => t.Id == id);
        }

        private Bubble FindBubble(short id)
        {
            return _bubbles.Find(b => b.Id == id);
        }
        #endregion

        #region points and labels
        public bool AddPoint(int dwID, double dX, double dY, double dZ, string lpLabel, int ulRGB)
        {
            if (FindPoint(dwID) != null)
            {
                return false;
            }
            _points.Add(new ChartPoint { Id = dwID, X = dX, Y = dY, Z = dZ, Label = lpLabel, Color = ulRGB });
            Changed();
            return true;
        }

        public bool DeletePoint(int dwID)
        {
            bool removed = _points.RemoveAll(p => p.Id == dwID) > 0;
            Changed();
            return removed;
        }

        public bool DeleteAllPoint()
        {
            _points.Clear();
            Changed();
            return true;
        }

        public bool ClearData()
        {
            _points.Clear();
            _typeLabels.Clear();
            _bubbles.Clear();
            Changed();
            return true;
        }

        public bool SetLabel(int dwID, string lpLabel)
        {
            ChartPoint p = FindPoint(dwID);
            if (p == null)
            {
                return false;
            }
            p.Label = lpLabel;
            Changed();
            return true;
        }

        public void EnableLabel(int dwID, int bEnable)
        {
            ChartPoint p = FindPoint(dwID);
            if (p != null)
            {
                p.LabelEnabled = bEnable != 0;
                Changed();
            }
        }

        public void EnableAllLabel(int bEnable)
        {
            _points.ForEach(p => p.LabelEnabled = bEnable != 0);
            Changed();
        }

        public bool SetPoint(int dwID, double dX, double dY, double dZ)
        {
            ChartPoint p = FindPoint(dwID);
            if (p == null)
            {
                return false;
            }
            p.X = dX;
            p.Y = dY;
            p.Z = dZ;
            Changed();
            return true;
        }

        public bool SetPointColor(int dwID, int ulRGB)
        {
            ChartPoint p = FindPoint(dwID);
            if (p == null)
            {
                return false;
            }
            p.Color = ulRGB;
            Changed();
            return true;
        }

        public bool SetAllPointColor(int ulRGB)
        {
            _points.ForEach(p => p.Color = ulRGB);
            Changed();
            return true;
        }

        public bool EnablePoint(int dwID, int bEnable)
        {
            ChartPoint p = FindPoint(dwID);
            if (p == null)
            {
                return false;
            }
            p.Enabled = bEnable != 0;
            Changed();
            return true;
        }

        public int GetEnablePointCnt()
        {
            return _points.FindAll(p => p.Enabled).Count;
        }

        public int GetEnableLabelCnt()
        {
            return _points.FindAll(p => p.LabelEnabled).Count;
        }

        /// <summary>Gives the number of shown labels and the id of the first of them.</summary>
        public bool GetEnableLabelID(ref int plCnt, ref int pdwID)
        {
            List<ChartPoint> shown = _points.FindAll(p => p.LabelEnabled);
            plCnt = shown.Count;
            if (shown.Count == 0)
            {
                return false;
            }
            pdwID = shown[0].Id;
            return true;
        }

        public bool SetPointRadius(short sRadius)
        {
            _pointRadius = sRadius;
            Changed();
            return true;
        }

        public bool GetPointRadius(ref short psRadius)
        {
            psRadius = _pointRadius;
            return true;
        }

        public bool SetPointLabelInfo(short nHeight, string lpszFace, int ulTextRGB, int ulBackRGB, int ulFrameRGB)
        {
            _labelHeight = nHeight > 0 ? nHeight : _labelHeight;
            _labelFace = string.IsNullOrEmpty(lpszFace) ? _labelFace : lpszFace;
            _labelTextColor = ulTextRGB;
            _labelBackColor = ulBackRGB;
            _labelFrameColor = ulFrameRGB;
            Changed();
            return true;
        }

        public bool GetPointLabelInfo(ref short pnHeight, ref string pstrFace, ref int pulTextRGB, ref int pulBackRGB, ref int pulFrameRGB)
        {
            pnHeight = _labelHeight;
            pstrFace = _labelFace;
            pulTextRGB = _labelTextColor;
            pulBackRGB = _labelBackColor;
            pulFrameRGB = _labelFrameColor;
            return true;
        }

        public void SetBkGndColor(int ulRGB)
        {
            _backColor = ulRGB;
            Changed();
        }
        #endregion

        #region type labels
        public bool AddTypeLabel(string lpLabel, int ulTextRGB, int ulBackRGB, int ulFrameRGB, ref short pusID)
        {
            TypeLabel t = new TypeLabel { Id = _nextTypeLabelId++, Text = lpLabel, TextColor = ulTextRGB, BackColor = ulBackRGB, FrameColor = ulFrameRGB };
            _typeLabels.Add(t);
            pusID = t.Id;
            Changed();
            return true;
        }

        public void SetTypeLabelPoint(short sID, double dX, double dY, double dZ)
        {
            TypeLabel t = FindTypeLabel(sID);
            if (t != null)
            {
                t.X = dX;
                t.Y = dY;
                t.Z = dZ;
                Changed();
            }
        }

        public void SetTypeLabelColor(short sID, int ulTextRGB, int ulBackRGB, int ulFrameRGB)
        {
            TypeLabel t = FindTypeLabel(sID);
            if (t != null)
            {
                t.TextColor = ulTextRGB;
                t.BackColor = ulBackRGB;
                t.FrameColor = ulFrameRGB;
                Changed();
            }
        }

        public bool DeleteTypeLabel(short sID)
        {
            bool removed = _typeLabels.RemoveAll(t => t.Id == sID) > 0;
            Changed();
            return removed;
        }

        public void DeleteAllTypeLabel()
        {
            _typeLabels.Clear();
            Changed();
        }

        public void EnableTypeLabel(short sID, int bEnable)
        {
            TypeLabel t = FindTypeLabel(sID);
            if (t != null)
            {
                t.Enabled = bEnable != 0;
                Changed();
            }
        }

        public void EnableAllTypeLabel(int bEnable)
        {
            _typeLabels.ForEach(t => t.Enabled = bEnable != 0);
            Changed();
        }
        #endregion

        #region bubbles
        public bool AddBubble(int dwID, double dRadius, int ulRGB, ref short psID)
        {
            ChartPoint p = FindPoint(dwID);
            if (p == null)
            {
                return false;
            }
            return AddBubblePoint(p.X, p.Y, p.Z, dRadius, ulRGB, ref psID);
        }

        public bool AddBubblePoint(double dX, double dY, double dZ, double dRadius, int ulRGB, ref short psID)
        {
            Bubble b = new Bubble { Id = _nextBubbleId++, X = dX, Y = dY, Z = dZ, Radius = dRadius, Color = ulRGB };
            _bubbles.Add(b);
            psID = b.Id;
            Changed();
            return true;
        }

        public bool DeleteBubble(short sID)
        {
            bool removed = _bubbles.RemoveAll(b => b.Id == sID) > 0;
            Changed();
            return removed;
        }

        public void DeleteAllBubble()
        {
            _bubbles.Clear();
            Changed();
        }

        public bool SetBubbleColor(short sID, int ulRGB)
        {
            Bubble b = FindBubble(sID);
            if (b == null)
            {
                return false;
            }
            b.Color = ulRGB;
            Changed();
            return true;
        }

        /// <summary>Only the first id crosses the COM boundary: that bubble is drawn on top.</summary>
        public bool SetBubbleOrder(short sCount, ref short psID)
        {
            Bubble b = FindBubble(psID);
            if (b == null)
            {
                return false;
            }
            _bubbles.Remove(b);
            _bubbles.Add(b);
            Changed();
            return true;
        }

        public bool EnableBubble(short sID, int bEnable)
        {
            Bubble b = FindBubble(sID);
            if (b == null)
            {
                return false;
            }
            b.Enabled = bEnable != 0;
            Changed();
            return true;
        }

        public void EnableAllBubble(int bEnable)
        {
            _bubbles.ForEach(b => b.Enabled = bEnable != 0);
            Changed();
        }

        public bool SetBubble(short sID, double dX, double dY, double dZ)
        {
            Bubble b = FindBubble(sID);
            if (b == null)
            {
                return false;
            }
            b.X = dX;
            b.Y = dY;
            b.Z = dZ;
            Changed();
            return true;
        }

        public bool SetBubbleRadius(short sID, double dRadius)
        {
            Bubble b = FindBubble(sID);
            if (b == null)
            {
                return false;
            }
            b.Radius = dRadius;
            Changed();
            return true;
        }
        #endregion

        #region range, zoom and move
        public bool SetRange(double dxMin, double dxMax, double dyMin, double dyMax, double dzMin, double dzMax)
        {
            StopZoom();
            _range = new double[] { dxMin, dxMax, dyMin, dyMax, dzMin, dzMax };
            _display = (double[])_range.Clone();
            Changed();
            return true;
        }

        public bool GetRange(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax)
        {
            pdxMin = _range[0]; pdxMax = _range[1];
            pdyMin = _range[2]; pdyMax = _range[3];
            pdzMin = _range[4]; pdzMax = _range[5];
            return true;
        }

        public bool GetDisplayArea(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax)
        {
            pdxMin = _display[0]; pdxMax = _display[1];
            pdyMin = _display[2]; pdyMax = _display[3];
            pdzMin = _display[4]; pdzMax = _display[5];
            return true;
        }

        /// <summary>The area the enabled points occupy; false when there is none.</summary>
        public bool GetValidArea(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax)
        {
            List<ChartPoint> shown = _points.FindAll(p => p.Enabled);
            if (shown.Count == 0)
            {
                return false;
            }
            pdxMin = pdyMin = pdzMin = double.MaxValue;
            pdxMax = pdyMax = pdzMax = double.MinValue;
            foreach (ChartPoint p in shown)
            {
                pdxMin = Math.Min(pdxMin, p.X); pdxMax = Math.Max(pdxMax, p.X);
                pdyMin = Math.Min(pdyMin, p.Y); pdyMax = Math.Max(pdyMax, p.Y);
                pdzMin = Math.Min(pdzMin, p.Z); pdzMax = Math.Max(pdzMax, p.Z);
            }
            return true;
        }

        public bool Zoom(int dwID, double dRadius)
        {
            ChartPoint p = FindPoint(dwID);
            if (p == null)
            {
                return false;
            }
            return ZoomArea(p.X - dRadius, p.Y + dRadius, p.X + dRadius, p.Y - dRadius);
        }

        /// <summary>Zooms the display to the area in a few timer steps; JChartEvent 237 follows when it ends.</summary>
        public bool ZoomArea(double dLeft, double dTop, double dRight, double dBottom)
        {
            if (dLeft == dRight || dTop == dBottom)
            {
                return false;
            }
            StopZoom();
            _zoomFrom = (double[])_display.Clone();
            _zoomTo = new double[] { Math.Min(dLeft, dRight), Math.Max(dLeft, dRight), Math.Min(dTop, dBottom), Math.Max(dTop, dBottom), _display[4], _display[5] };
            _zoomStep = 0;
            _zoomTimer = new Timer();
            _zoomTimer.Interval = 15;
            _zoomTimer.Tick += ZoomTimer_Tick;
            _zoomTimer.Start();
            return true;
        }

        private void ZoomTimer_Tick(object sender, EventArgs e)
        {
            _zoomStep++;
            double t = (double)_zoomStep / ZoomSteps;
            for (int i = 0; i < 4; i++)
            {
                _display[i] = _zoomFrom[i] + (_zoomTo[i] - _zoomFrom[i]) * t;
            }
            Changed();
            if (_zoomStep >= ZoomSteps)
            {
                StopZoom();
                Raise(ZoomEndAction, -1, 0, 0, (_display[0] + _display[1]) / 2, (_display[2] + _display[3]) / 2);
            }
        }

        private void StopZoom()
        {
            if (_zoomTimer != null)
            {
                _zoomTimer.Dispose();
                _zoomTimer = null;
            }
        }

        /// <summary>Goes back to the whole range.</summary>
        public void ZoomCancel()
        {
            StopZoom();
            _display = (double[])_range.Clone();
            Changed();
        }

        public bool EnableZoom(int bEnable)
        {
            _zoomEnabled = bEnable != 0;
            return true;
        }

        /// <summary>Pans the display; it does not leave the range on a side where it was inside it.</summary>
        public void Move(double dxOffset, double dyOffset, double dzOffset)
        {
            double[] offsets = { dxOffset, dyOffset, dzOffset };
            for (int axis = 0; axis < 3; axis++)
            {
                int lo = axis * 2;
                int hi = lo + 1;
                double d = offsets[axis];
                if (d > 0 && _display[hi] + d > _range[hi])
                {
                    d = Math.Max(0, _range[hi] - _display[hi]);
                }
                else if (d < 0 && _display[lo] + d < _range[lo])
                {
                    d = Math.Min(0, _range[lo] - _display[lo]);
                }
                _display[lo] += d;
                _display[hi] += d;
            }
            Changed();
        }

        /// <summary>Not used by the program; there is no separate map window to hand over.</summary>
        public bool GetMapHandle(int hWnd)
        {
            return false;
        }

        public void SetMouseEvent(int ulConfig)
        {
            _mouseEvents = ulConfig;
        }

        public void SetAutoZoom(int ulConfig)
        {
            _autoZoom = ulConfig;
        }
        #endregion

        public void Dispose()
        {
            StopZoom();
            _sinks.Clear();
        }
    }
}

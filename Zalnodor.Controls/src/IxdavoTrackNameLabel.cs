/*
 * Draws an icon and one line of text. When the measured text is wider than the area right of the
 * icon, it waits about three seconds, then scrolls the text left one pixel per 20 ms tick with a
 * second copy following after a gap. Once that copy reaches the start position, it waits again.
 * timerTextScroll drives the wait and timerHorizonTextScroll the scroll, while their counters and
 * IsHorizonScrolling record the phase. The cached text size decides both whether to scroll and
 * when a pass ends, and setting the text, a font change or a click restarts the cycle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    public class IxdavoTrackNameLabel : Control
    {
        private Image _iconImage;
        private string _displayText;
        private SizeF _trackNameTextSize;
        private bool _isHorizonScrolling;
        /// <summary>
        /// Counts 1000 ms ticks of the wait phase; the scroll starts at 3.
        /// </summary>
        private int _textScrollTimerCounter;
        /// <summary>
        /// Scroll offset in pixels, one per 20 ms tick; at 0 the text is drawn at rest.
        /// </summary>
        private int _textHorizonScrollTimerCounter;

        /// <summary>
        /// The height of the icon
        /// </summary>
        private int _imageAreaHeight = 26;

        /// <summary>
        /// The width of the icon (and spaces that border with the right part) 
        /// </summary>
        private int _imageAreaWidth = 30;

        /// <summary>
        /// The size of the icon
        /// </summary>
        private Size _imageSize = new Size(27, 26);

        /// <summary>
        /// Length of text space on the right part
        /// </summary>
        private int _textMargin = 20;

        // --------------------------------------------------------------

        public IxdavoTrackNameLabel()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        // --------------------------------------------------------------
        // Event handling methods

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled)
            {
                // The text colour follows Enabled and overrides any ForeColor the caller set, each
                // time Enabled changes.
                this.ForeColor = Color.Black;
            }
            else
            {
                this.ForeColor = Color.Gray;
            }
            base.OnEnabledChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // The base call runs first, so Font already holds the new font when the text is
            // measured again.
            base.OnFontChanged(e);
            if (!string.IsNullOrEmpty(this.DisplayText))
            {
                this.SetTextSize();
                this.ResetScrollTimer();
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            this.DrawDisplyText(pe.Graphics);
        }

        /// <summary>
        /// OnMouseDown event
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click returns the text to its start position and restarts the wait.
            ResetScrollTimer();
            Invalidate();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// OnSizeChanged event
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // If the text no longer fits, the wait starts unless a scroll is already running, in
            // which case the scroll continues. If the text fits again, both timers stop and the
            // text snaps back.
            if (IsEnableHorizonScroll)
            {
                if (IsHorizonScrolling == false)
                {
                    this.StartScrollTimer();
                }
            }
            else
            {
                this.ResetScrollTimer();
            }
            base.OnSizeChanged(e);
        }

        private void timerTextScroll_Tick(object sender, EventArgs e)
        {
            this._textScrollTimerCounter++;
            // At the 1000 ms interval this is about three seconds. The wait timer stops either
            // way, so if scrolling is no longer needed, nothing more happens until the next reset
            // or resize.
            if (this._textScrollTimerCounter >= 3)
            {
                if (IsEnableHorizonScroll)
                {
                    if (IsHorizonScrolling == false)
                    {
                        StartHorizonTextScroll();
                    }
                }
                StopScrollTimer();
            }
        }

        private void timerHorizonTextScroll_Tick(object sender, EventArgs e)
        {
            this._textHorizonScrollTimerCounter++;
            // A pass ends when the offset reaches the text width plus _textMargin, where the
            // trailing copy sits exactly where the first began. Resetting the offset to 0
            // therefore gives no visible jump before the next wait.
            if (this._textHorizonScrollTimerCounter >= this.TrackNameTextSize.Width + this._textMargin)
            {
                StopHorizonTextScroll();
                StartScrollTimer();
            }
            this.Invalidate();
        }

        // --------------------------------------------------------------
        // Drawing methods

        private void DrawDisplyText(Graphics g)
        {
            // Drawing area to erase previous drawing
            using (Brush b = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(b, new Rectangle(0, 0, this.Width, this.Height));
            }

            // Drawing area of text
            g.Clip = new Region(new Rectangle(0, 0, this.Width - 2, this.Height));
            using (Brush b = new SolidBrush(this.ForeColor))
            {
                float yPos = this._imageAreaHeight / 2f - this.TrackNameTextSize.Height / 2f;
                g.DrawString(
                    this.DisplayText,
                    this.Font,
                    b,
                    this._imageAreaWidth - this._textHorizonScrollTimerCounter,
                    yPos);

                if (this._textHorizonScrollTimerCounter > 0)
                {
                    // The trailing copy is drawn only once the first copy's right end has entered
                    // the text area.
                    if (this._textHorizonScrollTimerCounter >= this.TrackNameTextSize.Width - this.DisplayTextAreaWidth)
                    {
                        // For example, with text width 300, area width 200 (Width 230) and margin
                        // 20, pos is 120. At offset 120 the copy starts at 30 + 200 - 0 = 230, the
                        // right edge, 20 px behind the first copy's end at 30 - 120 + 300 = 210.
                        // At offset 320 it reaches 30, where the pass ends.
                        float pos = this.TrackNameTextSize.Width - this.DisplayTextAreaWidth + this._textMargin;
                        g.DrawString(
                            this.DisplayText,
                            this.Font,
                            b,
                            this._imageAreaWidth + this.DisplayTextAreaWidth - (this._textHorizonScrollTimerCounter - pos),
                            yPos);
                    }
                }
            }

            // Fades the text out under the icon area: opaque BackColor up to 80% of the 30 px
            // width, then fully transparent at its right edge. Text scrolling left therefore
            // vanishes before it reaches the icon.
            using (LinearGradientBrush lgb = new LinearGradientBrush(new Rectangle(0, 0, this._imageAreaWidth, this._imageAreaHeight), this.BackColor, this.BackColor, LinearGradientMode.Horizontal))
            {
                ColorBlend cb = new ColorBlend();
                cb.Colors = new System.Drawing.Color[]
                    {this.BackColor, this.BackColor, System.Drawing.Color.FromArgb(0, this.BackColor)};
                cb.Positions = new float[] { 0, 0.8f, 1.0f };
                lgb.InterpolationColors = cb;
                g.FillRectangle(lgb, new Rectangle(0, 0, this._imageAreaWidth, this.Height));
            }

            // A 16 px strip ending 2 px from the right edge blends from transparent into
            // BackColor, which softens the cut at the clip edge.
            using (LinearGradientBrush lgb = new LinearGradientBrush(
                new Rectangle(this.Width - 18, 0, 16, this.Height),
                System.Drawing.Color.FromArgb(0, this.BackColor),
                this.BackColor,
                LinearGradientMode.Horizontal))
            {
                g.FillRectangle(lgb, new Rectangle(this.Width - 18, 0, 16, this.Height));
            }

            if (this.IconImage != null)
            {
                // Drawn last, so the icon sits over the left fade and any text behind it.
                this.DrawIconImage(g, this.IconImage, new Rectangle(0, 0, this._imageSize.Width, this._imageSize.Height));
            }
        }

        private void DrawIconImage(Graphics g, Image drawImage, Rectangle drawRect)
        {
            if (this.Enabled)
            {
                g.DrawImage(drawImage, drawRect);
            }
            else
            {
                // Only the rectangle's corner is passed here, so a disabled icon is drawn at the
                // image's own size instead of being scaled to 27 x 26.
                ControlPaint.DrawImageDisabled(g, drawImage, drawRect.Left, drawRect.Top, Color.White);
            }
        }

        private SizeF GetStringSize(string text)
        {
            SizeF textSize = SizeF.Empty;
            // Reading Handle creates the window handle if it does not exist yet, so measuring
            // works before the control is shown.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                textSize = g.MeasureString(text, this.Font);
            }
            return textSize;
        }

        private void SetTextSize()
        {
            this.TrackNameTextSize = this.GetStringSize(this.DisplayText);
        }

        // --------------------------------------------------------------
        // Property

        public Image IconImage
        {
            get
            {
                return this._iconImage;
            }
            set
            {
                this._iconImage = value;
            }
        }

        /// <summary>
        /// The width of the text display area
        /// </summary>
        public int DisplayTextAreaWidth
        {
            get
            {
                return this.Width - this._imageAreaWidth;
            }
        }

        public string DisplayText
        {
            get
            {
                return this._displayText;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Carriage returns and line feeds are removed so the text measures and draws
                    // as a single line; null or empty is stored unchanged.
                    this._displayText = value.Replace("\r", "").Replace("\n", "");
                }
                else
                {
                    this._displayText = value;
                }
                // Measuring must come before the reset, because ResetScrollTimer uses the new size
                // to decide whether to start the wait.
                this.SetTextSize();
                this.ResetScrollTimer();
                this.Invalidate();
            }
        }

        public SizeF TrackNameTextSize
        {
            get
            {
                return this._trackNameTextSize;
            }
            set
            {
                this._trackNameTextSize = value;
            }
        }

        public bool IsHorizonScrolling
        {
            get
            {
                return this._isHorizonScrolling;
            }
            set
            {
                this._isHorizonScrolling = value;
            }
        }

        private bool IsEnableHorizonScroll
        {
            get
            {
                if (this.DisplayTextAreaWidth < this.TrackNameTextSize.Width)
                {
                    return true;
                }
                return false;
            }
        }

        // --------------------------------------------------------------
        // Methods for scrolling time management

        /// <summary>
        /// Reset the scrolling timer
        /// </summary>
        private void ResetScrollTimer()
        {
            // Stops any scroll and zeroes both counters so the text returns to its start. The wait
            // restarts only if the text still does not fit.
            this.StopHorizonTextScroll();
            this.StopScrollTimer();
            if (this.IsEnableHorizonScroll)
            {
                this.StartScrollTimer();
            }
        }

        private void StartScrollTimer()
        {
            // The counter is zeroed on each start, so calling this while the wait is running
            // restarts the full three ticks.
            this._textScrollTimerCounter = 0;
            this.timerTextScroll.Start();
        }
        private void StopScrollTimer()
        {
            this.timerTextScroll.Stop();
            this._textScrollTimerCounter = 0;
        }
        private void StartHorizonTextScroll()
        {
            this._textHorizonScrollTimerCounter = 0;
            this.IsHorizonScrolling = true;
            this.timerHorizonTextScroll.Start();
        }
        private void StopHorizonTextScroll()
        {
            this.IsHorizonScrolling = false;
            this.timerHorizonTextScroll.Stop();
            _textHorizonScrollTimerCounter = 0;
        }

        // --------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes both timers, because InitializeComponent
            // created them in it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Source code automatically generated by Designer

        private System.Windows.Forms.Timer timerHorizonTextScroll;
        private System.Windows.Forms.Timer timerTextScroll;
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerHorizonTextScroll = new System.Windows.Forms.Timer(this.components);
            this.timerTextScroll = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            // timerHorizonTextScroll
            //
            this.timerHorizonTextScroll.Interval = 20;
            this.timerHorizonTextScroll.Tick += new System.EventHandler(this.timerHorizonTextScroll_Tick);
            //
            // timerTextScroll
            //
            this.timerTextScroll.Interval = 1000;
            this.timerTextScroll.Tick += new System.EventHandler(this.timerTextScroll_Tick);
            this.ResumeLayout(false);
        }

        #endregion
    }

}

/*
 * A 1000 ms timer counts the seconds a name rests and chooses the next name, and a 20 ms timer
 * advances a pixel offset that painting subtracts from the text position. While the offset runs,
 * IsHorizonScrolling stops the rest count. Neither timer runs until SetAlbumArtistName or a mouse
 * click calls ResetTextChangeTimer. The name setters measure each name once, and painting and the
 * scroll test reuse those stored sizes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Shows the artist name or the album name with its icon, in the manner of
    /// IxdavoTrackNameLabel. Every TextChnageIntervalTimeSec seconds it changes to the other name
    /// (when that one is not empty). A name wider than the text area waits 3 seconds, then scrolls
    /// left one pixel every 20 ms until a trailing copy takes its place.
    /// </summary>
    public class IxdavoAlbumArtistLabel : Control
    {
        private Image _iconImageAlbum;
        private Image _iconImageArtist;
        private string _albumName;
        private string _artistName;
        /// <summary>
        /// Measured with the Font in effect when the name was set; a later Font change does not
        /// measure again.
        /// </summary>
        private SizeF _albumNameTextSize;
        private SizeF _artistNameTextSize;
        /// <summary>
        /// Set only by StartHorizonTextScroll and StopHorizonTextScroll; while true, the 1000 ms
        /// tick counts nothing.
        /// </summary>
        private bool _isHorizonScrolling;
        private int _textChangeIntervalTimeSec = 10;
        /// <summary>
        /// The name shown now.
        /// </summary>
        private ArtistAlbumDisplayTextType _displayTextType = ArtistAlbumDisplayTextType.ArtistName;
        /// <summary>
        /// Seconds the shown name has rested, counted by the 1000 ms timer.
        /// </summary>
        private int _textChangeTimerCounter;
        /// <summary>
        /// Pixel offset of the scrolling text, raised by one every 20 ms; 0 means the text is at
        /// rest at its start position.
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

        public IxdavoAlbumArtistLabel()
        {
            // Creates both timers, stopped, inside the components container that Dispose releases.
            InitializeComponent();

            // With user painting and double buffering, OnPaint draws every pixel, so no flicker
            // appears while the text scrolls every 20 ms.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Sets both names and shows the one given by displayType first.
        /// </summary>
        public void SetAlbumArtistName(string albumName, string artistName, ArtistAlbumDisplayTextType displayType)
        {
            this.AlbumName = albumName;
            this.ArtistName = artistName;
            // Set after both names, so the sizes read by the next paint belong to the new names.
            this._displayTextType = displayType;
            // Stops any scroll pass and restarts the rest count from 0, so the new name rests its
            // full interval.
            this.ResetTextChangeTimer();
            this.Invalidate();
        }

        // --------------------------------------------------------------
        // Event handling methods

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled)
            {
                // The text is drawn with ForeColor, so this colour change also greys out the name.
                this.ForeColor = Color.Black;
            }
            else
            {
                this.ForeColor = Color.Gray;
            }
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            this.DrawDisplyText(pe.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click does not switch the name; it stops any scroll pass and starts the rest time
            // again.
            ResetTextChangeTimer();
            Invalidate();
            base.OnMouseDown(e);
        }

        private void timerTextChange_Tick(object sender, EventArgs e)
        {
            // The rest time is not counted while a scroll pass runs.
            if (this.IsHorizonScrolling)
            {
                return;
            }
            // While a pass runs the count stays at 3. Once it ends, the next tick makes it 4, so a
            // name scrolls only once each time it is shown.
            this._textChangeTimerCounter++;
            // With the default of 10 and a name that scrolls, the name rests 3 s, scrolls, then
            // rests 7 s more. With an interval of 3 or less, this branch comes first and the text
            // never scrolls.
            if (this._textChangeTimerCounter >= this.TextChnageIntervalTimeSec)
            {
                // Changes to the other name only when there is one to show.
                ArtistAlbumDisplayTextType next = (this._displayTextType == ArtistAlbumDisplayTextType.AlbumName)
                    ? ArtistAlbumDisplayTextType.ArtistName
                    : ArtistAlbumDisplayTextType.AlbumName;
                // If the other name is empty, the same name stays and the count restarts, so a
                // long name scrolls again 3 s later.
                if (!string.IsNullOrEmpty(this.GetDisplayText(next)))
                {
                    this._displayTextType = next;
                }
                this._textChangeTimerCounter = 0;
                this.Invalidate();
            }
            else if (this._textChangeTimerCounter == 3 && this.IsEnableHorizonScroll)
            {
                StartHorizonTextScroll();
            }
        }

        private void timerHorizonTextScroll_Tick(object sender, EventArgs e)
        {
            // Example: a 200 px name in a 150 px control, which leaves a 120 px text area, ends
            // its pass at 220 ticks, about 4.4 s.
            this._textHorizonScrollTimerCounter++;
            // A pass ends when the offset equals the text width plus the 20 px gap, where the
            // trailing copy stands exactly where the first started.
            if (this._textHorizonScrollTimerCounter >= this.DisplayTextSize.Width + this._textMargin)
            {
                StopHorizonTextScroll();
            }
            this.Invalidate();
        }

        // --------------------------------------------------------------
        // Drawing methods

        private void DrawDisplyText(Graphics g)
        {
            // The whole background is filled first, because AllPaintingInWmPaint skips the normal
            // background erase.
            using (Brush b = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(b, new Rectangle(0, 0, this.Width, this.Height));
            }

            string displayText = this.GetDisplayText(this._displayTextType);
            SizeF textSize = this.DisplayTextSize;

            // The clip leaves out the last 2 px, which is also where the right-hand fade ends.
            g.Clip = new Region(new Rectangle(0, 0, this.Width - 2, this.Height));
            using (Brush b = new SolidBrush(this.ForeColor))
            {
                // Centred on the 26 px icon height, not on the control height: text 16 px high
                // gets y = 5.
                float yPos = this._imageAreaHeight / 2f - textSize.Height / 2f;
                // The first copy moves left from x = 30 by the offset; with the 200 px name it
                // ends at 150 - offset.
                g.DrawString(
                    displayText,
                    this.Font,
                    b,
                    this._imageAreaWidth - this._textHorizonScrollTimerCounter,
                    yPos);

                // At offset 0 only the first copy is drawn, so a stopped pass leaves a single
                // copy.
                if (this._textHorizonScrollTimerCounter > 0)
                {
                    // The second copy trails the first by the 20 px gap.
                    if (this._textHorizonScrollTimerCounter >= textSize.Width - this.DisplayTextAreaWidth)
                    {
                        // For the 200 px name, pos = 80 + 20 = 100 and the second copy is at x =
                        // 250 - offset. At offset 80 it is at 170, 20 px behind the first copy's
                        // end at 150. At offset 220 it is at 30, where the pass stops.
                        float pos = textSize.Width - this.DisplayTextAreaWidth + this._textMargin;
                        g.DrawString(
                            displayText,
                            this.Font,
                            b,
                            this._imageAreaWidth + this.DisplayTextAreaWidth - (this._textHorizonScrollTimerCounter - pos),
                            yPos);
                    }
                }
            }

            // Covers text scrolled under the icon, fading to transparent at its right edge.
            using (LinearGradientBrush lgb = new LinearGradientBrush(new Rectangle(0, 0, this._imageAreaWidth, this._imageAreaHeight), this.BackColor, this.BackColor, LinearGradientMode.Horizontal))
            {
                // Solid BackColor over the first 80 % of the 30 px area (24 px), then fading to
                // transparent at 30. The brush varies only horizontally, so the full-height fill
                // gets the same fade in every row.
                ColorBlend cb = new ColorBlend();
                cb.Colors = new System.Drawing.Color[]
                    {this.BackColor, this.BackColor, System.Drawing.Color.FromArgb(0, this.BackColor)};
                cb.Positions = new float[] { 0, 0.8f, 1.0f };
                lgb.InterpolationColors = cb;
                g.FillRectangle(lgb, new Rectangle(0, 0, this._imageAreaWidth, this.Height));
            }

            // Fades the text out over 16 px on the right.
            using (LinearGradientBrush lgb = new LinearGradientBrush(
                new Rectangle(this.Width - 18, 0, 16, this.Height),
                System.Drawing.Color.FromArgb(0, this.BackColor),
                this.BackColor,
                LinearGradientMode.Horizontal))
            {
                // Drawn after the text, so text running under the right edge fades out instead of
                // being cut off.
                g.FillRectangle(lgb, new Rectangle(this.Width - 18, 0, 16, this.Height));
            }

            // The icon follows the shown name, so it changes on the same tick as the name.
            Image icon = (this._displayTextType == ArtistAlbumDisplayTextType.AlbumName) ? this.IconImageAlbum : this.IconImageArtsit;
            if (icon != null)
            {
                Rectangle drawRect = new Rectangle(0, 0, this._imageSize.Width, this._imageSize.Height);
                if (this.Enabled)
                {
                    g.DrawImage(icon, drawRect);
                }
                else
                {
                    // The disabled icon is drawn with White as the background colour.
                    ControlPaint.DrawImageDisabled(g, icon, drawRect.Left, drawRect.Top, Color.White);
                }
            }
        }

        private SizeF GetStringSize(string text)
        {
            SizeF textSize = SizeF.Empty;
            // Reading Handle creates the window handle if it does not exist yet, so setting a name
            // does that too.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                textSize = g.MeasureString(text, this.Font);
            }
            return textSize;
        }

        /// <summary>
        /// Null or empty input is returned as is.
        /// </summary>
        private static string RemoveLineBreak(string value)
        {
            // Line breaks are stripped so the name stays on one line.
            if (!string.IsNullOrEmpty(value))
            {
                return value.Replace("\r", "").Replace("\n", "");
            }
            return value;
        }

        /// <summary>
        /// Any value other than AlbumName gives the artist name.
        /// </summary>
        private string GetDisplayText(ArtistAlbumDisplayTextType displayType)
        {
            if (displayType == ArtistAlbumDisplayTextType.AlbumName)
            {
                return this.AlbumName;
            }
            return this.ArtistName;
        }

        /// <summary>
        /// Follows _displayTextType, like GetDisplayText, so painting and the scroll test use the
        /// size of the name on screen.
        /// </summary>
        private SizeF DisplayTextSize
        {
            get
            {
                if (this._displayTextType == ArtistAlbumDisplayTextType.AlbumName)
                {
                    return this.AlbumNameTextSize;
                }
                return this.ArtistNameTextSize;
            }
        }

        // --------------------------------------------------------------
        // Property

        public Image IconImageAlbum
        {
            get { return this._iconImageAlbum; }
            set { this._iconImageAlbum = value; }
        }

        public Image IconImageArtsit
        {
            get { return this._iconImageArtist; }
            set { this._iconImageArtist = value; }
        }

        public string AlbumName
        {
            get { return this._albumName; }
            set
            {
                // The line breaks are removed before measuring, so the stored size fits the
                // single-line text that is drawn.
                this._albumName = RemoveLineBreak(value);
                this.AlbumNameTextSize = this.GetStringSize(this._albumName);
                this.Invalidate();
            }
        }

        public string ArtistName
        {
            get { return this._artistName; }
            set
            {
                this._artistName = RemoveLineBreak(value);
                this.ArtistNameTextSize = this.GetStringSize(this._artistName);
                this.Invalidate();
            }
        }

        public SizeF AlbumNameTextSize
        {
            get { return this._albumNameTextSize; }
            set { this._albumNameTextSize = value; }
        }

        public SizeF ArtistNameTextSize
        {
            get { return this._artistNameTextSize; }
            set { this._artistNameTextSize = value; }
        }

        public bool IsHorizonScrolling
        {
            get { return this._isHorizonScrolling; }
            set { this._isHorizonScrolling = value; }
        }

        /// <summary>
        /// Seconds each name rests before the other one is shown.
        /// </summary>
        public int TextChnageIntervalTimeSec
        {
            get { return this._textChangeIntervalTimeSec; }
            set { this._textChangeIntervalTimeSec = value; }
        }

        /// <summary>
        /// The width of the text display area
        /// </summary>
        private int DisplayTextAreaWidth
        {
            get { return this.Width - this._imageAreaWidth; }
        }

        private bool IsEnableHorizonScroll
        {
            // The name scrolls only if it is wider than the space to the right of the icon.
            get { return this.DisplayTextAreaWidth < this.DisplayTextSize.Width; }
        }

        // --------------------------------------------------------------
        // Methods for time management

        private void ResetTextChangeTimer()
        {
            // The scroll stops first, so the next paint draws the name at its rest position.
            this.StopHorizonTextScroll();
            this._textChangeTimerCounter = 0;
            this.timerTextChange.Start();
        }

        private void StartHorizonTextScroll()
        {
            // Starts from offset 0, so the pass begins from the rest position.
            this._textHorizonScrollTimerCounter = 0;
            this.IsHorizonScrolling = true;
            this.timerHorizonTextScroll.Start();
        }

        private void StopHorizonTextScroll()
        {
            this.IsHorizonScrolling = false;
            this.timerHorizonTextScroll.Stop();
            // The offset goes back to 0 after the timer stops, so no further tick can advance it
            // before the next paint.
            _textHorizonScrollTimerCounter = 0;
        }

        // --------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            // The components container holds both timers, so disposing it stops and releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Source code automatically generated by Designer

        private System.Windows.Forms.Timer timerHorizonTextScroll;
        private System.Windows.Forms.Timer timerTextChange;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Sets only the intervals and Tick handlers; the timers start later, through
        /// ResetTextChangeTimer and StartHorizonTextScroll.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerHorizonTextScroll = new System.Windows.Forms.Timer(this.components);
            this.timerTextChange = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            // timerHorizonTextScroll
            //
            this.timerHorizonTextScroll.Interval = 20;
            this.timerHorizonTextScroll.Tick += new System.EventHandler(this.timerHorizonTextScroll_Tick);
            //
            // timerTextChange
            //
            this.timerTextChange.Interval = 1000;
            this.timerTextChange.Tick += new System.EventHandler(this.timerTextChange_Tick);
            this.ResumeLayout(false);
        }

        #endregion
    }

}

/*
 * Draws a button whose picture follows the normal, hover, pressed and disabled states, can cycle
 * through twelve animation frames on a timer, and overlays one of ten progress images chosen from
 * Percentage. Each image is set through its own property, but drawing reads two arrays: the
 * progress array is refilled from the properties on every layout pass and the animation array on
 * every location change. Frames and overlays set after those events therefore appear only after
 * the next one. OnLocationChanged also fixes the drawing rectangle and the elliptical Region from
 * the normal image's size. AnimationStart disables the control and starts the timer, whose ticks
 * advance the frame index and repaint, and AnimationStop reverses both.
 */
namespace Zalnodor.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class IxdavoSyncButton : Control
    {
        /// <summary>
        /// Gap in pixels between the control's edge and the drawn image, used both to offset the
        /// image and to enlarge the elliptical region.
        /// </summary>
        private int _drawMargin = 1;
        private bool _pressedStatus;
        private bool _hoverStatus;
        /// <summary>
        /// While true, DrawButtonImage shows the current animation frame in place of every state
        /// image, including the disabled one.
        /// </summary>
        private bool _animationStatus;
        /// <summary>
        /// Index into _animationImageList, kept within 0..11 by the modulo in the tick handler and
        /// reset to 0 by AnimationStart.
        /// </summary>
        private int _animationImageNumber;
        /// <summary>
        /// Always within 0..100 because the Percentage setter clamps it.
        /// </summary>
        private int _percentage;
        /// <summary>
        /// Twelve slots filled from ButtonAnimationImage01..12, matching the modulo 12 in the tick
        /// handler.
        /// </summary>
        private Image[] _animationImageList = new Image[12];
        /// <summary>
        /// Eleven slots: index 0 stays null and 1..10 hold ProgressImage01..10, so percentage / 10
        /// picks the slot directly.
        /// </summary>
        private Image[] _animationProgressList = new Image[11];
        private Image _normalButtonImage;
        private Image _pressedButtonImage;
        private Image _hoverButtonImgae;
        private Image _inactiveButtonImage;
        private Image _buttonAnimationImage01;
        private Image _buttonAnimationImage02;
        private Image _buttonAnimationImage03;
        private Image _buttonAnimationImage04;
        private Image _buttonAnimationImage05;
        private Image _buttonAnimationImage06;
        private Image _buttonAnimationImage07;
        private Image _buttonAnimationImage08;
        private Image _buttonAnimationImage09;
        private Image _buttonAnimationImage10;
        private Image _buttonAnimationImage11;
        private Image _buttonAnimationImage12;
        private Image _progressImage01;
        private Image _progressImage02;
        private Image _progressImage03;
        private Image _progressImage04;
        private Image _progressImage05;
        private Image _progressImage06;
        private Image _progressImage07;
        private Image _progressImage08;
        private Image _progressImage09;
        private Image _progressImage10;
        /// <summary>
        /// Stays Rectangle.Empty until OnLocationChanged first runs; both the button image and the
        /// progress overlay are drawn into this rectangle.
        /// </summary>
        private Rectangle _drawButtonImageRect = Rectangle.Empty;
        private IContainer components;
        /// <summary>
        /// Timer interval in milliseconds, copied to the timer only by AnimationStart and only when
        /// positive.
        /// </summary>
        private int _intervalTime = 100;
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and may touch the control directly;
        /// it is created in InitializeComponent and owned by components.
        /// </summary>
        private Timer timerAnimation;

        public IxdavoSyncButton()
        {
            this.InitializeComponent();
            // Double buffering, user painting and AllPaintingInWmPaint limit flicker while the
            // timer repaints every interval; SupportsTransparentBackColor allows a transparent
            // BackColor.
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        private void DrawButtonImage(Graphics g, Rectangle drawRect)
        {
            Image image = null;
            // Animation is tested before Enabled, and AnimationStart disables the control, so
            // during animation the current frame is shown instead of the inactive image.
            if (this._animationStatus)
            {
                // Bounds check on the frame index before reading the array.
                if (this._animationImageNumber < this._animationImageList.Length)
                {
                    image = this._animationImageList[this._animationImageNumber];
                }
            }
            else if (!base.Enabled)
            {
                if (this.ButtonInactiveImage != null)
                {
                    image = this.ButtonInactiveImage;
                }
            }
            else if (this._pressedStatus)
            {
                if (this.ButtonPressedImage != null)
                {
                    image = this.ButtonPressedImage;
                }
            }
            else if (this._hoverStatus)
            {
                if (this.ButtonHoverImage != null)
                {
                    image = this.ButtonHoverImage;
                }
            }
            else if (this.ButtonNormalImage != null)
            {
                image = this.ButtonNormalImage;
            }
            // If the selected state has no image nothing is drawn; there is no fallback to the
            // normal image.
            if (image != null)
            {
                g.DrawImage(image, drawRect);
            }
        }

        public void DrawProgressBar(Graphics g, Rectangle drawRect)
        {
            // Drawn over the button image in the same rectangle, so the overlay covers it wherever
            // it is opaque.
            Image image = this.GetProgressImage(this.Percentage);
            if (image != null)
            {
                g.DrawImage(image, drawRect);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes timerAnimation, which was created inside that
            // container, so no tick fires after disposal.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private Image GetProgressImage(int percentage)
        {
            Image image = null;
            // Integer division maps ranges of ten percent to slots, e.g. 57 gives 5 and
            // ProgressImage05, 100 gives 10 and ProgressImage10, and 0 to 9 give slot 0, which is
            // null, so no overlay appears.
            int index = percentage / 10;
            // Indexes of 11 or more would return null here, but the Percentage clamp already keeps
            // the index within 0..10.
            if (this._animationProgressList.Length > index)
            {
                image = this._animationProgressList[index];
            }
            return image;
        }

        /// <summary>
        /// Creates the container and timer and hooks Tick before anything can start it; MinimumSize
        /// 10 by 10 and the 50 by 50 default apply until the designer or caller sets others.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.timerAnimation = new Timer(this.components);
            base.SuspendLayout();
            this.timerAnimation.Tick += new EventHandler(this.timerAnimation_Tick);
            base.MinimumSize = new Size(10, 10);
            base.Size = new Size(50, 50);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Rebuilds the progress lookup from the ten ProgressImage properties, keeping slot 0 null;
        /// OnLayout calls it, so a progress image set after the last layout is not used until the
        /// next layout pass.
        /// </summary>
        private void InitializeProgressBarImage()
        {
            int index = 0;
            this._animationProgressList[index] = null;
            index++;
            this._animationProgressList[index] = this.ProgressImage01;
            index++;
            this._animationProgressList[index] = this.ProgressImage02;
            index++;
            this._animationProgressList[index] = this.ProgressImage03;
            index++;
            this._animationProgressList[index] = this.ProgressImage04;
            index++;
            this._animationProgressList[index] = this.ProgressImage05;
            index++;
            this._animationProgressList[index] = this.ProgressImage06;
            index++;
            this._animationProgressList[index] = this.ProgressImage07;
            index++;
            this._animationProgressList[index] = this.ProgressImage08;
            index++;
            this._animationProgressList[index] = this.ProgressImage09;
            index++;
            this._animationProgressList[index] = this.ProgressImage10;
            index++;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Clearing pressed on disable means that re-enabling, for example in AnimationStop,
            // does not show the pressed image from a press whose release arrived while the control
            // took no input.
            if (!this.Enabled)
            {
                this._pressedStatus = false;
            }
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// The progress array is refreshed before base layout so that the next paint reads the
        /// current progress images.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            this.InitializeProgressBarImage();
            base.OnLayout(levent);
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            // With a normal image the drawing rectangle sits at (margin, margin) with the image's
            // size, e.g. a 48 by 48 image and margin 1 give (1,1,48,48).
            if (this.ButtonNormalImage != null)
            {
                this._drawButtonImageRect = new Rectangle(this._drawMargin, this._drawMargin, this.ButtonNormalImage.Width, this.ButtonNormalImage.Height);
            }
            else
            {
                // Without a normal image, Bounds is used, and its position is measured in the
                // parent's coordinates rather than the control's.
                this._drawButtonImageRect = base.Bounds;
            }
            // The region is rebuilt from the new drawing rectangle, so a normal image set later
            // changes the clip only after the next location change.
            this.SetCircleRegion(this._drawButtonImageRect);
            // Animation frames are copied here, so frames set after the last move are not drawn
            // until the location changes again.
            this.SetAnimationIamageList();
            base.OnLocationChanged(e);
        }

        /// <summary>
        /// Any mouse button sets pressed and no click gating applies; a disabled control gets no
        /// mouse input, so pressed is never set during animation.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            this._pressedStatus = true;
            base.Invalidate();
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            this._hoverStatus = true;
            base.Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this._hoverStatus = false;
            base.Invalidate();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Pressed is cleared on the release of any mouse button.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            this._pressedStatus = false;
            base.Invalidate();
            base.OnMouseUp(mevent);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Base painting comes first so the background and Paint subscribers sit beneath the
            // state or animation image, and the progress overlay is drawn last, on top.
            base.OnPaint(pe);
            this.DrawButtonImage(pe.Graphics, this._drawButtonImageRect);
            this.DrawProgressBar(pe.Graphics, this._drawButtonImageRect);
        }

        /// <summary>
        /// Copies ButtonAnimationImage01..12 into slots 0..11 in that order, which is the order the
        /// timer shows them.
        /// </summary>
        private void SetAnimationIamageList()
        {
            int index = 0;
            this._animationImageList[index] = this._buttonAnimationImage01;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage02;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage03;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage04;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage05;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage06;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage07;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage08;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage09;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage10;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage11;
            index++;
            this._animationImageList[index] = this._buttonAnimationImage12;
            index++;
        }

        private void SetCircleRegion(Rectangle controlRect)
        {
            GraphicsPath path = new GraphicsPath();
            // The ellipse starts at 0,0 and covers the drawing rectangle plus the margin on each
            // side, e.g. 50 by 50 for a 48 by 48 image and margin 1; Region clips both painting
            // and hit-testing to it.
            path.AddEllipse(new Rectangle(0, 0, this._drawButtonImageRect.Width + (this._drawMargin * 2), this._drawButtonImageRect.Height + (this._drawMargin * 2)));
            base.Region = new Region(path);
        }

        private void timerAnimation_Tick(object sender, EventArgs e)
        {
            // Wraps after the twelfth frame, e.g. 11 becomes 0, so the index never leaves the
            // array.
            this._animationImageNumber = (this._animationImageNumber + 1) % 12;
            base.Invalidate();
        }

        public void AnimationStart()
        {
            this._animationStatus = true;
            // Disabling blocks mouse input for the whole animation and, through OnEnabledChanged,
            // clears any pressed state.
            base.Enabled = false;
            // A timer interval must be at least 1, so a zero or negative setting is skipped and
            // the timer keeps its previous interval.
            if (this._intervalTime > 0)
            {
                this.timerAnimation.Interval = this._intervalTime;
            }
            this.timerAnimation.Start();
            // Resetting the frame after Start is enough because Tick runs on this same UI thread
            // and cannot fire until this method returns.
            this._animationImageNumber = 0;
            base.Invalidate();
        }

        public void AnimationStop()
        {
            // The frame index is left where the animation stopped; only AnimationStart resets it.
            base.Enabled = true;
            this.timerAnimation.Stop();
            this._animationStatus = false;
            base.Invalidate();
        }

        [Description("進捗100%表示用イメージを取得/設定します"), Category("アニメーション表示")]
        public Image ProgressImage10
        {
            get
            {
                return this._progressImage10;
            }
            set
            {
                // Reaches drawing only after the next layout pass copies it into the progress
                // array.
                this._progressImage10 = value;
                base.Invalidate();
            }
        }

        [Description("ボタンアニメーションイメージ12を指定します。"), Category("ボタンイメージ")]
        public Image ButtonAnimationImage12
        {
            get
            {
                return this._buttonAnimationImage12;
            }
            set
            {
                // Frame setters only store and repaint; a new frame is used only after the next
                // location change copies it into the animation array.
                this._buttonAnimationImage12 = value;
                base.Invalidate();
            }
        }

        [Category("アニメーション表示"), Description("進捗10%表示用イメージを取得/設定します")]
        public Image ProgressImage01
        {
            get
            {
                return this._progressImage01;
            }
            set
            {
                this._progressImage01 = value;
                base.Invalidate();
            }
        }

        [Description("進捗20%表示用イメージを取得/設定します"), Category("アニメーション表示")]
        public Image ProgressImage02
        {
            get
            {
                return this._progressImage02;
            }
            set
            {
                this._progressImage02 = value;
                base.Invalidate();
            }
        }

        [Description("進捗30%表示用イメージを取得/設定します"), Category("アニメーション表示")]
        public Image ProgressImage03
        {
            get
            {
                return this._progressImage03;
            }
            set
            {
                this._progressImage03 = value;
                base.Invalidate();
            }
        }

        [Description("進捗40%表示用イメージを取得/設定します"), Category("アニメーション表示")]
        public Image ProgressImage04
        {
            get
            {
                return this._progressImage04;
            }
            set
            {
                this._progressImage04 = value;
                base.Invalidate();
            }
        }

        [Category("ボタンイメージ"), Description("ボタンアニメーションイメージ11を指定します。")]
        public Image ButtonAnimationImage11
        {
            get
            {
                return this._buttonAnimationImage11;
            }
            set
            {
                this._buttonAnimationImage11 = value;
                base.Invalidate();
            }
        }

        [Description("ボタンアニメーションイメージ6を指定します。"), Category("ボタンイメージ")]
        public Image ButtonAnimationImage06
        {
            get
            {
                return this._buttonAnimationImage06;
            }
            set
            {
                this._buttonAnimationImage06 = value;
                base.Invalidate();
            }
        }

        [Description("Hover状態のボタンイメージを指定します。"), Category("ボタンイメージ")]
        public Image ButtonHoverImage
        {
            get
            {
                return this._hoverButtonImgae;
            }
            set
            {
                this._hoverButtonImgae = value;
                base.Invalidate();
            }
        }

        [Description("ボタンアニメーションイメージ7を指定します。"), Category("ボタンイメージ")]
        public Image ButtonAnimationImage07
        {
            get
            {
                return this._buttonAnimationImage07;
            }
            set
            {
                this._buttonAnimationImage07 = value;
                base.Invalidate();
            }
        }

        [Description("進捗50%表示用イメージを取得/設定します"), Category("アニメーション表示")]
        public Image ProgressImage05
        {
            get
            {
                return this._progressImage05;
            }
            set
            {
                this._progressImage05 = value;
                base.Invalidate();
            }
        }

        [Description("通常状態のボタンイメージを指定します。"), Category("ボタンイメージ")]
        public Image ButtonNormalImage
        {
            get
            {
                return this._normalButtonImage;
            }
            set
            {
                // Besides being the normal-state image, its size sets the drawing rectangle and
                // region, but only when OnLocationChanged next runs; the setter itself only
                // repaints.
                this._normalButtonImage = value;
                base.Invalidate();
            }
        }

        [Description("ボタンアニメーションイメージ8を指定します。"), Category("ボタンイメージ")]
        public Image ButtonAnimationImage08
        {
            get
            {
                return this._buttonAnimationImage08;
            }
            set
            {
                this._buttonAnimationImage08 = value;
                base.Invalidate();
            }
        }

        [Description("進捗60%表示用イメージを取得/設定します"), Category("アニメーション表示")]
        public Image ProgressImage06
        {
            get
            {
                return this._progressImage06;
            }
            set
            {
                this._progressImage06 = value;
                base.Invalidate();
            }
        }

        [Description("ボタンアニメーションイメージ9を指定します。"), Category("ボタンイメージ")]
        public Image ButtonAnimationImage09
        {
            get
            {
                return this._buttonAnimationImage09;
            }
            set
            {
                this._buttonAnimationImage09 = value;
                base.Invalidate();
            }
        }

        [Description("ボタンアニメーションイメージ10を指定します。"), Category("ボタンイメージ")]
        public Image ButtonAnimationImage10
        {
            get
            {
                return this._buttonAnimationImage10;
            }
            set
            {
                this._buttonAnimationImage10 = value;
                base.Invalidate();
            }
        }

        [Category("アニメーション表示"), Description("アニメーション表示更新間隔を指定します。")]
        public int AnimationIntervalTime
        {
            get
            {
                return this._intervalTime;
            }
            set
            {
                // Only stored; a running animation keeps its interval until the next
                // AnimationStart.
                this._intervalTime = value;
            }
        }

        [Category("ボタンイメージ"), Description("押下状態のボタンイメージを指定します。")]
        public Image ButtonPressedImage
        {
            get
            {
                return this._pressedButtonImage;
            }
            set
            {
                this._pressedButtonImage = value;
                base.Invalidate();
            }
        }

        [Category("ボタンイメージ"), Description("ボタンアニメーションイメージ3を指定します。")]
        public Image ButtonAnimationImage03
        {
            get
            {
                return this._buttonAnimationImage03;
            }
            set
            {
                this._buttonAnimationImage03 = value;
                base.Invalidate();
            }
        }

        [Category("ボタンイメージ"), Description("ボタンアニメーションイメージ2を指定します。")]
        public Image ButtonAnimationImage02
        {
            get
            {
                return this._buttonAnimationImage02;
            }
            set
            {
                this._buttonAnimationImage02 = value;
                base.Invalidate();
            }
        }

        [Description("無効状態(Inactive)のボタンイメージを指定します。"), Category("ボタンイメージ")]
        public Image ButtonInactiveImage
        {
            get
            {
                return this._inactiveButtonImage;
            }
            set
            {
                // Not shown while animating, since DrawButtonImage checks the animation flag
                // before Enabled.
                this._inactiveButtonImage = value;
                base.Invalidate();
            }
        }

        [Category("ボタンイメージ"), Description("ボタンアニメーションイメージ1を指定します。")]
        public Image ButtonAnimationImage01
        {
            get
            {
                return this._buttonAnimationImage01;
            }
            set
            {
                this._buttonAnimationImage01 = value;
                base.Invalidate();
            }
        }

        [Description("ボタンアニメーションイメージ4を指定します。"), Category("ボタンイメージ")]
        public Image ButtonAnimationImage04
        {
            get
            {
                return this._buttonAnimationImage04;
            }
            set
            {
                this._buttonAnimationImage04 = value;
                base.Invalidate();
            }
        }

        [Description("進捗70%表示用イメージを取得/設定します"), Category("アニメーション表示")]
        public Image ProgressImage07
        {
            get
            {
                return this._progressImage07;
            }
            set
            {
                this._progressImage07 = value;
                base.Invalidate();
            }
        }

        [Category("ボタンイメージ"), Description("ボタンアニメーションイメージ5を指定します。")]
        public Image ButtonAnimationImage05
        {
            get
            {
                return this._buttonAnimationImage05;
            }
            set
            {
                this._buttonAnimationImage05 = value;
                base.Invalidate();
            }
        }

        [Description("進捗80%表示用イメージを取得/設定します"), Category("アニメーション表示")]
        public Image ProgressImage08
        {
            get
            {
                return this._progressImage08;
            }
            set
            {
                this._progressImage08 = value;
                base.Invalidate();
            }
        }

        [Description("進捗90%表示用イメージを取得/設定します"), Category("アニメーション表示")]
        public Image ProgressImage09
        {
            get
            {
                return this._progressImage09;
            }
            set
            {
                this._progressImage09 = value;
                base.Invalidate();
            }
        }

        public int Percentage
        {
            get
            {
                return this._percentage;
            }
            set
            {
                // Clamped to 0..100, e.g. 150 becomes 100 and -5 becomes 0, which keeps the
                // progress index within 0..10.
                if (value > 100)
                {
                    this._percentage = 100;
                }
                else if (value < 0)
                {
                    this._percentage = 0;
                }
                else
                {
                    this._percentage = value;
                }
                base.Invalidate();
            }
        }
    }
}

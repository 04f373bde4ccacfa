/*
 * Draws an owner-painted image button whose picture is picked from up to eight images by enabled,
 * pressed, hover and, in two-state mode, checked state, with Text centred on top. Mouse handlers
 * set the pressed and hover flags and invalidate, and OnPaint asks GetButtonImage for the image
 * that matches those flags at paint time. A left-button release inside the control flips the
 * checked flag when TwoState and AutoCheck are on, and both that path and the Checked setter raise
 * CheckedChange. The unchecked normal image sets the control's size, and the circular style clips
 * drawing and hit-testing to an ellipse through the Region. AllowClick gates Click, MouseClick and
 * the pressed look, but not release handling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Zalnodorのボタンコントロールです。IButtonControlインタフェースを実装しています。実行中のアプリケーションがこのインタフェースのメンバを呼び出すことはありません。
    /// </summary>
	public class IxdavoImageButton : Control, IButtonControl
	{ 
        /// <summary>
        /// Released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        // ボタン内部でマウスポインターが押下されているかどうか
        private bool _pressed;

        // ボタン内部でマウスポインターがホバーしているかどうか
        private bool _hoverd;
        
        /// <summary>
        /// IxdavoImageButtonのCheckedChanged発生に使用するデリゲートです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void CheckedChangeEventHandler(object sender, EventArgs e);

        // チェック状態が変わったときに発生するイベント
        private CheckedChangeEventHandler _checkedChange;

        // 通常状態(inactive)のイメージ

        private System.Drawing.Image _uncheckedNormalImage;
        
        // ホバー状態のイメージ
        private System.Drawing.Image _uncheckedHoverImage;

        // 押下状態のイメージ
        private System.Drawing.Image _uncheckedPressImage;

        // 使用不可状態のイメージ
        private System.Drawing.Image _uncheckedInavtiveImage;

        // 通常状態(inactive)のイメージ
        private System.Drawing.Image _checkedNormalImage;

        // ホバー状態のイメージ
        private System.Drawing.Image _checkedHoverImage;

        // 押下状態のイメージ
        private System.Drawing.Image _checkedPressImage;

        // 使用不可状態のイメージ
        private System.Drawing.Image _checkedInavtiveImage;


        // クリックを許可しているかどうかを示します
        private bool _allowClick;

        // TwoStateの状態を示します
        private bool _twoState;

        // チェック状態かどうか
        private bool _checked;

        // ボタンの形状スタイル
        private ButtonRegionStyles _buttonRegionStyles;

        // 自動的にチェック状態を切り替えるかどうか
        private bool _autoCheck;

        /// <summary>
        /// IxdavoImageButtonの形状を定義します。
        /// </summary>
        public enum ButtonRegionStyles
        {
            /// <summary>
            /// 円形です。
            /// </summary>
            Circlular = 1,

            /// <summary>
            /// 四角形です。
            /// </summary>
            Square = 0,

            /// <summary>
            /// 円形です。
            /// </summary>
            Ellipse = Circlular,

            /// <summary>
            /// 四角形です。
            /// </summary>
            Rectangle = Square
        }

        /// <summary>
        /// Only suspends and resumes layout; the constructor calls it before any style, size or
        /// default is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        ///  使用しているリソースをすべてクリーンアップします
        /// </summary>
        /// <param name="disposing">マネージ リソースが dispose される場合は true、dispose されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on the Dispose() path, not from a finalizer, because
            // managed objects must not be touched during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs in both cases so the base control releases its window handle and its own
            // resources.
            base.Dispose(disposing);
        }

        #region 公開イベント

        /// <summary>
        /// IxdavoImageButtonのCheckedChanngeイベントです。現在の状態が変更されたときに発生します。
        /// </summary>
        [Category("アクション"), Description("再生/停止状態イベントを発生します。")]
        public event CheckedChangeEventHandler CheckedChange
        {
            // Synchronized makes add and remove lock on this instance, so two threads subscribing
            // at once cannot lose a handler while the delegate is recombined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _checkedChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _checkedChange -= value; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// IxdavoImageButtonのインスタンスを初期化します。
        /// </summary>
        public IxdavoImageButton()
        {

            // Layout work from InitializeComponent finishes before the paint styles and defaults
            // below are applied.
            this.InitializeComponent();

             // Double buffering together with AllPaintingInWmPaint draws into an off-screen buffer
             // and skips the separate background erase, which avoids flicker when hover and press
             // repaint the control.
             SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // UserPaint hands all drawing to OnPaint; SupportsTransparentBackColor must be on
            // before BackColor is set to Transparent below, or that assignment throws.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // ResizeRedraw repaints the whole control on every resize, so the image stretched in
            // OnPaint is redrawn at the new size.
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Default size of 24 by 24; setting UncheckedNormalImage later replaces it with the
            // image's own dimensions.
            this.Width = 24;
            this.Height = 24;

            // Defaults: clicks allowed, single-state, unchecked, automatic toggling on and a
            // rectangular region.
            this._allowClick = true;

            _checked = false ;
            _twoState = false ;

            _autoCheck = true;

            _buttonRegionStyles = ButtonRegionStyles.Square;

            // A transparent background lets the parent show through any non-opaque parts of the
            // image and around the text.
            this.BackColor = Color.Transparent;

        }

        #endregion

        #region 描画メソッド
        /// <summary>
        /// コントロールを描画します。
        /// </summary>
        /// <param name="e">描画パラメータ。</param>
        protected override void OnPaint(PaintEventArgs e)
        {

            // ボタンの状態に応じた描画を行う
            System.Drawing.Image btn = GetButtonImage() ;
               
            // When the current state has no image nothing is drawn here, but the text below is
            // still drawn.
            if (btn != null)
            {
                // The image is stretched to the full client size, which normally equals the image
                // size because setting UncheckedNormalImage and every resize snap the control to
                // that image.
                e.Graphics.DrawImage(btn, 0, 0, this.Width, this.Height);
               }
            // Text is drawn whenever the property is not null; an empty string simply renders
            // nothing.
            if (this.Text != null)
            {
                // The text box is inset one pixel on each side, e.g. (1,1,22,22) for the default
                // 24 by 24 control.
                Rectangle textRect = new Rectangle(1, 1, this.Width - 2, this.Height - 2);

                // NoPrefix shows '&' literally instead of as a mnemonic underline, and
                // PreserveGraphicsClipping keeps the clip already set on the paint Graphics.
                TextRenderer.DrawText(e.Graphics, this.Text, this.Font, textRect, this.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter |TextFormatFlags.NoPrefix |  TextFormatFlags.PreserveGraphicsClipping);
            }

        }

        /// <summary>
        /// マウスポインタがコントロールのクライアント領域に入ったときに発生するイベントを発生させます。
        /// </summary>
        /// <param name="eventargs">イベントデータを格納している System.EventArgs</param>
        protected override void OnMouseEnter(EventArgs eventargs)
        {
            // Hover only changes which image is chosen; Invalidate queues a repaint so
            // GetButtonImage sees the new flag.
            _hoverd = true;
            Invalidate();
            base.OnMouseEnter(eventargs);
        }

        /// <summary>
        /// マウスポインターがコントロールのクライアント領域から出たときに発生するイベントを発生させます
        /// </summary>
        /// <param name="eventargs">イベントデータを格納している System.EventArgs</param>
        protected override void OnMouseLeave(EventArgs eventargs)
        {
            // Hover is cleared on leave but _pressed is left alone, so a press dragged outside
            // keeps the pressed image until the button is released.
            _hoverd = false;
            Invalidate();
            base.OnMouseLeave(eventargs);
        }

        /// <summary>
        ///  OnMouseDownイベントを発生させます。
        /// </summary>
        /// <param name="mevent">イベント データを格納している System.Windows.Forms.MouseEventArgs。</param>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // With AllowClick off nothing happens: no pressed look, and base.OnMouseDown is not
            // called, so MouseDown subscribers are not notified.
            if (_allowClick)
            {
                // Only the left button shows the pressed image; other buttons still reach
                // base.OnMouseDown.
                if (mevent.Button == MouseButtons.Left)
                {
                    _pressed = true;
                    Invalidate();
                }
                base.OnMouseDown(mevent);
            }
        }

        /// <summary>
        /// OnMouseUpイベントを発生させます。
        /// </summary>
        /// <param name="mevent">イベント データを格納している System.Windows.Forms.MouseEventArgs。</param>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (mevent.Button == MouseButtons.Left)
            {
                // Pressed is cleared on any left release, including one outside the control, so
                // the pressed image never sticks after the button goes up.
                _pressed = false;
                // The toggle happens whenever TwoState and AutoCheck are both on and the release is
                // inside the button, whatever AllowClick says. CheckedChange is raised on every toggle.
                if ((_twoState) && (_autoCheck) && this.ClientRectangle.Contains(mevent.Location))
                {
                    // The field is written directly, bypassing the Checked setter; e.g. a checked
                    // button released inside becomes unchecked and OnCheckedChange then fires
                    // once.
                    if (_checked)
                    {
                        _checked = false;
                    }
                    else
                    {
                        _checked = true;
                    }
                    OnCheckedChange(new EventArgs());
                }
                // Repaint after every left release so the pressed image gives way to hover or
                // normal, whichever flag is still set.
                Invalidate();
            }
            // Called for every mouse button and whatever AllowClick says, so MouseUp subscribers
            // always see the release.
            base.OnMouseUp(mevent);
        }

        /// <summary>
        /// OnClickイベントを発生させます。
        /// </summary>
        /// <param name="e">イベント データを格納している System.EventArgs。</param>
        protected override void OnClick(EventArgs e)
        {
            // Click reaches subscribers only while AllowClick is on, and they receive
            // EventArgs.Empty instead of the incoming arguments.
            if (_allowClick)
            {
                base.OnClick(EventArgs.Empty);
            }
        }

        /// <summary>
        /// OnMouseClickイベントを発生させます。
        /// </summary>
        /// <param name="e">イベント データを格納している System.Windows.Forms.MouseEventArgs。</param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // MouseClick is gated by AllowClick in the same way as Click.
            if (_allowClick)
            {
                base.OnMouseClick(e);
            }
        }
        #endregion

        /// <summary>
        /// OnResizeイベントを発生させます
        /// </summary>
        /// <param name="e">イベント データを格納しているSystem.EventArgs。</param>
        protected override void OnResize(EventArgs e)
        {
            // Resizeの原因として画像が変更された場合と、ユーザによってリサイズされた場合がある
            // いずれの場合も、ボタン画像のサイズでリサイズさせる
            if (this._uncheckedNormalImage != null)
            {
                // Snaps the size to the unchecked normal image; the nested resize this causes
                // finds the size already equal, so it does not recurse further.
                this.Size = new Size(this._uncheckedNormalImage.Width, this._uncheckedNormalImage.Height);
                // A Region does not follow size changes, so the ellipse is rebuilt from the new
                // Width and Height.
                if (_buttonRegionStyles == ButtonRegionStyles.Circlular)
                {
                    SetCircleRegion();
                }
               Invalidate();
            }

            // Without an unchecked normal image the size set by the caller is kept and only the
            // base Resize logic runs.
            base.OnResize(e);

        }


        #region プロパティ

        // ボタンを描画する時に使用するImageを取得する
        private System.Drawing.Image GetButtonImage()
        {
            // Priority is disabled, then pressed, then hover, then normal, taken from the checked
            // set only when TwoState and Checked are both true; if the image for the chosen state
            // is null, null is returned rather than a lower state's image. For example a checked
            // two-state button under the pointer with no CheckedHoverImage returns null, and
            // OnPaint then draws only the text.
            System.Drawing.Image btnImage = null;

            // TwoStateか？
            if (_twoState)
            {
                // チェック状態をチェックする
                if (_checked == true)
                {
                    if (this.Enabled == false)
                    {
                        if (this._checkedInavtiveImage != null)
                        {
                            btnImage = _checkedInavtiveImage;
                        }
                    }
                    else if (this._pressed)
                    {
                        if (this._checkedPressImage != null)
                        {
                            btnImage = this._checkedPressImage;
                        }
                    }
                    else if (this._hoverd)
                    {
                        if (this._checkedHoverImage != null)
                        {
                            btnImage = this._checkedHoverImage;
                        }
                    }
                    else
                    {
                        if (this._checkedNormalImage != null)
                        {
                            btnImage = this._checkedNormalImage;
                        }
                    }
                }
                else
                {
                    if (this.Enabled == false)
                    {
                        if (this._uncheckedInavtiveImage != null)
                        {
                            btnImage = _uncheckedInavtiveImage;
                        }
                    }
                    else if (this._pressed)
                    {
                        if (this._uncheckedPressImage != null)
                        {
                            btnImage = this._uncheckedPressImage;
                        }
                    }
                    else if (this._hoverd)
                    {
                        if (this._uncheckedHoverImage != null)
                        {
                            btnImage = this._uncheckedHoverImage;
                        }
                    }
                    else
                    {
                        if (this._uncheckedNormalImage != null)
                        {
                            btnImage = this._uncheckedNormalImage;
                        }
                    }
                }
            }
            else
            {
                // Without TwoState, Checked has no effect on drawing and only the unchecked images
                // are used, even if Checked was set through the property.
                if (this.Enabled == false)
                {
                    if (this._uncheckedInavtiveImage != null)
                    {
                        btnImage = _uncheckedInavtiveImage;
                    }
                }
                else if (this._pressed)
                {
                    if (this._uncheckedPressImage != null)
                    {
                        btnImage = this._uncheckedPressImage;
                    }
                }
                else if (this._hoverd)
                {
                    if (this._uncheckedHoverImage != null)
                    {
                        btnImage = this._uncheckedHoverImage;
                    }
                }
                else
                {
                    if (this._uncheckedNormalImage != null)
                    {
                        btnImage = this._uncheckedNormalImage;
                    }
                }
            }
            return btnImage ;
        }

        // 円形の描画領域を設定する
        private void SetCircleRegion()
        {
            // The ellipse starts at -1,-1 and is two pixels larger than the control in each
            // dimension, e.g. (-1,-1,26,26) for 24 by 24, so it extends one pixel past every edge.
            GraphicsPath drawPath = new GraphicsPath();
                drawPath.AddEllipse(new Rectangle(-1,-1, Width+2, Height+2 ) );
                // Assigning Region clips both painting and mouse hit-testing, so the corners
                // outside the ellipse neither draw nor receive clicks.
                this.Region = new Region(drawPath);
        }
        #endregion

        #region 非公開イベント

        /// <summary>
        /// CheckdChangedイベントを発生させます
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCheckedChange(EventArgs e)
        {
            // Raised only when at least one handler is subscribed; handlers run synchronously on
            // the caller's thread, which for mouse-driven toggles is the UI thread.
            if (_checkedChange != null)
            {
                _checkedChange(this, e);
            }
        }

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// 通常状態のボタンイメージを取得/設定します。
        /// </summary>
        [Category("ボタンイメージ"), Description("アンチェック状態の通常ボタンイメージを取得/設定します。")]
        public System.Drawing.Image UncheckedNormalImage
        {
            get
            {
                return this._uncheckedNormalImage;
            }
            set
            {
                // Of all the images only this one drives the control's size; the other image
                // setters just store and repaint.
                this._uncheckedNormalImage = value;
                // 画像サイズがボタンのサイズになるようにする
                if (value != null)
                {
                    // A non-null image resizes the control to its dimensions, which runs OnResize
                    // and, in the circular style, rebuilds the elliptical region; setting null
                    // keeps the current size.
                    this.Size = new Size(this._uncheckedNormalImage.Width, this._uncheckedNormalImage.Height);
                }
               this.Invalidate();
            }
        }

        /// <summary>
        /// マウスカーソルがボタン上にある時のボタンイメージを取得/設定します。
        /// </summary>
        [Category("ボタンイメージ"), Description("アンチェック状態のホバーボタンイメージを取得/設定します。")]
        public System.Drawing.Image UncheckedHoverImage
        {
            get
            {
                return this._uncheckedHoverImage;
            }
            set
            {
                // Used only while the pointer is inside, enabled and not pressed, and only in the
                // unchecked image set.
                this._uncheckedHoverImage = value;
               this.Invalidate();
            }
        }
        /// <summary>
        /// 押下時のボタンイメージを取得/設定します。
        /// </summary>
        [Category("ボタンイメージ"), Description("アンチェック状態の押下ボタンイメージを取得/設定します。")]
        public System.Drawing.Image UncheckedPressImage
        {
            get
            {
                return this._uncheckedPressImage;
            }
            set
            {
                this._uncheckedPressImage = value;
               this.Invalidate();
            }
        }

        /// <summary>
        /// ボタンが使用不可時のボタンイメージを取得/設定します。
        /// </summary>
        [Category("ボタンイメージ"), Description("アンチェック状態の使用不可ボタンイメージを取得/設定します。")]
        public System.Drawing.Image UncheckedInactiveImage
        {
            get
            {
                return this._uncheckedInavtiveImage;
            }
            set
            {
                // Shown whenever Enabled is false, ahead of pressed and hover, and also for a
                // checked button when TwoState is off.
                this._uncheckedInavtiveImage = value;
               this.Invalidate();
            }
        }

        /// <summary>
        /// 通常状態のチェックボタンのボタンイメージを取得/設定します。
        /// </summary>
        [Category("ボタンイメージ"), Description("チェック状態の通常ボタンイメージを取得/設定します。")]
        public System.Drawing.Image CheckedNormalImage
        {
            get
            {
                return this._checkedNormalImage;
            }
            set
            {
                // Reached only when TwoState and Checked are both true; the other Checked* images
                // follow the same rule.
                this._checkedNormalImage = value;
               this.Invalidate();
            }
        }

        /// <summary>
        /// マウスカーソルがボタン上にある時のチェックボタンのボタンイメージを取得/設定します。
        /// </summary>
        [Category("ボタンイメージ"), Description("チェック状態のホバーボタンイメージを取得/設定します。")]
        public System.Drawing.Image CheckedHoverImage
        {
            get
            {
                return this._checkedHoverImage;
            }
            set
            {
                this._checkedHoverImage = value;
               this.Invalidate();
            }
        }
        /// <summary>
        /// 押下時のチェックボタンのボタンイメージを取得/設定します。
        /// </summary>
        [Category("ボタンイメージ"), Description("チェック状態の押下ボタンイメージを取得/設定します。")]
        public System.Drawing.Image CheckedPressImage
        {
            get
            {
                return this._checkedPressImage;
            }
            set
            {
                this._checkedPressImage = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// ボタンが使用不可時のチェックボタンのボタンイメージを取得/設定します。
        /// </summary>
        [Category("ボタンイメージ"), Description("チェック状態の使用不可ボタンイメージを取得/設定します。")]
        public System.Drawing.Image CheckedInactiveImage
        {
            get
            {
                return this._checkedInavtiveImage;
            }
            set
            {
                this._checkedInavtiveImage = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// クリックイベントを発生させるかどうかを示す値を取得/設定します。
        /// </summary>
        [Category("動作"), Description("マウスクリックイベントを発行するかどうかを示します。")]
        public bool AllowClick
        {
            get
            {
                return _allowClick;
            }
            set
            {
                // Read at event time by OnMouseDown, OnClick and OnMouseClick, so a change applies
                // from the next event.
                _allowClick = value;
            }
        }

        /// <summary>
        /// TwoState切替の状態を取得/設定します。
        /// </summary>
        [Category("動作"), Description("2つの状態を表示できるかどうかを示します。")]
        public bool TwoState
        {
            get
            {
                return _twoState;
            }
            set
            {
                // Invalidates only on a real change, because switching it swaps between the
                // checked and unchecked image sets.
                if (_twoState != value)
                {
                    _twoState = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// チェック状態の値を取得/設定します。
        /// </summary>
        [Category("表示"), Description("チェックされた状態かどうかを示します。")]
        public bool Checked
        {
            get
            {
                return this._checked;
            }
            set
            {
                // Assigning the current value does nothing; a real change raises CheckedChange
                // before repainting, whether or not TwoState is on.
                if (_checked != value)
                {
                    _checked = value;
                    this.OnCheckedChange(new EventArgs());
                   Invalidate();

                }
            }
        }

        /// <summary>
        /// ボタンの有効範囲のスタイルを設定/取得します
        /// </summary>
        [Category("動作"), Description("ボタンの有効範囲のスタイルを設定/取得します。")]
        public ButtonRegionStyles RegionStyle
        {
            get
            {
                return this._buttonRegionStyles;
            }
            set
            {

                // The region changes only when the style changes: circular builds the ellipse from
                // the current size, and any other value sets Region to null, which restores the
                // full rectangle for drawing and clicks.
                if (_buttonRegionStyles != value)
                {
                    _buttonRegionStyles = value;
                    // Circlular and Ellipse both equal 1, so either enters the circular case;
                    // Square and Rectangle both equal 0 and take the default.
                    ButtonRegionStyles type = _buttonRegionStyles;
                    switch (type)
                    {
                        case ButtonRegionStyles.Circlular:
                            SetCircleRegion();
                            break;
                        default:
                            this.Region = null;
                            break;
                    }
    
                   Invalidate();

                }
            }
        }
        /// <summary>
        /// 自動的にチェック状態を切り替えるかどうか
        /// </summary>
        [Category("表示"), Description("チェック状態を自動的に変化させるどうかを示します。")]
        public bool AutoCheck
        {
            get
            {
                return _autoCheck;
            }
            set
            {
                // Read only on left-button release; with it off, Checked changes only through the
                // property.
                _autoCheck = value;
            }
        }

        #endregion


        #region IButtonControlの実装 （利用しない）

        /// <summary>
        /// IButtonControlインタフェースによるDialogResultをサポートしていません
        /// </summary>
        DialogResult IButtonControl.DialogResult
        {
            get
            {
                // Always reports OK, and any assigned value is discarded.
                return DialogResult.OK;
            }
            set
            {
            }
        }

        /// <summary>
        /// このメソッドはサポートされていません
        /// </summary>
        /// <param name="value"></param>
        void IButtonControl.NotifyDefault(bool value)
        {
        }

        /// <summary>
        /// OnClickのみをトリガーします
        /// </summary>
        void IButtonControl.PerformClick()
        {
            // Goes through OnClick, so with AllowClick off a programmatic click raises nothing.
            OnClick(EventArgs.Empty);
        }
        #endregion

    }
}

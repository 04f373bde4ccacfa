/*
 * Extends a tool strip button with four designer-settable images for the normal, pressed, hover
 * and inactive states, and tracks hovering itself. Each image setter invalidates the button so it
 * repaints. Mouse enter and leave, and disabling, keep a hover flag current. The Selected getter
 * reports that flag as the button's selected state.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Drawing;

namespace Zalnodor.Controls
{
    public class IxdavoToolStripButton : ToolStripButton
    {
        private System.ComponentModel.IContainer components;
        private Image _buttonNormalImage;
        private Image _buttonPressedImage;
        private Image _buttonHoverImage;
        private Image _buttonInactiveImage;

        /// <summary>
        /// Set on mouse enter and cleared on mouse leave or when the button is disabled. Selected
        /// reports this value.
        /// </summary>
        private bool _mouseHover=false;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        public IxdavoToolStripButton()
        {
            // この呼び出しはデザイナで必要です。
            InitializeComponent();
        }

        [Description("通常ボタンイメージを指定します。")]
        [Category("ボタンイメージ設定")]
        public Image NormalButtonImage
        {
            set
            {
                this._buttonNormalImage = value;
                this.Invalidate();
            }
            get { return this._buttonNormalImage; }
        }

        [Description("押下ボタンイメージを指定します。")]
        [Category("ボタンイメージ設定")]
        public Image PressedButtonImage
        {
            set
            {
                this._buttonPressedImage = value;
                this.Invalidate();
            }
            get { return this._buttonPressedImage; }
        }

        [Description("Hoverボタンイメージを指定します。")]
        [Category("ボタンイメージ設定")]
        public Image HoverButtonImage
        {
            set
            {
                this._buttonHoverImage = value;
                this.Invalidate();
            }
            get { return this._buttonHoverImage; }
        }

        [Description("Inactiveボタンイメージを指定します。")]
        [Category("ボタンイメージ設定")]
        public Image InactiveButtonImage
        {
            set
            {
                this._buttonInactiveImage = value;
                this.Invalidate();
            }
            get { return this._buttonInactiveImage; }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // The flag is set before the base handler and the repaint, so both see the hovered
            // state.
            this._mouseHover = true;
            base.OnMouseEnter(e);
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // The repaint is requested only when the hover state actually changes.
            if (this._mouseHover)
            {
                this._mouseHover = false;
                this.Invalidate();
            }
            base.OnMouseLeave(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Disabling a hovered button clears hover and runs the base leave handling, as if the
            // pointer had left.
            if (this.Enabled.Equals(false) && this._mouseHover)
            {
                this._mouseHover = false;
                base.OnMouseLeave(e);
            }
            base.OnEnabledChanged(e);
        }

        public override bool Selected
        {
            get
            {
                // Both branches yield _mouseHover: when the two values differ it is returned
                // directly, and when they match base.Selected equals it, so the result always
                // follows the hover flag.
                if (!base.Selected.Equals(this._mouseHover))
                {
                    return this._mouseHover;
                }
                else
                {
                    return base.Selected;
                }
            }
        }
    }
}

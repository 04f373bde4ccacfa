/*
 * Provides an owner-drawn, multi-column list box whose items are the images of an assigned
 * ImageList. Assigning IconImageList adds those images to Items. The DrawItem handler paints each
 * cell from the ImageList at the same index. SelectedIndexChanged casts the selected item back to
 * an Image and passes it to OnSelectedIconChanged subscribers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Zalnodor.Controls
{
    public class IxdavoIconSelector : ListBox
    {
        public event SelectedIconChangedEventHandler OnSelectedIconChanged;

        private ImageList _imageList;
        private IContainer components = null;
        /// <summary>
        /// Padding in pixels around each icon; the selected band is the image height plus twice
        /// this, e.g. 32-pixel icons with margin 4 give a 40-pixel band.
        /// </summary>
        private int _margin = 4;

        public IxdavoIconSelector()
        {
            // この呼び出しは、Windows フォーム デザイナで必要です。
            InitializeComponent();
        }

        public ImageList IconImageList
        {
            get
            {
                return _imageList;
            }

            set
            {
                // Images are appended after any items already present, and assigning null leaves
                // Items unchanged.
                _imageList = value;
                if (value != null)
                {
                    foreach (Image img in _imageList.Images)
                    {
                        this.Items.Add(img);
                    }
                }
            }
        }

        private void IxdavoIconSelector_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Nothing is painted until an ImageList is assigned.
            if (this.IconImageList != null)
            {
                Rectangle bounds = e.Bounds;
                Rectangle rect;
                rect = new Rectangle(bounds.Left, e.Bounds.Top, e.Bounds.Width, _imageList.ImageSize.Height + this._margin * 2);

                // Both flags must be set; an item that is selected while the control lacks focus
                // is painted like an unselected one.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && ((e.State & DrawItemState.Focus) == DrawItemState.Focus))
                {
                    using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.White, Color.SkyBlue, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal))
                    {
                        e.Graphics.FillRectangle(brush, rect);
                        // One pixel narrower and shorter so the border's right and bottom edges
                        // fall inside the filled band.
                        Rectangle drect = new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                        e.Graphics.DrawRectangle(Pens.Blue, drect);
                    }
                }
                else
                {
                    using (Brush brush = new SolidBrush(BackColor)) e.Graphics.FillRectangle(brush, e.Bounds);
                }

                Rectangle imgRect = new Rectangle(e.Bounds.Left + this._margin, e.Bounds.Top + this._margin, this._imageList.ImageSize.Width, _imageList.ImageSize.Height);
                // An image is drawn only when the item index exists in the ImageList; otherwise
                // the cell shows just its background.
                if (e.Index >= 0 && e.Index < _imageList.Images.Count)
                {
                    e.Graphics.DrawImage(_imageList.Images[e.Index], imgRect);
                }
            }
        }

        private void IxdavoIconSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing is raised without a subscriber or when SelectedIndex is -1, i.e. no
            // selection.
            if (OnSelectedIconChanged != null && SelectedIndex >= 0)
            {
                // The cast holds because the IconImageList setter fills Items with Image objects.
                Image image = (Image)(Items[SelectedIndex]);
                SelectedIconChangedEventArgs eventArgs = new SelectedIconChangedEventArgs(image);

                OnSelectedIconChanged(this, eventArgs);
            }
        }
        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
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

        #region Windows フォーム デザイナで生成されたコード
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxdavoIconSelector));
            this.SuspendLayout();
            // 
            // IxdavoIconSelector
            // 
            resources.ApplyResources(this, "$this");
            this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.MinimumSize = new System.Drawing.Size(80, 60);
            this.MultiColumn = true;
            this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.IxdavoIconSelector_DrawItem);
            this.SelectedIndexChanged += new System.EventHandler(this.IxdavoIconSelector_SelectedIndexChanged);
            this.ResumeLayout(false);

        }
        #endregion
    }

    public class SelectedIconChangedEventArgs : EventArgs
    {
        public readonly Image SelectedImage;

        public SelectedIconChangedEventArgs(Image image)
        {
            SelectedImage = image;
        }
    }
}

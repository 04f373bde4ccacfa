using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Zalnodor.Controls {
	/// <summary>
	/// Panel whose background is drawn from a left, a tiled middle and a right image.
	/// </summary>
	public class IxdavoBackImagePanel : System.Windows.Forms.Panel {

		private Image _edgeLeftImage;
		private Image _edgeMidImage;
		private Image _edgeRightImage;

		public IxdavoBackImagePanel()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		protected override void OnPaint(PaintEventArgs e) {
			DrawEdgeImage(e.Graphics);
			base.OnPaint(e);
		}

		/// <summary>
		/// Draws the left and right images at each end at their own size, and tiles the middle
		/// image across the gap, the last tile cut to fit.
		/// </summary>
		private void DrawEdgeImage(Graphics g) {
			int leftWidth = 0;
			int rightWidth = 0;

			if (this.EdgeLeftImage != null) {
				leftWidth = this.EdgeLeftImage.Width;
				g.DrawImage(this.EdgeLeftImage, new Rectangle(0, 0, leftWidth, this.EdgeLeftImage.Height));
			}

			if (this.EdgeRightImage != null) {
				rightWidth = this.EdgeRightImage.Width;
				g.DrawImage(this.EdgeRightImage, new Rectangle(this.Width - rightWidth, 0, rightWidth, this.EdgeRightImage.Height));
			}

			if (this.EdgeMidImage != null) {
				int imgWidth = this.EdgeMidImage.Width;
				int imgHeight = this.EdgeMidImage.Height;
				int right = this.Width - rightWidth;

				for (int x = leftWidth; x < right; x += imgWidth) {
					int w = System.Math.Min(imgWidth, right - x);
					g.DrawImage(this.EdgeMidImage, new Rectangle(x, 0, w, imgHeight), new Rectangle(0, 0, w, imgHeight), GraphicsUnit.Pixel);
				}
			}
		}

		#region プロパティ
		/// <summary>
		/// 左端に表示するイメージを取得、設定します。
		/// </summary>
		[Category("背景イメージ")]
		public Image EdgeLeftImage {
			get { return _edgeLeftImage; }
			set {
				_edgeLeftImage = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// 中央に表示するイメージを取得、設定します。
		/// </summary>
		[Category("背景イメージ")]
		public Image EdgeMidImage {
			get { return _edgeMidImage; }
			set {
				_edgeMidImage = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// 右端に表示するイメージを取得、設定します。
		/// </summary>
		[Category("背景イメージ")]
		public Image EdgeRightImage {
			get { return _edgeRightImage; }
			set {
				_edgeRightImage = value;
				this.Invalidate();
			}
		}
		#endregion
	}
}

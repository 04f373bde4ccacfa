using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Zalnodor.Controls {
	/// <summary>
	/// イメージ操作に特化した機能を持つコントロールです。
	/// </summary>
	public class IxdavoImagePanel : System.Windows.Forms.Control {
		
		/// <summary>
		/// 描画するイメージ。
		/// </summary>
		private Image _drawImage;
		
		/// <summary>
		/// イメージ操作に特化した機能を持つコントロールインスタンスを生成します。
		/// </summary>
		public IxdavoImagePanel()
		{
			InitializeComponent();
			
			// SupportsTransparentBackColor lets BackColor carry alpha. The other styles give
			// flicker-free, user-drawn painting that is redone on every resize.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
		
		/// <summary>
		/// Paintイベントを発生させます。
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe) {
			
			//背景の描画
			DrawBackground(pe.Graphics);
			
			//イメージの描画
			DrawImage(pe.Graphics);
		}
		
		/// <summary>
		/// 背景を描画します。
		/// </summary>
		/// <param name="g"></param>
		private void DrawBackground(Graphics g) {
			
			// The whole client area is refilled before the image is drawn, so a replaced or
			// re-centred image leaves nothing behind.
			using (Brush bursh = new SolidBrush(this.BackColor)) {
				g.FillRectangle(bursh, new Rectangle(0, 0, this.Width, this.Height));
			}
			
		}
		
		/// <summary>
		/// イメージを描画します。
		/// </summary>
		/// <param name="g"></param>
		private void DrawImage(Graphics g) {
			
			//描画するイメージがない場合は処理を行いません。
			if (_drawImage == null) {
				return;
			}
			
			// Halving by shift rounds down. A 101x50 control with a 32x20 image gives an origin of
			// (50-16, 25-10) = (34, 15).
			int halfWidth = this.Width >> 1;
			int halfHeight = this.Height >> 1;
			int imgHalfWidth = _drawImage.Width >> 1;
			int imgHalfheight = _drawImage.Height >> 1;
			
			// The image is drawn at its own size and never scaled. An image larger than the
			// control gets a negative origin and is clipped on every side.
			Rectangle rect = new Rectangle(halfWidth - imgHalfWidth, halfHeight - imgHalfheight, _drawImage.Width, _drawImage.Height);
			
			if (this.Enabled) {
				g.DrawImage(_drawImage, rect);
			} else {
				// The disabled form is drawn greyed at the same top-left as the enabled image.
				ControlPaint.DrawImageDisabled(g, _drawImage, rect.Left, rect.Top, this.BackColor);
			}
			
		}
		
		#region プロパティ

		/// <summary>
		/// 描画するイメージを設定します。
		/// </summary>
		[Category("表示イメージ")]
		public Image Image { 
			get { return _drawImage ; }
			set { 
				// Only the reference is kept. Dispose does not release the image, so it stays
				// owned by the caller.
				_drawImage  = value;
				this.Invalidate();
			}
		}

		#endregion
		
		
		#region Component Designer generated code
		
		//Control overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		
		#endregion
	}
}

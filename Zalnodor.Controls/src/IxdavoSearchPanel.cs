using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Zalnodor.Controls {
	/// <summary>
	/// 検索パネルコンポーネントコントロールです。
	/// </summary>
	public class IxdavoSearchPanel : System.Windows.Forms.Control {
		
		/// <summary>
		/// コントロールの枠線色
		/// </summary>
		private Color _borderFrameColor = Color.FromArgb(205, 220, 236);
		
		/// <summary>
		/// 枠線の描画開始X軸位置
		/// </summary>
		private int _drawStartX = 40;
		
		/// <summary>
		/// 検索条件入力パネルコントロールインスタンスを生成します。
		/// </summary>
		public IxdavoSearchPanel()
		{
			InitializeComponent();
			// Double buffering with all painting done in WM_PAINT keeps the frame from flickering.
			// ResizeRedraw repaints the whole control on resize so the frame follows the new size.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}
		
		/// <summary>
		/// ペイントイベントを発生します。
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Only the frame is drawn. base.OnPaint is not called, so handlers attached to the
			// Paint event do not run.
			DrawEdgeFrame(pe.Graphics);
		}
		
		/// <summary>
		/// コントロール枠線を描画します。
		/// </summary>
		/// <param name="g"></param>
		private void DrawEdgeFrame(Graphics g)
		{
			// The frame sits DrawFrameStartX from the left, 6 px from the top and bottom, and 5 px
			// from the right. With Width 300, Height 60 and start 40 the rect is (40, 6, 255, 48),
			// so the outline ends at x 295 and y 54.
			Rectangle rect = new Rectangle(this.DrawFrameStartX, 6, this.Width - this.DrawFrameStartX - 5, this.Height - 12);
			// These nine points trace an outline with a 2 px diagonal cut at each corner. The last
			// point repeats the first because DrawLines does not close the shape.
			Point[] linePoints = new Point[]{ new Point(rect.X + 2, rect.Y), new Point(rect.X + rect.Width - 2, rect.Y), new Point(rect.X + rect.Width, rect.Y + 2),
				new Point(rect.X + rect.Width, rect.Y + rect.Height - 2), new Point(rect.X + rect.Width - 2, rect.Y + rect.Height), new Point(rect.X + 2, rect.Y + rect.Height), 
				new Point(rect.X, rect.Y + rect.Height - 2), new Point(rect.X, rect.Y + 2), new Point(rect.X + 2, rect.Y) };
				
			using (Pen pen = new Pen(_borderFrameColor)) {
				g.DrawLines(pen, linePoints);
			}
		}
		
		
		#region プロパティ

		/// <summary>
		/// 枠線色のプロパティ
		/// </summary>
		public System.Drawing.Color BorderFrameColor {
			get { return _borderFrameColor  ; }
			set { 
				_borderFrameColor  = value;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// 枠線の描画開始X軸位置プロパティ
		/// </summary>
		public int DrawFrameStartX {
			get { return _drawStartX ; }
			set {
				// A value not smaller than the current Width is ignored without error. Shrinking
				// the control later is not rechecked against the stored value.
				if (this.Width > value) {
					_drawStartX = value; 
					this.Invalidate();
				}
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

	}
}

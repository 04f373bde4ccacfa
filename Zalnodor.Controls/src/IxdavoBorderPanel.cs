/*
 * Paints a panel whose outline is an octagon: a rectangle with each corner cut off diagonally by
 * the bevel width. Each paint builds the octagon's points from the client area and fills it with
 * the inside colour unless that is Transparent. It then strokes the octagon twice: first with a
 * translucent grey pen one pixel wider than the border, as a shadow, then with the border colour
 * and width on top. Every property setter invalidates the control, so a change shows on the next
 * paint.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Zalnodor.Controls
{	
	public class IxdavoBorderPanel : System.Windows.Forms.Control
	{		
		/// <summary>
		/// 枠線色
		/// </summary>
		private Color _borderLineColor = Color.FromArgb(205, 220, 236);

		/// <summary>
		/// 枠線幅
		/// </summary>
		private int _borderWitdh = 3;
		
		/// <summary>
		/// パネル内色
		/// </summary>
		private Color _insideColor = Color.Transparent;

		/// <summary>
		/// バベルの幅
		/// </summary>
		private int _bavelWidth = 3;		

		public IxdavoBorderPanel()
		{
			InitializeComponent();

			
			// Double buffering, user paint and painting only in WM_PAINT avoid flicker.
			// ResizeRedraw repaints the whole control on resize, so the octagon is rebuilt for the
			// new size. SupportsTransparentBackColor allows a Transparent BackColor.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);		
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		#region Protected メソッド

		/// <summary>
		/// コントロールが描画されるときに発生する
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{			
			// 上下左右ともに3ｐ幅のバベルを描く
			Point[] points = this.CreateBabelPath(this.ClientRectangle, this._bavelWidth);
			
			// パネル色を指定していたら、画面を塗りつぶす。
			if(this._insideColor != System.Drawing.Color.Transparent)
			{
				using(Brush brush = new SolidBrush(this._insideColor))
				{
					// The fill uses the same points as the outline, so the cut corners stay
					// unfilled.
					pe.Graphics.FillPolygon(brush, points);
				}
			}

			// ユーザーが指定した色の枠線幅＋１を影線色で描く
			using(Pen pen = new Pen(Color.FromArgb(120, Color.DarkGray), this._borderWitdh + 1))
			{
				// Round joins soften the eight corners. Inset alignment keeps both strokes inside
				// the polygon, so the wider shadow pen shows as a one-pixel rim on the inner side
				// of the border.
				pen.LineJoin = LineJoin.Round;
				pen.Alignment = PenAlignment.Inset;
				pe.Graphics.DrawPolygon(pen, points);
			}
			
			// ユーザーが指定した色・幅で枠線を描く
			using(Pen pen = new Pen(this._borderLineColor, this._borderWitdh))
			{
				pen.LineJoin = LineJoin.Round;
				pen.Alignment = PenAlignment.Inset;
				pe.Graphics.DrawPolygon(pen, points);
			}			
		}

		/// <summary>
		/// バベルのカットのポイントを作成する
		/// </summary>
		private Point[] CreateBabelPath(Rectangle rect, int offset)
		{
			// With a 100x50 client area at the origin and offset 3, the points are (3,0), (97,0),
			// (100,3), (100,47), (97,50), (3,50), (0,47), (0,3) and again (3,0). The last point
			// repeats the first to close the outline.
			Point[] points = 
				{new Point(rect.X + offset, rect.Y), new Point(rect.X + rect.Width - offset, rect.Y),
				 new Point(rect.X + rect.Width, rect.Y + offset),
				 new Point(rect.X + rect.Width, rect.Y + rect.Height - offset),
				 new Point(rect.X + rect.Width - offset, rect.Y + rect.Height),
				 new Point(rect.X + offset, rect.Y + rect.Height),
				 new Point(rect.X, rect.Y + rect.Height - offset),
				 new Point(rect.X, rect.Y + offset),
				 new Point(rect.X + offset, rect.Y)}; 

			return points;
		}
		#endregion

		#region Properties

		/// <summary>
		/// 枠線の色
		/// </summary>
		[Category("描画"), Description("パネル枠線色を指定します。")]
		public Color BorderLineColor
		{
			get
			{ 
				return this._borderLineColor; 
			}
			// Each setter stores the value as given, with no range check, and repaints.
			set
			{
				this._borderLineColor = value;

				this.Invalidate();
			}
		}

		/// <summary>
		/// 枠線の幅
		/// </summary>
		[Category("描画"), Description("パネル枠の線幅を指定します。")]
		public int BorderWidth
		{
			get
			{
				return this._borderWitdh;
			}
			set
			{
				this._borderWitdh = value;

				this.Invalidate();
			}
		}
		
		/// <summary>
		/// パネル内色
		/// </summary>
		[Category("描画"), Description("パネル枠内の色を指定します。")]
		public Color InsideColor
		{
			get
			{ 
				return this._insideColor;
			}
			set
			{
				this._insideColor = value;

				this.Invalidate();
			}
		}

		/// <summary>
		/// バベルのカットの幅
		/// </summary>
		[Category("描画"), Description("バベルのカット幅を指定します。")]		
		public int BavelWidth
		{
			get
			{
				return this._bavelWidth;
			}
			set
			{
				this._bavelWidth = value;

				this.Invalidate();
			}
		}

		#endregion
		
		#region Componentデザイナで生成されたコード
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;		

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			// The container is the only resource owned here; the pens and brush in OnPaint are
			// released by their using blocks.
			if( disposing )
			{
				if( components != null )
					components.Dispose();					
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
						
		#endregion
	}
}

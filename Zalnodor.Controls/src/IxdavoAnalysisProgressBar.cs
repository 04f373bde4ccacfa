using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Zalnodor.Controls {
	/// <summary>
	/// プログレスバーコントロールです。
	/// </summary>
	public class IxdavoAnalysisProgressBar : System.Windows.Forms.Control {

		/// <summary>
		/// プログレスバー枠表示用矩形情報
		/// </summary>
		private Rectangle _progressBarEdgeRect = Rectangle.Empty;
		
		/// <summary>
		/// プログレスバー枠表示左側イメージ
		/// </summary>
		private Image _edgeLeftImage;
		
		/// <summary>
		/// プログレスバー枠表示中央イメージ
		/// </summary>
		private Image _edgeMidImage;
		
		/// <summary>
		/// プログレスバー枠表示右側イメージ
		/// </summary>
		private Image _edgeRightImage;
		
		/// <summary>
		/// プログレスバー色
		/// </summary>
		private Color _progressBarColor = Color.FromArgb(27, 91, 157);
		
		/// <summary>
		/// 進捗情報を現在値
		/// </summary>
		private long _progressValue;
		
		/// <summary>
		/// 進捗情報の上限値
		/// </summary>
		private long _progressMaximumValue = 100;
		
		/// <summary>
		/// パーセント情報
		/// </summary>
		private int _percentageValue;
		
		/// <summary>
		/// プログレスバーの高さ
		/// </summary>
		private int _progressBarHight = 3;
		
		/// <summary>
		/// プログレスバーの描画開始ポイント情報(X軸)
		/// </summary>
		private int _drawStartPointX = 2;
		
		/// <summary>
		/// プログレスバー内で表示する文字列
		/// </summary>
		private string _displayText = string.Empty;
		
		/// <summary>
		/// プログレスバーコントロールインスタンス生成します。
		/// </summary>
		public IxdavoAnalysisProgressBar()
		{
			InitializeComponent();
			
			// Double buffering and painting only in WM_PAINT avoid flicker while the value changes
			// often. ResizeRedraw keeps the tiled edge matched to the width.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
		
		#region overrideメソッド

		/// <summary>
		/// Represents the method that handles the System.Windows.Forms.Control.Resize event
		/// of a System.Windows.Form.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			// The edge height comes from the left image. It is recomputed only on resize, so an
			// image set later takes effect after the next resize. From Bounds, only Width and
			// Height are read later, so the location offset has no effect.
			if (this.EdgeLeftImage != null) {
				_progressBarEdgeRect = new Rectangle(0, 0, this.Width, EdgeLeftImage.Height);
			} else {
				_progressBarEdgeRect = this.Bounds;
			}
			
			base.OnResize (e);
		}
		
		/// <summary>
		/// Represents the method that will handle the System.Windows.Forms.Control.Paint
		/// event of a System.Windows.Forms.Control.
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			//イメージの描画
			DrawEdgeImage(pe.Graphics, _progressBarEdgeRect);
			
			//プログレスバーの描画
			DrawProgressBar(pe.Graphics, _progressBarEdgeRect);
			
			//表示文字列の描画
			DrawTextString(pe.Graphics);
        }
		#endregion
		
		#region 描画メソッド
		
		/// <summary>
		/// プログレスバーの枠画像を描画します。
		/// </summary>
		/// <param name="g">描画するグラフィック</param>
		/// <param name="drawRect">描画エリア情報</param>
		private void DrawEdgeImage(Graphics g, Rectangle drawRect) {
			
			// The left and right pieces are drawn at their own size at each end, and the middle
			// piece is tiled across the gap between them.
			int leftWidth = 0;
			int rightWidth = 0;
			
			//左側のプログレスバー縁イメージの描画を行う。
			if (this.EdgeLeftImage != null) {
				leftWidth = this.EdgeLeftImage.Width;
				int height = this.EdgeLeftImage.Height;
				
				//描画エリアを作成する。
				Rectangle rect = new Rectangle(0, 0, leftWidth, height);
				
				//左側の描画イメージを描画する。
				g.DrawImage(this.EdgeLeftImage, rect);
			}
			
			//右側のプログレスバー縁イメージの描画を行う。
			if (this.EdgeRightImage != null) {
				rightWidth = this.EdgeRightImage.Width;
				int height = this.EdgeRightImage.Height;
				
				//描画エリアを作成する。
				Rectangle rect = new Rectangle(drawRect.Width - rightWidth, 0, rightWidth, height);
				
				//右側の描画イメージを描画する。
				g.DrawImage(this.EdgeRightImage, rect);
			}
			
			//中央のプログレスバー縁イメージの描画を行う。
			if (this.EdgeMidImage != null) {
				Rectangle rect = Rectangle.Empty;
				int imgWidth = this.EdgeMidImage.Width;
				int imgHeight = this.EdgeMidImage.Height;
				
				int drawWidth = drawRect.Width - leftWidth - rightWidth;
				
				// With width 200, left and right 6 and a middle piece of 10, drawWidth is 188.
				// That gives 18 whole tiles from x 6 to 186, and the remaining 8 px are filled
				// with the image's left 8 columns.
				int itemcount = drawWidth / imgWidth;
			
				for (int i = 0; i < itemcount; i++) {
					//x方向にイメージ幅ずつ描画する。
					rect = new Rectangle(leftWidth + (i * imgWidth), 0, imgWidth, imgHeight);
					
					g.DrawImage(this.EdgeMidImage, rect);
				}
				
				
				int center = drawWidth % imgWidth;  //切捨てになるので余った空間分
				Rectangle centerRect = new Rectangle(0, 0, center, imgHeight);
				// rect is the last full tile. If no whole tile fits, rect is still Empty and the
				// remainder starts at x 0.
				Rectangle descRect = new Rectangle(rect.Right, 0, center, imgHeight);
				
				
				
				//余っている空間にイメージの一部を描画する。
				g.DrawImage(this.EdgeMidImage, descRect, centerRect, GraphicsUnit.Pixel);
			}
		}
		
		/// <summary>
		/// プログレスバーの描画を行います。
		/// </summary>
		/// <param name="g"></param>
		private void DrawProgressBar(Graphics g, Rectangle edgeRect) {
			//値がなければ描画しない。
			if (this.ProgressValue > 0) {
				//真中に来るように高さを調整する。
				int center = edgeRect.Height / 2;
				// The bar is centred vertically in the edge. With an edge height of 11 and a bar
				// height of 3, y is 5 - 1 = 4.
				int y = center - (this.ProgressBarHight / 2);
				
				//プログレスバーの横の幅を取得する。端の余白分を引いた物がドローエリア。
				int width = edgeRect.Width - (this.ProgressBarDrawStartPointX * 2);
				
				//値のパーセンテージを取得する。
				int w = (int)(width * this.GetParcentageValue());
				
				//描画エリア
				Rectangle rect = new Rectangle(this.ProgressBarDrawStartPointX, y, w, this.ProgressBarHight);
				
				//bursh作成
				using (Brush brush = new SolidBrush(ProgressBarColor)) {
					g.FillRectangle(brush, rect);
				}
			}
		}
		
		/// <summary>
		/// 設定していれば描画文字列を描画します。
		/// </summary>
		/// <param name="g"></param>
		private void DrawTextString(Graphics g) {
			// Both the shadow and the text are skipped for null or empty text.
			if (this.DisplayText != string.Empty && this.DisplayText != null) {
				//表示文字列のサイズ情報
				SizeF sizef = g.MeasureString(this.DisplayText, this.Font);
				
				//描画座標値
				float x = 0;
				float y = 0;
				
				//Xの描画座標値を取得
				x = this.ClientRectangle.X + ((this.ClientRectangle.Width - sizef.Width) / 2);
				
				//Yの描画座標値を取得
				y = this.ClientRectangle.Y + ((this.ClientRectangle.Height - sizef.Height) / 2);
				
				//背景描画
				using (Brush backBrush = new SolidBrush(Color.FromArgb(100, Color.Black))) {
					// A semi-transparent black copy offset by 1 px is drawn first, so the
					// WhiteSmoke text above it keeps a shadow on a light edge.
					g.DrawString(this.DisplayText, this.Font, backBrush, x + 1, y + 1);
				}
				
				//文字描画
				g.DrawString(this.DisplayText, this.Font, Brushes.WhiteSmoke, x, y);
			}
		}
		#endregion
		
		/// <summary>
		/// プログレス値、プログレス上限値から、割合を取得します。
		/// </summary>
		/// <returns>割合</returns>
		private double GetParcentageValue() {
			// This is double division, so a maximum of 0 throws nothing and yields infinity or
			// NaN.
			double rate = (double)this.ProgressValue / (double)this.ProgressMaximumValue;
			return rate;
		}
		
		#region プロパティ
		/// <summary>
		/// プログレスバー枠、左端に表示するイメージを取得、設定します。
		/// </summary>
		[Category("プログレスバー枠イメージ")]
		[Description("プログレスバー枠の左側イメージを指定します。")]
		public Image EdgeLeftImage {
			get { return _edgeLeftImage  ; }
			set { 
				// Edge image setters do not invalidate. The change appears at the next repaint,
				// and only at the next resize for the left image's height.
				_edgeLeftImage = value;
			}
		}

		/// <summary>
		/// プログレスバー枠、中央に表示するイメージを取得、設定します。
		/// </summary>
		[Category("プログレスバー枠イメージ")]
		[Description("プログレスバー枠の中央イメージを指定します。")]
		public Image EdgeMidImage {
			get { return _edgeMidImage; }
			set {
				_edgeMidImage = value;
			}
		}
		
		/// <summary>
		/// プログレスバー枠、右端に表示するイメージを取得設定します。
		/// </summary>
		[Category("プログレスバー枠イメージ")]
		[Description("プログレスバー枠の右側イメージを指定します。")]
		public Image EdgeRightImage {
			get { return _edgeRightImage; }
			set {
				_edgeRightImage = value;
			}
		}
		
		/// <summary>
		/// プログレスバーの色、を取得設定します。
		/// </summary>
		[Category("プログレスバー表示")]
		[Description("プログレスバーの色を指定します。")]
		public Color ProgressBarColor {
			get { return _progressBarColor  ; }
			set { 
				_progressBarColor = value;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// プログレス値、を取得・設定します。
		/// </summary>
		[Category("プログレスバー表示")]
		[Description("進捗値を指定します。")]
		public long ProgressValue {
			get { return _progressValue  ; }
			set { 
				// The value is capped at the maximum but has no lower bound. A zero or negative
				// value draws no bar.
				if (this.ProgressMaximumValue < value) {
					_progressValue = ProgressMaximumValue;
				} else {
					_progressValue = value;
				}
				
				double rate = GetParcentageValue();
				// The percentage is truncated, so 2 of 3 gives 0.666 and then 66.
				this.PercentageValue = (int)(rate * 100);
				
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// プログレス値、の上限値を取得・設定します。
		/// </summary>
		[Category("プログレスバー表示")]
		[Description("進捗値を指定します。")]
		public long ProgressMaximumValue {
			get { return _progressMaximumValue; }
			set {
				// Changing the maximum does not re-cap ProgressValue or recompute PercentageValue.
				_progressMaximumValue = value;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// プログレスの高さを取得、設定します。
		/// </summary>
		[Category("プログレスバー表示")]
		[Description("プログレスバーの高さを指定します。")]
		public int ProgressBarHight {
			get { return _progressBarHight; }
			set { 
				_progressBarHight = value;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// プログレスの座標情報を取得、設定します。
		/// </summary>
		[Category("プログレスバー表示")]
		[Description("プログレスバーの描画開始位置を指定します。")]
		public int ProgressBarDrawStartPointX {
			get { return _drawStartPointX; }
			set {
				_drawStartPointX = value;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// プログレス値、プログレス初期値から、パーセンテージ値を取得、設定します。
		/// </summary>
		[Category("プログレスバー表示")]
		[Description("進捗状況のパーセント値を取得、設定します。")]
		public int PercentageValue {
			get { return _percentageValue; }
			set {
				// Only values above 100 are capped. Nothing drawn here reads this value.
				if (value > 100) {
					value = 100;
				}
				
				_percentageValue = value; 
			}
		}
		
		/// <summary>
		/// プログレスバー内部に表示する文字列を取得設定します。
		/// </summary>
		[Category("プログレスバー表示")]
		[Description("進捗状況の表示文字列を取得設定します。")]
		public string DisplayText {
			get { return _displayText; }
			set { 
				// No Invalidate is done here, so new text appears at the next repaint.
				_displayText = value;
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
			this.SuspendLayout();
			// 
			// IxdavoAnalysisProgressBar
			//
			this.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
						| AnchorStyles.Right)));
			this.MinimumSize = new System.Drawing.Size(100, 11);
			this.ResumeLayout(false);
		}
		#endregion
	}
}

using System;
using System.Windows.Forms;
using System.Drawing;

namespace Zalnodor.Controls {
	#region グループボックスのCollapsed情報を含むClass

	/// <summary>
	/// Collapsedが変更されたときの情報格納用クラス
	/// </summary>
	public class GroupBoxCollapsedEventArgs : System.EventArgs {
		/// <summary>
		/// 展開しているか否か
		/// </summary>
		private bool _collapsed;

		/// <summary>
		/// グループボックスの高さ情報
		/// </summary>
		private int _height;

		/// <summary>
		/// 元のサイズとの差分
		/// </summary>
		private int _diffHeight;

		/// <summary>
		/// インスタンス生成
		/// </summary>
		/// <param name="collapsed">折畳まれていればtrue</param>
		/// <param name="height">グループボックスのサイズ</param>
		/// <param name="diffHeight">元のサイズとの差分</param>
		public GroupBoxCollapsedEventArgs(bool collapsed, int height, int diffHeight) {
			// DiffHeight is the saved expanded height minus the collapsed height of 15. It has the
			// same value on collapse and on expand, so handlers should use Collapsed to pick the
			// sign.
			_collapsed = collapsed;
			_height = height;
			_diffHeight = diffHeight;
		}
		#region プロパティ

		/// <summary>
		/// 折畳まれているかどうかのプロパティ
		/// </summary>
		public bool Collapsed {
			get { return _collapsed; }
		}

		/// <summary>
		/// 高さプロパティ
		/// </summary>
		public int Height {
			get { return _height; }
		}

		/// <summary>
		/// 元のサイズとHeightの差分を返すプロパティ
		/// </summary>
		public int DiffHeight {
			get { return _diffHeight; }
		}

		#endregion
	}

	#endregion

	/// <summary>
	/// 折りたたみ可能なグループボックスコントロールです。
	/// </summary>
	public class IxdavoCollapsibleGroupBox : System.Windows.Forms.GroupBox {

		#region Collapsed機能変更時のデリゲード

		/// <summary>
		/// Collapseが変更されたときのイベントを実装するデリゲード
		/// </summary>
		/// <param name="e">Height情報等</param>
		public delegate void GroupBoxCollapsedEventHandler(GroupBoxCollapsedEventArgs e);
		#endregion

		#region CollapsedChanageで使用するプロパティ
		
		/// <summary>
		/// グループボックスコントロールが折畳まれた場合に発生するイベント構文
		/// </summary>
		public event GroupBoxCollapsedEventHandler CollapseChanged;

		/// <summary>
		/// ボタンの表示矩形
		/// </summary>
		private Rectangle _drawButtunRect = Rectangle.Empty;
		
		/// <summary>
		/// 元のグループボックスの高さ
		/// </summary>
		private int _orgHeight = -1;
		
		/// <summary>
		/// コントロールの枠線色
		/// </summary>
		private Color _frameColor = Color.FromArgb(208, 208, 191);

		#endregion

		/// <summary>
		/// 折りたたみ可能なグループボックスコントロールインスタンスを生成します。
		/// </summary>
		public IxdavoCollapsibleGroupBox()
		{
			InitializeComponent();
		}

		#region overrideメソッド群

		/// <summary>
		/// Measure and arrange子要素のレイアウトを更新します。
		/// </summary>
		/// <param name="levent"></param>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			if (ImagePlus != null) {
				// The toggle button is placed at (7, 1) with ImagePlus's size, and ImageMinus is
				// drawn into the same rect. This runs only on layout. While ImagePlus is null the
				// rect stays Empty and clicks are ignored.
				_drawButtunRect = new Rectangle(7, 1, ImagePlus.Width, ImagePlus.Height);
			}
			
			base.OnLayout (levent);
		}
		
		/// <summary>
		/// ペイントを行います。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			//外枠
			DrawFrame(e.Graphics);
			
			//ボタンの表示
			DrawButton(e.Graphics);
			
			//Titleの描画
			DrawTitleText(e.Graphics);
		}
		
		/// <summary>
		/// マウスボタンが押されると、押されたマウスボタンを検出し、
		/// +,-ボタンの場合、CollapsedChangeイベントを発生させます。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown (MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && _drawButtunRect != Rectangle.Empty) {
				// Mono hands a click on a disabled child to this box in the child's coordinates:
				// the pointer's own position tells whether the +,- button was hit.
				if (_drawButtunRect.Contains(this.PointToClient(Control.MousePosition))) {
					// Toggling goes through the full Collapsed setter, which resizes the box,
					// changes the children's Enabled state and raises CollapseChanged.
					this.Collapsed = !this.Collapsed;
				}
			}

			base.OnMouseDown (e);
		}

		#endregion
		
		#region 描画メソッド
		
		/// <summary>
		/// 枠線の描画を行う。
		/// </summary>
		/// <param name="g"></param>
		private void DrawFrame(Graphics g) {
			// The frame starts at y 6 so the title can sit across its top line. With Width 200 and
			// Height 100 the rect is (1, 6, 198, 92), ending at x 199 and y 98.
			Rectangle rect = new Rectangle(1, 6, this.Width - 2, this.Height - 8);
			Point[] linePoints = new Point[]{ new Point(rect.X + 2, rect.Y), new Point(rect.X + rect.Width - 2, rect.Y), new Point(rect.X + rect.Width, rect.Y + 2), 
						new Point(rect.X + rect.Width, rect.Y + rect.Height - 2), new Point(rect.X + rect.Width - 2, rect.Y + rect.Height), new Point(rect.X + 2, rect.Y + rect.Height), new Point(rect.X, rect.Y + rect.Height - 2), new Point(rect.X, rect.Y + 2), new Point(rect.X + 2, rect.Y) };
			using (Pen pen = new Pen(this.FrameColor)) {
				g.DrawLines(pen, linePoints);
			}
		}
		
		/// <summary>
		/// ＋，−ボタンの描画を行う。
		/// </summary>
		/// <param name="g"></param>
		private void DrawButton(Graphics g) {
			Image img = null;
			if (this.Collapsed) {
				img = this.ImagePlus; //画像を＋画像とする
			} else {
				img = this.ImageMinus; //画像を−画像とする
			}
			
			if (img != null) {
				if (this.Enabled) {
					g.DrawImage(img, _drawButtunRect);
				} else {
					ControlPaint.DrawImageDisabled(g, img, _drawButtunRect.X, _drawButtunRect.Y, this.BackColor);
				}
			}
		}
		
		/// <summary>
		/// タイトル文字列の描画を行います。
		/// </summary>
		/// <param name="e"></param>
		private void DrawTitleText(Graphics e) {
			//Textの描画を行う前にグループボックスの背景色で描画しておき、
			//Textが既存の表示と被らないようにする。
			int x = 20;
			int y = 0;
			
			using (Brush backBrush = new SolidBrush(this.BackColor)) {
				SizeF drawStrSize = e.MeasureString(this.Text, this.Font);   //文字列サイズの取得
				Rectangle rect = new Rectangle(x, y, (int)drawStrSize.Width, (int)drawStrSize.Height); //グループの背景色で塗りつぶしを行う範囲
				e.FillRectangle(backBrush, rect);															//網掛けを行う
			}
			
			Color textColor = this.ForeColor; //グループ自体のテキストカラー
			if (!this.Enabled) {
				textColor = SystemColors.GrayText;	//テキスト描画色をDisableモードのカラーにする。
			}
			
			//タイトル文字の描画
			using (Brush brush = new SolidBrush(textColor)) {
				e.DrawString(this.Text, this.Font, brush, x, y);
			}
			
		}
		
		#endregion
		
		#region Control,Menu系のEnabledを変更する。
		
		/// <summary>
		/// ControlのEnabledプロパティを変更するメソッドです。
		/// </summary>
		private void ControlEnabled() {
			// Every direct child follows Collapsed. Expanding enables every child, including any
			// that were disabled before collapsing.
			foreach (Control ctrl in this.Controls) {
				if (this.Collapsed) {
					ctrl.Enabled = false;
				} else {
					ctrl.Enabled = true;
				}
					
			}
		}
		
		#endregion
		
		private void CollapsedEvent() {
			// The delegate receives only the args, with no sender. Nothing is raised when there
			// are no subscribers.
			if (this.CollapseChanged != null) {
				//差分High
				int diffHeight = _orgHeight - 15;
				
				GroupBoxCollapsedEventArgs args = new GroupBoxCollapsedEventArgs(this.Collapsed, this.Height, diffHeight);
				
				//イベントの発生
				this.CollapseChanged(args);
			}
		
		}
		#region プロパティ
		
		/// <summary>
		/// コントロール枠線色を取得、設定します。
		/// </summary>
		public Color FrameColor {
			get { return _frameColor ; }
			set { 
				_frameColor = value;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// ボタン状態が、折り畳まれた状態化、または展開された状態かどうかを判定する。
		/// Trueの場合は折畳が行われている。
		/// </summary>
		public bool Collapsed {
			get { return _collapsed; }
			set {
				// The setter runs even when the value is unchanged. Setting true while already
				// collapsed keeps the saved height.
				bool wasCollapsed = _collapsed;
				_collapsed = value;
				
				//Controlを使用不可、かつ、コントロールを折畳む。
				if (value) {
					// The height must be saved before shrinking. The 15 used here must match the
					// 15 used in CollapsedEvent.
					if (!wasCollapsed) {
						_orgHeight = this.Height;
					}
					this.Height = 15;
				} else {
					if (wasCollapsed) {
						this.Height = _orgHeight;
					}
				}
				
				//再描画を行う。
				this.Invalidate();

				// 折りたたみボタン以外の制御を行います。
				this.ControlEnabled();
				
				//Collapsedの変更イベント
				CollapsedEvent();
			}
		}


		private bool _collapsed;



		/// <summary>
		/// +ボタンの表示イメージ
		/// </summary>
		public Image ImagePlus {
			get { return _imagePlus; }
			set {
				// Setting an image neither invalidates nor relays out the control. The button rect
				// and image update at the next layout and paint.
				_imagePlus = value;
			}
		}
		
		/// <summary>
		/// −ボタンの表示イメージを取得、設定します。
		/// </summary>
		public Image ImageMinus {
			get { return _imageMinus; }
			set {
				_imageMinus = value;
			}
		}
		
		private Image _imagePlus;

		private Image _imageMinus;
		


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

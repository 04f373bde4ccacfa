/*
 * Split container that can paint a gradient strip on its left side and keeps keyboard focus where
 * it was across a mouse click on the container. On mouse down it records which control inside the
 * parent form has focus. On mouse up it gives focus back to that control and forgets it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zalnodor.Controls
{	
	/// <summary>
	/// 背景色を変えることが出来るSplitPanel 
	/// Designer 内で背景描画を行うかどうか設定可能となる。
	/// </summary>
	public class IxdavoSplitContainerNF : SplitContainer
	{		
		private Control focusedControl;		
		private bool _drawBackground = false;

		public IxdavoSplitContainerNF()
		{
			InitializeComponent();
			// Flicker-free user painting; ResizeRedraw repaints the whole area so the strip
			// follows a new height.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);		
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		#region Protected メソッド

		protected override void OnPaint(PaintEventArgs e)
		{
			if(this.DrawBackground)
			{
				// 左半分に描画
				Rectangle rect = new Rectangle(0, 0, 250, this.Height);
		
				using(LinearGradientBrush brush = 
						  new LinearGradientBrush(rect,
							Color.FromArgb(39, 90, 233), Color.White, 
							LinearGradientMode.Horizontal))
				{
					ColorBlend colorBlend = new ColorBlend();
					// These blend colours replace the brush's two start colours. The strip is
					// solid grey-blue for its first 90 percent, 225 pixels, then fades to white
					// over the last 25.
					colorBlend.Colors		= new Color[] {Color.FromArgb(191, 206, 219), Color.FromArgb(191, 206, 219), Color.White};
					colorBlend.Positions	= new float[] {0.0f, 0.9f, 1.0f};				
					brush.InterpolationColors = colorBlend;
					e.Graphics.FillRectangle(brush, rect);
				}		
			}

			// Runs after the strip, so the base painting lies on top of it.
			base.OnPaint (e);
		}	
		
		protected override void OnMouseDown(MouseEventArgs e)
		{			
            if( this.ParentForm != null  && this.ParentForm.Controls != null)
            {
                // The focused control is recorded before base handling, so it is the one that had
                // focus before the click.
                this.focusedControl = this.GetFocused(this.ParentForm.Controls);    
            }

            base.OnMouseDown (e);            
		}


        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.focusedControl != null)
            {
                this.focusedControl.Focus();
                // Cleared after use, so a later mouse up with nothing recorded does nothing.
                this.focusedControl = null;
            }

            base.OnMouseUp(e);
        }


        private Control GetFocused(Control.ControlCollection controls)
        {   
            // Follows the ContainsFocus chain down from the form. A focused child is returned, a
            // child that only contains focus is searched in turn, and null means no focused
            // control was found.
            foreach (Control childControl in controls)
            {
                if (childControl.Focused)
                    return childControl;
                if (childControl.ContainsFocus) 
                    return GetFocused(childControl.Controls); 
            }
            return null;
        }
		#endregion

		#region Properties

		[Category("背景描画有無設定"), Description("背景を描画するかを指定します。")]
		public bool DrawBackground
		{
			get
			{
				return this._drawBackground;
			}
			set
			{
				this._drawBackground = value;
				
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
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion

		#endregion
	}
}

/*
 * Owner-drawn volume slider built from images: a bar image with a separate mute version, and a
 * knob image chosen by state. OnLayout fixes the geometry: a 100-pixel bar from x 12, vertically
 * centred on the knob, and speaker click zones at x 0 to 7 and from x 117. Clicks, drags and the
 * wheel turn the pointer position into a value within the range, then move the knob and
 * invalidate. Every volume change goes through VoumeChangedEvent, which unmutes before raising
 * OnVolumeChanged. MuteChanged is raised when VolumeMute actually changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
	/// <summary>
	/// ボリュームを表現する 
	/// Control Items: 
	/// Designer 内で ボリュームバー表示ボタンとボリュームを設定することが出来る。
	/// Designer をサポートしている
	/// </summary>
	public class IxdavoVolume : Control
	{
		#region Members

		/// <summary>
		/// Volumeイベントハンドラーのデリゲート
		/// </summary>
		public delegate void VolumeChangedEventHandler(Object sender, VolumeChangedEvent volumeChanged);

		/// <summary>
		/// Volumeが変更された場合に呼び出される
		/// </summary>
		public event VolumeChangedEventHandler OnVolumeChanged;

		/// <summary>
		/// Requestするデリゲート
		/// </summary>
		public delegate void VolumeMuteChangedEventhandler(Object sender, VolumeMuteEventArgs e);

		/// <summary>
		/// Raised with the new state whenever VolumeMute changes, including when a volume change
		/// clears mute.
		/// </summary>
		public event VolumeMuteChangedEventhandler MuteChanged;

		/// <summary>
		/// Volumeバー用イメージ
		/// </summary>
		private Image _volumeBarImage = null;

		/// <summary>
		/// Volumeバーミュート
		/// </summary>
		private Image _volumeBarMuteImage = null;

		/// <summary>
		/// Volume調整つまみ通常時
		/// </summary>
		private Image _normalVolumeKnobImage = null;

		/// <summary>
		/// Volume調整つまみ押下時
		/// </summary>
		private Image _pressedVolumeKnobImage = null;

		/// <summary>
		/// Volume調整つまみHover時
		/// </summary>
		private Image _hoverVolumeKnobImage = null;

		/// <summary>
		/// 操作不能時
		/// </summary>
		private Image _inactiveVolumeKnobImage = null;

		/// <summary>
		/// Volumeの最大値のメンバー変数
		/// </summary>
		private int _volumeMaxValue = 100;

		/// <summary>
		/// Volumeの最小値のメンバー
		/// </summary>
		private int _volumeMinValue = 0;

		/// <summary>
		/// Current value, kept within the min and max range by the property setter and the mouse
		/// handlers.
		/// </summary>
		private int _volumeNowValue = 20;

		private bool _voumeMute = false;

		/// <summary>
		/// Volume調整用マウスダウンしたか
		/// </summary>
		private bool _pressedStatus = false;

		/// <summary>
		/// Volume調整用Hoverしたか
		/// </summary>
		private bool _hoverStatus = false;

		/// <summary>
		/// Bar hit area and scale: the minimum maps to x 12 and the full range to 100 pixels.
		/// OnLayout rebuilds it with the vertical margin.
		/// </summary>
		private Rectangle _voluemRect = new Rectangle(12, 0, 100, 10);

		/// <summary>
		/// Knob draw and hit area. It stays empty, so no hover or press can be detected, until
		/// layout or a value change computes it.
		/// </summary>
		private Rectangle _volumeKnobPosRect = Rectangle.Empty;

		private Size _volumeKnobSize = Size.Empty;

		/// <summary>
		/// Speaker click zones, empty until the first layout.
		/// </summary>
		private Rectangle _minSpeakerIconRect = Rectangle.Empty;

		private Rectangle _maxSpeakerIconRect = Rectangle.Empty;

		private int _marginY = 0;

		/// <summary>
		/// ツールチップ用表示テキスト
		/// </summary>
		private string _volumeControlToolTipText = null;

		#endregion

		public IxdavoVolume()
		{
			InitializeComponent();

			// Double-buffered user painting avoids flicker; transparent back colour support lets
			// the images sit on the parent's background.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);		
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.EnableNotifyMessage, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{			
			if(this._normalVolumeKnobImage != null)
			{
				// The knob size comes from the normal image only. It is used for centring, both
				// for the knob's x offset and for the vertical margin.
				this._volumeKnobSize = this._normalVolumeKnobImage.Size;
			}
			else
			{
				// イメージがない場合は、さしあたり、16 x 16pixel程度のイメージのボタン画像があるものとする
				this._volumeKnobSize = new Size(16, 16);
			}

			if(this.Height > this._volumeKnobSize.Height)
			{
				// Half the height minus half the knob height: height 24 and knob 16 give 12 - 8 =
				// 4. When the control is not taller than the knob, the previous margin is kept,
				// which starts at 0.
				this._marginY = (this.Height >> 1) - (this._volumeKnobSize.Height >> 1);
			}

			this._voluemRect = new Rectangle(12, this._marginY, 100, 10);

			this.UpdateVolumeKnobRectangle();			
			// The left zone is 7 pixels wide. The right zone runs from x 117 to the right edge, 17
			// pixels at the default width 134. Both span the full height.
			this._minSpeakerIconRect = new Rectangle(0, 0, 7, this.Height);
			this._maxSpeakerIconRect = new Rectangle(117, 0, this.Width - 117, this.Height);

			base.OnLayout (levent);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{									
			// The bar is drawn first, so the knob lies on top of it.
			this.DrawVolumeBar(pe.Graphics);			
			this.DrawVolumeKnob(pe.Graphics);						
		}

		/// <summary>
		/// VolumeBarを描画
		/// </summary>
		private void DrawVolumeBar(Graphics g)
		{
			// Nothing is drawn unless both bar images are set; the chosen image is drawn at its
			// own size at the top margin.
			if(this.VolumeBarImage != null && this.VolumeBarMuteImage != null)
			{
				if(this.VolumeMute)
				{
					Rectangle rect = new Rectangle(0, this._marginY, this.VolumeBarMuteImage.Width, this.VolumeBarMuteImage.Height);
					g.DrawImage(this.VolumeBarMuteImage, rect);
				}
				else
				{
					Rectangle rect = new Rectangle(0, this._marginY, this.VolumeBarImage.Width, this.VolumeBarImage.Height);
					g.DrawImage(this.VolumeBarImage, rect);
				}
																
			}
		}

		private void DrawVolumeKnob(Graphics g)
		{
			Image renderImage = null;
			// State priority is pressed, then hover, then disabled, then normal. If the chosen
			// state's image is not set, no knob is drawn at all; there is no fallback to the
			// normal image.
			if(this._pressedStatus)
			{
				if(this._pressedVolumeKnobImage != null)
				{
					renderImage = this._pressedVolumeKnobImage;
				}
			}
			else if(this._hoverStatus)
			{
				if(this._hoverVolumeKnobImage != null)
				{
					renderImage = this._hoverVolumeKnobImage;
				}
			}
			else if(this.Enabled.Equals(false))
			{
				if(this._inactiveVolumeKnobImage != null)
				{
					renderImage = this._inactiveVolumeKnobImage;
				}
			}
			else
			{
				if(this._normalVolumeKnobImage != null)
				{
					renderImage = this._normalVolumeKnobImage;
				}
			}

			if(renderImage != null)
			{
				g.DrawImage(renderImage, this._volumeKnobPosRect);
			}
		}

		#region Properties

		/// <summary>
		/// VolumeBarの画像
		/// </summary>
		[Category("ボリュームメージ"), Description("ボリュームバーイメージを指定します。")]
		public Image VolumeBarImage
		{
			get
			{
				return this._volumeBarImage;
			}
			set
			{
				this._volumeBarImage = value;

				this.Invalidate();
			}
		}

		/// <summary>
		/// VolumeBarミュート時の画像
		/// </summary>
		[Category("ボリュームメージ"), Description("ボリュームバーのミュート時イメージを指定します。")]
		public Image VolumeBarMuteImage
		{
			get
			{
				return this._volumeBarMuteImage;
			}
			set
			{
				this._volumeBarMuteImage = value;

				this.Invalidate();
			}
		}


		/// <summary>
		/// Volume Knob用の画像(通常時)
		/// </summary>
		[Category("ボリュームメージ"), Description("通常ボリュームボタンイメージを指定します。")]
		public Image NormalVolumeKnobImage
		{
			get
			{
				return this._normalVolumeKnobImage;
			}
			set
			{
				// Setting the normal image only repaints; the knob size taken from it is
				// recomputed at the next layout.
				this._normalVolumeKnobImage = value;

				this.Invalidate();
			}
		}

		/// <summary>
		/// Volume Knob用の画像(押下時)
		/// </summary>
		[Category("ボリュームメージ"), Description("押下ボリュームボタンイメージを指定します。")]
		public Image PressedVolumeKnobImage
		{
			get
			{
				return this._pressedVolumeKnobImage;
			}
			set
			{
				this._pressedVolumeKnobImage = value;

				this.Invalidate();
			}
		}

		/// <summary>
		/// Volume Knob用の画像(Hover時)
		/// </summary>
		[Category("ボリュームメージ"), Description("Hoverボリュームボタンイメージを指定します。")]
		public Image HoverVolumeKnobImage
		{
			get
			{
				return this._hoverVolumeKnobImage;
			}
			set
			{
				this._hoverVolumeKnobImage = value;

				this.Invalidate();
			}
		}

		/// <summary>
		/// Volume Knob用の画像(操作不能時)
		/// </summary>
		[Category("ボリュームメージ"), Description("Inactiveボリュームボタンイメージを指定します。")]
		public Image InactiveVolumeKnobImage
		{
			get
			{
				return this._inactiveVolumeKnobImage;
			}
			set
			{
				this._inactiveVolumeKnobImage = value;

				this.Invalidate();
			}
		}

		/// <summary>
		/// Volumeの最大値を取得、設定します。
		/// </summary>
		[Category("ボリューム値"), Description("最大ボリューム値を指定します。")]
		public int MaxVolumeValue
		{
			get
			{
				return this._volumeMaxValue;
			}
			set
			{
				// The maximum is never set below the minimum. Either way the knob is moved for the
				// new range and repainted.
				if(value < this.MinVolumeValue)
				{
					this._volumeMaxValue = this.MinVolumeValue;
				}
				else
				{
					this._volumeMaxValue = value;
				}

				this.UpdateVolumeKnobRectangle();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Volumeの最小値を取得、設定を行います。
		/// </summary>
		[Category("ボリューム値"), Description("最小ボリューム値を指定します。")]
		public int MinVolumeValue
		{
			get
			{
				return this._volumeMinValue;
			}
			set
			{
				// Mirror of the maximum: the minimum is never set above the maximum.
				if(value > this.MaxVolumeValue)
				{
					this._volumeMinValue = this.MaxVolumeValue;
				}
				else
				{
					this._volumeMinValue = value;
				}

				this.UpdateVolumeKnobRectangle();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Volumeの値を現在の設定を取得または設定を行います。
		/// Volumeの値を変更するとVolumeChangedがコールされる
		/// </summary>		
		[Category("ボリューム値"), Description("設定ボリューム値を指定します。")]
		public int NowVolumeValue
		{
			get
			{
				return this._volumeNowValue;
			}
			set
			{
				int oldValue = this._volumeNowValue;

				// Clamped to the range: 150 with a maximum of 100 stores 100.
				if(value > this.MaxVolumeValue)
				{
					this._volumeNowValue = this.MaxVolumeValue;
				}
				else if(value < this.MinVolumeValue)
				{
					this._volumeNowValue = this.MinVolumeValue;
				}
				else
				{
					this._volumeNowValue = value;
				}
												
				this.UpdateVolumeKnobRectangle();
				
				if(!oldValue.Equals(this._volumeNowValue))
				{
					// NowVolumeンが値が変わった場合にのみ、VolumeChangedイベントを発火する
					this.VoumeChangedEvent(this._volumeNowValue);
				}

				this.Invalidate();
			}
		}

		/// <summary>
		/// コントロールのToolTip用のテキストを設定する
		/// </summary>
		[Category("ToolTip"), Description("コントロールのツールチップ用テキストを指定します。")]
		public string VolumeControlToolTipText
		{
			get
			{
				return this._volumeControlToolTipText;
			}
			set
			{
				this._volumeControlToolTipText = value;
			}
		}

		/// <summary>
		/// Setting the same value raises no event but still repaints. While true, the bar switches
		/// to the mute image.
		/// </summary>
		[Category("ボリューム値"), Description("ボリュームミュートを指定します。")]
		public bool VolumeMute
		{
			get
			{
				return this._voumeMute;
			}
			set
			{
				bool oldValue = this._voumeMute;
				this._voumeMute = value;
				
				if(oldValue != this._voumeMute)
				{					
					this.MuteChangedEvent(this._voumeMute);
					
				}
				
				this.Invalidate();
			}
		}
		#endregion

		#region マウス操作

		protected override void OnMouseDown(MouseEventArgs e)
		{			
			base.OnMouseDown (e);

			if(e.Button.Equals(MouseButtons.Left))
			{
				// Left speaker: jumps to the minimum and raises the volume event even if the value
				// was already the minimum, which also clears mute.
				if(this._minSpeakerIconRect.Contains(e.X, e.Y))
				{
					// 最小値時
					this._volumeNowValue = this.MinVolumeValue;						
					this.UpdateVolumeKnobRectangle();
				
					this.VoumeChangedEvent(this._volumeNowValue);
				}
				else if(this._maxSpeakerIconRect.Contains(e.X, e.Y))
				{
					// 最大時のスピーカアイコンの押下
					if(!this.VolumeMute)
					{
						this._volumeNowValue = this._volumeMaxValue;
						this.UpdateVolumeKnobRectangle();
					}
					
					// Reached whether or not the value changed. While muted the level is kept, so
					// this click only unmutes through VoumeChangedEvent and reports the current
					// value.
					this.VoumeChangedEvent(this._volumeNowValue);
				}
				else
				{																			
					// A click on the bar moves the value to the pointer. The press state is set
					// only if the pointer lands on the knob at its new position, which starts a
					// drag.
					this.UpdateVolumeValue(e.X, e.Y, true);
					this.UpdateVolumeKnobRectangle();

					if(this._volumeKnobPosRect.Contains(e.X, e.Y))
					{
						this._pressedStatus = true;
					}
				}

				this.Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if(e.Button.Equals(MouseButtons.Left))
			{	
				// Ends any drag; hover is updated on the next mouse move.
				this._pressedStatus = false;
				this.Invalidate();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			
			// Hover is not set during a drag, so the pressed image keeps priority.
			if(this._volumeKnobPosRect.Contains(e.X, e.Y))
			{
				if(!this._pressedStatus)
				{
					this._hoverStatus = true;
				}
			}
			else
			{		
				this._hoverStatus = false;
			}

			if(this._pressedStatus)
			{
				// While dragging only x counts, so the drag continues when the pointer leaves the
				// bar vertically; x past either end gives the maximum or minimum.
				this.UpdateVolumeValue(e.X, e.Y, false);
				this.UpdateVolumeKnobRectangle();
			}

			this.Invalidate();

			base.OnMouseMove (e);
		}

		/// <summary>
		/// マウスカーソルがコントロール境界内に移動したときに発生する
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseEnter(EventArgs e)
		{		
			// EventArgs carries no position, so the cursor's screen position is converted to
			// client coordinates.
			Point pos = this.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));

			if(this._volumeKnobPosRect.Contains(pos))
			{							
				this._hoverStatus = true;
			}
			
			this.Invalidate();

			base.OnMouseEnter (e);
		}

		/// <summary>
		/// マウスカーソルがコントロール境界内から外に移動したときに発生する
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(EventArgs e)
		{			
			// Leaving clears press and hover, so the knob returns to its normal or inactive image.
			this._pressedStatus = false;
			this._hoverStatus = false;
			this.Invalidate();
			
			base.OnMouseLeave (e);
		}

		/// <summary>
		/// マウスクリックまたはドラッグにより、ノブ位置を決定しボリュームを調整する
		/// 方法：ボリュームバー上を移動することで、Knobの位置を移動する
		/// </summary>
		/// <param name="mouseX"></param>
		/// <param name="mouseY"></param>
		/// <param name="innnerRect">ボリュームバー矩形内に限定するかどうか</param>
		private void UpdateVolumeValue(int mouseX, int mouseY, bool innnerRect)
		{
			int oldValue = this._volumeNowValue;

			// On a click, both x and y must fall inside the bar for a proportional value. A click
			// above or below the bar within its x span changes nothing, while x past either end
			// still gives the maximum or minimum.
			if(innnerRect)
			{
				// ボリュームバーの長方形内に限定する場合

				if(this._voluemRect.Contains(mouseX, mouseY))
				{
					// Example: pointer x 62, bar X 12, range 0 to 100 gives value 50.
					int deltaX = mouseX - this._voluemRect.X;
					// Integer division truncates: with a range of 0 to 10, pointer x 17 gives 5 *
					// 10 / 100 = 0.
					this._volumeNowValue = this._volumeMinValue + deltaX * (this._volumeMaxValue - this._volumeMinValue) / this._voluemRect.Width;
				}
				else if(mouseX > this._voluemRect.X + this._voluemRect.Width)
				{
					this._volumeNowValue = this._volumeMaxValue;
				}
				else if(mouseX < this._voluemRect.X)					
				{
					this._volumeNowValue = this._volumeMinValue;
				}				
			}
			else
			{
				// 矩形内に限定しない場合

				if(mouseX <= this._voluemRect.X + this._voluemRect.Width && mouseX >= this._voluemRect.X)
				{
					int deltaX = mouseX - this._voluemRect.X;
					this._volumeNowValue = this._volumeMinValue + deltaX * (this._volumeMaxValue - this._volumeMinValue) / this._voluemRect.Width;
				}
				else if(mouseX > this._voluemRect.X + this._voluemRect.Width)
				{
					this._volumeNowValue = this._volumeMaxValue;
				}
				else if(mouseX < this._voluemRect.X)					
				{
					this._volumeNowValue = this._volumeMinValue;
				}			
			}
		
			if(!oldValue.Equals(this._volumeNowValue))
			{
				// NowVolumeンが値が変わった場合にのみ、VolumeChangedイベントを発火する
				this.VoumeChangedEvent(this._volumeNowValue);
			}
		}

		/// <summary>
		/// Knobの矩形を更新する
		/// </summary>
		private void UpdateVolumeKnobRectangle()
		{			
			// The knob is centred on the value's pixel position, e.g. value 20, bar X 12, range 0 to 100,
			// knob width 16 gives 12 + 20 - 8 = 24.
			int range = this._volumeMaxValue - this._volumeMinValue;
			// A zero range puts the knob at the bar start instead of dividing by zero.
			int offsetX = range > 0 ? (this.NowVolumeValue - this._volumeMinValue) * this._voluemRect.Width / range : 0;
			Point pos = new Point(this._voluemRect.X + offsetX - (this._volumeKnobSize.Width >> 1), this._marginY);
			// The rectangle is always 10x10 whatever the knob size. The knob image is drawn scaled
			// into it, and it is also the hover and press hit area.
			this._volumeKnobPosRect = new Rectangle(pos, new Size(10, 10));
		}

		private void VoumeChangedEvent(int volume)
		{
			// Clearing mute first means a muted control raises MuteChanged before OnVolumeChanged,
			// and every volume change unmutes.
			this.VolumeMute = false;
			
			// イベントコール
			if(this.OnVolumeChanged != null)
			{
				VolumeChangedEvent volumeChanged = new VolumeChangedEvent(volume);
				this.OnVolumeChanged(this, volumeChanged);	
			}
		}

		private void MuteChangedEvent(bool mute)
		{			
			// Raised only when a handler is attached.
			if(this.MuteChanged != null)
			{
				VolumeMuteEventArgs muteEventArgs = new VolumeMuteEventArgs(mute);				
				this.MuteChanged(this, muteEventArgs);				
			}
		}

		/// <summary>
		/// マウスのスクロールにより、値の変更を行う
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{ 		
			int oldValue = this.NowVolumeValue;

			if(e.Delta > 0)
			{
				// Steps of 5 with clamping: 97 with a maximum of 100 goes to 100, and 20 goes to
				// 25. Downward, 3 with a minimum of 0 goes to 0.
				if(this.NowVolumeValue < this.MaxVolumeValue - 5)
				{
					this.NowVolumeValue += 5;
				}
				else
				{
					this.NowVolumeValue = this.MaxVolumeValue;
				}
			}
			else
			{
				if(this.NowVolumeValue  > this.MinVolumeValue + 5)
				{
					this.NowVolumeValue -= 5;
				}
				else
				{
					this.NowVolumeValue = this.MinVolumeValue;
				}
			}

			if(oldValue != this.NowVolumeValue)
			{
				this.VoumeChangedEvent(this.NowVolumeValue);
			}
			
			base.OnMouseWheel  (e);
		}
		
		#endregion

		#region Windows フォーム デザイナ生成コード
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

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// IxdavoVolume 
			// 
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;			
			this.MinimumSize = new System.Drawing.Size(134, 0);
			this.Size = new System.Drawing.Size(134, 0);
			this.ResumeLayout(false);
		}
		#endregion

	}

	#region イベント引数クラス

	/// <summary>
	/// ボリュームの変更通知に使用される。
	/// </summary>
	public class VolumeChangedEvent : EventArgs
	{
		/// <summary>
		/// The volume after clamping, fixed once created.
		/// </summary>
		public readonly int VolumeValue;
		
		/// <summary>
		/// 変更後のVolume値がセットされた VolumeChangedEvent を作成します。
		/// </summary>
		public VolumeChangedEvent(int volumeValue)
		{
			this.VolumeValue = volumeValue;			
		}
	}

	public class VolumeMuteEventArgs : EventArgs
	{
		/// <summary>
		/// The new mute state.
		/// </summary>
		public readonly bool Mute;
		
		public VolumeMuteEventArgs(bool mute)
		{
			this.Mute = mute;
		}
	}
	#endregion
}

/*
 * Draws a skinned playback time bar and turns mouse input on it into seeking and climax (サビ)
 * editing. The bar has a tiled track, a filled progress strip with a knob, a highlighted climax
 * band with arrow markers, and an mm:ss readout built from per-digit images. Every paint
 * recomputes the rectangles that the mouse handlers later hit-test, so a click acts on whatever
 * was last painted. A left press starts one of three drags: moving the climax arrow, stretching
 * the climax playback length from the band's right edge, or seeking. OnMouseMove and OnMouseUp
 * pick up the flags that OnMouseDown set. Climax drags edit "changing" copies of the values and
 * raise cancellable events, and the copies are committed on release only if no handler cancels.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Zalnodor.Controls
{
	/// <summary>
	/// プレイタイムバーコントロール
	/// </summary>
	public class IxdavoPlayTimeBar : System.Windows.Forms.Control
	{
		/// <summary>
		/// Owns timerHover, so disposing this container in Dispose also disposes the timer.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Started while the pointer rests on the climax arrow; its Tick handler raises the hover
		/// event once the pointer has stayed still long enough.
		/// </summary>
		private System.Windows.Forms.Timer timerHover;
		/// <summary>
		/// Track rectangle, recomputed in OnPaint only when a left image is set; it stays empty
		/// until then, so seek presses cannot hit it.
		/// </summary>
		private Rectangle _drawTimeBarRect = Rectangle.Empty;
		/// <summary>
		/// Vertical offset of the track from the control's top, leaving room above for the climax
		/// arrows and the knob.
		/// </summary>
		private int _timeBarMarginY = 0+ 10; // プログレスボタンが動く分の高さ
		/// <summary>
		/// Inset of the progress strip inside the track; GetProgressTimeWidth subtracts it on both
		/// sides.
		/// </summary>
		private int _progressTimeBarMarginX = 0 + 6;
		/// <summary>
		/// Height of the filled progress strip in pixels; the climax band is drawn 5 pixels taller
		/// than this.
		/// </summary>
		private int _progressTimeBarHight = 3;
		private Color _progressTimeBarColor = Color.FromArgb(27, 91, 157);
		/// <summary>
		/// Knob bounds from the last paint; used for the hover test and to keep the playback-length
		/// grab area from overlapping the knob.
		/// </summary>
		private Rectangle _drawButtonRect = Rectangle.Empty;
		/// <summary>
		/// Climax arrow bounds from the last paint. DrawClimaxTime assigns it twice, and the later
		/// assignment (the arrow at the changing position) is the one hit-tested.
		/// </summary>
		private Rectangle _drawClimaxPointArrowRect = Rectangle.Empty;
		/// <summary>
		/// Pointer position when the hover timer was started; timerHover_Tick compares the current
		/// pointer against it.
		/// </summary>
		private Point _climaxHoverPoint = Point.Empty;
		/// <summary>
		/// Cleared once the hover tooltip event fires, so the timer is not restarted while the
		/// tooltip is up. It is set again when the pointer leaves the arrow or the control.
		/// </summary>
		private bool _climaxToolTipEnable = true;

		#region タイムバー画像
		
		private Image _timeBarLeftImage;
		private Image _timeBarMidImage;
		private Image _timeBarRightImage;

		/// <summary>
		/// 左側イメージ
		/// </summary>
		[Category("タイムバーイメージ"), Description("左側イメージを指定します。")]
		public Image TimeBarLeftImage
		{
			get{ return _timeBarLeftImage; }
			set
			{
				// Like every image setter here, this stores the image and invalidates so the next
				// paint uses it. A null image just skips that piece of drawing. This left image
				// also sets the track height and must be set for the track rectangle to be
				// computed at all.
				_timeBarLeftImage = value;
				Invalidate();
			} 
		}

		/// <summary>
		/// 中央イメージ
		/// </summary>
		[Category("タイムバーイメージ"), Description("中央イメージを指定します。")]
		public Image TimeBarMidImage
		{
			get{ return _timeBarMidImage; }
			set
			{
				_timeBarMidImage = value;
				Invalidate();
			} 
		}

		/// <summary>
		/// 右イメージ
		/// </summary>
		[Category("タイムバーイメージ"), Description("右側イメージを指定します。")]
		public Image TimeBarRightImage
		{
			get{ return _timeBarRightImage; }
			set
			{
				_timeBarRightImage = value;
				Invalidate();
			} 		
		}

		#endregion // タイムバー画像


		#region サビ位置を示す矢印

		private Image _climaxPointImage;
		private Image _climaxPointOrgImage;

		/// <summary>
		/// サビ位置を示す通常矢印
		/// </summary>
		[Category("サビ位置イメージ"), Description("サビ位置を示す通常矢印イメージを指定します。")]
		public Image ClimaxPointImage
		{
			get{ return _climaxPointImage; }
			set
			{
				_climaxPointImage = value;
				Invalidate();
			} 		
		}

		/// <summary>
		/// 設定されているサビ位置を示す変更中矢印
		/// </summary>
		[Category("サビ位置イメージ"), Description("設定されているサビ位置を示す変更中矢印イメージを指定します。")]
		public Image ClimaxPointOrgPosImage
		{
			get{ return _climaxPointOrgImage; }
			set
			{
				_climaxPointOrgImage = value;
				Invalidate();
			} 
		}

		#endregion // サビ位置を示す矢印


		#region プログレス

		/// <summary>
		/// True while a seek drag is in progress. The public TimeNow setter ignores outside updates
		/// during the drag so the knob follows the mouse rather than the player.
		/// </summary>
		private bool _pressedStatus;
		/// <summary>
		/// True while the pointer is over the knob and no seek drag is active; it selects the hover
		/// image.
		/// </summary>
		private bool _hoverStatus;
		private Image _progressButtonNormal;
		private Image _progressButtonHover;
		private Image _progressButtonPressed;
		private Image _progressButtonInactive;
		private Image _progressButtonClimax;

		/// <summary>
		/// 通常イメージ
		/// </summary>
		[Category("プログレスボタンイメージ"), Description("通常イメージを指定します。")]
		public Image NormalProgressButtonImage
		{
			get{ return _progressButtonNormal; }
			set
			{
				_progressButtonNormal = value;
				Invalidate();
			} 		
		}

		/// <summary>
		/// Hoverイメージ
		/// </summary>
		[Category("プログレスボタンイメージ"), Description("Hoverイメージを指定します。")]
		public Image HoverProgressButtonImage
		{
			get{ return _progressButtonHover; }
			set
			{
				_progressButtonHover = value;
				Invalidate();
			} 		
		}

		/// <summary>
		/// 押下イメージ
		/// </summary>
		[Category("プログレスボタンイメージ"), Description("押下イメージを指定します。")]
		public Image PressedProgressButtonImage
		{
			get{ return _progressButtonPressed; }
			set
			{
				_progressButtonPressed = value;
				Invalidate();
			} 		
		}

		/// <summary>
		/// 無効(Inactive)イメージ
		/// </summary>
		[Category("プログレスボタンイメージ"), Description("無効(Inactive)イメージを指定します。")]
		public Image InactiveProgressButtonImage
		{
			get{ return _progressButtonInactive; }
			set
			{
				_progressButtonInactive = value;
				Invalidate();
			} 		
		}

		/// <summary>
		/// サビ再生中イメージ
		/// </summary>
		[Category("プログレスボタンイメージ"), Description("サビ再生中イメージを指定します。")]
		public Image ClimaxPlayingProgressButtonImage 
		{
			get{ return _progressButtonClimax; }
			set
			{
				_progressButtonClimax = value;
				Invalidate();
			} 		
		}

		/// <summary>
		/// Climax band bounds from the last paint. While it is Rectangle.Empty,
		/// ContainsClimaxPlaybackTimeArea reports no grab area.
		/// </summary>
		private Rectangle _drawClimaxTimeRect = Rectangle.Empty;

		#endregion // プログレス


		#region サビ

		/// <summary>
		/// Where a playback-length drag began. Drag deltas are measured from this point, and it is
		/// reset to Point.Empty on release, which UpdateClimaxPlatbackTimePoint treats as "no
		/// drag".
		/// </summary>
		private Point  _mouseDownPoint = Point.Empty;
		/// <summary>
		/// Committed climax start in seconds; -1 means no climax band or arrows are shown.
		/// </summary>
		private int _timeClimax = -1;
		/// <summary>
		/// Climax start that follows the arrow during a drag; the TimeClimax setter overwrites it,
		/// which discards any pending position.
		/// </summary>
		private int _timeChangingClimax = -1;
		private bool _allowClimaxChange = true;
		/// <summary>
		/// Committed climax playback length in seconds; the band width is derived from it.
		/// </summary>
		private int _timeClimaxPlayback = -1;
		/// <summary>
		/// Playback length that follows the mouse while the band edge is dragged.
		/// </summary>
		private int _timeChagineClimaxPlayback = -1;
		/// <summary>
		/// True between a left press on the climax arrow and the release.
		/// </summary>
		private bool _climaxArrowPressed = false;
		/// <summary>
		/// Number of timer ticks during which the pointer stayed on _climaxHoverPoint.
		/// </summary>
		private int _climaxHoverCount = 0;
		/// <summary>
		/// Reported action for the arrow drag: NoAction at the press, Start on the first real
		/// change, Changing after that, then back to NoAction on release.
		/// </summary>
		private ClimaxTimeChangedAction 
			_cimaxChangedAction = ClimaxTimeChangedAction.NoAction;

		/// <summary>
		/// True between a left press on the band's right edge and the release; it switches the band
		/// to the changing width.
		/// </summary>
		private bool _climaxPlaybackTimeChanging = false;
		private ClimaxTimeChangedAction 
			_climaxPlaybackTimeAction = ClimaxTimeChangedAction.NoAction;
			
		#endregion // サビ


		#region 時間情報

		private int _timeEnd;
		private int _timeNow;
		private bool _climaxPlaying;

		/// <summary>
		/// 終了時間
		/// </summary>
		[Category("時間情報"), Description("終了時間を指定します。")]
		public int TimeEnd
		{
			get { return _timeEnd; }
			set 
			{
				// Branch when the stored position lies beyond the old end. Unless a seek is in
				// progress, the position jumps to the new end, even a larger one (end 100, now
				// 120, new end 200 gives now 200). During a seek it is instead recomputed from the
				// cursor.
				if ( _timeEnd < TimeNow )
				{
					_timeEnd = value;
					if ( !this._pressedStatus )
					{
						TimeNow = _timeEnd;
					}
					else
					{
						Point ptMouse = PointToClient(Cursor.Position);
						UpdateTimeNow(ptMouse.X, ptMouse.Y, false);
					}
				}				
				else if( _timeEnd != value )
				{
					// A changed end alters the pixels per second, so a running seek re-maps the
					// cursor to a new time. Otherwise the current position is left untouched.
					_timeEnd = value;
					if ( this._pressedStatus )
					{
						Point ptMouse = PointToClient(Cursor.Position);
						UpdateTimeNow(ptMouse.X, ptMouse.Y, false);
					}
				}
				else
				{
					// Same value as before: nothing but the assignment happens.
					_timeEnd = value;
				}
			}
		}

		/// <summary>
		/// 現在時間(プレイヤ用)
		/// </summary>
		[Category("時間情報"), Description("現在時間を指定します。")]
		public int TimeNow
		{
			get{ return timeNow; }
			set
			{
				// Dropped while a seek drag is active; the drag code writes the private timeNow
				// directly instead.
				if ( !this._pressedStatus )
					timeNow = value;
			} 	
		}

		/// <summary>
		/// Shared write path for the position. It caps the value at TimeEnd (only the upper bound
		/// is enforced) and repaints.
		/// </summary>
		private int timeNow
		{
			get{ return _timeNow; }
			set
			{
				if ( value > TimeEnd )
					this._timeNow = TimeEnd;
				else
					this._timeNow = value;

				Invalidate();
			} 	
		}

		/// <summary>
		/// サビ開始時間
		/// </summary>
		[Category("時間情報"), Description("サビ開始時間を指定します。表示しない場合は、-1をセットします。")]
		public int TimeClimax
		{
			get{ return _timeClimax; }
			set
			{
				// -1 is stored unchanged whenever TimeEnd is not negative, so "no climax" survives
				// the clamp.
				if ( _timeEnd < value )
					_timeClimax = _timeEnd;
				else
					_timeClimax = value;

				// Resyncing the changing copy here makes every commit or outside update also move
				// the arrow being dragged.
				TimeChangingClimax = _timeClimax;
			} 	
		}

		/// <summary>
		/// 変更中のサビ開始時間
		/// </summary>
		[Category("時間情報"), Description("サビ開始時間を指定します。表示しない場合は、-1をセットします。")]
		public int TimeChangingClimax
		{
			get{ return _timeChangingClimax; }
			set
			{
				// Same clamp as TimeClimax; the invalidate redraws the band and arrow at the new
				// place.
				if ( _timeEnd < value )
					_timeChangingClimax = _timeEnd;
				else
					_timeChangingClimax = value;

				Invalidate();
			} 	
		}

		public bool ClimaxPlaying
		{
			// While true, the knob uses the climax image and a left press on the track does not
			// start a seek.
			get{ return this._climaxPlaying; }
			set
			{
				this._climaxPlaying = value;
				Invalidate();
			}
		}


		#region サビ再生時間


		/// <summary>
		/// サビ位置変更可能かどうか
		/// </summary>
		[Category("時間情報"), Description("サビ開始位置変更可能かどうかを指定する。")]
		public bool AllowClimaxChange
		{
			// Gates both climax drags, both context menus and the playback-length grab area;
			// drawing does not depend on it.
			get{ return _allowClimaxChange; }
			set
			{
				_allowClimaxChange = value;
			}
		}

		/// <summary>
		/// サビ再生時間
		/// </summary>
		[Category("時間情報"), Description("サビ再生時間を指定します。表示しない場合は、-1をセットします。")]
		public int TimeClimaxPalyback
		{
			get{ return _timeClimaxPlayback; }
			set
			{
				// Clamped to TimeEnd, so a band can never be longer than the whole track in
				// seconds.
				if ( _timeEnd < value )
					_timeClimaxPlayback = _timeEnd;
				else
					_timeClimaxPlayback = value;

				Invalidate();
			} 
		}

		/// <summary>
		/// 変更中のサビ再生時間
		/// </summary>
		[Category("時間情報"), Description("変更中のサビ再生時間を指定します。表示しない場合は、-1をセットします。")]
		public int TimeChangingClimaxPalyback
		{
			get{ return _timeChagineClimaxPlayback; }
			set
			{
				// Same clamp for the value being dragged; the band is repainted from it while
				// _climaxPlaybackTimeChanging is set.
				if ( _timeEnd < value )
					_timeChagineClimaxPlayback = _timeEnd;
				else
					_timeChagineClimaxPlayback = value;

				Invalidate();
			} 
		}

		[Category("時間情報"), Description("最小のサビ時間を秒で設定します。")]
		private int _minimumIntroSkipPlaybackTime;

		/// <summary>
		/// 最小のサビ時間を取得/設定をします。
		/// </summary>
		public int MinimumIntroSkipPlaybackTime
		{
			// Lower bound for the playback length, applied while dragging and when building event
			// args. A committed length below it also disables the edge grab area.
			get{ return _minimumIntroSkipPlaybackTime; }
			set
			{
				_minimumIntroSkipPlaybackTime = value;
			}
		}

		[Category("時間情報"), Description("最大のサビ時間を秒で設定します。")]
		private int _maximumIntroSkipPlaybackTime;

		/// <summary>
		/// 最大のサビ時間を取得/設定をします。
		/// </summary>
		public int MaximumIntroSkipPlaybackTime
		{
			// Upper bound for the playback length, applied in the same places as the minimum.
			get{ return _maximumIntroSkipPlaybackTime; }
			set
			{
				_maximumIntroSkipPlaybackTime = value;
			}
		}


		#endregion // サビ再生時間


		#endregion // 時間情報


		#region 数字


		private Image _zeroImage;
		private Image _oneImage;
		private Image _twoImgae;
		private Image _threeImage;
		private Image _fourImage;
		private Image _fiveImage;
		private Image _sixImage;
		private Image _sevenImage;
		private Image _eightImage;
		private Image _nineImage;
		private Image _colonImage;

		/// <summary>
		/// Colon image size, captured in OnLayout.
		/// </summary>
		private Size _imageSize = Size.Empty;
		/// <summary>
		/// Width reserved at the right for the time readout; OnPaint subtracts it from the track
		/// width.
		/// </summary>
		private int _timeDisplayWidth;

		/// <summary>
		/// Gap between the track's right end and the readout.
		/// </summary>
		private int _timeStartMargin = 0 + 6;
		private int _marginX = 0 + 2;
		/// <summary>
		/// Gap after each digit or colon glyph; used both in the reserved width and when drawing.
		/// </summary>
		private int _digitMarginX = 0 + 2;
		/// <summary>
		/// Extra space in the reserved readout width on top of the five glyph slots.
		/// </summary>
		private int _separatorWidth = 0 + 10;


		/// <summary>
		/// 数字0のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字0のイメージを指定します。")]
		public Image Number0Image { 
			get{ return _zeroImage; } 
			set
			{
				_zeroImage = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字1のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字1のイメージを指定します。")]
		public Image Number1Image { 
			get{ return _oneImage; } 
			set
			{
				_oneImage = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字2のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字2のイメージを指定します。")]
		public Image Number2Image { 
			get{ return _twoImgae; } 
			set
			{
				_twoImgae = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字3のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字3のイメージを指定します。")]
		public Image Number3Image { 
			get{ return _threeImage; } 
			set
			{
				_threeImage = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字4のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字4のイメージを指定します。")]
		public Image Number4Image { 
			get{ return _fourImage; } 
			set
			{
				_fourImage = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字5のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字5のイメージを指定します。")]
		public Image Number5Image { 
			get{ return _fiveImage; } 
			set
			{
				_fiveImage = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字6のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字6のイメージを指定します。")]
		public Image Number6Image { 
			get{ return _sixImage; } 
			set
			{
				_sixImage = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字7のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字7のイメージを指定します。")]
		public Image Number7Image { 
			get{ return _sevenImage; } 
			set
			{
				_sevenImage = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字8のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字8のイメージを指定します。")]
		public Image Number8Image
		{ 
			get{ return _eightImage; } 
			set
			{
				_eightImage = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字9のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字9のイメージを指定します。")]
		public Image Number9Image
		{ 
			get{ return _nineImage; } 
			set
			{
				_nineImage = value;
				Invalidate();
			} 
		}
		/// <summary>
		/// 数字:のイメージ
		/// </summary>
		[Category("数字メージ"), Description("数字:のイメージを指定します。")]
		public Image ColonImage { 
			get{ return _colonImage; } 
			set
			{
				_colonImage = value;
				Invalidate();
			} 
		}


		#endregion // 数字


		#region コンテキストメニュー

		/// <summary>
		/// Shown at the cursor on a right press over the climax arrow.
		/// </summary>
		private ContextMenuStrip _contextMenuClimax;
		/// <summary>
		/// Shown at the cursor on a right press over the band's right edge.
		/// </summary>
		private ContextMenuStrip _contextMenuIntroSkipTime;


		/// <summary>
		/// サビ位置変更用コンテキストメニューを取得/設定をします。
		/// </summary>
		[Category("サビ位置変更用コンテキストメニュー"), Description("サビ位置変更用コンテキストメニューの取得/設定をします。")]
		public ContextMenuStrip ContextMenuClimax
		{
			get{ return _contextMenuClimax; }
			set{ _contextMenuClimax = value; }
		}

		/// <summary>
		/// サビ再生時間変更用コンテキストメニューを取得/設定をします。
		/// </summary>
		[Category("サビ再生時間変更用コンテキストメニュー"), Description("サビ再生時間変更用コンテキストメニューの取得/設定をします。")]
		public ContextMenuStrip ContextMenuIntroSkipTime
		{
			get{ return _contextMenuIntroSkipTime; }
			set{ _contextMenuIntroSkipTime = value; }
		}


		#endregion // コンテキストメニュー


		#region ツールチップ



		/// <summary>
		/// Set true during drags and while a hover is being tracked, and false on buttonless moves.
		/// ClimaxArrowButtonHoveredEvent mirrors the shown/hidden state into it.
		/// </summary>
		private bool _toolTipValid;

		public bool IsToolTipValid
		{
			get{ return this._toolTipValid; }
			set
			{
				this._toolTipValid = value;
			}
		}

		#endregion // ツールチップ


		/// <summary>
		/// タイムバードラッグ終了時イベントデルリゲート
		/// </summary>
		public delegate void DragTimeBarEventhandler(object sender, DragTimeBarEventArgs e);
		/// <summary>
		/// タイムバードラッグ終了時イベント
		/// </summary>
		public event DragTimeBarEventhandler OnDragTimeBarChanged;

		/// <summary>
		/// サビ位置変更イベント
		/// </summary>
		public delegate void ChangedClimaxTimeEventhandler(object sender, ChangedClimaxTimeEventArgs e);
		/// <summary>
		/// サビ位置移動イベント
		/// </summary>
		public event ChangedClimaxTimeEventhandler OnChangedClimaxTime;

		/// <summary>
		/// ツールチップ表示のイベント
		/// </summary>
		public delegate void ClimaxArrowButtonHoveredEventhandler(object sender, ClimaxPositionGaugeHoverEventArgs e);
		/// <summary>
		/// ツールチップ表示トリガー
		/// </summary>
		public event ClimaxArrowButtonHoveredEventhandler OnClimaxArrowButtonHovered;

		/// <summary>
		/// サビ再生時間変更イベント
		/// </summary>
		public delegate void ChangedClimaxPlaybackTimeEventhandler(object sender, ChangedClimaxPlaybackTimeEventArgs e);
		/// <summary>
		/// サビ再生時間変更イベント
		/// </summary>
		public event ChangedClimaxPlaybackTimeEventhandler OnChangedClimaxPlaybackTime;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IxdavoPlayTimeBar()
		{
			// Creates the container and the hover timer before the styles are applied.
			InitializeComponent();

			// Double buffering together with AllPaintingInWmPaint avoids flicker from the many
			// images drawn per paint. ResizeRedraw is needed because the track width depends on
			// the control width.
			SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.EnableNotifyMessage, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);			
		}

		/// <summary>
		/// コンポーネントラリソースを破棄する
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container owns timerHover, so its disposal stops the timer. The images are owned
			// by whoever assigned them and are not disposed here.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.timerHover = new System.Windows.Forms.Timer( this.components );
			this.SuspendLayout();
			// 
			// timerHover
			// 
			this.timerHover.Tick += new System.EventHandler( this.timerHover_Tick );
			this.ResumeLayout( false );

		}
		#endregion

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// The colon width is used for all five slots of "mm:ss". For example, a colon 8 px
			// wide gives 10 + (8 + 2) * 5 = 60 px reserved.
			if ( _colonImage != null )
			{
				_imageSize = _colonImage.Size;
				_timeDisplayWidth = _separatorWidth
					+ (_imageSize.Width + _digitMarginX) * 5;
			}

			base.OnLayout (levent);
		}

		/// <summary>
		/// ペイントイベントをオーバーライドして、描画処理を行う。
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (this._timeBarLeftImage != null)
			{
				// The track spans the control width minus the readout. It is only recomputed when
				// a left image exists, because that image gives the track height.
				this._drawTimeBarRect = new Rectangle(
					0,
					this._timeBarMarginY,
					Width - _timeDisplayWidth,
					this._timeBarLeftImage.Height);
			}

			// Order matters: the track first, then the climax band and arrows over it, then the
			// progress fill, then the knob on top, then the readout. The calls also refresh the
			// arrow, band and knob rectangles that the mouse handlers read.
			DrawTimeBar(pe.Graphics, this._drawTimeBarRect);
			DrawClimaxTime(pe.Graphics, this._drawTimeBarRect);
			DrawProgressTime(pe.Graphics, this._drawTimeBarRect);
			DrawProgressButton(pe.Graphics, this._drawTimeBarRect);
			DrawTime(pe.Graphics);
		}

		/// <summary>
		/// タイムバーの描画処理を行う
		/// </summary>
		/// <param name="g"></param>
		private void DrawTimeBar( Graphics g, Rectangle drawRect )
		{
			// Left and right caps sit at the track ends and the middle image is tiled between
			// them; a missing cap counts as zero width.
			int leftWidth = 0;
			int rightWidth = 0;

			if ( this.TimeBarLeftImage != null )
			{
				Point pt = new Point(drawRect.X, drawRect.Y);
				g.DrawImage(this.TimeBarLeftImage, pt);
				leftWidth = this.TimeBarLeftImage.Width;
			}

			if ( this.TimeBarRightImage != null )
			{
				Point pt = new Point(drawRect.Right - this.TimeBarRightImage.Width,drawRect.Y);
				g.DrawImage(this.TimeBarRightImage, pt);
				rightWidth = this.TimeBarRightImage.Width; 
			}

			if ( TimeBarMidImage != null )
			{
				// タイムバー描画開始座標
				Point drawPoint = 
					new Point(drawRect.X + leftWidth, drawRect.Y);
				// 真ん中画像幅
				int centerImageWidth = this.TimeBarMidImage.Width;
				// 真ん中の描画範囲
				// TimeTimeSetControl幅 - 左幅 - 右幅
				int centerDrawWidth = drawRect.Width - leftWidth - rightWidth;
				// 画像幅で真ん中の描画幅を割る
				int imageCount = (int)centerDrawWidth / centerImageWidth;
				// Example: track 200, caps 5 each, middle 20 gives a center of 190, so 9 tiles
				// cover 180 px.
				for ( int i = 0; i < imageCount; i++ )
				{
					g.DrawImage(TimeBarMidImage,drawPoint.X + (i * centerImageWidth), drawPoint.Y);
				}

				// The 10 px left over in the example get one more tile placed flush against the
				// right cap at 200 - 5 - 20 = 175, overlapping the ninth tile rather than being
				// cropped.
				if ( (centerDrawWidth % centerImageWidth) > 0 ) 
				{
					// 右側が中途半端に終わる場合は最後に1つ描く
					drawPoint = new Point(
						drawRect.Right - rightWidth - centerImageWidth,
						drawRect.Y);
					g.DrawImage(this.TimeBarMidImage,drawPoint);
				}
			}
		}

		/// <summary>
		/// プログレスタイム描画処理を行う
		/// </summary>
		/// <param name="g"></param>
		/// <param name="drawRect"></param>
		private void DrawProgressTime(Graphics g, Rectangle drawRect)
		{
			// The fill width is zero when TimeEnd <= 0 or the position is 0, and then nothing is
			// drawn.
			Rectangle rect = GetProgressTimeRect(drawRect);

			if ( rect.Width > 0)
			{
				Color color;
				if (this.Enabled)
				{
					color = this._progressTimeBarColor;
				}
				else
				{
					// Disabled controls draw the fill in gray instead of the configured blue.
					color = Color.Gray;
				}
				using (Brush brush = new SolidBrush(color))
				{
					g.FillRectangle(brush, rect);
				}
			}
		}

		/// <summary>
		/// プログレスボタンを描画する
		/// </summary>
		/// <param name="g"></param>
		/// <param name="drawRect"></param>
		private void DrawProgressButton(Graphics g, Rectangle drawRect)
		{
			// The knob follows the right end of the same rectangle the progress fill uses.
			Rectangle rect = GetProgressTimeRect(drawRect);

			Image drawImage = null;
			int margin = 2;
			// Priority order: climax playing, pressed, hover, disabled, normal. If the chosen
			// state has no image nothing is drawn, with no fallback to another state, and
			// _drawButtonRect keeps its last value.
			if (this.ClimaxPlaying)
			{
				if (ClimaxPlayingProgressButtonImage != null)
				{
					drawImage = ClimaxPlayingProgressButtonImage;  
					// The climax image is raised one pixel more than the others (margin 3 instead
					// of 2).
					margin = 3;
				}
			}
			else if (_pressedStatus)
			{
				if (PressedProgressButtonImage != null)
				{
					drawImage = PressedProgressButtonImage;  
				}	
			}
			else if (_hoverStatus)
			{
				if (HoverProgressButtonImage != null)
				{
					drawImage = HoverProgressButtonImage;
				}
			}
			else if( !this.Enabled )
			{
				if (InactiveProgressButtonImage != null)
				{
					drawImage = InactiveProgressButtonImage;
				}
			}
			else 
			{
				if (NormalProgressButtonImage != null)
				{
					drawImage = NormalProgressButtonImage;
				}
			}
			if (drawImage != null)
			{
				int x = 0;
				int y = 0;

				// Centers the knob on the fill's end. For example, fill right 106 and knob width
				// 12 give x = 100. The value stays 0 while the fill is shorter than half the knob.
				if ( rect.Right > drawImage.Width / 2  )
				{
					x = rect.Right - drawImage.Width / 2;
				}

				if ( rect.X + rect.Height / 2 > drawImage.Height / 2  )
				{
					y = rect.X + rect.Height / 2 - drawImage.Height / 2;
				}

				y = y + _timeBarMarginY - margin;
				Point drawPoint = new Point(x, y); 
				// Stored for the hover test and for excluding the knob from the band-edge grab
				// area.
				_drawButtonRect = new Rectangle(drawPoint, drawImage.Size);
				g.DrawImage(drawImage, drawPoint);
			}
		}

		/// <summary>
		/// サビ位置捜査
		/// </summary>
		/// <param name="g"></param>
		/// <param name="drawRect"></param>
		public void DrawClimaxTime(Graphics g, Rectangle drawRect)
		{
			// With no length there is no pixel scale, so nothing is drawn and the band and arrow
			// rectangles keep their previous values.
			if ( TimeEnd <= 0 )
			{
				return;
			}

			// A climax of -1 skips the band and both arrows.
			if ( TimeChangingClimax >= 0 )
			{
				int progressTimeBarWidth = GetProgressTimeWidth(drawRect);
				// Pixels per second. Example: strip 400 px, TimeEnd 200 gives 2 px/s; climax at 50
				// s gives drawX 100, and a 30 s playback gives drawW 60.
				float perSec = (float)progressTimeBarWidth / (float)TimeEnd;
				float perTimeChangingClimax = (float)TimeChangingClimax / (float)TimeEnd;
				int drawX = (int)(progressTimeBarWidth * perTimeChangingClimax);
				int drawW = (int)(perSec * TimeClimaxPalyback);
              
				float perTimeClimax = (float)TimeClimax / (float)TimeEnd;
				int climaxDrawX = (int)(progressTimeBarWidth * perTimeClimax);

                

				// The band is clipped at the strip's end, and it is always at least 1 px wide so
				// it stays visible and grabbable.
				if ( progressTimeBarWidth < drawX + drawW)
				{
					drawW = progressTimeBarWidth - drawX;
				}

				if ( drawW <= 0 )
				{
					drawW = 1;
				}

				// The band starts one pixel left of the climax position and rises 2 px below the
				// track top, 5 px taller than the progress strip.
				Rectangle drawClimaxRect = new Rectangle(
					this._progressTimeBarMarginX + drawX - 1,
					this._drawTimeBarRect.Y + 2,
					drawW,
					this._progressTimeBarHight + 5);

				this._drawClimaxTimeRect = drawClimaxRect;

				// サビ再生時間描画
				if ( this._climaxPlaybackTimeChanging )
				{
					// 変更中は現在表示されている幅から描画幅をだす
					int tmpWidth = GetNowDisplayingClimaxPlaybackTimeWidth(
						this.TimeChangingClimaxPalyback);

					if ( progressTimeBarWidth < drawX + tmpWidth)
					{
						tmpWidth = progressTimeBarWidth - drawX;
					}

					if ( tmpWidth <= 0 )
					{
						tmpWidth = 1;
					}

					Rectangle tmpRect = new Rectangle(
						drawClimaxRect.X,
						drawClimaxRect.Y,
						tmpWidth,
						drawClimaxRect.Height);

					using( LinearGradientBrush tmpBrush = 
							   new LinearGradientBrush(
							   tmpRect,
							   Color.Red, 
							   Color.AliceBlue, 
							   LinearGradientMode.Vertical
							   )
						 )
					{
						// The blend makes the band fade from transparent at the top and bottom to
						// opaque at its middle. It overrides the constructor's red and AliceBlue
						// colors.
						ColorBlend tmpCB = new ColorBlend();
						tmpCB.Colors = new Color[]{
							Color.FromArgb(0, 192, 27, 91),
							Color.FromArgb(192, 27, 91),
							Color.FromArgb(0, 192, 27, 91)};
						tmpCB.Positions = new float[]{0,0.5f,1};
						tmpBrush.InterpolationColors = tmpCB;
						g.FillRectangle(
							tmpBrush,
							tmpRect);
					}
				}
				else
				{

					LinearGradientBrush toned = 
						new LinearGradientBrush(
						drawClimaxRect,
						Color.Red, 
						Color.AliceBlue, 
						LinearGradientMode.Vertical);
					// Same brush as the drag branch, built with try/finally instead of using.
					try
					{
						ColorBlend cb = new ColorBlend();

						cb.Colors = new Color[]{
							Color.FromArgb(0, 192, 27, 91),
							Color.FromArgb(192, 27, 91),
							Color.FromArgb(0, 192, 27, 91)};
						cb.Positions = new float[]{0,0.5f,1};
						toned.InterpolationColors = cb;
						g.FillRectangle(toned, drawClimaxRect);
					}
					finally
					{
						if (toned != null)
							((IDisposable)toned).Dispose();
					}
				}

				// 元サビ位置の矢印を描画する
				{
					// First arrow: the committed climax position, drawn at half alpha.
					if (this.ClimaxPointImage != null)
					{
						int width = this.ClimaxPointImage.Width/2;
						this._drawClimaxPointArrowRect = new Rectangle(
							this._progressTimeBarMarginX + climaxDrawX-width+1,
							drawRect.Y+3 - this.ClimaxPointImage.Height,
							this.ClimaxPointImage.Width,
							this.ClimaxPointImage.Height);
		            
						ColorMatrix cm = new ColorMatrix();
						ImageAttributes ia = new ImageAttributes();

						// Identity color matrix except Matrix33, which scales alpha to 0.5.
						cm.Matrix00 = 1.0f;
						cm.Matrix11 = 1.0f;
						cm.Matrix22 = 1.0f;
						cm.Matrix33 = 0.5f;
						cm.Matrix44 = 1.0f;

						ia.SetColorMatrix(cm);
                    
						g.DrawImage(
							this.ClimaxPointImage,
							this._drawClimaxPointArrowRect,
							0,0,
							this._drawClimaxPointArrowRect.Width,
							this._drawClimaxPointArrowRect.Height,
							System.Drawing.GraphicsUnit.Pixel,
							ia);
					}

				}

				// 変更中のサビ位置の矢印を描画する
				{
					// Second arrow: the changing position at the band's left edge, drawn opaque.
					// When no drag is active it sits within a pixel of the faded one.
					if (this.ClimaxPointImage != null)
					{
						int width = this.ClimaxPointImage.Width/2;
						// Overwrites the first arrow's rectangle, so presses and hovers target
						// this arrow.
						this._drawClimaxPointArrowRect = new Rectangle(
							drawClimaxRect.X-width+1,
							drawRect.Y+3 - this.ClimaxPointImage.Height,
							this.ClimaxPointImage.Width,
							this.ClimaxPointImage.Height);
		            
						g.DrawImage(this.ClimaxPointImage, this._drawClimaxPointArrowRect);
					}
				}
			}
		}

		/// <summary>
		/// プログレスバーの描画範囲を取得する(大きさが変わる)
		/// </summary>
		/// <param name="drawRect"></param>
		/// <returns></returns>
		private int GetProgressTimeWidth(Rectangle drawRect)
		{
			// Strip width is the track minus both insets and 4 more pixels. Example: track 200
			// gives 200 - (12 + 4) = 184.
			int width = drawRect.Width - (this._progressTimeBarMarginX * 2 + 4);
			return width;
		}

		/// <summary>
		/// プログレスタイムの描画座標を取得する
		/// </summary>
		/// <param name="drawRect"></param>
		/// <returns></returns>
		private Rectangle GetProgressTimeRect(Rectangle drawRect)
		{
			int width = 0;
			// Without a positive TimeEnd the width stays 0 and the fill is empty.
			if ( TimeEnd > 0)
			{
				int progressTimeBarWidth = GetProgressTimeWidth(drawRect);
				float perSec = (float)TimeNow / (float)TimeEnd;
				// Example: 184 px, TimeNow 30, TimeEnd 120 gives 184 * 0.25 = 46 px.
				width = (int)(progressTimeBarWidth * perSec);
			}

			// The position comes from fixed margins, not from drawRect's origin; only drawRect's
			// width is used.
			Rectangle rect = new Rectangle(
				this._progressTimeBarMarginX,
				this._timeBarMarginY+5,
				width,
				this._progressTimeBarHight);
			return rect;
		}

		/// <summary>
		/// プログレスタイムの描画範囲を取得する
		/// </summary>
		/// <param name="drawRect"></param>
		/// <returns></returns>
		private Rectangle GetProgressTimeAllRect(Rectangle drawRect)
		{
			int width = GetProgressTimeWidth(drawRect);

			// Full-length strip used to map mouse X to seconds in all drag code.
			Rectangle rect = new Rectangle(
				this._progressTimeBarMarginX ,
				this._timeBarMarginY+5,
				width,
				this._progressTimeBarHight);
			return rect;
		}

		/// <summary>
		/// タイムバー上からドラッグした位置で現在コントロール上の右上にある
		/// 時刻表示を変更する
		/// </summary>
		/// <param name="mouseX"></param>
		/// <param name="mouseY"></param>
		private void UpdateTimeNow(int mouseX, int mouseY, bool innerEnabled)
		{
			Rectangle progressTimeBarRect = GetProgressTimeAllRect(this._drawTimeBarRect);
			// The press path: it acts only when the point is inside the track, so a press
			// elsewhere changes nothing.
			if ( innerEnabled )
			{
				if ( _drawTimeBarRect.Contains(mouseX, mouseY) )
				{
					// 範囲内
					if ( progressTimeBarRect.Right < mouseX)
					{
						TimeNow = TimeEnd;
					}
					else if ( progressTimeBarRect.Left > mouseX )
					{
						timeNow = 0;
					}
					else
					{
						if ( TimeEnd > 0 )
						{
							// Example: strip X 6, width 184, TimeEnd 92 gives 2 px/s. A mouse at X
							// 56 gives drawX 50 and therefore 25 s.
							float perSec = (float)progressTimeBarRect.Width / (float)TimeEnd;
							int drawX = mouseX - progressTimeBarRect.X;
							timeNow = (int)(drawX / perSec);
						}
						else
						{
							timeNow = 0;
						}
					}
				}
			}
			else
			{
				// 範囲内
				if ( progressTimeBarRect.Left <= mouseX &&
					 progressTimeBarRect.Right >= mouseX )
				{
					if ( TimeEnd > 0 )
					{
						float perSec = (float)progressTimeBarRect.Width / (float)TimeEnd;
						int drawX = mouseX - progressTimeBarRect.X;
						timeNow = (int)(drawX / perSec);
					}
					else
					{
						timeNow = 0;
					}
				}
				else
				{
					if ( progressTimeBarRect.Left > mouseX )
					{
						timeNow = 0;
					}
					else if ( progressTimeBarRect.Right < mouseX)
					{
						timeNow = TimeEnd;
					}
				}
			}
		}

		/// <summary>
		/// タイム文字列を取得する
		/// </summary>
		private string GetTimeString()
		{
			int minutes = TimeNow / 60;
			int sec = TimeNow % 60;
			// D2 pads to at least two digits but does not truncate, so 6005 s gives "100:05".
			string strTime = string.Format("{0:D2}:{1:D2}", minutes, sec);

			return strTime;
		}


		/// <summary>
		/// サビ位置を移動させる
		/// </summary>
		/// <param name="mouseX"></param>
		/// <param name="mouseY"></param>
		private bool UpdateClimaxPoint(int mouseX, int mouseY, bool innerEnabled)
		{
			// Same X-to-seconds mapping as UpdateTimeNow, but it writes the changing climax start.
			Rectangle progressTimeBarRect = GetProgressTimeAllRect(this._drawTimeBarRect);

			int preChangeValue = TimeChangingClimax;
			if ( innerEnabled )
			{
				// With innerEnabled set, the point must lie on the arrow; the drag path passes
				// false and clamps X to the strip instead.
				if ( _drawClimaxPointArrowRect.Contains(mouseX, mouseY) )
				{
					// 範囲内
					if ( progressTimeBarRect.Right < mouseX)
					{
						TimeChangingClimax = TimeEnd;

					}
					else if ( progressTimeBarRect.Left > mouseX )
					{
						TimeChangingClimax = 0;
					}
					else
					{
						if ( TimeEnd > 0 )
						{
							float perSec = (float)progressTimeBarRect.Width / (float)TimeEnd;
							int drawX = mouseX - progressTimeBarRect.X;
							TimeChangingClimax = (int)(drawX / perSec);
						}
						else
						{
							TimeChangingClimax = 0;
						}
					}
				}
			}
			else
			{
				// 範囲内
				if ( progressTimeBarRect.Left <= mouseX &&
					 progressTimeBarRect.Right >= mouseX )
				{
					if ( TimeEnd > 0 )
					{
						float perSec = (float)progressTimeBarRect.Width / (float)TimeEnd;
						int drawX = mouseX - progressTimeBarRect.X;
						TimeChangingClimax = (int)(drawX / perSec);
					}
					else
					{
						TimeChangingClimax = 0;
					}
				}
				else
				{
					if ( progressTimeBarRect.Left > mouseX )
					{
						TimeChangingClimax = 0;
					}
					else if ( progressTimeBarRect.Right < mouseX)
					{
						TimeChangingClimax = TimeEnd;
					}
				}
			}
			// Reporting only real changes lets OnMouseMove raise Start/Changing events just when
			// the arrow actually moves.
			if (preChangeValue != TimeChangingClimax)
				return true;
			else
				return false;
		}

		/// <summary>
		/// サビ再生時間位置を更新する
		/// </summary>
		/// <param name="mouseX"></param>
		/// <param name="mouseY"></param>
		private bool UpdateClimaxPlatbackTimePoint(int mouseX, int mouseY, bool innerEnabled)
		{
			// Works only during an edge drag with a positive length.
			if ( this._mouseDownPoint == Point.Empty)
			{
				return false;
			}
			if ( TimeEnd <= 0 )
			{
				return false;
			}

			float perSec = 0;


			Rectangle progressTimeBarRect = GetProgressTimeAllRect(this._drawTimeBarRect);

			// Moves outside the strip horizontally are ignored; the length is not clamped to the
			// end as the other drags are.
			if ( mouseX <= progressTimeBarRect.Right &&
				 progressTimeBarRect.Left <= mouseX )
			{
				int nowTime = 0;

				// 開始地点から経過時間を求める
				perSec = (float)progressTimeBarRect.Width / (float)TimeEnd;
				int delta = mouseX - this._mouseDownPoint.X;

				// スナップ
				int dragSize = SystemInformation.DragSize.Width / 2; 
				if ( Math.Abs(delta) < dragSize )
				{
					return false;
				}

				// With more than one pixel per second, the length is the drag distance in seconds
				// plus the committed length as far as the band shows it. Example: 2 px/s, delta
				// 20, base 30 s gives 40 s. Because delta is measured from the press point, the
				// result follows the total drag rather than accumulating.
				if ( perSec > 1 ) // 1以上の場合は、1ピクセル動かすと1秒以上進む計算 
				{
					float deltaTime = (float) (delta / perSec);
                    
					nowTime = (int)deltaTime + GetNowDisplayingClimaxPlaybackTime(
						this._drawClimaxTimeRect.Width);
				}
				else
				{
					// At one pixel per second or less, each pixel of distance counts as half a
					// second, added to the current changing length.
					nowTime = this.TimeChangingClimaxPalyback + delta / 2;
				}

				// The maximum is applied first and the minimum last, so the minimum wins if the
				// bounds cross.
				nowTime = Math.Min( nowTime, this.MaximumIntroSkipPlaybackTime );
				nowTime = Math.Max( nowTime, this.MinimumIntroSkipPlaybackTime );

				if ( this.TimeChangingClimaxPalyback != nowTime )
				{
                   
					this.TimeChangingClimaxPalyback = nowTime;
					return true;
				}


			}
			return false;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The base call comes first, so MouseDown subscribers run before the drag starts.
			base.OnMouseDown (e);

			// Only a pure left press counts, with no right or middle button held. The arrow takes
			// priority over the band edge, and the edge over the track.
			if( e.Button.Equals(MouseButtons.Left) && 
				(MouseButtons & (MouseButtons.Right |MouseButtons.Middle)) == 0 )
			{
				if( _drawClimaxPointArrowRect.Contains(e.X, e.Y))
				{
					if ( this.AllowClimaxChange && this.TimeChangingClimax != -1 )
					{
						this._climaxArrowPressed = true;
						// A fresh press resets the action so the first real move reports Start.
						this._cimaxChangedAction = ClimaxTimeChangedAction.NoAction;
					}
				}
					// サビ区間操作
				else if( ContainsClimaxPlaybackTimeArea(e.Location) )
				{
					if ( this.AllowClimaxChange && this.TimeClimax != -1 )
					{
						this._mouseDownPoint = e.Location;
						this._climaxPlaybackTimeChanging = true;
						this._climaxPlaybackTimeAction = ClimaxTimeChangedAction.NoAction;
						// The drag starts from the committed length. The MouseDown action event is
						// raised immediately and its cancel result is ignored.
						this.TimeChangingClimaxPalyback = this.TimeClimaxPalyback;

						this.IsToolTipValid = true;
						ClimaxPlaybackTimeChangedEvent(ClimaxTimeChangedAction.MouseDown);
					}
				}
					// プログレスバーの動作処理
				else if( _drawTimeBarRect.Contains(e.X, e.Y) &&
						 !this.ClimaxPlaying )
				{
					this._pressedStatus = true;
					GetProgressTimeRect(this._drawTimeBarRect);
					// innerEnabled true: the seek begins only if the press lies on the track.
					UpdateTimeNow(e.X, e.Y, true);
				}
				Invalidate();
				// Returning here keeps a left press out of the right-button branch below.
				return;
			}

			// サビメニュー
			if( e.Button.Equals(MouseButtons.Right) && 
				(MouseButtons & (MouseButtons.Left |MouseButtons.Middle)) == 0 )
			{
				// サビ位置変更
				if( _drawClimaxPointArrowRect.Contains(e.X, e.Y))
				{
					if ( this.AllowClimaxChange && this.TimeChangingClimax != -1 )
					{
						Point pt = PointToScreen(e.Location);
						this.ContextMenuClimax.Show(pt);
						return;
					}
				}
				else if( ContainsClimaxPlaybackTimeArea(e.Location) )
					// サビ再生時間
				{
					if ( this.AllowClimaxChange  && this.TimeClimax != -1)
					{
						// Restores the cursor from the SizeWE resize cursor set on hover before
						// the menu opens.
						Cursor = Cursors.Default;
						Point pt = PointToScreen(e.Location);
						this.ContextMenuIntroSkipTime.Show(pt);
					}
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// A left-button move continues whichever drag OnMouseDown started; only one of the
			// three flags is expected to be set.
			if( e.Button.Equals(MouseButtons.Left) )
			{
				if ( _climaxArrowPressed )
				{
					if (UpdateClimaxPoint(e.X, e.Y, false))
					{
						Invalidate();

						// 操作状態(開始/変更)
						if ( this._cimaxChangedAction == ClimaxTimeChangedAction.NoAction)
						{
							this._cimaxChangedAction = ClimaxTimeChangedAction.Start;
						}
						else
						{
							this._cimaxChangedAction = ClimaxTimeChangedAction.Changing;
						}

						// During the move the event's cancel result is ignored; cancelling only
						// matters at release.
						DragClimaxTimeChangedEvent(this._cimaxChangedAction);
						this.IsToolTipValid = true;
					}
				}	
				else if( _climaxPlaybackTimeChanging)
				{
					if (UpdateClimaxPlatbackTimePoint(e.X, e.Y, false))
					{
						// 操作状態(開始/変更)
						if ( this._climaxPlaybackTimeAction == ClimaxTimeChangedAction.NoAction)
						{
							this._climaxPlaybackTimeAction = ClimaxTimeChangedAction.Start;
						}
						else
						{
							this._climaxPlaybackTimeAction = ClimaxTimeChangedAction.Changing;
						}

						ClimaxPlaybackTimeChangedEvent(this._climaxPlaybackTimeAction);
						this.IsToolTipValid = true;
					}
				}	
				else
				{
					// Hover is tracked only when no seek is active, so the pressed image is not
					// replaced mid-drag.
					if ( !this._pressedStatus)
					{
						// Hoverチェック
						if ( _drawButtonRect.Contains(e.X, e.Y) )
						{
							_hoverStatus = true;
						}
						else
						{
							_hoverStatus = false;
						}
						this.IsToolTipValid = true;
					}
                    
					if ( this._pressedStatus )
					{
						// Clamped mapping, so the knob follows the mouse even when it leaves the
						// track.
						UpdateTimeNow(e.X, e.Y, false);
					}
				} 

				Invalidate();
			}
			else if( e.Button.Equals(MouseButtons.None) )
			{
				// With no button held, resting on the arrow (re)starts the hover timer from the
				// current point. After the tooltip has fired it is re-armed only once the pointer
				// leaves the arrow.
				if ( this._climaxToolTipEnable )
				{
					if ( this.TimeChangingClimax != -1 )
					{
						if( this._drawClimaxPointArrowRect.Contains(e.Location))
						{
							this.timerHover.Start();
							this._climaxHoverPoint = e.Location;
						}
					}
				}
				else
				{
					if( !this._drawClimaxPointArrowRect.Contains(e.Location))
					{
						this._climaxToolTipEnable = true;
					}
				}

				this.IsToolTipValid = false;
				// Shows the horizontal resize cursor over the band's right edge; elsewhere it
				// resets to the default only if it differs.
				if( ContainsClimaxPlaybackTimeArea(e.Location) )
				{
					this.Cursor = Cursors.SizeWE;
				}
				else
				{
					if (this.Cursor != Cursors.Default )
					{
						this.Cursor = Cursors.Default;
					}
				}
			}
		}


		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Only left releases are handled; base.OnMouseUp is called only inside this branch.
			if( e.Button.Equals(MouseButtons.Left))
			{
				if ( this._climaxArrowPressed )
				{
					this._climaxArrowPressed = false;
					this._cimaxChangedAction = ClimaxTimeChangedAction.NoAction;

					// A release that moved the arrow reports End (ArrowMouseUp), one that did not
					// reports ArrowMouseHoveredUp.
					ClimaxTimeChangedAction action = ( TimeChangingClimax != TimeClimax ) ?
						ClimaxTimeChangedAction.End : ClimaxTimeChangedAction.ArrowMouseHoveredUp;

					if ( !this.DragClimaxTimeChangedEvent(action) )
					{
						// A handler that cancels keeps the old TimeClimax, and the changing arrow
						// stays where the drag left it until TimeClimax is next set. Committing
						// also resyncs the changing copy through the setter.
						TimeClimax = TimeChangingClimax;
						Invalidate();
					}
				}
				else if( this._climaxPlaybackTimeChanging )
				{
					this._mouseDownPoint = Point.Empty;
					// The drag state is cleared before the event is raised, so the next paint uses
					// the committed width again.
					this._climaxPlaybackTimeChanging = false;
					this._climaxPlaybackTimeAction = ClimaxTimeChangedAction.NoAction;

					ClimaxTimeChangedAction action = ( TimeChangingClimaxPalyback != TimeClimaxPalyback ) ?
						ClimaxTimeChangedAction.End : ClimaxTimeChangedAction.ArrowMouseHoveredUp;

					if ( !ClimaxPlaybackTimeChangedEvent(action) )
					{
						// Committed only if not cancelled, with the same End/ArrowMouseHoveredUp
						// rule as the arrow drag.
						TimeClimaxPalyback = TimeChangingClimaxPalyback;
					}

				}
				else if ( this._pressedStatus)
				{
					// Clearing the flag first lets the public TimeNow setter accept player updates
					// again. The event then reports the final clamped position.
					this._pressedStatus = false;
					UpdateTimeNow(e.X, e.Y, false);
					DragTimerBarChangedEvent();
				}
				this._pressedStatus = false;
				// Every left release hides the climax hover tooltip.
				ClimaxArrowButtonHoveredEvent(false);
				Invalidate();
				base.OnMouseUp(e);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Hover状態
			this._hoverStatus = false;
			// Leaving the control clears the hover image and re-arms the arrow tooltip.
			this._climaxToolTipEnable = true;

			base.OnMouseLeave (e);
		}

		/// <summary>
		/// ドラッグ操作をが終了した場合に飛ぶイベント
		/// </summary>
		private void DragTimerBarChangedEvent()
		{
			if (OnDragTimeBarChanged != null)
			{
				// The args carry the final position in seconds.
				DragTimeBarEventArgs args = 
					new DragTimeBarEventArgs(TimeNow);
				OnDragTimeBarChanged(this, args);
			}
		}

		private bool DragClimaxTimeChangedEvent(ClimaxTimeChangedAction action)
		{
			// With no subscribers this returns false, so callers treat the change as accepted and
			// commit it.
			bool isCanceled = false;
			if (OnChangedClimaxTime != null)
			{
				ChangedClimaxTimeEventArgs e = new ChangedClimaxTimeEventArgs(TimeChangingClimax, action);
				OnChangedClimaxTime(this,e);
				isCanceled = e.Cancel;
			}	
			return isCanceled;
		}

		private void ClimaxArrowButtonHoveredEvent(bool toolTipDisplayed )
		{
			if( OnClimaxArrowButtonHovered != null)
			{
				// The tooltip flag is only mirrored when someone is subscribed.
				this.IsToolTipValid =  toolTipDisplayed;

				ClimaxPositionGaugeHoverEventArgs e = new ClimaxPositionGaugeHoverEventArgs(toolTipDisplayed);
				OnClimaxArrowButtonHovered(this, e);
			}	
		}

		private void timerHover_Tick(object sender, System.EventArgs e)
		{
			// A tick counts only if the pointer is exactly at the point where the timer started.
			// The count is not reset when it differs, so the two still ticks need not be
			// consecutive.
			if( this._climaxHoverPoint == 
				this.PointToClient(
				new Point(Control.MousePosition.X, Control.MousePosition.Y)))
			{
				this._climaxHoverCount++;

				if ( _climaxHoverCount >= 2 )
				{
					// After firing, the timer stops and the state resets, and tooltip re-arming
					// waits for the pointer to leave the arrow.
					_climaxToolTipEnable = false;
					this.timerHover.Stop();
					ClimaxArrowButtonHoveredEvent(true);
					this._climaxHoverCount = 0;
					this._climaxHoverPoint = Point.Empty;
				}
			}
			
		}



		private bool ClimaxPlaybackTimeChangedEvent(ClimaxTimeChangedAction action)
		{
			bool isCanceled = false;
			if (OnChangedClimaxPlaybackTime != null)
			{
				// Clamps the minimum first and the maximum last (the reverse of the drag code), so
				// the maximum wins here if the bounds cross. Example: min 10, max 60, value 5
				// gives 10.
				int setValue = TimeChangingClimaxPalyback;
				setValue = Math.Max( setValue, MinimumIntroSkipPlaybackTime );
				setValue = Math.Min( setValue, MaximumIntroSkipPlaybackTime );

				ChangedClimaxPlaybackTimeEventArgs e 
					= new ChangedClimaxPlaybackTimeEventArgs(setValue, action);
				OnChangedClimaxPlaybackTime(this,e);
				isCanceled = e.Cancel;
			}	
			return isCanceled;
		}


		/// <summary>
		/// サビ再生時間変更用の領域が有効かを取得する
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
		private bool ContainsClimaxPlaybackTimeArea(Point location)
		{
			bool isContains = false;
			// サビボタン領域の場合
			if ( this._drawButtonRect.Contains(location) )
			{
				return false;
			}


			// The edge is grabbable only when editing is allowed, a band has been painted, and the
			// committed length is at least the minimum.
			if ( this.AllowClimaxChange && 
				 this._drawClimaxTimeRect != Rectangle.Empty &&
				 this.MinimumIntroSkipPlaybackTime <= this.TimeClimaxPalyback )
			{
				// A 4-px-wide strip straddling the band's right edge. Example: Right 160 gives X
				// 158 to 161.
				Rectangle clickEnableRect = 
					new Rectangle(
					this._drawClimaxTimeRect.Right - 2, 
					this._drawClimaxTimeRect.Top,
					4,
					this._drawClimaxTimeRect.Height);

				if( clickEnableRect.Contains(location) )
				{
					isContains = true;
				}

			}
			return isContains;
		}

		private int GetNowDisplayingClimaxPlaybackTime(int len)
		{
			// Converts a band width back to seconds, and returns 0 when there is no length to
			// scale by.
			if (TimeEnd <= 0 )
			{
				return 0;
			}

			int retTime = 0;

			Rectangle progressTimeBarRect = GetProgressTimeAllRect(this._drawTimeBarRect);

			float perSec = (float)progressTimeBarRect.Width / (float)TimeEnd;

			// 表示幅を求める
			int perSecValue = (int)(this.TimeClimaxPalyback * perSec);
			// Example: 2 px/s and a committed 30 s gives 60 px. If the band was clipped to 40 px
			// at the track end, the result is floor(40 / 2) = 20 s; otherwise it is the committed
			// 30 s.
			if ( len < perSecValue )
			{
				retTime = (int)Math.Floor(len / perSec);
			}
			else
			{
				retTime = (int)TimeClimaxPalyback;
			}

			return retTime;
		}

		private int GetNowDisplayingClimaxPlaybackTimeWidth(int time)
		{
			// Seconds-to-pixels for the dragged band, never below 1 px so a zero or tiny length
			// stays visible.
			if ( TimeEnd <= 0 || time <= 0 )
			{
				return 1;
			}

			Rectangle progressTimeBarRect = GetProgressTimeAllRect(this._drawTimeBarRect);
            
			float perSec = (float)progressTimeBarRect.Width / (float)TimeEnd;

			int width = (int)(perSec * time);
			if ( width < 1 )
			{
				width = 1;
			}

			return width;
		}

		#region 数字


		/// <summary>
		/// 数字も含めてもろもろ描画する
		/// </summary>
		/// <param name="g"></param>
		private void DrawTime(Graphics g)
		{
			int minutes = TimeNow / 60;
			int sec = TimeNow % 60;
			// The readout starts just right of the track, at its width plus both margins, level
			// with the track top.
			Point drawPoint = 
				new Point(
				this._drawTimeBarRect.Width + this._timeStartMargin + this._marginX, 
				this._timeBarMarginY);
			// Each call returns where the next glyph goes, so minutes, colon and seconds are laid
			// out in sequence.
			drawPoint = Draw2Digit(g, drawPoint, minutes);
			drawPoint = DrawColon(g, drawPoint);
			Draw2Digit(g, drawPoint, sec);
		}

		/// <summary>
		/// 2桁数字を描く
		/// </summary>
		/// <param name="g"></param>
		/// <param name="drawPoint"></param>
		/// <param name="time"></param>
		/// <returns></returns>
		private Point Draw2Digit(Graphics g, Point drawPoint, int time)
		{
			// Only two glyphs are drawn per field. At 100 minutes or more the tens value exceeds
			// 9, GetNumberImage returns null, and that glyph is skipped.
			int oneDigit = time % 10;
			int deca = time / 10;
			int drawMargin = 0;
			Image img = GetNumberImage(deca);
			if ( img != null )
			{
				g.DrawImage(img, drawPoint);
				// A missing glyph adds no advance, so the next glyph is drawn where the missing
				// one would have started.
				drawMargin = img.Width + this._digitMarginX;
			}

			img = GetNumberImage(oneDigit);
			if ( img != null )
			{
				drawPoint = new Point(drawPoint.X + drawMargin, drawPoint.Y);
				g.DrawImage(img, drawPoint);
				drawMargin = img.Width + this._digitMarginX;
			}

			// The returned point lies past the ones glyph and its margin.
			Point retDrawPoint = new Point(drawPoint.X + drawMargin, drawPoint.Y);
			return retDrawPoint;
		}

		/// <summary>
		/// ":"(コロン)の画像を描く
		/// </summary>
		/// <param name="g"></param>
		/// <param name="drawPoint"></param>
		/// <returns></returns>
		private Point DrawColon(Graphics g, Point drawPoint)
		{
			Image img = this._colonImage;
			int drawMargin = 0;
			// Without a colon image the point is returned unchanged and the seconds follow the
			// minutes directly.
			if ( img != null )
			{
				g.DrawImage(img,drawPoint);
				drawMargin = img.Width + this._digitMarginX;
			}
			Point retDrawPoint = new Point(drawPoint.X + drawMargin, drawPoint.Y);
			return retDrawPoint;
		}

		/// <summary>
		/// 数字のイメージを取得する
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		private Image GetNumberImage(int number)
		{
			Image img = null;
			// Values 0 to 9 map to their images; anything else, including negatives, returns null
			// so the caller draws nothing for it.
			switch (number)
			{
				case 0:
					img = this._zeroImage;
					break;
				case 1:
					img = this._oneImage;
					break;
				case 2:
					img = this._twoImgae;
					break;
				case 3:
					img = this._threeImage;
					break;
				case 4:
					img = this._fourImage;
					break;
				case 5:
					img = this._fiveImage;
					break;
				case 6:
					img = this._sixImage;
					break;
				case 7:
					img = this._sevenImage;
					break;
				case 8:
					img = this._eightImage;
					break;
				case 9:
					img = this._nineImage;
					break;
			}
			return img;
		}

		#endregion //　数字
	}
}

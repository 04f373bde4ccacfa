/*
 * Owner-drawn rating control with an optional clear button and a row of star slots. It shows a
 * preview count while the left button is pressed or dragged and commits that count on release.
 * setSpacies divides the width into equal slots that OnPaint draws into and UpdateSelectedStar
 * hit-tests. _selectedStars is the preview drawn on screen and _fixSelectedStars is the committed
 * value read through SelectedStars. FixSelectedStars raises OnSelectedChanged only when a release
 * changes the committed count, while assigning SelectedStars in code updates both counts and
 * raises nothing.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Zalnodor.Controls
{
    /// <summary>
    /// レイティング用Control
    /// </summary>
	public class IxdavoStarRatingButton : Control
	{
        #region private field
        
        /// <summary>
        /// 星の数
        /// </summary>
        private int _numberOfStars = 5;
        
        /// <summary>
        /// clearボタン描画フラグ
        /// </summary>
        private bool _drawClearButton = true;
        
        /// <summary>
        /// 選択されている星の数
        /// </summary>
		private int _selectedStars;

        /// <summary>
        /// 確定している星の数
        /// </summary>
        private int _fixSelectedStars;

        /// <summary>
        /// 画像を表示する場所
        /// </summary>
		private Rectangle[] _spacies;
        
        /// <summary>
        /// Clearボタン(アクティブ)画像
        /// </summary>
		private System.Drawing.Image _imageClearButtonActive;
        
        /// <summary>
        /// Clearボタン(非アクティブ)画像
        /// </summary>
		private System.Drawing.Image _imageClearButtonDeavtive;

        /// <summary>
        /// 白星画像
        /// </summary>
        private System.Drawing.Image _imageLightStar;

        /// <summary>
        /// 黒星画像
        /// </summary>
        private System.Drawing.Image _imageDarkStar;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        #region property

        /// <summary>
        /// 星選択変更通知デリゲート
        /// </summary>
        public delegate void SelectedStarChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// 表示する星の数を取得、設定します。
        /// </summary>
        [Category("表示"),
        Description("表示する星の数を取得、設定します。")]
        public int NumberOfStars
        {
            get
            {
                return _numberOfStars;
            }
            set
            {
                // Changing the count rebuilds the slots before invalidating, so painting and
                // hit-testing use the new layout; the current selection is left as it is.
                if (_numberOfStars != value)
                {
                    _numberOfStars = value;
                    setSpacies();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 星をクリアするボタン表示を取得、設定します。
        /// </summary>
        [Category("表示"),
        Description("星をクリアするボタン表示を取得、設定します。")]
        public bool DrawClearButton
        {
            get
            {
                return _drawClearButton;
            }
            set
            {
                if (_drawClearButton != value)
                {
                    _drawClearButton = value;
                    setSpacies();
                    // Refresh repaints at once, whereas NumberOfStars only invalidates.
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// 選択している星の数を取得、設定します。
        /// </summary>
        [Category("動作"),
        Description("選択している星の数を取得、設定します。")]
        public int SelectedStars
        {

            get
            {
                return _fixSelectedStars;
            }
            set
            {
                // Values at or above NumberOfStars are stored as NumberOfStars, so with 5 stars
                // setting 8 stores 5; smaller values are stored as given.
                if (value >= _numberOfStars)
                {
                    _fixSelectedStars = _numberOfStars;
                }
                else
                {
                    _fixSelectedStars = value;
                }
                
                // Setting the preview as well makes the new value appear at once;
                // OnSelectedChanged is not raised for code assignments.
                _selectedStars = _fixSelectedStars;                
                this.Invalidate();
            }
        }

        #endregion
        #region event

        /// <summary>
        /// 選択が変化したときのイベントが発生します。
        /// </summary>
        [Category("選択変更イベント"),
        Description("選択が変化したときのイベントが発生します")]
        public event SelectedStarChangedEventHandler OnSelectedChanged;

        #endregion

        #region method
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IxdavoStarRatingButton()
        {
            InitializeComponent();
            
            //イベント設定
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            // UserPaint, AllPaintingInWmPaint and DoubleBuffer let OnPaint draw every pixel
            // off-screen, and ResizeRedraw repaints after each resize.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            this.Width = 120;
            this.Height = 18;

            //リソースから画像を取得
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxdavoStarRatingButton));
            // The images are looked up by name in this control's resources; any that are missing
            // stay null, and OnPaint skips drawing them.
            this._imageLightStar = ((System.Drawing.Image)(resources.GetObject("LightStar")));
            this._imageDarkStar = ((System.Drawing.Image)(resources.GetObject("DarkStar")));
            this._imageClearButtonActive = ((System.Drawing.Image)(resources.GetObject("ClearActive")));
            this._imageClearButtonDeavtive = ((System.Drawing.Image)(resources.GetObject("ClearDeactive")));

            // Slots are computed after Width and Height are set, so the first layout matches the
            // default 120 by 18 size.
            setSpacies();
            
        }
        
        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="e">描画イベント引数</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);

            Image image = null;

            int clearButton = 0;
            if (_drawClearButton)
            {
                // The clear button looks inactive only while the preview count is zero, including
                // during a drag past the left edge.
                if (_selectedStars == 0)
                    image = _imageClearButtonDeavtive;
                else
                {
                    image = _imageClearButtonActive;
                }
                
                if(image!=null)
                    e.Graphics.DrawImageUnscaled(image, _spacies[0].X, _spacies[0].Y);
                
                // clearButton becomes 1, so star i is drawn in slot i + 1, after the clear button.
                clearButton++;
            }
            
            for (int i = 0; i < _numberOfStars; i++)
            {
                // Stars with an index below the preview count are drawn light; for example, 3
                // selected of 5 gives three light stars and two dark ones.
                if (_selectedStars > i)
                {
                    image = _imageLightStar;
                }
                else
                {
                    image = _imageDarkStar;
                }
                if (image != null)
                {
                    // Images are drawn at their own size from the slot's top-left corner, so an
                    // image larger than a slot overlaps its neighbour.
                    e.Graphics.DrawImageUnscaled(image, _spacies[i + clearButton].X, _spacies[i + clearButton].Y);
                }
            }

        }

        /// <summary>
        /// クリック位置を基に選択座標を決める
        /// </summary>
        /// <param name="clickPoint">クリック位置</param>
        private void UpdateSelectedStar(System.Drawing.Point clickPoint)
        {
            //Pointが負なら領域の左外なのでクリア
            if (clickPoint.X < 0)
            {
                //内部カウンタにクリア指定
                if (_selectedStars > 0)
                {
                    // A drag past the left edge clears the preview, and Invalidate is called only
                    // when the count actually changes.
                    _selectedStars = 0;
                    this.Invalidate();
                }
            }
            else
            {
                //内部カウンタに大きさを指定

                for (int i = 0; i < _spacies.Length; i++)
                {
                    // A point inside no slot, such as beyond the right end or above or below the
                    // row, leaves the preview unchanged.
                    if (_spacies[i].Contains(clickPoint))
                    {
                        // With the clear button, slot 0 means zero stars and slot i means i stars;
                        // without it, slot i means i + 1 stars.
                        if (_drawClearButton && i == 0)
                        {
                            _selectedStars = 0;
                        }
                        else
                        {
                                if (_drawClearButton != true)
                                {
                                    _selectedStars = i + 1;
                                }
                                else
                                {
                                    _selectedStars = i;
                                }
                        }

                        this.Invalidate();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 選択している星数を最終決定
        /// </summary>
        private void FixSelectedStars()
        {
            // Equals(...).Equals(false) is true when the preview differs from the committed count.
            if (_selectedStars.Equals(this._fixSelectedStars).Equals(false))
            {
                this._fixSelectedStars = _selectedStars;
                //値が変わっていれば、変更通知する
                if (OnSelectedChanged != null)
                {
                    OnSelectedChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// マウス左ボタンクリック時処理
        /// </summary>
        /// <param name="e">マウスイベント引数</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button updates the preview; other buttons still reach the base
            // handler.
            if (e.Button.Equals(System.Windows.Forms.MouseButtons.Left))
            {
                UpdateSelectedStar(e.Location);
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// マウス移動時処理
        /// </summary>
        /// <param name="e">マウスイベント引数</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {

            // Button holds the buttons pressed during a move, so the preview follows the pointer
            // only while the left button alone is held.
            if (e.Button.Equals(System.Windows.Forms.MouseButtons.Left))
            {
                UpdateSelectedStar(e.Location);
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// マウス左リリース時処理
        /// </summary>
        /// <param name="e">マウスイベント引数</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button.Equals(System.Windows.Forms.MouseButtons.Left))
            {
                // Releasing the left button commits whatever the preview shows at that moment.
                FixSelectedStars();
            }

            base.OnMouseUp(e);
        }

        /// <summary>
        /// サイズが変更されたときの処理を行います。
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Slots are rebuilt before the base call, so the ResizeRedraw repaint and any
            // SizeChanged handlers use the new layout.
            setSpacies();

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// 描画領域の計算を行います
        /// </summary>
        private void setSpacies()
        {
            // Worked case: at 120 by 18 with 5 stars and the clear button there are 6 slots. baseX
            // is 118 and 118 / 6 = 19 by integer division, so the slots start at x = 1, 20, 39,
            // 58, 77 and 96, each 19 wide and 16 high from y = 1, and the width past x = 115 is
            // left uncovered.
            int length = _numberOfStars;
            if (_drawClearButton)
            {
                length++;
            }
            _spacies = new Rectangle[length];

            int baseX = this.Width - 2;
            for (int i = 0; i < length; i++)
            {
                _spacies[i].Y = 1;
                _spacies[i].Height = this.Height - 2;
                _spacies[i].X = baseX / length * i + 1;
                _spacies[i].Width = baseX / length;
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        #endregion

    }
}

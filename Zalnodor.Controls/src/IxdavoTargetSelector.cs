/*
 * Draws a vertical, scrollable list of target entries, each an icon above a centred name, between
 * an up button at the top and a down button at the bottom, and lets the user pick one of them.
 * Public methods add, complete, rename, select and remove entries; each keeps _tagetDeviceList,
 * _selectedIndex, _displayTopIndex and _maxIndex in step, then refreshes the button states and
 * repaints. A mouse-down scrolls one row or selects the row under the pointer, and a selection is
 * reported through OnTargetSelectedChanged, whose handler can refuse a mouse selection by setting
 * Cancel. A 20 ms timer runs while the pointer is inside and raises OnTargetDeviceToolTip once the
 * pointer rests on an entry. During drag-over the entry under the pointer is painted with a red
 * name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalnodor.Win32;
using Zalnodor.Utility;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Zalnodor.Controls
{
    /// <summary>
    /// 汎用メディア(ディスク、外部メディア)のターゲットセレクタ
    /// </summary>
    public class IxdavoTargetSelector : System.Windows.Forms.Control
    {
        #region 内部定義

        /// <summary>
        /// ターゲットセレクタコンテキストメニューディスプレイ状態
        /// </summary>
        private enum TargerSelectorContextMenuState
        {
            None = 0,
            OnlyCDR,
            All
        }

        #endregion

        #region イベントデリゲート定義

        /// <summary>
        /// ターゲットデバイスセレクターのカスタムホバリングツールチップイベントハンドラデリゲート
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="e">イベント引数</param>
        public delegate void TargerDeviceHoverToolTipEventHandler(object sender, TargerDeviceHoverToolTipEvent e);

        /// <summary>
        /// ターゲットリスト更新イベントデリゲート
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="updateInfo"></param>
        public delegate void TargetDeviceListUpdateEventHandler(object sender, TargetDeviceListUpdateEvent updateInfo);

        /// <summary>
        /// ターゲット選択変更イベントデリゲート
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="selectedChnaged">ターゲット選択変更通知情報</param>
        public delegate void TargetDeivceSelectedChangedEventHandler(object sender, TargetSelectedChagedEvent selectedChnaged);

        /// <summary>
        /// ターゲット削除リクエストイベントハンドラデリゲート
        /// </summary>
        /// <param name="sender">イベント発信者</param>
        /// <param name="remove">ターゲット削除リクエスト情報</param>
        public delegate void TargetInfoRemoveEventhandler(object sender, TargetInfoRemoveEvent remove);

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// Raised with status Added by AddTargetDeviceInfo and with status Deleted by
        /// RemoveDeviceInfo. In both cases the list has already been changed when the handler runs,
        /// but in AddTargetDeviceInfo _maxIndex and the selection are not yet updated.
        /// </summary>
        public event TargetDeviceListUpdateEventHandler OnUpdateTargetDeviceList;

        /// <summary>
        /// Raised by SelectedTargetEventExecute and by RemoveDeviceInfo. For mouse selections, a
        /// handler that sets Cancel on the event argument keeps the previous _selectedIndex.
        /// </summary>
        public event TargetDeivceSelectedChangedEventHandler OnTargetSelectedChanged;

        /// <summary>
        /// Raised by targetSelectorContextMenu_DeviceInfo_Click with EventArgs.Empty, so a
        /// subscriber reads the current entry from the control itself, for example through
        /// SelectedTargetDeviceId.
        /// </summary>
        public event EventHandler OnContextMenuSelectedDeviceInfoMenu;

        /// <summary>
        /// Raised by targetSelectorContextMenu_Delete_Click with the name and GUID string of the
        /// selected entry. That click handler does not change the list itself; entries leave the
        /// list through RemoveTargetDeviceInfo or RemoveUnresisteredTargetDeviceInfo.
        /// </summary>
        public event TargetInfoRemoveEventhandler OnContextMenuSelectedDeleteMenu;

        /// <summary>
        /// Raised by targetSelectorContextMenu_CreateCdrFolder_Click with EventArgs.Empty; it
        /// carries no entry data.
        /// </summary>
        public event EventHandler OnContextMenuSelectedCreateCdrMenu;
        
        /// <summary>
        /// Raised by TargetDeviceToolTipExecute with the hovered entry's name. This happens only
        /// while _enableToolTip is set, which is between MouseEnter and MouseLeave.
        /// </summary>
        public event TargerDeviceHoverToolTipEventHandler OnTargetDeviceToolTip;

        #endregion

        #region デザイナー生成変数宣言域

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Ticks every 20 ms, as set in InitializeComponent. It is started in the MouseEnter
        /// handler and stopped in the MouseLeave handler, and each tick advances _timeCounter in
        /// timerHover_Tick.
        /// </summary>
        private Timer timerHover;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // timerHover was created with this.components as its container, so disposing the
            // container here also disposes the timer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerHover = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerHover
            // 
            this.timerHover.Interval = 20;
            this.timerHover.Tick += new System.EventHandler(this.timerHover_Tick);
            // 
            // IxdavoTargetSelector
            // 
            this.MouseLeave += new System.EventHandler(this.IxdavoTargetSelector_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.IxdavoTargetSelector_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.IxdavoTargetSelector_MouseUp);
            this.MouseEnter += new System.EventHandler(this.IxdavoTargetSelector_MouseEnter);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region メンバー変数

        /// <summary>
        /// リストアップボタンエリア
        /// </summary>
        private Rectangle _upButtonRect = Rectangle.Empty;

        /// <summary>
        /// リストダウンボタンエリア
        /// </summary>
        private Rectangle _downButtonRect = Rectangle.Empty;

        /// <summary>
        /// ターゲットアイテムエリア
        /// </summary>
        private Rectangle _targetInfoRect = Rectangle.Empty;

        /// <summary>
        /// アップ/ダウンボタンの高さ
        /// </summary>
        private int _buttonHight = 20;

        /// <summary>
        /// アップ/ダウンボタンの幅
        /// </summary>
        private int _buttonWidth = 20;

        /// <summary>
        /// リストアップボタン用通常画像
        /// </summary>
        private Image _buttonUpNormalImage;

        /// <summary>
        /// リストアップボタン用押下画像
        /// </summary>
        private Image _buttonUpPressedImage;

        /// <summary>
        /// リストアップボタン用ホバリング画像
        /// </summary>
        private Image _buttonUpHoverImage;

        /// <summary>
        /// リストアップボタン用非表示画像
        /// </summary>
        private Image _buttonUpInactiveImage;

        /// <summary>
        /// リストダウンボタン用通常画像
        /// </summary>
        private Image _buttonDownNormalImage;

        /// <summary>
        /// リストダウンボタン用押下画像
        /// </summary>
        private Image _buttonDownPressedImage;

        /// <summary>
        /// リストダウンボタン用ホバリング画像
        /// </summary>
        private Image _buttonDownHoverImage;

        /// <summary>
        /// リストダウンボタン用非表示画像
        /// </summary>
        private Image _buttonDownInactiveImage;

        /// <summary>
        /// 選択中項目表示用タブイメージ
        /// </summary>
        private Image _selectedTabImage;

        /// <summary>
        /// ターゲットアイコンイメージの最小サイズ
        /// </summary>
        private int _iconImageMin = 12;

        /// <summary>
        /// ターゲットアイコンイメージの最大サイズ
        /// </summary>
        private int _iconImageMax = 48;

        /// <summary>
        /// ターゲットアイコンイメージサイズ（正方形限定で設定する）
        /// </summary>
        private Size _iconImageSize = new Size(32, 32);

        /// <summary>
        /// ドライブ内項目の最大アイテム数
        /// </summary>
        private int _maxIndex;

        /// <summary>
        /// ターゲットのリスト表示開始オフセット
        /// </summary>
        private int _displayTopIndex;

        /// <summary>
        /// 現在選択状態中のターゲットインデックス
        /// </summary>
        private int _selectedIndex = -1;

        /// <summary>
        /// リストアップボタン押下中状態
        /// </summary>
        private bool _upButtonPressed;

        /// <summary>
        /// リストアップボタンをマウスがホバリング中かどうか
        /// </summary>
        private bool _upButtonHovering;

        /// <summary>
        /// リストアップボタン無効状態かどうか
        /// </summary>
        private bool _upButtonInactive;

        /// <summary>
        /// リストダウンボタン押下中状態
        /// </summary>
        private bool _downButtonPressed;

        /// <summary>
        /// リストダウンボタンをマウスがホバリング中かどうか
        /// </summary>
        private bool _downButtonHovering;

        /// <summary>
        /// リストダウンボタン無効状態かどうか
        /// </summary>
        private bool _downButtonInactive;

        /// <summary>
        /// ターゲットアイテム（アイコン＋テキスト）一件の割り当て高さ
        /// </summary>
        private int _targetInfoDisplayHight = 60;

        /// <summary>
        /// 接続済みターゲットデバイスリスト格納域
        /// </summary>
        List<TargetDeviceListInfo> _tagetDeviceList = new List<TargetDeviceListInfo>();

        /// <summary>
        /// ボタンエリアも含めた背景グラデーション開始色
        /// </summary>
        private Color _backColorStart = Color.White;

        /// <summary>
        /// ボタンエリアも含めた背景グラデーション中間色
        /// </summary>
        private Color _backColorMid = Color.SteelBlue;

        /// <summary>
        /// ボタンエリアも含めた背景グラデーション終了色
        /// </summary>
        private Color _backColorEnd = Color.Black;

        /// <summary>
        /// ボタンエリアも含めた背景グラデーション方向
        /// </summary>
        private LinearGradientMode _backColorGradientMode;

        /// <summary>
        /// ボタンエリアも含めた背景グラデーション中間位置
        /// </summary>
        private float _blendPosition = 0.5F;

        /// <summary>
        /// ホバリング判定用タイマーカウンタ
        /// </summary>
        private int _timeCounter = 0;

        /// <summary>
        /// ホバリング中のデバイスターゲットインデックス
        /// </summary>
        private int _selectedDeviceIndex = -1;

        /// <summary>
        /// カスタムホバリング用ツールチップ使用可能状態
        /// </summary>
        private bool _enableToolTip;

        /// <summary>
        /// マウスポインタ位置確認用変数
        /// </summary>
        private Point mousePoint = Point.Empty;

        /// <summary>
        /// デバイスターゲットセレクタがドラッギング中かどうか
        /// </summary>
        private bool _dragging;

        /// <summary>
        /// ドラッグしたアイテムの上にマウスがあるときの当該インデックス
        /// </summary>
        private int _hotTargetIndex = -1;

        #endregion

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IxdavoTargetSelector()
        {
            // Must run first: it creates timerHover and wires the mouse handlers that the hover
            // and button-state logic depend on.
            InitializeComponent();

            // OnPaint draws everything itself, and the whole control is invalidated on every mouse
            // move, so double buffering with painting confined to WM_PAINT keeps repaints from
            // flickering. ResizeRedraw repaints fully on resize because every layout rectangle
            // depends on Width and Height.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // アップ/ダウンボタンの有効状態を設定する
            UpdateButtonEnabled();
        }

        #endregion

        #region オーバーライド

        /// <summary>
        /// OnPaint
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // リストアップボタン表示
            DrawUpButton(pe.Graphics);

            // リストダウン表示
            DrawDownButton(pe.Graphics);

            // ターゲットアイテム表示
            DrawTargetItem(pe.Graphics);
        }

        /// <summary>
        /// OnResizeイベントハンドラ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // ボタン表示エリアを再計算
            int buttonX = (Width >> 1) - (ButtonWidth >> 1);

            // Centres the buttons horizontally. For example, Width 100 and ButtonWidth 20 give 50
            // - 10 = 40. A control narrower than the button would give a negative x, so it is
            // pinned to 0.
            if (buttonX < 0)
            {
                buttonX = 0;
            }

            // The up button sits at the very top and the down button sits flush with the bottom
            // edge. The item area starts 2 px below the up button and leaves another 2 px above
            // the down button. For example, Height 300 with 20 px buttons gives an item area from
            // y 22 with height 300 - 44 = 256.
            _upButtonRect = new Rectangle(buttonX, 0, ButtonWidth, ButtonHight);
            _downButtonRect = new Rectangle(buttonX, Height - ButtonHight, ButtonWidth, ButtonHight);
            _targetInfoRect = new Rectangle(0, _upButtonRect.Bottom + 2, Width, Height - (_upButtonRect.Height + _downButtonRect.Height + 4));

            // When the control grows, the visible window can reach past the last entry; this pulls
            // the first visible row back by one. For example, with 5 entries (_maxIndex 4), top 2,
            // and room for 4 rows, 2 + 4 = 6 > 5, so top becomes 1. It moves one row per resize
            // event, so a large jump in size can leave blank rows at the bottom.
            if (_tagetDeviceList.Count > 0 && _displayTopIndex + GetDisplayItemCount() > _maxIndex + 1 && _displayTopIndex > 0)
            {
                _displayTopIndex--;
            }

            // アップ/ダウンボタンの有効状態を設定する
            UpdateButtonEnabled();

            // マウスホバリング状態をリセットする
            ResetMouseHover();

            // ベースクラスOnResize呼び出し
            base.OnResize(e);
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// マウス位置の当たり判定テストを行い選択アイテムのインデックスを返す
        /// </summary>
        /// <param name="x">マウスX座標</param>
        /// <param name="y">マウスY座標</param>
        /// <returns>当たりの場合は対象アイテムのインデックスを返す、外れの場合は-1</returns>
        public int HitTestTarget(int x, int y)
        {
            int targetIndex = -1;

            // マウス位置を表す矩形を計算
            Point mousePoint = new Point(x, y);

            if (_targetInfoRect.Contains(mousePoint))
            {
                // Converts the y offset inside the item area to a visible row by integer division.
                // For example, y = 22 + 130 with 60 px rows gives row 130 / 60 = 2.
                int selectIndex = (mousePoint.Y - _targetInfoRect.Top) / _targetInfoDisplayHight;
                int showCount = GetDisplayItemCount();

                // Caps the row count at the list length, so a click in the empty rows below a
                // short list matches nothing.
                if (showCount > _tagetDeviceList.Count)
                {
                    showCount = _tagetDeviceList.Count;
                }

                if (selectIndex < showCount)
                {
                    int itemIndex = _displayTopIndex + selectIndex;

                    // A second guard for when the list is scrolled so far that a visible row maps
                    // past the end of the list.
                    if (itemIndex < _tagetDeviceList.Count)
                    {
                        targetIndex = itemIndex;
                    }
                }
            }

            // Returns -1 for points outside the item area, over the buttons or gaps, or on rows
            // without an entry. OnDragOver relies on -1 to clear the drag highlight.
            return targetIndex;
        }

        /// <summary>
        /// リストアップ用通常画像を描画
        /// </summary>
        /// <param name="g"></param>
        void DrawUpButton(Graphics g)
        {
            // The image is chosen by priority: inactive first, then pressed, then hover, then
            // normal. So a disabled button shows its inactive image even while it is pressed. If
            // the chosen image property is null, nothing is drawn for the button.
            Image displayImage = null;

            // 表示画像作成
            if (_upButtonInactive)
            {
                displayImage = ButtonUpInactiveImage;
            }
            else
            {
                if (_upButtonPressed)
                {
                    displayImage = ButtonUpPressed;
                }
                else if (_upButtonHovering)
                {
                    displayImage = ButtonUpHoverImage;
                }
                else if (_upButtonInactive)
                {
                    displayImage = ButtonUpInactiveImage;
                }
                else
                {
                    displayImage = ButtonUpNormal;
                }
            }

            // 画像描画
            if (displayImage != null)
            {
                // The image is stretched to _upButtonRect, so its size comes from ButtonWidth and
                // ButtonHight as of the last OnResize, not from the image.
                g.DrawImage(displayImage, _upButtonRect);
            }
        }

        /// <summary>
        /// リストダウン用通常画像を描画
        /// </summary>
        /// <param name="g"></param>
        void DrawDownButton(Graphics g)
        {
            // Uses the same priority as DrawUpButton (inactive, pressed, hover, normal), but with
            // the down-button flags and images.
            Image displayImage = null;

            // 表示画像作成
            if (_downButtonInactive)
            {
                displayImage = ButtonDownInactiveImage;
            }
            else
            {
                if (_downButtonPressed)
                {
                    displayImage = ButtonDownPressed;
                }
                else if (_downButtonHovering)
                {
                    displayImage = ButtonDownHoverImage;
                }
                else if (_downButtonInactive)
                {
                    displayImage = ButtonDownInactiveImage;
                }
                else
                {
                    displayImage = ButtonDownNormal;
                }
            }

            // 画像描画
            if (displayImage != null)
            {
                // The image is stretched into _downButtonRect, which OnResize anchors to the
                // bottom edge.
                g.DrawImage(displayImage, _downButtonRect);
            }
        }

        /// <summary>
        /// 背景描画
        /// </summary>
        /// <param name="g"></param>
        void DrawBackground(Graphics g)
        {
            // Fills a band 250 px wide and as tall as the control with a horizontal gradient from
            // SteelBlue to White. It uses fixed colours and width rather than Width or the
            // BackColorStart, BackColorMid and BackColorEnd properties.
            Rectangle wrapRect = new Rectangle(0, 0, Width, Height);
            Rectangle backRect = new Rectangle(0, 0, 250, Height);

            using (LinearGradientBrush gb = new LinearGradientBrush(backRect,Color.SteelBlue,Color.White, LinearGradientMode.Horizontal))
            {
                g.FillRectangle(gb, backRect);
            }
        }

        /// <summary>
        /// ターゲットアイテム/アイコンを描画
        /// </summary>
        /// <param name="g">Graphics描画オブジェクト</param>
        void DrawTargetItem(Graphics g)
        {
            // Draws entries starting at _displayTopIndex into consecutive row slots. For example,
            // with top 3, 4 visible rows and 6 entries, entries 3, 4 and 5 go into slots 0 to 2,
            // and slot 3 stays empty because 3 + 3 = 6 is not less than 6.
            int listCount = _tagetDeviceList.Count;
            int displayItemCount = 0;

            if (listCount > 0)
            {
                displayItemCount = GetDisplayItemCount();

                // The loop runs over the list length but stops at the visible row count, so at
                // most min(listCount, displayItemCount) slots are drawn.
                for (int index = 0; index < listCount; index++)
                {
                    if (index >= displayItemCount)
                    {
                        break;
                    }

                    if (_displayTopIndex + index < _tagetDeviceList.Count)
                    {
                        // The slot number fixes the y position, and the list index picks the data
                        // and decides whether the selection tab and drag highlight apply.
                        DrawTargetIcon(g, index, _displayTopIndex + index);
                    }
                }
            }
        }

        /// <summary>
        /// ターゲットアイコンを描画
        /// </summary>
        /// <param name="g">Graphics描画オブジェクト</param>
        /// <param name="displayIndex">0から始まる表示インデックス</param>
        /// <param name="index">描画オブジェクトのインデックス</param>
        void DrawTargetIcon(Graphics g, int displayIndex, int index)
        {
            // Callers pass index = _displayTopIndex + displayIndex with a non-negative top, so
            // this only throws if that pairing is broken.
            if (displayIndex > index)
            {
                throw new ArgumentOutOfRangeException("displayIndex is too big.");
            }

            // The row's y starts at the item area top plus one 60 px slot per display index. The
            // icon is centred horizontally using TargetIconSize.
            int top = 0;
            int left = 0;

            // 表示スタートとなるY座標
            top = _targetInfoRect.Top + (_targetInfoDisplayHight * displayIndex);

            // 表示スタートとなるx座標
            left = (Width >> 1) - (TargetIconSize.Width >> 1);

            // 選択中タブの描画
            if (_selectedIndex.Equals(index) && _tagetDeviceList[_selectedIndex]._initialized.Equals(true))
            {
                // 選択中タブの矩形
                Rectangle selectRect = new Rectangle(2, top, Width, _targetInfoDisplayHight);

                // 選択中タブを描画
                if (_selectedTabImage != null)
                {
                    // The selection tab is stretched across the row from x 2 over a full row
                    // height. It is drawn only for the selected entry and only when that entry is
                    // initialized, so an uninitialized selected entry shows no tab.
                    g.DrawImage(_selectedTabImage, selectRect);
                }
            }

            // 順番は大事
            top += 5;

            // アイコンを描画
            Rectangle imageRect = new Rectangle(left + 3, top, TargetIconSize.Width, TargetIconSize.Height);
            // The icon box starts 5 px below the row top and is shifted 3 px right of centre, with
            // the size given by TargetIconSize. If the entry has no icon, only the name is drawn.
            Image displayImage = _tagetDeviceList[index]._iconImage;

            if (displayImage != null)
            {
                Rectangle drawRect = Rectangle.Empty;

                // Non-square images are fitted by scaling the longer side to the box and centring
                // the shorter side. For example, a 64x32 image in a 32x32 box gives p = 0.5 and
                // height 16, drawn 16 - 8 = 8 px below the box top. A 20x40 image gives p = 0.8
                // and width 16, drawn 8 px right of the box left.
                if (displayImage.Width != displayImage.Height)
                {
                    int imageCenterX = imageRect.Width / 2;
                    int imageCenterY = imageRect.Height / 2;

                    if (displayImage.Width > displayImage.Height)
                    {
                        float p = (float)imageRect.Width / (float)displayImage.Width;
                        int drawHeight = (int)(displayImage.Height * p);

                        drawRect = new Rectangle(imageRect.X, imageRect.Y + imageCenterY - drawHeight / 2, imageRect.Width, drawHeight);
                    }
                    else
                    {
                        float p = (float)imageRect.Height / (float)displayImage.Height;
                        int drawWidth = (int)(displayImage.Width * p);

                        drawRect = new Rectangle(imageRect.X + imageCenterX - drawWidth / 2, imageRect.Y, drawWidth, imageRect.Height);
                    }
                }
                else
                {
                    // Square images are stretched straight to the box, whatever their pixel size.
                    drawRect = imageRect;
                }

                g.DrawImage(displayImage, drawRect);
            }

            // デバイスターゲット名を描画
            string itemText = _tagetDeviceList[index]._targetText;

            // The name is drawn on one line, centred, and trimmed with an ellipsis when too long.
            // It goes in a strip starting 2 px below the icon, running from x 5 across Width - 6.
            if (itemText != null)
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;

                // The strip height comes from the control's Font plus 4 px, while the text below
                // is drawn in an 8-point font of the same family. A large Font therefore gives a
                // taller strip, not larger text.
                Rectangle travelRect = new Rectangle(5, imageRect.Bottom + 2, Width - 6, Convert.ToInt32(this.Font.GetHeight(g)) + 4);

                // ドラッグアンドドロップ中の場合は専用描画をおこなう
                if (_dragging && _hotTargetIndex == index)
                {
                    // During drag-over, the entry under the pointer (_hotTargetIndex, set by
                    // OnDragOver) has its name drawn in red. All other names are black when the
                    // control is enabled and gray when it is disabled.
                    using (Font f = new Font(Font.FontFamily, 8F))
                    {
                        g.DrawString(itemText, f, Brushes.Red, travelRect, stringFormat);
                    }
                }
                else
                {
                    Brush displayBrush = null;

                    if (Enabled)
                    {
                        displayBrush = Brushes.Black;
                    }
                    else
                    {
                        displayBrush = Brushes.Gray;
                    }

                    using (Font f = new Font(Font.FontFamily, 8F))
                    {
                        g.DrawString(itemText, f, displayBrush, travelRect, stringFormat);
                    }
                }
            }
        }

        /// <summary>
        /// ターゲットアイコンImageを取得する
        /// </summary>
        /// <param name="index">項目インデックス</param>
        /// <returns>成功時はターゲットアイコンImageを返す、失敗時はnullを返す</returns>
        Image GetTargetIcon(int index)
        {
            // Returns null when the list is empty; otherwise it returns the stored icon for the
            // index, which may itself be null.
            Image targetIcon = null;

            if (_tagetDeviceList.Count > 0)
            {
                if (_tagetDeviceList.Count < index)
                {
                    throw new ArgumentOutOfRangeException("index is too big.");
                }

                targetIcon = _tagetDeviceList[index]._iconImage;
            }

            return targetIcon;
        }

        /// <summary>
        /// ターゲット表示アイテム数を取得
        /// </summary>
        /// <returns>表示アイテム数</returns>
        int GetDisplayItemCount()
        {
            // Subtracts both buttons and the two 2 px gaps from Height, then integer-divides by
            // the 60 px row height. For example, Height 300 with 20 px buttons gives 256 / 60 = 4
            // rows. The result matches the item area height computed in OnResize, but reads
            // ButtonHight directly. It is 0 when less than one row fits, and negative when the
            // buttons together are taller than the control.
            int dispHight = (Height - ((ButtonHight << 1) + 4));
            int result = dispHight / _targetInfoDisplayHight;

            return result;
        }

        /// <summary>
        /// アップ/ダウンボタンの有効状態を設定する
        /// </summary>
        private void UpdateButtonEnabled()
        {
            // Called after every change to the list or to _displayTopIndex, so the inactive images
            // follow the scroll position. Each call also invalidates the control through
            // ButtonUpEnable and ButtonDownEnable.
            ButtonUpEnable(IsUpButtonEnabled());
            ButtonDownEnable(IsDownButtonEnabled());
        }

        /// <summary>
        /// リストアップボタンが有効かどうかを判定する
        /// </summary>
        /// <returns>有効ならtrue、無効ならfalseを返す</returns>
        private bool IsUpButtonEnabled()
        {
            // Up is enabled only when there are entries and the list is scrolled, meaning
            // _displayTopIndex is above 0 and at least one entry lies above the window.
            bool retVal = false;

            if (_tagetDeviceList.Count.Equals(0))
            {
                retVal = false;
            }
            else if (_tagetDeviceList.Count > 0)
            {
                if (_displayTopIndex.Equals(0))
                {
                    retVal = false;
                }
                else
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// リストダウンボタンが有効かどうかを判定する
        /// </summary>
        /// <returns>有効ならtrue、無効ならfalseを返す</returns>
        private bool IsDownButtonEnabled()
        {
            // Down is enabled only when more entries exist than fit and at least one lies below
            // the window. For example, with 6 entries (_maxIndex 5) and 4 rows, top 0 gives 0 + 4
            // <= 5, so it is enabled; top 2 gives 6 <= 5, so it is disabled.
            bool retVal = false;
            int displayItemCount = GetDisplayItemCount();

            if (_tagetDeviceList.Count.Equals(0))
            {
                retVal = false;
            }
            else if (_tagetDeviceList.Count > 0)
            {
                if (_tagetDeviceList.Count <= displayItemCount)
                {
                    retVal = false;
                }
                else if (_displayTopIndex + displayItemCount <= _maxIndex)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// OnMouseDownイベントハンドラ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Point mousePoint = new Point(e.X, e.Y);

            // Only the left and right buttons are handled. Other mouse buttons fall through to the
            // repaint and the base call.
            if (e.Button.Equals(MouseButtons.Left))
            {
                // リストアップボタン押下判定
                if (_upButtonRect.Contains(mousePoint))
                {
                    // アップボタン押下中フラグを設定
                    _upButtonPressed = true;

                    // リストアップ移動オフセットを変更
                    if (IsUpButtonEnabled())
                    {
                        // Each press scrolls exactly one row, and there is no repeat while the
                        // button is held. The enable check keeps _displayTopIndex from going below
                        // 0.
                        _displayTopIndex--;

                        UpdateButtonEnabled();
                    }
                }
                else if (_downButtonRect.Contains(mousePoint))
                {
                    // The pressed flag is set even when the button is disabled. The inactive image
                    // still wins in DrawDownButton, and MouseUp clears the flag.
                    _downButtonPressed = true;

                    int allItemCount = GetDisplayItemCount();

                    if (IsDownButtonEnabled())
                    {
                        // IsDownButtonEnabled guarantees that an entry exists below the window, so
                        // one more row of scroll still shows an entry in the last slot.
                        _displayTopIndex++;

                        UpdateButtonEnabled();
                    }
                }
                else if (_targetInfoRect.Contains(mousePoint))
                {
                    // Uses the same row arithmetic as HitTestTarget.
                    int mousedIndex = (mousePoint.Y - _targetInfoRect.Top) / _targetInfoDisplayHight;
                    int showCount = GetDisplayItemCount();

                    if (showCount > _tagetDeviceList.Count)
                    {
                        showCount = _tagetDeviceList.Count;
                    }

                    if (mousedIndex < showCount)
                    {
                        int itemIndex = _displayTopIndex + mousedIndex;

                        if (itemIndex < _tagetDeviceList.Count)
                        {
                            // The selection event fires before _selectedIndex changes. The index
                            // is taken only if SelectedTargetEventExecute returns true, which
                            // happens when there is no subscriber or when the handler leaves
                            // Cancel unset. Uninitialized entries can also be selected this way.
                            bool isSelected = SelectedTargetEventExecute(itemIndex);

                            if (isSelected.Equals(true))
                            {
                                _selectedIndex = itemIndex;
                            }
                        }
                    }
                }
            }
            else if (e.Button.Equals(MouseButtons.Right))
            {
                // ターゲットアイテムエリア上での右クリックの場合は選択状態を更新する
                if (_targetInfoRect.Contains(mousePoint))
                {
                    // A right-click selects the entry under the pointer the same way a left-click
                    // does, so handlers such as targetSelectorContextMenu_Delete_Click read the
                    // entry that was right-clicked through _selectedIndex.
                    int mousedIndex = (mousePoint.Y - _targetInfoRect.Top) / _targetInfoDisplayHight;
                    int showCount = GetDisplayItemCount();

                    if (showCount > _tagetDeviceList.Count)
                    {
                        showCount = _tagetDeviceList.Count;
                    }

                    if (mousedIndex < showCount)
                    {
                        int itemIndex = _displayTopIndex + mousedIndex;

                        if (itemIndex < _tagetDeviceList.Count)
                        {
                            bool isSelected = SelectedTargetEventExecute(itemIndex);

                            if (isSelected.Equals(true))
                            {
                                _selectedIndex = itemIndex;
                            }
                        }
                    }
                }
            }

            // Repaints after every mouse-down to show the pressed image, the new scroll position
            // or the new selection tab.
            Invalidate();

            // ベースクラスOnMouseDown呼び出し
            base.OnMouseDown(e);
        }

        #endregion

        #region パブリックプロパティ

        #region コントロール外観プロパティ

        /// <summary>
        /// リストアップ用通常時表示イメージを取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("リストアップ用の通常イメージを設定します。")]
        public Image ButtonUpNormal
        {
            // Like the other image properties, the setter only stores the reference and repaints;
            // the control does not copy or dispose the image.
            get { return _buttonUpNormalImage; }
            set
            {
                _buttonUpNormalImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// リストアップ用押下時表示イメージを取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("リストアップ用の押下イメージを設定します。")]
        public Image ButtonUpPressed
        {
            get { return _buttonUpPressedImage; }
            set
            {
                _buttonUpPressedImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// リストアップ用ホバリング時表示イメージを取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("リストアップ用のHoverイメージを設定します。")]
        public Image ButtonUpHoverImage
        {
            get { return _buttonUpHoverImage; }
            set
            {
                _buttonUpHoverImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// リストアップ用非表示時表示イメージを取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("リストアップ用のInactiveイメージを設定します。")]
        public Image ButtonUpInactiveImage
        {
            get { return _buttonUpInactiveImage; }
            set
            {
                _buttonUpInactiveImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// リストダウン用通常時表示イメージを取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("リストダウン用の通常イメージを設定します。")]
        public Image ButtonDownNormal
        {
            get { return _buttonDownNormalImage; }
            set
            {
                _buttonDownNormalImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// リストダウン用押下時表示イメージを取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("リストダウン用の押下イメージを設定します。")]
        public Image ButtonDownPressed
        {
            get { return _buttonDownPressedImage; }
            set
            {
                _buttonDownPressedImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// リストダウン用ホバリング時表示イメージを取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("リストダウン用のHoverイメージを設定します。")]
        public Image ButtonDownHoverImage
        {
            get { return _buttonDownHoverImage; }
            set
            {
                _buttonDownHoverImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// リストダウン用非表示イメージを取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("リストダウン用のInactiveイメージを設定します。")]
        public Image ButtonDownInactiveImage
        {
            get { return _buttonDownInactiveImage; }
            set
            {
                _buttonDownInactiveImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// ボタンの高さを取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("ボタンの高さを設定します。")]
        public int ButtonHight
        {
            get { return _buttonHight; }
            set
            {
                // Values of 12 or below become 12; for example, 5 gives 12. The button rectangles
                // are rebuilt only in OnResize, so a new height moves the buttons at the next
                // resize, while GetDisplayItemCount uses it at once.
                if (value > 12)
                {
                    _buttonHight = value;
                }
                else
                {
                    _buttonHight = 12;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// ボタンの幅を取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("ボタンの幅を設定します。")]
        public int ButtonWidth
        {
            get { return _buttonWidth; }
            set
            {
                // Values of 12 or below become 12. As with ButtonHight, the button rectangles pick
                // up the new width only at the next OnResize.
                if (value > 12)
                {
                    _buttonWidth = value;
                }
                else
                {
                    _buttonWidth = 12;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// 選択中タブ表示画像を取得/設定する
        /// </summary>
        [Category("ボタンイメージ"), Description("選択中を表すタブイメージを設定します。")]
        public Image SelectedTabImage
        {
            get { return _selectedTabImage; }
            set
            {
                // Drawn behind the selected, initialized entry by DrawTargetIcon. When null, the
                // selection is not shown at all.
                _selectedTabImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 背景グラデーション開始色を取得/設定する
        /// </summary>
        [Category("セレクタカラー"), Description("背景色のグラデーション開始色を設定します。")]
        public Color BackColorStart
        {
            get { return _backColorStart; }
            set
            {
                _backColorStart = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 背景グラデーション中間色を取得/設定する
        /// </summary>
        [Category("セレクタカラー"), Description("背景色のグラデーション中間色を設定します。")]
        public Color BackColorMid
        {
            get { return _backColorMid; }
            set
            {
                _backColorMid = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 背景グラデーション終了色を取得/設定する
        /// </summary>
        [Category("セレクタカラー"), Description("背景色のグラデーション終了色を設定します。")]
        public Color BackColorEnd
        {
            get { return _backColorEnd; }
            set
            {
                _backColorEnd = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 背景グラデーション方向を取得/設定する
        /// </summary>
        [Category("セレクタカラー"), Description("背景色のグラデーション方向を設定します。")]
        public LinearGradientMode BackColorGradientMode
        {
            get { return _backColorGradientMode; }
            set
            {
                _backColorGradientMode = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 背景グラデーションの中間ブレンド位置を取得/設定する
        /// </summary>
        [Category("セレクタカラー"), Description("背景色グラデーションの中間ブレンド位置を設定します。")]
        public float BlendPosition
        {
            get { return _blendPosition; }
            set
            {
                // Clamps to the range 0 to 1; for example, 1.5 gives 1 and -0.2 gives 0.
                if (value >= 1F)
                {
                    _blendPosition = 1F;
                }
                else if (value < 0F)
                {
                    _blendPosition = 0F;
                }
                else
                {
                    _blendPosition = value;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// コントロールデバイスセレクタアイコンサイズを取得/設定する
        /// </summary>
        [Category("ターゲットアイコン"), Description("ターゲットアイコンのサイズを設定します。")]
        public Size TargetIconSize
        {
            // Only Height is compared with the limits. A height below _iconImageMin gives 12x12, a
            // height above _iconImageMax gives 48x48, and any other value is stored as given,
            // including its width. The setter does not invalidate, so the new size shows at the
            // next paint.
            get { return _iconImageSize; }
            set
            {
                if (value.Equals(value.IsEmpty))
                {
                    _iconImageSize = new Size(_iconImageMin, _iconImageMin);
                    return;
                }

                if (value.Height < _iconImageMin || value.Height < _iconImageMin)
                {
                    _iconImageSize = new Size(_iconImageMin, _iconImageMin);
                    return;
                }

                if (value.Height > _iconImageMax || value.Height > _iconImageMax)
                {
                    _iconImageSize = new Size(_iconImageMax, _iconImageMax);
                    return;
                }

                _iconImageSize = value;
                return;
            }
        }

        #endregion

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// ターゲットデバイス情報を追加する
        /// </summary>
        /// <param name="driveLetter">ドライブレター</param>
        /// <param name="targetName">ターゲット名</param>
        /// <param name="iconImage">アイコンイメージ</param>
        /// <param name="targetGuid">ターゲットGUID</param>
        /// <param name="initialized">ターゲット初期化済み状態</param>
        public void AddTargetDeviceInfo(
            string driveLetter, 
            string targetName, 
            Image iconImage, 
            string targetGuid, 
            bool initialized)
        {
            // ドライブレターの重複チェック
            if (driveLetter != null)
            {
                // An entry whose drive letter is already listed is dropped silently, with no event
                // and no repaint. A null drive letter skips this check, so several entries may
                // have no letter.
                foreach (var item in _tagetDeviceList)
                {
                    if (item._driveLetter == driveLetter)
                    {
                        return;
                    }
                }
            }

            // New entries are appended at the end of the list, so the list keeps insertion order.
            TargetDeviceListInfo info = new TargetDeviceListInfo(driveLetter, targetName, iconImage, targetGuid, initialized);
            _tagetDeviceList.Add(info);

            // ハンドラが設定されている場合は項目追加を通知する
            if (OnUpdateTargetDeviceList != null)
            {
                TargetDeviceListUpdateEvent deviceListUpdateEvent 
                    = new TargetDeviceListUpdateEvent(targetName, targetGuid, TargetDeviceListUpdateStatus.Added);
                // The Added event carries the name and GUID string passed in. It fires before
                // _maxIndex and the selection are updated below.
                OnUpdateTargetDeviceList.Invoke(this, deviceListUpdateEvent);
            }

            // _maxIndex holds the last valid list index and is what IsDownButtonEnabled and
            // OnResize compare against.
            _maxIndex = _tagetDeviceList.Count - 1;

            // When nothing is selected, the first entry becomes selected. The selection event
            // fires only if that entry is already initialized, and its Cancel result is not
            // checked here, so _selectedIndex stays 0.
            if (_selectedIndex < 0)
            {
                _selectedIndex = 0;

                if (_tagetDeviceList[_selectedIndex]._initialized.Equals(true))
                {
                    SelectedTargetEventExecute(_selectedIndex);
                }
            }

            // アップ/ダウンボタンの有効状態を設定する
            UpdateButtonEnabled();

            // ターゲットアイテムを再描画
            Invalidate();
        }

        /// <summary>
        /// ターゲットデバイス情報を削除する
        /// </summary>
        /// <param name="targetGuid"></param>
        /// <param name="needNotify">ターゲット削除に伴うイベント通知が必要ならtrue、不要ならfalse</param>
        /// <returns>成功時はtrue、失敗時はfalseを返す</returns>
        public bool RemoveTargetDeviceInfo(string targetGuid, bool needNotify)
        {
            // 戻り値
            bool retVal = false;

            // The loop stops at the first entry whose GUID string equals targetGuid. The break is
            // needed because RemoveDeviceInfo removes from the list being enumerated, and
            // continuing the foreach would throw.
            foreach (TargetDeviceListInfo item in _tagetDeviceList)
            {
                if (item._targetGuid.Equals(targetGuid))
                {
                    RemoveDeviceInfo(item, needNotify);

                    retVal = true;

                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// 初期化前のターゲットデバイス情報を削除する
        /// </summary>
        /// <param name="driveLetter">ドライブレター</param>
        /// <returns>成功時はtrue、失敗時はfalseを返す</returns>
        public bool RemoveUnresisteredTargetDeviceInfo(string driveLetter)
        {
            // 戻り値
            bool retVal = false;

            // Uninitialized entries with this drive letter are removed, with a notified selection
            // change; only the first such entry is removed because of the break. Initialized
            // entries that still carry the letter, and come before that point, have their letter
            // cleared but stay listed.
            foreach (TargetDeviceListInfo item in _tagetDeviceList)
            {
                if (item._initialized.Equals(false))
                {
                    // The null check is required because uninitialized entries can be added
                    // without a drive letter.
                    if (item._driveLetter != null && item._driveLetter.Equals(driveLetter))
                    {
                        RemoveDeviceInfo(item, true);
                        retVal = true;

                        break;
                    }
                }
                else
                {
                    // Uses ==, so a null driveLetter argument matches initialized entries whose
                    // letter is already null, which leaves them unchanged.
                    if (item._driveLetter == driveLetter)
                    {
                        item._driveLetter = null;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// 指定のターゲットデバイス情報の登録を完了する
        /// </summary>
        /// <param name="targetGuid">ターゲットGUID</param>
        /// <param name="targetName">ターゲット名称</param>
        /// <param name="iconImage">ターゲットアイコンImage</param>
        /// <returns></returns>
        public bool InitializedTarget(string targetGuid, string targetId, string targetName, Image iconImage)
        {
            // 戻り値
            bool retVal = false;

            // 更新用ターゲット情報オブジェクト
            TargetDeviceListInfo newInfo = null;

            // 初期化待ちターゲット情報の一時保管リスト格納インデックス
            int target = 0;

            // 候補リストから当該GUIDのオブジェクトを選択
            foreach (TargetDeviceListInfo item in _tagetDeviceList)
            {
                // Finds the entry by its current GUID string and builds a replacement marked
                // initialized. The replacement keeps the old drive letter but stores targetId in
                // the GUID field; SelectedTargetDeviceId, SelectTarget, ChangeTargetInfo and
                // GetTargetIDByIndex later parse that field with Convert.ToUInt32, so targetId
                // must be a decimal number string.
                if (item._targetGuid.Equals(targetGuid))
                {
                    // 初期化完了後ターゲット情報オブジェクトを作成する
                    newInfo = new TargetDeviceListInfo(item._driveLetter, targetName, iconImage, targetId, true);

                    // Removing inside the foreach is only possible because the break follows
                    // immediately, before the enumerator advances.
                    _tagetDeviceList.Remove(item);

                    retVal = true;

                    break;
                }

                // Counts the position of the matching entry, so the Insert below puts the
                // replacement back at the same index. The list count is unchanged, so _maxIndex
                // stays valid.
                target++;
            }
            
            if (newInfo != null)
            {
                // If no entry matched, nothing changes and false is returned.
                _tagetDeviceList.Insert(target, newInfo);

                // The completed entry becomes selected and the event fires; its Cancel result is
                // not checked. The list is not scrolled to bring the entry into view.
                _selectedIndex = target;

                SelectedTargetEventExecute(_selectedIndex);
                
                // アップ/ダウンボタンの有効状態を設定する
                UpdateButtonEnabled();

                // ターゲットアイテムを再描画
                Invalidate();
            }

            return retVal;
        }

        /// <summary>
        /// ターゲットデバイス情報を削除する
        /// </summary>
        /// <param name="info"></param>
        private void RemoveDeviceInfo(TargetDeviceListInfo info, bool needNotify)
        {
            // A null entry is ignored with no event and no repaint.
            if (info == null)
            {
                return;
            }

            // The position is taken before removal so the selection can be adjusted afterwards.
            int removedIndex = _tagetDeviceList.IndexOf(info);
            _tagetDeviceList.Remove(info);

            // ハンドラが設定されている場合は項目削除を通知する
            if (OnUpdateTargetDeviceList != null)
            {
                TargetDeviceListUpdateEvent deviceListUpdateEvent
                    = new TargetDeviceListUpdateEvent(info._targetText, info._targetGuid, TargetDeviceListUpdateStatus.Deleted);
                OnUpdateTargetDeviceList.Invoke(this, deviceListUpdateEvent);
            }

            // Removing an entry above the selection shifts the selection down, so it still points
            // at the same entry; for example, selected 3, remove 1, and the selection becomes 2.
            // Removing the selected entry itself keeps the number, so it now points at the next
            // entry, or is clamped by UpdateSelectedIndex when the last entry was removed.
            if (removedIndex >= 0 && removedIndex < _selectedIndex)
            {
                _selectedIndex--;
            }

            // 選択状態を更新する
            int nextIndex = UpdateSelectedIndex();

            // ハンドラが設定されている場合は現在選択中インデックス変更を通知する
            if (needNotify && OnTargetSelectedChanged != null)
            {
                TargetSelectedChagedEvent selectedChangedEvent;

                // nextIndex is -1 when the list is now empty or no initialized entry exists at or
                // above the selection. In that case the event carries null fields and false.
                if (nextIndex >= 0)
                {
                    selectedChangedEvent = new TargetSelectedChagedEvent(
                        _tagetDeviceList[nextIndex]._driveLetter,
                        _tagetDeviceList[nextIndex]._targetText,
                        _tagetDeviceList[nextIndex]._targetGuid,
                        true);
                }
                else
                {
                    selectedChangedEvent = new TargetSelectedChagedEvent(null, null, null, false);
                }

                OnTargetSelectedChanged.Invoke(this, selectedChangedEvent);
            }

            // アップ/ダウンボタンの有効状態を設定する
            UpdateButtonEnabled();

            // ターゲットアイテムを再描画
            Invalidate();
        }

        /// <summary>
        /// 現在の選択インデックスを更新する
        /// </summary>
        /// <returns>成功時は最終的に採用された選択インデックスを返す、失敗時は-1を返す</returns>
        private int UpdateSelectedIndex()
        {
            // Clamps the selection to the new last index, then walks upward to the nearest
            // initialized entry. For example, with 4 entries and selection 5 it first becomes 3;
            // if entries 3 and 2 are uninitialized and 1 is initialized, the result is 1.
            int retVal = -1;

            if (_tagetDeviceList.Count > 0)
            {
                _maxIndex = _tagetDeviceList.Count - 1;

                if (_selectedIndex > _maxIndex)
                {
                    _selectedIndex = _maxIndex;
                }

                while (_tagetDeviceList[_selectedIndex]._initialized.Equals(false))
                {
                    if (_selectedIndex > 0)
                    {
                        _selectedIndex--;
                    }
                    else
                    {
                        // When no initialized entry exists at or above the selection, -1 is
                        // returned but _selectedIndex is left at 0, not -1.
                        return retVal;
                    }
                }

                retVal = _selectedIndex;
            }
            else
            {
                // With an empty list the selection is cleared to -1, so AddTargetDeviceInfo
                // selects the next entry added.
                _maxIndex = 0;
                _selectedIndex = -1;
            }

            return retVal;
        }

        /// <summary>
        /// アップボタンを有効化/無効化する
        /// </summary>
        /// <param name="enabled"></param>
        public void ButtonUpEnable(bool enabled)
        {
            // Public, but the next UpdateButtonEnabled call, after any scroll or list change,
            // recomputes and overwrites this state.
            if (enabled)
            {
                _upButtonInactive = false;
            }
            else
            {
                _upButtonInactive = true;
            }

            Invalidate();
        }

        /// <summary>
        /// ダウンボタンを有効化/無効化する
        /// </summary>
        /// <param name="enabled"></param>
        public void ButtonDownEnable(bool enabled)
        {
            // Like ButtonUpEnable, this state is overwritten by the next UpdateButtonEnabled call.
            if (enabled)
            {
                _downButtonInactive = false;
            }
            else
            {
                _downButtonInactive = true;
            }

            Invalidate();
        }

        /// <summary>
        /// 現在選択中のターゲットデバイスIDを取得する
        /// </summary>
        public uint SelectedTargetDeviceId
        {
            get
            {
                uint retVal = 0;

                // Returns 0 when the list is empty or the selected entry is uninitialized.
                // Otherwise the GUID string is parsed with Convert.ToUInt32, which throws
                // FormatException for a non-numeric string and OverflowException for values above
                // uint.MaxValue.
                if (_tagetDeviceList.Count > 0 && _tagetDeviceList[_selectedIndex]._initialized)
                {
                    retVal = Convert.ToUInt32(_tagetDeviceList[_selectedIndex]._targetGuid);
                }

                return retVal;
            }
        }

        /// <summary>
        /// 現在選択中のターゲットデバイスのアイコンImageを取得する
        /// </summary>
        public Image SelectedTargetDeviceIconImage
        {
            get
            {
                Image retVal = null;

                // Returns null under the same conditions as SelectedTargetDeviceId returns 0, and
                // also when the selected entry has no icon.
                if (_tagetDeviceList.Count > 0 && _tagetDeviceList[_selectedIndex]._initialized)
                {
                    retVal = _tagetDeviceList[_selectedIndex]._iconImage;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Sets a button's hover flag only when it is not pressed, so the pressed image is not
        /// replaced by the hover image. Both flags are cleared when the pointer is outside both
        /// buttons.
        /// </summary>
        private void IxdavoTargetSelector_MouseMove(object sender, MouseEventArgs e)
        {
            // どのエリアにマウスがあるかチェックする
            if (_upButtonRect.Contains(new Point(e.X, e.Y)))
            {
                // リストアップボタン押下中であれば、ホバリングフラグをOnにしない
                if (!_upButtonPressed)
                {
                    _upButtonHovering = true;
                }
            }
            else if (_downButtonRect.Contains(new Point(e.X, e.Y)))
            {
                if (!_downButtonPressed)
                {
                    _downButtonHovering = true;
                }
            }
            else
            {
                _upButtonHovering = false;
                _downButtonHovering = false;
            }

            // Invalidates on every mouse move, which is why the constructor turns on double
            // buffering.
            Invalidate();
        }

        private void IxdavoTargetSelector_MouseUp(object sender, MouseEventArgs e)
        {
            // Releases both pressed states wherever the button is let go, even outside the button
            // that was pressed.
            _upButtonPressed = false;
            _downButtonPressed = false;

            Invalidate();
        }

        private void IxdavoTargetSelector_MouseEnter(object sender, EventArgs e)
        {
            // The hover state is reset before the timer starts, so a position recorded during an
            // earlier visit does not count toward the delay.
            ResetMouseHover();
            _enableToolTip = true;
            timerHover.Start();
        }

        private void IxdavoTargetSelector_MouseLeave(object sender, EventArgs e)
        {
            // Clearing _enableToolTip makes TargetDeviceToolTipExecute do nothing and
            // EnableToolTip return false, even though _selectedDeviceIndex is kept until the next
            // reset.
            _enableToolTip = false;
            _upButtonHovering = false;
            _downButtonHovering = false;

            Invalidate();
            timerHover.Stop();
        }

        private bool SelectedTargetEventExecute(int selectedIndex)
        {
            // Returns true when there is no subscriber, so selection then always succeeds. With a
            // subscriber, it returns false for an index at or past the list end, or when the
            // handler sets Cancel on the event argument.
            bool retVal = true;

            // 現在選択中インデックス変更を通知する
            if (OnTargetSelectedChanged != null)
            {
                if (selectedIndex < _tagetDeviceList.Count)
                {
                    string drive = _tagetDeviceList[selectedIndex]._driveLetter;
                    string targetText = _tagetDeviceList[selectedIndex]._targetText;
                    string guid = _tagetDeviceList[selectedIndex]._targetGuid;
                    bool initialized = _tagetDeviceList[selectedIndex]._initialized;
                    // The event carries the entry's drive letter, name, GUID string and
                    // initialized flag, so a handler can refuse uninitialized entries.
                    TargetSelectedChagedEvent selectedChangedEvent = 
                        new TargetSelectedChagedEvent(drive, targetText, guid, initialized);

                    OnTargetSelectedChanged.Invoke(this, selectedChangedEvent);

                    if (selectedChangedEvent.Cancel.Equals(true))
                    {
                        retVal = false;
                    }
                }
                else
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        private void targetSelectorContextMenu_DeviceInfo_Click(object sender, EventArgs e)
        {
            if (OnContextMenuSelectedDeviceInfoMenu != null)
            {
                // The event is raised only if someone subscribed; no entry data is passed.
                OnContextMenuSelectedDeviceInfoMenu(this, EventArgs.Empty);
            }
        }

        private void targetSelectorContextMenu_Delete_Click(object sender, EventArgs e)
        {
            if (OnContextMenuSelectedDeleteMenu != null)
            {
                // 選択中アイテムのターゲット名とターゲットGUIDを取得する
                string targetText = _tagetDeviceList[_selectedIndex]._targetText;
                // Reads the selected entry directly, so _selectedIndex must point at a valid entry
                // when this menu item is clicked. A right-click over an entry in OnMouseDown makes
                // sure of that.
                string targetGuid = _tagetDeviceList[_selectedIndex]._targetGuid;

                // 削除リクエストイベントを飛ばす
                TargetInfoRemoveEvent removeEvent
                    = new TargetInfoRemoveEvent(targetText, targetGuid);
                OnContextMenuSelectedDeleteMenu(this, removeEvent);
            }
        }

        private void targetSelectorContextMenu_CreateCdrFolder_Click(object sender, EventArgs e)
        {
            if (OnContextMenuSelectedCreateCdrMenu != null)
            {
                // The event is raised only if someone subscribed; the handler receives no entry
                // data.
                OnContextMenuSelectedCreateCdrMenu(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The empty override keeps the base Control.OnMouseHover from running, so the MouseHover
        /// event is not raised. Hovering is detected by timerHover instead.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
        }

        /// <summary>
        /// マウスホバリング状態をリセットする
        /// </summary>
        private void ResetMouseHover()
        {
            // Clearing _selectedDeviceIndex lets the same entry raise the tooltip again. A counter
            // of 0 makes the next tick record a new reference position.
            _selectedDeviceIndex = -1;
            _timeCounter = 0;
            mousePoint = Point.Empty;
        }

        private void timerHover_Tick(object sender, EventArgs e)
        {
            // The first tick after a reset records the pointer position. Any later tick with a
            // different position resets the counter to 0, so the following tick records the new
            // position.
            _timeCounter++;

            // 現在のマウス位置をクライアント座標で取得する
            Point currentMousePoint = this.PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y));

            // 初回は現在のマウス位置を記録して終了
            if (_timeCounter.Equals(1))
            {
                // The reference position is kept in the field mousePoint, shared with
                // ResetMouseHover.
                mousePoint = currentMousePoint;
                return;
            }

            // 前回のマウスポインタ位置と違っていた場合はリセットする
            if (!mousePoint.Equals(currentMousePoint))
            {
                // Only the counter is reset here, not _selectedDeviceIndex, so moving within the
                // same entry and resting again does not repeat its tooltip.
                _timeCounter = 0;
                return;
            }

            // いよいよホバリングツールチップ表示制御に突入
            if (_timeCounter > 5 && _targetInfoRect.Contains(mousePoint))
            {
                // マウス位置がターゲットドライブのアイテム部なら表示インデックスを特定する
                int sourceIndex = (mousePoint.Y - _targetInfoRect.Top) / _targetInfoDisplayHight;
                // From the sixth tick onward with an unchanged position, about 100 ms at 20 ms per
                // tick, the pointer counts as resting. The row is then found with the same
                // arithmetic as HitTestTarget.
                int showCount = GetDisplayItemCount();

                if (showCount > _tagetDeviceList.Count)
                {
                    showCount = _tagetDeviceList.Count;
                }

                if (sourceIndex < showCount)
                {
                    int itemIndex = _displayTopIndex + sourceIndex;

                    if (itemIndex < _tagetDeviceList.Count)
                    {
                        // The tooltip fires once per entry. Later ticks over the same entry are
                        // skipped until the pointer rests on another entry or the state is reset.
                        if (!_selectedDeviceIndex.Equals(itemIndex))
                        {
                            _selectedDeviceIndex = itemIndex;

                            string displayText = null;

                            // If reading the name throws, the message is shown in a message box
                            // and the tooltip event still fires with a null name.
                            try
                            {
                                displayText = _tagetDeviceList[_selectedDeviceIndex]._targetText;
                            }
                            catch (Exception exception)
                            {
                                MessageBox.Show(exception.Message);
                            }

                            TargetDeviceToolTipExecute(displayText);
                        }
                    }
                    else
                    {
                        // Resting on a row slot past the end of the list resets the hover state,
                        // so a later rest on an entry fires its tooltip again.
                        ResetMouseHover();
                        return;
                    }
                }
                else
                {
                    // Resting below the last visible row also resets. Resting outside the item
                    // area, such as over a button, leaves the state as it is.
                    ResetMouseHover();
                }
            }
        }

        /// <summary>
        /// ターゲットデバイスのホバリングツールチップイベント実行
        /// </summary>
        /// <param name="targetName"></param>
        private void TargetDeviceToolTipExecute(string targetName)
        {
            // Does nothing while the pointer is outside the control or when nobody subscribed.
            if (_enableToolTip && OnTargetDeviceToolTip != null)
            {
                TargerDeviceHoverToolTipEvent targetToolTipEvent
                    = new TargerDeviceHoverToolTipEvent(targetName);

                OnTargetDeviceToolTip(this, targetToolTipEvent);
            }
        }

        /// <summary>
        /// カスタムホバリングツールチップ使用可能状態を返す
        /// </summary>
        /// <returns></returns>
        public bool EnableToolTip()
        {
            bool retVal = false;

            // True only while the pointer is inside the control and the hover timer has reported
            // an entry since the last reset.
            if (_enableToolTip && !_selectedDeviceIndex.Equals(-1))
            {
                retVal = true;
            }

            return retVal;
        }

        #region ドラッグアンドドロップ用処理

        /// <summary>
        /// 指定のターゲットを選択状態にする
        /// </summary>
        /// <param name="targetId"></param>
        /// <returns></returns>
        public bool SelectTarget(uint targetId, bool needEventNotify)
        {
            // 指定ターゲットのインデックスを求める
            int targetIndex = -1;
            // Finds the first initialized entry whose GUID string parses to targetId. Every
            // initialized entry checked before the match is parsed with Convert.ToUInt32, so a
            // non-numeric GUID on one of them throws.
            int base_i = 0;

            foreach (var item in _tagetDeviceList)
            {
                if (item._initialized && Convert.ToUInt32(item._targetGuid) == targetId)
                {
                    targetIndex = base_i;
                    break;
                }

                base_i++;
            }

            if (targetIndex >= 0)
            {
                // タブ再描画とドライブ変更イベント実行

                _selectedIndex = targetIndex;

                // Scrolls only as far as needed to show the selected entry.
                int displayItemCount = GetDisplayItemCount();

                // An entry above the window becomes the top row. An entry below it becomes the
                // bottom row: for example, with 4 rows, top 0 and selection 6, 0 + 4 <= 6, so top
                // becomes 6 - 3 = 3 and rows 3 to 6 are shown.
                if (_selectedIndex < _displayTopIndex)
                {
                    _displayTopIndex = _selectedIndex;
                }
                else if (_displayTopIndex + displayItemCount <= _selectedIndex)
                {
                    _displayTopIndex = _selectedIndex - (displayItemCount - 1);
                }

                Invalidate();

                // 必要に応じてイベントハンドラ実行
                if (needEventNotify)
                {
                    // With needEventNotify, the selection event fires after _selectedIndex has
                    // changed. A Cancel set by the handler is not checked, so the selection stays.
                    SelectedTargetEventExecute(_selectedIndex);
                }
                
                return true;
            }

            // Returns false, with no change and no repaint, when no initialized entry has this id.
            return false;
        }

        /// <summary>
        /// 指定のターゲットの名称とアイコンを変更する
        /// </summary>
        /// <param name="targetId"></param>
        /// <returns></returns>
        public bool ChangeTargetInfo(uint targetId, string newTargetName, Image newIcon)
        {
            bool retVal = false;

            // 指定ターゲットのリスト情報(構造体)を探す
            foreach (var item in _tagetDeviceList)
            {
                // Only initialized entries are matched, and only their GUID strings are parsed.
                if (!item._initialized)
                {
                    continue;
                }

                if (Convert.ToUInt32(item._targetGuid) == targetId)
                {
                    // Changes the entry in place, so its position, selection and GUID are kept. No
                    // OnUpdateTargetDeviceList event is raised.
                    item._targetText = newTargetName;
                    item._iconImage = newIcon;

                    retVal = true;
                    break;
                }
            }

            if (retVal)
            {
                Invalidate();
            }

            return retVal;
        }

        /// <summary>
        /// リストインデックスからターゲットデバイスのIDを求める
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public uint GetTargetIDByIndex(int index)
        {
            uint retVal = 0;

            // Returns 0 when the index is past the end or the entry is uninitialized, the same
            // value SelectedTargetDeviceId uses for no selection.
            if (index < _tagetDeviceList.Count)
            {
                if (_tagetDeviceList[index]._initialized)
                {
                    retVal = Convert.ToUInt32(_tagetDeviceList[index]._targetGuid);
                }
            }

            return retVal;
        }

        /// <summary>
        /// OnDragOver
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // The previous hot index is kept so the control repaints only when the entry under the
            // pointer changes, not on every drag-over message.
            int myHotTargetIndex = _hotTargetIndex;

            // Drag event coordinates are in screen space and must be converted before hit testing
            // against the client-space rectangles.
            Point actualClientPoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));

            int indexFromHitTest = HitTestTarget(actualClientPoint.X, actualClientPoint.Y);

            // Over an entry, that entry's name is shown in red. Anywhere else, such as a button, a
            // gap or an empty row, the highlight is cleared.
            if (indexFromHitTest >= 0)
            {
                _hotTargetIndex = indexFromHitTest;
                _dragging = true;
            }
            else
            {
                _dragging = false;
                _hotTargetIndex = -1;
            }

            if (myHotTargetIndex != _hotTargetIndex)
            {
                this.Invalidate();
            }

            // The base call raises the DragOver event, where subscribers can set the drop effect
            // and read _hotTargetIndex through GetTargetIDByIndex and HitTestTarget.
            base.OnDragOver(drgevent);
        }

        /// <summary>
        /// OnDragLeave
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragLeave(EventArgs e)
        {
            // Leaving the control clears the drag highlight so the red name reverts at the repaint
            // below.
            _dragging = false;
            _hotTargetIndex = -1;

            Invalidate();

            base.OnDragLeave(e);
        }

        /// <summary>
        /// OnDragDrop
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The highlight is cleared before the base call raises DragDrop. A DragDrop handler
            // therefore cannot read the hot entry from the control's state and must use
            // HitTestTarget on the drop point instead.
            _dragging = false;
            _hotTargetIndex = -1;

            Invalidate();

            base.OnDragDrop(drgevent);
        }

        #endregion

        #endregion
    }
}

/*
 * Provides a multi-select, owner-drawn list box whose item 0 is an "all" entry standing in for
 * every item. ClearItems rebuilds the list with only that entry, selected. OnSelectedIndexChanged
 * keeps the selection as either "all" alone or other items without it. It makes its own
 * SetSelected changes with _preventSelectedIndexChanedEvent raised, so nested calls do not notify
 * outside. A left press on an already selected item records a start point. Moving beyond the
 * system drag size from that point raises ItemDrag with the selected item's text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Zalnodor.Music.Types;
using Zalnodor.Music.Database;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Zalnodor.Controls
{
	public class IxdavoMultiSelectableListBox : ListBox
    {
        /// <summary>
        /// IxdavoListBoxの項目のドラッグ開始時に実行されるデリゲート
        /// </summary>
        /// <param name="sender">イベントの発生したKwdListBox</param>
        /// <param name="e">ドラッグされる項目</param>
        public delegate void IxdavoListBoxItemDrag(object sender, IxdavoListBoxDragEventArgs e);
        /// <summary>
        /// IxdavoListBoxの項目のドラッグ開始時に実行されるイベント
        /// </summary>
        public event IxdavoListBoxItemDrag ItemDrag;

        /// <summary>
        /// デザイナ使用変数
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// SelectedIndexChangedイベント発生の禁止フラグ
        /// </summary>
        private bool _preventSelectedIndexChanedEvent;
        /// <summary>
        /// SelectedIndexChangedイベントの発生の許可フラグ
        /// </summary>
        private bool _allowSelectedEventNotify = true;
        /// <summary>
        /// 項目一覧の「すべて」を参照している文字列
        /// </summary>
        private string _allSelectionString;
        /// <summary>
        /// マウスの左ボタンが押されたことを示すフラグ
        /// </summary>
        private bool _mouseButtonLeftDown;
        /// <summary>
        /// GUIを操作してマウスの左ボタンが押されて最後に選択したindex
        /// </summary>
        private int _lastSelectOne;
        /// <summary>
        /// ドラッグ開始を判定する座標
        /// </summary>
        private System.Drawing.Point _mouseDownPoint = System.Drawing.Point.Empty;
        /// <summary>
        /// 描画開始位置のX座標値
        /// </summary>
        private int _drawStartX = 6;

        /// <summary>
        /// 指定の文字列をAll選択リストとして初期化を行います
        /// </summary>
        /// <param name="allSelection">All選択文字列</param>
        public void Initialize(string allSelection)
        {
            // ClearItems adds this text as item 0, so call this before ClearItems.
            this._allSelectionString = allSelection;
        }

        #region プロパティ
        /// <summary>
        /// IndexChangedEventの通知を行うか否かを取得・設定します
        /// </summary>
        public bool AllowSelectedEventNotify
        {
            get
            {
                return this._allowSelectedEventNotify;
            }
            set
            {
                this._allowSelectedEventNotify = value;
            }
        }
        #endregion

        #region イベント実装
        /// <summary>
        /// ListBox項目の描画時に実行されるイベントを実装する場所
        /// 背景色を条件別に重ねて描画します
        /// </summary>
        /// <param name="e">イベントパラメータ</param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // The index check skips calls with index -1, which arrive when there is nothing to
            // draw.
            if(e.Index >= 0 && e.Index < this.Items.Count)
            {
                //背景色を作成する
                Brush forItemBrush;

                //文字色
                Color foreColor = Color.Black;

                // Three backgrounds: selected and focused gets a blue gradient with white text,
                // selected but unfocused a grey gradient, and unselected a flat BackColor fill.
                // Text is grey only when the control is disabled and the item is unselected.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    if (this.Focused)
                    {
                        //Gradation用
                        forItemBrush = new
                            LinearGradientBrush(e.Bounds
                                                ,Color.FromArgb(89, 120, 150)
                                                , Color.FromArgb(161, 186, 224)
                                                , LinearGradientMode.Horizontal);
                        //文字色を変更する
                        foreColor = Color.White;
                    }
                    else
                    {
                        //Gradation用
                        forItemBrush = new
                            LinearGradientBrush(e.Bounds
                                                , Color.LightGray
                                                , Color.WhiteSmoke
                                                , LinearGradientMode.Horizontal);
                    }

                }
                else
                {
                    //Gradation用
                    forItemBrush = new
                        LinearGradientBrush(e.Bounds
                                            , this.BackColor
                                            , this.BackColor
                                            , LinearGradientMode.Horizontal);
                    if (this.Enabled.Equals(false))
                    {
                        foreColor = Color.Gray;
                    }
                }
                //背景色でItemを塗りつぶす
                e.Graphics.FillRectangle(forItemBrush, e.Bounds);

                // A new brush is created on every draw, so it is released here once the fill is
                // done.
                forItemBrush.Dispose();

                //項目の描画

                string tempString = this.Items[e.Index].ToString();
                // Carriage returns and line feeds are removed so multi-line item text stays on one
                // row.
                string exeToString = tempString.Replace("\r", "").Replace("\n","");

                //文字列の幅を取得する
                SizeF itemStrSize = e.Graphics.MeasureString(exeToString, this.Font);
                // The text box is the measured width plus 100, but never narrower than the
                // control. Text measuring 150 in a 200-wide box gives 250; text measuring 50 gives
                // 150, which is raised to 200.
                int width = (int)itemStrSize.Width+ 100;

                //リストボックスの幅より文字列の表示幅が大きい場合、文としての幅を広げる
                if (width < this.Width)
                {
                    width = this.Width;
                }

                //描画エリア
                Rectangle tempRect
                    = new Rectangle(DrawStartX + e.Bounds.Left
                                    , e.Bounds.Top
                                    , width
                                    , e.Bounds.Height);

                //文字列を描画
                TextRenderer.DrawText(e.Graphics, exeToString, this.Font
                                        , tempRect
                                        , foreColor
                                        , TextFormatFlags.VerticalCenter
                                        | TextFormatFlags.PreserveGraphicsClipping
                                        | TextFormatFlags.NoPrefix);
            }
        }
        /// <summary>
        /// ListBox項目がクリック時に実行されるイベント
        /// [項目]の特殊条件に関する制御
        /// </summary>
        /// <param name="e">イベントパラメータ</param>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The caller's suppression state is saved and restored around each SetSelected or
            // Clear below, because those changes re-enter this method.
            bool tempFlg = this._preventSelectedIndexChanedEvent;

            //どの項目も選択していない場合[すべて]を選択
            //このときは外部にイベント通知しない
            if (this.SelectedIndices.Count == 0)
            {
                // An empty selection is turned into "all" alone. The nested call triggered by
                // SetSelected runs with suppression on and so does not notify.
                this._preventSelectedIndexChanedEvent = true;
                this.SetSelected(0, true);

                this._preventSelectedIndexChanedEvent = tempFlg;
            }

            //選択状態が１つなら、そのIndexを保存しておく
            if (this.SelectedIndices.Count == 1)
            {
                // The single selected index is remembered so a later multi-selection can tell
                // which item was chosen first.
                this._lastSelectOne = this.SelectedIndex;
            }

            //最後に選択したindex以外を選択
            //選択が２以上、かつ、すべての項目を選択していたら
            if (this.SelectedIndices.Count > 1
                && this.SelectedIndices.Contains(0))
            {
                // Example: item 3 was selected alone and item 0 is Ctrl-clicked, giving {0,3} with
                // _lastSelectOne 3. The selection is cleared, and the nested call reselects 0
                // alone. In the other case, "all" was selected and item 2 is Ctrl-clicked, giving
                // {0,2}. Item 0 is deselected, so 2 remains and becomes _lastSelectOne.
                this._preventSelectedIndexChanedEvent = true;

                if (this._lastSelectOne == 0)
                {
                    //「すべて」を外し、選択していたものを残す
                    this.SetSelected(0, false);
                    // After item 0 is deselected, SelectedIndex yields the lowest remaining
                    // selected index, which is kept and recorded.
                    this.SetSelected(this.SelectedIndex, true);
                    this._lastSelectOne = this.SelectedIndex;
                }
                else
                {
                    //２つ以上の場合は「すべて」のみ残す
                    this.SelectedIndices.Clear();
                }
                this._preventSelectedIndexChanedEvent = tempFlg;
            }

            // Listeners are notified only when no internal adjustment is in progress and
            // AllowSelectedEventNotify is true.
            if (!this._preventSelectedIndexChanedEvent
                && this.AllowSelectedEventNotify)
            {
                base.OnSelectedIndexChanged(e);
            }

        }
        /// <summary>
        /// ListBox項目がダブルクリック時に実行されるイベント
        /// ※Shift/Ctrl＋クリックの時は特例なので個別に制御
        /// </summary>
        /// <param name="e">イベントパラメータ</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            //Shift＋クリックは例外的な制御
            //Ctrl＋クリックは例外的な制御
            if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift
                   && (Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                base.OnDoubleClick(e);
            }
        }
        /// <summary>
        /// ListBox項目でまウスが押されたときのイベント
        /// (ドラッグ開始位置を指定する)
        /// </summary>
        /// <param name="e">イベントパラメータ</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //左ボタンが押されたことを示すフラグを立てる
                this._mouseButtonLeftDown = true;

                //クリックされた部分を取得する
                int index = this.IndexFromPoint(e.Location);

                // IndexFromPoint returns -1 outside any item, and -1 is never in SelectedIndices,
                // so clicks on empty space record nothing.
                if (this.SelectedIndices.Contains(index))
                {
                    //マウスの直下に項目があり、選択状態の場合のみドラッグ開始位置を保持する
                    if (index == this.IndexFromPoint(e.Location.X, e.Location.Y + 3)
                        && index == this.IndexFromPoint(e.Location.X, e.Location.Y - 3))
                    {
                        // Ctrl+click toggles selection, so it never arms a drag.
                        if((Control.ModifierKeys & Keys.Control) != Keys.Control)
                        {
                            //マウスを押した位置を保存
                            this._mouseDownPoint = e.Location;
                        }
                    }
                }
            }
            else
            {
                //左ボタン以外ならドラッグ開始位置は無効値
                this._mouseDownPoint = Point.Empty;
            }
            // The base call runs after the drag check, so the selection seen above is the one
            // before this click changes it.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Returns true once the current point leaves a SystemInformation.DragSize rectangle
        /// centred on the press point. With DragSize 4x4 and a press at (10,10), the rectangle
        /// covers x and y 8 to 11, so moving to (12,10) returns true.
        /// </summary>
        public bool IsBeginDragRegion(Point mouseDownPoint, Point mouseCurrentPosition)
        {
            bool result = false;

            Rectangle tempRegion = new Rectangle(mouseDownPoint.X - System.Windows.Forms.SystemInformation.DragSize.Width / 2, 
                                                mouseDownPoint.Y - System.Windows.Forms.SystemInformation.DragSize.Height / 2, 
                                                System.Windows.Forms.SystemInformation.DragSize.Width, 
                                                System.Windows.Forms.SystemInformation.DragSize.Height);

            if (!tempRegion.Contains(mouseCurrentPosition))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// ListBox項目でマウスを移動したときのイベント
        /// ドラッグが可能かどうかをチェック
        /// </summary>
        /// <param name="e">イベントパラメータ</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //ドラッグが開始位置でなく、かつ
                //ドラッグ開始位置からSystemInformation.DragSizeだけ離れた点に来たならドラッグ開始を宣言
                if (this._mouseDownPoint != Point.Empty 
                    && this.IsBeginDragRegion(this._mouseDownPoint, e.Location))
                {
                    //全選択のイベント通知を行う
                    //単体選択しているときはノーチェック
                    OnSelectedIndexChanged(new EventArgs());

                    //ドラッグ開始を通知する
                    this.ItemDragEventNotify();
                    //ドラッグ開始位置処理終了
                    this._mouseDownPoint = Point.Empty;
                }
            }
            base.OnMouseMove(e);
        }
        /// <summary>
        /// ListBox項目でマウスのボタンを話したときのイベント
        /// </summary>
        /// <param name="e">イベントパラメータ</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            //ドラッグ開始位置を無効値にしてドラッグの処理を見えなくする
            this._mouseDownPoint = Point.Empty;
            // A right-button release during a left press re-runs selection normalization and
            // notification.
            if (e.Button == MouseButtons.Right && this._mouseButtonLeftDown == true)
            {
                //全選択のイベント通知を行う
                //単体選択しているときはノーチェック
                OnSelectedIndexChanged(new EventArgs());
            }

            this._mouseButtonLeftDown = false;

            base.OnMouseUp(e);
        }
        /// <summary>
        /// 当該コントロールがFocusedとなった時に発生するイベント
        /// </summary>
        /// <param name="e">イベントパラメータ</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Selected item colours depend on Focused, so all items are repainted when focus
            // arrives or leaves.
            this.Refresh();
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            this.Refresh();
            base.OnLostFocus(e);
        }
        #endregion

        #region イベント処理
        /// <summary>
        /// 項目がドラッグされているイベントを通知するための処理
        /// </summary>
        private void ItemDragEventNotify()
        {
            if (this.ItemDrag != null)
            {
                //引数
                string tempItem = (string)this.SelectedItem;
                IxdavoListBoxDragEventArgs eventArgs 
                    = new IxdavoListBoxDragEventArgs(tempItem
                        , (this.SelectedIndex == 0) ? true : false);
                // Each registered handler is invoked in turn with the same arguments.
                foreach (IxdavoListBoxItemDrag eventHandler in ItemDrag.GetInvocationList())
                {
                    //登録されてるデリゲートを実行する
                    eventHandler.Invoke(this, eventArgs);
                }
            }
        }
        #endregion

        #region public メソッド
        /// <summary>
        /// 項目リストを初期化し、全選択状態を作る
        /// </summary>
        public void ClearItems()
        {
            // Notifications are suppressed while rebuilding, and the flag is left false afterwards
            // whatever it was before.
            this._preventSelectedIndexChanedEvent = true;
            this.Items.Clear();
            this.Items.Add(this._allSelectionString);
            this.SelectedIndices.Clear();
            this.SelectedIndices.Add(0);
            this._preventSelectedIndexChanedEvent = false;
        }

        /// <summary>
        /// 全項目選択
        /// </summary>
        public void SelectAll()
        {
            //単体選択している場合のみコレクションの再生成を行う
            if (this.SelectedIndices.Count > 1 || this.SelectedIndex != 0)
            {
                //一旦クリアー
                this.SelectedIndices.Clear();
            }
        }
       #endregion
        #region プロパティ
        /// <summary>
        /// 描画開始位置のX座標値を返します
        /// </summary>
        [CategoryAttribute("項目表示"), DescriptionAttribute("X方向の表示開始位置を取得します。")]
        public int DrawStartX
        {
            get
            {
                return this._drawStartX;
            }
        }

        /// <summary>
        /// The four getter-only overrides hide these properties from the designer and callers and
        /// block setting them. InitializeComponent assigns their values through base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false)]
        public override SelectionMode SelectionMode
        {
            get
            {
                return base.SelectionMode;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false)]
        public override DrawMode DrawMode
        {
            get
            {
                return base.DrawMode;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false)]
        public override int ItemHeight
        {
            get
            {
                return base.ItemHeight;
            }
        }
        #endregion
        
        #region コンストラクタ
        public IxdavoMultiSelectableListBox()
        {
            // この呼び出しはデザイナで必要です。
            InitializeComponent();
        }
        #endregion

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // この列挙値を変更しないで下さい！
            base.SelectionMode = SelectionMode.MultiExtended;
            // この列挙値は変更しないで下さい！
            base.DrawMode = DrawMode.OwnerDrawFixed;
            //
            //ItemHeightを指定
            base.ItemHeight = 16;
            //
            //背景色を固定
            base.BackColor = Color.White;
            //サイズ変更時に再描画する
            SetStyle(ControlStyles.ResizeRedraw, true);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

/*
 * Shows song rows in a read-only, full-row-select grid with its own painting for headers and
 * selected rows, icon columns for play and analysis state, and a star column built from
 * USER_RATING. Selected song IDs can be dragged out of the grid; in playlist mode, drops inside it
 * are tracked with a reversible insertion line and timer-driven auto-scroll. Each row is
 * identified by SONG_ID plus LISTSONG_ID, and the selection-tracking members use a "songId_listId"
 * key to remember selected rows across sorts, filters and rebinds. Cell formatting reads state
 * that callers set: the marked playback row from SetPlayBackStatus, the analysing song from
 * SetAnalyzingStatus, and an attribute DataView cached from the database given through
 * MasterDataBase. DisplayMode sets IsPlaylist, and IsPlaylist switches column sorting off and
 * allows reorder drops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zalnodor.Music.File;
using Zalnodor.Utility;
using Zalnodor.Music.Types;
using System.Data;
using Zalnodor.Music.Database;

namespace Zalnodor.Controls
{
    /// <summary>
    /// 独自仕様データグリッドビュー
    /// </summary>
    public class IxdavoDataGridView : DataGridView
    {
        #region PublicEnum
        /// <summary>
        /// プレイ状態。
        /// </summary>
        public enum PlayStatus {
            /// <summary>最小値。</summary>
            Min = 0,
            /// <summary>デフォルト状態。</summary>
            Default = 0,
            /// <summary>ファイル無し。</summary>
            NotFound = 1,
            /// <summary>一時停止。</summary>
            Pause = 2,
            /// <summary>プレイ。</summary>
            Play = 3,
            /// <summary>検索待ち。</summary>
            LookupWait = 4,
            /// <summary>フィンガープリント生成。</summary>
            GeneratigFingerprint = 5,
            /// <summary>検索。</summary>
            Lookup = 6,
            /// <summary>最大値。</summary>
            Max = 6,

            // Names the main window uses.
            /// <summary>デフォルト状態。</summary>
            None = Default,
            /// <summary>デフォルト状態。</summary>
            Nothing = Default,
            /// <summary>デフォルト状態。</summary>
            Normal = Default,
            /// <summary>ファイル有り(デフォルト状態)。</summary>
            EXIST = Default,
            /// <summary>ファイル無し。</summary>
            FileNotFount = NotFound,
            /// <summary>ファイル無し。</summary>
            NOT_EXIST = NotFound,
            /// <summary>プレイ(再生中の曲)。</summary>
            PauseOrStop = Play,
            /// <summary>一時停止(一時停止中の曲)。</summary>
            Playgin = Pause,
            /// <summary>停止中の読み込み済みの曲(再生を続ける曲)。一時停止と同じ表示。</summary>
            Continue = Pause,
            /// <summary>プレイ。</summary>
            ToPlay = Play,
        }
        #endregion

        /// <summary>カラムソート後に呼び出されるハンドラの型を表します。</summary>
        public delegate void ColumnSortedEventHandler(Object sender, EventArgs e);

        /// <summary>エンターキーダウン後に呼び出されるハンドラの型を表します。</summary>
        public delegate void EnterKeyDownEventHandler(Object sender, EventArgs e);


        /// <summary>カラムソート後に発生するイベント。</summary>
        [Category(@"アクション")]
        [Description("カラムソート後にイベント通知します。")]
        public event ColumnSortedEventHandler OnColumnSorted;

        /// <summary>エンターキーダウン後に発生するイベント。</summary>
        public event EnterKeyDownEventHandler OnEnterKeyDown;

        /// <summary>
        /// 再生中ステータス列ヘッダークリック時の通知イベント。
        /// </summary>
        public event EventHandler PlayStateColumnHeaderClick;

        /// <summary>プレイリスト</summary>
        bool _isPlaylist = false;
        /// <summary>ドロップした場所</summary>
        int _dropRowIndex = -1;
        /// <summary>
        /// Row where the reversible drop line was last drawn, or -1 when none is on screen;
        /// EraseDropLine draws the same line again at this row to remove it, so this must match
        /// what is actually on screen.
        /// </summary>
        int _dropLineRowIndex = -1;   //インジケータを表示しているか
        /// <summary>
        /// Read by EraseDropLine to choose the row's top or bottom edge, so the erasing line lands
        /// exactly on the one SetDropLinePosition recorded.
        /// </summary>
        bool _dropLineUpPos;  //インジケータが挿入行の上か
        /// <summary>
        /// Set on the first Return key-down and cleared on key-up or on any focus change, so
        /// keyboard auto-repeat raises OnEnterKeyDown only once per press.
        /// </summary>
        bool _enterKeyDown = false;

        /// <summary>
        /// Read back only by DisplayMode and IsAcceptedDragDropFromExplore; assigning through the
        /// DisplayMode property also sets IsPlaylist.
        /// </summary>
        DISPLAY_MODE _displayMode;  //指定のディスプレイモードを表します。
        /// <summary>
        /// The IsPlaylist setter reads this at the moment it runs, so it has to be set before
        /// DisplayMode for an automatic playlist to keep sortable columns.
        /// </summary>
        bool _isAutoPlaylist = false;                               //自動プレイリストか

        /// <summary>
        /// Together with _IsSerchText this feeds IsRowsFilterd; false here means the grid shows a
        /// subset of rows, which blocks reorder drops and trims the held selection.
        /// </summary>
        bool _IsSelectedAllArtistAndAlbum = false;   //全てのアーティスト・アルバムが選択されている状態かどうか
        bool _IsSerchText = false;  //検索中かどうか

        /// <summary>
        /// When null, IMPORT_FOLDER cells keep the default formatting instead of being mapped
        /// through GetRealPath.
        /// </summary>
        ManagedPathContext _managedPathContext = null;      //フォルダパス情報

        Image _sortImageAscending = null;
        Image _sortImageDescending = null;
        /// <summary>
        /// DrawStar draws this once per filled star; while it is null the rating bitmap stays
        /// blank.
        /// </summary>
        Image _startImage = null;

        /// <summary>
        /// Filled on first use by _getSongAttForFind and sorted by SONG_ID so DataView.Find can be
        /// used; later calls reuse it for as long as it is non-null.
        /// </summary>
        protected DataView _view_T_SONGATT;    //曲属性ビューキャッシュ
        /// <summary>
        /// 解析中曲情報
        /// </summary>
        AnalyzingSongInfo _analyzingSongInfo;

        /// <summary>
        /// _getSongAttForFind calls GetSongAttTable on this when the attribute view is not cached
        /// yet, so it has to be set through MasterDataBase before any analysis-status lookup.
        /// </summary>
        IMasterDatabase2 _dbMaster = null;                       //サーバ用DB操作オブジェクト

        /// <summary>
        /// Used together with _playStatusRowIndex: OnCellFormatting shows this status on that one
        /// row only, and only when the row's own PLAY_STATUS is not NotFound or one of the lookup
        /// states.
        /// </summary>
        PlayStatus _playbackStatus = PlayStatus.Default;       //再生状態
        /// <summary>
        /// -1 means no row carries the playback status; SetPlayBackStatus moves it and
        /// ClearPlayBackStatus resets it.
        /// </summary>
        int _playStatusRowIndex = -1;                            //再生曲位置

        /// <summary>
        /// Icons that GetPlayStateIcon returns for each PlayStatus; this class only stores them and
        /// never creates or disposes them.
        /// </summary>
        Image _playStateIconPlay = null;                         //再生中イメージ
        Image _playStateIconPause = null;                        //一時停止イメージ
        Image _playStateIconDefault = null;                      //デフォルトイメージ
        Image _playStateIconLooupWait = null;                    //検索待ちイメージ
        Image _playStateIconGeneratingFingerprint = null;        //フィンガープリントイメージ
        Image _playStateIconLookup = null;                       //検索中
        Image _playStateIconNotFound = null;                     //ファイル無

        /// <summary>
        /// Icons that GetAnalyzeStateIcon returns; the not-yet icon is also what every row shows
        /// while a binding is in progress.
        /// </summary>
        Image _analyzeStateIconNotYet = null;                    //未解析状態イメージ
        Image _analyzeStateIconAnalyzed = null;                  //解析済み状態イメージ
        Image _analyzeStateIconFailure = null;                   //解析エラー状態イメージ

        /// <summary>
        /// Set by BindingStart and cleared by BindingEnd, which OnDataBindingComplete calls; while
        /// it is true, analysis-status cells skip the per-row status lookup.
        /// </summary>
        bool _nowBinding;
        /// <summary>
        /// OnColumnHeaderMouseClick calls Show on this for every right click on a header, so it has
        /// to be assigned before headers can be right-clicked.
        /// </summary>
        ContextMenuStrip _displayItemContextMenu = null;

        #region お気入り

        /// <summary>
        /// Name of the unbound rating column; header painting and header clicks on it are
        /// redirected to USER_RATING, so a grid that adds this column also needs a USER_RATING
        /// column.
        /// </summary>
        string StarImageColumnName = "FAVARIT_STAR_IMAGE";    //FAVARIT_STAR_IMAGE列名
        /// <summary>
        /// Point.Empty means no drag is pending; OnMouseDown sets it only when a left press lands
        /// on a row that is already selected.
        /// </summary>
        Point mouseDownPoint = Point.Empty;                   //マウスのダウン位置（移動判定用）
        /// <summary>
        /// Set from GetMouseOverRowIndex's overIdex and from the auto-scroll tick, and reset to -1
        /// whenever a press starts or a drag ends or leaves the grid.
        /// </summary>
        int _rowOver = -1;                                    //ドラッグムーブ中の移動先行位置

        #endregion

        #region 行選択状態操作

        /// <summary>
        /// While true, changes to row state, selection and the current cell are not recorded, so
        /// programmatic changes such as those inside Sort do not overwrite the remembered
        /// selection.
        /// </summary>
        bool _lockRowSelectionChangingState = false;            //行選択状態の記録をロックするかどうか
        /// <summary>
        /// Selection changes per row since the last SelectionChanged, keyed "songId_listId" with
        /// the list ID padded to three digits; OnSelectionChanged folds them into
        /// _holdRowSelectionStateList and then empties this.
        /// </summary>
        Dictionary<string, bool> _rowSelectionChangingStateList = new Dictionary<string, bool>();   //行選択状態の記録
        /// <summary>
        /// Keys of rows counted as selected; the list outlives rebinds and sorts, and
        /// RollbackRowSelectionChangingState reselects every grid row whose key it holds.
        /// </summary>
        List<string> _holdRowSelectionStateList = new List<string>();   //行選択状態の保留状態

        /// <summary>
        /// Target and playlist that ResetRowSelectionChagingState last saw; a change in either one
        /// discards both selection records.
        /// </summary>
        uint _rowSelectionTargetId = 0;                         //行選択状態のターゲットID
        string _rowSelectionPlaylistId = string.Empty;          //行選択状態のプレイリストID

        /// <summary>
        /// Nesting count for Lock and Unlock pairs; recording resumes only when the count falls
        /// back to zero, and extra unlocks are clamped at zero.
        /// </summary>
        int _lockRowSelectionChangingStateCount = 0;            //行選択状態の記録をロックするカウント

        /// <summary>
        /// Song ID, list ID and column of the current cell, saved on every unlocked current-cell
        /// change so RollbackCurrentCell can return to the same song after rows are reordered or
        /// rebound.
        /// </summary>
        string _currentCellSongId = string.Empty;               //フォーカス位置のセルの曲ID
        int _currentCellListId = -1;                            //フォーカス位置のセルの再生リスト番号
        string _currentCellColumnName = string.Empty;           //フォーカス位置のカラム

        /// <summary>
        /// 現在表示中の対象ID
        /// </summary>
        uint _nowDisplaylingTargetId = 0;

        #endregion

        /// <summary>
        /// 描画用
        /// </summary>
        StringFormat _textStringFormat = null;
        /// <summary>
        /// These drawing objects are created lazily by their properties and disposed after every
        /// row paint through DisposeCellDrawObject, so each new one picks up the current GridColor
        /// and ForeColor.
        /// </summary>
        Brush _columnBrsuh = null;
        Pen _columnPen = null;
        Pen _gridPen = null;
        Brush _selectedTextBrush = null;
        Brush _unselectedTextBrush = null;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Started by OnDragOver when the insertion index reaches the first or last displayed row;
        /// stopped on a left mouse-up or when timerScroll_Tick cannot scroll any further.
        /// </summary>
        private System.Windows.Forms.Timer timerScroll;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IxdavoDataGridView()
        {
            this.InitializeComponent();

            // Clears the analysing song, so no row starts out drawn with a progress bar.
            this.ResetAnalyzingSongInfo();
        }

        /// <summary>
        /// 指定の列でソートする
        /// </summary>
        /// <param name="dataGridViewColumn">ソートする列</param>
        /// <param name="direction">ソート方向</param>
        public override void Sort(DataGridViewColumn dataGridViewColumn, ListSortDirection direction)
        {
            // Locks recording so the row-state changes caused by base.Sort, ClearSelection and the
            // rollback below are not taken as user selection changes.
            this.LockRowSelectionChangingState();

            // base.Sort sets the order for the clicked column; for a DataTable source the code
            // below appends tie-breaker columns to that Sort string.
            base.Sort(dataGridViewColumn, direction);

            // Only a DataTable source gets tie-breakers; a DataView source, or a source of any
            // other type, keeps the single-column order the base set.
            DataView view = this.DataSource as DataView;
            if (view == null)
            {
                DataTable table = this.DataSource as DataTable;
                if (table != null)
                {
                    view = table.DefaultView;

                    // For example, if view.Sort holds "ARTIST_NAME DESC", it becomes "ARTIST_NAME
                    // DESC, ALBUM_NAME, ALBUM_TRACK", so one artist's songs group by album and
                    // then by track.
                    if (dataGridViewColumn.Name == "ARTIST_NAME")
                    {
                        view.Sort = string.Format("{0}, ALBUM_NAME, ALBUM_TRACK", view.Sort);
                    }
                    else if (dataGridViewColumn.Name == "ALBUM_NAME")
                    {
                        view.Sort = string.Format("{0}, ALBUM_TRACK, ARTIST_NAME", view.Sort);
                    }
                    else if (dataGridViewColumn.Name == "ALBUM_TRACK")
                    {
                        view.Sort = string.Format("{0}, ARTIST_NAME, ALBUM_NAME", view.Sort);
                    }
                    else if (dataGridViewColumn.Name == "ANALYZE_STATUS_IMAGE")
                    {
                        view.Sort = string.Format("{0}, CREATED, ARTIST_NAME, ALBUM_NAME, ALBUM_TRACK", view.Sort);
                    }
                    else
                    {
                        // The appended columns carry no direction, so DataView sorts them
                        // ascending whatever direction the clicked column has.
                        view.Sort = string.Format("{0}, ARTIST_NAME, ALBUM_NAME, ALBUM_TRACK", view.Sort);
                    }
                }
            }

            // Handlers run after the reorder but before the selection is cleared and rebuilt from
            // _holdRowSelectionStateList.
            if (this.OnColumnSorted != null)
            {
                this.OnColumnSorted(this, EventArgs.Empty);
            }

            // Clearing first means only rows whose keys are held end up selected; because the lock
            // is on, neither the clear nor the reselection is recorded as a change.
            this.ClearSelection();
            this.RollbackRowSelectionChangingState();
            // Pairs with the Lock at the top; because of the counter, Sort can run inside another
            // locked section without releasing that outer lock early.
            this.UnlockRowSelectionChangingState();
        }

        /// <summary>
        /// マウスダウン
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Every press starts with no pending drag and no drop target, so values left over from
            // an earlier drag cannot start or aim a new one.
            mouseDownPoint = Point.Empty;  //ドラグ開始位置クリア
            _dropRowIndex = -1;            //移動先クリア
            _rowOver = -1;                 //移動先行インジケータクリア

            if (e.Button.Equals(MouseButtons.Left))
            {
                DataGridView.HitTestInfo hitTestInfo = this.HitTest(e.X, e.Y);

                // Only a press on a row that is already part of the selection arms a drag; a press
                // on an unselected row or on a header falls through to the base and selects as
                // usual.
                if (hitTestInfo.Type.Equals(DataGridViewHitTestType.Cell)
                  && this.SelectedRows.Count > 0
                  && this.Rows[hitTestInfo.RowIndex].Selected)
                {
                    this.mouseDownPoint = new Point(e.X, e.Y);  //ドラグ開始位置
                    return;  //baseではClearSelection()が行われドラグートが開始できないため。
                }
            }
            else if (e.Button.Equals(MouseButtons.Right))
            {
                this.Focus();  //右クリック発生のコントロールにフォーカスを設定する。
                               //コンテキストメニューのイベントにフォーカスが必要なアイテムがあるのでこの処理を追加。

                // Mono's base selects the clicked row alone on a right click too. A selection that
                // holds the clicked row is put back, as the context menu acts on it.
                List<DataGridViewRow> selectedRows = this.SelectedRows.Cast<DataGridViewRow>().ToList();
                // After the base has selected the clicked row, the saved rows are selected again
                // only if the click was inside them; a right click elsewhere keeps the base's
                // single-row selection.
                base.OnMouseDown(e);
                DataGridView.HitTestInfo hitTestInfo = this.HitTest(e.X, e.Y);
                if (hitTestInfo.RowIndex >= 0 && selectedRows.Contains(this.Rows[hitTestInfo.RowIndex]))
                {
                    selectedRows.ForEach(row => row.Selected = true);
                }
                // Returns here so the base handler does not run a second time for the same right
                // click.
                return;
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// マウスムーブ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // A drag starts only after the pointer leaves a rectangle the size of
            // SystemInformation.DragSize centred on the press point; with a 4×4 size and a press
            // at (100, 50), that rectangle covers x 98–101 and y 48–51.
            if (this.mouseDownPoint != Point.Empty)  //左ドラグ中
            {
                Rectangle dragRect = new Rectangle(this.mouseDownPoint.X - SystemInformation.DragSize.Width / 2,
                                                   this.mouseDownPoint.Y - SystemInformation.DragSize.Height / 2,
                                                   SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);

                if (!dragRect.Contains(e.X, e.Y))  //ドラグ動作開始位置矩形外か
                {
                    // Cleared before DoDragDrop: Mono's drag loop still sends mouse moves here,
                    // and each one would start another drag inside this one.
                    this.mouseDownPoint = Point.Empty;   //ドラグ開始位置クリア

                    if (SelectedRows.Count > 0)
                    {
                        DataObject dragData = new DataObject();
                        // GetSelectedRows returns null when nothing is selected; the SelectedRows
                        // check above keeps that case away from SetData.
                        string[] songIdList = this.GetSelectedRows();
                        // The payload is the selected song IDs, in the order GetSelectedRows
                        // returns them, plus the target being shown. Receivers read the formats
                        // "KMM_SONG_ID" and "SOLBETOR_TARGET_ID".
                        dragData.SetData(@"KMM_SONG_ID", songIdList);  // 楽曲ＩＤの配列
                        uint targetId = this.NowTargetID;
                        dragData.SetData(@"SOLBETOR_TARGET_ID", targetId);

                        // DoDragDrop does not return until the drop completes or is cancelled, so
                        // the clean-up below runs once the whole drag is over.
                        DoDragDrop(dragData, DragDropEffects.Copy);
                    }

                    //選択曲ドラグが終わり
                    this._rowOver = -1;        //移動先行インジケータクリア
                    // Removes an insertion line that is still on screen, for example when the drag
                    // ended outside this grid.
                    this.EraseDropLine();      //移動中インジケータ描画クリア
                }
            }

            // The base still runs on every move, so hover and scrolling keep working while a drag
            // is pending.
            base.OnMouseMove(e);
        }

        /// <summary>
        /// マウスアップ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Left))
            {
                // Any left-button release stops auto-scrolling, even when no drag was ever
                // started.
                this.timerScroll.Stop();

                if (this.mouseDownPoint != Point.Empty)  //左ドラグ中
                {
                    // A press on a selected row skipped the base in OnMouseDown; if the button is
                    // released over a cell without dragging, that deferred mouse-down is replayed
                    // here with the release coordinates so the normal click selection still
                    // happens.
                    DataGridView.HitTestInfo hitTestInfo = this.HitTest(e.X, e.Y);

                    if (hitTestInfo.Type.Equals(DataGridViewHitTestType.Cell))
                    {
                        this.mouseDownPoint = Point.Empty;      //ドラグ終わり
                        this._rowOver = -1;                     //移動先行インジケータクリア
                        base.OnMouseDown(e);                    //渡された情報をもって通常onmousedownを処理する．
                    }
                }
            }

            this.mouseDownPoint = Point.Empty;                     //ドラグ終わり
            this._rowOver = -1;                                    //移動先行インジケータクリア

            base.OnMouseUp(e);
        }

        /// <summary>
        /// 現在のセル位置を設定する
        /// </summary>
        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            // Mono moves the binding position with the current cell and answers that move by
            // selecting the new row alone. For a Ctrl+click the selection from before the move is
            // put back, so that the click then toggles only its own row.
            bool ctrlClick = throughMouseClick && (Control.ModifierKeys & Keys.Control) == Keys.Control;
            // Copied before the base call, because afterwards SelectedRows already holds only the
            // row the base selected.
            List<DataGridViewRow> selectedRows = ctrlClick ? this.SelectedRows.Cast<DataGridViewRow>().ToList() : null;

            bool result = base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);

            if (ctrlClick)
            {
                selectedRows.ForEach(row => row.Selected = true);
                // The clicked row is put back in its state from before the click: selected only if
                // it was in the saved list.
                this.Rows[rowIndex].Selected = selectedRows.Contains(this.Rows[rowIndex]);
            }

            return result;
        }

        /// <summary>
        /// ドロップ完了時
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // Playlist drops that are not accepted file drops work out the insertion index again
            // from the final pointer position, so DropRowIndex is current when base.OnDragDrop
            // raises DragDrop to subscribers.
            if (this.IsPlaylist
              && !this.IsAcceptedDragDropFromExplore(drgevent))
            {
                int overIdex, dropIndex;
                bool mouseOverResult = this.GetMouseOverRowIndex(drgevent.X, drgevent.Y, out overIdex, out dropIndex);
                if (mouseOverResult)
                {
                    // When the pointer is not over a row, or the view is filtered, the value left
                    // by the last OnDragOver stays in place.
                    this._dropRowIndex = dropIndex;
                }

                this._rowOver = -1;        //移動先行インジケータクリア
                EraseDropLine();
            }

            base.OnDragDrop(drgevent);
        }

        /// <summary>
        /// ドロップする要素がドラック中
        /// </summary>
        /// <param name="drgevent"></param>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Starts from None, so any case not matched below refuses the drop.
            drgevent.Effect = DragDropEffects.None;

            // File drops are judged only by IsAcceptedDragDropFromExplore, which accepts them in
            // LIBRARY_ALLSONGS mode only; they never get an insertion line.
            if (this.IsDragDropFrimExplore(drgevent))  //記録媒体ごそからのDragDrop
            {
                if (this.IsAcceptedDragDropFromExplore(drgevent))
                {
                    drgevent.Effect = DragDropEffects.Copy;
                }
            }
            else if (this.IsAcceptedDragDropForPlaylistNumberChange(drgevent))  //プレイリストの再生順指定ドラグド
            {
                int overIndex, dragIndex;   //overIndexは文字列の上にマウスリがあるときのインデックス、dragIndexはドロップ位置のインデックス
                bool getResult = this.GetMouseOverRowIndex(drgevent.X, drgevent.Y, out overIndex, out dragIndex);

                if (this.IsPlaylist)  //ハイライト描画
                {
                    if (getResult)
                    {
                        // The line is redrawn only when the insertion index changes, because
                        // DrawReversibleLine inverts pixels and drawing the same line twice would
                        // remove it.
                        if (!this._dropRowIndex.Equals(dragIndex))
                        {
                            this._rowOver = overIndex;
                            this._dropRowIndex = dragIndex;

                            Point currentPointClient = this.PointToClient(new Point(drgevent.X, drgevent.Y));
                            DataGridView.HitTestInfo hitTestInfo = this.HitTest(currentPointClient.X, currentPointClient.Y);
                            // Only the Top and Bottom of this cell rectangle are used, as the
                            // row's edges in client coordinates.
                            Rectangle overRowRect = this.GetCellDisplayRectangle(hitTestInfo.ColumnIndex, hitTestInfo.RowIndex, false);

                            this.EraseDropLine();

                            ScrollBar vBar = this.VerticalScrollBar;
                            int vBarWidth = 0;
                            // VerticalScrollBar is a protected DataGridView member; a Maximum
                            // above 1 is taken to mean the bar is shown, and the line then stops
                            // short of it by the system scroll-bar width.
                            if (vBar.Maximum > 1)
                            {
                                vBarWidth = SystemInformation.VerticalScrollBarWidth;
                            }

                            Point screenPointFrom = Point.Empty;
                            Point screenPointTo = Point.Empty;

                            // dropIndex equals the hit row when the pointer is in the row's upper
                            // half, so the line goes on that row's top edge; otherwise dropIndex
                            // is the hit row plus 1 and the line goes on its bottom edge. For a
                            // 21-pixel row at RowY 100 the centre is 110, so pointer Y 105 gives
                            // the top edge and 115 the bottom edge.
                            if (this._dropRowIndex == hitTestInfo.RowIndex)  //1行目にドロップの場合
                            {
                                screenPointFrom = this.PointToScreen(new Point(0, overRowRect.Top));                    //1行目の左端から
                                screenPointTo = this.PointToScreen(new Point(this.Right - vBarWidth, overRowRect.Top)); //グリッドの右端まで
                                    //↑垂直スクロールバーが表示中なら、ドロップラインがスクロールバー上に表示されないように描画を終わらせる。
                                this.SetDropLinePosition(hitTestInfo.RowIndex, true);  //ドロップ先位置の記録
                            }
                            else
                            {
                                screenPointFrom = this.PointToScreen(new Point(0, overRowRect.Bottom));
                                screenPointTo = this.PointToScreen(new Point(this.Right - vBarWidth, overRowRect.Bottom));
                                this.SetDropLinePosition(hitTestInfo.RowIndex, false);
                            }

                            // The points were converted with PointToScreen because
                            // DrawReversibleLine works in screen coordinates, not through the
                            // control's Graphics.
                            ControlPaint.DrawReversibleLine(screenPointFrom, screenPointTo, Color.Black);  //ドロップ先ラインの描画
                        }

                        // Copy is reported for every position over a row, whether or not the line
                        // moved on this call.
                        drgevent.Effect = DragDropEffects.Copy;
                    }
                    else  //グリッドの枠外、もしx記入列上にマウスがない
                    {
                        // Off the rows the target is dropped and the line erased, so a drop there
                        // leaves DropRowIndex at -1 unless OnDragDrop finds a row.
                        this._dropRowIndex = -1;
                        this.EraseDropLine();
                    }
                }

                // Auto-scroll starts when the insertion index equals the first or last displayed
                // row; timerScroll_Tick then picks the direction from where the pointer is.
                if (this.IsPlaylist)  //以下、オートスクロール
                {
                    int firstRowIndex = this.Rows.GetFirstRow(DataGridViewElementStates.Displayed);

                    if (firstRowIndex.Equals(this._dropRowIndex))
                    {
                        this.timerScroll.Start();  //上方にオートスクロール開始
                    }

                    if (this.Rows.GetLastRow(DataGridViewElementStates.Displayed).Equals(this._dropRowIndex))
                    {
                        this.timerScroll.Start();  //下方にオートスクロール開始
                    }
                }
            }

            // The base raises DragOver afterwards, so subscribers can still change the Effect
            // chosen here.
            base.OnDragOver(drgevent);
        }

        /// <summary>
        /// ドロップ位置インジケータの挿入位置を指定する
        /// </summary>
        /// <param name="dropRowIndex"></param>
        /// <param name="dropLineUp"></param>
        private void SetDropLinePosition(int dropRowIndex, bool dropLineUp)
        {
            // Keeps the recorded position until EraseDropLine clears it, so the record always
            // names the line actually drawn; OnDragOver erases before it draws a new line.
            if (this._dropLineRowIndex != -1)  //すでにインジケータを描画中のとき
            {
                return;  //以前のインジケータをけさないように戻る．
            }

            this._dropLineRowIndex = dropRowIndex;
            this._dropLineUpPos = dropLineUp;
        }

        /// <summary>
        /// ドロップ位置インジケータを削除する
        /// </summary>
        private void EraseDropLine()
        {
            // Drawing the recorded line a second time reverses the first drawing and so removes
            // the line.
            if (this._dropLineRowIndex != -1)  //インジケータ表示中なら
            {
                // If the row no longer exists, the line cannot be located again, so only the
                // record is cleared.
                if (this.Rows.Count > this._dropLineRowIndex)
                {
                    ScrollBar vBar = this.VerticalScrollBar;
                    int vBarWidth = 0;
                    if (vBar.Maximum > 1)
                    {
                        vBarWidth = SystemInformation.VerticalScrollBarWidth;
                    }

                    // The row's top and bottom come from the PLAY_STATUS_IMAGE cell, so this needs
                    // that column to exist, as added by AddPlayStatusColumn.
                    int playStatusSurveiceColumnIndex = this.Columns["PLAY_STATUS_IMAGE"].Index;  //プレイ状態カラムは表示位置を変更されないと仮定
                    Rectangle dropRowRect = this.GetCellDisplayRectangle(playStatusSurveiceColumnIndex, this._dropLineRowIndex, false);

                    Point screenPointFrom = Point.Empty;
                    Point screenPointTo = Point.Empty;

                    if (this._dropLineUpPos)  //ドロップ挿入位置が行の上
                    {
                        screenPointFrom = this.PointToScreen(new Point(0, dropRowRect.Top));
                        screenPointTo = this.PointToScreen(new Point(this.Right - vBarWidth, dropRowRect.Top));
                    }
                    else  //ドロップ挿入位置が行の下
                    {
                        screenPointFrom = this.PointToScreen(new Point(0, dropRowRect.Bottom));
                        screenPointTo = this.PointToScreen(new Point(this.Right - vBarWidth, dropRowRect.Bottom));
                    }

                    ControlPaint.DrawReversibleLine(screenPointFrom, screenPointTo, Color.Black);  //ドロップ挿入位置インジケータ消去

                    this._dropLineRowIndex = -1;  //インジケータ描画クリア

                    return;
                }

                this._dropLineRowIndex = -1;
            }
        }

        /// <summary>
        /// ドロップターゲットがグリッドの範囲から出た時
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragLeave(EventArgs e)
        {
            this._rowOver = -1;  //プレイリスト再生順変更用ドロップ行インジケータ枠クリア準備
            this._dropRowIndex = -1;  //プレイリスト再生順変更用ドロップ行インジケータクリア
            this.EraseDropLine();  //プレイリスト再生順変更用ドロップ行挿入インジケータクリア
            base.OnDragLeave(e);
        }

        /// <summary>
        /// 行が描画された後のイベントハンドラ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            // The header brush, pens and string format are created again on the next paint, so
            // their colours follow any change to GridColor or ForeColor.
            this.DisposeCellDrawObject();  //カーソル移動時、セルを開き完了（描画完了）時にセルの描画オブジェクトを破棄する。

            base.OnRowPostPaint(e);
        }
        /// <summary>
        /// キーダウンイベントを処理する
        /// </summary>
        /// <param name="e">キーダウンイベントのデータ</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return is not passed to the base OnKeyDown; it is reported through OnEnterKeyDown
            // once per press instead.
            if (e.KeyCode == Keys.Return)  //エンターキーが押されたら
            {
                if (!this._enterKeyDown)  //リピートによる複数回処理を実施しない
                {
                    this.EnterKeyEventNotify();
                    this._enterKeyDown = true;
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// キーUPイベントを処理する
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)  //エンターキーが押されたら
            {
                // Every key-up still goes to the base; for Return this only re-arms the
                // one-per-press notification.
                this._enterKeyDown = false;
            }

            base.OnKeyUp(e);
        }

        /// <summary>
        /// 指定の座標にあたる行のインデックスを取得する
        /// </summary>
        /// <param name="mouseX">Ｘ位置</param>
        /// <param name="mouseY">Ｙ位置</param>
        /// <param name="overIdex">記号列上にマウスがある項目のインデックス</param>
        /// <param name="dropIndex">ドロップが効いた予定の行のインデックス</param>
        /// <returns>インデックス取得の成功、失敗</returns>
        private bool GetMouseOverRowIndex(int mouseX, int mouseY, out int overIdex, out int dropIndex)
        {
            // mouseX and mouseY are screen coordinates, as DragEventArgs supplies them, and are
            // converted to client space before the hit test.
            bool result = false;
            overIdex = -1;
            dropIndex = -1;

            // On a filtered or searched view (see IsRowsFilterd) this returns false with both
            // outputs at -1.
            if (IsRowsFilterd.Equals(false))  //フィルタされていなければ
            {
                Point currentPointClient = this.PointToClient(new Point(mouseX, mouseY));
                DataGridView.HitTestInfo hitTestInfo = this.HitTest(currentPointClient.X, currentPointClient.Y);

                // A point over a header or empty area gives RowIndex -1 and a false result.
                if (!hitTestInfo.RowIndex.Equals(-1))
                {
                    int cellHeight = this.Rows[hitTestInfo.RowIndex].Height;
                    // Below the row's centre the target is the slot after the row: a point in the
                    // lower half of row 4 gives overIdex 4 and dropIndex 5, in its upper half 4
                    // and 4. On the last row's lower half dropIndex equals Rows.Count.
                    int centerPosY = hitTestInfo.RowY + (cellHeight / 2);

                    if (currentPointClient.Y > centerPosY)
                    {
                        overIdex = hitTestInfo.RowIndex;
                        dropIndex = hitTestInfo.RowIndex + 1;
                    }
                    else
                    {
                        overIdex = hitTestInfo.RowIndex;
                        dropIndex = hitTestInfo.RowIndex;
                    }

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// プレイリストならソートを無効にする
        /// </summary>
        /// <param name="enabled">true:ソートを有効にする、false:ソートを無効にする</param>
        private void SortEnabled(bool enabled)
        {
            DataGridViewColumnSortMode sortMode;

            if (enabled)
            {
                sortMode = DataGridViewColumnSortMode.Automatic;
            }
            else
            {
                sortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Applies to every column, including image columns added with another SortMode, so
            // turning sorting back on sets them all to Automatic.
            foreach(DataGridViewColumn itr in this.Columns)
            {
                itr.SortMode = sortMode;  //ソート条件を変更する（もしくは無効化する）
            }
        }

        /// <summary>
        /// プレイリストかどうか
        /// </summary>
        private bool IsPlaylist
        {
            get
            {
                return _isPlaylist;
            }

            set
            {
                // An automatic playlist is never treated as a playlist here, so it keeps sortable
                // columns and refuses reorder drops.
                if (this.IsAutoPlaylist)
                {
                    this._isPlaylist = false;
                }
                else
                {
                    this._isPlaylist = value;
                }

                // Every assignment sets the column sort modes again, even when the value has not
                // changed.
                this.SortEnabled(!this._isPlaylist);
            }
        }

        /// <summary>
        /// グリッドがフィルタリングされた状態化
        /// 濃くリストの状態が、現在の保存されているリストの状態Defaultビューと違うので、保存して再表示するには濃くリスト開く必要がある。
        /// </summary>
        private bool IsRowsFilterd
        {
            get
            {
                // True when not all artists and albums are selected or a search is active; both
                // flags come from outside through their public properties.
                bool result = this.IsSelectedAllAtristAndAlbbum;

                if (result.Equals(false)  //全てのアルバム・アーティストが選択されていないとき
                    || this.IsSerchText.Equals(true))  //検索中のとき
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// ドラグ終了位置までの間に挿入される行をスクロールさせる
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントのデータ</param>
        private void timerScroll_Tick(object sender, EventArgs e)
        {
            int rowIndex = 0;
            // Uses the live cursor position, as a timer tick carries no pointer data; over the
            // column headers the grid scrolls up, anywhere else it can only scroll down.
            Point mousePointClient = this.PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y));
            DataGridView.HitTestInfo hitTestInfo = this.HitTest(mousePointClient.X, mousePointClient.Y);

            if (hitTestInfo.Type.Equals(DataGridViewHitTestType.ColumnHeader))  //ヘッダ位置にドロップしたとき
            {
                rowIndex = this.Rows.GetFirstRow(DataGridViewElementStates.Displayed);

                // With row 5 first displayed, one tick shows row 4 first and aims the drop at row
                // 4; once row 0 is first there is nothing above and the timer stops.
                if (rowIndex > 0)
                {
                    rowIndex--;
                    this.FirstDisplayedScrollingRowIndex = rowIndex;
                    this._dropRowIndex = rowIndex;  //ドロップ対象行はスクロール位置に追従。
                    this._rowOver = rowIndex;  //ドロップ対象行はスクロール位置に追従。
                    this.Invalidate(); //矩形の無効化
                                       //この行がないと行移動中のインジケータ枠が確定位置から移動しないで前回描いた位置から動かない。
                }
                else  //ドロップ対象行は無しのはずなのでスクロールを止める
                {
                    this.timerScroll.Stop();

                    this.Invalidate(); //矩形の無効化
                                       //この行がないと行移動中のインジケータ枠が確定位置から移動しないで前回描いた位置から動かない。
                }
            }
            else  //セル位置にドロップしたとき
            {
                rowIndex = this.Rows.GetLastRow(DataGridViewElementStates.Displayed);

                // Scrolling down continues only while the drop target is still the last displayed
                // row; moving the pointer away stops the timer on the next tick.
                if (this._dropRowIndex.Equals(rowIndex))  //対象行判定が効いた位置が表示領域最下位置のとき
                {
                    if (rowIndex < this.Rows.Count)  //スクロールできる行が存在する
                    {
                        this.EraseDropLine();  //ドロップ挿入位置を示すインジケータを描画クリア。

                        // Scrolls one row per tick; the drop target follows the new first
                        // displayed row.
                        this.FirstDisplayedScrollingRowIndex = this.FirstDisplayedScrollingRowIndex + 1;
                        this._dropRowIndex = this.FirstDisplayedScrollingRowIndex;  //ドロップ対象行は移動で隠れた行の次から
                        this._rowOver = this._dropRowIndex;  //ドロップ対象行は移動で隠れた行の次から

                        // When the last displayed row is already the grid's last row, the timer
                        // stops after this tick, so no further scroll is attempted.
                        if (rowIndex == this.Rows.Count - 1)  //スクロールしすぎ
                        {
                            this.timerScroll.Stop();  //最下位置を越えてまでオーバースクロールしないように停止。
                        }
                        else
                        {
                            this.Invalidate(); //矩形の無効化
                        }
                    }
                    else  //ドロップ対象行は無しのはずなのでスクロールを止める
                    {
                        this.timerScroll.Stop();
                    }
                }
                else
                {
                    this.timerScroll.Stop();
                }
            }
        }

        /// <summary>
        /// 指定の項目を持つ列を新規に登録する
        /// </summary>
        /// <param name="headerText">ヘッダー項目</param>
        /// <param name="displayIndex">表示位置</param>
        /// <param name="width">幅</param>
        /// <param name="visible">表示状態</param>
        public void AddStarImageColumn(string headerText, int displayIndex, int width, bool visible)
        {
            // Adds the unbound rating column; OnCellFormatting supplies its bitmap from
            // USER_RATING each time a cell is formatted.
            DataGridViewImageColumn imageColumn = new DataGridViewImageColumn();
            imageColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            imageColumn.ImageLayout = DataGridViewImageCellLayout.Normal;
            imageColumn.Name = this.StarImageColumnName;
            imageColumn.Width = width;
            imageColumn.DisplayIndex = displayIndex;
            imageColumn.HeaderText = headerText;
            // Header clicks on this column never sort it directly; OnColumnHeaderMouseClick
            // forwards them to USER_RATING.
            imageColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            imageColumn.Visible = visible;
            this.Columns.Add(imageColumn);
        }

        /// <summary>
        /// 指定の項目を持つ列を新規に登録する(ライブラリ登録済み曲用)
        /// </summary>
        public void AddStarImageColumn()
        {
            // Variant with a hidden column at default width and position; VisibleStarImageColumn
            // can show and place it later.
            DataGridViewImageColumn imageColumn = new DataGridViewImageColumn();
            imageColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            imageColumn.ImageLayout = DataGridViewImageCellLayout.Normal;
            imageColumn.Name = this.StarImageColumnName;
            imageColumn.Visible = false;
            this.Columns.Add(imageColumn);
        }

        /// <summary>
        /// お気に入り用指定の列を削除する
        /// </summary>
        public void RemoveStarImageColumn()
        {
            // Removing by name needs the column to exist, so call this only after one of the
            // AddStarImageColumn overloads.
            this.Columns.Remove(this.StarImageColumnName);
        }

        /// <summary>
        /// 指定の列の表示状態を変更する
        /// </summary>
        /// <param name="displayIndex">表示位置</param>
        /// <param name="visible">表示状態</param>
        public void VisibleStarImageColumn(int displayIndex, bool visible)
        {
            // The name indexer returns null for a missing column, so this does nothing when the
            // rating column was never added.
            if (this.Columns[this.StarImageColumnName] != null)
            {
                Columns[this.StarImageColumnName].DisplayIndex = displayIndex;
                this.Columns[this.StarImageColumnName].Visible = visible;
            }
        }

        /// <summary>
        /// 指定の列の表示状態を変更する
        /// </summary>
        /// <param name="visible">表示状態</param>
        public void VisibleStarImageColumn(bool visible)
        {
            if (this.Columns[this.StarImageColumnName] != null)
            {
                // Keeps the column's current display position and changes only its visibility.
                VisibleStarImageColumn(this.Columns[this.StarImageColumnName].DisplayIndex, visible);
            }
        }

        /// <summary>
        /// 指定の列を返す
        /// </summary>
        /// <returns>指定の列</returns>
        public DataGridViewColumn GetStarImageColumn()
        {
            // null when the rating column has not been added.
            DataGridViewColumn column = null;

            if (this.Columns[this.StarImageColumnName] != null)
            {
                column = this.Columns[this.StarImageColumnName];
            }

            return column;
        }

        /// <summary>
        /// お気に入り用指定の列を返す
        /// </summary>
        /// <returns></returns>
        public string GetStartImageColumnName()
        {
            // Returns the name only while the column exists, otherwise null.
            if (this.Columns[this.StarImageColumnName] != null)
            {
                return this.StarImageColumnName;
            }

            return null;
        }

        #region DragDrop

        /// <summary>
        /// エクスプローラからのドラッグドロップが受け入れ可能か
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool IsAcceptedDragDropFromExplore(DragEventArgs e)
        {
            // Only payloads carrying FileDrop can pass, and of the display modes listed only
            // LIBRARY_ALLSONGS accepts them; in any other mode the last branch also yields false.
            bool result = false;

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                if (this.DisplayMode.Equals(DISPLAY_MODE.LIBRARY_ALLSONGS))
                {
                    result = true;
                }
                else if (this.DisplayMode.Equals(DISPLAY_MODE.LIBRARY_PLAYLIST))
                {
                    result = false;
                }
                else if (this.DisplayMode.Equals(DISPLAY_MODE.TARGET_ALLSONGS))
                {
                    result = false;
                }
                else if (this.DisplayMode.Equals(DISPLAY_MODE.TARGET_PLAYLIST))
                {
                    result = false;
                }
                else if (e.Data.GetDataPresent("KMM_SONG_ID")
                   || e.Data.GetDataPresent("KMM_PLAYLIST_INFO"))
                {
                    result = false;  //プレイリストの移動による変更では受け入れない
                }
            }

            return result;
        }

        /// <summary>
        /// ドラッグドロップen再生順変更ができるか
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool IsAcceptedDragDropForPlaylistNumberChange(DragEventArgs e)
        {
            // A reorder drop needs song IDs in the "KMM_SONG_ID" format (as OnMouseMove writes
            // them), playlist mode and an unfiltered view; if any of the three is missing, the
            // drop is refused.
            bool result = false;

            if (e.Data.GetDataPresent("KMM_SONG_ID") && this.IsPlaylist)
            {
                if (IsRowsFilterd.Equals(false))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// ドラッグドロップが記録メディアからか
        /// </summary>
        public bool IsDragDropFrimExplore(DragEventArgs e)
        {
            // Any payload with FileDrop counts as a file drop, even if it also carries song data.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return true;
            }

            return false;
        }

        #region public property

        /// <summary>
        /// 表示モード
        /// </summary>
        public DISPLAY_MODE DisplayMode
        {
            get
            {
                return this._displayMode;
            }
            set
            {
                this._displayMode = value;

                // Only the four modes listed change IsPlaylist; any other value leaves it as it
                // was. The IsPlaylist setter reads IsAutoPlaylist at this moment, so that flag
                // needs to be set first.
                switch (this._displayMode)
                {
                    case DISPLAY_MODE.LIBRARY_ALLSONGS:      //ライブラリ登録済み曲
                    case DISPLAY_MODE.LIBRARY_PLAYLIST:      //ライブラリプレイリスト
                    case DISPLAY_MODE.TARGET_ALLSONGS:       //ターゲット登録済み曲
                        this.IsPlaylist = false;             //プレイリスト機能オフ
                        break;
                    case DISPLAY_MODE.TARGET_PLAYLIST:       //ターゲットプレイリスト
                        this.IsPlaylist = true;              //プレイリスト機能オン
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 自動プレイリストかどうか
        /// </summary>
        public bool IsAutoPlaylist
        {
            get
            {
                return _isAutoPlaylist;
            }

            set
            {
                // Changing this alone does not re-evaluate IsPlaylist; assign DisplayMode again
                // for it to take effect.
                _isAutoPlaylist = value;
            }
        }

        /// <summary>
        /// ドラグしている行の移動先を示すインデックス
        /// </summary>
        public int DropRowIndex
        {
            get
            {
                // Insertion index for a reorder drop: a row index, Rows.Count for after the last
                // row, or -1 for no target. It is reset to -1 on the next mouse press and when a
                // drag leaves the grid.
                return this._dropRowIndex;
            }
        }

        /// <summary>
        /// 選択行の順序被選択順を返す
        /// </summary>
        /// <returns>順序付き曲IDの配列</returns>
        public string[] GetSelectedRows()
        {
            List<String> seletedList = this.GetSelectedRowList();
            String[] selectedArray = null;

            // Returns null, not an empty array, when nothing is selected.
            if (seletedList != null && seletedList.Count > 0)
            {
                selectedArray = seletedList.ToArray();
            }

            return selectedArray;
        }

        /// <summary>
        /// 現在選択中の行を順序つきで返す
        /// </summary>
        /// <returns>順序付き行のリスト</returns>
        public List<String> GetSelectedRowList()
        {
            List<String> selected = null;

            // Returns null when no row is selected; otherwise the selected rows are put in
            // DragSongInfo's sort order before their song IDs are taken.
            if (this.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
            {
                List<DragSongInfo> selectedOrder = new List<DragSongInfo>();
                foreach (DataGridViewRow itr in this.SelectedRows)
                {
                    //検索項目を動的にするなら"SONG_ID"の部分を検索先のデータプロパティ名に置き換える
                    string uuId = itr.Cells["SONG_ID"].Value.ToString();  //曲IDを外部と通信するときはString型にするA.
                    DragSongInfo info = new DragSongInfo(itr.Index, uuId);
                    selectedOrder.Add(info);
                }

                selectedOrder.Sort();
                selected = new List<string>();
                foreach (DragSongInfo itr in selectedOrder)
                {
                    selected.Add(itr.SongId);
                }
            }

            return selected;
        }

        /// <summary>
        /// 現在何行選択しているか取得
        /// </summary>
        /// <returns></returns>
        public List<DragSongInfo> GetDragSongInfo()
        {
            // Never null: an empty list when nothing is selected, otherwise the entries in
            // DragSongInfo's sort order.
            List<DragSongInfo> selectOrder = new List<DragSongInfo>();

            foreach (DataGridViewRow itr in this.SelectedRows)
            {
                string uuId = itr.Cells["SONG_ID"].Value.ToString();
                DragSongInfo info = new DragSongInfo(itr.Index, uuId);
                selectOrder.Add(info);
            }

            selectOrder.Sort();

            return selectOrder;
        }

        /// <summary>
        /// 現在選択中の先頭の行を取得する
        /// </summary>
        /// <returns></returns>
        public int GetStartSeletedRowIndex()
        {
            int startIndex = -1;
            List<DragSongInfo> selectOrder = this.GetDragSongInfo();

            if (selectOrder != null)
            {
                if (selectOrder.Count > 0)
                {
                    // Takes the first entry after sorting; -1 when nothing is selected.
                    startIndex = selectOrder[0].RowIndex;
                }
            }

            return startIndex;
        }

        /// <summary>
        /// データソースのすべての曲IDを取得する
        /// </summary>
        /// <returns>曲IDの配列</returns>
        public string[] GetSongIds()
        {
            string[] songIds = null;

            // Reads the bound DataTable directly, so the IDs are in table order, not the grid's
            // sorted order, and include rows hidden by a filter; returns null when the source is
            // not a DataTable.
            DataTable dt = this.DataSource as DataTable;
            if (dt != null)
            {
                int rowCnt = dt.Rows.Count;
                songIds = new string[rowCnt];

                DataRow dr = null;
                for (int i = 0; i < rowCnt; i++)
                {
                    dr = dt.Rows[i];
                    songIds[i] = (string)dr["SONG_ID"];
                }
            }

            return songIds;
        }

        /// <summary>
        /// 表示されている行が、ターゲットDBから持ってきたすべてのリストかどうかを示す値を取得または設定します。
        /// </summary>
        public bool IsSelectedAllAtristAndAlbbum 
        {
            get
            {
                return this._IsSelectedAllArtistAndAlbum;
            }
            set
            {
                // Read by IsRowsFilterd and SetRowSelectionChangingState; setting it repaints
                // nothing and does not re-filter.
                this._IsSelectedAllArtistAndAlbum = value;
            }
        }
        /// <summary>
        /// 検索中かどうかを示す値を取得または設定します。
        /// </summary>
        public bool IsSerchText
        {
            get
            {
                return this._IsSerchText;
            }
            set
            {
                this._IsSerchText = value;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// スクロールイベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnScroll(ScrollEventArgs e)
        {
            // On horizontal scroll, selected rows are repainted because the gradient in
            // RowPrePaint is sized by HorizontalScrollingOffset, which has just changed.
            if (e.ScrollOrientation.Equals(ScrollOrientation.HorizontalScroll))
            {
                foreach (DataGridViewRow itr in this.SelectedRows)
                {
                    if (itr.Selected)  //アルバムの行を選択し実行したらアルバムの構成曲数だけまわる
                    {
                        this.InvalidateRow(itr.Index);
                    }
                }
            }

            base.OnScroll(e);
        }

        /// <summary>
        /// セル描画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IxdavoDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells are painted completely here: flat background, border, white text and
            // the sort glyph. Handled is set first, so the base does not paint the header even if
            // drawing stops on an exception.
            if (e.RowIndex < 0)  //タイトル
            {
                try
                {
                    e.Handled = true;
                    this.TextStringFormat.Alignment = StringAlignment.Near;

                    Rectangle textRect = Rectangle.Empty;
                    Rectangle arrowRect = Rectangle.Empty;
                    Image arrowImage = null;

                    DataGridViewColumn drawColumn = this.Columns[e.ColumnIndex];
                    // The rating column shows USER_RATING's sort glyph, because clicks on its
                    // header sort that column.
                    if (drawColumn.Name.Equals(this.StarImageColumnName))
                    {
                        drawColumn = this.Columns["USER_RATING"];
                    }

                    //列ヘッダーのテキストの描画矩形、ソート記号の描画矩形、
                    //ソート記号のイメージを取得する。
                    bool sortDraw = this.GetDrawColumnInfo(drawColumn, e.CellBounds, ref textRect, ref arrowRect, ref arrowImage);

                    //列ヘッダセル背景描画
                    e.Graphics.FillRectangle(this.ColumnBrush, e.CellBounds);
                    // One pixel less in width and height keeps the right and bottom border lines
                    // inside the cell bounds.
                    Rectangle colmunBorder = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width - 1, e.CellBounds.Height - 1);
                    e.Graphics.DrawRectangle(this.ColumnPen, colmunBorder);

                    //TextRendererを使用して列ヘッダーテキスト描画
                    TextFormatFlags columnTextFlags = TextFormatFlags.EndEllipsis |
                                                      TextFormatFlags.NoPrefix |
                                                      TextFormatFlags.VerticalCenter |
                                                      TextFormatFlags.PreserveGraphicsClipping;

                    // Text is clipped to textRect, which GetDrawColumnInfo narrows to leave room
                    // for the glyph and ends with an ellipsis when too long.
                    TextRenderer.DrawText(e.Graphics, e.Value.ToString(), e.CellStyle.Font, textRect, Color.White, columnTextFlags);

                    //列ヘッダーのソート記号を描画
                    if (sortDraw)
                    {
                        e.Graphics.DrawImage(arrowImage, arrowRect);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Selected data cells are drawn here without a background, over the gradient
            // RowPrePaint laid down; unselected cells are left to the base, except IMPORT_FOLDER.
            if (e.RowIndex >= 0)  //データ行
            {
                if ((e.State & DataGridViewElementStates.Selected) != 0)  //選択行
                {
                    e.Handled = true;
                    // Images are recognised by the runtime type name of the formatted value; a
                    // Bitmap is drawn at its own size, never scaled, placed by column.
                    if (e.FormattedValue.GetType().ToString().Equals("System.Drawing.Bitmap"))
                    {
                        if (this.Columns[e.ColumnIndex].Name.Equals("ANALYZE_STATUS_IMAGE"))
                        {
                            // Centres the icon, then moves it one pixel up and left: a 16×16 icon
                            // in a 60×21 cell gives hCell 30 and vCell 10, so it is drawn at X+21,
                            // Y+1. An odd width rounds up, so 61 gives hCell 31.
                            int hArrangeSize = ((System.Drawing.Image)e.FormattedValue).Width / 2;
                            int vArrangeSize = ((System.Drawing.Image)e.FormattedValue).Height / 2;
                            int hCell = (int)((float)e.CellBounds.Width / 2F + 0.5F);
                            int vCell = e.CellBounds.Height / 2;
                            e.Graphics.DrawImage((System.Drawing.Image)e.FormattedValue,
                                new Rectangle(e.CellBounds.X + hCell - hArrangeSize - 1,
                                e.CellBounds.Y + vCell - vArrangeSize - 1,
                                ((Image)e.FormattedValue).Width,
                                ((Image)e.FormattedValue).Height));
                        }
                        else if (this.Columns[e.ColumnIndex].Name == "PLAY_STATUS_IMAGE")
                        {
                            // Play-status icons sit two pixels in from the left at the top of the
                            // cell; other images sit at the left edge, two pixels down.
                            e.Graphics.DrawImage((System.Drawing.Image)e.FormattedValue,
                                new Rectangle(e.CellBounds.X + 2,
                                e.CellBounds.Y,
                                ((Image)e.FormattedValue).Width,
                                ((Image)e.FormattedValue).Height));
                        }
                        else
                        {
                            e.Graphics.DrawImage((System.Drawing.Image)e.FormattedValue,
                                new Rectangle(e.CellBounds.X,
                                e.CellBounds.Y + 2,
                                ((Image)e.FormattedValue).Width,
                                ((Image)e.FormattedValue).Height));
                        }
                    }
                    else
                    {
                        // Text on a selected row is white while the grid has focus and ForeColor
                        // otherwise, matching the focused and unfocused gradients in RowPrePaint.
                        Color cellForeColor = this.ForeColor;

                        if (this.Focused)
                        {
                            cellForeColor = Color.White;
                        }

                        string cellText = e.FormattedValue.ToString();

                        Rectangle cellTextRect = new Rectangle(e.CellBounds.X, e.CellBounds.Y,
                                                            e.CellBounds.Width, e.CellBounds.Height);

                        TextFormatFlags cellTextFlags = TextFormatFlags.NoPrefix |
                                                        TextFormatFlags.VerticalCenter |
                                                        TextFormatFlags.PreserveGraphicsClipping;

                        // Folder paths are shortened in the middle (PathEllipsis) so the end of
                        // the path stays visible; other text is cut at its end.
                        if (this.Columns[e.ColumnIndex].Name == "IMPORT_FOLDER")
                        {
                            cellTextFlags |= TextFormatFlags.PathEllipsis;
                        }
                        else
                        {
                            cellTextFlags |= TextFormatFlags.EndEllipsis;

                            if (e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleRight)
                            {
                                cellTextFlags |= TextFormatFlags.Right;
                                // Right-aligned text is moved one pixel in from the right border.
                                cellTextRect.Width -= 1;
                            }
                        }

                        TextRenderer.DrawText(e.Graphics, cellText, e.CellStyle.Font, cellTextRect, cellForeColor, cellTextFlags);
                    }

                    //選択された行のセル枠の描画
                    e.Graphics.DrawRectangle(GridPen, e.CellBounds.X - 1, e.CellBounds.Y - 1,
                        e.CellBounds.Width, e.CellBounds.Height);

                }
                else if (this.Columns[e.ColumnIndex].Name == "IMPORT_FOLDER")  //未選択行
                {
                    //フォルダ名は'IMPORT_FOLDER'なので行数によらず描画される
                    //3列フォーマットは実行せず、フォルダ列のみ割当
                    e.Handled = true;
                    Rectangle cellTextRect = new Rectangle(e.CellBounds.X, e.CellBounds.Y,
                                                        e.CellBounds.Width, e.CellBounds.Height);
                    string cellText = e.FormattedValue.ToString();

                    // Unselected folder cells draw their own background, text and border, because
                    // Handled keeps the base from painting them; the fill leaves the last pixel
                    // column and row for the border.
                    using (Brush backColorBrush = new SolidBrush(e.CellStyle.BackColor))
                    {
                        Rectangle backRect = new Rectangle(e.CellBounds.X, e.CellBounds.Y,
                                                         e.CellBounds.Width - 1, e.CellBounds.Height - 1);   //セル枠を除く範囲
                        e.Graphics.FillRectangle(backColorBrush, backRect);
                    }

                    //TextRendererを使用してテキストを描画します。
                    TextRenderer.DrawText(e.Graphics, cellText, e.CellStyle.Font,
                        cellTextRect, this.ForeColor,
                        TextFormatFlags.NoPrefix | TextFormatFlags.PathEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping);

                    //未選択行のセル枠を描画
                    using (Pen cellBorderPen = new Pen(this.GridColor))
                    {
                        e.Graphics.DrawRectangle(cellBorderPen, e.CellBounds.X - 1, e.CellBounds.Y - 1,
                        e.CellBounds.Width, e.CellBounds.Height);  //セル枠4線描画
                    }
                }
            }
        }

        /// <summary>
        /// 行描画
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="DataGridViewRowPrePaintEventArgs"/> that contains the event data.</param>
        private void IxdavoDataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // The focus rectangle is never painted on any row.
            e.PaintParts &= ~DataGridViewPaintParts.Focus;

            if (e.RowIndex >= 0)
            {
                Rectangle bounds = new Rectangle(0, e.RowBounds.Y,  //セル枠は含まない位置にRowBounds-1しないでRowBoundsをそのまま使うことにより枠を含める
                                            this.Width, e.RowBounds.Height);

                // The gradient covers the total width of the visible columns minus the horizontal
                // scroll: widths 20, 60 and 200 with an offset of 30 give 250 pixels, starting at
                // RowBounds.Left + 1.
                Rectangle leftColumn = new Rectangle(e.RowBounds.Left + 1, e.RowBounds.Top,
                                            this.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Sum(c => c.Width) - this.HorizontalScrollingOffset, // GetColumnsWidth returns 0 on Mono
                                            e.RowBounds.Height);
                if ((e.State & DataGridViewElementStates.Selected) != 0)
                {
                    // Handled stays false so the base still paints the cells, and CellPainting
                    // then takes over for the selected ones.
                    e.Handled = false;
                    // CellPainting draws selected cells without background; with the Background part
                    // Mono's row fills each cell white first, over the gradient.
                    e.PaintParts &= ~DataGridViewPaintParts.Background;

                    // The whole row width, including the area to the right of the last column, is
                    // cleared to BackColor first; the gradient then covers only the column area.
                    using (Brush backgroundBrush = new SolidBrush(this.BackColor))
                    {
                        e.Graphics.FillRectangle(backgroundBrush, bounds);
                    }

                    if (this.Focused)
                    {
                        using (LinearGradientBrush colorBrush = new LinearGradientBrush(leftColumn, Color.FromArgb(89, 120, 150), Color.FromArgb(161, 186, 236), LinearGradientMode.Horizontal))
                        {
                            e.Graphics.FillRectangle(colorBrush, leftColumn);
                        }
                    }
                    else
                    {
                        using (LinearGradientBrush colorBrush = new LinearGradientBrush(leftColumn, Color.LightGray, Color.WhiteSmoke, LinearGradientMode.Horizontal))
                        {
                            e.Graphics.FillRectangle(colorBrush, leftColumn);
                        }
                    }
                }
                else
                {
                    // Unselected rows fill only the column area; the base then paints their cells
                    // with its normal parts.
                    using (Brush backgroundBrush = new SolidBrush(this.BackColor))
                    {
                        e.Graphics.FillRectangle(backgroundBrush, leftColumn);
                    }
                }
            }
        }

        /// <summary>
        /// フォーカスを得た時
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
            // A focus change re-arms the Return notification, so a key-up missed while focus was
            // elsewhere cannot block the next Enter, and selected rows repaint to switch between
            // focused and unfocused colours.
            this._enterKeyDown = false;
            this.InvalidateSelectedRow();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// フォーカスを失った時
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            this._enterKeyDown = false;
            this.InvalidateSelectedRow();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// ヘッダーをクリックした時
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                // Right clicks never sort; they only open DisplayItemContextMenu at the cursor,
                // converted to client coordinates.
                Point mouseClick = Control.MousePosition;
                Point clickPoint = new Point(mouseClick.X, Control.MousePosition.Y);

                this.DisplayItemContextMenu.Show(this, this.PointToClient(clickPoint));
            }
            else
            {
                DataGridViewColumn clickCell = this.Columns[e.ColumnIndex];
                if (clickCell.Name.Equals(this.StarImageColumnName))
                {
                    // The click is passed to the base as a click on USER_RATING, so sorting uses
                    // the rating value rather than the unbound image column.
                    DataGridViewColumn newColumn = this.Columns["USER_RATING"];

                    MouseEventArgs ma = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
                    DataGridViewCellMouseEventArgs newEvent = new DataGridViewCellMouseEventArgs(newColumn.Index, e.RowIndex, e.Location.X, e.Location.Y, ma);
                    base.OnColumnHeaderMouseClick(newEvent);
                }
                else if (clickCell.Name == "PLAY_STATUS_IMAGE")
                {
                    // Clicks on the play-status header never sort; they only raise
                    // PlayStateColumnHeaderClick.
                    this.PlayStateColumnHeaderClickEvent();
                }
                else
                {
                    base.OnColumnHeaderMouseClick(e);
                }
            }
        }
        /// <summary>
        /// 列ヘッダーのテキストの描画矩形、ソートグリフの描画矩形およびイメージを取得する
        /// </summary>
        /// <param name="column">対象の列</param>
        /// <param name="cellBounds">列ヘッダーのセルの矩形</param>
        /// <param name="textRect">列ヘッダーのテキスト矩形</param>
        /// <param name="arrowRect">列のソートグリフの矩形</param>
        /// <param name="arrowImage">列のソートグリフのイメージ</param>
        private bool GetDrawColumnInfo(DataGridViewColumn column, Rectangle cellBounds, ref Rectangle textRect,
                                            ref Rectangle arrowRect, ref Image arrowImage)
        {
            bool result = false;
            // Returns true only when the column has a sort direction and a matching image is set;
            // arrowRect is left untouched otherwise.
            arrowImage = null;

            switch (column.HeaderCell.SortGlyphDirection)
            {
                case SortOrder.Ascending:
                    if (this.SortImageAscending != null)
                    {
                        arrowImage = this.SortImageAscending;
                    }
                    break;
                case SortOrder.Descending:
                    if (this.SortImageDescending != null)
                    {
                        arrowImage = this.SortImageDescending;
                    }
                    break;
                case SortOrder.None:
                    break;
            }

            int leftSpace = 6;
            int rightSpace = 3;
            int useArrowWidth = 0;

            if (arrowImage != null)
            {
                int arrowCellPosY = cellBounds.Height / 2;
                int arrowImageHalfHeight = arrowImage.Height / 2;

                // The glyph is right-aligned 3 pixels from the cell edge and centred vertically: a
                // 100×24 header at (0, 0) with an 8×6 arrow gives arrowRect (89, 9, 8, 6).
                arrowRect =
                new Rectangle(cellBounds.Right - rightSpace - arrowImage.Width,
                cellBounds.Top + arrowCellPosY - arrowImageHalfHeight, arrowImage.Width, arrowImage.Height);

                useArrowWidth = arrowImage.Width;

                result = true;
            }

            // Text gets 6 pixels on the left and ends before the glyph: for the same header its
            // width is 100 − 7 − 3 − 8 = 82, or 90 without a glyph.
            textRect =
            new Rectangle(cellBounds.X + leftSpace, cellBounds.Y,
                        cellBounds.Width - (leftSpace + 1) - rightSpace - useArrowWidth, cellBounds.Height - 1);

            return result;
        }

        /// <summary>
        /// セルフォーマット
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            string columnName = this.Columns[e.ColumnIndex].Name;

            // The rating bitmap is built again on every format call from the row's USER_RATING
            // value.
            if (columnName.Equals(this.StarImageColumnName))
            {
                e.FormattingApplied = true;
                int recCnt = 0;
                try
                {
                    // USER_RATING has to hold a boxed int; any other value fails the unboxing cast
                    // and counts as 0 stars.
                    recCnt = (int)this.Rows[e.RowIndex].Cells["USER_RATING"].Value;
                }
                catch (Exception)
                {
                    recCnt = 0;
                }
                finally
                {
                    // Because this is in finally, a bitmap is assigned whether or not the read
                    // succeeded.
                    e.Value = this.CreateRatingStar(recCnt);
                }
            }
            else if (columnName.Equals("IMPORT_FOLDER"))
            {
                // Stored paths become real paths only when a ManagedPathContext is set; otherwise
                // the raw value is shown.
                if (this._managedPathContext != null)
                {
                    e.FormattingApplied = true;
                    ManagedFilePath imsportFolder = new ManagedFilePath(this.Rows[e.RowIndex].Cells["IMPORT_FOLDER"].Value.ToString());
                    e.Value = this._managedPathContext.GetRealPath(imsportFolder);
                }
            }
            else if (columnName.Equals("DURATION"))
            {
                e.FormattingApplied = true;
                // DURATION, SAMPLE_RATE, BIT_RATE and FILE_SIZE are unboxed as int, so their
                // columns have to hold Int32 values.
                int durationMS = (int)this.Rows[e.RowIndex].Cells["DURATION"].Value;
                e.Value = MusicFileInfoUtility.ToDurationDisplayString(durationMS);
            }
            else if (columnName.Equals("SAMPLE_RATE"))
            {
                e.FormattingApplied = true;
                int sampleRate = (int)this.Rows[e.RowIndex].Cells["SAMPLE_RATE"].Value;
                e.Value = MusicFileInfoUtility.ToSamplingRateDisplayString(sampleRate);
            }
            else if (columnName.Equals("BIT_RATE"))
            {
                e.FormattingApplied = true;
                int bitrate = (int)this.Rows[e.RowIndex].Cells["BIT_RATE"].Value;
                e.Value = MusicFileInfoUtility.ToBitrateDisplayString(bitrate);
            }
            else if (columnName.Equals("FILE_SIZE"))
            {
                e.FormattingApplied = true;
                int fileSize = (int)this.Rows[e.RowIndex].Cells["FILE_SIZE"].Value;
                // Since the size is an int, the value passed here is at most 2,147,483,647 bytes.
                e.Value = MemorySizeUtility.ToDisplayString(fileSize);
            }
            else if (columnName.Equals("ANALYZE_STATUS_IMAGE"))
            {
                e.FormattingApplied = true;
                // While a binding is in progress every row shows the not-yet icon instead of
                // looking up its status; OnDataBindingComplete repaints the column once BindingEnd
                // reports the binding is over.
                if (!this.BindingStatus)
                {
                    e.Value = this.GetAnalyzeStatusImage(e.RowIndex);
                }
                else
                {
                    e.Value = this.AnalyzeStateIconNotYet;
                }

                e.FormattingApplied = true;
            }
            else if (columnName == "PLAY_STATUS_IMAGE")
            {
                // The row's own PLAY_STATUS wins for NotFound and the lookup states; for any other
                // value, the row marked by SetPlayBackStatus shows _playbackStatus. On row 7,
                // marked with Play, PLAY_STATUS 0 shows the play icon, while PLAY_STATUS 1 still
                // shows not-found.
                DataGridViewRow nowRow = null;
                DataGridViewCell nowStatusCell = null;
                int status = 0;

                try
                {
                    nowRow = this.Rows[e.RowIndex];
                    nowStatusCell = nowRow.Cells[e.ColumnIndex];
                    status = (int)nowStatusCell.Value;

                    switch ((PlayStatus)status)
                    {
                        case PlayStatus.NotFound:
                        case PlayStatus.LookupWait:
                        case PlayStatus.GeneratigFingerprint:
                        case PlayStatus.Lookup:
                            break;
                        default:
                            if (e.RowIndex == this._playStatusRowIndex)
                            {
                                status = (int)this._playbackStatus;
                            }
                            break;
                    }

                    e.Value = this.GetPlayStateIcon((PlayStatus)status);
                    e.FormattingApplied = true;
                }
                catch (Exception)
                {
                }
            }
            else if (columnName.GetType().Name == "String")
            {
                // Name is a string, so this test holds for every column that reaches it; for the
                // listed text columns, carriage returns and line feeds are removed so the value
                // shows on one line.
                switch (columnName)
                {
                    case "SONG_NAME":
                    case "ARTIST_NAME":
                    case "ALBUM_NAME":
                    case "COMPOSER_NAME":
                    case "CONDUCTOR_NAME":
                    case "DESCRIPTION":
                    case "GENRE_NAME":
                    case "PUBLISHER":
                    case "WRITER_NAME":
                        // Empty strings are left as they are.
                        if ((string)e.Value != "")
                        {
                            string valueNew = (string)e.Value;
                            e.Value = valueNew.Replace("\r", "").Replace("\n", "");
                            e.FormattingApplied = true;
                        }
                        break;
                }
            }

            // The base still raises CellFormatting, so subscribers see the values set above and
            // can override them.
            base.OnCellFormatting(e);
        }

        /// <summary>
        /// お気に入り用イメージを合成する
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private Bitmap CreateRatingStar(int val)
        {
            // A 62×12 bitmap with five 12-pixel slots starting at x = 2; val 3 fills the slots at
            // x 2, 14 and 26 and leaves the rest transparent. Any val of 5 or more fills all five,
            // and 0 or less fills none.
            Bitmap bmp = new Bitmap(62, 12);
            Graphics g = Graphics.FromImage(bmp);
            for (int i = 0; i < 5; i++)
            {
                bool draw;
                if (val >= i + 1)
                {
                    draw = true;
                }
                else
                {
                    draw = false;
                }
                Rectangle rect = new Rectangle((12 * i) + 2, 0, 12, 12);

                this.DrawStar(g, rect, draw);
            }

            return bmp;
        }

        /// <summary>
        /// お気に入りイメージを描画する
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="drawIcon"></param>
        private void DrawStar(Graphics g, Rectangle rect, bool drawIcon)
        {
            // Empty slots are not drawn at all, so unrated stars show whatever lies behind the
            // bitmap.
            if (drawIcon)
            {
                if (this._startImage != null)
                {
                    g.DrawImage(this._startImage, rect);
                }
            }
        }

        /// <summary>
        /// フォルダパス情報を取得または設定します。
        /// </summary>
        public ManagedPathContext DataGridManagedPathContext
        {
            get
            {
                return _managedPathContext;
            }

            set
            {
                _managedPathContext = value;
            }
        }

        /// <summary>
        /// 再描画する
        /// </summary>
        /// <param name="handle"></param>
        public void RedrawDataGridView(IntPtr handle)
        {
            // Growing the control by one pixel and then restoring its size makes resize handling
            // run twice, laying the grid out again at its original size.
            int w, h;

            w = this.Size.Width;
            h = this.Size.Height;
            this.Size = new Size(this.Size.Width + 1, this.Size.Height + 1);
            this.Size = new Size(w, h);
        }

        /// <summary>
        /// 扱いは怪しいが。
        /// </summary>
        public void SetLastColumnFill()
        {
        }

        /// <summary>
        /// 昇順ソートの記号のイメージ
        /// </summary>
        [Category("ソート方向イメージ")]
        [Description("昇順ソートイメージを指定します。")]
        public Image SortImageAscending
        {
            get
            {
                return this._sortImageAscending;
            }
            set
            {
                this._sortImageAscending = value;
                // Invalidates so the headers are redrawn with the new glyph.
                this.Invalidate();
            }
        }

        /// <summary>
        /// 降順ソートの記号のイメージ
        /// </summary>
        [Category("ソート方向イメージ")]
        [Description("降順ソートイメージを指定します。")]
        public Image SortImageDescending
        {
            get
            {
                return this._sortImageDescending;
            }
            set
            {
                this._sortImageDescending = value;
            }
        }

        /// <summary>
        /// お気に入り用イメージ
        /// </summary>
        [Category("イメージ")]
        [Description("お気に入り用イメージを指定します。")]
        public Image StartImage
        {
            get
            {
                return this._startImage;
            }
            set
            {
                this._startImage = value;
            }
        }

        /// <summary>
        /// 進捗バーイメージ作成
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="percent"></param>
        /// <param name="columnRect"></param>
        /// <returns></returns>
        public Image CreateProgressImage(int rowIndex, int percent, Rectangle columnRect)
        {
            // The bar image is 4 pixels narrower and shorter than the rectangle given, and the
            // fill width is proportional: a 60×21 cell at 45 % gives a 56×17 image with a 25-pixel
            // fill.
            Rectangle imageRectangle = new Rectangle(0, 0, columnRect.Width - 4, columnRect.Height - 4);
            Bitmap progressBarImage = new Bitmap(imageRectangle.Width, imageRectangle.Height);

            using (Graphics g = Graphics.FromImage(progressBarImage))
            {
                //全体バー
                using (LinearGradientBrush lgb = new LinearGradientBrush(imageRectangle, Color.LightGreen, Color.Green, LinearGradientMode.Vertical))
                {
                    // The ColorBlend replaces the brush's two starting colours; its positions run
                    // from top to bottom because the gradient is vertical.
                    ColorBlend cb = new ColorBlend();
                    cb.Colors = new Color[4] { Color.WhiteSmoke, Color.FromArgb(183, 200, 243), Color.FromArgb(136, 165, 245), Color.WhiteSmoke };
                    cb.Positions = new float[4] { 0.0f, 0.25f, 0.5f, 1.0f };

                    lgb.InterpolationColors = cb;

                    int progressWidth = (imageRectangle.Width * percent) / 100;

                    Rectangle barRectangle = new Rectangle(imageRectangle.X, imageRectangle.Y,
                                                            progressWidth, imageRectangle.Height);
                    g.FillRectangle(lgb, barRectangle);  //上で指定した枠に矩形描画矩形を再作成したものを設定して描画
                }

                //進捗バー中央の文字
                using (Font f = new Font(this.Font.FontFamily, 9, FontStyle.Regular))
                {
                    Color rowPercentColor = Color.Black;

                    // The percentage is white only on a selected row while the grid has focus,
                    // matching the selected-cell text colour.
                    if (this.Rows[rowIndex].Selected
                     && this.Focused)
                    {
                        rowPercentColor = Color.White;
                    }

                    TextFormatFlags columnTextFlags = TextFormatFlags.HorizontalCenter |
                                                      TextFormatFlags.NoPrefix |
                                                      TextFormatFlags.VerticalCenter |
                                                      TextFormatFlags.PreserveGraphicsClipping;

                    Rectangle percentRect = new Rectangle(imageRectangle.X, imageRectangle.Y + 1,
                                                   imageRectangle.Width, imageRectangle.Height - 1);

                    // Text such as "45 %" is centred over the whole image, not over the filled
                    // part only.
                    TextRenderer.DrawText(g, percent.ToString() + " %", f,
                                        percentRect, rowPercentColor, columnTextFlags);
                }

                //外周線
                using (Pen p = new Pen(Color.FromArgb(205, 220, 236)))
                {
                    Rectangle hajime = new Rectangle(imageRectangle.X, imageRectangle.Y,
                                                     imageRectangle.Width - 1, imageRectangle.Height - 1);
                    g.DrawRectangle(p, hajime);
                }
            }

            return progressBarImage;
        }

        #region サーバ登録済み曲項目について

        /// <summary>
        /// サーバ登録済み曲項目用属性芽書の列を新規に登録する
        /// </summary>
        public void AddMusicSommelierAnalyzeStatusColumn()
        {
            // Adds the analysis-status column bound to "_SOM_STAT"; the image shown in each cell
            // comes from OnCellFormatting, not from the bound value.
            DataGridViewImageColumn imageColumn = new DataGridViewImageColumn();
            imageColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            imageColumn.ImageLayout = DataGridViewImageCellLayout.Normal;
            imageColumn.Name = "ANALYZE_STATUS_IMAGE";
            // With Programmatic sort mode a header click does not sort this column, until
            // SortEnabled(true) sets every column to Automatic.
            imageColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            imageColumn.Visible = true;
            imageColumn.DisplayIndex = 0;
            imageColumn.HeaderText = "";
            imageColumn.DataPropertyName = "_SOM_STAT";  //属性フォルダ表示項目にするとソート前は他画像がごちゃ混ぜ表示される。
            imageColumn.Width = 60;
            imageColumn.MinimumWidth = 60;
            imageColumn.Resizable = DataGridViewTriState.True;
            this.Columns.Add(imageColumn);
        }

        /// <summary>
        /// サーバ登録済み曲項目用再生状態の列を新規に登録する
        /// </summary>
        public void AddPlayStatusColumn()
        {
            // Adds the 20-pixel play-status column bound to PLAY_STATUS, whose values have to be
            // ints matching PlayStatus; EraseDropLine and the playback-status methods also find
            // rows through this column.
            DataGridViewImageColumn imageColumn = new DataGridViewImageColumn();
            imageColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            imageColumn.ImageLayout = DataGridViewImageCellLayout.Normal;
            imageColumn.Name = "PLAY_STATUS_IMAGE";
            imageColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            imageColumn.Resizable = DataGridViewTriState.False;
            imageColumn.Visible = true;
            imageColumn.DisplayIndex = 0;
            imageColumn.HeaderText = "";
            imageColumn.DataPropertyName = "PLAY_STATUS";
            imageColumn.Width = 20;
            imageColumn.Resizable = DataGridViewTriState.False;
            this.Columns.Add(imageColumn);
        }

        /// <summary>
        /// 属性フォルダ項目の状態を取得する
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns>属性フォルダ項目の表示用イメージ</returns>
        private Image GetAnalyzeStatusImage(int rowIndex)
        {
            Image image = null;

            // A negative index yields null.
            if (rowIndex < 0)
            {
                return image;
            }

            int cellHeight = this.Rows[rowIndex].Height;
            int cellWidth = this.Columns["ANALYZE_STATUS_IMAGE"].Width;
            Rectangle r = new Rectangle(0, 0, cellWidth, cellHeight);

            int targetId = (int)this.NowTargetID;
            string songId = (string)this.Rows[rowIndex].Cells["SONG_ID"].Value;
            // The song being analysed shows a progress bar sized to the cell instead of an icon;
            // every other row maps its stored status value through GetAnalyzeStateIcon, and
            // unknown values show the failure icon.
            if (songId == this._analyzingSongInfo.SongId)
            {
                return this.CreateProgressImage(rowIndex, this._analyzingSongInfo.Percent, r);
            }

            int status = (int)this.Rows[rowIndex].Cells["ANALYZE_STATUS_IMAGE"].Value;

            switch ((AnalzeStatus)status)
            {
                case AnalzeStatus.NotYet:
                    image = this.GetAnalyzeStateIcon(AnalyzeStatusImage.NotYet);
                    break;
                case AnalzeStatus.Analyzed:
                    image = this.GetAnalyzeStateIcon(AnalyzeStatusImage.Analyzed);
                    break;
                case AnalzeStatus.Failure:
                    image = this.GetAnalyzeStateIcon(AnalyzeStatusImage.Failure);
                    break;
                default:
                    image = this.GetAnalyzeStateIcon(AnalyzeStatusImage.Failure);
                    break;
            }

            return image;
        }

        /// <summary>
        /// 曲属性ビューを取得します。
        /// </summary>
        /// <returns>取得した曲属性ビュー</returns>
        protected DataView _getSongAttForFind()
        {
            // Builds the view on first use; later calls return the cached view for as long as
            // _view_T_SONGATT is non-null.
            DataView view_T_SONGATT = this._view_T_SONGATT;                             //キャッシュ取出し

            if (view_T_SONGATT == null)
            {
                view_T_SONGATT = new DataView();
                TableUtilitiy.SetDataTableFailSafe(view_T_SONGATT, this._dbMaster.GetSongAttTable());            //曲属性ビュー作成
                // Sorting on SONG_ID lets Find look rows up by song ID and keeps each song's rows
                // next to each other, so the callers can scan forward from the row found.
                view_T_SONGATT.Sort = "SONG_ID";                                        //曲IDソート
                                                                                        //再設定
                if (this._view_T_SONGATT != null)
                {
                    this._view_T_SONGATT.Dispose();
                }

                this._view_T_SONGATT = view_T_SONGATT;                                 //キャッシュに設定
            }

            return view_T_SONGATT;
        }

        /// <summary>
        /// 属性値状態を取得する
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns>属性状態</returns>
        /// <remarks>0：未解析、1：完了、2：解析エラー、3：解析中</remarks>
        private AnalzeStatus GetAnalyzeStatus(int rowIndex)
        {
            // An index past the last row reports NotYet.
            if (this.Rows.Count <= rowIndex)
            {
                return AnalzeStatus.NotYet;
            }

            // Failure is the default: no attribute rows for the song, no row with ATT_ID 1001 and
            // ATT_SUB_ID 0, or any exception while reading all end as Failure.
            AnalzeStatus status = AnalzeStatus.Failure;
            string songId = null;

            try
            {
                int targetId = (int)this.NowTargetID;
                songId = (string)(Rows[rowIndex].Cells["SONG_ID"].Value);
            }
            catch (Exception)
            {
            }

            if (songId != null)
            {
                // The song being analysed reports Analyzing before any database lookup.
                if (songId == this._analyzingSongInfo.SongId)  //実行中
                {
                    return AnalzeStatus.Analyzing;
                }
            }

            try
            {
                songId = (string)(Rows[rowIndex].Cells["SONG_ID"].Value);
                if (songId != null)
                {
                    DataView view_T_SONGATT = this._getSongAttForFind();
                    int index = view_T_SONGATT.Find(songId);

                    if (index >= 0)
                    {
                        DataRow dr;
                        int attId;
                        int attSubId;
                        int valueX;
                        int valueY;
                        int zapTime;

                        // Scans forward while SONG_ID still matches; the first row with ATT_ID
                        // 1001 and ATT_SUB_ID 0 decides the result: all three INT_VALUE columns
                        // zero gives NotYet, anything else gives Analyzed.
                        for (int i = index; i < view_T_SONGATT.Count; i++)
                        {
                            dr = view_T_SONGATT[i].Row;

                            if ((string)dr["SONG_ID"] != songId)  //見つからなかった
                            {
                                break;
                            }

                            attId = (int)dr["ATT_ID"];
                            attSubId = (int)dr["ATT_SUB_ID"];
                            if (1001 == attId && 0 == attSubId)
                            {
                                valueX = (int)dr["INT_VALUE1"];
                                valueY = (int)dr["INT_VALUE2"];
                                zapTime = (int)dr["INT_VALUE3"];

                                if (valueX == 0 && valueY == 0 && zapTime == 0)
                                {
                                    status = AnalzeStatus.NotYet;
                                    break;
                                }
                                else
                                {
                                    status = AnalzeStatus.Analyzed;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return status;
        }

        /// <summary>
        /// 属性解析の進捗状態を更新する
        /// </summary>
        /// <param name="finished"></param>
        private void UpdateAnalyzeProgress(bool finished)
        {
            // Repaints the analysing song's status cell when its row is among the displayed ones,
            // and clears the analysing song once Percent reaches 100.
            if (this._analyzingSongInfo.SongId != null)
            {
                if (Rows.Count > 0)
                {
                    DataGridViewColumn pColumn = Columns["ANALYZE_STATUS_IMAGE"];
                    if (pColumn.Displayed)
                    {
                        int targetIndex;
                        targetIndex = Rows.GetFirstRow(DataGridViewElementStates.Displayed);

                        for (; targetIndex >= 0; targetIndex = Rows.GetNextRow(targetIndex, DataGridViewElementStates.Displayed))
                        {
                            if (this.Rows[targetIndex].Cells["SONG_ID"].Value.ToString() == this._analyzingSongInfo.SongId)
                            {
                                break;
                            }
                        }

                        this.InvalidateCell(pColumn.Index, targetIndex);
                    }
                }

                if (this._analyzingSongInfo.Percent >= 100)
                {
                    this.ResetAnalyzingSongInfo();
                }
            }
        }

        /// <summary>
        /// 指定の曲の属性解析中ステータスのセルを取得する
        /// </summary>
        /// <param name="analyzingSongId">曲ID</param>
        /// <returns>属性解析中ステータスが存在する行の属性解析中ステータスのセル</returns>
        private List<DataGridViewCell> GetAnalyzlingStatusCell(string analyzingSongId)
        {
            // Collects the status cell of each displayed row holding the song, since one song can
            // appear on several rows; the list is empty when the column is hidden or no displayed
            // row matches.
            List<DataGridViewCell> analyzingStatusList = new List<DataGridViewCell>();

            if (Rows.Count > 0)
            {
                DataGridViewColumn pColumn = Columns["ANALYZE_STATUS_IMAGE"];
                if (pColumn.Visible)
                {
                    int targetId = (int)this.NowTargetID;
                    int targetIndex;
                    targetIndex = Rows.GetFirstRow(DataGridViewElementStates.Displayed);

                    string uuId = null;

                    for (; targetIndex >= 0; targetIndex = Rows.GetNextRow(targetIndex, DataGridViewElementStates.Displayed))
                    {
                        uuId = this.Rows[targetIndex].Cells["SONG_ID"].Value.ToString();
                        if (uuId == analyzingSongId)
                        {
                            analyzingStatusList.Add(Rows[targetIndex].Cells[pColumn.Index]);
                        }
                    }
                }
            }

            return analyzingStatusList;
        }

        /// <summary>
        /// 解析中曲情報をリセットする
        /// </summary>
        private void ResetAnalyzingSongInfo()
        {
            // With SongId null, the comparisons in GetAnalyzeStatusImage and GetAnalyzeStatus stop
            // matching, so progress bars turn back into icons on the next repaint.
            this._analyzingSongInfo.SongId = null;
            this._analyzingSongInfo.Percent = 0;
        }

        /// <summary>
        /// 属性解析の進捗を設定する
        /// </summary>
        /// <param name="songId">解析する曲のID</param>
        /// <param name="percent">属性解析の進捗状態</param>
        public void SetAnalyzingStatus(string songId, int percent)
        {
            // Above 100 the song counts as finished: the analysing song is cleared and its cells
            // repaint with their stored icon. From 0 to 100 the song and percent are recorded and
            // its displayed cells repaint, so exactly 100 shows a full bar. If the song is not on
            // a displayed row, 100 or more clears the record and lower values are ignored.
            if (songId != null)
            {
                List<DataGridViewCell> aniyzingStatusList = this.GetAnalyzlingStatusCell(songId);
                if (aniyzingStatusList.Count > 0)
                {
                    if (percent > 100)  //属性解析完了
                    {
                        this.ResetAnalyzingSongInfo();
                        foreach (DataGridViewCell itr in aniyzingStatusList)
                        {
                            this.InvalidateCell(itr);
                        }
                    }
                    else  //プログレスバーの算出
                    {
                        this._analyzingSongInfo.SongId = songId;
                        this._analyzingSongInfo.Percent = percent;

                        foreach (DataGridViewCell itr in aniyzingStatusList)
                        {
                            if (itr.Displayed)  //画面表示位置内
                            {
                                this.InvalidateCell(itr);
                            }
                        }
                    }
                }
                else if (percent >= 100)
                {
                    this.ResetAnalyzingSongInfo();
                }
            }
        }

        /// <summary>
        /// マスターデータベースを設定する
        /// </summary>
        public IMasterDatabase2 MasterDataBase
        {
            set
            {
                // Write-only; setting it does not drop the cached attribute view, so a view built
                // earlier stays in use.
                this._dbMaster = value;
            }
        }

        /// <summary>
        /// 選択行の解析ステータスを取得する
        /// </summary>
        /// <returns>解析状態</returns>
        public AnalzeStatus GetSelectedRowAnalizeStatus()
        {
            AnalzeStatus status = AnalzeStatus.NotYet;

            // Only a single selected row is looked up; no selection or several selected rows give
            // NotYet.
            if (this.Rows.GetRowCount(DataGridViewElementStates.Selected) == 1)   //１行だけ選択
            {
                status = GetAnalyzeStatus(this.SelectedRows[0].Index);
            }

            return status;
        }

        /// <summary>
        /// 選択行の曲IDを取得する
        /// </summary>
        /// <returns>曲ID</returns>
        public string GetSelectedSongIdForAnalyzeRequest()
        {
            string songId = null;

            // null unless exactly one row is selected.
            if (Rows.GetRowCount(DataGridViewElementStates.Selected) == 1)   //１行だけ選択
            {
                int targetId = (int)this.NowTargetID;
                songId = SelectedRows[0].Cells["SONG_ID"].Value.ToString();
            }

            return songId;
        }

        /// <summary>
        /// 選択中の行の属性情報が有効なら取得する
        /// </summary>
        /// <param name="songId">選択中の曲のID</param>
        /// <param name="targetId">ターゲットID</param>
        /// <returns>取得成功・失敗</returns>
        public bool GetSelectedSongIdForCreateAutoPlaylist(ref string songId, ref uint targetId, ref int valueX, ref int valueY, ref int zapTime, ref string songName)
        {
            // On success all six outputs come from the single selected row, whose song has to be
            // Analyzed. On failure songId is null and targetId 0, while valueX, valueY and zapTime
            // may already hold the values read and songName keeps the value passed in.
            bool result = false;
            songId = null;
            targetId = 0;

            if (this.Rows.GetRowCount(DataGridViewElementStates.Selected) == 1)   //１行だけ選択
            {
                DataGridViewRow row = this.SelectedRows[0];
                if (GetAlayzeData(row.Index, ref valueX, ref valueY, ref zapTime) == AnalzeStatus.Analyzed)
                {
                    targetId = this.NowTargetID;
                    songId = row.Cells["SONG_ID"].Value.ToString();
                    songName = row.Cells["SONG_NAME"].Value.ToString();
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 指定の行の属性情報のステータスを取得する
        /// </summary>
        /// <param name="rowIndex">行</param>
        /// <param name="valueX">属性処理状態</param>
        /// <param name="valueY">属性処理状態</param>
        /// <param name="zapTime">属性処理状態</param>
        /// <returns>属性情報の状態</returns>
        private AnalzeStatus GetAlayzeData(int rowIndex, ref int valueX, ref int valueY, ref int zapTime)
        {
            // Unlike GetAnalyzeStatus, this does not stop at the first matching attribute row: the
            // last row with ATT_ID 1001 and ATT_SUB_ID 0 for the song sets the outputs and the
            // status, and the song being analysed gets no special case.
            AnalzeStatus status = AnalzeStatus.Failure;

            if (this.Rows.Count > rowIndex)
            {
                string songId = (string)(Rows[rowIndex].Cells["SONG_ID"].Value);
                DataView view_T_SONGATT = this._getSongAttForFind();

                int index = view_T_SONGATT.Find(songId);
                if (index >= 0)
                {
                    int cnt = view_T_SONGATT.Count;
                    DataRow dr;
                    int attId;
                    int attSubId;

                    for (int i = index; i < cnt; i++)
                    {
                        dr = view_T_SONGATT[i].Row;
                        if ((string)dr["SONG_ID"] != songId)  //見つからなかった
                        {
                            break;
                        }

                        attId = (int)dr["ATT_ID"];
                        attSubId = (int)dr["ATT_SUB_ID"];
                        if (1001 == attId && 0 == attSubId)
                        {
                            valueX = (int)dr["INT_VALUE1"];
                            valueY = (int)dr["INT_VALUE2"];
                            zapTime = (int)dr["INT_VALUE3"];

                            if (valueX == 0 && valueY == 0 && zapTime == 0)
                            {
                                status = AnalzeStatus.NotYet;
                            }
                            else
                            {
                                status = AnalzeStatus.Analyzed;
                            }
                        }
                    }
                }
            }

            return status;
        }

        #endregion

        /// <summary>
        /// 再生する行を指定する
        /// </summary>
        /// <returns>指定の行のインデックス</returns>
        public int GetPlayBackSongRowIndex()
        {
            int playOrder0RowIndex = -1;

            // -1 for an empty grid, 0 when nothing is selected, otherwise the row of the first
            // selected song in DragSongInfo's sort order.
            if (this.Rows.Count > 0)
            {
                int selectCnt = this.Rows.GetRowCount(DataGridViewElementStates.Selected);

                List<DragSongInfo> selectOrder = new List<DragSongInfo>();

                if (selectCnt > 0)
                {
                    DataGridViewRow nowRow;
                    for (int i = 0; i < selectCnt; i++)
                    {
                        nowRow = this.SelectedRows[i];
                        string uuId = nowRow.Cells["SONG_ID"].Value.ToString();
                        DragSongInfo info = new DragSongInfo(nowRow.Index, uuId);
                        selectOrder.Add(info);
                    }

                    selectOrder.Sort();

                    playOrder0RowIndex = selectOrder[0].RowIndex;
                }
                else  //どの行も選択されていないとき
                {
                    playOrder0RowIndex = 0;
                }
            }

            return playOrder0RowIndex;
        }

        /// <summary>
        /// 指定の曲ID・TargetIdから次に再生させる曲の行インデックスを指定する
        /// </summary>
        /// <param name="targetId">ターゲットID</param>
        /// <param name="songId">次に再生する曲のID</param>
        /// <param name="listSongId">次に再生する曲のリストID</param>
        /// <param name="nowIndex">前回指定時のインデックス</param>
        /// <returns>指定の行のインデックス</returns>
        public int GetNextPlaybackSongRowIndex(uint targetId, string songId,
                                                int listSongId, int nowIndex)
        {
            if (String.IsNullOrEmpty(songId))
            {
                return -1;
            }

            int searchRowIndex = -1;
            int nextRowIndex = -1;

            // searchRow checks the row at nowIndex first, then scans for the same song and list
            // ID; the result is the next row, or -1 at the end. With 5 rows, a song found at 3
            // gives 4, and one found at 4 gives -1.
            searchRowIndex = this.searchRow(targetId, songId, listSongId, nowIndex);
            if (-1 != searchRowIndex)
            {
                if (this.Rows.Count > (searchRowIndex + 1))
                {
                    nextRowIndex = searchRowIndex + 1;
                }
            }

            return nextRowIndex;
        }

        /// <summary>
        /// 指定の曲ID・TargetIdから前に戻し再生させる曲の行インデックスを指定する
        /// </summary>
        /// <param name="targetId">ターゲットID</param>
        /// <param name="songId">次に再生する曲のID</param>
        /// <param name="listSongId">次に再生する曲のリストID</param>
        /// <param name="nowIndex">前回指定時のインデックス</param>
        /// <returns>指定の行のインデックス</returns>
        public int GetPreviousPlaybackSongRowIndex(uint targetId, string songId,
                                                    int listSongId, int nowIndex)
        {
            if (String.IsNullOrEmpty(songId))
            {
                return -1;
            }

            int searchRowIndex = -1;
            int previousRowIndex = -1;

            searchRowIndex = this.searchRow(targetId, songId, listSongId, nowIndex);
            if (-1 != searchRowIndex)
            {
                // Row 0 has no previous row, so the result there is -1.
                if (searchRowIndex > 0)
                {
                    previousRowIndex = searchRowIndex - 1;
                }
            }

            return previousRowIndex;
        }

        /// <summary>
        /// 指定の行インデックスからすべてを探索して、指定した曲IDと再生リスト番号をもつ行のインデックスを返す
        /// </summary>
        /// <param name="targetId">ターゲットID</param>
        /// <param name="songId">次に再生する曲のID</param>
        /// <param name="listSongId">次に再生する曲のリストID</param>
        /// <param name="rowIndex">この行から探す</param>
        /// <returns>曲ID・リスト番号が一致する行のインデックス、曲IDとリスト番号が一致する行がないかターゲットが異なる場合-1</returns>
        private int searchRow(uint targetId, string songId, int listSongId, int rowIndex)
        {
            int outIndex = -1;

            int rowCnt = this.Rows.Count;

            if (rowCnt > 0)
            {
                // Returns -1 without looking at any row when targetId differs from NowTargetID.
                uint selectTargetId = this.NowTargetID;
                if (selectTargetId == targetId)
                {
                    // The given rowIndex is tried first as a shortcut; a hint out of range, such
                    // as -1, goes straight to the full scan.
                    if (rowIndex >= 0 && rowIndex < rowCnt)
                    {
                        DataGridViewRow selectedRow = this.Rows[rowIndex];
                        string rowSongId = (string)selectedRow.Cells["SONG_ID"].Value;
                        int rowListSongId = (int)selectedRow.Cells["LISTSONG_ID"].Value;

                        if (rowSongId == songId
                         && rowListSongId == listSongId)
                        {
                            outIndex = rowIndex;
                        }
                    }

                    if (-1 == outIndex)
                    {
                        // The scan requires both IDs to match, so the same song under another list
                        // ID is not accepted.
                        outIndex = this.GetRowIndexBySongId(targetId, songId, listSongId, true);
                    }
                }
            }

            return outIndex;
        }

        /// <summary>
        /// 指定の曲ID・TargetIdの行インデックスを取得する
        /// </summary>
        /// <param name="targetId">ターゲットID</param>
        /// <param name="songId">曲ID</param>
        /// <param name="listSongId">再生リスト番号</param>
        /// <param name="perfectMach">true:曲IDとリスト番号がとも見つかったとき、戻り値を示す。一致する振る舞いではない場合、-1</param>
        /// <returns> 曲IDとリスト番号がとも見つかった位置、同一曲IDを見つけた時はその位置。存在しないとき-1</returns>
        public int GetRowIndexBySongId(uint targetId, string songId, int listSongId, bool perfectMach)
        {
            int index = -1;

            int rowCnt = this.Rows.Count;

            if (rowCnt > 0)
            {
                uint selectTargetId = this.NowTargetID;
                if (selectTargetId == targetId)
                {
                    int index1 = -1;

                    DataGridViewRow nowRow;
                    string indexCheckUuId;
                    int indexCheckListId;

                    // One pass finds the first row matching both IDs and, until then, remembers
                    // the first row with the same song ID. With perfectMach false that song-only
                    // match is returned when no exact row exists: song "x" on rows 2 and 6 with
                    // list IDs 3 and 9, asked for list 5, gives 2; with perfectMach true it gives
                    // -1. SONG_ID has to hold strings and LISTSONG_ID ints.
                    for (int i = 0; i < rowCnt; i++)
                    {
                        nowRow = this.Rows[i];

                        indexCheckUuId = (string)nowRow.Cells["SONG_ID"].Value;
                        indexCheckListId = (int)nowRow.Cells["LISTSONG_ID"].Value;

                        if (indexCheckUuId == songId
                        && indexCheckListId == listSongId)
                        {
                            index = nowRow.Index;  //同一曲IDかつ再生リスト番号の位置を見つけた時
                            break;
                        }

                        if (0 > index1)
                        {
                            if (indexCheckUuId == songId)
                            {
                                index1 = nowRow.Index;  //曲IDの同じ位置を見つけた時
                            }
                        }
                    }

                    if (!perfectMach)
                    {
                        if (0 > index
                            && -1 < index1)
                        {
                            index = index1;  //index1での曲IDが一致する位置を戻り値に設定する。
                        }
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// 再生中ステータスを指定の位置に設定する
        /// 視覚化のみ
        /// </summary>
        /// <param name="targetId">ターゲットID</param>
        /// <param name="songId">曲ID</param>
        /// <param name="listSongId">再生リスト番号</param>
        /// <param name="rowIndex">指定の行インデックス</param>
        /// <param name="playbackStatus">再生状態</param>
        /// <returns>視覚化成功・失敗</returns>
        public bool SetPlayBackStatus(uint targetId, string songId, int listSongId,
                                        int rowIndex, PlayStatus playbackStatus)
        {
            bool result = false;

            int searchRowIndex = -1;

            // Only one row carries the playback status at a time: the row found replaces
            // _playStatusRowIndex, and only its cell is invalidated, so the row marked before
            // keeps its old icon on screen until it is repainted.
            searchRowIndex = this.searchRow(targetId, songId, listSongId, rowIndex);
            if (-1 != searchRowIndex)
            {
                DataGridViewCell cell = this.Rows[searchRowIndex].Cells["PLAY_STATUS_IMAGE"];
                if (cell != null)
                {
                    this._playbackStatus = playbackStatus;
                    this._playStatusRowIndex = searchRowIndex;
                    this.InvalidateCell(cell);

                    result = true;
                }
            }
            else
            {
                // When the song is not found, the marking is dropped (Min, -1) without any
                // repaint.
                this._playbackStatus = PlayStatus.Min;
                this._playStatusRowIndex = -1;
            }

            return result;
        }

        /// <summary>
        /// 再生中ステータスをTargetIdが保持しているすべての行から探し、
        /// 指定の曲と一致するステータスを変更する
        /// 視覚化のみ
        /// </summary>
        /// <param name="targetId">ターゲットID</param>
        /// <param name="songId">変更する曲ID</param>
        /// <param name="playbackStatus">再生状態</param>
        /// <returns>視覚化成功・失敗</returns>
        public bool SetPlayBackStatus(uint targetId, string songId, PlayStatus playbackStatus)
        {
            bool result = false;

            int rowCnt = this.Rows.Count;

            if (rowCnt > 0)
            {
                // Sets _playbackStatus for the first row holding the song and repaints that cell,
                // but leaves _playStatusRowIndex alone, so the new status shows only if that row
                // is already the marked one.
                uint selectTargetId = this.NowTargetID;
                {
                    DataGridViewRow nowRow;
                    string uuId;

                    for (int i = 0; i < rowCnt; i++)
                    {
                        nowRow = this.Rows[i];

                        // A targetId different from NowTargetID ends the loop on its first pass,
                        // giving false.
                        if (selectTargetId != targetId)
                        {
                            break;
                        }

                        uuId = (string)nowRow.Cells["SONG_ID"].Value;
                        if (uuId == songId)
                        {
                            DataGridViewCell statusCell = nowRow.Cells["PLAY_STATUS_IMAGE"];
                            if (statusCell == null)
                            {
                                break;
                            }

                            this._playbackStatus = playbackStatus;
                            this.InvalidateCell(statusCell);

                            result = true;

                            break;
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// 再生状態ステータスを削除する
        /// 表示上に再生マーク等を描画してある場合はそれを片付ける
        /// 視覚化のみ
        /// </summary>
        public void ClearPlayBackStatus()
        {
            // Repaints the marked cell so OnCellFormatting shows the row's own status; painting
            // happens after the invalidation, so it already sees the reset values below.
            if (-1 != this._playStatusRowIndex)
            {
                if (this.Rows.Count > this._playStatusRowIndex)
                {
                    DataGridViewCell drawCell = this.Rows[this._playStatusRowIndex].Cells["PLAY_STATUS_IMAGE"];
                    if (drawCell != null)
                    {
                        this.InvalidateCell(drawCell);
                    }
                }
            }

            this._playStatusRowIndex = -1;
            this._playbackStatus = PlayStatus.Min;
        }

        /// <summary>
        /// グリッドの選択状態をリセットする
        /// </summary>
        public void ResetSelectedRow()
        {
            this.ClearSelection();
        }

        /// <summary>
        /// 最終行のインデックスを取得する
        /// </summary>
        /// <returns></returns>
        public int GetLastRowIndex()
        {
            // -1 for an empty grid.
            int lastRowIndex = -1;

            if (this.Rows.Count > 0)
            {
                lastRowIndex = this.Rows.Count - 1;
            }

            return lastRowIndex;
        }

        /// <summary>
        /// ソート情報を取得する
        /// </summary>
        /// <param name="sortColumnName"></param>
        /// <param name="sortOrder"></param>
        /// <returns></returns>
        public bool GetSortedColumn(ref string sortColumnName, ref int sortOrder)
        {
            bool result = false;

            // Returns true only for an ascending (1) or descending (2) sort, the same codes
            // SetSortedColumn accepts; with no sorted column the ref arguments are left unchanged.
            DataGridViewColumn targetCloumn = this.SortedColumn;

            if (targetCloumn != null)
            {
                sortColumnName = targetCloumn.Name;

                switch (this.SortOrder)
                {
                    case SortOrder.None:
                        sortOrder = 0;
                        break;
                    case SortOrder.Ascending:
                        sortOrder = 1;
                        result = true;
                        break;
                    case SortOrder.Descending:
                        sortOrder = 2;
                        result = true;
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// ソートを設定する
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="sortOrder"></param>
        public void SetSortedColumn(string columnName, int sortOrder)
        {
            if (columnName != null)
            {
                if (columnName != "")
                {
                    DataGridViewColumn targetColumn = this.Columns[columnName];

                    if (targetColumn != null)
                    {
                        // Only Automatic columns are restored, so nothing happens on a playlist
                        // (where SortEnabled made the columns NotSortable) or on a Programmatic
                        // column. Sort goes through the override above, so tie-breakers,
                        // OnColumnSorted and the selection restore all run.
                        if (targetColumn.SortMode == DataGridViewColumnSortMode.Automatic)
                        {
                            switch (sortOrder)
                            {
                                case 0:
                                    break;
                                case 1:
                                    Sort(targetColumn, ListSortDirection.Ascending);
                                    targetColumn.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                                    break;
                                case 2:
                                    Sort(targetColumn, ListSortDirection.Descending);
                                    targetColumn.HeaderCell.SortGlyphDirection = SortOrder.Descending;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 再生状態をイメージに変換する
        /// </summary>
        /// <param name="playState"></param>
        /// <returns></returns>
        private Image GetPlayStateIcon(PlayStatus playState)
        {
            Image icon = null;

            // Min and Default are the same value, so every alias of 0 maps to the default icon;
            // values outside the enum also get it.
            switch (playState)
            {
                case PlayStatus.Min:
                    icon = this.PlayStateIconDefault;
                    break;
                case PlayStatus.NotFound:
                    icon = this.PlayStateIconNotFound;
                    break;
                case PlayStatus.Pause:
                    icon = this.PlayStateIconPause;
                    break;
                case PlayStatus.Play:
                    icon = this.PlayStateIconPlay;
                    break;
                case PlayStatus.LookupWait:
                    icon = this.PlayStateIconLookupWait;
                    break;
                case PlayStatus.GeneratigFingerprint:
                    icon = this.PlayStateIconGeneratingFingerprint;
                    break;
                case PlayStatus.Lookup:
                    icon = this.PlayStateIconLookup;
                    break;
                default:
                    icon = this.PlayStateIconDefault;
                    break;
            }

            return icon;
        }

        #region スクリーンハンドリング

        /// <summary>再生状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("再生状態イメージを指定します。")]
        public Image PlayStateIconPlay
        {
            get
            {
                return this._playStateIconPlay;
            }
            set
            {
                this._playStateIconPlay = value;
            }
        }

        /// <summary>一時停止状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("一時停止状態イメージを指定します。")]
        public Image PlayStateIconPause
        {
            get
            {
                return this._playStateIconPause;
            }
            set
            {
                this._playStateIconPause = value;
            }
        }

        /// <summary>デフォルト状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("デフォルト状態イメージを指定します。")]
        public Image PlayStateIconDefault
        {
            get
            {
                return this._playStateIconDefault;
            }
            set
            {
                this._playStateIconDefault = value;
            }
        }

        /// <summary>検索待ち状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("検索待ち状態イメージを指定します。")]
        public Image PlayStateIconLookupWait
        {
            get
            {
                return this._playStateIconLooupWait;
            }
            set
            {
                this._playStateIconLooupWait = value;
            }
        }

        /// <summary>フィンガープリント状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("フィンガープリントイメージを指定します。")]
        public Image PlayStateIconGeneratingFingerprint
        {
            get
            {
                return this._playStateIconGeneratingFingerprint;
            }
            set
            {
                this._playStateIconGeneratingFingerprint = value;
            }
        }

        /// <summary>検索中状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("フィンガープリントイメージを指定します。")]
        public Image PlayStateIconLookup
        {
            get
            {
                return this._playStateIconLookup;
            }
            set
            {
                this._playStateIconLookup = value;
            }
        }

        /// <summary>
        /// 属性解析状態をイメージに変換する
        /// </summary>
        /// <param name="analyzeState"></param>
        /// <returns></returns>
        private Image GetAnalyzeStateIcon(AnalyzeStatusImage analyzeState)
        {
            Image icon = null;

            // Unknown values fall back to the failure icon.
            switch (analyzeState)
            {
                case AnalyzeStatusImage.NotYet:
                    icon = this.AnalyzeStateIconNotYet;
                    break;
                case AnalyzeStatusImage.Analyzed:
                    icon = this.AnalyzeStateIconAnalyzed;
                    break;
                case AnalyzeStatusImage.Failure:
                    icon = this.AnalyzeStateIconFailure;
                    break;
                default:
                    icon = this.AnalyzeStateIconFailure;
                    break;
            }

            return icon;
        }

        /// <summary>ファイル無状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("ファイル無し状態イメージを指定します。")]
        public Image PlayStateIconNotFound
        {
            get
            {
                return this._playStateIconNotFound;
            }
            set
            {
                this._playStateIconNotFound = value;
            }
        }

        /// <summary>未解析状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("未解析状態イメージを指定します。")]
        public Image AnalyzeStateIconNotYet
        {
            get
            {
                return this._analyzeStateIconNotYet;
            }
            set
            {
                this._analyzeStateIconNotYet = value;
            }
        }

        /// <summary>解析済み状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("解析済み状態イメージを指定します。")]
        public Image AnalyzeStateIconAnalyzed
        {
            get
            {
                return this._analyzeStateIconAnalyzed;
            }
            set
            {
                this._analyzeStateIconAnalyzed = value;
            }
        }

        /// <summary>解析エラー状態を示すイメージ。</summary>
        [Category("イメージ")]
        [Description("解析エラー状態イメージを指定します。")]
        public Image AnalyzeStateIconFailure
        {
            get
            {
                return this._analyzeStateIconFailure;
            }
            set
            {
                this._analyzeStateIconFailure = value;
            }
        }

        #endregion
        /// <summary>
        /// データバインド完了
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            // BindingEnd clears the binding flag and reports whether BindingStart had set it; only
            // then is the status column repainted, replacing the placeholder icons shown during
            // the binding. This needs the ANALYZE_STATUS_IMAGE column to exist.
            bool completeResult = this.BindingEnd();

            if (completeResult)
            {
                DataGridViewColumn targetColumn = this.Columns["ANALYZE_STATUS_IMAGE"];
                if (targetColumn.Visible)
                {
                    this.InvalidateColumn(targetColumn.Index);  //属性解析ステータスの列を再描画。
                }
            }

            base.OnDataBindingComplete(e);

            // A Reset clears the selection after the base has raised DataBindingComplete, so its
            // handlers still see the selection from before.
            if (e.ListChangedType == ListChangedType.Reset)  //データバインド中画面が切り替わったときは、選択状態を解除する。
            {
                this.ClearRowSelection();
            }
        }

        /// <summary>
        /// バインドステータスを取得する
        /// </summary>
        public bool BindingStatus
        {
            get
            {
                return this._nowBinding;
            }
        }

        /// <summary>
        /// 同期フグを有効にしてバインディングを開始する
        /// </summary>
        public void BindingStart()
        {
            this._nowBinding = true;
        }

        /// <summary>
        /// 同期フラグを無効にしてバインディングを終了する
        /// </summary>
        public bool BindingEnd()
        {
            bool result = false;

            // Returns the flag's previous value; the flag is false afterwards in every case.
            if (this._nowBinding)
            {
                result = this._nowBinding;
            }
            this._nowBinding = false;

            return result;
        }

        /// <summary>
        /// 指定の曲を選択状態で表示する
        /// </summary>
        /// <param name="targetId">ターゲットID</param>
        /// <param name="songId">曲ID</param>
        /// <param name="listSongId">再生リスト番号</param>
        /// <param name="rowIndex">指定の行</param>
        /// <returns>表示化実行成功・失敗</returns>
        public bool ShowPlaybackSong(uint targetId, string songId,
                                        int listSongId, int rowIndex)
        {
            bool result = false;

            int searchRowIndex = -1;

            searchRowIndex = this.searchRow(targetId, songId, listSongId, rowIndex);
            if (-1 != searchRowIndex)
            {
                if (this.Rows.Count > searchRowIndex)
                {
                    // Scrolls the row to the top only when it lacks the Displayed state.
                    DataGridViewElementStates rowState = this.Rows.GetRowState(searchRowIndex);

                    if ((rowState & DataGridViewElementStates.Displayed) != DataGridViewElementStates.Displayed)
                    {
                        this.FirstDisplayedScrollingRowIndex = searchRowIndex;
                    }

                    this.ClearRowSelection();
                    // Keeps the current cell's column; with no current cell, the first displayed
                    // column is used.
                    int columnIndex = this.FirstDisplayedScrollingColumnIndex;
                    if (this.CurrentCell != null)
                    {
                        columnIndex = this.CurrentCell.ColumnIndex;
                    }
                    // The row is marked selected after CurrentCell is set, so it ends up selected
                    // whatever setting the current cell did to the selection.
                    this.CurrentCell = this.Rows[searchRowIndex].Cells[columnIndex];
                    this.Rows[searchRowIndex].Selected = true;

                    result = true;
                }
            }
            else
            {
                // When the song is not found, the playback row marking is also dropped, while
                // _playbackStatus keeps its value.
                this._playStatusRowIndex = -1;
            }

            return result;
        }

        /// <summary>
        /// グリッドビュー操作用コンテキストメニューを取得、または設定します。
        /// </summary>
        public ContextMenuStrip DisplayItemContextMenu
        {
            get
            {
                return this._displayItemContextMenu;
            }
            set
            {
                _displayItemContextMenu = value;
            }
        }

        /// <summary>
        /// データグリッド内全体を表示する
        /// </summary>
        public void InvalidateSelectedRow()
        {
            // Walks from the first displayed row until the first row that is not displayed,
            // repainting only the selected ones; -1 (no rows) returns at once.
            int firstRowIndex = this.FirstDisplayedScrollingRowIndex;

            if (firstRowIndex < 0)
            {
                return;
            }

            int rowCount = this.Rows.Count;

            for (int i = firstRowIndex; i < rowCount; i++)
            {
                if ((this.Rows[i].State & DataGridViewElementStates.Displayed) != DataGridViewElementStates.Displayed)
                {
                    break;
                }

                if (this.Rows[i].Selected)
                {
                    this.InvalidateRow(i);
                }
            }
        }

        /// <summary>
        /// 行選択状態変更イベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectionChanged(EventArgs e)
        {
            // Before subscribers are told, the per-row changes recorded in OnRowStateChanged are
            // folded into the held selection.
            this.SetRowSelectionChangingState();

            base.OnSelectionChanged(e);
        }

        /// <summary>
        /// 行選択状態変更後
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="e"></param>
        protected override void OnRowStateChanged(int rowIndex, DataGridViewRowStateChangedEventArgs e)
        {
            //選択の変更の状態判定部向けの処理
            //一部処理を最適化しないと動作が遅い。
            if ((e.StateChanged & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                // Every change of the Selected flag is passed on for recording;
                // AddRowSelectionChangingState ignores it while locked.
                if (rowIndex >= 0)
                {
                    this.AddRowSelectionChangingState(this.Rows[rowIndex], false);
                }
            }
            // Mono passes the row's whole new state, not the one flag that changed, so there a
            // deselection is a state without Selected. It is recorded only for a row whose
            // selection was recorded, so the other changes (Displayed while scrolling) add nothing.
            else if (e.Row.Index >= 0 && e.StateChanged == e.Row.State)
            {
                this.AddRowSelectionChangingState(e.Row, true);
            }

            base.OnRowStateChanged(rowIndex, e);
        }

        /// <summary>
        /// 行選択状態変更を記録しないようにロックする
        /// </summary>
        public void LockRowSelectionChangingState()
        {
            // Calls nest: two Locks need two Unlocks before recording resumes.
            this._lockRowSelectionChangingState = true;
            this._lockRowSelectionChangingStateCount++;
        }

        /// <summary>
        /// 行選択状態変更を記録しないようにするロックを解除する
        /// </summary>
        public void UnlockRowSelectionChangingState()
        {
            this._lockRowSelectionChangingStateCount--;
            if (this._lockRowSelectionChangingStateCount <= 0)
            {
                this._lockRowSelectionChangingState = false;
            }
            if (this._lockRowSelectionChangingStateCount < 0)
            {
                this._lockRowSelectionChangingStateCount = 0;
            }
        }

        /// <summary>
        /// グリッド選択状態を記録する
        /// </summary>
        /// <param name="row"></param>
        /// <param name="onlyRecorded">記録済みの行のときだけ記録する</param>
        private void AddRowSelectionChangingState(DataGridViewRow row, bool onlyRecorded)
        {
            if (!this._lockRowSelectionChangingState)  //ロックされているときは記録しない
            {
                // Rows without a SONG_ID are never recorded; LISTSONG_ID has to hold an int.
                string songId = (string)row.Cells["SONG_ID"].Value;

                if (songId != null && songId != string.Empty)
                {
                    bool selected;
                    int listId = (int)row.Cells["LISTSONG_ID"].Value;

                    // Song "s1" at list ID 12 gives "s1_012"; list IDs above 999 keep all their
                    // digits, as in "s1_1234".
                    string key = string.Format("{0}_{1:D3}", songId, listId);

                    if (!this._rowSelectionChangingStateList.TryGetValue(key, out selected))  //見つからないキーなら
                    {
                        // A row seen for the first time is recorded with its current Selected
                        // flag; with onlyRecorded set, only rows already held as selected are
                        // recorded.
                        if (!onlyRecorded || this._holdRowSelectionStateList.Contains(key))
                        {
                            this._rowSelectionChangingStateList.Add(key, row.Selected);
                        }
                    }
                    else
                    {
                        // An existing entry is overwritten only when the flag differs, so the
                        // row's latest state within one selection change wins.
                        if (selected != row.Selected)
                        {
                            this._rowSelectionChangingStateList[key] = row.Selected;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 選択行の状態をバッファリングする
        /// この時点で取得するものは、クリアされる直前の状態データ（選択行）
        /// </summary>
        /// <remarks>クエリ後に呼ぶと、属性選択状態を保存できません。</remarks>
        private void SetRowSelectionChangingState()
        {
            if (!this._lockRowSelectionChangingState)  //ロックされているときは記録しない
            {
                bool selected;
                // Each pending entry is applied to the held list: selected adds the key once,
                // deselected removes it. Held keys not touched by this change stay, so rows not in
                // the grid right now keep their recorded selection.
                foreach (string key in this._rowSelectionChangingStateList.Keys)
                {
                    selected = this._rowSelectionChangingStateList[key];
                    if (selected)
                    {
                        if (!this._holdRowSelectionStateList.Contains(key))
                        {
                            this._holdRowSelectionStateList.Add(key);
                        }
                    }
                    else
                    {
                        if (this._holdRowSelectionStateList.Contains(key))
                        {
                            this._holdRowSelectionStateList.Remove(key);
                        }
                    }
                }

                // On a filtered or searched view the held keys are then reduced to those found in
                // the bound DataTable.
                if (this.IsSelectedAllAtristAndAlbbum == false
                   || this.IsSerchText == true)  //全てのアルバム・アーティストが選択されていないとき・検索中のとき
                {
                    this.UpdateUnvisibleSelectionChangingState();
                }
            }

            // Pending entries are cleared even while locked, so changes made during a lock are
            // thrown away rather than applied later.
            this._rowSelectionChangingStateList.Clear();  //クリアされる前に今回の変更を記録
        }

        /// <summary>
        /// 対象IDとプレイリスト番号が以前のものと異なるときは、
        /// 選択状態の記録をリセットする
        /// </summary>
        /// <param name="targetId"></param>
        /// <param name="playlistId"></param>
        public void ResetRowSelectionChagingState(uint targetId, string playlistId)
        {
            if (!this._lockRowSelectionChangingState)  //ロックされているときは記録しない
            {
                // The same target and playlist keep both records, and a change clears them; while
                // locked, the call is ignored completely, including the stored IDs.
                if (_rowSelectionTargetId != targetId
                 || _rowSelectionPlaylistId != playlistId)
                {
                    this._rowSelectionChangingStateList.Clear();
                    this._holdRowSelectionStateList.Clear();

                    _rowSelectionTargetId = targetId;
                    _rowSelectionPlaylistId = playlistId;
                }
            }
        }

        /// <summary>
        /// 表示位通外のグリッド選択状態の保存している部分を更新する
        /// </summary>
        public void UpdateUnvisibleSelectionChangingState()
        {
            // Rebuilds the held list from the bound DataTable in table order, keeping only keys
            // found there and stopping once as many have been found as were held. Held {a_001,
            // b_002, c_003} with b's row gone becomes {a_001, c_003}. Only the first Rows.Count
            // table rows are checked, and a source that is not a DataTable empties the list.
            if (this._holdRowSelectionStateList.Count > 0)
            {
                int rowCnt = this.Rows.Count;
                // With no grid rows the held list is left untouched.
                if (rowCnt > 0)
                {
                    int gridCheckCnt = 0;
                    List<string> lastTimeSelectedList = new List<string>();

                    DataTable dt = this.DataSource as DataTable;
                    if (dt != null)
                    {
                        string uid;
                        int listId;
                        string key;

                        DataRow dr;

                        for (int cnt = 0; cnt < rowCnt; cnt++)  //グリッド内すべての行をチェック
                        {
                            dr = dt.Rows[cnt];

                            uid = (string)dr["SONG_ID"];
                            listId = (int)dr["LISTSONG_ID"];
                            key = string.Format("{0}_{1:D3}", uid, listId);

                            if (this._holdRowSelectionStateList.Contains(key))  //保存中の選択リストにあったら、今回用にさらに新規に保存し、記録済みの数をインクリメント。
                            {
                                lastTimeSelectedList.Add(key);
                                gridCheckCnt++;
                            }

                            if (gridCheckCnt >= this._holdRowSelectionStateList.Count)  //全てを探索し終わったら
                            {
                                break;
                            }
                        }
                    }

                    this._holdRowSelectionStateList.Clear();
                    this._holdRowSelectionStateList = lastTimeSelectedList;
                }
            }
        }

        /// <summary>
        /// 行選択状態を記録したデータを初期化する
        /// </summary>
        public void ClearRowSelectionChangingState()
        {
            // Drops both selection records and the saved current cell, so a later rollback selects
            // nothing and does not move the current cell.
            this._holdRowSelectionStateList.Clear();
            this._rowSelectionChangingStateList.Clear();

            this.ClearCurrentCellInfo();
        }

        /// <summary>
        /// 記録した行選択状態に戻す
        /// </summary>
        public void RollbackRowSelectionChangingState()
        {
            int savedCheckCnt = 0; //記録済みの数

            int targetCnt = this.Rows.Count;
            if (targetCnt > 0)
            {
                // The current cell is restored first, and only when some selection is held.
                if (this._holdRowSelectionStateList.Count > 0)
                {
                    this.RollbackCurrentCell();  //セルの移動状態を制御する場合はしたみたい
                }

                List<String> lastTimeSelectedList = new List<String>();

                DataGridViewRow gridRow;
                string gridUid;
                int gridListId;
                string key;
                // Rows are only ever selected here, never deselected, so this adds to the current
                // selection; Sort clears the selection before calling it. The scan stops once as
                // many rows have been selected as there are held keys.
                for (int gridRowcnt = 0; gridRowcnt < targetCnt; gridRowcnt++)  //グリッド内すべての行をチェック
                {
                    gridRow = this.Rows[gridRowcnt];

                    gridUid = (string)gridRow.Cells["SONG_ID"].Value;
                    gridListId = (int)gridRow.Cells["LISTSONG_ID"].Value;
                    key = string.Format("{0}_{1:D3}", gridUid, gridListId);

                    if (this._holdRowSelectionStateList.Contains(key))  //保存中の選択リストにあったら、今回用にさらに新規に保存し、記録済みの数をインクリメント。
                    {
                        gridRow.Selected = true;
                        savedCheckCnt++;
                    }

                    if (savedCheckCnt >= this._holdRowSelectionStateList.Count)  //全てを探索し終わったら
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// グリッド上の選択状態を解除する
        /// </summary>
        private void ClearRowSelection()
        {
            this.ClearSelection();
        }

        /// <summary>
        /// 選択中のグリッドの選択を解除する
        /// </summary>
        /// <remarks>1クエリ用。保存した選択情報を使ってクエリをかけることはない</remarks>
        public void RemoveCurrentGridSelectionFromSaveList()
        {
            // Removes the held keys of the rows selected now; those rows stay selected on screen,
            // but a later rollback does not select them again.
            int selectedCnt = this.Rows.GetRowCount(DataGridViewElementStates.Selected);
            for (int selectedNum = 0; selectedNum < selectedCnt; selectedNum++)
            {
                DataGridViewRow selectedRow = this.SelectedRows[selectedNum];
                string selectedSongId = (string)selectedRow.Cells["SONG_ID"].Value;
                int selectedListNo = (int)selectedRow.Cells["LISTSONG_ID"].Value;

                string key = string.Format("{0}_{1:D3}", selectedSongId, selectedListNo);

                if (this._holdRowSelectionStateList.Contains(key))
                {
                    this._holdRowSelectionStateList.Remove(key);
                }
            }
        }

        /// <summary>
        /// 指定の曲ID・リスト番号の行の選択を解除する
        /// </summary>
        /// <param name="songId"></param>
        /// <param name="listNo"></param>
        /// <remarks>再生中、ストップ表示のクリアと選択状態のクリアを分けたい。</remarks>
        public void RemoveCurrentGridSelectionFromSaveList(string songId, int listNo)
        {
            // Same for a single key; an empty song ID or a negative list number does nothing.
            if (string.IsNullOrEmpty(songId)
             || listNo < 0)
            {
                return;
            }

            string key = string.Format("{0}_{1:D3}", songId, listNo);

            if (this._holdRowSelectionStateList.Contains(key))
            {
                this._holdRowSelectionStateList.Remove(key);
            }
        }

        /// <summary>
        /// 現在のセル位置が変更された時イベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCurrentCellChanged(EventArgs e)
        {
            // Saved before subscribers run; while locked the saved cell is kept, so a programmatic
            // move such as one during Sort does not replace it.
            this.UpdateCurrentCellInfo();
            base.OnCurrentCellChanged(e);
        }

        /// <summary>
        /// 現在のセル位置の情報をバッファリングする
        /// </summary>
        /// <remarks>クエリ後にバッファリングすると、選択情報がセーブされない上に移動がうまくいかない。</remarks>
        private void UpdateCurrentCellInfo()
        {
            if (!this._lockRowSelectionChangingState)  //ロックされているときは記録しない
            {
                if (this.CurrentCell != null)
                {
                    // Needs SONG_ID as a string and LISTSONG_ID as an int in the current row.
                    DataGridViewRow currentRow = this.Rows[this.CurrentCell.RowIndex];
                    this._currentCellSongId = (string)currentRow.Cells["SONG_ID"].Value;
                    this._currentCellListId = (int)currentRow.Cells["LISTSONG_ID"].Value;
                    _currentCellColumnName = this.Columns[CurrentCell.ColumnIndex].Name;
                }
            }
        }

        /// <summary>
        /// バッファリングした行位置・列位置を削除する
        /// </summary>
        public void ClearCurrentCellInfo()
        {
            this._currentCellSongId = string.Empty;
            this._currentCellListId = -1;
            this._currentCellColumnName = string.Empty;
        }

        /// <summary>
        /// バッファリングした行位置・列位置に移動する
        /// </summary>
        /// <remarks>クエリ前に行うとグリッドの状態がおかしくなる</remarks>
        public void RollbackCurrentCell()
        {
            // Nothing happens until a current cell has been saved. The row is found by exact song
            // and list ID under the current NowTargetID, and the column by its saved name, which
            // therefore has to still exist.
            if (!string.IsNullOrEmpty(this._currentCellSongId)
             && this._currentCellListId != -1)
            {
                int targetRowIndex = this.GetRowIndexBySongId(this.NowTargetID, this._currentCellSongId, this._currentCellListId, true);

                if (targetRowIndex >= 0)
                {
                    this.CurrentCell = Rows[targetRowIndex].Cells[this._currentCellColumnName];
                }
            }
        }

        /// <summary>
        /// エンターキーダウンイベントを通知する
        /// </summary>
        private void EnterKeyEventNotify()
        {
            if (this.OnEnterKeyDown != null)
            {
                this.OnEnterKeyDown(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 現在表示中の対象IDを設定する
        /// </summary>
        public uint NowTargetID
        {
            get
            {
                // searchRow, GetRowIndexBySongId and SetPlayBackStatus compare their targetId
                // arguments with this value, and a mismatch makes them find nothing.
                return this._nowDisplaylingTargetId;
            }
            set
            {
                this._nowDisplaylingTargetId = value;
            }
        }

        /// <summary>
        /// 再生中ステータスのヘッダークリック時のイベント
        /// </summary>
        private void PlayStateColumnHeaderClickEvent()
        {
            if (this.PlayStateColumnHeaderClick != null)
            {
                this.PlayStateColumnHeaderClick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ソート、もしくはヘッダー項目のクリックが許可されているかどうか
        /// </summary>
        public bool IsSortAvailable
        {
            get
            {              
                // An automatic playlist counts as sortable even when IsPlaylist was set to true
                // before IsAutoPlaylist.
                if (this.IsPlaylist && !this.IsAutoPlaylist)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 文字描画情報を取得、保持する
        /// </summary>
        private StringFormat TextStringFormat
        {
            get
            {
                // Created on demand with vertically centred, non-wrapping, ellipsis-trimmed
                // settings; assigning any value, null included, disposes the current object first,
                // and the brush and pen properties below follow the same pattern.
                if (this._textStringFormat == null)
                {
                    this._textStringFormat = new System.Drawing.StringFormat();
                    this._textStringFormat.LineAlignment = StringAlignment.Center;
                    this._textStringFormat.Alignment = StringAlignment.Near;
                    this._textStringFormat.FormatFlags = StringFormatFlags.NoWrap;
                    this._textStringFormat.Trimming = StringTrimming.EllipsisCharacter;
                }

                return this._textStringFormat;
            }
            set
            {
                if (this._textStringFormat != null)
                {
                    this._textStringFormat.Dispose();
                }
                this._textStringFormat = value;
            }
        }

        /// <summary>
        /// 列ヘッダの背景描画情報を保持、取得する
        /// </summary>
        private Brush ColumnBrush
        {
            get
            {
                if (this._columnBrsuh == null)
                {
                    this._columnBrsuh = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(174, 190, 207));
                }

                return this._columnBrsuh;
            }
            set
            {
                if (this._columnBrsuh != null)
                {
                    this._columnBrsuh.Dispose();
                }
                this._columnBrsuh = value;
            }
        }

        /// <summary>
        /// 列ヘッダの外枠線描画情報を保持、取得する
        /// </summary>
        private Pen ColumnPen
        {
            get
            {
                if (this._columnPen == null)
                {
                    this._columnPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(205, 220, 236));
                }

                return this._columnPen;
            }
            set
            {
                if (this._columnPen != null)
                {
                    this._columnPen.Dispose();
                }
                this._columnPen = value;
            }
        }

        /// <summary>
        /// セルの枠描画情報を保持、取得する
        /// </summary>
        private Pen GridPen
        {
            get
            {
                if (this._gridPen == null)
                {
                    // Takes GridColor when it is created; because DisposeCellDrawObject resets it
                    // after every row, a GridColor change shows from the next row painted.
                    this._gridPen = new System.Drawing.Pen(this.GridColor);
                }

                return this._gridPen;
            }
            set
            {
                if (this._gridPen != null)
                {
                    this._gridPen.Dispose();
                }
                this._gridPen = value;
            }
        }

        /// <summary>
        /// 選択状態セルの文字描画情報を保持、取得する
        /// </summary>
        private Brush SelectedTexBrush
        {
            get
            {
                if (this._selectedTextBrush == null)
                {
                    this._selectedTextBrush = new System.Drawing.SolidBrush(Color.White);
                }

                return this._selectedTextBrush;
            }
            set
            {
                if (this._selectedTextBrush != null)
                {
                    this._selectedTextBrush.Dispose();
                }
                this._selectedTextBrush = value;
            }
        }

        /// <summary>
        /// 非選択状態セルの文字描画情報を保持、取得する
        /// </summary>
        private Brush UnselectedTextBrush
        {
            get
            {
                if (this._unselectedTextBrush == null)
                {
                    // Takes ForeColor when it is created, so it follows OnEnabledChanged's colour
                    // change once the brush has been rebuilt.
                    this._unselectedTextBrush = new System.Drawing.SolidBrush(this.ForeColor);
                }

                return this._unselectedTextBrush;
            }
            set
            {
                if (this._unselectedTextBrush != null)
                {
                    this._unselectedTextBrush.Dispose();
                }
                this._unselectedTextBrush = value;
            }
        }

        /// <summary>
        /// セルのオブジェクト描画情報を破棄する
        /// </summary>
        private void DisposeCellDrawObject()
        {
            // Assigning null goes through each setter, which disposes the old object; the next
            // getter call creates a new one.
            this.TextStringFormat = null;
            this.ColumnBrush = null;
            this.ColumnPen = null;
            this.GridPen = null;
            this.SelectedTexBrush = null;
            this.UnselectedTextBrush = null;
        }

        /// <summary>
        /// コントロールのForeColour変更
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Overwrites ForeColor on every change of Enabled, so a ForeColor set by the caller is
            // replaced as soon as Enabled changes.
            if (this.Enabled)
            {
                this.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                this.ForeColor = System.Drawing.Color.Gray;
            }
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// コンポーネントエディタで開かれているコンポーネントを破棄する
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns timerScroll, which InitializeComponent created with
            // it, so disposing the container also disposes the timer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerScroll = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // timerScroll
            // 
            this.timerScroll.Tick += new System.EventHandler(this.timerScroll_Tick);
            // 
            // IxdavoDataGridView
            // 
            this.AllowDrop = true;
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.BackgroundColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.GridColor = System.Drawing.Color.LightSkyBlue;
            this.ReadOnly = true;
            this.RowHeadersVisible = false;
            this.RowTemplate.Height = 21;
            this.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.IxdavoDataGridView_RowPrePaint);
            this.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.IxdavoDataGridView_CellPainting);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

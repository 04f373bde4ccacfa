/*
 * Edits a smart playlist's settings in a dialog. The constructor fills the limit-unit and
 * sort-order combo boxes; OnLoad fits the form to the edit mode and creates the first rule row;
 * the Load handler then copies the SmartPlaylistProperty into the controls, adding one
 * PanelRuleGroup row for each further stored rule. Rows are kept in _panelGroupList and placed in
 * panelConditions. Adding or deleting a row restacks the rows and resizes the form for up to ten
 * rows; past ten, a scroll bar slides panelConditions and enables only the rows in view. OK writes
 * the controls back into the same property object and settles the playlist name, while
 * auto-complete lists that rows ask for are fetched once per target through this form's own event
 * and then cached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalnodor.Music.Database;
using Zalnodor.Controls;
using Zalnodor.Music.Types;
using System.Linq;
using System.Xml.Serialization;

namespace Zalnodor
{
    /// <summary>
    /// スマートプレイリストの編集画⾯のフォームクラス
    /// </summary>
    public partial class SmartPlaylistForm : Form
    {
        /// <summary>
        /// Where条件⾏の最⼤表⽰可能数
        /// </summary>
        private const int MAX_RULE_COUNT = 20;

        /// <summary>
        /// Where条件⾏の表⽰可能数
        /// </summary>
        private const int MAX_DISPLAY_ITEM_COUNT = 10;

        /// <summary>
        /// Raised from newPanel_AutoCompleteDataRequested at most once per SmartPlaylistTarget,
        /// because later requests for that target are answered from _dictAutoCompleteDataList; a
        /// subscriber is expected to put the list into the event args.
        /// </summary>
        public event SmartPlaylistAutoCompleteDataRequestEventHandler AutoCompleteDataRequested;

        /// <summary>
        /// 現在編集中のモード
        /// </summary>
        private AutoplaylistEditMode _editMode = AutoplaylistEditMode.Propery;

        /// <summary>
        /// スクロールバーで動かす⾼さ
        /// </summary>
        private int _moveSize;

        /// <summary>
        /// 編集画⾯の最⼩の⾼さ
        /// </summary>
        private int _minimumFormHeight;

        /// <summary>
        /// 初期化が済んでいるかを判定する変数
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Where⾏のリスト
        /// </summary>
        private List<PanelRuleGroup> _panelGroupList = new List<PanelRuleGroup>();

        /// <summary>
        /// ⾃動保存スマートプレイリストのプロパティクラス
        /// </summary>
        private SmartPlaylistProperty _editProperty;

        /// <summary>
        /// 最初に表⽰するWhere条件⾏を⽰すインデックス
        /// </summary>
        private int _firstDisplayIndex;

        /// <summary>
        /// プレイリスト名
        /// </summary>
        public string PlaylistName = string.Empty;

        /// <summary>
        /// ⼊⼒開始時のプレイリスト名
        /// </summary>
        private string _orgPlaylistName = string.Empty;

        /// <summary>
        /// AutoCompleteに必要なデータを⼀時保存してコアライブラリへの問い合わせを減らすディクショナリ
        /// </summary>
        private Dictionary<SmartPlaylistTarget, List<string>> _dictAutoCompleteDataList = new Dictionary<SmartPlaylistTarget, List<string>>();

        /// <summary>
        /// スマートプレイリスト編集画⾯のダイアログコンストラクタ
        /// </summary>
        /// <param name="mode">編集モード</param>
        /// <param name="prop">編集するスマートプレイリストのプロパティ情報</param>
        public SmartPlaylistForm(AutoplaylistEditMode mode, SmartPlaylistProperty prop)
        {
            // Kept so that ShowData can read from this object on Load and buttonOk_Click can write
            // back into it.
            this._editProperty = prop;
            // Must run before InitializeControls, which binds the combo boxes and scroll bar that
            // InitializeComponent creates.
            this.InitializeComponent();
            this.InitializeControls(mode);
        }

        /// <summary>
        /// フォームロード時に呼ばれるイベント
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnLoad(EventArgs e)
        {
            // Captured before AddNewRule resizes panelConditions, so this is the panel's designer
            // height; vScrollBar_Scroll and DeleteSelectedRule shift the panel by this amount per
            // scroll step.
            this._moveSize = this.panelConditions.Height;
            // Must precede AddNewRule, because AddNewRule sizes the form from _minimumFormHeight,
            // which is set here.
            this.SetPlaylistEditMode();
            // Creates the single starting row; ShowData later fills this row with rule 0 and
            // appends rows for any further rules.
            this.AddNewRule(0);
            this.UpdateAddDeleteButton();
            this.UpdateUseRuleGroupEnabled();
            this.UpdateLimitSettingEnabled();
            // base.OnLoad raises Load, so SmartPlaylistForm_Load (and ShowData) runs only after
            // the starting row and the enable states above exist.
            base.OnLoad(e);
        }

        /// <summary>
        /// コンボボックスの項目など初期化処理
        /// </summary>
        /// <param name="mode">編集モード</param>
        private void InitializeControls(AutoplaylistEditMode mode)
        {
            this._editMode = mode;
            ////////////////////////////////
            //Exceed Limitの単位
            List<KeyValuePair<SmartPlaylistLimitType,string>> limitList = new List<KeyValuePair<SmartPlaylistLimitType,string>>();
            limitList.Add(new KeyValuePair<SmartPlaylistLimitType, string>(SmartPlaylistLimitType.Songs,
                                                                           Properties.Resources.String_SmartPlaylistRuleLimit_Song)
                         );
            limitList.Add(new KeyValuePair<SmartPlaylistLimitType, string>(SmartPlaylistLimitType.Minutes,
                                                                           Properties.Resources.String_SmartPlaylistRuleLimit_Minutue)
                         );
            limitList.Add(new KeyValuePair<SmartPlaylistLimitType, string>(SmartPlaylistLimitType.Hours,
                                                                           Properties.Resources.String_SmartPlaylistRuleLimit_Hour)
                         );
            limitList.Add(new KeyValuePair<SmartPlaylistLimitType, string>(SmartPlaylistLimitType.MegaBytes,
                                                                           Properties.Resources.String_SmartPlaylistRuleLimit_MB));
            limitList.Add(new KeyValuePair<SmartPlaylistLimitType, string>(SmartPlaylistLimitType.GigaBytes,
                                                                           Properties.Resources.String_SmartPlaylistRuleLimit_GB)
                         );
            // DisplayMember and ValueMember are set before DataSource so the list shows the
            // resource text, and SelectedValue yields the SmartPlaylistLimitType key that ShowData
            // assigns and buttonOk_Click casts back.
            this.comboBoxLimitValue.DisplayMember = "Value";
            this.comboBoxLimitValue.ValueMember = "Key";
            this.comboBoxLimitValue.DataSource = limitList;
            /////////////////////////////////
            //選択モード
            List<KeyValuePair<SmartPlaylistSortOrderType, string>> sortOrderList = new List<KeyValuePair<SmartPlaylistSortOrderType, string>>();
            // Item order here is the drop-down order; the Random entry is listed first.
            sortOrderList.Add(new KeyValuePair<SmartPlaylistSortOrderType, string>(SmartPlaylistSortOrderType.Random,
                                                                                   Properties.Resources.String_SmartPlaylistRuleOder_Random)
                              );
            sortOrderList.Add(new KeyValuePair<SmartPlaylistSortOrderType, string>(SmartPlaylistSortOrderType.GENRE_NAME,
                                                                                   Properties.Resources.String_SmartPlaylistRuleOder_Genre)
                              );
            sortOrderList.Add(new KeyValuePair<SmartPlaylistSortOrderType, string>(SmartPlaylistSortOrderType.ARTIST_NAME,
                                                                                   Properties.Resources.String_SmartPlaylistRuleOder_Artist)
                         );
            sortOrderList.Add(new KeyValuePair<SmartPlaylistSortOrderType, string>(SmartPlaylistSortOrderType.ALBUM_NAME,
                                                                                       Properties.Resources.String_SmartPlaylistRuleOder_Album)
                         );
            sortOrderList.Add(new KeyValuePair<SmartPlaylistSortOrderType, string>(SmartPlaylistSortOrderType.YEAR,
                                                                                            Properties.Resources.String_SmartPlaylistRuleOder_Year)
                         );
            sortOrderList.Add(new KeyValuePair<SmartPlaylistSortOrderType, string>(SmartPlaylistSortOrderType.CREATED,
                                                                                              Properties.Resources.String_SmartPlaylistRuleOder_ResistrationDate)
                         );
            sortOrderList.Add(new KeyValuePair<SmartPlaylistSortOrderType, string>(SmartPlaylistSortOrderType.USER_RATING,
                                                                                              Properties.Resources.String_SmartPlaylistRuleOder_Favatite)
                         );
            this.comboBoxSelectionMode.DisplayMember="Value";
            this.comboBoxSelectionMode.ValueMember="Key";
            // Binding the list raises SelectedIndexChanged, but the handler returns early because
            // _initialized is still false at this point.
            this.comboBoxSelectionMode.DataSource = sortOrderList;
            /////////////////////////////////
            //ルールのスクロールバー
            this.vScrollBar.Visible = false;
            // Starts hidden with range 0 to 1; AddNewRule shows it and raises Maximum only once
            // there are more than MAX_DISPLAY_ITEM_COUNT rows.
            this.vScrollBar.Minimum = 0;
            this.vScrollBar.Maximum = 1;
            this.vScrollBar.Value = 0;
            // Sets the reverse check box for the first bound sort order, since the
            // SelectedIndexChanged handler skipped that during binding.
            SongOrderCheckBoxEnabled();
            this._initialized = true;
        }

        /// <summary>
        /// 編集モードによって、不要な箇所を⾮表⽰にする
        /// </summary>
        private void SetPlaylistEditMode()
        {
            // In Propery mode the name group is hidden and the form shrinks by the group's height
            // plus its top offset, which removes the space above and including it.
            if (this._editMode == AutoplaylistEditMode.Propery)
            {
                this.groupBoxPlyalistInfo.Enabled = false;
                this.groupBoxPlyalistInfo.Visible = false;
                int delta =this.groupBoxPlyalistInfo.Height + this.groupBoxPlyalistInfo.Location.Y ;
                this.Height -=delta;
            }
            else
            {
                this.Text = Properties.Resources.String_AutoPlaylistProperty;
            }
            // Adds Top to whatever anchoring the resources gave the rules group, so later Height
            // changes keep its top edge fixed to the form.
            this.groupBoxRules.Anchor |= AnchorStyles.Top;
            // The form height with exactly one rule row; AddNewRule and DeleteSelectedRule add one
            // row height to it for each additional row, up to ten rows.
            this._minimumFormHeight = this.Height;
        }

        /// <summary>
        /// プロパティクラスのデータを表⽰する
        /// </summary>
        private void ShowData()
        {
            this.textBoxPlaylistName.Text = this.PlaylistName;
            // Remembered so buttonOk_Click can restore it when the user clears the name.
            this._orgPlaylistName = this.PlaylistName;
            // If this changes the check state, CheckedChanged re-runs UpdateUseRuleGroupEnabled;
            // if not, the state set in OnLoad already matches.
            this.checkBoxUseRules.Checked = this._editProperty.UseRules;
            this.radioButtonAndMatch.Checked = this._editProperty.AndMatch;
            this.radioButtonOrMatch.Checked = !this._editProperty.AndMatch;
            // Row 0 already exists from OnLoad, so only rows from index 1 on are added. Because
            // AddNewRule(n) sees n equal to the current count, each row is appended at the end.
            // With zero stored rules, the one empty row stays.
            for (int n = 0; n < this._editProperty.Rules.Count; n++)
            {
                if (0 < n)
                {
                    this.AddNewRule(n);
                }
                this._panelGroupList[n].SetRule(this._editProperty.Rules[n]);
            }
            // Selects the item whose Key equals the stored enum, made possible by ValueMember
            // being "Key".
            this.comboBoxSelectionMode.SelectedValue = this._editProperty.SortOrder;
            this.checkBoxReverse.Checked = this._editProperty.SortOrderReverce;
            // Like UseRules above, a change here fires CheckedChanged, which updates the limit
            // controls' enabled state.
            this.checkBoxExceedLimit.Checked = this._editProperty.ExceedLimit;
            this.textBoxLimitValue.Text = this._editProperty.LimitValue.ToString();
            this.comboBoxLimitValue.SelectedValue = this._editProperty.LimitType;
            this.checkBoxAutoUpdate.Checked = this._editProperty.AutoUpdate;
        }

        /// <summary>
        /// OKボタンクリック時の処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            this._editProperty.UseRules = this.checkBoxUseRules.Checked;
            // Rules are rebuilt from the rows in list order, so the stored order follows the rows'
            // Position order.
            this._editProperty.Rules.Clear();
            foreach (PanelRuleGroup group in this._panelGroupList)
            {
                group.GetRule();
                this._editProperty.Rules.Add(group.GetRule());
            }
            this._editProperty.AndMatch = this.radioButtonAndMatch.Checked;
            this._editProperty.SortOrder = (SmartPlaylistSortOrderType)this.comboBoxSelectionMode.SelectedValue;
            //ランダムモードだった
            if ((int)this._editProperty.SortOrder == -1)
            {
                //自動更新の設定が前回から変わっていなければ
                if(this._editProperty.AutoUpdate == this.checkBoxAutoUpdate.Checked)
                {
                    //シードを変更する
                    this._editProperty.RandomSeed = new Random().Next();
                }
                // Reverse is forced off for random order, matching the check box that
                // SongOrderCheckBoxEnabled disables in that mode.
                this._editProperty.SortOrderReverce = false;
            }
            else
            {
                // Non-random orders store seed 0 and take the reverse flag from the check box.
                this._editProperty.RandomSeed = 0;
                this._editProperty.SortOrderReverce = this.checkBoxReverse.Checked;
            }

            this._editProperty.AutoUpdate = this.checkBoxAutoUpdate.Checked;
            this._editProperty.ExceedLimit = this.checkBoxExceedLimit.Checked;
            this._editProperty.LimitType = (SmartPlaylistLimitType)this.comboBoxLimitValue.SelectedValue;
            // A negative result from ToInteger leaves the previously stored LimitValue unchanged;
            // the designer limits the box to 0 through 9999.
            int limite = this.textBoxLimitValue.ToInteger();
            if (limite >= 0)
            {
                this._editProperty.LimitValue = limite;
            }

            // Propery mode hides the name box, so the name is derived from the rules instead of
            // typed.
            if (this._editMode == AutoplaylistEditMode.Propery)
            {
                this.PlaylistName = CreateDefaultPlaylistName(this._editProperty);
            }
            else
            {
                // The trimmed text is written back to the box, so a name of only spaces counts as
                // empty.
                this.textBoxPlaylistName.Text = this.textBoxPlaylistName.Text.Trim();
                if (string.IsNullOrEmpty(this.textBoxPlaylistName.Text))
                {
                    MessageBox.Show(Properties.Resources.String_AutoPlaylist_NoPlaylistName,
                                    this.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    // After the error, the original name is restored and the method returns
                    // without setting DialogResult, so the dialog stays open.
                    this.textBoxPlaylistName.Text = this._orgPlaylistName;
                    return;
                }
                this.PlaylistName = this.textBoxPlaylistName.Text;
            }
            // Setting DialogResult OK is what the caller sees; Close alone would leave the
            // designer default.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// キャンセルボタンクリック時の処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The designer sets this button's DialogResult to Cancel and makes it the form's
            // CancelButton, so Escape also ends here with Cancel.
            this.Close();
        }

        /// <summary>
        /// 追加ボタンが押された時の処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void buttonAddNewRule_Click(object sender, EventArgs e)
        {
            // Only refreshes button states; rows themselves are added and removed through
            // Panel_ConditionCountChanged.
            this.UpdateAddDeleteButton();
        }

        /// <summary>
        /// 削除ボタンが押された時の処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            this.UpdateAddDeleteButton();
        }

        /// <summary>
        /// Whereブロックを使⽤チェックボックスが変更された時の処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void checkBoxUseRules_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateUseRuleGroupEnabled();
        }

        /// <summary>
        /// Where⾏と以下3つを必要に応じて有効⽆効にする
        /// １）条件⼀致タイプ
        /// ２）追加削除ボタン
        /// ３）上限ブロック
        /// </summary>
        private void UpdateUseRuleGroupEnabled()
        {
            // Every child of the rules group except the check box follows its state: both match
            // radio buttons, panelBack holding the rows, and the scroll bar. A row disabled by
            // UpdateShowPanelRuleGroup keeps its own Enabled value, so it stays disabled when the
            // panel is re-enabled.
            foreach (Control ctl in this.groupBoxRules.Controls)
            {
                if (ctl.Name != this.checkBoxUseRules.Name)
                {
                    ctl.Enabled = this.checkBoxUseRules.Checked;
                }
            }
        }

        /// <summary>
        /// Where⾏を追加する
        /// </summary>
        /// <param name="position">追加したい位置</param>
        private void AddNewRule(int position)
        {
            // At MAX_RULE_COUNT (20) rows the request is ignored without a message;
            // UpdateAddDeleteButton also disables every add button at that count.
            if (this._panelGroupList.Count >= MAX_RULE_COUNT)
            {
                return;
            }
            this.panelConditions.SuspendLayout();
            PanelRuleGroup newPanel = new PanelRuleGroup();
            // Each row's auto-complete requests go through this form, so all rows share one cache.
            newPanel.AutoCompleteDataRequested +=new SmartPlaylistAutoCompleteDataRequestEventHandler(newPanel_AutoCompleteDataRequested);
            newPanel.IconImageList = this.imgaeListKeyword;
            // A position at or past the end appends the row. Otherwise the new row goes right
            // after the row at position, and every row is renumbered.
            if (this._panelGroupList.Count <= position)
            {
                newPanel.Position = this._panelGroupList.Count;
                // Each row reserves MAX_RULE_COUNT tab slots after a base of
                // MAX_DISPLAY_ITEM_COUNT; for example, the row at Position 2 starts its inner tab
                // indexes at 10 + 2 * 20 = 50.
                newPanel.TabIndex = newPanel.Position + 5;
                newPanel.UpdateTabIndex(MAX_DISPLAY_ITEM_COUNT + newPanel.Position * MAX_RULE_COUNT);
                newPanel.Top = this._panelGroupList.Count * newPanel.Height;
                this._panelGroupList.Add(newPanel);
            }
            else
            {
                // Example: with rows 0 to 2, adding after row 1 inserts the new row at index 2,
                // and old row 2 becomes row 3.
                newPanel.Position = position + 1;
                this._panelGroupList.Insert(newPanel.Position, newPanel);
                int count = 0;
                foreach (PanelRuleGroup group in this._panelGroupList)
                {
                    group.Position = count;
                    group.TabIndex = group.Position + 5;
                    group.UpdateTabIndex(MAX_DISPLAY_ITEM_COUNT + count * MAX_RULE_COUNT);
                    // Only rows from the insert point down are moved; in the example, the new row
                    // gets Top 2h and the old row 2 gets Top 3h, while rows 0 and 1 keep their
                    // tops.
                    if ((position + 1) <= count)
                    {
                        group.Top = group.Height * count;
                    }
                    count++;
                }
            }
            newPanel.InitlializeAutoComplete();
            this.panelConditions.Controls.Add(newPanel);
            newPanel.Visible = true;
            // Subscribed after the row is placed, so the row's add and delete requests reach
            // Panel_ConditionCountChanged.
            newPanel.ConditionCountChanged += new PanelRuleGroup.ConditionCountChangedEventHandler(Panel_ConditionCountChanged);
            // panelConditions is sized to hold every row, including those outside the visible
            // area.
            this.panelConditions.Height = this._panelGroupList.Count * newPanel.Height;
            if (this._panelGroupList.Count > 0 && this._panelGroupList.Count <= MAX_DISPLAY_ITEM_COUNT)
            {
                // From 1 to 10 rows, the form grows by one row height per row beyond the first;
                // for example, 4 rows give _minimumFormHeight + 3h. Past 10, the form keeps its
                // height and the scroll bar takes over.
                this.Height = this._minimumFormHeight + ((this._panelGroupList.Count - 1) * newPanel.Height);
            }
            else
            {
                this.vScrollBar.Visible = true;
                // With the designer's LargeChange of 1, the highest value the user can scroll to
                // equals Maximum. For example, 13 rows give Maximum 3, so the first visible row
                // can be 0 to 3.
                this.vScrollBar.Maximum = this._panelGroupList.Count - MAX_DISPLAY_ITEM_COUNT;
            }
            this.UpdateShowPanelRuleGroup();
            this.panelConditions.ResumeLayout();
        }

        /// <summary>
        /// 指定したインデックスのWhere条件⾏を削除する
        /// </summary>
        /// <param name="position">⾏のインデックス</param>
        private void DeleteSelectedRule(int position)
        {
            this.panelConditions.SuspendLayout();
            PanelRuleGroup deletedPanel = this._panelGroupList[position];
            // The deleted row's height serves as the unit row height for the resizing below.
            int h = deletedPanel.Height;
            this.panelConditions.Controls.Remove(deletedPanel);
            this._panelGroupList.RemoveAt(position);
            int posCount = 0;
            int topCount = 0;

            // Rows are renumbered and restacked from the top by adding up their heights; TabIndex
            // values are not reassigned here.
            foreach (PanelRuleGroup group in this._panelGroupList)
            {
                group.Position = posCount;
                group.Top = topCount;
                posCount++;
                topCount += group.Height;
            }
            this.panelConditions.Height = this._panelGroupList.Count * h;
            if (this._panelGroupList.Count > 0 &&this._panelGroupList.Count <= MAX_DISPLAY_ITEM_COUNT)
            {
                this.Height = this._minimumFormHeight + ((this._panelGroupList.Count - 1) * h);
                // Back at ten rows or fewer, every row fits, so the scroll bar is hidden again and
                // the form shrinks by one row height per deleted row.
                this.vScrollBar.Visible = false;
            }
            else
            {
                this.vScrollBar.Maximum = this._panelGroupList.Count - MAX_DISPLAY_ITEM_COUNT;
            }
            // If the visible window now runs past the last row, it slides back one row. Example:
            // 12 rows viewed from index 2 (rows 2 to 11); after one deletion, 11 rows remain, 2 +
            // 10 > 11, so the panel moves down one step and the view starts at 1.
            if (this._firstDisplayIndex > 0 &&this._firstDisplayIndex + MAX_DISPLAY_ITEM_COUNT > this._panelGroupList.Count)
            {
                this.panelConditions.Top += this._moveSize;
                this._firstDisplayIndex--;
            }
            this.UpdateShowPanelRuleGroup();
            this.panelConditions.ResumeLayout();
        }

        /// <summary>
        /// 条件⾏が最⼤、最低の時は対応する機能を使⽤不可能にする
        /// </summary>
        private void UpdateAddDeleteButton()
        {
            // Only the first row's delete button is toggled, since a lone row is always at index
            // 0; with one row it cannot be deleted.
            if (this._panelGroupList.Count == 1)
            {
                this._panelGroupList[0].buttonDelete.Enabled = false;
            }
            else if (this._panelGroupList.Count > 1)
            {
                this._panelGroupList[0].buttonDelete.Enabled = true;
            }
            // The first row's add button stands for the whole set: at 20 rows all are disabled,
            // and below that all are re-enabled only if the first one was off.
            if (this._panelGroupList.Count >= MAX_RULE_COUNT)
            {
                foreach (PanelRuleGroup group in this._panelGroupList)
                {
                    group.buttonAdd.Enabled = false;
                }
            }
            else if (!this._panelGroupList[0].buttonAdd.Enabled)
            {
                foreach (PanelRuleGroup group in this._panelGroupList)
                {
                    group.buttonAdd.Enabled = true;
                }
            }
        }

        /// <summary>
        /// 各条件⾏を有効にするかどうか切り替える。
        /// </summary>
        private void UpdateShowPanelRuleGroup()
        {
            // Rows inside the window [_firstDisplayIndex, _firstDisplayIndex + 10) are enabled,
            // and all others are disabled so that hidden rows cannot take focus. Example: with a
            // first index of 3, rows 3 to 12 are enabled.
            foreach (PanelRuleGroup group in this._panelGroupList)
            {
                //表示行インデックスの範囲内なら
                if (group.Position >= this._firstDisplayIndex && group.Position < (this._firstDisplayIndex + MAX_DISPLAY_ITEM_COUNT))
                {
                    //無効なら
                    if (!group.Enabled)
                    {
                        //有効にする
                        group.Enabled = true;
                    }
                }
                else
                {
                    //無効にする
                    group.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Where条件⾏の追加削除があった時の処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        private void Panel_ConditionCountChanged(ConditionCountChangedEventArgs e)
        {
            // Any type other than Add is treated as a deletion of the row at e.Position.
            if (e.Type == ConditionCountChangedTypes.Add)
            {
                this.AddNewRule(e.Position);
            }
            else
            {
                this.DeleteSelectedRule(e.Position);
            }
            // Runs after every add or delete, so the add and delete buttons match the new row
            // count.
            this.UpdateAddDeleteButton();
        }

        /// <summary>
        /// スクロールバーの値が変更された時の処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                // The panel moves opposite to the scroll direction; going from 0 to 2 gives 0 - 2
                // = -2, which lifts panelConditions by two _moveSize steps.
                this.panelConditions.Top += this._moveSize  *(e.OldValue - e.NewValue);
                this._firstDisplayIndex = e.NewValue;
                this.UpdateShowPanelRuleGroup();
            }
        }

        /// <summary>
        /// 並び順序のコンボボックスの値が変更された時の処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void comboBoxSelectionMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the notifications raised while InitializeControls binds the list;
            // InitializeControls makes the first call itself.
            if (!_initialized)
            {
                return;
            }
            // With no selection, SelectedValue would be null, and the enum cast in
            // SongOrderCheckBoxEnabled would fail.
            if (this.comboBoxSelectionMode.SelectedIndex < 0)
            {
                return;
            }
            SongOrderCheckBoxEnabled();
        }

        /// <summary>
        /// 逆順のチェックボックスを有効にするかどうか切り替える
        /// </summary>
        private void SongOrderCheckBoxEnabled()
        {
            SmartPlaylistSortOrderType type = (SmartPlaylistSortOrderType)this.comboBoxSelectionMode.SelectedValue;
            // -1 is the same sort value that buttonOk_Click treats as random; reverse order has no
            // meaning there, so the box is disabled.
            if (-1 == (int)type)
            {
                this.checkBoxReverse.Enabled = false;
                return;
            }
            this.checkBoxReverse.Enabled = true;
        }

        /// <summary>
        /// ロード時の処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void SmartPlaylistForm_Load(object sender, EventArgs e)
        {
            // Runs after OnLoad has created row 0. ShowData may add rows, so the add and delete
            // buttons are refreshed again afterward.
            this.ShowData();
            this.UpdateAddDeleteButton();
        }

        /// <summary>
        /// インテリセンスに必要なリストをコアライブラリに問い合わせる処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void newPanel_AutoCompleteDataRequested(object sender, SmartPlaylistAutoCompleteDataRequestEventArgs e)
        {
            if (this.AutoCompleteDataRequested != null)
            {
                // The first request for a target forwards these same args to the subscribers and
                // caches whatever list they leave in e; later requests for that target get the
                // cached list. With no subscriber, e is left untouched and nothing is cached.
                if (!this._dictAutoCompleteDataList.ContainsKey(e.SmartPlaylistTarget))
                {
                    this.AutoCompleteDataRequested(this, e);
                    this._dictAutoCompleteDataList.Add(e.SmartPlaylistTarget, e.AutoCompleteDataList);
                }
                else
                {
                    e.AutoCompleteDataList = this._dictAutoCompleteDataList[e.SmartPlaylistTarget];
                }
            }
        }

        /// <summary>
        /// ⾃動保存スマートプレイリストの規定名を作成するメソッド
        /// </summary>
        /// <param name="editProperty">⾃動保存スマートプレイリストのプロパティ</param>
        /// <returns>規定名</returns>
        private string CreateDefaultPlaylistName(SmartPlaylistProperty editProperty)
        {
            // With UseRules off, the rules are ignored and the resource default name is returned.
            List<SmartPlaylistRuleRecord> usedRules = editProperty.UseRules ? editProperty.Rules : new List<SmartPlaylistRuleRecord>();
            string defaultName = Properties.Resources.String_DefaultAutoPlaylistName;

            if (usedRules.Count > 0)
            {
                int ruleCount = 0;
                SmartPlaylistRuleRecord firstRule = null;
                // Only rules with UseCondition set and one of these eight targets are counted;
                // firstRule ends up as the last counted rule. Rules on other targets do not affect
                // the count, so an Artist Equal rule plus a Year rule still yields the artist
                // value.
                foreach (SmartPlaylistRuleRecord rule in usedRules)
                {
                    if (!rule.UseCondition)
                    {
                        continue;
                    }
                    switch (rule.Target)
                    {
                        case SmartPlaylistTarget.AnalyzedResult:
                        case SmartPlaylistTarget.ALBUM_NAME:
                        case SmartPlaylistTarget.ARTIST_NAME:
                        case SmartPlaylistTarget.GENRE_NAME:
                        case SmartPlaylistTarget.COMPOSER_NAME:
                        case SmartPlaylistTarget.WRITER_NAME:
                        case SmartPlaylistTarget.DESCRIPTION:
                        case SmartPlaylistTarget.ENC_TYPE:
                            firstRule = rule;
                            ruleCount++;
                            continue;
                        default:
                            continue;
                    }
                }

                // A name is derived only when exactly one rule is counted and its operator is
                // Equal. Example: an Artist rule and an Album rule together give the
                // resource default.
                if (ruleCount == 1 && null != firstRule)
                {
                    if (firstRule.Operator == SmartPlaylistOperatorType.Equal)
                    {
                        switch (firstRule.Target)
                        {
                            case SmartPlaylistTarget.ALBUM_NAME:
                            case SmartPlaylistTarget.ARTIST_NAME:
                            case SmartPlaylistTarget.GENRE_NAME:
                            case SmartPlaylistTarget.COMPOSER_NAME:
                            case SmartPlaylistTarget.WRITER_NAME:
                            case SmartPlaylistTarget.DESCRIPTION:
                                // An empty value keeps the resource default rather than giving an
                                // empty name.
                                if (!String.IsNullOrEmpty(firstRule.Value))
                                {
                                    defaultName = firstRule.Value;
                                }
                                break;
                            case SmartPlaylistTarget.ENC_TYPE:
                                // Value must hold a member name of SmartPlaylistSelectableValue
                                // here, since Enum.Parse throws otherwise; the name shown comes
                                // from PanelRuleGroup's mapping.
                                SmartPlaylistSelectableValue selectedValue = (SmartPlaylistSelectableValue)Enum.Parse(typeof(SmartPlaylistSelectableValue), firstRule.Value);
                                defaultName = PanelRuleGroup.GetEncodeFormatName(selectedValue);
                                break;
                            case SmartPlaylistTarget.AnalyzedResult:
                                SmartPlaylistSelectableValue musicSommelierCategory = (SmartPlaylistSelectableValue)Enum.Parse(typeof(SmartPlaylistSelectableValue), firstRule.Value);
                                defaultName = PanelRuleGroup.GetMusicSommelierCategory(musicSommelierCategory);
                                break;
                        }
                    }
                }

            }
            return defaultName;
        }

        /// <summary>
        /// ExceedLimiteのチェックボックスが変更されたときの処理
        /// </summary>
        /// <param name="sender">送出元コントロールオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void checkBoxExceedLimit_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateLimitSettingEnabled();
        }

        /// <summary>
        /// ExceedLimite のチェックボックスが選択されているかどうかで中のコントロールの状態を制御
        /// </summary>
        private void UpdateLimitSettingEnabled()
        {
            // Same pattern as UpdateUseRuleGroupEnabled: the limit value box and the unit combo
            // follow the check box, while the check box itself stays enabled.
            foreach (Control ctl in this.groupBoxExceedLimit.Controls)
            {
                if (this.checkBoxExceedLimit.Name != ctl.Name)
                {
                    ctl.Enabled = this.checkBoxExceedLimit.Checked;
                }
            }
        }
    }
}

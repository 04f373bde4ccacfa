/*
 * Drives one row of a smart playlist rule editor: a use check box, a target combo box, an operator
 * combo box and a value editor whose form depends on the target, with minus and plus buttons
 * beside them. Choosing a target rebuilds the operator list, which is tracked through
 * comboBoxThirdKey.Tag, and then SetSecondKeyControl shows the matching editor with a default
 * value. Choosing an operator only matters for the two date targets, where SetForthKeyControl
 * switches between a date string and a number with a day, week or month unit. SetRule loads a
 * SmartPlaylistRuleRecord by selecting the target and operator first and writing the value last,
 * and GetRule reads the controls back into a new record whose Value is a string. The row never
 * adds or removes itself: the buttons raise ConditionCountChanged with Position, and suggestion
 * lists for text targets are pulled from the owner through AutoCompleteDataRequested.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalnodor.Controls;
using Zalnodor.Music.Database;
using Zalnodor.Properties;

namespace Zalnodor {
    public partial class PanelRuleGroup : UserControl, IComparable<PanelRuleGroup> {
        /// <summary>
        /// コンディション数変化イベントハンドラ
        /// </summary>
        /// <param name="e">変化イベントパラメータ</param>
        public delegate void ConditionCountChangedEventHandler(ConditionCountChangedEventArgs e);

        /// <summary>
        /// コンディション数変化イベント
        /// </summary>
        public event ConditionCountChangedEventHandler ConditionCountChanged;

        /// <summary>
        /// Raised synchronously by AutoCompleteDataRequestEvent with this row as sender; the
        /// handler is expected to fill AutoCompleteDataList on the args. With no subscriber, or
        /// when the list is left null, SetAutoCompleteData turns suggestions off instead.
        /// </summary>
        public event SmartPlaylistAutoCompleteDataRequestEventHandler AutoCompleteDataRequested;

        /// <summary>
        /// Stays false while InitilaizeControls binds and selects data, so both
        /// SelectedIndexChanged handlers return at once during construction. This matters because
        /// the first-key handler casts comboBoxThirdKey.Tag, which only exists after
        /// SetThirdKeyComboBoxList has run once.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// アイコン画像リスト
        /// </summary>
        private IxdavoImgaeList _imageList = null;

        #region プロパティ定義

        /// <summary>
        /// アイコン画像リスト
        /// </summary>
        public IxdavoImgaeList IconImageList {
            // comboBoxSecondKey_DrawItem reads this list by item index, so its entries must be in
            // the same order as the eight category items built in SetSecondKeyControl. A null
            // list, or one shorter than the item list, only means the affected items are drawn
            // without an icon.
            get { return _imageList; }
            set { _imageList = value; }
        }

        /// <summary>
        /// Set only by the owner; this control never changes it. It is sent in
        /// ConditionCountChangedEventArgs by both buttons so the owner knows which row was clicked,
        /// and it is the only key used by CompareTo.
        /// </summary>
        private int _position;
        /// <summary>
        /// コントロール位置
        /// </summary>
        public int Position {
            get { return _position; }
            set { _position = value; }
        }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PanelRuleGroup() {
            // InitializeComponent must run first because it creates the child controls that
            // InitilaizeControls binds and selects.
            InitializeComponent();
            InitilaizeControls();
        }

        /// <summary>
        /// 位置比較処理
        /// </summary>
        /// <param name="prg">比較対象</param>
        /// <returns>比較結果</returns>
        public virtual int CompareTo(PanelRuleGroup prg) {
            // Rows sort in ascending Position, for example 0, 1, 2; two rows with the same
            // Position compare as equal. prg must not be null, since its Position is read
            // directly.
            return Position.CompareTo(prg.Position);
        }

        /// <summary>
        /// タブインデックス位置を更新する
        /// </summary>
        /// <param name="startIndex">タブインデックス始点位置</param>
        public void UpdateTabIndex(int startIndex) {
            // The order of this array is the tab order of the row. The value editors share one
            // screen position and only one of them, or the date pair, is visible at a time; hidden
            // and disabled controls are skipped by the Tab key, so listing all of them keeps the
            // order right for every target. labelUnit is not listed because a label takes no
            // focus.
            Control[] ctrlArray = new Control[] {
                checkBoxUseCondition,            // 使用チェック
                comboBoxFirstKey,                // 第1条件キー
                comboBoxThirdKey,                // 第3条件キー
                starRatingButton,                // Starratingボタン
                textBoxNumberValue,              // 数値条件入力
                textBoxSecondKeyString,          // 第2入力条件キー
                textBoxDate,                     // 日付時間入力数値
                comboBoxDate,                    // 日付時間単位
                comboBoxSecondKey,               // 対象選択条件
                textBoxDuration,                 // 時間長入力タイプ
                buttonDelete,                    // 削除ボタン
                buttonAdd                        // 追加ボタン
            };

            // The array holds twelve controls, so a row takes twelve indexes: with startIndex 10
            // the check box gets 10 and buttonAdd gets 21, and the next row should start at 22.
            int startTabIndex = startIndex;
            foreach (Control ctrl in ctrlArray) {
                ctrl.TabIndex = startTabIndex;
                startTabIndex++;
            }
        }

        /// <summary>
        /// コントロールを初期化する
        /// </summary>
        private void InitilaizeControls() {
            // The order of this list is the order shown in the target drop-down. Each entry pairs
            // the SmartPlaylistTarget key with its display text, so SelectedValue returns the enum
            // value that GetRule casts and SetRule assigns.
            var firstKeyDataList = new List<KeyValuePair<SmartPlaylistTarget, string>>();
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.AnalyzedResult, Resources.String_SmartPlaylistRule1_AnalysisResult));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.ARTIST_NAME, Resources.String_SmartPlaylistRule1_Artist));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.ALBUM_NAME, Resources.String_SmartPlaylistRule1_Album));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.GENRE_NAME, Resources.String_SmartPlaylistRule1_Genre));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.ALBUM_TRACK, Resources.String_SmartPlaylistRule1_TrackNo));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.PUBLISHER, Resources.String_SmartPlaylistRule1_Publisher));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.YEAR, Resources.String_SmartPlaylistRule1_Year));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.FILE_SIZE, Resources.String_SmartPlaylistRule1_FileSize));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.DESCRIPTION, Resources.String_SmartPlaylistRule1_Comment));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.DURATION, Resources.String_SmartPlaylistRule1_Duration));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.ENC_TYPE, Resources.String_SmartPlaylistRule1_EncodeFormat));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.SAMPLE_RATE, Resources.String_SmartPlaylistRule1_SamplingRate));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.BIT_RATE, Resources.String_SmartPlaylistRule1_BitRate));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.USER_RATING, Resources.String_SmartPlaylistRule1_Favarite));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.WRITER_NAME, Resources.String_SmartPlaylistRule1_SongWriter));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.COMPOSER_NAME, Resources.String_SmartPlaylistRule1_Composer));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.CREATED, Resources.String_SmartPlaylistRule1_ResistrationDate));
            firstKeyDataList.Add(new KeyValuePair<SmartPlaylistTarget, string>(SmartPlaylistTarget.FILE_CREATE_DATE, Resources.String_SmartPlaylistRule1_CreationDate));

            // The member names are set before DataSource so the list is bound with them from the
            // start. The binding raises SelectedIndexChanged, which is ignored because
            // _initialized is still false.
            comboBoxFirstKey.DisplayMember = "Value";
            comboBoxFirstKey.ValueMember = "Key";
            comboBoxFirstKey.DataSource = firstKeyDataList;

            // 初期状態は使用する
            checkBoxUseCondition.Checked = true;

            // 第1条件の初期値を設定する
            comboBoxFirstKey.SelectedValue = SmartPlaylistTarget.AnalyzedResult;
            // The handler that would normally build the operator list is suppressed during
            // construction, so it is built here by hand. For AnalyzedResult the list holds only
            // Equal, so the SelectedValue cast on the next line yields Equal; this call also
            // stores AnalyzedResult in comboBoxThirdKey.Tag.
            SetThirdKeyComboBoxList(SmartPlaylistTarget.AnalyzedResult);
            // Shows the category combo box for the initial target, so a new row opens with a
            // complete rule before SetRule is ever called.
            SetSecondKeyControl((SmartPlaylistTarget) comboBoxFirstKey.SelectedValue, (SmartPlaylistOperatorType) comboBoxThirdKey.SelectedValue);

            // The handler only takes effect while DrawMode is OwnerDrawFixed. SetSecondKeyControl
            // sets that mode for AnalyzedResult and sets Normal for ENC_TYPE, so icons are drawn
            // only for the category list.
            comboBoxSecondKey.DrawItem += new DrawItemEventHandler(comboBoxSecondKey_DrawItem);

            // From here on, selection changes made by the user or by SetRule rebuild the dependent
            // controls through the two handlers.
            _initialized = true;
        }

        #region コントロールイベント処理

        /// <summary>
        /// 追加ボタンイベント処理
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void buttonAdd_Click(object sender, EventArgs e) {
            // With no subscriber the click does nothing, because the list of rows belongs to the
            // owner.
            if (ConditionCountChanged == null) {
                return;
            }

            // Carries this row's Position and the Add type; the owner decides where the new row
            // goes.
            var conditionCountChangedEvent = new ConditionCountChangedEventArgs(Position, ConditionCountChangedTypes.Add);
            ConditionCountChanged(conditionCountChangedEvent);
        }

        /// <summary>
        /// 削除ボタンイベント処理
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void buttonDelete_Click(object sender, EventArgs e) {
            // Same guard as the add button: without a subscriber a delete click is ignored.
            if (ConditionCountChanged == null) {
                return;
            }
            // Carries Position and the Delete type; removing the row and renumbering the rest is
            // left to the owner.
            ConditionCountChangedEventArgs conditionCountChangedEvent = new ConditionCountChangedEventArgs(Position, ConditionCountChangedTypes.Delete);
            ConditionCountChanged(conditionCountChangedEvent);
        }

        /// <summary>
        /// 第1条件選択の選択を変更したときのイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void comboBoxFirstKey_SelectedIndexChanged(object sender, EventArgs e) {
            // Ignores the SelectedIndexChanged raised while the constructor binds the list and
            // sets its first value.
            if (!_initialized) {
                return;
            }
            // An index of -1 means no item is selected, for example while the list is being
            // rebound, and there is then no item to cast.
            if (comboBoxFirstKey.SelectedIndex < 0) {
                return;
            }
            // The DataSource entries are KeyValuePair values, so SelectedItem can be unboxed
            // directly to read the target in Key.
            KeyValuePair<SmartPlaylistTarget, string> firstComboBoxSelect = (KeyValuePair<SmartPlaylistTarget, string>) comboBoxFirstKey.SelectedItem;
            // The Tag holds the target the operator list was last built for. When the target is
            // unchanged, the list and the chosen operator are kept.
            SmartPlaylistTarget prevFirstKeyId = (SmartPlaylistTarget) comboBoxThirdKey.Tag;

            // A different target needs a different operator set: ARTIST_NAME offers four text
            // operators, while FILE_SIZE offers only Bigger and Smaller. After rebuilding, the
            // first operator is selected, so switching to CREATED starts with Equal and the
            // date-string editor rather than the Within editor.
            if (firstComboBoxSelect.Key != prevFirstKeyId) {
                SetThirdKeyComboBoxList(firstComboBoxSelect.Key);
                comboBoxThirdKey.SelectedIndex = 0;
            }

            // Runs on every handled change, so the value editor is reset to the new target's
            // default, such as 44100 for SAMPLE_RATE, and any value typed for the previous target
            // is dropped.
            SetSecondKeyControl(firstComboBoxSelect.Key, (SmartPlaylistOperatorType) comboBoxThirdKey.SelectedValue);
        }

        /// <summary>
        /// 第3条件選択の選択を変更したときのイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void comboBoxThirdKey_SelectedIndexChanged(object sender, EventArgs e) {
            if (!_initialized) {
                return;
            }
            if (comboBoxThirdKey.SelectedIndex < 0) {
                return;
            }
            // The operator list holds KeyValuePair entries keyed by SmartPlaylistOperatorType, so
            // the operator is read from Key.
            var thirdComboBoxSelect = (KeyValuePair<SmartPlaylistOperatorType, string>) comboBoxThirdKey.SelectedItem;
            var firstComboBoxSelect = (SmartPlaylistTarget) comboBoxFirstKey.SelectedValue;
            new AutoplaylistThirdKeySubData(firstComboBoxSelect, thirdComboBoxSelect.Key);
            // Only CREATED and FILE_CREATE_DATE react to an operator change; SetForthKeyControl
            // returns at once for every other target.
            SetForthKeyControl(firstComboBoxSelect, thirdComboBoxSelect.Key);
        }

        /// <summary>
        /// 第1条件選択が選択された場合
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void comboBoxFirstKey_Enter(object sender, EventArgs e) {
        }

        /// <summary>
        /// 使用有無チェックボックスが選択された場合
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void checkBoxUseCondition_Enter(object sender, EventArgs e) {
        }

        #endregion

        #region コンディション設定処理

        /// <summary>
        /// コンディション情報を設定する
        /// </summary>
        /// <param name="rule">コンディション情報</param>
        public void SetRule(SmartPlaylistRuleRecord rule) {
            // 使用するかどうか
            checkBoxUseCondition.Checked = rule.UseCondition;

            // 第1条件
            comboBoxFirstKey.SelectedValue = rule.Target;
            // Selecting the target first lets the first-key handler rebuild the operator list, so
            // this operator can be found in it; selecting the operator then lets
            // SetForthKeyControl prepare the date editor. The value is written only after both
            // steps, because each handler resets the editor to its default and would overwrite a
            // value written earlier.
            comboBoxThirdKey.SelectedValue = rule.Operator;

            // 条件別に処理する
            switch (rule.Target) {
                // For the seven text targets InitializeStringTextBox clears the box and reloads
                // suggestions for the target before the stored text is written back.
                case SmartPlaylistTarget.ALBUM_NAME:        // アルバム
                case SmartPlaylistTarget.ARTIST_NAME:       // アーティスト
                case SmartPlaylistTarget.GENRE_NAME:        // ジャンル
                case SmartPlaylistTarget.PUBLISHER:    // 発行者
                case SmartPlaylistTarget.DESCRIPTION:      // コメント
                case SmartPlaylistTarget.WRITER_NAME:   // 作詞家
                case SmartPlaylistTarget.COMPOSER_NAME:     // 作曲家
                                                       // コンディション入力のテキストボックスを文字列入力用に初期化する
                    InitializeStringTextBox(rule.Target);
                    // 文字列をテキストボックスに設定しておく
                    textBoxSecondKeyString.Text = rule.Value;
                    break;
                // Track number and year use the same string box in number-only mode; the stored
                // text replaces the default that InitializeStringTextBox just set, such as "1" for
                // a track number.
                case SmartPlaylistTarget.ALBUM_TRACK:      // トラック番号
                case SmartPlaylistTarget.YEAR:　       // リリース年
                                                       // コンディション入力のテキストボックスを文字列入力用に初期化する
                    InitializeStringTextBox(rule.Target);
                    // 文字列をテキストボックスに設定しておく
                    textBoxSecondKeyString.Text = rule.Value;
                    break;
                // InitializeNumericTextBox only sets the length limit; the stored number replaces
                // the default that SetSecondKeyControl wrote, such as 128 for BIT_RATE.
                case SmartPlaylistTarget.FILE_SIZE:     // ファイルサイズ
                case SmartPlaylistTarget.SAMPLE_RATE:　// サンプリングレート
                case SmartPlaylistTarget.BIT_RATE:       // ビットレート
                                                        // コンディション入力のテキストボックスを数値入力用に初期化する
                    InitializeNumericTextBox(rule.Target);
                    // 数字をテキストボックスに設定しておく
                    textBoxNumberValue.Text = rule.Value;
                    break;
                // Int32.Parse throws on text that is not a whole number, so a duration rule must
                // hold the integer text that GetRule writes, for example "245".
                case SmartPlaylistTarget.DURATION: // 再生時間
                                                   // 時間長を設定する
                    textBoxDuration.IntegerNumber = Int32.Parse(rule.Value);
                    break;
                // InitializeStringTextBox first puts today's date in the string box as a default.
                // For Within and NotWithin the number goes to textBoxDate and the unit to
                // comboBoxDate; the unit list is bound by SetForthKeyControl, which selecting the
                // operator earlier in this method triggers.
                case SmartPlaylistTarget.CREATED:   // 登録日時
                case SmartPlaylistTarget.FILE_CREATE_DATE:       // ファイル作成日
                                                             // コンディション入力のテキストボックスを文字列入力用に初期化する
                    InitializeStringTextBox(rule.Target);
                    // 文字列をテキストボックスに設定しておく
                    // 日付単位時間で指定された場合、数値のみをテキストボックスに設定しておく
                    switch (rule.Operator) {
                        case SmartPlaylistOperatorType.Within:
                        case SmartPlaylistOperatorType.NotWithin:
                            textBoxDate.Text = rule.Value;
                            comboBoxDate.SelectedValue = rule.DateUnit;
                            break;
                        // Before, After, Equal and NotEqual keep the full date text in the string
                        // box.
                        default:
                            textBoxSecondKeyString.Text = rule.Value;
                            break;
                    }
                    break;
                // Enum.Parse takes the enum member name that GetRule stores with ToString, such as
                // the name of a category; text that is not a member name makes it throw, so Value
                // must come from that round trip.
                case SmartPlaylistTarget.ENC_TYPE:    // エンコードフォーマット
                case SmartPlaylistTarget.AnalyzedResult:          // ミュージックソムリエ

                    // 值を登録する
                    comboBoxSecondKey.SelectedValue = (SmartPlaylistSelectableValue) Enum.Parse(typeof (SmartPlaylistSelectableValue), rule.Value);
                    break;
                // The stored text is the star count that GetRule writes from SelectedStars, for
                // example "3".
                case SmartPlaylistTarget.USER_RATING:         // お気に入り
                                                           // 值を登録する
                    starRatingButton.SelectedStars = Int32.Parse(rule.Value);
                    break;
            }

            // 使用するかどうかで構成単位の使用可否を処理する
            UpdateUseRuleEnebled();
        }

        /// <summary>
        /// コンディション情報を取得する
        /// </summary>
        /// <returns>コンディション情報</returns>
        public SmartPlaylistRuleRecord GetRule() {
            // A new record is built on every call, so changes to the returned object do not affect
            // the row.
            SmartPlaylistRuleRecord rule = new SmartPlaylistRuleRecord();

            // 使用するかどうかを設定する
            rule.UseCondition = checkBoxUseCondition.Checked;

            // 第1条件選択処理
            rule.Target = (SmartPlaylistTarget) comboBoxFirstKey.SelectedValue;
            // Read from the bound list, so it is one of the operators SetThirdKeyComboBoxList
            // offered for the current target.
            rule.Operator = (SmartPlaylistOperatorType) comboBoxThirdKey.SelectedValue;

            // 選択されているキーに応じて処理する
            switch (rule.Target) {
                // Text targets are stored exactly as typed, including an empty string.
                case SmartPlaylistTarget.ALBUM_NAME:        // アルバム
                case SmartPlaylistTarget.ARTIST_NAME:       // アーティスト
                case SmartPlaylistTarget.GENRE_NAME:        // ジャンル
                case SmartPlaylistTarget.PUBLISHER:    // 発行者
                case SmartPlaylistTarget.DESCRIPTION:      // コメント
                case SmartPlaylistTarget.WRITER_NAME:   // 作詞家
                case SmartPlaylistTarget.COMPOSER_NAME:     // 作曲家
                                                       // 選択されている文字列を返却データにセットする
                    rule.Value = textBoxSecondKeyString.Text;
                    break;
                // Any negative result of ToInteger is stored as 0, so -1 becomes "0"; otherwise
                // the number is stored as decimal text, for example 2024 becomes "2024".
                case SmartPlaylistTarget.ALBUM_TRACK:      // トラック番号
                case SmartPlaylistTarget.YEAR:　       // リリース年
                                                       // 選択されている数値を返却データにセットする
                    Int32 value = textBoxSecondKeyString.ToInteger();
                    if (value < 0) {
                        value = 0;
                    }
                    rule.Value = value.ToString();
                    break;
                // Same clamping as above, applied to the numeric box: 44100 stays "44100" and a
                // negative result becomes "0".
                case SmartPlaylistTarget.FILE_SIZE:     // ファイルサイズ
                case SmartPlaylistTarget.SAMPLE_RATE:　// サンプリングレート
                case SmartPlaylistTarget.BIT_RATE:       // ビットレート
                                                        // 入力されている数値を返却データにセットする
                    value = textBoxNumberValue.ToInteger();
                    if (value < 0) {
                        value = 0;
                    }
                    rule.Value = value.ToString();
                    break;
                // The duration box holds a plain integer, and its decimal text is what SetRule
                // parses back with Int32.Parse.
                case SmartPlaylistTarget.DURATION: // 再生時間
                                                   // 入力されている時間長を返却データにセットする
                    rule.Value = textBoxDuration.IntegerNumber.ToString();
                    break;
                // The date targets store either a count of units, for Within and NotWithin, or a
                // date string for every other operator.
                case SmartPlaylistTarget.CREATED:   // 登録日時
                case SmartPlaylistTarget.FILE_CREATE_DATE:       // ファイル作成日

                    // 日付時間によって処理する
                    SmartPlaylistOperatorType ruleType = (SmartPlaylistOperatorType) comboBoxThirdKey.SelectedValue;
                    switch (ruleType) {
                        case SmartPlaylistOperatorType.Within:
                        case SmartPlaylistOperatorType.NotWithin:
                            // 単位を設定
                            rule.DateUnit = (SmartPlaylistDateUnit) comboBoxDate.SelectedValue;
                            value = textBoxDate.ToInteger();
                            // 日付単位時間で指定された場合、数値のみを返却データにセットする
                            if (value < 0) {
                                // Any negative count is stored as "0" whatever the unit.
                                rule.Value = "0";
                            } else {
                                // Counts are capped per unit: 123456 days or weeks becomes 99999,
                                // which also matches the five-character limit on textBoxDate, and
                                // 12000 months becomes 9999.
                                switch (rule.DateUnit) {
                                    case SmartPlaylistDateUnit.Day:      // 日
                                        if (value > 99999) {
                                            value = 99999;
                                        }
                                        break;
                                    case SmartPlaylistDateUnit.Week:     // 週
                                        if (value > 99999) {
                                            value = 99999;
                                        }
                                        break;
                                    case SmartPlaylistDateUnit.Month:    // 月
                                        if (value > 9999) {
                                            value = 9999;
                                        }
                                        break;
                                }
                                rule.Value = value.ToString();
                            }
                            break;
                        default:
                            // 日時の型で入力されている文字列を返却データにセットする
                            string dateValue = textBoxSecondKeyString.ToDateTimeFormatString();
                            if (dateValue != null) {
                                rule.Value = dateValue;
                            } else {
                                // エラーの場合は今日の日付をセットしておく
                                rule.Value = DateTime.Today.ToShortDateString();
                            }
                            // DateUnit is set to the enum's zero value, because only Within and
                            // NotWithin use a unit.
                            rule.DateUnit = 0;
                            break;
                    }
                    break;
                // Stores the enum member name of the selected item, which SetRule turns back into
                // the enum with Enum.Parse.
                case SmartPlaylistTarget.ENC_TYPE:    // エンコードフォーマット
                case SmartPlaylistTarget.AnalyzedResult:          // ミュージックソムリエ

                    // 選択されているパラメータを返却データにセットする
                    rule.Value = ((SmartPlaylistSelectableValue) comboBoxSecondKey.SelectedValue).ToString() ;
                    break;
                case SmartPlaylistTarget.USER_RATING:         // お気に入り
                                                           // 選択されているパラメータを返却データにセットする
                    rule.Value = starRatingButton.SelectedStars.ToString();
                    break;
            }


            // Every target offered in the first combo box has a case in the switch above, so Value
            // is set for each of them.
            return rule;
        }

        /// <summary>
        /// コンディションのテキストボックスを文字列入力用に初期化する
        /// </summary>
        /// <param name="ruleKey">コンディションキー</param>
        private void InitializeStringTextBox(SmartPlaylistTarget ruleKey) {
            // Prepares textBoxSecondKeyString for one target: it sets number-only mode, a length
            // limit and a default text, and it turns suggestions on only for the name targets.
            // Targets that do not use this box fall to the default case and leave it unchanged.
            switch (ruleKey) {
                case SmartPlaylistTarget.ALBUM_NAME:      // アルバム
                case SmartPlaylistTarget.ARTIST_NAME:     // アーティスト
                case SmartPlaylistTarget.GENRE_NAME:      // ジャンル
                case SmartPlaylistTarget.PUBLISHER:  // 発行者
                case SmartPlaylistTarget.DESCRIPTION:    // コメント
                case SmartPlaylistTarget.WRITER_NAME: // 作詞家
                case SmartPlaylistTarget.COMPOSER_NAME:   // 作曲家
                    // Any earlier suggestion source is dropped before the new one is requested, so
                    // a switch from ARTIST_NAME to ALBUM_NAME does not keep artist names.
                    ResetAutoCompleteMode();
                    textBoxSecondKeyString.OnlyNumber = false;                        // 入力制限：文字
                    textBoxSecondKeyString.MaxLength = 255;                            // 入力長255
                    textBoxSecondKeyString.Text = string.Empty;                               // 初期化
                    // DESCRIPTION is the only text target missing from this inner list, so a
                    // comment rule never gets suggestions.
                    switch (ruleKey) {
                        case SmartPlaylistTarget.ALBUM_NAME:
                        case SmartPlaylistTarget.ARTIST_NAME:
                        case SmartPlaylistTarget.GENRE_NAME:
                        case SmartPlaylistTarget.PUBLISHER:
                        case SmartPlaylistTarget.WRITER_NAME:
                        case SmartPlaylistTarget.COMPOSER_NAME:
                            SetAutoCompleteData(ruleKey);
                            break;
                    }
                    break;
                case SmartPlaylistTarget.ALBUM_TRACK:   // トラック番号
                    // A track number allows at most three digits, 1 to 999, and starts at "1".
                    ResetAutoCompleteMode();
                    textBoxSecondKeyString.OnlyNumber = true;                         // 入力制限：数値
                    textBoxSecondKeyString.MaxLength = 3;                              // 入力長3
                    textBoxSecondKeyString.Text = "1";                                // 初期化
                    break;
                case SmartPlaylistTarget.YEAR:     // リリース年
                    ResetAutoCompleteMode();
                    textBoxSecondKeyString.OnlyNumber = true;                         // 入力制限：数値
                    textBoxSecondKeyString.MaxLength = 4;                              // 入力長4
                    textBoxSecondKeyString.Text = string.Empty;                               // 初期化
                    // With the text just cleared, this fills in the current year, a four-character
                    // default that fits MaxLength 4.
                    if (string.IsNullOrEmpty(textBoxSecondKeyString.Text)) {
                        textBoxSecondKeyString.Text = DateTime.Now.Year.ToString();
                    }
                    break;
                case SmartPlaylistTarget.CREATED:   // 登録日時
                case SmartPlaylistTarget.FILE_CREATE_DATE:       // ファイル作成日
                    // Dates are typed as free text of up to 255 characters and start with today's
                    // short date; GetRule later converts them with ToDateTimeFormatString.
                    ResetAutoCompleteMode();
                    textBoxSecondKeyString.OnlyNumber = false;                        // 入力制限：文字
                    textBoxSecondKeyString.MaxLength = 255;                            // 入力長255
                    // Five characters allow counts up to 99999, the same cap that GetRule applies
                    // to days and weeks.
                    textBoxDate.MaxLength = 5;
                    textBoxSecondKeyString.Text = DateTime.Now.ToShortDateString();   // 初期化
                    break;
                default:                                        // 上記以外の場合
                    break;
            }
        }

        /// <summary>
        /// コンディションのテキストボックスを数値入力用に初期化する
        /// </summary>
        /// <param name="ruleKey">コンディションキー</param>
        private void InitializeNumericTextBox(SmartPlaylistTarget ruleKey) {
            // Only the length limit depends on the target: four characters allow bit rates up to
            // 9999, and five allow sizes and sample rates up to 99999, so 44100 fits. Any other
            // target leaves MaxLength as it was.
            switch (ruleKey) {
                case SmartPlaylistTarget.BIT_RATE:　// ビットレート
                    textBoxNumberValue.MaxLength = 4;                                 //入力長4
                    break;
                case SmartPlaylistTarget.FILE_SIZE:     // ファイルサイズ
                case SmartPlaylistTarget.SAMPLE_RATE:　// サンプリングレート
                    textBoxNumberValue.MaxLength = 5;                                 //入力長5
                    break;
            }
        }

        /// <summary>
        /// 入力補完オートコンプリートデータ要求イベントメソッド
        /// </summary>
        /// <param name="targetKey">補完するルールのキー</param>
        private List<string> AutoCompleteDataRequestEvent(SmartPlaylistTarget targetKey) {
            // Stays null when no handler is attached, which SetAutoCompleteData treats as no
            // suggestions.
            List<string> resultList = null;

            if (AutoCompleteDataRequested != null) {
                SmartPlaylistAutoCompleteDataRequestEventArgs args = new SmartPlaylistAutoCompleteDataRequestEventArgs(targetKey);
                // The handler runs synchronously, so the list is in the args once this call
                // returns.
                AutoCompleteDataRequested(this, args);
                // Whatever the handler left in the args is returned, which may still be null.
                resultList = args.AutoCompleteDataList;
            }
            return resultList;
        }

        /// <summary>
        /// 入力補完するデータを設定する
        /// </summary>
        /// <param name="targetKey">補完するルールのキー</param>
        private void SetAutoCompleteData(SmartPlaylistTarget targetKey) {
            // The list is requested again on each call, so suggestions reflect the owner's data at
            // the moment the target is chosen.
            List<string> autocompleteDataList = AutoCompleteDataRequestEvent(targetKey);
            if (autocompleteDataList != null) {
                AutoCompleteStringCollection autoCompleteData = new AutoCompleteStringCollection();
                // SuggestAppend both shows a drop-down of matches and completes the typed text
                // inline; CustomSource makes the box use the collection assigned below.
                this.textBoxSecondKeyString.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                this.textBoxSecondKeyString.AutoCompleteSource = AutoCompleteSource.CustomSource;
                // The strings are copied into a new collection each time, so a later change to the
                // returned list does not reach the text box.
                autoCompleteData.AddRange(autocompleteDataList.ToArray());
                this.textBoxSecondKeyString.AutoCompleteCustomSource = autoCompleteData;
            } else {
                // A null list means the owner had nothing to offer, so any suggestions left from a
                // previous target are removed.
                ResetAutoCompleteMode();
            }
        }

        /// <summary>
        /// 入力補完オートコンプリートモードを解除する
        /// </summary>
        private void ResetAutoCompleteMode() {
            // Only acts when suggestions are on, and then clears both the mode and the custom
            // source.
            if (this.textBoxSecondKeyString.AutoCompleteMode != System.Windows.Forms.AutoCompleteMode.None) {
                this.textBoxSecondKeyString.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
                this.textBoxSecondKeyString.AutoCompleteCustomSource = null;
            }
        }

        /// <summary>
        /// 入力補完機能を初期化する
        /// </summary>
        public void InitlializeAutoComplete() {
            // The constructor runs before any handler can be attached to
            // AutoCompleteDataRequested, so the owner calls this afterwards to load artist-name
            // suggestions. It loads artist names whatever target is currently selected.
            this.SetAutoCompleteData(SmartPlaylistTarget.ARTIST_NAME);
        }

        #endregion

        /// <summary>
        /// SmartPlaylist3番目の入力変更状態を変更する
        /// </summary>
        /// <param name="keyId">SmartPlaylist1番目の入力状態</param>
        private void SetThirdKeyComboBoxList(SmartPlaylistTarget keyId) {
            // Builds the operators allowed for one target: four text operators for names and
            // comments, Bigger and Smaller only for file size, four comparison operators for
            // numbers, Equal and NotEqual for formats, six for dates including Within and
            // NotWithin, and Equal alone for AnalyzedResult. Every target in the first list has a
            // case, so the list is never empty for them.
            var dataList = new List<KeyValuePair<SmartPlaylistOperatorType, string>>();

            switch (keyId) {
                case SmartPlaylistTarget.ALBUM_NAME:
                case SmartPlaylistTarget.ARTIST_NAME:
                case SmartPlaylistTarget.GENRE_NAME:
                case SmartPlaylistTarget.PUBLISHER:
                case SmartPlaylistTarget.DESCRIPTION:
                case SmartPlaylistTarget.WRITER_NAME:
                case SmartPlaylistTarget.COMPOSER_NAME:
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Included, Resources.String_SmartPlaylistRule3_Contains));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.NotIncluded, Resources.String_SmartPlaylistRule3_NotContains));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Equal, Resources.String_SmartPlaylistRule3_Is));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.NotEqual, Resources.String_SmartPlaylistRule3_IsNot));
                    break;
                case SmartPlaylistTarget.FILE_SIZE: // ファイルサイズ
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Bigger, Resources.String_SmartPlaylistRule3_GreaterThan));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Smaller, Resources.String_SmartPlaylistRule3_LessThan));
                    break;
                case SmartPlaylistTarget.ALBUM_TRACK:
                case SmartPlaylistTarget.YEAR:
                case SmartPlaylistTarget.DURATION:
                case SmartPlaylistTarget.SAMPLE_RATE:
                case SmartPlaylistTarget.BIT_RATE:
                case SmartPlaylistTarget.USER_RATING:
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Equal, Resources.String_SmartPlaylistRule3_Is));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.NotEqual, Resources.String_SmartPlaylistRule3_IsNot));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Bigger, Resources.String_SmartPlaylistRule3_GreaterThan));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Smaller, Resources.String_SmartPlaylistRule3_LessThan));
                    break;
                case SmartPlaylistTarget.ENC_TYPE:
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Equal, Resources.String_SmartPlaylistRule3_Is));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.NotEqual, Resources.String_SmartPlaylistRule3_IsNot));
                    break;
                case SmartPlaylistTarget.CREATED:
                case SmartPlaylistTarget.FILE_CREATE_DATE:
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Equal, Resources.String_SmartPlaylistRule3_Is));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.NotEqual, Resources.String_SmartPlaylistRule3_IsNot));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Before, Resources.String_SmartPlaylistRule3_Before));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.After, Resources.String_SmartPlaylistRule3_After));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Within, Resources.String_SmartPlaylistRule3_InTheLast));
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.NotWithin, Resources.String_SmartPlaylistRule3_NotInTheLast));
                    break;
                case SmartPlaylistTarget.AnalyzedResult:
                    dataList.Add(new KeyValuePair<SmartPlaylistOperatorType, string>(SmartPlaylistOperatorType.Equal, Resources.String_SmartPlaylistRule3_Is));
                    break;
            }

            // Unbinding first means the member names are set while no list is bound, and the new
            // list is then bound with them.
            comboBoxThirdKey.DataSource = null;
            comboBoxThirdKey.DisplayMember = "Value";
            comboBoxThirdKey.ValueMember = "Key";
            comboBoxThirdKey.DataSource = dataList;

            // 前回値保存用のKeyを設定しておく
            comboBoxThirdKey.Tag = keyId;
        }

        /// <summary>
        /// 指定値に対するSmartPlaylist4番目のコントロールの処理
        /// </summary>
        /// <param name="keyId">指定値</param>
        private void SetSecondKeyControl(SmartPlaylistTarget keyId, SmartPlaylistOperatorType thirdKeyId) {
            // Shows the value editor for one target and hides the others, writing a default value
            // into the one it shows: 0 MB for file size, 44100 Hz for sample rate, 128 kbps for
            // bit rate, five stars for rating and a zero duration. The date targets also use
            // thirdKeyId to pick between the date string and the count-with-unit pair. Each case
            // ends with a single editor visible, or for a Within date rule the number box with its
            // unit combo box.
            switch (keyId) {
                case SmartPlaylistTarget.ALBUM_NAME:        // アルバム
                case SmartPlaylistTarget.ARTIST_NAME:       // アーティスト
                case SmartPlaylistTarget.GENRE_NAME:        // ジャンル
                case SmartPlaylistTarget.ALBUM_TRACK:      // トラック番号
                case SmartPlaylistTarget.PUBLISHER:    // 発行者
                case SmartPlaylistTarget.YEAR:　       // リリース年
                case SmartPlaylistTarget.DESCRIPTION:      // コメント
                case SmartPlaylistTarget.WRITER_NAME:   // 作詞家
                case SmartPlaylistTarget.COMPOSER_NAME:    // 作曲家
                    {
                        // 文字データボックスの初期化
                        textBoxSecondKeyString.Visible = true;
                        // This inner switch lists the same nine targets as the outer case, so
                        // InitializeStringTextBox runs for each of them.
                        switch (keyId) {
                            case SmartPlaylistTarget.ALBUM_NAME:        // アルバム
                            case SmartPlaylistTarget.ARTIST_NAME:       // アーティスト
                            case SmartPlaylistTarget.GENRE_NAME:        // ジャンル

                            case SmartPlaylistTarget.ALBUM_TRACK:      // トラック番号

                            case SmartPlaylistTarget.PUBLISHER:    // 発行者

                            case SmartPlaylistTarget.YEAR:　       // リリース年

                            case SmartPlaylistTarget.DESCRIPTION:      // コメント
                            case SmartPlaylistTarget.WRITER_NAME:   // 作詞家
                            case SmartPlaylistTarget.COMPOSER_NAME:    // 作曲家
                                InitializeStringTextBox(keyId);
                                break;
                        }

                        // 数値入力ボックスの初期化
                        textBoxNumberValue.Visible = false;

                        // 単位の有効化
                        labelUnit.Visible = false;

                        //　機能セレクトボックスの初期化
                        comboBoxSecondKey.Visible = false;
                        // The list is unbound while hidden, so the format or category list of an
                        // earlier target is not kept.
                        comboBoxSecondKey.DataSource = null;

                        // 時間長入力ボックスの初期化
                        textBoxDuration.Visible = false;

                        // 日付時間入力ボックスの初期化
                        textBoxDate.Visible = false;

                        // 日付単位時間の初期化
                        comboBoxDate.Visible = false;

                        // 星5表示ボタンの初期化
                        starRatingButton.Visible = false;
                        break;
                    }
                case SmartPlaylistTarget.FILE_SIZE: // ファイルサイズ
                    // Sets the five-character limit before the default "0" is written; the unit
                    // label then shows the MB text.
                    InitializeNumericTextBox(keyId);
                    // 文字データボックスの初期化
                    textBoxNumberValue.Text = "0";    // 初期化
                    textBoxNumberValue.Visible = true;

                    // 単位の有効化
                    labelUnit.Text = Resources.String_SmartPlaylistRule2_Uint_MB;
                    labelUnit.Visible = true;

                    //　機能セレクトボックスの初期化
                    textBoxSecondKeyString.Visible = false;        // 文字データ
                    textBoxSecondKeyString.Text = string.Empty;               // 文字データ
                    comboBoxSecondKey.Visible = false;
                    comboBoxSecondKey.DataSource = null;

                    // 時間長入力ボックスの初期化
                    textBoxDuration.Visible = false;

                    // 日付時間入力ボックスの初期化
                    textBoxDate.Visible = false;

                    // 日付単位時間の初期化
                    comboBoxDate.Visible = false;

                    // 星5表示ボタンの初期化
                    starRatingButton.Visible = false;
                    break;
                case SmartPlaylistTarget.DURATION: // 再生時間
                                                   // 文字データボックスの初期化
                    textBoxDuration.IntegerNumber = 0;    // 初期化
                    textBoxDuration.Visible = true;

                    // 文字データボックスの初期化
                    textBoxSecondKeyString.Visible = false;        // 文字データ
                    textBoxSecondKeyString.Text = string.Empty;               // 文字データ

                    // 数値入力ボックスの初期化
                    textBoxNumberValue.Visible = false;

                    // 単位の有効化
                    labelUnit.Visible = false;

                    //　機能セレクトボックスの初期化
                    comboBoxSecondKey.Visible = false;
                    comboBoxSecondKey.DataSource = null;

                    // 日付時間入力ボックスの初期化
                    textBoxDate.Visible = false;

                    // 日付単位時間の初期化
                    comboBoxDate.Visible = false;

                    // 星5表示ボタンの初期化
                    starRatingButton.Visible = false;
                    break;
                case SmartPlaylistTarget.SAMPLE_RATE: // サンプリングレート
                    // Five characters allow rates up to 99999, and the default 44100 fits that
                    // limit.
                    InitializeNumericTextBox(keyId);
                    // 文字データボックスの初期化
                    textBoxNumberValue.Text = "44100";    //初期化
                    textBoxNumberValue.Visible = true;

                    // 単位の有効化
                    labelUnit.Text = Resources.String_SmartPlaylistRule2_Uint_Hz;
                    labelUnit.Visible = true;

                    // 文字データボックスの初期化
                    textBoxSecondKeyString.Visible = false;        // 文字データ
                    textBoxSecondKeyString.Text = string.Empty;               // 文字データ

                    //　機能セレクトボックスの初期化
                    comboBoxSecondKey.Visible = false;
                    comboBoxSecondKey.DataSource = null;

                    // 時間長入力ボックスの初期化
                    textBoxDuration.Visible = false;

                    // 日付時間入力ボックスの初期化
                    textBoxDate.Visible = false;

                    // 日付単位時間の初期化
                    comboBoxDate.Visible = false;

                    // 星5表示ボタンの初期化
                    starRatingButton.Visible = false;
                    break;
                case SmartPlaylistTarget.BIT_RATE: // ビットレート
                    // Four characters allow rates up to 9999, and the default 128 fits that limit.
                    InitializeNumericTextBox(keyId);
                    // 文字データボックスの初期化
                    textBoxNumberValue.Text = "128";
                    textBoxNumberValue.Visible = true;

                    // 単位の有効化
                    labelUnit.Text = Resources.String_SmartPlaylistRule2_Uint_kbps;
                    labelUnit.Visible = true;

                    // 文字データボックスの初期化
                    textBoxSecondKeyString.Visible = false;        // 文字データ
                    textBoxSecondKeyString.Text = string.Empty;               // 文字データ

                    //　機能セレクトボックスの初期化
                    comboBoxSecondKey.Visible = false;
                    comboBoxSecondKey.DataSource = null;

                    // 時間長入力ボックスの初期化
                    textBoxDuration.Visible = false;

                    // 日付時間入力ボックスの初期化
                    textBoxDate.Visible = false;

                    // 日付単位時間の初期化
                    comboBoxDate.Visible = false;

                    // 星5表示ボタンの初期化
                    starRatingButton.Visible = false;
                    break;
                case SmartPlaylistTarget.USER_RATING: // お気に入り
                    // 星5つ表示
                    starRatingButton.SelectedStars = 5;
                    starRatingButton.Visible = true;

                    // 文字データボックスの初期化
                    textBoxSecondKeyString.Visible = false;        // 文字データ
                    textBoxSecondKeyString.Text = string.Empty;               // 文字データ

                    // 数値入力ボックスの初期化
                    textBoxNumberValue.Visible = false;

                    // 単位の有効化
                    labelUnit.Visible = false;

                    //　機能セレクトボックスの初期化
                    comboBoxSecondKey.Visible = false;
                    comboBoxSecondKey.DataSource = null;

                    // 時間長入力ボックスの初期化
                    textBoxDuration.Visible = false;

                    // 日付時間入力ボックスの初期化
                    textBoxDate.Visible = false;

                    // 日付単位時間の初期化
                    comboBoxDate.Visible = false;

                    break;
                case SmartPlaylistTarget.ENC_TYPE:    // エンコードフォーマット
                    // Unbinding before building the new list ensures the member names below apply
                    // to the new binding only.
                    comboBoxSecondKey.DataSource = null;
                    var comboBoxSecondKeyDataList1 = new List<KeyValuePair<SmartPlaylistSelectableValue, string>>();
                    comboBoxSecondKeyDataList1.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.MP3, GetEncodeFormatName(SmartPlaylistSelectableValue.MP3)));
                    comboBoxSecondKeyDataList1.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.WMA, GetEncodeFormatName(SmartPlaylistSelectableValue.WMA)));
                    comboBoxSecondKeyDataList1.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.AAC, GetEncodeFormatName(SmartPlaylistSelectableValue.AAC)));
                    comboBoxSecondKeyDataList1.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.WAV, GetEncodeFormatName(SmartPlaylistSelectableValue.WAV)));

                    comboBoxSecondKey.DisplayMember = "Value";
                    comboBoxSecondKey.ValueMember = "Key";
                    comboBoxSecondKey.DataSource = comboBoxSecondKeyDataList1;

                    comboBoxSecondKey.Visible = true;
                    // Records in Tag the target and operator this list was built for.
                    comboBoxSecondKey.Tag = new AutoplaylistThirdKeySubData(keyId, thirdKeyId);
                    // Normal mode draws the format names as plain text, so
                    // comboBoxSecondKey_DrawItem and its icons are not used for formats.
                    comboBoxSecondKey.DrawMode = DrawMode.Normal;

                    // 文字データボックスの初期化
                    textBoxSecondKeyString.Visible = false;        // 文字データ
                    textBoxSecondKeyString.Text = string.Empty;               // 文字データ

                    // 数値入力ボックスの初期化
                    textBoxNumberValue.Visible = false;

                    // 単位の有効化
                    labelUnit.Visible = false;

                    // 時間長入力ボックスの初期化
                    textBoxDuration.Visible = false;

                    // 日付時間入力ボックスの初期化
                    textBoxDate.Visible = false;

                    // 日付単位時間の初期化
                    comboBoxDate.Visible = false;

                    // 星5表示ボタンの初期化
                    starRatingButton.Visible = false;
                    break;
                case SmartPlaylistTarget.CREATED:   // 登録日時
                case SmartPlaylistTarget.FILE_CREATE_DATE:       // ファイル作成日
                    // Puts today's date in the string box first, so it holds a valid default if
                    // the operator is later changed to Before or After.
                    InitializeStringTextBox(keyId);
                    switch (thirdKeyId) {
                        case SmartPlaylistOperatorType.Within:
                        case SmartPlaylistOperatorType.NotWithin:
                            // ~日以内から選択された場合
                            // 文字データボックスの初期化
                            textBoxDate.Visible = true;        // 文字データ
                            // Only the visibility is set here; the unit list and the default count
                            // are put in place by SetForthKeyControl when the operator is
                            // selected.
                            comboBoxDate.Visible = true;          //　機能セレクトボックスの初期化

                            break;
                        default:
                            // 文字データボックスの初期化
                            textBoxSecondKeyString.Visible = true;

                            break;
                    }

                    // 数値入力ボックスの初期化
                    textBoxNumberValue.Visible = false;

                    // 単位の有効化
                    labelUnit.Visible = false;

                    //　機能セレクトボックスの初期化
                    comboBoxSecondKey.Visible = false;
                    comboBoxSecondKey.DataSource = null;

                    // 時間長入力ボックスの初期化
                    textBoxDuration.Visible = false;

                    // 星5表示ボタンの初期化
                    starRatingButton.Visible = false;

                    break;
                case SmartPlaylistTarget.AnalyzedResult:          // ミュージックソムリエ
                    // The category list is rebuilt on every call; its eight entries are in the
                    // order the icon list is indexed by in comboBoxSecondKey_DrawItem.
                    comboBoxSecondKey.DataSource = null;
                    var comboBoxSecondKeyDataList = new List<KeyValuePair<SmartPlaylistSelectableValue, string>>();
                    comboBoxSecondKeyDataList.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.Picnic, GetMusicSommelierCategory(SmartPlaylistSelectableValue.Picnic)));
                    comboBoxSecondKeyDataList.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.Pirty, GetMusicSommelierCategory(SmartPlaylistSelectableValue.Pirty)));
                    comboBoxSecondKeyDataList.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.Pop, GetMusicSommelierCategory(SmartPlaylistSelectableValue.Pop)));
                    comboBoxSecondKeyDataList.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.Melancholy, GetMusicSommelierCategory(SmartPlaylistSelectableValue.Melancholy)));
                    comboBoxSecondKeyDataList.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.Comfort, GetMusicSommelierCategory(SmartPlaylistSelectableValue.Comfort)));
                    comboBoxSecondKeyDataList.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.HighSpeed, GetMusicSommelierCategory(SmartPlaylistSelectableValue.HighSpeed)));
                    comboBoxSecondKeyDataList.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.SlowSpeed, GetMusicSommelierCategory(SmartPlaylistSelectableValue.SlowSpeed)));
                    comboBoxSecondKeyDataList.Add(new KeyValuePair<SmartPlaylistSelectableValue, string>(SmartPlaylistSelectableValue.Hard, GetMusicSommelierCategory(SmartPlaylistSelectableValue.Hard)));

                    comboBoxSecondKey.DisplayMember = "Value";
                    comboBoxSecondKey.ValueMember = "Key";
                    comboBoxSecondKey.DataSource = comboBoxSecondKeyDataList;

                    comboBoxSecondKey.Visible = true;
                    comboBoxSecondKey.Tag = new AutoplaylistThirdKeySubData(keyId, thirdKeyId);
                    // Owner drawing makes comboBoxSecondKey_DrawItem paint each category with the
                    // icon at the same index in IconImageList.
                    comboBoxSecondKey.DrawMode = DrawMode.OwnerDrawFixed;

                    // 文字データボックスの初期化
                    textBoxSecondKeyString.Visible = false;        // 文字データ
                    textBoxSecondKeyString.Text = string.Empty;               // 文字データ

                    // 数値入力ボックスの初期化
                    textBoxNumberValue.Visible = false;

                    // 単位の有効化
                    labelUnit.Visible = false;

                    // 日付時間入力ボックスの初期化
                    textBoxDate.Visible = false;

                    // 日付単位時間の初期化
                    comboBoxDate.Visible = false;

                    // 時間長入力ボックスの初期化
                    textBoxDuration.Visible = false;

                    // 星5表示ボタンの初期化
                    starRatingButton.Visible = false;

                    break;
            }
        }

        /// <summary>
        /// Reacts to an operator change and only affects the two date targets. Within and NotWithin
        /// rebind the day, week and month list, reset the count to 1 and show the count with its
        /// unit in place of the date string; any other operator shows the date string again.
        /// </summary>
        private void SetForthKeyControl(SmartPlaylistTarget firtstKeyId, SmartPlaylistOperatorType thirdKeyId) {
            switch (firtstKeyId) {
                default:
                    return;
                case SmartPlaylistTarget.CREATED:   // 登録日時
                case SmartPlaylistTarget.FILE_CREATE_DATE:       // ファイル作成日
                    switch (thirdKeyId) {
                        case SmartPlaylistOperatorType.Within:
                        case SmartPlaylistOperatorType.NotWithin:
                            // 日付単位時間コンボボックスの初期化

                            var firstComboBoxSelect = new List<KeyValuePair<SmartPlaylistDateUnit, string>>();
                            // The order sets the unit display order; binding the new list
                            // reselects the first entry, Day, so every switch to Within starts at
                            // 1 day.
                            firstComboBoxSelect.Add(new KeyValuePair<SmartPlaylistDateUnit, string>(SmartPlaylistDateUnit.Day, Resources.String_SmartPlaylistRule3_Days));
                            firstComboBoxSelect.Add(new KeyValuePair<SmartPlaylistDateUnit, string>(SmartPlaylistDateUnit.Week, Resources.String_SmartPlaylistRule3_Weeks));
                            firstComboBoxSelect.Add(new KeyValuePair<SmartPlaylistDateUnit, string>(SmartPlaylistDateUnit.Month, Resources.String_SmartPlaylistRule3_Months));

                            comboBoxDate.DisplayMember = "Value";
                            comboBoxDate.ValueMember = "Key";
                            comboBoxDate.DataSource = firstComboBoxSelect;

                            // ~日以内から選択された場合
                            // 文字データボックスの初期化
                            textBoxDate.Text = "1";    //初期値

                            comboBoxDate.Visible = true;
                            textBoxDate.Visible = true;
                            textBoxSecondKeyString.Visible = false;

                            break;
                        default:
                            textBoxSecondKeyString.Visible = true;
                            comboBoxDate.Visible = false;
                            textBoxDate.Visible = false;
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// フォーマット名称を取得する
        /// </summary>
        /// <param name="encType">フォーマットタイプ</param>
        /// <returns>フォーマット名称</returns>
        public static string GetEncodeFormatName(SmartPlaylistSelectableValue encType) {
            // Maps the four format values to their display names and returns null for any other
            // value.
            string formatName = null;

            switch (encType) {
                case SmartPlaylistSelectableValue.MP3:
                    formatName = Resources.String_SmartPlaylistRule2_MP3;
                    break;
                case SmartPlaylistSelectableValue.WMA:
                    formatName = Resources.String_SmartPlaylistRule2_WMA;
                    break;
                case SmartPlaylistSelectableValue.WAV:
                    formatName = Resources.String_SmartPlaylistRule2_WAV;
                    break;
                case SmartPlaylistSelectableValue.AAC:
                    formatName = Resources.String_SmartPlaylistRule2_AAC;
                    break;
            }

            return formatName;
        }

        /// <summary>
        /// ミュージックソムリエカテゴリを取得する
        /// </summary>
        /// <param name="categoryType">カテゴリタイプ</param>
        /// <returns>カテゴリ名称</returns>
        public static string GetMusicSommelierCategory(SmartPlaylistSelectableValue categoryType) {
            // Maps the eight category values to display names and returns null for any other
            // value.
            string categoryName = null;

            switch (categoryType) {
                case SmartPlaylistSelectableValue.Picnic:
                    categoryName = Resources.String_SmartPlaylistRule2_Picnic;
                    break;
                case SmartPlaylistSelectableValue.Comfort:
                    categoryName = Resources.String_SmartPlaylistRule2_Comfort;
                    break;
                case SmartPlaylistSelectableValue.Hard:
                    categoryName = Resources.String_SmartPlaylistRule2_Hard;
                    break;
                case SmartPlaylistSelectableValue.HighSpeed:
                    categoryName = Resources.String_SmartPlaylistRule2_HighSpeed;
                    break;
                case SmartPlaylistSelectableValue.Melancholy:
                    categoryName = Resources.String_SmartPlaylistRule2_Melancholy;
                    break;
                case SmartPlaylistSelectableValue.Pirty:
                    categoryName = Resources.String_SmartPlaylistRule2_Party;
                    break;
                case SmartPlaylistSelectableValue.Pop:
                    categoryName = Resources.String_SmartPlaylistRule2_Pop;
                    break;
                case SmartPlaylistSelectableValue.SlowSpeed:
                    categoryName = Resources.String_SmartPlaylistRule2_SlowSpeed;
                    break;
            }

            return categoryName;
        }

        /// <summary>
        /// 使用条件について
        /// </summary>
        /// <param name="sender">inherit.</param>
        /// <param name="e">inherit.</param>
        private void checkBoxUseCondition_CheckedChanged(object sender, EventArgs e) {
            // Each toggle of the check box, by the user or by SetRule, enables or disables the
            // row's editors.
            UpdateUseRuleEnebled();
        }

        /// <summary>
        /// 使用条件無効化処理
        /// </summary>
        private void UpdateUseRuleEnebled() {
            // 使用チェック、「-」「+」以外のコントロールの使用可否を使用チェックに合わせる
            foreach (Control ctrl in Controls) {
                // Compares by Name, so every other child, including hidden editors and the unit
                // label, follows the check box. The plus and minus buttons stay enabled, so rows
                // can still be added or removed while this rule is switched off.
                if (ctrl.Name != checkBoxUseCondition.Name && ctrl.Name != buttonAdd.Name && ctrl.Name != buttonDelete.Name) {
                    ctrl.Enabled = checkBoxUseCondition.Checked;
                }
            }
        }

        #region コンボボックス描画

        /// <summary>
        /// コンボボックスの描画を行う(アイコン表示するため)
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event arguments</param>
        private void comboBoxSecondKey_DrawItem(object sender, DrawItemEventArgs e) {
            // 描画対象がない場合は処理しない
            if (e.Index < 0) {
                // An index of -1 means there is no item to draw, for example when nothing is
                // selected, so neither background nor text is painted.
                return;
            }

            // Draw the background
            e.DrawBackground();

            // The icon area is two pixels smaller than an item: an ItemHeight of 16 gives a
            // 14-pixel icon square.
            int iconItemSize = comboBoxSecondKey.ItemHeight - 2;

            // Get the brush
            Brush brush = null;
            // Gray text when disabled, white on the highlight background when selected, and
            // otherwise the control's ForeColor; a new brush is made for each item and disposed at
            // the end.
            if ((e.State & (DrawItemState.Disabled)) == DrawItemState.Disabled) {
                brush = new SolidBrush(SystemColors.GrayText);
            } else if ((e.State & (DrawItemState.Selected)) == DrawItemState.Selected) {
                brush = new SolidBrush(Color.White);
            } else {
                brush = new SolidBrush(this.ForeColor);
            }

            // The cast holds because owner drawing is set only while the category list is bound.
            var item = (KeyValuePair<SmartPlaylistSelectableValue, string>) comboBoxSecondKey.Items[e.Index];
            Image iconImage = null;
            // The index check means items without a matching image are drawn as text only; the
            // text still starts after the icon slot, so the names stay aligned.
            if (_imageList != null && _imageList.Items.Count > e.Index) {
                iconImage = _imageList.Items[e.Index].IconImage;
            }

            // 表示形式
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;

            // リスト名称
            Rectangle viewRect;
            Rectangle drawRect = e.Bounds;
            // The text starts after the icon area plus four pixels: with a 14-pixel icon it begins
            // 18 pixels from the item's left edge. The width is not reduced, so the text area runs
            // past the right edge of the item.
            viewRect = new Rectangle(drawRect.X + iconItemSize + 4, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            e.Graphics.DrawString(item.Value, Font, brush, viewRect, format);

            // アイコンの表示
            if (iconImage != null) {
                var drawIconRect = Rectangle.Empty;
                int halfItemSize;
                // A non-square icon is scaled so its longer side fills the icon area and is
                // centred along the shorter side.
                if (iconImage.Width != iconImage.Height) {
                    halfItemSize = iconItemSize/2;
                    if (iconImage.Width > iconImage.Height) {
                        // A 28 by 14 image with a 14-pixel icon area gives scale 0.5 and height 7;
                        // the top is Y + 1 + 7 - 3 = Y + 5 and the rectangle is 13 by 6.
                        var imageScale = (float) iconItemSize/(float) iconImage.Width;
                        var imageHeight = (int) ((float) iconImage.Height*imageScale);
                        drawIconRect = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 1 + halfItemSize - imageHeight/2, iconItemSize - 1, imageHeight - 1);
                    } else {
                        // A 14 by 28 image gives scale 0.5 and width 7, so it is drawn at X + 2 +
                        // 7 - 3 = X + 6 with a size of 6 by 13.
                        var imageScale = (float) iconItemSize/(float) iconImage.Height;
                        var imageWidth = (int) ((float) iconImage.Width*imageScale);
                        drawIconRect = new Rectangle(e.Bounds.X + 2 + halfItemSize - imageWidth/2, e.Bounds.Y + 1, imageWidth - 1, iconItemSize - 1);
                    }
                } else {
                    // Square icons fill the area less one pixel: with a 14-pixel area they are
                    // drawn 13 by 13 at X + 2, Y + 1.
                    drawIconRect = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 1, iconItemSize - 1, iconItemSize - 1);
                }
                e.Graphics.DrawImage(iconImage, drawIconRect);
            }

            // Only the brush made for this item is disposed here.
            brush.Dispose();

            // Draws the focus rectangle after the content so it stays visible on top of the text
            // and icon.
            e.DrawFocusRectangle();
        }
        #endregion
    }
}

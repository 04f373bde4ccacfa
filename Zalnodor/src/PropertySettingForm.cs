/*
 * Edits the tag properties of the songs listed in a file-list grid, one row at a time, and writes
 * the edits to the master database when OK is pressed. The constructor starts from the grid's
 * first selected row. GetWorkRow builds a PropertyInfo for a row, either from the grid cells and
 * the database or from a pending edit, and FileInfoDisplay puts it on screen. Before each move
 * with the previous and next buttons, and on OK, SetFileInfo reads the controls back and keeps
 * each changed row in _workRowList, keyed by grid row index. On OK every kept row is written by
 * CopyToDataGridViewRow in its own transaction, while Cancel writes nothing; auto-complete lists
 * are requested per type through the AutoCompleteDataRequested event and cached in the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Zalnodor.Common;
using Zalnodor.Controls;
using Zalnodor.Music.Database;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;
using Zalnodor.Properties;
using Zalnodor.Utility;

namespace Zalnodor
{
    public partial class PropertySettingForm : Form
    {
        #region [メンバ変数]
        /// <summary>マスタデータベース</summary>
        private IMasterDatabase2 _dbMaster;
        /// <summary>ファイルリストのデータグリッドビュー</summary>
        private IxdavoDataGridView _fileListDataGridView;
        /// <summary>AWKJ別ジャンル名リスト</summary>
        private List<string> _genreNameList;
        /// <summary>カレントの選択行番号</summary>
        private int _selectedRowIndex;
        /// <summary>行の最大値</summary>
        private int _maxRowIndex;
        /// <summary>ワーク用の行</summary>
        private PropertyInfo _workRow;
        /// <summary>ワーク用の行リスト</summary>
        private Dictionary<int, PropertyInfo> _workRowList = new Dictionary<int, PropertyInfo>();
        /// <summary>管理パスコンテキスト</summary>
        private ManagedPathContext _managedPathContext = ManagedPathContext.Create();
        /// <summary>表示曲対象ID</summary>
        private uint _targetID;
        #endregion

        #region [コンストラクタ]
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataBase">データベース</param>
        /// <param name="fileListView">ファイルリスト</param>
        /// <param name="genreList">AWKJ別ジャンル名リスト</param>
        public PropertySettingForm(IMasterDatabase2 dataBase, IxdavoDataGridView fileListView, List<string> genreList)
        {
            // The three fields are stored before InitializeComponent and InitializeControl run,
            // because InitializeControl reads the grid and the genre list at once.
            _dbMaster = dataBase;
            _fileListDataGridView = fileListView;
            _genreNameList = genreList;

            // InitializeComponent must come first so that every control exists before
            // InitializeControl fills them with the selected row's values.
            InitializeComponent();
            // This shows the selected row, but the previous and next buttons get their enabled
            // state only later, in PropertySettingForm_Load.
            InitializeControl();
        }
        #endregion

        #region [イベント]

        /// <summary>
        /// 入力補完に使用する項目
        /// </summary>
        public event PropertyAutoCompleteDataRequestEventHandler AutoCompleteDataRequested;

        /// <summary>
        /// [入力補完に使用するデータ]
        /// </summary>
        Dictionary<AutoCompleteDataType, List<string>> _dictAutoCompleteDataList = new Dictionary<AutoCompleteDataType, List<string>>();

        /// <summary>
        /// プロパティ編集画面ロードイベント
        /// </summary>
        private void PropertySettingForm_Load(object sender, EventArgs e)
        {
            // 入力補完用項目を初期化する
            this.InitializeAutoCompleteData();

            // 前へ、次へボタンの有効/無効設定
            PrevNextButtonEnable();
        }

        /// <summary>
        /// プロパティ編集画面が表示された際に誕生するイベント
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // Focus moves to the song name box each time the form is shown, before the base call
            // raises the Shown event.
            songNameTextBox.Focus();
            base.OnShown(e);
        }

        /// <summary>
        /// OKボタンクリックイベント
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // ファイル情報セット
            SetFileInfo(_workRow);

            // SetFileInfo above must run first, because it saves the on-screen edits of the
            // current row into _workRowList, which otherwise holds only rows left through the
            // previous or next buttons; rows never changed are not in the list and cause no
            // database write.
            this.Cursor = Cursors.WaitCursor;

            //編集された行をコピー
            foreach (PropertyInfo info in _workRowList.Values)
            {
                //DBに反映
                CopyToDataGridViewRow(info);
            }

            // The cursor is restored before DialogResult is set to OK, which closes a modally
            // shown form and replaces the Cancel result that the designer gave okButton.
            this.Cursor = Cursors.Default;

            // OKボタン押下時の設定
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// キャンセルボタンクリックイベント
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // キャンセルボタン押下時の設定
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 前へボタンクリックイベント
        /// </summary>
        private void prevButton_Click(object sender, EventArgs e)
        {
            // ファイル情報セット
            SetFileInfo(_workRow);

            // The guard keeps the index at 0 on the first row; GetWorkRow below then reloads that
            // same row from _workRowList, where SetFileInfo has just put it if it changed.
            if (_selectedRowIndex > 0)
            {
                // 選択行更新
                _selectedRowIndex--;
            }

            // 前へ、次へボタンの有効/無効設定
            PrevNextButtonEnable();

            // ワーク行を取得
            _workRow = GetWorkRow(_selectedRowIndex);

            // 画面に情報を再表示
            FileInfoDisplay(_workRow);
        }

        /// <summary>
        /// 次へボタンクリックイベント
        /// </summary>
        private void nextButton_Click(object sender, EventArgs e)
        {
            // ファイル情報セット
            SetFileInfo(_workRow);

            // With 3 rows _maxRowIndex is 2, so at index 2 the index stays 2 and the same row is
            // shown again, taken back from _workRowList if it was edited.
            if (_selectedRowIndex < _maxRowIndex)
            {
                // 選択行更新
                _selectedRowIndex++;
            }

            // 前へ、次へボタンの有効/無効設定
            PrevNextButtonEnable();

            // ワーク行を取得
            _workRow = GetWorkRow(_selectedRowIndex);


            // 画面に情報を再表示
            FileInfoDisplay(_workRow);
        }

        /// <summary>
        /// 参照ボタンクリックイベント
        /// </summary>
        private void referenceImageButton_Click(object sender, EventArgs e)
        {
            // The file picker is left to the picture box, which gets the dialog title, the file
            // filter and the message for an unsupported file from the resources.
            albumArtPictureBox.OpenAlbumArtFileDialog(Resources.String_Property_ImportImageDialogTitle, Resources.String_Property_ImportImageFilter, Resources.String_MsgBox_NotSupportedFile);
        }

        /// <summary>
        /// ジャケット削除ボタンクリックイベント
        /// </summary>
        private void deleteImageButton_Click(object sender, EventArgs e)
        {
            // Clearing the picture is saved by SetFileInfo only if the picture box then reports
            // IsAlbumArtChanged, and CopyToDataGridViewRow turns the null image into a null
            // PICT_ID.
            albumArtPictureBox.SetAlbumArt(null);
        }

        /// <summary>
        /// 曲名テキストボックス変更イベント
        /// </summary>
        private void songNameTextBox_TextChanged(object sender, EventArgs e)
        {
            //キャプションに曲名を設定
            albumArtPictureBox.Caption = songNameTextBox.Text; 
        }

        /// <summary>
        /// 画面外へのドロップ操作時のイベント
        /// </summary>
        private void PropertySettingForm_DragDrop(object sender, DragEventArgs e)
        {
            // The designer sets AllowDrop on the form itself, so a file dropped anywhere on the
            // dialog is handed to the picture box together with the unsupported-file message.
            albumArtPictureBox.AlbumArtDragDrop(e, Resources.String_MsgBox_NotSupportedFile);
        }

        /// <summary>
        /// 画面外へのドラッグ&amp;ドロップ操作が開始したとき
        /// </summary>
        private void PropertySettingForm_DragEnter(object sender, DragEventArgs e)
        {
            // The drag effect shown to the user comes from the picture box, which decides whether
            // the dragged data is accepted.
            e.Effect = albumArtPictureBox.AlbumArtDragEnter(e);
        }
        #endregion

        #region [メソッド]

        /// <summary>
        /// コントロールの初期化
        /// </summary>
        private void InitializeControl()
        {
            // ジャンルコンボボックスの初期化
            InitializeGenreComboBox(_genreNameList);

            // 選択行を取得
            DataGridViewRow selectedRow = _fileListDataGridView.SelectedRows[0];

            // 現在の表示対象ID
            _targetID = _fileListDataGridView.NowTargetID;

            // 選択行のインデックス
            _selectedRowIndex = selectedRow.Index;

            // ワーク行を取得
            _workRow = GetWorkRow(_selectedRowIndex);

            // 行数の最大値を取得
            _maxRowIndex = _fileListDataGridView.Rows.Count - 1;

            // 画面に情報表示
            FileInfoDisplay(_workRow);
        }


        /// <summary>
        /// ジャンル選択コンボボックスの初期化
        /// </summary>
        /// <param name="addGenreNameList">AWKJ別ジャンル名リスト</param>
        private void InitializeGenreComboBox(List<string> addGenreNameList)
        {
            // The built-in genre names come first, in index order: indexes 0 through 125 give 126
            // entries.
            List<string> genreList = new List<string>();

            // ジャンル選択コンボボックス用のジャンルリストを作成する
            for (int i = 0; i <= 125; i++)
            {
                string genreName = SongFinder.GetGenreString(i);

                genreList.Add(genreName);
            }
            // The list passed to the constructor is given separately so the combo box can combine
            // it with the built-in names.
            genreComboBox.InitializeGenreList(genreList, addGenreNameList);
        }

        /// <summary>
        /// ワーク行を取得
        /// </summary>
        /// <param name="index">行番号</param>
        /// <returns>プロパティ情報</returns>
        private PropertyInfo GetWorkRow(int index)
        {
            // A new PropertyInfo is returned each time, either copied from a pending edit or built
            // from the grid row and the database.
            PropertyInfo workRow = null;

            // An edited row is taken out of _workRowList here and stays out until SetFileInfo runs
            // for it again; since modified is set true below, SetFileInfo always adds it back, and
            // its Dictionary.Add never meets an existing key.
            if (_workRowList.ContainsKey(index))
            {// 編集済みの行はリストから取り出す
                PropertyInfo edited = _workRowList[index];

                workRow = new PropertyInfo();
                workRow.index = edited.index;
                workRow.songId = edited.songId;
                workRow.songName = edited.songName;
                workRow.albumName = edited.albumName;
                workRow.artsitName = edited.artsitName;
                workRow.albumTrack = edited.albumTrack;
                workRow.genreName = edited.genreName;
                workRow.year = edited.year;
                workRow.userRating = edited.userRating;
                workRow.albumArtInfo = edited.albumArtInfo;
                workRow.row = edited.row;
                // Modified stays true, so the row is kept as edited even if nothing more is
                // changed on it.
                workRow.modified = true;

                _workRowList.Remove(index);
            }
            else
            {// 未編集の行はグリッドの行から作成する
                // Unedited rows are read from the cells by column name; ALBUM_TRACK and
                // USER_RATING go through Convert.ToInt32, the other columns through ToString.
                DataGridViewRow gridRow = _fileListDataGridView.Rows[index];

                workRow = new PropertyInfo();
                workRow.index = index;
                workRow.songId = gridRow.Cells["SONG_ID"].Value.ToString();
                workRow.songName = gridRow.Cells["SONG_NAME"].Value.ToString();
                workRow.albumName = gridRow.Cells["ALBUM_NAME"].Value.ToString();
                workRow.artsitName = gridRow.Cells["ARTIST_NAME"].Value.ToString();
                workRow.albumTrack = Convert.ToInt32(gridRow.Cells["ALBUM_TRACK"].Value);
                workRow.genreName = gridRow.Cells["GENRE_NAME"].Value.ToString();
                workRow.year = gridRow.Cells["YEAR"].Value.ToString();
                workRow.userRating = Convert.ToInt32(gridRow.Cells["USER_RATING"].Value);

                // ジャケット画像
                string songId = gridRow.Cells["SONG_ID"].Value.ToString();
                // The album art is not in the grid, so the song is looked up in the database by
                // the grid's current target ID and song ID, and its stored picture is turned into
                // a bitmap.
                uint targetId = _fileListDataGridView.NowTargetID;
                ISongInfo track = _dbMaster.FindSongByID(targetId, songId);
                if (track != null && track.PICT_ID != null)
                {
                    workRow.albumArtInfo.image = track.PICT_ID.CreateBitmap();
                    // IsChange false marks the loaded picture as the one already stored, so
                    // CopyToDataGridViewRow does not write it back.
                    workRow.albumArtInfo.IsChange = false;
                }

                // The grid row is kept so that FileInfoDisplay can read the columns this dialog
                // only shows, such as duration, bitrate and file size.
                workRow.row = gridRow;
                workRow.modified = false;
            }

            return workRow;
        }

        /// <summary>
        /// ファイル情報画面表示
        /// </summary>
        /// <param name="info">プロパティ情報</param>
        private void FileInfoDisplay(PropertyInfo info)
        {
            // 曲名
            songNameTextBox.Text = info.songName;

            // アーティスト名
            artistNameTextBox.Text = info.artsitName;

            // アルバム名
            albumNameTextBox.Text = info.albumName;

            // ジャンル名
            string genreName = info.genreName;
            // The genre is matched against the combo items by exact string; a missing one is
            // appended and selected, so the item list can grow while rows are browsed and keeps
            // the added names for the rest of the dialog.
            int genreIndex = genreComboBox.Items.IndexOf(genreName);

            if (genreIndex >= 0)
            {
                genreComboBox.SelectedIndex = genreIndex;
            }
            else
            {// 無い場合は追加
                genreComboBox.Items.Add(genreName);
                genreComboBox.SelectedItem = genreName;
            }

            // トラック番号
            trackNumberTextBox.Text = info.albumTrack.ToString();

            // 年号
            yaerTextBox.Text = info.year.ToString();

            // ユーザーレーティング
            ratingStarButton.SelectedStars = info.userRating;

            // IsAlbumArtChanged is cleared right after SetAlbumArt so that showing a row's picture
            // never counts as an edit; only later picture changes are saved by SetFileInfo.
            albumArtPictureBox.SetAlbumArt(info.albumArtInfo.image);
            albumArtPictureBox.IsAlbumArtChanged = false;

            // 演奏時間(DBは秒)
            int duration = (int)info.row.Cells["DURATION"].Value;
            // The (int) casts unbox the cell value, so DURATION, BIT_RATE, SAMPLE_RATE and
            // FILE_SIZE must hold Int32 values; the duration is in seconds and its display text
            // comes from MusicFileInfoUtility.
            durationValue.Text = MusicFileInfoUtility.ToDurationDisplayString(duration);

            // ビットレート(DBはbps)
            int bitRate = (int)info.row.Cells["BIT_RATE"].Value;
            bitrateValue.Text = MusicFileInfoUtility.ToBitrateDisplayString(bitRate);

            // サンプリングレート(DBはHz)
            int samplingRate = (int)info.row.Cells["SAMPLE_RATE"].Value;
            sanplingRateValue.Text = MusicFileInfoUtility.ToSamplingRateDisplayString(samplingRate);

            // チャンネル数
            channelValue.Text = info.row.Cells["SAMPLE_CH"].Value.ToString();

            // 登録日
            string created = info.row.Cells["CREATED"].Value.ToString();
            // The CREATED cell is passed to the formatter in its string form, not as a date value.
            resisteredDayValue.Text = MusicFileInfoUtility.ToDateTimeDiplayString(created);

            // DRM有効/無効
            if (info.row.Cells["IS_PROTECTED"].Value.Equals(true))
            {// 有効
                // Only a cell holding boolean true shows the valid text; false or any other value
                // shows the invalid text.
                protecedValue.Text = Resources.String_DRM_Valid;
            }
            else
            {// 無効
                protecedValue.Text = Resources.String_DRM_Invalid;
            }

            // ファイルサイズ
            int fileSize = (int)info.row.Cells["FILE_SIZE"].Value;
            fileSizeValue.Text = MemorySizeUtility.ToDisplayString(fileSize);

            // コーデック
            codecValue.Text = info.row.Cells["ENC_TYPE"].Value.ToString().ToUpper();

            // 曲ID取得
            var songId = info.row.Cells["SONG_ID"].Value.ToString();
            // The path lookup uses the grid's current target ID, while CopyToDataGridViewRow uses
            // the _targetID captured when the form was built.
            var dbType = _fileListDataGridView.NowTargetID;
            if (songId == null)
            {
                return;
            }

            // 曲情報検索
            var track = _dbMaster.FindSongByID(dbType, songId);

            if (track == null)
            {
                return;
            }

            // 曲情報(PATHが取得できる)の結果が返ってくる
            var srcPath = _managedPathContext.GetRealPath(track.FILE_DIR);

            // フルファイルパス(フォルダ名とファイル名を合わせる)
            // パスが取得できない場合が2つあり、接続がそもそも無効     
            if (!string.IsNullOrEmpty(srcPath))
            {
                // The managed directory is resolved to a real directory first, then joined with
                // the file name; an empty directory or a file that does not exist both show the
                // not-available text instead of a path.
                srcPath = Path.Combine(srcPath, track.FILE_NAME);

                if (File.Exists(srcPath))
                {
                    // パス表示
                    filePathValue.Text = srcPath;
                }
                else
                {
                    // NOT AVAILABLE表示
                    filePathValue.Text = Resources.String_Propertye_NotAvailable;
                }
            }
            else
            {
                // NOT AVAILABLE表示
                filePathValue.Text = Resources.String_Propertye_NotAvailable;
            }
        }

        /// <summary>
        /// 編集した情報を取得
        /// </summary>
        /// <param name="info">プロパティ情報</param>
        private void SetFileInfo(PropertyInfo info)
        {
            // 入力補完用項目を更新する
            this.UpdateAutoCompleteData(info);

            // UpdateAutoCompleteData above runs before any field is overwritten, so it adds the
            // values the row had when it was shown. Each field is then compared with the stored
            // value and copied only when different, so modified turns true only on a real change.
            if (!songNameTextBox.Text.Equals(info.songName))
            {// 曲名変更
                info.songName = songNameTextBox.Text;
                info.modified = true;
            }

            if (!artistNameTextBox.Text.Equals(info.artsitName))
            {// アーティスト名変更
                info.artsitName = artistNameTextBox.Text;
                info.modified = true;
            }

            if (!albumNameTextBox.Text.Equals(info.albumName))
            {// アルバム変更
                info.albumName = albumNameTextBox.Text;
                info.modified = true;
            }

            // The combo box Text is compared, so a typed genre that is not in the item list is
            // saved as well.
            if (!genreComboBox.Text.Equals(info.genreName))
            {// ジャンル変更
                info.genreName = genreComboBox.Text;
                info.modified = true;
            }

            // ToInteger gives -1 when the box holds no number, which the branches below treat as
            // no numeric input.
            int trackNum = trackNumberTextBox.ToInteger();

            if (trackNum != -1)
            {// 数値が入力されている
                if (!trackNum.Equals(info.albumTrack))
                {// トラック変更
                    info.albumTrack = trackNum;
                    info.modified = true;
                }
            }
            else
            {// 数値が入力されていない
                // Clearing the box turns a stored track number into 0, for example 5 becomes 0;
                // text that is not a number leaves the stored value as it is.
                if (string.IsNullOrEmpty(trackNumberTextBox.Text) && info.albumTrack != 0)
                {// 空欄で、既に設定があるものは数値に変更する
                    info.albumTrack = 0;
                    info.modified = true;
                }
            }

            int yearNum = yaerTextBox.ToInteger();
            if (yearNum != -1)
            {// 数値が入力されている
                // The raw text is compared with the stored string but the parsed number is stored,
                // so text "0123" against a stored "123" differs, stores "123" again and sets
                // modified.
                if (!yaerTextBox.Text.Equals(info.year))
                {// 年号変更
                    info.year = yearNum.ToString();
                    info.modified = true;
                }
            }
            else
            {// 数値が入力されていない
                if (string.IsNullOrEmpty(yaerTextBox.Text) && !String.IsNullOrEmpty(info.year))
                {// 空欄で、既に設定があるものは数値に変更する
                    // A cleared year is stored as an empty string, not as 0 as the track number
                    // is.
                    info.year = String.Empty;
                    info.modified = true;
                }
            }

            if (!ratingStarButton.SelectedStars.Equals(info.userRating))
            {// ユーザーレーティング
                info.userRating = ratingStarButton.SelectedStars;
                info.modified = true;
            }

            // Only a picture change made since FileInfoDisplay is recorded; IsChange then tells
            // CopyToDataGridViewRow to write or remove PICT_ID.
            if (albumArtPictureBox.IsAlbumArtChanged)
            {
                info.albumArtInfo.image = albumArtPictureBox.AlbumArt;
                info.albumArtInfo.IsChange = true;

                info.modified = true;
            }

            // GetWorkRow removed this index from _workRowList when the row was shown, so the key
            // is free; an unchanged row is not kept and is built from the grid again when next
            // shown.
            if (info.modified)
            {
                // 変更があった場合
                _workRowList.Add(info.index, info);
            }
        }

        /// <summary>
        /// プロパティ編集画面の情報をキューのデータベースに更新
        /// </summary>
        /// <param name="srcRow">ソース行</param>
        private void CopyToDataGridViewRow(PropertyInfo srcRow)
        {
            // 曲情報更新
            ISongInfo track = _dbMaster.FindSongByID(_targetID, srcRow.songId);
            // The song is found by the _targetID captured at construction; a song that is no
            // longer found is skipped with no write.
            if (track == null)
            {
                return;
            }

            // 曲名
            if (!track.SONG_NAME.Equals(srcRow.songName))
            {
                // Each field is assigned only when Equals on the database value reports a
                // difference from the edited value.
                track.SONG_NAME = srcRow.songName;
            }

            // アーティスト名
            if (!track.ARTIST_NAME.Equals(srcRow.artsitName))
            {
                track.ARTIST_NAME = srcRow.artsitName;
            }

            // アルバム名
            if (!track.ALBUM_NAME.Equals(srcRow.albumName))
            {
                track.ALBUM_NAME = srcRow.albumName;
            }

            // ジャンル
            if (!track.GENRE_NAME.Equals(srcRow.genreName))
            {
                track.GENRE_NAME = srcRow.genreName;
            }

            // トラック
            if (!track.ALBUM_TRACK.Equals(srcRow.albumTrack))
            {
                track.ALBUM_TRACK = srcRow.albumTrack;
            }

            // 年号
            if (!track.YEAR.Equals(srcRow.year))
            {
                track.YEAR = srcRow.year;
            }

            // レーティング
            if (!track.USER_RATING.Equals(srcRow.userRating))
            {
                track.USER_RATING = srcRow.userRating;
            }

            // ジャケット画像
            if (srcRow.albumArtInfo.IsChange.Equals(true))
            {
                // The picture is touched only when IsChange is set: a new image is converted with
                // PictureContents.FromImage, a null image clears PICT_ID.
                if (srcRow.albumArtInfo.image != null)
                {
                    track.PICT_ID = PictureContents.FromImage(srcRow.albumArtInfo.image);
                }
                else
                {// 削除時
                    // Storing null here removes the song's picture in the update below.
                    track.PICT_ID = null;
                }
            }

            // トランザクションデータ作成
            IDbTransaction trans = _dbMaster.BeginTrans();
            // UpdateSong runs inside a transaction that is committed only if it returns; if it
            // throws, the transaction is disposed without a commit and the exception leaves
            // okButton_Click.
            try
            {
                // 曲情報更新
                _dbMaster.UpdateSong(_targetID, track);

                trans.Commit();
            }
            finally
            {
                if (trans != null)
                {
                    trans.Dispose();
                }
            }
        }

        /// <summary>
        /// 前へ、次へボタンの有効/無効設定
        /// </summary>
        private void PrevNextButtonEnable()
        {
            // With 3 rows _maxRowIndex is 2: index 0 disables previous, index 2 disables next and
            // index 1 enables both; with a single row both buttons are disabled.
            if (_selectedRowIndex.Equals(0)) // 1行目
            {// 前へ無効
                prevButton.Enabled = false;
            }
            else
            {// 前へ有効
                if (!prevButton.Enabled)
                {
                    prevButton.Enabled = true;
                }
            }

            if (_selectedRowIndex.Equals(_maxRowIndex))// 最後の行
            {// 次へ無効
                nextButton.Enabled = false;
            }
            else
            {// 次へ有効
                if (!nextButton.Enabled)
                {
                    nextButton.Enabled = true;
                }
            }
        }


        #endregion

        #region [入力補完用メソッド]

        /// <summary>
        /// 入力補完用項目のセットアップ設定
        /// </summary>
        private void InitializeAutoCompleteData()
        {
            // Only artist, album and genre lists are requested here, so this path gives the song
            // name box no auto-complete source.
            this.SetAutoCompleteData(AutoCompleteDataType.AritstName);
            this.SetAutoCompleteData(AutoCompleteDataType.AlbumName);
            this.SetAutoCompleteData(AutoCompleteDataType.GenreName);
        }

        /// <summary>
        /// 入力補完用項目のセットアップ
        /// </summary>
        /// <param name="type">補完リストの項目名</param>
        private void SetAutoCompleteData(AutoCompleteDataType type)
        {
            // Null comes back when no handler is attached or the handler left the list null; the
            // control is then left unchanged.
            List<string> autoCompleteList = this.AutoCompleteDataRequestEvent(type);

            if (autoCompleteList != null)
            {
                switch (type)
                {
                    case AutoCompleteDataType.SongName:
                        {
                            // Each text box gets a new custom source filled from the list, with
                            // suggest-and-append mode.
                            AutoCompleteStringCollection autoCompleteCollection = new AutoCompleteStringCollection();
                            autoCompleteCollection.AddRange(autoCompleteList.ToArray());
                            this.songNameTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                            this.songNameTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                            this.songNameTextBox.AutoCompleteCustomSource = autoCompleteCollection;
                        }
                        break;
                    case AutoCompleteDataType.AritstName:
                        {
                            AutoCompleteStringCollection autoCompleteCollection = new AutoCompleteStringCollection();
                            autoCompleteCollection.AddRange(autoCompleteList.ToArray());
                            this.artistNameTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                            this.artistNameTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                            this.artistNameTextBox.AutoCompleteCustomSource = autoCompleteCollection;
                        }
                        break;
                    case AutoCompleteDataType.AlbumName:
                        {
                            AutoCompleteStringCollection autoCompleteCollection = new AutoCompleteStringCollection();
                            autoCompleteCollection.AddRange(autoCompleteList.ToArray());
                            this.albumNameTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                            this.albumNameTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                            this.albumNameTextBox.AutoCompleteCustomSource = autoCompleteCollection;
                        }
                        break;
                    case AutoCompleteDataType.GenreName:
                        {
                            // The genre combo box suggests from its own items, so an empty entry
                            // and every listed genre not already there are appended to its items,
                            // after the built-in names.
                            this.genreComboBox.Items.Add("");
                            foreach (string item in autoCompleteList)
                            {
                                if (!this.genreComboBox.Items.Contains(item))
                                {// ジャンル設定のコンボリストに含まれていないジャンル名が含まれていれば
                                    this.genreComboBox.Items.Add(item);
                                }
                            }

                            this.genreComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                            this.genreComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 入力補完用項目の更新
        /// </summary>
        /// <param name="info">編集情報</param>
        private void UpdateAutoCompleteData(PropertyInfo info)
        {
            // Each value is added to a control's custom source only if it is not there yet, so
            // names seen in this dialog become suggestions without duplicates when rows are
            // visited again.
            if (this.songNameTextBox.AutoCompleteCustomSource != null)
            {
                if (!this.songNameTextBox.AutoCompleteCustomSource.Contains(info.songName))
                {// 入力補完用項目に無ければ
                    this.songNameTextBox.AutoCompleteCustomSource.Add(info.songName);
                }
            }

            if (this.artistNameTextBox.AutoCompleteCustomSource != null)
            {
                if (!this.artistNameTextBox.AutoCompleteCustomSource.Contains(info.artsitName))
                {// 入力補完用項目に無ければ
                    this.artistNameTextBox.AutoCompleteCustomSource.Add(info.artsitName);
                }
            }

            if (this.albumNameTextBox.AutoCompleteCustomSource != null)
            {
                if (!this.albumNameTextBox.AutoCompleteCustomSource.Contains(info.albumName))
                {// 入力補完用項目に無ければ
                    this.albumNameTextBox.AutoCompleteCustomSource.Add(info.albumName);
                }
            }

            if (this.genreComboBox.AutoCompleteCustomSource != null)
            {
                if (!this.genreComboBox.AutoCompleteCustomSource.Contains(info.genreName))
                {// 入力補完用項目に無ければ
                    this.genreComboBox.AutoCompleteCustomSource.Add(info.genreName);
                }
            }
        }

        /// <summary>
        /// 入力補完用項目要求イベント
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private List<string> AutoCompleteDataRequestEvent(AutoCompleteDataType type)
        {
            List<string> autoCompleteDataList = null;
            // With no subscriber nothing is requested or cached, and null is returned.
            if (AutoCompleteDataRequested != null)
            {
                // The first request for a type raises the event and caches whatever list the
                // handler set, even null; later requests for that type return the cached list
                // without raising the event again.
                if (!_dictAutoCompleteDataList.ContainsKey(type))
                {
                    PropertyAutoCompleteDataRequestArgs args = new PropertyAutoCompleteDataRequestArgs(type);
                    AutoCompleteDataRequested(this, args);
                    _dictAutoCompleteDataList.Add(type, args.AutoCompleteDataList);
                    autoCompleteDataList = args.AutoCompleteDataList;
                }
                else
                {
                    autoCompleteDataList = _dictAutoCompleteDataList[type];
                }
            }
            return autoCompleteDataList;
        }
        #endregion
    }
}

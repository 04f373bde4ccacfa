/*
 * Edits chosen fields of every song selected in a grid in one step. The constructor keeps the
 * database interface and the grid, then fills the genre, year and track-number lists. OnLoad
 * raises AutoCompleteDataRequested once per data type, caches each returned list in a dictionary,
 * and loads it into the matching text box suggestions or combo box items. Every field has a
 * checkbox that its control's change handler ticks. On OK, only ticked fields are copied into one
 * shared SongInfo, each adding a flag to an UpdateSongsMask, and UpdateSongs is called once for
 * all selected SONG_IDs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalnodor.Common;
using Zalnodor.Controls;
using Zalnodor.Music.Database;
using Zalnodor.Music.File;
using Zalnodor.Music.Player;
using Zalnodor.Music.Types;
using Zalnodor.Properties;

namespace Zalnodor
{
	/// <summary>
	/// 複数属性編集ダイアログクラス
	/// </summary>
	public class MultiPropertySettingForm : Form
	{
		#region イベント

		/// <summary>
		/// 入力補完リストが必要な時のイベント
		/// </summary>
		public event PropertyAutoCompleteDataRequestEventHandler AutoCompleteDataRequested;

		#endregion イベント

		#region メンバ変数

		/// <summary>
		/// データベースI/F
		/// </summary>
		IMasterDatabase2 _dbMaster;

		/// <summary>
		/// 編集画面に表示している曲リスト
		/// </summary>
		IxdavoDataGridView _fileListView;

		/// <summary>
		/// 入力補完リストをキャッシュする辞書
		/// </summary>
		Dictionary<AutoCompleteDataType, List<string>> _dictAutoCompleteDataList =
			new Dictionary<AutoCompleteDataType, List<string>>();

		#endregion メンバ変数

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="dataBase">DB</param>
		/// <param name="fileListView">ファイルビュー</param>
		/// <param name="genreList">編集中の曲のジャンルリスト</param>
		public MultiPropertySettingForm(IMasterDatabase2 dataBase, IxdavoDataGridView fileListView, List<string> genreList)
		{
			_dbMaster = dataBase;
			// The designer controls exist only after this call, so it must come before
			// InitializeControl, which adds items to the combo boxes and subscribes to the star
			// button.
			InitializeComponent();

			InitializeControl(fileListView, genreList);
		}

		#endregion コンストラクタ

		#region プライベートメソッド

		/// <summary>
		/// コントロールの初期化
		/// </summary>
		/// <param name="fileListView">ファイルビュー</param>
		/// <param name="genreList">編集中の曲のジャンルリスト</param>
		private void InitializeControl(IxdavoDataGridView fileListView, List<string> genreList)
		{
			// The grid is only kept here; its SelectedRows and NowTargetID are read when OK is
			// pressed, so the selection at that moment decides which songs are written.
			_fileListView = fileListView;

			// トラック番号,年 ＋空白
			comboBoxTrackNumber.Items.Add("");
			// The blank first item lets the user pick an empty value, which buttonOk turns into an
			// empty year or track 0; SetToDropDownList later skips empty strings, so this stays
			// the only blank entry.
			comboBoxYear.Items.Add("");

			// ジャンル名をComboBoxにセットする。
			InitializeGenreComboBox(genreList);

			// 評価のスターボタンのチェックイベント
			starRatingButton.OnSelectedChanged += (sender, e) =>
				{
					// スターを選択したら評価を書き込む
					checkBoxRating.Checked = true;
				};

			// アルバムアートの名称を登録
			albumArtPictureBox.Caption = checkBoxAlbumArt.Text;
		}

		/// <summary>
		/// ジャンルコンボボックスの初期化
		/// </summary>
		private void InitializeGenreComboBox(List<string> addGenreNameList)
		{
			// ジャンルリストの作成
			List<string> genreList = new List<string>();

			// The bound is inclusive, so 126 names (indices 0 to 125) come from
			// SongFinder.GetGenreString and are then merged with the genres of the songs being
			// edited.
			for (int genreIndex = 0; genreIndex <= 125; genreIndex++)
			{
				// ジャンルを追加
				string genre = SongFinder.GetGenreString(genreIndex);
				genreList.Add(genre);
			}

			// ジャンルコンボボックスにジャンルを追加
			comboBoxGenre.InitializeGenreList(genreList, addGenreNameList);
		}

		/// <summary>
		/// トラック番号,年   値をリストに登録
		/// </summary>
		/// <param name="cb"></param>
		/// <param name="value"></param>
		private void SetToDropDownList(ComboBox cb, string value)
		{
			// Null, empty and already present values are skipped, so a list holding "3" twice adds
			// one "3", and the blank item added elsewhere is not repeated.
			if (value != null && value != "" && !cb.Items.Contains( value ))
			{
				cb.Items.Add(value);
			}
		}

		/// <summary>
		/// OKボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			// With no selected rows nothing is built or written.
			if (_fileListView.SelectedRows.Count < 1)
			{
				return;
			}

			// 選択してきた曲のSONG_IDのリストを作る
			List<string> songIdList = new List<string>();
			foreach (DataGridViewRow row in _fileListView.SelectedRows)
			{
				// The SONG_ID cell of every selected row is collected so that one UpdateSongs call
				// covers all the songs.
				string songid = row.Cells["SONG_ID"].Value.ToString();
				songIdList.Add(songid);
			}
			// 書き込み対象のデータベースID
			uint targetDatabaseId = _fileListView.NowTargetID;

			// 更新用マスクとSONGINFOの作成
			UpdateSongsMask mask = new UpdateSongsMask();
			// One SongInfo is shared by all target songs; only the fields whose flag ends up in
			// mask carry meaning, the rest are left unset.
			ISongInfo songInfo = new SongInfo();

			// Each block follows the same rule: a ticked box copies its control's value and ORs in
			// one flag, an unticked box leaves both the field and the flag alone.
			if (checkBoxArtist.Checked)
			{
				string artistName = textBoxArtist.Text;
				songInfo.ARTIST_NAME = artistName;
				mask |= UpdateSongsMask.ArtistNameUpdate;
			}
			if (checkBoxAlbum.Checked)
			{
				string albumName = textBoxAlbum.Text;
				songInfo.ALBUM_NAME = albumName;
				mask |= UpdateSongsMask.AlbumNameUpdate;
			}
			if (checkBoxGenre.Checked)
			{
				string genreName = comboBoxGenre.Text;
				songInfo.GENRE_NAME = genreName;
				mask |= UpdateSongsMask.GenreUpdate;
			}
			if (checkBoxYear.Checked)
			{
				// ToInteger returning -1 is treated as "not a number". Example: "1999" stores
				// "1999" with YearUpdate; empty text stores an empty string with YearUpdate; any
				// other text giving -1 writes nothing for the year.
				int year = comboBoxYear.ToInteger();
				if (!year.Equals(-1))
				{
					// 整数の場合保存する
					songInfo.YEAR = year.ToString();
					mask |= UpdateSongsMask.YearUpdate;
				}
				else if(String.IsNullOrEmpty(comboBoxYear.Text))
				{
					// 空白の場合空白にする
					songInfo.YEAR = string.Empty;
					mask |= UpdateSongsMask.YearUpdate;
				}
			}
			if (checkBoxTrackNo.Checked)
			{
				// Same rule as the year, except that a blank entry becomes track 0, since
				// ALBUM_TRACK holds an int rather than a string.
				int trackNo = comboBoxTrackNumber.ToInteger();
				if (!trackNo.Equals(-1))
				{
					// 整数の場合保存する
					songInfo.ALBUM_TRACK = trackNo;
					mask |= UpdateSongsMask.AlbumTrackUpdate;
				}
				else if (String.IsNullOrEmpty(comboBoxTrackNumber.Text))
				{
					// 空白の場合0にする
					songInfo.ALBUM_TRACK = 0;
					mask |= UpdateSongsMask.AlbumTrackUpdate;
				}
			}
			if (checkBoxRating.Checked)
			{
				// The star count is written whenever the box is ticked, including 0 stars, which
				// is the designer's starting value.
				int rating = starRatingButton.SelectedStars;
				songInfo.USER_RATING = rating;
				mask |= UpdateSongsMask.RatingUpdate;
			}
			if (checkBoxAlbumArt.Checked)
			{
				// A null picture, for example after the Delete button, still sets AlbumArtUpdate
				// with PICT_ID null, so the art is removed from all selected songs.
				if (albumArtPictureBox.AlbumArt == null)
				{
					// null の場合はアルバムアートを削除
					songInfo.PICT_ID = null;
				}
				else
				{
					// アルバムアートが設定された場合
					songInfo.PICT_ID = PictureContents.FromImage(albumArtPictureBox.AlbumArt);
				}

				mask |= UpdateSongsMask.AlbumArtUpdate;
			}
			// The database is not called when no box is ticked; the wait cursor is shown only
			// around the single UpdateSongs call.
			if (mask != UpdateSongsMask.None)
			{
				// 更新が発生した場合のみ実行

				Cursor = Cursors.WaitCursor;
				_dbMaster.UpdateSongs(targetDatabaseId,
										songIdList,
										mask,
										songInfo);
				Cursor = Cursors.Default;
			}
			// The result is set only after the update has run.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// キャンセルボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Marks the dialog as cancelled; no data is written on this path.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// 参照ボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonReference_Click(object sender, EventArgs e)
		{
			// アルバムアートイメージを開く
			albumArtPictureBox.OpenAlbumArtFileDialog(Resources.String_Property_ImportImageDialogTitle
													, Resources.String_Property_ImportImageFilter
													, Resources.String_MsgBox_NotSupportedFile);
		}

		/// <summary>
		/// 削除ボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonDelete_Click(object sender, EventArgs e)
		{
			// 画像の削除
			albumArtPictureBox.SetAlbumArt(null);
		}

		/// <summary>
		/// アーティストのチェックボックスを強制的に１にする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBoxArtist_TextChanged(object sender, EventArgs e)
		{
			// Typing in a field ticks its box so the edit is included on OK; a user who unticks it
			// and edits again gets it re-ticked.
			checkBoxArtist.Checked = true;
		}

		/// <summary>
		/// アルバムのチェックボックスを強制的に１にする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBoxAlbum_TextChanged(object sender, EventArgs e)
		{
			checkBoxAlbum.Checked = true;
		}

		/// <summary>
		/// ジャンル名のチェックボックスを強制的に１にする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboBoxGenre_TextChanged(object sender, EventArgs e)
		{
			checkBoxGenre.Checked = true;
		}

		/// <summary>
		/// リリース年のチェックボックスを強制的に１にする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboBoxYear_TextChanged(object sender, EventArgs e)
		{
			checkBoxYear.Checked = true;
		}

		/// <summary>
		/// アルバムトラック番号のチェックボックスを強制的に１にする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboBoxTrackNumber_TextChanged(object sender, EventArgs e)
		{
			checkBoxTrackNo.Checked = true;
		}

		/// <summary>
		/// アルバムアートチェックボックスを強制的に１にする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void albumArtPictureBox_AlbumArtChange(object sender, EventArgs e)
		{
			// アルバムアートを編集したらチェック
			checkBoxAlbumArt.Checked = true;
		}

		/// <summary>
		/// ドラッグドロップ処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MultiPropertySettingForm_DragDrop(object sender, DragEventArgs e)
		{
			// アルバムアートのドラッグ＆ドロップ処理
			albumArtPictureBox.AlbumArtDragDrop(e, Resources.String_MsgBox_NotSupportedFile);
		}

		/// <summary>
		/// ドラッグエンター処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MultiPropertySettingForm_DragEnter(object sender, DragEventArgs e)
		{
			// アルバムアートのドラッグ＆ドロップ処理
			e.Effect = albumArtPictureBox.AlbumArtDragEnter(e);
		}

		#endregion プライベートメソッド

		#region オーバーライドメソッド

		/// <summary>
		/// ウィンドウロード処理
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			//曲名、アーティスト名、アルバム名のAutoComplete
			InitializeAutoCompleteData();

			// The lists are requested here, not in the constructor, so handlers subscribed to
			// AutoCompleteDataRequested after the form is created still receive the requests; they
			// are filled before base.OnLoad raises Load.
			base.OnLoad(e);
		}

		/// <summary>
		/// 入力補完の設定
		/// </summary>
		private void InitializeAutoCompleteData()
		{
			// Each call goes through AutoCompleteDataRequestEvent, so a type is asked of the
			// subscriber at most once per form instance.
			SetAutoCompleteData(AutoCompleteDataType.SongName);
			SetAutoCompleteData(AutoCompleteDataType.AritstName);
			SetAutoCompleteData(AutoCompleteDataType.AlbumName);
			SetAutoCompleteData(AutoCompleteDataType.GenreName);
			SetAutoCompleteData(AutoCompleteDataType.TrackNo);
			SetAutoCompleteData(AutoCompleteDataType.Year);
		}

		/// <summary>
		/// Fetches the list for one type and loads it into the matching control; a null list leaves
		/// that control unchanged. Artist and album get a custom suggestion source, while genre,
		/// track and year get items appended to their drop-down lists.
		/// </summary>
		private void SetAutoCompleteData(AutoCompleteDataType type)
		{
			List<string> autoCompleteDataList = AutoCompleteDataRequestEvent(type);

			if (autoCompleteDataList != null)
			{
				switch (type)
				{
					case AutoCompleteDataType.AritstName:
						AutoCompleteStringCollection artistNameSource = new AutoCompleteStringCollection();
						artistNameSource.AddRange(autoCompleteDataList.ToArray());
						textBoxArtist.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
						textBoxArtist.AutoCompleteSource = AutoCompleteSource.CustomSource;
						textBoxArtist.AutoCompleteCustomSource = artistNameSource;
						break;

					case AutoCompleteDataType.AlbumName:
						AutoCompleteStringCollection albumNameSource = new AutoCompleteStringCollection();
						albumNameSource.AddRange(autoCompleteDataList.ToArray());
						textBoxAlbum.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
						textBoxAlbum.AutoCompleteSource = AutoCompleteSource.CustomSource;
						textBoxAlbum.AutoCompleteCustomSource = albumNameSource;
						break;

					case AutoCompleteDataType.GenreName:
						// comboBoxGenre is Sorted, so this empty string always sorts to the top of
						// the genre list.
						comboBoxGenre.Items.Add("");
						foreach (string s in autoCompleteDataList)
							SetToDropDownList(comboBoxGenre, s);

						comboBoxGenre.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
						// ListItems makes the suggestions come from the drop-down items, that is
						// the built-in genres plus any names added above.
						comboBoxGenre.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
						break;

					case AutoCompleteDataType.TrackNo:
						// comboBoxTrackNumber is not Sorted, unlike the year box, so track entries
						// stay in the order received after the blank item.
						foreach (string s in autoCompleteDataList)
							SetToDropDownList(comboBoxTrackNumber, s);
						break;

					case AutoCompleteDataType.Year:
						foreach (string s in autoCompleteDataList)
							SetToDropDownList(comboBoxYear, s);
						break;
				}
			}
		}

		/// <summary>
		/// 入力補完リスト要求イベントを発行する
		/// </summary>
		/// <param name="type">データタイプ</param>
		/// <returns>入力補完文字列リスト</returns>
		private List<string> AutoCompleteDataRequestEvent(AutoCompleteDataType type)
		{
			// Stays null when nobody subscribes. The first request for a type raises the event and
			// caches whatever list the handler left in the args, null included; later requests
			// return the cached value without raising the event.
			List<string> details = null;

			if (AutoCompleteDataRequested != null)
			{
				if (!_dictAutoCompleteDataList.ContainsKey(type))
				{
					PropertyAutoCompleteDataRequestArgs args = new PropertyAutoCompleteDataRequestArgs(type);
					AutoCompleteDataRequested(this, args);

					// Add would throw on a duplicate key; the ContainsKey check above guarantees
					// each type is added once.
					_dictAutoCompleteDataList.Add(type, args.AutoCompleteDataList);

					details = args.AutoCompleteDataList;
				}
				else
				{
					details = _dictAutoCompleteDataList[type];
				}
			}

			return details;
		}

		#endregion オーバーライドメソッド

		#region ================= MultiPropertySettingForm.Designer.txt =================

		/// <summary>
		/// Container for designer components; Dispose releases it when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox checkBoxArtist;				// リストボックスのチェックを促す1
		private System.Windows.Forms.CheckBox checkBoxAlbum;				// リストボックスのチェックを促す2
		private System.Windows.Forms.CheckBox checkBoxGenre;				// リストボックスのチェックを促す3
		private System.Windows.Forms.CheckBox checkBoxYear;				// リストボックスのチェックを促す4
		private System.Windows.Forms.CheckBox checkBoxTrackNo;			// リストボックスのチェックを促す5
		private System.Windows.Forms.CheckBox checkBoxRating;				// リストボックスのチェックを促す6
		private System.Windows.Forms.GroupBox groupBoxAlbumArt;			// リストボックスのチェックを促す7
		private System.Windows.Forms.CheckBox checkBoxAlbumArt;			// リストボックスのチェックを促す7

		private System.Windows.Forms.Button buttonDelete;				// 削除ボタン
		private System.Windows.Forms.Button buttonReference;				// 参照ボタン
		private System.Windows.Forms.Button buttonOk;						// OKボタン
		private System.Windows.Forms.Button buttonCancel;					// キャンセルボタン

		/// <summary>
		/// Project controls: the genre box is loaded through InitializeGenreList, and the numeric
		/// boxes are read with ToInteger in buttonOk.
		/// </summary>
		private IxdavoGenreComboBox comboBoxGenre;							// ジャンルリストボックス
		private IxdavoNumericComboBox comboBoxYear;							// 年リストボックス
		private IxdavoNumericComboBox comboBoxTrackNumber;					// トラック番号
		private IxdavoStarRatingButton starRatingButton;						// 星評価ボタン
		private System.Windows.Forms.TextBox textBoxArtist;				// アーティストテキストボックス
		private System.Windows.Forms.TextBox textBoxAlbum;				// アルバムテキストボックス
		private IxdavoAlbumArtPictureBox albumArtPictureBox;					// アルバムアート

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			// Components are released only on an explicit Dispose (disposing true); the base call
			// then disposes the form and its child controls.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiPropertySettingForm));
			this.checkBoxArtist = new System.Windows.Forms.CheckBox();
			this.checkBoxAlbum = new System.Windows.Forms.CheckBox();
			this.checkBoxGenre = new System.Windows.Forms.CheckBox();
			this.checkBoxYear = new System.Windows.Forms.CheckBox();
			this.checkBoxTrackNo = new System.Windows.Forms.CheckBox();
			this.checkBoxRating = new System.Windows.Forms.CheckBox();
			this.groupBoxAlbumArt = new System.Windows.Forms.GroupBox();
			this.albumArtPictureBox = new Zalnodor.Controls.IxdavoAlbumArtPictureBox();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonReference = new System.Windows.Forms.Button();
			this.checkBoxAlbumArt = new System.Windows.Forms.CheckBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.textBoxArtist = new System.Windows.Forms.TextBox();
			this.textBoxAlbum = new System.Windows.Forms.TextBox();
			this.comboBoxGenre = new Zalnodor.Controls.IxdavoGenreComboBox();
			this.starRatingButton = new Zalnodor.Controls.IxdavoStarRatingButton();
			this.comboBoxYear = new Zalnodor.Controls.IxdavoNumericComboBox();
			this.comboBoxTrackNumber = new Zalnodor.Controls.IxdavoNumericComboBox();
			this.groupBoxAlbumArt.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.albumArtPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxArtist
			// 
			resources.ApplyResources(this.checkBoxArtist, "checkBoxArtist");
			this.checkBoxArtist.Name = "checkBoxArtist";
			this.checkBoxArtist.UseVisualStyleBackColor = true;
			// 
			// checkBoxAlbum
			// 
			resources.ApplyResources(this.checkBoxAlbum, "checkBoxAlbum");
			this.checkBoxAlbum.Name = "checkBoxAlbum";
			this.checkBoxAlbum.UseVisualStyleBackColor = true;
			// 
			// checkBoxGenre
			// 
			resources.ApplyResources(this.checkBoxGenre, "checkBoxGenre");
			this.checkBoxGenre.Name = "checkBoxGenre";
			this.checkBoxGenre.UseVisualStyleBackColor = true;
			// 
			// checkBoxYear
			// 
			resources.ApplyResources(this.checkBoxYear, "checkBoxYear");
			this.checkBoxYear.Name = "checkBoxYear";
			this.checkBoxYear.UseVisualStyleBackColor = true;
			// 
			// checkBoxTrackNo
			// 
			resources.ApplyResources(this.checkBoxTrackNo, "checkBoxTrackNo");
			this.checkBoxTrackNo.Name = "checkBoxTrackNo";
			this.checkBoxTrackNo.UseVisualStyleBackColor = true;
			// 
			// checkBoxRating
			// 
			resources.ApplyResources(this.checkBoxRating, "checkBoxRating");
			this.checkBoxRating.Name = "checkBoxRating";
			this.checkBoxRating.UseVisualStyleBackColor = true;
			// 
			// groupBoxAlbumArt
			// 
			resources.ApplyResources(this.groupBoxAlbumArt, "groupBoxAlbumArt");
			this.groupBoxAlbumArt.Controls.Add(this.albumArtPictureBox);
			this.groupBoxAlbumArt.Controls.Add(this.buttonDelete);
			this.groupBoxAlbumArt.Controls.Add(this.buttonReference);
			this.groupBoxAlbumArt.Controls.Add(this.checkBoxAlbumArt);
			this.groupBoxAlbumArt.Name = "groupBoxAlbumArt";
			this.groupBoxAlbumArt.TabStop = false;
			// 
			// albumArtPictureBox
			// 
			this.albumArtPictureBox.AlbumArt = null;
			this.albumArtPictureBox.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.albumArtPictureBox, "albumArtPictureBox");
			this.albumArtPictureBox.Caption = null;
			this.albumArtPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.albumArtPictureBox.IsAlbumArtChanged = false;
			this.albumArtPictureBox.Name = "albumArtPictureBox";
			this.albumArtPictureBox.TabStop = false;
			this.albumArtPictureBox.AlbumArtChange += new Zalnodor.Controls.IxdavoAlbumArtPictureBox.AlbumArtChangeEventHandler(this.albumArtPictureBox_AlbumArtChange);
			// 
			// buttonDelete
			// 
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonReference
			// 
			resources.ApplyResources(this.buttonReference, "buttonReference");
			this.buttonReference.Name = "buttonReference";
			this.buttonReference.UseVisualStyleBackColor = true;
			this.buttonReference.Click += new System.EventHandler(this.buttonReference_Click);
			// 
			// checkBoxAlbumArt
			// 
			resources.ApplyResources(this.checkBoxAlbumArt, "checkBoxAlbumArt");
			this.checkBoxAlbumArt.Name = "checkBoxAlbumArt";
			this.checkBoxAlbumArt.UseVisualStyleBackColor = true;
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// textBoxArtist
			// 
			resources.ApplyResources(this.textBoxArtist, "textBoxArtist");
			this.textBoxArtist.Name = "textBoxArtist";
			this.textBoxArtist.TextChanged += new System.EventHandler(this.textBoxArtist_TextChanged);
			// 
			// textBoxAlbum
			// 
			resources.ApplyResources(this.textBoxAlbum, "textBoxAlbum");
			this.textBoxAlbum.Name = "textBoxAlbum";
			this.textBoxAlbum.TextChanged += new System.EventHandler(this.textBoxAlbum_TextChanged);
			// 
			// comboBoxGenre
			// 
			resources.ApplyResources(this.comboBoxGenre, "comboBoxGenre");
			this.comboBoxGenre.Name = "comboBoxGenre";
			this.comboBoxGenre.Sorted = true;
			this.comboBoxGenre.TextChanged += new System.EventHandler(this.comboBoxGenre_TextChanged);
			// 
			// starRatingButton
			// 
			resources.ApplyResources(this.starRatingButton, "starRatingButton");
			this.starRatingButton.DrawClearButton = true;
			this.starRatingButton.Name = "starRatingButton";
			this.starRatingButton.NumberOfStars = 5;
			this.starRatingButton.SelectedStars = 0;
			this.starRatingButton.TabStop = false;
			// 
			// comboBoxYear
			// 
			this.comboBoxYear.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxYear, "comboBoxYear");
			this.comboBoxYear.MaxValue = 2147483647;
			this.comboBoxYear.MinValue = 0;
			this.comboBoxYear.Name = "comboBoxYear";
			this.comboBoxYear.Sorted = true;
			this.comboBoxYear.TextChanged += new System.EventHandler(this.comboBoxYear_TextChanged);
			// 
			// comboBoxTrackNumber
			// 
			this.comboBoxTrackNumber.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxTrackNumber, "comboBoxTrackNumber");
			this.comboBoxTrackNumber.MaxValue = 2147483647;
			this.comboBoxTrackNumber.MinValue = 0;
			this.comboBoxTrackNumber.Name = "comboBoxTrackNumber";
			this.comboBoxTrackNumber.TextChanged += new System.EventHandler(this.comboBoxTrackNumber_TextChanged);
			// 
			// MultiPropertySettingForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.buttonCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.textBoxArtist);
			this.Controls.Add(this.textBoxAlbum);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.checkBoxTrackNo);
			this.Controls.Add(this.comboBoxGenre);
			this.Controls.Add(this.checkBoxArtist);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.checkBoxAlbum);
			this.Controls.Add(this.checkBoxGenre);
			this.Controls.Add(this.checkBoxRating);
			this.Controls.Add(this.groupBoxAlbumArt);
			this.Controls.Add(this.starRatingButton);
			this.Controls.Add(this.checkBoxYear);
			this.Controls.Add(this.comboBoxYear);
			this.Controls.Add(this.comboBoxTrackNumber);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MultiPropertySettingForm";
			this.ShowInTaskbar = false;
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MultiPropertySettingForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MultiPropertySettingForm_DragEnter);
			this.groupBoxAlbumArt.ResumeLayout(false);
			this.groupBoxAlbumArt.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.albumArtPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion Windows フォーム デザイナで生成されたコード

		#endregion ================= MultiPropertySettingForm.Designer.txt =================
	}
}

/*
 * Handles the main window's song grid: drag and drop, the row right-click menu, and the
 * column-display settings. A drop either imports Explorer files into the local playlist or
 * rebuilds the shown playlist in its new song order, then reloads the grid and restores the
 * selection. The row menu's Opening handler sets which items are enabled and checked from the
 * current selection. The click handlers then change ratings or properties, or add songs to
 * playlists, trimming the selection to the playlist size limit. The column-header menu records the
 * mouse position when it opens and hit-tests that stored point when an item is clicked. Imports
 * and property dialogs run between BackgroundAnalyzeSuspend and BackgroundAnalyzeResume.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;

using Zalnodor.Common;
using Zalnodor.Controls;
using Zalnodor.DataManager;
using Zalnodor.Music.COM;
using Zalnodor.Music.Database;
using Zalnodor.Music.File;
using Zalnodor.Music.Player;
using Zalnodor.Music.Types;
using Zalnodor.Utility;
using Zalnodor.Win32;

namespace Zalnodor
{
    /// <summary>
    /// MainFrameForm クラスの概要説明です。
    /// </summary>
    public partial class MainFrameForm : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
    {
        #region イベントハンドラ

        /// <summary>
        /// ドラッグされたデータについて、変更して良いかを判定します。
        /// </summary>
        /// <param name="sender">事象が発生したコントロール。</param>
        /// <param name="e">イベントデータ。</param>
        private void FileListDataGridView_DragDrop_EventHandler(object sender, DragEventArgs e)
        {
            // 対象がエクスプローラの場合、楽曲データベースのジャンルのみとなり、ターゲットのプレイリストを挿入するか担う
            if (fileListDataGridView.IsAcceptedDragDropFromExplore(e))
            {
                string[] formats = e.Data.GetFormats();
                // ファイル
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // Paths come from the standard FileDrop format as a string array; a null
                    // result skips the import.
                    string[] fileList1;
                    fileList1 = (string[])e.Data.GetData(DataFormats.FileDrop);

                    // ファイルがあれば取り込む
                    if (fileList1 != null)
                    {
                        // フォームをアクティブにする
                        Activate();

                        // バックグラウンド解析の抑止を開始する
                        BackgroundAnalyzeSuspend();

                        // ローカルデータベースのプレイリストに同期する（エクスプローラからドロップを許可しているのはローカルデータベースのプレイリストのみ）
                        FileImportExecute(fileList1, true, 0u, _dbMaster.PlaylistName);

                        // バックグラウンド解析の抑止を再開する
                        BackgroundAnalyzeResume();
                    }
                }
            }
            else
            {
                // ターゲットの同一リストでの順位変更かチェック
                if (fileListDataGridView.IsAcceptedDragDropForPlaylistNumberChange(e))
                {
                    // ドロップした位置を取得
                    int dropIndex = fileListDataGridView.DropRowIndex;

                    // 移動したデータのソング情報
                    string[] selectedSongId = (string[])e.Data.GetData("KMM_SONG_ID");

                    // Reordering builds two lists parallel to the grid rows: song IDs, and a
                    // selection marker per row. Selected rows get an empty placeholder so later
                    // indices still match grid rows and dropIndex stays valid. The moved IDs are
                    // inserted at dropIndex, then the placeholders are removed. Example: rows
                    // A,B,C,D with B selected and a drop at 3 give A,"",C,D, then A,"",C,B,D, then
                    // A,C,B,D. The markers go false,"",false,false, then
                    // false,"",false,true,false, then false,false,true,false.
                    if (selectedSongId != null)
                    {

                        // プレイ中データのインデックスを取得
                        int beforeIndex = -1;
                        // プレイ中データの現在の位置が表示しているファイルリスト内
                        // または　(不明でシャッフル再生中(=ファイルリスト外の場合あり)かつファイルリストが選択中の場合)なら移動 
                        bool playBackSongInDisplay = IsPlaybackSongInDisplayFileListView(ref beforeIndex);

                        // 元の選択件数
                        int selectedCount = fileListDataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected);

                        // SONG_ID と I/F ON/OFF だけで作り直し
                        List<PlaylistRowOrderChaged> dbAfterList = new List<PlaylistRowOrderChaged>();
                        // dbSKippedList holds copies of the moved rows with Selected cleared, for
                        // the playback-icon update at the end.
                        List<PlaylistRowOrderChaged> dbSKippedList = new List<PlaylistRowOrderChaged>();
                        // Each entry is "false" for an unmoved row, "true" for a moved one, or
                        // empty for a placeholder, in step with newSongIdList.
                        List<string> viewSelectedStateList = new List<string>();
                        // Becomes the full new order of song IDs for the playlist.
                        List<string> newSongIdList = new List<string>();
                        // ・過去のもの(SONG_ID+I/F)を格納（＝DBのGRIDを格納）
                        int rowCount = fileListDataGridView.Rows.Count;
                        // Walks every grid row in display order, so list positions equal grid row
                        // indices until the inserts below.
                        for (int rowCounter = 0; rowCounter < rowCount; rowCounter++)
                        {
                            // Cells are read by column name, so the grid must have SONG_ID and
                            // LISTSONG_ID columns; the cast to int expects LISTSONG_ID to hold an
                            // int.
                            DataGridViewRow eachRow = fileListDataGridView.Rows[rowCounter];
                            // Every row, moved or not, is recorded in its old position;
                            // dbAfterList keeps the pre-move layout.
                            PlaylistRowOrderChaged eachRowForTable = new PlaylistRowOrderChaged((string)(eachRow.Cells["SONG_ID"].Value), (int)(eachRow.Cells["LISTSONG_ID"].Value), eachRow.Selected);
                            // beforeIndex was filled by IsPlaybackSongInDisplayFileListView; it
                            // stays -1 when no row matches, so no row is marked then.
                            if (eachRow.Index == beforeIndex)
                            {
                                // プレイバック中
                                eachRowForTable.PlaybackSong = true;
                            }
                            // Added before the selection check, so dbAfterList ends with exactly
                            // one entry per original row.
                            dbAfterList.Add(eachRowForTable);
                            // ・SONG_IDの移動
                            if (eachRow.Selected)
                            {
                                // 選択されたなら次へ(表示行ならダイアログ閉じた後にリフレッシュされて無視されているため削除には当てはまらない)
                                PlaylistRowOrderChaged skippedRow = eachRowForTable.Clone();
                                // The copy is unselected, while the entry already in dbAfterList
                                // keeps its selected flag.
                                skippedRow.Selected = false;
                                // Kept in grid order, so the moved rows later reach dbAfterList in
                                // the same order they had in the grid.
                                dbSKippedList.Add(skippedRow);
                                // The placeholder keeps the index in line with the grid; it is
                                // removed after the moved IDs are inserted.
                                newSongIdList.Add(""); // 削除で表示から消す
                                // Clearing the selection here means the later reselection starts
                                // from no selected rows.
                                eachRow.Selected = false; // Addに不利なので選択解除
                                // Matches the placeholder in newSongIdList so both lists lose the
                                // same positions in the cleanup loop.
                                viewSelectedStateList.Add(String.Empty); // 削除で表示から消す
                            }
                            else
                            {
                                // ToString is used here, while the first pass casts the same cell
                                // to string.
                                newSongIdList.Add(eachRow.Cells["SONG_ID"].Value.ToString());
                                // Unmoved rows are marked "false" so IndexOf("true") later finds
                                // only moved rows.
                                viewSelectedStateList.Add("false");
                            }
                        }
                        // ・新しく選択されたもの(SONG_ID+I/F)を指定行に挿入
                        for (int newRowCounter = 0; newRowCounter < selectedSongId.Length; newRowCounter++)
                        {
                            // dropIndex counts the placeholders, so the block lands just before
                            // the row that sat at dropIndex before the move; the dragged IDs keep
                            // their array order.
                            newSongIdList.Insert(dropIndex + newRowCounter, selectedSongId[newRowCounter]);
                            // The marker is inserted at the same index so both lists stay
                            // parallel.
                            viewSelectedStateList.Insert(dropIndex + newRowCounter, "true");
                        }
                        // ・削除対応済みの行となる部分を消す
                        while (newSongIdList.Remove(""))
                        {
                            // List.Remove drops the first match only; the loop repeats until
                            // newSongIdList has no empty entry, and removes one marker per pass
                            // from the parallel list. This keeps both lists the same length and in
                            // step.
                            viewSelectedStateList.Remove("");
                        }
                        // ・DBに設定し直し
                        uint targetId = (_dbMaster.IsTargetSelected) ? (uint)_dbMaster.TargetDevice : 0u;
                        // With a target device selected the target's ID and playlist are used;
                        // otherwise ID 0 and the local playlist.
                        string playlistName = ((targetId == 0u) ? _dbMaster.PlaylistName : _dbMaster.TargetPlaylistName);
                        // The whole song list of the playlist is replaced with the new order, not
                        // moved row by row.
                        _dbMaster.ReplacePlaylistSong(targetId, playlistName, newSongIdList); // 新しいので総入れ替え

                        // 再読込
                        _dbMaster.RefreshView(); // 全部削除して上書したので全件席に代える
                        // After this reload the grid rows match newSongIdList, so indices from
                        // viewSelectedStateList apply to it.
                        RefreshFileListView();

                        //選択状態の再設定
                        if (selectedCount > 0)
                        {
                            // The first "true" marker is the new position of the first moved row,
                            // since the moved rows were inserted as one block.
                            int selectedIndex = viewSelectedStateList.IndexOf("true");
                            if (selectedIndex >= 0)
                            {
                                // 表示中ビューにあり移動元の行をカレントに持っていき選択する
                                DataGridViewCell currentCell = fileListDataGridView.CurrentCell; // 移動先の行の選択状態が届かなかったので
                                // The current cell moves to the first moved row and stays in the
                                // column that was current before.
                                fileListDataGridView.CurrentCell = fileListDataGridView.Rows[selectedIndex].Cells[currentCell.ColumnIndex];
                                for (int selectedRowCounter = 0; selectedRowCounter < selectedCount; selectedRowCounter++)
                                {
                                    // Selects selectedCount rows in a row from the block start,
                                    // the number of rows selected before the drop.
                                    fileListDataGridView.Rows[selectedIndex + selectedRowCounter].Selected = true;
                                }
                            }
                        }
                        // The playback icon is updated only when the playing song was in the shown
                        // list, as reported above.
                        if (playBackSongInDisplay)
                        {
                            // スキップした情報を挿入する
                            int dbSkippedCounter = 0;
                            // The moved-row copies go into the pre-move list at the drop position,
                            // so dbAfterList is longer than the grid by the number of moved rows.
                            foreach (PlaylistRowOrderChaged eachSkipedData in dbSKippedList)
                            {
                                dbAfterList.Insert(dropIndex + dbSkippedCounter, eachSkipedData);
                                dbSkippedCounter++;
                            }
                            // Passes the combined list and the playing row's pre-move index plus
                            // one.
                            UpdatePlaybackStatusIconInfoForPlaylistOrderChange(dbAfterList, beforeIndex + 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// ドラッグされたデータがドラッグされているカーソル位置に来ると、このイベントが発生します。
        /// </summary>
        /// <param name="sender">事象が発生したコントロール。</param>
        /// <param name="e">イベントデータ。</param>
        private void FileListDataGridView_DragEnter_EventHandler(object sender, DragEventArgs e)
        {
            // Copy is set only when IsAcceptedDragDropFromExplore accepts the data; otherwise
            // Effect is left unchanged here.
            if (fileListDataGridView.IsAcceptedDragDropFromExplore(e))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// ドラッグされたデータが更新可能かを判定してカーソルを設定します。
        /// </summary>
        /// <param name="sender">事象が発生したコントロール。</param>
        /// <param name="e">イベントデータ。</param>
        private void FileListDataGridView_DragOver_EventHandler(object sender, DragEventArgs e)
        {
            // Uses the same check as DragEnter so the cursor stays the same while the drag moves
            // over the grid.
            if (fileListDataGridView.IsAcceptedDragDropFromExplore(e))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// コンテキストメニューを開く時に呼ばれる
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">キャンセルイベント</param>
        private void fileListContext_Opening(object sender, CancelEventArgs e)
        {
            #region 何も表示されていなかったらキャンセルする
            // An empty grid gets no menu.
            if (fileListDataGridView.Rows.Count < 1)
            {
                e.Cancel = true;
                return;
            }
            #endregion
            #region 空白または空白以外を右クリックして空きエリアの場合はキャンセルする
            // 何もクリック対象がない場合をキャンセルする
            if (fileListDataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) < 1)
            {
                // With no selected row there is nothing for the menu to act on.
                e.Cancel = true;
                return;
            }
            #endregion
            #region フィルタ引数または右ボタンを離した時に空白行へ移った時はキャンセルする
            // フィルタ引数または右ボタンを離した時に空白行へ来た時はキャンセルする（該当すればtrue）
            e.Cancel = _fileListViewContextMenuCancel;
            #endregion
            #region アナライズ状態によるコンテキストメニュー可否判定動作
            // 解析状況を調べる
            AnalzeStatus analyzeStatus = fileListDataGridView.GetSelectedRowAnalizeStatus();

            // 複数選択なら、読み込み結果によらずに「再読み込み」機能禁止
            if (fileListDataGridView.SelectedRows.Count == 1)
            {
                // 未解析、再生診断、再生不能なら
                if (analyzeStatus == AnalzeStatus.Figured)
                {
                    // The remaining checks run even when _fileListViewContextMenuCancel has
                    // already cancelled the menu. With one row selected, the Figured status
                    // enables both the analyze and the auto-playlist items.
                    fileListContext_AnalyzeRequest.Enabled = true;
                    fileListContext_CreateAutoPlaylist.Enabled = true;
                }
                else if (analyzeStatus == AnalzeStatus.Fail)
                {
                    // A Fail status disables both items.
                    fileListContext_AnalyzeRequest.Enabled = false;
                    fileListContext_CreateAutoPlaylist.Enabled = false;
                }
                else if (analyzeStatus == AnalzeStatus.Succeeded) 
                {
                    // A Succeeded status allows re-analysis but not an auto playlist.
                    fileListContext_AnalyzeRequest.Enabled = true;
                    fileListContext_CreateAutoPlaylist.Enabled = false;
                }
                else
                {
                    // Any other status matches the Succeeded case.
                    fileListContext_AnalyzeRequest.Enabled = true;
                    fileListContext_CreateAutoPlaylist.Enabled = false;
                }

                // 確実に、読み込みしていい状態なのかをチェックする
                int check = _userSettingAccesser.LoadBackgroundAnalysisSetting();
                // A stored background-analysis setting of 0 turns off the analyze item, whatever
                // the status gave.
                if (check == 0)
                {
                    fileListContext_AnalyzeRequest.Enabled = false;
                }
            }
            // 複数選択
            else if (fileListDataGridView.SelectedRows.Count > 1)
            {
                // With more than one row selected, both items are disabled; a count of 0 never
                // gets here because of the earlier cancel.
                fileListContext_AnalyzeRequest.Enabled = false;
                fileListContext_CreateAutoPlaylist.Enabled = false;
            }
            #endregion
            #region ウェブ検索の項目のon/off
            if (fileListDataGridView.SelectedRows.Count != 1)
            {
                // Web search needs exactly one row, since it uses that row's artist and album.
                webSearchAmazonToolStripMenuItem.Enabled = false;
                webSearchWikipediaToolStripMenuItem.Enabled = false;
            }
            else
            {
                // SelectedRows[0] is the only selected row here.
                DataGridViewRow selectedRow = fileListDataGridView.SelectedRows[0];
                string artistName = (string)selectedRow.Cells["ARTIST_NAME"].Value;
                string albumName = (string)selectedRow.Cells["ALBUM_NAME"].Value;   

                // アーチスト、アルバム名か空かで使用可能かどうかを判定する
                webSearchAmazonToolStripMenuItem.Enabled = ((artistName != string.Empty) && (albumName != string.Empty));
                // Amazon needs both artist and album names; Wikipedia needs only the artist.
                webSearchWikipediaToolStripMenuItem.Enabled = (artistName != string.Empty);
            }
            #endregion
            #region 選択されたものからファボ設定情報を作成し、マルチチェックならファボクリアする
            // 対象行数を取得
            int Cnt = fileListDataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected);

            // 選択されたものからファボ情報を作成する
            if (Cnt == 1)
            {
                // USER_RATING is cast to int, so the cell must hold an int.
                DataGridViewRow selectedRow = fileListDataGridView.SelectedRows[0];
                int rateValue = (int)selectedRow.Cells["USER_RATING"].Value;
                // A single row shows its own rating checked in the submenu.
                fileListContext_SetFavaritesMenuChecked(rateValue);
            }
            else if (Cnt > 1)
            {
                // -1 matches no case in fileListContext_SetFavaritesMenuChecked, so every rating
                // item is left unchecked for a mixed selection.
                fileListContext_SetFavaritesMenuChecked(-1);
            }
            #endregion

            #region ファイル削除が可能な条件か
            // 削除できる項目を使っている場合
            // 通常再生用DB表示状態
            if (IsFileDeleteMenuAvailable())
            {
                // IsFileDeleteMenuAvailable alone decides whether Delete is enabled.
                fileListContext_Delete.Enabled = true;
            }
            // 再生用DB以外がターゲット
            else
            {
                fileListContext_Delete.Enabled = false;
            }
            #endregion
        }

        /// <summary>
        /// 選択されたものからファボ情報を作成する
        /// </summary>
        /// <param name="value"></param>
        private void fileListContext_SetFavaritesMenuChecked(int value)
        {
            // 選択されたものからファボ情報を作成
            foreach (ToolStripMenuItem setItem in fileListContext_Favarite.DropDownItems)
            {
                // Each submenu item is cleared first, so at most one item ends up checked.
                setItem.Checked = false;
            }

            // Values 0 to 5 map to "none" and one to five stars; any other value leaves all items
            // unchecked.
            switch(value)
            {
                case 0:
                    fileListContext_Favarite_None.Checked = true;
                    break;
                case 1:
                    fileListContext_Favarite_1.Checked = true;
                    break;
                case 2:
                    fileListContext_Favarite_2.Checked = true;
                    break;
                case 3:
                    fileListContext_Favarite_3.Checked = true;
                    break;
                case 4:
                    fileListContext_Favarite_4.Checked = true;
                    break;
                case 5:
                    fileListContext_Favarite_5.Checked = true;
                    break;
            }
        }


        /// <summary>
        /// プロパティ項目変更依頼の検査
        /// </summary>
        /// <param name="sender">戻り値不問</param>
        /// <param name="e">戻り値不問</param>
        private void fileListContext_Property_Click(object sender, EventArgs e)
        {
            // The finally block resumes background analysis even if a dialog or refresh throws.
            try
            {
                // バックグラウンド解析の抑止を開始する
                BackgroundAnalyzeSuspend();

                // One hook object is handed to whichever property form is opened, and carries
                // _dbMaster and _autoPlaylistForm.
                UpdatePropertyHookDB hookForPropertyChange = new UpdatePropertyHookDB(_dbMaster, _autoPlaylistForm);
                // 件数が一件
                if (fileListDataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) == 1)
                {
                    // One selected row opens the single-song form; any other count takes the
                    // multi-song form below.
                    using (PropertySettingForm form = new PropertySettingForm(hookForPropertyChange, fileListDataGridView, null))
                    {
                        // オートコンプリート用データの要求リスナ
                        form.AutoCompleteDataRequested += new PropertyAutoCompleteDataRequestEventHandler(Property_AutoCompleteDataRequested);
                        // プロパティが設定されたとき、プレイヤ情報表示エリアを更新
                        if (form.ShowDialog().Equals(DialogResult.OK))
                        {
                            // Only an OK result updates the player panel and the list; a cancel
                            // changes nothing on screen.
                            UpdatePlayerPanelInfoByPropertySetting();
                            // リスト更新(選択状態、カーソル位置を保持する)
                            RefreshViewWithoutTargetView();
                        }
                    }
                }
                // 件数が複数
                else
                {
                    // マルチプロパティ設定フォームを設定する
                    using (MultiPropertySettingForm form = new MultiPropertySettingForm(hookForPropertyChange, fileListDataGridView, null))
                    {
                        // Both forms use the same autocomplete handler.
                        form.AutoCompleteDataRequested += new PropertyAutoCompleteDataRequestEventHandler(Property_AutoCompleteDataRequested);
                        // プロパティが設定されたとき、プレイヤ情報表示エリアを更新
                        if (form.ShowDialog().Equals(DialogResult.OK))
                        {
                            // Same post-OK steps as the single-song path.
                            UpdatePlayerPanelInfoByPropertySetting();
                            // リスト更新(選択状態、カーソル位置を保持する)
                            RefreshViewWithoutTargetView();
                        }
                    }
                }
            }
            finally
            {
                // バックグラウンド解析の抑止を再開する
                BackgroundAnalyzeResume();
            }

        }

        /// <summary>
        /// 選択中の行にファボ（レート）を設定する
        /// </summary>
        /// <param name="sender">クリックされたメニュー項目</param>
        /// <param name="e">未使用情報</param>
        private void FileListContext_Favarite_Click_EventHandler(object sender, EventArgs e)
        {
            // No selection, no update.
            if (fileListDataGridView.SelectedRows.Count == 0)
            {
                return;
            }
            // The target ID comes from the grid's NowTargetID, not from _dbMaster.
            uint targetId = fileListDataGridView.NowTargetID;
            ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
            // メニュー項目のTagにレート値が設定されている
            int rateValue = Convert.ToInt32((string)clickedItem.Tag);
            // Collects the SONG_ID of every selected row; SelectedRows order need not match
            // display order, which does not matter for a rating update.
            List<string> songIdList = new List<string>();
            int selectedCount = fileListDataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected);
            for (int rowCounter = 0; rowCounter < selectedCount; rowCounter++)
            {
                DataGridViewRow selectedRow = fileListDataGridView.SelectedRows[rowCounter];
                string songId = (string)selectedRow.Cells["SONG_ID"].Value;
                songIdList.Add(songId);
            }
            // The mask UserRating below limits the update to USER_RATING, so the other fields of
            // this new SongInfo are not written.
            ISongInfo updateInfo = new SongInfo();
            updateInfo.USER_RATING = rateValue;
            // One call rates all collected songs with the value from the clicked item's Tag.
            _dbMaster.UpdateSongs(targetId, songIdList, UpdateSongsMask.UserRating, updateInfo);
            // The grid is reloaded so the new star values show.
            RefreshViewWithoutTargetView();
        }

        /// <summary>
        /// ファイルリストの行を削除する
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">未使用情報</param>
        private void fileListContext_Delete_Click(object sender, EventArgs e)
        {
            Win32API.PeekPaintMessage();
            DeleteSelectedSongInfo();
        }

        /// <summary>
        /// 選択中の曲を現在表示中のデータベースのプレイリストに追加する
        /// </summary>
        /// <param name="sender">クリックされたメニュー項目（プレイリスト名）</param>
        /// <param name="e">未使用情報</param>
        private void fileListContext_AddPlaylist_Click(object sender, EventArgs e)
        {
            // The clicked item's text is used as the playlist name.
            ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
            if (clickedItem != null)
            {
                string playlistName = clickedItem.Text;
                // The selection is read once up front and trimmed below before any write.
                List<string> songIdList = fileListDataGridView.GetSelectedRowList();
                if (songIdList.Count > 0)
                {
                    // Row selection is locked until UnlockRowSelection at the end of this block.
                    LockRowSelection();
                    bool isExceeded = false;
                    // Adds go into the database now shown: the target device when one is selected,
                    // else ID 0.
                    uint sourceId = (_dbMaster.IsTargetSelected) ? (uint)_dbMaster.TargetDevice : 0u;
                    // The current song count of the destination playlist is checked against
                    // PlaylistDefines.MaxPlaylistSongAllowLimit.
                    int playlistSongCount = _dbMaster.ReadPlaylistSong(sourceId, playlistName).Count;
                    if (playlistSongCount > PlaylistDefines.MaxPlaylistSongAllowLimit)
                    {
                        isExceeded = true;
                    }
                    else if (playlistSongCount + songIdList.Count > PlaylistDefines.MaxPlaylistSongAllowLimit)
                    {
                        // 上限を超える分を取り除く
                        int overCount = playlistSongCount + songIdList.Count - PlaylistDefines.MaxPlaylistSongAllowLimit;
                        // When the add would exceed the limit, overCount songs are removed from
                        // the front of the selection, index overCount-1 down to 0, so the last
                        // ones are kept. With a limit of 100, 95 songs present and 10 selected:
                        // overCount is 5, indices 4..0 go, and 5 songs are added. When the
                        // playlist is already exactly full, every selected song is removed.
                        for (int removeIndex = overCount - 1; removeIndex >= 0; removeIndex--)
                        {
                            songIdList.RemoveAt(removeIndex);
                        }
                        isExceeded = true;
                    }
                    // Nothing is written when trimming left no songs, but the limit message still
                    // shows.
                    if (songIdList.Count > 0)
                    {
                        // Source and destination ID are the same here, because the playlist lives
                        // in the database now shown.
                        _dbMaster.AddPlaylistSongs(sourceId, playlistName, sourceId, songIdList, null);
                        // Free space on the target is recalculated after each add.
                        UpdateTargetFreeSpace();
                    }
                    if (isExceeded)
                    {
                        // The message shows once, after any songs that fit have been added.
                        MessageBox.Show(Properties.Resources.String_SongInPlaylistExeedAllowLimit, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    // Unlock is reached only on this path; the method leaves earlier only before
                    // LockRowSelection.
                    UnlockRowSelection();
                }
            }
        }

        /// <summary>
        /// 選択中の曲をターゲットのプレイリストに追加する
        /// </summary>
        /// <param name="sender">クリックされたメニュー項目（プレイリスト名）</param>
        /// <param name="e">未使用情報</param>
        private void fileListContext_AddPlaylistToTarget_Click(object sender, EventArgs e)
        {
            // Same flow as the local add, but the destination is always the target device's
            // playlist.
            ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
            if (clickedItem != null)
            {
                string playlistName = clickedItem.Text;
                List<string> songIdList = fileListDataGridView.GetSelectedRowList();
                if (songIdList.Count > 0)
                {
                    LockRowSelection();
                    bool isExceeded = false;
                    // sourceId is where the songs come from: the target when it is shown, else the
                    // local database (0).
                    uint sourceId = (_dbMaster.IsTargetSelected) ? (uint)_dbMaster.TargetDevice : 0u;
                    uint targetId = _dbMaster.TargetDevice;
                    // The limit is checked against the playlist on the target, not the source.
                    int playlistSongCount = _dbMaster.ReadPlaylistSong(targetId, playlistName).Count;
                    if (playlistSongCount > PlaylistDefines.MaxPlaylistSongAllowLimit)
                    {
                        isExceeded = true;
                    }
                    else if (playlistSongCount + songIdList.Count > PlaylistDefines.MaxPlaylistSongAllowLimit)
                    {
                        // 上限を超える分を取り除く
                        int overCount = playlistSongCount + songIdList.Count - PlaylistDefines.MaxPlaylistSongAllowLimit;
                        // Same front-trimming rule as the local add: the first overCount selected
                        // songs are dropped.
                        for (int removeIndex = overCount - 1; removeIndex >= 0; removeIndex--)
                        {
                            songIdList.RemoveAt(removeIndex);
                        }
                        isExceeded = true;
                    }
                    if (songIdList.Count > 0)
                    {
                        // Songs are copied from sourceId into the target playlist named by the
                        // clicked item.
                        _dbMaster.AddPlaylistSongs(targetId, playlistName, sourceId, songIdList, null);
                        UpdateTargetFreeSpace();
                        // 表示中のプレイリストに追加した場合は件数表示を更新する
                        if (targetId == sourceId && playlistName == _dbMaster.TargetPlaylistName)
                        {
                            // The file count is redrawn only when the target is being shown and
                            // the songs went into the playlist on screen.
                            UpdateNumberOfFilesDisplay();
                        }
                    }
                    if (isExceeded)
                    {
                        MessageBox.Show(Properties.Resources.String_SongInPlaylistExeedAllowLimit, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    // When the target is the shown database, the view and grid are reloaded so the
                    // added rows appear.
                    if (targetId == sourceId)
                    {
                        _dbMaster.RefreshView();
                        RefreshViewWithoutTargetView();
                    }
                    UnlockRowSelection();
                }
            }
        }

        /// <summary>
        /// メニューに表示しきれないプレイリストを選択して選択中の曲を追加する
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">未使用情報</param>
        private void fileListViewContextAddOtherPlaylist_Click(object sender, EventArgs e)
        {
            // The overflow dialog lists the local playlists held in _otherPlaylistListForLibrary.
            using (OverflowPlaylistForm form = new OverflowPlaylistForm(_otherPlaylistListForLibrary))
            {
                if (form.ShowDialog().Equals(DialogResult.OK))
                {
                    // The name comes from the dialog, not from a menu item's text.
                    string playlistName = form.SelectedPlaylistName;
                    // The wait cursor stays on during the read, trim and add, and is set back
                    // after them.
                    Cursor = Cursors.WaitCursor;
                    List<string> songIdList = fileListDataGridView.GetSelectedRowList();
                    // Unlike the menu-item handlers, this one also checks the selection list for
                    // null.
                    if (songIdList != null && songIdList.Count > 0)
                    {
                        bool isExceeded = false;
                        uint sourceId = (_dbMaster.IsTargetSelected) ? (uint)_dbMaster.TargetDevice : 0u;
                        int playlistSongCount = _dbMaster.ReadPlaylistSong(sourceId, playlistName).Count;
                        if (playlistSongCount > PlaylistDefines.MaxPlaylistSongAllowLimit)
                        {
                            isExceeded = true;
                        }
                        else if (playlistSongCount + songIdList.Count > PlaylistDefines.MaxPlaylistSongAllowLimit)
                        {
                            // 上限を超える分を取り除く
                            int overCount = playlistSongCount + songIdList.Count - PlaylistDefines.MaxPlaylistSongAllowLimit;
                            // Same front-trimming rule as the menu-item handlers.
                            for (int removeIndex = overCount - 1; removeIndex >= 0; removeIndex--)
                            {
                                songIdList.RemoveAt(removeIndex);
                            }
                            isExceeded = true;
                        }
                        if (songIdList.Count > 0)
                        {
                            // Source and destination are both the database now shown.
                            _dbMaster.AddPlaylistSongs(sourceId, playlistName, sourceId, songIdList, null);
                            UpdateTargetFreeSpace();
                        }
                        if (isExceeded)
                        {
                            MessageBox.Show(Properties.Resources.String_SongInPlaylistExeedAllowLimit, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    // The cursor is reset only on the OK path, where the wait cursor was set.
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// メニューに表示しきれないターゲットのプレイリストを選択して選択中の曲を追加する
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">未使用情報</param>
        private void fileListViewContextAddOtherPlaylistToTarget_Click(object sender, EventArgs e)
        {
            // Lists the target device's playlists from _otherPlaylistListForTarget.
            using (OverflowPlaylistForm form = new OverflowPlaylistForm(_otherPlaylistListForTarget))
            {
                if (form.ShowDialog().Equals(DialogResult.OK))
                {
                    string playlistName = form.SelectedPlaylistName;
                    Cursor = Cursors.WaitCursor;
                    List<string> songIdList = fileListDataGridView.GetSelectedRowList();
                    if (songIdList != null && songIdList.Count > 0)
                    {
                        bool isExceeded = false;
                        uint sourceId = (_dbMaster.IsTargetSelected) ? (uint)_dbMaster.TargetDevice : 0u;
                        // The destination is always the target device; the source depends on
                        // whether the target is shown.
                        uint targetId = _dbMaster.TargetDevice;
                        // The count used for the limit check is read from the target's playlist.
                        int playlistSongCount = _dbMaster.ReadPlaylistSong(targetId, playlistName).Count;
                        if (playlistSongCount > PlaylistDefines.MaxPlaylistSongAllowLimit)
                        {
                            isExceeded = true;
                        }
                        else if (playlistSongCount + songIdList.Count > PlaylistDefines.MaxPlaylistSongAllowLimit)
                        {
                            // 上限を超える分を取り除く
                            int overCount = playlistSongCount + songIdList.Count - PlaylistDefines.MaxPlaylistSongAllowLimit;
                            // Trims the selection from the front when the add would exceed the
                            // limit.
                            for (int removeIndex = overCount - 1; removeIndex >= 0; removeIndex--)
                            {
                                songIdList.RemoveAt(removeIndex);
                            }
                            isExceeded = true;
                        }
                        if (songIdList.Count > 0)
                        {
                            // Copies the remaining songs from the source into the chosen target
                            // playlist.
                            _dbMaster.AddPlaylistSongs(targetId, playlistName, sourceId, songIdList, null);
                            UpdateTargetFreeSpace();
                            // Unlike the menu-item handler, the file count is redrawn after any
                            // add, whichever target playlist received it.
                            UpdateNumberOfFilesDisplay();
                        }
                        if (isExceeded)
                        {
                            MessageBox.Show(Properties.Resources.String_SongInPlaylistExeedAllowLimit, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        // The grid is reloaded only when the target is what is on screen.
                        if (sourceId == targetId)
                        {
                            _dbMaster.RefreshView();
                            RefreshViewWithoutTargetView();
                        }
                    }
                    // Restores the cursor set before the add.
                    Cursor = Cursors.Default;
                }
            }
        }

        #region 曲 解析動作関連

        /// <summary>
        /// 右クリックコンテキストメニューから解析指示
        /// バックグラウンド解析のメインルーチンを呼び出すだけ
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">未使用情報</param>
        private void fileListContext_AnalyzeRequest_Click(object sender, System.EventArgs e)
        {
            // 選択中のリストビューの行情報を取得
            string songId = fileListDataGridView.GetSelectedSongIdForAnalyzeRequest();
            // A request is posted only when the grid returns a song ID for the selection.
            if (songId != null)
            {
                // 必ずバックグラウンド解析のメインルーチンを呼び出すようにする
                _backgroundAnalyzeModule.PostAnalyzeRequest(songId);
            }
        }

        /// <summary>
        /// 選択中の曲を基準にオートプレイリストを作成するダイアログを開く
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">未使用情報</param>
        private void fileListContext_CreateAutoPlaylist_Click(object sender, System.EventArgs e)
        {
            // 件数が一件
            if (fileListDataGridView.SelectedRows.Count == 1)
            {
                // These locals are filled by reference by GetSelectedSongIdForCreateAutoPlaylist
                // below.
                string songId = null;
                uint categoryId = 0u;
                int beginPosition = 0;
                int centerPosition = 0;
                int endPosition = 0;
                string songComparableAndLevenshteinNumber = null;
                // The dialog opens only when the call returns true.
                if (fileListDataGridView.GetSelectedSongIdForCreateAutoPlaylist(ref songId, ref categoryId, ref beginPosition, ref centerPosition, ref endPosition, ref songComparableAndLevenshteinNumber))
                {
                    // プレイリストに追加されている場合
                    bool isSongIdNotInPlaylist = false;
                    // ターゲットならば
                    if (categoryId > 0u)
                    {
                        // ターゲットにデータがあるかを調べる
                        ISongInfo songInfo = _dbMaster.FindSongByID(0u, songId);
                        // 見つからなかったらプレイリストに追加されていない
                        if (songInfo == null)
                        {
                            // A non-zero category means the song came from a target; not finding
                            // its ID in database 0 marks it as absent from the local library.
                            isSongIdNotInPlaylist = true;
                        }
                    }
                    // 設定中曲情報を保藏する
                    CenterSettingPointSongInfo songInfoInfo = new CenterSettingPointSongInfo(songId, categoryId, beginPosition, centerPosition, songComparableAndLevenshteinNumber, isSongIdNotInPlaylist);
                    // 曲解析後フックかどうかを判定して問題なければ設定ダイアログを開く
                    AutoPlaylistDialog(songInfoInfo);
                }
            }
        }
        #endregion

        #region 表示項目の設定

        /// <summary>
        /// 可視属性を除去する
        /// </summary>
        private void SetAllColumnUnvisible()
        {
            // Hides every grid column, including the play-status and star columns.
            foreach (DataGridViewColumn column in fileListDataGridView.Columns)
            {
                column.Visible = false;
            }
        }
        /// <summary>
        /// ファイルリストビューのコラムヘッダー文字を設定する
        /// </summary>
        private void SetFileListViewColumnHeaderName()
        {
            // Columns are shaped in order from _userSettingAccesser.Items: header text, width,
            // position, visibility and alignment.
            int cn = 0;
            // The star column is added before the loop so the USER_RATING setting can be applied
            // to it.
            fileListDataGridView.AddStarImageColumn();
            // The play-status column is unfrozen while positions change, then frozen again at
            // index 0 at the end.
            fileListDataGridView.Columns["PLAY_STATUS_IMAGE"].Frozen = false;
            foreach (DisplayItemInfo info in _userSettingAccesser.Items)
            {
                // Settings whose column name is not in the grid are skipped.
                DataGridViewColumn coumn = fileListDataGridView.Columns[info.columnName];
                if (coumn != null)
                {
                    // ファボ項目はグリッドビューに仮想レートファイルを組み込んで対応する
                    if (info.columnName.Equals("USER_RATING"))
                    {
                        // USER_RATING settings go to the star image column in place of the plain
                        // rating column.
                        coumn = fileListDataGridView.GetStarImageColumn();
                        coumn.HeaderText = info.columnHeaderText;
                        coumn.Width = info.width;
                        SetColumnDisplayIndex(coumn, info.position);
                        // Settings only switch columns on; a column whose setting is hidden keeps
                        // its current visibility here.
                        if (info.visible.Equals(true))
                        {
                            coumn.Visible = true;
                        }
                        // The star column keeps a wider minimum width of 90.
                        coumn.MinimumWidth = 90; //★項目幅最小サイズ(レーティング)
                    }
                    else
                    {
                        coumn.HeaderText = info.columnHeaderText;
                        coumn.Width = info.width;
                        SetColumnDisplayIndex(coumn, info.position);
                        if (info.visible.Equals(true))
                        {
                            coumn.Visible = true;
                        }
                        // Other columns have a minimum width of 50.
                        coumn.MinimumWidth = 50; //★項目幅最小サイズ（レーティング以外）
                        // 右揃えにする場合
                        if (info.columnName == "ALBUM_TRACK" || info.columnName == "FILE_SIZE" || info.columnName == "SAMPLE_RATE" || info.columnName == "DURATION" || info.columnName == "BIT_RATE")
                        {
                            // Track number, file size, sample rate, duration and bit rate are
                            // right-aligned.
                            coumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        }
                        // 中揃えにする場合
                        else if (info.columnName == "ANALYZE_STATUS_IMAGE")
                        {
                            // The analysis status icon is centred; all other columns are
                            // left-aligned.
                            coumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        }
                        // その他は左揃え
                        else
                        {
                            coumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        }
                    }
                    cn++;
                }
            }
            // The play-status column is placed first after all settings are applied, so no setting
            // can move it.
            fileListDataGridView.Columns["PLAY_STATUS_IMAGE"].DisplayIndex = 0;
            fileListDataGridView.Columns["PLAY_STATUS_IMAGE"].Visible = true;
            // Frozen keeps it fixed on the left when the grid scrolls sideways.
            fileListDataGridView.Columns["PLAY_STATUS_IMAGE"].Frozen = true;
            // Applied last, once all column widths and visibility are set.
            fileListDataGridView.SetLastColumnFill();
        }

        /// <summary>
        /// 表示制御情報関連値をファイルリストビューに反映する
        /// </summary>
        private void UpdateFileListColumVisible()
        {
            // First pass: each column whose setting is hidden is hidden in the grid.
            for (int span = _userSettingAccesser.Items.Count, counter = 0; counter < span; counter++)
            {
                DisplayItemInfo settingInfo = _userSettingAccesser.Items[counter];
                if (settingInfo.visible.Equals(false))
                {
                    // USER_RATING is hidden through the star column.
                    if (settingInfo.columnName.Equals("USER_RATING"))
                    {
                        if (settingInfo.visible.Equals(false))
                        {
                            fileListDataGridView.VisibleStarImageColumn(settingInfo.visible);
                        }
                    }
                    else
                    {
                        // A column is only changed when it is currently visible.
                        if (fileListDataGridView.Columns[settingInfo.columnName].Visible)
                        {
                            // 表示になっているならば非表示にして戻る
                            fileListDataGridView.Columns[settingInfo.columnName].Visible = settingInfo.visible;
                        }
                    }
                }
            }

            // ビジビルをつける表示行を取得
            List<DisplayItemInfo> displayedColumn = GetNowDisplayedColumn();
            // Second pass: renumbers DisplayIndex so visible columns come first, in their current
            // order, and hidden selected columns after them.
            DataGridViewColumn genreCoumn;
            // ビジビルを消す行を取得
            List<DisplayItemInfo> notDisplayedColumn = GetNotDisplayedColumn();
            int rowCounter = 0;
            // Visible columns, sorted by their old order, get positions 0, 1, 2 and so on.
            // Example: old indices 0, 3 and 5 become 0, 1 and 2.
            for (int idx = displayedColumn.Count, counter = 0; counter < idx; counter++)
            {
                DisplayItemInfo info = displayedColumn[counter];
                genreCoumn = fileListDataGridView.Columns[info.columnName];
                genreCoumn.DisplayIndex = rowCounter;

                // 表示カラム分ループ
                rowCounter++;
            }
            // Columns in SelectedItems that are still hidden continue the numbering after the
            // visible ones and are made visible.
            for (int idx = notDisplayedColumn.Count, counter = 0; counter < idx; counter++)
            {
                DisplayItemInfo info = notDisplayedColumn[counter];
                genreCoumn = fileListDataGridView.Columns[info.columnName];
                // These columns become visible, so every selected item ends up shown.
                genreCoumn.Visible = true;
                genreCoumn.DisplayIndex = rowCounter;

                // 非表示カラム分ループ
                rowCounter++;
            }
        }

        /// <summary>
        /// 表示DGRにて表示中行一覧を得る
        /// </summary>
        /// <returns>現在表示中行一覧</returns>
        private List<DisplayItemInfo> GetNowDisplayedColumn()
        {
            // Builds an entry for each visible column with its name and current DisplayIndex.
            List<DisplayItemInfo> result = new List<DisplayItemInfo>();

            // Walks the grid's column collection, which includes the star and play-status columns.
            int displayCnt = fileListDataGridView.Columns.Count;
            for (int i = 0; i < displayCnt; i++)
            {
                DataGridViewColumn displayCol = fileListDataGridView.Columns[i];
                if (displayCol.Visible)
                {
                    DisplayItemInfo add = new DisplayItemInfo();
                    add.columnName = displayCol.Name;
                    add.position = displayCol.DisplayIndex;
                    result.Add(add);
                }
            }
            // 表示順にソートする
            result.Sort();
            return result;
        }

        /// <summary>
        /// 表示DGRにて非表示行一覧を得る
        /// </summary>
        /// <returns>現在非表示行一覧</returns>
        private List<DisplayItemInfo> GetNotDisplayedColumn()
        {
            // Looks only at items in SelectedItems, not at every grid column.
            List<DisplayItemInfo> result = new List<DisplayItemInfo>();

            int displaySettingCnt = _userSettingAccesser.SelectedItems.Count;
            for (int i = 0; i < displaySettingCnt; i++)
            {
                DisplayItemInfo selectedItem = _userSettingAccesser.SelectedItems[i];
                // 解析後の調べ上げ情報を使用してコントロール可能に合わせる
                DataGridViewColumn displayCol = fileListDataGridView.Columns[selectedItem.columnName];
                if (selectedItem.columnName.Equals("USER_RATING"))
                {
                    // The rating entry takes the star column's name, so the caller handles the
                    // star column, not the plain rating column.
                    DataGridViewColumn starCol = fileListDataGridView.GetStarImageColumn();
                    if (!starCol.Visible)
                    {
                        DisplayItemInfo add = new DisplayItemInfo();
                        add.columnName = starCol.Name;
                        add.position = starCol.DisplayIndex;
                        result.Add(add);
                    }
                }
                else
                {
                    // Only hidden columns are listed, with their current DisplayIndex.
                    if (displayCol.Visible.Equals(false))
                    {
                        DisplayItemInfo add = new DisplayItemInfo();
                        add.columnName = displayCol.Name;
                        add.position = displayCol.DisplayIndex;
                        result.Add(add);
                    }
                }
            }

            // 表示順にソートする
            result.Sort();
            return result;
        }
        #endregion
        #region フォールト処理・コンテキストメニュー関連
        /// <summary>
        /// コンテクストメニュ(行右クリック時）のメニュ開時処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">未使用情報</param>
        private void contextMenuDisplayItem_Opening(object sender, CancelEventArgs e)
        {
            // The screen position is saved when the menu opens; by the time an item is clicked the
            // mouse is over the menu.
            _displayItemContextMenuClickPoint = Control.MousePosition;
            // 表示に反映
            UpdateDisplayItemSettingContextMenu();
        }
        /// <summary>
        /// 行右クリック
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">未使用情報</param>
        private void contextMenuDisplayItem_Click(object sender, EventArgs e)
        {
            // メニューを開く前にDatagridview外が選択されていたらドラッグ処理が影響しないように即終了はこれ
            // （Opeing処理が始まった時にセットされる情報を元にしていざ項目を踏んだら項目に反応する）
            if (_displayItemContextMenuClickPoint == Point.Empty)
            {
                // No saved point means no Opening took place, so the click is ignored.
                return;
            }
            // メニュー選択時処理
            ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
            {
                // 行取得
                int clickedColumnIndex = -1;
                string clickColumnName = string.Empty;
                // The saved screen point is turned into grid coordinates for HitTest.
                Point clickPoint = fileListDataGridView.PointToClient(_displayItemContextMenuClickPoint);
                DataGridView.HitTestInfo hitInfo = fileListDataGridView.HitTest(clickPoint.X, clickPoint.Y);
                // Only a click that opened the menu on a column header changes a column; any other
                // area does nothing.
                if (hitInfo != null && hitInfo.Type.Equals(DataGridViewHitTestType.ColumnHeader))
                {
                    clickedColumnIndex = hitInfo.ColumnIndex;

                    clickColumnName = fileListDataGridView.Columns[clickedColumnIndex].Name;
                    // The column under the saved point and the clicked menu item are passed on.
                    UpdateFileListViewColumn(clickedColumnIndex, clickedItem);
                }
            }
            // The point is cleared after each click, so a click only acts on the point saved when
            // the menu last opened.
            _displayItemContextMenuClickPoint = Point.Empty;
        }

        /// <summary>
        /// 表示項目メニューのチェック状態を、列の表示状態に合わせる
        /// A checked entry means its column is shown (UpdateFileListViewColumn hides it then).
        /// </summary>
        private void UpdateDisplayItemSettingContextMenu()
        {
            // Only menu items whose Tag is a DisplayItemId are updated; separators and other items
            // are skipped.
            foreach (ToolStripItem menuItem in contextMenuDisplayItem.Items)
            {
                ToolStripMenuItem item = menuItem as ToolStripMenuItem;
                if (item == null || !(item.Tag is DataManager.DisplayItemId))
                {
                    continue;
                }
                // When no display setting exists for the ID, the item is unchecked and skipped.
                DataManager.DisplayItemInfo info = GetDisplayItemInfoByItemId((DataManager.DisplayItemId)item.Tag);
                if (info == null)
                {
                    item.Checked = false;
                    continue;
                }
                // The Rating item is matched to the star column's name, the others to the column
                // name from their setting.
                string columnName = (info.itemId == DataManager.DisplayItemId.Rating) ? fileListDataGridView.GetStartImageColumnName() : info.columnName;
                DataGridViewColumn column = fileListDataGridView.Columns[columnName];
                // The item is checked only when the column exists and is visible.
                item.Checked = (column != null) && column.Visible;
            }
        }

        #endregion

        #endregion
    }
}

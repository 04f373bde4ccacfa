/*
 * Handles the main window's Play, Tools and Help menus, decides which Edit menu items are enabled,
 * and moves songs, playlists and artist or album names through the system clipboard under custom
 * named formats. Each copy method builds a DataObject that holds the selected IDs plus a
 * "SOLBETOR_TARGET_ID" entry naming the device the data came from. The paste checks and parse
 * methods read those same format names back. The update-after-delete methods clear or rewrite the
 * clipboard when the device, playlist or songs it points to are removed. Each DropDownOpening
 * handler checks IsSynchronousProcessing first, then sets item states from focus, selection and
 * player state. The library update and options handlers suspend background analysis around their
 * modal dialogs and resume it afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Zalnodor.Common;
using Zalnodor.Controls;
using Zalnodor.DataManager;
using Zalnodor.Music.COM;
using Zalnodor.Music.Database;
using Zalnodor.Music.Player;
using Zalnodor.Music.Types;
using Zalnodor.Properties;
using Zalnodor.Utility;

namespace Zalnodor
{
    public partial class MainFrameForm : Form, IMessageFilter
    {
        #region チェックボックスならこんな書き方でいいかな、な感じ

        /// <summary>
        /// 「Intro Skip Playback」イベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_PlayMenu_IntroSkipPlay_Click(object sender, EventArgs e)
        {
            // Toggles the zap playback button on the player panel. The menu item's own check mark
            // is not changed here; mainMenu_PlayMenu_DropDownOpening copies it from the button
            // each time the Play menu opens.
            if (!this.playerPanel_ButtonZapPlaybackChange.Checked)
            {
                this.playerPanel_ButtonZapPlaybackChange.Checked = true;
            }
            else
            {
                this.playerPanel_ButtonZapPlaybackChange.Checked = false;
            }
        }

        #endregion

        #region 再生メニューのイベントハンドラ

        /// <summary>
        /// 「Next」イベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_PlayMenu_Next_Click(object sender, EventArgs e)
        {
            // Reuses the player panel's forward button handler, so the menu and the button share
            // one code path. The menu item is passed as sender.
            playerPanel_ButtonForward_Click(mainMenu_PlayMenu_Next, EventArgs.Empty);
        }

        /// <summary>
        /// 「Previou」イベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_PlayMenu_Previou_Click(object sender, EventArgs e)
        {
            // Reuses the player panel's backward button handler in the same way, passing the menu
            // item as sender.
            playerPanel_ButtonBackward_Click(mainMenu_PlayMenu_Previous, EventArgs.Empty);
        }

        /// <summary>
        /// 「VolumeUp」イベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_PlayMenu_VolumeUp_Click(object sender, EventArgs e)
        {
            // Raises the volume in steps of 5 and caps it at 100. At 95 or below, 5 is added (95
            // becomes 100). Above 95 the value is set straight to 100 (98 becomes 100, not 103).
            if (this.playerPanel_Volume.NowVolumeValue <= (100 - 5))
            {
                this.playerPanel_Volume.NowVolumeValue += 5;
            }
            else
            {
                this.playerPanel_Volume.NowVolumeValue = 100;
            }
        }

        /// <summary>
        /// 「VolumeDown」イベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_PlayMenu_VolumeDown_Click(object sender, EventArgs e)
        {
            // Lowers the volume in steps of 5 and floors it at 0. Above 5, 5 is subtracted (7
            // becomes 2). At 5 or below the value is set to 0 (3 becomes 0, not -2).
            if (this.playerPanel_Volume.NowVolumeValue > 5)
            {
                this.playerPanel_Volume.NowVolumeValue -= 5;
            }
            else
            {
                this.playerPanel_Volume.NowVolumeValue = 0;
            }
        }

        /// <summary>
        /// 「VolumeMute」クリック時の処理
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_PlayMenu_VolumeMute_Click(object sender, EventArgs e)
        {
            // Flips only the mute flag. NowVolumeValue is left as it is, so unmuting brings back
            // the earlier level.
            this.playerPanel_Volume.VolumeMute = !this.playerPanel_Volume.VolumeMute;
        }

        /// <summary>
        /// 再生メニューが開かれるときのイベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_PlayMenu_DropDownOpening(object sender, EventArgs e)
        {
            // 同期処理中かそうでないかで、不活性状態を判断する
            if (this.IsSynchronousProcessing)
            {
                // During synchronous processing the whole Play menu is disabled and the item
                // states below are not recomputed, so stale texts and checks may show until the
                // next opening.
                PlayMenuEnabledForSynchronousProcessing(false);
                return;
            }
            
            // Enables the menu first, so that UpdatePlaybackButtonEnabled can then narrow it when
            // no transfer target is selected.
            PlayMenuEnabledForSynchronousProcessing(true);
            
            // 転送ターゲットが選択されていない時は選択不可
            UpdatePlaybackButtonEnabled();

            // 再生のメニューを切り替えを行います
            if (PlayState.Playing == _musicPlayer.PlayState || PlayState.ZapPlaying == _musicPlayer.PlayState)
            {
                // Both normal playback and ZapPlaying count as playing here, so the Play item
                // reads as Pause in either mode.
                this.mainMenu_PlayMenu_Play.Text = Resources.String_PlayMenu_Pause;
            }
            else
            {
                this.mainMenu_PlayMenu_Play.Text = Resources.String_PlayMenu_Play;
            }

            // イントロスキップ再生を切り替えます。
            if (this.playerPanel_ButtonZapPlaybackChange.Checked)
            {
                // Copies the zap button's state onto the menu check each time the menu opens. This
                // is how the check follows button clicks made outside the menu.
                this.mainMenu_PlayMenu_IntroSkipPlay.Checked = true;
            }
            else
            {
                this.mainMenu_PlayMenu_IntroSkipPlay.Checked = false;
            }

            // ミュートのメニュー切り替えを行います
            if (this.playerPanel_Volume.VolumeMute)
            {
                // Copies the mute state from the volume control onto the menu check in the same
                // way.
                this.mainMenu_PlayMenu_VolumeMute.Checked = true;
            }
            else
            {
                this.mainMenu_PlayMenu_VolumeMute.Checked = false;
            }
        }

        /// <summary>
        /// Enterキー押下時の再生処理
        /// </summary>
        private void PlaybackByEnterKey()
        {
            // Nothing is played when no row is selected.
            if (this.fileListDataGridView.SelectedRows.Count <= 0)
            {
                return;
            }

            // Starts from the first entry of SelectedRows, whose order need not match display
            // order, then keeps the lowest Index found. Example: with rows 7, 2 and 5 selected,
            // playback starts at row 2, the topmost selected row.
            Int32 keySelectedRowIndex = this.fileListDataGridView.SelectedRows[0].Index;
            foreach (DataGridViewRow row in this.fileListDataGridView.SelectedRows)
            {
                if (keySelectedRowIndex > row.Index)
                {
                    keySelectedRowIndex = row.Index;
                }
            }

            // Playback starts by row index, not by song ID, so the index must still match the
            // grid's current rows.
            this.PlaybackStartByIndex(keySelectedRowIndex);
        }

        #endregion

        #region ツールメニューのイベントハンドラ

        /// <summary>
        /// 「UpdateLibrary」イベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_ToolMenu_UpdateLibrary_Click(object sender, EventArgs e)
        {
            // A sender of type OptionSettingForm means the call arrives while
            // mainMenu_ToolMenu_OptionSetting_Click already holds background analysis suspended.
            // In that case suspend and resume are skipped here, so each suspend is still paired
            // with one resume.
            if (!(sender is OptionSettingForm))
            {
                // ライブラリを監視 サスペンド
                this.BackgroundAnalyzeSuspend();
            }

            // The folders stored in the database are the default. The two event-argument types
            // checked below replace this list.
            IList<String> watchFolders = this._dbMaster.ReadWatchFolders();

            // ドライブのスキャン
            if (e is HDDScan)
            {
                // A drive scan covers only the user's music folder. If the platform reports no
                // music folder (an empty string), the personal documents folder is used instead.
                String path = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                // Replaces the stored watch folders with this single folder.
                watchFolders = new String[] { path };
            }
            else if (e is OptionSettingForm.UpdateLibraryEventArgs)
            {
                // The options dialog passes its own folder list in the event arguments, and that
                // list is used instead of the database list.
                watchFolders = ((OptionSettingForm.UpdateLibraryEventArgs)e).WatchFolders;
            }

            // An empty folder list shows an error instead of opening the import dialog. Background
            // analysis is still resumed at the end.
            if (0 < watchFolders.Count)
            {
                // Copies the folder list into an array of the same length for the dialog's
                // FilePaths.
                String[] pathList = new String[watchFolders.Count];
                int i = 0;
                foreach (String path in watchFolders)
                {
                    pathList[i] = path;
                    ++i;
                }

                // The using block disposes the import dialog only after the imported-file counts
                // below have been read from it.
                using (MusicFileImportForm dialog = new MusicFileImportForm(_dbMaster, false, 0, null, true,
                    Resources.String_FileCheckingTitle, Resources.String_UpdatingFileChecking, Resources.String_UpdatingFileTitle,
                    Resources.String_UpdatedFileNumber))
                {
                    // Applies the file mask from user settings to the dialog before FilePaths is
                    // set and the dialog is shown.
                    dialog.SetImportFileMask(this._userSettingAccesser.LoadFileSettingFileMask());
                    dialog.FilePaths = pathList;
                    try
                    {
                        // ダイアログ表示
                        dialog.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        // Any exception thrown while the dialog runs is logged and then reported
                        // as fatal. The main window then closes, and the return skips the refresh
                        // and resume steps below.
                        WriteExceptionLog("UpdateLibrary", ex);
                        // Builds a two-line message, one resource string per line, for a single
                        // message box.
                        using (StringWriter messageBuffer = new StringWriter())
                        {
                            messageBuffer.WriteLine(Resources.String_Message_SystemIsUnstable);
                            messageBuffer.WriteLine(Resources.String_Message_ApplicationWillBeTerminated);
                            messageBuffer.Flush();
                            MessageBox.Show(messageBuffer.ToString(), this.ProductName,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Closing the main form is the response to any failure inside the import
                        // dialog.
                        this.Close();
                        return;
                    }

                    // 取り込まれたファイルがあるかどうか
                    if (0 < dialog.ImportedFileNumber)
                    {
                        // 表示データを最新にする
                        this._dbMaster.RefreshView();
                        // The database view is refreshed before the screen views so they redraw
                        // from current data. Neither refresh runs when zero files were imported.
                        this.RefreshViewWithoutTargetView();
                    }

                    // Adds the count of files imported without analysis to the background
                    // analyzer's maximum progress value. This happens even when the count is zero
                    // or nothing was imported.
                    int fileNumberWithoutAnalysis = dialog.ImportedFileNumberWithoutAnalysis;
                    this._backgroundAnalyzeModule.AddMaxProgressValue(fileNumberWithoutAnalysis);
                }

                // 画面の右側を更新
                this.UpdatePlayerPanelInfoByPropertySetting();
            }
            else
            {
                // Reached only when the resulting folder list is empty.
                MessageBox.Show(Resources.String_WatchedFolderIsNotSet, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Resumes background analysis, mirroring the suspend check at the start of this
            // handler.
            if (!(sender is OptionSettingForm))
            {
                // ライブラリを監視 レジューム
                this.BackgroundAnalyzeResume();
            }
        }

        /// <summary>
        /// 「OptionSetting」イベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_ToolMenu_OptionSetting_Click(object sender, EventArgs e)
        {
            // ライブラリを監視 サスペンド
            this.BackgroundAnalyzeSuspend();

            // The options dialog receives the library update handler and a crossfade playlist-type
            // callback, so it can run a library update while it is still open.
            using (var optionDialog = new OptionSettingForm(_dbMaster, _userSettingAccesser, this.fileListDataGridView,
                                                            this.mainMenu_ToolMenu_UpdateLibrary_Click,
                                                            this.OptionSettingForm_OnCrossfadePlaylistType))
            {
                // Settings are saved and applied only when the dialog closes with OK. Any other
                // result skips straight to resuming background analysis.
                DialogResult result = optionDialog.ShowDialog();
                if (result.Equals(DialogResult.OK))
                {
                    //************************
                    // SaveProperties
                    //************************
                    this._userSettingAccesser.Save();
                    // ファイルリスト
                    this.UpdateFileListColumVisible();
                    // クロスフェード
                    // プレイリストが選択されていたら、該当のプレイリストを表示中の場合のみ
                    // 再表示を行います。
                    if (optionDialog.CrossfadeSettingChanged)
                    {
                        // The target view is redrawn only when the crossfade settings changed,
                        // using the selected node's text. Nothing happens when no target node is
                        // selected.
                        TreeNode selectTreeNode = this.targetTreeView.SelectedNode;
                        if (selectTreeNode != null)
                        {
                            this.RefreshTargetView(selectTreeNode.Text);
                        }
                    }
                }
            }

            // ライブラリを監視 レジューム
            this.BackgroundAnalyzeResume();
        }

        #endregion

        #region ヘルプメニューのイベントハンドラ

        /// <summary>
        /// 「Help」イベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_HelpMenu_Help_Click(object sender, EventArgs e)
        {
            // The help file is looked up in the folder of the running executable. If the file is
            // missing, an error box is shown instead of starting a process.
            string exeDir = Application.StartupPath;
            string dicFile = Path.Combine(exeDir, Resources.String_HelpFileName);
            if (File.Exists(dicFile))
            {
                // The form's shared process component is reused, with its file name switched to
                // the help file before each start.
                this.executeProcess.StartInfo.FileName = dicFile;
                this.executeProcess.Start();
            }
            else
            {
                MessageBox.Show(Resources.String_HelpFileNotFound, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 「UpdateInfomation」イベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_HelpMenu_UpdateInfomation_Click(object sender, EventArgs e)
        {
            // Opens the update-information address from resources through the same shared process
            // component, without checking whether it exists.
            this.executeProcess.StartInfo.FileName = Resources.String_UpdaInfoZalnodorURL;
            this.executeProcess.Start();
        }

        /// <summary>
        /// バージョン情報ダイアログオープン
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_HelpMenu_Version_Click(object sender, EventArgs e)
        {
            using (VersionForm verInfo = new VersionForm(AssemblyInfoAccesser.ProductName,
                                                         AssemblyInfoAccesser.Version ?? "",
                                                         AssemblyInfoAccesser.Copyright))
            {
                verInfo.ShowDialog();
            }
        }
       
        #endregion
        //======================================================================================

        #region ライブラリツリービュー、ターゲットツリービューの選択状態切り替え

        /// <summary>
        /// ライブラリツリービュー、ターゲットツリービューの選択状態切り替え
        /// </summary>
        /// <param name="state">①：選択状態か？</param>
        private void SetSelectedLibraryView(bool state)
        {
            // ①
            this._selectedLibraryView = state;

            // ②
            this.libraryTreeView.SelectedTreeView = state;
            // The two trees always get opposite flags, so exactly one of them is marked as the
            // selected view.
            this.targetTreeView.SelectedTreeView = (!state); // Not stateはNG

            // ③
            this.libraryTreeView.Invalidate();
            // Both trees are invalidated so that each repaints with its new flag, not only the
            // tree that gained selection.
            this.targetTreeView.Invalidate();
        }

        /// <summary>
        /// ライブラリツリービュー
        /// ターゲットツリービューが選択されているか？
        /// </summary>
        private Boolean IsSelectedLibraryView
        {
            // The backing field is changed only by SetSelectedLibraryView, which keeps it equal to
            // the library tree's SelectedTreeView flag.
            get { return this._selectedLibraryView; }
        }
        #endregion

        #region プレイリスト名編集で指定した名前と同じ名前のプレイリストがすでに存在することを知らせるダイアログを閉じた場合の編集を終了を行うデリゲート、ハンドラ

        /// <summary>
        /// プレイリスト名編集をキャンセルするデリゲート
        /// </summary>
        /// <param name="view">対象のツリービュー</param>
        /// <param name="editNodeText">編集しようとしている文字列</param>
        private delegate void CancelLabelEditHandler(TreeView view, String editNodeText);

        /// <summary>
        /// プレイリスト名編集キャンセルのポスト
        /// </summary>
        /// <param name="view">対象のツリービュー</param>
        /// <param name="editNodeText">編集しようとしている文字列</param>
        private void PostCancelLabelEdit(TreeView view, String editNodeText)
        {
            // BeginInvoke queues CancelLabelEdit to run after the current event handler returns.
            // It does not run inside the label-edit event that found the duplicate name.
            this.BeginInvoke(new CancelLabelEditHandler(this.CancelLabelEdit), new object[] { view, editNodeText });
        }

        /// <summary>
        /// プレイリスト名編集キャンセル
        /// </summary>
        /// <param name="view">対象のツリービュー</param>
        /// <param name="editNodeText">編集しようとしている文字列</param>
        private void CancelLabelEdit(TreeView view, String editNodeText)
        {
            // 再描画を行わず、プレイリストの変更をキャンセル
            view.BeginUpdate();
            // Only top-level nodes are checked for an edit in progress. EndEdit(true) cancels the
            // edit and throws away the typed text.
            foreach (TreeNode node in view.Nodes)
            {
                if (node.IsEditing)
                {
                    node.EndEdit(true);
                }
            }
            // Closes the BeginUpdate above, so the tree repaints once after every edit has been
            // cancelled.
            view.EndUpdate();

            // ツリービューの再表示をします
            this.RefreshTargetView(editNodeText);
        }
        #endregion

        #region クロスフェードの曲での音声のプレビュー用のデリゲート

        /// <summary>
        /// クロスフェードの曲での再生の通知先
        /// </summary>
        private void CrossfadePreviewStartCallback()
        {
            // プレイパネルの再生ボタン、一時停止ボタンを切り替えます。
            if (PlayState.Playing == _musicPlayer.PlayState || PlayState.ZapPlaying == _musicPlayer.PlayState)
            {
                // Calling the play/pause handler while playing (normally or from the highlight)
                // pauses the main player when the crossfade preview starts.
                this.playerPanel_ButtonPlayPause_MouseUp(this, null);
            }
        }

        /// <summary>
        /// クロスフェードの曲での音量変更の通知先
        /// </summary>
        /// <param name="newVolume"></param>
        private void CrossfadePreviewVolumeCallback(int newVolume)
        {
            // The volume bar is set only when the preview's volume differs from the bar's current
            // value.
            if (this.playerPanel_Volume.NowVolumeValue != newVolume)
            {
                // 音量バーの切り替えを行います。
                this.playerPanel_Volume.NowVolumeValue = newVolume;
            }
        }

        /// <summary>
        /// クロスフェードの曲でのミュートモードの切り替えの通知先
        /// </summary>
        /// <param name="newMute"></param>
        private void CrossfadePreviewMuteCallback(Boolean newMute)
        {
            // The mute display is changed only when the preview's mute state differs from the
            // volume control's current state.
            if (this.playerPanel_Volume.VolumeMute != newMute)
            {
                // ミュート表示をします
                this.playerPanel_Volume.VolumeMute = newMute;
            }
        }
        #endregion

        #region クリップボードへのコピー・ペーストに使う内部メソッド

        /// <summary>
        /// 楽曲情報をクリップボードにコピーします
        /// </summary>
        /// <returns></returns>
        private Boolean CopyMusicInfo()
        {
            // Returns false and leaves the clipboard untouched when no row is selected.
            Boolean result = false;

            if (0 < this.fileListDataGridView.SelectedRows.Count)
            {
                // 選択行の楽曲IDを配列に保存します
                List<String> selectedSongIdList = this.fileListDataGridView.GetSelectedRowList();
                // The IDs are stored as a String[] because PaseMusicInfo and the delete update
                // casts read this format back as String[].
                String[] selectedSongIds = new String[selectedSongIdList.Count];
                // Records which device the listed songs belong to. The paste and delete checks
                // later compare against this ID.
                UInt32 nowTargetId = this.fileListDataGridView.NowTargetID;

                int i = 0;
                foreach (String str in selectedSongIdList)
                {
                    selectedSongIds[i] = str;
                    ++i;
                }

                // クリップボードに保存するデータクラスを用意します
                DataObject data = new DataObject();
                // Both formats are written together, since every reader of "KMM_SONG_ID" also
                // requires "SOLBETOR_TARGET_ID" to be present.
                data.SetData("KMM_SONG_ID", selectedSongIds);
                data.SetData("SOLBETOR_TARGET_ID", nowTargetId);

                // クリップボードに格納
                Clipboard.SetDataObject(data);

                // True means the clipboard now holds only this song data, replacing whatever it
                // held before.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// プレイリスト情報をクリップボードにコピーします
        /// </summary>
        /// <returns></returns>
        private Boolean CopyPlaylistInfo()
        {
            // Returns false and leaves the clipboard untouched when no library node is selected.
            Boolean result = false;

            //ライブラリ用
            TreeNode selectedNode = this.libraryTreeView.SelectedNode;
            if (selectedNode != null)
            {
                // キーワード情報を取得
                DragDropKeywordInfo[] keywordInfoList = new DragDropKeywordInfo[1];
                // The node's Tag must hold the keyword ID as a string; the cast throws if it holds
                // any other type.
                keywordInfoList[0].KeywordId = (String)selectedNode.Tag;
                keywordInfoList[0].KeywordName = selectedNode.Text;

                // クリップボードに保存するデータクラスを用意します
                DataObject data = new DataObject();
                // The keyword is stored as a two-element array in the order ID, then name.
                data.SetData("SOLBETOR_LIBRARY_KEYWORD", new String[] { keywordInfoList[0].KeywordId, keywordInfoList[0].KeywordName });
                // Library data is tagged with target ID 0, stored as UInt32 so that the readers'
                // (UInt32) casts succeed.
                data.SetData("SOLBETOR_TARGET_ID", (UInt32)0);

                // クリップボードに格納
                Clipboard.SetDataObject(data, false);

                // Reached only when a library node was selected and its data was placed on the
                // clipboard.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// ターゲットプレイリスト情報をクリップボードにコピーします
        /// </summary>
        /// <returns></returns>
        private Boolean CopyTargetPlaylistInfo()
        {
            Boolean result = false;

            // Returns false and leaves the clipboard untouched when no target node is selected.
            TreeNode selectedNode = this.targetTreeView.SelectedNode;
            if (selectedNode != null)
            {
                DataObject data = new DataObject();
                UInt32 targetId = this._dbMaster.TargetDevice;
                // Tags the data with the currently selected device, not with anything stored on
                // the node.
                data.SetData("SOLBETOR_TARGET_ID", targetId);

                // 全楽曲かどうか
                if (selectedNode.Name == "AllSongs")
                {
                    // For the all-songs node only the presence of this format matters; the value
                    // stored under it is null.
                    data.SetData("SOLBETOR_TARGET_ALLSONG", null);
                }
                else
                {
                    // The playlist is looked up by node text and stored as an ID.
                    // UpdateClipboardPlaylistInfoAfterDeletePlaylist later compares this ID with
                    // the ID of a deleted playlist.
                    String playlistId = this._dbMaster.GetPlaylistID(targetId, selectedNode.Text);
                    data.SetData("SOLBETOR_TARGET_PLAYLIST", playlistId);
                }

                // クリップボードに格納
                Clipboard.SetDataObject(data, false);

                result = true;
            }

            return result;
        }

        /// <summary>
        /// アーティスト/アルバム名情報をクリップボードにコピーします
        /// </summary>
        /// <param name="type">　種類</param>
        /// <param name="targetID">　データ対象のターゲットデバイスのID</param>
        /// <param name="playlistName">　取得対象のプレイリストID</param>
        /// <param name="name">　アーティスト/アルバム名</param>
        /// <returns>　成功したかどうか</returns>
        private Boolean CopyArtistOrAlbumInfo(String type, UInt32 targetID, String playlistName, String[] name)
        {
            // Only the two listed format names are accepted. Any other type returns false before
            // the clipboard is touched.
            if (type != "SOLBETOR_ARTIST_NAME" && type != "SOLBETOR_ALBUM_NAME")
            {
                return false;
            }

            DataObject data = new DataObject();
            // The data object carries the source device and playlist name. The names go into
            // ArtistName or AlbumName depending on the type.
            DragDropDataArtistAlbum ddd = new DragDropDataArtistAlbum(targetID, playlistName);
            if (type == "SOLBETOR_ARTIST_NAME")
            {
                ddd.ArtistName = name;
            }
            else if (type == "SOLBETOR_ALBUM_NAME")
            {
                ddd.AlbumName = name;
            }
            else
            {
                return false;
            }

            // The device ID is stored in its own format, so paste checks can read it without
            // unpacking the custom object.
            data.SetData("SOLBETOR_TARGET_ID", targetID);

            // アーティスト名/アルバム名情報クリップボードに格納
            data.SetData(type, ddd);
            // Stores the custom object under the format name given by type, which is the name
            // IsPasteMenuAvialable checks for.
            Clipboard.SetDataObject(data, false);

            return true;
        }
        /// <summary>
        /// クリップボードの楽曲情報を解析します
        /// </summary>
        /// <param name="targetId">ターゲットに関する情報</param>
        /// <returns>取得できた場合に楽曲IDの配列</returns>
        private String[] PaseMusicInfo(ref UInt32 targetId)
        {
            // Returns null and leaves targetId as the caller set it unless both formats are
            // present.
            String[] result = null;

            IDataObject clip = Clipboard.GetDataObject();

            // 有効フォーマット？
            if (clip.GetDataPresent("KMM_SONG_ID") && clip.GetDataPresent("SOLBETOR_TARGET_ID"))
            {
                // The casts throw if the clipboard holds other types under these format names.
                result = (String[])clip.GetData("KMM_SONG_ID");
                targetId = (UInt32)clip.GetData("SOLBETOR_TARGET_ID");
            }

            return result;
        }

        /// <summary>
        /// クリップボードのプレイリスト情報を解析します
        /// </summary>
        /// <param name="targetId">ターゲットに関する情報</param>
        /// <returns>取得できた場合にプレイリスト情報</returns>
        private String PastePlaylistInfo(ref UInt32 targetId)
        {
            // Returns null and leaves targetId as the caller set it unless both formats are
            // present.
            String result = null;

            IDataObject clip = Clipboard.GetDataObject();

            // 有効フォーマット？
            if (clip.GetDataPresent("KMM_PLAYLIST_INFO") && clip.GetDataPresent("SOLBETOR_TARGET_ID"))
            {
                // The casts throw if the clipboard holds other types under these format names.
                result = (String)clip.GetData("KMM_PLAYLIST_INFO");
                targetId = (UInt32)clip.GetData("SOLBETOR_TARGET_ID");
            }

            return result;
        }

        /// <summary>
        /// プレイリスト情報削除後のクリップボードを更新します
        /// </summary>
        /// <param name="deleteTargetId"></param>
        /// <param name="deletePlaylistId"></param>
        private void UpdateClipboardPlaylistInfoAfterDeletePlaylist(UInt32 deleteTargetId, String deletePlaylistId)
        {
            // プレイリスト情報を含んでいるかどうか
            if (Clipboard.ContainsData("KMM_PLAYLIST_INFO") || Clipboard.ContainsData("SOLBETOR_TARGET_PLAYLIST"))
            {
                // ターゲット情報を含んでいるかどうか
                if (Clipboard.ContainsData("SOLBETOR_TARGET_ID"))
                {
                    // Reached only when the clipboard holds playlist data of either kind together
                    // with a target ID.
                    IDataObject clip = Clipboard.GetDataObject();

                    String playlistId;
                    if (Clipboard.ContainsData("KMM_PLAYLIST_INFO"))
                    {
                        playlistId = (String)clip.GetData("KMM_PLAYLIST_ID");
                    }
                    else
                    {
                        playlistId = (String)clip.GetData("SOLBETOR_TARGET_PLAYLIST");
                    }

                    // The target ID must match as well as the playlist ID, since the same playlist
                    // ID on another device does not refer to the deleted playlist.
                    UInt32 targetId = (UInt32)clip.GetData("SOLBETOR_TARGET_ID");

                    // 元々のクリップボードデータの削除に使った情報と一致するかどうか
                    if (playlistId == deletePlaylistId && targetId == deleteTargetId)
                    {
                        // Clearing removes every clipboard format, not only the playlist entries.
                        Clipboard.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// 楽曲情報削除後のクリップボードを更新します
        /// </summary>
        /// <param name="deleteTargetId"></param>
        /// <param name="deleteSongIds"></param>
        private void UpdateClipboardMusicInfoAfterDeleteMusic(UInt32 deleteTargetId, List<String> deleteSongIds)
        {
            // 楽曲情報を含んでいるかどうか
            if (Clipboard.ContainsData("KMM_SONG_ID") && Clipboard.ContainsData("SOLBETOR_TARGET_ID"))
            {
                // Collects the clipboard song IDs that survive the deletion, keeping their
                // original order.
                List<String> newSongIds = new List<String>();

                IDataObject clip = Clipboard.GetDataObject();
                // Song data copied from another device is left alone even if its IDs match the
                // deleted ones.
                UInt32 targetId = (UInt32)clip.GetData("SOLBETOR_TARGET_ID");

                // 元々のクリップボードデータの削除に使った情報と一致するかどうか
                if (targetId == deleteTargetId)
                {
                    String[] clipSongIds = (String[])clip.GetData("KMM_SONG_ID");

                    // クリップボードから削除する対象の楽曲なら除去対象から除いて新しい配列に格納する
                    if (clipSongIds != null)
                    {
                        // Keeps each clipboard ID that is not in the deleted list. Example:
                        // clipboard holds A, B, C and B is deleted, so A and C remain.
                        foreach (String clipId in clipSongIds)
                        {
                            if (!deleteSongIds.Contains(clipId))
                            {
                                newSongIds.Add(clipId);
                            }
                        }
                    }

                    // クリップボードから削除する対象の楽曲を1曲以上削除してあれば
                    // 楽曲情報をいったんクリアしてから、新しい楽曲情報を追加します
                    if (newSongIds.Count != clipSongIds.Length)
                    {
                        // The clipboard is rebuilt only when at least one ID was removed. In the
                        // example it is cleared and then refilled with A and C. If every song was
                        // deleted it stays empty.
                        Clipboard.Clear();

                        if (newSongIds.Count > 0)
                        {
                            // The rewritten data keeps the original target ID, so the remaining
                            // songs still point to the same device.
                            DataObject data = new DataObject();
                            String[] data2 = newSongIds.ToArray();
                            data.SetData("KMM_SONG_ID", data2);
                            data.SetData("SOLBETOR_TARGET_ID", targetId);
                            Clipboard.SetDataObject(data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ターゲットデバイス削除後のクリップボードを更新します
        /// </summary>
        /// <param name="deleteTargetId"></param>
        private void UpdateClipboardTargetInfoAfterDeleteTarget(UInt32 deleteTargetId)
        {
            // ターゲット情報を含んでいるかどうか
            if (Clipboard.ContainsData("SOLBETOR_TARGET_ID"))
            {
                IDataObject clip = Clipboard.GetDataObject();
                // Any clipboard content tagged with this device is affected, whether it holds
                // songs, a playlist or artist or album names.
                UInt32 targetId = (UInt32)clip.GetData("SOLBETOR_TARGET_ID");

                // ターゲット情報が一致するかどうか
                if (targetId == deleteTargetId)
                {
                    // Clears the whole clipboard, since every entry on it came from the deleted
                    // device.
                    Clipboard.Clear();
                }
            }
        }

        /// <summary>
        /// 楽曲情報のペーストが可能かどうか
        /// </summary>
        /// <param name="srcTargetId"></param>
        /// <returns></returns>
        private Boolean IsMusicInfoClipboardAvailable(ref UInt32 srcTargetId)
        {
            Boolean result = false;
            // Resets the out value first, so callers always see 0 whenever the result is false.
            srcTargetId = 0;

            IDataObject clip = Clipboard.GetDataObject();

            // 有効フォーマット？
            if (clip.GetDataPresent("KMM_SONG_ID") && clip.GetDataPresent("SOLBETOR_TARGET_ID"))
            {
                // The cast throws if "SOLBETOR_TARGET_ID" holds a value that is not a UInt32.
                srcTargetId = (UInt32)clip.GetData("SOLBETOR_TARGET_ID");
                result = true;
            }

            // True only when both the song IDs and the target ID are on the clipboard.
            return result;
        }

        /// <summary>
        /// プレイリスト情報のペーストが可能かどうか
        /// </summary>
        /// <param name="srcTargetId"></param>
        /// <returns></returns>
        private Boolean IsPlaylistInfoClipboardAvailable(ref UInt32 srcTargetId)
        {
            Boolean result = false;
            // Resets the out value to 0 before the clipboard is checked.
            srcTargetId = 0;

            IDataObject clip = Clipboard.GetDataObject();

            // 有効フォーマット？
            if (clip.GetDataPresent("KMM_PLAYLIST_INFO"))
            {
                // Availability depends only on the presence of the "KMM_PLAYLIST_INFO" format, not
                // on its contents.
                result = true;
            }

            return result;
        }

        #endregion

        #region コピー・ペースト用メソッド

        /// <summary>
        /// コピーメニューが使用可能かどうかの判定
        /// </summary>
        private Boolean IsCopyMenuAvialable
        {
            get
            {
                // ファイルリスト
                if (this.fileListDataGridView.Focused)
                {
                    // In the file list, any selected row is enough to allow Copy.
                    if (0 < this.fileListDataGridView.SelectedRows.Count)
                    {
                        return true;
                    }
                }
                // ライブラリツリービュー
                else if (this.libraryTreeView.Focused)
                {
                    TreeNode selectedNode = this.libraryTreeView.SelectedNode;
                    // In the library tree, Copy needs a selected node that is a playlist node.
                    if (selectedNode != null && this.libraryTreeView.IsPlaylistNode(selectedNode))
                    {
                        return true;
                    }
                }
                // ターゲットプレイリストツリービュー
                else if (this.targetTreeView.Focused)
                {
                    TreeNode selectedNode = this.targetTreeView.SelectedNode;
                    if (selectedNode != null && this.libraryTreeView.IsPlaylistNode(selectedNode))
                    {
                        return true;
                    }
                }
                // プレイリスト作成画面でコピーできるもの
                else if (this.artistListBox.Focused || this.albumListBox.Focused)
                {
                    ListBox targetListBox = (this.artistListBox.Focused ? this.artistListBox : this.albumListBox);
                    // Only SelectedIndex 1 or above enables Copy. Index 0 gives false here, and so
                    // does -1 for no selection.
                    if (0 < targetListBox.SelectedIndex)
                    {
                        return true;
                    }
                }

                // Reached when no checked control has focus or when the focused control fails its
                // selection check.
                return false;
            }
        }

        /// <summary>
        /// ペーストメニューが使用可能かどうかの判定
        /// </summary>
        private Boolean IsPasteMenuAvialable
        {
            get
            {
                try
                {
                    // ターゲットプレイリストツリービュー、ファイルリスト以外には対応しない
                    if (!this.targetTreeView.Focused && !this.fileListDataGridView.Focused)
                    {
                        return false;
                    }

                    // With a device selected, the destination is that device and its playlist.
                    // Without one, the ID is 0, so the check below returns false before the
                    // clipboard is read.
                    UInt32 targetId = this._dbMaster.IsTargetSelected ? this._dbMaster.TargetDevice : 0;
                    String playlistName = this._dbMaster.IsTargetSelected ? this._dbMaster.TargetPlaylistName : this._dbMaster.PlaylistName;

                    // 未選択状態なら有効にしない
                    if (targetId == 0)
                    {
                        return false;
                    }

                    // Mono returns null for an empty clipboard, where Windows returns an empty data object.
                    IDataObject clip = Clipboard.GetDataObject() ?? new DataObject();

                    // 有効フォーマット？
                    if (!clip.GetDataPresent("SOLBETOR_TARGET_ID"))
                    {
                        // Without a target ID the content is treated as foreign and Paste stays
                        // off.
                        return false;
                    }

                    // The cast throws if another program put a different type under this format
                    // name. The catch below then turns that into false.
                    UInt32 clipTargetId = (UInt32)clip.GetData("SOLBETOR_TARGET_ID");

                    // 楽曲情報
                    if (clip.GetDataPresent("KMM_SONG_ID") || clip.GetDataPresent("SOLBETOR_ARTIST_NAME") || clip.GetDataPresent("SOLBETOR_ALBUM_NAME"))
                    {
                        // 追加先は非表示状態なら無効
                        if (playlistName == String.Empty)
                        {
                            // ターゲットは同じなら無効
                            if (clipTargetId == targetId)
                            {
                                // With no playlist shown, songs or names copied from the same
                                // device are rejected. From a different device they fall through
                                // to true.
                                return false;
                            }
                        }
                        else
                        {
                            PlaylistTypeInfo playlistTypeInfo = this.GetTargetPlaylistType(targetId, playlistName);
                            // Live-updating dynamic playlists reject pasted songs, artist names
                            // and album names.
                            if (playlistTypeInfo.PlaylistTypes == PlaylistTypes.Dynamic
                                && playlistTypeInfo.PlaylistSubTypes == PlaylistSubTypes.WithLiveUpdate)
                            {
                                // 自動プレイリストには表示中の場合は無効
                                return false;
                            }
                        }

                        return true;
                    }

                    // プレイリスト情報（ライブラリ）
                    if (clip.GetDataPresent("SOLBETOR_LIBRARY_KEYWORD"))
                    {
                        // Library playlists are pasteable once the device and target ID checks
                        // above have passed.
                        return true;
                    }

                    // プレイリスト情報（他のターゲット）
                    if (clipTargetId != targetId && clip.GetDataPresent("SOLBETOR_TARGET_PLAYLIST"))
                    {
                        // A playlist from another device is resolved from its stored ID back to a
                        // name, so its playlist type can be read.
                        String srcPlaylistName = this._dbMaster.GetPlaylistName(clipTargetId, clip.GetData("SOLBETOR_TARGET_PLAYLIST").ToString());
                        PlaylistTypeInfo srcPlaylistTypeInfo = this.GetTargetPlaylistType(clipTargetId, srcPlaylistName);
                        if (srcPlaylistTypeInfo.PlaylistSubTypes == PlaylistSubTypes.Crossfade)
                        {
                            // クロスフェードに対応した機種かどうか
                            ITargetDevice targetDevice = this._dbMaster.TargetDevices[this._dbMaster.TargetDevice];
                            TargetExtendInfo extendInfo = GetTargetExtendInfo(targetDevice);
                            // Crossfade playlists are pasteable only when the currently selected
                            // device's model supports crossfade.
                            return CrossfadeUtility.IsAvailableModel(extendInfo.ModelName, extendInfo.ModelType);
                        }

                        return true;
                    }
                }
                catch (Exception e)
                {
                    // Any exception is logged and treated as not pasteable, so a bad clipboard
                    // disables Paste instead of breaking the menu.
                    ExceptionLog.Write(e, "catch and continue, on IsPasteMenuAvialable");
                }

                // Also reached for a playlist from the same device and for content with none of
                // the recognized formats.
                return false;
            }
        }

        /// <summary>
        /// 削除メニューが使用可能かどうかの判定
        /// </summary>
        private Boolean IsDeleteMenuAvialable
        {
            get
            {
                // ファイルリストで選択状態か？
                if (this.fileListDataGridView.Focused)
                {
                    // In the file list, Delete follows IsFileDeleteMenuAvailable.
                    if (this.IsFileDeleteMenuAvailable())
                    {
                        return true;
                    }
                }
                // ライブラリールツリービューで選択状態か？
                else if (this.libraryTreeView.Focused)
                {
                    TreeNode selectedNode = this.libraryTreeView.SelectedNode;
                    // In the library tree, Delete needs a selected playlist node, the same rule as
                    // Copy.
                    if (selectedNode != null && this.libraryTreeView.IsPlaylistNode(selectedNode))
                    {
                        return true;
                    }
                }
                // ターゲットツリービューで選択状態か？
                else if (this.targetTreeView.Focused && this.targetTreeView.SelectedNode != null)
                {
                    // In the target tree, any selected node allows Delete.
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// プロパティメニューが使用可能かどうかの判定
        /// </summary>
        public Boolean IsPropertyMenuAvailable
        {
            get
            {
                // ライブラリツリービュー
                if (this.libraryTreeView.Focused)
                {
                    // Properties is never offered while the library tree has focus.
                    return false;
                }
                // ターゲットプレイリストツリービュー
                else if (this.targetTreeView.Focused)
                {
                    // Only a node index above 0 qualifies. Index 0, and any negative index, gives
                    // false.
                    return (0 < this.targetTreeView.SelectedNodeIndex);
                }
                // ファイルリスト
                else
                {
                    // Any focus other than the two trees falls through to this branch, even when
                    // the file list itself does not have focus.
                    if (0 < this.fileListDataGridView.SelectedRows.Count)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 全て選択メニューが使用可能かどうかの判定
        /// </summary>
        private Boolean IsSelectAllMenuAvailable
        {
            get
            {
                // ファイルリストで選択状態か？
                if (this.fileListDataGridView.Focused)
                {
                    //　データが0件の場合
                    Int32 count = this.fileListDataGridView.Rows.Count;
                    // An empty file list disables Select All while the list has focus.
                    if (count.Equals(0))
                    {
                        return false;
                    }
                }
                // ライブラリールツリービューで選択状態か？
                else if (this.libraryTreeView.Focused)
                {
                    // 表示中のプレイリストに楽曲情報が一つもなければ無効にしといたほうがよさげ
                    if (this.fileListDataGridView.Rows.Count.Equals(0))
                    {
                        // With the library tree focused, Select All also depends on the file list
                        // having at least one row.
                        return false;
                    }
                }

                // Every other focus, including the target tree, leaves Select All enabled.
                return true;
            }
        }

        /// <summary>
        /// 編集メニューが開かれるときのイベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_EditMenu_DropDownOpening(object sender, EventArgs e)
        {
            // 同期処理中かそうでないかで、不活性状態を判断する
            if (this.IsSynchronousProcessing)
            {
                // During synchronous processing the whole Edit menu is disabled and none of the
                // item checks run.
                EditMenuEnabledForSynchronousProcessing(false);
                return;
            }

            EditMenuEnabledForSynchronousProcessing(false);

            // コピー
            if (IsCopyMenuAvialable)
            {
                // Each item is set from its property every time the menu opens.
                // IsPasteMenuAvialable reads the clipboard on each opening.
                this.mainMenu_EditMenu_Copy.Enabled = true;
            }
            else
            {
                this.mainMenu_EditMenu_Copy.Enabled = false;
            }

            // ペースト
            if (IsPasteMenuAvialable)
            {
                this.mainMenu_EditMenu_Paste.Enabled = true;
            }
            else
            {
                this.mainMenu_EditMenu_Paste.Enabled = false;
            }

            // 削除
            if (IsDeleteMenuAvialable)
            {
                this.mainMenu_EditMenu_Delete.Enabled = true;
            }
            else
            {
                this.mainMenu_EditMenu_Delete.Enabled = false;
            }

            // 全て選択
            if (IsSelectAllMenuAvailable)
            {
                this.mainMenu_EditMenu_SelectAll.Enabled = true;
            }
            else
            {
                this.mainMenu_EditMenu_SelectAll.Enabled = false;
            }
        }
        #endregion

        #region ツールメニューが開かれるときのイベントハンドラ

        /// <summary>
        /// ツールメニューが開かれるときのイベントハンドラ
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void mainMenu_ToolMenu_DropDownOpening(object sender, EventArgs e)
        {
            // 同期処理中かそうでないかで、不活性状態を判断する
            if (this.IsSynchronousProcessing)
            {
                // During synchronous processing every Tool menu item is disabled.
                ToolMenuEnabledForSynchronousProcessing(false);
                return;
            }

            // Outside synchronous processing all Tool menu items are enabled again, with no
            // per-item checks.
            ToolMenuEnabledForSynchronousProcessing(true);
        }

        #endregion

        #region プレイリストに楽曲を登録するメソッド

        /// <summary>
        /// プレイリストに楽曲を登録します
        /// </summary>
        /// <param name="targetId">　ターゲットID</param>
        /// <param name="playlistName">　プレイリスト名</param>
        /// <param name="addSongIds">　追加したい楽曲の楽曲IDの配列</param>
        /// <returns></returns>
        private Boolean SetSongToPlaylist(UInt32 targetId, String playlistName, String[] addSongIds)
        {
            Boolean result = false;
            // An empty playlist name or a null ID array returns false before anything is read or
            // added.
            if (string.IsNullOrEmpty(playlistName) || addSongIds == null)
            {
                return false;
            }
            
            result = false;

            // ターゲットIDが0の場合
            if (targetId.Equals(0))
            {
                Boolean isOverSongNumber = false;
                List<String> newSongIds = new List<String>();
                // Counts the playlist's current songs, so that the combined total can be checked
                // against the allowed limit.
                int paseSongCount = this._dbMaster.ReadPlaylistSong(targetId, playlistName).Count;

                // 追加できる楽曲数が最大数に達しているかどうか
                if(paseSongCount >= PlaylistDefines.MaxPlaylistSongAllowLimit)
                {
                    // A playlist already at the limit gets no songs at all, and the error message
                    // below is shown.
                    isOverSongNumber = true;
                }
                else
                {
                    // 現在の預かり中の楽曲数に追加する楽曲数を足して
                    // 足して楽曲の最大数を上回っていたら除く
                    foreach(String addId in addSongIds)
                    {
                        // Adds IDs in order until the limit is reached. Example: with limit L, L-2
                        // songs already present and 5 offered, the first 2 are added and the loop
                        // stops and sets the flag.
                        if(paseSongCount + newSongIds.Count < PlaylistDefines.MaxPlaylistSongAllowLimit)
                        {
                            newSongIds.Add(addId);
                        }
                        else
                        {
                            isOverSongNumber = true;
                            break;
                        }
                    }
                }

                // プレイリストに楽曲を追加します
                if (0 < newSongIds.Count)
                {
                    // The songs are added from the same device they are placed on, so targetId is
                    // passed as both destination and source.
                    this._dbMaster.AddPlaylistSongs(targetId, playlistName, targetId, newSongIds, null);

                    // 空き容量を再取得して、再描画
                    this.UpdateTargetFreeSpace();
                }

                // 楽曲数の最大を超えていた時はメッセージを表示
                if (isOverSongNumber)
                {
                    // The error is shown after any partial add has already been written. Songs
                    // that fit stay in the playlist.
                    MessageBox.Show(Resources.String_SongInPlaylistExeedAllowLimit, this.ProductName, 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            
            return result;
        }
        #endregion
    }
}

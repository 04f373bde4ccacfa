/*
 * Connects the main window's player panel, playlist import and file-list navigation to the music
 * player and the database. The designer event handlers pass every event on to a like-named handler
 * method. The player's state, position and stop events drive the play/pause button, its tooltip,
 * the row status icon and the time bar, and reaching the end of a track moves on to the next one.
 * Time-bar and context-menu handlers change the jump point (ZapTime) or the intro-skip length
 * (ZapPlayTime) in a fixed order: first PlayerPanelInfo, then the player, then the database.
 * PlayerPanelInfo is the shared record of the loaded song that the other methods read.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Data;

using Zalnodor.Win32;
using Zalnodor.Utility;
using Microsoft.Win32;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;
using Zalnodor.Music.Database.DAP;
using Zalnodor.Controls;
using Zalnodor.Music.Database;
using Zalnodor.Properties;
using Zalnodor.Music.COM;
using Zalnodor.Music.Player;
using Zalnodor.DataManager;

namespace Zalnodor
{
    /// <summary>
    /// メイン画面ウィンドウ
    /// </summary>
    public partial class MainFrameForm : Form, IMessageFilter
    {
        #region Designer event handlers

        /// <summary>
        /// Each handler in this region passes sender and arguments on unchanged to its matching
        /// handler method, so change behaviour in those methods rather than here.
        /// </summary>
        private void libraryTreeView_DragDrop(object sender, DragEventArgs e)
        {
            LibraryTreeView_DragDrop_EventHandler(sender, e);
        }

        private void libraryTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            LibraryTreeView_AfterSelect_EventHandler(sender, e);
        }

        private void libraryTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            LibraryTreeView_MouseMove_EventHandler(sender, e);
        }

        private void libraryTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            LibraryTreeView_MouseDown_EventHandler(sender, e);
        }

        private void libraryTreeView_DragEnter(object sender, DragEventArgs e)
        {
            LibraryTreeView_DragEnter_EventHandler(sender, e);
        }

        private void libraryTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            LibraryTreeView_ItemDrag_EventHandler(sender, e);
        }

        private void libraryTreeView_DragOver(object sender, DragEventArgs e)
        {
            LibraryTreeView_DragOver_EventHandler(sender, e);
        }

        private void targetTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            TargetTreeView_MouseClick_EventHandler(sender, e);
        }

        private void targetTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            TargetTreeView_AfterLabelEdit_EventHandler(sender, e);
        }

        private void targetTreeView_Enter(object sender, EventArgs e)
        {
            TargetTreeView_Enter_EventHandler(sender, e);
        }

        private void targetTreeView_DragDrop(object sender, DragEventArgs e)
        {
            TargetTreeView_DragDrop_EventHandler(sender, e);
        }

        private void targetTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TargetTreeView_AfterSelect_EventHandler(sender, e);
        }

        private void targetTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            TargetTreeView_MouseDown_EventHandler(sender, e);
        }

        private void targetTreeView_DragEnter(object sender, DragEventArgs e)
        {
            TargetTreeView_DragEnter_EventHandler(sender, e);
        }

        private void targetTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            TargetTreeView_BeforeLabelEdit_EventHandler(sender, e);
        }

        private void targetTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            TargetTreeView_KeyDown_EventHandler(sender, e);
        }

        private void targetTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TargetTreeView_ItemDrag_EventHandler(sender, e);
        }

        private void targetTreeView_DragOver(object sender, DragEventArgs e)
        {
            TargetTreeView_DragOver_EventHandler(sender, e);
        }

        private void fileListContext_Favarite_Click(object sender, EventArgs e)
        {
            FileListContext_Favarite_Click_EventHandler(sender, e);
        }

        private void syncExcuteButton_Click(object sender, EventArgs e)
        {
            SyncExcuteButton_Click_EventHandler(sender, e);
        }

        private void playerPanel_ButtonForward_Click(object sender, EventArgs e)
        {
            PlayerPanel_ButtonForward_Click_EventHandler(sender, e);
        }

        private void playerPanel_ButtonBackward_Click(object sender, EventArgs e)
        {
            PlayerPanel_ButtonBackward_Click_EventHandler(sender, e);
        }

        private void playerPanel_ButtonPlayPause_MouseUp(object sender, MouseEventArgs e)
        {
            PlayerPanel_ButtonPlayPause_MouseUp_EventHandler(sender, e);
        }

        private void searchBar_SelectItemList_MouseDown(object sender, MouseEventArgs e)
        {
            SearchBar_SelectItemList_MouseDown_EventHandler(sender, e);
        }

        private void searchBar_SearchText_TextChanged(object sender, EventArgs e)
        {
            SearchBar_SearchText_TextChanged_EventHandler(sender, e);
        }

        /// <summary>
        /// Goes to BbuttonShowSong_Click_EventHandler below, which reveals the loaded song in the
        /// trees and the file list.
        /// </summary>
        private void buttonShowSong_Click(object sender, EventArgs e)
        {
            BbuttonShowSong_Click_EventHandler(sender, e);
        }

        private void playerPanel_Volume_OnVolumeChanged(object sender, VolumeChangedEvent volumeChanged)
        {
            PlayerPanel_Volume_OnVolumeChanged_EventHandler(sender, volumeChanged);
        }

        private void playerPanel_Volume_MuteChanged(object sender, VolumeMuteEventArgs e)
        {
            PlayerPanel_Volume_MuteChanged_EventHandler(sender, e);
        }

        private void playerPanel_TimeBar_OnChangedClimaxPlaybackTime(object sender, ChangedClimaxPlaybackTimeEventArgs e)
        {
            PlayerPanel_TimeBar_OnChangedClimaxPlaybackTime_EventHandler(sender, e);
        }

        private void playerPanel_TimeBar_OnClimaxArrowButtonHovered(object sender, ClimaxPositionGaugeHoverEventArgs e)
        {
            PlayerPanel_TimeBar_OnClimaxArrowButtonHovered_EventHandler(sender, e);
        }

        private void playerPanel_TimeBar_OnChangedClimaxTime(object sender, ChangedClimaxTimeEventArgs e)
        {
            PlayerPanel_TimeBar_OnChangedClimaxTime_EventHandler(sender, e);
        }

        private void playerPanel_TimeBar_OnDragTimeBarChanged(object sender, DragTimeBarEventArgs e)
        {
            PlayerPanel_TimeBar_OnDragTimeBarChanged_EventHandler(sender, e);
        }

        private void playerPanel_AlbumArt_DragDrop(object sender, DragEventArgs e)
        {
            PlayerPanel_AlbumArt_DragDrop_EventHandler(sender, e);
        }

        private void playerPanel_AlbumArt_DragEnter(object sender, DragEventArgs e)
        {
            PlayerPanel_AlbumArt_DragEnter_EventHandler(sender, e);
        }

        private void playerPanel_AlbumArt_AlbumArtChange(object sender, EventArgs e)
        {
            PlayerPanel_AlbumArt__AlbumArtChange_EventHandler(sender, e);
        }

        private void playerPanel_ButtonZapPlaybackChange_CheckedChange(object sender, EventArgs e)
        {
            playerPanel_ButtonZapPlaybackChange_CheckedChange_EventHandler(sender, e);
        }

        private void searchBar_DeleteButton_Click(object sender, EventArgs e)
        {
            SearchBar_DeleteButton_Click_EventHandler(sender, e);
        }

        private void fileListDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            FileListDataGridView_CellDoubleClick_EventHandler(sender, e);
        }

        private void fileListDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            FileListDataGridView_CellMouseDown_EventHandler(sender, e);
        }

        private void fileListDataGridView_DragOver(object sender, DragEventArgs e)
        {
            FileListDataGridView_DragOver_EventHandler(sender, e);
        }

        private void fileListDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            FileListDataGridView_CellFormatting_EventHandler(sender, e);
        }

        private void fileListDataGridView_DragEnter(object sender, DragEventArgs e)
        {
            FileListDataGridView_DragEnter_EventHandler(sender, e);
        }

        private void fileListDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            FileListDataGridView_KeyDown_EventHadler(sender, e);
        }

        private void fileListDataGridView_OnColumnSorted(object sender, EventArgs e)
        {
            FileListDataGridView_OnColumnSorted_EventHandler(sender, e);
        }

        private void fileListDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            FileListDataGridView_SelectionChanged_EventHandler(sender, e);
        }

        private void fileListDataGridView_DragDrop(object sender, DragEventArgs e)
        {
            FileListDataGridView_DragDrop_EventHandler(sender, e);
        }

        private void ixdavoTargetSelector_DragOver(object sender, DragEventArgs e)
        {
            TargetSelector_DragOver_EventHandler(sender, e);
        }

        private void ixdavoTargetSelector_DragDrop(object sender, DragEventArgs e)
        {
            TargetSelector_DragDrop_EventHandler(sender, e);
        }

        private void buttonBackAnalysisSetting_Click(object sender, EventArgs e)
        {
            ButtonBackAnalysisSetting_Click_EventHandler(sender, e);
        }

        private void contextMenuBackAnalysis_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuBackAnalysis_Opening_EventHandler(sender, e);
        }

        private void contextMenuBackAnalysis_Click(object sender, EventArgs e)
        {
            ContextMenuBackAnalysis_Click_EventHandler(sender, e);
        }

        #endregion

        /// <summary>
        /// 表示更新後、再生中の曲がリストから無くなっていればプレイヤーパネルをクリアする
        /// </summary>
        private void StopPlaybackAfterRefreshView()
        {
            // Does nothing unless the player panel holds a song, so a refresh with nothing loaded
            // never touches the database view.
            if (PlayerPanelInfo.IsReady)
            {
                bool isRemoved = false;
                // Both type locals start at None and pick the lookup branch below, so their values
                // decide whether the match uses SONG_ID alone or SONG_ID plus LISTSONG_ID.
                PlaylistTypes playlistType = PlaylistTypes.None;
                PlaylistSubTypes playlistSubType = PlaylistSubTypes.None;
                // Stays empty when the panel has no playlist name, and the view is then built for
                // the target with an empty playlist name.
                string playlistName = string.Empty;

                if (!string.IsNullOrEmpty(PlayerPanelInfo.PlaylistName))
                {
                    playlistName = PlayerPanelInfo.PlaylistName;
                    // A TargetID of 0 skips the playlist-type check, so a library song (TargetID
                    // 0, which the show-song handler treats as the library) always goes on to the
                    // view lookup.
                    if (PlayerPanelInfo.TargetID != 0)
                    {
                        PlaylistTypeInfo info = GetTargetPlaylistType(PlayerPanelInfo.TargetID, playlistName);
                        // A type of 0 from the lookup counts as the playlist no longer being valid
                        // on the target, so the panel is cleared at once and no view is built.
                        if (info.PlaylistTypes == 0)
                        {
                            ClearPlayerPanelInfo();
                            UpdatePlaybackButtonEnabled();
                            return;
                        }
                    }
                }

                // The view is disposed by the using block; the two null arrays give no extra
                // column filters, so the view holds every row of that target and playlist.
                using (DataView view = ((IMasterDatabaseBase)_dbMaster).CreateCustomFilteredView(PlayerPanelInfo.TargetID, playlistName, (string[])null, (string[])null))
                {
                    if (playlistType == PlaylistTypes.Static)
                    {
                        // DataView.Find needs Sort to name the key columns, and the object array
                        // must follow the same order, SONG_ID and then LISTSONG_ID. This matches
                        // the exact list entry instead of any row holding the song.
                        view.Sort = string.Format("{0},{1}", "SONG_ID", "LISTSONG_ID");
                        int index = view.Find(new object[] { PlayerPanelInfo.SongID, PlayerPanelInfo.ListSongId });
                        // Find returns -1 when no row matches the key, which is why a negative
                        // index marks the song as removed.
                        if (index < 0)
                        {
                            isRemoved = true;
                        }
                    }
                    else if (playlistType == PlaylistTypes.Dynamic)
                    {
                        if (playlistSubType == PlaylistSubTypes.WithLiveUpdate)
                        {
                            // With live update only the song itself must still be present, so
                            // SONG_ID alone is the key.
                            view.Sort = "SONG_ID";
                            int index = view.Find(PlayerPanelInfo.SongID);
                            if (index < 0)
                            {
                                isRemoved = true;
                            }
                        }
                        else
                        {
                            // A dynamic list without live update keeps its entries, so the exact
                            // list entry is checked, as for static lists.
                            view.Sort = string.Format("{0},{1}", "SONG_ID", "LISTSONG_ID");
                            int index = view.Find(new object[] { PlayerPanelInfo.SongID, PlayerPanelInfo.ListSongId });
                            if (index < 0)
                            {
                                isRemoved = true;
                            }
                        }
                    }
                    else
                    {
                        // Any other type, None included, matches on SONG_ID alone, so one row
                        // holding the song is enough to keep the panel.
                        view.Sort = "SONG_ID";
                        int index = view.Find(PlayerPanelInfo.SongID);
                        if (index < 0)
                        {
                            isRemoved = true;
                        }
                    }

                    // The panel is cleared first so that UpdatePlaybackButtonEnabled sees the
                    // emptied state when it sets the buttons.
                    if (isRemoved)
                    {
                        ClearPlayerPanelInfo();
                        UpdatePlaybackButtonEnabled();
                    }
                }
            }
        }

        private void ImportPlaylist(uint targetId, string playlistPath)
        {
            // A target id of 0 or an empty path returns at once, before any playlist is created or
            // background analysis is suspended.
            if (targetId == 0 || string.IsNullOrEmpty(playlistPath)) return;

            // Runs after a queued drop (see AsyncImportPlaylist), so the window is activated
            // before the creation step shows any UI.
            if (Form.ActiveForm != this)
            {
                this.Activate();
            }

            // プレイリストの作成
            BackgroundAnalyzeSuspend();
            // Background analysis was suspended just above and is resumed at the end of the method
            // on every path. An empty status means no playlist was created and nothing is read; a
            // non-empty status names the new playlist for the import and the refresh.
            String status = this.CreateNewPlaylist(targetId, TreeViewPlaylistIcon.PlaylistNormal, Path.GetFileNameWithoutExtension(playlistPath));

            if (!String.IsNullOrEmpty(status))
            {
                // Encoding.Default is the system code page on .NET Framework. Because the reader
                // is created with BOM detection on, a byte order mark in the file overrides either
                // choice.
                Encoding encoding = Encoding.Default;
                // UTF-8 の場合の対応
                String extension = Path.GetExtension(playlistPath);
                // ToLower makes the check case-insensitive, so "LIST.M3U8" is also read as UTF-8.
                if (!String.IsNullOrEmpty(extension) && extension.ToLower() == ".m3u8")
                {
                    encoding = Encoding.UTF8;
                }
                string line;
                System.Collections.Generic.List<string> targetFiles = new System.Collections.Generic.List<string>();

                try
                {
                    // プレイリストファイルを開で、パース
                    using (StreamReader sr = new StreamReader(playlistPath, encoding, true))
                    {
                        // Reads line by line, so blank lines are skipped and each remaining line
                        // is one candidate entry.
                        while (!sr.EndOfStream)
                        {
                            line = sr.ReadLine();
                            if (!String.IsNullOrEmpty(line))
                            {
                                // One NUL character anywhere counts as a non-text file: every path
                                // gathered so far is dropped and reading stops, so nothing is
                                // imported.
                                if (!line.Contains("\0"))
                                {
                                    // Lines starting with '#' are M3U directives such as #EXTM3U
                                    // or #EXTINF and are not paths.
                                    if (!line.StartsWith("#"))
                                    {
                                        try
                                        {
                                            // The trailing separator makes Uri treat the playlist
                                            // folder as the base. Without it the folder's last
                                            // segment would be replaced. Example: base "C:\Music\"
                                            // with line "sub\a.mp3" gives C:\Music\sub\a.mp3,
                                            // while an absolute line "D:\x.mp3" ignores the base.
                                            string relUriBase = Path.GetDirectoryName(playlistPath) + Path.DirectorySeparatorChar;
                                            Uri baseUri = new Uri(relUriBase);
                                            Uri resultUri = new Uri(baseUri, line);
                                            // LocalPath turns the file URI back into an unescaped
                                            // Windows path for the importer.
                                            string targetPath = resultUri.LocalPath;
                                            // An entry that cannot be parsed as a URI throws
                                            // before this Add, and the empty catch skips only that
                                            // entry.
                                            targetFiles.Add(targetPath);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    targetFiles.Clear();
                                    break;
                                }
                            }
                        }
                    }

                    // An empty list, from a playlist with no usable entries or from the NUL abort,
                    // skips the import, but the playlist created above stays.
                    if (targetFiles.Count > 0)
                    {
                        string[] targetPaths = targetFiles.ToArray();

                        // Files are imported into the new playlist, named by status, on the given
                        // target.
                        this.FileImportExecute(targetPaths, false, targetId, status);
                    }
                }
                catch
                {
                }
                finally
                {
                    // Runs even when reading or importing throws, so the newly created playlist
                    // always shows in the target view.
                    this.RefreshTargetView(status);
                }
            }
            BackgroundAnalyzeResume();
        }

        private delegate void AsyncImportPlaylistDelegate(uint targetId, string playlistPath);
        private void AsyncImportPlaylist(uint targetId, string playlistPath)
        {
            // BeginInvoke queues the import on the UI thread and returns at once, so the caller,
            // such as a drop handler, finishes before the file is read.
            this.BeginInvoke(new AsyncImportPlaylistDelegate(this.ImportPlaylist), targetId, playlistPath);
        }

        /// <summary>
        /// Returns true only for a drop of exactly one path whose extension is .m3u or .m3u8 in any
        /// case. Examples: ["a.M3U8"] gives true; ["a.m3u", "b.m3u"] and ["a.mp3"] give false.
        /// </summary>
        private bool IsPlaylistFile(DragEventArgs e)
        {
            if ((null != e) && (e.Data.GetDataPresent(DataFormats.FileDrop)))
            {
                string[] pathArray = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (null != pathArray)
                {
                    // Rejecting multi-file drops here means the loop below sees one path, so
                    // matchCount can only end as 0 or 1.
                    if (pathArray.Length != 1) return false;
                    string extension = string.Empty;
                    int matchCount = 0;
                    foreach (string path in pathArray)
                    {
                        extension = Path.GetExtension(path);
                        if (!string.IsNullOrEmpty(extension))
                        {
                            extension = extension.ToLower();
                            if (
                                (extension == ".m3u") ||
                                (extension == ".m3u8")
                            )
                            {
                                matchCount++;
                            }
                        }
                        if (matchCount > 1)
                        {
                            break;
                        }
                    }
                    if (1 == matchCount)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
     
        #region プレイヤー操作

        /// <summary>
        /// プレイヤー初期化
        /// </summary>
        private void InitionalizeMusicPlayer()
        {
            // The saved volume is applied to the slider before the handlers are attached, and
            // SetMusicFileInfoForPlayback later reads it from the slider.
            int defaultVolumeValue = _userSettingAccesser.Volume;
            playerPanel_Volume.NowVolumeValue = defaultVolumeValue;

            // Limits how long an intro-skip (zap) playback the time bar allows: 5 at the least and
            // 60 at the most.
            playerPanel_TimeBar.MaximumIntroSkipPlaybackTime = 60;
            playerPanel_TimeBar.MinimumIntroSkipPlaybackTime = 5;

            // プレイヤーパネルの再生状態が変わったら、UIを変更する
            _musicPlayer.OnPlayStateChanged += (sender, e) =>
            {
                // Stopped, Ready and NotReady clear the row icon. The paused states keep the
                // Playgin icon, and the playing states check the button and show ToPlay. The
                // tooltip switches between String_Player_Play and String_Player_Plause, and any
                // other state leaves the UI unchanged.
                switch (e.State)
                {
                    case Zalnodor.Music.Player.PlayState.Stopped:
                    case Zalnodor.Music.Player.PlayState.Ready:
                    case Zalnodor.Music.Player.PlayState.NotReady:
                        playerPanel_ButtonPlayPause.Checked = false;
                        SetPlayBackStatusIcon(IxdavoDataGridView.PlayStatus.Nothing);
                        toolTipMainFrame.SetToolTip(playerPanel_ButtonPlayPause, Resources.String_Player_Play);
                        break;
                    case Zalnodor.Music.Player.PlayState.Paused:
                    case Zalnodor.Music.Player.PlayState.ZapPaused:
                        playerPanel_ButtonPlayPause.Checked = false;
                        SetPlayBackStatusIcon(IxdavoDataGridView.PlayStatus.Playgin);
                        toolTipMainFrame.SetToolTip(playerPanel_ButtonPlayPause, Resources.String_Player_Play);
                        break;
                    case Zalnodor.Music.Player.PlayState.Playing:
                    case Zalnodor.Music.Player.PlayState.ZapPlaying:
                        playerPanel_ButtonPlayPause.Checked = true;
                        SetPlayBackStatusIcon(IxdavoDataGridView.PlayStatus.ToPlay);
                        toolTipMainFrame.SetToolTip(playerPanel_ButtonPlayPause, Resources.String_Player_Plause);
                        break;
                }
            };

            // プレイバックが最後まで再生された場合曲変更
            _musicPlayer.OnStopMusicPlayback += (sender, e) =>
            {
                // Only MediaEnded moves on to the next song; every other stop reason just unchecks
                // the button and resets its tooltip.
                if (e.State == PlaybackStopState.MediaEnded)
                {
                    playerPanel_ButtonPlayPause.Checked = false;
                    toolTipMainFrame.SetToolTip(playerPanel_ButtonPlayPause, Resources.String_Player_Play);
                    this.NextPlayBack();
                }
                else
                {
                    playerPanel_ButtonPlayPause.Checked = false;
                    toolTipMainFrame.SetToolTip(playerPanel_ButtonPlayPause, Resources.String_Player_Play);
                }
            };

            // プレイイングの時間が変更されたら、プレイヤーパネルの表示を変更する
            _musicPlayer.OnCurrentPositionChanged += (sender, e) =>
            {
                // Both duration and position are set on each change, so the bar stays right even
                // if the reported duration changes during playback.
                playerPanel_TimeBar.TimeEnd = e.Duration;
                playerPanel_TimeBar.TimeNow = e.CurrentPosition;
            };

            //ツールチップ設定
            toolTipMainFrame.SetToolTip(playerPanel_TimeBar, Resources.String_ClimaxPositionGauge);

            // プレイヤーパネルのアルバムアートをDrop可能に
            playerPanel_AlbumArt.AllowDrop = true;
        }

        /// <summary>
        /// 次に再生する曲の情報をプレイヤーパネルにセットする
        /// </summary>
        private bool SetMusicFileInfoForPlayback()
        {
            // プレイヤーパネルに再生曲の情報があるかの確認
            if (PlayerPanelInfo.IsReady == false)
            {
                // With nothing loaded, returns false without calling the player.
                return false;
            }

            // ファイル実体の存在の確認
            if (File.Exists(PlayerPanelInfo.FilePath) == false)
            {
                // A file that has been moved or deleted returns false before the player is given a
                // path it cannot open.
                return false;
            }

            // プレイヤーへのセットと、プレイヤーの情報取得は非同期でディレイがあるので、逐次問い合わせる必要がある
            bool isSuccess = _musicPlayer.SetPlayFileInfo(PlayerPanelInfo.FilePath, PlayerPanelInfo.ZapTime, PlayerPanelInfo.ZapPlayTime, PlayerPanelInfo.Duration, playerPanel_Volume.NowVolumeValue);
            // The player gets the jump-point start, the intro-skip length, the duration and the
            // current slider volume, so a new file starts at the panel's volume. The player's own
            // success result is passed back to the caller.
            return isSuccess;
        }
        #endregion

        #region MasterPlayerPanel
        /// <summary>
        /// ボリュームを変更し、ツールチップに現在のボリュームを表示する
        /// </summary>
        /// <param name="sender">イベントの送信者</param>
        /// <param name="volumeChanged">イベントデータ</param>
        private void PlayerPanel_Volume_OnVolumeChanged_EventHandler(object sender, VolumeChangedEvent volumeChanged)
        {
            // ボリューム変更
            _musicPlayer.Volume = volumeChanged.VolumeValue;
            // The tooltip reads the volume back from the player instead of from the event, so it
            // shows what the player now holds.
            toolTipMainFrame.SetToolTip(playerPanel_Volume, _musicPlayer.Volume.ToString());
        }

        /// <summary>
        /// ミュートが変わったら
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayerPanel_Volume_MuteChanged_EventHandler(object sender, VolumeMuteEventArgs e)
        {
            // Mute is sent to the player separately and does not change the volume value.
            _musicPlayer.VolumeMute = e.Mute;
        }

        /// <summary>
        /// プレイバック時間がインラインでドラッグされたら、プレイヤーにシーク命令する
        /// </summary>
        private void PlayerPanel_TimeBar_OnDragTimeBarChanged_EventHandler(object sender, DragTimeBarEventArgs e)
        {
            // The drag's seek time goes straight to the player; PlayerPanelInfo is not changed.
            _musicPlayer.SeekPosition = e.SeekTime;
        }

        /// <summary>
        /// ジャンプポイントが変更されたら、ジャンプポイント情報をプレイヤーに送信し、データベースを更新
        /// </summary>
        private void PlayerPanel_TimeBar_OnChangedClimaxTime_EventHandler(object sender, ChangedClimaxTimeEventArgs e)
        {
            switch (e.Action)
            {
                case ClimaxTimeChangedAction.ArrowMouseHoveredUp:   // 同じファイルはあるが、中身は変わっている場合があるので、上げても変えた情報は試聴時に反映する
                    if (_musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.Playing || _musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.ZapPlaying)
                    {
                        PlaybackProcedure();    // 再生中の場合は、「3．」の再生処理の状態への初回と同じ
                    }
                    break;
                case ClimaxTimeChangedAction.ArrowMouseUp:
                    // Order matters here. PlayerPanelInfo is updated first, so ChangeZapTime gets
                    // the new start with the unchanged intro-skip length. The seek then moves
                    // playback to the new jump point, the value is stored, the slider volume is
                    // applied again, and PlaybackProcedure checks the changed values.
                    PlayerPanelInfo.ZapTime = e.ClimaxTime;
                    _musicPlayer.ChangeZapTime(e.ClimaxTime, PlayerPanelInfo.ZapPlayTime);
                    _musicPlayer.SeekPosition = e.ClimaxTime;
                    SetUserZapTimeToDataBase(PlayerPanelInfo.SongID, e.ClimaxTime);
                    _musicPlayer.Volume = playerPanel_Volume.NowVolumeValue;
                    PlaybackProcedure(); // 変更値のチェック
                    break;
                case ClimaxTimeChangedAction.ArrowMouseHovered:
                    {
                        // Integer division and remainder give minutes and seconds, and D2 pads
                        // them: a ClimaxTime of 125 shows " 02:05 ". D2 works only with integer
                        // values.
                        string toolTipMessage = string.Format(" {0:D2}:{1:D2} ", e.ClimaxTime / 60, e.ClimaxTime % 60);
                        toolTipMainFrame.SetToolTip(playerPanel_TimeBar, toolTipMessage);
                    }
                    break;
            }
        }
        /// <summary>
        /// AWマーカーのToolTipDisplayedが変更されたら、ToolTipMessageを変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayerPanel_TimeBar_OnClimaxArrowButtonHovered_EventHandler(object sender, ClimaxPositionGaugeHoverEventArgs e)
        {
            // Puts the gauge's default tooltip back only when ToolTipDisplayed is set; otherwise
            // the current tooltip stays.
            if (e.ToolTipDisplayed)
            {
                toolTipMainFrame.SetToolTip(playerPanel_TimeBar, Resources.String_ClimaxPositionGauge);
            }

        }

        /// <summary>
        /// ジャンプポイントのプレイバック時間が変更された際、プレイヤーにジャンプポイントのプレイバック時間を送信し、データベースを更新
        /// </summary>
        private void PlayerPanel_TimeBar_OnChangedClimaxPlaybackTime_EventHandler(object sender, ChangedClimaxPlaybackTimeEventArgs e)
        {
            switch (e.Action)
            {
                case ClimaxTimeChangedAction.ArrowMouseHoveredUp:   // 同じファイルはあるが、中身は変わっている場合があるので、上げても変えた情報は試聴時に反映する
                    if (_musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.Playing || _musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.ZapPlaying)
                    {
                        this.PlaybackProcedure();    // 再生中の場合は、「3．」の再生処理の状態への初回と同じ
                    }
                    break;
                case ClimaxTimeChangedAction.ArrowMouseUp:
                    // Only a real change is sent on. Example: moving the length from 30 to 45
                    // updates the panel, gives the player the unchanged start with 45, seeks back
                    // to that start and stores 45. Releasing at the same value skips all of this.
                    if (PlayerPanelInfo.ZapPlayTime != e.ClimaxPlaybackTime)
                    {
                        PlayerPanelInfo.ZapPlayTime = e.ClimaxPlaybackTime;

                        _musicPlayer.ChangeZapTime(PlayerPanelInfo.ZapTime, e.ClimaxPlaybackTime);
                        _musicPlayer.SeekPosition = PlayerPanelInfo.ZapTime;

                        SetUserZapPlaybackTimeToDataBase(PlayerPanelInfo.SongID, e.ClimaxPlaybackTime);
                        _musicPlayer.Volume = playerPanel_Volume.NowVolumeValue;
                    }
                    // Checked whether or not the value changed, so a release while paused always
                    // calls PlaybackProcedure.
                    if (_musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.Paused || _musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.ZapPaused)
                    {
                        this.PlaybackProcedure();    // 再生中の場合は、「3．」の再生処理の状態への初回と同じ
                    }
                    break;
                case ClimaxTimeChangedAction.ArrowMouseHovered:
                case ClimaxTimeChangedAction.ArrowOutSide:
                    // Hovering and leaving the arrow both show the playback length through the
                    // seconds format resource.
                    string tooltipMessage = string.Format(Resources.String_Format_Seconds, e.ClimaxPlaybackTime);
                    toolTipMainFrame.SetToolTip(playerPanel_TimeBar, tooltipMessage);
                    break;
            }
        }

        /// <summary>
        /// コンテクストメニューが開く前に、サンプル/ポジションのコンテクストメニューの項目を更新する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenu_ClimaxTime_Opening(object sender, CancelEventArgs e)
        {
            // Undo is enabled only while the jump point differs from OriginalZapTime, the value
            // this panel restores on undo.
            if (PlayerPanelInfo.ZapTime != PlayerPanelInfo.OriginalZapTime)
            {
                contextMenu_ClimaxTime_Undo.Enabled = true;
            }
            else
            {
                contextMenu_ClimaxTime_Undo.Enabled = false;
            }
        }

        /// <summary>
        /// サンプル/ポジションのジャンプポイントを解析直後の状態に戻す
        /// </summary>
        /// <param name="sender">イベントの送信者</param>
        /// <param name="e">イベントデータ</param>
        private void contextMenu_ClimaxTime_Undo_Click(object sender, EventArgs e)
        {
            //ジャンプポイントを解析前の状態に戻す
            PlayerPanelInfo.ZapTime = PlayerPanelInfo.OriginalZapTime;

            // The time bar is set to the restored value so the marker moves. The -1 sent to the
            // database is followed by sending the restored start to the player and seeking to it,
            // so playback and display agree.
            playerPanel_TimeBar.TimeClimax = PlayerPanelInfo.OriginalZapTime;
            SetUserZapTimeToDataBase(PlayerPanelInfo.SongID, -1); // userinfo 削除
            _musicPlayer.ChangeZapTime(PlayerPanelInfo.ZapTime, PlayerPanelInfo.ZapPlayTime);
            _musicPlayer.SeekPosition = PlayerPanelInfo.ZapTime;

            // Only the paused and stopped states call PlaybackProcedure. Playing states carry on,
            // because ChangeZapTime and the seek above have already applied the restored jump
            // point.
            if (_musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.Paused ||
                _musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.Stopped ||
                _musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.ZapPaused)
            {
                this.PlaybackProcedure(); // 変更値のチェック
            }
        }

        /// <summary>
        /// イントロスキップの時間を解析直後の状態に戻す
        /// </summary>
        /// <param name="sender">イベントの送信者</param>
        /// <param name="e">イベントデータ</param>
        private void contextMenu_IntroSkipTime_Undo_Click(object sender, EventArgs e)
        {
            //ジャンププレイバック時間を解析前の状態に戻す
            PlayerPanelInfo.ZapPlayTime = 30;

            // 30 is the default intro-skip length here and in contextMenu_IntroSkipTime_Opening,
            // so both places must change together. The database gets -1 in place of a value, as in
            // the jump-point undo.
            playerPanel_TimeBar.TimeClimaxPalyback = 30;
            SetUserZapPlaybackTimeToDataBase(PlayerPanelInfo.SongID, -1);
            _musicPlayer.ChangeZapTime(PlayerPanelInfo.ZapTime, PlayerPanelInfo.ZapPlayTime);
            _musicPlayer.SeekPosition = PlayerPanelInfo.ZapTime;

            // Same rule as the jump-point undo: only paused or stopped playback calls
            // PlaybackProcedure.
            if (_musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.Paused ||
                _musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.Stopped ||
                _musicPlayer.PlayState == Zalnodor.Music.Player.PlayState.ZapPaused)
            {
                this.PlaybackProcedure(); // 変更値のチェック
            }
        }

        /// <summary>
        /// コンテクストメニューが開く前に、イントロスキップのコンテクストメニューの項目を更新する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenu_IntroSkipTime_Opening(object sender, CancelEventArgs e)
        {
            // foreach casts every entry to ToolStripMenuItem, so this menu must hold only such
            // items; a separator or other item type would throw here.
            foreach (ToolStripMenuItem item in contextMenu_IntroSkipTime.Items)
            {
                // undoメニューならば、ジャンプポイントが初期値に戻っているかを確認・変更
                if (item.Name == "contextMenu_IntroSkipTime_Undo")
                {
                    // Undo is enabled only while the length differs from the default of 30 set by
                    // the undo handler.
                    if (PlayerPanelInfo.ZapPlayTime != 30)
                    {
                        item.Enabled = true;
                    }
                    else
                    {
                        item.Enabled = false;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// プレイバックの情報をリセット
        /// </summary>
        private void ResetPlayback()
        {
            // The row status icon is cleared together with the player reset so the grid does not
            // keep showing a playing mark.
            _musicPlayer.Reset();
            SetPlayBackStatusIcon(IxdavoDataGridView.PlayStatus.Nothing);
        }

        #region ChartMap
        /// <summary>
        /// ChartMap更新
        /// </summary>
        private void UpdateChartMap()
        {
            // The song point shows only when a song is loaded and its zap analysis is ready; in
            // every other case it is hidden and the old coordinates stay unchanged.
            if (PlayerPanelInfo.IsReady)
            {
                if (PlayerPanelInfo.IsZapReady)
                {
                    SetValueToChartMap(PlayerPanelInfo.ValueX, PlayerPanelInfo.ValueY);
                    EnableChartMap(true);
                }
                else
                {
                    EnableChartMap(false);
                }
            }
            else
            {
                EnableChartMap(false);
            }

        }

        /// <summary>
        /// ChartMapに値を設定
        /// </summary>
        private void SetValueToChartMap(int valueX, int valueY)
        {
            // Stored integers are scaled down by 1000 to floats: ValueX 750 and ValueY 1000 give
            // the point (0.75, 1.0).
            float x = valueX / 1000.0f;
            float y = valueY / 1000.0f;

            panelChartMap.SongPoint = new PointF(x, y);
        }

        /// <summary>
        /// ポイント有効
        /// </summary>
        /// <param name="enabled"></param>
        private void EnableChartMap(bool enabled)
        {
            panelChartMap.PointVisible = enabled;
        }

        private void BbuttonShowSong_Click_EventHandler(object sender, EventArgs e)
        {
            // Does nothing when no song is loaded.
            if (PlayerPanelInfo.IsReady)
            {
                // Runs the search bar's delete handler first, so an active search text cannot hide
                // the song from the list.
                SearchBar_DeleteButton_Click_EventHandler(null, EventArgs.Empty);

                // The tree chosen depends on where the song came from, not on the current mode. In
                // library modes a library song (TargetID 0) is selected by tag without focus. A
                // target song switches the selector only when another target is selected, then
                // focuses and selects in the target tree. Other display modes leave both trees as
                // they are.
                switch (fileListDataGridView.DisplayMode)
                {
                    // ライブラリ
                    case DISPLAY_MODE.LibraryPlaylist:
                    case DISPLAY_MODE.Wellknown:
                        if (PlayerPanelInfo.TargetID == 0)
                        {
                            libraryTreeView.SelectPlaylistByTag(PlayerPanelInfo.PlaylistName);
                        }
                        else
                        {
                            if (ixdavoTargetSelector.SelectedTargetDeviceId != PlayerPanelInfo.TargetID)
                            {
                                ixdavoTargetSelector.SelectTarget(PlayerPanelInfo.TargetID, true);
                            }
                            targetTreeView.Focus();
                            targetTreeView.SelectPlaylist(PlayerPanelInfo.PlaylistName);
                        }
                        break;
                    // ターゲット
                    case DISPLAY_MODE.TargetPlaylist:
                    case DISPLAY_MODE.TargetWellknown:
                        // In target modes a library song moves focus to the library tree and
                        // selects its playlist by name. A target song selects the playlist without
                        // moving focus.
                        if (PlayerPanelInfo.TargetID == 0)
                        {
                            libraryTreeView.Focus();
                            libraryTreeView.SelectPlaylist(PlayerPanelInfo.PlaylistName);
                        }
                        else
                        {
                            if (ixdavoTargetSelector.SelectedTargetDeviceId != PlayerPanelInfo.TargetID)
                            {
                                ixdavoTargetSelector.SelectTarget(PlayerPanelInfo.TargetID, true);
                            }
                            targetTreeView.SelectPlaylist(PlayerPanelInfo.PlaylistName);
                        }
                        break;
                }

                // Locates the row by target, song id, list-entry id and stored row index, and
                // reports whether it was found.
                bool isSucceeded = fileListDataGridView.ShowPlaybackSong(PlayerPanelInfo.TargetID, PlayerPanelInfo.SongID, PlayerPanelInfo.ListSongId, PlayerPanelInfo.RowIndex);
                if (isSucceeded == false)
                {
                    // アーティストやアルバムが選択されている場合は、消して再検索
                    if (artistListBox.SelectedIndex > 0 ||
                        albumListBox.SelectedIndex > 0)
                    {
                        artistListBox.SelectedIndex = 0;
                        albumListBox.SelectedIndex = 0;
                        isSucceeded = fileListDataGridView.ShowPlaybackSong(PlayerPanelInfo.TargetID, PlayerPanelInfo.SongID, PlayerPanelInfo.ListSongId, PlayerPanelInfo.RowIndex);
                    }
                }

                // Focus moves to the grid only when the row was found, so a failed search leaves
                // focus where the tree selection put it.
                if (isSucceeded == true)
                {
                    fileListDataGridView.Focus();
                }
            }
        }

        /// <summary>
        /// プレイヤーパネルの状態に合わせて、シーリアイボタンの有効無効を切り替える
        /// </summary>
        private void UpdateShowPlaySongButtonEnabled()
        {
            // 再生中曲があれば有効、無ければ無効
            if (PlayerPanelInfo.IsReady)
            {
                // The show-song button is enabled exactly when PlayerPanelInfo.IsReady is true,
                // matching the check BbuttonShowSong_Click_EventHandler makes.
                buttonShowSong.Enabled = true;
            }
            else
            {
                buttonShowSong.Enabled = false;
            }
        }
        #endregion
    }
}

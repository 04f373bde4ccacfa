/*
 * Handles the main form's target tree and file list grid. It edits and deletes playlists or all
 * songs on the current target, decides whether a drop onto the tree is accepted and then performs
 * it, and wires the grid's key, mouse, selection and formatting events. Playlist edits and
 * deletions pause background analysis and resume it afterwards, and they write changes through
 * _dbMaster before refreshing the views. Drop handling has two stages: IsAccesptedDropOnTargetView
 * only inspects the data formats and the node under the cursor, while pasteToTargetView performs
 * the add or copy and then refreshes the file list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;

using Zalnodor.Common;
using Zalnodor.Controls;
using Zalnodor.DataManager;
using Zalnodor.Music.COM;
using Zalnodor.Music.Database;
using Zalnodor.Music.Database.DAP;
using Zalnodor.Music.File;
using Zalnodor.Music.Player;
using Zalnodor.Music.Types;
using Zalnodor.Utility;
using Zalnodor.Win32;

namespace Zalnodor
{
  public partial class MainFrameForm : Form, IMessageFilter
  {
    #region メソッド

    /// <summary>
    /// ターゲットリストコンテキストメニュー「プロパティ」クリック（新規作成を除く）
    /// 選択されているノードがスマートプレイリストかどうかで表示される画面を切り換える
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void targetContext_Property_Click(object sender, EventArgs e)
    {
      // Returning here, before BackgroundAnalyzeSuspend, means no resume is owed. After the
      // suspend, both branches fall through on their normal path to BackgroundAnalyzeResume at the
      // end.
      TreeNode node = targetTreeView.SelectedNode;
      if (node == null)
      {
        return;
      }

      // The node text serves as the playlist name for every database call below. It is reassigned
      // after a rename so that the final SelectPlaylist finds the new name.
      string path = node.Text;
      uint targetID = _dbMaster.TargetDevice;

      BackgroundAnalyzeSuspend();
      // 画像インデックスが2の場合、スマートプレイリスト
      if (node.ImageIndex == 2) {
        // Errors from the database calls or the dialog in this branch are caught and shown below.
        // Control then continues to the selection and resume steps.
        try {
          // スマートプレイリスト編集
          string playlistId = _dbMaster.GetPlaylistID(targetID, path);
          // STR_VALUE1 of this attribute row holds the serialized smart playlist settings. The
          // same pair of numbers is used by both SetPlaylistAtt writes below, so all three calls
          // must stay in step.
          PlaylistAttTableInfo info = _dbMaster.GetPlaylistTableInfo(targetID, playlistId, 2002, 1);
          SmartPlaylistProperty property = SmartPlaylistFunction.FromString(info.STR_VALUE1);
          // After OK, the settings are read back from the same property instance passed in here,
          // not from the dialog.
          using (SmartPlaylistForm dlg = new SmartPlaylistForm(AutoplaylistEditMode.Propery, property)) {
            dlg.PlaylistName = path;
            dlg.AutoCompleteDataRequested += new SmartPlaylistAutoCompleteDataRequestEventHandler(SmartPlaylist_AutoCompleteDataRequested);
            if (dlg.ShowDialog() == DialogResult.OK) {
              // AutoUpdate is captured as 1 or 0 for the final attribute write. When AutoUpdate is
              // off, the attribute is first stored with 1 and the new conditions,
              // CreateCustomFilteredView then reads the songs, and only the last write records 0.
              int preLiveUpdateState = property.AutoUpdate ? 1 : 0;
              string parameter = SmartPlaylistFunction.ToString(property);
              if (property.AutoUpdate == false) {
                // 自動更新を OFF にした場合は、現在の条件で抽出される曲をプレイリストに登録する
                _dbMaster.SetPlaylistAtt(targetID, playlistId, 2002, 1,
                                         new int[] { 1 },
                                         new string[] { parameter });

                // Snapshots the SONG_ID of every row the filtered view returns.
                // ReplacePlaylistSong then stores these as the playlist's fixed contents.
                List<string> songList = new List<string>();
                using (DataView view = _dbMaster.CreateCustomFilteredView(targetID, path, null, null)) {
                  for (int i = 0; i < view.Count; i++) {
                    string songId = (string)view[i]["SONG_ID"];
                    songList.Add(songId);
                  }
                }
                _dbMaster.ReplacePlaylistSong(targetID, path, songList);
              }
              else {
                // 手動更新 → 自動更新にした場合は、リストアップされているデータを削除するため空配列を渡す
                _dbMaster.ReplacePlaylistSong(targetID, path, new string[0]);
                // Clearing the stored songs changes what the target holds, so free space is
                // recomputed in this branch only.
                UpdateTargetFreeSpace();
              }
              // プレイリストの状態をデータベースに書き出す
              _dbMaster.SetPlaylistAtt(targetID, playlistId, 2002, 1,
                                       new int[] { preLiveUpdateState },
                                       new string[] { parameter });

              // A rename is attempted only when the name changed. On a PlaylistSameName error a
              // message is shown and path keeps the old name. Other MusicRecordException types
              // produce no message. The tree is rebuilt around the dialog's name either way.
              if (dlg.PlaylistName != path) {
                // 変更前後の名前が違う場合
                try {
                  _dbMaster.RenamePlaylist(targetID, path, dlg.PlaylistName);
                  PlaybackPlaylistNameChanged(targetID, dlg.PlaylistName, path);
                  // path is updated only after both the rename and the playback notification
                  // succeed.
                  path = dlg.PlaylistName;
                }
                catch (MusicRecordException ex) {
                  if (ex.errorType == MusicRecordException.ErrorType.PlaylistSameName) {
                    MessageBox.Show(Zalnodor.Properties.Resources.String_SamePlaylistNameError, AssemblyInfoAccesser.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                  }
                }
                RefreshTargetView(dlg.PlaylistName);
              }

              // 自動更新オプションが ON のプレイリストの場合、ファイルリストビューで曲を削除・修正した場合に自動で画面更新を行う。
              // OFF にしたときは自動更新を行わない
              PlaylistTypeInfo info2 = GetTargetPlaylistType(targetID, dlg.PlaylistName);
              // The grid's auto-playlist flag follows the subtype now stored for the playlist.
              if (info2.PlaylistSubTypes == PlaylistSubTypes.WithLiveUpdate) {
                fileListDataGridView.IsAutoPlaylist = true;
              }
              else {
                fileListDataGridView.IsAutoPlaylist = false;
              }

              // ファイルリストを表示する
              _dbMaster.RefreshView();
              // The database view is refreshed first so that the file list is rebuilt from current
              // data. The target tree is left as it is.
              RefreshViewWithoutTargetView();

              // プレイリストの状態が変わった場合、再生ソースから該当プレイリストの音楽が外れる可能性があり、かつ再生対象が選択されていたら停止する
              StopPlaybackAfterDynamincPlaylistChanged(targetID, path);
            }
          }
        }
        catch (Exception ex) {
          MessageBox.Show(ex.Message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
      else {
        // プレイリスト編集
        using (PlaylistPropertyForm dlg = new PlaylistPropertyForm(
                _dbMaster,
                path,
                playerPanel_Volume.NowVolumeValue,
                playerPanel_Volume.VolumeMute,
                new CrossfadePreviewStartCallback(this.CrossfadePreviewStartCallback),
                new CrossfadePreviewVolumeChangedCallback(CrossfadePreviewVolumeCallback),
                new CrossfadePreviewMuteChangedCallback(CrossfadePreviewMuteCallback))) {
          // On OK, IsNameChaned selects between two outcomes. Without a rename, only the icon is
          // compared with the stored type. With a rename, playback is told the new name and the
          // tree is rebuilt around it.
          if (dlg.ShowDialog() == DialogResult.OK) {
            if (dlg.IsNameChaned == false) {
              // The icon enum is cast to int so it can be compared with the node's ImageIndex.
              TreeViewPlaylistIcon newIcon = GetTargetPlaylistIcon(_dbMaster.TargetDevice, path);
              if (node.ImageIndex != (int)newIcon) {
                // 静的⇔動的　の変化があったらアイコンを変える
                targetTreeView.ReplacePlaylistIcon(path, (int)newIcon);
              }
              path = dlg.PlaylistName;
            }
            else {
              PlaybackPlaylistNameChanged(targetID, dlg.PlaylistName, path);
              path = dlg.PlaylistName;
              RefreshTargetView(path);
            }
          }
        }
      }

      // ターゲットビューでプレイリストを選択する。
      targetTreeView.SelectPlaylist(path);

      // スマートプレイリストの場合は行選択の変更状態をクリアする
      if (node.ImageIndex == 2) {
        // This checks the node captured at the start, so it follows the icon the item had when the
        // menu was used.
        fileListDataGridView.ClearRowSelectionChangingState();
      }
      BackgroundAnalyzeResume();
    }

    /// <summary>
    /// ターゲットビューで選択されている項目（プレイリストまたはすべての曲）を削除します。
    /// </summary>
    private void TargetViewFileDelete()
    {

      // The selected node decides the mode. A playlist node removes only that playlist, optionally
      // with its songs. Any other node removes every song listed in the grid and all playlists on
      // the target.
      TreeNode selectedNode = targetTreeView.SelectedNode;
      if (selectedNode != null) {

        // 確認メッセージを選択する
        string shortName;
        if (targetTreeView.IsPlaylistNode(selectedNode)) {
          shortName = Zalnodor.Properties.Resources.String_DeleteMessage_Playlist;
        }
        else {
          shortName = Zalnodor.Properties.Resources.String_DoYouWantToDeleteAllMusic; //すべてのミュージックを削除してよろしいですか?
        }

        DialogResult dr;
        // This starts as an empty list, so the All Songs path skips the song-removal question. The
        // Clear call below is only reached when Count is above zero, which means ReadPlaylistSong
        // supplied the list.
        var playlistSongs = new string[0] as IList<string>;

        // The outer finally pairs BackgroundAnalyzeResume with this suspend on every exit,
        // including Cancel and exceptions.
        try {
          BackgroundAnalyzeSuspend();

          if (targetTreeView.IsPlaylistNode(selectedNode)) {
            playlistSongs = _dbMaster.ReadPlaylistSong(_dbMaster.TargetDevice, selectedNode.Text);
          }
          dr = MessageBox.Show(shortName, AssemblyInfoAccesser.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
          if (dr.Equals(DialogResult.OK)) {
            // Answering No empties the id list, so only the playlist entry is removed. Yes keeps
            // the ids, and their songs are then deleted from the target.
            if (0 < playlistSongs.Count) {
              DialogResult dr2 = MessageBox.Show(Zalnodor.Properties.Resources.String_DeleteMessage_PlaylistSongDeleteFromTarget,
                                                 AssemblyInfoAccesser.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
              if (dr2 == DialogResult.No) {
                playlistSongs.Clear();
              }
            }
            // The wait cursor is reset in the finally block on the playlist path, and at the end
            // of the All Songs path.
            this.Cursor = Cursors.WaitCursor;
            Win32API.PeekPaintMessage();

            if (targetTreeView.IsPlaylistNode(selectedNode)) {
              // プレイリストの場合
              // プレイリスト情報削除

              string playlistName = selectedNode.Text;
              int playlistIndex = selectedNode.Index;

              // The next selection is the following sibling if there is one, otherwise the
              // previous sibling when Index is above 1, otherwise an empty name. For example,
              // deleting the last node at Index 3 selects the node at Index 2.
              try {
                // プレイリストを削除後、他の項目を表示するため、現在リストを更新。
                // ここでは先にリスト更新をしておかないと、表示を更新しようとするときにはすでにデータベース上からプレイリストが削除されており、例外が発生
                if (selectedNode.NextNode != null) {
                  _dbMaster.TargetPlaylistName = selectedNode.NextNode.Text;
                }
                else {
                  if (selectedNode.Index > 1) {
                    _dbMaster.TargetPlaylistName = selectedNode.PrevNode.Text;
                  }
                  else {
                    _dbMaster.TargetPlaylistName = "";
                  }
                }
                // The playlist ID for the clipboard update is looked up while the playlist still
                // exists, before DeletePlaylist runs.
                UpdateClipboardPlaylistInfoAfterDeletePlaylist(_dbMaster.TargetDevice, _dbMaster.GetPlaylistID(_dbMaster.TargetDevice, playlistName));
                _dbMaster.DeletePlaylist(_dbMaster.TargetDevice, playlistName);
                
                // プレイリスト曲を削除
                if (0 < playlistSongs.Count) {
                  uint targetID = _dbMaster.TargetDevice;
                  // Below C_DELETE_PROGRESS_ITEM_MIN_COUNT, songs are deleted inline with a
                  // callback that always returns true. At or above that count, the same call runs
                  // inside the wait dialog.
                  if (playlistSongs.Count < C_DELETE_PROGRESS_ITEM_MIN_COUNT) {
                    _dbMaster.DeleteSpecifiedSongWhichIsNotPlaylist(targetID, playlistSongs, delegate(int nPhase, int nTotalPhase)
                    {
                      return true;
                    });
                  }
                  else {
                    // 処理中を表示するために、ダイアログを表示してバックグランド処理を行う
                    WaitModalForm frm = new WaitModalForm();
                    frm.Text = this.ProductName;
                    frm.Label.Text = Zalnodor.Properties.Resources.String_Message_Wait;
                    // The work runs in the Shown handler on the UI thread. The callback pumps
                    // messages through DoEvents so the dialog keeps painting, and Close ends the
                    // ShowDialog call below.
                    frm.Shown += delegate(object sender, EventArgs e) {
                      frm.Label.Text = Zalnodor.Properties.Resources.String_Message_Wait;
                      _dbMaster.DeleteSpecifiedSongWhichIsNotPlaylist(targetID, playlistSongs, delegate(int nPhase, int nTotalPhase)
                      {
                        Application.DoEvents();
                        return true;
                      });
                      // 曲の削除が終わったら、ダイアログを閉じて
                      // 曲削除終了
                      frm.Close();
                    };
                    // 曲の削除終了後にこの行へ戻ってくる
                    frm.ShowDialog(this);
                  }
                }
              }
              finally {
                // This runs even if a deletion throws. The exception then continues to the outer
                // finally, which resumes analysis.
                UpdateTargetFreeSpace();
                this.Cursor = Cursors.Default;
              }

              // 削除したプレイリストを再生中の場合は、再生を停止する。
              StopPlaybackAfterPlaylistDeleted(_dbMaster.TargetDevice, playlistName);
              _dbMaster.RefreshView();
              RefreshViewWithoutTargetView();
              // An empty name is passed so that no deleted playlist is reselected.
              RefreshTargetView(string.Empty);
            }
            else {
              GetDisplayedColumnInfo();
              var deleteSongIds = new List<string>();
              // The ids are taken from the rows the grid currently holds, not from a database
              // query.
              foreach( DataGridViewRow row in fileListDataGridView.Rows) {
                var songID = (string)row.Cells["SONG_ID"].Value;
                deleteSongIds.Add(songID);
              }
              deleteSongIds.Reverse();

              // Moves to the first row while keeping the current column index. This relies on
              // CurrentCell being set whenever the grid has rows.
              if( 0 < deleteSongIds.Count ) {
                int index = 0;
                var cell = fileListDataGridView.CurrentCell;
                fileListDataGridView.FirstDisplayedScrollingRowIndex = index;
                fileListDataGridView.CurrentCell = fileListDataGridView.Rows[index].Cells[cell.ColumnIndex];
              }

              // Follows the same threshold and wait-dialog pattern as the playlist songs above,
              // using DeleteSongs.
              if (deleteSongIds.Count < C_DELETE_PROGRESS_ITEM_MIN_COUNT) {
                _dbMaster.DeleteSongs(_dbMaster.TargetDevice, deleteSongIds, delegate(int nPhase, int nTotalPhase)
                {
                  return true;
                });
              }
              else {
                // 処理中を表示するために、ダイアログを表示してバックグランド処理を行う
                WaitModalForm frm = new WaitModalForm();
                frm.Text = this.ProductName;
                frm.Label.Text = Zalnodor.Properties.Resources.String_Message_Wait;
                frm.Shown += delegate(object sender, EventArgs e) {
                  _dbMaster.DeleteSongs(_dbMaster.TargetDevice, deleteSongIds, delegate(int nPhase, int nTotalPhase)
                  {
                    Application.DoEvents();
                    return true;
                  });
                  // 曲の削除が終わったら、ダイアログを閉じて
                  // 曲削除終了
                  frm.Close();
                };
                frm.ShowDialog(this);
              }
              UpdateClipboardMusicInfoAfterDeleteMusic(_dbMaster.TargetDevice, deleteSongIds);

              // ターゲット上のプレイリストをすべて削除する。
              var playlists = new List<string>();
              // Collects only top-level playlist node names. This is done before any deletion
              // changes the tree.
              foreach (TreeNode node in targetTreeView.Nodes) {
                if (targetTreeView.IsPlaylistNode(node)) {
                  playlists.Add(node.Text);
                }
              }

              // The selected playlist name is cleared before its entry can disappear. Every
              // playlist deletion then runs inside one transaction that is committed after the
              // loop.
              _dbMaster.TargetPlaylistName = "";
              using (var tr = _dbMaster.BeginTrans()) {
                foreach (var p in playlists) {
                    UpdateClipboardPlaylistInfoAfterDeletePlaylist(_dbMaster.TargetDevice, _dbMaster.GetPlaylistID(_dbMaster.TargetDevice, p));
                    _dbMaster.DeletePlaylist(_dbMaster.TargetDevice, p);
                }
                tr.Commit();
              }

              // プレイリストの状態により再生を中止する必要がある場合は、再生を停止する。
              StopPlaybackAfterTargetDeleted(_dbMaster.TargetDevice);

              _dbMaster.RefreshView();
              RefreshViewWithoutTargetView();
              RefreshTargetView(string.Empty);

              // Free容量計算
              UpdateTargetFreeSpace();
              this.Cursor = Cursors.Default;
            }
          }
        }
        finally {
          // This matches the suspend at the start of the try, whichever branch ran.
          BackgroundAnalyzeResume();
        }
      }
    }


    /// <summary>
    /// ターゲットビュー上ドロップ可能かどうか
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    private bool IsAccesptedDropOnTargetView(DragEventArgs e)
    {
      // bOnTarget is never set, so any case that does not return true yields false.
      bool bOnTarget = false;
      uint srcTargetId = 0;
      Point point = targetTreeView.PointToClient(new Point(e.X, e.Y));
      TreeViewHitTestInfo _info = targetTreeView.HitTest(point);

      // srcTargetId stays 0 when the drag carries no source target ID.
      if (e.Data.GetDataPresent("SOLBETOR_TARGET_ID")) {
        srcTargetId = (uint)e.Data.GetData("SOLBETOR_TARGET_ID");
      }
      // Only the first matching format is tested. Song ids need a node under the cursor, playlist
      // info and keywords are accepted anywhere, artist and album need both a source ID and a
      // node, and dropped files must pass IsPlaylistFile.
      if (e.Data.GetDataPresent("KMM_SONG_ID")) {
        if (_info.Node == null) {
          // 範囲外に持っていくと通知なし
        }
        else {
          if (IsAvilableDropForPlaylistNode(_dbMaster.TargetDevice, srcTargetId, _info.Node)) {
            return true;
          }
        }
      }
      else if (e.Data.GetDataPresent("KMM_PLAYLIST_INFO")) {
        // ターゲットビューのどこにドロップしても大丈夫
        return true;
      }
      else if (e.Data.GetDataPresent("SOLBETOR_LIBRARY_KEYWORD")) {
        // ターゲットビューのどこにドロップしても大丈夫
        return true;
      }
      else if ((e.Data.GetDataPresent("SOLBETOR_ARTIST_NAME")) || (e.Data.GetDataPresent("SOLBETOR_ALBUM_NAME"))) {
        // Library ArtistsAlbums のとき
        // ドラッグ元のターゲットIDを取得
        if (e.Data.GetDataPresent("SOLBETOR_TARGET_ID")) {
          // This hit-tests the same screen point as above.
          TreeViewHitTestInfo _infoAlbum = targetTreeView.HitTest(targetTreeView.PointToClient(new Point(e.X, e.Y)));
          srcTargetId = (uint)e.Data.GetData("SOLBETOR_TARGET_ID");
          if (_infoAlbum.Node != null) {
            if (IsAvilableDropForPlaylistNode(_dbMaster.TargetDevice, srcTargetId, _infoAlbum.Node)) {
              return true;
            }
          }
        }
      }
      else if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
        if (IsPlaylistFile(e)) {
          return true;
        }
      }
      return bOnTarget;
    }

    /// <summary>
    /// Static playlists always accept. Dynamic playlists accept only without live update, and other
    /// playlist types fall through to false. A non-playlist node accepts only drops from another
    /// target. For example, dragging from the current target onto All Songs gives equal IDs and
    /// returns false.
    /// </summary>
    private bool IsAvilableDropForPlaylistNode(uint destTargetId, uint srcTargetId, TreeNode node)
    {
      if (targetTreeView.IsPlaylistNode(node)) {
        PlaylistTypeInfo playlistInfo = GetTargetPlaylistType(destTargetId, node.Text);
        switch (playlistInfo.PlaylistTypes) {
          case PlaylistTypes.Static:                      // 静的プレイリスト
            return true;

          case PlaylistTypes.Dynamic:                     // 動的プレイリスト
            // 自動更新オプションがOFFのとき
            if (playlistInfo.PlaylistSubTypes == PlaylistSubTypes.WithoutLiveUpdate) {
              return true;
            }
            else {
              // ライブアップデートプレイリストにはドロップ不可
            }
            break;
        }
      }
      else {
        if (destTargetId != srcTargetId) {    // 異なるターゲットからのドロップだったら追加を許可する
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// ターゲットビューへドロップされたデータを追加する
    /// </summary>
    /// <param name="targetView"></param>
    /// <param name="targetNode"></param>
    /// <param name="data"></param>
    private void pasteToTargetView(IxdavoTreeView targetView, TreeNode targetNode, IDataObject data)
    {
      // Casts the source target ID unconditionally, so every drop handled here must carry
      // SOLBETOR_TARGET_ID.
      uint srcTargetId = (uint)data.GetData("SOLBETOR_TARGET_ID");
      // Stays None unless the node is a playlist node. Below, None marks a drop onto a
      // non-playlist node and selects an empty playlist name.
      PlaylistTypeInfo playlistInfo = new PlaylistTypeInfo(PlaylistTypes.None, PlaylistSubTypes.None);
      if (targetNode != null) {
        if (targetView.IsPlaylistNode(targetNode)) {
          playlistInfo = GetTargetPlaylistType(_dbMaster.TargetDevice, targetNode.Text);
        }
      }
      if (data.GetDataPresent("KMM_SONG_ID")) {     // メインのファイルリストビューからの転送
        if (targetNode == null) {
          // 範囲外に持っていくと通知なし
          return;
        }
        else {
          // A playlist node adds the songs to that playlist. Any other node adds them to the
          // target's song list.
          string[] _song_idlist = (string[])data.GetData("KMM_SONG_ID");
          // 音楽の移動か、プレイリストの移動か
          if (targetView.IsPlaylistNode(targetNode)) {
            AddSongsToPlaylistForTarget(_dbMaster.TargetDevice, targetNode.Text, srcTargetId, _song_idlist);
          }
          else {
            AddSongsToAllSongsForTarget(_dbMaster.TargetDevice, srcTargetId, _song_idlist);
          }
        }
      }
      else if (data.GetDataPresent("SOLBETOR_LIBRARY_KEYWORD")) {
        // ライブラリー、プレイリスト、キーワード
        DragDropKeywordInfo[] keywordInfo = data.GetData("SOLBETOR_LIBRARY_KEYWORD") as DragDropKeywordInfo[];
        // This fallback reads the data as a string array with the keyword ID at index 0 and the
        // name at index 1.
        if (keywordInfo == null) {
          // 単数選択からのドラッグ時はtypeが合わないことがあるので再取得を試みる
          var buf = (string[])data.GetData("SOLBETOR_LIBRARY_KEYWORD");
          keywordInfo = new DragDropKeywordInfo[1];
          keywordInfo[0].KeywordId = buf[0];
          keywordInfo[0].KeywordName = buf[1];
        }

        // Only the first keyword entry is used. A null KeywordId stands for All Songs.
        string keywordId = keywordInfo[0].KeywordId == null ? string.Empty : keywordInfo[0].KeywordId;
        using (DataView _view = _dbMaster.CreateCustomFilteredView(srcTargetId, keywordId, null, null)) {
          if (keywordInfo[0].KeywordId == null) {   // All Songs
            // No is the default button. Any answer but Yes returns before anything is added, which
            // also skips the refresh at the end.
            DialogResult resultAllSongs = MessageBox.Show(Zalnodor.Properties.Resources.String_AllSongsCopy_IsOk,
            this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (resultAllSongs != DialogResult.Yes) {
              return;
            }

            Win32API.PeekPaintMessage();
          }

          // Collects the SONG_ID of every view row, in view order.
          string[] songIdList = new string[_view.Count];
          foreach (int i in LoopContext.Counter(_view.Count)) {
            DataRowView row = _view[i];
            songIdList[i] = (string)row["SONG_ID"];
          }
          if (keywordInfo[0].KeywordId == null) {   // All Songs
            AddSongsToAllSongsForTarget(_dbMaster.TargetDevice, 0, songIdList);
          }
          else {
            // A non-null KeywordId adds the songs under that keyword's ID and name.
            AddKewordToTarget(_dbMaster.TargetDevice, keywordInfo[0].KeywordId, keywordInfo[0].KeywordName, songIdList, false);
          }
        }
      }
      else if (data.GetDataPresent("SOLBETOR_ARTIST_NAME")) {  // Artist
        // targetNodeがnullのときは"ALL SONGS"ノード上にあると考えるのが妥当だが
        // ドロップ受付できないTreeNodeとしてもnullが入りうるのでとりあえず副作用の無い範囲を考えるとこれしかない
        if (targetNode == null) {
          // A null node returns before any data is read, with no refresh.
          return;
        }

        // プレイリスト確認
        // 動的プレイリストに加える場合はライブアップデートではないことが条件
        if ((playlistInfo.PlaylistTypes == PlaylistTypes.None) ||
            (playlistInfo.PlaylistTypes == PlaylistTypes.Static) ||
            (playlistInfo.PlaylistTypes == PlaylistTypes.Dynamic) && (playlistInfo.PlaylistSubTypes == PlaylistSubTypes.WithoutLiveUpdate)) {
          // This runs when the type is None, Static, or Dynamic without live update, because &&
          // binds before ||. None, a non-playlist node, gives an empty playlist name.
          var playlist = (playlistInfo.PlaylistTypes == PlaylistTypes.None) ? string.Empty : targetNode.Text;
          var artistAlbum = (DragDropDataArtistAlbum)data.GetData("SOLBETOR_ARTIST_NAME");
          AddArtistSongsToTarget(_dbMaster.TargetDevice, playlist, srcTargetId, artistAlbum.ArtistName);
        }
      }
      else if (data.GetDataPresent("SOLBETOR_ALBUM_NAME")) {  // Album
        // targetNodeがnullのときは"ALL SONGS"ノード上にあると考えるのが妥当だが
        // ドロップ受付できないTreeNodeとしてもnullが入りうるのでとりあえず副作用の無い範囲を考えるとこれしかない
        if (targetNode == null) {
          return;
        }

        // プレイリスト確認
        // 動的プレイリストに加える場合はライブアップデートではないことが条件
        if ((playlistInfo.PlaylistTypes == PlaylistTypes.None) ||
            (playlistInfo.PlaylistTypes == PlaylistTypes.Static) ||
            (playlistInfo.PlaylistTypes == PlaylistTypes.Dynamic) && (playlistInfo.PlaylistSubTypes == PlaylistSubTypes.WithoutLiveUpdate)) {
          // Follows the same type rule as the artist case, but passes the album name.
          var playlist = (playlistInfo.PlaylistTypes == PlaylistTypes.None) ? string.Empty : targetNode.Text;
          var artistAlbum = (DragDropDataArtistAlbum)data.GetData("SOLBETOR_ALBUM_NAME");
          AddAlbumSongsToTarget(_dbMaster.TargetDevice, playlist, srcTargetId, artistAlbum.AlbumName);
        }
      }
      else if (data.GetDataPresent("SOLBETOR_TARGET_ALLSONG")
            || data.GetDataPresent("SOLBETOR_TARGET_PLAYLIST")) {
        // 異なるターゲット間で移動
        if (_dbMaster.TargetDevice == srcTargetId) {
          // 同一ターゲットの場合は無効。（プレイリストからAll　Songs、All Songsへの追加は行わない)
          return;
        }

        // Stays empty when the drag is SOLBETOR_TARGET_ALLSONG.
        string playlistName = string.Empty;

        if (data.GetDataPresent("SOLBETOR_TARGET_PLAYLIST")) {
          string srcPlaylistName = (string)data.GetData("SOLBETOR_TARGET_PLAYLIST");
          // The dragged value is resolved through GetPlaylistName against the source target.
          playlistName = _dbMaster.GetPlaylistName(srcTargetId, srcPlaylistName);
        }

        // The tree is rebuilt around the copied name only when the copy reports success.
        if (CopyPlaylistToCurrentTarget(_dbMaster.TargetDevice, srcTargetId, playlistName)) {
          this.RefreshTargetView(playlistName);
        }
      }

      // Reached by every path that did not return early. The file list is refreshed, but the
      // target tree is not.
      _dbMaster.RefreshView();
      RefreshViewWithoutTargetView();
    }

    /// <summary>
    /// FileListView に関する初期化を行います。
    /// </summary>
    /// <param name="managedPathContext"></param>
    private void InitializeFileListViewControl(ManagedPathContext managedPathContext)
    {
      // 再生状態のカラムを追加
      this.fileListDataGridView.AddPlayStatusColumn();
      // The grid receives its path context and database before the menu and event handlers are
      // attached.
      this.fileListDataGridView.AddMusicSommelierAnalyzeStatusColumn();

      // データベース アクセスで必要なオブジェクトを引き渡す
      this.fileListDataGridView.DataGridManagedPathContext = managedPathContext;
      this.fileListDataGridView.MasterDataBase = _dbMaster;

      IntilaizeDisplayItemContextMenu();

      // エンターキーが押された時の処理
      this.fileListDataGridView.OnEnterKeyDown += new IxdavoDataGridView.EnterKeyDownEventHandler(fileListDataGridView_OnEnterKeyDown);
      // 再生状態のカラムヘッダがクリックされた時の処理
      this.fileListDataGridView.PlayStateColumnHeaderClick += new System.EventHandler(this.fileListDataGridView_PlayStateColumnHeaderClick);
    }

    /// <summary>
    /// 行選択の変更が通知されたら、ファイルリスト選択時の処理をメインスレッドで行う。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FileListDataGridView_SelectionChanged_EventHandler(object sender, System.EventArgs e)
    {
      // Off the main thread, BeginInvoke queues the handler without waiting. On the main thread it
      // runs at once. Both pass the grid itself as the sender.
      if (MainThreadID != System.Threading.Thread.CurrentThread.ManagedThreadId) {
        this.BeginInvoke(new System.EventHandler(_timerFileListSelect_Tick), new object[] { fileListDataGridView, new System.EventArgs() });
      }
      else {
        _timerFileListSelect_Tick(fileListDataGridView, new System.EventArgs());
      }
    }

    /// <summary>
    /// ファイルリスト上でキー入力があった時の処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FileListDataGridView_KeyDown_EventHadler(object sender, KeyEventArgs e)
    {
      // Delete キーを押されたとき
      if (e.KeyCode == Keys.Delete) {
        // Delete takes effect only when the file delete menu is available.
        if (IsFileDeleteMenuAvailable()) {
          // ファイルリストの削除
          fileListContext_Delete_Click(this, new System.EventArgs());
        }
      }
    }


    /// <summary>
    /// マウスがセルの範囲内でクリックされた
    /// 右クリックのときは、その行を選択状態として、コンテキストメニュー表示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FileListDataGridView_CellMouseDown_EventHandler(object sender, DataGridViewCellMouseEventArgs e)
    {
      // Left clicks have no effect. Clicks on rows return here, and header clicks fall past the
      // right-button test.
      if (e.Button == MouseButtons.Left)        // マウスの左ボタン
      {
        // 行選択以外
        if (e.RowIndex != -1) {
          // シングルクリック
          if (e.Clicks == 1) {
            return;
          }

          // ダブルクリック
          if (e.Clicks == 2) {
            return;
          }
        }
      }
      if (e.Button == MouseButtons.Right)        // マウスの右ボタン
      {
        // 行選択以外
        if (e.RowIndex != -1) {
          // Context Menu を表示する前に選択行を変更する。
          if (fileListDataGridView.Rows[e.RowIndex].Selected == false) {
            // An unselected row becomes the only selection, so the menu acts on the clicked row. A
            // row that is already selected keeps any multi-selection.
            fileListDataGridView.ClearSelection();
            fileListDataGridView.Rows[e.RowIndex].Selected = true;
            fileListDataGridView.CurrentCell = fileListDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
          }
          // The flag is false for clicks on rows and true for right clicks outside the rows.
          _fileListViewContextMenuCancel = false;
          ToolStripMenuItem menuItemAddPlaylistToTarget = null;
          uint targetID = fileListDataGridView.NowTargetID;
          menuItemAddPlaylistToTarget = (ToolStripMenuItem)fileListContext.Items["fileListContext_AddPlaylistToTarget"];

          // Fills the add-to-playlist submenu from the target tree before the context menu opens.
          FileListViewContextMenu_AddToPlaylistNme(
            menuItemAddPlaylistToTarget,
            targetTreeView,
            _otherPlaylistListForTarget,
            fileListContext_AddPlaylistToTarget_Click,
            fileListViewContextAddOtherPlaylistToTarget_Click);

          return;
        }
        // 行選択エリア外なら、
        _fileListViewContextMenuCancel = true;

      }
    }

    /// <summary>
    /// セルのダブルクリックでプレイヤー再生
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FileListDataGridView_CellDoubleClick_EventHandler(object sender, DataGridViewCellEventArgs e)
    {
      PlaybackStartByIndex(e.RowIndex);
    }

    /// <summary>
    /// エンターキーが押された時に再生を開始
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void fileListDataGridView_OnEnterKeyDown(object sender, EventArgs e)
    {
      this.PlaybackByEnterKey();
    }

    /// <summary>
    /// 再生状態のカラムヘッダがクリックされた時の処理
    /// アーティスト・アルバムの選択と検索条件をクリアしてファイルリストを更新し、
    /// ソートが適用されていた場合はそのソートを解除する
    /// </summary>
    private void fileListDataGridView_PlayStateColumnHeaderClick(System.Object sender, System.EventArgs e)
    {
      // View updates and row selection are held while the artist box, album box and search are
      // reset. Updates are re-enabled and sorting is locked before a single refresh.
      try {
        DisableFileListViewUpdate();
        LockRowSelection();

        //artist,album listの選択を先頭に戻す
        artistListBox.SelectedIndex = 0;
        albumListBox.SelectedIndex = 0;

        //検索バーの×ボタンを押したときと同じ処理とします
        SearchBar_DeleteButton_Click_EventHandler(this, System.EventArgs.Empty);

        EnableFileListViewUpdate();
        LockFileListViewSort();

        _dbMaster.RefreshView();
        this.RefreshFileListView();
      }
      finally {
        // These steps run even if a reset throws. They release the row lock, clear any sorted
        // column when sorting is allowed, and re-enable updates and sorting.
        UnlockRowSelection();
        if (fileListDataGridView.IsSortAvailable) {
          ClearSortedColumnStting();
        }
        EnableFileListViewUpdate();
        UnlockFileListViewSort();
      }
    }

    /// <summary>
    /// セルの書式設定が必要なタイミングで呼ばれるハンドラですが、
    /// ここでは日付についてローカルタイムにコンバートするのにだけ使用しています。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FileListDataGridView_CellFormatting_EventHandler(object sender, DataGridViewCellFormattingEventArgs e)
    {
      // Only the three date columns are changed. Every other column keeps its value.
      DataGridView dgv = (DataGridView)sender;
      DataGridViewColumn colum = dgv.Columns[e.ColumnIndex];

      //ファイル日付、作成日付、変更日付をローカルタイムに変更
      if (colum.Name == "FILE_CREATE_DATE" ||
          colum.Name == "MODIFIED" ||
          colum.Name == "CREATED"){
        // A DBNull value becomes empty text so the string checks below can run.
        if (e.Value is DBNull) {
          e.Value = string.Empty;
        }
        if ((string)e.Value != "") {
          try {
            // The stored text must match the invariant pattern exactly. It is read as UTC,
            // converted to local time and shown with the short date and short time formats.
            DateTime dtime = DateTime.ParseExact( (string)e.Value, "yyyy'-'MM'-'dd' 'HH':'mm':'ss"
                                                , System.Globalization.DateTimeFormatInfo.InvariantInfo            
                                                , System.Globalization.DateTimeStyles.AssumeUniversal).ToLocalTime();
            e.Value = dtime.ToShortDateString() + " " + dtime.ToShortTimeString();
          }
          catch (Exception) {
            // Text that does not parse is shown as empty.
            e.Value = "";
          }
        }
      }
    }

    #endregion メソッド
  }
}

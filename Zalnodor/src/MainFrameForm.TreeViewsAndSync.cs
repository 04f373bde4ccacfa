/*
 * Drives the main form's two tree views and its sync panel. The library tree and the device tree
 * each set the playlist on the shared _dbMaster when their selection changes, clear search and
 * artist/album filters, and reload the file list. IsSelectedLibraryView decides which tree's
 * AfterSelect is honoured, and each tree's Enter handler flips it. Drags carry ids in custom
 * clipboard formats, and a target id of 0u stands for the library. A sync runs its checks on the
 * UI thread, then runs backgroundWorkerSync. Overwrite questions from the worker are shown on the
 * UI thread while the worker waits on a wait handle.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;

using Zalnodor;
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

#endregion

namespace Zalnodor
{
    public partial class MainFrameForm : System.Windows.Forms.Form,System.Windows.Forms.IMessageFilter
    {
        #region Controls Initialize

        /// <summary>
        /// Builds the library tree: the all-songs node at view index 0, then eight keyword
        /// playlists at indexes 1 through 8, each with a fixed id string. Because every call uses
        /// ++viewIndex, an entry's index is its position in this list, so inserting or reordering a
        /// line shifts the index of every later entry.
        /// </summary>
        private void InitializeLibraryViewControl()
        {                        
            int viewIndex = 0;

            this.libraryTreeView.Initialize("AllSongs", Properties.Resources.String_AllSongs, viewIndex);
            // libraryViewContextMenu_Opening and LibraryTreeView_MouseClick adjust which items of
            // this menu are enabled.
            this.libraryTreeView.ContextMenuStrip = this.libraryViewContextMenu;

			// プレイリストを追加していく
			this.libraryTreeView.AddPlaylist("Picnic", Properties.Resources.String_Keyword_Picnic, ++viewIndex, "13277d3f-fbe8-4158-9907-da61c85b99d9");
            this.libraryTreeView.AddPlaylist("Party", Properties.Resources.String_Keyword_Party, ++viewIndex, "b5ff37ef-da91-4451-b3ba-05449a3c2cc0");
            this.libraryTreeView.AddPlaylist("Pop", Properties.Resources.String_Keyword_Pop, ++viewIndex, "09205891-76e4-4451-ab91-30c9410f3208");
            this.libraryTreeView.AddPlaylist("Melancholy", Properties.Resources.String_Keyword_Melancholy, ++viewIndex, "2326dea7-c25b-4f4c-a206-d1f041a6e2f9");
            this.libraryTreeView.AddPlaylist("Comfort", Properties.Resources.String_Keyword_Comfort, ++viewIndex, "d0999564-6816-42e3-9a1a-24666cdb810b");
            this.libraryTreeView.AddPlaylist("HighSpeed", Properties.Resources.String_Keyword_HighSpeed, ++viewIndex, "20857e18-95b0-46b3-be98-536253db0670");
            this.libraryTreeView.AddPlaylist("SlowSpeed", Properties.Resources.String_Keyword_SlowSpeed, ++viewIndex, "f10b1d0c-3da8-4188-994b-f41cae4996e0");
            this.libraryTreeView.AddPlaylist("Hard", Properties.Resources.String_Keyword_Hard, ++viewIndex, "42bb1957-233e-4ff3-a617-8d6c592a3d48");
        }

        #endregion

        #region LibraryTreeView 操作

        # region LibraryTreeView イベントハンドラ

        /// <summary>
        /// Runs when focus enters the library tree. It marks the library header active, turns off
        /// auto-playlist mode in the list, and flags the library view as selected so that
        /// LibraryTreeView_AfterSelect no longer returns early. If the list still shows device
        /// content, the handler reloads it from the library's selected node.
        /// </summary>
        private void LibraryTreeView_Enter_EventHandler(object sender, EventArgs e)
        {
            this.headerStrip_Target.IsActive = false;
            this.headerStrip_Library.IsActive = true;

            this.fileListDataGridView.IsAutoPlaylist = false;
            this.SetSelectedLibraryView(true);

            // 対象デバイス未接続時のファイルパスがおかしくなる不具合修正
            if (this.fileListDataGridView.DisplayMode != DISPLAY_MODE.LibraryAll &&
                this.fileListDataGridView.DisplayMode != DISPLAY_MODE.LibraryPlaylist)
            {
                // Set when focus came from a mouse press on a node other than the selected one.
                // That click changes the selection and raises AfterSelect by itself, so calling it
                // here would first load the old node for nothing.
                bool bSkip = false;
                TreeNode selectedNode = this.libraryTreeView.SelectedNode;
                if (selectedNode != null)
                {
                    // 対象ツリービューの範囲にあるか？
                    Point clientPoint;
                    // Control.MousePosition is in screen coordinates. Converting it to client
                    // coordinates lets ClientRectangle.Contains and GetNodeAt test it against the
                    // tree.
                    clientPoint = this.libraryTreeView.PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y));

                    if (this.libraryTreeView.ClientRectangle.Contains(clientPoint))
                    {
                        // ツリービュー範囲にフォーカスがあるか？
                        if( (Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left ||
                            (Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right)
                        {
                            TreeNode node = this.libraryTreeView.GetNodeAt(clientPoint);

                            if (node != null)
                            {
                                // Nodes are compared by their text, so a press on another node
                                // with the same text is treated as a press on the selected node.
                                if (node.Text != selectedNode.Text)
                                {
                                    bSkip = true;
                                }
                            }

                        }
                    }
                }

                if (!bSkip)
                {
                    // Reloads the list for the current selection, as if it had just changed,
                    // because focus arriving on an already selected node raises no AfterSelect.
                    LibraryTreeView_AfterSelect_EventHandler(sender,new TreeViewEventArgs(this.libraryTreeView.SelectedNode));
                }
            }
        }

        /// <summary>
        /// Handles a drop onto a library node, and only when IsAcceptDropOnLibraryView agrees. Song
        /// ids are added to the playlist named by the node's text when the drag says it came from
        /// the library. Dropped files are imported into the library, and also into the node's
        /// playlist when the node is a playlist.
        /// </summary>
        private void LibraryTreeView_DragDrop_EventHandler(object sender, DragEventArgs e)
        {
            if (IsAcceptDropOnLibraryView(e))
            {
                Point clientPoint;
                clientPoint = this.libraryTreeView.PointToClient(new Point(e.X, e.Y));

                TreeNode node = this.libraryTreeView.GetNodeAt(clientPoint.X, clientPoint.Y);
                if (node != null)
                {
                    if (e.Data.GetDataPresent("KMM_SONG_ID") && e.Data.GetDataPresent("SOLBETOR_TARGET_ID"))
                    {
                        String toPlaylistName = node.Text;
                        string[] objIds = (string[])e.Data.GetData("KMM_SONG_ID");
                        uint targetId = (uint)e.Data.GetData("SOLBETOR_TARGET_ID");
                        // 0u is the library's target id, the same value LibraryTreeView_ItemDrag
                        // sets. Song ids dragged from a device are not added here.
                        if (targetId.Equals(0u) && objIds != null)
                        {
                            this.SetSongToPlaylist(0u, toPlaylistName, objIds);
                            return;
                        }
                    }
                    else if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    {
                        string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);
                        string playlist = null;
                        if (this.libraryTreeView.IsPlaylistNode(node))
                        {
                            playlist = node.Text;
                        }
                        // Background analysis is suspended for the duration of the import and
                        // resumed right after it.
                        this.BackgroundAnalyzeSuspend();
                        this.FileImportExecute(paths, true, 0u, playlist);
                        this.BackgroundAnalyzeResume();
                    }
                }
            }
        }

        /// <summary>
        /// DragEnter and DragOver run the same test because acceptance depends on the node under
        /// the pointer, which changes while the drag moves.
        /// </summary>
        private void LibraryTreeView_DragEnter_EventHandler(object sender, DragEventArgs e)
        {
            if (IsAcceptDropOnLibraryView(e))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void LibraryTreeView_DragOver_EventHandler(object sender, DragEventArgs e)
        {
            if (IsAcceptDropOnLibraryView(e))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Ignored while the device tree is active. For the node named "AllSongs", the one created
        /// by Initialize, the playlist name is cleared to empty. For any other node it is set from
        /// the node's Tag. Either assignment happens only when the current name or the list's
        /// display mode differs from what the node needs, so reselecting the same node in the same
        /// mode assigns nothing.
        /// </summary>
        private void LibraryTreeView_AfterSelect_EventHandler(object sender, TreeViewEventArgs e)
        {
            if (!this.IsSelectedLibraryView)
            {
                return;
            }

            // Each BeginNodeUpdate here is paired with the EndNodeUpdate after the refresh, inside
            // the non-null branch.
            BeginNodeUpdate();

            TreeNode selectNode = e.Node;
            if (selectNode != null)
            {
                if (selectNode.Name.Equals("AllSongs"))
                {
                    if (this._dbMaster.PlaylistName != ""
                        || this.fileListDataGridView.DisplayMode != DISPLAY_MODE.LibraryAll)
                    {
                        this._dbMaster.PlaylistName = "";
                    }
                }
                else
                {
                    if (this._dbMaster.PlaylistName != selectNode.Text
                        || this.fileListDataGridView.DisplayMode != DISPLAY_MODE.LibraryPlaylist)
                    {
                        this._dbMaster.PlaylistName = (string)selectNode.Tag;
                    }
                }

                this.UpdateFileListViewTitle(selectNode.Text);

                // Empties the search bar through its delete button handler and resets the artist
                // and album selections with null, so the new list starts unfiltered.
                this.SearchBar_DeleteButton_Click_EventHandler(this, EventArgs.Empty);
                this._dbMaster.SelectArtists(null);
                this._dbMaster.SelectAlbums(null);

                this.fileListDataGridView.ClearRowSelectionChangingState();

                // Refreshes the list and the library side; the device tree itself is not rebuilt
                // here.
                this.RefreshViewWithoutTargetView(true);
                EndNodeUpdate();
            }
        }

        /// <summary>
        /// A right click on an unfocused tree gives it focus first. The Enter handler then switches
        /// the active view before the node under the pointer is selected and its menu is used.
        /// </summary>
        private void LibraryTreeView_MouseDown_EventHandler(object sender, MouseEventArgs e)
        {
            //右クリック処理でTreeのフォーカスが変わっているかチェック
            if(!this.libraryTreeView.Focused && (e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                this.libraryTreeView.Focus();
            }
        }

        /// <summary>
        /// Forgets _mouseDownPoint once the pointer leaves the system drag rectangle centred on it.
        /// For example, with a 4x4 drag size and a press at (100,50), the rectangle covers x 98 to
        /// 101 and y 48 to 51, so a move to (102,50) clears the point.
        /// </summary>
        private void LibraryTreeView_MouseMove_EventHandler(object sender, MouseEventArgs e)
        {
            if (this._mouseDownPoint != Point.Empty)
            {
                Rectangle rectDragTreshold = new Rectangle(
                    this._mouseDownPoint.X - SystemInformation.DragSize.Width / 2,
                    this._mouseDownPoint.Y - SystemInformation.DragSize.Height / 2,
                    SystemInformation.DragSize.Width,
                    SystemInformation.DragSize.Height);

                if (!rectDragTreshold.Contains(e.X, e.Y))
                {
                    this._mouseDownPoint = Point.Empty;
                }
            }
       }

        /// <summary>
        /// Selects the dragged node first so that the list follows it, then offers it as a
        /// one-entry keyword array made from the node's Tag and text, marked with target id 0u for
        /// the library. The drag starts only if BeginDragImage succeeds. DoDragDrop returns when
        /// the drag ends, so EndDragImage runs afterwards.
        /// </summary>
        private void LibraryTreeView_ItemDrag_EventHandler(object sender, ItemDragEventArgs e)
        {
            TreeNode node = (TreeNode)e.Item;
            if (node != null)
            {
                if (node.IsSelected.Equals(false))
                {
                    this.libraryTreeView.SelectedNode = node;
                }

                DragDropKeywordInfo[] keywordInfos = new DragDropKeywordInfo[1];
                keywordInfos[0].KeywordId = (string)node.Tag;
                keywordInfos[0].KeywordName = node.Text;

                DataObject data = new DataObject();
                data.SetData("SOLBETOR_LIBRARY_KEYWORD", keywordInfos);
                data.SetData("SOLBETOR_TARGET_ID", 0u);

                if (BeginDragImage(this.libraryTreeView, node.Bounds))
                {
                    this.libraryTreeView.DoDragDrop(data, DragDropEffects.Copy);
                    EndDragImage();
                }
            }
        }

        /// <summary>
        /// On a right click over a node, a playlist node enables every menu item. Any other node
        /// disables every item except libraryContext_AddNewPlaylist, which keeps its current state.
        /// The node under the pointer then becomes the selection, which the menu's Opening handler
        /// and the delete and rename items act on.
        /// </summary>
        private void LibraryTreeView_MouseClick_EventHandler(object sender, MouseEventArgs e)
        {
            if(e.Button.Equals(MouseButtons.Right))
            {
                TreeViewHitTestInfo info = this.libraryTreeView.HitTest(e.X,e.Y);

                if(info.Node != null)
                {
                    //プレイリストだったら全て選択可能
                    if(this.libraryTreeView.IsPlaylistNode(info.Node))
                    {
                        foreach( ToolStripItem item in this.libraryViewContextMenu.Items )
                        {
                            item.Enabled = true;
                        }
                    }
                    else
                    {
                        foreach( ToolStripItem item in this.libraryViewContextMenu.Items )
                        {
                            if(!item.Name.Equals("libraryContext_AddNewPlaylist"))
                            {
                                item.Enabled = false;
                            }
                        }
                    }
                    //選択状態に
                    TreeNode node = this.libraryTreeView.GetNodeAt( e.X, e.Y );
                    this.libraryTreeView.SelectedNode = node;
                }
            }

        }

        #endregion

        #region LibraryTreeView プロパティ処理

        /// <summary>
        /// Accepts only a file drop that lands over a node which is not a playlist, and only when
        /// IsPlaylistFile rejects the payload. Any other case, including a drop on empty space or a
        /// non-file payload, returns false. For example, audio files over the all-songs node give
        /// true, and the same files over the Picnic node give false.
        /// </summary>
        private bool IsAcceptDropOnLibraryView( DragEventArgs e )
        {
            bool isAccept = false;

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Point mousePoint = this.libraryTreeView.PointToClient(new Point(e.X, e.Y));
                TreeViewHitTestInfo info = this.libraryTreeView.HitTest(mousePoint);
                if (info.Node != null)
                {
                    if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    {
                        if (this.libraryTreeView.IsPlaylistNode(info.Node))
                        {
                            return false;
                        }
                        else if (this.IsPlaylistFile(e))
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }

            //どこにも当てはまらないならfalse
            return isAccept;
        }

        #endregion

        #region LibraryTreeView ContextMenu

        /// <summary>
        /// The first node, the all-songs node at index 0, can be neither deleted nor renamed; every
        /// other node can. With no selection the menu does not open at all.
        /// </summary>
        private void libraryViewContextMenu_Opening(object sender, CancelEventArgs e)
        {
            TreeNode node = this.libraryTreeView.SelectedNode;

            if (node != null)
            {
                if (node.Index == 0)
                {
                    this.libraryContext_DeletePlaylist.Enabled = false;
                    this.libraryContext_ChangePlaylistName.Enabled = false;
                }
                else
                {
                    this.libraryContext_DeletePlaylist.Enabled = true;
                    this.libraryContext_ChangePlaylistName.Enabled = true;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }
        
        /// <summary>
        /// After a Yes answer, the displayed playlist is first moved to a neighbour of the doomed
        /// node: the next node, else the previous one, else all songs. The index &gt; 1 test keeps
        /// the all-songs node at index 0 from being chosen by its text; it gets the empty name
        /// instead. The column layout is captured before the switch and restored after it.
        /// </summary>
        private void libraryContext_DeletePlaylist_Click(object sender, EventArgs e)
        {
            TreeNode node = this.libraryTreeView.SelectedNode;
            if (node != null)
            {
                if (MessageBox.Show(
                    Zalnodor.Properties.Resources.String_DeleteMessage_Playlist,
                    this.ProductName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    //次にあるものへ表示順等をコピー
                    List<DisplayItemInfo> preDisplayInfo = GetDisplayedColumnInfo();

                    if (node.NextNode != null)
                    {
                        _dbMaster.PlaylistName = node.NextNode.Text;
                    }
                    else if (node.Index > 1)
                    {
                        _dbMaster.PlaylistName = node.PrevNode.Text;
                    }
                    else
                    {
                        _dbMaster.PlaylistName = "";
                    }

                    SetDisplayedColumnInfo(preDisplayInfo);

                    string name = node.Text;
                    // The id is read before DeletePlaylist, while the playlist still exists.
                    // Clipboard data that refers to the playlist is updated by id, and playback by
                    // name.
                    string delId = this._dbMaster.GetPlaylistID(0u, name);

                    this._dbMaster.DeletePlaylist(0u, name);

                    this.UpdateClipboardPlaylistInfoAfterDeletePlaylist(0u, delId);
                    this.StopPlaybackAfterPlaylistDeleted(0u, name);
                }
            }
        }

        /// <summary>
        /// Focuses the tree before the label edit starts on its selected node.
        /// </summary>
        private void libraryContext_ChangePlaylistName_Click(object sender, EventArgs e)
        {
            this.libraryTreeView.Focus();
            this.libraryTreeView.BeginLabelEdit();
        }

        /// <summary>
        /// 0u creates the playlist on the library side.
        /// </summary>
        private void libraryContext_AddNewPlaylist_Click(object sender, EventArgs e)
        {
            this.CreateNewPlaylist(0u,TreeViewPlaylistIcon.Playlist);
        }

        #endregion

        #endregion

        #region TargetTreeView 操作

        private void InitializeTargetViewControl()
        {
            // The all-songs node of the selected device; its playlists are added by RefreshTargetView.
            this.targetTreeView.Initialize("AllSongs", Properties.Resources.String_AllSongs, (int)TreeViewPlaylistIcon.AllSong);
        }

        # region TargetTreeView イベントハンドラ

        private void TargetTreeView_Enter_EventHandler(object sender, EventArgs e)
        {
            this.headerStrip_Library.IsActive = false;
            this.headerStrip_Target.IsActive = true;

            // Clearing the library flag lets TargetTreeView_AfterSelect stop returning early.
            this.SetSelectedLibraryView(false);

            // The selection event is invoked directly when the list still shows the library,
            // because focus returning to an already selected node raises no AfterSelect.
            if (this.fileListDataGridView.DisplayMode == DISPLAY_MODE.LibraryAll ||
                this.fileListDataGridView.DisplayMode == DISPLAY_MODE.LibraryPlaylist)
            {
                if (this.targetTreeView.SelectedNode != null)
                {
                    TargetTreeView_AfterSelect_EventHandler(sender, new TreeViewEventArgs(this.targetTreeView.SelectedNode));
                }
            }
        }

        private void TargetTreeView_AfterSelect_EventHandler(object sender, TreeViewEventArgs e)
        {
            // Selection changes are ignored while the library view is active, so rebuilding the
            // target tree does not reload the list.
            if (this.IsSelectedLibraryView)
            {
                return;
            }

            BeginNodeUpdate();

            TreeNode selectNode = e.Node;
            if (selectNode != null)
            {
                // The all-songs node uses an empty playlist name.
                string playlistName = string.Empty;
                bool isAutoPlaylist = false;
                // A device playlist whose sub-type is WithLiveUpdate is shown in auto-playlist
                // mode; the all-songs node never is.
                if (this.targetTreeView.IsPlaylistNode(selectNode))
                {
                    playlistName = selectNode.Text;
                    PlaylistTypeInfo info = GetTargetPlaylistType(this._dbMaster.TargetDevice, playlistName);
                    isAutoPlaylist = (info.PlaylistSubTypes == PlaylistSubTypes.WithLiveUpdate);
                }
                // Assigns the name even when it is unchanged if no target is selected yet. For
                // example, the empty all-songs name on a freshly chosen device still selects that
                // device's songs.
                if (!this._dbMaster.IsTargetSelected || this._dbMaster.TargetPlaylistName != playlistName)
                {
                    this._dbMaster.TargetPlaylistName = playlistName;
                }
                this.fileListDataGridView.IsAutoPlaylist = isAutoPlaylist;

                this.UpdateFileListViewTitle(selectNode.Text);

                this.SearchBar_DeleteButton_Click_EventHandler(this, EventArgs.Empty);
                this._dbMaster.SelectArtists(null);
                this._dbMaster.SelectAlbums(null);

                this.fileListDataGridView.ClearRowSelectionChangingState();

                this.RefreshViewWithoutTargetView(true);
                EndNodeUpdate();
            }
        }

        private void TargetTreeView_MouseDown_EventHandler(object sender, MouseEventArgs e)
        {
            //右クリック処理でTreeのフォーカスが変わっているかチェック
            if (!this.targetTreeView.Focused && (e.Button & MouseButtons.Right) == MouseButtons.Right)
            {
                this.targetTreeView.Focus();
            }
        }

        private void TargetTreeView_MouseClick_EventHandler(object sender, MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Right))
            {
                TreeNode node = this.targetTreeView.GetNodeAt(e.X, e.Y);
                if (node != null)
                {
                    //選択状態に
                    this.targetTreeView.SelectedNode = node;
                }
            }
        }

        /// <summary>
        /// The Delete key removes the selection from the device, except while a sync is running.
        /// </summary>
        private void TargetTreeView_KeyDown_EventHandler(object sender, KeyEventArgs e)
        {
            // Delete キーを押されたとき
            if (e.KeyCode == Keys.Delete)
            {
                if (this.targetTreeView.SelectedNode != null && !this.IsSynchronousProcessing)
                {
                    this.TargetViewFileDelete();
                }
            }
        }

        /// <summary>
        /// Label editing is also refused for the whole tree while a sync is running.
        /// </summary>
        private void TargetTreeView_BeforeLabelEdit_EventHandler(object sender, NodeLabelEditEventArgs e)
        {
            // Only playlists are renamed; the all-songs node keeps its name.
            if (e.Node == null || !this.targetTreeView.IsPlaylistNode(e.Node) || this.IsSynchronousProcessing)
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Renames the device playlist. An empty name or a name another playlist has is refused;
        /// the tree is rebuilt afterwards through PostCancelLabelEdit.
        /// </summary>
        private void TargetTreeView_AfterLabelEdit_EventHandler(object sender, NodeLabelEditEventArgs e)
        {
            // null: the edit ended without a change
            if (e.Label == null)
            {
                return;
            }

            string oldName = e.Node.Text;
            // Whitespace is trimmed from both ends. " Road " becomes "Road", and a label of only
            // spaces becomes empty and is refused below.
            string newName = e.Label.Trim();
            // The tree never keeps the typed text. PostCancelLabelEdit later shows the final name:
            // the new one after a successful rename, the old one otherwise.
            e.CancelEdit = true;

            if (newName == oldName)
            {
                return;
            }
            // The refusal is shown once the edit has ended: a dialog shown inside the edit would
            // end the edit again when the editor loses focus.
            if (newName.Length == 0)
            {
                this.PostLabelEditError(Zalnodor.Properties.Resources.String_NoTargetName);
                this.PostCancelLabelEdit(this.targetTreeView, oldName);
                return;
            }
            if (this.targetTreeView.IsSamePlaylistName(newName))
            {
                this.PostLabelEditError(Zalnodor.Properties.Resources.String_SamePlaylistNameError);
                this.PostCancelLabelEdit(this.targetTreeView, oldName);
                return;
            }

            uint targetId = this._dbMaster.TargetDevice;
            try
            {
                // Renames in the database first, then updates any playback that refers to the old
                // name.
                this._dbMaster.RenamePlaylist(targetId, oldName, newName);
                this.PlaybackPlaylistNameChanged(targetId, newName, oldName);
            }
            catch (MusicRecordException ex)
            {
                // Only a duplicate-name error shows a message. Any other MusicRecordException
                // reverts the label silently, and other exception types are not caught here.
                if (ex.errorType == MusicRecordException.ErrorType.PlaylistSameName)
                {
                    this.PostLabelEditError(Zalnodor.Properties.Resources.String_SamePlaylistNameError);
                }
                newName = oldName;
            }
            this.PostCancelLabelEdit(this.targetTreeView, newName);
        }

        /// <summary>
        /// BeginInvoke queues the message box on the form's message loop and returns at once.
        /// </summary>
        private void PostLabelEditError(string message)
        {
            this.BeginInvoke((MethodInvoker)delegate
            {
                MessageBox.Show(message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
        }

        private void TargetTreeView_ItemDrag_EventHandler(object sender, ItemDragEventArgs e)
        {
            TreeNode node = (TreeNode)e.Item;
            if (node != null)
            {
                if (node.IsSelected.Equals(false))
                {
                    this.targetTreeView.SelectedNode = node;
                }

                // A playlist travels as its id, the all-songs node as the device's songs.
                uint targetId = this._dbMaster.TargetDevice;
                DataObject data = new DataObject();
                data.SetData("SOLBETOR_TARGET_ID", targetId);
                if (this.targetTreeView.IsPlaylistNode(node))
                {
                    // The playlist id is looked up by the node's text when the drag starts.
                    data.SetData("SOLBETOR_TARGET_PLAYLIST", this._dbMaster.GetPlaylistID(targetId, node.Text));
                }
                else
                {
                    data.SetData("SOLBETOR_TARGET_ALLSONG", targetId);
                }

                if (BeginDragImage(this.targetTreeView, node.Bounds))
                {
                    this.targetTreeView.DoDragDrop(data, DragDropEffects.Copy);
                    EndDragImage();
                }
            }
        }

        private void TargetTreeView_DragEnter_EventHandler(object sender, DragEventArgs e)
        {
            if (IsAccesptedDropOnTargetView(e))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Re-tests on every move, because acceptance can depend on what lies under the pointer.
        /// </summary>
        private void TargetTreeView_DragOver_EventHandler(object sender, DragEventArgs e)
        {
            TargetTreeView_DragEnter_EventHandler(sender, e);
        }

        private void TargetTreeView_DragDrop_EventHandler(object sender, DragEventArgs e)
        {
            if (!IsAccesptedDropOnTargetView(e))
            {
                return;
            }

            // A playlist file becomes a new playlist of the device.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only the first dropped path is imported; any further paths are ignored.
                this.AsyncImportPlaylist(this._dbMaster.TargetDevice, paths[0]);
                return;
            }

            Point clientPoint = this.targetTreeView.PointToClient(new Point(e.X, e.Y));
            // GetNodeAt returns null over empty space, and pasteToTargetView receives that node
            // unchanged.
            TreeNode node = this.targetTreeView.GetNodeAt(clientPoint.X, clientPoint.Y);

            // Row selection stays locked while the paste runs. Free space is recalculated
            // afterwards because the paste may have written to the device.
            this.LockRowSelection();
            this.pasteToTargetView(this.targetTreeView, node, e.Data);
            this.UnlockRowSelection();
            this.UpdateTargetFreeSpace();
        }

        #endregion

        #region TargetTreeView ContextMenu

        /// <summary>
        /// Opens only when a node is selected and the current device id is in TargetDevices. Every
        /// item is disabled during a sync. The two new-playlist items also follow the enabled state
        /// of the matching main-menu items.
        /// </summary>
        private void targetViewContextMenu_Opening(object sender, CancelEventArgs e)
        {
            TreeNode node = this.targetTreeView.SelectedNode;

            if (node != null && this._dbMaster.TargetDevices.ContainsKey(this._dbMaster.TargetDevice))
            {
                // The all-songs node at index 0 cannot be renamed and has no properties; deleting
                // it deletes the device's songs.
                bool isPlaylist = this.targetTreeView.IsPlaylistNode(node);
                this.targetContext_Delete.Enabled = !this.IsSynchronousProcessing;
                this.targetContext_ChangePalylistName.Enabled = isPlaylist && !this.IsSynchronousProcessing;
                this.targetContext_Property.Enabled = isPlaylist && !this.IsSynchronousProcessing;
                this.targetContext_NewPalylist.Enabled = this.mainMenu_FileMenu_NewPlaylist.Enabled && !this.IsSynchronousProcessing;
                this.targetContext_NewAutoPalylist.Enabled = this.mainMenu_FileMenu_AutoPlaylist.Enabled && !this.IsSynchronousProcessing;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void targetContext_Delete_Click(object sender, EventArgs e)
        {
            this.TargetViewFileDelete();
        }

        private void targetContext_ChangePalylistName_Click(object sender, EventArgs e)
        {
            this.targetTreeView.Focus();
            this.targetTreeView.BeginLabelEdit();
        }

        private void targetContext_NewPalylist_Click(object sender, EventArgs e)
        {
            this.CreateNewStaticPlaylist();
        }

        #endregion

        #endregion

        #region Sync Panel 操作

        #region Sync Panel コントロールの有効化・更新制御

        /// <summary>
        /// Resets the panel: the button follows device availability, and the progress display shows
        /// 0% with the default tooltip.
        /// </summary>
        private void InitializeSyncPanel()
        {
            //コントロール有効状態の更新・リセット
            UpdateSyncButtonEnabled();
            UpdateSyncPanelProgress(0, 0, false);
        }

        /// <summary>
        /// The sync button and percentage label are enabled only when IsActiveTargetDevice finds a
        /// usable folder for the current device.
        /// </summary>
        private void UpdateSyncButtonEnabled()
        {
            if (IsActiveTargetDevice())
            {
                this.syncExcuteButton.Enabled = true;
                this.syncPanel_Percentage.Enabled = true;
            }
            else
            {
                this.syncExcuteButton.Enabled = false;
                this.syncPanel_Percentage.Enabled = false;
            }
        }

        #endregion

        # region Sync Panel プロパティ制御

		/// <summary>
		/// 同期処理中か？
		/// </summary>
		private bool IsSynchronousProcessing
		{
			get { return _synchronousProcessing; }
			set { _synchronousProcessing = value; }
		}

        /// <summary>
        /// Reads the device list again through ReadDevices and looks up the current target id. The
        /// device counts as usable only when its target folder resolves to a non-empty real path.
        /// An unknown id, a null path or an empty path all give false.
        /// </summary>
        private bool IsActiveTargetDevice()
        {
            bool isUseable = false;
            
            ITargetDictionary devices = this._dbMaster.ReadDevices();
            ITargetDevice targetDevice;

            if (devices.TryGetValue(this._dbMaster.TargetDevice, out targetDevice))
            {
                string realPath = this._managedPathContext.GetRealPath(targetDevice.TargetFolder);
                if (realPath == null || realPath == "")
                {
                    isUseable = false;
                }
                else
                {
                    isUseable = true;
                }
            }

            return isUseable;
        }

        //プログレス部分更新
		/// <summary>
		/// 同期の進度更新
		/// </summary>
        private void UpdateSyncPanelProgress(int now, int max, bool enabled)
        {
            if (enabled)
            {
                //シンクプロセスの途中でProgressBarの表示が切り替わる際
                //最大値は切り替わるのに、現在値では一部追加書き込み処理後の値が来ることがあるので、
                //もし、最大値を上回っていたら強制的にバーを一杯にして、これ以上動かないようにする
                if (now > max)
                {
                    now = max;
                }

                // For example, now 120 and max 100 are clamped to 100. In the first phase that
                // shows 90%; once _IsOnePassCompleted is set it shows 100%.
                int ratio = GetSyncProgressValue(now, max, this._IsOnePassCompleted);

				string text = string.Format("{0}%", ratio);

                this.syncPanel_Percentage.Text = text;
                this.syncExcuteButton.Percentage = ratio;

                this.toolTipMainFrame.SetToolTip(this.syncExcuteButton, text);
            }
            else
            {
                this.syncPanel_Percentage.Text = "0%";
                this.syncExcuteButton.Percentage = 0;

                this.toolTipMainFrame.SetToolTip(this.syncExcuteButton, Zalnodor.Properties.Resources.String_SyncButton);
            }
        }

        private int GetProgressParcentage(int now, int max)
        {
            int ratio = 100 * now / (max * 2);

            return ratio;
        }
        /// <summary>
        /// Splits the bar into two phases. The first pass fills 0 to 90 and the second fills 90 to
        /// 100; the cast truncates. For example, now 50 and max 100 give 45 in the first pass and
        /// 95 in the second, and 1 of 3 gives 30 in the first pass.
        /// </summary>
        private int GetSyncProgressValue(int now, int max, bool isOnePathCompleted)
        {
            int ret = 0;
            
            if(!isOnePathCompleted)
            {
                ret = (int)(100 * ((float)now / (float)max * 0.9));
            }
            else
            {
                ret = (int)(100 * ((float)now / (float)max / 10.0f + 0.9 ));
            }
            return ret;
        }

        #endregion

        #region Sync Panel シンクロ実行系

        /// <summary>
        /// Raises the cancel flag. SyncRunWorkerCompleted then skips the completion message.
        /// </summary>
        private void syncAbortButton_Click( object sender, EventArgs e )
        {
            lock( this )
            {
                this._syncCancel = true;
            }
        }

        /// <summary>
        /// While a sync runs, a click acts as abort and disables the button until the next progress
        /// report re-enables it. Otherwise it suspends background analysis and checks the device
        /// size, crossfade consent and target folder in that order. Each failed check resumes
        /// analysis and returns before anything on the device changes.
        /// </summary>
        private void SyncExcuteButton_Click_EventHandler(object sender, EventArgs e)
        {
            // ダイアログ表示中等は押せない・・・はず
            if (this.IsSynchronousProcessing)
            {
                this.syncAbortButton_Click(this, EventArgs.Empty);
                this.syncExcuteButton.Enabled = false;
                return;
            }

            //同期処理に対応するバックグラウンド処理スレッドのサスペンド
            this.BackgroundAnalyzeSuspend();

            //ターゲットにオールソングス追加
            bool ret = TargetTotalSizeChecBoforeSynchronousProcessing(this._dbMaster.TargetDevice);

            if( ret.Equals( false ))
            {
                this.BackgroundAnalyzeResume();
                return;
            }

            //クロスフェード設定変更に関する同意
            if (!ComfirmCrossfadeSettings(this._dbMaster.TargetDevice))
            {
                this.BackgroundAnalyzeResume();
                return;
            }
            //以後、キャンセルが入った場合はターゲットからの削除処理を行わなければならない。

            this._syncCancel = false;
            // Starts progress in the first-pass range of GetSyncProgressValue.
            this._IsOnePassCompleted = false;

            //同期ボタンを無効状態に
            this.syncExcuteButton.Enabled = false;

			SyncProcWorkerThreadArgs args = new SyncProcWorkerThreadArgs();
            args.TargetId = this._dbMaster.TargetDevice;

            // Target フォルダは作成する
            if(!CheckTargetFolder(args.TargetId))
            {
                 // IsSynchronousProcessing is not set yet at this point, so only the button and
                 // background analysis need restoring.
                 this.syncExcuteButton.Enabled = true;
                 this.BackgroundAnalyzeResume();
                 return;
            }

            // Each dialog handler is attached only when the event is empty. Later syncs therefore
            // do not add the same handler again and show its dialog twice.
            if(null == this.OnConfirmOverwriteShowDialog)
            {
                this.OnConfirmOverwriteShowDialog += new ConfirmOverwriteShowDialogDelegate(ConfirmOverwriteShowDialog);
            }

            if (null == this.OnConfirmSyncAbortShowDialog)
            {
                this.OnConfirmSyncAbortShowDialog += new ConfirmSyncAbortShowDialogDelegate(ConfirmSyncAbortShowDialog);
            }

            if (null == this.OnConfirmSyncWriteErrorShowDialog)
            {
                this.OnConfirmSyncWriteErrorShowDialog += new ConfirmSyncWriteErrorShowDialogDelegate(ConfirmWriteErrorShowDialog);
            }
            //SDカードデータベースファイルが転送中に抜けられた際の警告メッセージ
            if (null == this.OnIOErrorShowDialog)
            {
                this.OnIOErrorShowDialog += new IOErrorShowDialogDelegate(SyncIOErrorShowDialog);
            }


            // The Delete key, the label edit and both context menus check this flag from here on.
            this.IsSynchronousProcessing = true;

            this.PlaybackSuspendBeforeSynchronization();
            this.ControlEnabledForSynchronousProcessing(false);

            //バックグラウンド処理実行：BackgroundWorkerコンポーネント
            this.IntializeSTABackgroundWorker();
            //同期中の保護動作
            this.StopTargetFileSystemWatcher();

            // Re-enabled so that a second click reaches the abort branch at the top of this
            // method.
            this.syncExcuteButton.Enabled = true;

            if (TargetConditionSettingBeforeSynchronize())
            {
                ITargetDevice target = this._dbMaster.TargetDevices[this._dbMaster.TargetDevice];
                TargetExtendInfo tgtInfo = GetTargetExtendInfo(target);

                //データベースバージョンのチェック→処理
                if(tgtInfo.Sync_Stat == 0 && tgtInfo.ModelType == "08TOS")
                {
                    string targetfilepath = this._managedPathContext.GetRealPath(target.TargetFolder);
                    bool recovered = recoverV20Target(targetfilepath);
                    if(recovered)
                    {
                        tgtInfo.Sync_Store(Assembly.GetExecutingAssembly().GetName().Version, 1);
                        SetTargetExtendInfo(target, tgtInfo);
                        this._dbMaster.UpdateDevice(target);
                        WriteTargetDeviceConfigSetting(targetfilepath, target);
                    }
                }

                //スレッド処理の実行
                this.backgroundWorkerSync.RunWorkerAsync(args);

                this.syncExcuteButton.AnimationStart();
            }
            else
            {
                // The worker never starts; the completion path runs with false and restores the
                // controls, playback and file watcher.
                this.SyncRunWorkerCompleted(false);
            }
        }

		/// <summary>
		/// 同期の本体
		/// 
		/// 通常はこのイベントハンドラーからの呼び出しになる
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void backgroundWorkerSync_DoWork(object sender, DoWorkEventArgs e)
        {
			// Runs on the worker thread. The same-name and not-transferred user settings are read
			// once per run. Overwrite questions go to SyncConfirmOverwrite, copy and IO errors to
			// SyncConfirmWriteError, and every other problem to FileSyncProblemCallback.
			SyncProcWorkerThreadArgs args = (SyncProcWorkerThreadArgs)e.Argument;

			// 同期中の上書きの警告用の状態
            Zalnodor.Common.ConfirmOverwriteState syncConfirmOverwriteState = InitialConfirmOverwriteState((TrnasSettingSameName)this._userSettingAccesser.SameNameSetting);
			// 同期中の転送元に無い楽曲やデータベース使用不可NG場合の変換の警告用の状態
			Zalnodor.DataManager.TrnasSettingNotTrnas caseOfNotTransferedSettting = (Zalnodor.DataManager.TrnasSettingNotTrnas)this._userSettingAccesser.NotTransferSetting; // 設定状態を取得し設定
			// 進捗状態の表示委譲先
			Zalnodor.Music.Types.ProgressDelegate streamProgress = new Zalnodor.Music.Types.ProgressDelegate(SyncProgressCallback);
			// ターゲットへ同期書き込み時の状態変化委譲先
			Zalnodor.Music.Types.FileSyncCallback fileSyncCallback = new FileSyncCallback(
				delegate(FileSyncProblem problem, string readFile, string filePath, Exception exception)
				{
					// イベントハンドラーを使うと、マルチスレッド環境の違いで正しく動作しないので、匿名で解決
					switch (problem)
					{
						case FileSyncProblem.Overwrite:
							// The state is a local captured by the delegate and passed by ref. An
							// "all" answer therefore holds for the rest of this run, and the next
							// run starts again from the user setting.
							return SyncConfirmOverwrite(filePath, ref syncConfirmOverwriteState);
						case FileSyncProblem.CopyError:
						case FileSyncProblem.IOError:
							return SyncConfirmWriteError(filePath, caseOfNotTransferedSettting, exception);
						default:
							return FileSyncProblemCallback(problem, readFile, filePath, exception);
					}
				});

			try
			{
				ITargetDevice target = this._dbMaster.TargetDevices[this._dbMaster.TargetDevice];
				TargetExtendInfo tgtInfo = GetTargetExtendInfo(target);

				// ターゲットのデータベースフォーマットバージョンを確認
				bool updateTableFlag = false;

				// Read before Sync_Store below overwrites the status, so the flag reflects the
				// device as it was before this run.
				if (tgtInfo.Sync_Stat == 0 && tgtInfo.ModelType == "08TOS")
				{
					updateTableFlag = true;
				}

				// ターゲットのフルパスを確定
				string realPath = this._managedPathContext.GetRealPath(target.TargetFolder);

				// バージョン等の情報を更新
				tgtInfo.Sync_Store(Assembly.GetExecutingAssembly().GetName().Version, 3);
				// Status 3 is stored and written to the device before its DAP files are deleted
				// and transfer begins. Only a successful run replaces it with 2 at the end of this
				// method.
				SetTargetExtendInfo(target, tgtInfo);
				this._dbMaster.UpdateDevice(target);
				WriteOnlyTargetDeviceConfigSetting(realPath, target);

				// DAPのファイルをすべて削除する;
				DAPTransferor dap = new DAPTransferor();
				dap.DeleteDapDB(target);

				// ターゲットデータベースを取得し、転送開始
				using (IUSBDatabase2 dbTarget = DatabaseObjectBuilder.OpenUSBDatabase(target, true))
				{
					if (true == updateTableFlag)
					{
						// The cast requires _dbMaster to be a MasterDBObject3; any exception it
						// raises is handled by the catch below like any other sync failure.
						MasterDBObject3 db = (MasterDBObject3)this._dbMaster;
						db.RecoverSync = true;
					}

					// 実行
					bool isCompleted = this._dbMaster.SyncToTarget(dbTarget, target, streamProgress, fileSyncCallback);

					if (true == isCompleted)
					{
						// Set before dap.Run, so progress reported from the second pass maps into
						// the 90 to 100 range.
						this._IsOnePassCompleted = true;
						// 転送元データはすべて作成済みでDAPファイルの追加処理のみに入る
						dap.Run(dbTarget, target, streamProgress, Assembly.GetExecutingAssembly().GetName().Version);
					}

					e.Result = isCompleted;

				}
			}
			catch (Exception exc)
			{
				// Any exception ends the run as a failure. The stack trace goes to Trace and the
				// message to SyncIOExceptionError, and because the exception is caught here,
				// RunWorkerCompleted sees no error.
				Trace.WriteLine(exc.StackTrace);

				//データベースが破損しているためDBファイルの削除とデータベース再転送を促す内容の警告メッセージ
				this.SyncIOExceptionError(exc.Message);
				e.Result = false;
			}

			//成功した場合のみ、親オブジェクトを読み込んでフラグ解除して書き込む！
			//同じオブジェクトを使いまわすといつの間にかフラグが立っているので、2回同じターゲットを接続すると
			//いつまでたってもRtSyncが解除されない、なので、違うオブジェクトで更新をかける。
			if (true.Equals(e.Result))
			{
				ITargetDevice target = this._dbMaster.TargetDevices[this._dbMaster.TargetDevice];
				TargetExtendInfo tgtInfo = GetTargetExtendInfo(target);
				// Status 2 is stored only when the run succeeded, in both the device record and
				// the device's config file.
				tgtInfo.Sync_Store(Assembly.GetExecutingAssembly().GetName().Version, 2);
				SetTargetExtendInfo(target, tgtInfo);
				string targetfilepath = this._managedPathContext.GetRealPath(target.TargetFolder);
				this._dbMaster.UpdateDevice(target);
				WriteOnlyTargetDeviceConfigSetting(targetfilepath, target);
			}
		}

		/// <summary>
		/// 進捗状態の表示部
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void backgroundWorkerSync_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Every progress report re-enables the button, so it stays usable as an abort button.
			this.syncExcuteButton.Enabled = true;

			// UserState must be a SyncProcWorkerThreadProgressResult; Invalidate redraws the
			// button with its new percentage.
			SyncProcWorkerThreadProgressResult progress = (SyncProcWorkerThreadProgressResult)e.UserState;

			this.UpdateSyncPanelProgress(progress.Now, progress.Max, true);
			this.syncExcuteButton.Invalidate();
		}
        
        private void backgroundWorkerSync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, reading e.Result would throw here, so an error is treated as a
            // failed sync.
            this.SyncRunWorkerCompleted(e.Error == null && (bool)e.Result);
        }

        /// <summary>
        /// Also called directly from the sync button with false when the pre-sync condition check
        /// fails. The completion dialog appears only for an uncancelled, successful run, with the
        /// bar forced to 100% first; the bar returns to 0% after the dialog is closed. The rest
        /// restores state in roughly the reverse order the sync button set it.
        /// </summary>
        private void SyncRunWorkerCompleted(bool result)
        {
            //ゲゥインドワーカー処理終了
            this.BackgroundAnalyzeResume();

            //ボタンの色をもとに戻す
            this.syncExcuteButton.AnimationStop();

            if (!this._syncCancel)
            {
                if (result.Equals(true))
                {
                    //シンク処理が正常に終了したら完了ダイアログとプログレスバー100%状態
                    this.UpdateSyncPanelProgress(1, 1, true);

                    this.Activate();
                    MessageBox.Show(Zalnodor.Properties.Resources.String_SyncProc_Completed, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            //同期ボタンを有効状態に
            this.syncExcuteButton.Enabled = true;

            //プログレスバー更新
            this.UpdateSyncPanelProgress(0, 0, false);

            this.IsSynchronousProcessing = false;

            //デバイス空き容量情報更新
            this.UpdateTargetFreeSpace();

            //同期中の保護状態解除
            this.UpdateTargetFileSystemWatcher();
            this.ControlEnabledForSynchronousProcessing(true);
            this.PlaybackResumeAfterSynchronization();
        }

        #endregion

        #region Sync Confirm 操作

        /// <summary>
        /// 同期でターゲットにファイルを追加する際、上書きするかどうかを判定してもらう
        /// 
        /// ・高速化のため、UIスレッドに委譲しない。
        ///    Windows フォームと組み合わせて作業することをスレッド セーフにするには:
        ///       https://msdn.microsoft.com/ja-jp/library/czyt1013.aspx
        /// </summary>
        private FileSyncAnswer SyncConfirmOverwrite( string filePath , ref ConfirmOverwriteState nowState )
        {
            // AlwaysOverwrite and LatestOverwrite both answer Overwrite here, and AlwaysSkip
            // answers Skip, all without asking.
            if (nowState.Equals( ConfirmOverwriteState.AlwaysOverwrite ) )
            {
                return FileSyncAnswer.Overwrite;
            }
            else if (nowState.Equals( ConfirmOverwriteState.AlwaysSkip ) )
            {
                return FileSyncAnswer.Skip;
            }
            else if (nowState.Equals( ConfirmOverwriteState.LatestOverwrite ))
            {
                return FileSyncAnswer.Overwrite;
            }
            else if( nowState.Equals( ConfirmOverwriteState.StopAndDialog ) )
            {
				FileSyncAnswer result = FileSyncAnswer.Overwrite;
                // Reset so that an answer left over from an earlier dialog is never read as this
                // file's answer.
                this._confirmOverwriteDialogResult = ConfirmDialogResult.None;

                // イベントハンドラーを使うと、マルチスレッド環境の違いで正しく動作しないので、メソッドで解決
                ISynchronizeInvoke forEvent = this.OnConfirmOverwriteShowDialog.Target as ISynchronizeInvoke;

                // The handler's target is this form. From the worker thread InvokeRequired is
                // true, so the dialog is posted to the UI thread; the worker then waits on the
                // handle until the dialog method sets it.
                if (forEvent != null && forEvent.InvokeRequired)//メソッドを呼び出せない場合は
                {
                    // BeginInvokeする
					forEvent.BeginInvoke(this.OnConfirmOverwriteShowDialog, new object[] { filePath });
                }
                else
                {
                    // その他は呼び出しする
                    this.OnConfirmOverwriteShowDialog(filePath);
                }


                //ダイアログからの応答が来るまで、シンクロ処理スレッドを待機
                this._syncConfirmOverwriteWaitHandle.WaitOne();

                 // Replaces the default Overwrite with the answer for the user's choice and may
                 // switch the state for later files.
                 nowState = ChangeOverwriteState(
					nowState , this._confirmOverwriteDialogResult , ref result);

				 return result;
            }
            else
            {
                // Reached in the Cancel state, so every file after a Cancel answer is cancelled
                // without another dialog.
                return FileSyncAnswer.Cancel;
            }
        }

        /// <summary>
        /// Maps the user's same-name setting to the starting state of a run. NotOverwrite becomes
        /// AlwaysSkip, and StopAndDialog or any unlisted value becomes StopAndDialog.
        /// </summary>
        private ConfirmOverwriteState InitialConfirmOverwriteState( TrnasSettingSameName caseOfSamaFileNameSetting )
        {
            ConfirmOverwriteState nowState;

            switch(caseOfSamaFileNameSetting)
            {
                case TrnasSettingSameName.AlwaysOverwrite:
                {
                    nowState = ConfirmOverwriteState.AlwaysOverwrite;
                    break;
                }
                case TrnasSettingSameName.LatestOverwrite:
                {
                    nowState = ConfirmOverwriteState.LatestOverwrite;
                    break;
                }
                case TrnasSettingSameName.NotOverwrite:
                {
                    nowState = ConfirmOverwriteState.AlwaysSkip;
                    break;
                }
                case TrnasSettingSameName.StopAndDialog:
                default:
                {
                     nowState = ConfirmOverwriteState.StopAndDialog;
                     break;
                }
            }
            return nowState;
        }

        /// <summary>
        /// Turns one dialog answer into this file's answer and the state for later files. Yes, No
        /// and Overwrite decide only this file. AllYes and AllNo switch to always overwriting or
        /// always skipping, and Cancel stops. Any other result, such as None, cancels this file and
        /// keeps asking. For example, AllNo on the first conflict skips it and every later conflict
        /// without a dialog.
        /// </summary>
        private ConfirmOverwriteState ChangeOverwriteState(
			ConfirmOverwriteState nowState , 
			ConfirmDialogResult userSelect , 
			ref FileSyncAnswer answer )
        {
			switch (userSelect)
			{
				default:
					nowState = ConfirmOverwriteState.StopAndDialog;
					answer = FileSyncAnswer.Cancel;
					break;
				case ConfirmDialogResult.Yes:
					answer = FileSyncAnswer.Overwrite;
					break;
				case ConfirmDialogResult.No:
					answer = FileSyncAnswer.Skip;
					break;
				case ConfirmDialogResult.Overwrite:
					answer = FileSyncAnswer.Overwrite;
					break;
				case ConfirmDialogResult.AllYes:
					answer = FileSyncAnswer.Overwrite;
					nowState = ConfirmOverwriteState.AlwaysOverwrite;
					break;
				case ConfirmDialogResult.AllNo:
					answer = FileSyncAnswer.Skip;
					nowState = ConfirmOverwriteState.AlwaysSkip;
					break;
				case ConfirmDialogResult.Cancel:
					answer = FileSyncAnswer.Cancel;
					nowState = ConfirmOverwriteState.Cancel;
					break;
            }
            return nowState;
        }

        #endregion
		#region デリゲート（上書き）を仲介するイベントと、上書き時に使うメソッド

        /// <summary>
        /// What the sync worker is started with.
        /// </summary>
        private class SyncProcWorkerThreadArgs
        {
            public uint TargetId;
        }

        /// <summary>
        /// Progress the sync worker reports to the UI thread.
        /// </summary>
        private class SyncProcWorkerThreadProgressResult
        {
            public int Now;
            public int Max;
        }

        public delegate void ConfirmOverwriteShowDialogDelegate(string overwriteFile);
        private event ConfirmOverwriteShowDialogDelegate OnConfirmOverwriteShowDialog;
        /// <summary>
        /// Runs on the UI thread. The result is stored in the field before Set releases the worker,
        /// which reads that field as soon as WaitOne returns.
        /// </summary>
        private void ConfirmOverwriteShowDialog(string overwriteFile)
        {
            using(ConfirmOverwiteForm confirmForm = new ConfirmOverwiteForm(Properties.Resources.String_ConfirmSyncOverwrite_FollowingAlreadyTransfered, overwriteFile))
            {
                confirmForm.ShowDialog(this);
                this._confirmOverwriteDialogResult = confirmForm.ConfirmOverwriteDialogResult;
            }

            //ダイアログから戻った時に呼ばれるメソッドで、ダイアログの結果による同期動作制御のWaitHandleのシグナル状態を終了状態に
            this._syncConfirmOverwriteWaitHandle.Set();
        }

		#endregion

        #endregion

    }
}

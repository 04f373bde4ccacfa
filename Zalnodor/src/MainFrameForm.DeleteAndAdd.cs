/*
 * Implements the File-menu delete, add and export actions of the main window, plus status-bar and
 * library-update helpers. Deletion starts from the grid selection: DeleteSelectedSongInfo chooses
 * library, target or playlist deletion from the shown target ID and playlist name. For large
 * selections it hands row collection and database work to a WaitModalForm as PrepareMethod and
 * DoWorkMethod. Deletions go through _dbMaster inside BeginTrans/Commit blocks, and background
 * analysis is suspended around them and resumed in finally blocks. Free-space display is deferred:
 * UpdateTargetFreeSpace only sets _updateTargetFreeSpace, and the idle handler consumes that flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Windows.Forms;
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
	public partial class MainFrameForm : Form, IMessageFilter
	{

		//---------------------------------------------------------------------
		// main menu clicked handler

		#region [File] Menu

		private bool DeleteSelectedSongInfo()
		{
			// Result stays false when no row is selected or the user answers No. Every path that
			// reaches the refresh at the end returns true, while an Abort from the wait form
			// returns false before any refresh.
			var result = false;

			if (0 < fileListDataGridView.SelectedRows.Count)
			{
				try
				{
					// Background analysis is paused before the confirmation dialog. The outer
					// finally resumes it on every exit, including the early returns inside.
					this.BackgroundAnalyzeSuspend();
					if (MessageBox.Show(
						Properties.Resources.String_DeleteMessage_Music + "\r\n" +
						Properties.Resources.String_DeleteMessage_MusicSubMessage,
						this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
					{
						var songList = new List<string>();
						int startRowIndex = fileListDataGridView.GetStartSeletedRowIndex();
						// Target ID 0 is the library and any other value is a device target; this
						// decides below between library song deletion and target or playlist
						// deletion.
						uint NowTargetDevice = fileListDataGridView.NowTargetID;
						bool IsGetPlaylist = true;
						string NowPlaylistName = null;

						// 現在表示中の楽曲リストを取得
						if (NowTargetDevice.Equals(0))
						{
							NowPlaylistName = string.Empty;
						}
						else
						{
							// On a device target the shown playlist decides the path. An empty
							// name means the target's whole song list is shown, so the songs
							// themselves are deleted; a non-empty name routes to playlist
							// deletion.
							NowPlaylistName = _dbMaster.TargetPlaylistName;
						}


						if (NowPlaylistName.Equals(""))
						{
							IsGetPlaylist = false;
						}

						if (IsGetPlaylist == true)
						{
							// The return value of the playlist path is not used, so this branch
							// always continues to the refresh and returns true.
							DeleteSelectedPlaylistSongs(NowTargetDevice, NowPlaylistName);

						}
						else
						{
							// The previous cursor is restored in the finally below, even when the
							// wait form aborts.
							var previousCursor = Cursor;
							Cursor = Cursors.WaitCursor;
							try
							{
								// データベース消去前に再生停止
								bool isDeletedPlayingSong = false;
								WaitModalForm frm = null;
								{
									// Selections larger than C_DELETE_PROGRESS_ITEM_MIN_COUNT go
									// through a modal wait form with a progress bar. Smaller ones
									// run inline with the same row logic and no progress feedback.
									if (fileListDataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) > C_DELETE_PROGRESS_ITEM_MIN_COUNT)
									{
										frm = new WaitModalForm();
										frm.Text = this.ProductName;
										frm.Label.Text = Properties.Resources.String_Message_Wait;

										// Collects the deletable song IDs. Rows for which
										// ContainsDynamicPlaylistSongs is true are skipped and
										// only trigger a notice afterwards. Each collected row is
										// deselected and dropped from the grid's saved selection,
										// and the playing song is flagged if it is among them.
										frm.PrepareMethod = () =>
										{
											fileListDataGridView.Rows.GetFirstRow(DataGridViewElementStates.Selected);

											bool IsInfiniteListOnly = false;

											foreach (DataGridViewRow r in fileListDataGridView.SelectedRows)
											{
												if (ContainsDynamicPlaylistSongs(r) == false)
												{
													var songId = (string)r.Cells["SONG_ID"].Value;
													r.Selected = false;
													songList.Add(songId);
													fileListDataGridView.RemoveCurrentGridSelectionFromSaveList(songId, (int)r.Cells["LISTSONG_ID"].Value);
													if (IsPlayingSongDeleted(NowTargetDevice, songId) == true)
													{
														isDeletedPlayingSong = true;
													}
												}
												else
												{
													IsInfiniteListOnly = true;
												}
												// Pumps the message loop once per row so the wait
												// form stays responsive while many rows are
												// processed.
												System.Windows.Forms.Application.DoEvents();
											}

											if (IsInfiniteListOnly == true)
											{
												MessageBox.Show(Zalnodor.Properties.Resources.String_Message_CanNotDeleteDongInPlaylist,
																this.ProductName,
																MessageBoxButtons.OK,
																MessageBoxIcon.Information);
											}

											// False tells the wait form there is nothing to
											// delete, for example when every selected row was
											// skipped.
											if (songList.Count <= 0)
											{
												return false;
											}
											return true;
										};

										// 楽曲情報削除
										frm.DoWorkMethod = () =>
										{
											// Runs the deletion in one transaction. The callback
											// turns the phase counter into a 0–100 percentage:
											// phase 3 of 8 gives 0.375 × 100 = 37. It writes the
											// bar and pumps messages only when that value changes.
											frm.ProgressBar.Maximum = 100;
											frm.ProgressBar.Style = ProgressBarStyle.Blocks;

											using (var t = _dbMaster.BeginTrans())
											{
												int percentage = 0;

													_dbMaster.DeleteSongs(NowTargetDevice,
															songList,
															(nPhase, nTotalPhase) => 
															{ 
																percentage = (int)(((float) nPhase / (float) nTotalPhase) * 100);

																if (frm.ProgressBar.Value != percentage)
																{
																	frm.ProgressBar.Value = percentage;
																	System.Windows.Forms.Application.DoEvents();
																}
																return true;
															});
												System.Windows.Forms.Application.DoEvents();
												
												// Commit is reached only if DeleteSongs returns
												// without throwing.
												t.Commit();
											}

											// The work method closes the form itself once the
											// deletion is committed.
											frm.Close();

											return true;
										};

										// An Abort result returns false at once and skips
										// impression-point cleanup, player reset and the view
										// refresh. The finally blocks still restore the cursor and
										// resume analysis.
										if (frm.ShowDialog() == DialogResult.Abort)
										{
											// 中断
											return false;
										}
									}
									else
									{
										// Inline path for small selections: the same selection
										// rules as PrepareMethod, without DoEvents.
										fileListDataGridView.Rows.GetFirstRow(DataGridViewElementStates.Selected);

										bool IsInfiniteListOnly = false;


										foreach (DataGridViewRow row in fileListDataGridView.SelectedRows)
										{
											if (ContainsDynamicPlaylistSongs(row) == false)
											{
												var songId = (string)row.Cells["SONG_ID"].Value;
												row.Selected = false;
												songList.Add(songId);
												fileListDataGridView.RemoveCurrentGridSelectionFromSaveList(songId, (int)row.Cells["LISTSONG_ID"].Value);
												if (IsPlayingSongDeleted(NowTargetDevice, songId) == true)
												{
													isDeletedPlayingSong = true;
												}
											}
											else
											{
												IsInfiniteListOnly = true;
											}
										}
										if (IsInfiniteListOnly == true)
										{
											MessageBox.Show(Zalnodor.Properties.Resources.String_Message_CanNotDeleteDongInPlaylist,
															this.ProductName,
															MessageBoxButtons.OK,
															MessageBoxIcon.Information);
										}

										// Nothing is left after skipping dynamic-playlist rows, so
										// the method returns without touching the database or the
										// views.
										if (songList.Count == 0)
										{
											// 中断
											return false;
										}

										// 楽曲情報削除
										using (var t = _dbMaster.BeginTrans())
										{
											// The progress callback ignores the counts and only
											// returns true, since no progress is shown on this
											// path.
											_dbMaster.DeleteSongs(NowTargetDevice, songList, (nPhase, nTotalPhase) => { return true; });
											t.Commit();
										}
									}
									// Impression points are cleared only for library deletions
									// (target 0), and only while the auto playlist form exists.
									if (this._autoPlaylistForm != null && NowTargetDevice == 0)
									{
										this._autoPlaylistForm.DeleteImpressionPoints(songList);
									}
									// If the playing song was among those deleted, the player
									// panel is cleared and the playback buttons are updated so
									// they no longer refer to it.
									if (isDeletedPlayingSong)
									{
										this.ClearPlayerPanelInfo();
										this.UpdatePlaybackButtonEnabled();
									}
									// The clipboard update receives the same target and song list
									// that was just deleted.
									this.UpdateClipboardMusicInfoAfterDeleteMusic(NowTargetDevice, songList);
								}
							}
							finally
							{
								Cursor = previousCursor;
							}
						}

						// Free space is recalculated only for device targets, and the work is
						// deferred to idle processing.
						if (NowTargetDevice > 0)
						{
							this.UpdateTargetFreeSpace();	// ターゲットの空き容量を再計算し表示させる
						}

						// After every completed deletion path, both the database view and the form
						// views other than the target view are refreshed.
						_dbMaster.RefreshView();
						RefreshViewWithoutTargetView();
						// 消去された
						return true;
					}
				}
				finally
				{
					this.BackgroundAnalyzeResume();
				}
			}
			return result;
		}

		/// <summary>
		/// 再生中の楽曲がターゲット上から削除されるかどうかを判定する
		/// （再生状況の初期化は行わない）
		/// </summary>
		/// <param name="targetID">削除が発生するターゲットID</param>
		/// <param name="songId">削除対象となる楽曲ID</param>
		/// <returns>再生中の楽曲が削除される場合はtrue</returns>
		private bool IsPlayingSongDeleted(uint targetID, string songId)
		{
			// Song-level deletions match the playing song by target and song ID, and only while
			// the player panel is ready.
			if (PlayerPanelInfo.IsReady && targetID == PlayerPanelInfo.TargetID && songId == PlayerPanelInfo.SongID)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 再生中の楽曲がターゲット上から削除されるかどうかを判定する
		/// （再生状況の初期化は行わない）
		/// </summary>
		/// <param name="targetID">削除が発生するターゲットID</param>
		/// <param name="songId">削除対象となる楽曲ID</param>
		/// <param name="playlistName">再生中のプレイリスト名</param>
		/// <param name="listSongId">再生中の楽曲のプレイリスト順</param>
		/// <returns>再生中の楽曲が削除される場合はtrue</returns>
		private bool IsPlayingSongDeleted(uint targetID, string songId, string playlistName, int listSongId)
		{
			// Playlist deletions match by target, playlist name and list position (ListSongId)
			// instead of song ID. Only the exact playlist entry that is playing counts, not the
			// same song at another position.
			if (PlayerPanelInfo.IsReady && targetID == PlayerPanelInfo.TargetID && playlistName == PlayerPanelInfo.PlaylistName && listSongId == PlayerPanelInfo.ListSongId)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes the selected entries from playlistName on targetId and, if the user confirms,
		/// passes their song IDs to DeleteSpecifiedSongWhichIsNotPlaylist. Target 0 or an empty
		/// name returns false at once. Collection, the prompt and both deletions run inside one
		/// transaction, with the same progress-form split by selection size as
		/// DeleteSelectedSongInfo.
		/// </summary>
		private bool DeleteSelectedPlaylistSongs(uint targetId, string playlistName)
		{
			if ((targetId == 0) || string.IsNullOrEmpty(playlistName))
			{
				return false;
			}
			bool result = false;
			try
			{
				this.BackgroundAnalyzeSuspend();
				// The transaction covers both the entry deletion and the song deletion, and an
				// Abort from the wait form returns before Commit.
				using (var t = _dbMaster.BeginTrans())
				{
					var listSongIds = new List<int>();
					var playlistSongs = new List<string>();
					bool isDeletedPlayingSong = false;

					WaitModalForm frm = null;
					if (fileListDataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) > C_DELETE_PROGRESS_ITEM_MIN_COUNT)
					{
						frm = new WaitModalForm();
						frm.Text = this.ProductName;
						frm.Label.Text = Properties.Resources.String_Message_Wait;

						frm.PrepareMethod = () =>
						{
							fileListDataGridView.Rows.GetFirstRow(DataGridViewElementStates.Selected);
							foreach (DataGridViewRow row in fileListDataGridView.SelectedRows)
							{
								var songId = (string)row.Cells["SONG_ID"].Value;
								var listSongId = (int)row.Cells["LISTSONG_ID"].Value;
								listSongIds.Add(listSongId);
								// targetId is nonzero here because of the guard at the top, so
								// every selected song becomes a candidate for deletion from the
								// target.
								if (targetId != 0)
								{
									playlistSongs.Add(songId);
								}
								fileListDataGridView.RemoveCurrentGridSelectionFromSaveList(songId, listSongId);
								if (IsPlayingSongDeleted(targetId, songId, playlistName, listSongId) == true)
								{
									isDeletedPlayingSong = true;
								}
								System.Windows.Forms.Application.DoEvents();
							}
							// Answering No empties playlistSongs, so only the playlist entries are
							// removed and the songs stay on the target.
							if (0 < playlistSongs.Count)
							{
								// プレイリストの曲からなら選択された曲をターゲットから削除するか確認
								if (MessageBox.Show(Properties.Resources.String_DeleteMessage_PlaylistSongDeleteFromTarget, AssemblyInfoAccesser.ProductName,
									MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
								{
									playlistSongs.Clear();
								}
							}
							return true;
						};

						// プレイリスト順情報削除
						frm.DoWorkMethod = () =>
						{
							// Entries are deleted by list position first, then the candidate
							// songs. This path calls the song deletion even when playlistSongs is
							// empty, while the inline path below checks the count first.
							_dbMaster.DeletePlaylistSong(targetId, playlistName, listSongIds);

							System.Windows.Forms.Application.DoEvents();

							// プレイリスト楽曲削除
							frm.ProgressBar.Maximum = 100;
							frm.ProgressBar.Style = ProgressBarStyle.Blocks;
							int percentage = 0;
							_dbMaster.DeleteSpecifiedSongWhichIsNotPlaylist(targetId, playlistSongs, (nPhase, nTotalPhase) =>
							{
								// Same percentage conversion as in song deletion: phase 1 of 4
								// gives 25.
								percentage = (int)(((float)nPhase / (float)nTotalPhase) * 100);
								if (frm.ProgressBar.Value != percentage)
								{
									frm.ProgressBar.Value = percentage;
									System.Windows.Forms.Application.DoEvents();
								}
								return true;
							});

							System.Windows.Forms.Application.DoEvents();

							frm.Close();

							return true;
						};

						if (frm.ShowDialog() == DialogResult.Abort)
						{
							// 中断
							return false;
						}
					}
					else
					{
						foreach (DataGridViewRow row in fileListDataGridView.SelectedRows)
						{
							var songId = (string)row.Cells["SONG_ID"].Value;
							var listSongId = (int)row.Cells["LISTSONG_ID"].Value;
							listSongIds.Add(listSongId);
							if (targetId != 0)
							{
								playlistSongs.Add(songId);
							}
							fileListDataGridView.RemoveCurrentGridSelectionFromSaveList(songId, listSongId);
							if (IsPlayingSongDeleted(targetId, songId, playlistName, listSongId) == true)
							{
								isDeletedPlayingSong = true;
							}
						}
						if (0 < playlistSongs.Count)
						{
							// プレイリストの曲からなら選択された曲をターゲットから削除するか確認
							if (MessageBox.Show(Properties.Resources.String_DeleteMessage_PlaylistSongDeleteFromTarget, AssemblyInfoAccesser.ProductName,
								MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
							{
								playlistSongs.Clear();
							}
						}
						// プレイリスト順情報削除
						_dbMaster.DeletePlaylistSong(targetId, playlistName, listSongIds);

						// プレイリスト楽曲削除
						if (0 < playlistSongs.Count)
						{
							_dbMaster.DeleteSpecifiedSongWhichIsNotPlaylist(targetId, playlistSongs, (nPhase, nTotalPhase) => { return true; });
						}
					}

					// The player state is reset only after the commit, so an exception before it
					// leaves the player panel untouched.
					t.Commit();

					// 再生中の楽曲がターゲット上から削除された場合は再生位置情報をクリアする
					if (isDeletedPlayingSong)
					{
						ClearPlayerPanelInfo();
						UpdatePlaybackButtonEnabled();
					}
				}
			}
			finally
			{
				this.BackgroundAnalyzeResume();
			}
			return result;
		}

		/// <summary>
		/// ライブラリー側プレイリスト消去
		/// ターゲット上のプレイリストとして参照されていないライブラリーが存在する場合は楽曲情報も削除を行う
		/// </summary>
		/// <returns>true if success. Otherwise, false.</returns>
		private bool DeleteSelectedLibraryPlaylistInfo()
		{
			bool result = false;
			// In the library (target 0) the node text is the playlist name. The playlist ID is
			// read before the deletion because the clipboard update afterwards needs it.
			TreeNode node = libraryTreeView.SelectedPlaylistNode;
			if (node != null)
			{
				string playlistName = node.Text;
				if (MessageBox.Show(Properties.Resources.String_DeleteMessage_Playlist, this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
				{
					string playlistId = _dbMaster.GetPlaylistID(0, playlistName);
					using (var t = _dbMaster.BeginTrans())
					{
						// Picks the playlist to show next: the following sibling if there is one,
						// else the previous one when Index is above 1, else none. Deleting a last
						// node at Index 3 selects Index 2. A last node at Index 1 leaves an empty
						// name even though Index 0 exists.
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

						// The new PlaylistName is set before DeletePlaylist, inside the same
						// transaction.
						_dbMaster.DeletePlaylist(0, node.Text);
						t.Commit();
					}

					UpdateClipboardPlaylistInfoAfterDeletePlaylist(0, playlistId);

					// Clipboard and playback are updated after the commit, using the name and ID
					// captured earlier.
					StopPlaybackAfterPlaylistDeleted(0, playlistName);

					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// プレイリスト追加をターゲット上で行う
		/// </summary>
		/// <returns></returns>
		private bool AddPlaylistToTarget(uint destTargetId, uint srcTargetId, string addPlaylistName)
		{
			// Creates addPlaylistName on destTargetId and fills it with the songs of the
			// same-named playlist on srcTargetId. The selected TargetDevice is saved first so it
			// can be restored afterwards.
			bool result = false;

			//選択ターゲットの一時退避
			uint tmpTarget = _dbMaster.TargetDevice;

			// 追加先プレイリストの数取得
			var playlistDic = _dbMaster.GetAllPlaylistNames(destTargetId);

			// プレイリスト数制限確認
			if (playlistDic.Count >= PlaylistDefines.MaxPlaylistAllowLimit)
			{
				// The limit is checked against the destination's existing playlist count before
				// anything is created, and at the limit no playlist is added.
				MessageBox.Show(Properties.Resources.String_PlaylistExeedAllowLimit,
				this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			try
			{
				// プレイリスト追加
				_dbMaster.AddNewPlaylist(destTargetId, addPlaylistName);
				result = true;
			}
			catch (MusicRecordException ex)
			{
				string errMsg = null;

				// Only a duplicate name gets a specific message; every other MusicRecordException
				// gets the generic one. Other exception types are not caught here.
				if (ex.errorType == MusicRecordException.ErrorType.SamePlaylistName)
				{
					// 既に存在するプレイリスト名
					errMsg = Properties.Resources.String_SamePlaylistNameErrorForAddNewPlaylist;

				}
				else
				{
					// 不明なエラー
					errMsg = Properties.Resources.String_UnknownErrorForAddNewPlaylist;
				}

				MessageBox.Show(errMsg,
				this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

				result = false;

			}

			if (result)
			{
				// 楽曲情報追加
				this.Cursor = Cursors.WaitCursor;
				// Songs are read from the source playlist with the same name, so the source must
				// hold a playlist called addPlaylistName.
				var songIds = _dbMaster.ReadPlaylistSong(srcTargetId, addPlaylistName);

				_dbMaster.AddPlaylistSongs(destTargetId, addPlaylistName, srcTargetId, songIds, null);
				this.Cursor = Cursors.Default;

				// 追加先ターゲットがブラウザで表示されているターゲットの場合、
				// ブラウザ上でプレイリストが表示されていなければ楽曲情報更新が不要のため
				// 選択ターゲットの切り替えは行わない
				if (tmpTarget != destTargetId)
				{
					// When the destination differs from the target selected on entry, both the
					// selector and TargetDevice are set back to the saved target.
					ixdavoTargetSelector.SelectTarget(tmpTarget, false);
					_dbMaster.TargetDevice = tmpTarget;
				}

				// プレイリスト複写の場合
				if (srcTargetId == 0)
				{
					// For a copy from the library (source 0), the new playlist becomes the current
					// one, and the title and free space are updated.
					_dbMaster.PlaylistName = addPlaylistName;

					UpdateFileListViewTitle(addPlaylistName);

					// 追加先がターゲットの場合、ターゲットの空き容量を更新する
					UpdateTargetFreeSpace();
				}
			}
			return result;
		}

		/// <summary>
		/// ターゲット上のプレイリストに楽曲を複写する
		/// </summary>
		/// <param name="playlistName"></param>
		/// <param name="srcTargetId"></param>
		/// <param name="songIds"></param>
		private void AddSongsToPlaylistForTarget(uint targetId, string playlistName,  uint srcTargetId, string[] songIds)
		{
			// A null or empty name, or a null ID array, returns without any change or message.
			if (string.IsNullOrEmpty(playlistName) || songIds == null)
			{
				return;
			}
			bool exceeds = false;
			try
			{
				this.Cursor = Cursors.WaitCursor;
				var copySongIds = new List<string>();

				// Songs come from the given source target and go to the given target.
				uint destTargetId = srcTargetId;
				uint dispTargetId = targetId;

				// プレイリスト内の楽曲数取得
				var songPlaylistCount = _dbMaster.ReadPlaylistSong(dispTargetId, playlistName).Count;

				// The playlist size on the shown target limits how many IDs are copied. If the
				// limit were 100, then 95 existing songs plus 10 new ones gives 105, so only the
				// first 5 IDs are copied and the error is shown. With 101 existing songs nothing
				// is copied.
				if (songPlaylistCount > PlaylistDefines.MaxPlaylistSongAllowLimit)
				{
					exceeds = true;
				}
				// プレイリスト内に登録可能な楽曲数が追加する楽曲数より少ない場合
				else if (songPlaylistCount + songIds.Length > PlaylistDefines.MaxPlaylistSongAllowLimit)
				{
					int songRestPlaylistCount = PlaylistDefines.MaxPlaylistSongAllowLimit - songPlaylistCount;

					// Copies the first songRestPlaylistCount IDs in array order and drops the
					// rest.
					for (int i = 0; i < songRestPlaylistCount; i++)
					{
						if (i < songIds.Length)
						{
							copySongIds.Add(songIds[i]);
						}
					}
					exceeds = true;
				}
				else
				{
					foreach (string songId in songIds)
					{
						copySongIds.Add(songId);
					}
				}

				// プレイリスト内に登録される曲が存在する場合
				if (copySongIds.Count > 0)
				{

					// 楽曲情報追加
					_dbMaster.AddPlaylistSongs(dispTargetId, playlistName, destTargetId, copySongIds, null);

					// ターゲットの空き容量を再計算し表示させる
					UpdateTargetFreeSpace();

					// The count display is refreshed only when the changed playlist is the one
					// currently shown on the selected target.
					if (_dbMaster.IsTargetSelected && (dispTargetId == _dbMaster.TargetDevice) && (playlistName == _dbMaster.TargetPlaylistName))
					{
						UpdateNumberOfFilesDisplay();
					}
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			// The limit message is shown after the cursor is reset, even when some of the songs
			// were added.
			if (exceeds)
			{
				MessageBox.Show(Properties.Resources.String_SongInPlaylistExeedAllowLimit, this.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void AddSongsToAllSongsForTarget(uint destTargetid, uint srcTargetId, string[] songIds)
		{
			// Both source cases call CopyMasterSongsToTarget with the wait cursor restored in
			// finally, then schedule a free-space update; the database view is refreshed at the
			// end.
			if (srcTargetId.Equals(0))
			{
				// ライブラリからのコピー
				try
				{
					Cursor = Cursors.WaitCursor;
					_dbMaster.CopyMasterSongsToTarget(destTargetid, songIds, null);
				}
				finally
				{
					Cursor = Cursors.Default;
				}

				UpdateTargetFreeSpace();
			}
			else
			{
				// ターゲットからのコピー
				try
				{
					Cursor = Cursors.WaitCursor;
					_dbMaster.CopyMasterSongsToTarget(destTargetid, songIds, null);
				}
				finally
				{
					Cursor = Cursors.Default;
				}

				UpdateTargetFreeSpace();
			}

			_dbMaster.RefreshView();
		}


		/// <summary>
		/// ファイルリストメニューのドロップダウンメニューが開かれる前に発生するイベントハンドラ
		/// メニューの活性状態を設定する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mainMenu_FileMenu_DropDownOpening(object sender, EventArgs e)
		{
			// During synchronous processing the menu items are disabled, and the method returns
			// before the export item is evaluated.
			if (IsSynchronousProcessing)
			{
				// プレイリスト、追加、削除、エクスポート、プレイリスト消去はぺリアド閉
				// クリップボードペーストは常に有効（クリップボードがnullの場合は、押下時にチェックしメッセージを出す）
				FileMenuEnabledForSynchronousProcessing(false);

				return;
			}
			else
			{
				FileMenuEnabledForSynchronousProcessing(true);
			}

			if (IsExportPlaylistMenuAvailable)
			{
				mainMenu_FileMenu_ExportPlaylist.Enabled = true;
			}
			else
			{
				mainMenu_FileMenu_ExportPlaylist.Enabled = false;
			}
		}

		private bool IsExportPlaylistMenuAvailable
		{
			get
			{
				// プレイリストが選択された状態の場合だけ使用可能
				if (GetSelectedPlaylistName(_dbMaster.TargetDevice) != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// 選択されたプレイリスト名を取得する
		/// </summary>
		/// <param name="targetId"></param>
		/// <returns></returns>
		private string GetSelectedPlaylistName(uint targetId)
		{
			// Returns null unless the tree view matching targetId (library for 0, device
			// otherwise) has focus and has a playlist node selected.
			string playlistName = null;
			TreeNode node = null;
			if (targetId.Equals(0))
			{
				// ライブラリのプレイリスト
				if (libraryTreeView.Focused)
				{
					node = libraryTreeView.SelectedPlaylistNode;
				}
			}
			else
			{
				// デバイスのプレイリスト
				if (targetTreeView.Focused)
				{
					node = targetTreeView.SelectedPlaylistNode;
				}
			}
			if (node != null)
			{
				playlistName = node.Text;
			}
			return playlistName;
		}

		private void ExportPlaylistExecute()
		{
			string playlistName = null;
			uint targetId = _dbMaster.TargetDevice;
			playlistName = GetSelectedPlaylistName(targetId);
			if (playlistName != null)
			{
				// ファイル名選択ダイアログを表示する
				playlistExportFileDialog.Title = Zalnodor.Properties.Resources.String_ExportPlaylist;
				playlistExportFileDialog.Filter = Zalnodor.Properties.Resources.String_ExportPlaylistFilter;
				// The suggested file name is the playlist name passed through SafeFileName.
				playlistExportFileDialog.FileName = StringFunctions.SafeFileName(playlistName);
				if (playlistExportFileDialog.ShowDialog().Equals(DialogResult.OK))
				{
					var targetPath = playlistExportFileDialog.FileName;
					try
					{
						_dbMaster.ExportPlaylist(targetId, playlistName, targetPath);
					}
					catch (Exception ex)
					{
						// Any export failure is shown as its message and is not rethrown.
						MessageBox.Show(ex.Message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
		#endregion

		#region ウォッチフォルダ

		/// <summary>
		///  Send Message To Self to Invoke Update Library Operation
		/// </summary>
		private void PostMessageForUpdateLibrary()
		{
			// bForceCm stays true unless an update-library message was posted; only then is the
			// empty-library prompt considered.
			bool bForceCm = true;

			if (Zalnodor.Properties.Settings.Default.EnableStartupFolderWatching.Equals(true))
			{
				var watchFolders = _dbMaster.ReadWatchFolders();
				if (watchFolders.Count > 0)
				{
					// PostMessage queues the request, so the update runs later from the message
					// loop and not inside this call.
					Win32API.PostMessage(this.Handle, Win32API.WM.USER_UPDATE_LIBRARY,
						(int)MainFrameForm.USER_UPDATELIBRARY_MODE.UPDATELIBRARY,
						0);
					bForceCm = false;
				}
				else
				{
					// If startup watching is enabled but no watch folders exist, it is switched
					// off and saved.
					Zalnodor.Properties.Settings.Default.EnableStartupFolderWatching = false;
					Zalnodor.Properties.Settings.Default.Save();
				}
			}

			//
			// Ask to invoke CM-Operation if watchfolder is empty AND song record is empty
			//
			if (bForceCm == true)
			{

				DataTable Watchfolders = _MasterDatabaseAccessor2.GetTable(_dbMaster, "T_WATCHFOLDER");
				DataTable Songs = _MasterDatabaseAccessor2.GetTable(_dbMaster, "T_SONG_MASTER");

				// The prompt appears only when both the song master table and the watch-folder
				// table are empty, and answering Yes queues FORCECM mode.
				if ((Songs.Rows.Count < 1) && (Watchfolders.Rows.Count < 1))
				{
					using (var confirmDlg = new ConfirmStartupFileImportForm(_userSettingAccesser))
					{
						if (confirmDlg.ShowDialog() == DialogResult.Yes)
						{
							Win32API.PostMessage(this.Handle, Win32API.WM.USER_UPDATE_LIBRARY,
								(int)MainFrameForm.USER_UPDATELIBRARY_MODE.FORCECM,
								0);
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// ライブラリー更新ユーザーメッセージ（WM_USER_UPDATE_LIBRARY）ハンドラ
		/// 0 : ライブラリー更新処理(CM起動)
		/// 1 : ハードディスクスキャン
		/// </summary>
		/// <param name="nMode"></param>
		private void UpUpdateLibraryUserMessaheHandler(int nMode)
		{
			// Both modes call the same click handler and differ only in the event args:
			// EventArgs.Empty for a library update, HDDScan.Empty for the forced mode.
			if (nMode == (int)USER_UPDATELIBRARY_MODE.UPDATELIBRARY)
			{
				mainMenu_ToolMenu_UpdateLibrary_Click(this, EventArgs.Empty);
			}
			else if (nMode == (int)USER_UPDATELIBRARY_MODE.FORCECM)
			{
				mainMenu_ToolMenu_UpdateLibrary_Click(this, HDDScan.Empty);
			}
		}

		/// <summary>
		/// ファイルリストの楽曲数と合計時間の表示を更新する
		/// </summary>
		private void UpdateNumberOfFilesDisplay(bool visible)
		{
			// Hiding clears the label, and showing recomputes it immediately.
			if (visible)
			{
				UpdateNumberOfFilesDisplay();
			}
			else
			{
				statusStrip_FileList_Label.Text = string.Empty;
			}
		}

		/// <summary>
		/// ファイルリストの楽曲数と合計時間の表示を更新する
		/// </summary>
		private void UpdateNumberOfFilesDisplay()
		{
			// リストビューの楽曲数を更新
			var c = fileListDataGridView.Rows.Count;

			UInt64 totalSize = 0, totalTime = 0;
			// Total seconds are split by repeated modulo and division. For example, 3725 s gives 5
			// s, then 62 min gives 2 min and 1 h, shown as 1:02:05. 125 s has no hours and shows
			// 02:05.
			GetFileListSongTotalSizeAndTotalTime(ref totalSize, ref totalTime);

			// 秒数が60を超えたら分にして保持する処理
			int seconds = (int)(totalTime % 60);
			totalTime = totalTime / 60;

			int minutes = (int)(totalTime % 60);
			totalTime = totalTime / 60;

			int hours = (int)totalTime;
			string time;
			if (hours > 0)
			{
				time = String.Format("{0:}:{1:D2}:{2:D2}", hours, minutes, seconds);
			}
			else
			{
				time = string.Format("{0:D2}:{1:D2}", minutes, seconds);
			}

			string size = Zalnodor.Utility.MemorySizeUtility.ToDisplayString((long)totalSize);
			// The label shows the row count, the songs resource string, the formatted size and the
			// time.
			statusStrip_FileList_Label.Text = string.Format("{0} {1} / {2} / {3}",
				c,
				Zalnodor.Properties.Resources.String_Songs,
				size,
				time);
		}

		/// <summary>
		/// ターゲットの空き容量を再計算して表示させる
		/// </summary>
		private void UpdateTargetFreeSpace()
		{
			// During synchronous processing the request is dropped and the label is left as it is.
			if (IsSynchronousProcessing)
			{
				return;
			}
			this.statusStrip_Target_Label.Text = string.Empty;
			// Only sets the flag, and UpdateTargetFreeSpaceOnIldeProc does the actual
			// recalculation on the next idle pass. Repeated calls before then collapse into one.
			this._updateTargetFreeSpace = true;
		}

		/// <summary>
		/// ターゲットの空き容量を再計算して表示させる（アイドル処理から随時呼ばれる）
		/// </summary>
		private void UpdateTargetFreeSpaceOnIldeProc()
		{
			if (this._updateTargetFreeSpace == false)
			{
				return;
			}
			this.statusStrip_Target_Label.Text = string.Empty;
			// ターゲットを取得
			var currentTarget = _dbMaster.TargetDevice;
			var devices = _dbMaster.ReadDevices();


			// 該当ターゲットがない場合は何もしない
			ITargetDevice target;
			// If the current target is not among the devices, tail stays null and the label is set
			// to null.
			var found = devices.TryGetValue(currentTarget, out target);
			string tail = null;
			if (found)
			{
				// NonCategory targets get an empty label.
				if (target.TargetKind == Zalnodor.Music.Types.TargetKind.NonCategory)
				{
					tail = string.Empty;
				}
				else
				{
					// 2012-08-23 変更フェーズ２のためオープンソースから修正（DBアクセスが少なくなるように修正）
					// UpdateTargetSelectDropDown() と同等
					UInt64 totalSize = GetTargetTotalSize(currentTarget);
					// TargetSize is scaled by 1024 × 1024 before the used total is subtracted.
					// TargetSize 2048 gives 2,147,483,648, and 1,000,000,000 used leaves
					// 1,147,483,648. The result is signed, so use beyond the size gives a negative
					// value.
					Int64 freeArea = (Int64)target.TargetSize * 1024 * 1024 - (Int64)totalSize;
					var formetted = Zalnodor.Utility.MemorySizeUtility.ToDisplayString(freeArea);
					tail = Zalnodor.Properties.Resources.String_MemoryStatus_FreeArea + " : " + formetted;
				}
			}

			// ターゲットの空き容量を再計算して表示させる
			this.statusStrip_Target_Label.Text = tail;
			// The flag is cleared after each pass, so the work repeats only after a new
			// UpdateTargetFreeSpace call.
			_updateTargetFreeSpace = false;
		}

		/// <summary>
		/// ターゲットの空き容量を再計算して表示させる（UI表示単位で呼ばれる）
		/// </summary>
		private void UpdateTargetFreeSpace(bool visible)
		{
			// Hiding clears the label directly without setting the idle flag.
			if (visible)
			{
				UpdateTargetFreeSpace();
			}
			else
			{
				this.statusStrip_Target_Label.Text = string.Empty;
			}
		}
	}
}

/*
 * Part of the main form that ties the player panel and the target-device selector to the database
 * held in _dbMaster. Player helpers store a per-song zap length, mark rows whose file is missing,
 * and clear PlayerPanelInfo when its target or playlist goes away. Playback is paused and resumed
 * around synchronization through the _resumePlayback flag. Selector handlers list registered and
 * unregistered drives and react to a selection: a registration wizard, a database-only export, or
 * switching _dbMaster.TargetDevice. The selector also takes dropped songs, artists, albums,
 * keywords and playlists, and its context menu edits device info and transfer conditions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using Zalnodor.Music;
using Zalnodor.Music.Types;
using Zalnodor.Music.Database;
using Zalnodor.Music.Database.DAP;
using Zalnodor.Music.File;
using Zalnodor.Music.COM;
using Zalnodor.Music.Player;
using Zalnodor.Controls;

using Zalnodor.Utility;
using Zalnodor.Win32;
using Zalnodor.Properties;
using Zalnodor.Common;
using Zalnodor.DataManager;

namespace Zalnodor
{
	public partial class MainFrameForm : Form, IMessageFilter
	{
		#region メソッド

		/// <summary>
		/// Writes the user's zap playback length for one song. Only values from 5 to 60 other than
		/// 30 are packed as the fourth int and stored; any other value, such as 30 or 90, is sent
		/// as null values. For example, 45 stores MakeSongAttIntValue(0, 0, 0, 45). Returns true
		/// when the call completes, false after an error box, so exceptions never escape.
		/// </summary>
		private bool SetUserZapPlaybackTimeToDataBase(string songId, int newZapPlaybackTime)
		{
			bool result = false;
			try
			{
				if (5 <= newZapPlaybackTime && newZapPlaybackTime <= 60 && newZapPlaybackTime != 30)
				{
					int[] values = SongAttTableColumnName.MakeSongAttIntValue(0, 0, 0, newZapPlaybackTime);
					_dbMaster.SetSongAtt(songId, 1001, 2, values, null);
				}
				else
				{
					_dbMaster.SetSongAtt(songId, 1001, 2, null, null);
				}

				result = true;
			}
			catch (Exception e)
			{
				// The database error is shown to the user here and reported to the caller only
				// through the false return.
				MessageBox.Show(e.Message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				result = false;
			}

			return result;
		}

		#region FileNotFoundIndex

		/// <summary>
		/// Sets the PLAY_STATUS value of one row in the filtered view and repaints its status
		/// image. The same rowIndex addresses both _dbMaster.FilteredView and the grid rows, so it
		/// relies on the grid showing that view in the same order. A null view or an index past the
		/// end returns with no change.
		/// </summary>
		private void SetFileNotFoundIcon(int rowIndex, bool fileNotFound)
		{
			DataView dataView = _dbMaster.FilteredView;
			if ((dataView == null) || (dataView.Count <= rowIndex))
			{
				return;
			}

			IxdavoDataGridView.PlayStatus playStatus = fileNotFound ? IxdavoDataGridView.PlayStatus.FileNotFount : IxdavoDataGridView.PlayStatus.Normal;

			DataRowView row = dataView[rowIndex];
			// BeginEdit/EndEdit commits the new status to the row so the bound grid sees it.
			row.BeginEdit();
			row["PLAY_STATUS"] = (int)playStatus;
			row.EndEdit();

			// 画像の再描画を依頼
			DataGridViewCell cell = fileListDataGridView.Rows[rowIndex].Cells["PLAY_STATUS_IMAGE"];
			// The image cell is drawn from PLAY_STATUS, so it must be invalidated or the old icon
			// stays until the next repaint.
			fileListDataGridView.InvalidateCell(cell);
		}

		#endregion

		#region ﾌﾟﾚｲﾔｰ再生中のﾌﾟﾚｲﾘｽﾄ削除・ﾄﾗﾝｽﾌｧｸ、ｶﾀﾛｸﾞ変更に対して

		/// <summary>
		/// Clears the player only when the deleted playlist is the one loaded in the player on that
		/// same target; deletions elsewhere leave playback alone.
		/// </summary>
		private void StopPlaybackAfterPlaylistDeleted(uint targetId, string playlistName)
		{
			if (PlayerPanelInfo.IsReady &&
				targetId == PlayerPanelInfo.TargetID &&
				playlistName == PlayerPanelInfo.PlaylistName)
			{
				ClearPlayerPanelInfo();
				UpdatePlaybackButtonEnabled();
			}
		}

		/// <summary>
		/// Any deletion of the player's target clears the player, whatever playlist it was playing.
		/// </summary>
		private void StopPlaybackAfterTargetDeleted(uint targetId)
		{
			if (PlayerPanelInfo.IsReady &&
				targetId == PlayerPanelInfo.TargetID)
			{
				ClearPlayerPanelInfo();
				UpdatePlaybackButtonEnabled();
			}
		}

		/// <summary>
		/// After a dynamic playlist is rebuilt, the player is cleared only if its current song no
		/// longer appears in the grid's DataTable; if the song survived, playback continues.
		/// </summary>
		private void StopPlaybackAfterDynamincPlaylistChanged(uint targetId, string playlistName)
		{
			if (PlayerPanelInfo.IsReady &&
				targetId == PlayerPanelInfo.TargetID &&
				playlistName == PlayerPanelInfo.PlaylistName)
			{
				DataTable dataTable = fileListDataGridView.DataSource as DataTable;
				if (dataTable != null)
				{
					// Looks up the playing song by SONG_ID in the rebuilt table; an empty result
					// means it dropped out of the playlist.
					DataRow[] row = dataTable.Select(string.Format("SONG_ID = '{0}'", PlayerPanelInfo.SongID));
					if ((row == null) || (row.Length == 0))
					{
						ClearPlayerPanelInfo();
						UpdatePlaybackButtonEnabled();
					}
				}
			}
		}

		/// <summary>
		/// Keeps the player bound to a renamed playlist, matching on the old name so later
		/// playlist-name checks in this class still succeed.
		/// </summary>
		public void PlaybackPlaylistNameChanged(uint targetId, string newPlaylistName, string oldPlaylistName)
		{
			if (PlayerPanelInfo.IsReady &&
				targetId == PlayerPanelInfo.TargetID &&
				oldPlaylistName == PlayerPanelInfo.PlaylistName)
			{
				PlayerPanelInfo.PlaylistName = newPlaylistName;
			}
		}

		#endregion

		#region ﾌﾟﾚｲﾔｰﾊﾟﾈﾙｺﾝﾄﾛｰﾙの終了処理

		/// <summary>
		/// Saves the current volume control value into the user settings so it can be restored on
		/// the next start.
		/// </summary>
		private void FinalizeMusicPlayer()
		{
			_userSettingAccesser.Volume = playerPanel_Volume.NowVolumeValue;
		}

		#endregion

		#region ﾌﾟﾚｲﾔｰ再生中でも実行出来る処理を実行する前にﾌﾟﾚｲﾔｰの一時停止を行う

		/// <summary>
		/// Pauses playback before an operation that touches the playing song. The flag is set only
		/// when the player was Playing or ZapPlaying, so PlaybackResumeAfterSynchronization
		/// restarts playback only if this call actually stopped it. The same PlaybackProcedure call
		/// pauses here and resumes there, so the two must be called as a pair.
		/// </summary>
		private void PlaybackSuspendBeforeSynchronization()
		{
			// MMPlayerからﾌﾟﾚｲﾔｰをみて、下記を一時停止
			if ((_musicPlayer.PlayState == PlayState.Playing) ||
				(_musicPlayer.PlayState == PlayState.ZapPlaying))
			{
				_resumePlayback = true;
				PlaybackProcedure();
			}
		}

		/// <summary>
		/// ﾌﾟﾚｲﾔｰで再生中の曲に影響を与える操作が行われた後に途中の曲から再開するかどうか
		/// </summary>
		private void PlaybackResumeAfterSynchronization()
		{
			// MMPlayerからﾌﾟﾚｲﾔｰをみて、下記を再生
			if (_resumePlayback)
			{
				// The flag is cleared before resuming, so a second resume call does nothing.
				_resumePlayback = false;
				PlaybackProcedure();
			}
		}

		#endregion

		#region 行のﾀﾞﾌﾞﾙｸﾘｯｸによる個別再生を実装するため

		/// <summary>
		/// Plays the song at a grid row. A negative index is ignored. Ready: the player is reset,
		/// file info is loaded, and playback starts only if that load succeeds. FileNotFount:
		/// nothing changes. NoSong: the player is reset and cleared. The show-playing-song button
		/// is updated in every non-negative case.
		/// </summary>
		private void PlaybackStartByIndex(int rowIndex)
		{
			if (rowIndex >= 0)
			{
				PlaybackSongReady result = UpdatePlayerPanelInfo(rowIndex, PlaybackSearchDirection.None);
				switch (result)
				{
					case PlaybackSongReady.Yes:
						ResetPlayback();
						if (SetMusicFileInfoForPlayback())
						{
							PlaybackProcedure();
							UpdatePlaybackButtonEnabled();
						}
						break;

					case PlaybackSongReady.FileNotFount:
						break;

					case PlaybackSongReady.NoSong: // 行が0
						{
						ResetPlayback();
						ClearPlayerPanelInfo();
						UpdatePlaybackButtonEnabled();
					}
						break;

					default:
						break;
				}
				
				UpdateShowPlaySongButtonEnabled();
			}
		}

		#endregion

		#region ﾌﾟﾚｲﾔｰに影響を与える状態・表示変更をする処理に対して

		/// <summary>
		/// Order matters: icons are refreshed for the new view first, then playback is stopped if
		/// needed, and only then are the buttons updated to the resulting state.
		/// </summary>
		private void UpdatePlayerPanelDisplayForChangeFilteredView()
		{
			SetPlayBackStatusIcon(); // ﾌﾟﾚｲﾘｽﾄ外の曲をﾛｯｸした場合の表示のため
			StopPlaybackAfterRefreshView();
			UpdatePlaybackButtonEnabled();
			UpdateShowPlaySongButtonEnabled();
		}

		/// <summary>
		/// Fills the player panel for a new song and moves the time bar back to 0. duration must be
		/// integer text, because Convert.ToInt32 throws on other text.
		/// </summary>
		private void UpdatePlayerPanelDisplay(
			string songName,
			string artistName,
			string albumName,
			string duration,
			Image  albumArt)
		{
			playerPanel_AlbumArt.AlbumArt = albumArt;
			playerPanel_ArtistName.SetAlbumArtistName(albumName, artistName, ArtistAlbumDisplayTextType.ArtistAlbum);
			playerPanel_TrackName.DisplayText = songName;
			playerPanel_TimeBar.TimeEnd = Convert.ToInt32(duration);
			playerPanel_TimeBar.TimeNow = 0;
		}

		#endregion

		#region 再生開始ﾎﾞﾀﾝのｸﾘｯｸ

		/// <summary>
		/// Starts from the top row and does nothing when the grid is empty.
		/// </summary>
		private void Playback_DoubleClick_EventHandler(object sender, EventArgs e)
		{
			if (fileListDataGridView.Rows.Count > 0)
			{
				// 一番上から
				PlaybackStartByIndex(0);
			}
		}

		#endregion

		#endregion

		#region イベント処理

		#region ｱﾙﾊﾞﾑｱｰﾄのﾃﾞｰﾀﾍﾞｰｽへの反映

		/// <summary>
		/// Saves the player's album art into the database for the song now in the player. A cleared
		/// image writes a null PICT_ID. Only the AlbumArt field is applied through the mask. Row
		/// selection is locked around the update.
		/// </summary>
		private void PlayerPanel_AlbumArt__AlbumArtChange_EventHandler(object sender, EventArgs e)
		{
			LockRowSelection();

			uint nowTargetId = PlayerPanelInfo.TargetID;
			string songId = PlayerPanelInfo.SongID;
			SongInfo songInfo = new SongInfo();
			if (playerPanel_AlbumArt.AlbumArt != null)
			{
				songInfo.PICT_ID = PictureContents.FromImage(playerPanel_AlbumArt.AlbumArt);
			}
			else
			{
				songInfo.PICT_ID = null;
			}

			IList<string> updateSongsSongIDList = new List<string>();
			updateSongsSongIDList.Add(songId);
			_dbMaster.UpdateSongs(nowTargetId, updateSongsSongIDList, UpdateSongsMask.AlbumArt, songInfo);

			UnlockRowSelection();
		}

		private void PlayerPanel_AlbumArt_DragEnter_EventHandler(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Without a ready player there is no song to attach art to, so the drop is refused.
			if (!PlayerPanelInfo.IsReady)
			{
				// この状態でDropされると、ﾌﾟﾚｲﾔｰﾊﾟﾈﾙ内から未再生のDrag&Dropが出来てしまう
				e.Effect = DragDropEffects.None;
				return;
			}
			
			// The album-art control decides the drag effect from the dragged data.
			e.Effect = playerPanel_AlbumArt.AlbumArtDragEnter(e);
		}

		private void PlayerPanel_AlbumArt_DragDrop_EventHandler(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (!PlayerPanelInfo.IsReady)
			{
				// Same readiness check as on drag enter, in case a drop arrives anyway.
				return;
			}

			playerPanel_AlbumArt.AlbumArtDragDrop(e, Resources.String_MsgBox_NotSupportedFile);
		}

		#endregion

		#region ﾃﾞﾊﾞｲｽﾏﾈｰｼﾞｬの初期化

		/// <summary>
		/// Fills the target selector in two passes. Registered devices come first, each with its
		/// stored icon or the default USB icon. Then drives that are attached but not registered
		/// are added. Free space is synchronized and the file watcher started before
		/// _initializingDeviceManager is cleared.
		/// </summary>
		private void InitializeDeviceManager()
		{
			Image usbDriveIcon;

			// 登録済みﾃﾞﾊﾞｲｽを表示する
			foreach (ITargetDevice item in _dbDevices.Values)
			{
				usbDriveIcon = CommonImageResource.usb_normal;
				if (item.Icon != null)
				{
					usbDriveIcon = item.Icon.CreateBitmap();
				}

				// The target ID is passed as text; the selection handler later parses it back with
				// Convert.ToUInt32 to find the device.
				ixdavoTargetSelector.AddTargetDeviceInfo(null, item.TargetName, usbDriveIcon, item.TargetID.ToString(), true);
			}

			// 未登録ﾃﾞﾊﾞｲｽを表示する
			IList<DriveInfo> targetDriveList = _managedPathContext.GetTargetDrives();
			foreach (DriveInfo item in targetDriveList)
			{
				// The root path without its trailing backslash names the drive: "E:" on Windows, the
				// mount point such as "/media/stick" here.
				AddUnresisteredDeviceToTargetSelectorList(_managedPathContext, item.RootDirectory.FullName.TrimEnd('\\'), item.VolumeLabel);
			}

			// ﾀｰｹﾞｯﾄの空き容量情報を同期させる
			UpdateTargetFreeSpace();

			InitializeFileSystemWatcher();
			_initializingDeviceManager = false;
		}

		#endregion

		#region ﾀｰｹﾞｯﾄｾﾚｸﾀｰｲﾍﾞﾝﾄﾊﾝﾄﾞﾗ

		/// <summary>
		/// Connects the selector's three events to the handlers below. Each call adds another
		/// subscription.
		/// </summary>
		private void InitializeTargetSelector()
		{
			ixdavoTargetSelector.OnTargetSelectedChanged += 
				new IxdavoTargetSelector.TargetDeivceSelectedChangedEventHandler(ixdavoTargetSelector_OnTargetSelectedChanged);
			ixdavoTargetSelector.OnUpdateTargetDeviceList +=
				new IxdavoTargetSelector.TargetDeviceListUpdateEventHandler(ixdavoTargetSelector_OnUpdateTargetDeviceList);
			ixdavoTargetSelector.OnTargetDeviceToolTip +=
				new IxdavoTargetSelector.TargerDeviceHoverToolTipEventHandler(ixdavoTargetSelector_OnTargetDeviceToolTip);
		}

		#region ﾀｰｹﾞｯﾄｾﾚｸﾀｰｲﾍﾞﾝﾄﾊﾝﾄﾞﾗ - ﾀｰｹﾞｯﾄを変更(未登録ﾃﾞﾊﾞｲｽの選択)されたとき

		/// <summary>
		/// Handles a change of selection in the target selector along three paths. A null name or
		/// GUID means no target: the tree is cleared and disabled. A selection that is not
		/// initialized is an unregistered drive: the user registers it, exports a database only, or
		/// declines. Otherwise it is a registered device and becomes the current target. Setting
		/// change.Cancel reports that the selection was not accepted.
		/// </summary>
		void ixdavoTargetSelector_OnTargetSelectedChanged(object sender, TargetSelectedChagedEvent change)
		{
			if (change.TargetName == null || change.TargetGuid == null)
			{
				// ﾀｰｹﾞｯﾄなし
				targetTreeView.ClearNodes();
				targetTreeView.Enabled = false;

				// Focus is moved off the target tree only if it held focus, since that tree has
				// just been disabled.
				bool mainFrameFocused = targetTreeView.Focused;
				if (mainFrameFocused.Equals(true))
				{
					libraryTreeView.Focus();
				}


				UpdateTargetFreeSpace();
				
				UpdateSyncButtonEnabled();

				return;
			}

			if (!change.Initialized)
			{
				// The target-count limit check runs before any dialog; if it returns false, the
				// selection is cancelled at once.
				if (!this.TargetsExceedsTheAllowedLimitMessageBox())
				{
					change.Cancel = true;
					return;
				}

				// 未登録USBドライブを選択した場合
				DialogResult result = DialogResult.No;
				// Both values are overwritten from the dialog; the defaults only matter if it
				// closes without setting them.
				ConfirmNewTargetOperationMode operationMode = ConfirmNewTargetOperationMode.ResisterTarget;
				using (ConfirmTargetRegistrationForm form = new ConfirmTargetRegistrationForm())
				{
					result = form.ShowDialog();
					operationMode = form.OperationMode;
				}

				// Only Yes with ResisterTarget registers the drive. Yes with
				// CreateDataBaseOnlyWithoutResistration exports a database. Anything else cancels.
				if (result == DialogResult.Yes && operationMode == ConfirmNewTargetOperationMode.ResisterTarget)
				{
					// このドライブの初回選択なので、ﾀｰｹﾞｯﾄ登録

					string exceptionString = null;
					DriveInfo newDrive = new DriveInfo(change.DriveLetter);

					if (newDrive.IsReady)
					{
						// Sizes are formatted for display in the wizard only; the stored size is
						// computed separately below.
						string totalSize = MemorySizeUtility.ToDisplayString(newDrive.TotalSize);
						string freeSpace = MemorySizeUtility.ToDisplayString(newDrive.TotalFreeSpace);
						using (TargetInitWizardForm initWizard = new TargetInitWizardForm(
							change.TargetGuid, change.TargetName, totalSize, freeSpace))
						{
							if (initWizard.ShowDialog().Equals(DialogResult.OK))
							{
								TargetSettingInfo targetSettingInfo = initWizard.TargetSettingInfo;

								// ｴﾗｰが発生しても、下記が実行されるようにtry...catchする
								IManagedFilePath newDriveFilePath = null;
								ITargetDevice newTargetDevice = null;
								// Any failure while building the device or its extend info nulls
								// newTargetDevice, so registration stops after the error box.
								try
								{
									// ﾄﾗﾝｽﾌｧｸ先を登録
									newDriveFilePath = _managedPathContext.GetManagedPathForRemovableTarget(change.DriveLetter);
									// Target size in whole megabytes through integer division; for
									// example, 16,000,000,000 bytes gives 15,625,000 and then
									// 15,258.
									uint targetSize = (uint)(newDrive.TotalSize / 1024) / 1024;
									newTargetDevice = StandardTargetDevice.CreateUSBDevice(
										targetSettingInfo.targetName,
										newDriveFilePath,
										targetSize,
										PictureContents.FromImage(targetSettingInfo.targetIcon),
										targetSettingInfo.mediaFormatMask);

									// ﾀｰｹﾞｯﾄ拡張情報
									TargetExtendInfo targetExtendInfo = new TargetExtendInfo();
									targetExtendInfo.ModelType = targetSettingInfo.modelType;		// 型番
									targetExtendInfo.ModelName = targetSettingInfo.modelName;

									// 　ﾀﾞｲｱﾛｸﾞを開かないといけない対象ﾓﾃﾞﾙを判断し、必要なら表示する
									if (IsConditionalSettingAvailableModel(targetSettingInfo.modelType) == true)
									{
										targetExtendInfo.EnableAlbumArt = true;
										targetExtendInfo.EnableNormalize = true;

										if (targetSettingInfo.modelType == "08TOS")
										{
											targetExtendInfo.EnableSabiIntroScan = false;
										}
										else
										{
											targetExtendInfo.EnableSabiIntroScan = true;
										}

										targetExtendInfo.EnableM3UPlaylist = false;

										if (targetSettingInfo.modelType == "09MAR")
										{
											targetExtendInfo.EnableAlbumArt = false;
											targetExtendInfo.EnableNormalize = false;
										}

										TargetConditionFormBase conditionDlg =
											TargetConditionFormBase.Create(newTargetDevice, targetExtendInfo);
										conditionDlg.ExtendInfo = targetExtendInfo;
										if (conditionDlg.ShowDialog() ==
											DialogResult.OK)
										{
											targetExtendInfo = conditionDlg.ExtendInfo;
										}
									}
									else
									{
										targetExtendInfo.EnableAlbumArt = false;
										targetExtendInfo.EnableNormalize = false;
										targetExtendInfo.EnableSabiIntroScan = false;
										targetExtendInfo.EnableM3UPlaylist = false;
									}

									// The available area is measured on the new device and
									// recorded with the running assembly version before the extend
									// info is attached to it.
									targetExtendInfo.AvailableAreaSize = GetRealTargetFreeArea(newTargetDevice);
									targetExtendInfo.Sync_Store(Assembly.GetExecutingAssembly().GetName().Version, 1);
									SetTargetExtendInfo(newTargetDevice, targetExtendInfo);
								}
								catch (Exception e)
								{
									newTargetDevice = null;
									MessageBox.Show(e.Message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
								if (newTargetDevice != null)
								{
									// The player name is set only after the device was built
									// without error.
									newTargetDevice.TargetPlayer = targetSettingInfo.modelName;

									// ウィザードが閉じた後、ここまで処理が瞬間的に進み、何の処理が実行されたのか分からなくなっている
									// ので、待機マウスにして、下の処理が進行しているイメージを表示する
									this.Refresh();
									this.Cursor = Cursors.WaitCursor;

									string targetFolderPath = _managedPathContext.GetRealPath(
										newTargetDevice.TargetFolder);
									// An empty real path skips writing and registration, but the
									// cursor is still restored below.
									if (targetFolderPath != "")
									{
										try
										{
											// The configuration is written to the drive first. The
											// device is added to the database, marked initialized
											// in the selector, and given default playlists only if
											// that write returns true.
											bool result2 = (bool)WriteTargetDeviceConfigSetting(targetFolderPath, newTargetDevice);
											if (result2 == true)
											{
												_dbMaster.AddDevice(newTargetDevice);
												ixdavoTargetSelector.InitializedTarget(
													targetSettingInfo.targetGuId,
													newTargetDevice.TargetID.ToString(),
													targetSettingInfo.targetName,
													targetSettingInfo.targetIcon);

												// Default playlist creation is wrapped in
												// Begin/EndUpdate so the tree redraws once, then the
												// view is refreshed on the all-songs node.
												targetTreeView.BeginUpdateTargetTreeView();

												CreateDefaultPaylists(newTargetDevice.TargetID);

												targetTreeView.EndUpdateTargetTreeView();

												RefreshTargetView(targetTreeView.AllSongNodeText);
											}
										}
										catch (Exception exception)
										{
											MessageBox.Show(exception.Message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
										}
									}
									this.Cursor = Cursors.Default;
								}
							}
							else
							{
								// Closing the wizard without OK cancels the selection.
								change.Cancel = true;
							}
						}
					}
					else
					{
						// ﾄﾞﾗｲﾌﾞが見つからない
						exceptionString = new DriveNotFoundException().Message;

						MessageBox.Show(exceptionString, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						_managedPathContext.Refresh();
						// Removes the drive by the first two characters of its root name, for
						// example "E:\" gives "E:".
						RemoveUnresisteredDeviceFromTargetSelectorList(newDrive.RootDirectory.Name.Substring(0, 2));
					}

					// Free space and the create-playlist menu are refreshed after any registration
					// attempt, whether it succeeded or not.
					UpdateTargetFreeSpace();

					UpdateCreatePlaylistMenuEnabled();
				}
				else if (result == DialogResult.Yes && operationMode == ConfirmNewTargetOperationMode.CreateDataBaseOnlyWithoutResistration)
				{
					// このﾄﾞﾗｲﾌﾞは登録設定はしない
					change.Cancel = true; // 選択は解除する

					// Background analysis is suspended during the export, and the finally block
					// resumes it even if the export throws.
					BackgroundAnalyzeSuspend();
					try
					{
						using (DataBaseOutputProgressForm dataBaseOutputProgress = new DataBaseOutputProgressForm(change.DriveLetter))
						{
							// データベース出力
							FileSyncCallback fileSyncCallback = delegate(FileSyncProblem fsProblem, string readFile, string writeFile, Exception exception)
							{
								StringWriter messageWriter = new StringWriter();
								if (exception != null)
								{
									messageWriter.WriteLine(exception.Message);
								}
								else
								{
									messageWriter.WriteLine(Resources.String_Message_ErrorHasOccurred);
								}
								if (readFile != null && readFile != string.Empty)
								{
									messageWriter.WriteLine();
									messageWriter.WriteLine(readFile);
								}
								messageWriter.Flush();
								string message = messageWriter.ToString();


								// ｵｰﾅｰを指定してﾒｯｾｰｼﾞﾎﾞｯｸｽを出さないと、
								// 該当ﾌｫﾙﾀﾞをDelete等している状態で、OKﾎﾞﾀﾝのｷｰﾎﾞｰﾄﾞｼｮｰﾄｶｯﾄ[Enter]が有効でない
								DialogResult rs = MessageBox.Show(this, message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

								return FileSyncAnswer.Cancel;
							};

							// The drive leaves the selector only when the export reports success.
							if (dataBaseOutputProgress.Run(_managedPathContext, fileSyncCallback))
							{
								ixdavoTargetSelector.RemoveTargetDeviceInfo(change.TargetGuid, false);
							}
						}
					}
					finally
					{
						BackgroundAnalyzeResume();
					}
				}
				else
				{
					// The confirmation was declined, so the selection is cancelled.
					change.Cancel = true;
				}
			}
			else
			{
				// 既ﾃﾞﾊﾞｲｽ
				targetTreeView.Enabled = true;
				ITargetDevice targetDevice;
				// TargetGuid holds the target ID text, so it is parsed back to look up the device.
				// If the lookup fails, the tree stays enabled and nothing else happens.
				if (_dbMaster.TargetDevices.TryGetValue(Convert.ToUInt32(change.TargetGuid), out targetDevice).Equals(true))
				{
					_dbMaster.UpdateDevice(targetDevice);

					uint targetDeviceID = Convert.ToUInt32(change.TargetGuid);
					// The view, playlist name and file watcher change only when a different target
					// is chosen; reselecting the current one just refreshes its device record,
					// free space and sync button.
					if (_dbMaster.TargetDevice.Equals(targetDeviceID) == false)
					{
						// ﾀｰｹﾞｯﾄ変更
						_dbMaster.TargetDevice = targetDeviceID;
						// The playlist name is cleared so the new target opens on its all-songs
						// view rather than a playlist name from the old target.
						_dbMaster.TargetPlaylistName = "";

						RefreshTargetView(targetTreeView.AllSongNodeText);

						// ﾌｧｲﾙの監視ｻﾌﾞﾌｫﾙﾀﾞは、ﾀｰｹﾞｯﾄ切り替え毎に作る。
						IManagedFilePath targetPath = targetDevice.TargetFolder;
						string targetFullPath = _managedPathContext.GetRealPath(targetPath);
						StartTargetFileSystemWatcher(targetFullPath);
					}

					UpdateTargetFreeSpace();
					UpdateSyncButtonEnabled();

					// 前のﾀｰｹﾞｯﾄで出来ないﾌｫｰｶｽがあった場合に備えて
					targetTreeView.Focus();
				}
			}
		}

		#endregion

		#region ﾀｰｹﾞｯﾄｾﾚｸﾀｰｲﾍﾞﾝﾄﾊﾝﾄﾞﾗ - 未登録デバイスを追加したときの表示処理

		/// <summary>
		/// Subscribed in InitializeTargetSelector but takes no action.
		/// </summary>
		void ixdavoTargetSelector_OnUpdateTargetDeviceList(object sender, TargetDeviceListUpdateEvent e)
		{
		}

		#endregion

		#region ﾀｰｹﾞｯﾄｾﾚｸﾀｰｲﾍﾞﾝﾄﾊﾝﾄﾞﾗ - HoverによるToolTip表示のため

		void ixdavoTargetSelector_OnTargetDeviceToolTip(object sender, TargerDeviceHoverToolTipEvent e)
		{
			// The tooltip shows the name of the hovered target.
			toolTipMainFrame.SetToolTip(ixdavoTargetSelector, e.TargetName);
		}

		#endregion

		#endregion

		#region ﾀｰｹﾞｯﾄｾﾚｸﾀｰへのﾄﾞﾛｯﾌﾟ処理

		/// <summary>
		/// Handles a drop onto a target. The drop point is converted from screen to selector
		/// coordinates and hit-tested to find the target ID. Dropped files go to playlist import
		/// only when a target was hit and the files form a playlist, and only the first file is
		/// used. Every other file drop is ignored.
		/// </summary>
		private void TargetSelector_DragDrop_EventHandler(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Point screenPoint = ixdavoTargetSelector.PointToClient(new Point(e.X, e.Y));

			int index = ixdavoTargetSelector.HitTestTarget(screenPoint.X, screenPoint.Y);
			uint targetID = ixdavoTargetSelector.GetTargetIDByIndex(index);
			if (IsDragAcceptedOnTargetSelector(e))
			{
				// ﾌｧｲﾙのﾄﾞﾛｯﾌﾟを受け入れる
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					if (targetID > 0 && IsPlaylistFile(e))
					{
						string[] filePathNames = e.Data.GetData(DataFormats.FileDrop) as string[];
						AsyncImportPlaylist(targetID, filePathNames[0]);
					}
					return;
				}

				// The source target ID is read once for all non-file formats. The checks below run
				// in order and only the first format present is handled.
				uint sourceTargetID = (uint)e.Data.GetData("SOLBETOR_TARGET_ID");
				if (e.Data.GetDataPresent("KMM_SONG_ID"))
				{
					// ｿﾝｸﾞのDrag&Drop
					string[] allSongIDs = (string[])e.Data.GetData("KMM_SONG_ID");
					if (allSongIDs != null)
					{
						LockRowSelection();
						AddSongsToAllSongsForTarget(targetID, sourceTargetID, allSongIDs);
						UnlockRowSelection();
					}
				}
				else if (e.Data.GetDataPresent("SOLBETOR_ARTIST_NAME"))
				{
					DragDropDataArtistAlbum albumInfo = (DragDropDataArtistAlbum)e.Data.GetData("SOLBETOR_ARTIST_NAME");
					if (albumInfo != null)
					{
						AddArtistSongsToTarget(targetID, string.Empty, sourceTargetID, albumInfo.ArtistName);
					}
				}
				else if (e.Data.GetDataPresent("SOLBETOR_ALBUM_NAME"))
				{
					DragDropDataArtistAlbum albumInfo = (DragDropDataArtistAlbum)e.Data.GetData("SOLBETOR_ALBUM_NAME");
					if (albumInfo != null)
					{
						AddAlbumSongsToTarget(targetID, string.Empty, sourceTargetID, albumInfo.AlbumName);
					}
				}
				else if (e.Data.GetDataPresent("SOLBETOR_LIBRARY_KEYWORD"))
				{
					// ﾗｲﾌﾞﾗﾘｷｰﾜｰﾄﾞ Tree 上での Drag&Drop
					DragDropKeywordInfo[] keywordInfo = (DragDropKeywordInfo[])e.Data.GetData("SOLBETOR_LIBRARY_KEYWORD");
					if (keywordInfo != null)
					{
						LockRowSelection();

						// The current target and selected node index are saved so the view can be
						// put back after a keyword copy.
						uint savedTargetId = _dbMaster.TargetDevice;
						TreeNode selectedNode = targetTreeView.SelectedNode;
						int savedNodeIndex = 0;
						if (selectedNode != null)
						{
							savedNodeIndex = selectedNode.Index;
						}

						// The song IDs come from the grid as it is shown now, so they cover
						// exactly the visible rows.
						string[] allSongIDs = fileListDataGridView.GetSongIds();

						// An empty keyword ID stands for all songs. Copying them asks for
						// confirmation, with No as the default button, and only when the grid has
						// rows.
						if (keywordInfo[0].KeywordId == null || keywordInfo[0].KeywordId == string.Empty)
						{
							// すべての曲
							if (fileListDataGridView.Rows.Count > 0 &&
								MessageBox.Show(Resources.String_AllSongsCopy_IsOk, this.ProductName,
									MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2).
									Equals(DialogResult.Yes))
							{
								Win32API.PeekPaintMessage();
								AddSongsToAllSongsForTarget(targetID, sourceTargetID, allSongIDs);
							}
						}
						else
						{
							if (AddKewordToTarget(targetID, keywordInfo[0].KeywordId, keywordInfo[0].KeywordName, allSongIDs, true) &&
								sourceTargetID > 0)
							{
								// 上の処理にｿﾝｸﾞ追加の処理でﾀｰｹﾞｯﾄ更新が実施されちゃっているので 1度空のﾀｰｹﾞｯﾄを選択して、
								// 属性(作成日・更新日等)通りの順番にして表示したいため
								_dbMaster.TargetDevice = 0;

								_dbMaster.TargetDevice = savedTargetId;
								targetTreeView.SelectedNodeIndex = savedNodeIndex;
							}
						}


						UnlockRowSelection();
					}
				}
				else if (e.Data.GetDataPresent("SOLBETOR_TARGET_PLAYLIST"))
				{
					// ﾌﾟﾚｲﾘｽﾄのDrag&Drop
					string srcDynamicPlaylistID = (string)e.Data.GetData("SOLBETOR_TARGET_PLAYLIST");
					// The dropped value is a dynamic playlist ID; it is turned into a name on the
					// source target before copying.
					string srcPlaylistName = _dbMaster.GetPlaylistName(sourceTargetID, srcDynamicPlaylistID);

					CopyPlaylistToCurrentTarget(targetID, sourceTargetID, srcPlaylistName);
				}
			}
		}

		/// <summary>
		/// Shows the copy cursor only for drags that IsDragAcceptedOnTargetSelector accepts; the
		/// drop handler applies the same test.
		/// </summary>
		private void TargetSelector_DragOver_EventHandler(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// ﾌｧｲﾙのﾄﾞﾛｯﾌﾟを受け入れる
			if (IsDragAcceptedOnTargetSelector(e))
			{
				// [取り込み]ｲﾒｰｼﾞのｶｰｿﾙを表示
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				// 味気ないがとりあえずｶｰｿﾙを表示
				e.Effect = DragDropEffects.None;
			}
		}

		#endregion

		#region ﾀｰｹﾞｯﾄｾﾚｸﾀ上で右クリックメニューの表示状態制御

		/// <summary>
		/// Enables context-menu items by hit-testing the mouse position. A miss disables all four
		/// items. A hit enables info and delete. CD writing is enabled only for ICDRDevice targets,
		/// and condition setup only for models that accept it. The device is read through
		/// SelectedTargetDeviceId, not the hit index.
		/// </summary>
		private void contextMenuTargetSelector_Opening(object sender, CancelEventArgs e)
		{
			uint targetId = ixdavoTargetSelector.SelectedTargetDeviceId;
			Point screenPoint = ixdavoTargetSelector.PointToClient(Control.MousePosition);

			int index = ixdavoTargetSelector.HitTestTarget(screenPoint.X, screenPoint.Y);
			if (index < 0)
			{
				targetSelectorContextMenu_DeviceInfo.Enabled = false;
				targetSelectorContextMenu_SetupTargetCondition.Enabled = false;
				targetSelectorContextMenu_CDWritting.Enabled = false;
				targetSelectorContextMenu_Delete.Enabled = false;
				return;
			}

			// 選択状態表示はｸﾘｯｸ情報で出来るが、Enabledは状態でしか管理できない
			targetSelectorContextMenu_DeviceInfo.Enabled = true;
			targetSelectorContextMenu_Delete.Enabled = true;

			// CD-Rﾃﾞﾊﾞｲｽかどうか
			ITargetDevice targetDevice = _dbMaster.TargetDevices[targetId];
			if (targetDevice is ICDRDevice)
			{
				targetSelectorContextMenu_CDWritting.Enabled = true;
			}
			else
			{
				targetSelectorContextMenu_CDWritting.Enabled = false;
			}

			if (IsConditionalSettingAvailableModel(targetDevice))
			{
				targetSelectorContextMenu_SetupTargetCondition.Enabled = true;
			}
			else
			{
				targetSelectorContextMenu_SetupTargetCondition.Enabled = false;
			}
		}

		#endregion

		#region ﾀｰｹﾞｯﾄｾﾚｸﾀ上で右クリックメニュー処理

		#region 右クリックﾒﾆｭｰの[ﾃﾞﾊﾞｲｽ情報]

		/// <summary>
		/// Shows the selected device's properties and saves name and icon changes. The database,
		/// then the selector display, are updated only when the dialog returns OK and reports a
		/// change.
		/// </summary>
		private void targetSelectorContextMenu_DeviceInfo_Click(object sender, EventArgs e)
		{
			uint targetDeviceID = ixdavoTargetSelector.SelectedTargetDeviceId;

			string targetName = _dbMaster.TargetDevices[targetDeviceID].TargetName;
			// Converts the stored size in megabytes to bytes for display, for example 2,048 gives
			// 2,147,483,648. The long literals keep the product in 64 bits.
			long freeSpace = _dbMaster.TargetDevices[targetDeviceID].TargetSize * 1024L * 1024L;
			string displaySpace = MemorySizeUtility.ToDisplayString(freeSpace);

			IPictureContents iconType = _dbMaster.TargetDevices[targetDeviceID].Icon;

			// ﾃﾞﾊﾞｲｽ情報ﾀﾞｲｱﾛｸﾞのﾏﾈｰｼﾞｬ内でDisposeしているので放置
			Image iconImage = (iconType != null) ? iconType.CreateBitmap() : CommonImageResource.usb_normal;

			ITargetDevice iTargetDevice = _dbMaster.TargetDevices[targetDeviceID];
			TargetExtendInfo extendInfo = GetTargetExtendInfo(iTargetDevice);

			IManagedFilePath path = iTargetDevice.TargetFolder;
			using (TargetDeviceInfoForm form = new TargetDeviceInfoForm(iconImage, extendInfo.ModelName, targetName, displaySpace,
				path, iTargetDevice is ICDRDevice))
			{
				if (form.ShowDialog().Equals(DialogResult.OK))
				{
					if (form.IsChanged)
					{
						iTargetDevice.TargetName = form.DeviceName;
						iTargetDevice.Icon = PictureContents.FromImage(form.DeviceIcon);
						_dbMaster.UpdateDevice(iTargetDevice);

						ixdavoTargetSelector.ChangeTargetInfo(iTargetDevice.TargetID, form.DeviceName, form.DeviceIcon);
					}
				}
			}
		}

		#endregion

		#region 右クリックﾒﾆｭｰの[ﾀｰｹﾞｯﾄ転送対象設定]

		/// <summary>
		/// Edits the transfer conditions of the current target in _dbMaster, not the item under the
		/// mouse. A missing device asserts in debug builds and returns. The new extend info is
		/// saved only when the dialog returns OK.
		/// </summary>
		private void targetSelectorContextMenu_SetupTargetCondition_Click(object sender, EventArgs e)
		{
			if (_dbMaster.TargetDevices.ContainsKey(_dbMaster.TargetDevice) == false)
			{
				Debug.Assert(false);
				return;
			}

			ITargetDevice targetDevice = _dbMaster.TargetDevices[_dbMaster.TargetDevice];
			TargetExtendInfo targetExInfo = GetTargetExtendInfo(targetDevice);

			TargetConditionFormBase conditionDlg =
				TargetConditionFormBase.Create(targetDevice, targetExInfo);
			conditionDlg.ExtendInfo = targetExInfo;
			if (conditionDlg.ShowDialog() == DialogResult.OK)
			{
				targetExInfo = conditionDlg.ExtendInfo;

				SetTargetExtendInfo(targetDevice, targetExInfo);
				_dbMaster.UpdateDevice(targetDevice);
			}
		}

		#endregion
		#endregion
		#endregion
	}
}

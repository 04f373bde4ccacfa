/*
 * Coordinates the background device sync with the UI thread, holds the checks that can stop a sync
 * from starting, and drives the library search bar and the artist/album lists. The sync worker
 * calls SyncProgressCallback and SyncConfirmWriteError. When the user must answer, those methods
 * raise private events through BeginInvoke so the dialog runs on the form's thread, then block on
 * a wait handle. The dialog method stores the answer in a shared field and sets that handle.
 * _syncCancel, read and written under lock(this), carries the abort request between the threads.
 * Search bar handlers write the keyword and column into _dbMaster and then refresh the views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Zalnodor.Common;
using Zalnodor.Controls;
using Zalnodor.DataManager;
using Zalnodor.Music.COM;
using Zalnodor.Music.Database;
using Zalnodor.Music.Database.DAP;
using Zalnodor.Music.File;
using Zalnodor.Music.Player;
using Zalnodor.Music.Types;
using Zalnodor.Properties;
using Zalnodor.Utility;
using Zalnodor.Win32;
using KH = Zalnodor.Win32.Win32API;

namespace Zalnodor
{
	/// <summary>
	///     アプリケーションのメインウィンドウ
	/// </summary>
	public partial class MainFrameForm : Form, IMessageFilter
	{
        /// <summary>
        /// Runs on the sync worker and maps the configured write-error policy to an answer.
        /// Continue answers without asking. StopAndDialog asks the user and waits. Any other state
        /// returns Cancel.
        /// </summary>
        private Zalnodor.Music.Types.FileSyncAnswer SyncConfirmWriteError(string filePath, TrnasSettingNotTrnas nowState, System.Exception exReason)
        {
            if (nowState.Equals(TrnasSettingNotTrnas.Continue))
            {
                return FileSyncAnswer.Continue;
            }
            else if (nowState.Equals(TrnasSettingNotTrnas.StopAndDialog))
            {
                FileSyncAnswer ret = FileSyncAnswer.Retry;
                // Reset before asking so an answer left over from an earlier write error cannot be
                // read again after the wait.
                this._confirmWriteErrorDialogResult = ConfirmDialogResult.None;
                // When the event's target is a control owned by another thread, BeginInvoke queues
                // the dialog on that thread; otherwise the handler is called directly on this
                // thread.
                ISynchronizeInvoke invoker = this.OnConfirmSyncWriteErrorShowDialog.Target as ISynchronizeInvoke;
                if (invoker != null && invoker.InvokeRequired)
                {
                    invoker.BeginInvoke(this.OnConfirmSyncWriteErrorShowDialog, new object[] { filePath, exReason });
                }
                else
                {
                    this.OnConfirmSyncWriteErrorShowDialog(filePath, exReason);
                }
                // Blocks the worker until ConfirmWriteErrorShowDialog has stored the dialog result
                // and set this handle, so the field is read only after the user has answered.
                this._syncConfirmOverwriteWaitHandle.WaitOne();
                // Retry maps to Retry, Abort to Cancel and Ignore to Continue. Any other value,
                // including None, falls back to Retry.
                if (this._confirmWriteErrorDialogResult.Equals(ConfirmDialogResult.Retry))
                {
                    ret = FileSyncAnswer.Retry;
                }
                else if (this._confirmWriteErrorDialogResult.Equals(ConfirmDialogResult.Abort))
                {
                    ret = FileSyncAnswer.Cancel;
                }
                else if (this._confirmWriteErrorDialogResult.Equals(ConfirmDialogResult.Ignore))
                {
                    ret = FileSyncAnswer.Continue;
                }
                else
                {
                    ret = FileSyncAnswer.Retry;
                }
                return ret;
            }
            return FileSyncAnswer.Cancel;
        }

        /// <summary>
        /// Shows the error text on the form's thread, then blocks the worker until
        /// SyncIOErrorShowDialog sets the stop handle. Retry is returned whether or not a handler
        /// is subscribed.
        /// </summary>
        private FileSyncAnswer SyncIOExceptionError(string errorMessage)
        {
            if (OnIOErrorShowDialog != null)
            {
                ISynchronizeInvoke invoker = OnIOErrorShowDialog.Target as ISynchronizeInvoke;
                invoker.BeginInvoke(OnIOErrorShowDialog, new object[] { errorMessage });

                // This handle is shared with the abort confirmation in SyncProgressCallback; both
                // dialogs release the worker through it.
                this._syncConfirmSyncStopWaitHandle.WaitOne();
            }
            return FileSyncAnswer.Retry;
        }

        /// <summary>
        /// Signature of the write-error dialog handler, so that BeginInvoke can pass the file path
        /// and exception as an object array.
        /// </summary>
        private delegate void ConfirmSyncWriteErrorShowDialogDelegate(string errorFile, Exception exReason);
        private event ConfirmSyncWriteErrorShowDialogDelegate OnConfirmSyncWriteErrorShowDialog;

        /// <summary>
        /// Builds the message from the resource text plus, when an exception is given, a newline
        /// and its Message. It shows the write-error dialog modally over the form.
        /// </summary>
        private void ConfirmWriteErrorShowDialog(string errorFile, Exception exReason)
        {
            string reason = "";
            reason = Resources.String_SyncProc_WriteError;
            if (exReason != null)
            {
                reason += "\n";
                reason += exReason.Message;
            }
            using (ConfirmSyncFileWriteErrorForm dialog = new ConfirmSyncFileWriteErrorForm(reason, errorFile))
            {
                dialog.ShowDialog(this);
                // The answer must be stored before the handle is set below, because the waiting
                // worker reads this field as soon as it wakes.
                this._confirmWriteErrorDialogResult = dialog.ConfirmWriteErrorDialogResult;
            }
            this._syncConfirmOverwriteWaitHandle.Set();
        }

        private delegate void ConfirmSyncAbortShowDialogDelegate();
        private event ConfirmSyncAbortShowDialogDelegate OnConfirmSyncAbortShowDialog;

        /// <summary>
        /// Asks whether to abort, with No as the default button. Yes leaves _syncCancel set, so
        /// SyncProgressCallback returns false and the sync stops.
        /// </summary>
        private void ConfirmSyncAbortShowDialog()
        {
            DialogResult result = MessageBox.Show(this, Resources.String_SyncProc_DoesAbortSyncProc, this.ProductName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result.Equals(DialogResult.No))
            {
                // Locks the same object SyncProgressCallback locks, so the worker never reads a
                // half-changed cancel flag.
                lock (this)
                {
                    // NOへ進んだ場合は、abortのキャンセルボタンが押されたので
                    // ワーカスレッドの中断操作フラグをリセットして、
                    // 同期処理を継続させる
                    this._syncCancel = false;
                }
            }

            // Set after the flag is settled in either branch, so the waiting worker rereads the
            // final decision.
            this._syncConfirmSyncStopWaitHandle.Set();
        }

        private delegate void IOErrorShowDialogDelegate(string errorMessage);
        private event IOErrorShowDialogDelegate OnIOErrorShowDialog;

        /// <summary>
        /// Shows an I/O error with only an OK button. It then releases the worker blocked in
        /// SyncIOExceptionError.
        /// </summary>
        private void SyncIOErrorShowDialog(string errorMessage)
        {
            MessageBox.Show(this, errorMessage, this.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            this._syncConfirmSyncStopWaitHandle.Set();
        }

		#region  コントロールの有効・無効

		/// <summary>
		///     対象機器が選択されているか
		/// </summary>
		/// <param name="targetId">
		///		対象機器ID
		/// </param>
		/// <returns>
		///		true..正常
		///		false..対象機器が存在しない
		/// </returns>
		private bool CheckTargetFolder(uint targetId)
		{
			// A target ID missing from the device list counts as success. False comes only from a
			// known device whose folder resolves to null or an empty path.
			bool ret = true; // 戻り値

			ITargetDevice device;
			ITargetDictionary devices = _dbMaster.ReadDevices();
			if (devices.TryGetValue(targetId, out device).Equals(true))
			{
				string realPath = _managedPathContext.GetRealPath(device.TargetFolder);
				if (realPath == null || realPath == "")
				{
					MessageBox.Show(Resources.String_NoExistFolderPathForCDImage,
						this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					ret = false;
				}
			}
			return ret;
		}

		/// <summary>
		///     プレイヤー以外のコントロールを同期処理に応じて有効/無効切り替え
		/// </summary>
		/// <param name="enabled">true..enabledをtrueに false..disabledをtrueに</param>
		private void ControlEnabledForSynchronousProcessing(bool enabled)
		{
			// オブジェクトの種類にかかわらず実行する
			// 子を持つオブジェクトが in_EnableがFalseのオブジェクトの枝にあっても、有効状態を維持したいので、リストアップしないでおく
			this.splitContainer_LeftSplit.Enabled = enabled;
			// Disabling a split container also disables every control inside it, which covers the
			// navigation and file list panes in one step.
			this.splitContainer_NavigationFileListSplit.Enabled = enabled;
			// ツールバー
			this.toolBar_FileImport.Enabled = enabled;
			this.toolBar_FolderImport.Enabled = enabled;
			this.toolBar_NewPlaylist.Enabled = enabled;
			this.toolBar_AutoPlaylist.Enabled = enabled;
			this.toolBar_OptionSetting.Enabled = enabled;
			this.toolBar_LibraryUpdate.Enabled = enabled;
			this.toolBar_Property.Enabled = enabled;
			// 検索バー
			this.searchBar_SearchIcon.Enabled = enabled;
			this.searchBar_SelectedItemIcon.Enabled = enabled;
			this.searchBar_SelectItemList.Enabled = enabled;
			this.searchBar_SearchText.ControlEnabled = enabled;
            // 演奏プレイヤー
            this.ixdavoPlayerPanel.Enabled = enabled;
            // 演奏ボタンパネル
            this.playerButtonPanel.Enabled = enabled;

			// メニューバー
			FileMenuEnabledForSynchronousProcessing(enabled);
			EditMenuEnabledForSynchronousProcessing(enabled);
			PlayMenuEnabledForSynchronousProcessing(enabled);
			ToolMenuEnabledForSynchronousProcessing(enabled);
		}

		/// <summary>
		/// [ファイル]メニューを同期処理待機中に使用可能にするか
		/// </summary>
		/// <param name="enabled">同期処理待機中に使用可能にするか</param>
		private void FileMenuEnabledForSynchronousProcessing(bool enabled)
		{
			// Turning off sets the three playlist items to false. Turning on leaves their state to
			// UpdateCreatePlaylistMenuEnabled instead of forcing them true.
			if (enabled)
			{
				// プレイリストメニュー
				// プレイリスト作成は、検索条件によって使用可能にするか決まるため
				UpdateCreatePlaylistMenuEnabled();
			}
			else
			{
				// プレイリストメニュー
				this.mainMenu_FileMenu_NewPlaylist.Enabled = false;
				this.mainMenu_FileMenu_AutoPlaylist.Enabled = false;
				this.mainMenu_FileMenu_ImportPlaylist.Enabled = false;
			}

			this.mainMenu_FileMenu_FileImport.Enabled = enabled;
			this.mainMenu_FileMenu_FolderImport.Enabled = enabled;
			this.mainMenu_FileMenu_ExportPlaylist.Enabled = enabled;
			this.mainMenu_FileMenu_CleanupDatabase.Enabled = enabled;
			this.mainMenu_FileMenu_AddCdrFolder.Enabled = enabled;
		}

		/// <summary>
		/// [編集]メニューを同期処理待機中に使用可能にするか
		/// </summary>
		/// <param name="enabled">同期処理待機中に使用可能にするか</param>
		private void EditMenuEnabledForSynchronousProcessing(bool enabled)
		{
			this.mainMenu_EditMenu_Copy.Enabled = enabled;
			this.mainMenu_EditMenu_Paste.Enabled = enabled;
			this.mainMenu_EditMenu_Property.Enabled = enabled;
			this.toolBar_Property.Enabled = enabled;
			this.mainMenu_EditMenu_Delete.Enabled = enabled;
			this.mainMenu_EditMenu_SelectAll.Enabled = enabled;
		}

		/// <summary>
		/// [再生]メニューを同期処理待機中に使用可能にするか
		/// </summary>
		/// <param name="enabled">同期処理待機中に使用可能にするか</param>
		private void PlayMenuEnabledForSynchronousProcessing(bool enabled)
		{
			// Playback and volume menu items follow the same flag as the rest, so the player
			// cannot be driven from the menu while a sync holds the controls.
			this.mainMenu_PlayMenu_Play.Enabled = enabled;
			this.mainMenu_PlayMenu_IntroSkipPlay.Enabled = enabled;
			this.mainMenu_PlayMenu_Next.Enabled = enabled;
			this.mainMenu_PlayMenu_Previous.Enabled = enabled;

			this.mainMenu_PlayMenu_VolumeDown.Enabled = enabled;
			this.mainMenu_PlayMenu_VolumeUp.Enabled = enabled;
			this.mainMenu_PlayMenu_VolumeMute.Enabled = enabled;
		}

		/// <summary>
		/// [ツール]メニューを同期処理待機中に使用可能にするか
		/// </summary>
		/// <param name="enabled">同期処理待機中に使用可能にするか</param>
		private void ToolMenuEnabledForSynchronousProcessing(bool enabled)
		{
			this.mainMenu_ToolMenu_UpdateLibrary.Enabled = enabled;
			this.mainMenu_ToolMenu_OptionSetting.Enabled = enabled;
		}

		#endregion

		#region 容量チェック
		/// <summary>
		/// 同期処理の起動前に同期可能かどうか容量をチェック
		/// </summary>
		/// <param name="targetId">対象機器ID</param>
		/// <returns>許容サイズ以内ならtrue</returns>
		private bool TargetTotalSizeChecBoforeSynchronousProcessing(uint targetId)
		{
			// An unknown target ID returns true with no message. GetTargetTotalSize is still
			// called first.
			bool ret = true;
			ulong usedContentSize = GetTargetTotalSize(targetId);
			ITargetDictionary devices = _dbMaster.ReadDevices();
			ITargetDevice selectedDevice;
			bool result = devices.TryGetValue(targetId, out selectedDevice);
			if (result)
			{
				//  許容サイズを計算
				ulong maxSize = (ulong)selectedDevice.TargetSize * 1024 * 1024;

				//  許容サイズを超えていればエラー
				if (maxSize < usedContentSize)
				{
					string message = Resources.String_WriteError_NoFreeAreaForWritting;
					MessageBox.Show(message,
						this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					ret = false;
				}
			}
			return ret;
		}
		#endregion

		/// <summary>
		///     メッセージキューから WM_PAINT～WM_TIMER のメッセージをAPI関数で受取り、処理します
		/// </summary>
		private void PeekTimerAndPaintMessage()
		{
			// PeekMessage with a null window handle takes messages for any window of this thread
			// within the inclusive range from WM_PAINT to WM_TIMER. PM_REMOVE drops each message
			// from the queue before it is dispatched.
			KH.MSG msg = new KH.MSG();
			while (true)
			{
				// WM_PAINT～WM_TIMER
				bool result = KH.PeekMessage(ref msg, 0, KH.WM_PAINT, KH.WM_TIMER, KH.PeekMsgOption.PM_REMOVE);
				// The loop ends as soon as no message in that range is waiting. Messages outside
				// the range stay queued, and nothing is passed through TranslateMessage.
				if (result == false)
				{
					break;
				}
				KH.DispatchMessage(ref msg);
			}
		}

		/// <summary>
		///     同期処理用のバックグラウンドワーカーを初期化します
		/// </summary>
		private void IntializeSTABackgroundWorker()
		{
			// The worker and its three handlers are created only once, so repeated calls do not
			// subscribe the handlers a second time.
			if (this.backgroundWorkerSync == null)
			{
				this.backgroundWorkerSync = new STABackgroundWorker();
				this.backgroundWorkerSync.DoWork += new DoWorkEventHandler(this.backgroundWorkerSync_DoWork);
				this.backgroundWorkerSync.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorkerSync_RunWorkerCompleted);
				this.backgroundWorkerSync.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorkerSync_ProgressChanged);
			}
		}

		/// <summary>
		///     同期処理の前に対象機器の条件設定を行います
		/// </summary>
		/// <returns>同期処理を続行するならtrue</returns>
		private bool TargetConditionSettingBeforeSynchronize()
		{
			// With no selected device in the dictionary, the sync is refused before any dialog is
			// shown.
			if (!_dbMaster.TargetDevices.ContainsKey(_dbMaster.TargetDevice))
			{
				return false;
			}

			ITargetDevice device = _dbMaster.TargetDevices[_dbMaster.TargetDevice];
			TargetExtendInfo extendInfo = GetTargetExtendInfo(device);

			// 初回同期時は、以前のフォルダが削除されることを確認
			if (extendInfo.Sync_Stat == 0 && extendInfo.ModelType == "08TOS")
			{
				string message = Resources.String_Confirm_PreviousMyMusicFolderWillBeDeleted;
				if (MessageBox.Show(message, AssemblyInfoAccesser.ProductName,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
				{
					return false;
				}
			}

			// Only models accepted by IsConditionalSettingAvailableModel get the condition form.
			// Its OK saves the edited extend info into the device record and continues; any other
			// result stops the sync. All other models continue unchanged.
			if (IsConditionalSettingAvailableModel(extendInfo.ModelType))
			{
				TargetConditionFormBase conditionForm = TargetConditionFormBase.Create(device, extendInfo);
				conditionForm.ExtendInfo = extendInfo;
				if (conditionForm.ShowDialog() == DialogResult.OK)
				{
					extendInfo = conditionForm.ExtendInfo;
					SetTargetExtendInfo(device, extendInfo);
					_dbMaster.UpdateDevice(device);
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		///     対象機器の登録数が上限に達していればメッセージを表示します
		/// </summary>
		/// <returns>登録可能ならtrue</returns>
		private bool TargetsExceedsTheAllowedLimitMessageBox()
		{
			bool ret = true;
			// The limit is a count of 20. With 19 registered devices the method returns true; with
			// 20 or more it shows the error and returns false.
			if (_dbMaster.TargetDevices.Count >= 20)
			{
				MessageBox.Show(Resources.String_Message_TargetsExceedsTheAllowedLimit,
					this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				ret = false;
			}
			return ret;
		}

		/// <summary>
		///     QuickTimeが使用可能か
		/// </summary>
		private bool IsQuickTimeAvailable
		{
			// The check is done by starting the QuickTime layer. Any exception means unavailable.
			// A call that returns without throwing counts as available even if the result is
			// nonzero, and TerminateQTML is called only after a zero result.
			get
			{
				bool ret = true;
				try
				{
					if (QTMLClient.InitializeQTML(0) == 0)
					{
						QTMLClient.TerminateQTML();
					}
				}
				catch (Exception)
				{
					ret = false;
				}
				return ret;
			}
		}

		/// <summary>
		///     選択中の対象機器がクロスフェードに対応しているか
		/// </summary>
		/// <returns>対応していればtrue</returns>
		private bool IsAvailableCrossfadeOnSelectedTarget()
		{
			// False when the selected device is not registered. Otherwise true only for the two
			// listed model type strings.
			if (!_dbMaster.TargetDevices.ContainsKey(_dbMaster.TargetDevice))
			{
				return false;
			}

			ITargetDevice device = _dbMaster.TargetDevices[_dbMaster.TargetDevice];
			TargetExtendInfo extendInfo = GetTargetExtendInfo(device);
			if (extendInfo.ModelType == "08" || extendInfo.ModelType == "09MAR")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		///     クロスフェード設定されたプレイリストを同期してよいか確認します
		/// </summary>
		/// <param name="targetId">対象機器ID</param>
		/// <returns>同期処理を続行するならtrue</returns>
		private bool ComfirmCrossfadeSettings(uint targetId)
		{
			// Collects crossfade-enabled playlists of the target whose song durations add up to
			// more than 4800. It also notes whether any song in those playlists is AAC-encoded. A
			// single Yes/No dialog covers both cases.
			bool ret = true;
			bool hasAacSong = false;

			// Targets without crossfade support skip the whole check and the dialog.
			if (!IsAvailableCrossfadeOnSelectedTarget())
			{
				return true;
			}

			List<string> overTimePlaylistIds = new List<string>();
			using (DataView view = new DataView())
			{
				// クロスフェード属性 (ATT_ID=2001, ATT_SUB_ID=1)
				view.Table = _dbMaster.GetPlaylistAttTable();
				view.RowFilter = string.Format("TARGET_ID={0} and ATT_ID={1} and ATT_SUB_ID={2}", targetId, 2001, 1);
				if (view.Count > 0)
				{
					for (int i = 0; i < view.Count; i++)
					{
						DataRow row = view[i].Row;
						// A row counts as crossfade-on only when INT_VALUE1 is positive; a zero or
						// negative value skips the playlist.
						bool crossfade = (int)row["INT_VALUE1"] > 0;
						if (crossfade)
						{
							string playlistId = (string)row["PLAYLIST_ID"];
							string playlistName = _dbMaster.GetPlaylistName(targetId, playlistId);
							// Songs are read by playlist name, so the ID from the attribute row is
							// first turned into a name for this target.
							IList<string> songIds = _dbMaster.ReadPlaylistSong(targetId, playlistName);
							int totalDuration = 0;
							if (songIds.Count > 0)
							{
								ISongInfo song;
								foreach (string songId in songIds)
								{
									song = _dbMaster.FindSongByID(targetId, songId);
									totalDuration += song.DURATION;
									// ToUpper makes the encoding check case-insensitive, so "aac"
									// and "Aac" also count.
									if (song.ENC_TYPE.ToUpper() == "AAC")
									{
										hasAacSong = true;
									}
								}
							}
							// Durations are summed as int. A playlist with no songs totals 0 and
							// is never flagged.
							if (totalDuration > 4800)
							{
								overTimePlaylistIds.Add(playlistId);
							}
						}
					}
				}
			}

			// && binds tighter than ||. The dialog appears when any playlist is flagged, or when
			// an AAC song exists and QuickTime cannot start. IsQuickTimeAvailable is evaluated
			// only if hasAacSong is true.
			if (overTimePlaylistIds.Count > 0 || hasAacSong && !IsQuickTimeAvailable)
			{
				using (ConfirmSyncContinueForm dialog = new ConfirmSyncContinueForm())
				{
					// Any result other than Yes, including closing the dialog, returns false and
					// stops the sync.
					if (dialog.ShowDialog() == DialogResult.Yes)
					{
						ret = true;
						foreach (string playlistId in overTimePlaylistIds)
						{
							_dbMaster.GetPlaylistTableInfo(targetId, playlistId, 2001, 1);
						}
					}
					else
					{
						ret = false;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Event args type with one shared instance. Its private constructor allows no other
		/// instance, so a handler can tell this case apart by reference.
		/// </summary>
		private class HDDScan : EventArgs
		{
			// インスタンスの取得（シングルトンパターン）
			public static EventArgs Empty { get { return _Singleton; } }

			private static readonly HDDScan _Singleton = new HDDScan();

			private HDDScan()
			{
			}
		}

		/// <summary>
		/// Constants and helpers for building a signed item-search request to the web service.
		/// </summary>
		private class AmazonConst
		{
			public const string SubscriptionId = "YOUR_AWS_ACCESS_KEY_ID";
			public const string SecretAccessKey = "YOUR_AWS_SECRET_ACCESS_KEY";
			public const string Service = "AWSECommerceService";
			public const string Version = "2009-03-31";
			public const string Operation = "ItemSearch";
			public const string ContentType = "text/xml";
			public const string SearchIndex = "Music";
			public const string ResponseGroup = "Images,Small";
			public const string NamespaceURI = "http://webservices.amazon.com/AWSECommerceService/2009-03-31";
            
            /// <summary>
            /// Picks the endpoint host from the two-letter code of the current system region. GB,
            /// DE, JP, FR and CA each have their own host; any other region gets the default host.
            /// </summary>
            public static string URL
            {
                get
                {
                    RegionInfo info = RegionInfo.CurrentRegion;
                    String region = info.TwoLetterISORegionName;
                    if (region == "GB")
                    {
                        return "http://ecs.amazonaws.co.uk/onca/xml";
                    }
                    else if (region == "DE")
                    {
                        return "http://ecs.amazonaws.de/onca/xml";
                    }
                    else if (region == "JP")
                    {
                        return "http://ecs.amazonaws.jp/onca/xml";
                    }
                    else if (region == "FR")
                    {
                        return "http://ecs.amazonaws.fr/onca/xml";
                    }
                    else if (region == "CA")
                    {
                        return "http://ecs.amazonaws.ca/onca/xml";
                    }

                    return "http://ecs.amazonaws.com/onca/xml";
                }
            }

            /// <summary>
            /// To search format of URL
            /// </summary>
			public static string MakeSearchURL(string artist, string album)
			{
				using (StringWriter sw = new StringWriter())
				{
                    sw.Write(URL);
					sw.Write("?Service={0}", AmazonUrlEncode(Service));
					sw.Write("&Version={0}", AmazonUrlEncode(Version));
					sw.Write("&Operation={0}", AmazonUrlEncode(Operation));
					sw.Write("&ContentType={0}", AmazonUrlEncode(ContentType));
					sw.Write("&AWSAccessKeyId={0}", AmazonUrlEncode(SubscriptionId));
					sw.Write("&SearchIndex={0}", AmazonUrlEncode(SearchIndex));
					sw.Write("&Artist={0}", AmazonUrlEncode(artist));
					// The Title parameter is left out only when album is exactly String.Empty,
					// which makes the search by artist alone.
					if (album != String.Empty)
					{
						sw.Write("&Title={0}", AmazonUrlEncode(album));
					}
					sw.Write("&ResponseGroup={0}", AmazonUrlEncode(ResponseGroup));
					// Uses the current UTC time. In this custom format the T and Z characters are
					// written literally.
					sw.Write("&Timestamp={0}", AmazonUrlEncode(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")));
					sw.Flush();
					return AmazonAppendSignature(sw.ToString(), SubscriptionId, SecretAccessKey);
				}
			}
		}
		
		/// <summary>
		/// Static, so one open/closed flag is shared by every form instance. The mouse-down handler
		/// sets it when it shows the search type menu, and the menu's Closing handler clears it.
		/// </summary>
		static bool _visibleContextMenuSearchType = false;

		#region 検索バー

		/// <summary>
		/// The star filter stands in the search box's place while "Favorite" is the search field.
		/// </summary>
		private void InitilalizeSearchStarButton()
		{
			// Hidden at start because the text box is the default input. The star button is shown
			// only when the rating field is chosen.
			this.searchBar_SearchFavoriteButton.Visible = false;
			this.searchBar_SearchFavoriteButton.SelectedStars = 0;
			this.searchBar_SearchFavoriteButton.OnSelectedChanged += new IxdavoStarRatingButton.SelectedStarChangedEventHandler(this.SearchBar_SearchFavoriteButton_SelectedChanged_EventHandler);
			this.searchBar_Condition_All.Checked = true;
		}

		private void SearchBar_SelectItemList_MouseDown_EventHandler(object sender, MouseEventArgs e)
		{
			// A press while the menu is open only closes it.
			if (_visibleContextMenuSearchType)
			{
				this.contextMenuSearchType.Close();
				return;
			}
			_visibleContextMenuSearchType = true;
			// The point is relative to the selector control, so the menu opens flush under its
			// bottom edge.
			this.contextMenuSearchType.Show(this.searchBar_SelectItemList, new System.Drawing.Point(0, this.searchBar_SelectItemList.Height));
		}

		private void contextMenuSearchType_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			_visibleContextMenuSearchType = false;
		}

		private void searchBar_Condition_All_Click(object sender, EventArgs e)
		{
			this.SetSearchType(SearchType.All);
		}

		private void searchBar_Condition_Title_Click(object sender, EventArgs e)
		{
			this.SetSearchType(SearchType.Title);
		}

		private void searchBar_Condition_Artist_Click(object sender, EventArgs e)
		{
			this.SetSearchType(SearchType.Artist);
		}

		private void searchBar_Condition_Album_Click(object sender, EventArgs e)
		{
			this.SetSearchType(SearchType.Album);
		}

		private void searchBar_Condition_Genre_Click(object sender, EventArgs e)
		{
			this.SetSearchType(SearchType.Genre);
		}

		private void searchBar_Condition_Year_Click(object sender, EventArgs e)
		{
			this.SetSearchType(SearchType.Year);
		}

		private void searchBar_Condition_Favorite_Click(object sender, EventArgs e)
		{
			this.SetSearchType(SearchType.Rating);
		}

		/// <summary>
		/// Sets the field the search text is looked for in, checks its menu item and shows the
		/// star filter instead of the text box for the rating.
		/// </summary>
		private void SetSearchType(SearchType searchType)
		{
			// _searchType is what ApplySearchRatingFilter checks. Exactly one menu item ends up
			// checked, matching this value.
			_searchType = searchType;
			this.searchBar_Condition_All.Checked = (searchType == SearchType.All);
			this.searchBar_Condition_Title.Checked = (searchType == SearchType.Title);
			this.searchBar_Condition_Artist.Checked = (searchType == SearchType.Artist);
			this.searchBar_Condition_Album.Checked = (searchType == SearchType.Album);
			this.searchBar_Condition_Genre.Checked = (searchType == SearchType.Genre);
			this.searchBar_Condition_Year.Checked = (searchType == SearchType.Year);
			this.searchBar_Condition_Favorite.Checked = (searchType == SearchType.Rating);

			bool isRating = (searchType == SearchType.Rating);
			this.searchBar_SearchFavoriteButton.Visible = isRating;
			this.searchBar_SearchText.Visible = !isRating;

			// The rating is compared as a number in RefreshFileListView, so the text search is
			// cleared for it.
			_allowTextChanedEvent = false;
			if (isRating)
			{
				this.searchBar_SearchText.Text = string.Empty;
			}
			else
			{
				this.searchBar_SearchFavoriteButton.SelectedStars = 0;
			}
			_allowTextChanedEvent = true;

			// Example: switching from Artist with text "abc" to Rating clears the box, sets the
			// keyword to empty and the column to USER_RATING. Switching back resets the stars to 0
			// and uses the box's current text.
			this._dbMaster.SearchKeyword = isRating ? string.Empty : this.searchBar_SearchText.Text;
			this._dbMaster.SearchColumn = GetSearchColumn(searchType);
			this.RefreshViewWithoutTargetView();
		}

		/// <summary>
		/// All and any value not listed map to AllColumn.
		/// </summary>
		private static SearchColumn GetSearchColumn(SearchType searchType)
		{
			switch (searchType)
			{
				case SearchType.Title:
					return SearchColumn.SONG_NAME;
				case SearchType.Artist:
					return SearchColumn.ARTIST_NAME;
				case SearchType.Album:
					return SearchColumn.ALBUM_NAME;
				case SearchType.Genre:
					return SearchColumn.GENRE_NAME;
				case SearchType.Year:
					return SearchColumn.YEAR;
				case SearchType.Rating:
					return SearchColumn.USER_RATING;
				default:
					return SearchColumn.AllColumn;
			}
		}

		/// <summary>
		/// Each edit of the box updates the keyword and refreshes, unless a programmatic change has
		/// turned the flag off.
		/// </summary>
		private void SearchBar_SearchText_TextChanged_EventHandler(object sender, EventArgs e)
		{
			if (!_allowTextChanedEvent)
			{
				return;
			}
			this._dbMaster.SearchKeyword = this.searchBar_SearchText.Text;
			this.RefreshViewWithoutTargetView();
		}

		/// <summary>
		/// The star count is not copied into _dbMaster; ApplySearchRatingFilter reads it from the
		/// button, so only the file list needs refreshing.
		/// </summary>
		private void SearchBar_SearchFavoriteButton_SelectedChanged_EventHandler(object sender, EventArgs e)
		{
			this.RefreshFileListView();
		}

		/// <summary>
		/// Clears the search text and the star filter. Called by the delete button and before a
		/// view switch (then sender is not the button, and the caller refreshes the view).
		/// </summary>
		private void SearchBar_DeleteButton_Click_EventHandler(object sender, EventArgs e)
		{
			_allowTextChanedEvent = false;
			this.searchBar_SearchText.Text = string.Empty;
			this.searchBar_SearchFavoriteButton.SelectedStars = 0;
			_allowTextChanedEvent = true;

			this._dbMaster.SearchKeyword = string.Empty;
			// Only a real click on the delete button refreshes here. Other callers pass another
			// sender and refresh the view themselves.
			if (sender == this.buttonDeleteSearchText)
			{
				this.RefreshViewWithoutTargetView();
			}
		}

		/// <summary>
		/// Keeps only rows rated at least the stars chosen in the star filter.
		/// </summary>
		private void ApplySearchRatingFilter(DataTable table)
		{
			// With a search type other than Rating, or zero stars, the table's existing RowFilter
			// is left as it is rather than cleared.
			if (_searchType == SearchType.Rating && this.searchBar_SearchFavoriteButton.SelectedStars > 0)
			{
				// For example, 3 selected stars gives the filter "USER_RATING >= 3".
				table.DefaultView.RowFilter = string.Format("USER_RATING >= {0}", this.searchBar_SearchFavoriteButton.SelectedStars);
			}
		}

		#endregion
		
		/// <summary>
		/// List entry pairing a display caption and a key name with a DataView row filter string.
		/// ToString returns the caption, so list controls show the caption.
		/// </summary>
		public class LibraryCategoryItem
		{
			private readonly string _caption;
			private readonly string _filter;
			private readonly string _keyName;

			public LibraryCategoryItem(string caption, string keyName, string fileter)
			{
				_caption = caption;
				_keyName = keyName;
				_filter = fileter;
			}

			/// <summary>
			/// Builds a filter for rows whose SOM_X/SOM_Y point lies strictly inside a circle.
			/// Centre and radius are scaled by 1000 and truncated to int. For example, x=0.5,
			/// y=-0.25, r=0.1 gives "(SOM_X-(500))*(SOM_X-(500))+(SOM_Y-(-250))*(SOM_Y-(-250)) &lt;
			/// 100*100". The parentheses keep negative centres valid.
			/// </summary>
			public LibraryCategoryItem(string caption, string keyName, double x, double y, double r)
				: this(caption, keyName, string.Format(
					"(SOM_X-({0}))*(SOM_X-({0}))+(SOM_Y-({1}))*(SOM_Y-({1})) < {2}*{2}",
					(int)(x * 1000),
					(int)(y * 1000),
					(int)(r * 1000)))
			{
			}

			public string Caption
			{
				get { return _caption; }
			}

			public string KeyName
			{
				get { return _keyName; }
			}

			public string Filter
			{
				get { return _filter; }
			}

            public override string ToString()
			{
				return Caption;
			}
		}

		/// <summary>
		/// Set once, from the thread on which the class's static fields are initialized.
		/// </summary>
		private static int MainThreadID =
			System.Threading.Thread.CurrentThread.ManagedThreadId;

		/// <summary>
		/// Writes the device settings into the management folder under basePath, creating the
		/// folder if needed. File.Create replaces any existing file, and SoapFormatter requires
		/// deviceSetup's type to be serializable, or Serialize throws.
		/// </summary>
		public void WriteOnlyTargetDeviceConfigSetting(string basePath, ITargetDevice deviceSetup)
		{
			// ファイルパス
			string brandFolderPath = System.IO.Path.Combine(basePath, TargetDeviceSettingDefines.ManagementFolderName);                
			string configPath = System.IO.Path.Combine(brandFolderPath, TargetDeviceSettingDefines.ConfigSettingFileName);
			
			// フォルダが存在していない場合、作成しておく
			if (Directory.Exists(brandFolderPath) == false)
			{
				Directory.CreateDirectory(brandFolderPath);
			}

			// 書き込み前に、ファイルの読み取り専用属性を解除しておく
			ResetReadOnly(configPath);

			// 機器内設定情報 SOAP形式で出力
			IFormatter formatter = new SoapFormatter();
			using (Stream stream = System.IO.File.Create(configPath))
			{
				formatter.Serialize(stream, deviceSetup);
			}
		}

		/// <summary>
		/// プレイ２１以前以外の機器から、プレイ２１以前の機器時は、物理書き込みを要求する
		/// </summary>
		/// <param name="basePath">対象機器のベースパス</param>
		/// <returns>常にtrue</returns>
		private bool recoverV20Target(string basePath)
		{
			// The work runs inside the wait form's Shown handler, so it starts only after the
			// modal form is on screen. Closing the form at the end returns control from
			// ShowDialog.
			bool ret = true;

			// 待機画面を表示
			WaitModalForm frm = new WaitModalForm();
			frm.Text = this.ProductName;
			frm.Label.Text = Resources.String_Message_Wait;

			frm.Shown += new EventHandler(delegate(object sender, EventArgs e)
			{
				string targetPath = Path.Combine(basePath, TargetDeviceSettingDefines.MusicFolderName);
				string entyayryLibraryFolderName;
				string entyaryLibraryFolderPath;
				// Visits up to 256 subfolders named by two lowercase hex digits, from "00" to
				// "ff". Folders that do not exist are skipped.
				for (int i = 0; i <= 255; ++i)
				{
					entyayryLibraryFolderName = i.ToString("x2");
					entyaryLibraryFolderPath = Path.Combine(targetPath, entyayryLibraryFolderName);

					if (Directory.Exists(entyaryLibraryFolderPath) == false)
					{
						continue;
					}

					FileInfo fi;
					string extName;
					foreach (string fNamePath in Directory.GetFiles(entyaryLibraryFolderPath))
					{
						// Pumps the message loop once per file so the wait form keeps painting
						// during a long delete.
						Application.DoEvents();
						try
						{
							// 読み込み専用でない音楽ファイルを削除する
							fi = new FileInfo(fNamePath);
							if (fi.IsReadOnly == false)
							{
								extName = fi.Extension.ToLower();
								// Extensions are lowercased first, so ".MP3" also matches.
								// Read-only files and other extensions are kept.
								if (extName == ".m4a" || extName == ".mp3" || extName == ".wav" || extName == ".wma")
								{
									fi.Delete();
								}
							}
						}
						catch (IOException)
						{
						}
						catch (System.Security.SecurityException)
						{
						}
						catch (UnauthorizedAccessException)
						{
						}
					}
				}

				frm.Close();
			});

			frm.ShowDialog(this);

			return ret;
		}
		#region アーティスト・アルバムキャプションリストボックス(IxdavoMultiSelectableListBox)
		/// <summary>
		///     アーティストリストボックスとアルバムリストボックスの初期設定
		/// </summary>
		private void InitializeArtistAlbumListBox()
		{
			// アーティストリストボックスの初期化
			this.artistListBox.Initialize(Resources.String_AllArtist);
			// Both list boxes share one selection handler and one drag handler; IsArtistListBox
			// tells them apart.
			this.artistListBox.SelectedIndexChanged += new System.EventHandler(this.artistAlbumListBox_SelectedIndexChanged);
			this.artistListBox.ItemDrag += new IxdavoMultiSelectableListBox.IxdavoListBoxItemDrag(this.artistAlbumListBox_ItemDrag);
			
			// アルバムリストボックスの初期化
			this.albumListBox.Initialize(Resources.String_AllAlbum);
			this.albumListBox.SelectedIndexChanged += new System.EventHandler(this.artistAlbumListBox_SelectedIndexChanged);
			this.albumListBox.ItemDrag += new IxdavoMultiSelectableListBox.IxdavoListBoxItemDrag(this.artistAlbumListBox_ItemDrag);
		}

		/// <summary>
		///     アーティストリストボックス・アルバムリストボックスの選択項目が変更された
		/// </summary>
		/// <param name="sender">
		///		アーティストリストボックス・アルバムリストボックス
		/// </param>
		/// <param name="e">
		///		EventArgsクラスのインスタンス
		/// </param>
		private void artistAlbumListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			IxdavoMultiSelectableListBox listBox = (IxdavoMultiSelectableListBox)sender;
			
			// 選択保存用アイテムテーブルの作成
			string[] items = null;
			// Nothing selected, or index 0 among the selection, leaves items null, and null is
			// passed as the filter. Otherwise, selecting indices 2 and 5 gives a two-element array
			// of those items' texts.
			if (0 < listBox.SelectedIndices.Count && !listBox.SelectedIndices.Contains(0))
			{
				items = new string[listBox.SelectedIndices.Count];

				int item;
				for (int i = 0; i < items.Length; i++)
				{
					item = listBox.SelectedIndices[i];
					items[i] = listBox.Items[item].ToString();
				}
			}

			if (IsArtistListBox(listBox))
			{
				// アーティスト選択フィルタ設定
				_dbMaster.SelectArtists(items);

				// An artist change refreshes the album list as well as the file list. An album
				// change below updates the all-selected state and refreshes only the file list.
				RefreshFileListAndAlbumList();
			}
			else
			{
				// アルバム選択フィルタ設定
				_dbMaster.SelectAlbums(items);

				UpdateIsAllArtistAlbumSelected();

				RefreshFileListView();
			}
		}

		/// <summary>
		///     アーティストリストボックス・アルバムリストボックスからのドラッグ操作開始
		/// </summary>
		/// <param name="sender">アーティストリストボックス・アルバムリストボックス</param>
		/// <param name="e">IxdavoListBoxDragEventArgsクラスのインスタンス</param>
		private void artistAlbumListBox_ItemDrag(object sender, IxdavoListBoxDragEventArgs e)
		{
			IxdavoMultiSelectableListBox listBox = (IxdavoMultiSelectableListBox)sender;
			DataObject dataObject = new DataObject();

			// 対象機器IDを取得
			uint targetId = 0;
			string playlistName = string.Empty;
			// Library modes send target ID 0 with the library playlist name. Target modes send the
			// selected device and its playlist name. Any other mode keeps 0 and an empty name.
			switch (this.fileListDataGridView.DisplayMode)
			{
				// ライブラリ表示
				case DISPLAY_MODE.MANAGEMENT_FOLDER:
				case DISPLAY_MODE.MANAGEMENT_PLAYLIST:
					targetId = 0;
					playlistName = _dbMaster.PlaylistName;
					break;
				// 対象ドライブ表示
				case DISPLAY_MODE.TARGET_FOLDER:
				case DISPLAY_MODE.TARGET_PLAYLIST:
					targetId = _dbMaster.TargetDevice;
					playlistName = _dbMaster.TargetPlaylistName;
					break;
			}

			// 対象機器IDを設定
			dataObject.SetData("SOLBETOR_TARGET_ID", targetId);
			// 各アーティスト名またはアルバム名のデータ配列を作成し、要求アイテムに添付して転送する
			if (IsArtistListBox(listBox))
			{
				// アーティスト名
				DragDropDataArtistAlbum artistItems = new DragDropDataArtistAlbum(targetId, playlistName);
				// Only the dragged item's name, e.Name, is sent, not every selected item.
				artistItems.ArtistName = new string[] { e.Name };
				dataObject.SetData("SOLBETOR_ARTIST_NAME", artistItems);
			}
			else
			{
				// アルバム名
				DragDropDataArtistAlbum albumItems = new DragDropDataArtistAlbum(targetId, playlistName);
				albumItems.AlbumName = new string[] { e.Name };
				dataObject.SetData("SOLBETOR_ALBUM_NAME", albumItems);
			}

			// ドラッグ操作を開始
			if (BeginDragImage(listBox,
				listBox.GetItemRectangle(listBox.SelectedIndex)))
			{
				listBox.DoDragDrop(dataObject, DragDropEffects.Copy);
				EndDragImage();
			}
		}

		/// <summary>
		///     アーティストリストボックスの選択項目の更新
		/// </summary>
		/// <param name="names">選択項目配列</param>
		private void UpdateSelectedArtistItems(string[] names)
		{
			// アーティスト選択フィルタ設定
			_dbMaster.SelectArtists(names);

			RefreshFileListAndAlbumList();
		}

		/// <summary>
		///     アルバムリストボックスの選択項目の更新
		/// </summary>
		/// <param name="names">選択項目配列</param>
		private void UpdateSelectedAlbumItems(string[] names)
		{
			// アルバム選択フィルタ設定
			_dbMaster.SelectAlbums(names);

			RefreshFileListView();
		}

		/// <summary>
		///     アーティストリストボックスかどうかを判定します
		/// </summary>
		/// <param name="listbox">IxdavoMultiSelectableListBoxのインスタンス</param>
		/// <returns>判定結果</returns>
		private bool IsArtistListBox(IxdavoMultiSelectableListBox listbox)
		{
			// Reference comparison: any list box other than artistListBox is treated by callers as
			// the album list.
			if (listbox == this.artistListBox)
				return true;
			else
				return false;
		}

		#endregion

        /// <summary>
        /// Maps a sync problem to an answer without asking. Read and write errors and any unlisted
        /// type continue, and invalid file names are retried. Every branch assigns, so Cancel is
        /// never returned.
        /// </summary>
        private static FileSyncAnswer FileSyncProblemCallback(FileSyncProblem type, string readFile, string writeFile, Exception exception)
        {
            FileSyncAnswer result = FileSyncAnswer.Cancel;

            switch (type)
            {
                case FileSyncProblem.WriteError:
                case FileSyncProblem.ReadError:
                    // リードライトのエラー
                    result = FileSyncAnswer.Continue;
                    break;
                case FileSyncProblem.InvalidFileName:
                    result = FileSyncAnswer.Retry;
                    break;
                default:
                    result = FileSyncAnswer.Continue;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Runs on the sync worker after each step. It reports now and max to the UI through
        /// ReportProgress, then returns false to stop the sync or true to go on.
        /// </summary>
        private bool SyncProgressCallback(int now, int max)
        {
            bool running = true;

            SyncProcWorkerThreadProgressResult progressResult;
            progressResult = new SyncProcWorkerThreadProgressResult();
            progressResult.Now = now;
            progressResult.Max = max;

            this.backgroundWorkerSync.ReportProgress(now, progressResult);

            // The flag is set from another thread, so it is read under the same lock the abort
            // dialog uses.
            lock (this)
            {
                if (this._syncCancel)
                {
                    running = false;
                }
            }

            // With a cancel request but no dialog subscribed, false is returned at once and the
            // sync stops without confirmation.
            if (running.Equals(false) && this.OnConfirmSyncAbortShowDialog != null)
            {
                ISynchronizeInvoke invoker = this.OnConfirmSyncAbortShowDialog.Target as ISynchronizeInvoke;
                if (invoker != null && invoker.InvokeRequired)
                {
                    invoker.BeginInvoke(this.OnConfirmSyncAbortShowDialog, null);
                }
                else
                {
                    this.OnConfirmSyncAbortShowDialog();
                }
                // Waits until ConfirmSyncAbortShowDialog has settled the flag. A No answer clears
                // it, so the reread below turns running back to true.
                this._syncConfirmSyncStopWaitHandle.WaitOne();
                lock (this)
                {
                    if (this._syncCancel)
                    {
                        running = false;
                    }
                    else
                    {
                        running = true;
                    }
                }
                                
            }

            return running;
        }
	}
}

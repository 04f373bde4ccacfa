/*
 * Handles the main window's File and Edit menu commands and its lifecycle events. At startup it
 * opens or creates the music database, binds the file grid and starts background analysis once the
 * window is shown. On closing it stops that analysis, stores the column layout and window
 * position, and closes the database. Import, cleanup and property commands suspend background
 * analysis, playback or file watching while their dialogs run and resume them afterwards. Playlist
 * creation checks the per-target limit and picks a unique numbered name. Edit commands go to
 * whichever grid, tree or list box has focus, and all of them share _dbMaster,
 * _userSettingAccesser and _backgroundAnalyzeModule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Zalnodor.Music.File;
using Zalnodor.Music.Database;
using Zalnodor.Music.Types;
using Zalnodor.Controls;
using Zalnodor.Common;
using Zalnodor.Properties;
using Zalnodor.Utility;
using Zalnodor.DataManager;
using Zalnodor.Music.Player;
using Zalnodor.Win32;
using AxJCHARTLib;
using Zalnodor.Music.COM;

namespace Zalnodor
{
    public partial class MainFrameForm : Form, IMessageFilter
    {
        /// <summary>
        /// Rebuilds the stored column layout from the grid's current state so it can be saved on
        /// exit. FormClosing calls this before _userSettingAccesser.Save(). Visible and hidden
        /// columns are gathered into two lists, each sorted by DisplayItemInfo's own comparison,
        /// and then renumbered from 0 with all visible items first. For example, three visible and
        /// two hidden items end up at positions 0–2 and 3–4, whatever DisplayIndex values the grid
        /// had.
        /// </summary>
        private void FinalizeDiplayItemInfo()
        {
            DataGridViewColumn clm;
            // The Rating item is not stored under its own column name. Its width, visibility and
            // order come from the image column whose name this call returns.
            string secondaryImageColumnName = fileListDataGridView.GetStartImageColumnName();
            IList<DisplayItemInfo> src = _userSettingAccesser.Items;

            List<DisplayItemInfo> lst = new List<DisplayItemInfo>();
            List<DisplayItemInfo> lstInvisible = new List<DisplayItemInfo>();
            foreach (DisplayItemInfo info in src)
            {
                // Each settings item is matched to a grid column by its stored columnName. The
                // Rating branch below replaces this lookup.
                clm = fileListDataGridView.Columns[info.columnName];
                DisplayItemInfo buff = new DisplayItemInfo();
                if (info.itemId.Equals(DisplayItemId.Rating)) 
                {
                    clm = fileListDataGridView.Columns[secondaryImageColumnName];
                    buff.position = clm.DisplayIndex;
                    buff.visible = clm.Visible;
                    buff.width = clm.Width;
                    buff.columnName = clm.Name;
                    buff.columnHeaderText = clm.HeaderText;
                    buff.itemId = info.itemId;
                }
                else 
                {
                    buff.position = clm.DisplayIndex;
                    buff.visible = clm.Visible;
                    buff.width = clm.Width;
                    buff.columnName = clm.Name;
                    buff.columnHeaderText = clm.HeaderText;
                    buff.itemId = info.itemId;
                }

                // The visibility test uses clm, which for Rating is the image column, so Rating
                // joins whichever group that column belongs to.
                if (clm.Visible) lst.Add(buff);
                else             lstInvisible.Add(buff);
            }

            // Both lists are sorted separately, so a hidden column never comes before a visible
            // one, however the comparison orders them.
            lst.Sort();
            lstInvisible.Sort();

            // Finalizeロジックを作ることが出来ないので、ソートした情報のpositionを先頭から順に設定。
            List<DisplayItemInfo> lstFinal = new List<DisplayItemInfo>();
            {
                DisplayItemInfo buff;
                int position = 0;
                foreach (DisplayItemInfo info in lst)
                {
                    buff = new DisplayItemInfo();
                    buff = info;
                    // This overwrites the DisplayIndex captured above with a gap-free running
                    // index.
                    buff.position = position;
                    lstFinal.Add(buff);
                    position++;
                }
                foreach (DisplayItemInfo info in lstInvisible)
                {
                    buff = new DisplayItemInfo();
                    buff = info;
                    buff.position = position;
                    lstFinal.Add(buff);
                    position++;
                }

                // Only the settings accessor receives the list here. It reaches storage when
                // FormClosing later calls _userSettingAccesser.Save().
                _userSettingAccesser.Items = lstFinal;

                // SetWindowPositionでの同期保存は、ここまで進まないので再度ここで保存。
                _userSettingAccesser.Items = lstFinal;
            }
        }

        /// <summary>
        /// 新規プレイリスト作成
        /// </summary>
		/// <param name="targetId">対象端末ID</param>
		/// <returns>作成したプレイリスト名</returns>
        private string CreateNewPlaylist(uint targetId, TreeViewPlaylistIcon iconType, string defauleName)
		{
            // Returns the name of the new playlist, or string.Empty if the target already has the
            // maximum number of playlists or AddNewPlaylist throws a MusicRecordException. Callers
            // treat an empty result as "nothing created". Exceptions of other types from the
            // database calls are not caught here and reach the caller.
            bool isSuccessCreate = false;
            bool isPlaylistOver = false;

            Dictionary<string, string> playlist = null;
            playlist = _dbMaster.GetAllPlaylistNames(targetId);
            // The test is >=, so a target that already holds exactly MaxPlaylistAllowLimit
            // playlists is refused before any name is built.
            if (playlist.Count >= PlaylistDefines.MaxPlaylistAllowLimit)
            {
                isPlaylistOver = true;
            }

            if (isPlaylistOver.Equals(true))
            {
                MessageBox.Show(Resources.String_PlaylistExeedAllowLimit,
                                this.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                return string.Empty;
            }
            
            // The candidate is checked against the names just read for this target, so the
            // numbering only avoids clashes within that target.
            string newPlaylistName = CreateNewPlaylistName(playlist, defauleName);

            try
            {
                _dbMaster.AddNewPlaylist(targetId, newPlaylistName);
                isSuccessCreate = true;
            }
            catch (MusicRecordException ex)
            {
                string errorMsg = null;
                // A duplicate-name error can still occur if the playlist set changed after the
                // names were read. It gets its own message, and every other MusicRecordException
                // gets a generic one.
                if (ex.errorType == MusicRecordException.ErrorType.SamePlaylistNameError)
                {
                    errorMsg = Resources.String_SamePlaylistNameErrorForAddNewPlaylist;
                }
                else
                {
                    errorMsg = Resources.String_UnknownErrorForAddNewPlaylist;
                }
				System.Windows.Forms.MessageBox.Show(errorMsg, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

            playlist.Clear();
            playlist = null;
            // After a failure the computed name is not returned, so callers never refresh the view
            // to a playlist that does not exist.
            if (!isSuccessCreate) return string.Empty; // Empty else proper string by CreateNewPlaylist()

            return newPlaylistName;
        }
        /// <summary>
        /// 新規プレイリスト作成
        /// </summary>
		/// <param name="targetId">対象端末ID</param>
		/// <returns>作成したプレイリスト名</returns>
        private string CreateNewPlaylist(uint targetId, TreeViewPlaylistIcon iconType)
		{
            // Creates the playlist under the default new-playlist name from resources, numbered if
            // that name is taken.
            return CreateNewPlaylist(targetId, iconType, Resources.String_NewPlaylistName);
        }
        /// <summary>
        /// プレイリスト名作成
        /// </summary>
		/// <param name="dictPlaylistName">対象の一覧</param>
		/// <param name="candidateName">指定候補]</param>
		/// <returns>作成したプレイリスト名</returns>
        private string CreateNewPlaylistName(Dictionary<string, string> dictPlaylistName, string candidateName)
        {
            // 指定の候補で新しいプレイリスト名を作成。
            int addNumber = 0;
            // Names are compared against the dictionary's values, not its keys, using ordinal
            // case-sensitive string equality. The first clash appends "(1)" and each further clash
            // raises the number. For example, with "New" and "New(1)" already present, the loop
            // tries "New(1)" and then returns "New(2)".
            string newPlaylistName = candidateName;
            while ( dictPlaylistName.ContainsValue(newPlaylistName) )
            {
                addNumber++;
                newPlaylistName = candidateName + "(" + addNumber.ToString() + ")";
            }

            return newPlaylistName;
        }
		#region イベントハンドラ/プロパティ

        /// <summary>
        /// DBのファイル名格納パスの挙動に対して、適切なパスを作成する。
        /// </summary>
        private void InitializeDataBase()
        {
            // 通常、データベースへのパスが直接返る。
            _dbConnectionString = _localAppDataPath;
            // If the path under local app data does not exist, an existing zalnodor.db beside the
            // executable is used instead. If neither exists, the app-data path is kept, so a new
            // database is created there.
            if (!System.IO.File.Exists(_dbConnectionString))
            {
                // アプリケーション保存先にも存在しない場合は
                // アプリケーションと同じフォルダの内容変更しているものがあるか調べて
                // あったら、そのファイルを接続先にする。
                string path = Path.Combine(Application.StartupPath, "zalnodor.db");
                if ( System.IO.File.Exists(path) )
                {
                    _dbConnectionString = path;
                }
            }

            // 接続する.
            try
            {
                // On the first attempt the path may not exist yet, because the fallback above
                // keeps the app-data path when neither file is found. The NotFound case then
                // creates the file.
                _dbMaster.OpenDatabase(_dbConnectionString);
            }catch(MusicDatabaseException e)
            {
                // Only NotFound is handled. Any other database error is rethrown unchanged with
                // throw, so its stack trace is kept.
                switch (e.errorType)
                {
                    case MusicDatabaseException.ErrorType.NotFound:
                        // ファイルがなければ、新規作成。
                        if (!Directory.Exists(Path.GetDirectoryName(_dbConnectionString)))
                        {
                            // The app-data folder may not exist on first run, and the database
                            // cannot be created without it.
                            Directory.CreateDirectory(Path.GetDirectoryName(_dbConnectionString));
                        }
                        // CreateDatabase alone does not leave the database open, so OpenDatabase
                        // is called again before the device list is read.
                        _dbMaster.CreateDatabase(_dbConnectionString);
                        _dbMaster.OpenDatabase(_dbConnectionString);
                        break;
                    default:
                        throw;
                }
            }
            // Caches the registered devices. AddResisterdDeviceToTargetSelectorList reads this
            // cache, so it must run after this method.
            _dbDevices = _dbMaster.ReadDevices();
        }

        /// <summary>
        /// 登録済みのデバイスをターゲットセレクターに追加する
        /// </summary>
        /// <param name="ctx">パスオブジェクト</param>
        /// <param name="driveLetter">ドライブ名</param>
        /// <param name="targetName">ターゲットの名前</param>
        /// <returns></returns>
        private bool AddResisterdDeviceToTargetSelectorList(ManagedPathContext ctx, string driveLetter, string targetName)
        {
            // Adds one selector entry for every device cached in _dbDevices, with no drive letter.
            // The generic USB image is used when the device has no stored icon. Each entry is
            // keyed by the TargetID string, and the method returns true in every case.
            Image img;
            foreach (ITargetDevice device in _dbDevices.Values)
            {
                img = CommonImageResource.usb_normal;
                if (device.Icon != null)
                {
                    img = device.Icon.CreateBitmap();
                }
                ixdavoTargetSelector.AddTargetDeviceInfo(null, device.TargetName, img, device.TargetID.ToString(), true);
            }
            return true;
        }

        /// <summary>
        /// 未登録デバイスをターゲットセレクターに追加する
        /// </summary>
        /// <param name="ctx">パスオブジェクト</param>
        /// <param name="driveLetter">ドライブ名</param>
        /// <param name="targetName">ターゲットの名前</param>
        /// <returns></returns>
        private bool AddUnresisteredDeviceToTargetSelectorList(ManagedPathContext ctx, string driveLetter, string targetName)
        {
            // Resolves the drive letter to a managed path so that the volume serial can be read
            // and compared with the registered targets.
            IManagedFilePath mfpath = ctx.GetManagedPathForRemovableTarget(driveLetter);

            // Drives with serial 0 and drives whose serial is already registered are rejected with
            // false. Only unknown, identifiable volumes get a selector entry.
            bool containResisteredDevice = _dbMaster.TargetDevices.ContainsKey(mfpath.VolumeSerial);

            // 未登録のデバイス以外は対象外 new!
            if (mfpath.VolumeSerial == 0 || containResisteredDevice.Equals(true)) return false;

            Image newImage = CommonImageResource.unknown_device;
            // Unregistered entries keep their drive letter and use the volume serial text as their
            // key, in the same string form registered entries use for TargetID. This drive letter
            // is also the key that RemoveUnresisteredDeviceFromTargetSelectorList uses to remove
            // the entry.
            ixdavoTargetSelector.AddTargetDeviceInfo(driveLetter, targetName, newImage, mfpath.VolumeSerial.ToString(), false);

            return true;
        }

        private bool RemoveUnresisteredDeviceFromTargetSelectorList(string driveLetter)
        {
            // Returns whatever the selector reports, presumably whether an unregistered entry
            // existed for that drive letter.
            return ixdavoTargetSelector.RemoveUnresisteredTargetDeviceInfo(driveLetter);
        }

        /// <summary>
        /// ターゲットの候補にデバイスを更新する
        /// </summary>
        private void UpdateTargetSelectorDevice()
        {
            // Offers every current target drive to the selector. Registered or serial-less drives
            // are skipped by the callee, and its return value is not used here.
            IList<DriveInfo> driveList = _managedPathContext.GetTargetDrives();
            foreach (DriveInfo driveInfo in driveList)
            {
                // The trailing backslash is trimmed so that the key matches the form used
                // elsewhere. For example, "E:\" becomes "E:".
                AddUnresisteredDeviceToTargetSelectorList( _managedPathContext,
                                                            driveInfo.RootDirectory.FullName.TrimEnd('\\'),
                                                            driveInfo.VolumeLabel);
            }
        }

        /// <summary>
        /// データベースのクリーンアップの処理。
        /// </summary>
		private void mainMenu_FileMenu_CleanupDatabase_Click(object sender, EventArgs e)
		{
			// Builds a three-line confirmation text: the optimization notice, the long-duration
			// warning and the confirm question, with no newline after the last line.
			string title = Resources.String_CleanupDatabase;
			string message = null;
			using (StringWriter sw = new StringWriter())
			{
                sw.WriteLine(Resources.String_Message_OptimizeDatabase);
                sw.WriteLine(Resources.String_Message_RequiresLongTime);
                sw.Write(Resources.String_Confirm_Execute);
				sw.Flush();
				message = sw.ToString();
			}

            // 同期をとめる
            Zalnodor.Utility.SubDelegate fnStopAndSuspend = () =>
            {
                // Stops playback, file watching and background analysis so that nothing touches
                // the database during cleanup. The resume delegate restarts them in the reverse
                // order.
                PlaybackSuspendBeforeSynchronization();
                StopTargetFileSystemWatcher();
                BackgroundAnalyzeSuspend();
            };
            Zalnodor.Utility.SubDelegate fnResumeAndStart = () =>
            {
                BackgroundAnalyzeResume();
                UpdateTargetFileSystemWatcher();
                PlaybackResumeAfterSynchronization();
            };
            // Everything is suspended before the question is shown, so each way out of this method
            // has to call fnResumeAndStart: the No branch below, or the finally block.
            fnStopAndSuspend();

            // Button2 makes No the default, so pressing Enter does not start the long-running
            // cleanup.
            if (MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                fnResumeAndStart();
                return;
            }
            
            // プログレスバーの生成をし、
            // 非同期メソッドを実行させつつ
            ProgressForm progressForm = new ProgressForm();
            try
			{
				// Disabling the button stops the user from cancelling twice. Cancelling only stops
				// cleanup if the worker has not yet checked bCancel.
				progressForm.cancelButton.Click += delegate
				{
					progressForm.cancelButton.Enabled = false;
					progressForm.DialogResult = DialogResult.Cancel;
				};
                bool bCancel = false;
                bool bDone = false;
				// Every close attempt is vetoed until bDone is set, so the dialog cannot go away
				// while cleanup may still be running. A close requested by the user is recorded in
				// bCancel.
				progressForm.FormClosing +=
					delegate(object sender2, FormClosingEventArgs e2)
					{
						if (e2.CloseReason == CloseReason.UserClosing)
						{
                            bCancel = true;
						}
						// The dialog stays open until the worker has finished.
						if (!bDone)
						{
                            e2.Cancel = true;
						}
					};
                // bDone is set before Close so that the FormClosing handler above lets this close
                // through.
                Zalnodor.Utility.SubDelegate closeDelegate= delegate
                {
                    bDone = true;
                    progressForm.Close();
                };
				progressForm.Text = ProductName;
				progressForm.filePathLabel.Text = Resources.String_Message_Wait;
				progressForm.fileImportProgressBar.Style = ProgressBarStyle.Marquee;
				// The work starts in Shown, not before ShowDialog, so the marquee dialog is on
				// screen before cleanup begins and ShowDialog is already blocking when the close
				// request arrives.
				progressForm.Shown += delegate
				{

                    progressForm.BeginCleanupDatabaseMethod(delegate
                    {
                        // If _dbMaster does not implement IDatabaseUtility, no cleanup is done,
                        // but the dialog is still closed below, so ShowDialog always returns.
                        IDatabaseUtility db = _dbMaster as IDatabaseUtility;

                        // bCancel is checked once before cleanup starts. Cancelling later does not
                        // interrupt CleanupDatabase, and the dialog stays open until it finishes.
                        if (db != null && !bCancel)
                        {
                            db.CleanupDatabase(_managedPathContext);
                        }
                        // The callback may run off the UI thread, so the close is marshalled
                        // through Invoke when needed. Closing a form from another thread is not
                        // allowed.
                        if (progressForm.InvokeRequired)
                        {
                            progressForm.Invoke(closeDelegate);
                        }
                        else
                        {
                            closeDelegate();
                        }
                    }
                    );
                    
					
				};
                // Blocks until closeDelegate closes the dialog, because every other close attempt
                // is cancelled while bDone is false.
                progressForm.ShowDialog(this);
            }
            finally
			{
                // This runs even if the dialog or cleanup throws. The views are reloaded from the
                // database and the suspended services are resumed.
                progressForm.Dispose();
                progressForm = null;

                _dbMaster.RefreshView();
				RefreshViewWithoutTargetView();
                fnResumeAndStart();
            }
		}
		/// <summary>
		/// ファイルインポートダイヤログのフィルタ値処理更新
		/// </summary>
		private void UpdateFileImportDialogFilter()
		{
			// 設定情報定義
			UserSettingEnableFileType info = _userSettingAccesser.LoadFileSettingInfo();
			// フィルタ値
			string filter = string.Empty;
			// インポート可能ファイルのみに設定
			int setExtensionCount = 0;
			// 除外ファイル設定がされているか
			if (!info.EnableWMA
			 || !info.EnableMP3
			 || !info.EnableWAV
			 || !info.EnabelM4A)
			{
				// 拡張子文字列取得
				string extWav = Resources.String_Filter_EXT_WAV;
				// These extension strings are used twice: once in the human-readable description
				// and once in the pattern part of the filter.
				string extWma = Resources.String_Filter_EXT_WMA;
				string extMp3 = Resources.String_Filter_EXT_MP3;
				string extM4a = Resources.String_Filter_EXT_M4A;

				// フィルタ値作成
				string extStr = Resources.String_Filter_AudioFile + "(";
				// The leading "|" separates the description from the pattern, following the
				// OpenFileDialog filter format of "description|pattern" pairs.
				string filterStr = "|";

				if (info.EnableWAV)
				{
					extStr += extWav;
					filterStr += extWav;
					setExtensionCount++;
				}
				if (info.EnableWMA)
				{
					if (0 < setExtensionCount)
					{
						extStr += ";";
						filterStr += ";";
					}
					extStr += extWma;
					filterStr += extWma;
					setExtensionCount++;
				}
				if (info.EnableMP3)
				{
					if (0 < setExtensionCount)
					{
						extStr += ";";
						filterStr += ";";
					}
					extStr += extMp3;
					filterStr += extMp3;
					setExtensionCount++;
				}
				if (info.EnabelM4A)
				{
					if (0 < setExtensionCount)
					{
						extStr += ";";
						filterStr += ";";
					}
					extStr += extM4a;
					filterStr += extM4a;
					setExtensionCount++;
				}
				// A custom first entry is built only when at least one type is enabled. The
				// trailing "|" separates it from the entries appended from
				// String_FileImportFilter. For example, with only WAV and MP3 enabled, the result
				// is the audio label with "(wav;mp3)", then "|wav;mp3|", then the resource filter.
				// When all four types are enabled, the whole branch is skipped and only the
				// resource filter is used.
				if (0 < setExtensionCount)
				{
					extStr += ")";
					filterStr += "|";
					filter = extStr + filterStr;
				}
			}
			// 一つも対象ファイルが無い場合は空文字を設定(全ファイル表示させない)
			filter += Resources.String_FileImportFilter;
			// ファイルインポート対象拡張子フィルタ値設定
			openFileImportDialog.Filter      = filter;
			openFileImportDialog.FilterIndex = 0;
		}
		/// <summary>
		/// ファイルインポート(ドラッグドロップ、右クリック)
        /// 呼出元でバックグラウンド処理恒久解析を一時中止するようにして下さい。
		/// </summary>
		/// <param name="filePath">ファイル絶対パス</param>
        /// <param name="IsDragDrop">
        ///     Dorop処理経由（=>IsDragDrop == true)
        ///     or
        ///     ファイル選択をしてインポート（=>IsDragDrop == false)
        /// </param>
		/// <returns>インポート完了</returns>
        private int FileImportExecute(string filePath, bool IsDragDrop)
		{
			// Wraps one path in a single-element array. Folder import also comes through here,
			// passing the selected folder path as that element.
			string[] fileList = new string[1];
			fileList[0] = filePath;

			return FileImportExecute(fileList, IsDragDrop);
		}
		/// <summary>
		/// ファイルインポート処理
		/// </summary>
		/// <param name="selectedIndex">選択項目</param>
        /// バックグラウンド処理恒久解析を一時中止するようにして下さい。
		private int FileImportExecute(string[] filePaths, bool IsDragDrop)
		{
            // Target 0 and a null playlist name are passed to MusicFileImportForm unchanged when
            // no import destination is given.
            return FileImportExecute(filePaths, IsDragDrop, 0, null);
		}

        /// <summary>
        /// ファイルインポート処理
        /// バックグラウンド処理恒久解析を一時中止するようにして下さい。
        /// </summary>
        /// <param name="filePath">ファイル絶対パス</param>
        /// <param name="IsDragDrop">
        ///     Dorop処理経由（=>IsDragDrop == true)
        ///     or
        ///     ファイル選択をしてインポート（=>IsDragDrop == false)
        /// </param>
        /// <param name="targetId">import先を指定するターゲットID。</param>
        /// <param name="playlistName">import先を指定するプレイリスト名。既存のものを指定しても新規作成できる。</param>
        /// <returns>インポート完了</returns>
        private int FileImportExecute(string[] filePaths, bool IsDragDrop, uint targetId, string playlistName)
        {
            // A null array imports nothing and returns 0 without opening the import dialog.
            if (filePaths == null)
            {
                return 0;
            }

            int importedCount;

            // The import form does the actual checking and importing while its modal dialog runs.
            // The using block disposes it even on the error path, after its counters have been
            // read.
            using (MusicFileImportForm fileImportForm = new MusicFileImportForm(
                                            _dbMaster,
                                            IsDragDrop,
                                            targetId,
                                            playlistName,
                                            false,
                                            Resources.String_FileCheckingTitle,
                                            Resources.String_ImportFileChecking,
                                            Resources.String_ImportingFileTitle,
                                            Resources.String_ImportedFileNumber)
                                         )
            {

                // The user's file mask is set before the paths, so the form filters the supplied
                // files by the enabled types.
                fileImportForm.SetImportFileMask(_userSettingAccesser.LoadFileSettingFileMask());
                // インポート対象ファイルをセット
                fileImportForm.FilePaths = filePaths;

                try
                {
                    // ファイルインポートフォームを表示(この中でデータがインポートされる)
                    fileImportForm.ShowDialog();
                }catch(Exception ex)
                {
                    // Any failure during import is treated as fatal. It is logged, the user is
                    // told the application will exit, and Close starts the normal FormClosing
                    // sequence. The count of files imported before the failure is still returned.
                    WriteExceptionLog("FileImportExecute", ex);
                    using (StringWriter sw = new StringWriter())
                    {
                        sw.WriteLine(Resources.String_Message_SystemIsUnstable);
                        sw.WriteLine(Resources.String_Message_ApplicationWillBeTerminated);
                        sw.Flush();
                        string msg = sw.ToString();
                        MessageBox.Show(msg, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    Close();
                    return fileImportForm.ImportedFileNumber;
                }

                importedCount = fileImportForm.ImportedFileNumber;

                // The views are reloaded only when something was actually imported, which avoids a
                // costly refresh after a cancelled or empty import.
                if (0 < importedCount)
                {
                    _dbMaster.RefreshView();
                    RefreshViewWithoutTargetView();
                }

                // Files imported without analysis are added to the background analyzer's progress
                // total, so its progress maximum covers the new work.
                int noAnalysisImportedCount = fileImportForm.ImportedFileNumberWithoutAnalysis;
                _backgroundAnalyzeModule.AddMaxProgressValue(noAnalysisImportedCount);
            }
            // Runs whether or not any files were imported.
            UpdatePlayerPanelInfoByPropertySetting();

            return importedCount;
        }
        
		/// <summary>
		/// LoadEvent 
		/// </summary>
		private void MainFrameForm_Load(object sender, EventArgs e)
        {
            // プラグイン検索パス設定
            _managedPathContext.Refresh();

            // 同期パネル初期設定
            InitializeSyncPanel();
            // デバイス関連初期設定
            InitializeDeviceManager();


            // ファイル一覧初期設定
            InitializeFileListViewControl(_managedPathContext);
            // フィルタを定義で初期化して、初期表示に反映させる。
            fileListDataGridView.DataSource = _dbMaster.FilteredView.ToTable();
            // 前回オフ時に退避した列のステータスを読込み反映。
            SetAllColumnUnvisible();
            // These run after the grid's DataSource is set to a table copy of FilteredView and
            // after all columns are hidden, so the saved names, visibility and sort order are
            // applied to the bound columns.
            SetFileListViewColumnHeaderName();
            SetSortedColumnToFileList();
                        
            // ターゲット側ツリー構築(中身を表示しては事が無い)
			RefreshTargetView(string.Empty);
            // Runs after the target tree is rebuilt, so the menu state reflects the target view as
            // it now is.
            UpdateCreatePlaylistMenuEnabled();
            
            // 再生パネルの情報初期設定
            StartupPlayerPanelInfoDisplay();

            // The library tree starts with the keyboard focus, which the Edit menu handlers use to
            // decide what Copy, Delete or Select All act on.
            libraryTreeView.Focus();

            // 保存されていたウィンドウの表示位置を設定する。
            SetStartupWindowPosition();

            // OSの処理が空いている時に実行させる処理の定着。(恒久処理)
            InitilaizeIdleProcess();
        }
		/// <summary>
		/// FormShown
		/// </summary>
		private void MainFrameForm_Shown(object sender, EventArgs e)
		{
            // The splash screen is closed first so that Activate can bring the main window to the
            // front.
            SplashScreenClose();
            // Mainを前面に持っていく。
            Activate();

            // Runs after the window is visible, so any message it shows appears over the main
            // window and not the splash screen.
            CheckCOMCompornentExist();

            // Both list boxes get multi-selection here, which the Copy handler uses to collect
            // several artist or album names.
            artistListBox.SelectionMode = SelectionMode.MultiExtended;
            albumListBox.SelectionMode = SelectionMode.MultiExtended;

            // Background analysis is started last, after the library update request has been
            // posted.
            PostMessageForUpdateLibrary();
            _backgroundAnalyzeModule.Start();
		}
		/// <summary>
		/// FormClosing
		/// </summary>
		private void MainFrameForm_FormClosing(object sender, FormClosingEventArgs e)
		{
            // While synchronisation runs, a close request only triggers the abort and is then
            // cancelled. The user has to close the window again once the abort has finished.
            if (IsSynchronousProcessing)
            {
                syncAbortButton_Click(this, EventArgs.Empty);
                e.Cancel = true;
                return;
            }

            // The form stops filtering application messages before teardown, as it registered
            // itself as an IMessageFilter.
            Application.RemoveMessageFilter(this);
            // Stopping the analyzer can take a while, so the wait cursor is shown and the previous
            // cursor is restored afterwards.
            Cursor cur = Cursor;
            {
                Cursor = Cursors.WaitCursor;
                _backgroundAnalyzeModule.Stop();
            }
            Cursor = cur;

            // The column layout and window position are handed to the settings accessor before
            // Save, so they are included in what Save persists.
            FinalizeDiplayItemInfo();
            SetWindowPosition();

            // MusicPlayerからの開放処理
            FinalizeMusicPlayer();
            // Save is the last step, after the music player has been released.
            _userSettingAccesser.Save();
		}
		/// <summary>
		/// FormClosed
		/// </summary>
		private void MainFrameForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// The database is closed only after FormClosing has completed, and the form closes
				// regardless of whether this succeeds.
				_dbMaster.CloseDatabase();
			}
            catch (Exception)
            {
                // 例外を握りつぶす
            }
        }



        /// <summary>
        /// FormSized
        /// </summary>
        private void MainFrameForm_Resize(object sender, EventArgs e)
        {
            // Runs on every size change, including maximise and minimise, unlike ResizeEnd.
            CheckSplitContainerSizeAfterFormSized();
        }
        
        /// <summary>
        /// メイン画面のサイズ変更後に実行される処理
        /// </summary>
        private void MainFrameForm_ResizeEnd(object sender, EventArgs e)
        {
            // 最大化/最小化/フルスクリーン 状態の場合はウィンドウ位置の保存を行なわない。
            // 保存した場合は次回起動時に通常状態とならないため
            if (WindowState == FormWindowState.Normal)
            {
                // Only the normal-state bounds are recorded. A maximised or minimised window keeps
                // the last normal bounds, which are later used for saving.
                _lastLocation = this.Location;
                _lastSize = this.Size;
            }
        }
		/// <summary>
		/// IMPORTボタンクリックイベント
		/// </summary>
		private void mainMenu_FileMenu_FileImport_Click(object sender, EventArgs e)
		{
            // Suspended for the whole dialog and import sequence, and resumed even if the user
            // cancels the dialog.
            BackgroundAnalyzeSuspend();
			// ファイルインポート対象拡張子を更新
			UpdateFileImportDialogFilter();
			// ファイル名初期化(前回の結果表示をさせないようにする)
			openFileImportDialog.FileName = null;
            //ファイルダイアログを表示
            if (openFileImportDialog.ShowDialog().Equals(DialogResult.OK))
            {
                // Several files may be selected. They are all passed in one call, so one import
                // dialog handles them together.
                string[] file = openFileImportDialog.FileNames;
                // インポートを実行(この中でデータがインポートされる)
                FileImportExecute(file, false);
                // Repaints the main window after the import dialog closes.
                this.Refresh();
            }
            // Resumes analysis, matching the suspend at the start of this handler.
            BackgroundAnalyzeResume();
        }
		/// <summary>
		/// 左下フォルダーボタンクリックイベント
		/// </summary>
		private void mainMenu_FileMenu_FolderImport_Click(object sender, EventArgs e)
		{
            // Follows the same suspend and resume pattern as file import, with the folder passed
            // as a single path.
            BackgroundAnalyzeSuspend();
            //フォルダを選択するダイアログを表示
            if (folderImportBrowserDialog.ShowDialog().Equals(DialogResult.OK))
            {
                // The import form receives the folder path itself and does the expansion into
                // files.
                FileImportExecute(folderImportBrowserDialog.SelectedPath, false);
                this.Refresh();
            }
            BackgroundAnalyzeResume();
		}
        /// <summary>
        /// メニュー新規プレイリスト作成
        /// </summary>
		private void mainMenu_FileMenu_NewPlaylist_Click(object sender, EventArgs e)
		{
            // Uses the same path as other callers that create a plain playlist on the selected
            // target.
            CreateNewStaticPlaylist();
		}
        /// <summary>
        /// メニュー新規オートプレイリスト作成
        /// </summary>
		private void mainMenu_FileMenu_AutoPlaylist_Click(object sender, EventArgs e)
		{
			// A TargetDevice of 0 means no target is selected. As the value is unsigned, the <= 0
			// test only catches 0.
			uint targetId = _dbMaster.TargetDevice;
            if (targetId <= 0)
            {
                return;
            }

            try
            {
                // The dialog fills this object in place. Its AutoUpdate flag and conditions are
                // read after the dialog returns OK.
                SmartPlaylistProperty info = new SmartPlaylistProperty();
                using (SmartPlaylistForm edit = new SmartPlaylistForm(AutoplaylistEditMode.New, info))
                {
                    edit.AutoCompleteDataRequested += SmartPlaylist_AutoCompleteDataRequested;

                    if (edit.ShowDialog() == DialogResult.OK)
                    {
                        // The auto-update flag is stored as the integer value of the attribute, 1
                        // for auto and 0 for manual.
                        int auto = (info.AutoUpdate) ? 1 : 0;
                        // The conditions are serialised to one string, which is stored with both
                        // attribute writes below.
                        string smartPlaylistString = SmartPlaylistFunction.ToString(info);

                        // The name typed in the dialog is the candidate. If it is taken, a
                        // numbered variant is used, and an empty result means nothing was created.
                        string newPlaylistName = CreateNewPlaylist(targetId, TreeViewPlaylistIcon.SmartPlaylist, edit.PlaylistName);
                        if (!string.IsNullOrEmpty(newPlaylistName))
                        {
                            // The attribute writes need the playlist ID, while the song
                            // replacement works with the playlist name.
                            string id = _dbMaster.GetPlaylistID(targetId, newPlaylistName);

                            // A manual playlist is first stored with value 1 so that the custom
                            // filtered view can work out the matching songs. Those song IDs are
                            // then fixed as its static contents, and the write further down sets
                            // the value to 0.
                            if (!info.AutoUpdate)
                            {
                                // マニュアル更新では、まずリアルタイム条件で更新してから
                                _dbMaster.SetPlaylistAtt(targetId,
                                                            id,
                                                            2002,
                                                            1,
                                                            new int[] { 1 },
                                                            new string[] { smartPlaylistString }
                                                         );
                                // マニュアル更新に切り替える。
                                List<string> lstSongId = new List<string>();
                                // This view reflects the conditions written just above. Its
                                // SONG_ID values become the playlist's fixed contents.
                                using (DataView view = ((IMasterDatabase2)_dbMaster).CreateCustomFilteredView(targetId, newPlaylistName, null, null))
                                {
                                    for (int i = 0; i < view.Count; i++)
                                    {
                                        lstSongId.Add((string)view[i]["SONG_ID"]);
                                    }
                                }
                                // Replaces the playlist's songs with the snapshot before the
                                // attribute is set to manual.
                                _dbMaster.ReplacePlaylistSong(targetId, newPlaylistName, lstSongId);
                            }
                            else
                            {
                                //オート更新時は空リストから追加されていくので空にする。
                                ((IMasterDatabase2)_dbMaster).ReplacePlaylistSong(targetId, newPlaylistName, new string[0]);
                            }
                            
                            // 設定する条件は同じ。
                            _dbMaster.SetPlaylistAtt(targetId,
                                                        id,
                                                        2002,
                                                        1,
                                                        new int[] { auto },
                                                        new string[] { smartPlaylistString }
                                                     );

                            // The tree is rebuilt with the new playlist selected, and the free
                            // space is recalculated.
                            RefreshTargetView(newPlaylistName);
                            targetTreeView.Focus();
                            UpdateTargetFreeSpace();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from the dialog or the database calls is shown as a plain message,
                // and nothing is rolled back.
                MessageBox.Show(ex.Message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}
        /// <summary>
        /// 新規プレイリスト作成
        /// </summary>
        private void CreateNewStaticPlaylist()
        {
            // Does nothing when no target is selected, because playlists are created per target.
            uint targetId = _dbMaster.TargetDevice;
            if (targetId <= 0)
            {
                return;
            }

            // An empty name means the limit was reached or creation failed, and the user has
            // already seen a message, so only a success refreshes the tree.
            string newPlaylistName = CreateNewPlaylist(targetId, TreeViewPlaylistIcon.Playlist);
            if (!string.IsNullOrEmpty(newPlaylistName))
            {
                RefreshTargetView(newPlaylistName);
            }
        }
        /// <summary>
        /// オートプレイリスト作成ダイヤログ
        /// デフォルトで中心点が一致する楽曲のデータが1件挿入された状態にする
        /// </summary>
		/// <param name="centerPointInfo">中心点の楽曲情報</param>
        private void AutoPlaylistDialog(CenterSettingPointSongInfo centerPointInfo)
        {
            // Creates the auto-playlist window once and reuses it afterwards. While it is visible,
            // the main window is disabled, which makes a modeless window behave like a modal one.
            lock (this)
            {
                if (_autoPlaylistForm == null)
                {
                    _autoPlaylistForm = new AutoPlaylistForm2(_dbMaster);

                    // A user close is turned into hide. The close is cancelled, the main window is
                    // re-enabled and focused, and the target tree is refreshed only when the
                    // dialog result is OK.
                    FormClosingEventHandler DlgClosingHandler = delegate(object sender2, FormClosingEventArgs e2)
                    {
                        if (e2.CloseReason == CloseReason.UserClosing)
                        {
                            AutoPlaylistForm2 dlg = (AutoPlaylistForm2)sender2;
                            this.Enabled = true;
                            this.Focus();
                            dlg.Visible = false;
                            e2.Cancel = true;

                            if (dlg.DialogResult == DialogResult.OK)
                            {
                                RefreshTargetView(null);
                            }
                        }
                    };

                    // For closes the user did not start, this handler removes the event handlers
                    // attached below so the form holds no references back to this window.
                    FormClosedEventHandler DlgDisposedHandler = delegate(object sender2, FormClosedEventArgs e2)
                    {
                        Form form = (Form)sender2;
                        form.Activated -= MainFrameForm_Activated;
                        form.Deactivate -= MainFrameForm_Deactivate;
                        form.FormClosing -= DlgClosingHandler;
                    };



                    _autoPlaylistForm.Activated += MainFrameForm_Activated;
                    _autoPlaylistForm.Deactivate += MainFrameForm_Deactivate;
                    _autoPlaylistForm.FormClosed += DlgDisposedHandler;
                    _autoPlaylistForm.FormClosing += DlgClosingHandler;
                    _autoPlaylistForm.SetInitializeSong(centerPointInfo);
                    _autoPlaylistForm.Show(this);
                    // Disabled after Show, so the dialog is already on screen. Only the closing
                    // handler re-enables the main window.
                    this.Enabled = false;
                }
                else
                {
                    // The existing window gets the new centre-point song and is shown again,
                    // without attaching the handlers a second time.
                    _autoPlaylistForm.SetInitializeSong(centerPointInfo);
                    _autoPlaylistForm.Show(this);
                    this.Enabled = false;
                }
            }
        }

        /// <summary>
        /// メニュー再生リストインポート
        /// </summary>
		private void mainMenu_FileMenu_ImportPlaylist_Click(object sender, EventArgs e)
		{
            // Analysis is suspended during the dialog and import, and resumed whatever the
            // outcome.
            BackgroundAnalyzeSuspend();
			playlistImportFileDialog.Title = Resources.String_ImportPlaylist;
			playlistImportFileDialog.Filter = Resources.String_ImportPlaylistFilter;
			// The filter index is 1-based, so 1 selects the first playlist filter.
			playlistImportFileDialog.FilterIndex = 1;
			//ファイルダイアログを表示
            if (playlistImportFileDialog.ShowDialog().Equals(DialogResult.OK))
            {
				string filePath = playlistImportFileDialog.FileName;
				uint targetId = _dbMaster.TargetDevice;
                // The file is imported only when a target is selected. Otherwise the chosen file
                // is ignored without any message.
                if(targetId > 0)
                {
                    ImportPlaylist(targetId, filePath);
                }
			}
            BackgroundAnalyzeResume();
		}
        /// <summary>
        /// メニュー再生リストエクスポート
        /// </summary>
		private void mainMenu_FileMenu_ExportPlaylist_Click(object sender, EventArgs e)
		{
			// The export itself, including any dialog, happens in ExportPlaylistExecute.
			ExportPlaylistExecute();
		}
        /// <summary>
        /// メニューCDR追加
        /// </summary>
        private void mainMenu_FileMenu_AddCdrFolder_Click(object sender, EventArgs e)
        {
            // Reuses the target selector's context-menu handler, so the menu item and the context
            // menu behave the same.
            targetSelectorContextMenu_CreateCdrFolder_Click(this, EventArgs.Empty);
        }
        /// <summary>
        /// メニュー終了
        /// </summary>
		private void mainMenu_FileMenu_Exit_Click(object sender, EventArgs e)
		{
			// Goes through FormClosing, so a running synchronisation is aborted rather than ended
			// by the exit.
			Close();
		}
        /// <summary>
        /// メニュー項目コピー
        /// </summary>
		private void mainMenu_EditMenu_Copy_Click(object sender, EventArgs e)
		{
            // What Copy does depends on which control has focus. When none of these controls is
            // focused, nothing happens.
            if (fileListDataGridView.Focused)
            {
                CopyMusicInfo();
            }
            else if (libraryTreeView.Focused)
            {
                CopyPlaylistInfo();
            }
            else if (targetTreeView.Focused)
            {
                CopyTargetPlaylistInfo();
            }
            // Library-Artist/Album
            else if (artistListBox.Focused || albumListBox.Focused)
            {
                ListBox listOnFocus = (artistListBox.Focused ? artistListBox : albumListBox);
                // Chooses the database column that the selected names are matched against.
                string column = (artistListBox.Focused ? "SOLBETOR_ARTIST_NAME" : "SOLBETOR_ALBUM_NAME");
                // Nothing is copied when the selection is empty or includes the item at index 0.
                if (0 < listOnFocus.SelectedIndices.Count && !listOnFocus.SelectedIndices.Contains(0))
                {
                    string[] artistNames = new string[listOnFocus.SelectedIndices.Count];
                    for (int i = 0; i < artistNames.Length; i++)
                    {
                        int o = listOnFocus.SelectedIndices[i];
                        artistNames[i] = listOnFocus.Items[o].ToString();
                    }

                    // With a target selected, the target ID and target playlist are used.
                    // Otherwise ID 0 and the library playlist name are used.
                    CopyArtistOrAlbumInfo(column,
                                            (_dbMaster.IsTargetSelected?_dbMaster.TargetDevice:0),
                                            (_dbMaster.IsTargetSelected?_dbMaster.TargetPlaylistName:_dbMaster.PlaylistName),
                                            artistNames);
                }
            }
		}

        /// <summary>
        /// メニュー項目貼り付け
        /// </summary>
		private void mainMenu_EditMenu_Paste_Click(object sender, EventArgs e)
		{
            // Paste only works on the target side. In library view, or when neither the target
            // tree nor the grid has focus, it does nothing.
            if (IsSelectedLibraryView) return;
            if (targetTreeView.Focused || fileListDataGridView.Focused) pasteToTargetView(targetTreeView, targetTreeView.SelectedNode, Clipboard.GetDataObject());
		}
        /// <summary>
        /// メニュー項目プロパティ
        /// </summary>
		private void mainMenu_EditMenu_Property_Click(object sender, EventArgs e)
		{
            if (libraryTreeView.Focused) return;
            // On the target tree, properties open only when SelectedNodeIndex is above 0, and the
            // handler returns either way without reaching the grid branch.
            if (targetTreeView.Focused) { if(0<targetTreeView.SelectedNodeIndex) { targetContext_Property_Click(targetContext_Property, new EventArgs()); } return; }

            try
            {
                BackgroundAnalyzeSuspend();
                // The auto-playlist form is passed along with the database, which may be null if
                // AutoPlaylistDialog has not run yet.
                UpdatePropertyHookDB updatePropertyDB = new UpdatePropertyHookDB(_dbMaster, _autoPlaylistForm);

                // 複数レコードでのボタンクリックの場合はマルチプロパティを表示させる
                switch (fileListDataGridView.SelectedRows.Count)
                {
                    // Exactly one selected row opens the single-item form, two or more open the
                    // multi-item form, and zero does nothing. The position of default among the
                    // cases does not matter in C#.
                    case 1:
                        using (PropertySettingForm frm = new PropertySettingForm(updatePropertyDB, fileListDataGridView, null))
                        {
                            frm.AutoCompleteDataRequested += Property_AutoCompleteDataRequested;

                            if (frm.ShowDialog().Equals(DialogResult.OK))
                            {
                                UpdatePlayerPanelInfoByPropertySetting();
                                RefreshViewWithoutTargetView();
                            }
                        }
                        break;
                    default:
                        using (MultiPropertySettingForm frm = new MultiPropertySettingForm(updatePropertyDB, fileListDataGridView, null))
                        {
                            frm.AutoCompleteDataRequested += Property_AutoCompleteDataRequested;
                            if (frm.ShowDialog().Equals(DialogResult.OK))
                            {
                                UpdatePlayerPanelInfoByPropertySetting();
                                RefreshViewWithoutTargetView();
                            }
                        }
                        break;
                    case 0:
                        // 何もしない
                        break;
                }

            }
            finally
            {
                // In the finally block, so analysis resumes even when a property form throws.
                BackgroundAnalyzeResume();
            }
		}
        /// <summary>
        /// メニュー項目削除
        /// </summary>
		private void mainMenu_EditMenu_Delete_Click(object sender, EventArgs e)
		{
			// Delete acts on the focused control only. Without one of these in focus it does
			// nothing.
			if (fileListDataGridView.Focused)
			{
				DeleteSelectedSongInfo();
			}
			else if (libraryTreeView.Focused)
			{
                DeleteSelectedLibraryPlaylistInfo();
			}
            else if (targetTreeView.Focused)
            {
                TargetViewFileDelete();
            }
		}
        /// <summary>
        /// メニュー項目すべて選択
        /// </summary>
        private void mainMenu_EditMenu_SelectAll_Click(object sender, EventArgs e)
        {
            // The search box takes priority over all other targets. The remaining targets are
            // considered only when IsSelectAllMenuAvailable is true.
            if (searchBar_SearchText.Focused)
            {
                searchBar_SearchText.SelectAll();
            }
            else if (IsSelectAllMenuAvailable)
            {
                if (artistListBox.Focused)
                {
                    artistListBox.SelectAll();
                }
                else if (albumListBox.Focused)
                {
                    albumListBox.SelectAll();
                }
                else
                {
                    // The grid is focused before selecting, so later Edit commands such as Copy or
                    // Delete apply to the grid.
                    fileListDataGridView.Focus();
                    fileListDataGridView.SelectAll();
                }
            }
        }
		/// <summary>
		/// PlayMenu -> Play
		/// </summary>
		private void mainMenu_PlayMenu_Play_Click(object sender, EventArgs e)
		{
			// Reuses the player panel's play/pause mouse-up handler with null event arguments, so
			// the menu item and the button share one code path.
			playerPanel_ButtonPlayPause_MouseUp(this, null);
		}

		#endregion

    }
}

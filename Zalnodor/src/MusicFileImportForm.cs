/*
 * Imports music files into the master database on a background worker while this dialog shows
 * progress and lets the user cancel. The Load handler asks whether to analyze impression data,
 * then starts the worker with the paths set through FilePaths or FilePath. DoWork walks the files
 * and skips already registered paths whose write time is unchanged. It asks before overwriting,
 * stores songs and their attributes, and in playlist mode gathers song IDs for one final
 * AddPlaylistSongs call. The worker reaches the UI only through ProgressChanged and two dialog
 * delegates that block it on wait handles, and the form stays open until RunWorkerCompleted has
 * run.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Runtime;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;
using Zalnodor.Music.Database;
using Zalnodor.Music.COM;
using Zalnodor.Utility;
using Zalnodor.Common;

namespace Zalnodor {
	public partial class MusicFileImportForm : Form {
		#region member fields
		private IMasterDatabase2 _dbMaster;
		/// <summary>
		/// The worker whose DoWork, ProgressChanged and RunWorkerCompleted events the constructor
		/// wires to this form's handlers; Load starts it and the Cancel button asks it to stop.
		/// </summary>
		private STABackgroundWorker _staBackgroundWorker = new STABackgroundWorker();
		private string _fileCheckingTitleString;
		private string _fileCheckingString;
		private string _processingTitleString;
		private string _completedFileNumberString;
		private string[] _filePaths;
		private int _importedFileCount = 0;
		/// <summary>
		/// Set only by the Yes answer in Load; it decides whether each new song is analyzed and
		/// whether zeroed impression attributes are written instead.
		/// </summary>
		private bool _IsAnalyzeImpressionData;
		private bool _IsLibraryUpdate;
		private bool _IsDragDrop;
		/// <summary>
		/// Stays false until RunWorkerCompleted, so OnFormClosing cancels every close attempt while
		/// the import runs.
		/// </summary>
		private bool _IsUserCloseRequest = false;
		private string _playlistName;
		private uint _targetId;
		/// <summary>
		/// Set when the playlist list reaches MAX_PLAYLIST_SONG_COUNT; RunWorkerCompleted then
		/// warns the user.
		/// </summary>
		private bool _isOverPlaylistSongsCount = false;
		/// <summary>
		/// Counts new songs stored without an analysis update, whether analysis was declined,
		/// failed or returned false.
		/// </summary>
		private int _importedFileWithoutAnalysisCount = 0;

		#region overwrite confirmation

		private ConfirmOverwriteAlreadyRegisteredDelegate confirmOverwriteShowDialog;
		private EventWaitHandle syncConfirmOverwriteWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
		/// <summary>
		/// Starts as DialogResult.None. After an OK answer, later registered files are overwritten
		/// without asking; after Cancel, all later ones are skipped; any other answer means the
		/// next file asks again.
		/// </summary>
		private DialogResult _overWriteState;

		#endregion

		#region add to user confirm display for DRM error

		private ConfirmDRMErrorDelegate confirmDRMErrorShowDialog;
		private EventWaitHandle syncConfirmDRMErrorWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

		#endregion

		/// <summary>
		/// Mask saved by SetImportFileMask; zero means nothing is saved, so RollbackImportFileMask
		/// leaves SongFinder as it is.
		/// </summary>
		private FileMask _fileMask = 0;
		private int MAX_PLAYLIST_SONG_COUNT = PlaylistDefines.MaxPlaylistSongAllowLimit;
		/// <summary>
		/// Song IDs collected during a playlist import and written in one call after the loop;
		/// duplicates are not filtered.
		/// </summary>
		private List<string> _playlistSongIds = new List<string>();
		#endregion
		/// <summary>
		/// The four trailing strings are the UI texts used for the checking label, the analysis
		/// title and the imported-count prefix. An empty or null playlistName selects plain library
		/// import; otherwise songs are also gathered for the playlist identified by targetId and
		/// playlistName.
		/// </summary>
		public MusicFileImportForm(IMasterDatabase2 dbMaster, bool dragDrop, uint targetId, string playlistName, bool libraryUpdate,
			string fileCheckTitle, string fileCheking, string processingTitle, string completeFile) {
			InitializeComponent();

			this._dbMaster = dbMaster;
			this._fileCheckingTitleString = fileCheckTitle;
			this._fileCheckingString = fileCheking;
			this._processingTitleString = processingTitle;
			this._completedFileNumberString = completeFile;
			this._IsLibraryUpdate = libraryUpdate;
			this._IsDragDrop = dragDrop;
			this._playlistName = playlistName;
			this._targetId = targetId;

			// BackgroundWorkerの設定
			this._staBackgroundWorker.DoWork += new DoWorkEventHandler(this.fileAccessBackgroundWorker_DoWork);
			this._staBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.fileAccessBackgroundWorker_ProgressChanged);
			this._staBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.fileAccessBackgroundWorker_RunWorkerCompleted);

			#region overwrite confirmation
			this.confirmOverwriteShowDialog =
				new ConfirmOverwriteAlreadyRegisteredDelegate(this.ConfirmOverwriteAlreadyRegisteredShowDialog);
			#endregion

			//add to user confirm display for DRM error
			this.confirmDRMErrorShowDialog =
				new ConfirmDRMErrorDelegate(this.ConfirmDRMErrorShowDialog);
		}

		/// <summary>
		/// Setting the paths also resets the imported count, so a reused form starts counting from
		/// zero.
		/// </summary>
		public string[] FilePaths {
			get {
				return this._filePaths;
			}
			set {
				this._filePaths = value;
				this._importedFileCount = 0;
			}
		}

		/// <summary>
		/// Wraps a single path in a one-element array; the getter reads only the first element.
		/// </summary>
		public string FilePath {
			get {
				return this._filePaths[0];
			}
			set {
				this._filePaths = new String[1];
				this._filePaths[0] = value;
				this._importedFileCount = 0;
			}
		}

		public int ImportedFileNumber {
			get {
				return this._importedFileCount;
			}
		}

		public int ImportedFileNumberWithoutAnalysis {
			get {
				return this._importedFileWithoutAnalysisCount;
			}
		}

		#region event handler

		/// <summary>
		/// The analysis question is asked before the worker starts, so the answer is fixed for the
		/// whole run. The bar starts as a marquee with range 0..0 until the worker's first report
		/// switches it to 0..100 blocks.
		/// </summary>
		private void MusicFileImportForm_Load(object sender, System.EventArgs e) {

			if(MessageBox.Show(
				Zalnodor.Properties.Resources.String_IsAnalyzeSommelierData,
				ProductName,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question
			).Equals(DialogResult.Yes)) {
				this._IsAnalyzeImpressionData = true;
			}

			this._importedFileCount = 0;

			this.filePathLabel.Text = null;
			this.fileNumberLabel.Text = null;
			this.fileImportProgressBar.Minimum = 0;
			this.fileImportProgressBar.Maximum = 0;
			this.fileImportProgressBar.Value = 0;
			this.fileImportProgressBar.Style = ProgressBarStyle.Marquee;

			this.filePathLabel.Text = _fileCheckingString;

			this._staBackgroundWorker.RunWorkerAsync(this._filePaths);
		}

		/// <summary>
		/// Only requests cancellation; DoWork checks CancellationPending before each file and
		/// inside analysis, and the form closes later through RunWorkerCompleted.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e) {
			this._staBackgroundWorker.CancelAsync();
		}

		/// <summary>
		/// Also blocks the close that the Cancel button's DialogResult would trigger, so the dialog
		/// cannot vanish while the worker still uses the database.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			if(this._IsUserCloseRequest.Equals(false)) {
				e.Cancel = true;
			}

			base.OnFormClosing(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e) {
			//ファイルマスクを元に戻す
			RollbackImportFileMask();

			base.OnFormClosed(e);
		}

		#endregion

		#region パス・ファイルのインポート
		/// <summary>
		/// Payload passed as UserState to ProgressChanged; Type defaults to FileImporting, so file
		/// and analysis reports need not set it.
		/// </summary>
		internal class ProgressNotifyData {
			internal string FilePath;
			internal bool IsAnalyze;
			internal int percentage;
			internal int importtedFiles;
			internal ProgressType Type;
		}

		internal enum ProgressType {
			FileImporting = 0,
			PlaylistUpdating = 1,
		}

		/// <summary>
		/// Sends a file or analysis report; percentage -1 makes the display show a marquee instead
		/// of a value.
		/// </summary>
		private void AsyncProgressReport(bool IsAnalyze, string filePath, int percentage, int importtedFiles) {
			ProgressNotifyData data = new ProgressNotifyData();
			data.IsAnalyze = IsAnalyze;
			data.FilePath = filePath;
			data.percentage = percentage;
			data.importtedFiles = importtedFiles;
			_staBackgroundWorker.ReportProgress(percentage, data);
		}

		/// <summary>
		/// Sends a phase change with zero progress, then sleeps 1 ms.
		/// </summary>
		private void AsyncProgressReport(ProgressType type) {
			ProgressNotifyData data = new ProgressNotifyData();
			data.Type = type;
			_staBackgroundWorker.ReportProgress(0, data);
			Thread.Sleep(1);
		}

		/// <summary>
		/// Import files into the MasterDatabase.  This runs in a separate thread from the UI so that the users can cancel.
		/// </summary>
		private void fileAccessBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
			// Tries to reserve 1000 MB; on failure it only collects garbage and goes on.
			try {
				using(MemoryFailPoint memFail = new MemoryFailPoint(1000)) {
				}
			} catch(InsufficientMemoryException) {
				GC.Collect();
			} catch(NotImplementedException) {
				// Mono has no MemoryFailPoint; the import goes on without the check.
			}

			string[] files = e.Argument as string[];

			// Copy of the argument paths; in playlist mode it is the enumeration source and its
			// length is the progress total.
			string[] find1files = new string[files.Length];
			files.CopyTo(find1files, 0);

			bool flgErrNotice = false;
			int iCount = 0;

			this._importedFileCount = 0;
			int _allFileCount = 0;
			// In library mode the total is counted on another thread, so percentage stays -1
			// (marquee) until the callback sets _allFileCount above zero.
			if(string.IsNullOrEmpty(_playlistName)) {
				SongFinder.GetFind2CountDelegate getFind2Count = SongFinder.GetFind2Count;
				getFind2Count.BeginInvoke(files, ar => {
					_allFileCount = getFind2Count.EndInvoke(ar);
				}, null);
			}

			using(MusicSommelier sommelier = new MusicSommelier()) {

				MusicSommelier.AnalyzedData srcAnalysis = new MusicSommelier.AnalyzedData();

				// First report: -1 with no path makes UpdateImportFileProgressDisplay reset the
				// bar to a 0..100 block range.
				this.AsyncProgressReport(false, default(string), -1, this._importedFileCount);

				// Registered paths mapped to their stored times, read once and used to skip
				// unchanged files.
				IDictionary<string, DateTime> tbl = _dbMaster.GetFileDateTimeDictionary(null);

				IDbTransaction trans = null;

				// Paired with EndInit in the finally block, so it is closed even when the loop
				// throws.
				_dbMaster.FilteredView.BeginInit();

				try {

					int count2 = -1;
					string lastdir = "";
					#region import start
					bool noselect = false;
					string[] find2files;
					// The noselect flag passed to SongFinder.enumFiles is true only for library
					// import.
					if(string.IsNullOrEmpty(_playlistName)) {
						find2files = files;
						noselect = true;
					} else {
						find2files = find1files;
						_allFileCount = find2files.Length;
					}

					foreach(string path in SongFinder.enumFiles(find2files, noselect)) {

						// 進捗率の計算
						int percentage = -1;
						try {

							ISongFile sFile = null;
							ISongInfo sInfo = null;
							bool isOverWriteSongs = false;
							string songID = string.Empty;
							bool isUpdate = false;

							System.Threading.Thread.Sleep(1);

							// count2 starts at -1, so the first file gets 0. Example: with 40
							// files, the eleventh gives count2 10 and percentage 10*100/40 = 25;
							// values above 100 are capped.
							count2++;
							if(0 < _allFileCount) {
								percentage = (count2 * 100) / _allFileCount;
								if(100 < percentage) {
									percentage = 100;
								}
							}

							if(this._staBackgroundWorker.CancellationPending) {
								break;
							}

							// Stops the loop once the playlist list is full; in library mode the
							// list stays empty and this does not stop it.
							if(IsAvailableAddSongToPlaylist == false) {
								_isOverPlaylistSongsCount = true;
								break;
							}

							#region OutOfMemoryException対策

							// Each OutOfMemoryException block retries its step once after a GC and
							// rethrows on a second failure.
							int memRecoveryCount = 0;
							while(true) {
								try {

									//フォルダが変わったら進捗を表示
									string dirPath = Path.GetDirectoryName(path);
									// Paths are compared upper-cased, so a folder name differing
									// only in case does not trigger a new report.
									if(dirPath.ToUpper() != lastdir) {
										lastdir = dirPath.ToUpper();
										this.AsyncProgressReport(
											false,
											dirPath,
											percentage,
											this._importedFileCount
										);
									}

									//ファイルを読み込む
									sFile = SongFinder.GetSongFile(path);

									#region 同実パス同更新日時の取込済曲を除外する
									// A registered file found here is either dropped by setting
									// sFile to null or flagged to overwrite its existing record.
									if(sFile != null && tbl.ContainsKey(sFile.filePath)) {
										FileInfo fi = new FileInfo(sFile.filePath);
										DateTime regDateTime = tbl[sFile.filePath];
										DateTime fileDateTime = fi.LastWriteTimeUtc;
										// Drops the sub-second part (10,000,000 ticks per second)
										// so it can match the stored time; 12:00:00.7 becomes
										// 12:00:00.
										fileDateTime = fileDateTime.AddTicks(-(fileDateTime.Ticks % 10000000));

										//プレイリストへは取込済曲も追加する
										if(!String.IsNullOrEmpty(_playlistName)) {
											// In playlist mode a registered file is added to the
											// playlist before the time check, so it joins the
											// playlist even when it is not reimported.
											string playlistSongID = sFile.readSongInfo().SONG_ID;
											if(AddPlaylistSongID(playlistSongID)) {
												this.AsyncProgressReport(
													false,
													path,
													percentage,
													this._importedFileCount
												);
												Thread.Sleep(50);
											}
										}

										if(regDateTime.Equals(fileDateTime)) {
											//ファイルをインポートしない
											sFile = null;
										} else {
											// A library update overwrites changed files without
											// asking; otherwise the stored answer or a new dialog
											// decides.
											if(_IsLibraryUpdate.Equals(false)) {
												if(_overWriteState == DialogResult.OK) {
													//上書きを確認済み
												} else if(_overWriteState == DialogResult.Cancel) {
													sFile = null;
												} else if((!ConfirmOverwriteAlreadyRegistered(path))) {
													sFile = null;
												}
											}

											if(sFile != null) {
												isOverWriteSongs = true;
											}
										}
									}
									#endregion

									break;
								} catch(OutOfMemoryException) {
									if(0 < memRecoveryCount) {
										throw;
									}
									ExceptionLog.Write("Recover OutOfMemory@FileImport.GetFile");
									GC.Collect();
									memRecoveryCount++;
								}
							}

							#endregion

							if(sFile == null) {
								continue;
							}

							// 進捗の通知
							this.AsyncProgressReport(false, path, percentage, this._importedFileCount);

							#region OutOfMemoryException対策

							memRecoveryCount = 0;
							while(true) {
								try {
									//曲情報を読む
									sInfo = sFile.readSongInfo();
									if(sInfo == null) {
										break;
									}

									break;
								} catch(OutOfMemoryException) {
									if(0 < memRecoveryCount) {
										throw;
									}
									ExceptionLog.Write("Recover OutOfMemory@FileImport.ReadSongInfo");
									GC.Collect();
									memRecoveryCount++;
								}
							}

							#endregion

							if(sInfo == null) {
								continue;
							}

							//DRM保護曲は取り込まない
							if(sInfo.IS_PROTECTED.Equals(true)) {
								//警告は最初の1回だけ表示する
								if(flgErrNotice.Equals(false)) {
									// Shown only for the first protected file; this and later
									// protected files are skipped without import.
									ConfirmMusicFileWithDRM(path);
									flgErrNotice = true;       // display warning and ignore import process
								}
								continue;
							}

							#region addjust sommelier-analize data
							// Overwritten songs are not analyzed, so isUpdate stays false for
							// them.
							if(!isOverWriteSongs
								&& this._IsAnalyzeImpressionData) {

								#region OutOfMemoryException対策

								memRecoveryCount = 0;
								while(true) {
									try {
										// The callback returns false once cancellation is pending;
										// otherwise it reports analysis progress in its now value.
										// Any exception other than OutOfMemoryException counts as
										// no analysis update.
										isUpdate = sommelier.AnalyzeOnePath(
											false,
											path,
											(uint)sInfo.FILE_SIZE,
											(uint)sInfo.DURATION * 1000,
											(uint)sInfo.SAMPLE_RATE,
											(uint)sInfo.SAMPLE_CH,
											ref srcAnalysis,
											((now, max) => {
												if(this._staBackgroundWorker.CancellationPending) {
													return false;
												}

												this.AsyncProgressReport(
													true,
													default(string),
													now,
													this._importedFileCount
												);

												return true;
											})
											);

										break;
									} catch(OutOfMemoryException) {
										if(0 < memRecoveryCount) {
											throw;
										}
										ExceptionLog.Write("Recover OutOfMemory@FileImport.Analyze");
										GC.Collect();
										memRecoveryCount++;
									} catch(Exception) {
										isUpdate = false;
										break;
									}
								}
								#endregion

								// Leaves the file loop when analysis was cancelled, before
								// anything is written for this file.
								if(this._staBackgroundWorker.CancellationPending) {
									break;
								}
							}
							#endregion

							// iCount is 0 for the first file, so the block runs then without a GC
							// because _importedFileCount is still 0. After that it runs every 100
							// files reaching this point, with a full collect, finalizer wait and
							// second collect.
							if((iCount % 100) == 0) {
								if(trans != null) {
									trans.Commit();
									trans.Dispose();
									trans = _dbMaster.BeginTrans();
									iCount = 1;
								}

								//32bitプロセスでの仮想メモリ不足対策として100件ごとにGCを行う
								if(_importedFileCount > 0) {
									GC.Collect();
									GC.WaitForPendingFinalizers();
									GC.Collect();
								}
								iCount = 0;
							}

							iCount++;
							#region OutOfMemoryException対策

							memRecoveryCount = 0;
							while(true) {
								try {
									//本体への書き込み
									if(isOverWriteSongs) {
										// Overwriting updates everything except the
										// ClearImpression step, and also drops DeleteTNFile when
										// the new info has no PICT_ID.
										UpdateSongsMask mask = UpdateSongsMask.All;
										mask &= ~UpdateSongsMask.ClearImpression;
										if(sInfo.PICT_ID == null) {
											mask &= ~UpdateSongsMask.DeleteTNFile;
										}
										MasterDBObject3 dbm = _dbMaster as MasterDBObject3;
										dbm.updateSongsCore(new string[] { sInfo.SONG_ID }, mask, sInfo, false);
									} else {
										// Only this path sets songID; the comparison callback
										// always returns true.
										songID = this._dbMaster.AddSong_NoEvent(
											0,
											sInfo,
											delegate(ISongInfo oldSong, ISongInfo newSong) {
												return true;
											});
									}
									if(!isOverWriteSongs
										&& !isUpdate) {
										_importedFileWithoutAnalysisCount++;
									}
									break;
								} catch(OutOfMemoryException) {
									if(0 < memRecoveryCount) {
										throw;
									}
									ExceptionLog.Write("Recover OutOfMemory@FileImport.WriteSong");
									GC.Collect();
									memRecoveryCount++;
								}
							}
							#endregion

							// songID stays empty for overwritten songs, so they skip playlist
							// collection and attribute writes here.
							if(songID != string.Empty) {
								memRecoveryCount = 0;
								while(true) {
									try {
										if(!String.IsNullOrEmpty(_playlistName)) {
											AddPlaylistSongID(songID);
										}

										if(isUpdate) {
											//インプレッションデータ
											this._dbMaster.SetSongAtt(
												songID,
												1001,
												//attribute0
												0,
												new int[] {
													SongAttTableColumnName.FloatToIntForImpressionData(srcAnalysis.X),
													SongAttTableColumnName.FloatToIntForImpressionData(srcAnalysis.Y),
													SongAttTableColumnName.ToIntZapTimeData(srcAnalysis.ZapPos),
													0
												},
												null
											);
											//正規化レベル
											this._dbMaster.SetSongAtt(
												songID,
												1003,
												1,//attribute1
												new int[] { srcAnalysis.Nrm_Peak, srcAnalysis.Nrm_Avg },
												null
											);

											AsyncProgressReport(
												true,
												default(string),
												100,
												this._importedFileCount
											);
										} else {
											// Zeroed impression attributes are written only when
											// analysis was declined, not when it was requested but
											// failed.
											if(!this._IsAnalyzeImpressionData) {
												this._dbMaster.SetSongAtt(
													songID,
													1001,
													0,//attribute0
													new int[] { 0, 0, 0, 0 },
													null
												);
											}
										}
										break;
									} catch(OutOfMemoryException) {
										if(0 < memRecoveryCount) {
											throw;
										}
										ExceptionLog.Write("Recover OutOfMemory@FileImport.WriteAttributes");
										GC.Collect();
										memRecoveryCount++;
									}
								}
							}

							// Counts overwritten and newly added songs; skipped, protected and
							// failed files are not counted.
							this._importedFileCount++;

							//解放
							sFile = null;
							((IDisposable)sInfo).Dispose();
							sInfo = null;
						} catch(MusicDatabaseException dbe) {
							// Database, file and other errors end only this file; the loop goes
							// on, while OutOfMemoryException is rethrown to end the import.
							ExceptionLog.Write(dbe, "dberror file=" + path + " " + dbe.Message);
						} catch(MusicFileException mfe) {
							ExceptionLog.Write(mfe, "fileerror file=" + path + " " + mfe.Message);
						} catch(OutOfMemoryException) {
							throw;
						} catch(Exception ex) {
							ExceptionLog.Write(ex, "fileerror file=" + path + " " + ex.Message);
						}
						// Sent after every file, including skipped ones, so the count and bar keep
						// moving.
						this.AsyncProgressReport(false, path, percentage, this._importedFileCount);
					}
					#endregion

					// The playlist is written once, after the loop, only when IDs were gathered;
					// the cancel button is disabled during the write.
					if((string.IsNullOrEmpty(_playlistName) == false)
						&& 0 < this._playlistSongIds.Count) {

						this.AsyncProgressReport(ProgressType.PlaylistUpdating);

						_dbMaster.AddPlaylistSongs(
							this._targetId,
							this._playlistName,
							0,
							this._playlistSongIds,
							null
						);

						this._playlistSongIds.Clear();
					}

				} catch(OutOfMemoryException) {
					throw;
				} catch(Exception ex) {
					ExceptionLog.Write(ex, "MusicFileImpoertForm.cs");
					throw;
				} finally {
					// Commits any open transaction and runs a full collection whether the loop
					// ended, broke or threw.
					if(trans != null) {
						trans.Commit();
						trans.Dispose();
					}

					GC.Collect();
					GC.WaitForPendingFinalizers();
					GC.Collect();

					_dbMaster.FilteredView.EndInit();
				}
			}
		}

		private void fileAccessBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {

			// Each report from this form carries a ProgressNotifyData payload.
			ProgressNotifyData data = e.UserState as ProgressNotifyData;

			if(data.Type == ProgressType.PlaylistUpdating) {
				this.fileImportProgressBar.Style = ProgressBarStyle.Marquee;
				this.filePathLabel.Text = Zalnodor.Properties.Resources.String_Message_Wait;
				this.cancelButton.Enabled = false;
			} else {
				// Analysis reports change only the title, e.g. "Analyzing  (40%)", using the
				// percentage passed to ReportProgress.
				if(data.IsAnalyze) {
					this.Text = string.Format("{0}  ({1}%)",
						this._processingTitleString,
						e.ProgressPercentage
					);
				} else {
					UpdateImportFileProgressDisplay(
						data.FilePath,
						data.percentage,
						data.importtedFiles
					);
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread; it allows closing first so that Close at the end, or a later
		/// close after an error, is not cancelled.
		/// </summary>
		private void fileAccessBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {

			this._IsUserCloseRequest = true;

			// Rethrows a worker exception on the UI thread, leaving the form open.
			if(e.Error != null) {
				throw e.Error;
			}

			if(e.Cancelled.Equals(true)) {
				this.DialogResult = DialogResult.Cancel;
			}

			if(string.IsNullOrEmpty(_playlistName) == false) {
				if(_isOverPlaylistSongsCount) {
					MessageBox.Show(
						Zalnodor.Properties.Resources.String_SongInPlaylistExeedAllowLimit,
						ProductName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Stop
					);
				}
			}

			this.Close();
		}

		#endregion

		#region event method

		/// <summary>
		/// Switches from marquee to a block bar of 0..max and clears both labels.
		/// </summary>
		private void InitImportFileProgressDisplay(int max) {

			this.fileImportProgressBar.Minimum = 0;
			this.fileImportProgressBar.Maximum = max;
			this.fileImportProgressBar.Value = 0;
			this.fileImportProgressBar.Style = ProgressBarStyle.Blocks;

			this.filePathLabel.Text = null;
			this.fileNumberLabel.Text = null;
		}
		private string GetFileNumberString(int value) {
			string fileNumberString = String.Format("{0} {1}", this._completedFileNumberString, value);

			return fileNumberString;
		}

		private void UpdateImportFileProgressDisplay(string file, int value, int importedFiles) {

			// Only -1 with no path resets the display; -1 with a path falls through and shows a
			// marquee, since -1 is below Minimum.
			if(value == -1) {
				if((file == null || file == "")) {
					InitImportFileProgressDisplay(100);
					return;
				}
			}

			this.filePathLabel.Text = file;

			// An in-range value shows as blocks; any out-of-range value, such as -1 before the
			// total is known, shows a marquee.
			if(fileImportProgressBar.Minimum <= value && value <= fileImportProgressBar.Maximum) {
				if(fileImportProgressBar.Style != ProgressBarStyle.Blocks) {
					fileImportProgressBar.Style = ProgressBarStyle.Blocks;
				}
				fileImportProgressBar.Value = value;
			} else {
				if(fileImportProgressBar.Style != ProgressBarStyle.Marquee) {
					fileImportProgressBar.Style = ProgressBarStyle.Marquee;
				}
			}

			this.fileNumberLabel.Text = GetFileNumberString(importedFiles);
		}
		#endregion

		#region add to display confirmation whether overwite the songfile or not

		private delegate void ConfirmOverwriteAlreadyRegisteredDelegate(string overwriteFile);

		private event ConfirmOverwriteAlreadyRegisteredDelegate OnConfirmOverwriteShowDialog {
			add {
				confirmOverwriteShowDialog += value;
			}
			remove {
				confirmOverwriteShowDialog -= value;
			}
		}

		/// <summary>
		/// Runs on the UI thread, stores the answer for the worker, then releases it through the
		/// wait handle.
		/// </summary>
		private void ConfirmOverwriteAlreadyRegisteredShowDialog(string overwriteFile) {

			using(ConfirmImportFileOverwriteForm form = new ConfirmImportFileOverwriteForm()) {
				form.Description = Zalnodor.Properties.Resources.String_AlreadyImpotedOverwiteSongInfo;
				form.FilePath = overwriteFile;
				this._overWriteState = form.ShowDialog();
			}

			this.syncConfirmOverwriteWaitHandle.Set();
		}

		/// <summary>
		/// Called from the worker. It runs the dialog through the form's Invoke when needed and
		/// waits for the handle set by the dialog method. OK or Yes returns true; any other answer,
		/// or no delegate, returns false.
		/// </summary>
		private bool ConfirmOverwriteAlreadyRegistered(string overwriteFile) {
			bool returnValue = false;

			if(this.confirmOverwriteShowDialog != null) {
				ISynchronizeInvoke invoker = confirmOverwriteShowDialog.Target as ISynchronizeInvoke;
				if(invoker != null && invoker.InvokeRequired) {
					invoker.Invoke(
						confirmOverwriteShowDialog, new object[] { overwriteFile }
					);
				} else {
					confirmOverwriteShowDialog.Invoke(overwriteFile);
				}

				this.syncConfirmOverwriteWaitHandle.WaitOne();

				switch(this._overWriteState) {
					case DialogResult.OK:
					case DialogResult.Yes:
						returnValue = true;
						break;
					case DialogResult.Cancel:
					case DialogResult.No:
					default:
						returnValue = false;
						break;
				}
			}

			return returnValue;
		}

		#endregion

		#region DRM error display handle

		private delegate void ConfirmDRMErrorDelegate(string overwriteFile);

		private event ConfirmDRMErrorDelegate OnConfirmDRMErrorShowDialog {
			add {
				confirmDRMErrorShowDialog += value;
			}
			remove {
				confirmDRMErrorShowDialog -= value;
			}
		}

		/// <summary>
		/// Shows the warning modally over this form and then releases the waiting worker.
		/// </summary>
		private void ConfirmDRMErrorShowDialog(string overwriteFile) {
			string messageText = Zalnodor.Properties.Resources.String_FileImport_NotImportMusicFileWithDRM
				+ "\r\n\r\n" + overwriteFile;
			MessageBox.Show(
				this,
				messageText,
				ProductName,
				MessageBoxButtons.OK,
				MessageBoxIcon.Warning);
			this.syncConfirmDRMErrorWaitHandle.Set();
		}

		private void ConfirmMusicFileWithDRM(string overwriteFile) {

			if(this.confirmDRMErrorShowDialog != null) {
				ISynchronizeInvoke invoker = this.confirmDRMErrorShowDialog.Target as ISynchronizeInvoke;
				if(invoker != null && invoker.InvokeRequired) {
					// Posts the message box asynchronously; the WaitOne below still blocks the
					// worker until it closes.
					invoker.BeginInvoke(
						this.confirmDRMErrorShowDialog, new object[] { overwriteFile }
					);
				} else {
					this.confirmDRMErrorShowDialog.Invoke(overwriteFile);
				}
				this.syncConfirmDRMErrorWaitHandle.WaitOne();
			}
		}

		#endregion

		/// <summary>
		/// 取込対象のファイルマスクを一時的に切り替える
		/// </summary>
		/// <param name="userSettingFileMask"></param>
		public void SetImportFileMask(Zalnodor.Music.Types.FileMask userSettingFileMask) {
			// Saves the current SongFinder mask before switching; call before the dialog is shown,
			// since RollbackImportFileMask restores the saved mask when the form closes.
			_fileMask = SongFinder.GetFileMask();
			SongFinder.SetFileMask(userSettingFileMask);
		}

		/// <summary>
		/// FileMaskを元に戻す
		/// </summary>
		private void RollbackImportFileMask() {
			if(_fileMask != 0) {
				SongFinder.SetFileMask(_fileMask);
				_fileMask = 0;
			}
		}

		/// <summary>
		/// Adds the ID while below the limit; at the limit it sets the overflow flag and returns
		/// false instead of adding.
		/// </summary>
		bool AddPlaylistSongID(string songID) {
			if(_playlistSongIds.Count < MAX_PLAYLIST_SONG_COUNT) {
				_playlistSongIds.Add(songID);
				return true;
			} else {
				_isOverPlaylistSongsCount = true;
				return false;
			}
		}

		private bool IsAvailableAddSongToPlaylist {
			get {
				if(_playlistSongIds.Count < MAX_PLAYLIST_SONG_COUNT) {
					return true;
				} else {
					return false;
				}
			}
		}
	}

}

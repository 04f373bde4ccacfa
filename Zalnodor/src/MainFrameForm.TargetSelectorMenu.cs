/*
 * Implements the main window's target-device actions. It stages a target's folder into the CD burn
 * folder and starts a burn, deletes a target with or without its synced music and config, and runs
 * the CD-R target setup wizard until it succeeds or is cancelled. It also decides which drag
 * formats the target selector accepts, and it adds or removes unregistered drives when Windows
 * reports a volume arriving or leaving. A splash form is run on a background worker, Amazon
 * request URLs are signed with HMAC-SHA256, a secret is encrypted or decrypted with DES keyed from
 * an MD5 digest, and web searches open in the shell. The delete and wizard paths share
 * `_dbMaster`, `_managedPathContext` and the selector control. Both change the database first,
 * then update the watcher and the selector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.Serialization.Formatters.Soap;

using Zalnodor.DataManager;
using Zalnodor.Controls;
using Zalnodor.Utility;
using Zalnodor.Music.Database;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;
using Zalnodor.Music.Player;
using KenCom = Zalnodor.Music.COM;
using KenWin = Zalnodor.Win32;

namespace Zalnodor
{
	public partial class MainFrameForm : Form, IMessageFilter
	{
		private void targetSelectorContextMenu_CDWritting_Click(object sender, EventArgs e)
		{
			string msg = Zalnodor.Properties.Resources.String_Message_ExecuteCDWrittingWizard;

			if (MessageBox.Show(msg, ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			// `_cdBurn` is created on first use and kept for later burns, so the drive check below
			// runs against the same instance each time.
			if (_cdBurn == null)
			{
				_cdBurn = new CDBurn();
			}

			if (_cdBurn.HasRecordableDrive == false)
			{
				MessageBox.Show(Zalnodor.Properties.Resources.String_Message_NoDriveInWhichCDWrittingIsPossible, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// Empties a directory tree but keeps the top directory itself, which is the burn
			// staging folder. Each subdirectory is emptied first because `DirectoryInfo.Delete()`
			// without the recursive flag throws on a folder that still has contents.
			SubDelegate<DirectoryInfo> deleteEntity = null;
			// The delegate variable is declared as null first so that the lambda can call itself
			// through it.
			deleteEntity = (DirectoryInfo dir) =>
			{
				foreach (FileInfo fileEntry in dir.GetFiles())
				{
					fileEntry.Delete();
				}

				foreach (DirectoryInfo subDir in dir.GetDirectories())
				{
					deleteEntity(subDir);
					subDir.Delete();
				}
			};

			SubDelegate<DirectoryInfo, DirectoryInfo> copyEntity = null;
			// Copies the tree, overwriting files of the same name. Each source subdirectory is
			// created under the destination and given the source's attributes before its own
			// contents are copied.
			copyEntity = (DirectoryInfo dirDest, DirectoryInfo dirSrc) =>
			{
				foreach (FileInfo fileEntry in dirSrc.GetFiles())
				{
					fileEntry.CopyTo(Path.Combine(dirDest.FullName, fileEntry.Name), true);
				}

				foreach (DirectoryInfo subDir in dirSrc.GetDirectories())
				{
					DirectoryInfo subDirDest = dirDest.CreateSubdirectory(subDir.Name);
					subDirDest.Attributes = subDir.Attributes;
					copyEntity(subDirDest, subDir);
				}
			};

			try
			{
				// The selected target's `TargetFolder` is a managed path, so it is resolved to a
				// real path before it is used as the copy source.
				var current = _dbMaster.TargetDevices[_dbMaster.TargetDevice];
				string dirSrc = _managedPathContext.GetRealPath(current.TargetFolder);

				DirectoryInfo dirDest = new DirectoryInfo(_cdBurn.BurnFolderPath);
				DirectoryInfo dirSrc2 = new DirectoryInfo(dirSrc);

				// Clearing runs before copying so that the staging folder holds only this target's
				// files. Any I/O exception in either step shows the error and returns before
				// `Burn`, and the staging folder may then be left partly filled.
				deleteEntity(dirDest);
				copyEntity(dirDest, dirSrc2);
			}
			catch (Exception ex)
			{
				MessageBox.Show(Zalnodor.Properties.Resources.String_Message_ErrorHasOccurred + "\n" + ex.Message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// The burn starts only after staging succeeded. The form's window handle is passed to
			// it.
			_cdBurn.Burn(this.Handle);
		}
		/// <summary>
		/// Deletes the selected target in one of two ways. A CD-R target asks through
		/// `DeleteCdFolderForm`; Yes also removes its synced files, config and music folder, while
		/// any other non-Cancel answer removes only the registration. Any other target asks a
		/// yes/no question and, on Yes, resets its settings and config without deleting music
		/// files.
		/// </summary>
		private void targetSelectorContextMenu_Delete_Click(object sender, EventArgs e)
		{
			uint deleteTargetId = this.ixdavoTargetSelector.SelectedTargetDeviceId;
			// The id is unsigned, so this rejects only 0, which is treated as nothing selected.
			if (deleteTargetId <= 0)
			{
				return;
			}

			// The device list is re-read from the database. An id that is no longer present ends
			// the method without any change.
			ITargetDictionary dict = _dbMaster.ReadDevices();
			ITargetDevice deleteDevice;

            if (dict.TryGetValue(deleteTargetId, out deleteDevice) == true)
            {
                try
                {
                    // Background analysis stays suspended for the whole deletion. The `finally`
                    // resumes it even when the dialog is cancelled and the method returns early.
                    BackgroundAnalyzeSuspend();

                    if (deleteDevice is ICDRDevice)
                    {
                        using (DeleteCdFolderForm frm = new DeleteCdFolderForm())
                        {
                            DialogResult res = frm.ShowDialog();
                            // Cancel returns before any file or database change.
                            if (res.Equals(DialogResult.Cancel))
                            {
                                return;
                            }

                            Cursor = Cursors.WaitCursor;
                            KenWin.Win32API.PeekPaintMessage();

                            if (res.Equals(DialogResult.Yes))
                            {
                                // joint target.delete.
                                //   doesn't joint db transaction.
                                _cleanupTarget(deleteDevice, true);
                            }

                            // Removing the device row and updating the clipboard's target info
                            // happen in one transaction. If either call throws, the transaction is
                            // disposed without `Commit`.
                            using (IDbTransaction tranDb = _dbMaster.BeginTrans())
                            {
                                _dbMaster.DeleteDevice(deleteDevice);
                                UpdateClipboardTargetInfoAfterDeleteTarget(deleteTargetId);

                                tranDb.Commit();
                            }

                            // The file-system watcher is stopped before the selector entry is
                            // removed.
                            StopTargetFileSystemWatcher();
                            ixdavoTargetSelector.RemoveTargetDeviceInfo(deleteTargetId.ToString(), true);

                            if (res.Equals(DialogResult.Yes))
                            {
                                // With Yes, the config setting is deleted only for a non-empty
                                // real path. A failure while deleting the music folder is
                                // swallowed so that the cursor reset and the UI updates below
                                // still run.
                                string realRootPath = _managedPathContext.GetRealPath(deleteDevice.TargetFolder);
                                if ((realRootPath != null) && (realRootPath != ""))
                                {
                                    DeleteTargetDeviceConfigSetting(realRootPath);
                                }
                                DirectoryInfo diQuery = new DirectoryInfo(System.IO.Path.Combine(realRootPath, Zalnodor.Common.TargetDeviceSettingDefines.MusicFolderName));
                                if (diQuery.Exists)
                                {
                                    try
                                    {
                                        diQuery.Delete(true);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }

                            Cursor = Cursors.Default;

                            // Playback tied to the deleted id is stopped only after the selector
                            // no longer lists it.
                            StopPlaybackAfterTargetDeleted(deleteTargetId);
                            UpdateCreatePlaylistMenuEnabled();
                        }
                    }
                    else
                    {
                        DialogResult res =
                            MessageBox.Show(Zalnodor.Properties.Resources.String_RemoveDeviceInfoFromDB,
                                            ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (res.Equals(DialogResult.Yes))
                        {
                            Cursor = Cursors.WaitCursor;

                            // Cleanup and config removal run only when the managed path resolves
                            // to a non-empty real path. The database row is removed either way.
                            string realRootPath = _managedPathContext.GetRealPath(deleteDevice.TargetFolder);
                            if ((realRootPath != null) && (realRootPath != ""))
                            {
                                _cleanupTarget(deleteDevice, false);
                                DeleteTargetDeviceConfigSetting(realRootPath);
                            }

                            using (IDbTransaction tranDb = _dbMaster.BeginTrans())
                            {
                                _dbMaster.DeleteDevice(deleteDevice);
                                UpdateClipboardTargetInfoAfterDeleteTarget(deleteTargetId);

                                tranDb.Commit();
                            }

                            StopTargetFileSystemWatcher();
                            ixdavoTargetSelector.RemoveTargetDeviceInfo(deleteTargetId.ToString(), true);

                            Cursor = Cursors.Default;

                            StopPlaybackAfterTargetDeleted(deleteTargetId);
                            // Only this branch refreshes the selector's device list after
                            // deleting.
                            UpdateTargetSelectorDevice();
                            UpdateCreatePlaylistMenuEnabled();
                        }
                    }
                }
                finally
                {
                    BackgroundAnalyzeResume();
                }
            }
		}

		/// <summary>
		/// Shows the CD-R setup wizard in a loop. A failed config write or an exception calls
		/// `RetrySetting` and shows the wizard again, and the loop ends when the wizard is
		/// cancelled or a device is saved.
		/// </summary>
		private void targetSelectorContextMenu_CreateCdrFolder_Click(object sender, EventArgs e)
		{
			if (TargetsExceedsTheAllowedLimitMessageBox() == false)
				return;


			using (CdrTargetInitWizardForm frm = new CdrTargetInitWizardForm(_dbMaster))
			{
				bool fUnTargetInit = true;

				while (fUnTargetInit)
				{
					if (frm.ShowDialog().Equals(DialogResult.OK))
					{
						CdrTargetSettingInfo targetSettingInfo = frm.TargetSettingInfo;
						ITargetDevice newDevice = frm.CdrTargetDeviceInfo;

						TargetExtendInfo extendInfo = new TargetExtendInfo();
						extendInfo.ModelType = targetSettingInfo.modelType;
						extendInfo.ModelName = targetSettingInfo.modelName;

						// Models that support conditional settings start with album art, normalize
						// and intro scan on and M3U off. The condition dialog may change these,
						// and cancelling it keeps these defaults.
						if (IsConditionalSettingAvailableModel(targetSettingInfo.modelType))
						{
							extendInfo.EnableAlbumArt = true;
							extendInfo.EnableNormalize = true;
							extendInfo.EnableSabiIntroScan = true;
							extendInfo.EnableM3UPlaylist = false;
							TargetConditionFormBase dlg = TargetConditionFormBase.Create(newDevice, extendInfo);
							dlg.ExtendInfo = extendInfo;
							if (dlg.ShowDialog() == DialogResult.OK)
							{
								extendInfo = dlg.ExtendInfo;
							}
						}
						else
						{
							extendInfo.EnableAlbumArt = false;
							extendInfo.EnableNormalize = false;
							extendInfo.EnableSabiIntroScan = false;
							extendInfo.EnableSabiIntroScan = false;
							extendInfo.EnableM3UPlaylist = false;
						}

						// add available drive size.
						extendInfo.AvailableAreaSize = GetRealTargetFreeArea(newDevice);

						// add store extension infomation.
						extendInfo.Sync_Store(Assembly.GetExecutingAssembly().GetName().Version, 1);
						SetTargetExtendInfo(newDevice, extendInfo);

						Cursor = Cursors.WaitCursor;
						KenWin.Win32API.PeekPaintMessage();

						bool fRetrySetting = false;
						try
						{
							string realRootPath = _managedPathContext.GetRealPath(newDevice.TargetFolder);

							// The config file must be written to the target's real root before the
							// device is added to the database and the selector. A false result
							// asks the wizard to retry instead of saving.
							bool rslt = this.WriteTargetDeviceConfigSetting(realRootPath, newDevice);
							if (rslt)
							{
								_dbMaster.AddDevice(newDevice);

								this.ixdavoTargetSelector.AddTargetDeviceInfo(null, targetSettingInfo.targetName, targetSettingInfo.targetIcon, newDevice.TargetID.ToString(), true);

								// Selecting the new target and creating its default playlists
								// happen inside one tree-view update batch. Afterwards the view is
								// refreshed on the all-songs node.
								this.targetTreeView.BeginUpdateTargetTreeView();
								this.ixdavoTargetSelector.SelectTarget(newDevice.TargetID, true);
								CreateDefaultPaylists(newDevice.TargetID);
								this.targetTreeView.EndUpdateTargetTreeView();
								RefreshTargetView(this.targetTreeView.AllSongNodeText);

							}
							else
							{
								fRetrySetting = true;
								frm.RetrySetting();
							}
						}
						catch (Exception ex)
						{
							fRetrySetting = true;
							MessageBox.Show(ex.Message, ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							frm.RetrySetting();
						}
						finally
						{
							Cursor = Cursors.Default;

							// The loop ends only when no retry was requested, meaning the device
							// was saved.
							if (fRetrySetting.Equals(false))
							{
								fUnTargetInit = false;
							}
						}
					}
					else
					{
						fUnTargetInit = false;
					}
				}
			}

			// Runs after the wizard closes, whether a device was created or not.
			UpdateCreatePlaylistMenuEnabled();
		}

		#region NW

		/// <summary>
		/// Returns true when the dragged data can be dropped on the target under the cursor. Song,
		/// artist, album or playlist data must come from a different target with an id above 0, and
		/// crossfade playlists need a model that supports crossfade. Library keywords may go to any
		/// target, and a file drop is accepted only when it is a playlist file.
		/// </summary>
		private bool IsDragAcceptedOnTargetSelector(DragEventArgs e)
		{
			Point p = this.ixdavoTargetSelector.PointToClient(new Point(e.X, e.Y));
			int index = this.ixdavoTargetSelector.HitTestTarget(p.X, p.Y);

			// Because && binds tighter than ||, the index check covers only the artist, album and
			// playlist formats. Once this branch is entered, the `else if` branches below are
			// skipped, so data without a source target id ends in false.
			if ((e.Data.GetDataPresent("KMM_SONG_ID")) || ((e.Data.GetDataPresent("SOLBETOR_ARTIST_NAME")) ||
					(e.Data.GetDataPresent("SOLBETOR_ALBUM_NAME")) || e.Data.GetDataPresent("SOLBETOR_TARGET_PLAYLIST")) && index >= 0)
			{
				if (e.Data.GetDataPresent("SOLBETOR_TARGET_ID"))
				{
					uint nSourceTargetId = (uint)e.Data.GetData("SOLBETOR_TARGET_ID");

					uint targetId = this.ixdavoTargetSelector.GetTargetIDByIndex(index);
					if ((nSourceTargetId != targetId) && (targetId > 0))
					{
						if (e.Data.GetDataPresent("SOLBETOR_TARGET_PLAYLIST"))
						{
							// The playlist type is looked up on the source target, using the
							// playlist name currently held by `_dbMaster`.
							PlaylistTypeInfo playlistType = GetTargetPlaylistType(nSourceTargetId, _dbMaster.TargetPlaylistName);

							if (playlistType.PlaylistSubTypes == PlaylistSubTypes.Crossfade)
							{
								ITargetDevice device = _dbMaster.TargetDevices[targetId];
								TargetExtendInfo extend = GetTargetExtendInfo(device);

								return CrossfadeUtility.IsAvailableModel(extend.ModelName, extend.ModelType);
							}
						}

						return true;
					}
				}
			}
			else if (e.Data.GetDataPresent("SOLBETOR_LIBRARY_KEYWORD"))
			{
				uint targetId = this.ixdavoTargetSelector.GetTargetIDByIndex(index);
				if (targetId > 0)
				{
					return true;
				}
			}
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				uint targetId = this.ixdavoTargetSelector.GetTargetIDByIndex(index);
				if ((targetId > 0) && (IsPlaylistFile(e)))
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Resets the device's stored extend info so that only the model type and name remain. It
		/// can also delete the synced files while a modal wait form is shown. Nothing is reset when
		/// the real path is empty or the USB database fails to open.
		/// </summary>
		private void _cleanupTarget(ITargetDevice deleteDevice, bool bDeleteMusicFile)
		{
			string volumeRootPath = _managedPathContext.GetRealPath(deleteDevice.TargetFolder);
			if (volumeRootPath == string.Empty)
			{
				return;
			}

			IUSBDatabase2 dbUSB = null;
			try
			{
				dbUSB = DatabaseObjectBuilder.OpenUSBDatabase(deleteDevice, false);
			}
			catch (MusicDatabaseException)
			{
				return;
			}

			// The USB database is disposed only after the modal form has closed, so the deletion
			// in the `Shown` handler can still use it.
			using (dbUSB)
			{
				FileSyncCallback problem = FileSyncProblemCallback;

				TargetExtendInfo etentInfo = GetTargetExtendInfo(deleteDevice);
				TargetExtendInfo clearExtendInfo = new TargetExtendInfo();
				clearExtendInfo.ModelType = etentInfo.ModelType;
				clearExtendInfo.ModelName = etentInfo.ModelName;
				SetTargetExtendInfo(deleteDevice, clearExtendInfo);

				WaitModalForm waitFrm = new WaitModalForm();
				waitFrm.Text = ProductName;
				waitFrm.Label.Text = Properties.Resources.String_Message_Wait;
				int nProgressStart = 0;
				int nProgressEnd = 50;
				waitFrm.ProgressBar.Style = ProgressBarStyle.Blocks;
				waitFrm.ProgressBar.Minimum = 0;
				waitFrm.ProgressBar.Maximum = 100;
				waitFrm.ProgressBar.Value = 0;
				// Progress reports move the modal's bar, and the value is capped at 100. The
				// callback always returns true.
				ProgressDelegate progress = delegate(int nProc, int nAllProc)
				{
					float fPercent = ((100 - nProgressStart - nProgressEnd) / nAllProc) * nProc;
					waitFrm.ProgressBar.Value = Math.Min((int)(nProgressStart + fPercent),100);
					return true;
				};

				// The work runs in the `Shown` handler on the UI thread, so the form is visible
				// first and closes itself when done. `ShowDialog` returns only after that. When no
				// files are to be deleted, the form closes at once.
				waitFrm.Shown += delegate(object sender, EventArgs e)
				{
					if (bDeleteMusicFile)
					{
						dbUSB.DeleteSyncFiles(deleteDevice, progress, problem);
					}
					waitFrm.Close();
				};
				waitFrm.ShowDialog(this);
			}
		}

		/// <summary>
		/// Handles device-change messages. Only volume arrival and remove-complete events are
		/// processed, and none while the device manager is initializing. After updating the
		/// unregistered-drive list, it refreshes the sync button, the free space and the watcher.
		/// </summary>
		private void DeviceChangeMessageHandler(IntPtr wParam, IntPtr lParam)
		{
			// The event code is taken from the low 16 bits of `wParam`.
			if (((KenWin.Win32API.DEVICECHANGE)(ushort)wParam).Equals(KenWin.Win32API.DEVICECHANGE.DBT_DEVICEARRIVAL) == false
				&& ((KenWin.Win32API.DEVICECHANGE)(ushort)wParam).Equals(KenWin.Win32API.DEVICECHANGE.DBT_DEVICEREMOVECOMPLETE) == false)
			{
				return;
			}

			if (_initializingDeviceManager == true)
				return;

			KenWin.Win32API.DEV_BROADCAST_HEADER pDevBHdr = new KenWin.Win32API.DEV_BROADCAST_HEADER();
			// The common header is read first to check the device type. The same `lParam` is then
			// read again as a volume structure.
			pDevBHdr = (KenWin.Win32API.DEV_BROADCAST_HEADER)Marshal.PtrToStructure(lParam, typeof(KenWin.Win32API.DEV_BROADCAST_HEADER));

			if (pDevBHdr.dbcd_devicetype != KenWin.Win32API.DBT_DEVTYP_VOLUME)
			{
				return;
			}

			// The path context is refreshed before the drive is examined, so that the new or
			// removed volume is reflected.
			_managedPathContext.Refresh();

			KenWin.Win32API.DEV_BROADCAST_VOLUME pDevVol = new KenWin.Win32API.DEV_BROADCAST_VOLUME();
			pDevVol = (KenWin.Win32API.DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(lParam, typeof(KenWin.Win32API.DEV_BROADCAST_VOLUME));

			// The unit mask is turned into a drive letter followed by a colon. For example, drive
			// E gives "E:", and `driveRootPath[0]` is then 'E'.
			string driveRootPath = FirstDriveFromMask(pDevVol.dbcv_unitmask) + ":";
			
			if (((KenWin.Win32API.DEVICECHANGE)(ushort)wParam).Equals(KenWin.Win32API.DEVICECHANGE.DBT_DEVICEARRIVAL))
			{
				if (_managedPathContext.CanUseForTarget(driveRootPath[0]))
				{
					IManagedFilePath mfpath = _managedPathContext.GetManagedPathForRemovableTarget(driveRootPath);

					// Registered targets are keyed by volume serial. An already registered volume
					// is not added again as an unregistered device.
					if (_dbMaster.TargetDevices.ContainsKey(mfpath.VolumeSerial).Equals(false))
					{
						DriveInfo drive = new DriveInfo(driveRootPath);
						AddUnresisteredDeviceToTargetSelectorList(this._managedPathContext, driveRootPath, drive.VolumeLabel);
					}
				}
			}
			else
			{
				RemoveUnresisteredDeviceFromTargetSelectorList(driveRootPath);
			}

			Console.WriteLine("DeviceChangeMessageHandler : {0} / Drive={1}", (((KenWin.Win32API.DEVICECHANGE)(ushort)wParam).Equals(KenWin.Win32API.DEVICECHANGE.DBT_DEVICEARRIVAL)) ? "Arrival" : "Remove", driveRootPath);

			UpdateSyncButtonEnabled();

			UpdateTargetFreeSpace();

			UpdateTargetFileSystemWatcher();
		}

        #region Splash Screen

        /// <summary>
        /// Runs the splash form on a background worker thread and refreshes it every 50 ms until
        /// cancellation is requested. `_splash` refers to the form only while it is shown.
        /// </summary>
        private void SplashScreenShow()
        {
            _backgroundWorkerSplash = new BackgroundWorker();
            _backgroundWorkerSplash.WorkerSupportsCancellation = true;
			_backgroundWorkerSplash.DoWork += new DoWorkEventHandler(
				delegate(object sender, DoWorkEventArgs e)
				{
					BackgroundWorker myBW = (BackgroundWorker)sender;

					using (SplashScreenForm f = new SplashScreenForm(AssemblyInfoAccesser.ProductName, 
						AssemblyInfoAccesser.Version ?? "", AssemblyInfoAccesser.Copyright))
					{
						f.Show();
						f.Refresh();

						_splash = f;

						while (true)
						{
							if (myBW.CancellationPending.Equals(true))
							{
								break;
							}

							System.Threading.Thread.Sleep(50);

							f.Refresh();
						}
					}

					// The form is disposed on the worker thread before `_splash` is cleared.
					_splash = null;
				});


            _backgroundWorkerSplash.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
				delegate(object sender, RunWorkerCompletedEventArgs e)
				{
					// Clearing the field here means `SplashScreenClose` must be called after
					// `SplashScreenShow` and before the worker completes.
					_backgroundWorkerSplash = null;
				});

			_backgroundWorkerSplash.RunWorkerAsync();
        }

        /// <summary>
        /// Only requests cancellation. The worker closes the form on its next check, within about
        /// 50 ms.
        /// </summary>
        private void SplashScreenClose()
        {
            _backgroundWorkerSplash.CancelAsync();
        }

        #endregion


		/// <summary>
		/// Percent-encodes the UTF-8 bytes of the input one at a time, keeping ASCII letters,
		/// digits and the listed punctuation. For example, a space becomes "%20", and "é" becomes
		/// "%C3%A9" with uppercase hex.
		/// </summary>
		private static string AmazonUrlEncode(string sOrg)
		{
			StringBuilder b = new StringBuilder();

			foreach (byte by in Encoding.UTF8.GetBytes(sOrg))
			{
				// A byte of 0x80 or above maps to a char outside the ASCII ranges tested below, so
				// every multibyte character is escaped.
				char c = (char)by;
				if (('A' <= c && c <= 'Z') || ('a' <= c && c <= 'z') ||
					('0' <= c && c <= '9') ||
					c == '-' || c == '_' ||
					c == '.' || c == '~' ||
					c == '\\')
				{
					b.Append(c);
				}
				else
				{
					b.AppendFormat("%{0:X2}", by);
				}
			}

			return b.ToString();
		}

		/// <summary>
		/// Signs a GET URL. An empty secret returns the URL unchanged; otherwise the secret is
		/// decrypted using `awsID` as the key, then the query parameters are sorted and an
		/// HMAC-SHA256 signature is appended.
		/// </summary>
		private static string AmazonAppendSignature(string sUrlOrg, string awsID, string sak)
		{
			if (string.IsNullOrEmpty(sak))
			{
				return sUrlOrg;
			}

			sak = DecryptoString(awsID, sak);

			HMACSHA256 keyedHashAlgorithm = new HMACSHA256(Encoding.UTF8.GetBytes(sak));

			Uri uri = new Uri(sUrlOrg);
			string sQueryOrg = uri.Query;
			if (0 < sQueryOrg.Length && sQueryOrg[0] == '?')
			{
				sQueryOrg = sQueryOrg.Substring(1);
			}
			string[] Q = sQueryOrg.Split('&');
			// Whole "name=value" pairs are sorted ordinally. For example, "b=2&a=1" becomes
			// "a=1&b=2", and the same sorted query is used both for signing and in the returned
			// URL.
			Array.Sort(Q, delegate(string a, string b)
			{
				return string.Compare(a, b, StringComparison.Ordinal);
			});
			sQueryOrg = string.Join("&", Q);

			// The string to sign is the method, host, path and sorted query, separated by
			// newlines.
			string sForSignature = string.Format("GET\n{0}\n{1}\n{2}",
				uri.Host, uri.LocalPath, sQueryOrg);

			byte[] forSignature = Encoding.UTF8.GetBytes(sForSignature);
			string signature2 = Convert.ToBase64String(keyedHashAlgorithm.ComputeHash(forSignature));
			// A Base64 signature can contain '+', '/' and '=', so it is percent-encoded before it
			// is appended.
			sQueryOrg += string.Format("&Signature={0}", AmazonUrlEncode(signature2));

			// The URL is rebuilt from its scheme, host, path and query. `Uri.Host` carries no
			// port, and any fragment is not copied.
			string sMakedUrl = string.Format("{0}://{1}{2}?{3}",
				uri.Scheme, uri.Host, uri.LocalPath, sQueryOrg);
			return sMakedUrl;
		}

		/// <summary>
		/// Performs the easy encrypt value.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <returns>The crypt value.</returns>
		public static string EncryptoString(string key, string value)
		{
            // The MD5 digest of the key's UTF-8 bytes gives 16 bytes. The first eight are passed
            // as `CreateEncryptor`'s key argument and the last eight as its IV argument, whatever
            // the variable names say.
            MD5 hash = MD5.Create();
            byte[] keyByte = hash.ComputeHash(Encoding.UTF8.GetBytes(key));
			byte[] IV = new byte[8];
			byte[] SK = new byte[8];
			Array.ConstrainedCopy(keyByte, 0, IV, 0, 8);
			Array.ConstrainedCopy(keyByte, 8, SK, 0, 8);
			DESCryptoServiceProvider rjd = new DESCryptoServiceProvider();

			using (MemoryStream encInputMS = new MemoryStream())
			{
				using (ICryptoTransform encrypter = rjd.CreateEncryptor(IV, SK))
				{
					// The CryptoStream is disposed before `ToArray`, because disposing writes the
					// final padded block. Without that, the output would lack the last block.
					using (CryptoStream encCS = new CryptoStream(encInputMS, encrypter, CryptoStreamMode.Write))
					{
						byte[] valueByte = Encoding.UTF8.GetBytes(value);
						encCS.Write(valueByte, 0, valueByte.Length);
						encCS.Flush();
					}
				}

				// The ciphertext is returned as Base64. `DecryptoString` needs the same key string
				// to reverse it.
				string encOutput = Convert.ToBase64String(encInputMS.ToArray());
				return encOutput;
			}
		}

		/// <summary>
		/// Performs the easy decrypt value.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <returns>The decode value.</returns>
		public static string DecryptoString(string key, string value)
		{
			MD5 hash = MD5.Create();
			byte[] keyByte = hash.ComputeHash(Encoding.UTF8.GetBytes(key));
			byte[] IV = new byte[8];
			byte[] SK = new byte[8];
			Array.ConstrainedCopy(keyByte, 0, IV, 0, 8);
			Array.ConstrainedCopy(keyByte, 8, SK, 0, 8);
			DESCryptoServiceProvider rjd = new DESCryptoServiceProvider();

			// `Convert.FromBase64String` throws on input that is not valid Base64, so the value
			// must be Base64 text such as `EncryptoString` produces.
			using (MemoryStream encReadMS = new MemoryStream(Convert.FromBase64String(value)))
			using (MemoryStream encOutputMS = new MemoryStream())
			{
				using (ICryptoTransform encrypter = rjd.CreateDecryptor(IV, SK))
				{
					using (CryptoStream encCS = new CryptoStream(encReadMS, encrypter, CryptoStreamMode.Read))
					{
						StreamUtility.Copy(encCS, encOutputMS);
						encOutputMS.Flush();
					}
				}

				string encOutput = Encoding.UTF8.GetString(encOutputMS.ToArray());
				return encOutput;
			}
		}

		/// <summary>
		/// Throttles Amazon lookups with a one-second timer. The first click requests at once and
		/// starts the timer. Later clicks only store the newest request in `Tag`, which is sent on
		/// the next tick, and a tick with nothing stored stops the timer. For example, three clicks
		/// within a second send the first now and the third at the tick; the second is dropped.
		/// </summary>
		private void webSearchAmazonToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (_amazonTimer == null)
			{
				_amazonTimer = new Timer();
				_amazonTimer.Interval = 1000;
				_amazonTimer.Tag = null;
				_amazonTimer.Tick += delegate(object s1, EventArgs e1)
				{
					string[] urln = _amazonTimer.Tag as string[];
					_amazonTimer.Tag = null;
					if (urln != null)
					{
						requestAmazon(urln[0], urln[1]);
					}
					else
					{
						_amazonTimer.Stop();
					}
				};
			}


			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			DataGridView dgv = this.fileListDataGridView;

			if (dgv.SelectedRows.Count <= 0)
			{
				return;
			}

			// Only the first selected row's artist and album are used.
			DataGridViewRow row = dgv.SelectedRows[0];

			string artist = (string)row.Cells["ARTIST_NAME"].Value;
			string album = (string)row.Cells["ALBUM_NAME"].Value;

			string restURL = AmazonConst.MakeSearchURL(artist, album);

			if (_amazonTimer.Enabled == false)
			{
				requestAmazon(restURL, Properties.Resources.String_WebSearchAlbum);
				_amazonTimer.Start();
			}
			else
			{
				_amazonTimer.Tag = new[] { restURL, Properties.Resources.String_WebSearchAlbum };
			}
		}

		/// <summary>
		/// Loads the XML response from the request URL with DTD processing prohibited. It checks
		/// that the request was valid and opens the first detail page URL in the shell. Any failure
		/// is logged and shown in an information box with the given title.
		/// </summary>
		private void requestAmazon(string restURL, string messageTitle)
		{
			SubDelegate<string> inform = delegate(string message)
			{
				MessageBox.Show(this, message, messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			};

			try
			{
				XmlDocument x = new XmlDocument();
				XmlReaderSettings readerSettings = new XmlReaderSettings();
				readerSettings.DtdProcessing = DtdProcessing.Prohibit;
				using (XmlReader reader = XmlReader.Create(restURL, readerSettings))
				{
					x.Load(reader);
				}

				if (x.DocumentElement == null)
				{
					using (System.IO.TextWriter w = GetLogWriter())
					{
						w.WriteLine("--------------------------------------");
						w.WriteLine("Amazon ESC Response is not a XML Document.");
						w.WriteLine("--------------------------------------");
					}
					inform(Properties.Resources.String_Message_ErrorHasOccurred);
					return;
				}

				var xnsm = new System.Xml.XmlNamespaceManager(x.NameTable);
				// XPath needs a prefix for elements in a namespace, so prefix "a" is mapped to the
				// response namespace.
				xnsm.AddNamespace("a", AmazonConst.NamespaceURI);

				XmlNode xnValid = x.SelectSingleNode("/a:ItemSearchResponse/a:Items/a:Request[a:IsValid = 'True']", xnsm);
				if (xnValid == null)
				{
					using (System.IO.TextWriter w = GetLogWriter())
					{
						w.WriteLine("--------------------------------------");
						w.WriteLine("Amazon ESC Result Error");
						foreach (XmlNode xm in x.SelectNodes("/a:ItemSearchResponse/a:Items/a:Request/a:Errors/a:Error/a:Message/text()", xnsm))
						{
							w.WriteLine(x.OuterXml);
						}
						w.WriteLine("--------------------------------------");
					}
					inform(Properties.Resources.String_Message_ErrorHasOccurred);
					return;
				}

				XmlNodeList xL = x.SelectNodes("/a:ItemSearchResponse/a:Items/a:Item/a:DetailPageURL/text()", xnsm);

				if (xL.Count < 1)
				{
					inform(Properties.Resources.String_Propertye_NotAvailable);
					return;
				}

				string s = string.Format(xL[0].Value);

				Uri detailUri;
				// Only absolute http or https URLs are passed on, so `Process.Start` is never
				// given a local path or some other scheme taken from the response.
				if (!Uri.TryCreate(s, UriKind.Absolute, out detailUri) ||
					(detailUri.Scheme != Uri.UriSchemeHttp && detailUri.Scheme != Uri.UriSchemeHttps))
				{
					inform(Properties.Resources.String_Propertye_NotAvailable);
					return;
				}

				ProcessStartInfo s2 = new ProcessStartInfo() { FileName = detailUri.AbsoluteUri };
				System.Diagnostics.Process.Start(s2);
			}
			catch (Exception ex)
			{
				WriteExceptionLog("Exception on Amazon ECS.", ex);
				inform(Properties.Resources.String_Message_ErrorHasOccurred);
			}
		}


		/// <summary>
		/// Opens a Wikipedia search for the first selected row's artist, using the current
		/// culture's two-letter language code, such as "en". `HttpUtility.UrlEncode` turns "A B"
		/// into "A+B". An empty artist does nothing.
		/// </summary>
		private void webSearchWikipediaToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			DataGridView dgv = this.fileListDataGridView;

			SubDelegate<string> inform = delegate(string message)
			{
				MessageBox.Show(this, message, Properties.Resources.String_WebSearchArtist, MessageBoxButtons.OK, MessageBoxIcon.Information);
			};

			if (dgv.SelectedRows.Count <= 0)
			{
				return;
			}
			DataGridViewRow row = dgv.SelectedRows[0];

			string artist = (string)row.Cells["ARTIST_NAME"].Value;
			if (artist == "")
			{
				return;
			}
			string restURL = string.Format("http://www.wikipedia.org/search-redirect.php?search={0}&language={1}&go=Go", System.Web.HttpUtility.UrlEncode(artist), System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
			try
			{
				ProcessStartInfo s = new ProcessStartInfo() { FileName = restURL };
				System.Diagnostics.Process.Start(s);

			}
			catch (Exception ex)
			{
				WriteExceptionLog(ex.Message, ex);
				inform(Properties.Resources.String_Message_ErrorHasOccurred);
				return;
			}
		}

		/// <summary>
		/// Appends one block to the log: a timestamp, the caller's message, and the exception's
		/// message, type and stack. Each inner exception in the chain gets its own sub-block, and
		/// the outer stack trace is also written to `Trace`.
		/// </summary>
		private static void WriteExceptionLog(string message, Exception ex)
		{
			using (TextWriter w = GetLogWriter())
			{
				w.WriteLine("========================");
				w.WriteLine("Exception {0:yyyy/MM/dd HH:mm:ss}", DateTime.Now);
				w.WriteLine(message);
				w.WriteLine(ex.Message);
				w.WriteLine(ex.GetType().Name);
				w.WriteLine(ex.StackTrace);

				for (Exception nest = ex.InnerException; nest != null; nest = nest.InnerException)
				{
					w.WriteLine("....................");
					w.WriteLine("InnterException");
					w.WriteLine(nest.Message);
					w.WriteLine(nest.GetType().Name);
					w.WriteLine(nest.StackTrace);
				}

				w.WriteLine("========================");
			}

			Trace.WriteLine(ex.StackTrace);
		}

		/// <summary>
		/// Opens the log in the user's Personal (Documents) folder. `FileMode.Append` creates the
		/// file when it is missing and positions writes at its end, and each caller must dispose
		/// the returned writer.
		/// </summary>
		private static TextWriter GetLogWriter()
		{
			string strAP = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			string fileAP = string.Format(@"{0}\solbetor_exception_log.txt", strAP);

			return new StreamWriter(new FileStream(fileAP, FileMode.Append));
		}

		/// <summary>
		/// The designer's components are disposed only on an explicit dispose, not during
		/// finalization.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}

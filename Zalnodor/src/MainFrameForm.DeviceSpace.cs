/*
 * Gives the main form its view of the selected target device: how many bytes are or will be used
 * on it, the free-area figures kept as XML in the device's ExtendProperty, and the
 * management-folder files that hold the device's config, icon and database. GetTargetTotalSize
 * combines a live reading (drive free space, or for ICDRDevice targets the size of the project
 * folder) with the database's song sizes. When no live reading is possible it falls back to the
 * figures stored in the XML. UpdateRealTargetFreeArea writes the live figure back through
 * SetTargetExtendInfo and _dbMaster.UpdateDevice. The file-system watcher and the background
 * analysis module follow the form's activation, its cursor and the speed menu, Application_Idle
 * runs deferred UI refreshes, and the playlist helpers add filtered songs or copied playlists to a
 * target within the playlist limit.
 */
using System;
using System.Data;

namespace Zalnodor
{
	/// <summary>
	/// Summary description for MainFrameForm.
	/// </summary>
	public partial class MainFrameForm : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
	{
	/// <summary>
	/// Returns the bytes counted as used on target targetId in two stages: a used figure from a
	/// live reading or from the stored XML, then a correction by the gap between the database's
	/// song total and the stored TotalSongFileSize, padded by 10%. targetId must be a key of
	/// _dbMaster.TargetDevices, because targetDevice is dereferenced without a null check. Every
	/// subtraction is clamped, so the unsigned results do not wrap below zero.
	/// </summary>
	private ulong GetTargetTotalSize(uint targetId)
	{
	    ulong remainTargetFreeArea = 0;
	    ulong responseTargetAvaiableArea = 0;
	    ulong estimateTargetStoreSize = 0;
	    ulong totalSize = 0;
	    ulong totalTime = 0;
	    ulong usedTargetArea = 0;
	    bool isGetRealTargetFreeSpace = false;
	    int totalSongFileCount = 0;

	    // Database sum of the distinct (SONG_ID, FILE_SIZE) rows for this target, in the units of
	    // FILE_SIZE.
	    estimateTargetStoreSize = GetTotalSongFileSize(targetId,ref totalSongFileCount);
	    Zalnodor.Music.Types.ITargetDevice targetDevice;
	    _dbMaster.TargetDevices.TryGetValue(targetId,out targetDevice);
	    // Stored TotalSongFileSize from the device XML, already reduced by its one-unit offset; 0
	    // when the element or the XML is absent.
	    responseTargetAvaiableArea = GetTotalSongFileSizeInExtendProperty(targetDevice);
	    if(IsActiveTargetDevice())
	    {
	        Zalnodor.Music.Types.IManagedFilePath targetPath = targetDevice.TargetFolder;
		    string realTargetPath = _managedPathContext.GetRealPath(targetPath);
			// A null or empty real path gives no live reading; isGetRealTargetFreeSpace stays
			// false and remainTargetFreeArea is replaced by the XML figure further down.
			if(realTargetPath != null && realTargetPath != string.Empty)
		    {
		        // get target device size from device info		    
		        totalSize = (ulong)targetDevice.TargetSize * 1024 * 1024;

		        // For ICDRDevice targets the free space comes from the project folder, not the
		        // drive: capacity minus the bytes of every file under the folder, clamped at zero.
		        if(targetDevice is Zalnodor.Music.Types.ICDRDevice)
		        {
					// If the folder does not exist, isGetRealTargetFreeSpace stays false and the
					// XML fallback below is used.
					if (System.IO.Directory.Exists(realTargetPath))
				    {
				        // Create the object using the path of CDR project folder
				        // this is fixed CDR device specification
				        ulong totalFileSize = 0;
				        System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo( realTargetPath );
				        SearchDirectoryTotalFileSize(dirInfo,ref totalFileSize);
				        
				        if(totalFileSize > totalSize)
				        {
				            remainTargetFreeArea = 0;
				        }
				        else
				        {
					        remainTargetFreeArea = totalSize - totalFileSize;
					    }
					    isGetRealTargetFreeSpace = true;
				    }
		        }
		        else
		        {
		            System.IO.DriveInfo driveInfo = new System.IO.DriveInfo(realTargetPath);
				    if(driveInfo.IsReady)
				    {
				        // FreeSpace must be Sector Base size
				        remainTargetFreeArea = (ulong)((driveInfo.AvailableFreeSpace >> 20) << 20);
				        isGetRealTargetFreeSpace = true;
				    }
				}
		    }
		    else
		    {
		        remainTargetFreeArea = 0;
		    }
		    
		}

	    // Live case: used = capacity − free. Example: capacity 536,870,912 and free 436,207,616
	    // give 100,663,296.
	    if(isGetRealTargetFreeSpace)
	    {
	        if(totalSize > remainTargetFreeArea)
	        {
	            usedTargetArea = totalSize - remainTargetFreeArea;
	        }
	        else
	        {
	            usedTargetArea = 0;
	        }
	    }
	    else
	    {
	        // if unconnect target need to get free area size from extend property
	        remainTargetFreeArea = GetAvailableFreeAreaSizeInExtendProperty(targetDevice);

	        ulong targetFullFileSize = (ulong)targetDevice.TargetSize << 20;
	        usedTargetArea = (targetFullFileSize > remainTargetFreeArea) ? targetFullFileSize - remainTargetFreeArea : 0;
	    }

	    // totalTime holds a byte gap here, not a time. If the database expects more than the
	    // stored total, the gap plus 10% is added; example: 50,000,000 against 40,000,000 adds
	    // 11,000,000. The cast from the double result truncates any fraction.
	    if(estimateTargetStoreSize > responseTargetAvaiableArea)
	    {
	        totalTime = estimateTargetStoreSize - responseTargetAvaiableArea;
	        usedTargetArea += (ulong)(totalTime + (totalTime * 0.1));
	    }
	    else
	    {
	        // Otherwise the padded gap is taken off the used figure, down to zero; example: stored
	        // 40,000,000 against database 30,000,000 subtracts 11,000,000.
	        totalTime = responseTargetAvaiableArea - estimateTargetStoreSize;
	        totalTime = (ulong)(totalTime + (totalTime * 0.1));
	        if(usedTargetArea >= totalTime)
	        {
	            usedTargetArea -= totalTime;
	        }
	        else
	        {
	            usedTargetArea = 0;
	        }
	    }

		return usedTargetArea;
	}

		/// <summary>
		/// Get the total summary of all playing time and file size
		/// in current filelist datagridview
		/// </summary>
		private void GetFileListSongTotalSizeAndTotalTime(ref ulong totalSize ,ref ulong totalTime)
		{
			// Both outputs are zeroed first, so an empty grid or a null DataSource returns 0 and
			// 0.
			totalSize = 0;
			totalTime = 0;

			if(fileListDataGridView.Rows.Count>0)
			{
				// DataSource must be a DataTable or null; any other type makes this cast throw
				// InvalidCastException.
				DataTable dt = (DataTable)fileListDataGridView.DataSource;

				if(dt != null)
				{
                    object obj = 0;
					// Walks the table's Rows collection directly, so filtering that the grid
					// applies through a view is not reflected in the totals.
					foreach(DataRow row in dt.Rows)
					{
						obj = row["FILE_SIZE"];
						if(!(obj is System.DBNull))
                        {
                            // Each non-null cell must hold a boxed int; unboxing any other numeric
                            // type throws InvalidCastException. DBNull cells add nothing.
                            totalSize += (ulong)((int)obj);
                        }

						obj = row["DURATION"];
						if(!(obj is System.DBNull))
                        {
                            totalTime += (ulong)((int)obj);
                        }

					}
				}
			}
		}

		
		/// <summary>
		/// Returns the sum of FILE_SIZE over the target's songs, counting each distinct (SONG_ID,
		/// FILE_SIZE) pair once, and sets totalSongFileCount to the number of such pairs.
		/// </summary>
		private ulong GetTotalSongFileSize(uint targetId, ref int totalSongFileCount)
		{
		    ulong totalSize = 0;

            // Called with an empty playlist name and null artist and album filters; the view is
            // disposed when the block ends.
            using(DataView view = _dbMaster.CreateCustomFilteredView(targetId,string.Empty,null,null))
            {
                DataTable dt = null;
                try
                {
                    // ToTable(true, ...) keeps distinct rows over the two columns, so a song that
                    // appears several times in the view is counted once as long as its size is the
                    // same in each row.
                    dt = view.ToTable(true, new string[] { "SONG_ID", "FILE_SIZE" });
                    totalSongFileCount = dt.Rows.Count;
                    // Compute gives DBNull when nothing is summed, and otherwise a boxed value
                    // whose type depends on the column type; the ladder below converts each
                    // possible type.
                    object comObj = dt.Compute("SUM(FILE_SIZE)", "");

                    if (comObj is System.DBNull)
                    {
                        // Returning here still runs the finally block and disposes the view;
                        // totalSongFileCount is already set, to 0 when the table has no rows.
                        return 0;
                    }
                    if (comObj is System.Int32)
                    {
                        totalSize = (ulong)((Int32)comObj);
                    }
                    else if (comObj is System.UInt32)
                    {
                        totalSize = (UInt32)comObj;
                    }
                    else if (comObj is System.Int64)
                    {
                        totalSize = (ulong)((Int64)comObj);
                    }
                    else if (comObj is System.UInt64)
                    {
                        totalSize = (UInt64)comObj;
                    }
                    else if (comObj is System.Single)
                    {
                        // Floating-point and decimal sums are truncated toward zero by these
                        // casts.
                        totalSize = (ulong)((Single)comObj);
                    }
                    else if (comObj is System.Double)
                    {
                        totalSize = (ulong)((Double)comObj);
                    }
                    else if (comObj is System.Decimal)
                    {
                        totalSize = (ulong)((Decimal)comObj);
                    }
                    else
                    {
                        totalSize = (ulong)comObj;
                    }
                }
                finally
                {
                    dt.Dispose();
                    dt = null;
                }
            }

		    return totalSize;
		}
		

		/// <summary>
		/// Rebuilds the management and music folders under basePath for deviceSetup. The old files
		/// are removed through DeleteTargetDeviceConfigSetting, then the icon, the SOAP-serialized
		/// config and a new database file are written. Returns false, after a message box, if the
		/// deletion or any write fails.
		/// </summary>
		public bool WriteTargetDeviceConfigSetting(
		    string basePath,
		    Zalnodor.Music.Types.ITargetDevice deviceSetup)
		{
			string managementFolder = System.IO.Path.Combine(basePath, Zalnodor.Common.TargetDeviceSettingDefines.ManagementFolderName);
			string dataBaseFilePath = System.IO.Path.Combine(managementFolder, Zalnodor.Common.TargetDeviceSettingDefines.MusicLibDataBaseFileName);

			string configSettingFilePath = System.IO.Path.Combine(managementFolder, Zalnodor.Common.TargetDeviceSettingDefines.ConfigSettingFileName);
					
			string iconFilePath = System.IO.Path.Combine(managementFolder, Zalnodor.Common.TargetDeviceSettingDefines.IconFileName);

			string musicFolder = System.IO.Path.Combine(basePath, Zalnodor.Common.TargetDeviceSettingDefines.MusicFolderName);

			// Deletion comes first and is not undone: if a later step throws, the old files stay
			// removed and only the files written before the failure exist.
			if(DeleteTargetDeviceConfigSetting(basePath) == false)
			{
			    return false;
			}

			try
			{
			    if(!System.IO.Directory.Exists(managementFolder))
				{
					System.IO.Directory.CreateDirectory(managementFolder);
				}

				// Write icon file
				if(deviceSetup.Icon != null)
				{
					// The icon is saved as PNG; with no Icon there is no icon file afterwards,
					// since the delete step removed the old one.
					deviceSetup.Icon.CreateBitmap().Save(iconFilePath, System.Drawing.Imaging.ImageFormat.Png);
				}

				// Write config setting
				System.Runtime.Serialization.IFormatter serializer = new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();
				using(System.IO.Stream fileStream = System.IO.File.Create(configSettingFilePath))
				{
					// SoapFormatter needs deviceSetup's runtime type, and every type it reaches,
					// to be marked serializable; otherwise Serialize throws
					// SerializationException, which the catch turns into a message and false.
					serializer.Serialize(fileStream, deviceSetup);
				}

				// Write database file
				if(!System.IO.Directory.Exists(musicFolder))
				{
					System.IO.Directory.CreateDirectory(musicFolder);
				}

                // The database file goes into the management folder under
                // MusicLibDataBaseFileName, one of the names the delete step removes.
                _dbMaster.CreateDatabase(dataBaseFilePath);
			}
			catch(System.Exception exception)
			{
				System.Windows.Forms.MessageBox.Show(exception.Message, ProductName,
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);

				return false;
			}

			return true;
		}
        
        
		/// <summary>
		/// Removes the known management files under basePath, then the management and music folders
		/// if they are empty. Returns true when there is no management folder, and false after a
		/// message box if any file operation throws; files deleted before the failure stay deleted.
		/// </summary>
		private bool DeleteTargetDeviceConfigSetting(string basePath)
		{
		    bool result = true;
		    string managementFolder = System.IO.Path.Combine(basePath, Zalnodor.Common.TargetDeviceSettingDefines.ManagementFolderName);
			string mediaLibraryDataBaseFilePath = System.IO.Path.Combine(managementFolder, Zalnodor.Common.TargetDeviceSettingDefines.SQLiteDataBaseFileName);

			string configSettingFilePath = System.IO.Path.Combine(managementFolder, Zalnodor.Common.TargetDeviceSettingDefines.ConfigSettingFileName);
					
			string iconFilePath = System.IO.Path.Combine(managementFolder, Zalnodor.Common.TargetDeviceSettingDefines.IconFileName);
			string DAPDataBaseFilePath = System.IO.Path.Combine(managementFolder, Zalnodor.Common.TargetDeviceSettingDefines.DAPDataBaseFileName);
			string musicLibraryDataBaseFilePath = System.IO.Path.Combine(managementFolder, Zalnodor.Common.TargetDeviceSettingDefines.MusicLibDataBaseFileName);

			string musicFolder = System.IO.Path.Combine(basePath, Zalnodor.Common.TargetDeviceSettingDefines.MusicFolderName);

			if(!System.IO.Directory.Exists(managementFolder))
			    return true;

			if(System.IO.Directory.Exists(managementFolder))
			{
			    try
			    {
			        // Delete Icon File
			        if(System.IO.File.Exists(iconFilePath))
			        {
			            // File.Delete throws UnauthorizedAccessException on a read-only file, so
			            // each delete is preceded by clearing that attribute.
			            ResetReadOnly(iconFilePath);
					    System.IO.File.Delete(iconFilePath);
					}

					// Delete ConfigSetting FIle
			        if(System.IO.File.Exists(configSettingFilePath))
			        {
			            ResetReadOnly(configSettingFilePath);
					    System.IO.File.Delete(configSettingFilePath);
					}

					// Delete DataBase file
				    if(System.IO.File.Exists(mediaLibraryDataBaseFilePath))
				    {
				        ResetReadOnly(mediaLibraryDataBaseFilePath);
					    System.IO.File.Delete(mediaLibraryDataBaseFilePath);
					}
					if(System.IO.File.Exists(musicLibraryDataBaseFilePath))
				    {
				        ResetReadOnly(musicLibraryDataBaseFilePath);
					    System.IO.File.Delete(musicLibraryDataBaseFilePath);
					}
					
					// Delete DAP DataBase file
				    if(System.IO.File.Exists(DAPDataBaseFilePath))
				    {
				        ResetReadOnly(DAPDataBaseFilePath);
					    System.IO.File.Delete(DAPDataBaseFilePath);
					}

					// Delete Files in managementFolder
				    string[] files = System.IO.Directory.GetFiles(managementFolder,"*" + Zalnodor.Common.TargetDeviceSettingDefines.KadFileExtension);
			        foreach(string file in files)
			        {
			            ResetReadOnly(file);
			            System.IO.File.Delete(file);
			        }
					// Each CROSSFADE_*.wma file is removed together with the file of the same base
					// name and extension xtl, e.g. CROSSFADE_1.wma and CROSSFADE_1.xtl.
					files = System.IO.Directory.GetFiles(managementFolder,"CROSSFADE_*.wma");
					foreach(string file in files)
					{
						if(System.IO.File.Exists(file))
						{
				            ResetReadOnly(file);
				            System.IO.File.Delete(file);
						}
						if(System.IO.File.Exists(System.IO.Path.ChangeExtension(file, "xtl")))
						{
				            ResetReadOnly(System.IO.Path.ChangeExtension(file, "xtl"));
				            System.IO.File.Delete(System.IO.Path.ChangeExtension(file, "xtl"));
						}
					}
			        // Delete ManagementFolder
			        if(System.IO.Directory.Exists(managementFolder)
					&& System.IO.Directory.GetFiles(managementFolder).Length < 1
					&& System.IO.Directory.GetDirectories(managementFolder).Length < 1
					)
			        {
			            ResetReadOnly(managementFolder);
					    System.IO.Directory.Delete(managementFolder);
					}

					// The music folder is removed only when empty, so files inside it are never
					// deleted by this method.
					if(System.IO.Directory.Exists(musicFolder))
					{
						System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(musicFolder);
						if(di != null)
						{
							System.IO.FileInfo[] falist;
							System.IO.DirectoryInfo[] dilist;
							falist = di.GetFiles();
							dilist = di.GetDirectories();
							if(falist.Length.Equals(0) && dilist.Length.Equals(0))
							{
								ResetReadOnly(musicFolder);
								System.IO.Directory.Delete(musicFolder);
							}
						}
					}
				}
			    catch(System.Exception exception)
			    {
			        System.Windows.Forms.MessageBox.Show(exception.Message, ProductName,
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Hand);
			        result = false;
			    }
		    }

		    return result;
		}

		/// <summary>
		/// Clears the ReadOnly attribute of a file or folder and keeps its other attributes. The
		/// XOR runs only when the bit is set, so it always clears the bit rather than toggling it.
		/// GetAttributes throws for a missing path, which is why callers test existence first.
		/// </summary>
		private static void ResetReadOnly(string path)
		{
		    System.IO.FileAttributes attr = System.IO.File.GetAttributes(path);
			if((attr & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
			{
				attr ^= System.IO.FileAttributes.ReadOnly;
				System.IO.File.SetAttributes(path, attr);
			}
		}

		/// <summary>
		/// Reads the icon from the management folder under driveLetter, used here as a base path.
		/// Returns null when the file is absent, or when it cannot be read, showing a message box
		/// in that case.
		/// </summary>
		private System.Drawing.Image LoadTargetDeviceIcon(string driveLetter)
		{
		    string managementFolder = System.IO.Path.Combine(driveLetter, Zalnodor.Common.TargetDeviceSettingDefines.ManagementFolderName);
		    
		    string iconFilePath = System.IO.Path.Combine(managementFolder, Zalnodor.Common.TargetDeviceSettingDefines.IconFileName);
		    
		    System.Drawing.Image icon = null;

			if(System.IO.File.Exists(iconFilePath))
			{
			    try
			    {
			        using(System.IO.Stream stream = new System.IO.FileStream(
			            iconFilePath,
			            System.IO.FileMode.Open,
			            System.IO.FileAccess.Read))
			        {
			            using(System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
			            {
			                // Image.FromStream needs its stream for the image's whole life, so the
			                // pixels are copied into a new Bitmap before the stream and file are
			                // closed; the returned image does not depend on the file.
			                icon = new System.Drawing.Bitmap(image);
			            }
			        }
			    }
			    catch(System.Exception exception)
			    {
					System.Windows.Forms.MessageBox.Show(exception.Message, ProductName,
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Hand);
			    }
			}

			return icon;
		}

	    /// <summary>
	    /// Cancels the tooltip when its control should not show one: the target selector through
	    /// EnableToolTip, the time bar through IsToolTipValid, and any other control when it is
	    /// disabled. The selector and the time bar skip the Enabled test, so they can show tips
	    /// while disabled.
	    /// </summary>
	    private void toolTipMainFrame_Popup(object sender, System.Windows.Forms.PopupEventArgs e)
	    {
	        if(e.AssociatedControl != null)
	        {
	            if(ixdavoTargetSelector.Equals(e.AssociatedControl))
	            {
                    if(ixdavoTargetSelector.EnableToolTip().Equals(false))
                    {
                        e.Cancel = true;
                        return;
                    }
	            }
	            else if(playerPanel_TimeBar.Equals(e.AssociatedControl))
				{
					if(playerPanel_TimeBar.IsToolTipValid == false)
					{
						e.Cancel = true;
						return;
					}
				}
	            else
	            {
	                if(!e.AssociatedControl.Enabled)
                    {
                        e.Cancel = true;
                        return;
                    }
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Activation clears the analysis loop-wait flag, refreshes the free-space display and
	    /// restarts the watcher. MainFrameForm_Deactivate sets the flag and stops the watcher, so
	    /// the watcher is stopped while another window is active.
	    /// </summary>
	    private void MainFrameForm_Activated(object sender, System.EventArgs e)
	    {
	        if(_backgroundAnalyzeModule != null)
	        {
	            _backgroundAnalyzeModule.SetLoopWait(false);
	        }
	        UpdateTargetFreeSpace();
	        UpdateTargetFileSystemWatcher();
	    }
	    
	    private void MainFrameForm_Deactivate(object sender, System.EventArgs e)
	    {
	        if(_backgroundAnalyzeModule != null)
	        {
	            _backgroundAnalyzeModule.SetLoopWait(true);
	        }
	        StopTargetFileSystemWatcher();
	    }

	    /// <summary>
	    /// Setting the cursor to WaitCursor suspends the analysis module, and any other cursor
	    /// resumes it. Code that shows the wait cursor around long database work, as
	    /// AddKewordToTarget does, therefore pauses analysis for that time. Resume runs on every
	    /// non-wait assignment, even when nothing was suspended.
	    /// </summary>
	    public override System.Windows.Forms.Cursor Cursor
	    {
	        get { return base.Cursor; }
	        set
	        {
	            if(_backgroundAnalyzeModule != null)
	            {
	                if(value == System.Windows.Forms.Cursors.WaitCursor)
	                {
	                    _backgroundAnalyzeModule.Suspend();
	                }
	                else
	                {
	                    _backgroundAnalyzeModule.Resume();
	                }
	            }
	            base.Cursor = value;
	        }
	    }

	    /// <summary>
	    /// Creates the background analysis module with the speed kept in the user settings. It is
	    /// started at Shown and stopped at FormClosing.
	    /// </summary>
	    private void InitializeBackgroundAnalizeModule()
	    {
	        // The saved speed is assigned before the event handlers are attached. No Start call is
	        // made here.
	        _backgroundAnalyzeModule = new Zalnodor.Music.COM.BackgroundAnalyze(this, _dbMaster);
	        _backgroundAnalyzeModule.AnalysisSetting = _userSettingAccesser.LoadBackgroundAnalysisSetting();
	        _backgroundAnalyzeModule.OnAnalyzeStartNotify += new Zalnodor.Music.COM.BackgroundAnalyze.AnalyzeStartNotifyEventHandler(this.BackgroundAnalyze_OnAnalyzeStartNotify);
	        _backgroundAnalyzeModule.OnStatusNotify += new Zalnodor.Music.COM.BackgroundAnalyze.StatusNotifyEventHandler(this.BackgroundAnalyze_OnStatusNotify);
	        _backgroundAnalyzeModule.OnAnalizeFinishedFilesNotify += new Zalnodor.Music.COM.BackgroundAnalyze.AnalizFinishedFileNotifyEventhandler(this.BackgroundAnalyze_OnAnalizeFinishedFilesNotify);
	        _backgroundAnalyzeModule.OnAnalyzeCompleted += new Zalnodor.Music.COM.BackgroundAnalyze.AnalyzeCompletedEventHandler(this.BackgroundAnalyze_OnAnalyzeCompleted);
	        ResetAnalysisProgress();
	    }

	    /// <summary>
	    /// Each speed item carries its BackgroundAnalysisSettings value in Tag.
	    /// </summary>
	    private void InitializeBacjgroundAnalysisContextMenu()
	    {
	        contextMenuBackAnalysis_Highest.Tag = Zalnodor.Music.COM.BackgroundAnalysisSettings.Highest;
	        contextMenuBackAnalysis_Normal.Tag = Zalnodor.Music.COM.BackgroundAnalysisSettings.Normal;
	        contextMenuBackAnalysis_Stop.Tag = Zalnodor.Music.COM.BackgroundAnalysisSettings.Stop;
	        // Reads the module, so this method must run after InitializeBackgroundAnalizeModule;
	        // the button is checked while the module is not stopped.
	        buttonBackAnalysisSetting.Checked = !_backgroundAnalyzeModule.IsStopped;
	    }

	    /// <summary>
	    /// This wrapper and BackgroundAnalyzeResume do nothing while _backgroundAnalyzeModule is
	    /// null, e.g. before InitializeBackgroundAnalizeModule has run.
	    /// </summary>
	    private void BackgroundAnalyzeSuspend()
	    {
	        if(_backgroundAnalyzeModule != null)
	        {
	            _backgroundAnalyzeModule.Suspend();
	        }
	    }

	    private void BackgroundAnalyzeResume()
	    {
	        if(_backgroundAnalyzeModule != null)
	        {
	            _backgroundAnalyzeModule.Resume();
	        }
	    }

	    /// <summary>
	    /// Stops the threads the window started; called by Program after the message loop ends.
	    /// </summary>
	    public void StopWorkerThreads()
	    {
	        if(_backgroundAnalyzeModule != null)
	        {
	            _backgroundAnalyzeModule.Stop();
	        }
	    }

	    private void ButtonBackAnalysisSetting_Click_EventHandler(object sender, System.EventArgs e)
	    {
	        // Opens the menu at the button's bottom-left corner, the point (0, Height) in the
	        // button's coordinates.
	        contextMenuBackAnalysis.Show(buttonBackAnalysisSetting, new System.Drawing.Point(0, buttonBackAnalysisSetting.Height));
	    }

	    /// <summary>
	    /// Checks the item whose Tag equals the module's current setting and unchecks the rest.
	    /// Tags are set in InitializeBacjgroundAnalysisContextMenu and must be boxed ints, or the
	    /// unboxing throws. Items that are not menu items, or have no Tag, are skipped.
	    /// </summary>
	    private void ContextMenuBackAnalysis_Opening_EventHandler(object sender, System.ComponentModel.CancelEventArgs e)
	    {
	        int setting = _backgroundAnalyzeModule.AnalysisSetting;
	        foreach(System.Windows.Forms.ToolStripItem item in contextMenuBackAnalysis.Items)
	        {
	            System.Windows.Forms.ToolStripMenuItem menuItem = item as System.Windows.Forms.ToolStripMenuItem;
	            if(menuItem != null && menuItem.Tag != null)
	            {
	                menuItem.Checked = ((int)menuItem.Tag == setting);
	            }
	        }
	    }

	    /// <summary>
	    /// Applies the chosen speed at once and keeps it for the next start.
	    /// </summary>
	    private void ContextMenuBackAnalysis_Click_EventHandler(object sender, System.EventArgs e)
	    {
	        // The chosen value is applied to the module and saved, and Start is called for every
	        // value except Stop. The button's check then follows IsStopped. Choosing Stop changes
	        // AnalysisSetting only; no Stop call is made here.
	        System.Windows.Forms.ToolStripItem item = sender as System.Windows.Forms.ToolStripItem;
	        if(item == null || item.Tag == null)
	        {
	            return;
	        }
	        int setting = (int)item.Tag;
	        _backgroundAnalyzeModule.AnalysisSetting = setting;
	        _userSettingAccesser.SaveBackgroundAnalysisSetting(setting);
	        if(setting != Zalnodor.Music.COM.BackgroundAnalysisSettings.Stop)
	        {
	            _backgroundAnalyzeModule.Start();
	        }
	        buttonBackAnalysisSetting.Checked = !_backgroundAnalyzeModule.IsStopped;
	    }

	    private void BackgroundAnalyze_OnAnalyzeStartNotify(object sender, Zalnodor.Music.COM.AnalyzeStartNotifyEventArgs e)
	    {
	        // Keeps the id of the song being analysed and shows its file name and the progress
	        // counts.
	        analyzingSongID = e.SongID;
	        labelAnalysisFileName.Text = e.FileName;
	        SetAnalysisProgress(e.ProgressNow, e.ProgressMax);
	    }

	    private void BackgroundAnalyze_OnStatusNotify(object sender, Zalnodor.Music.COM.StatusNotifyEventArgs e)
	    {
	        // Forwards the per-song percentage to the grid for that song.
	        fileListDataGridView.SetAnalyzingStatus(e.SongId, e.Percentage);
	    }

	    /// <summary>
	    /// The module has written the song's impression point and climax; the song list and the
	    /// player panel show them from the database.
	    /// </summary>
	    private void BackgroundAnalyze_OnAnalizeFinishedFilesNotify(object sender, Zalnodor.Music.COM.AnalizFinishedFileNotifyEventArgs e)
	    {
	        // Clears the current song id, updates the counts, gives the song the fixed grid status
	        // 101 and repaints the grid.
	        analyzingSongID = "";
	        SetAnalysisProgress(e.ProgressNow, e.ProgressMax);
	        fileListDataGridView.SetAnalyzingStatus(e.SongId, 101);
	        fileListDataGridView.Invalidate();
	        // The player panel is refreshed only when it is ready and shows this song, matched by
	        // song id or by master song id.
	        if(PlayerPanelInfo.IsReady && (PlayerPanelInfo.SongID == e.SongId || PlayerPanelInfo.MasterSongID == e.masterSongID))
	        {
	            UpdatePlayerPanelInfoByPropertySetting();
	            UpdateChartMap();
	        }
	        // The auto playlist dialog is kept between opens, so a library song analysed meanwhile is put on its map.
	        if(e.Result == Zalnodor.Music.COM.BackAnalyisResult.Successed && e.targetID == 0 && _autoPlaylistForm != null)
	        {
	            _autoPlaylistForm.AddImpressionPointForBackgroundAnalyzing(e.SongId, e.SongName, e.ImpressionValueX, e.ImpressionValueY);
	        }
	    }

	    private void BackgroundAnalyze_OnAnalyzeCompleted(object sender, System.EventArgs e)
	    {
	        // On completion the label, the song id and the bar's value and text are cleared, and
	        // the grid is repainted; the bar maximum is left as it was.
	        ResetAnalysisProgress();
	        fileListDataGridView.Invalidate();
	    }

	    /// <summary>
	    /// Example: now 3 and max 10 show "3 / 10" on the bar. The maximum is assigned before the
	    /// value.
	    /// </summary>
	    private void SetAnalysisProgress(int now, int max)
	    {
	        analysisProgressBar.ProgressMaximumValue = max;
	        analysisProgressBar.ProgressValue = now;
	        analysisProgressBar.DisplayText = string.Format("{0} / {1}", now, max);
	    }

	    private void ResetAnalysisProgress()
	    {
	        analyzingSongID = "";
	        labelAnalysisFileName.Text = "";
	        analysisProgressBar.ProgressValue = 0;
	        analysisProgressBar.DisplayText = "";
	    }
	    
	    /// <summary>
	    /// Reads ModelType from the device XML. A device with no ExtendProperty, or one that cannot
	    /// be read, has an empty ModelType and gets false.
	    /// </summary>
	    private static bool IsConditionalSettingAvailableModel(Zalnodor.Music.Types.ITargetDevice target)
	    {
			return IsConditionalSettingAvailableModel(GetTargetExtendInfo(target).ModelType);
		}

	    /// <summary>
	    /// True only for the four listed strings, compared exactly and case-sensitively; null or
	    /// any other text gives false.
	    /// </summary>
	    private static bool IsConditionalSettingAvailableModel(string modelType)
	    {
	        return (
				    modelType == "07.5" 
				    || modelType == "08"
				    || modelType == "08TOS" 
				    || modelType == "09MAR"
				    ) ? true : false;
	    }


	    /// <summary>
	    /// Deserializes ExtendProperty into a TargetExtendInfo. On an empty property or any parse
	    /// failure the exceptions are swallowed, and the fresh object with empty ModelName and
	    /// ModelType is returned instead. target must not be null.
	    /// </summary>
	    private static Zalnodor.Music.Types.TargetExtendInfo GetTargetExtendInfo(Zalnodor.Music.Types.ITargetDevice target)
	    {
	        Zalnodor.Music.Types.TargetExtendInfo info = new Zalnodor.Music.Types.TargetExtendInfo();
	        info.ModelName = "";
	        info.ModelType = "";
	        
	        if(target.ExtendProperty != null && target.ExtendProperty != "")
	        {
	            try
	            {
                    using (System.IO.StringReader sr = new System.IO.StringReader(target.ExtendProperty))
                    {
                        try
                        {
                            System.Xml.Serialization.XmlSerializer serializer = new
                                System.Xml.Serialization.XmlSerializer(info.GetType());
                            info = (Zalnodor.Music.Types.TargetExtendInfo)serializer.Deserialize(sr);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
                catch
                {
                }
	        }
	        return info;
	    }

	    /// <summary>
	    /// Serializes ext to XML text and stores it in target.ExtendProperty. It does not save the
	    /// device, so callers such as UpdateRealTargetFreeArea call _dbMaster.UpdateDevice
	    /// afterwards.
	    /// </summary>
	    internal static void SetTargetExtendInfo(Zalnodor.Music.Types.ITargetDevice target , Zalnodor.Music.Types.TargetExtendInfo ext)
	    {
	        using(System.IO.StringWriter sw = new System.IO.StringWriter())
	        {
	            System.Xml.Serialization.XmlSerializer serializer = new 
	                System.Xml.Serialization.XmlSerializer(ext.GetType());
	            serializer.Serialize(sw,ext);
	            sw.Flush();
	            target.ExtendProperty = sw.ToString();
	        }
	    }
	    
	    /// <summary>
	    /// Reads the first TotalSongFileSize element anywhere under the root of the device XML and
	    /// subtracts one from a positive value, so a stored 1,000,001 reads as 1,000,000 and 0
	    /// stays 0. Malformed XML or non-numeric text throws XmlException or FormatException, which
	    /// this method does not catch.
	    /// </summary>
	    private static ulong GetTotalSongFileSizeInExtendProperty(Zalnodor.Music.Types.ITargetDevice target)
	    {
	        ulong ret = 0;
	        if(target.ExtendProperty != null && 
	            target.ExtendProperty != string.Empty)
	        {
	            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				xmlDoc.LoadXml(target.ExtendProperty);
				System.Xml.XmlElement root = xmlDoc.DocumentElement;

				System.Xml.XmlNodeList nodelist = root.GetElementsByTagName("TotalSongFileSize");
				if(nodelist.Count > 0)
				{
			        string value = nodelist[0].InnerText;
				    ret = System.Convert.ToUInt64(value);
				    if(ret > 0)
				    {
				        ret--;
				    }
				}
	        }
	        return ret;
	    }

	    /// <summary>
	    /// Same parsing for TotalSongCount, read as an int, with the same one-unit offset and the
	    /// same exceptions.
	    /// </summary>
	    private static int GetTotalSongFileCountInExtendProperty(Zalnodor.Music.Types.ITargetDevice target)
	    {
	        int ret = 0;
	        if(target.ExtendProperty != null && 
	            target.ExtendProperty != string.Empty)
	        {
	            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				xmlDoc.LoadXml(target.ExtendProperty);
				System.Xml.XmlElement root = xmlDoc.DocumentElement;

				System.Xml.XmlNodeList nodelist = root.GetElementsByTagName("TotalSongCount");
				if(nodelist.Count > 0)
				{
			        string value = nodelist[0].InnerText;
				    ret = System.Convert.ToInt32(value);
				    if(ret > 0)
				    {
				        ret--;
				    }
				}
	        }
	        return ret;
	    }
	    /// <summary>
	    /// Starts from the full capacity, TargetSize MiB in bytes, and replaces it with
	    /// AvailableAreaSize minus one when that element exists. UpdateRealTargetFreeArea stores
	    /// freeArea + 1, so a free area of 4,194,304 is written as 4,194,305 and read back here as
	    /// 4,194,304.
	    /// </summary>
	    private static ulong GetAvailableFreeAreaSizeInExtendProperty(Zalnodor.Music.Types.ITargetDevice target)
	    {
	        ulong ret = target.TargetSize;
	        ret <<= 20;
	        
	        if(target.ExtendProperty != null && 
	            target.ExtendProperty != string.Empty)
	        {
	            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				xmlDoc.LoadXml(target.ExtendProperty);
				System.Xml.XmlElement root = xmlDoc.DocumentElement;

				System.Xml.XmlNodeList nodelist = root.GetElementsByTagName("AvailableAreaSize");
				if(nodelist.Count > 0)
				{
			        string value = nodelist[0].InnerText;
				    ret = System.Convert.ToUInt64(value);
				    if(ret > 0)
				    {
				        ret--;
				    }
				}
	        }
	        return ret;
	    }

		private void UpdateIsAllArtistAlbumSelected()
		{
			// When select the 'All Artist' and 'All Albums' in Library, Dodisplay all file
			if (artistListBox.SelectedIndices.Contains(0) && albumListBox.SelectedIndices.Contains(0))
			{
				// True only when the first entry of both lists is among the selected ones, even if
				// other entries are selected too.
				fileListDataGridView.IsSelectedAllAtristAndAlbbum = true;
			}
			else
			{
				fileListDataGridView.IsSelectedAllAtristAndAlbbum = false;
			}
		}

		/// <summary>
		/// Attaches the free-area handler, then, when any target exists, starts the watcher on the
		/// current target's real path and records its free area. Each call adds the handler again,
		/// so a second call would run it twice per event.
		/// </summary>
		private void InitializeFileSystemWatcher()
		{
			_targetFileSystemWatcher.FreeAreaChanged += this.TargetFileSystemWatcher_FreeAreaChanged;

			if(_dbMaster.TargetDevices.Count > 0)
			{
				Zalnodor.Music.Types.ITargetDevice target = _dbMaster.TargetDevices[_dbMaster.TargetDevice];
				Zalnodor.Music.Types.IManagedFilePath targetPath = target.TargetFolder;
				string realTargetPath = _managedPathContext.GetRealPath(targetPath);
				this._targetFileSystemWatcher.StartWatcher(realTargetPath);
				UpdateRealTargetFreeArea();
			}
		}

		/// <summary>
		/// A change reported by the watcher refreshes the displayed free space and writes the new
		/// free figure into the device XML and the database.
		/// </summary>
		private void TargetFileSystemWatcher_FreeAreaChanged(object sneder, System.EventArgs e)
		{
			UpdateTargetFreeSpace();
			UpdateRealTargetFreeArea();
		}
		
		/// <summary>
		/// Does nothing while IsSynchronousProcessing is true. With no target devices the watcher
		/// is started with a null path.
		/// </summary>
		private void UpdateTargetFileSystemWatcher()
		{
			if(IsSynchronousProcessing)
			{
				return;
			}

			string realTargetPath = null;

			if(_dbMaster.TargetDevices.Count > 0)
			{
				uint targetID = _dbMaster.TargetDevice;
				Zalnodor.Music.Types.ITargetDevice target = _dbMaster.TargetDevices[targetID];
				Zalnodor.Music.Types.IManagedFilePath targetPath = target.TargetFolder;
				realTargetPath = _managedPathContext.GetRealPath(targetPath);
				this.UpdateRealTargetFreeArea();
			}

			StartTargetFileSystemWatcher(realTargetPath);
		}

		private void StartTargetFileSystemWatcher(string path)
		{
			this._targetFileSystemWatcher.StartWatcher(path);
		}

		private void StopTargetFileSystemWatcher()
		{
			this._targetFileSystemWatcher.StopWatcher();
		}
		

		/// <summary>
		/// Adds the length in bytes of every file under dir, recursing through all subfolders, to
		/// totalSize; the result is always true. Exceptions from GetFiles or GetDirectories, such
		/// as denied access, are not caught here.
		/// </summary>
		private bool SearchDirectoryTotalFileSize(System.IO.DirectoryInfo dir, ref ulong totalSize)
		{
			bool isProcessing = true;

			// Search operation only file in the current directory.
			System.IO.FileInfo[] files = dir.GetFiles();
			foreach(System.IO.FileInfo currentFile in files)
			{
				string filename = System.IO.Path.Combine(dir.FullName,currentFile.Name);
				
				System.IO.FileInfo file = new System.IO.FileInfo(filename);

				totalSize += (ulong)file.Length;
			}

			// Recursive call for each subdirectory.
			System.IO.DirectoryInfo[] subDirectories = dir.GetDirectories();
			foreach(System.IO.DirectoryInfo subDir in subDirectories)
			{
				SearchDirectoryTotalFileSize(subDir, ref totalSize);
			}
			return isProcessing;
		}

		/// <summary>
		/// Returns the live free bytes of the device. For ICDRDevice targets it is capacity minus
		/// the project folder's files, clamped at zero; otherwise it is the drive's
		/// AvailableFreeSpace, not rounded to MiB as in GetTargetTotalSize. Returns 0 when the path
		/// is null, the folder is missing or the drive is not ready.
		/// </summary>
		private ulong GetRealTargetFreeArea(Zalnodor.Music.Types.ITargetDevice targetDevice)
		{
			if(targetDevice == null)
			{
				throw new ArgumentNullException("targetDevice");
			}

			ulong freeArea = 0;
			ulong totalEstimateArea = targetDevice.TargetSize;
			totalEstimateArea <<= 20;

			Zalnodor.Music.Types.IManagedFilePath targetPath = targetDevice.TargetFolder;
			string realTargetPath = _managedPathContext.GetRealPath(targetPath);

			if(realTargetPath != null)
			{
				if(targetDevice is Zalnodor.Music.Types.ICDRDevice)
				{
					if(System.IO.Directory.Exists(realTargetPath))
					{
						ulong totalFileSize = 0;

						// Create the object using the path of CDR project folder
						// this is fixed CDR device specification
						System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo( realTargetPath );
						SearchDirectoryTotalFileSize(dirInfo,ref totalFileSize);

						if(totalEstimateArea > totalFileSize)
						{
							freeArea = totalEstimateArea - totalFileSize;
						}
						else
						{
							freeArea = 0;
						}
					}
				}
				else
				{
					System.IO.DriveInfo driveInfo = new System.IO.DriveInfo(realTargetPath);
					if((driveInfo != null) && driveInfo.IsReady)
					{
						freeArea = (ulong)(driveInfo.AvailableFreeSpace);
					}
				}
			}
			return freeArea;
		}
		
		/// <summary>
		/// Measures the current target's free area, stores it plus one as AvailableAreaSize in the
		/// device XML, then saves the device through _dbMaster.UpdateDevice. Skipped when there are
		/// no targets or the real path is null or empty.
		/// </summary>
		private void UpdateRealTargetFreeArea()
		{
			if(_dbMaster.TargetDevices.Count > 0)
			{
				uint targetID = _dbMaster.TargetDevice;
				Zalnodor.Music.Types.ITargetDevice target = _dbMaster.TargetDevices[targetID];
				Zalnodor.Music.Types.IManagedFilePath targetPath = target.TargetFolder;
				string realTargetPath = _managedPathContext.GetRealPath(targetPath);

				if(realTargetPath != null && realTargetPath != string.Empty)
				{
					ulong freeArea = GetRealTargetFreeArea(target);
					Zalnodor.Music.Types.TargetExtendInfo extend = GetTargetExtendInfo(target);

					// Nothing is written when the XML's ModelName is null.
					if(extend.ModelName != null && freeArea != extend.AvailableAreaSize)
					{
						extend.AvailableAreaSize = freeArea + 1;
						SetTargetExtendInfo(target,extend);
						_dbMaster.UpdateDevice(target);
					}
				}
			}
		}
		
		/// <summary>
		/// The three playlist menu items are enabled only while at least one target device exists.
		/// The two toolbar buttons copy the state of their menu items, so the menu must be set
		/// first.
		/// </summary>
		private void UpdateCreatePlaylistMenuEnabled()
		{
			if(_dbMaster.TargetDevices.Count > 0)
			{
				this.mainMenu_FileMenu_NewPlaylist.Enabled = true;
				this.mainMenu_FileMenu_AutoPlaylist.Enabled = true;
				this.mainMenu_FileMenu_ImportPlaylist.Enabled = true;
			}
			else
			{
				this.mainMenu_FileMenu_NewPlaylist.Enabled = false;
				this.mainMenu_FileMenu_AutoPlaylist.Enabled = false;
				this.mainMenu_FileMenu_ImportPlaylist.Enabled = false;
			}

			this.toolBar_NewPlaylist.Enabled = this.mainMenu_FileMenu_NewPlaylist.Enabled;
			this.toolBar_AutoPlaylist.Enabled = this.mainMenu_FileMenu_AutoPlaylist.Enabled;
		}

		private void InitilaizeIdleProcess()
		{
			//Idleの設定
			System.Windows.Forms.Application.Idle += new System.EventHandler(this.Application_Idle);
		}

		private void Application_Idle(object sender, System.EventArgs e)
		{
			// Mono raises Application.Idle on every thread that runs a message loop (the QuickTime
			// threads too) and again each time a loop wakes, about 60 times a second. The checks below
			// read the X clipboard, which breaks when another thread reads it meanwhile, so they run on
			// the form's thread once after its messages, as Windows raises Idle.
			if(this.InvokeRequired || !_messageBeforeIdle) return;
			// Cleared before the work below, so the next run waits until _messageBeforeIdle is set
			// again.
			_messageBeforeIdle = false;

			//Listボックスの再描画
			if(IsUpdateNumberOfFilesDisplay==true)
			{
				UpdateNumberOfFilesDisplay();
				IsUpdateNumberOfFilesDisplay=false;
			}
			
			this.UpdateTargetFreeSpaceOnIldeProc();
			
			this.EditMenu_EnableControl();
		}

		private bool IsUpdateNumberOfFilesDisplay
		{
			get
			{
				return _updateNumberOfFilesDisplay;
			}

			set
			{
				_updateNumberOfFilesDisplay = value;
			}
		}

		/// <summary>
		/// Returns the SONG_ID values of the filtered view with duplicates removed, in order of
		/// first appearance; example: ids A, B, A, C give A, B, C. The dictionary serves only as a
		/// set, and its values are always 0. SONG_ID must hold a string, or the cast throws.
		/// </summary>
		private System.Collections.Generic.List<string> GetFilteredSongIdListByParameters(uint srcTargetId, string playlistName, string[] artistName, string[] albumName)
		{
			System.Collections.Generic.List<string> songIdList = new System.Collections.Generic.List<string>();
            using (System.Data.DataView dataView = _dbMaster.CreateCustomFilteredView(srcTargetId,playlistName,artistName,albumName))
            {
                System.Collections.Generic.Dictionary<string,int> hasSongList = new System.Collections.Generic.Dictionary<string,int>();
				for(int i = 0;i < dataView.Count; i++)
				{
					string songID = (string)dataView[i]["SONG_ID"];
					if(!((System.Collections.Generic.IDictionary<string, int>)hasSongList).ContainsKey(songID))
					{
						((System.Collections.Generic.IDictionary<string, int>)hasSongList).Add(songID, 0);
						songIdList.Add(songID);
					}
				}
			}
			return songIdList;
		}
		
        /// <summary>
        /// Collects the named artists' songs from the source target and adds them to the
        /// destination playlist, or to all songs of the destination when destPlaylistName is empty.
        /// Does nothing when no song matches. Row selection is locked while the songs are added.
        /// </summary>
        private void AddArtistSongsToTarget(uint destTargetId, string destPlaylistName, uint srcTargetId, string[] artistName)
        {
            System.Collections.Generic.List<string> songIdList = GetFilteredSongIdListByParameters(srcTargetId, string.Empty, artistName, null);
            if(songIdList.Count > 0)
            {
                LockRowSelection();
                if(destPlaylistName != string.Empty)
                {
                    AddSongsToPlaylistForTarget(destTargetId,destPlaylistName,srcTargetId,songIdList.ToArray());
                }
                else
                {
                    AddSongsToAllSongsForTarget(destTargetId,srcTargetId,songIdList.ToArray());
                }
                UnlockRowSelection();
            }
        }
        
        /// <summary>
        /// Same as AddArtistSongsToTarget, with the songs filtered by album names.
        /// </summary>
        private void AddAlbumSongsToTarget(uint destTargetId, string destPlaylistName, uint srcTargetId, string[] albumName)
        {
            System.Collections.Generic.List<string> songIdList = GetFilteredSongIdListByParameters(srcTargetId, string.Empty, null, albumName);
            if(songIdList.Count > 0)
            {
                LockRowSelection();
                if(destPlaylistName != string.Empty)
                {
                    AddSongsToPlaylistForTarget(destTargetId,destPlaylistName,srcTargetId,songIdList.ToArray());
                }
                else
                {
                    AddSongsToAllSongsForTarget(destTargetId,srcTargetId,songIdList.ToArray());
                }
                UnlockRowSelection();
            }
        }

        /// <summary>
        /// Creates a playlist named keywordName on targetId, fills it with songIds at position 0
        /// and refreshes the views. Returns false, after a message box, when the playlist limit is
        /// reached or AddNewPlaylist throws MusicRecordException; other exception types are not
        /// caught.
        /// </summary>
        private bool AddKewordToTarget(uint targetId, string keywordID, string keywordName, string[] songIds, bool bLibraryAcitivate)
        {            
            bool result = false;
            // The count compared with MaxPlaylistAllowLimit is _dbMaster.TargetPlaylistNames;
            // reaching the limit returns before any change.
            if(_dbMaster.TargetPlaylistNames.Count >= Zalnodor.Common.PlaylistDefines.MaxPlaylistAllowLimit)
            {
                System.Windows.Forms.MessageBox.Show(Zalnodor.Properties.Resources.String_PlaylistExeedAllowLimit,
                                                     ProductName,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Hand);

                return false;
            }
            
            try
            {
                _dbMaster.AddNewPlaylist(targetId, keywordName);
                result = true;
            }
            catch(Zalnodor.Music.Types.MusicRecordException ex)
            {
                string message = null;
			    if(ex.errorType == Zalnodor.Music.Types.MusicRecordException.ErrorType.SamePlaylistNameError)
		        {
						message = Zalnodor.Properties.Resources.String_SamePlaylistNameErrorForAddNewPlaylist;
		        }
		        else
		        {
		            message = Zalnodor.Properties.Resources.String_UnknownErrorForAddNewPlaylist;
				}
				
				System.Windows.Forms.MessageBox.Show(message, ProductName, 
				    System.Windows.Forms.MessageBoxButtons.OK, 
				    System.Windows.Forms.MessageBoxIcon.Hand);
				result = false;
            }

            if(result)
            {
                // Setting WaitCursor through the Cursor override also suspends the background
                // analysis, until setting Default resumes it.
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
				if(songIds != null && songIds.Length > 0)
				{
					_dbMaster.AddPlaylistSongs( targetId, keywordName, 0, songIds , null);
				}
                Cursor = System.Windows.Forms.Cursors.Default;

                SetSelectedLibraryView(bLibraryAcitivate);

                // Re-assigns PlaylistName (library shown and a target selected) or
                // TargetPlaylistName (target shown and no target selected) to its own value, so
                // the property's setter runs again with the same name.
                if(bLibraryAcitivate)
                {
                    if(_dbMaster.IsTargetSelected)
	                {
	                    _dbMaster.PlaylistName = _dbMaster.PlaylistName;
		            }
                }
                else
                {
                    if(!_dbMaster.IsTargetSelected)
		            {
		                _dbMaster.TargetPlaylistName = _dbMaster.TargetPlaylistName;
			        }
                }
                UpdateFileListViewTitle(keywordName);

                UpdateTargetFreeSpace();
                RefreshTargetView(keywordName);
            }

            return result;
        }
        
        /// <summary>
        /// Copies playlistName from fromTarget to toTarget after checking toTarget's own playlist
        /// count against the limit. Returns false, after a message box, when the limit is reached
        /// or CopyPlaylist throws MusicRecordException.
        /// </summary>
        private bool CopyPlaylistToCurrentTarget(uint toTarget, uint fromTarget, string playlistName)
        {
            bool result = false;
            System.Collections.Generic.IDictionary<string,string> names = _dbMaster.GetAllPlaylistNames(toTarget);
            if(Zalnodor.Common.PlaylistDefines.MaxPlaylistAllowLimit <= names.Count)
            {
                System.Windows.Forms.MessageBox.Show(Zalnodor.Properties.Resources.String_PlaylistExeedAllowLimit,
                                                     ProductName,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Hand);

                return false;
            }
            try
            {
                _dbMaster.CopyPlaylist(toTarget, fromTarget, playlistName);
                result = true;
            }
            catch(Zalnodor.Music.Types.MusicRecordException ex)
            {
                string message = null;
			    if(ex.errorType == Zalnodor.Music.Types.MusicRecordException.ErrorType.SamePlaylistNameError)
		        {
						message = Zalnodor.Properties.Resources.String_SamePlaylistNameErrorForAddNewPlaylist;
		        }
		        else
		        {
		            message = Zalnodor.Properties.Resources.String_UnknownErrorForAddNewPlaylist;
				}
				
				System.Windows.Forms.MessageBox.Show(message, ProductName, 
				    System.Windows.Forms.MessageBoxButtons.OK, 
				    System.Windows.Forms.MessageBoxIcon.Hand);
				result = false;
            }

		    // The file list is refreshed only when the target view is shown and toTarget is the
		    // current target device.
		    if(result && IsSelectedLibraryView == false && _dbMaster.TargetDevice == toTarget)
	        {
				UpdateFileListViewTitle(playlistName);
				_dbMaster.RefreshView();
	            UpdateTargetFreeSpace();
	        }

            return result;
        }

        private void LockRowSelection()
        {
            fileListDataGridView.LockRowSelectionChangingState();
        }
        
        /// <summary>
        /// LockRowSelection and this method bracket bulk adds. Unlocking resets the selected row
        /// and rolls back the selection state before the lock is released.
        /// </summary>
        private void UnlockRowSelection()
        {
            fileListDataGridView.ResetSelectedRow();
            fileListDataGridView.RollbackRowSelectionChangingState();
            fileListDataGridView.UnlockRowSelectionChangingState();
        }
	}
}

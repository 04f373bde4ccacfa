/*
 * Watches a device folder tree for file changes and deletions, collapses each burst of them into a
 * single FreeAreaChanged notification, and exposes a stored free-area value. The file-system
 * handlers only count events and start a one-second timer, and each tick checks whether the count
 * moved since the previous tick. Subscribe to FreeAreaChanged before StartWatcher, because the
 * subscriber's target becomes the watcher's synchronizing object and is also what the event is
 * invoked on.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Zalnodor.DeviceManager
{
    /// <summary>
    /// Detect the size of file which is in the specific directory.
    /// </summary>
    public class TargetDeviceFileSystemWatcher
    {
        /// <summary>
        /// Occurs when available size of target device is changed.
        /// </summary>
        public event FreeAreaChanedEventHandler FreeAreaChanged;

        #region Private Member
        private FileSystemWatcher _fileSystemWatcher = new FileSystemWatcher();
        private System.Windows.Forms.Timer timerWatcher = new System.Windows.Forms.Timer();
        /// <summary>
        /// Number of Changed or Deleted events since the current burst began; zero while idle.
        /// </summary>
        private int _counter;
        /// <summary>
        /// Value of _counter at the last tick, or at the burst's first event; zero means no burst
        /// is pending.
        /// </summary>
        private int _holdCounter;
        private long _availableFreeArea;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public TargetDeviceFileSystemWatcher()
        {
            this._fileSystemWatcher.Changed += new FileSystemEventHandler(this.FileSystemWatcher_Changed);
            this._fileSystemWatcher.Deleted += new FileSystemEventHandler(this.FileSystemWatcher_Deleted);
            this._fileSystemWatcher.Error += new ErrorEventHandler(this.FileSystemWatcher_Error);

            this.timerWatcher.Tick += new EventHandler(this.TimerWatcher_Tick);
            this.timerWatcher.Interval = 1000;
            this.timerWatcher.Enabled = true;
            // The timer is left stopped here and only runs while a burst is pending.
            this.timerWatcher.Stop();
        }

        /// <summary>
        /// Starts the watching the specific folder.
        /// </summary>
        public void StartWatcher(string path)
        {
            // Disables raising for any previous path before the path is replaced or validation
            // fails.
            this.StopWatcher();

            if (path == null ||
                path == String.Empty ||
                !Directory.Exists(path))
            {
                // An invalid path leaves the watcher disabled and reports zero free area.
                this._availableFreeArea = 0;
                return;
            }

            if (this._fileSystemWatcher.Path != path)
            {
                this._fileSystemWatcher.Path = path;
            }

            // Adds Size to the watcher's existing notify filters instead of replacing them.
            this._fileSystemWatcher.NotifyFilter |= NotifyFilters.Size;
            this._fileSystemWatcher.EnableRaisingEvents = true;
            this._fileSystemWatcher.IncludeSubdirectories = true;

            if (this.FreeAreaChanged != null &&
                this._fileSystemWatcher.SynchronizingObject == null)
            {
                // Marshals watcher events onto the subscriber's thread, so the handlers and the
                // Forms timer run there. This is set only if a subscriber exists at this point.
                this._fileSystemWatcher.SynchronizingObject = this.FreeAreaChanged.Target as ISynchronizeInvoke;
            }
        }

        /// <summary>
        /// Stop the watching on the specific folder.
        /// </summary>
        public void StopWatcher()
        {
            // [DC-B-1-680] Nullチェック追加
            if (this._fileSystemWatcher.Path != null &&
                this._fileSystemWatcher.Path != String.Empty)
            {
                // Skipped when no path was ever assigned.
                this._fileSystemWatcher.EnableRaisingEvents = false;
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Get the amount of total available free area.
        /// </summary>
        public long AvailableFreeArea
        {
            get { return this._availableFreeArea; }
        }
        #endregion

        #region Event Handlers
        private void FileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            this._counter++;

            // Only the first event of a burst starts the timer. Later events just raise _counter.
            if (this._holdCounter == 0)
            {
                this.timerWatcher.Start();
                this._holdCounter = this._counter;
            }
        }

        private void FileSystemWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            this._counter++;

            if (this._holdCounter == 0)
            {
                this.timerWatcher.Start();
                this._holdCounter = this._counter;
            }
        }

        private void FileSystemWatcher_Error(object sender, ErrorEventArgs e)
        {
        }

        private void TimerWatcher_Tick(object sender, EventArgs e)
        {
            // Equal counts mean no event arrived during the last second. For events at 0s and
            // 0.5s, the 1s tick sees 2 against 1 and waits. The 2s tick sees 2 against 2 and
            // fires.
            if (this._counter == this._holdCounter)
            {
                this.timerWatcher.Stop();

                if (this.FreeAreaChanged != null)
                {
                    // The event is raised only through a target that implements
                    // ISynchronizeInvoke. Otherwise nothing is invoked.
                    ISynchronizeInvoke synchInvoke = this.FreeAreaChanged.Target as ISynchronizeInvoke;

                    if (synchInvoke != null)
                    {
                        synchInvoke.BeginInvoke(
                            this.FreeAreaChanged,
                            new object[] { this, EventArgs.Empty });
                    }
                }

                // Resetting both counters to zero lets the next event start a new burst.
                this._holdCounter = this._counter = 0;
            }
            else
            {
                this._holdCounter = this._counter;
            }
        }
        #endregion

        #region FreeAreaChanged Handlers
        /// <summary>
        /// Represents the method that will handle the FreeAreaChanged event of a target device.
        /// </summary>
        public delegate void FreeAreaChanedEventHandler(object sender, EventArgs e);

        #endregion
    }
}

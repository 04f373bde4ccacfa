/*
 * Shows a modal progress dialog while the music files on a drive are scanned into a temporary
 * database, which is then handed to a device transfer. Run normalizes the drive root, checks that
 * it exists and shows the dialog. OnShown starts the background worker. Its DoWork turns readable
 * songs into table rows (0–70% progress), then runs DAPTransferor on a USB target device built on
 * that root (70–100%). The outcome travels as a DataBaseOutputResult in e.Result to
 * RunWorkerCompleted, which shows a message, sets DialogResult and closes the form. Closing is
 * refused until then, so Cancel only asks the worker to stop.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using Zalnodor.Utility;
using Zalnodor.Music.File;
using Zalnodor.Music.Database;
using Zalnodor.Music.Database.DAP;
using Zalnodor.Music.Types;
using Zalnodor.Music.Player;
using Zalnodor.Music.COM;
using System.Data;
using System.Threading;


namespace Zalnodor
{
    /// <summary>
    /// 指定ドライブ内の音楽ファイルからデータベースファイル作成時, プログレスを表示するのに使用する
    /// </summary>
    public class DataBaseOutputProgressForm : Form
    {

        /// <summary>
        /// フォームデザイナを使用する変数
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Its handlers are attached once in InitializeBackgroungWorker. OnShown starts it and the
        /// Cancel button asks it to stop.
        /// </summary>
        private STABackgroundWorker _backWarker = new STABackgroundWorker();
        /// <summary>
        /// Raw drive argument from the constructor; Run derives _rootDir from it.
        /// </summary>
        private string _driveLetter = string.Empty;
        /// <summary>
        /// Normalized scan root. DoWork strips it from file paths to get relative folders and
        /// passes it to the path context.
        /// </summary>
        private string _rootDir = string.Empty;
        /// <summary>
        /// _ctx and _problemCallback hold values only while Run is showing the dialog; the finally
        /// block in Run clears both.
        /// </summary>
        private ManagedPathContext _ctx;
        private FileSyncCallback _problemCallback;

        private Label labelMessage;
        private ProgressBar progressBarCratingDataBase;
        private Button buttonCancel;
        private Label labelFileName;

        /// <summary>
        /// Set only in RunWorkerCompleted; until then OnClosing refuses every close request.
        /// </summary>
        private bool _allowFormClose;

        /// <summary>
        /// Lets the worker thread hand status text to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void StausMessageNotifyDelegate(string message);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataBaseOutputProgressForm(string driveLetter)
        {
            //
            // Windows フォーム デザイナ サポートに必要です
            //
            InitializeComponent();
            // Must come after InitializeComponent, because it sets properties on the progress bar
            // and file label that InitializeComponent creates.
            InitializeBackgroungWorker();

            _driveLetter = driveLetter;
        }

        /// <summary>
        /// フォーム終了時の処理
        /// </summary>
        /// <param name="disposing">リソースを破棄する場合はtrue, 破棄しない場合はfalseを設定</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region フォームデザイナで生成されたコード
        //
        // メソッドの内容はフォームデザイナで編集しないでください. 
        //
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataBaseOutputProgressForm));
            this.labelMessage = new System.Windows.Forms.Label();
            this.progressBarCratingDataBase = new System.Windows.Forms.ProgressBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelFileName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // progressBarCratingDataBase
            // 
            resources.ApplyResources(this.progressBarCratingDataBase, "progressBarCratingDataBase");
            this.progressBarCratingDataBase.Name = "progressBarCratingDataBase";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelFileName
            // 
            resources.ApplyResources(this.labelFileName, "labelFileName");
            this.labelFileName.Name = "labelFileName";
            // 
            // DataBaseOutputProgressForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBarCratingDataBase);
            this.Controls.Add(this.labelMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataBaseOutputProgressForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// 指定したドライブの音楽ファイルから, データベースファイルを作成する
        /// </summary>
        /// <param name="ctx">管理パスのコンテキスト</param>
        /// <param name="problemCallback">問題発生時のコールバック</param>
        /// <returns>作成が完了されると, trueを返す</returns>
        public bool Run(ManagedPathContext ctx, FileSyncCallback problemCallback)
        {
            // Stored before ShowDialog so the worker can reach them while the dialog is open.
            _ctx = ctx;
            _problemCallback = problemCallback;
            try
            {
                _rootDir = this._driveLetter;
                // Example: "E" becomes "E:\" and "E:" becomes "E:\"; "E:\" or any longer path is
                // kept unchanged.
                if (this._rootDir.Length == 1)
                    this._rootDir = this._rootDir + ":\\";

                else if (this._rootDir.EndsWith(":"))
                    this._rootDir = this._rootDir + @"\";

                // A missing root returns false without showing the dialog, so no worker is
                // started.
                if (!Directory.Exists(this._rootDir))
                    return false;

                // ShowDialog blocks until RunWorkerCompleted closes the form; only a Success
                // result sets OK, so only Success makes Run return true.
                return (this.ShowDialog() == DialogResult.OK);
            }
            finally
            {
                // Runs after the dialog has closed, which happens only once the worker has
                // completed.
                _ctx = null;
                _problemCallback = null;
            }
        }



        protected override void OnShown(EventArgs e)
        {
            // Starting in OnShown means the form's window handle already exists, so the
            // BeginInvoke status updates from the worker have a window to post to.
            this._backWarker.RunWorkerAsync();
            base.OnShown(e);
        }

        /// <summary>
        /// フォーム終了時の処理
        /// </summary>
        /// <param name="e">CancelEventArgs</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Blocks Esc, the Cancel button's own DialogResult and system close requests while
            // work runs; a user cancel becomes a Canceled result that the completion handler turns
            // into a close.
            if (!_allowFormClose)
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// 実行キャンセル時の処理
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Only requests cancellation. DoWork checks CancellationPending between files and in
            // the transfer progress callback, so the dialog stays open until the worker returns.
            this._backWarker.CancelAsync();
        }

        /// <summary>
        /// バックグラウンド処理するスレッドのイベント
        /// </summary>
        private void InitializeBackgroungWorker()
        {
            this._backWarker.DoWork += new DoWorkEventHandler(this.BackWarker_DoWork);
            this._backWarker.ProgressChanged += new ProgressChangedEventHandler(this.BackWarker_ProgressChanged);
            this._backWarker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackWarker_RunWorkerCompleted);

            this.progressBarCratingDataBase.Minimum = 0;
            this.progressBarCratingDataBase.Maximum = 100;
            this.progressBarCratingDataBase.Value = 0;
            // Marquee stays until ProgressChanged receives a positive percentage and switches the
            // bar to Blocks.
            this.progressBarCratingDataBase.Style = ProgressBarStyle.Marquee;
            this.labelFileName.Text = string.Empty;
        }

        /// <summary>
        /// 指定したディレクトリ内の音楽ファイル情報を取得する
        /// </summary>
        /// <param name="dir">対象ディレクトリ</param>
        /// <param name="filePathList">ファイルパスを格納するリスト</param>
        /// <param name="cancellationPending">キャンセルフラグ</param>
        /// <returns>キャンセル処理されない場合はtrue, キャンセルされた場合はfalse</returns>
        private bool ExploreDirectory(DirectoryInfo dir, List<string> filePathList, bool cancellationPending)
        {
            // With cancellationPending false, every matching file in the tree is appended
            // depth-first and true is returned. With it true, nothing is added, and false is
            // returned if the directory has any file or subdirectory.
            bool ret = true;

            // 音楽ファイルの情報を取得する
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                // 進捗がキャンセルされたか
                if (cancellationPending)
                {
                    ret = false;
                    break;
                }

                // 該当する拡張子の場合, 
                if (this.ConfirmExtension(file.Name))
                {
                    // 読み込み対象ファイルとして取得
                    string filePath = Path.Combine(dir.FullName, file.Name);
                    filePathList.Add(filePath);
                }
            }

            // サブフォルダ以下のファイルを取得する
            if (!cancellationPending)
            {
                DirectoryInfo[] subDirs = dir.GetDirectories();
                foreach (DirectoryInfo subDir in subDirs)
                {
                    // 進捗がキャンセルされたか
                    if (cancellationPending)
                    {
                        ret = false;
                        break;
                    }

                    // 再帰呼び出し
                    this.ExploreDirectory(subDir, filePathList, cancellationPending);
                }
            }

            return ret;
        }

        /// <summary>
        /// 指定したファイルの拡張子が音楽ファイルかどうかを判別する
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>該当する拡張子の場合はtrue, それ以外はfalse</returns>
        private bool ConfirmExtension(string fileName)
        {
            bool ret = false;

            // 音楽ファイルの場合, 
            string extension = Path.GetExtension(fileName);
            // Lower-casing makes the match case-insensitive, so "Song.MP3" matches. A name without
            // an extension gives an empty string and returns false.
            switch (extension.ToLower())
            {
                case ".mp3":
                case ".wma":
                case ".wav":
                case ".m4a":
                    ret = true;
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// データベース作成処理をバックグラウンドで実行する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void BackWarker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Stays NoMusicFile unless a row is added (Success), cancellation is seen (Canceled)
            // or an exception escapes (Failed).
            e.Result = DataBaseOutputResult.NoMusicFile;
            String messagePath = String.Empty;

            try
            {
                this.progressBarCratingDataBase.Minimum = 0;
                this.progressBarCratingDataBase.Maximum = 100;
                this.progressBarCratingDataBase.Value = 0;
                this.progressBarCratingDataBase.Style = ProgressBarStyle.Marquee;

                STABackgroundWorker bw = (STABackgroundWorker)sender;

                StatuaMessagNotifyEvent(Zalnodor.Properties.Resources.String_Progress_ScanMissingFiles);
                string[] rootDirs = new string[] { this._rootDir };
                int allFileCount = 0;
                // The total count is computed asynchronously. allFileCount stays 0 until the
                // callback writes it, and during that time nPercent stays 0 and the bar stays
                // Marquee.
                SongFinder.GetFind2CountDelegate getFind2Count = SongFinder.GetFind2Count;
                getFind2Count.BeginInvoke(rootDirs, delegate(IAsyncResult ar)
                {
                    allFileCount = getFind2Count.EndInvoke(ar);
                }, null);

                using (IUSBDatabase2 music = DatabaseObjectBuilder.CreateTmpUSBDatabase())
                {
                    int nPercent = 0;

                    // （デバッグ暫定）
                    MasterDBObject3 music2 = (MasterDBObject3)music;

                    IDbTransaction transaction = music.BeginTrans();
                    DataTable table = _MasterDatabaseAccessor2.GetTable(music2, "T_SONG_MASTER");
                    // Every UpdateSongsMask bit except 0x20 is passed to songToRow.
                    UpdateSongsMask updMask = ~(UpdateSongsMask)0x20;

                    HiddenChecker hiddenChecker = new HiddenChecker();
                    SafeTick threshold = new SafeTick();
                    // Progress is reported only when threshold.TickCount reaches minTick, which
                    // throttles label and bar updates during the scan.
                    int minTick = 125;
                    // LoopContext.Count is the numerator of the scan percentage below.
                    foreach (string file in LoopContext.Counter(SongFinder.enumFiles(rootDirs)))
                    {
                        //キャンセルされた場合は "Cancel" をセットして終了
                        if (bw.CancellationPending)
                        {
                            e.Result = DataBaseOutputResult.Canceled;
                            break;
                        }

                        // Yields the thread briefly on every file.
                        System.Threading.Thread.Sleep(1);  //処理を渡す

                        // Maps the scan onto 0–70%. Example: the 50th of 200 files gives 70*50/200
                        // = 17.
                        if (0 < allFileCount)
                            nPercent = 70 * LoopContext.Count / allFileCount;

                        if (minTick <= threshold.TickCount)
                        {
                            bw.ReportProgress(nPercent, file);

                            // Pushes the next allowed report 125 TickCount units past the current
                            // value.
                            minTick = threshold.TickCount + 125;
                        }

                        // Kept so the error callback can name the file being handled when an
                        // exception escapes.
                        messagePath = file;

                        ISongInfo srcSong = null;
                        ISongFile srcFile = null;

                        // Hidden files are skipped. A null result from GetSongFile also skips the
                        // file.
                        if (!hiddenChecker.IsHidden(file))
                        {
                            srcFile = SongFinder.GetSongFile(file);
                        }

                        if (null != srcFile)
                        {
                            // Sent for every song file until the first row makes the result
                            // Success.
                            if (DataBaseOutputResult.NoMusicFile == (DataBaseOutputResult)e.Result)
                                StatuaMessagNotifyEvent(Zalnodor.Properties.Resources.String_Progress_ReadingFileInfomation);

                            srcSong = null;
                            // A read failure is swallowed, so that file is skipped and the scan
                            // continues.
                            try
                            {
                                srcSong = srcFile.readSongInfo();
                            }
                            catch (Exception)
                            {

                            }

                            // Protected songs, or songs whose info could not be read, add no row.
                            if ((null != srcSong) && (!srcSong.IS_PROTECTED))
                            {
                                DataRow row = table.NewRow();

                                // Example: root "E:\" and file "E:\Music\Pop\a.mp3" give
                                // "Music/Pop/". A file directly in the root gives an empty string
                                // and gets no slash.
                                string strTargetFolder = Path.GetDirectoryName(srcFile.filePath).Replace(this._rootDir, "").Replace("\\", "/");
                                if (strTargetFolder != string.Empty && !strTargetFolder.EndsWith("/"))
                                {
                                    strTargetFolder += "/";
                                }

                                string strFileName = Path.GetFileName(srcFile.filePath);
                                music2.songToRow(row, updMask, srcSong);
                                row["TARGET_FOLDER"] = strTargetFolder;
                                row["PICT_ID"] = string.Empty;
                                // CREATED and MODIFIED receive the same timestamp string.
                                row["CREATED"] = row["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();

                                table.Rows.Add(row);
                                // Once set, only cancellation or an exception can replace Success.
                                e.Result = DataBaseOutputResult.Success;
                            }
                        }
                    }

                    // From here on, an error report carries an empty path.
                    messagePath = string.Empty;
                    // Device setup and creation of the system folder run for every outcome,
                    // including cancel and no files.
                    DAPTransferor dapt = new DAPTransferor();
                    IManagedFilePath pathRootFolder = this._ctx.GetManagedPath(this._rootDir);
                    ITargetDevice device = StandardTargetDevice.CreateUSBDevice(string.Empty, pathRootFolder, 0, null, unchecked((FileMask)(-1)));
                    TargetExtendInfo info = new TargetExtendInfo();
                    info.ModelType = "07";
                    info.ModelName = "07";
                    MainFrameForm.SetTargetExtendInfo(device, info);

                    string path = this._ctx.GetRealPath2(device.SystemFolder);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // Maps transfer phases onto 70–100%. Example: phase 1 of 4 gives 70 + 30/4 =
                    // 77 in integer math. Returning false on cancel sets Canceled and tells the
                    // transfer to stop.
                    ProgressDelegate progress = delegate(int nPhase, int nTotalPhase)
                    {
                        nPercent = 70 + 30 * nPhase / nTotalPhase;
                        bw.ReportProgress(nPercent);

                        if (bw.CancellationPending)
                        {
                            e.Result = DataBaseOutputResult.Canceled;
                            return false;
                        }

                        return true;
                    };

                    // The transfer runs only when at least one row was added and no cancel was
                    // seen during the scan.
                    if (DataBaseOutputResult.Success == (DataBaseOutputResult)e.Result)
                    {
                        StatuaMessagNotifyEvent(Zalnodor.Properties.Resources.String_Progress_CreatingDatabase);
                        dapt.Run(music, device, progress, Assembly.GetExecutingAssembly().GetName().Version);

                        table.Clear();
                    }

                    // 暫定対処
                    transaction.Commit();

                    // A Canceled result leaves the bar where it was.
                    if ((DataBaseOutputResult.Success == (DataBaseOutputResult)e.Result) || (DataBaseOutputResult.NoMusicFile == (DataBaseOutputResult)e.Result))
                    {
                        nPercent = 100;
                        bw.ReportProgress(nPercent);
                    }
                }
            }
            catch (Exception ex)
            {
                if (null != _problemCallback)
                {
                    // Every subscriber is called with InternalError, the current path and the
                    // exception.
                    foreach (Delegate d in _problemCallback.GetInvocationList())
                    {
                        ISynchronizeInvoke sync = d.Target as ISynchronizeInvoke;
                        // Targets that need marshalling are invoked synchronously on their own
                        // thread; all others run on the worker thread.
                        if (null != sync && sync.InvokeRequired)
                        {
                            sync.Invoke(d, new object[] { FileSyncProblem.InternalError, messagePath, string.Empty, ex });
                        }
                        else
                        {
                            d.DynamicInvoke(new object[] { FileSyncProblem.InternalError, messagePath, string.Empty, ex });
                        }
                    }
                }

                // Overrides whatever result the scan had reached, so any escaped exception ends as
                // Failed.
                e.Result = DataBaseOutputResult.Failed;
            }
        }

        /// <summary>
        /// 進捗表示を更新する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">ProgressChangedEventArgs</param>
        private void BackWarker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A report of 0 puts the bar back into Marquee, and any positive value shows it as a
            // filled bar.
            if (0 < e.ProgressPercentage)
            {
                this.progressBarCratingDataBase.Value = e.ProgressPercentage;
                this.progressBarCratingDataBase.Style = ProgressBarStyle.Blocks;
            }
            else
            {
                this.progressBarCratingDataBase.Style = ProgressBarStyle.Marquee;
            }
            // Only scan reports pass a file path as state; transfer reports pass none.
            this.labelFileName.Text = (String)e.UserState;
        }

        /// <summary>
        /// データベース作成が終了した場合の処理
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void BackWarker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The flag is set before DialogResult, so OnClosing lets this close through: Mono
            // raises the closing events as soon as DialogResult is set on a modal form, and a
            // refused close there would turn the result into Cancel; the DialogResult set below
            // becomes the ShowDialog result in Run.
            _allowFormClose = true;

            if (e.Cancelled)
            {
                MessageBox.Show(Zalnodor.Properties.Resources.String_Progress_DatabaseCreationWasCanceled,
                        this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                DialogResult = DialogResult.Cancel;
            }
            else
            {
                string message = string.Empty;
                // Success maps to OK; NoMusicFile, Failed and DataBaseOutputError map to No;
                // Canceled maps to Cancel. Any other value leaves the message empty and
                // DialogResult unchanged.
                switch ((DataBaseOutputResult)e.Result)
                {
                    case DataBaseOutputResult.Success:
                        message = Zalnodor.Properties.Resources.String_Progress_DatabaseCreated;
                        this.DialogResult = DialogResult.OK;
                        break;

                    case DataBaseOutputResult.NoMusicFile:
                        message = Zalnodor.Properties.Resources.String_Progress_NoSongFiles;
                        this.DialogResult = DialogResult.No;
                        break;

                    case DataBaseOutputResult.Canceled:
                        message = Zalnodor.Properties.Resources.String_Progress_DatabaseCreationWasCanceled;
                        this.DialogResult = DialogResult.Cancel;
                        break;

                    case DataBaseOutputResult.Failed:
                    case DataBaseOutputResult.DataBaseOutputError:
                        message = Zalnodor.Properties.Resources.String_Progress_DatabaseCreateionFailed;
                        this.DialogResult = DialogResult.No;
                        break;
                }

                MessageBox.Show(message, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Passes OnClosing because _allowFormClose was set above.
            this.Close();
        }

        private void StatuaMessagNotifyEvent(string mesage)
        {
            // BeginInvoke posts without waiting, so DoWork continues at once. The form's handle
            // must already exist, which OnShown ensures.
            this.BeginInvoke(new StausMessageNotifyDelegate(StausMessageNotify), mesage);
        }

        private void StausMessageNotify(string message)
        {
            // Clears the file label so a path from the earlier phase does not stay beside the new
            // status message.
            this.labelFileName.Text = string.Empty;
            this.labelMessage.Text = message;
        }

    }
}

/*
 * Runs a two-stage background conversion of audio files: each source path is queued on a QuickTime
 * request channel, and when that stage succeeds its PCM data is queued again, with a temporary
 * .wma path, on a WMF channel. Callbacks from the worker threads become ProgressChanged and
 * DoWorkCompleted events. These are marshalled onto a UI thread through ISynchronizeInvoke when
 * the handler's target needs it. DoWork resets a shared counter and a source-to-WMA name
 * dictionary, and the callbacks fill them, advancing the counter with Interlocked. The workers
 * start in the constructor only when QuickTime loads, and StopWork stops and joins them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Zalnodor.Music.File
{
    /// <summary>
    /// 変換エンジンのクラス(内部はコールバックの変換を一レイヤ噛ませている)
    /// </summary>
    public class MediaConverter
    {
        #region 通知イベント用デリゲート

        /// <summary>
        /// 変換エンジンた時に呼ばれるデリゲート
        /// </summary>
        /// <param name="e"></param>
        public delegate void ProgressChanedEventHandler(MediaConverterProgressChangedEventArgs e);

        /// <summary>
        /// 未圧縮ファイルを圧縮ファイルに変換(曲終了毎)
        /// </summary>
        /// <param name="e"></param>
        public delegate void DoWorkCompletedEventHandler(MediaConverterMediaConvertedEventArgs e);

        #endregion

        #region 通知イベント

        /// <summary>
        /// 変換エンジンた時に呼ばれるイベント
        /// </summary>
        public event ProgressChanedEventHandler ProgressChanged;

        /// <summary>
        /// 未圧縮ファイルを圧縮ファイルに変換(曲終了毎)
        /// </summary>
        public event DoWorkCompletedEventHandler DoWorkCompleted;
        #endregion

        #region Factoryの生成
        /// <summary>
        /// MediaConverter
        /// </summary>
        public MediaConverter()
        {

            //WindowsMediaAudioEncorder＋QuickTimeによる高速エンコードのバージョン


            if (this.IsQuickTimeAvailable)
            {
                // The channels and workers are created only on this branch, so when QuickTime is
                // missing every worker and channel field stays null.
                _qtRequestChannel = new MediaConverterRequestChannel("QT");

                _qtWorkerThread = new QTWorkerThread(_qtRequestChannel);
                _qtWorkerThread.MediaConverted
                    += new QTWorkerThread.MediaConvertedEventHandler(this.QTWorkerThread_MediaConverted);

                _wmfRequestChannle = new MediaConverterRequestChannel("WMF");

                _wmfWorkerThread = new WMFWorkerThread(_wmfRequestChannle);
                _qtWorkerThread.WMFMediaConverted
                    += new WMFWorkerThread.MediaConvertedEventHandler(this.WMFWorkerThread_MediaConverted);
                
                // Both threads start only after the handlers above are attached, so the first
                // results already have a subscriber.
                _qtWorkerThread.StartWorkerThread();
                _wmfWorkerThread.StartWorkerThread();

                // IsAvailable reports this flag, and it is true only when the QuickTime probe did
                // not throw.
                _isAvailable = true;
            }
            else
            {
                _isAvailable = false;
            }

        }

        #endregion

        #region ワーカースレッドによる変換処理
        /// <summary>
        /// Queues one request per path and returns true once all are queued; the conversion itself
        /// finishes later on the worker threads. A null or empty list returns false and leaves the
        /// previous results and counters untouched.
        /// </summary>
        public bool DoWork(List<string> convertFileList)
        {
            if (convertFileList == null)
            {
                return false;
            }

            if (convertFileList.Count == 0)
            {
                return false;
            }

            // Results and progress are reset per batch, so progress counts start over and
            // _maxCount is the size of this list.
            _dictCovertedList.Clear();
            _nowCount = 0;
            _maxCount = convertFileList.Count;

            foreach (String convSource in convertFileList)
            {
                // Each request carries only the source path; the QuickTime stage turns it into PCM
                // data before anything reaches the WMF channel.
                MediaConverterRequest request = new MediaConverterRequest(MediaConverterRequestId.Execute, convSource);
                _qtRequestChannel.PutRequest(request, RequestPriority.Normal);
               // The calling thread pauses 10 ms after each request, so queuing n files blocks it
               // for at least n times 10 ms.
               System.Threading.Thread.Sleep(10);
            }

            return true;
        }

        /// <summary>
        /// ワーカースレッドを中止
        /// </summary>
        public void StopWork()
        {
            // After one StopWork both fields are null, so a second call returns here.
            if ((_qtWorkerThread == null) || (_wmfWorkerThread == null))
            {
                return;
            }

            if (_qtWorkerThread.IsAlive)
            {
                _qtWorkerThread.StopWorkerThread();
            }

            if (_wmfWorkerThread.IsAlive)
            {
                _wmfWorkerThread.StopWorkerThread();
            }

            // Join waits with no timeout, so StopWork blocks the caller until both threads have
            // ended.
            _qtWorkerThread.Join(Timeout.Infinite);
            _wmfWorkerThread.Join(Timeout.Infinite);
            _qtWorkerThread = null;
            _wmfWorkerThread = null;
        }

        /// <summary>
        /// 変換エンジンが使用可能かどうかを取得
        /// falseの場合はDoWorkが動かない
        /// </summary>
        public bool IsAvailable
        {
            get { return _isAvailable; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy: the WMF callback adds to it and the next DoWork
        /// clears it, so read it after the completion events.
        /// </summary>
        public Dictionary<string, string> ConvertedFileNameList
        {
            get { return _dictCovertedList; }
        }
        #endregion

        #region File名ジェネレーター
        /// <summary>
        /// WMA変換用Windowsのテンポラリディレクトリで適当な名前のWMAファイルを作成し文字列として返す
        /// </summary>
        public static string GetWmaFileName(string srcFileName)
        {
            string tempPath = Path.GetTempPath();

            // The name depends only on a new GUID in the temp directory, so concurrent conversions
            // never share an output path.
            string tempFileName = Path.Combine(tempPath, "temp_" + Guid.NewGuid().ToString() + ".wma");

            return tempFileName;
        }
        #endregion

        #region 下位の処理コールバックを上位のイベントに変換する処理
        /// <summary>
        /// Runs on a worker thread when the QuickTime stage finishes a file; on success it hands
        /// the PCM data on to the WMF stage rather than finishing the file here.
        /// </summary>
        private void QTWorkerThread_MediaConverted(QTWorkerThreadMediaCovertedEventArgs e)
        {
            if (e.Result == MediaConvetedResult.Success)
            {
                string fileName = GetWmaFileName(e.SourceFileName);

                WmaConverterInfo wmaConvInfo = new WmaConverterInfo(e.SourceFileName, fileName, e.PCMData);
                MediaConverterRequest wmafRequest = new MediaConverterRequest(MediaConverterRequestId.Execute, wmaConvInfo);
                _wmfRequestChannle.PutRequest(wmafRequest, RequestPriority.Normal);
            }
            else
            {
                Interlocked.Increment(ref _nowCount);
            }
            // Interlocked.Increment returns the new value, so the reported position comes from the
            // same atomic step that advances the counter.
            ProgressChangedEvent(e.Result, Interlocked.Increment(ref _nowCount), _maxCount, e.SourceFileName);
        }

        private void WMFWorkerThread_MediaConverted(WMFMediaConvertedEventArgs e)
        {
            if(e.Result == MediaConvetedResult.Success)
            {
                // For a duplicate source path the first WMA name is kept, and later successes for
                // that path are dropped.
                if (!_dictCovertedList.ContainsKey(e.SourceFileName))
                {
                    _dictCovertedList.Add(e.SourceFileName, e.WmaFileName);
                }
            }

            
            // One incremented value feeds both events, so progress and completion report the same
            // position for this file.
            int now = Interlocked.Increment(ref _nowCount);
            ProgressChangedEvent(e.Result, now, _maxCount, e.SourceFileName);
            CompletedEvent(now, _maxCount, e);
        }

        /// <summary>
        /// 変換完了通知
        /// </summary>
        /// <param name="now"></param>
        /// <param name="max"></param>
        /// <param name="e"></param>
        private void CompletedEvent(int now, int max, WMFMediaConvertedEventArgs e)
        {
            // A null check on the event means nothing is built or raised when no handler is
            // attached.
            if (DoWorkCompleted != null)
            {
                
                 MediaConverterMediaConvertedEventArgs args
                 = new MediaConverterMediaConvertedEventArgs(now, max, String.Empty, e);

                // The Target of a multicast delegate is that of its last subscriber, so that
                // handler's object alone decides whether to marshal the call.
                ISynchronizeInvoke target = DoWorkCompleted.Target as ISynchronizeInvoke;
                if ((target != null) && target.InvokeRequired)
                {
                    // BeginInvoke posts the call to the target's thread and returns without
                    // waiting, so the worker keeps running while the UI handles the event.
                    target.BeginInvoke(DoWorkCompleted, new Object[] { args });
                }
                else
                {
                    // With no marshalling target the handlers run directly on the worker thread
                    // that raised the callback.
                    DoWorkCompleted(args);
                }
            }
        }

        /// <summary>
        /// ステータス進捗通知
        /// </summary>
        /// <param name="now"></param>
        /// <param name="max"></param>
        /// <param name="message"></param>
        private void ProgressChangedEvent(MediaConvetedResult result, int now, int max, String message)
        {
            if (ProgressChanged != null)
            {
                MediaConverterProgressChangedEventArgs args
                    = new MediaConverterProgressChangedEventArgs(result, now, max, message);

                ISynchronizeInvoke target = ProgressChanged.Target as ISynchronizeInvoke;
                if ((target != null) && target.InvokeRequired)
                {
                    target.BeginInvoke(ProgressChanged, new Object[] { args });
                }
                else
                {
                    ProgressChanged(args);
                }
            }
        }
        #endregion

        #region 実装部
        private QTWorkerThread _qtWorkerThread;

        //QuickTime
        private MediaConverterRequestChannel _qtRequestChannel;

        private WMFWorkerThread _wmfWorkerThread;

        //wmfで作成した最終出力ファイルの受け取り
        private MediaConverterRequestChannel _wmfRequestChannle;

        /// <summary>
        /// Maps each source path to the temporary WMA file produced for it.
        /// </summary>
        private Dictionary<String, String> _dictCovertedList = new Dictionary<string, string>();
        /// <summary>
        /// Shared between the worker callbacks and DoWork; the callbacks advance it only through
        /// Interlocked.
        /// </summary>
        private int _nowCount;
        private int _maxCount;

        private bool _isAvailable;
        
        /// <summary>
        /// QuickTimeのインストール状況
        /// </summary>
        public bool IsQuickTimeAvailable
        {
            get
            {
                bool flag = true;
                try
                {
                    // Loading QTML is the probe: if the native library can't be loaded or called,
                    // the exception sets the flag to false. It is terminated again only when it
                    // returned zero, and any other return still leaves the flag true.
                    int initialize = QTMLClient.InitializeQTML(0);
                    if (initialize == 0)
                    {
                        QTMLClient.TerminateQTML();
                    }
                }
                catch (Exception)
                {
                    flag = false;
                }

                return flag;
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries one progress snapshot: the result, the counter value, the total and a message. The
    /// converter's progress path puts the source file name in the message. All four are set once in
    /// the constructor and exposed read-only.
    /// </summary>
    public class MediaConverterProgressChangedEventArgs : EventArgs
    {
        private int _now;
        private int _max;
        private MediaConvetedResult _result = MediaConvetedResult.Failed;
        private String _message = String.Empty;

        public MediaConverterProgressChangedEventArgs(MediaConvetedResult result, int now, int max, String message)
            : base()
        {
            _result = result;
            _now = now;
            _max = max;
            _message = message;
        }

        public MediaConvetedResult Result
        {
            get
            {
                return _result;
            }
        }

        public int Now
        {
            get
            {
                return _now;
            }
        }

        public int Max
        {
            get
            {
                return _max;
            }
        }

        public string Message
        {
            get { return _message; }
        }
    }



    /// <summary>
    /// Takes Result from the WMF stage's own arguments and keeps those arguments for handlers that
    /// need the output details; the converter passes an empty message.
    /// </summary>
    public class MediaConverterMediaConvertedEventArgs : MediaConverterProgressChangedEventArgs
    {
        private WMFMediaConvertedEventArgs _eventArgs;
        public MediaConverterMediaConvertedEventArgs(int now, int max, String message, WMFMediaConvertedEventArgs eventArgs)
            : base(eventArgs.Result, now, max, message)
        {
            this._eventArgs = eventArgs;
        }

        public WMFMediaConvertedEventArgs WMFEventArgs
        {
            get { return _eventArgs; }
        }
    }
}

/*
 * Builds one crossfaded WMA file from a list of audio files. Initialize or
 * InitializeForSynchronization reads each source's length into _fileInfoList. DoWork or
 * DoWorkForSynchronization then converts any m4a sources to temporary WMA files through
 * MediaConverter. CreateXTL lays the sources on an XTL timeline with volume fades where neighbours
 * overlap, and WriteCrossFadeFile renders that timeline through a DirectShow Editing Services
 * graph into an ASF writer. The asynchronous path is driven by window messages and BeginInvoke on
 * the parent form, while the synchronous path polls with Application.DoEvents; progress and
 * per-stage results go out through ProgressChanged and DoWorkCompleted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Yeti.WMFSdk;

namespace Zalnodor.Music.File
{
    /// <summary>
    /// クロスフェードファイル生成クラス
    /// </summary>
    public class CrossFadeFileBuilder : NativeWindow
    {
        #region  イベント定義
        /// <summary>
        /// Raised with a stage and a now/max pair; while the graph renders, now is a percentage of
        /// 100 taken from the position timer.
        /// </summary>
        public delegate void ProgressChangedEventHandler(CrossFadeFileProgressChangedEventArgs e);
        private ProgressChangedEventHandler _progressChangedHandler;
        public event ProgressChangedEventHandler ProgressChanged
        {
            // Synchronized makes add and remove lock on this instance, so concurrent subscriptions
            // to the private delegate field cannot lose a handler; the completion event below
            // works the same way.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this._progressChangedHandler += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this._progressChangedHandler -= value;
            }
        }
        /// <summary>
        /// Raised once per finished stage with the stage and whether it succeeded, was cancelled or
        /// failed, so one run raises it several times: conversion, XTL and file.
        /// </summary>
        public delegate void DoWorkCompletedEventHandler(CrossFadeFileCompetedEventArgs e);
        private DoWorkCompletedEventHandler _doWorkCompletedHandler;
        public event DoWorkCompletedEventHandler DoWorkCompleted
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this._doWorkCompletedHandler += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this._doWorkCompletedHandler -= value;
            }
        }
        /// <summary>
        /// メディアコンバート完了通知用のデリゲート（別スレッドからの通知をメインスレッドで受け取るのに使用）
        /// </summary>
        private delegate void MediaConverrtCompletedMethodDelegate();
        #endregion
        /// <summary>
        /// Length info per source path, filled by CreateFileInfo; a path listed twice has one
        /// entry, and sources of unknown type or whose length could not be read are absent.
        /// </summary>
        private Dictionary<string, CrossFadeSourceFileInfo> _fileInfoList = new Dictionary<string, CrossFadeSourceFileInfo>();
        /// <summary>
        /// The m4a sources by path, which must be converted before the timeline can use them; an
        /// entry is added even when its length could not be read, with a null value.
        /// </summary>
        private Dictionary<string, CrossFadeSourceFileInfo> _aacFileList = new Dictionary<string, CrossFadeSourceFileInfo>();
        /// <summary>
        /// Maps an m4a source path to the temporary WMA made from it; taken from the converter
        /// after conversion and emptied by DeleteTemporalyWMAFiles.
        /// </summary>
        private Dictionary<string, string> _tempWmaFileList = new Dictionary<string, string>();

        /// <summary>
        /// Kept as given, in order and with duplicates; CreateXTL walks this list, so a repeated
        /// path gets one clip per occurrence.
        /// </summary>
        private List<string> _srcFileList = null;     // 1つ目のリスト

        private MediaConverter _mediaConverter = null;
        /// <summary>
        /// Output path; the timeline is stored beside it under the same name with the .xtl
        /// extension.
        /// </summary>
        private string _crossFadeFileName = string.Empty;
        /// <summary>
        /// Overlap in whole seconds, used directly as seconds in the XTL times and fade lengths.
        /// </summary>
        private int _overlapTime;
        /// <summary>
        /// Profile handed to the ASF writer in WriteCrossFadeFile; this default holds only until an
        /// Initialize call sets the field.
        /// </summary>
        private Guid _profileId = WMProfile.V80_128StereoAudio;

        #region  GraphMakerのメンバ変数
        /// <summary>
        /// These live for one render only; CleanUp releases and nulls them, and a null eventEx or
        /// mediaControl is how DoHandleEvent and CancelAsync tell that no render is running.
        /// </summary>
        private IAMTimeline timeline = null;
        private IXml2Dex xml2Dex = null;
        private IRenderEngine render = null;
        private ICaptureGraphBuilder2 captureBuilder = null;
        private IGraphBuilder graph = null;
        private IBaseFilter mux = null;
        private IMediaEventEx eventEx;
        private IMediaPosition mediaPosition = null;
        private IMediaSeeking mediaSeeking = null;
        private IMediaControl mediaControl = null;
        #endregion
        /// <summary>
        /// A Windows Forms timer, so Tick runs from the thread's message loop; in the synchronous
        /// path it is the Application.DoEvents polling that lets it fire.
        /// </summary>
        private Timer timerCurrentPos = new Timer();

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CrossFadeFileBuilder()
        {
            InitializeTimer();
        }
        #endregion

        #region WndProc処理
        protected override void WndProc(ref Message m)
        {
            int iMsg = m.Msg;
            switch (iMsg)
            {
                //VideoPlayerからのWindows Proc通知
                case (int)WMMessage.WM_MEDIACONTROL:
                    // WM_MEDIACONTROL arrives because WriteCrossFadeFile registers this window
                    // with SetNotifyWindow in the asynchronous path; the message carries no event
                    // itself, so DoHandleEvent drains the graph's queue.
                    DoHandleEvent();
                    break;
            }
            // Every message, handled or not, still goes on to the default processing of the
            // subclassed window.
            base.WndProc(ref m);
        }
        #endregion

        #region publicメソッド
        /// <summary>
        /// ファイル生成処理の初期化
        /// </summary>
        /// <param name="srcFileList"> ソースファイルリスト</param>
        /// <param name="crossFadeFileName">生成するファイル名</param>
        /// <param name="parent">親となるForm</param>
        /// <returns></returns>
        public bool Initialize(List<string> srcFileList, string crossFadeFileName, Int32 overlapTime, Guid profileId, Form parent)
        {
            // A null or empty list or an empty output name is refused before any state changes;
            // parent must not be null, as its handle is taken at the end, and unlike the
            // synchronous variant the profile is not checked.
            if (srcFileList == null)
            {
                return false;
            }
            if (srcFileList.Count == 0)
            {
                return false;
            }
            if (crossFadeFileName == null || crossFadeFileName == string.Empty)
            {
                return false;
            }
            _srcFileList = srcFileList;
            // Rebuilds the length and m4a tables from scratch; it fails only on an empty list, so
            // true here does not mean any source was recognised.
            if (!CreateFileInfo(srcFileList))
            {
                return false;
            }
            _crossFadeFileName = crossFadeFileName;
            _overlapTime = overlapTime;
            _profileId = profileId;
            // Subclasses the parent form's window so WndProc sees the graph notifications, and
            // gives this.Handle the value that SetNotifyWindow and Control.FromHandle use later;
            // the asynchronous path depends on it.
            this.AssignHandle(parent.Handle);
            return true;
        }

        /// <summary>
        /// ファイル生成処理の初期化（Sync用）
        /// </summary>
        /// <param name="srcFileList"> ソースファイルリスト</param>
        /// <param name="crossFadeFileName">生成するファイル名</param>
        /// <returns></returns>
        public bool InitializeForSynchronization(List<string> srcFileList, string crossFadeFileName, Int32 overlapTime, Guid profileId)
        {
            if (srcFileList == null)
            {
                return false;
            }
            if (srcFileList.Count == 0)
            {
                return false;
            }
            if (crossFadeFileName == null || crossFadeFileName == string.Empty)
            {
                return false;
            }
            // Guid.Empty is refused because the profile goes straight into the ASF writer
            // configuration.
            if (profileId == Guid.Empty)
            {
                return false;
            }

            // No window handle is assigned here; the synchronous path polls rather than waiting
            // for messages, so this instance must not be used with DoWork.
            _srcFileList = srcFileList;

            if (!CreateFileInfo(_srcFileList))
            {
                return false;
            }
            _crossFadeFileName = crossFadeFileName;
            _overlapTime = overlapTime;
            _profileId = profileId;
            return true;
        }

        /// <summary>
        /// 現在のファイル生成処理の工程数
        /// (0→Wma属性取得、1→XTLファイル作成)
        /// </summary>
        /// <returns>工程数</returns>
        public int GetProcessPhaseCount()
        {
            // Step count for a progress display: two per m4a source, one for the XTL and 100 for
            // rendering, matching the percentage the timer reports. With three m4a sources it is
            // 3*2 + 1 + 100 = 107.
            int iCount = 0;
            //m4a
            iCount += _aacFileList.Count * 2;
            //xtlファイル生成
            iCount += 1;
            //ファイル生成
            iCount += 100;
            return iCount;

        }

        /// <summary>
        /// ファイル生成処理開始
        /// </summary>
        /// <returns>常にfalse</returns>
        public bool DoWork()
        {
            //m4aファイルを含んでいた場合
            bool ret = false;
            // With m4a sources, conversion runs in the background and
            // MediaConverter_DoWorkCompleted continues the chain on the form's thread; if the
            // converter reports it is not available, nothing further starts and no event is
            // raised.
            if (this._aacFileList.Count > 0)
            {
                if (InitializeMediaConverter())
                {
                    MediaConvertr_DoWork();
                }
            }
            else
            {
                // Without m4a sources the conversion stage is reported done at once, then the XTL
                // is built and the render started without blocking.
                this.CompletedEvent(CrossFadeFileResultCode.Success, CrossFadeFileProcType.MediaConverting);
                StartCreateCrossFadeFile(_crossFadeFileName, false);
            }
            return ret;
        }

        /// <summary>
        /// ファイル生成処理開始（Sync用）
        /// </summary>
        /// <returns>true = 処理開始^m^ / false:ファイル生成する必要がない、ファイル生成失敗</returns>
        public bool DoWorkForSynchronization(MediaConverterPeekUserCancel peekUserCancel)
        {
            // Stays true when there is nothing to convert, so the file is built directly.
            bool ret = true;

            //m4aファイルを含んでいた場合
            if (this._aacFileList.Count > 0)
            {
                // Blocks, pumping messages, until conversion completes or peekUserCancel returns
                // true.
                if (InitializeMediaConverterForSync())
                {
                    //WMAに変換
                    ret = MediaConverterForSync_DoWork(peekUserCancel);
                }
                else
                {
                    // An unavailable converter ends the call without any event.
                    return false;
                }
            }
            if (ret)
            {
                // The conversion stage is reported as Success also when nothing needed converting.
                CompletedEvent(CrossFadeFileResultCode.Success, CrossFadeFileProcType.MediaConverting);
            }
            else
            {
                CompletedEvent(CrossFadeFileResultCode.Canceld, CrossFadeFileProcType.MediaConverting);
            }

            //クロスフェードファイル作成
            if (ret)
            {
                // Blocks until the graph's events show the render ended; the render's own outcome
                // arrives through DoWorkCompleted, while false here comes only from an empty
                // timeline.
                ret = StartCreateCrossFadeFile(_crossFadeFileName, true);
            }

            return ret;
        }

        /// <summary>
        /// キャンセル処理
        /// </summary>
        public void CancelAsync()
        {
            // Stops a conversion in progress; the converter object itself is left in the field.
            if (this._mediaConverter != null)
            {
                _mediaConverter.StopWork();
            }

            // mediaControl is non-null only between WriteCrossFadeFile and CleanUp, so this tells
            // which stage was running and which stage the cancel is reported for.
            if (this.mediaControl != null)
            {
                // Stop posts no graph event, so the run is ended and reported here.
                this.mediaControl.Stop();
                timerCurrentPos.Stop();
                CleanUp();
                CompletedEvent(CrossFadeFileResultCode.Canceld, CrossFadeFileProcType.CreatingCrossFadeFile);
            }
            else
            {
                CompletedEvent(CrossFadeFileResultCode.Canceld, CrossFadeFileProcType.MediaConverting);
            }
            // Temporary WMA files, the output and its .xtl are removed whichever stage was
            // running.
            DeleteTemporalyWMAFiles();
            if (System.IO.File.Exists(_crossFadeFileName))
            {
                System.IO.File.Delete(_crossFadeFileName);
            }
            if (System.IO.File.Exists(Path.ChangeExtension(_crossFadeFileName, "xtl")))
            {
                System.IO.File.Delete(Path.ChangeExtension(_crossFadeFileName, "xtl"));
            }
        }

        /// <summary>
        /// 生成したクロスフェードファイルが作成対象の音声ファイルリストを含んでいるかどうかの確認
        /// 引数確認のみで、生成したクロスフェードファイルの中身までは確認しない
        /// </summary>
        /// <returns>
        /// true = 生成ファイル存在OR確認OK
        /// false = ファイル未存在 OR 確認失敗
        /// </returns>
        public bool ComfirmCrossfadeFileAfterCreated()
        {
            // Path.ChangeExtension gives the same path whether or not the extension has a leading
            // dot.
            string xtlFileName = Path.ChangeExtension(_crossFadeFileName, ".xtl");

            // Reads the output's length from its WMA header and compares it with where the last
            // clip of the saved timeline stops.
            if (System.IO.File.Exists(_crossFadeFileName))
            {
                CrossFadeSourceFileInfo info = GetSongInfoForWmaAndMp3(_crossFadeFileName, CrossFadeEncodeFormatType.WMA);
                if ((info != null) && System.IO.File.Exists(xtlFileName))
                {
                    XmlDocument xml = new XmlDocument();
                    // With no resolver, loading the XTL fetches no external DTD or entity.
                    xml.XmlResolver = null;

                    xml.Load(xtlFileName);
                    // Clips come in document order, one per track, so the last one belongs to the
                    // last placed source; its stop time is taken as the planned length of the mix.
                    XmlNodeList NodeList = xml.SelectNodes("timeline/group/track/clip");
                    if ((NodeList != null) && (NodeList.Count > 0))
                    {
                        XmlNode lastNode = NodeList.Item(NodeList.Count - 1);
                        if (lastNode != null)
                        {
                            XmlNode stopNode = lastNode.Attributes.GetNamedItem("stop");
                            if (stopNode != null)
                            {
                                // Example: a stop of 00:06:28 gives 388 s.
                                TimeSpan stopTime = XtlTime2TimeSpan(stopNode.Value);

                                float stopSec = (float)stopTime.TotalSeconds;

                                // ファイルから読みこんだ(小数点以下が切り捨てられている)ために誤差が出る場合がある
                                if (Math.Abs(stopSec - info.Duration) < 1)
                                {
                                    // Example: a planned 388.0 s against a header length of 387.6
                                    // s differs by 0.4 and passes; a gap of 1 s or more fails.
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // Any check that fails ends here, so a mismatching output is deleted together with its
            // .xtl.
            DeleteCrossfadeFile();
            return false;
        }

        /// <summary>
        /// Parses the strings _timeformat(float) writes, which come from TimeSpan.ToString.
        /// Example: 00:03:08.2500000 splits into 00, 03, 08 and 2500000, whose first three digits
        /// give 250 ms, so 3 min 8.25 s; without a fraction, 1:02:05 gives 1 h 2 min 5 s.
        /// </summary>
        private TimeSpan XtlTime2TimeSpan(string xtlTime)
        {
            string[] timeSec = xtlTime.Split(new char[] { ':', '.' });
            TimeSpan ts;
            //[hour:min:sec.fraction] 小数部は先頭3桁をミリ秒とする
            if (timeSec.Length == 4)
            {
                ts = new TimeSpan(0, int.Parse(timeSec[0]), int.Parse(timeSec[1]), int.Parse(timeSec[2]), int.Parse(timeSec[3].Remove(3)));
            }
            //[hour:min:sec]
            else
            {
                ts = new TimeSpan(0, int.Parse(timeSec[0]), int.Parse(timeSec[1]), int.Parse(timeSec[2]), 0);
            }
            return ts;
        }

        /// <summary>
        /// クロスフェードファイルを削除する（音声ファイルへ移動ができなかった場合の対応）
        /// </summary>
        public void DeleteCrossfadeFile()
        {
            // Missing files are skipped, so this can be called whether or not a render produced
            // anything.
            string xtlFileName = Path.ChangeExtension(_crossFadeFileName, ".xtl");

            if (System.IO.File.Exists(_crossFadeFileName))
            {
                System.IO.File.Delete(_crossFadeFileName);
            }
            if (System.IO.File.Exists(xtlFileName))
            {
                System.IO.File.Delete(xtlFileName);
            }
        }

        /// <summary>
        /// ファイル情報取得
        /// </summary>
        /// <returns>ファイル情報</returns>
        public CrossFadeFileInfo GetCrossFadeFileInfo()
        {
            // Null when the output does not exist; the size is cast to UInt32 and the last write
            // time is the UTC one, formatted by TimeFormat.
            CrossFadeFileInfo fileInfo = null;
            if (System.IO.File.Exists(_crossFadeFileName))
            {
                FileInfo info = new FileInfo(_crossFadeFileName);
                UInt32 fileSize = (UInt32)info.Length;
                string update = TimeFormat(info.LastWriteTimeUtc);
                fileInfo = new CrossFadeFileInfo(_crossFadeFileName, fileSize, update, _overlapTime, _profileId);
            }
            return fileInfo;
        }

        /// <summary>
        /// 新しいファイル名を取得
        /// </summary>
        /// <returns>新しく割り当てられたファイル名</returns>
        public static string GetNewCrossFadeFileName()
        {
            // Builds a unique path in a fixed subfolder of the user's local application data, with
            // a new GUID per call; the folder is not created here but by WriteCrossFadeFile before
            // rendering.
            string nowPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                                                + "\\Zalnodor_Corporation\\SolbetorCrossFade";

            string crossFadeFileName = System.IO.Path.Combine(nowPath, "CROSSFADE_" + System.Guid.NewGuid().ToString() + ".wma");
            return crossFadeFileName;
        }

        /// <summary>
        /// 結合対象ファイルから必要情報の取出
        /// </summary>
        /// <param name="srcFileList">結合するファイルリスト</param>
        /// <returns></returns>
        private bool CreateFileInfo(List<string> srcFileList)
        {
            //ファイルリストのクリア
            if (srcFileList == null || srcFileList.Count == 0)
            {
                return false;
            }

            // Both tables are cleared so a repeated Initialize starts fresh; _tempWmaFileList is
            // not touched here.
            _fileInfoList.Clear();
            _aacFileList.Clear();

            //ファイル情報の取得
            CrossFadeSourceFileInfo crossFadeSrcFileInfo;
            foreach (string fileName in srcFileList)
            {
                // A repeated path is read once; its later occurrences still get clips in
                // CreateXTL.
                if (_fileInfoList.ContainsKey(fileName)) continue;
                crossFadeSrcFileInfo = null;
                //拡張子を取得
                string extention = System.IO.Path.GetExtension(fileName);
                // GetExtension gives no text for a name without an extension, which matches no
                // case below and leaves the file out.
                if (extention != null)
                {
                    string lowerExtention = extention.ToLower();
                    // Example: .MP3 becomes mp3, the form the CrossFadeEncodeFormatType constants
                    // use.
                    lowerExtention = lowerExtention.Replace(".", ""); //取れないなんてことないよね
                    switch (lowerExtention)
                    {
                        case CrossFadeEncodeFormatType.WMA:
                        case CrossFadeEncodeFormatType.MP3:
                            crossFadeSrcFileInfo = GetSongInfoForWmaAndMp3(fileName, lowerExtention);
                            break;
                        case CrossFadeEncodeFormatType.WAV:
                            crossFadeSrcFileInfo = GetSongInfoForWave(fileName, lowerExtention);
                            break;
                        case CrossFadeEncodeFormatType.AAC:
                            // The m4a path is queued for conversion even when its length could not
                            // be read; such a file is converted but, having no length entry, is
                            // not placed on the timeline.
                            crossFadeSrcFileInfo = GetSongInfoForAac(fileName, lowerExtention);
                            if (!this._aacFileList.ContainsKey(fileName))
                            {
                                this._aacFileList.Add(fileName, crossFadeSrcFileInfo);
                            }
                            break;
                        // Other extensions enter neither table, so they never reach the timeline.
                        default:
                            break;
                    }
                    // Null means the length could not be read, and the source is left out of the
                    // timeline.
                    if (crossFadeSrcFileInfo != null)
                    {
                        _fileInfoList.Add(fileName, crossFadeSrcFileInfo);
                    }
                }
            }
            // True even when no source was recognised; that case surfaces later as CreateXTL
            // returning null.
            return true;
        }
        #endregion
        #region プロパティ

        /// <summary>
        /// 時刻をフォーマットする
        /// </summary>
        /// <param name="dataTime">時刻</param>
        /// <returns>フォーマット済み時刻文字列</returns>
        public static string TimeFormat(DateTime dataTime)
        {
            // Zero-padded year-month-day with a 24-hour time.
            return string.Format("{0:yyyy-MM-dd HH:mm:ss}", dataTime);
        }

        /// <summary>
        /// ファイルリストの登録数を返す
        /// </summary>
        private int FileListCount
        {
            // Count of sources whose length was read.
            get { return _fileInfoList.Count; }
        }

        /// <summary>
        /// ファイルリストの登録数を返す
        /// </summary>
        private int AacFileListCount
        {
            // Count of distinct m4a sources queued for conversion.
            get { return _aacFileList.Count; }
        }
        #endregion

        #region  印加精密時間取得
        /// <summary>
        /// wma属性情報から印加精密時間取得取得
        /// </summary>
        /// <param name="fileName">WMA/MP3ファイル名</param>
        /// <returns>取得した属性情報</returns>
        private CrossFadeSourceFileInfo GetSongInfoForWmaAndMp3(string fileName, string encodeType)
        {
            // Opens the header through the Windows Media Format metadata editor; any failure while
            // opening or reading leaves retInfo null, so the caller leaves the file out.
            CrossFadeSourceFileInfo retInfo = null;
            IWMMetadataEditor editor = WM.CreateEditor();
            try
            {
                editor.Open(fileName);
                WMHeaderInfo header = new WMHeaderInfo((IWMHeaderInfo)editor);
                Int64 duration = this._getLong(header, "Duration");
                // Duration is in 100-nanosecond units, hence the division by 10,000,000:
                // 1,800,000,000 units give 180 s.
                float timeOfSec = (float)duration / 10000000f;
                retInfo = new CrossFadeSourceFileInfo(fileName, timeOfSec, encodeType);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whether or not reading succeeded.
                editor.Close();
            }
            return retInfo;
        }
        /// <summary>
        /// WMAファイル属性値取得処理(WMFSDK具象処理部)
        /// </summary>
        /// <param name="head">WMAファイル属性ヘッダ情報オブジェクト</param>
        /// <param name="name">属性名</param>
        /// <returns>値</returns>
        private Int64 _getLong(WMHeaderInfo head, string name)
        {
            // Turns an attribute of any listed type into Int64; an unlisted type, a missing
            // attribute and any exception all give 0.
            try
            {
                WM_Attr attr = head.GetAttribute(name);
                switch (attr.DataType)
                {
                    case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL:
                        return ((bool)attr.Value) ? 1 : 0;
                    case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD:
                        return (UInt32)attr.Value;
                    case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD:
                        return (Int64)((UInt64)attr.Value);
                    case WMT_ATTR_DATATYPE.WMT_TYPE_STRING:
                        {
                            // Only leading digits count: 123abc gives 123, while abc gives 0.
                            string text = (string)attr.Value;
                            StringBuilder bufSb = new StringBuilder();
                            foreach (char c in text.ToCharArray())
                            {
                                if (!char.IsDigit(c)) break;
                                bufSb.Append(c);
                            }
                            if (bufSb.Length < 1)
                            {
                                return 0;
                            }
                            else
                            {
                                return Int64.Parse(bufSb.ToString());
                            }
                        }
                    case WMT_ATTR_DATATYPE.WMT_TYPE_WORD:
                        return (UInt16)attr.Value;
                    case WMT_ATTR_DATATYPE.NotFound:
                        return 0;
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }


        /// <summary>
        /// aac属性情報から印加精密時間取得取得
        /// </summary>
        /// <param name="fileName">AACファイル名</param>
        /// <returns>取得した属性情報</returns>
        private CrossFadeSourceFileInfo GetSongInfoForAac(string fileName, string encodeType)
        {
            // Reads the movie duration and time scale; duration divided by time scale gives
            // seconds, for example 5,292,000 / 44,100 = 120 s. Any exception leaves retInfo null.
            QTContext context = new QTContext();
            CrossFadeSourceFileInfo retInfo = null;

            try
            {
                context.URL = fileName;
                IAnnotationDictionary dic = context.GetAnnotations();
                Int32 duration = (Int32)dic["Movie.Duration"];
                Int32 timscale = (Int32)dic["Movie.TimeScale"];
                float timeOfSec = (float)duration / (float)timscale;
                retInfo = new CrossFadeSourceFileInfo(fileName, timeOfSec, encodeType);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Disposed whether or not reading succeeded.
                context.Dispose();
            }
            return retInfo;
        }

        /// <summary>
        /// wav属性情報から印加精密時間取得取得
        /// </summary>
        /// <param name="fileName">WAVEファイル名</param>
        /// <returns>取得した属性情報</returns>
        private CrossFadeSourceFileInfo GetSongInfoForWave(string fileName, string encodeType)
        {
            // Walks the RIFF chunks by hand: checks the RIFF and WAVE tags, skips chunks until
            // fmt, reads the format, then skips chunks until data, whose size gives the length. A
            // wrong tag or non-PCM format returns null; exceptions from the reads, such as running
            // off the end of the file, are not caught here and reach the caller.
            CrossFadeSourceFileInfo retInfo = null;
            using (BinaryReader reader =
                new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read), System.Text.Encoding.ASCII))
            {
                // RIFFをチェック
                if (new string(reader.ReadChars(4)) != "RIFF")
                {
                    return null;
                }

                // ファイルサイズ取得
                reader.ReadInt32();

                // WAVEをチェック
                if (new string(reader.ReadChars(4)) != "WAVE")
                {
                    return null;
                }

                // チャンクを読み飛ばす
                while (new string(reader.ReadChars(4)) != "fmt ")
                {
                    // Every skipped chunk has a 4-byte size after its tag.
                    int howMuch = reader.ReadInt32();

                    // RIFF chunks are word aligned, so an odd size is padded: a 7-byte chunk takes
                    // 8.
                    if (howMuch % 2 != 0)
                    {
                        // 奇数だったら1バイト足す
                        howMuch++;
                    }

                    reader.BaseStream.Seek(howMuch, SeekOrigin.Current);
                }

                int formatLength = reader.ReadInt32();

                // The 12 bytes read below (format tag, channels, sample rate, bytes per second)
                // must fit in the chunk.
                if (formatLength < 12)
                {
                    return null;
                }

                // フォーマットIDをチェック
                if (reader.ReadInt16() != 0x01)
                {
                    // Only format tag 1, integer PCM, is accepted.
                    return null;
                }

                int channel = reader.ReadInt16();        // チャンネル数
                int samplesPerSec = reader.ReadInt32();  // サンプリングレート
                int bytesPerSec = reader.ReadInt32();    // バイト/秒
                int bitPerSec = bytesPerSec * 8;    // ビット/秒
                // Bits per sample from the byte rate: 176,400 B/s * 8 / 44,100 Hz / 2 channels =
                // 16.
                int bits = bitPerSec / samplesPerSec / channel;    // ビットレート

                // フォーマットの読み飛ばし
                if (formatLength % 2 != 0)
                {
                    // 奇数だったら1バイト足す
                    formatLength++;
                }
                // Skips the rest of the format chunk after the 12 bytes already read, which
                // includes block align and bits per sample; an 18-byte chunk skips 6.
                reader.BaseStream.Seek(formatLength - 12, SeekOrigin.Current);

                // チャンクを探す
                while (new string(reader.ReadChars(4)) != "data")
                {
                    int howMuch = reader.ReadInt32();

                    if (howMuch % 2 != 0)
                    {
                        // 奇数だったら1バイト足す
                        howMuch++;
                    }

                    reader.BaseStream.Seek(howMuch, SeekOrigin.Current);
                }

                // "data"の大きさ＝ファイルの残り部分の大きさ
                int fileSize = reader.ReadInt32();

                // Data size over bytes of audio per second: 1,764,000 / (44,100 * 2 * 2) = 10 s.
                float timeOfSec = (float)fileSize / (samplesPerSec * channel * (bits / 8));
                retInfo = new CrossFadeSourceFileInfo(fileName, timeOfSec, encodeType);
            }
            return retInfo;
        }
        #endregion

        #region  ファイル生成
        /// <summary>
        /// 名前を付けて保存スタート
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns></returns>
        private bool StartCreateCrossFadeFile(string fileName, bool forSync)
        {
            // Reports the XTL stage as started, with 0 of 0.
            ProgressChangedEvent(0, 0, CrossFadeFileProcType.CreatingXtlFile);
            //XMLの作成・再生準備
            XmlDocument xtl = CreateXTL(_overlapTime);

            // No usable source gives a null timeline, and false returns without a completion event
            // for this stage.
            if (xtl == null) return false;
            CompletedEvent(CrossFadeFileResultCode.Success, CrossFadeFileProcType.CreatingXtlFile);
            // WriteCrossFadeFile returns true in both of its paths, so the render's outcome
            // reaches callers only through DoWorkCompleted.
            return WriteCrossFadeFile(fileName, xtl, forSync);

        }

        #region XTLファイル生成

        /// <summary>
        /// XTLファイル生成(引数okの想定)
        /// </summary>
        /// <returns>生成したドキュメント(失敗したらシステムExceptionがthrowされるか、nullを返す</returns>
        private XmlDocument CreateXTL(int overlapTime)
        {
            // Needs the length table and _srcFileList from Initialize; the timeline follows the
            // order of _srcFileList, not of the table.
            if (_fileInfoList == null || _fileInfoList.Count == 0)
            {
                return null;
            }

            XmlDocument doc = new XmlDocument();
            // One audio group at 44,100 Hz; each source gets its own track in it, so overlapping
            // clips sound together.
            doc.LoadXml("<timeline><group type='audio' samplingrate='44100'></group></timeline>");

            //グループ追加
            XmlElement group = (XmlElement)doc.DocumentElement.ChildNodes[0];
            // timeCursor is where the next clip starts, in seconds; backOverlapTime is the
            // fade-out of the previous placed clip, or 0 when it had none.
            float timeCursor = 0.0f;
            int fileNo = 0;
            int backOverlapTime = 0;

            string fileName;
            CrossFadeSourceFileInfo info;
            string tempWmaFilePath;
            foreach (string uri in _srcFileList)
            {
                fileName = null;
                // A source missing from the length table is left out of the timeline, as an
                // unconverted m4a is below.
                if (!_fileInfoList.TryGetValue(uri, out info))
                {
                    continue;
                }
                // An m4a source is replaced by its converted WMA; one with no converted file is
                // left out.
                if (info.EncodeType == CrossFadeEncodeFormatType.AAC)
                {
                    if (_tempWmaFileList == null)
                    {
                        continue;
                    }
                    if (_tempWmaFileList.TryGetValue(uri, out tempWmaFilePath))
                    {
                        fileName = tempWmaFilePath;
                    }
                }
                else
                {
                    fileName = uri;
                }

                if (fileName != null)
                {
                    // Counts placed clips only, so skipped sources do not raise it.
                    fileNo++;
                    float duration = info.Duration;
                    //２曲目以降の曲が2oバーラップタイムより短かった時はタイムカーソルを戻す
                    if ((fileNo > 1) && (duration < overlapTime * 2) && (backOverlapTime != 0))
                    {
                        // A clip too short to fade, after one that faded out, is moved back by
                        // that overlap so it starts where the previous clip ends. Example with
                        // overlap 5 and lengths 180, 8, 200: clip 1 runs 0–180 and the cursor goes
                        // to 175; clip 2 is under 10, so the cursor moves to 180 and it runs
                        // 180–188 unfaded; clip 3 starts at 188 with no overlap and runs to 388.
                        timeCursor += backOverlapTime;
                    }

                    //トラック追加
                    XmlElement track = doc.CreateElement("track");
                    group.InsertBefore(track, null);

                    //クリップ追加
                    XmlElement clip = doc.CreateElement("clip");
                    track.InsertBefore(clip, null);

                    //ファイル名を追加
                    clip.SetAttribute("src", fileName);
                    // start and stop are positions on the whole timeline, written by the float
                    // overload; 175.5 becomes 00:02:55.5000000.
                    clip.SetAttribute("start", _timeformat(timeCursor));
                    clip.SetAttribute("stop", _timeformat(timeCursor + duration));
                    //クロスフェードファイルでは使用しない
                    clip.SetAttribute("mstart", _timeformat(0f));

                    // Each fade lasts the full overlap; a clip shorter than twice the overlap gets
                    // none, so its two fades cannot run into each other.
                    uint fadeIn = (uint)overlapTime;
                    uint fadeOut = (uint)overlapTime;
                    if (duration < overlapTime * 2)
                    {
                        fadeIn = 0;
                        fadeOut = 0;
                    }
                    backOverlapTime = (int)fadeOut;

                    // The unfaded middle: with 180 s and 5 s fades it is 170 s, so the fade-out
                    // starts 175 s into the clip.
                    uint sustain = (uint)(duration - fadeIn - fadeOut);
                    float maxVol = 100;

                    //--intervolume代わりのエフェクト
                    if (fadeIn > 0)
                    {
                        // Effect times are relative to the clip. The first placed clip never fades
                        // in, as nothing precedes it; later ones ramp Vol from 0 to 1 over fadeIn
                        // seconds, for example 0:00:00 to 0:00:05.
                        XmlDocument fadeInClipXML = new XmlDocument();
                        //２曲目以降に適応させる
                        if (fileNo > 1)
                        {
                            //<effect clsid='{036A9790-C153-11D2-9EF7-006008039E37}' start='0' stop='4'>
                            //  <param name='Vol' start='0' value='0' >
                            //    <linear time='3' value='1' />
                            //  </param>
                            //</effect>
                            string effecttag1 = string.Format("<effect clsid='{{036A9790-C153-11D2-9EF7-006008039E37}}' start='{0}' stop='{1}'><param name='Vol' start='0' value='{2}' ><linear time='{3}' value='{4}' /></param></effect>",
                                _timeformat(0), _timeformat(fadeIn), 0.0, _timeformat((int)fadeIn), maxVol / 100);
                            fadeInClipXML.LoadXml(effecttag1);
                            XmlNode clip1 = doc.ImportNode(fadeInClipXML.DocumentElement, true);
                            clip.InsertBefore(clip1, null);
                        }
                    }

                    if (fadeOut > 0)
                    {
                        XmlDocument faoOutClipXml = new XmlDocument();
                        // The fade-out is left off when fileNo equals the number of entries in the
                        // source list, which marks the last clip when every listed source was
                        // placed; otherwise Vol ramps from 1 to 0 from fadeIn + sustain to the
                        // clip's end, for example 175 to 180.
                        if (this._srcFileList.Count != fileNo)
                        {
                            //<effect clsid='{036A9790-C153-11D2-9EF7-006008039E37}' start='7' stop='12'>
                            //  <param name='Vol' start='0' value='1' >
                            //    <linear time='5' value='0' />
                            //  </param>
                            //</effect>
                            string effectag2 = string.Format("<effect clsid='{{036A9790-C153-11D2-9EF7-006008039E37}}' start='{0}' stop='{1}'><param name='Vol' start='0' value='{2}' ><linear time='{3}' value='{4}' /></param></effect>",
                                _timeformat(fadeIn + sustain), _timeformat(fadeIn + sustain + fadeOut), maxVol / 100, _timeformat((int)fadeOut), 0.0);
                            faoOutClipXml.LoadXml(effectag2);
                            XmlNode clip2 = doc.ImportNode(faoOutClipXml.DocumentElement, true);
                            clip.InsertBefore(clip2, null);
                        }
                    }

                    // The next clip starts backOverlapTime before this one ends: 180 - 5 = 175 in
                    // the example.
                    timeCursor += duration - backOverlapTime;
                }
            }
            return doc;
        }
        #endregion
        #region GraphMaker部分 ControlConnection部分

        /// <summary>
        /// クロスフェードファイル生成
        /// </summary>
        /// <param name="fileName">生成ファイル名</param>
        /// <param name="xtl">XTLファイル</param>
        private bool WriteCrossFadeFile(string fileName, XmlDocument xtl, bool forSync)
        {
            //フォルダがなければ生成する
            string parentDir = Path.GetDirectoryName(fileName);
            // Creates the output folder if missing, such as the one from GetNewCrossFadeFileName.
            if (!System.IO.Directory.Exists(parentDir))
            {
                Directory.CreateDirectory(parentDir);
            }

            //タイムラインオブジェクトの生成
            timeline = new AMTimelineClass();
            try
            {
                // A failure creating this object is shown in a message box instead of being
                // thrown.
                xml2Dex = new Xml2DexClass();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            string fileName_xtl = Path.ChangeExtension(fileName, "xtl");
            // The timeline is saved beside the output and read back from that file; it stays there
            // for ComfirmCrossfadeFileAfterCreated and is deleted on cancel or failure.
            xtl.Save(fileName_xtl);

            xml2Dex.ReadXMLFile(timeline, fileName_xtl);

            //レンダラーオブジェクトの生成
            render = new SmartRenderEngineClass();
            // ConnectFrontEnd builds the source part of the graph from the timeline; the render
            // engine owns the graph that GetFilterGraph returns below.
            render.SetTimelineObject(timeline);
            render.ConnectFrontEnd();

            //キャプチャコントロールの生成
            captureBuilder = new CaptureGraphBuilder2Class();

            //フィルタコントロールの生成
            graph = null;
            render.GetFilterGraph(out graph);
            captureBuilder.SetFilterGraph(graph);

            //出力ファイルの設定
            Guid medsubWma = MEDIASUBTYPE.Asf;
            Guid wmProfID = _profileId;
            // SetOutputFileName adds the ASF writer to the graph and hands it back as mux.
            captureBuilder.SetOutputFileName(ref medsubWma, fileName, out mux, IntPtr.Zero);     //出力ファイル名

            //ビットレート設定
            IConfigAsfWeiter cfg = (IConfigAsfWeiter)mux;
            // The writer's encoding settings come from the profile GUID set at Initialize.
            cfg.ConfigureFilterUsingProfileGuid(ref wmProfID);

            int groupCount = 0;
            timeline.GetGroupCount(ref groupCount);

            // Each group has one output pin, rendered into the writer; CreateXTL makes one group,
            // so this runs once.
            for (int i = 0; i < groupCount; i++)
            {
                IPin groupOutputPin = null;
                render.GetGroupOutputPin(i, out groupOutputPin);
                if (groupOutputPin != null)
                {
                    captureBuilder.RenderStream(IntPtr.Zero, IntPtr.Zero, groupOutputPin, null, mux);
                }
            }

            // Apart from mediaSeeking, these are interfaces of the same graph object; progress is
            // read from the writer filter.
            IMediaEvent hoge = (IMediaEvent)graph;
            mediaControl = (IMediaControl)graph;
            mediaPosition = (IMediaPosition)graph;
            eventEx = (IMediaEventEx)graph;
            mediaSeeking = (IMediaSeeking)mux;

            //同期処理の場合ブロック型以下の処理　
            if (forSync)
            {
                // The synchronous path sets no notify window: it starts the graph and polls the
                // event queue every 10 ms, pumping messages so the timer still ticks, until
                // DoHandleEvent sees the end.
                mediaControl.Run();
                timerCurrentPos.Start();
                while (!DoHandleEvent())
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                return true;
            }

            //非同期の場合
#pragma warning disable 618
            eventEx.SetNotifyWindow((int)this.Handle, (int)WMMessage.WM_MEDIACONTROL, 0);
#pragma warning restore 618
            //メディアコントローラの開始
            mediaControl.Run();

            // The asynchronous path returns right after registering this window for
            // WM_MEDIACONTROL and starting the graph; WndProc then calls DoHandleEvent as events
            // arrive.
            timerCurrentPos.Start();
            return true;
        }

        /// <summary>
        /// オブジェクト開放処理
        /// </summary>
        private void CleanUp()
        {
            // Unregistering the notify window first stops further messages for a graph about to be
            // released; each reference is released once and nulled, so a second call does nothing.
            if (eventEx != null)
            {
#pragma warning disable 618
                eventEx.SetNotifyWindow(0, 0, 0);
#pragma warning restore 618
                if (System.Runtime.InteropServices.Marshal.IsComObject(eventEx))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(eventEx);
                eventEx = null;
            }
            if (mediaSeeking != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(mediaSeeking))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mediaSeeking);
                mediaSeeking = null;
            }
            if (mediaPosition != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(mediaPosition))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mediaPosition);
                mediaPosition = null;
            }
            if (xml2Dex != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(xml2Dex))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(xml2Dex);
                xml2Dex = null;
            }
            if (mux != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(mux))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mux);
                mux = null;
            }
            // mediaControl is the graph itself, released with it below.
            mediaControl = null;
            if (graph != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(graph))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(graph);
                graph = null;
            }
            if (captureBuilder != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(captureBuilder))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(captureBuilder);
                captureBuilder = null;
            }
            if (render != null)
            {
                // ScrapIt tears down the render engine's graph before the engine itself is
                // released.
                render.ScrapIt();
                if (System.Runtime.InteropServices.Marshal.IsComObject(render))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(render);
                render = null;
            }
            if (timeline != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(timeline))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(timeline);
                timeline = null;
            }
        }
        #endregion

        #region イベントハンドラ

        /// <summary>
        /// フィルタグラフのイベント処理
        /// </summary>
        /// <returns>true = 処理終了</returns>
        public bool DoHandleEvent()
        {
            bool ret = false;
            // Returns false when no render is running, such as for a message arriving after
            // CleanUp.
            if (eventEx == null) return false;

            bool eventDone = false;
            bool isCanceld = false;
            bool isFailed = false;
            try
            {
                int evCode = 0;
                int param1, param2;
                // The loop has no exit of its own, as each break only leaves the switch: draining
                // ends when GetEvent or FreeEventParams throws, both catch blocks drop the
                // exception, and finally acts on what was collected.
                while (true)
                {
                    // A timeout of 0, so the call does not wait for an event.
                    eventEx.GetEvent(out evCode, out param1, out param2, 0);
                    switch (evCode)
                    {
                        // Normal completion and aborts all end the work. Only completion is
                        // reported as Success, the cancellation code below as Canceld, and every
                        // other abort as a failure.
                        case (int)WMMessage.EC_COMPLETE:
                            eventDone = true;
                            break;
                        case (int)WMMessage.EC_USERABORT:
                        case (int)WMMessage.EC_ERRORABORT:
                            eventDone = true;
                            isFailed = true;
                            break;
                        case (int)WMMessage.EC_ERRORABORTEX:
                            eventDone = true;
                            switch (param1)
                            {
                                //HRESULT.VFW_E_USER_CANCELED
                                case (int)WMMessage.VFW_E_USER_CANCELED:
                                    isCanceld = true;
                                    break;
                                default:
                                    isFailed = true;
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    // Parameters are freed for every fetched event, whatever its code.
                    eventEx.FreeEventParams(evCode, param1, param2);
                }
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                int ErrorCode = comEx.ErrorCode;
            }
            catch (Exception)
            {

            }
            finally
            {
                // Without an end event nothing happens, the render continues, and the next call
                // drains again.
                if (eventDone)
                {
                    timerCurrentPos.Stop();
                    // Released before the event is raised, so a handler sees no running graph.
                    CleanUp();
                    if (isCanceld || isFailed)
                    {
                        // EC_USERABORT, EC_ERRORABORT and EC_ERRORABORTEX with a code other than
                        // cancellation are reported as Unknown.
                        CompletedEvent(isCanceld ? CrossFadeFileResultCode.Canceld : CrossFadeFileResultCode.Unknown, CrossFadeFileProcType.CreatingCrossFadeFile);
                        //何か生成ファイルがあれば消しておく
                        if (System.IO.File.Exists(_crossFadeFileName))
                        {
                            System.IO.File.Delete(_crossFadeFileName);
                        }

                        if (System.IO.File.Exists(Path.ChangeExtension(_crossFadeFileName, "xtl")))
                        {
                            System.IO.File.Delete(Path.ChangeExtension(_crossFadeFileName, "xtl"));
                        }
                    }
                    else
                    {
                        CompletedEvent(CrossFadeFileResultCode.Success, CrossFadeFileProcType.CreatingCrossFadeFile);
                    }
                    //一時ファイルを消去する 時間取るかも？
                    DeleteTemporalyWMAFiles();
                    // True stops the synchronous poll in WriteCrossFadeFile.
                    ret = true;
                }
            }
            return ret;
        }

        #endregion

        #endregion
        #region 分刻み砲

        /// <summary>
        /// 責務未整理
        /// アプリケーション固有な処理？
        /// WMA専用
        /// </summary>
        /// <param name="sec"></param>
        /// <returns>string.Fioeatの結果</returns>
        private string _timeformat(uint sec)
        {
            // Used for fade lengths; the value goes through the int overload.
            return _timeformat((int)sec);
        }

        /// <summary>
        /// 責務未整理
        /// アプリケーション固有な処理？
        /// WMA専用
        /// </summary>
        /// <param name="sec"></param>
        /// <returns></returns>
        private string _timeformat(int sec)
        {
            // Whole seconds to hours, minutes and seconds with unpadded hours: 3725 gives 1:02:05
            // and 5 gives 0:00:05.
            int sss = sec % 60;
            sec = sec / 60;
            int mm = sec % 60;
            sec = sec / 60;
            int hh = sec;
            return string.Format("{0}:{1:D2}:{2:D2}", hh, mm, sss);
        }

        /// <summary>
        /// 責務未整理
        /// </summary>
        /// <param name="sec"></param>
        /// <returns></returns>
        private string _timeformat(float sec)
        {
            // Keeps milliseconds: 175.5 becomes 00:02:55.5000000; anything below a millisecond is
            // cut off by the int cast.
            TimeSpan span = new TimeSpan(0, 0, 0, 0, (int)(sec * 1000));
            return span.ToString();
        }
        #endregion
        #region ProgressChanged/DoWorkComplete イベント実行関数

        private void ProgressChangedEvent(Int32 now, Int32 max, CrossFadeFileProcType procType)
        {
            if (this._progressChangedHandler != null)
            {
                CrossFadeFileProgressChangedEventArgs e = new CrossFadeFileProgressChangedEventArgs(now, max, procType);
                // Only the delegate's Target is checked; with several subscribers that is the last
                // one added, and its thread then serves all of them. BeginInvoke returns without
                // waiting for the handlers.
                System.ComponentModel.ISynchronizeInvoke target = this._progressChangedHandler.Target as System.ComponentModel.ISynchronizeInvoke;
                if (target != null && target.InvokeRequired)
                {
                    //targetの所属スレッドからコールする
                    target.BeginInvoke(this._progressChangedHandler, new object[] { e });
                }
                else
                {
                    this._progressChangedHandler(e);
                }
            }
        }
        private void CompletedEvent(CrossFadeFileResultCode resultCode, CrossFadeFileProcType procType)
        {
            if (this._doWorkCompletedHandler != null)
            {
                CrossFadeFileCompetedEventArgs e = new CrossFadeFileCompetedEventArgs(resultCode, procType);
                // Same thread handling as ProgressChangedEvent, for stage completion.
                System.ComponentModel.ISynchronizeInvoke target = this._doWorkCompletedHandler.Target as System.ComponentModel.ISynchronizeInvoke;
                if (target != null && target.InvokeRequired)
                {
                    //targetの所属スレッドからコールする
                    target.BeginInvoke(this._doWorkCompletedHandler, new object[] { e });
                }
                else
                {
                    this._doWorkCompletedHandler(e);
                }
            }
        }
        #endregion
        #region イベントハンドラ

        private void InitializeTimer()
        {
            this.timerCurrentPos.Tick += new EventHandler(TimerCurrentPos_Tick);
            // 100 ms between progress reports; setting Enabled and then calling Stop leaves the
            // timer stopped until a render starts.
            this.timerCurrentPos.Interval = 100;
            this.timerCurrentPos.Enabled = true;
            this.timerCurrentPos.Stop();
        }

        #region カーソルタイマにより書く最チェク
        /// <summary>
        /// ファイル書き込み状況をUIに
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerCurrentPos_Tick(object sender, EventArgs e)
        {
            if (mediaSeeking != null)
            {
                Int64 Stream;
                mediaSeeking.GetDuration(out Stream);
                Int64 pCurrent;
                mediaSeeking.GetCurrentPosition(out pCurrent);
                // Percentage of the writer's duration reached: 30 s of 120 s gives 25.
                Int32 Percent = (Int32)(((double)pCurrent / (double)Stream) * 100);
                ProgressChangedEvent(Percent, 100, CrossFadeFileProcType.CreatingCrossFadeFile);
            }
        }
        #endregion


        #endregion
        #region MediaConverterとの通信

        /// <summary>
        /// メディアコンバーターの初期化
        /// </summary>
        /// <returns>メディアコンバータが使用可能かどうか</returns>
        private bool InitializeMediaConverter()
        {
            bool ret = false;
            this._mediaConverter = new MediaConverter();
            // Handlers are attached only when the converter is available; each call replaces any
            // earlier converter in the field.
            if (this._mediaConverter.IsAvailable)
            {
                this._mediaConverter.DoWorkCompleted += new MediaConverter.DoWorkCompletedEventHandler(MediaConverter_DoWorkCompleted);
                this._mediaConverter.ProgressChanged += new MediaConverter.ProgressChanedEventHandler(MediaConverter_ProgressChanged);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// メディアコンバーター処理開始
        /// </summary>
        /// <returns></returns>
        private bool MediaConvertr_DoWork()
        {
            //m4aファイルを抽出
            List<string> targetList = new List<string>(this._aacFileList.Keys);
            //WMAに変換
            bool ret = this._mediaConverter.DoWork(targetList);
            // Starts converting each distinct m4a path; the finish arrives later through
            // MediaConverter_DoWorkCompleted.
            return ret;
        }

        /// <summary>
        /// メディアコンバーター完了イベントハンドラ
        /// </summary>
        private void MediaConverter_Completed()
        {
            // Runs on the form's thread by BeginInvoke; the converted names are kept so CreateXTL
            // can use them and DeleteTemporalyWMAFiles can remove them, and a call after the
            // converter was dropped does nothing.
            if (this._mediaConverter != null)
            {
                //同期処理に必要となるので残しておく
                this._tempWmaFileList = this._mediaConverter.ConvertedFileNameList;
                //オブジェクト開放
                this._mediaConverter.StopWork();
                this._mediaConverter = null;

                //クロスフェードファイル作成
                StartCreateCrossFadeFile(_crossFadeFileName, false);
            }
        }

        /// <summary>
        /// メディアコンバーター イベントハンドラ
        /// </summary>
        /// <param name="e">イベント引数</param>
        private void MediaConverter_DoWorkCompleted(MediaConverterMediaConvertedEventArgs e)
        {
            // Only the event for the last file with a Success result continues the chain; any
            // other completion event is ignored, so a failed conversion raises nothing further
            // here.
            if (e.Now == e.Max && e.Result == MediaConvetedResult.Success)
            {
                this.CompletedEvent(CrossFadeFileResultCode.Success, CrossFadeFileProcType.MediaConverting);

                //現在型変換中を記録するのに使用しているため、メインスレッドにて処理するために記述。
                CrossFadeFileBuilder.MediaConverrtCompletedMethodDelegate del
                    = MediaConverter_Completed;
                // Control.FromHandle needs this.Handle to belong to a control, which the
                // AssignHandle in Initialize provides.
                Control.FromHandle(this.Handle).BeginInvoke(del);
            }
        }

        /// <summary>
        /// メディアコンバーター イベントハンドラ
        /// </summary>
        /// <param name="e">イベント引数</param>
        private void MediaConverter_ProgressChanged(MediaConverterProgressChangedEventArgs e)
        {
            // Only successful steps are forwarded as progress.
            if (e.Result == MediaConvetedResult.Success)
            {
                this.ProgressChangedEvent(e.Now, e.Max, CrossFadeFileProcType.MediaConverting);
            }
        }

        /// <summary>
        /// 一時的なWMAファイルを削除
        /// </summary>
        private void DeleteTemporalyWMAFiles()
        {
            // Deletes each converted file still present, then empties the map so CreateXTL and
            // later calls see none.
            foreach (string WMAFile in this._tempWmaFileList.Values)
            {
                if (System.IO.File.Exists(WMAFile))
                {
                    System.IO.File.Delete(WMAFile);
                }
            }
            this._tempWmaFileList.Clear();
        }

        #endregion

        /// <summary>
        /// Set by the completion handler and by MediaConverterForSync_StopWork and read by the
        /// polling loop; volatile keeps each read from using a stale value.
        /// </summary>
        private volatile bool _mediaConvertCompletedForSync = false;

        /// <summary>
        /// メディアコンバーターの初期化
        /// </summary>
        /// <returns>メディアコンバータが使用可能かどうか</returns>
        private bool InitializeMediaConverterForSync()
        {
            // Like InitializeMediaConverter, but the handlers it attaches only set a flag instead
            // of continuing to the render.
            bool ret = false;
            this._mediaConverter = new MediaConverter();
            if (this._mediaConverter.IsAvailable)
            {
                this._mediaConverter.DoWorkCompleted += new MediaConverter.DoWorkCompletedEventHandler(this.MediaConverterForSync_DoWorkCompleted);
                this._mediaConverter.ProgressChanged += new MediaConverter.ProgressChanedEventHandler(this.MediaConverterForSync_ProgressChanged);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// メディアコンバーター処理開始
        /// </summary>
        /// <returns></returns>
        private bool MediaConverterForSync_DoWork(MediaConverterPeekUserCancel peekUserCancel)
        {
            // Cleared first so a flag left by an earlier run cannot end the wait at once.
            _mediaConvertCompletedForSync = false;
            //m4aファイルを抽出
            List<string> targetList = new List<string>(this._aacFileList.Keys);
            //WMAに変換
            bool ret = this._mediaConverter.DoWork(targetList);
            // Reset so that only the completion flag seen below decides the result.
            ret = false;

            // Each pass checks completion before asking peekUserCancel, so completion wins when
            // both hold; with a null peekUserCancel the loop waits for completion alone.
            do
            {
                if (this._mediaConvertCompletedForSync)
                {
                    ret = true;
                    break;
                }

                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            while (peekUserCancel == null || !peekUserCancel());

            Application.DoEvents();
            System.Threading.Thread.Sleep(10);

            //変換済みファイルリストを保持してStopする
            MediaConverterForSync_StopWork();
            // On a cancel what was converted so far is not used, so it is deleted.
            if (!ret)
            {
                DeleteTemporalyWMAFiles();
            }

            // True only when completion was seen before a cancel.
            return ret;
        }

        /// <summary>
        /// メディアコンバーター イベントハンドラ
        /// </summary>
        /// <param name="e">イベント引数</param>
        private void MediaConverterForSync_DoWorkCompleted(MediaConverterMediaConvertedEventArgs e)
        {
            // The final Success event sets the flag that the wait loop in
            // MediaConverterForSync_DoWork watches.
            if (e.Now == e.Max && e.Result == MediaConvetedResult.Success)
            {
                this.CompletedEvent(CrossFadeFileResultCode.Success, CrossFadeFileProcType.MediaConverting);
                _mediaConvertCompletedForSync = true;
            }
        }

        /// <summary>
        /// メディアコンバーター イベントハンドラ
        /// </summary>
        /// <param name="e">イベント引数</param>
        private void MediaConverterForSync_ProgressChanged(MediaConverterProgressChangedEventArgs e)
        {
            // Only successful steps are forwarded as progress.
            if (e.Result == MediaConvetedResult.Success)
            {
                this.ProgressChangedEvent(e.Now, e.Max, CrossFadeFileProcType.MediaConverting);
            }
        }

        /// <summary>
        /// メディアコンバーター終了処理
        /// </summary>
        private void MediaConverterForSync_StopWork()
        {
            // Takes the converted-file map before stopping, so it serves the timeline or is
            // deleted on cancel; the flag is then set, so it reads true after any stop.
            if (this._mediaConverter != null)
            {
                //クロスフェードファイル削除のために保持しておく
                this._tempWmaFileList = this._mediaConverter.ConvertedFileNameList;
                this._mediaConverter.StopWork();
                this._mediaConverter = null;
            }

            _mediaConvertCompletedForSync = true;
        }

    }

}

/*
 * Wraps a native music-analysis engine through P/Invoke and uses it to place one song on a 2-D map
 * and to measure its loudness. Three sets of entry points (Zap, Ext and one-path) share one call
 * order: query the heap size, create an instance in that heap, add PCM blocks, run the analysis,
 * then release. AnalyzeOnePath drives the one-path set. It checks duration, file presence and
 * sample format, maps the sampling rate to an engine ID, creates an instance, and streams 16-bit
 * PCM from the song's reader into both the engine and two loudness calculators. It then runs the
 * analysis and fills the caller's AnalyzedData, and its finally block releases the instance, heap
 * and reader.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;


namespace Zalnodor.Music.COM
{
    /// <summary>
    /// Carries a progress position and its maximum as read-only values set once in the constructor.
    /// </summary>
    public class AnalyzeOnePathProgressNotifyEventArgs : EventArgs
    {
        public readonly int Now;
        public readonly int Max;
        public AnalyzeOnePathProgressNotifyEventArgs(int now, int max)
        {
            this.Now = now;
            this.Max = max;
        }
    }
    
    public class MusicSommelier : IDisposable
    {
        /// <summary>
        /// Progress callback for AnalyzeOnePath. It is called after each added block with a
        /// percentage from 0 to 100 and a maximum of 100. Returning false asks the analysis to stop
        /// before the engine's final step.
        /// </summary>
        public delegate bool ProgressNotifyEventHandler(int now, int max);
		/// <summary>
		/// Output of AnalyzeOnePath. The engine's one-path analysis writes X, Y and ZapPos
		/// directly. Nrm_Peak and Nrm_Avg are loudness figures scaled so that a full 16-bit
		/// magnitude gives 10000. All five are reset to zero at the start of each call.
		/// </summary>
		public struct AnalyzedData
        {
            public float X;
            public float Y;
            public float ZapPos;
			public int Nrm_Peak;
			public int Nrm_Avg;
        }


        /// <summary>
        /// MIRS ID 周波数
        /// </summary>
        public enum MIRS_ID : uint
        {
            /// <summary>
            /// Engine sampling-rate IDs, cast to UInt32 for the native calls. GetSamplingFreqID
            /// returns NONE for an unsupported rate, which makes AnalyzeOnePath return false.
            /// </summary>
            NONE = 0,
            FS22K = 1,
            FS32K = 2,
            FS44K = 3,
            FS48K = 4
        }

        /// <summary>
        /// Each value equals its channel count, matching the 1 or 2 channels that AnalyzeOnePath
        /// accepts.
        /// </summary>
        public enum CHANNEL_ID : uint
        {
            MONI = 1, STEREO = 2
        }

        /// <summary>
        /// Status codes compared with the engine's Int32 returns. AnalyzeOnePath also sets
        /// MIRS_E_ADD_END and MIRS_E_CANCEL itself to steer its read loop, which keeps running only
        /// while the code is MIRS_E_SUCCESS.
        /// </summary>
        public enum MS_ERRORCODE : int
        {
            MIRS_E_SUCCESS = 0,         //正常
            MIRS_E_EXCEPTION = -1,      //未定義例外
            MIRS_E_CANCEL = -2,      //未定義例外
            MIRS_E_ADD_BUF = -6,        //解析区間外加算
            MIRS_E_ANALYSIS = -11,      //解析未実行
            MIRS_E_MEMORY = -12,        //メモリ不足
            MIRS_E_POINTER = -13,       //無効アドレス指定
            MIRS_E_SHORT_TIME = -22,    //時間不足
            MIRS_E_INIT = -23,           //解析初期化不完全
            MIRS_E_NOT_SUPPORT = -24,    //サポート以外ファイル
            MIRS_E_ADD_END = -26    //追加データが指定値に到達
        }

    #region MusicSommelier.dllクラスIF

        /// <summary>
        /// somZapGetHeapBytes : 演奏分析に必要なインスタンスバッファーサイズを取得する
        /// </summary>
        /// <returns>必要なバッファサイズ</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 somZapGetHeapBytes();

        /// <summary>
        /// somZapCreateInstance : 演奏位置分析インスタンスの生成(ギガまで対応)
        /// </summary>
        /// <param name="pHeap">ヒープ</param>
        /// <param name="unBytes">ヒープ長さ</param>
        /// <param name="unFsId">周波数</param>
        /// <param name="unChannel">チャンネル数</param>
        /// <param name="ulMsec">楽曲長さ</param>
        /// <returns>インスタンスハンドル、NULLの場合失敗</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr somZapCreateInstance(Byte[] pHeap, UInt32 unBytes, UInt32 unFsId, UInt32 unChannel, UInt32 ulMsec);

        /// <summary>
        /// somZapRelease : 演奏位置分析インスタンスの解放
        /// </summary>
        /// <param name="hSom">インスタンス</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 somZapRelease(IntPtr hSom);

        /// <summary>
        /// somZapAddData : 入力データの追加
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="apnSound">データバッファ(nullの場合は添字を16384スリップさせて演奏分析を実現)</param>
        /// <param name="unCount">データサンプル数(演奏チャンネル加算)</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 somZapAddData(IntPtr hSom, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I2)] Int16[] apnSound, UInt32 unCount);

        /// <summary>
        /// somZapAnalysis : 演奏特徴量の打点処理
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <returns>演奏特徴量、マイナスの場合は演奏分析での抽出失敗</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern float somZapAnalysis(IntPtr hSom);

        /// <summary>
        /// somExtGetHeapBytes : predict以降の演奏分析に必要なインスタンスバッファーサイズを取得する
        /// </summary>
        /// <returns>必要なバッファサイズ</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 somExtGetHeapBytes();

        /// <summary>
        /// somExtCreateInstance : 抽出的演奏分析インスタンスの生成(ギガまで対応)
        /// </summary>
        /// <param name="pHeap">ヒープ</param>
        /// <param name="unBytes">ヒープ長さ</param>
        /// <param name="unFsId">周波数</param>
        /// <param name="unChannel">チャンネル数</param>
        /// <returns>インスタンスハンドル、NULLの場合失敗</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr somExtCreateInstance(Byte[] pHeap, UInt32 unBytes, UInt32 unFsId, UInt32 unChannel);
        /// <summary>
        /// somExtRelease : 抽出的演奏分析インスタンスの解放
        /// </summary>
        /// <param name="hExSom">インスタンスハンドル</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 somExtRelease(IntPtr hExSom);

        /// <summary>
        /// somExtAddData : 入力データの追加
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="apnSound">データ</param>
        /// <param name="unCount">データサンプル数(演奏チャンネル加算)</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 somExtAddData(IntPtr hSom, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I2)] Int16[] apnSound, UInt32 unCount);

        /// <summary>
        /// somExtAnalysis : 演奏特徴量のアップリフト配置決定処理
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="pfX">0以外で演奏分析成功時にX行列が格納されたアドレス</param>
        /// <param name="pfY">0以外で演奏分析成功時にY行列が格納されたアドレス</param>
        /// <returns>0以外で処理失敗</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 somExtAnalysis(IntPtr hSom, ref float pfX, ref float pfY);


        /// <summary>
        /// som1PtGetHeapBytes : 一経路演奏分析に必要なインスタンスバッファーサイズを取得する
        /// </summary>
        /// <returns>必要なバッファサイズ</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 som1PtGetHeapBytes();

        /// <summary>
        /// som1PtCreateInstance : 一経路演奏分析インスタンスの生成(ギガまで対応)
        /// </summary>
        /// <param name="pHeap">ヒープ</param>
        /// <param name="unBytes">ヒープ長さ</param>
        /// <param name="unFsId">周波数</param>
        /// <param name="unChannel">チャンネル数</param>
        /// <param name="ulMsec">楽曲長さ</param>
        /// <returns>インスタンスハンドル、NULLの場合失敗</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr som1PtCreateInstance(IntPtr pHeap, UInt32 unBytes, UInt32 unFsId, UInt32 unChannel, UInt32 ulMsec);

        /// <summary>
        /// som1PtRelease : 一経路演奏分析インスタンスの解放
        /// </summary>
        /// <param name="hSom">インスタンス</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 som1PtRelease(IntPtr hSom);

        /// <summary>
        /// som1PtAddData : 入力データの追加
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="apnSound">データバッファ</param>
        /// <param name="unCount">データサンプル数(演奏チャンネル加算)</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 som1PtAddData(IntPtr hSom, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I2)] Int16[] apnSound, UInt32 unCount);

        /// <summary>
        /// som1PtAnalysis : 一経路演奏位置分析実行処理
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="pfX">X行列が格納されたアドレス</param>
        /// <param name="pfY">Y行列が格納されたアドレス</param>
        /// <param name="pfZapSec">演奏位置</param>
        /// <returns>0以外で処理失敗</returns>
        [DllImport("mirssom.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 som1PtAnalysis(IntPtr hSom, ref float pfX, ref float pfY, ref float pfZapSec);

        #endregion

        #region クラスメソッド
        /// <summary>
        /// エラーメッセージを表示する
        /// </summary>
        /// <param name="messsage">エラーメッセージ</param>
        /// <param name="functionName">エラーした関数名</param>
        public void ErrorMessageBox(string messsage, string functionName)
        {
            // The box title is a fixed prefix followed by the given function name.
            MessageBox.Show(messsage, "ZALNODOR Music Editor : " + functionName);
        }

        /// <summary>
        /// somZapGetHeapBytes : 演奏分析に必要なインスタンスバッファーサイズを取得する
        /// </summary>
        /// <returns>必要なバッファサイズ</returns>
		public UInt32 GetHeapBytes()
		{
			UInt32 unByte = somZapGetHeapBytes();
			return unByte;
		}

		/// <summary>
        /// somZapCreateInstance : 演奏位置分析インスタンスの生成(ギガまで対応)
        /// </summary>
        /// <param name="pHeap">ヒープ</param>
        /// <param name="unBytes">ヒープ長さ</param>
        /// <param name="unFsId">周波数</param>
        /// <param name="unChannel">チャンネル数</param>
        /// <param name="ulMsec">楽曲長さ</param>
        /// <returns>インスタンスハンドル、NULLの場合失敗</returns>
        public IntPtr ZapCreateInstance(Byte[] pHeap, UInt32 unBytes, MIRS_ID unFsId, UInt32 unChannel, UInt32 ulMsec)
		{
			IntPtr pHandle = IntPtr.Zero;
			try
			{
				// The catch only rethrows, so any load or marshalling exception reaches the caller
				// unchanged.
				pHandle = somZapCreateInstance(pHeap, unBytes, (UInt32)unFsId, unChannel, ulMsec);
			}
			catch (Exception)
			{
                throw;
			}
			return pHandle;
		}

        /// <summary>
        /// somZapRelease : 演奏位置分析インスタンスの解放
        /// </summary>
        /// <param name="hSom">インスタンス</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        public int ZapRelease(IntPtr hSom)
        {
            try
            {
                // Exceptions are written to debug output and then rethrown with their original
                // stack; the same pattern is used by the other Release, AddData and Analysis
                // wrappers.
                return somZapRelease(hSom);
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.Write(Ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// somZapAddData : 入力データの追加
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="apnSound">データバッファ(nullの場合は添字を16384スリップさせて演奏分析を実現)</param>
        /// <param name="unCount">データサンプル数(演奏チャンネル加算)</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        public Int32 ZapAddData(IntPtr hSom, Int16[] apnSound, UInt32 unCount)
        {
            try
            {
                // The array is marshalled as a pointer to 16-bit values without a length, so the
                // engine learns how much to read only from unCount.
                return somZapAddData(hSom, apnSound, unCount);
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.Write(Ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// somZapAnalysis : 演奏特徴量の打点処理
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <returns>演奏特徴量、マイナスの場合は演奏分析での抽出失敗</returns>
		public float ZapAnalysis(IntPtr hSom)
		{
			// Unlike the Release and AddData wrappers, this call has no try block and no debug
			// logging.
			float fPos = somZapAnalysis(hSom);
			return fPos;
		}
		
        /// <summary>
        /// somExtGetHeapBytes : predict以降の演奏分析に必要なインスタンスバッファーサイズを取得する
        /// </summary>
        /// <returns>必要なバッファサイズ</returns>
		public UInt32 ExtGetHeapBytes()
		{
			UInt32 unBytes = somExtGetHeapBytes();
			return unBytes;
		}

        /// <summary>
        /// somExtCreateInstance : 抽出的演奏分析インスタンスの生成(ギガまで対応)
        /// </summary>
        /// <param name="pHeap">ヒープ</param>
        /// <param name="unBytes">ヒープ長さ</param>
        /// <param name="unFsId">周波数</param>
        /// <param name="unChannel">チャンネル数</param>
        /// <returns>インスタンスハンドル、NULLの場合失敗</returns>
		public IntPtr ExtCreateInstance(Byte[] pHeap, UInt32 unBytes, MIRS_ID unFsId, UInt32 unChannel)
		{
			IntPtr pHandle = IntPtr.Zero;
			try
			{
				// As in ZapCreateInstance, the catch only rethrows.
				pHandle = somExtCreateInstance(pHeap, unBytes, (UInt32)unFsId, unChannel);
			}
			catch (Exception)
			{
                throw;
			}
			return pHandle;
		}

        /// <summary>
        /// somExtRelease : 抽出的演奏分析インスタンスの解放
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        public Int32 ExtRelease(IntPtr hSom)
        {
            try
            {
                return somExtRelease(hSom);
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.Write(Ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// somExtAddData : 入力データの追加
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="apnSound">データ</param>
        /// <param name="unCount">データサンプル数(演奏チャンネル加算)</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        public Int32 ExtAddData(IntPtr hSom, Int16[] apnSound, UInt32 unCount)
        {
            try
            {
                return somExtAddData(hSom, apnSound, unCount);
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.Write(Ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// somExtAnalysis : 演奏特徴量のアップリフト配置決定処理
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="pfX">0以外で演奏分析成功時にX行列が格納されたアドレス</param>
        /// <param name="pfY">0以外で演奏分析成功時にY行列が格納されたアドレス</param>
        /// <returns>0以外で処理失敗</returns>
        public Int32 ExtAnalysis(IntPtr hSom, ref float pfX, ref float pfY)
        {
            try
            {
                // pfX and pfY are passed by reference, so the engine writes the coordinates
                // straight into the caller's variables.
                return somExtAnalysis(hSom, ref pfX, ref pfY);
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.Write(Ex.ToString());
                throw;
            }
        }

		/// <summary>
        /// som1PtGetHeapBytes : 一経路演奏分析に必要なインスタンスバッファーサイズを取得する
        /// </summary>
        /// <returns>必要なバッファサイズ</returns>
		public UInt32 OnePathGetHeapBytes()
		{
			UInt32 unByte = som1PtGetHeapBytes();
			return unByte;
		}

		/// <summary>
        /// som1PtCreateInstance : 一経路演奏分析インスタンスの生成(ギガまで対応)
        /// </summary>
        /// <param name="pHeap">ヒープ</param>
        /// <param name="unBytes">ヒープ長さ</param>
        /// <param name="unFsId">周波数</param>
        /// <param name="unChannel">チャンネル数</param>
        /// <param name="ulMsec">楽曲長さ</param>
        /// <returns>インスタンスハンドル、NULLの場合失敗</returns>
		public IntPtr OnePathZapCreateInstance(IntPtr pHeap, UInt32 unBytes, MIRS_ID unFsId, UInt32 unChannel, UInt32 ulMsec)
		{
			
            try
			{
				// Unlike the Zap and Ext creators, which pass a managed byte array, this one takes
				// the heap as an unmanaged pointer. AnalyzeOnePath supplies memory from
				// Marshal.AllocHGlobal, which the garbage collector never moves.
				return som1PtCreateInstance(pHeap, unBytes, (UInt32)unFsId, unChannel, ulMsec);
			}
			catch (Exception)
			{
                throw;
			}
		}

        /// <summary>
        /// som1PtRelease : 一経路演奏分析インスタンスの解放
        /// </summary>
        /// <param name="hSom">インスタンス</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        public Int32 OnePathZapRelease(IntPtr hSom)
        {
            try
            {
                return som1PtRelease(hSom);
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.Write(Ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// som1PtAddData : 入力データの追加
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="apnSound">データバッファ</param>
        /// <param name="unCount">データサンプル数(演奏チャンネル加算)</param>
        /// <returns>0で解放成功、0以外で未定義エラー</returns>
        public Int32 OnePathZapAddData(IntPtr hSom, Int16[] apnSound, UInt32 unCount)
        {
            try
            {
                return som1PtAddData(hSom, apnSound, unCount);
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.Write(Ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// MusicSommelier.dllのを用いた一経路演奏分析処理
        /// </summary>
        /// <param name="hSom">インスタンスハンドル</param>
        /// <param name="pfX">X行列のアドレス</param>
        /// <param name="pfY">Y行列のアドレス</param>
        /// <param name="pfZapSec">演奏位置のアドレス</param>
        /// <returns>処理の正常を表すフラグ</returns>
		public Int32 OnePathZapAnalysis(IntPtr hSom, ref float pfX, ref float pfY, ref float pfZapSec)
        {
	
            try
            {
                // All three outputs are written through ref, which lets AnalyzeOnePath pass the
                // fields of its ref AnalyzedData directly.
                return som1PtAnalysis(hSom, ref pfX, ref pfY, ref pfZapSec);
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.Write(Ex.ToString());
                throw;
            }
        }
     
        #endregion


		/// <summary>
		/// サンプリング周波数を列挙型に変換する。
		/// </summary>
		/// <param name="samplingFreq">サンプリング周波数</param>
		/// <returns>MUSIC SOMMELIERサンプリング周波数ID</returns>
		private MusicSommelier.MIRS_ID GetSamplingFreqID(uint samplingFreq)
		{
            // Only exact matches are mapped. For example, 44100 gives FS44K, while a near rate
            // such as 44000 or an unlisted one such as 96000 falls through to NONE.
            MusicSommelier.MIRS_ID nSamplingFreqID = MusicSommelier.MIRS_ID.NONE;
			if (samplingFreq.Equals(44100))
			{
				nSamplingFreqID = MusicSommelier.MIRS_ID.FS44K;
			}
			else if (samplingFreq.Equals(22050))
			{
				nSamplingFreqID = MusicSommelier.MIRS_ID.FS22K;
			}
			else if (samplingFreq.Equals(32000))
			{
				nSamplingFreqID = MusicSommelier.MIRS_ID.FS32K;
			}
			else if (samplingFreq.Equals(48000))
			{
				nSamplingFreqID = MusicSommelier.MIRS_ID.FS48K;
			}
			return nSamplingFreqID;
		}


        /// <summary>
        /// 演奏位置の算出
        /// </summary>
        /// <param name="backgroundAnalyze">バックグラウンド解析</param>
        /// <param name="filePath">パス</param>
        /// <param name="fileSize">ファイルサイズ</param>
        /// <param name="duration">楽曲長さ</param>
        /// <param name="sampling">サンプリング周波数</param>
        /// <param name="channel">チャンネル数</param>
        /// <param name="analyzedData">解析結果格納先</param>
        /// <param name="callBackHandler">進捗通知</param>
        /// <returns>成否</returns>
		public bool AnalyzeOnePath(bool backgroundAnalyze, string filePath , uint fileSize, uint duration, uint sampling, uint channel, ref AnalyzedData analyzedData , ProgressNotifyEventHandler callBackHandler)
		{
			// Start time for the elapsed-time trace that is written only after a successful
			// analysis.
			int int_startTick = Environment.TickCount;
			bool ret = false;
			
			// The outputs are cleared first, so every early return leaves zeros in the caller's
			// struct.
			analyzedData.X = 0;
			analyzedData.Y = 0;
			analyzedData.ZapPos = 0;
			analyzedData.Nrm_Peak = 0;
			analyzedData.Nrm_Avg = 0;
			
			#region 演奏位置分析対象とすべき条件か確認。条件を満たしていなければ即座にreturnで抜ける
			// duration is in milliseconds. Anything under 20000 is rejected; for example, 19999
			// returns false while 20000 continues.
			if (duration < 20 * 1000)
			{
				// 曲の再生時間が20秒以下 (曲が完全に取込まれていない)
				return false;
			}
// QANDA(5213)修正 2009/07/01 ファイル未取込み時の対処を追加
            if (false == System.IO.File.Exists(filePath))
            {
                //ファイルが存在しない
                return false;
            }
// QANDA(5213)修正 2009/07/01 ファイル未取込み時の対処を追加
			#endregion

			#region Songデータの取込み
			IList<ISongFile> songFile_List = new List<ISongFile>();
			
			// Only the first file found for the path is used from here on, both for the song info
			// and for the PCM reader.
			songFile_List = SongFinder.find(filePath);
			if (songFile_List.Count <= 0)
			{
				//ファイルの取込みに失敗
				return false;
			}
			
			// A null song info rejects the file. For M4A, the bit-depth check is skipped and the
			// rate is forced to 44100 whatever the sampling argument says. Every other format must
			// report 16-bit samples.
			ISongInfo songInfo = songFile_List[0].readSongInfo();
			if (songInfo == null)
			{
				return false;
			}
			else if (songInfo.FILE_EXT == "m4a")
			{
                // チェックしないことにした。M4Aの場合Nativeで Music SOMMELIERには量子化ビットで16で渡す。
				// メモ MusicSommelierの対応周波数は [44,100, 48,000, 32,000, 22,050] Hz (16bit/2ch)
				sampling = 44100;
			}
            else if (16 != songInfo.SAMPLE_BIT)
            {
                return false;
            }
			#endregion

			#region パラメータの整合
			// パラメータの確認 周波数
			MusicSommelier.MIRS_ID nFsID = GetSamplingFreqID(sampling);
			// These rejections happen before any unmanaged memory is allocated, so they return
			// without cleanup.
			if (nFsID.Equals(MusicSommelier.MIRS_ID.NONE))
			{
				//我々の周波数ファミリではないNG
				return false;
			}
			
			// パラメータの確認 チャンネル数
			if (channel != 1 && channel != 2)
			{
				//1,2Chしか対応していない
				return false;
			}
			#endregion


			// Both start at zero so the finally block frees only what was actually created.
			IntPtr ApInstanceHeap = IntPtr.Zero;
			IntPtr hSom = IntPtr.Zero;
			UInt32 nMemByte = 0;


			//演奏位置分析は曲の途中から始めるので、解析関数に渡す値が演奏時間に見合った値になるように調整する。
			//解析処理に引き渡す解析時間を調整する(解析開始時間が演奏時間の実行値も綺麗に処理できるような形*4秒単位程度)
			UInt32 nPrepareZap = duration/2;
			// The target length in ms is half the song, kept between 20 s and 180 s. For example,
			// 300000 ms gives 150000; 480000 gives 240000, clamped to 180000; and 30000 gives
			// 15000, raised to 20000.
			if (nPrepareZap > 180 * 1000)
			{ 
                //ヒープサイズは3分以内
				nPrepareZap = 180 * 1000; 
			}
			if (nPrepareZap < 20 * 1000)
			{ 
                //ヒープは座標点生成用に最低楽曲20秒分は解析する
				nPrepareZap = 20 * 1000;
			}
           
			// Declared outside the try block so that finally can close it; it stays null until the
			// reader is obtained.
			BinaryReader reader = null;

			// Everything created from here on is undone in the finally block, including when a
			// read or a wrapper throws.
			try
			{
				#region 演奏位置分析関連初期化

				// 演奏分析に必要なインスタンスバッファーサイズを取得する
				nMemByte = OnePathGetHeapBytes();
				// 演奏分析をするためのヒープ(同時に[m_BinaryReader.BaseStream.Length] byte)
				ApInstanceHeap = Marshal.AllocHGlobal((int)nMemByte);
                // c#で.NET Framework 1.1は、Marshal.AllocHGlobal(1Gbyte)以上のメモリが確保できない。
                // GCにメモリが確保できないと判断されないように中のデータサイズを迫る
                GC.AddMemoryPressure(nMemByte);

				// The engine receives the full song duration, not the clamped target length.
				hSom = OnePathZapCreateInstance(ApInstanceHeap, nMemByte, nFsID, channel, duration); //ギガ対応に修正
				#endregion

				#region 演奏位置分析と正規化する時のScale計算

				// Starting at MIRS_E_SUCCESS keeps the read loop running until something sets
				// another code. The two calculators created next use blocks of
				// (sampling*channel)/512 and /1024 samples. At 44100 Hz stereo that is 172 and 86
				// samples, which is 86 and 43 frames, the same frame count as mono at that rate.
				int nRet = 0;
				
				// 正規化する時のScale計算
                INormalizeCalcurator[] nrmCalcurators = new INormalizeCalcurator[] { 
						new NormalizeCalcurator3((int)(sampling*channel) / 512),
						new NormalizeCalcurator3((int)(sampling*channel) / 1024)
					};


				#endregion


				#region 実演奏位置分析ループ

				#region BinaryReader処理

				//実環境ではギガ台のデータが流れてくるので、ストリームから抜き出して分析に渡す
				reader = songFile_List[0].getPCMReader();

				#endregion

				// Frames per block: one fifth of a second, or one fiftieth when analysing in the
				// background. For example, 44100 gives 8820 frames, or 882 in the background.
				int sampleRate = (int)(sampling / 5);
				if (backgroundAnalyze) 
				{
				 sampleRate /= 10;
				}
				// Sized for interleaved samples, so a stereo block of 8820 frames needs 17640
				// shorts.
				short[] ArraySong = new short[sampleRate * channel];

				// Number of frames to feed before stopping. nPrepareZap is divided down to whole
				// seconds first, so 150000 ms at 44100 Hz gives 150*44100 = 6615000 frames.
				UInt32 unChannelTiming = (UInt32)(nPrepareZap / 1000 * sampling);

				// addCnt counts the frames of the current block and is the count handed to
				// AddData. addCntTotal sums frames across all blocks for the progress value and
				// the stop test.
				UInt32 addCnt = 0;
				UInt32 addCntTotal = 0;
				do
				{
                    // A read error other than end of stream is written to the console and
                    // rethrown, leaving cleanup to the outer finally.
                    try
                    {
                        //非圧縮データのストリーム出力は「リトルエンディアン」(ファイル→Zap換算のデータの向きになる)
                        if (channel == 1)
                        {
                            for (addCnt = 0; addCnt < sampleRate; addCnt++)
                            {
                                // Each sample goes to both calculators as soon as it is read, so
                                // the loudness figures include samples from a partial block that
                                // hits end of stream.
                                ArraySong[addCnt] = reader.ReadInt16();

                                // 正規化するときのscale計算
                                foreach (var nrmCalcurator in nrmCalcurators)
                                {
                                    nrmCalcurator.Add(ArraySong[addCnt]);
                                }
                            }
                        }
                        else
                        {
                            UInt32 n = 0;
                            short l = 0;
                            short r = 0;
                            for (addCnt = 0; addCnt < sampleRate; addCnt++)
                            {
                                // Frame addCnt occupies slots 2*addCnt and 2*addCnt+1, left then
                                // right.
                                n = addCnt * 2;
                                l = reader.ReadInt16();
                                r = reader.ReadInt16();
                                ArraySong[n] = l;
                                ArraySong[n + 1] = r;

                                // 正規化するときのscale計算
                                foreach (var nrmCalcurator in nrmCalcurators)
                                {
                                    // Both channel samples go in one call. NormalizeCalcurator3
                                    // counts each value separately, which is why its block size
                                    // was multiplied by channel.
                                    nrmCalcurator.Add(l, r);
                                }
                            }
                        }
                    }
                    catch (EndOfStreamException eof)
                    {
                        //全て読み取った時には解析側でエラーとするように、解析側へ0で返る処理を
                        nRet = (int)MusicSommelier.MS_ERRORCODE. MIRS_E_ADD_END;
                        // break leaves the do-while at once, so frames read into this partial
                        // block never reach AddData. nRet is MIRS_E_ADD_END, so the analysis still
                        // runs on what was added earlier.
                        break;
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("ReadInt16 Exception Error({0})",err.Message);
                        throw;
                    }

					if (nRet != (int)MusicSommelier.MS_ERRORCODE. MIRS_E_ADD_END) // EOFの無視エラー(解析時間終了はEOF)
					{
						//AddDataでPos30secあたりまで分析し、PosAddCnt32768(fs)Cntで解析した値からZapPosを追い出す
						nRet = OnePathZapAddData(hSom, ArraySong, addCnt);

						addCntTotal += addCnt;
						if (callBackHandler != null)
						{
							int val = 0;
							// Percentage of the target frame count fed so far, truncated and
							// clamped to 0..100. For example, 882000 of 6615000 frames gives 13.
							val = (int)((((float)addCntTotal / (float)unChannelTiming) * 100));
							
							val = Math.Max(0,Math.Min(val,100));
							// A false return becomes MIRS_E_CANCEL, which ends the loop and skips
							// the analysis, so the method returns false. It is not applied when
							// AddData has just returned MIRS_E_ADD_END.
							if (callBackHandler != null && callBackHandler(val, 100) == false)
							{
								if ((int)MS_ERRORCODE.MIRS_E_ADD_END != nRet)
								{ //解析が完了していない場合は隙をみてキャンセル措置。
									nRet = (int) MS_ERRORCODE.MIRS_E_CANCEL;
								}
							}
						}
						// This test runs after the cancel check, so reaching the target frame
						// count overrides a cancel or an AddData status from the same block, and
						// the analysis then runs.
						if( unChannelTiming <= addCntTotal )
						{ //想定している解析時間に達した場合は、if文を無視できるループ処理に持っていく
							nRet = (int)MusicSommelier.MS_ERRORCODE. MIRS_E_ADD_END; //解析区間の終了と見做す。
						}
					}
				} while (nRet == (int)MusicSommelier.MS_ERRORCODE. MIRS_E_SUCCESS);
				#endregion

				//演奏位置分析実行 	次のパスの処理を実行することはない

				if ((int)MusicSommelier.MS_ERRORCODE.MIRS_E_ADD_END == nRet)
				{
					// The engine writes X, Y and ZapPos straight into the caller's struct through
					// the ref fields.
					nRet = OnePathZapAnalysis(hSom, ref analyzedData.X, ref analyzedData.Y, ref analyzedData.ZapPos);
					if (nRet == (int)MusicSommelier.MS_ERRORCODE. MIRS_E_SUCCESS)
					{
						// True only when the feed ended with MIRS_E_ADD_END and the analysis also
						// returned MIRS_E_SUCCESS.
						ret = true;
                        System.Diagnostics.Trace.WriteLine("\r\n\r\n[" + filePath + "][" + analyzedData.ZapPos +"] ");


                        double temp_Nrm;
                        // Scales the value so that a magnitude of 0x8000, the full 16-bit scale,
                        // maps to 10000, then rounds; an average of 16384 gives 5000. Nrm_Peak is
                        // the shorter-block calculator's largest block average, not its
                        // single-sample peak.
                        temp_Nrm = System.Math.Round( nrmCalcurators[0].GetAverage() * 100 * 100 / 0x8000 );
                        analyzedData.Nrm_Peak = (int)temp_Nrm;

                        temp_Nrm = System.Math.Round(nrmCalcurators[1].GetAverage() * 100 * 100 / 0x8000);
                        analyzedData.Nrm_Avg = (int)temp_Nrm;

                        // The first trace prints the first calculator's single-sample peak and the
                        // second calculator's block average; the second trace prints the scaled
                        // figures.
                        System.Diagnostics.Trace.WriteLine("WriteNormalize:" + nrmCalcurators[0].GetPeak() + "," + nrmCalcurators[1].GetAverage());
                        System.Diagnostics.Trace.WriteLine("WriteNormalize:" + analyzedData.Nrm_Peak + "," + analyzedData.Nrm_Avg);

                        System.Diagnostics.Trace.WriteLine("analyzeOnePath minusTei = " + (Environment.TickCount - int_startTick));
					}
				}
			}
			finally
			{
                // Runs on every exit, including exceptions from reads or wrappers. The instance is
                // released before the heap it was created in is freed.
                if (hSom != IntPtr.Zero)
                {
                    // インスタンスの解放
                    OnePathZapRelease(hSom);
                    hSom = IntPtr.Zero;
                }
                // RemoveMemoryPressure receives the same nMemByte given to AddMemoryPressure. The
                // pair stays balanced because both run only after the allocation succeeded.
                if (ApInstanceHeap != IntPtr.Zero)
                {
                    // ヒープの解放
                    Marshal.FreeHGlobal(ApInstanceHeap);
                    ApInstanceHeap = IntPtr.Zero;
                    // c#で.NET Framework 1.1は、Marshal.AllocHGlobal(1Gbyte)以上のメモリが確保できない。
                    // GCにメモリが確保できないと判断されないように中のデータサイズを迫る
                    GC.RemoveMemoryPressure(nMemByte);

                }


                // BinaryReader.Close also closes the underlying stream.
                if (reader != null)
                {
                    // ストリームのクローズ
                    reader.Close();
                }
			}
			// False on every rejection, on cancellation, and on analysis failure. Exceptions
			// propagate after cleanup.
			return ret;
		}

        /// <summary>
        /// AnalyzeOnePath creates the engine instance and its heap per call and releases both in
        /// its finally block, so no engine instance outlives a call and nothing is left to free here.
        /// </summary>
        public void Dispose()
        {
        }

        #region interface INormalizeCalcurator
        /// <summary>
        /// Loudness accumulator fed one frame per Add call, carrying one or two samples. What
        /// GetPeak and GetAverage report depends on the implementation.
        /// </summary>
        private interface INormalizeCalcurator
        {
            void Clear();
            void Add(params Int16[] vals);
            int GetPeak();
            double GetAverage();
        }

        /// <summary>
        /// 10秒間の各時刻の最大ピーク値リストから求める
        /// 一応Normalize値の計算
        /// </summary>
        private class NormalizeCalcurator : INormalizeCalcurator
        {
            protected readonly int _fs;

            /// <summary>
            /// Number of Add calls per unit, fs*10/75; for example, fs 44100 gives 5880 calls. Each
            /// call counts once, however many samples it carries.
            /// </summary>
            protected readonly int _samplesOfUnit_Max;
            protected int _peakOfUnit;
            protected int _samplesOfUnit;
            /// <summary>
            /// Per-unit peaks, kept in descending order by sorting and reversing after every
            /// insert.
            /// </summary>
            protected System.Collections.Generic.List<int> _peakList = new List<int>();

            public NormalizeCalcurator(int fs)
            {
                _fs = fs;
                _samplesOfUnit_Max = fs * 10 / 75; //10/75秒あたりの値

                _peakOfUnit = 0;
                _samplesOfUnit = 0;
            }
            public virtual void Clear()
            {
                _samplesOfUnit = 0;
                _peakOfUnit = 0;
                _peakList.Clear();
            }
            public virtual void Add(params Int16[] vals)
            {
                for (int sIdx = 0; sIdx < vals.Length; sIdx++)
                {
                    // The unit peak is the largest magnitude among all samples passed since the
                    // last unit closed.
                    _peakOfUnit = _peakOfUnit < Math.Abs(vals[sIdx]) ? Math.Abs(vals[sIdx]) : _peakOfUnit;
                }
                _samplesOfUnit++;

                if (_samplesOfUnit_Max <= _samplesOfUnit)
                {//リスト登録条件
                    // A unit closes only after a full count of calls, so a trailing partial unit
                    // never enters the list.
                    _peakList.Add(_peakOfUnit);
                    _peakList.Sort();
                    _peakList.Reverse();
                    _peakOfUnit = 0;
                    _samplesOfUnit = 0;
                }
            }
            public virtual int GetPeak()
            {
                if (0 >= _peakList.Count) return 0;
                // Index 0 is the largest unit peak because the list is kept in descending order.
                return _peakList[0];
            }
            public virtual double GetAverage()
            {
                if (_peakList.Count < 1) return 0;

                // Averages the largest 90% of unit peaks; for example, 15 peaks give CNT 13. A
                // single peak gives 0, so CNT falls back to the full count.
                int CNT = _peakList.Count*9/10;
                if (CNT <= 0) CNT = _peakList.Count;

                long sum = 0;
                for (int i = 0; i < CNT; i++)
                {
                    sum += _peakList[i];
                }

                return (double)sum / CNT;
            }
        }

        /// <summary>
        /// 一定時間ごとのサンプルの平均値の最大値を求める
        /// </summary>
        private class NormalizeCalcurator2 : INormalizeCalcurator
        {
            protected int _peakOfAll;
            /// <summary>
            /// Holds the magnitudes of the current block. Every slot is overwritten before the next
            /// average, so Clear does not need to zero it.
            /// </summary>
            protected int[] _samplesOfUnitBuffer;
            protected int _nextIndex;
            protected int _peakOfAverage;
            public NormalizeCalcurator2(int unitCount)
            {
                _samplesOfUnitBuffer = new int[unitCount];
                _nextIndex = 0;
                _peakOfAll = 0;
                _peakOfAverage = 0;
            }
            public virtual void Clear()
            {
                _nextIndex = 0;
                _peakOfAll = 0;
                _peakOfAverage = 0;
            }
            public virtual void Add(params Int16[] vals)
            {
                foreach (Int16 val in vals)
                {
                    int posVal = Math.Abs(val);
                    _peakOfAll = Math.Max(_peakOfAll, posVal);
                    _samplesOfUnitBuffer[_nextIndex++] = posVal;

                    if (_samplesOfUnitBuffer.Length <= _nextIndex)
                    {
                        long sum = 0;
                        foreach (int v in _samplesOfUnitBuffer)
                        {
                            sum += v;
                        }
                        // Truncated integer block average. Only the largest over all completed
                        // blocks is kept.
                        int ave = (int)(sum / _samplesOfUnitBuffer.Length);

                        _peakOfAverage = Math.Max(_peakOfAverage, ave);

                        _nextIndex = 0;
                    }
                }
            }
            public virtual int GetPeak()
            {
                // Largest single-sample magnitude seen since construction or Clear.
                return _peakOfAll;
            }
            public virtual double GetAverage()
            {
                return _peakOfAverage;
            }
        }
		
		/// <summary>
        /// 一定時間ごとのサンプルの平均値の最大値を求める
        /// 処理内容を最小化
        /// </summary>
        private class NormalizeCalcurator3 : INormalizeCalcurator
        {
            protected int _peakOfAll;
            protected int _nextIndex;
            protected int _peakOfAverage;
			
			/// <summary>
			/// Number of samples, not frames, that make one block.
			/// </summary>
			protected int _unitCount;
			/// <summary>
			/// Running sum of magnitudes for the current block, held in a long to give headroom
			/// beyond int.
			/// </summary>
			protected long _sumUnit;
			
            public NormalizeCalcurator3(int unitCount)
            {
				_unitCount = unitCount;
				_sumUnit = 0;
                _nextIndex = 0;
                _peakOfAll = 0;
                _peakOfAverage = 0;
            }
            public virtual void Clear()
            {
				_sumUnit = 0;
                _nextIndex = 0;
                _peakOfAll = 0;
                _peakOfAverage = 0;
            }
            public virtual void Add(params Int16[] vals)
            {
                foreach (Int16 val in vals)
                {
                    int posVal = Math.Abs((int)val);
                    // The sample is widened to int before Math.Abs, so a sample of -32768
                    // gives a magnitude of 32768.
                    if(_peakOfAll<posVal)_peakOfAll = posVal;

                    _sumUnit += posVal;

					_nextIndex++;
					
                    if (_unitCount <= _nextIndex)
                    {
                        // Truncated block average; for example, 86 magnitudes summing to 860000
                        // give 10000. Samples left in an unfinished block when input ends never
                        // reach _peakOfAverage.
                        int ave = (int)(_sumUnit / _unitCount);
						
                        if(_peakOfAverage<ave)_peakOfAverage = ave;
						
						_sumUnit = 0;
                        _nextIndex = 0;
                    }
                }
            }
            public virtual int GetPeak()
            {
                // Largest single-sample magnitude seen since construction or Clear.
                return _peakOfAll;
            }
            public virtual double GetAverage()
            {
                // Returns the largest completed-block average, which AnalyzeOnePath scales into
                // Nrm_Peak and Nrm_Avg.
                return _peakOfAverage;
            }
        }
        
        #endregion
    }
}

/*
 * Decodes a media file's audio through QuickTime into 16-bit PCM and packages it as an in-memory
 * WAV byte array. InitializeQuickTime must succeed first, because it sets the flag that Extract
 * checks, and TerminateQuickTime shuts QuickTime down afterwards. Extract is a lazy iterator: it
 * opens the file as a movie, starts an audio extraction session, sets the output format and start
 * time, and then yields one-second chunks copied out of an unmanaged buffer. Its finally block
 * releases the buffer, the session and the movie. Extractor puts a 44-byte WAV header in front,
 * appends each chunk, and then patches the header's size and format fields from the _asbd that
 * Extract stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zalnodor.Utility;

using System.Runtime.InteropServices;

namespace Zalnodor.Music.File
{	
	/// <summary>
	/// Holds one movie handle and one negotiated format at a time, and Extract overwrites both, so
	/// each instance should run only one extraction at a time.
	/// </summary>
	public class QTMLWrapper
	{
		// Boolean to see whether the QuickTime has been initialized
		private bool _initialialized = false;		

		/// <summary>
		/// Reset to 0 when Extract starts, set to 100 in its finally block, and passed to the
		/// progress callback after each chunk is appended.
		/// </summary>
		private int _extractPercentage = 0;

		/// <summary>
		/// The output format that the most recent Extract requested from the session; it holds
		/// default values until a session has been configured.
		/// </summary>
		public QTMLClient.AudioStreamBasicDescription Asbd
        {
			get { return _asbd; }
        }

		/// <summary>
		/// Non-zero only while an extraction is running, because Extract's finally block disposes
		/// the movie and sets this back to zero.
		/// </summary>
		public IntPtr TheMovie
        {
            get { return theMovie; }
        }

		#region - variable to be destructed -

		private IntPtr theMovie = IntPtr.Zero;

		private QTMLClient.AudioStreamBasicDescription _asbd = new QTMLClient.AudioStreamBasicDescription();

		public QTMLWrapper()
        {
			
		}

		#endregion
		#region - QuickTime Initialize , Terminate function -
		public bool Initialized
		{
			get
			{
				return this._initialialized;
			}
	       
		}

		/// <summary>
		/// Stops at the first non-zero error code and leaves _initialialized false, so a later
		/// Extract throws instead of calling into an unready QuickTime.
		/// </summary>
		public bool InitializeQuickTime()
		{		
			// Initialize QTML
			short err = QTMLClient.InitializeQTML( 0 );
			if( err != 0)
			{
				return false;
			}			
			
			// Initialize QuickTime 
			err = QTMLClient.EnterMovies();
			if( err != 0)
			{
				return false;
			}

			this._initialialized = true;

			return true;
		}

        /// <summary>
        /// Throws if QuickTime was never initialized, and disposes any movie still open before
        /// exiting Movies and QTML, in the reverse order of setup.
        /// </summary>
        public void TerminateQuickTime()
        {
            if (!this._initialialized)
            {
                throw new Exception("QuickTime uninitialized.　[TerminateQuickTime]");
            }

            if (theMovie != System.IntPtr.Zero)
            {
                QTMLClient.DisposeMovie(theMovie);
            }
            QTMLClient.ExitMovies();
            QTMLClient.TerminateQTML();
		}
		#endregion

        public delegate void QTProgressNotifyCallback(int now);

        /// <summary>
        /// Returns false on cancellation, leaving pcmData with a partial body and an unpatched
        /// header. Returns true once every chunk is appended and the header fields are filled in.
        /// Because cancellationPending is passed by ref, a change the caller makes to its variable
        /// is seen at the next chunk.
        /// </summary>
        public bool Extractor(string inFileName, ref byte[] pcmData, ref bool cancellationPending, QTProgressNotifyCallback callback)
        {
            if (callback == null)
            {
                // A null callback becomes a no-op, so the calls below need no null checks.
                callback = (percent)=>{};
            }

            callback(0);
            // WAV Headder appending.
            pcmData = new byte[]
            {
                0x52, 0x49, 0x46, 0x46,     // "RIFF"
                0x24, 0xEB, 0x08, 0x03,     // RIFF chunk size
                0x57, 0x41, 0x56, 0x45,     // "WAVE"
                0x66, 0x6D, 0x74, 0x20,     // "fmt "
                0x10, 0x00, 0x00, 0x00,     // fmt chunk size
                0x01, 0x00,                 // PCM
                0x02, 0x00,                 // channels
                0x44, 0xAC, 0x00, 0x00,     // sample rate
                0x10, 0xB1, 0x02, 0x00,     // byte rate
                0x04, 0x00,                 // block align
                0x10, 0x00,                 // bits per sample
                0x64, 0x61, 0x74, 0x61,     // "data"
                0x00, 0x00, 0x00, 0x00      // data chunk size
            };


            int orgLen;
            foreach (byte[] data in this.Extract(inFileName))
            {
                // Skips the empty chunk that Extract yields once setup is done.
                if (data.Length > 0)
                {
                    orgLen = pcmData.Length;
                    Array.Resize(ref pcmData, orgLen + data.Length);
                    data.CopyTo(pcmData, orgLen);
                    callback(_extractPercentage);
                    if (cancellationPending)
                    {
                        // Leaving the foreach disposes the enumerator, which runs Extract's
                        // finally block, so the session and movie are released even on
                        // cancellation.
                        return false;
                    }
                }
            }
            // The RIFF size counts everything after the "RIFF" tag and this size field, so 8 bytes
            // are subtracted: 176400 bytes of audio give a total of 176444 and a RIFF size of
            // 176436.
            BitConverter
            .GetBytes(pcmData.Length - 8)
            .CopyTo(pcmData, 4);


            // The channel count comes from the format negotiated in Extract, not from the file's
            // original layout.
            BitConverter
            .GetBytes((short)this._asbd.mChannelsPerFrame)
            .CopyTo(pcmData, 22);


            // Byte rate equals bytes per frame times sample rate: for 2 channels, 4 × 44100 =
            // 176400.
            BitConverter
            .GetBytes((int)this._asbd.mBytesPerFrame * (int)this._asbd.mSampleRate)
            .CopyTo(pcmData, 28);


            BitConverter
            .GetBytes((short)this._asbd.mBytesPerFrame)
            .CopyTo(pcmData, 32);

            // The data chunk size is everything after the 44-byte header.
            BitConverter
            .GetBytes(pcmData.Length - 44)
            .CopyTo(pcmData, 40);
            callback(100);
            return true;
        }

		/// <summary>
		/// 読み込む NW_Music ファイル名を指定
		/// </summary>
		/// <param name="inFileName">NWファイル名パス入力</param>
		/// <returns>抽出した PCM データのブロック列</returns>
        public IEnumerable<byte[]> Extract(string inFileName)
        {
            // Declared outside the try block so the finally block can tell whether a session was
            // started.
            System.IntPtr extractionSessionRef = System.IntPtr.Zero;

            _extractPercentage = 0;
            QTMLClient.AudioBufferList abl = new QTMLClient.AudioBufferList();

            try
            {
                // Because Extract is an iterator, this check runs on the first MoveNext, not when
                // Extract is called.
                if (!this._initialialized)
                {
                    throw new System.ApplicationException("QuickTime uninitialized. [Extractor]");
                }

                // 読み込むファイルを FSSpec構造体に割り当てる
                QTMLClient.FSSpec theFSSpec = new QTMLClient.FSSpec();

                short resRefNum = -1;
                short actualResId = 0;
                bool dataRefWasChanged = false;
                short osErr = 0;
                string s = inFileName + "\0";
                IntPtr strPtr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(s);

                osErr = QTMLClient.NativePathNameToFSSpec(inFileName, ref theFSSpec, 0);
                if (osErr != 0)
                {
                    throw new System.ApplicationException(string.Format("QTMLWrapper : Extractor >> ERROR = NativePathNameToFSSpec [OSErr={0}]", osErr));
                }

                osErr = QTMLClient.OpenMovieFile(ref theFSSpec, ref resRefNum, '\0');
                if (osErr != 0)
                {
                    throw new System.ApplicationException(string.Format("QTMLWrapper : Extractor >> ERROR = OpenMovieFile [OSErr={0}]", osErr));
                }

                // The resource file is closed right after the movie has been created from it.
                osErr = QTMLClient.NewMovieFromFile(ref theMovie, resRefNum, ref   actualResId, null, 0, ref  dataRefWasChanged);

                if (resRefNum != -1) QTMLClient.CloseMovieFile(resRefNum);
				
                QTMLClient.SetMovieActive(theMovie, true);

                //--------------------------------
                // 音声データ抽出の準備
                int osStatus = 0;
                uint flags = 0;
                // flags goes in as 0 here, and the same variable later receives FillBuffer's
                // output flags, which end the loop.
                osStatus = QTMLClient.MovieAudioExtractionBegin(theMovie, flags, out extractionSessionRef);
                if (osStatus != 0)
                {
                    throw new System.ApplicationException(string.Format("QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionBegin [OSErr={0}]", osStatus));
                }

                // 基本書式の取得
                uint propertyClass = QTMLClient.Utility.FOUR_CHAR_CODE("xaud");
                uint PropertyID = QTMLClient.Utility.FOUR_CHAR_CODE("asbd");
                Type type = typeof(QTMLClient.AudioStreamBasicDescription);
                QTMLClient.AudioStreamBasicDescription asbd = new QTMLClient.AudioStreamBasicDescription();
                uint ioPropertyValueSize = (uint)Marshal.SizeOf(type);
                // Reads the session's default output description, so only the fields assigned
                // below are changed.
                osStatus = QTMLClient.MovieAudioExtractionGetProperty(extractionSessionRef, propertyClass, PropertyID, ioPropertyValueSize, ref asbd, 0);
                if (osStatus != 0)
                {
                    throw new System.ApplicationException(string.Format("QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionGetProperty [OSStatus={0}]", osStatus));
                }

                // 基本書式の設定変更
                asbd.mSampleRate = 44100;
                asbd.mFormatFlags = 12u;
                asbd.mBitsPerChannel = 16;
                // 2*mChannelsPerFrame == (mBitsPerChannel * mChannelsPerFrame)/8
                asbd.mBytesPerFrame = 2 * asbd.mChannelsPerFrame;
                asbd.mBytesPerPacket = asbd.mBytesPerFrame;

                osStatus = QTMLClient.MovieAudioExtractionSetProperty(extractionSessionRef, propertyClass, PropertyID, ioPropertyValueSize, ref asbd);
                // Stored before the status check, so Asbd shows the requested format even if
                // setting it failed.
                _asbd = asbd;

                if (osStatus != 0)
                {
                    throw new System.ApplicationException(string.Format("QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionSetProperty [OSStatus={0}]", osStatus));
                }

                // TimeRecordの取得
                QTMLClient.TimeRecord timeRec = new QTMLClient.TimeRecord();
                // A time value of zero in the movie's own time scale makes extraction start at the
                // beginning.
                timeRec.mTimeScale = QTMLClient.GetMovieTimeScale(theMovie);
                timeRec.mTimeBase = System.IntPtr.Zero;
                timeRec.mValue.hi = 0;
                timeRec.mValue.lo = 0;

                // TimeRecordの設定
                propertyClass = QTMLClient.Utility.FOUR_CHAR_CODE("xmov");
                PropertyID = QTMLClient.Utility.FOUR_CHAR_CODE("time");
                osStatus = QTMLClient.MovieAudioExtractionSetProperty(extractionSessionRef, propertyClass, PropertyID, (uint)Marshal.SizeOf(typeof(QTMLClient.TimeRecord)), ref timeRec);
                if (osStatus != 0)
                {
                    throw new System.ApplicationException(string.Format("QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionSetProperty [OSStatus={0}]", osStatus));
                }

                //--------------------------------
                // 音声データ抽出開始
                // 当テストではアプリケーションのデータバッファは１秒間ものとする
                int uintTime = 1;

                // バッファに溜められるフレーム数（MovieAudioExtractionFillBuffer 呼び出しで戻ってくるフレーム数）
                uint desiredNumFrames = (uint)(asbd.mSampleRate * uintTime);

                uint numFrames = desiredNumFrames;
                // One second of frames: 44100 frames × 4 bytes = 176400 bytes for stereo.
                uint bufsize = numFrames * asbd.mBytesPerFrame;

                // バッファリスト構造体にメモリを割当
                abl.mNumberBuffers = 1;
                abl.mBuffers = new QTMLClient.AudioBuffer[1];
                abl.mBuffers[0].mNumberChannels = asbd.mChannelsPerFrame;
                abl.mBuffers[0].mDataByteSize = bufsize;
                abl.mBuffers[0].mData = IntPtr.Zero;
                abl.mBuffers[0].mData = Marshal.AllocHGlobal((int)bufsize);

                // This empty chunk makes the caller's first MoveNext do all the opening and
                // configuring, so setup errors come out before any audio does.
                yield return new byte[0];

                // Runs until FillBuffer sets the lowest bit of flags; since flags is 0 on entry,
                // at least one fill always happens.
                while ((flags & 1u) == 0)
                {
                    // サンプリング数は、は毎回異なるので初期化
                    numFrames = desiredNumFrames;

                    // オーディオサンプルの読み込み
                    osStatus = QTMLClient.MovieAudioExtractionFillBuffer(extractionSessionRef, ref numFrames, ref abl, out flags);
                    if (osStatus != 0)
                    {
                        throw new System.ApplicationException(string.Format("QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionFillBuffer [OSStatus={0}]", osStatus));
                    }

                    // 取得したサンプリング数に応じてバッファのサイズを決め直す
                    // 全体が読み込み可能であれば desiredNumFrame
                    // 残り数しかなければ残りの数だけバッファのサイズ決定
                    uint mngBufSize = numFrames * asbd.mBytesPerFrame;
                   // Sized from the frame count that FillBuffer actually returned, which can be
                   // smaller at the end of the file: 22050 frames give 88200 bytes.
                   byte[] mngData = new byte[mngBufSize];

                    // Copied into a managed array because the next fill reuses the unmanaged
                    // buffer.
                    Marshal.Copy(abl.mBuffers[0].mData, mngData, 0, (int)mngBufSize);

                    _extractPercentage = 0;
                    yield return mngData;
                }
            }
            finally
            {
                // Frees the buffer only if it was allocated, since an exception thrown earlier
                // leaves mData at zero or mBuffers null.
                if (abl.mBuffers != null &&
                    0 < abl.mBuffers.Length &&
                    abl.mBuffers[0].mData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(abl.mBuffers[0].mData);
                    abl.mBuffers[0].mData = IntPtr.Zero;
                }

                if (extractionSessionRef != IntPtr.Zero)
                {
                    QTMLClient.MovieAudioExtractionEnd(extractionSessionRef);
                }

                if (theMovie != System.IntPtr.Zero)
                {
                    // Setting theMovie back to zero keeps TerminateQuickTime from disposing the
                    // same movie a second time.
                    QTMLClient.DisposeMovie(theMovie);
                    theMovie = System.IntPtr.Zero;
                }
                _extractPercentage = 100;
            }
        }
    }
}

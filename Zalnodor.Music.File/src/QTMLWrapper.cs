/*
 * Wraps QuickTime native calls to decode an audio file into 16-bit, 44100 Hz PCM bytes.
 * InitializeQuickTime must succeed first. Extract is a lazy iterator: it opens the movie, sets up
 * an extraction session and yields one chunk per fill call. Its finally block frees the native
 * buffer and ends the session. Extractor drives Extract, appends the chunks behind a fixed 44-byte
 * prefix, then patches size and format fields from the output description that Extract stored in
 * _asbd. TerminateQuickTime disposes any movie still open and shuts QuickTime down.
 */
namespace Zalnodor.Music.File
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Text;
	using System.Runtime.InteropServices;
	using Zalnodor.Music.Types;

	public class QTMLWrapper
	{
		/// <summary>
		/// Set only after both startup calls return zero; Extract and TerminateQuickTime throw
		/// while it is false.
		/// </summary>
		private bool _initialialized = false;			
		public bool Initialized { get { return this._initialialized;}}

		private int _extractPercentage = 0;

		/// <summary>
		/// Movie handle created by Extract and zeroed in its finally block, so TerminateQuickTime
		/// disposes it only if it is still set.
		/// </summary>
		private IntPtr theMovie = IntPtr.Zero;

		/// <summary>
		/// Holds default values until an Extract run reaches its set-property step, after which it
		/// describes the PCM being produced.
		/// </summary>
		private QTMLClient.AudioStreamBasicDescription _asbd = new QTMLClient.AudioStreamBasicDescription();
		public QTMLClient.AudioStreamBasicDescription Asbd { get { return this._asbd; } }

		public delegate void QTProgressNotifyCallback(int now);
		private static QTProgressNotifyCallback cb;
		public IntPtr TheMovie { get { return this.theMovie;} }

	
		public QTMLWrapper()
		{
		}
		
		#region Init & Term
				
		/// <summary>
		/// Stops at the first nonzero status and returns false, leaving the flag unset; the library
		/// must be initialized before EnterMovies.
		/// </summary>
		public bool InitializeQuickTime()
		{
			short mErr;

			// QuickTime for Mediaライブラリの初期化
			mErr = QTMLClient.InitializeQTML(0);
			if (mErr != 0)
			{
				return false;
			}
			// QuickTimeの初期化
			mErr = QTMLClient.EnterMovies();
			if (mErr != 0)
			{
				return false;
			}

			this._initialialized = true;
			return true;
		}
		
		public void TerminateQuickTime()
		{
			if (!this._initialialized)
			{
				throw new System.Exception(@"QuickTime uninitialized.　[TerminateQuickTime]");
			}

			if (theMovie != IntPtr.Zero)
			{
				QTMLClient.DisposeMovie(theMovie);
			}

			QTMLClient.ExitMovies();
			QTMLClient.TerminateQTML();
		}
		
		#endregion
				
		/// <summary>
		/// The cancellation flag is read through the reference after each nonempty chunk, so a
		/// change to the caller's variable during extraction stops the loop and returns false,
		/// leaving pcmData with the prefix and the chunks so far, unpatched.
		/// </summary>
		public bool Extractor(string inFileName, ref byte[] pcmData, ref bool cancellationPending, QTProgressNotifyCallback callback)
		{
			if (callback == null)
			{
				// A no-op stands in for a missing callback so later calls need no null checks.
				callback = new QTProgressNotifyCallback((percent) => { return; });
			}
			callback(0);
			// The code counts these 44 bytes as a prefix; the fields at offsets 4, 22, 28, 32 and
			// 40 are overwritten after extraction.
			pcmData = new byte[]
			{
				0x52,0x49,0x46,0x46,0x24,0xeb,0x08,0x03,0x57,0x41,0x56,0x45,0x66,0x6d,0x74,0x20,
				0x10,0x00,0x00,0x00,0x01,0x00,0x02,0x00,0x44,0xac,0x00,0x00,0x10,0xb1,0x02,0x00
				,0x04,0x00,0x10,0x00,0x64,0x61,0x74,0x61,0x00,0x00,0x00,0x00
			};
			// Leaving the loop through return disposes the enumerator, which runs Extract's
			// finally block and releases the native resources.
			foreach(byte[] chunk in this.Extract(inFileName))
			{
				// Skips the empty chunk that Extract yields first.
				if (chunk.Length > 0)
				{
					int n = pcmData.Length;
					Array.Resize(ref pcmData, n + chunk.Length);
					chunk.CopyTo(pcmData, n);
					callback(_extractPercentage);
					if (cancellationPending) return false;
				}
			}
			// Example: stereo gives mBytesPerFrame 4, and one second of audio gives 176400 data
			// bytes, 176444 in total. Offset 4 gets 176436, offset 22 gets 2, offset 28 gets 4 ×
			// 44100 = 176400, offset 32 gets 4 and offset 40 gets 176400.
			BitConverter.GetBytes(pcmData.Length - 8).CopyTo(pcmData, 4);
			BitConverter.GetBytes((Int16)this._asbd.mChannelsPerFrame).CopyTo(pcmData, 22);
			BitConverter.GetBytes((int)this._asbd.mBytesPerFrame * ((int)this._asbd.mSampleRate)).CopyTo(pcmData, 28);
			BitConverter.GetBytes((Int16)this._asbd.mBytesPerFrame).CopyTo(pcmData, 32);
			BitConverter.GetBytes(pcmData.Length - 44).CopyTo(pcmData, 40);
			callback(100);
			return true;
		}
		/// <summary>
		/// Because this is an iterator, nothing runs, not even the initialization check, until the
		/// first MoveNext.
		/// </summary>
		public IEnumerable<byte[]> Extract(string inFileName)
		{
			short			mErr;				// MacOSエラー情報格納用
			int				osStatus = 0;		// QuickTimeエラー情報格納用

			IntPtr extractionSessionRef = IntPtr.Zero;
			this._extractPercentage = 0;
			QTMLClient.AudioBufferList	abl = new QTMLClient.AudioBufferList();

			try
			{
				if (this._initialialized == false )
				{
					throw new ApplicationException("QuickTime uninitialized. [Extractor]");
				}
				

				// CFStringCreateWithCString()を使用して、読み込みファイルのPath指定値からCFStringRef型データへ変換
				int cfAllocator = QTMLClient.QTGetCFConstant("kCFAllocatorDefault");
				// The appended NUL terminates the UTF-8 bytes as the C string the native call
				// expects.
				byte[] utf8String = Encoding.UTF8.GetBytes(inFileName + "\0");
				IntPtr cfPath = QTMLClient.CFStringCreateWithCString(cfAllocator, utf8String,
					QTMLClient.CFStringBuiltInEncodings.kCFStringEncodingUTF8);
				if (cfPath != IntPtr.Zero)
				{
					// QTNewDataReferenceFromFullPathCFString
					IntPtr dataRef;
					int dataRefType;
					osStatus = QTMLClient.QTNewDataReferenceFromFullPathCFString(cfPath, QTMLClient.QTPathStyle.kQTNativeDefaultPathStyle, 0, 
						out dataRef, out dataRefType);
				
					// CFStringの削除
					QTMLClient.CFRelease(cfPath);
					// The path string is released as soon as the data reference exists; dataRef is
					// likewise disposed once the movie has been created from it.
					cfPath = IntPtr.Zero;

					if (osStatus != 0)
					{
						throw new ApplicationException(string.Format(@"QTMLWrapper : Extractor >> ERROR = QTNewDataReferenceFromFullPathCFString [OSStatus={0}]", osStatus));
					}
				
					mErr = 0;
					short resRefNum = -1;

					// NewMovieFromDataRef
					mErr = QTMLClient.NewMovieFromDataRef(out this.theMovie, QTMLClient.QTMovieFlags.newMovieActive, out resRefNum,
						dataRef, dataRefType);

					if (dataRef != IntPtr.Zero)
					{
						QTMLClient.DisposeHandle(dataRef);
						dataRef = IntPtr.Zero;
					}

				} 
				else 
				{
					throw new ApplicationException(string.Format(
						@"QTMLWrapper : Extractor >> ERROR = CFStringCreateWithCString [cfPath={0}]",
						(object)cfPath));
				} //if (cfPath)



				// MovieAudioExtractionBegin
				osStatus = QTMLClient.MovieAudioExtractionBegin(this.theMovie, 0, out extractionSessionRef);					
				if (osStatus != 0)
				{
					throw new ApplicationException(string.Format(@"QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionBegin [OSErr={0}]", (object)mErr));
				}
				
				uint PropertyClass = 0;
				uint PropertyID = 0;

				// kQTPropertyClass_MovieAudioExtraction_Audio
				PropertyClass = QTMLClient.Utility.FOUR_CHAR_CODE("xaud");
				// kQTMovieAudioExtractionAudioPropertyID_AudioStreamBasicDescription
				PropertyID = QTMLClient.Utility.FOUR_CHAR_CODE("asbd");
				

				// The source format is read first so its channel count survives; only rate, flags,
				// bit depth and sizes are overridden below.
				QTMLClient.AudioStreamBasicDescription asbd = new QTMLClient.AudioStreamBasicDescription();
				int propSize = Marshal.SizeOf(typeof(QTMLClient.AudioStreamBasicDescription));

				osStatus = QTMLClient.MovieAudioExtractionGetProperty(extractionSessionRef,
				PropertyClass, PropertyID, (uint)propSize, ref asbd, 0);

				if (osStatus != 0)
				{
					throw new ApplicationException(string.Format(@"QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionGetProperty [OSStatus={0}]",  osStatus));
				}

				// サンプリングレート44100Hz、16bit、リトルエンディアンの
				// スタンダードPCMに変換し出力するように設定する
				asbd.mSampleRate = 44100;
				asbd.mFormatFlags = 12;//kLinearPCMFormatFlagIsPacked | kLinearPCMFormatFlagIsSignedInteger;
				asbd.mBitsPerChannel = 16;
				// Sixteen bits is 2 bytes per channel; packed frames make bytes per frame 2 ×
				// channels, with one frame per packet.
				asbd.mBytesPerFrame = 2 * asbd.mChannelsPerFrame;
				asbd.mBytesPerPacket = asbd.mBytesPerFrame;
				osStatus = QTMLClient.MovieAudioExtractionSetProperty(extractionSessionRef,
					PropertyClass, PropertyID, (uint)propSize, ref asbd);
				// Stored before the status check, so Asbd already shows the requested format when
				// the set call fails.
				_asbd = asbd;
				if (osStatus != 0)
				{
					throw new ApplicationException(string.Format(@"QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionSetProperty [OSStatus={0}]", osStatus));
				}

				// Starts extraction at time zero in the movie's own time scale.
				QTMLClient.TimeRecord timeRec = new QTMLClient.TimeRecord();
				timeRec.mTimeScale = QTMLClient.GetMovieTimeScale(this.theMovie);
				timeRec.mTimeBase = IntPtr.Zero;
				timeRec.mValue.hi = 0;
				timeRec.mValue.lo = 0;

				PropertyClass = QTMLClient.Utility.FOUR_CHAR_CODE("xmov");
				PropertyID = QTMLClient.Utility.FOUR_CHAR_CODE("time");
				osStatus = QTMLClient.MovieAudioExtractionSetProperty(extractionSessionRef,
					PropertyClass, PropertyID, (uint)Marshal.SizeOf(typeof(QTMLClient.TimeRecord)), ref timeRec);
				if (osStatus != 0)
				{
					throw new ApplicationException(string.Format(@"QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionSetProperty [OSStatus={0}]", osStatus));
				}
				
				// MovieAudioExtractionFillBufferのサンプル
				// 	http://developer.apple.com/technotes/tn/tn2011.html
				// が参考になる
				
				int uintTime = 1;			// 1回に取得するデータ長(単位は秒)
				uint desiredNumFrames;				
				uint numFrames;
												
				// One second per fill: 44100 frames, so for stereo bufsize is 44100 × 4 = 176400
				// bytes.
				desiredNumFrames = (uint)(asbd.mSampleRate * uintTime);	// （設定）周波数*取得データ長(秒)
				numFrames = desiredNumFrames;

				uint bufsize = numFrames * asbd.mBytesPerFrame;
					
				abl.mNumberBuffers = 1;
				abl.mBuffers = new QTMLClient.AudioBuffer[abl.mNumberBuffers];
				abl.mBuffers[0].mNumberChannels = asbd.mChannelsPerFrame;
				abl.mBuffers[0].mDataByteSize = bufsize;
				abl.mBuffers[0].mData = IntPtr.Zero;

				// C# にアプリケーションの制御外のメモリを確保する
				abl.mBuffers[0].mData = Marshal.AllocHGlobal((int)bufsize);

				uint flags = 0;
				// Extract the audio

				yield return new byte[0];

				while (true)
				{
					// Reset each pass because the fill call overwrites numFrames with the frames
					// actually delivered, which can be fewer on the last fill.
					numFrames = desiredNumFrames;
					// MovieAudioExtractionFillBuffer
					osStatus = QTMLClient.MovieAudioExtractionFillBuffer(extractionSessionRef, ref numFrames, ref abl, out flags);
					if (osStatus != 0)
					{
						throw new ApplicationException(string.Format(@"QTMLWrapper : Extractor >> ERROR = MovieAudioExtractionFillBuffer [OSStatus={0}]", osStatus));
					}

					uint mngBufSize = numFrames * asbd.mBytesPerFrame;

					byte[] mngData = new byte[mngBufSize];
					// The data is copied into managed memory because the next fill overwrites the
					// native buffer.
					Marshal.Copy(abl.mBuffers[0].mData, mngData, 0, (int)mngBufSize);

					this._extractPercentage = 0;
					yield return mngData;

					// kQTMovieAudioExtractionComplete(0x00000001)が返ってきたらループを抜ける
					if ((flags & 0x00000001) != 0)
						break;
				}
			}
			finally
			{
				// C# で確保したメモリを開放する
				if (abl.mBuffers != null && 0 < abl.mBuffers.Length && abl.mBuffers[0].mData != IntPtr.Zero)
				{
					// Runs when enumeration ends, throws or is disposed early, so the buffer is
					// freed on every exit path after allocation.
					Marshal.FreeHGlobal(abl.mBuffers[0].mData);
					abl.mBuffers[0].mData = IntPtr.Zero;
				}

				// MovieAudioExtractionEnd
				if (extractionSessionRef != IntPtr.Zero)
					QTMLClient.MovieAudioExtractionEnd(extractionSessionRef);

				// Zeroing the handle keeps TerminateQuickTime from disposing the same movie a
				// second time.
				if (this.theMovie != IntPtr.Zero)
				{
					QTMLClient.DisposeMovie(theMovie);
					this.theMovie = IntPtr.Zero;
				}
				this._extractPercentage = 100;
			}
		}
	}
}

// Stand-in for QuickTime's C API (QTMLClient.dll) as the project declares it in the static class
// QTMLClient: movies are opened by probing the file with ffprobe, and movie audio extraction hands
// the decoding on to Debian's ffmpeg, which delivers the file's audio as the PCM asked for.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using QTOControlLib;

namespace Zalnodor.Music.File
{
	public static class QTMLClient
	{
		private const short noErr = 0;
		private const short paramErr = -50;
		private const short couldNotResolveDataRef = -2000;
		private const short noMovieFound = -2048;

		public enum CFStringBuiltInEncodings : uint
		{
			kCFStringEncodingUTF8 = 0x08000100
		}

		public enum QTPathStyle
		{
			kQTNativeDefaultPathStyle = -1
		}

		public enum QTMovieFlags
		{
			newMovieActive = 1
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct AudioStreamBasicDescription
		{
			public double mSampleRate;
			public uint mFormatFlags;
			public uint mBytesPerPacket;
			public uint mBytesPerFrame;
			public uint mChannelsPerFrame;
			public uint mBitsPerChannel;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct AudioBuffer
		{
			public uint mNumberChannels;
			public uint mDataByteSize;
			public IntPtr mData;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct AudioBufferList
		{
			public uint mNumberBuffers;
			public AudioBuffer[] mBuffers;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct wide
		{
			public int hi;
			public uint lo;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct TimeRecord
		{
			public wide mValue;
			public int mTimeScale;
			public IntPtr mTimeBase;
		}

		public static class Utility
		{
			public static uint FOUR_CHAR_CODE(string code)
			{
				return ((uint)code[0] << 24) | ((uint)code[1] << 16) | ((uint)code[2] << 8) | code[3];
			}
		}

		/// <summary>An open movie: the file and what ffprobe read from it.</summary>
		private class Movie
		{
			internal MediaInfo Info;
		}

		/// <summary>A movie audio extraction session: output format, start time and the ffmpeg decoding it.</summary>
		private class ExtractionSession
		{
			internal Movie Movie;
			internal AudioStreamBasicDescription Format;
			internal double StartSeconds;
			internal Process Decoder;
			internal Stream Output;
			/// <summary>Bytes left up to the end of the movie (the decoder may pad the last frame).</summary>
			internal long Left;
		}

		private static IntPtr NewRef(object o)
		{
			return GCHandle.ToIntPtr(GCHandle.Alloc(o));
		}

		private static T Deref<T>(IntPtr p) where T : class
		{
			return p == IntPtr.Zero ? null : GCHandle.FromIntPtr(p).Target as T;
		}

		private static void FreeRef(IntPtr p)
		{
			if (p != IntPtr.Zero)
				GCHandle.FromIntPtr(p).Free();
		}

		/// <summary>Fails (as without QuickTime) when ffmpeg/ffprobe cannot be run.</summary>
		public static short InitializeQTML(int flag)
		{
			return FFmpeg.Available ? noErr : (short)-2093;	// qtmlDllLoadErr
		}

		public static void TerminateQTML()
		{
		}

		public static short EnterMovies()
		{
			return noErr;
		}

		public static void ExitMovies()
		{
		}

		/// <summary>kCFAllocatorDefault is NULL.</summary>
		public static int QTGetCFConstant(string name)
		{
			return 0;
		}

		public static IntPtr CFStringCreateWithCString(int alloc, byte[] cStr, CFStringBuiltInEncodings encoding)
		{
			int length = Array.IndexOf(cStr, (byte)0);
			return NewRef(Encoding.UTF8.GetString(cStr, 0, length < 0 ? cStr.Length : length));
		}

		public static void CFRelease(IntPtr cf)
		{
			FreeRef(cf);
		}

		/// <summary>The data reference is the path itself; its type is 'alis'.</summary>
		public static int QTNewDataReferenceFromFullPathCFString(IntPtr filePath, QTPathStyle pathStyle, uint flags,
			out IntPtr outDataRef, out int outDataRefType)
		{
			string path = Deref<string>(filePath);
			outDataRef = path == null ? IntPtr.Zero : NewRef(path);
			outDataRefType = (int)Utility.FOUR_CHAR_CODE("alis");
			return path == null ? paramErr : noErr;
		}

		public static void DisposeHandle(IntPtr h)
		{
			FreeRef(h);
		}

		/// <summary>Opens the file the data reference names; a file ffprobe cannot read gives no movie.</summary>
		public static short NewMovieFromDataRef(out IntPtr m, QTMovieFlags flags, out short id, IntPtr dataRef, int dataRefType)
		{
			id = 0;
			m = IntPtr.Zero;
			string path = Deref<string>(dataRef);
			if (path == null)
				return couldNotResolveDataRef;
			MediaInfo info = FFmpeg.Probe(path);
			if (info == null)
				return noMovieFound;
			Movie movie = new Movie();
			movie.Info = info;
			m = NewRef(movie);
			return noErr;
		}

		public static void DisposeMovie(IntPtr theMovie)
		{
			FreeRef(theMovie);
		}

		public static int GetMovieTimeScale(IntPtr theMovie)
		{
			Movie movie = Deref<Movie>(theMovie);
			return movie == null ? 0 : movie.Info.BaseScale;
		}

		/// <summary>
		/// Starts a session whose format is, until changed, the movie's own rate and channels (as
		/// QuickTime, 32-bit float).
		/// </summary>
		public static int MovieAudioExtractionBegin(IntPtr m, uint flags, out IntPtr outSession)
		{
			outSession = IntPtr.Zero;
			Movie movie = Deref<Movie>(m);
			if (movie == null)
				return paramErr;
			ExtractionSession session = new ExtractionSession();
			session.Movie = movie;
			session.Format.mSampleRate = FFmpeg.Int(movie.Info.Tracks[0], "sample_rate");
			session.Format.mChannelsPerFrame = (uint)movie.Info.Channels;
			session.Format.mFormatFlags = 0x29;	// kAudioFormatFlagsNativeFloatPacked | NonInterleaved
			session.Format.mBitsPerChannel = 32;
			session.Format.mBytesPerFrame = 4;
			session.Format.mBytesPerPacket = 4;
			outSession = NewRef(session);
			return noErr;
		}

		public static int MovieAudioExtractionGetProperty(IntPtr session, uint inPropClass, uint inPropID, uint inPropValueSize,
			ref AudioStreamBasicDescription outPropValue, uint outPropValueSizeUsed)
		{
			ExtractionSession s = Deref<ExtractionSession>(session);
			if (s == null || inPropClass != Utility.FOUR_CHAR_CODE("xaud") || inPropID != Utility.FOUR_CHAR_CODE("asbd"))
				return paramErr;
			outPropValue = s.Format;
			return noErr;
		}

		/// <summary>The output format: ffmpeg delivers packed signed 16-bit PCM at any rate and channel count.</summary>
		public static int MovieAudioExtractionSetProperty(IntPtr session, uint inPropClass, uint inPropID, uint inPropValueSize,
			ref AudioStreamBasicDescription inPropValue)
		{
			ExtractionSession s = Deref<ExtractionSession>(session);
			if (s == null || s.Decoder != null || inPropClass != Utility.FOUR_CHAR_CODE("xaud") || inPropID != Utility.FOUR_CHAR_CODE("asbd")
				|| inPropValue.mBitsPerChannel != 16 || inPropValue.mChannelsPerFrame == 0
				|| inPropValue.mBytesPerFrame != 2 * inPropValue.mChannelsPerFrame)
				return paramErr;
			s.Format = inPropValue;
			return noErr;
		}

		/// <summary>The time extraction starts from.</summary>
		public static int MovieAudioExtractionSetProperty(IntPtr session, uint inPropClass, uint inPropID, uint inPropValueSize,
			ref TimeRecord inPropValue)
		{
			ExtractionSession s = Deref<ExtractionSession>(session);
			if (s == null || s.Decoder != null || inPropClass != Utility.FOUR_CHAR_CODE("xmov") || inPropID != Utility.FOUR_CHAR_CODE("time")
				|| inPropValue.mTimeScale <= 0)
				return paramErr;
			s.StartSeconds = (((long)inPropValue.mValue.hi << 32) | inPropValue.mValue.lo) / (double)inPropValue.mTimeScale;
			return noErr;
		}

		/// <summary>
		/// Fills the first buffer with up to ioNumberFrames frames of PCM from ffmpeg; at the end of
		/// the audio, outFlags gets kQTMovieAudioExtractionComplete (1).
		/// </summary>
		public static int MovieAudioExtractionFillBuffer(IntPtr session, ref uint ioNumberFrames, ref AudioBufferList ioData, out uint outFlags)
		{
			outFlags = 0;
			ExtractionSession s = Deref<ExtractionSession>(session);
			if (s == null || s.Format.mBitsPerChannel != 16 || ioData.mBuffers == null || ioData.mBuffers.Length == 0)
				return paramErr;
			if (s.Decoder == null)
			{
				s.Decoder = FFmpeg.Decode(s.Movie.Info.Path, s.StartSeconds, (int)s.Format.mSampleRate, (int)s.Format.mChannelsPerFrame);
				s.Output = s.Decoder.StandardOutput.BaseStream;
				double seconds = (double)s.Movie.Info.DurationUnits / s.Movie.Info.BaseScale - s.StartSeconds;
				s.Left = (long)Math.Round(Math.Max(0, seconds) * s.Format.mSampleRate) * s.Format.mBytesPerFrame;
			}
			int frameBytes = (int)s.Format.mBytesPerFrame;
			int wanted = (int)Math.Min(Math.Min(ioNumberFrames * (uint)frameBytes, ioData.mBuffers[0].mDataByteSize), s.Left) / frameBytes * frameBytes;
			byte[] data = new byte[wanted];
			int got = 0;
			while (got < wanted)
			{
				int n = s.Output.Read(data, got, wanted - got);
				if (n <= 0)
				{
					outFlags = 1;
					break;
				}
				got += n;
			}
			if (outFlags == 1)
			{
				s.Decoder.WaitForExit();
				if (s.Decoder.ExitCode != 0)
					return -2048;
			}
			got = got / frameBytes * frameBytes;
			s.Left -= got;
			if (s.Left == 0)
				outFlags = 1;
			Marshal.Copy(data, 0, ioData.mBuffers[0].mData, got);
			ioData.mBuffers[0].mDataByteSize = (uint)got;
			ioNumberFrames = (uint)(got / frameBytes);
			return noErr;
		}

		public static int MovieAudioExtractionEnd(IntPtr session)
		{
			ExtractionSession s = Deref<ExtractionSession>(session);
			if (s == null)
				return paramErr;
			if (s.Decoder != null)
			{
				try
				{
					if (!s.Decoder.HasExited)
						s.Decoder.Kill();
				}
				catch (InvalidOperationException)
				{
				}
				catch (System.ComponentModel.Win32Exception)
				{
					// ffmpeg ended between the check and the kill.
				}
				s.Decoder.Dispose();
			}
			FreeRef(session);
			return noErr;
		}
	}
}

using System;
using System.IO;

namespace Zalnodor.Utility
{
	/// <summary>
	/// static class provide Stream accessory functions
	/// </summary>
	public static class StreamUtility
	{
		private const int C_BUFFERSIZE = 4096;

		///<summary>
		/// Reads all bytes from input, and writes them to output.
		///</summary>
		/// <param name="inStream">inStream</param>
		/// <param name="outStream">outStream</param>
		public static void Copy( Stream inStream, Stream outStream )
		{
			byte[] buffer = new byte[C_BUFFERSIZE];
			int nRead;
			do
			{
				// Copies from the current positions until Read returns 0. An empty input writes
				// nothing.
				nRead = inStream.Read( buffer, 0, buffer.Length );
				if ( 0 < nRead )
				{
					outStream.Write( buffer, 0, nRead );
				}
			} while ( 0 < nRead );
		}

		/// <summary>
		/// Copy Block to Itself
		/// </summary>
		/// <param name="ioStream">I/O stream</param>
		/// <param name="posFrom">From position of copy source</param>
		/// <param name="size">Sizse of copy</param>
		/// <param name="posTo">To position of copy destination</param>
		public static void CopySelf( Stream ioStream, long posFrom, long size, long posTo )
		{
			if ( posFrom < 0 || posTo < 0 || size < 0 )
				throw new System.ArgumentException();

			if ( posFrom == posTo || size == 0 )
				return;

			// The ranges may overlap. An upward move copies from the end backwards and a downward
			// move copies from the start forwards, so no source byte is overwritten before it is
			// read.
			if ( posFrom < posTo )
			{
				copyUp( ioStream, posFrom, size, posTo );
				return;
			}
			copyDown( ioStream, posFrom, size, posTo );
		}

		/// <summary>
		/// Copy Block Up direction
		/// </summary>
		/// <remarks>
		/// posFrom &lt; posTo is necessary
		/// </remarks>
		/// <param name="ioStream">I/O stream</param>
		/// <param name="posFrom">From position of copy source</param>
		/// <param name="size">Sizse of copy</param>
		/// <param name="posTo">To position of copy destination</param>
		private static void copyUp( Stream ioStream, long posFrom, long size, long posTo )
		{
			if ( posTo < posFrom )
				throw new ArgumentException();

			byte[] buffer = new byte[C_BUFFERSIZE];

			// Example: posFrom 0, size 10000, posTo 100 copies 4096-byte chunks from 5904 and from
			// 1808, then the last 1808 bytes from 0.
			long posFromCur = posFrom + size;
			long posToCur = posTo + size;
			long sizeRest = size;

			while ( 0 < sizeRest )
			{
				int nSize = (int)Math.Min( buffer.Length, sizeRest );

				posFromCur -= nSize;
				posToCur -= nSize;

				ioStream.Position = posFromCur;
				int nRead = ioStream.Read( buffer, 0, nSize );
				// A short read throws instead of writing a partial chunk, so a source range past
				// the end fails.
				if ( nRead < nSize )
					throw new EndOfStreamException();

				ioStream.Position = posToCur;
				ioStream.Write( buffer, 0, nRead );

				sizeRest -= nRead;
			}

			ioStream.Flush();
		}

		/// <summary>
		/// Copy Block Down direction
		/// </summary>
		/// <remarks>
		/// posFrom &gt; posTo is necessary
		/// </remarks>
		/// <param name="ioStream">I/O stream</param>
		/// <param name="posFrom">From position of copy source</param>
		/// <param name="size">Sizse of copy</param>
		/// <param name="posTo">To position of copy destination</param>
		private static void copyDown( Stream ioStream, long posFrom, long size, long posTo )
		{
			if ( posFrom < posTo )
				throw new ArgumentException();

			byte[] buffer = new byte[C_BUFFERSIZE];

			long posFromCur = posFrom;
			long posToCur = posTo;
			long sizeRest = size;

			while ( 0 < sizeRest )
			{
				int nSize = (int)Math.Min( buffer.Length, sizeRest );

				ioStream.Position = posFromCur;
				int nRead = ioStream.Read( buffer, 0, nSize );
				if ( nRead < nSize )
					throw new EndOfStreamException();

				ioStream.Position = posToCur;
				ioStream.Write( buffer, 0, nRead );

				sizeRest -= nRead;
				posFromCur += nRead;
				posToCur += nRead;
			}

			ioStream.Flush();
		}

		/// <summary>
		/// Insert Block
		/// </summary>
		/// <param name="ioStream">I/O stream</param>
		/// <param name="pos">Inserted position</param>
		/// <param name="size">Inserted size</param>
		public static void Insert( Stream ioStream, long pos, long size )
		{
			// Length is read before the stream grows, so sizeCopy is the old tail. Example: length
			// 100, pos 40, size 10 gives length 110, with bytes 40..99 moved to 50..109 and 40..49
			// left holding their old contents.
			long sizeCopy = ioStream.Length - pos;
			ioStream.SetLength( ioStream.Length + size );
			CopySelf( ioStream, pos, sizeCopy, pos + size );
		}

		/// <summary>
		/// Delete Block
		/// </summary>
		/// <param name="ioStream">I/O stream</param>
		/// <param name="pos">Deleted position</param>
		/// <param name="size">Deleted size</param>
		public static void Delete( Stream ioStream, long pos, long size )
		{
			long posFrom = pos;
			long posTo = pos + size;
			// The tail is moved down before truncation, because truncating first would lose it.
			// Example: length 100, pos 40, size 10 moves 50..99 to 40..89, then sets length 90. If
			// pos+size is past the end, sizeCopy is negative and CopySelf throws.
			long sizeCopy = ioStream.Length - posTo;
			CopySelf( ioStream, posTo, sizeCopy, posFrom );
			ioStream.SetLength( ioStream.Length - size );
		}
	}
}

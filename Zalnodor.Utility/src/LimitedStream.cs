using System;
using System.IO;

namespace Zalnodor.Utility
{
	/// <summary>
	/// Stream have size restriction ( ReadOnly ).
	/// </summary>
	/// <remarks>
	///  needs only for ReadOnly Stream.
	/// </remarks>
	public class LimitedStream : ProxyStream
	{
		/// <summary>
		/// stream end
		/// </summary>
		public long posEnd;
		/// <summary>
		/// constructor, stream end is the length of the base stream
		/// </summary>
		/// <param name="stream"></param>
		public LimitedStream( Stream stream)
			: base( stream )
		{
			// Defaults to the base stream's length. Only Read and ReadByte below check it.
			posEnd = _baseStream.Length;
		}
		/// <summary>
		/// reads bytes up to the stream end
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public override int Read( byte[] buffer, int offset, int count )
		{
			if ( posEnd <= Position )
				return 0;

			// With posEnd 100, Position 90 and count 4096, at most 10 bytes are read.
			int nCount = Math.Min( count , (int)(posEnd - Position) );

			return base.Read( buffer, offset, nCount );
		}
		/// <summary>
		/// returns the next byte in position or -1 if at the end of stream
		/// </summary>
		/// <returns></returns>
		public override int ReadByte()
		{
			if ( posEnd <= Position )
				return -1;

			return base.ReadByte();
		}
	}
}

/*
 * Wraps a stream and forwards each overridden member to it, so a derived class overrides only the
 * calls it changes and inherits pass-through for the rest. The wrapper owns the wrapped stream,
 * because disposing the proxy also disposes the base stream.
 */
using System;
using System.IO;

namespace Zalnodor.Utility
{
	/// <summary>
	/// Stream that hands every call on to a base stream; derived classes override what they change.
	/// </summary>
	public class ProxyStream : Stream
	{
		/// <summary>
		/// base stream
		/// </summary>
		protected Stream _baseStream;

		/// <summary>
		/// The stream is stored as given and every forwarding member dereferences it.
		/// </summary>
		public ProxyStream( Stream stream )
		{
			_baseStream = stream;
		}

		/// <summary>
		/// The capability flags mirror the base stream, so a read-only base makes the proxy
		/// read-only too.
		/// </summary>
		public override bool CanRead { get { return _baseStream.CanRead; } }
		public override bool CanSeek { get { return _baseStream.CanSeek; } }
		public override bool CanWrite { get { return _baseStream.CanWrite; } }
		public override long Length { get { return _baseStream.Length; } }
		public override long Position
		{
			get { return _baseStream.Position; }
			set { _baseStream.Position = value; }
		}
		public override void Flush() { _baseStream.Flush(); }
		public override int Read( byte[] buffer, int offset, int count ) { return _baseStream.Read( buffer, offset, count ); }
		public override int ReadByte() { return _baseStream.ReadByte(); }
		public override long Seek( long offset, SeekOrigin origin ) { return _baseStream.Seek( offset, origin ); }
		public override void SetLength( long value ) { _baseStream.SetLength( value ); }
		public override void Write( byte[] buffer, int offset, int count ) { _baseStream.Write( buffer, offset, count ); }
		public override void WriteByte( byte value ) { _baseStream.WriteByte( value ); }

		/// <summary>
		/// The base stream is disposed only on an explicit Dispose call, not from a finalizer, and
		/// only when the field is non-null; Stream's own disposal runs afterwards.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && _baseStream != null )
				_baseStream.Dispose();
			base.Dispose( disposing );
		}
	}
}

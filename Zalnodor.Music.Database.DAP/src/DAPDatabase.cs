/*
 * Writes single bytes, big-endian 16-bit words and packed bit fields to a stream, keeping a
 * running sum of every byte written. Every byte, including those completed from packed bits, goes
 * through _WriteByteCore. That method first pads any partly filled bit byte with zeros, so a byte
 * write always starts on a byte boundary. KADWriter disposes the stream it is given. DAPDatabase
 * holds no state.
 */
using System;
using System.IO;
using Zalnodor.Music.Database;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;

namespace Zalnodor.Music.Database.DAP
{
	public class DAPDatabase
	{
		public DAPDatabase()
		{
		}
	}

	internal class KADWriter : IDisposable
	{
		private Stream _Out;
		private int _Bits;
		private int _BitBuffer;
		private int _checkSum;

		public KADWriter(Stream Out)
		{
			_Out = Out;
		}

		public int CheckSum
		{
			// Only the low 16 bits of the byte sum are reported, and the setter lets callers reset
			// or seed the sum.
			get { return _checkSum & 0xffff; }
			set { _checkSum = value & 0xffff; }
		}

		private void _WriteByteCore(int value)
		{
			BitFlush();

			value &= 0xff;
			_Out.WriteByte((byte)value);
			_checkSum += value;
		}

		public void WriteByte(int value)
		{
			_WriteByteCore(value);
		}

		public void WriteBytes(int value, int count)
		{
			for (int i = 0; i < count; i++)
			{
				_WriteByteCore(value);
			}
		}

		public void WriteBytes(byte[] value)
		{
			for (int i = 0; i < value.Length; i++)
			{
				_WriteByteCore(value[i]);
			}
		}

		public void WriteWord(int value)
		{
			// High byte first, so 0x1234 writes 0x12 and then 0x34.
			_WriteByteCore(value >> 8);
			_WriteByteCore(value);
		}

		private void _WriteBitsCore(int dat, int bits)
		{
			for (; 0 < bits; bits--)
			{
				if ((dat & 1) != 0)
				{
					_BitBuffer |= 0x100;
				}
				// Each bit enters at bit 8 and shifts down, so the first bit written ends up
				// lowest: bits 1, 0, 1 followed by five padding zeros give 0x05.
				_BitBuffer >>= 1;
				_Bits++;

				if (_Bits >= 8)
				{
					WriteByte(_BitBuffer);
					_Bits = 0;
					_BitBuffer = 0;
				}

				dat >>= 1;
			}
		}

		public void WriteBits(int dat, int bits)
		{
			if (0 < _Bits && (8 - _Bits) < bits)
			{
				int fill_bits = 8 - _Bits;
				bits -= fill_bits;
				// The high-order bits of dat complete the open byte, and the lower bits follow
				// below.
				int dat2 = dat >> bits;
				_WriteBitsCore(dat2, fill_bits);
			}
			while (8 < bits)
			{
				bits -= 8;
				int dat2 = dat >> bits;
				WriteByte(dat2);
			}

			if (0 < bits)
				_WriteBitsCore(dat, bits);
		}

		public void BitFlush()
		{
			if (_Bits != 0)
				WriteBits(0x00, (8 - _Bits));
		}


		public long Position
		{
			get { return _Out.Position; }
			// Moving the position leaves pending bits unflushed.
			set { _Out.Position = value; }
		}

		public void Flush()
		{
			BitFlush();
			_Out.Flush();
		}

		#region IDisposable メンバ

		public void Dispose()
		{
			if (_Out != null)
			{
				_Out.Dispose();
				_Out = null;
			}
		}

		#endregion
	}
}

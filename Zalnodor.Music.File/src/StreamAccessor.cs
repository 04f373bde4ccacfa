using System.IO;
using System.Text;

namespace Zalnodor.Music.File
{
    /// <summary>
    /// Big-endian read and write helpers for streams, matching the byte order used by the tag
    /// formats here.
    /// </summary>
    static class StreamAccessor
    {
        /// <summary>読み込み専用(Latin1)</summary>
        public static readonly Encoding EncLatin1 = Encoding.GetEncoding(1252);

        /// <summary>
        /// streamから指定のbyte数だいのデータを配列に読み込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static byte[] readBytes(Stream stream, int size)
        {
            byte[] buf = new byte[size];
            // A single Read may return fewer bytes than asked; any short read is treated as end of
            // stream rather than retried.
            if (stream.Read(buf, 0, size) < size)
                throw new EndOfStreamException();
            return buf;
        }

        /// <summary>
        /// 4バイト整数値をロードします
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static uint readUint(Stream stream)
        {
            uint value = 0;
            int length = 4;
            
            byte[] buf = readBytes(stream, length);
            for (int i = 0; i < length; i++)
            {
                value <<= 8;
                value |= buf[i];
            }
            
            return value;
        }

        /// <summary>
        /// 8バイト整数値をロードします
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static ulong readULong(Stream stream)
        {
            ulong value = 0;
            int length = 8;

            byte[] buf = readBytes(stream, length);
            for (int i = 0; i < length; i++)
            {
                value <<= 8;
                value |= buf[i];
            }

            return value;
        }

        /// <summary>
        /// Streamから文字列をバイト読み込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="byteSize"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        public static string readString(Stream stream, int byteSize, Encoding enc)
        {
            byte[] buf = StreamAccessor.readBytes(stream, byteSize);
            return enc.GetString(buf);
        }

        /// <summary>
        /// Streamに配列を書き込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static void writeBytes(Stream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Streamに整数値を書き込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="data"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static void writeInt(Stream stream, ulong data, int size)
        {
            byte[] buf = new byte[size];
            // Writes big-endian and keeps only the low size bytes, so a value wider than size is
            // silently truncated.
            for (int i = size - 1; 0 <= i; --i)
            {
                buf[i] = (byte)(data & 0xff);
                data >>= 8;
            }
            StreamAccessor.writeBytes(stream, buf);
        }
        /// <summary>
        /// Streamに4バイト整数値を書き込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static void writeInt(Stream stream, uint data)
        {
            writeInt(stream, data, 4);
        }
        /// <summary>
        /// Streamに4バイト整数値を書き込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static void writeInt(Stream stream, int data)
        {
            // The cast keeps the bit pattern, so a negative value is written as its two's
            // complement, e.g. -1 as FF FF FF FF.
            writeInt(stream, (uint)data);
        }
        /// <summary>
        /// Streamに2バイト整数値を書き込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static void writeInt(Stream stream, ushort data)
        {
            writeInt(stream, (ulong)data, 2);
        }
        /// <summary>
        /// Streamに2バイト整数値を書き込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static void writeInt(Stream stream, short data)
        {
            // As with the int overload, a negative value is written as its two's complement in two
            // bytes.
            writeInt(stream, (ushort)data);
        }
        /// <summary>
        /// Streamに8バイト書き込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static void writeLong(Stream stream, ulong data)
        {
            writeInt(stream, data, 8);
        }

        /// <summary>
        /// Streamに文字列を書き込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="str"></param>
        /// <param name="enc"></param>
        /// <returns>書き込んだバイト数</returns>
        public static int writeString(Stream stream, string str, Encoding enc)
        {
            byte[] buf = enc.GetBytes(str);
            writeBytes(stream, buf);
            // Returns the byte count rather than the character count, which differ for multibyte
            // encodings.
            return buf.Length;
        }
    }
}

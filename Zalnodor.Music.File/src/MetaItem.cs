/*
 * Holds one MP4 metadata item: a box type, a data type code, a locale and the raw payload bytes.
 * The accessors read and write the payload as big-endian integers, or as UTF-8 or big-endian
 * UTF-16 text chosen by data_type. GetILstItem serializes the item as an ilst child box wrapping a
 * 'data' box, using StreamAccessor's big-endian writers.
 */
using System.IO;
using System.Text;

namespace Zalnodor.Music.File
{
    public class MetaItem : IMetaItem, INamedObject
    {
        /// **boxtype**
        public string box_type;

        /// **datatype**
        public uint data_type;

        /// **datalocale**
        public uint data_locale;

        /// <summary>
        /// Starts empty so Size and GetILstItem work before any setter runs; the integer readers
        /// still need at least four or two bytes.
        /// </summary>
        public byte[] data = new byte[0];

        public MetaItem(string name)
        {
            this.box_type = name;
        }

        /// <summary>
        /// data sizeプロパティ
        /// </summary>
        public int Size
        {
            get { return data.Length; }
        }

        /// <summary>
        /// int値の読み込み
        /// </summary>
        /// <remarks>stringの場合は解析不可能なので読み込まない</remarks>
        /// <returns></returns>
        public uint GetInt32()
        {
            // Reads the first four bytes big-endian, e.g. {0x00,0x00,0x01,0x02} gives 258. A
            // payload shorter than four bytes throws IndexOutOfRangeException.
            uint value = 0;
            int length = 4;

            for (int i = 0; i < length; i++)
            {
                value <<= 8;
                value |= data[i];
            }

            return value;
        }

        public int GetInt16()
        {
            // Same big-endian read over the first two bytes, e.g. {0x01,0x00} gives 256.
            int value = 0;
            int length = 2;

            for (int i = 0; i < length; i++)
            {
                value <<= 8;
                value |= data[i];
            }

            return value;
        }

        /// <summary>
        /// 32bit整数値のデータをセット
        /// </summary>
        /// <param name="val"></param>
        public void SetInt32(uint val)
        {
            int length = 4;
            // Setting an integer retypes the item as 0x15, so GetString returns an empty string
            // for it afterwards.
            data_type = 0x15;

            // The existing array is reused only when it already holds exactly four bytes.
            if (data.Length != length)
            {
                data = new byte[length];
            }

            // Fills from the last byte backward, so 0x01020304 becomes {1,2,3,4}.
            for (int i = length - 1; 0 <= i; i--)
            {
                data[i] = (byte)(val & 0xff);
                val >>= 8;
            }
        }

        /// <summary>
        /// dataを文字列で返却
        /// </summary>
        public string GetString()
        {
            string value = string.Empty;

            // Type codes other than 1 and 2, including the 0x15 set by SetInt32, yield an empty
            // string.
            switch (data_type)
            {
                case 1:
                    value = Encoding.UTF8.GetString(data);
                    break;
                case 2:
                    value = Encoding.BigEndianUnicode.GetString(data);
                    break;
            }

            return value;
        }

        /// <summary>
        /// stringをBigEndian/UTF8でdataにセットする
        /// </summary>
        /// <param name="val"></param>
        public void SetString(string val)
        {
            // An item already typed as UTF-16 stays UTF-16, and every other type, including an
            // integer item, is switched to UTF-8.
            if (data_type == 2)
            {
                data = Encoding.BigEndianUnicode.GetBytes(val);

            }
            else
            {
                data_type = 1;
                data = Encoding.UTF8.GetBytes(val);
            }
        }

        /// <summary>
        /// ilstアイテムフォーマットの取得
        /// </summary>
        /// <returns></returns>
        public byte[] GetILstItem()
        {
            byte[] bytes = null;

            using (MemoryStream ms = new MemoryStream())
            {
                // The outer size is the outer 8-byte header plus the 16-byte data box header plus
                // the payload; a 5-byte payload gives 29 here and 21 for the inner box. These sums
                // hold only when box_type encodes to exactly four Latin-1 bytes.
                StreamAccessor.writeInt(ms, 24 + data.Length);
                StreamAccessor.writeString(ms, box_type, StreamAccessor.EncLatin1);
                StreamAccessor.writeInt(ms, 16 + data.Length);
                StreamAccessor.writeString(ms, "data", StreamAccessor.EncLatin1);
                StreamAccessor.writeInt(ms, data_type);
                StreamAccessor.writeInt(ms, data_locale);
                StreamAccessor.writeBytes(ms, data);

                ms.Flush();
                ms.Close();

                // MemoryStream.ToArray still returns the contents after Close, so reading it here
                // is valid.
                bytes = ms.ToArray();
            }

            return bytes;
        }

        #region INamedObject メンバ

        public string Name
        {
            get { return box_type; }
        }

        #endregion
    }
}

/*
 * BoxPosition records where a parsed box sits, its size, path and header form, so that Write can
 * rewrite it; ReadOnlyMetaItem keeps an ilst item unchanged as raw bytes and emits them as they
 * are.
 */
using System.IO;
using System.Text;

namespace Zalnodor.Music.File
{
	public class BoxPosition : INamedObject
	{
		public string box_type;

		public string box_path;
		public ulong box_size;
		public ulong box_position;

		public bool bExtraSize;

		#region INamedObject メンバ

		public string Name
		{
			get { return this.box_path; }
		}

		#endregion
	}

	public class ReadOnlyMetaItem : IMetaItem, INamedObject
	{
		public readonly byte[] data;
		readonly string name;

		public ReadOnlyMetaItem( byte[] data)
		{
			this.data = data;
			// Bytes 4 to 7 of a box are its type, so data needs at least 8 bytes.
			this.name = StreamAccessor.EncLatin1.GetString(data, 4, 4);
		}

		#region IMetaItem メンバ

		public byte[] GetILstItem()
		{
			// Returns the stored array itself rather than a copy.
			return data;
		}

		#endregion

		#region INamedObject メンバ

		public string Name
		{
			get { return name; }
		}

		#endregion
	}
}

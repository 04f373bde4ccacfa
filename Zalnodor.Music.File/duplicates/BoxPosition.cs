/*
 * Records where one box starts, how large it is, its type and its slash path; ReadOnlyMetaItem
 * instead keeps a whole item box as raw bytes and hands them back unchanged.
 */
using System.Text;

using Zalnodor.Music.Types;

namespace Zalnodor.Music.File {
	public class BoxPosition : INamedObject {
		public string box_type;
		public string box_path;
		public ulong box_size;
		public ulong box_position;
		public bool bExtraSize = false;

		public string Name {
			get { return this.box_path; }
		}

		public BoxPosition() { }
	}

	public class ReadOnlyMetaItem : IMetaItem, INamedObject {
		public readonly byte[] data;
		private readonly string name;

		public ReadOnlyMetaItem(byte[] data) {
			this.data = data;
			// The name is read from bytes 4 to 7, just after the size field, so data must hold at
			// least eight bytes.
			this.name = StreamAccessor.EncLatin1.GetString(data, 4, 4);
		}

		public byte[] GetILstItem() { return this.data; }
		
		public string Name { get { return this.name; } }
	}

}

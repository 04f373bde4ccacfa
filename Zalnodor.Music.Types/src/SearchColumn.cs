/*
 * Gives each searchable SONG_LIST column its own bit of a 64-bit value, so callers combine several
 * columns with bitwise OR and test for one with AND.
 */
namespace Zalnodor.Music.Types {
	/// <summary>
	/// 楽曲DBのSONG_LISTテーブルを検索するときに使用する
	/// フィールド名を定義します。
	/// フラグと組み合わせて指定します。
	/// </summary>
	public enum SearchColumn : ulong {
		PLAYLIST_NO = (ulong)0x00000001,
		SONG_ID = (ulong)0x00000002,
		TARGET_ID = (ulong)0x00000004,
		MASTER_SONG_ID = (ulong)0x00000008,
		IMPORT_FOLDER = (ulong)0x00000010,
		FILE_NAME = (ulong)0x00000020,
		FILE_SIZE = (ulong)0x00000040,
		FILE_DATE = (ulong)0x00000080,
		FILE_EXT = (ulong)0x00000100,
		SAMPLE_RATE = (ulong)0x00000200,
		SAMPLE_BIT = (ulong)0x00000400,
		SAMPLE_CH = (ulong)0x00000800,
		DURATION = (ulong)0x00001000,
		ENC_TYPE = (ulong)0x00002000,
		IS_VBR = (ulong)0x00004000,
		BIT_RATE = (ulong)0x00008000,
		SONG_NAME = (ulong)0x00010000,
		ALBUM_TRACK = (ulong)0x00020000,
		ALBUM_NAME = (ulong)0x00040000,
		ARTIST_NAME = (ulong)0x00080000,
		GENRE_NAME = (ulong)0x00100000,
		YEAR = (ulong)0x00200000,
		PUBLISHER = (ulong)0x00400000,
		AUTHOR_NAME = (ulong)0x00800000,
		COMPOSER_NAME = (ulong)0x01000000,
		CONDUCTOR_NAME = (ulong)0x02000000,
		WRITER_NAME = (ulong)0x04000000,
		DESCRIPTION = (ulong)0x08000000,
		IS_PROTECTED = (ulong)0x10000000,
		USER_RATING = (ulong)0x20000000,
		PICT_ID = (ulong)0x40000000,
		TARGET_FOLDER = (ulong)0x80000000,
		/// <summary>
		/// From here the bits lie above the low 32, which needs the ulong base; CREATED is 2 to the
		/// 32nd.
		/// </summary>
		CREATED = (ulong)0x100000000,
		MODIFIED = (ulong)0x200000000,
		SYNCHRONIZED = (ulong)0x400000000,
		SYNC_ACTION = (ulong)0x800000000,
		/// <summary>
		/// Sets all 64 bits, beyond the 36 named ones, so ANDing any column mask with it leaves
		/// that mask unchanged.
		/// </summary>
		AllColumn = 0xFFFFFFFFFFFFFFFF,
		None = 0x0000000000000000,
		ALL = AllColumn,
	}

}

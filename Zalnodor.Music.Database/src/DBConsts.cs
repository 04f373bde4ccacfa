/*
 * Holds the column names of the database tables as string constants, so that every query and
 * record reader spells a column the same way. The numbered value columns are not listed one by
 * one. Their names are built from the INT_VALUE and STR_VALUE prefixes followed by a digit.
 */
namespace Zalnodor.Music.Database
{
	/// <summary>
	/// テーブルの列名
	/// </summary>
	public static class DBConsts
	{
		/// <summary>
		/// Attribute rows are told apart by the pair ATT_ID and ATT_SUB_ID. For example, a song's
		/// attribute 1002 with sub ID 0 holds its file creation time in UTC.
		/// </summary>
		public const string COL_NAME_ATT_ID = "ATT_ID";
		public const string COL_NAME_ATT_SUB_ID = "ATT_SUB_ID";
		public const string COL_NAME_CONTENT_TYPE = "CONTENT_TYPE";
		public const string COL_NAME_CREATED = "CREATED";
		public const string COL_NAME_DESCRIPTION = "DESCRIPTION";
		public const string COL_NAME_FILE_NAME = "FILE_NAME";
		public const string COL_NAME_LISTSONG_ID = "LISTSONG_ID";
		public const string COL_NAME_MODIFIED = "MODIFIED";
		public const string COL_NAME_PICT_DATA = "PICT_DATA";
		public const string COL_NAME_PICT_ID = "PICT_ID";
		public const string COL_NAME_PICT_TYPE = "PICT_TYPE";
		public const string COL_NAME_PLAYLIST_ID = "PLAYLIST_ID";
		public const string COL_NAME_PLAYLIST_NAME = "PLAYLIST_NAME";
		public const string COL_NAME_PLAYLIST_NO = "PLAYLIST_NO";
		public const string COL_NAME_SONG_ID = "SONG_ID";
		public const string COL_NAME_TARGET_FOLDER = "TARGET_FOLDER";
		public const string COL_NAME_TARGET_ID = "TARGET_ID";
		/// <summary>INT_VALUE1..5 の接頭辞</summary>
		public const string COL_NAME_INT_VALUE = "INT_VALUE";
		/// <summary>STR_VALUE1..5 の接頭辞</summary>
		public const string COL_NAME_SRR_VALUE = "STR_VALUE";
	}
}

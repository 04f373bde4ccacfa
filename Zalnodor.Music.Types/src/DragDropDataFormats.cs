using System;

namespace Zalnodor.Music.Types
{
	/// <summary>
	/// Format names for drag-and-drop data objects. Source and drop target must use the same
	/// string, so renaming a value breaks drops from controls that still use the old one.
	/// </summary>
	public static class DragDropDataFormats
	{
		//--Library Section--
		#region 曲アイテムのデータ形式

		public const string AllSongs = "KMM_ALLSONG";
		public const string PlaylistID = "KMM_PLAYLIST_ID";
		public const string PlaylistName = "KMM_PLAYLIST_NAME";

		public const string SongID = "KMM_SONG_ID";

		#endregion
		#region プレイリストアイテムのデータ形式

		public const string PaylistInfo = "KMM_PLAYLIST_INFO";

		#endregion



		//--ExtPanel--
		#region ファイルアイテムのデータ形式

		public const string FilePath = "KMM_FILE_PATH";

		#endregion



		//--DevicesSection--
		#region デバイスアイテムのデータ形式

		/// <summary>
		/// デバイスアイテムのデータ形式
		/// </summary>
		public const string TargetId = "SOLBETOR_TARGET_ID";

		#endregion



		//--KmkBrowser--
		#region KMK ID 定義

		//Library
		/// <summary>
		/// ライブラリ曲アイテムのデータ形式
		/// </summary>
		public const string LibrarySongId = "SOLBETOR_LIBRARY_SONG_ID";

		//TargetDevice
		/// <summary>
		/// TargetDevice曲アイテムのデータ形式
		/// </summary>
		public const string TargetSongId = "SOLBETOR_TARGET_SONG_ID";

		/// <summary>
		/// LibraryPlaylistのドラッグ＆ドロップ属性定義
		/// </summary>
		public const string LibraryPlaylist = "SOLBETOR_LIBRARY_PLAYLIST";

		/// <summary>
		/// LibraryKeywordのドラッグ＆ドロップ属性定義
		/// </summary>
		public const string LibraryKeyword = "SOLBETOR_LIBRARY_KEYWORD";

		public const string TargetPlaylist = "SOLBETOR_TARGET_PLAYLIST";
		public const string TargetAllSongs = "SOLBETOR_TARGET_ALLSONG";

		/// <summary>
		/// アーティストノード名
		/// </summary>
		public const string ArtistName = "SOLBETOR_ARTIST_NAME";

		/// <summary>
		/// アルバムノード名
		/// </summary>
		public const string AlbumName = "SOLBETOR_ALBUM_NAME";

		#endregion

	}

	/// <summary>
	/// SDropDropKeywordInfo構造体
	/// </summary>
	/// <remarks>ドラッグドロップを行う時に使用するように</remarks>
	public struct DragDropKeywordInfo
	{
		public string KeywordId;
		public string KeywordName;
	}

	/// <summary>
	/// Flag values combine bitwise, e.g. MP3 | M4A = 5; All sets every bit, so it also matches any
	/// format added later.
	/// </summary>
	[Flags]
	public enum FileMask : uint
	{
		MP3 = 1,
		WMA = 2,
		M4A = 4,
		WAV = 8,
		None = 0,
		All = 0xFFFFFFFF,
		// Names other parts use.
		Mp3 = MP3, Wma = WMA, M4a = M4A, Wav = WAV,
		Empty = None, ALL = All,
		Audio_Kmf_Kge_Kcf_Jpeg = All
	}

	public enum FileSyncAnswer
	{
		Do = 1,
		Skip = 2,
		Stop = -1,
		// Names other parts use: do the action (again), pass this file by, stop the whole sync.
		Retry = Do, Overwrite = Do,
		Ignore = Skip, Continue = Skip,
		Cancel = Stop
	}

	public enum FileSyncProblem
	{
		Overwrite = 1,
		Delete = 2,
		CopyError = -1,
		DeleteError = -2,
		IOError = -3,
		// Names other parts use.
		DuplicatedFile = Overwrite,
		DeleteFile = Delete,
		FileWriteError = CopyError, WriteError = CopyError,
		FileDeleteError = DeleteError,
		ReadError = IOError,
		InternalError = -4,
		InvalidFileName = -5,
		WriteConfigFileError = -6
	}

	public delegate bool FinderCallback(string folder);

	public delegate FileSyncAnswer FileSyncCallback(FileSyncProblem probrem, string readFile, string writeFile, Exception exception);
}

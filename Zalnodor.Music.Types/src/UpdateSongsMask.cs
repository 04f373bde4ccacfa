#region usings

using System;

#endregion

namespace Zalnodor.Music.Types {
	/// <summary>
	/// IMusicDBUpdaterのUpdateSongsに渡す変更メーターを定義します。
	/// </summary>
	[Flags]
	public enum UpdateSongsMask : uint {
		None = 0x00000000,			//指定なし
		ARTIST_NAME = 0x00000001,
		ALBUM_NAME = 0x00000002,
		GENRE_NAME = 0x00000004,
		YEAR = 0x00000008,
		ALBUM_TRACK = 0x00000010,
		PICT_ID = 0x00000020,
		USER_RATING = 0x00000040,
		SONG_NAME = 0x00000080,
		/// <summary>
		/// gen_CREATED sits above the 0xFF range, so Properties does not include it.
		/// </summary>
		gen_CREATED = 0x00000100,

		SONG_ID = 0x80000000,		//楽曲IDの更新に使います。
		/// <summary>
		/// Properties is 0xFF and covers ARTIST_NAME through SONG_NAME, the eight lowest bits.
		/// </summary>
		Properties = 0x000000FF,	//プロパティの更新に使います。
		OtherFileInfo = 0x10000000,	//ファイルの実在性を確認し、ファイル情報を更新

		/// <summary>
		/// ForReCreate sets every bit except SONG_ID, so a rebuild updates all fields but keeps the
		/// song IDs.
		/// </summary>
		ForReCreate = 0x7FFFFFFF,	//DB再作成用

		// Names other parts use for the same bits.
		ArtistName = ARTIST_NAME, ArtistNameUpdate = ARTIST_NAME,
		AlbumName = ALBUM_NAME, AlbumNameUpdate = ALBUM_NAME,
		GenreName = GENRE_NAME, GenreUpdate = GENRE_NAME,
		Year = YEAR, YearUpdate = YEAR,
		AlbumTrack = ALBUM_TRACK, AlbumTrackUpdate = ALBUM_TRACK,
		PictID = PICT_ID, AlbumArt = PICT_ID, AlbumArtUpdate = PICT_ID,
		UserRating = USER_RATING, RatingUpdate = USER_RATING,
		SongName = SONG_NAME,
		SongID = SONG_ID,
		ReCreate = OtherFileInfo,
		ALL = ForReCreate, All = ForReCreate,
		/// <summary>
		/// A bit of its own for the import's clear-impression step; its delete-thumbnail step is the
		/// picture bit, which the import clears to keep the song's picture when the file has none.
		/// </summary>
		ClearImpression = 0x00000200,
		DeleteTNFile = PICT_ID
	}

}

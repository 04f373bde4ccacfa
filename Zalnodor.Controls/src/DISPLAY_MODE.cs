namespace Zalnodor.Controls
{
	/// <summary>
	/// Application Side Information
	/// </summary>
	public enum DISPLAY_MODE : int
	{
		/// <summary>
		/// LIBRARY AllSongs
		/// </summary>
		LIBRARY_ALLSONGS = 0,
		/// <summary>
		/// LIBRARY PlayList
		/// </summary>
		LIBRARY_PLAYLIST = 1,

		/// <summary>
		/// Target AllSongs
		/// </summary>
		TARGET_ALLSONGS = 2,
		/// <summary>
		/// Target PlayList
		/// </summary>
		TARGET_PLAYLIST = 3,

		// Names the main window uses for the same four modes.
		/// <summary>LIBRARY AllSongs</summary>
		LibraryAll = LIBRARY_ALLSONGS,
		/// <summary>LIBRARY AllSongs</summary>
		LIBRARY = LIBRARY_ALLSONGS,
		/// <summary>LIBRARY AllSongs</summary>
		MANAGEMENT_FOLDER = LIBRARY_ALLSONGS,
		/// <summary>LIBRARY AllSongs</summary>
		NormalPlay = LIBRARY_ALLSONGS,
		/// <summary>LIBRARY AllSongs</summary>
		Wellknown = LIBRARY_ALLSONGS,
		/// <summary>LIBRARY AllSongs (the designer's start value)</summary>
		ARTIST_ALBUM = LIBRARY_ALLSONGS,
		/// <summary>LIBRARY AllSongs</summary>
		DISPLAY_ARTIST_ALBUM = LIBRARY_ALLSONGS,
		/// <summary>LIBRARY PlayList</summary>
		LibraryPlaylist = LIBRARY_PLAYLIST,
		/// <summary>LIBRARY PlayList</summary>
		MANAGEMENT_PLAYLIST = LIBRARY_PLAYLIST,
		/// <summary>LIBRARY PlayList</summary>
		PlayList = LIBRARY_PLAYLIST,
		/// <summary>Target AllSongs</summary>
		TARGET = TARGET_ALLSONGS,
		/// <summary>Target AllSongs</summary>
		TARGET_FOLDER = TARGET_ALLSONGS,
		/// <summary>Target AllSongs</summary>
		DeviceTitleMode = TARGET_ALLSONGS,
		/// <summary>Target AllSongs</summary>
		TargetWellknown = TARGET_ALLSONGS,
		/// <summary>Target PlayList</summary>
		TargetPlaylist = TARGET_PLAYLIST,
		/// <summary>Target PlayList</summary>
		DeviceTitlePlayList = TARGET_PLAYLIST,
		/// <summary>Target PlayList (the playlist whose type decides whether songs may be deleted)</summary>
		DISPLAY_PLAYLIST = TARGET_PLAYLIST,
	}
}

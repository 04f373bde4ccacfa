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
	}
}

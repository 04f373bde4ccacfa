namespace Zalnodor.Controls
{
	/// <summary>
	/// Icon type of Tree player list.
	/// </summary>
	public enum TreeViewPlaylistIcon : int
	{
		/// <summary>
		/// for All Songs icon  
		/// </summary>
		AllSong = 0,
		/// <summary>
		/// for normal playlist icon  
		/// </summary>
		Playlist,
		/// <summary>
		/// for Auto playlist icon  
		/// </summary>
		AutoPlaylist,
		/// <summary>
		/// for Crossfade playlist icon  
		/// </summary>
		Crossfade,

		/// <summary>
		/// for normal playlist icon  
		/// </summary>
		PlaylistNormal = Playlist,
		/// <summary>
		/// for Auto playlist icon  
		/// </summary>
		SmartPlaylist = AutoPlaylist,
		/// <summary>
		/// for Crossfade playlist icon  
		/// </summary>
		CrossfadePlaylist = Crossfade,
	}
}

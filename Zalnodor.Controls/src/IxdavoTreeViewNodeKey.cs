namespace Zalnodor.Controls
{
	/// <summary>
	/// Class to indicate Tree Node Key(Display.Database)
	/// </summary>
	public static class IxdavoTreeViewNodeKey
	{
		/// <summary>
		/// Key AllSong.
		/// </summary>
		public const string AllSongs = "AllSongs";

		/// <summary>
		/// Key Playlist.
		/// </summary>
		public const string Playlist = "Playlist";
	}
}

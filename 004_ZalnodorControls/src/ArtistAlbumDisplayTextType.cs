namespace Zalnodor.Controls
{
	/// <summary>
	/// Artist Album display.
	/// </summary>
	public enum ArtistAlbumDisplayTextType
	{
		/// <summary>
		/// Display Artist name.
		/// </summary>
		ArtistName,
		/// <summary>
		/// Display Album name.
		/// </summary>
		AlbumName,
	}

	/// <summary>
	/// OnArtistAlbumDisplayTextTypeChanged event handler delegate.
	/// </summary>
	/// <param name="e">Instance of <see cref="ArtistAlbumDisplayTextTypeChangedEventArgs"/></param>
	public delegate void ArtistAlbumDisplayTextTypeChangedEventHandlerDelegate
		(ArtistAlbumDisplayTextTypeChangedEventArgs e);
}

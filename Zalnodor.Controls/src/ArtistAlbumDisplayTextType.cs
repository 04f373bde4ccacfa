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
		/// <summary>
		/// Display Artist name first.
		/// </summary>
		Normal = ArtistName,
		/// <summary>
		/// Display Artist name first, then Album name.
		/// </summary>
		ArtistAlbum = ArtistName,
	}

	/// <summary>
	/// OnArtistAlbumDisplayTextTypeChanged event handler delegate.
	/// </summary>
	/// <param name="e">Instance of <see cref="ArtistAlbumDisplayTextTypeChangedEventArgs"/></param>
	public delegate void ArtistAlbumDisplayTextTypeChangedEventHandlerDelegate
		(ArtistAlbumDisplayTextTypeChangedEventArgs e);
}

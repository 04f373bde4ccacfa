using System;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Arguments of <see cref="ArtistAlbumDisplayTextTypeChangedEventHandlerDelegate"/>.
    /// </summary>
    public class ArtistAlbumDisplayTextTypeChangedEventArgs : EventArgs
    {
    }
}

using System;

namespace Zalnodor
{
    /// <summary>
    /// Payload of the "SOLBETOR_ARTIST_NAME" / "SOLBETOR_ALBUM_NAME" drag and clipboard formats:
    /// the source target and playlist, and the artist or album names picked there.
    /// </summary>
    [Serializable]
    public class DragDropDataArtistAlbum
    {
        public DragDropDataArtistAlbum(uint targetId, string playlistName)
        {
            TargetId = targetId;
            PlaylistName = playlistName;
        }

        public uint TargetId;
        public string PlaylistName;
        public string[] ArtistName;
        public string[] AlbumName;
    }
}

/*
 * Names the 31 consecutive slot indexes, 0 through 30, of a database table of contents, grouped by
 * track, genre, artist, album, playlist and album art, with later extension slots; COUNT is the
 * slot total.
 */
namespace Zalnodor.Music.Database.DAP
{
    /// <summary>
    /// Indexes of the database table of contents.
    /// </summary>
    static class TOC
    {
        /// <summary>
        /// Because indexes run without gaps, an array sized COUNT holds exactly one entry per
        /// constant.
        /// </summary>
        public const int TrackInfoPointer      =  0;
        public const int TrackTitlePointer     =  1;
        public const int FolderPathPointer     =  2;
        public const int FileNamePointer       =  3;

        public const int LongFolderPathPointer = 4;
        public const int LongFileNamePointer   = 5;

        public const int TrackSortAlphabetPointer= 6;

        public const int GenreInfoPointer      = 7;
        public const int GenreTitlePointer     = 8;
        public const int GenreTrackIdPointer   = 9;
        public const int GenreTrackId2Pointer  = 10;

        public const int ArtistInfoPointer     = 11;
        public const int ArtistTitlePointer    = 12;
        public const int ArtistTrackIdPointer  = 13;
        public const int ArtistTrackId2Pointer = 14;

        public const int AlbumInfoPointer      = 15;
        public const int AlbumTitlePointer     = 16;
        public const int AlbumTrackIdPointer   = 17;
        public const int AlbumTrackId2Pointer  = 18;
        /// <summary>
        /// Albums have three track-id slots where genres and artists have two.
        /// </summary>
        public const int AlbumTrackId3Pointer  = 19;

        public const int PlaylistInfoPointer   = 20;
        public const int PlaylistTitlePointer  = 21;
        public const int PlaylistTrackIdPointer= 22;

        public const int AlbumArtInfoPointer   = 23;
        public const int AlbumArtPathPointer   = 24;

        public const int AlbumVolulmePointer   = 25;

        /// <summary>
        /// Second track-info and playlist-info slots sit apart from their first groups, at 26 and
        /// 29.
        /// </summary>
        public const int TrackInfoPointer2     = 26;

        public const int ExtendBrowsToc        = 27;
        public const int VoiceIndexTocPointer  = 28;
        public const int PlaylistInfoPointer2  = 29;
        public const int CrossfadePathPointer  = 30;

        /// <summary>
        /// Stays one above the highest index, 30, so a new slot needs it raised.
        /// </summary>
        public const int COUNT                 = 31;
    }
}

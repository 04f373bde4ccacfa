/*
 * Names the slots of a table of ten int entries, one index pointer and one file name pointer for
 * each of tracks, genres, artists, albums and playlists.
 */
namespace Zalnodor.Music.Database.DAP
{
	internal class VoiceIndexToc
	{
		/// <summary>
		/// The table's byte size is 4 × 10 = 40.
		/// </summary>
		public static int VoiceIndexTocSize { get { return sizeof(int) * COUNT; } }

		public const int TrackVoiceIndexPointer = 0;
		public const int GenreVoiceIndexPointer = 1;
		public const int ArtistVoiceIndexPointer = 2;
		public const int AlbumVoiceIndexPointer = 3;
		public const int PlaylistVoiceIndexPointer = 4;
		public const int TrackVoiceIndexFileNamePointer = 5;
		public const int GenreVoiceIndexFileNamePointer = 6;
		public const int ArtistVoiceIndexFileNamePointer = 7;
		public const int AlbumVoiceIndexFileNamePointer = 8;
		public const int PlaylistVoiceIndexFileNamePointer = 9;

		public const int COUNT = 10;

	}
}

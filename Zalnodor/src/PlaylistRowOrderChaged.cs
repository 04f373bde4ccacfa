/*
 * Mutable record of one playlist row: its song ID, list song ID, selection flag and playback flag.
 * Clone yields a separate copy of it.
 */
namespace Zalnodor
{
  internal class PlaylistRowOrderChaged
  {
    internal string SongId;

    internal int ListSongId;

    internal bool Selected;

    internal bool PlaybackSong;

    /// <summary>
    /// Shorthand for a row that is not the playing song; PlaybackSong is set to false.
    /// </summary>
    internal PlaylistRowOrderChaged(string songId, int listSongId, bool selected)
      : this(songId, listSongId, selected, false)
    {
    }

    internal PlaylistRowOrderChaged(string songId, int listSongId, bool selected,
                                    bool playbackSong)
    {
      this.SongId       = songId;
      this.ListSongId   = listSongId;
      this.Selected     = selected;
      this.PlaybackSong = playbackSong;
    }

    internal PlaylistRowOrderChaged Clone()
    {
      // Copies each field through the full constructor, so later changes to either object do not
      // affect the other.
      PlaylistRowOrderChaged clone = new PlaylistRowOrderChaged(this.SongId, this.ListSongId, this.Selected, this.PlaybackSong);
      return clone;
    }
  }
}

/*
 * Defines the attribute ids and sub-ids of the playlist attribute table, one pair for crossfade
 * and one for smart playlists, together with the table's column names. It also provides helpers
 * that pack crossfade settings into the value lists those columns hold.
 */
using System.Collections.Generic;

namespace Zalnodor.Music.Database
{
  public class PlaylistAttTableColumnName
  {
    public class CrossFade
    {
      public static IList<int> SetIntValue(bool crossFadeOn, int overlapTime, int bitrate, uint fileSize)
      {
        // Produces five ints: the on flag as 1 or 0, overlap, bitrate, a fixed 0, and the file
        // size. In the default unchecked context, sizes above Int32.MaxValue wrap to negative
        // values.
        return new List<int>() { (crossFadeOn ? 1 : 0), overlapTime, bitrate, 0, (int)fileSize };
      }
      public static IList<string> SetStrValue(string fileName, string updateTime, string playlistTableUpdate)
      {
        // Produces five strings, the last two always empty.
        return new List<string>() { fileName, updateTime, playlistTableUpdate, string.Empty, string.Empty };
      }
      public const int ATT_ID = 2001;
      public const int ATT_SUB_ID = 1;
    }
    public class SmartPlaylist
    {
      public const int ATT_ID = 2002;
      public const int ATT_SUB_ID = 1;
    }

    public static class ColumnName
    {
      public const string TARGET_ID = "TARGET_ID";
      public const string PLAYLIST_ID = "PLAYLIST_ID";
      public const string ATT_ID = "ATT_ID";
      public const string ATT_SUB_ID = "ATT_SUB_ID";
      public const string INT_VALUE1 = "INT_VALUE1";
      public const string INT_VALUE2 = "INT_VALUE2";
      public const string INT_VALUE3 = "INT_VALUE3";
      public const string INT_VALUE4 = "INT_VALUE4";
      public const string STR_VALUE1 = "STR_VALUE1";
      public const string STR_VALUE2 = "STR_VALUE2";
      public const string STR_VALUE3 = "STR_VALUE3";
      public const string STR_VALUE4 = "STR_VALUE4";
      public const string STR_VALUE5 = "STR_VALUE5";
    }
  }
}

/*
 * Defines a one-byte set of column display flags and the ids that name each column that can be
 * displayed.
 */
using System.Xml.Serialization;

using Zalnodor.Music.Types;

namespace Zalnodor.DataManager
{
  public enum DisiplayItemFlags : byte
  {
    /// <summary>
    /// Only bit 0 has a meaning; the seven reserved bits fill out the byte.
    /// </summary>
    Visible = 0x01, // 表示・非表示

    ReservedBit1 = 0x02,
    ReservedBit2 = 0x04,
    ReservedBit3 = 0x08,

    ReservedBit4 = 0x10,
    ReservedBit5 = 0x20,
    ReservedBit6 = 0x40,
    ReservedBit7 = 0x80,
  }

  // 列のアイテム
  public enum DisplayItemId
  {
    /// <summary>
    /// Ids count up from 0, so Title is 2 and AnalyzeStatus is 22. Inserting a member shifts every
    /// later value.
    /// </summary>
    SongId = 0,
    PlaylistNumber,
    Title,
    ArtistName,
    AlbumName,
    GenreName,
    TrackNumber,
    Year,
    Publisher,
    Comment,
    Duration,
    Composer,
    SongWriter,
    Bitrate,
    EncodeType,
    Rating,
    SamplingRate,
    RegisterdDay,
    CreatedDay,
    FileName,
    FilePath,
    FileSize,
    AnalyzeStatus,
  }
}

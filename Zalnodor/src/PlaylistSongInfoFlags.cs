/*
 * A [Flags] set recording which record kinds exist. Each value is one bit, so combinations OR
 * together, e.g. 0x1|0x8 = 0x9.
 */
using System;

namespace Zalnodor
{
  [Flags]
  public enum PlaylistSongInfoFlags
  {
    None = 0x00000000,
    ExistStaticAllSongRecord = 0x00000001, // 現状楽曲での対象レコード存在有無
    ExistStaticPlaylistRecord = 0x00000002,// 変更後楽曲（ダイナミックプレイリストの場合はすべて存在はしない）での対象レコード存在有無
    DynamicPlaylistLiveUpdateOff = 0x00000004,// ダイナミックプレイリストのライブアップデートOFFレコード存在有無
    DynamicPlaylistLiveUpdateOn = 0x00000008,// ダイナミックプレイリストのライブアップデートONレコード存在有無
  }
}

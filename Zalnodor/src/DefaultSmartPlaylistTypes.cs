using Zalnodor.DataManager;

namespace Zalnodor
{
  /// <summary>
  /// 標準スマートプレイリスト種別を示す列挙型です。
  /// </summary>
  public enum DefaultSmartPlaylistTypes
  {
    /// <summary>なし</summary>
    None = 0x00000000,
    /// <summary>最新登録曲</summary>
    LatestResisteredSongs = 0x00000001,
    /// <summary>最新リリース曲</summary>
    LatestReleasedSongs = 0x00000002,
    /// <summary>お気に入り曲</summary>
    FavariteSongs = 0x00000003,
    /// <summary>わくわく曲</summary>
    WakuwakuSongs = 0x00000004,
  } // enum DefaultSmartPlaylistTypes
} // namespace Zalnodor

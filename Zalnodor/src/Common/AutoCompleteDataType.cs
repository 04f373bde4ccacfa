namespace Zalnodor.Common
{
  /// <summary>
  /// オートコンプリート機能が利用するデータの種別を表す列挙です。
  /// </summary>
  public enum AutoCompleteDataType
  {
    /// <summary>使用しない</summary>
    None,
    /// <summary>曲名</summary>
    SongName,
    /// <summary>アーティスト名</summary>
    AritstName,
    /// <summary>アルバム名</summary>
    AlbumName,
    /// <summary>ジャンル名</summary>
    GenreName,
    /// <summary>トラックNO</summary>
    TrackNo,
    /// <summary>提供年数</summary>
    Year,
    /// <summary>出版社</summary>
    Publisher,
    /// <summary>作詞者名</summary>
    WritterName,
    /// <summary>作曲者名</summary>
    ComposerName,
  }
}

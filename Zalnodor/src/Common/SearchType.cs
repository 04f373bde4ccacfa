namespace Zalnodor.Common
{
  /// <summary>
  /// 検索項目を表す列挙型です。
  /// </summary>
  public enum SearchType
  {
    /// <summary>すべて</summary>
    All = 0,
    /// <summary>タイトル</summary>
    Title = 1,
    /// <summary>アーティスト</summary>
    Artist = 2,
    /// <summary>アルバム</summary>
    Album = 3,
    /// <summary>ジャンル</summary>
    Genre = 4,
    /// <summary>発表年</summary>
    Year = 5,
    /// <summary>お気に入り度</summary>
    Rating = 6,
  }
}

namespace Zalnodor
{
  /// <summary>
  /// プレイリスト種別。
  /// </summary>
  public enum PlaylistTypes
  {
    /// <summary>無し</summary>
    None = 0,
    /// <summary>スタティック</summary>
    Static = 1,
    /// <summary>ダイナミック</summary>
    Dynamic = 2,
  }

  /// <summary>
  /// プレイリスト種別(詳細)。
  /// </summary>
  public enum PlaylistSubTypes
  {
    /// <summary>無し</summary>
    None = 0,
    /// <summary>ノーマル</summary>
    Normal = 1,
    /// <summary>クロスフェード</summary>
    Crossfade = 2,
    /// <summary>ライブアップデートあり</summary>
    WithLiveUpdate = 3,
    /// <summary>ライブアップデートなし</summary>
    WithoutLiveUpdate = 4,
  }
}

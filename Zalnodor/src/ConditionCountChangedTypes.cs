namespace Zalnodor
{
  /// <summary>
  /// 条件数の変更種別を表す列挙型です。
  /// </summary>
  public enum ConditionCountChangedTypes
  {
    /// <summary>変更なし</summary>
    None = 0,
    /// <summary>追加</summary>
    Add = 1,
    /// <summary>削除</summary>
    Delete = 2,
  }
}

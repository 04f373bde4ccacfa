/*
 * Carries the row position and the kind of change for a plus or minus button on a condition row.
 * Both values are fixed at construction and exposed read-only.
 */
using System;

namespace Zalnodor
{
  /// <summary>
  /// 条件数変更イベントの情報クラスです（条件行の＋／－ボタン）。
  /// </summary>
  public class ConditionCountChangedEventArgs : EventArgs
  {
    /// <summary>変更を要求した条件行の位置</summary>
    private int position;
    /// <summary>変更種別</summary>
    private ConditionCountChangedTypes type;

    /// <summary>
    /// 新しいインスタンスを作成します。
    /// </summary>
    /// <param name="position">条件行の位置</param>
    /// <param name="type">変更種別</param>
    public ConditionCountChangedEventArgs(int position, ConditionCountChangedTypes type)
    {
      // This is the index of the row whose button was pressed.
      this.position = position;
      this.type = type;
    }

    /// <summary>条件行の位置を取得します。</summary>
    public int Position { get { return position; } }

    /// <summary>変更種別を取得します。</summary>
    public ConditionCountChangedTypes Type { get { return type; } }
  }
}

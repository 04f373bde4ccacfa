using Zalnodor.Music.Database;

namespace Zalnodor
{
  /// <summary>
  /// 値選択コンボボックスの Tag に保持する、選択肢を作成した条件項目と演算子です。
  /// </summary>
  public class AutoplaylistThirdKeySubData
  {
    /// <summary>条件項目</summary>
    private SmartPlaylistTarget target;
    /// <summary>演算子</summary>
    private SmartPlaylistOperatorType operatorType;

    /// <summary>
    /// 新しいインスタンスを作成します。
    /// </summary>
    /// <param name="target">条件項目</param>
    /// <param name="operatorType">演算子</param>
    public AutoplaylistThirdKeySubData(SmartPlaylistTarget target, SmartPlaylistOperatorType operatorType)
    {
      this.target = target;
      this.operatorType = operatorType;
    }
  }
}

namespace Zalnodor
{
  /// <summary>
  /// プレイリスト名の候補を作成します。最初は指定の名前、以降は呼ぶたびに "名前(1)"、"名前(2)"… を返します。
  /// </summary>
  public class PlaylistNameGenerator
  {
    /// <summary>候補の元になる名前</summary>
    private string baseName;
    /// <summary>次に付ける番号（0 は番号なし）</summary>
    private int addNumber = 0;

    /// <summary>
    /// 新しいインスタンスを作成します。
    /// </summary>
    /// <param name="baseName">候補の元になる名前</param>
    public PlaylistNameGenerator(string baseName)
    {
      this.baseName = baseName;
    }

    /// <summary>
    /// 次のプレイリスト名の候補を取得します。
    /// </summary>
    public string GetPlaylistName()
    {
      string name = (addNumber == 0) ? baseName : baseName + "(" + addNumber.ToString() + ")";
      addNumber++;
      return name;
    }
  }
}

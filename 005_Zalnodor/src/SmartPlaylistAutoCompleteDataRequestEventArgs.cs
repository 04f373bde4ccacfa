using System;
using Zalnodor.Common;

namespace Zalnodor
{
  /// <summary>
  /// スマートプレイリスト編集ダイアログオートコンプリートデータ取得用のイベントデリゲートです。
  /// </summary>
  /// <param name="sender">送信元。</param>
  /// <param name="e">イベント情報。</param>
  public delegate void SmartPlaylistAutoCompleteDataRequestEventHandler(Object sender, SmartPlaylistAutoCompleteDataRequestEventArgs e);

  /// <summary>
  /// スマートプレイリスト編集ダイアログオートコンプリートデータ取得用のイベント情報クラスです。
  /// </summary>
  public class SmartPlaylistAutoCompleteDataRequestEventArgs : EventArgs
  {
    /// <summary>オートコンプリートデータ一覧</summary>
    private string[] autoCompleteData;
    /// <summary>オートコンプリートデータ一覧を取得します。</summary>
    public string[] AutoCompleteData { get { return autoCompleteData; } }
    /// <summary>比較演算子を取得します。</summary>
    public int CompareOperator { get { return compareOperator; } }

    /// <summary>比較演算子</summary>
    private int compareOperator;
    /// <summary>オートコンプリートデータの種類を取得します。</summary>
    public AutoCompleteDataType DataType { get { return dataType; } }
    /// <summary>オートコンプリートデータの種類</summary>
    private AutoCompleteDataType dataType;
  }
}

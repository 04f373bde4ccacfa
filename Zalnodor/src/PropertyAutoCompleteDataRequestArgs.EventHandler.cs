using System;

using Zalnodor.Common;

namespace Zalnodor
{
  /// <summary>
  /// プロパティダイアログオートコンプリートデータ取得用のイベントデリゲートです。
  /// </summary>
  /// <param name="sender">送信元。</param>
  /// <param name="e">イベント情報。</param>
  public delegate void PropertyAutoCompleteDataRequestEventHandler(Object sender, PropertyAutoCompleteDataRequestArgs e);

  /// <summary>
  /// プロパティダイアログオートコンプリートデータ取得用のイベント情報クラスです。
  /// </summary>
  public partial class PropertyAutoCompleteDataRequestArgs : EventArgs
  {
    /// <summary>オートコンプリートデータ一覧</summary>
    private string[] autoCompleteData;

    /// <summary>
    /// 新しいインスタンスを作成します。
    /// </summary>
    public PropertyAutoCompleteDataRequestArgs()
        : base()
    {
    }

    /// <summary>
    /// オートコンプリートデータ一覧を取得します。
    /// </summary>
    public string[] AutoCompleteData
    {
      // Nothing here assigns this field, so it stays null unless set elsewhere.
      get { return autoCompleteData; }
    }
  }
}

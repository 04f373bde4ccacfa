/*
 * Carries an autocomplete request for one smart playlist rule from whoever raises the event to its
 * handlers through the delegate. The rule key is fixed when the arguments are built, a handler
 * answers by setting the candidate list, and the raiser can read that list back once the handlers
 * return.
 */
using System;
using System.Collections.Generic;
using Zalnodor.Common;
using Zalnodor.Music.Database;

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

    /// <summary>補完するルールのキー</summary>
    private SmartPlaylistTarget smartPlaylistTarget;
    /// <summary>補完候補一覧（ハンドラが設定）</summary>
    private List<string> autoCompleteDataList;

    /// <summary>
    /// 新しいインスタンスを作成します。
    /// </summary>
    /// <param name="target">補完するルールのキー</param>
    public SmartPlaylistAutoCompleteDataRequestEventArgs(SmartPlaylistTarget target)
    {
      // The key is assigned only here, so handlers can read it but not change it.
      smartPlaylistTarget = target;
    }

    /// <summary>補完するルールのキーを取得します。</summary>
    public SmartPlaylistTarget SmartPlaylistTarget { get { return smartPlaylistTarget; } }

    /// <summary>補完候補一覧を取得、設定します。</summary>
    public List<string> AutoCompleteDataList
    {
      // Stays null until a handler assigns a list, so readers must allow for no answer.
      get { return autoCompleteDataList; }
      // Each assignment replaces the reference, so with several handlers the last one to set a
      // list wins.
      set { autoCompleteDataList = value; }
    }
  }
}

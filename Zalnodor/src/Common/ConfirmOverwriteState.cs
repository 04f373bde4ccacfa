namespace Zalnodor.Common
{
  /// <summary>
  /// 確認ダイアログ結果を表す列挙型です。
  /// </summary>
  public enum ConfirmDialogResult
  {
    /// <summary>未設定</summary>
    None,
    /// <summary>OK</summary>
    OK,
    /// <summary>キャンセル</summary>
    Cancel,
    /// <summary>はい</summary>
    Yes,
    /// <summary>いいえ</summary>
    No,
    /// <summary>すべてはい</summary>
    AllYes,
    /// <summary>すべていいえ</summary>
    AllNo,
    /// <summary>上書き</summary>
    Overwrite,
    /// <summary>再試行</summary>
    Retry,
    /// <summary>中止</summary>
    Abort,
    /// <summary>無視</summary>
    Ignore,
  }

  /// <summary>
  /// プレイリスト保存（Rename移動）時の上書き確認処理状態を表す列挙型です。
  /// </summary>
  public enum ConfirmOverwriteState
  {
    /// <summary>常に上書き</summary>
    AlwaysOverwrite,
    /// <summary>直近の処理を適用</summary>
    LatestOverwrite,
    /// <summary>常に移動しない</summary>
    AlwaysSkip,
    /// <summary>ダイアログ表示し処理を中断</summary>
    StopAndDialog,
    /// <summary>キャンセル</summary>
    Cancel,
  }
}

namespace Zalnodor
{
  /// <summary>
  /// クロスフェードプレビューのミュート変更時のコールバックです。
  /// </summary>
  /// <param name="newMute">新しいミュート状態。</param>
  public delegate void CrossfadePreviewMuteChangedCallback(bool newMute);

  /// <summary>
  /// クロスフェードプレビュー開始時のコールバックです。
  /// </summary>
  public delegate void CrossfadePreviewStartCallback();

  /// <summary>
  /// クロスフェードプレビューの音量変更時のコールバックです。
  /// </summary>
  /// <param name="newVolume">新しい音量。</param>
  public delegate void CrossfadePreviewVolumeChangedCallback(int newVolume);
}

/*
 * Plain value structs carry a target's display and format settings, and an enum gives the mode
 * chosen when a new target is confirmed. The structs have only public fields and no constructors,
 * so a default instance holds null strings and images and zero numbers. TargetSettingInfo keeps
 * its sizes as strings, while CdrTargetSettingInfo holds the media size as a long.
 */
using System.Drawing;

using Zalnodor.Music.Types;

namespace Zalnodor
{
  /// <summary>
  /// ターゲット設定情報構造体です。
  /// </summary>
  public struct CdrTargetSettingInfo
  {
    /// <summary>ターゲット名</summary>
    public string targetName;
    /// <summary>モデル名</summary>
    public string modelName;
    /// <summary>メディアサイズ</summary>
    public long mediaSize;
    /// <summary>ターゲットアイコン</summary>
    public Image targetIcon;
    /// <summary>フォルダー名</summary>
    public string folderPath;
    /// <summary>対応の音楽ファイルです。</summary>
    public FileMask mediaFormatMask;
    /// <summary>機種タイプ</summary>
    public string modelType;
  }
  /// <summary>
  /// ターゲット設定構造体
  /// </summary>
  public struct TargetSettingInfo
  {
    /// <summary>ターゲットGUID</summary>
    public string targetGuId;
    /// <summary>ターゲット名</summary>
    public string targetName;
    /// <summary>モデル名</summary>
    public string modelName;
    /// <summary>メディアサイズ</summary>
    public string totalSize;
    /// <summary>空き容量</summary>
    public string freeAreaSize;
    /// <summary>ターゲットアイコン</summary>
    public Image targetIcon;
    /// <summary>対応可能な音楽ファイルフォーマットです。</summary>
    public string mediaFormatsString;
    /// <summary>対応の音楽ファイルです。</summary>
    public FileMask mediaFormatMask;
    /// <summary>未使用</summary>
    public string transImage;
    /// <summary>未使用</summary>
    public bool isTansImage;
    /// <summary>機種タイプ</summary>
    public string modelType;
  }

  /// <summary>
  /// ターゲット新規操作モードを示す列挙型です。
  /// </summary>
  public enum ConfirmNewTargetOperationMode
  {
    /// <summary>
    /// Values start at 1, so the default value 0 of this enum matches neither mode.
    /// </summary>
    ResisterTarget = 0x00000001,  // ターゲットの登録のみ。
    CreateDataBaseOnlyWithoutResistration = 0x00000002,  // データベースの作成のみ。
  }
}

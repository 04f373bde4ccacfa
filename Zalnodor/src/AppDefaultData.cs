using System.Xml.Serialization;

using Zalnodor.Controls;
using Zalnodor.DataManager;
using Zalnodor.Music.Database;
using Zalnodor.Music.Database.DAP;
using Zalnodor.Music.File;
using Zalnodor.Music.Player;
using Zalnodor.Music.Types;
using Zalnodor.Properties;
using Zalnodor.Utility;
using Zalnodor.Win32;

// 未使用文の警告を無効化
#pragma warning disable 0414

namespace Zalnodor
{
  /// <summary>
  /// オートプレイリストの編集種別。
  /// </summary>
  public enum AutoplaylistEditMode
  {
    /// <summary>新規</summary>
    New,
    /// <summary>プロパティ</summary>
    Propery
  } // enum AutoplaylistEditMode

  /// <summary>
  /// 汎用データベース出力の結果。
  /// </summary>
  public enum DataBaseOutputResult
  {
    /// <summary>成功</summary>
    Success = 0x00000001,
    /// <summary>失敗</summary>
    Failed = 0x00000002,
    /// <summary>キャンセル</summary>
    Canceled = 0x00000003,
    /// <summary>音楽ファイル存在しない</summary>
    NoMusicFile = 0x00000004,
    /// <summary>データベースアウトプットエラー</summary>
    DataBaseOutputError = 0x00000005,
  } // enum DataBaseOutputResult
} // namespace Zalnodor

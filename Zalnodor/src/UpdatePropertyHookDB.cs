/*
 * Wraps a master database through MasterDBProxy. After each song update has gone through to it,
 * the wrapper sends that song's name to an AutoPlaylistForm2. The form is told only after
 * base.UpdateSong returns, so no notice is sent if that call throws. A null form leaves a plain
 * pass-through.
 */
using System.Collections.Generic;
using Zalnodor.Common;
using Zalnodor.Music.Database;
using Zalnodor.Music.Types;

namespace Zalnodor
{
  /// <summary>
  /// 更新イベントを受け取るデータベース
  /// </summary>
  internal class UpdatePropertyHookDB : MasterDBProxy
  {
    #region フィールド

    /// <summary>
    /// 画面
    /// </summary>
    private readonly AutoPlaylistForm2 _frm;

    #endregion

    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="db">基本データベース</param>
    /// <param name="frm">画面</param>
    public UpdatePropertyHookDB(IMasterDatabase2 db, AutoPlaylistForm2 frm)
      : base(db)
    {
      this._frm = frm;
    }

    #endregion

    #region メソッド

    /// <summary>
    /// 情報更新
    /// </summary>
    /// <param name="targetID">ターゲットCD</param>
    /// <param name="song">楽曲情報</param>
    public override void UpdateSong(uint targetID, ISongInfo song)
    {
      base.UpdateSong(targetID, song);

      if (_frm != null)
      {
        // Each call builds a map with a single entry, keyed by song ID.
        UpdateSongNames updateNames = new UpdateSongNames();
        updateNames.Add(song.SONG_ID, song.SONG_NAME);
        _frm.UpdateSongNames(updateNames);
      }
    }

    #endregion

    /// <summary>
    /// Private Dictionary subclass that maps song ID to song name, passed to the form as the update
    /// payload.
    /// </summary>
    private class UpdateSongNames : Dictionary<string, string>
    {
    }
  }
}

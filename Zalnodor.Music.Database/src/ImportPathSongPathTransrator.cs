/*
 * Translates import records into sync targets: it compares a source row with a destination row and
 * copies the source's values across. Comp is built for a merge over two row sequences ordered by
 * SONG_ID. A smaller source id means Add, a larger one means Delete, and equal ids become Update
 * when the modification stamp, folder or file name differ. SyncCopy copies every column, zeroing
 * TARGET_ID and SYNC_ACTION, and then writes the converted folder and file name.
 */
using System;
using System.Data;

namespace Zalnodor.Music.Database
{
  /// <summary>
  /// ImportPathから実態パスに変換するクラス
  /// </summary>
  class ImportPathSongPathTransrator : ISongFilePathTransrator
  {
    /// <summary>
    /// Strips a leading path prefix: for "a//b/c/d" the greedy group takes "a//" and then "b/" is
    /// matched, leaving "c/d"; for "x/y/z" only "x/" is removed, leaving "y/z".
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex _RE = new System.Text.RegularExpressions.Regex(@"(.*//)*[^/]*/");
    #region ISongFilePathTransrator メンバ

    /// <summary>
    /// ターゲットフォルダをimportpathからフォルダ名に変換する
    /// </summary>
    /// <param name="rSrc"></param>
    /// <returns></returns>
    public string CnvTargetFolder(DataRow rSrc)
    {
      string cnvStr = (string)rSrc["IMPORT_FOLDER"];
      // Only the first match is replaced, so at most one prefix is removed.
      cnvStr = _RE.Replace(cnvStr, @"", 1);
      return cnvStr;
    }
    /// <summary>
    /// ターゲットファイルをimportファイル名に変換する
    /// </summary>
    /// <param name="rSrc"></param>
    /// <returns></returns>
    public string CnvTargetFile(DataRow rSrc)
    {
      return (string)rSrc["FILE_NAME"];
    }
    public RowCompResult Comp(DataRow rDst, DataRow rSrc)
    {
      string src_id = (string)rSrc["SONG_ID"];
      string dst_id = (string)rDst["SONG_ID"];
      // String.CompareTo is culture-sensitive, so both row sequences must be ordered the same way
      // for Add and Delete to line up. A DBNull in any compared column makes its string cast
      // throw.
      int compStrResult = src_id.CompareTo(dst_id);
      if (compStrResult < 0)
      {
        return RowCompResult.Add;
      }
      else if (0 < compStrResult)
      {
        return RowCompResult.Delete;
      }
      if ((string)rSrc["SONG_ID"] != (string)rDst["SONG_ID"])
      {
        return RowCompResult.Update;
      }
      if ((string)rSrc["MODIFIED"] != (string)rDst["MODIFIED"])
      {
        return RowCompResult.Update;
      }
      // Compares the destination's folder with the converted source folder, so a change in the
      // import path alone leads to Update.
      if (this.CnvTargetFolder(rSrc) != (string)rDst["TARGET_FOLDER"])
      {
        return RowCompResult.Update;
      }
      if (this.CnvTargetFile(rSrc) != (string)rDst["FILE_NAME"])
      {
        return RowCompResult.Update;
      }
      return RowCompResult.None;
    }
    public void SyncCopy(DataRow rDst, DataRow rSrc)
    {
      _StandardSyncCopy(rDst, rSrc);
      rDst["TARGET_FOLDER"] = this.CnvTargetFolder(rSrc);
      rDst["FILE_NAME"] = this.CnvTargetFile(rSrc);
    }
    #endregion

    /// <summary>
    /// ビュワーの標準行行コピー
    /// </summary>
    /// <param name="rDst"></param>
    /// <param name="rSrc"></param>
    internal static void _StandardRowCopy( DataRow rDst, DataRow rSrc )
    {
      // Requires both tables to have the same number of columns, otherwise it throws
      // IndexOutOfRangeException. Values are written to the destination by source column name, so
      // the names must also match.
      DataColumnCollection cc = rSrc.Table.Columns;
      if (rDst.Table.Columns.Count != cc.Count)
      {
        throw new IndexOutOfRangeException();
      }
      foreach (DataColumn c in cc)
      {
        rDst[c.ColumnName] = rSrc[c];
      }
    }
    /// <summary>
    /// ビュワーの標準行同期コピー
    /// </summary>
    /// <param name="rDst"></param>
    /// <param name="rSrc"></param>
    internal static void _StandardSyncCopy(DataRow rDst, DataRow rSrc)
    {
      DataColumnCollection cc = rSrc.Table.Columns;
      if (rDst.Table.Columns.Count != cc.Count)
      {
        throw new IndexOutOfRangeException();
      }
      foreach (DataColumn c in cc)
      {
        // TARGET_ID and SYNC_ACTION are reset to 0 instead of being copied, so a synced row starts
        // with no target id and no pending action.
        if ("TARGET_ID" == c.ColumnName)
        {
          rDst[c.ColumnName] = 0;
        }
        else if ("SYNC_ACTION" == c.ColumnName)
        {
          rDst[c.ColumnName] = 0;
        }
        else
        {
          rDst[c.ColumnName] = rSrc[c];
        }
      }
    }
  }
}

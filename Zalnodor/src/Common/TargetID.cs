/*
 * Holds shared static state for the currently selected target IDs and fixed playlist limits.
 * TargetId keeps two separate public static values that any code can read or overwrite with no
 * checks, and PlaylistDefines exposes its limits as public static int fields.
 */
namespace Zalnodor.Common
{
  public class TargetId
  {
    //******************************************************************************
    // 定数
    //******************************************************************************
    public const uint Library = 0;

    //******************************************************************************
    // 共用プロパティ
    //******************************************************************************
    static uint _selecetedFileListViewTargetId;

    /// <summary>
    /// Backed by its own field, separate from SelectedTargetID, so the two selections can hold
    /// different IDs.
    /// </summary>
    public static uint SelectedFileListTargetID
    {
      get { return _selecetedFileListViewTargetId; }
      set { _selecetedFileListViewTargetId = value; }
    }

    static uint _selectedTargetId;
    public static uint SelectedTargetID
    {
      get { return _selectedTargetId; }
      set { _selectedTargetId = value; }
    }
  }

  public static class PlaylistDefines
  {
    public static int MaxPlaylistAllowLimit     = 99;
    public static int MaxPlaylistSongAllowLimit = 9999;
  }
}

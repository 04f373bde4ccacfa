/*
 * Choices for a same-name clash, and for stopping or continuing otherwise.
 */
namespace Zalnodor.DataManager
{
  public enum TrnasSettingSameName
  {
    AlwaysOverwrite = 0,
    LatestOverwrite = 1,
    NotOverwrite = 2,
    StopAndDialog = 3
  }

  public enum TrnasSettingNotTrnas
  {
    StopAndDialog = 0,
    Continue = 1
  }
}

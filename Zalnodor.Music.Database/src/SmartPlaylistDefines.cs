/*
 * Holds shared smart playlist constants: the marker for no value and the maximum counts for day,
 * week and month periods.
 */
using System.Runtime.Serialization.Formatters.Soap;

namespace Zalnodor.Music.Database
{
  public class SmartPlaylistDefines
  {
    public const string NoDataValue = "-";
    public const int MaxDaysCount = 99999;
    public const int MaxWeeksCount = 99999;
    public const int MaxMonthsCount = 9999;
  }
}

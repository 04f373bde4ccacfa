/*
 * Holds one song's id, target id, X and Y values, name and additional-data flag as public fields,
 * all set at once by the constructor.
 */
namespace Zalnodor
{
    public class CenterSettingPointSongInfo
    {
        public string SongId;
        public uint TragetId;
        public int ValueX;
        public int ValueY;
        public string SongName;
        public bool UseAdditinalData;

        public CenterSettingPointSongInfo(string songId, uint targetId, int valueX, int valueY, string songName, bool useAdditionalData)
        {
            SongId = songId;
            TragetId = targetId;
            ValueX = valueX;
            ValueY = valueY;
            SongName = songName;
            UseAdditinalData = useAdditionalData;
        }
    }
}

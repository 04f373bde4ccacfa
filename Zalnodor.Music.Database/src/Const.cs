/*
 * Shared constants for the database: a conversion from a device target ID to its default-container
 * playlist ID, eight category identifier strings, and the cap on song entries per playlist.
 */
using System;

namespace Zalnodor.Music.Database
{
    public class Const
    {
        /// <summary>
        /// DEFAULT_CONTAINERのプレイリストID
        /// </summary>   
        public static string GetDefaultContainerID(UInt32 targetID)
        {
            // In the default unchecked context the cast to int turns IDs above int.MaxValue
            // negative, so 4294967295 gives "-1" while 5 gives "5".
            return ((int)targetID).ToString();
        }

        public const string SOM_CATEGORY_WAKUWAKU = "13277d3f-fbe8-4158-9907-da61c85b99d9";
        public const string SOM_CATEGORY_DOKIDOKI = "b5ff37ef-da91-4451-b3ba-05449a3c2cc0";
        public const string SOM_CATEGORY_KIRAKIRA = "09205891-76e4-4451-ab91-30c9410f3208";
        public const string SOM_CATEGORY_URUURU = "2326dea7-c25b-4f4c-a206-d1f041a6e2f9";
        public const string SOM_CATEGORY_HONWAKA = "d0999564-6816-42e3-9a1a-24666cdb810b";
        public const string SOM_CATEGORY_NORINORI = "20857e18-95b0-46b3-be98-536253db0670";
        public const string SOM_CATEGORY_YURAYURA = "f10b1d0c-3da8-4188-994b-f41cae4996e0";
        public const string SOM_CATEGORY_GANGAN = "42bb1957-233e-4ff3-a617-8d6c592a3d48";

        /// <summary>
        /// プレイリストの曲エントリ数の上限
        /// </summary>
        public const int MaxPlaylistSongAllowLimit = 9999;
    }
}

/*
 * Gives TemplateDataTable a five-column schema: integer columns WORK, PLAYLIST_ID, PLAYLIST_NO and
 * SONG_ID and the string column PLAYLIST_NAME, each built from its name alone.
 */
using System.Data;
using Zalnodor.Music.Database;

namespace Zalnodor.Music.Database.DAP
{
    internal class DAPAllPlaylistSongTbl : TemplateDataTable
    {
        protected override DataColumn[] getColumns()
        {
            return new DataColumn[] { 
                new IntColumn("WORK"),
                new IntColumn("PLAYLIST_ID"), 
                new StrColumn("PLAYLIST_NAME"),
                new IntColumn("PLAYLIST_NO"), 
                new IntColumn("SONG_ID")
            };                
        }
    }
}

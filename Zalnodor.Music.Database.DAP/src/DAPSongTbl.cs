/*
 * Gives TemplateDataTable a nine-column schema, passing 0 with each integer column and an empty
 * string with each string column.
 */
using System.Data;
using Zalnodor.Music.Database;

namespace Zalnodor.Music.Database.DAP
{
	internal class DAPSongTbl : TemplateDataTable
	{
        protected override DataColumn[] getColumns()
        {
            // Array order sets column order; ALBUM_TRACK is the only integer column after WORK and
            // SONG_ID.
            return new DataColumn[]{
                new IntColumn("WORK", 0),
                new IntColumn("SONG_ID", 0),
                new StrColumn("PLAYLIST_NAME", ""),
                new StrColumn("FILE_DIR", ""),
                new StrColumn("SONG_NAME", ""),
                new IntColumn("ALBUM_TRACK", 0),
                new StrColumn("ALBUM_NAME", ""),
                new StrColumn("ARTIST_NAME", ""),
                new StrColumn("GENRE_NAME", "")};
        }
	}

}

/*
 * Holds a work table of songs keyed by SONG_ID and TARGET_ID, whose song attributes can be read
 * from a parent row through the relation R_TargetAllSongWork_SONG. The constructor builds the
 * stored schema and then adds 36 single-character columns. SetAllExpression turns most attribute
 * columns into computed lookups on the parent and splits SONG_ID into those 36 characters.
 * ClearAllExpression turns back into plain columns exactly the set of columns that
 * SetAllExpression touches. The lookups resolve only when that relation links a parent table to
 * this one.
 */
namespace Zalnodor.Music.Database.DataTables
{
    /// <summary>
    /// Every column carries the Work flag. The columns without AllowNull are PLAYLIST_NO, SONG_ID,
    /// TARGET_ID, PLAYLIST_ID, LISTSONG_ID, PLAYLIST_NAME and _0, and EasyColumn makes them reject
    /// DBNull. Of these, only SONG_ID has no default, so a new row needs SONG_ID before it can be
    /// added.
    /// </summary>
    public class TargetAllSongWorkTable : InstantDataTable
    {
        /// <summary>
        /// The base constructor receives the fixed column list. The columns flagged PrimaryKey are
        /// SONG_ID, TARGET_ID and _0. Plain int and string defaults become DataColumn.DefaultValue
        /// through the EasyColumn constructor. The columns _1, _2, _1001, _1002 and _1003 keep
        /// their constants as defaults and get no expression in this class.
        /// </summary>
        public TargetAllSongWorkTable()
            : base("TargetAllSongWorkTable", new System.Data.DataColumn[]{
                new IntColumn("PLAYLIST_NO",    ColumnKindType.Work, 0),
                new StrColumn("SONG_ID",        ColumnKindType.PrimaryKey|ColumnKindType.Work),
                new IntColumn("TARGET_ID",      ColumnKindType.PrimaryKey|ColumnKindType.Work, 0),
                new StrColumn("MASTER_SONG_ID", ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("IMPORT_FOLDER",  ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("FILE_NAME",      ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("FILE_SIZE",      ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("FILE_CREATE_DATE", ColumnKindType.AllowNull | ColumnKindType.Work),
                new StrColumn("FILE_EXT",       ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("SAMPLE_RATE",    ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("SAMPLE_BIT",     ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("SAMPLE_CH",      ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("DURATION",       ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("ENC_TYPE",       ColumnKindType.AllowNull|ColumnKindType.Work),
                new BoolColumn("IS_VBR",        ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("BIT_RATE",       ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("SONG_NAME", ColumnKindType.AllowNull | ColumnKindType.Work),
                new IntColumn("ALBUM_TRACK",    ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("ALBUM_NAME", ColumnKindType.AllowNull | ColumnKindType.Work),
                new StrColumn("ARTIST_NAME",    ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("GENRE_NAME",     ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("YEAR",           ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("PUBLISHER", ColumnKindType.AllowNull | ColumnKindType.Work),
                new StrColumn("AUTHOR_NAME",    ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("COMPOSER_NAME",  ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("CONDUCTOR_NAME", ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("WRITER_NAME", ColumnKindType.AllowNull | ColumnKindType.Work),
                new StrColumn("DESCRIPTION",    ColumnKindType.AllowNull|ColumnKindType.Work),
                new BoolColumn("IS_PROTECTED",  ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("USER_RATING",    ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("PICT_ID",        ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("TARGET_FOLDER",  ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("CREATED",        ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("MODIFIED",       ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("SYNCHRONIZED",   ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("SYNC_ACTION",    ColumnKindType.AllowNull|ColumnKindType.Work),
//-------------------------以下結合カラム--------------------------------
                new StrColumn("PLAYLIST_ID",    ColumnKindType.Work, ""),
                new IntColumn("LISTSONG_ID",    ColumnKindType.Work, 0),
                new StrColumn("PLAYLIST_NAME", ColumnKindType.Work, ""),
                new StrColumn("ALBUM_ARTIST_NAME", ColumnKindType.AllowNull|ColumnKindType.Work),
                new StrColumn("FILE_DATE", ColumnKindType.AllowNull | ColumnKindType.Work),
                new IntColumn("PLAY_STATUS", ColumnKindType.AllowNull | ColumnKindType.Work),
//-------------------------以下ワークカラム--------------------------------
                new IntColumn("_0",ColumnKindType.PrimaryKey|ColumnKindType.Work,0),
                new IntColumn("_1",ColumnKindType.AllowNull|ColumnKindType.Work,0),
                new IntColumn("_2",ColumnKindType.AllowNull|ColumnKindType.Work,2),
                new IntColumn("_1001",ColumnKindType.AllowNull|ColumnKindType.Work,1001),
                new IntColumn("_1002",ColumnKindType.AllowNull|ColumnKindType.Work,1002),
                new IntColumn("_1003",ColumnKindType.AllowNull|ColumnKindType.Work,1003),
                new IntColumn("_SOM_X" ,ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("_SOM_Y" ,ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("_ZAP_S" ,ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("_NRM_1" ,ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("_NRM_2" ,ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("_USR_ZAP_S" ,ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("_USR_ZAP_T" ,ColumnKindType.AllowNull|ColumnKindType.Work),
                new IntColumn("_SOM_STAT" ,ColumnKindType.AllowNull|ColumnKindType.Work),
             })
        {
            // Adds _SONG_ID_01 through _SONG_ID_36 after the base columns, so they sit at the end
            // of Columns. They are nullable because their values only come from SetAllExpression.
            for (int i = 1; i <= 36; i++)
            {
                // D02 pads the number to two digits, so i = 7 gives _SONG_ID_07 and i = 36 gives
                // _SONG_ID_36. SetAllExpression and ClearAllExpression rebuild the names with this
                // same format.
                string colName = string.Format("_SONG_ID_{0:D02}", i);
                Columns.Add(new StrColumn(colName, ColumnKindType.AllowNull | ColumnKindType.Work));
            }
        }

        /// <summary>
        /// Each listed column becomes a computed column that reads the same-named column of the
        /// parent row through R_TargetAllSongWork_SONG. Its value then follows the parent table
        /// instead of being stored here. ADO.NET makes a column with an expression read-only, so
        /// writes to these columns are rejected while the expression is set. The parent table must
        /// have a column with each of these names.
        /// </summary>
        public void SetAllExpression()
        {
            Columns["MASTER_SONG_ID"].Expression = "Parent(R_TargetAllSongWork_SONG).MASTER_SONG_ID";
            Columns["IMPORT_FOLDER"].Expression = "Parent(R_TargetAllSongWork_SONG).IMPORT_FOLDER";
            Columns["FILE_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).FILE_NAME";
            Columns["FILE_SIZE"].Expression = "Parent(R_TargetAllSongWork_SONG).FILE_SIZE";
            Columns["FILE_CREATE_DATE"].Expression = "Parent(R_TargetAllSongWork_SONG).FILE_CREATE_DATE";
            Columns["FILE_EXT"].Expression = "Parent(R_TargetAllSongWork_SONG).FILE_EXT";
            Columns["SAMPLE_RATE"].Expression = "Parent(R_TargetAllSongWork_SONG).SAMPLE_RATE";
            Columns["SAMPLE_BIT"].Expression = "Parent(R_TargetAllSongWork_SONG).SAMPLE_BIT";
            Columns["SAMPLE_CH"].Expression = "Parent(R_TargetAllSongWork_SONG).SAMPLE_CH";
            Columns["DURATION"].Expression = "Parent(R_TargetAllSongWork_SONG).DURATION";
            Columns["ENC_TYPE"].Expression = "Parent(R_TargetAllSongWork_SONG).ENC_TYPE";
            Columns["IS_VBR"].Expression = "Parent(R_TargetAllSongWork_SONG).IS_VBR";
            Columns["BIT_RATE"].Expression = "Parent(R_TargetAllSongWork_SONG).BIT_RATE";
            Columns["SONG_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).SONG_NAME";
            Columns["ALBUM_TRACK"].Expression = "Parent(R_TargetAllSongWork_SONG).ALBUM_TRACK";
            Columns["ALBUM_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).ALBUM_NAME";
            Columns["ARTIST_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).ARTIST_NAME";
            Columns["GENRE_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).GENRE_NAME";
            Columns["YEAR"].Expression = "Parent(R_TargetAllSongWork_SONG).YEAR";
            Columns["PUBLISHER"].Expression = "Parent(R_TargetAllSongWork_SONG).PUBLISHER";
            Columns["AUTHOR_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).AUTHOR_NAME";
            Columns["COMPOSER_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).COMPOSER_NAME";
            Columns["CONDUCTOR_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).CONDUCTOR_NAME";
            Columns["WRITER_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).WRITER_NAME";
            Columns["DESCRIPTION"].Expression = "Parent(R_TargetAllSongWork_SONG).DESCRIPTION";
            Columns["IS_PROTECTED"].Expression = "Parent(R_TargetAllSongWork_SONG).IS_PROTECTED";
            Columns["USER_RATING"].Expression = "Parent(R_TargetAllSongWork_SONG).USER_RATING";
            Columns["PICT_ID"].Expression = "Parent(R_TargetAllSongWork_SONG).PICT_ID";
            Columns["TARGET_FOLDER"].Expression = "Parent(R_TargetAllSongWork_SONG).TARGET_FOLDER";
            Columns["CREATED"].Expression = "Parent(R_TargetAllSongWork_SONG).CREATED";
            Columns["MODIFIED"].Expression = "Parent(R_TargetAllSongWork_SONG).MODIFIED";
            Columns["SYNCHRONIZED"].Expression = "Parent(R_TargetAllSongWork_SONG).SYNCHRONIZED";
            Columns["SYNC_ACTION"].Expression = "Parent(R_TargetAllSongWork_SONG).SYNC_ACTION";
            Columns["ALBUM_ARTIST_NAME"].Expression = "Parent(R_TargetAllSongWork_SONG).ALBUM_ARTIST_NAME";
            Columns["FILE_DATE"].Expression = "Parent(R_TargetAllSongWork_SONG).FILE_DATE";
            // PLAY_STATUS alone is wrapped in IsNull, so it falls back to 1 when the parent value
            // is null or no parent row exists. For example, a parent holding DBNull yields 1, and
            // a parent holding 3 yields 3.
            Columns["PLAY_STATUS"].Expression = "IsNull(Parent(R_TargetAllSongWork_SONG).PLAY_STATUS,1)";

            // The analysis work columns use the same parent lookup, so the parent also needs
            // _SOM_X through _SOM_STAT under these exact names.
            Columns["_SOM_X"].Expression = "Parent(R_TargetAllSongWork_SONG)._SOM_X";
            Columns["_SOM_Y"].Expression = "Parent(R_TargetAllSongWork_SONG)._SOM_Y";
            Columns["_ZAP_S"].Expression = "Parent(R_TargetAllSongWork_SONG)._ZAP_S";
            Columns["_NRM_1"].Expression = "Parent(R_TargetAllSongWork_SONG)._NRM_1";
            Columns["_NRM_2"].Expression = "Parent(R_TargetAllSongWork_SONG)._NRM_2";
            Columns["_USR_ZAP_S"].Expression = "Parent(R_TargetAllSongWork_SONG)._USR_ZAP_S";
            Columns["_USR_ZAP_T"].Expression = "Parent(R_TargetAllSongWork_SONG)._USR_ZAP_T";
            Columns["_SOM_STAT"].Expression = "Parent(R_TargetAllSongWork_SONG)._SOM_STAT";


            // Gives SONG_ID one column per character for positions 1 to 36. Characters beyond the
            // 36th have no column.
            for (int i = 1; i <= 36; i++)
            {
                string colName = string.Format("_SONG_ID_{0:D02}", i);
                // SUBSTRING in a DataColumn expression is 1-based. For SONG_ID "AB12", i = 1 gives
                // "A" and i = 3 gives "1".
                string exp = string.Format("substring(SONG_ID,{0},1)", i);

                Columns[colName].Expression = exp;
            }
        }

        /// <summary>
        /// Assigns an empty expression to every column that SetAllExpression gives one. The two
        /// column lists must stay in step, or a column keeps its parent lookup.
        /// </summary>
        public void ClearAllExpression()
        {
            for (int i = 1; i <= 36; i++)
            {
                // This must produce the same D02 names as the constructor. Columns[name] returns
                // null for an unknown name, and the assignment below would then throw
                // NullReferenceException.
                string colName = string.Format("_SONG_ID_{0:D02}", i);

                Columns[colName].Expression = string.Empty;
            }
            // The parent-lookup columns are cleared in the same order as in SetAllExpression.
            // PLAY_STATUS is cleared here as well, which removes its IsNull fallback.
            Columns["MASTER_SONG_ID"].Expression = string.Empty;
            Columns["IMPORT_FOLDER"].Expression = string.Empty;
            Columns["FILE_NAME"].Expression = string.Empty;
            Columns["FILE_SIZE"].Expression = string.Empty;
            Columns["FILE_CREATE_DATE"].Expression = string.Empty;
            Columns["FILE_EXT"].Expression = string.Empty;
            Columns["SAMPLE_RATE"].Expression = string.Empty;
            Columns["SAMPLE_BIT"].Expression = string.Empty;
            Columns["SAMPLE_CH"].Expression = string.Empty;
            Columns["DURATION"].Expression = string.Empty;
            Columns["ENC_TYPE"].Expression = string.Empty;
            Columns["IS_VBR"].Expression = string.Empty;
            Columns["BIT_RATE"].Expression = string.Empty;
            Columns["SONG_NAME"].Expression = string.Empty;
            Columns["ALBUM_TRACK"].Expression = string.Empty;
            Columns["ALBUM_NAME"].Expression = string.Empty;
            Columns["ARTIST_NAME"].Expression = string.Empty;
            Columns["GENRE_NAME"].Expression = string.Empty;
            Columns["YEAR"].Expression = string.Empty;
            Columns["PUBLISHER"].Expression = string.Empty;
            Columns["AUTHOR_NAME"].Expression = string.Empty;
            Columns["COMPOSER_NAME"].Expression = string.Empty;
            Columns["CONDUCTOR_NAME"].Expression = string.Empty;
            Columns["WRITER_NAME"].Expression = string.Empty;
            Columns["DESCRIPTION"].Expression = string.Empty;
            Columns["IS_PROTECTED"].Expression = string.Empty;
            Columns["USER_RATING"].Expression = string.Empty;
            Columns["PICT_ID"].Expression = string.Empty;
            Columns["TARGET_FOLDER"].Expression = string.Empty;
            Columns["CREATED"].Expression = string.Empty;
            Columns["MODIFIED"].Expression = string.Empty;
            Columns["SYNCHRONIZED"].Expression = string.Empty;
            Columns["SYNC_ACTION"].Expression = string.Empty;
            Columns["ALBUM_ARTIST_NAME"].Expression = string.Empty;
            Columns["FILE_DATE"].Expression = string.Empty;
            Columns["PLAY_STATUS"].Expression = string.Empty;

            // The analysis columns are cleared last, matching where they come in SetAllExpression.
            Columns["_SOM_X"].Expression = string.Empty;
            Columns["_SOM_Y"].Expression = string.Empty;
            Columns["_ZAP_S"].Expression = string.Empty;
            Columns["_NRM_1"].Expression = string.Empty;
            Columns["_NRM_2"].Expression = string.Empty;
            Columns["_USR_ZAP_S"].Expression = string.Empty;
            Columns["_USR_ZAP_T"].Expression = string.Empty;
            Columns["_SOM_STAT"].Expression = string.Empty;
        }
    }
}

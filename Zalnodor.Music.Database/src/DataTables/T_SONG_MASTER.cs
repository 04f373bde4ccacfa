/*
 * Defines the song table schema and a typed row wrapper; T_SONG_TARGET reuses both under its own
 * table name. Stored columns describe the file, audio format, tags and sync state. Work columns,
 * which EasyTable's command builders skip, hold playlist context, fixed values and derived data.
 * SetAllExpression turns the derived work columns into ADO.NET expressions over child relations
 * and over SONG_ID, ClearAllExpression removes them, and _bSetExpression records which of the two
 * ran last.
 */
using System.Data;

namespace Zalnodor.Music.Database.DataTables {
    public class T_SONG_MASTER : InstantDataTable {

        /// <summary>
        /// False until SetAllExpression completes, and false again after ClearAllExpression.
        /// </summary>
        public bool _bSetExpression;


        public T_SONG_MASTER() : this("T_SONG_MASTER") { }

        /// <summary>
        /// Protected so a subclass can give the same column set another table name. EasyTable
        /// builds its SQL from TableName, so a subclass's commands address its own table.
        /// </summary>
        protected T_SONG_MASTER(string tableName)
            : base(tableName,
                    new IntColumn("PLAYLIST_NO", ColumnKindType.Work, 0),
                    new StrColumn("SONG_ID", ColumnKindType.PrimaryKey),
                    new IntColumn("TARGET_ID", 0),

                    new StrColumn("MASTER_SONG_ID", ""),

                    new StrColumn("IMPORT_FOLDER"),
                    new StrColumn("FILE_NAME"),
                    new IntColumn("FILE_SIZE"),
                    new StrColumn("FILE_CREATE_DATE", ColumnKindType.AllowNull | ColumnKindType.Work, ""),
    
                    new StrColumn("FILE_EXT"),
                    new IntColumn("SAMPLE_RATE"),
                    new IntColumn("SAMPLE_BIT"),
                    new IntColumn("SAMPLE_CH"),
                    new IntColumn("DURATION"),
                    new StrColumn("ENC_TYPE", ""),
                    new BoolColumn("IS_VBR", false),
                    new IntColumn("BIT_RATE", 0),
                    new StrColumn("SONG_NAME", ""),
                    new IntColumn("ALBUM_TRACK", 0),
                    new StrColumn("ALBUM_NAME", ""),
                    new StrColumn("ARTIST_NAME", ""),
                    new StrColumn("GENRE_NAME", ""),
                    new StrColumn("YEAR", ""),
                    new StrColumn("PUBLISHER", ""),
                    new StrColumn("AUTHOR_NAME", ""),
                    new StrColumn("COMPOSER_NAME", ""),
                    new StrColumn("CONDUCTOR_NAME", ""),
                    new StrColumn("WRITER_NAME", ""),
                    new StrColumn("DESCRIPTION", ""),
                    new BoolColumn("IS_PROTECTED", false),
                    new IntColumn("USER_RATING", 0),
                    new StrColumn("PICT_ID", ""),
    
                    new StrColumn("TARGET_FOLDER", ""),
    
                    new StrColumn("CREATED", TableUtilitiy.CurrentTimestampStr),
                    new StrColumn("MODIFIED", TableUtilitiy.CurrentTimestampStr),
                    new StrColumn("SYNCHRONIZED", ""),
                    new IntColumn("SYNC_ACTION", 0),

                    new StrColumn("PLAYLIST_ID", ColumnKindType.Work, ""),
                    new IntColumn("LISTSONG_ID", ColumnKindType.Work, 0),
                    new StrColumn("PLAYLIST_NAME", ColumnKindType.Work, ""),

                    new StrColumn("ALBUM_ARTIST_NAME", ""),

                    new StrColumn("FILE_DATE"),

                    new IntColumn("PLAY_STATUS", ColumnKindType.Work, 0),

                    new IntColumn("_0", ColumnKindType.Work, 0),
                    new IntColumn("_1", ColumnKindType.Work, 1),
                    new IntColumn("_2", ColumnKindType.Work, 2),

                    new IntColumn("_1001", ColumnKindType.Work, 1001),
                    new IntColumn("_1002", ColumnKindType.Work, 1002),
                    new IntColumn("_1003", ColumnKindType.Work, 1003),

                    new IntColumn("_SOM_X", ColumnKindType.AllowNull | ColumnKindType.Work),
                    new IntColumn("_SOM_Y", ColumnKindType.AllowNull | ColumnKindType.Work),
                    new IntColumn("_ZAP_S", ColumnKindType.AllowNull | ColumnKindType.Work),
                    new IntColumn("_NRM_1", ColumnKindType.AllowNull | ColumnKindType.Work),
                    new IntColumn("_NRM_2", ColumnKindType.AllowNull | ColumnKindType.Work),
                    new IntColumn("_USR_ZAP_S", ColumnKindType.AllowNull | ColumnKindType.Work),
                    new IntColumn("_USR_ZAP_T", ColumnKindType.AllowNull | ColumnKindType.Work),
                    new IntColumn("_SOM_STAT", ColumnKindType.AllowNull | ColumnKindType.Work)
            )
        {

            // These 36 columns are added after the base constructor has run SetupColumns, so they
            // bypass its auto-value and primary key handling but still carry the Work kind. Names
            // come from the D02 format: ix 1 gives _SONG_ID_01 and ix 36 gives _SONG_ID_36.
            for (int ix = 1; ix <= 36; ix++) {
                string sn = string.Format("_SONG_ID_{0:D02}", ix);
                Columns.Add(new StrColumn(sn, ColumnKindType.AllowNull | ColumnKindType.Work));
            }
        }
            
        #region *** 演算フィールドをセットする ***) {

        /// <summary>
        /// Every relation named here must exist with this table as parent before the call, because
        /// each expression refers to it by name. Expression columns become read-only and recompute
        /// when child rows change. A song with no child row in a relation gets DBNull from Max.
        /// </summary>
        public void SetAllExpression() {

            Columns["FILE_CREATE_DATE"].Expression = "Max(Child(R_FILE_CREATE_DATE).STR_VALUE1)";
            Columns["_SOM_X"].Expression     = "Max(Child(R_SOM).INT_VALUE1)";
            Columns["_SOM_Y"].Expression     = "Max(Child(R_SOM).INT_VALUE2)";
            Columns["_ZAP_S"].Expression     = "Max(Child(R_SOM).INT_VALUE3)";
            Columns["_NRM_1"].Expression     = "Max(Child(R_NRM).INT_VALUE1)";
            Columns["_NRM_2"].Expression     = "Max(Child(R_NRM).INT_VALUE2)";
            Columns["_USR_ZAP_S"].Expression = "Max(Child(R_USR_ZAP_S).INT_VALUE3)";
            Columns["_USR_ZAP_T"].Expression = "Max(Child(R_USR_ZAP_T).INT_VALUE4)";

            // _SOM_STAT classifies the R_SOM pair: 2 when either coordinate is null (no child row
            // or a null value), 0 when both are zero, and 1 otherwise. For example, X=0 and Y=0
            // give 0, X=0 and Y=5 give 1, and X=null gives 2 whatever Y is.
            Columns["_SOM_STAT"].Expression  = "iif(_SOM_X is null or _SOM_Y is null, 2, iif(_SOM_X=0 and _SOM_Y=0, 0, 1))";

            // ADO.NET substring is 1-based, so _SONG_ID_nn holds character nn of SONG_ID. For a
            // SONG_ID beginning "A7", _SONG_ID_01 is "A" and _SONG_ID_02 is "7"; together the
            // columns split out the first 36 characters.
            for (int ix = 1; ix <= 36; ix++) {
                string sn = string.Format("_SONG_ID_{0:D02}", ix);
                Columns[sn].Expression = string.Format("substring(SONG_ID,{0},1)", ix);
            }

            // Set last, so the flag reads true only once every expression above was assigned
            // without throwing.
            _bSetExpression = true;
        }

        /// <summary>
        /// Undoes SetAllExpression over exactly the same column set. A column added to one method's
        /// list must also be added to the other, or it keeps its expression after a clear.
        /// </summary>
        public void ClearAllExpression() {


            Columns["FILE_CREATE_DATE"].Expression = string.Empty;

            Columns["_SOM_X"].Expression     = string.Empty;
            Columns["_SOM_Y"].Expression     = string.Empty;
            Columns["_ZAP_S"].Expression     = string.Empty;
            Columns["_NRM_1"].Expression     = string.Empty;
            Columns["_NRM_2"].Expression     = string.Empty;
            Columns["_USR_ZAP_S"].Expression = string.Empty;
            Columns["_USR_ZAP_T"].Expression = string.Empty;

            Columns["_SOM_STAT"].Expression  = string.Empty;

            for (int ix = 1; ix <= 36; ix++) {
                string sn = string.Format("_SONG_ID_{0:D02}", ix);
                Columns[sn].Expression = string.Empty;
            }

            // Reset last, so a throw part way through leaves the flag true.
            _bSetExpression = false;
        }


        #endregion

        /// <summary>
        /// Typed view over one DataRow of this table: each property reads and writes the column of
        /// the same name, so setters go through normal DataRow change tracking. Every stored column
        /// is exposed and none of the Work columns are. Getters cast directly, so reading a column
        /// that holds DBNull throws InvalidCastException.
        /// </summary>
        public class Row {

            /// <summary>
            /// Only a reference is kept, so two Row objects over the same DataRow see each other's
            /// writes.
            /// </summary>
            private DataRow row;

            public Row(DataRow row) { this.row = row; }

            public string SONG_ID { get { return (string)row["SONG_ID"]; } set { row["SONG_ID"] = value; } }

            public int TARGET_ID { get { return (int)row["TARGET_ID"]; } set { row["TARGET_ID"] = value; } }

            public string MASTER_SONG_ID { get { return (string)row["MASTER_SONG_ID"]; } set { row["MASTER_SONG_ID"] = value; } }

            public string IMPORT_FOLDER { get { return (string)row["IMPORT_FOLDER"]; } set { row["IMPORT_FOLDER"] = value; } }

            public string FILE_NAME { get { return (string)row["FILE_NAME"]; } set { row["FILE_NAME"] = value; } }

            public int FILE_SIZE { get { return (int)row["FILE_SIZE"]; } set { row["FILE_SIZE"] = value; } }

            public string FILE_DATE { get { return (string)row["FILE_DATE"]; } set { row["FILE_DATE"] = value; } }

            public string FILE_EXT { get { return (string)row["FILE_EXT"]; } set { row["FILE_EXT"] = value; } }

            public int SAMPLE_RATE { get { return (int)row["SAMPLE_RATE"]; } set { row["SAMPLE_RATE"] = value; } }

            public int SAMPLE_BIT { get { return (int)row["SAMPLE_BIT"]; } set { row["SAMPLE_BIT"] = value; } }

            public int SAMPLE_CH { get { return (int)row["SAMPLE_CH"]; } set { row["SAMPLE_CH"] = value; } }
            
            public int DURATION { get { return (int)row["DURATION"]; } set { row["DURATION"] = value; } }
            
            public string ENC_TYPE { get { return (string)row["ENC_TYPE"]; } set { row["ENC_TYPE"] = value; } }
            
            public bool IS_VBR { get { return (bool)row["IS_VBR"]; } set { row["IS_VBR"] = value; } }
            
            public int BIT_RATE { get { return (int)row["BIT_RATE"]; } set { row["BIT_RATE"] = value; } }
            
            public string SONG_NAME { get { return (string)row["SONG_NAME"]; } set { row["SONG_NAME"] = value; } }
            
            public int ALBUM_TRACK { get { return (int)row["ALBUM_TRACK"]; } set { row["ALBUM_TRACK"] = value; } }
            
            public string ALBUM_NAME { get { return (string)row["ALBUM_NAME"]; } set { row["ALBUM_NAME"] = value; } }
            
            public string ARTIST_NAME { get { return (string)row["ARTIST_NAME"]; } set { row["ARTIST_NAME"] = value; } }
            
            public string GENRE_NAME { get { return (string)row["GENRE_NAME"]; } set { row["GENRE_NAME"] = value; } }
            
            public string YEAR { get { return (string)row["YEAR"]; } set { row["YEAR"] = value; } }
            
            public string PUBLISHER { get { return (string)row["PUBLISHER"]; } set { row["PUBLISHER"] = value; } }
            
            public string AUTHOR_NAME { get { return (string)row["AUTHOR_NAME"]; } set { row["AUTHOR_NAME"] = value; } }
            
            public string COMPOSER_NAME { get { return (string)row["COMPOSER_NAME"]; } set { row["COMPOSER_NAME"] = value; } }
            
            public string CONDUCTOR_NAME { get { return (string)row["CONDUCTOR_NAME"]; } set { row["CONDUCTOR_NAME"] = value; } }
            
            public string WRITER_NAME { get { return (string)row["WRITER_NAME"]; } set { row["WRITER_NAME"] = value; } }
            
            public string DESCRIPTION { get { return (string)row["DESCRIPTION"]; } set { row["DESCRIPTION"] = value; } }
            
            public bool IS_PROTECTED { get { return (bool)row["IS_PROTECTED"]; } set { row["IS_PROTECTED"] = value; } }
            
            public int USER_RATING { get { return (int)row["USER_RATING"]; } set { row["USER_RATING"] = value; } }
            
            public string PICT_ID { get { return (string)row["PICT_ID"]; } set { row["PICT_ID"] = value; } }

            public string TARGET_FOLDER { get { return (string)row["TARGET_FOLDER"]; } set { row["TARGET_FOLDER"] = value; } }

            public string CREATED { get { return (string)row["CREATED"]; } set { row["CREATED"] = value; } }
            
            public string MODIFIED { get { return (string)row["MODIFIED"]; } set { row["MODIFIED"] = value; } }
            
            public string SYNCHRONIZED { get { return (string)row["SYNCHRONIZED"]; } set { row["SYNCHRONIZED"] = value; } }
            
            public int SYNC_ACTION { get { return (int)row["SYNC_ACTION"]; } set { row["SYNC_ACTION"] = value; } }
            
            public string ALBUM_ARTIST_NAME { get { return (string)row["ALBUM_ARTIST_NAME"]; } set { row["ALBUM_ARTIST_NAME"] = value; } }

        }

    }

    /// <summary>
    /// Same columns, expressions and Row wrapper as T_SONG_MASTER. Only TableName differs, and that
    /// is the name the EasyTable command builders put into the SQL.
    /// </summary>
    public class T_SONG_TARGET : T_SONG_MASTER {

        public T_SONG_TARGET() : base("T_SONG_TARGET") { }

    }
}

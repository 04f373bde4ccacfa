/*
 * Defines the per-song attribute table: each row is keyed by SONG_ID, ATT_ID and ATT_SUB_ID and
 * carries five nullable integer and five nullable string value slots, plus timestamp and sync
 * columns.
 */
namespace Zalnodor.Music.Database.DataTables
{
    public class T_SONGATT : InstantDataTable {

        public T_SONGATT()
            :base("T_SONGATT"     , 
            new StrColumn("SONG_ID", ColumnKindType.PrimaryKey),
            new IntColumn("ATT_ID", ColumnKindType.PrimaryKey),
            new IntColumn("ATT_SUB_ID", ColumnKindType.PrimaryKey,0),
            new IntColumn("INT_VALUE1", ColumnKindType.AllowNull),
            new IntColumn("INT_VALUE2", ColumnKindType.AllowNull),
            new IntColumn("INT_VALUE3", ColumnKindType.AllowNull),
            new IntColumn("INT_VALUE4", ColumnKindType.AllowNull),
            new IntColumn("INT_VALUE5", ColumnKindType.AllowNull),
            new StrColumn("STR_VALUE1", ColumnKindType.AllowNull),
            new StrColumn("STR_VALUE2", ColumnKindType.AllowNull),
            new StrColumn("STR_VALUE3", ColumnKindType.AllowNull),
            new StrColumn("STR_VALUE4", ColumnKindType.AllowNull),
            new StrColumn("STR_VALUE5", ColumnKindType.AllowNull),
            new StrColumn("CREATED", TableUtilitiy.CurrentTimestampStr),
            new StrColumn("MODIFIED", TableUtilitiy.CurrentTimestampStr),
            new StrColumn("SYNCHRONIZED", ""),
            new IntColumn("TARGET_ID", 0)) {
        }
    }
}

/*
 * Defines the target table keyed by TARGET_ID, with kind, folder, name, size, player and class
 * columns, a nullable ICON_IMAGE blob, an EXTEND_PROPERTY string defaulting to empty, and
 * timestamps.
 */
namespace Zalnodor.Music.Database.DataTables
{
    public class T_TARGET : InstantDataTable {

        public T_TARGET()
            : base("T_TARGET",
            new IntColumn("TARGET_ID", ColumnKindType.PrimaryKey),
            new IntColumn("TARGET_KIND"),
            new StrColumn("TARGET_FOLDER"),
            new BlobColumn("ICON_IMAGE", ColumnKindType.AllowNull),
            new StrColumn("TARGET_NAME"),
            new IntColumn("TARGET_SIZE"),
            new StrColumn("TARGET_PLAYER"),
            new StrColumn("TARGET_CLASS"),
            new StrColumn("EXTEND_PROPERTY", ""),
            new StrColumn("CREATED", TableUtilitiy.CurrentTimestampStr),
            new StrColumn("MODIFIED", TableUtilitiy.CurrentTimestampStr))
        {
        }
    }
}

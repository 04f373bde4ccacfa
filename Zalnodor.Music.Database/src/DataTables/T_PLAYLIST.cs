/*
 * Defines the playlist table: rows are keyed by PLAYLIST_ID plus TARGET_ID, and carry a stored
 * name, timestamp and sync columns. Columns of kind Work are skipped by EasyTable's command
 * builders. SetAllExpression turns ten nullable work columns into ADO.NET aggregates over child
 * rows of the R_CROSSFADE and R_DYN_PLAYLIST relations; the INT_VALUEn and STR_VALUEn names match
 * T_SONGATT's value columns.
 */
namespace Zalnodor.Music.Database.DataTables
{
    public class T_PLAYLIST : InstantDataTable {

        public T_PLAYLIST()
            :base("T_PLAYLIST",
            new StrColumn("PLAYLIST_ID", ColumnKindType.PrimaryKey),
            new IntColumn("TARGET_ID", ColumnKindType.PrimaryKey),
            new StrColumn("PLAYLIST_NAME"),

            new StrColumn("CREATED", TableUtilitiy.CurrentTimestampStr),
            new StrColumn("MODIFIED", TableUtilitiy.CurrentTimestampStr),
            new StrColumn("SYNCHRONIZED", ""),
            new IntColumn("SYNC_ACTION",0),

            new IntColumn("_1", ColumnKindType.Work, 1),
            new IntColumn("_2001", ColumnKindType.Work, 2001),
            new IntColumn("_2002", ColumnKindType.Work, 2002),

            new IntColumn("_CFD_ON" ,ColumnKindType.AllowNull | ColumnKindType.Work),
            new IntColumn("_CFD_TIM",ColumnKindType.AllowNull | ColumnKindType.Work),
            new IntColumn("_CFD_BPS",ColumnKindType.AllowNull | ColumnKindType.Work),
            new IntColumn("_CFD_BLD",ColumnKindType.AllowNull | ColumnKindType.Work),
            new IntColumn("_CFD_FSZ",ColumnKindType.AllowNull | ColumnKindType.Work),
            new StrColumn("_CFD_FNM",ColumnKindType.AllowNull | ColumnKindType.Work),
            new StrColumn("_CFD_FTM",ColumnKindType.AllowNull | ColumnKindType.Work),
            new StrColumn("_CFD_PTM",ColumnKindType.AllowNull | ColumnKindType.Work),

            new IntColumn("_DYN_MOD",ColumnKindType.AllowNull | ColumnKindType.Work),
            new StrColumn("_DYN_DAT",ColumnKindType.AllowNull | ColumnKindType.Work)
            ) {
        }

        /// <summary>
        /// The R_CROSSFADE and R_DYN_PLAYLIST relations, with this table as parent, must exist
        /// before the call, because the expressions name them. Max over a parent with no child rows
        /// yields DBNull, which is why these columns allow null. With one child row per relation,
        /// Max just returns that row's value.
        /// </summary>
        public void SetAllExpression() {

            Columns["_CFD_ON" ].Expression = "Max(Child(R_CROSSFADE).INT_VALUE1)";
            Columns["_CFD_TIM"].Expression = "Max(Child(R_CROSSFADE).INT_VALUE2)";
            Columns["_CFD_BPS"].Expression = "Max(Child(R_CROSSFADE).INT_VALUE3)";
            Columns["_CFD_BLD"].Expression = "Max(Child(R_CROSSFADE).INT_VALUE4)";
            Columns["_CFD_FSZ"].Expression = "Max(Child(R_CROSSFADE).INT_VALUE5)";
            Columns["_CFD_FNM"].Expression = "Max(Child(R_CROSSFADE).STR_VALUE1)";
            Columns["_CFD_FTM"].Expression = "Max(Child(R_CROSSFADE).STR_VALUE2)";
            Columns["_CFD_PTM"].Expression = "Max(Child(R_CROSSFADE).STR_VALUE3)";
            Columns["_DYN_MOD"].Expression = "Max(Child(R_DYN_PLAYLIST).INT_VALUE1)";
            Columns["_DYN_DAT"].Expression = "Max(Child(R_DYN_PLAYLIST).STR_VALUE1)";
        }
    }
}

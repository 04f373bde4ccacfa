using Zalnodor.Music.Types;

namespace Zalnodor.Music.Database.DataTables
{
	/// <summary>
	/// PLAYLIST管理データテーブル
	/// </summary>
	public class T_PLAYLISTATT : InstantDataTable 
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public T_PLAYLISTATT():base("T_PLAYLISTATT",
			new System.Data.DataColumn[]{	new StrColumn("PLAYLIST_ID",ColumnKindType.PrimaryKey),
											new IntColumn("ATT_ID",ColumnKindType.PrimaryKey),
											new IntColumn("ATT_SUB_ID",ColumnKindType.PrimaryKey,0),
											new IntColumn("INT_VALUE1",ColumnKindType.AllowNull),
											new IntColumn("INT_VALUE2",ColumnKindType.AllowNull),
											new IntColumn("INT_VALUE3",ColumnKindType.AllowNull),
											new IntColumn("INT_VALUE4",ColumnKindType.AllowNull),
											new IntColumn("INT_VALUE5",ColumnKindType.AllowNull),
											new StrColumn("STR_VALUE1",ColumnKindType.AllowNull),
											new StrColumn("STR_VALUE2",ColumnKindType.AllowNull),
											new StrColumn("STR_VALUE3",ColumnKindType.AllowNull),
											new StrColumn("STR_VALUE4",ColumnKindType.AllowNull),
											new StrColumn("STR_VALUE5",ColumnKindType.AllowNull),
											new StrColumn("CREATED",TableUtilitiy.CurrentTimestampStr),
											new StrColumn("MODIFIED",TableUtilitiy.CurrentTimestampStr),
											new StrColumn("SYNCHRONIZED",string.Empty),
											new IntColumn("TARGET_ID",0)
			})
		{}
	}
}

namespace Zalnodor.Music.Database.DataTables
{
	/// <summary>
	/// データベース属性データテーブル
	/// </summary>
	public class T_DBATT : InstantDataTable 
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public T_DBATT():base("T_DBATT",
			new System.Data.DataColumn[]{	new IntColumn("ATT_ID",ColumnKindType.PrimaryKey),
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
											new StrColumn("CREATED"	,TableUtilitiy.CurrentTimestampStr),
											new StrColumn("MODIFIED",TableUtilitiy.CurrentTimestampStr)
			})
		{}
	}
}

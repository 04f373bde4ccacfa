namespace Zalnodor.Music.Database.DataTables
{
	/// <summary>
	/// FOLDER監視リスト
	/// </summary>
	public class T_WATCHFOLDER : InstantDataTable 
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public T_WATCHFOLDER():base("T_WATCHFOLDER",
			new System.Data.DataColumn[]{	new StrColumn("FOLDER_PATH",ColumnKindType.PrimaryKey),
											new StrColumn("CREATED",TableUtilitiy.CurrentTimestampStr),
											new StrColumn("MODIFIED",TableUtilitiy.CurrentTimestampStr),
											new StrColumn("SYNCHRONIZED",string.Empty)
			})
		{}
	}
}

namespace Zalnodor.Music.Database.DataTables
{
	/// <summary>
	/// 可搬JUKEBOX側送信PICT情報リスト
	/// </summary>
	public class T_TARGETPICT : InstantDataTable 
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public T_TARGETPICT():base("T_TARGETPICT",
			new System.Data.DataColumn[]{	new StrColumn("PICT_ID",ColumnKindType.PrimaryKey),
											new StrColumn("TARGET_FOLDER",ColumnKindType.PrimaryKey),
											new StrColumn("PICT_FILE"),
											new StrColumn("SYNCHRONIZED",TableUtilitiy.CurrentTimestampStr),
											new IntColumn("TARGET_ID",0)
			})
		{}
	}
}

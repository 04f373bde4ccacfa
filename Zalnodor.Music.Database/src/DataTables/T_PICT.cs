namespace Zalnodor.Music.Database.DataTables
{
	/// <summary>
	/// PICTデータテーブル
	/// </summary>
	public class T_PICT : InstantDataTable 
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public T_PICT():base("T_PICT",
			new System.Data.DataColumn[]{	new StrColumn("PICT_ID",ColumnKindType.PrimaryKey),
											new IntColumn("PICT_WIDTH"),
											new IntColumn("PICT_HEIGHT"),
											new StrColumn("CONTENT_TYPE",string.Empty),
											new IntColumn("PICT_TYPE",0),
											new StrColumn("DESCRIPTION",string.Empty),
											new IntColumn("PICT_SIZE"),
											new BlobColumn("PICT_DATA"),
											new StrColumn("CREATED",TableUtilitiy.CurrentTimestampStr),
											new StrColumn("MODIFIED",TableUtilitiy.CurrentTimestampStr)
			})
		{}
	}
}

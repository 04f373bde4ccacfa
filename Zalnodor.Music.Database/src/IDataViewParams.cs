using System.Data;

namespace Zalnodor.Music.Database
{
	/// <summary>
	/// ビューを作成するためのパラメータ
	/// </summary>
	public interface IDataViewParams
	{
		/// <summary>
		/// 対象テーブル
		/// </summary>
		DataTable Table
		{
			get;
			set;
		}

		/// <summary>
		/// 行フィルタ
		/// </summary>
		string RowFilter
		{
			// Uses DataView filter expression syntax, applied to Table.
			get;
			set;
		}

		/// <summary>
		/// ソート
		/// </summary>
		string Sort
		{
			// Uses DataView sort syntax, such as a column name followed by ASC or DESC.
			get;
			set;
		}
	}
}

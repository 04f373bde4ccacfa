using System.Data;

namespace Zalnodor.Music.Database
{
	/// <summary>
	/// 行比較
	/// </summary>
	public enum RowCompResult
	{
		/// <summary>
		/// なし
		/// </summary>
		None,

		/// <summary>
		/// 追加
		/// </summary>
		Add,

		/// <summary>
		/// 削除
		/// </summary>
		Delete,

		/// <summary>
		/// 更新
		/// </summary>
		Update,
	}


	/// <summary>
	/// 行の比較
	/// </summary>
	public delegate RowCompResult RowCompDelegate(DataRow rDst, DataRow rSrc);

	/// <summary>
	/// 行のコピー
	/// </summary>
	public delegate void RowCopyDelegate(DataRow rDst, DataRow rSrc);
}

using System.Data;

namespace Zalnodor.Music.Database
{
	/// <summary>
	/// 楽曲ファイルパスを変換するインターフェース。
	/// </summary>
	public interface ISongFilePathTransrator
	{
		/// <summary>
		/// ターゲットフォルダ
		/// </summary>
		string CnvTargetFolder( DataRow rSrc );

		/// <summary>
		/// ターゲットファイル
		/// </summary>
		string CnvTargetFile( DataRow rSrc );
		
		/// <summary>
		/// 行の比較
		/// </summary>
		RowCompResult Comp( DataRow rDst, DataRow rSrc );

		/// <summary>
		/// 同期
		/// </summary>
		void SyncCopy( DataRow rDst, DataRow rSrc );
	}




	
}

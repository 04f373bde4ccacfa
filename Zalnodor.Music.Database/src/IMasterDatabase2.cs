namespace Zalnodor.Music.Database
{
	/// <summary>
	/// 曲データベースのインタフェース
	/// </summary>
	public interface IMasterDatabase2 : IMasterDatabaseBase
	{
	}
}

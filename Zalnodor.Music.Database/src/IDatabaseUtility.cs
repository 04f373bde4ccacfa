using Zalnodor.Music.File;

namespace Zalnodor.Music.Database
{
	/// <summary>
	/// データベースの整理を行うインタフェース
	/// </summary>
	public interface IDatabaseUtility
	{
		/// <summary>
		/// Removes records whose files no longer exist and compacts the database file.
		/// </summary>
		void CleanupDatabase(ManagedPathContext ctx);
	}
}

using Zalnodor.Music.Types;

namespace Zalnodor.Music.Database
{
	/// <summary>
	/// ＵＳＢの楽曲を管理するクラスの
	/// 定義
	/// </summary>
	public interface IUSBDatabase2 : IMasterDatabaseBase
	{


		/// <summary>
		/// Removes the synced files from the device. Problems are reported through problemCallback,
		/// and the result reports success.
		/// </summary>
		bool DeleteSyncFiles(ITargetDevice dev, ProgressDelegate progressCallback, FileSyncCallback problemCallback);
	}
}

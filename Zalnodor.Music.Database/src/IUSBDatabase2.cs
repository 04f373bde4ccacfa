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

		/// <summary>ターゲット機器の名前</summary>
		string DeviceName { get; }

		/// <summary>ターゲット機器のボリュームシリアル</summary>
		uint VolumeSerial { get; }

		/// <summary>
		/// Removes what synchronization put on the device (the song files too when
		/// bDeleteMusicFile is set) and empties its database.
		/// </summary>
		bool CleanupTarget(bool bDeleteMusicFile, ProgressDelegate progressCallback, FileSyncCallback problemCallback);
	}
}

using System.IO;

namespace Zalnodor.Music.Types
{
	/// <summary>
	/// ISongFile　-- Interface file.
	/// </summary>
	public interface ISongFile
	{
		/// <summary>
		/// Only a getter is declared, so callers cannot retarget the object through this interface.
		/// </summary>
		string filePath { get; }

		///<summary>楽曲情報を取得。</summary>
		ISongInfo readSongInfo();

		///<summary>楽曲情報を記録。</summary>
		///<param name="info">楽曲情報</param>
		void writeSongInfo(ISongInfo info);

		///<summary>楽曲情報を再構築する。</summary>
		void restoructSongInfo(ISongInfo info);

		void removeSongInfo();

		///<summary>楽曲PCMリーダを提供する</summary>
		BinaryReader getPCMReader();
	}
}

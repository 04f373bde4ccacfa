#region usings

#endregion

namespace Zalnodor.Music.Types {
	/// <summary>
	/// UpdateSongs()系で使うイベントデリゲートです。
	/// </summary>
	public delegate void SongChangedEventHandler(ISongInfo oldSong, ISongInfo newSong);

	/// <summary>
	/// UpdateSongs()系で使うイベントデリゲートです。
	/// </summary>
	/// <param name="targetID">ターゲットID。前の楽曲情報のターゲットです。</param>
	/// <param name="oldSong">変更前の楽曲情報。</param>
	/// <param name="newSong">変更後の楽曲情報。 ターゲットには曲は存在しません。</param>
	public delegate void SongChangedEventHandler2(uint targetID, ISongInfo oldSong, ISongInfo newSong);
}

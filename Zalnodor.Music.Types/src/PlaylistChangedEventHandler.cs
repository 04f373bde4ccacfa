/*
 * Declares a callback that reports a playlist change with the playlist's name and one of four
 * operation codes.
 */
namespace Zalnodor.Music.Types {
	/// <summary>
	/// 再生リスト変更通知に使われます。
	/// </summary>
	public delegate void PlaylistChangedEventHandler(string playlistName, PlaylistChangedOperation operation);

	/// <summary>
	/// 再生リスト変更通知の操作タイプを定義します。
	/// </summary>
	public enum PlaylistChangedOperation {
		Add = 0x01,
		Rename = 0x02,
		Delete = 0x03,
		Replace = 0x04
	}
}

namespace Zalnodor.Music.Database
{
	/// <summary>
	/// デリゲートは、プレイリスト削除イベントに関連付けられるメソッドの形式を定義するもの。
	/// </summary>
	/// <param name="sender">イベントを発生させるオブジェクト。</param>
	/// <param name="e">イベントのステータス情報。</param>
	public delegate void DeletedPlaylistInfoEventHandler(object sender, DeletePlaylistInfoEventArgs e);
}

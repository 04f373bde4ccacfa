namespace Zalnodor.Music.Database
{
	/// <summary>
	/// デリゲートは、ソング削除イベントに関連付けられるメソッドの形式を定義するもの。
	/// </summary>
	/// <param name="sender">イベントを発生させるオブジェクト。</param>
	/// <param name="e">イベントのステータス情報。</param>
	public delegate void DeletedSongInfoEventHandler(object sender, DeleteSongInfoEventArgs e);
}

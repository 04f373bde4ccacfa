namespace Zalnodor.Music.Database
{
	/// <summary>
	/// クロスフェードファイルの状態 (T_PLAYLISTATT 2001/1 INT_VALUE1)
	/// </summary>
	public enum CrossfadeStatus
	{
		MakeSuccessful = 1,
	}
}

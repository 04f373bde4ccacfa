namespace Zalnodor.Music.Database
{
	/// <summary>
	/// プレイリストの種類 (T_PLAYLIST._DYN_MOD)
	/// </summary>
	public enum PlaylistIconType
	{
		/// <summary>スマートプレイリスト</summary>
		Dynamic = 1,
	}
}

namespace Zalnodor.Music.Types {
	/// <summary>
	/// フォルダ（ドライブ・絶対パスの区別無し）をクライアントチームに示すのに使用されます。
	/// </summary>
	public enum ManagedPathKind {
		Unknown = -1,		//未知のフォルダ（フォルダが特殊でアクセスする手段がない）
		Empty,				//存在しない
		Local,				//ローカル
		Removable,			//リムーバブルメディア
		UNC,				//ネットワーク越しフォルダ
	}

}

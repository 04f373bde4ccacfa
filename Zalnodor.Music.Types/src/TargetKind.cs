namespace Zalnodor.Music.Types {
	/// <summary>
	/// ターゲットの種類を列挙します。
	/// </summary>
	public enum TargetKind : uint {
		/// <summary>
		/// Other is zero, so a zero or unset target value reads as Other, meaning other or none.
		/// </summary>
		Other = 0,	//その他 or なし
		PortableDevide,	//ポータブルデバイス
		CDRFolder,	//CDフォルダ
		USB = PortableDevide,
		NonCategory = Other,
	}
}

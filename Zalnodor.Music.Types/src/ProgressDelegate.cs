namespace Zalnodor.Music.Types {
	/// <summary>
	/// 進捗状況を報告し、中止するならFALSEを返します。
	/// </summary>
	/// <returns>実行を続けるならTRUE、中断するならFALSE</returns>
	public delegate bool ProgressDelegate(int nPhase, int nTotalPhase);
}

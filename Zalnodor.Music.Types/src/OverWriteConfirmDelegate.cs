namespace Zalnodor.Music.Types {
	/// <summary>
	/// Trueにすると、SongToの位置に上書きするよう指示します。
	/// </summary>
	/// <returns>Trueにすると、SongToの位置に上書きするよう指示します。</returns>
	public delegate bool OverWriteConfirmDelegate(ISongInfo songFrom, ISongInfo songTo);
}

namespace Zalnodor.Music.File
{
	/// <summary>
	/// Windowsメッセージ定義
	/// </summary>
	public class WindowsMessageId
	{
		#region ウィンドウメッセージ（Message）を扱える環境で

		/// <summary>
		/// グラフの変化を通知する
		/// </summary>
		public const int WM_GRAPHNOTIFY = 0x8001;

		#endregion
	}
}

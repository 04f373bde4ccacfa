/*
 * Holds two read-only pin category GUIDs built from numeric parts; they differ only in the first
 * field.
 */
using System;
namespace Zalnodor.Music.File
{
	/// <summary>
	/// ピンカテゴリのGUID定義
	/// </summary>
	public class PIN_CATEGORY
	{
		/// <summary>
		/// Both GUIDs are static, so an instance carries no state.
		/// </summary>
		public PIN_CATEGORY()
		{
		}
		

		/// <summary>
		/// キャプチャピンのカテゴリ
		/// </summary>
		public static readonly Guid Capture = new Guid(
			0xfb6c4281, 0x0353, 0x11d1, 0x90, 0x5f, 0x00, 0x00, 0xc0, 0xcc, 0x16, 0xba);

		/// <summary>
		/// プレビューピンのカテゴリ
		/// </summary>
		public static readonly Guid Preview = new Guid(
			0xfb6c4282, 0x0353, 0x11d1, 0x90, 0x5f, 0x00, 0x00, 0xc0, 0xcc, 0x16, 0xba);
	}
}

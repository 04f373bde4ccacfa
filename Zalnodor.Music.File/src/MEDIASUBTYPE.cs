/*
 * Holds one read-only media subtype GUID, parsed once from its braced string.
 */
using System;
namespace Zalnodor.Music.File
{
	/// <summary>
	/// メディアサブタイプのGUID定義
	/// </summary>
	public static class MEDIASUBTYPE
	{
		public static readonly Guid Asf =
			new Guid("{3DB80F90-9412-11d1-ADED-0000F8754B99}");
	}
}

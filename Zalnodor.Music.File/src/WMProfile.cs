using System;
namespace Zalnodor.Music.File
{
	/// <summary>
	/// Windows Media Profile（Windows Media形式、情報）
	/// </summary>
	public static class WMProfile
	{
		/// <summary>
		/// Kept readonly because Guid cannot be const; the value is set at type initialization.
		/// </summary>
		public static readonly Guid V80_128StereoAudio = new Guid(
			"{407B9450-8BDC-4ee5-88B8-6F527BD941F2}");
	}
}

namespace Zalnodor.Controls
{
	/// <summary>
	/// Update state of Target Device List
	/// </summary>
	public enum TargetDeviceListUpdateStatus
	{
		/// <summary>
		/// Intelligent Playlist to add
		/// </summary>
		Added,

		/// <summary>
		/// Playlist to delete
		/// </summary>
		Deleted,
	}
}

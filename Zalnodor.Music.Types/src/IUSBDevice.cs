namespace Zalnodor.Music.Types
{
	/// <summary>
	/// Marks a portable (USB) target device.
	/// </summary>
	public interface IUSBDevice : ITargetDevice
	{
	}

	/// <summary>
	/// Marks a CD-R folder target device.
	/// </summary>
	public interface ICDRDevice : ITargetDevice
	{
	}
}

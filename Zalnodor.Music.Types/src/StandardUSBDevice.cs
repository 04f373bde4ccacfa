using System;
using Zalnodor.Utility;

namespace Zalnodor.Music.Types
{
	/// <summary>
	/// Adds only the IUSBDevice marker to the standard device.
	/// </summary>
	[Serializable]
	public class StandardUSBDevice : StandardTargetDevice, IUSBDevice
	{

	}
}

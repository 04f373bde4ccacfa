/*
 * Adds nothing to StandardTargetDevice; CreateCDRDevice returns this type.
 */
using System;
using Zalnodor.Utility;

namespace Zalnodor.Music.Types
{
	[Serializable]
	public class StandardCDRDevice : StandardTargetDevice, ICDRDevice
	{

	}
}

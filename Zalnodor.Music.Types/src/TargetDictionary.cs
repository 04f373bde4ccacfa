using System.Collections.Generic;

namespace Zalnodor.Music.Types
{
	/// <summary>
	/// Maps uint keys to target devices and adds no members.
	/// </summary>
	public class TargetDictionary : Dictionary<uint, ITargetDevice>,ITargetDictionary
	{
	}
}

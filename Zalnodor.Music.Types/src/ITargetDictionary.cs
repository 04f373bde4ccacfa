using System.Collections.Generic;

namespace Zalnodor.Music.Types
{
	/// <summary>
	/// Target devices keyed by TargetID (TargetDictionary).
	/// </summary>
	public interface ITargetDictionary : IDictionary<uint, ITargetDevice>
	{
	}
}

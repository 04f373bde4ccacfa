using System.Collections.Generic;

namespace Zalnodor.Utility
{
	///<summary>
	///Volume serial to drive letter map (FileUtil.CreateLetterMap)
	///</summary>
	public interface ILetterMap : IDictionary<uint, char>
	{
	}

	///<summary>
	///Drive letter to volume serial map (FileUtil.CreateLetterSerialMap)
	///</summary>
	public interface ILetterSerialMap : IDictionary<char, uint>
	{
	}
}

using System.Collections.Generic;

namespace Zalnodor.Utility
{
	///<summary>
	///雛形Class
	///</summary>
	class LetterSerialMap : Dictionary<char, uint>, ILetterSerialMap
	{
	}
}

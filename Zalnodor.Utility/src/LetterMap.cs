using System.Collections.Generic;

namespace Zalnodor.Utility
{
	///<summary>
	///雛形Class
	///</summary>
	class LetterMap : Dictionary<uint, char>, ILetterMap  
	{
	}
}

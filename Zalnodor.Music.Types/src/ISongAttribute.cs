/*
 * Contract for one song attribute: two integer keys plus lists of integer and string values.
 */
using System.Collections.Generic;

namespace Zalnodor.Music.Types
{
	public interface ISongAttribute
	{
	    int ATT_ID {get;set;}
	    int ATT_SUB_ID {get;set;}
	    IList<int> INT_VALUE {get;set;}
	    IList<string> STR_VALUE { get; set; }
	}

}

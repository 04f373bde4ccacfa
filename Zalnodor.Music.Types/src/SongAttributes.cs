/*
 * A serializable list of SongAttribute entries with no members of its own.
 */
using System;
using System.Collections.Generic;

namespace Zalnodor.Music.Types
{
	[Serializable]
	public class SongAttributes : List<SongAttribute>, ISongAttributes
	{


	}
}

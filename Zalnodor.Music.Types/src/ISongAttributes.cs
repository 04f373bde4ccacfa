using System.Collections.Generic;

namespace Zalnodor.Music.Types
{
	/// <summary>
	/// The attributes of one song (SongAttributes).
	/// </summary>
	public interface ISongAttributes : IList<SongAttribute>
	{
	}
}

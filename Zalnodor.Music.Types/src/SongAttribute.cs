/*
 * One song attribute record: ATT_ID and ATT_SUB_ID identify it, and two lists carry its integer
 * and string values. The properties only store and return their fields, with no validation or
 * copying.
 */
using System;
using System.Collections.Generic;

namespace Zalnodor.Music.Types
{
	[Serializable]
	public class SongAttribute : ISongAttribute
	{
		#region Properties
		#region Public Access Property
		public int ATT_ID
		{
			get { return _ATT_ID; }
			set { _ATT_ID = value; }
		}

		public int ATT_SUB_ID
		{
			get { return _ATT_SUB_ID; }
			set { _ATT_SUB_ID = value; }
		}

		public IList<int> INT_VALUE
		{
			get { return _INT_VALUE; }
			set { _INT_VALUE = value; }
		}

		public IList<string> STR_VALUE
		{
			get { return _STR_VALUE; }
			set { _STR_VALUE = value; }
		}
		#endregion

		#region Private Member
		private int _ATT_ID;
		private int _ATT_SUB_ID;
		/// <summary>
		/// Both lists start empty rather than null, but the setters store null or a shared list
		/// exactly as given.
		/// </summary>
		private IList<int> _INT_VALUE = new List<int>();
		private IList<string> _STR_VALUE = new List<string>();
		#endregion
		#endregion
	}
}

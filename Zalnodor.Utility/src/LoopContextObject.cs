/*
 * Keeps a stack of loop positions for nested loops: each Counter pushes an entry when enumeration
 * starts, updates it per item and pops it at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data;
namespace Zalnodor.Utility
{
	/// <summary>
	/// foreachで回したかを知りたいときのオブジェクト
	/// </summary>
	public class LoopContextObject
	{
		List<int> _counts = new List<int>();

		public IEnumerable<T> Counter<T>(IEnumerable<T> iter)
		{
			_counts.Add(0);
			try
			{
				foreach (T t in iter)
				{
					yield return t;
					// Incremented only after the body resumes, so during the body of the n-th item
					// the count is n minus one, a zero-based index.
					_counts[_counts.Count - 1]++;
				}
			}
			finally
			{
				_counts.RemoveAt(_counts.Count - 1);
			}
		}

		public IEnumerable<DataRow> Counter(DataRowCollection iter)
		{
			_counts.Add(0);
			foreach (DataRow t in iter)
			{
				yield return t;
				_counts[_counts.Count - 1]++;
			}
			_counts.RemoveAt(_counts.Count - 1);
		}

		public IEnumerable<int> Counter(int count)
		{
			_counts.Add(0);
			for (int i = 0; i < count; i++)
			{
				_counts[_counts.Count - 1] = i;
				yield return i;
			}
			_counts.RemoveAt(_counts.Count - 1);
		}

		public IEnumerable<int> Counter(int from, int to)
		{
			_counts.Add(from);
			if (from < to)
			{
				// Both ends are inclusive: from 1 to 3 yields 1, 2, 3; from 3 to 1 counts down 3,
				// 2, 1.
				for (int i = from; i <= to; i++)
				{
					_counts[_counts.Count - 1] = i;
					yield return i;
				}
			}
			else
			{
				for (int i = from; to <= i; i--)
				{
					_counts[_counts.Count - 1] = i;
					yield return i;
				}
			}
			_counts.RemoveAt(_counts.Count - 1);
		}
		
		public int Count { get { return GetCount(0); } }
		public int GetCount(int idx)
		{
			// idx 0 is the innermost loop and negative values reach outward: with entries [2, 5],
			// GetCount(0) is 5 and GetCount(-1) is 2.
			return _counts[_counts.Count + idx - 1];
		}
	}
}

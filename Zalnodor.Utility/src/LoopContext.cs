using System;
using System.Collections.Generic;
using System.Data;
namespace Zalnodor.Utility
{
	/// <summary>
	/// ループのコンテキスト
	/// </summary>
	public class LoopContext
	{
		/// <summary>
		/// One instance per thread, so all loops that use LoopContext on the same thread
		/// share a single nesting stack.
		/// </summary>
		[ThreadStatic]
		static LoopContextObject _ctxPerThread;

		static LoopContextObject _ctx
		{
			get
			{
				if (_ctxPerThread == null) _ctxPerThread = new LoopContextObject();
				return _ctxPerThread;
			}
		}

		public static IEnumerable<T> Counter<T>(IEnumerable<T> iter)
		{
			return _ctx.Counter(iter);
		}

		public static IEnumerable<DataRow> Counter(DataRowCollection iter)
		{
			return _ctx.Counter(iter);
		}

		public static IEnumerable<int> Counter(int count)
		{
			return _ctx.Counter(count);
		}

		/// <summary>
		/// Reads the innermost active Counter loop.
		/// </summary>
		public static int Count { get { return _ctx.Count; } }

		public static int GetCount(int idx)
		{
			return _ctx.GetCount(idx);
		}
	}
}

using System;

namespace Zalnodor.Utility
{
	/// <summary>
	/// Retrieves tick count since Windows was started.
	/// the Resetting tick count possible with resolution is ms with store starting tick.
	/// </summary>
	public class SafeTick
	{
		#region private member
		/// <summary>
		/// starting tick count.
		/// </summary>
		private int tickStart;
		#endregion

		#region constructor

		/// <summary>
		/// constructor,
		/// We Initialize tick count starting point by Reset.
		/// </summary>
		public SafeTick()
		{
			Reset();
		}
		#endregion

		#region public method

		/// <summary>
		/// Reset the starting tick count.
		/// </summary>
		public void Reset()
		{
			tickStart = Environment.TickCount;
		}
		#endregion

		#region public property

		/// <summary>
		/// count of tick relation to the starting.
		/// </summary>
		public int TickCount
		{
			get
			{
				// TickCount wraps from int.MaxValue to int.MinValue after about 24.9 days. Default
				// unchecked subtraction still gives the elapsed time across one wrap: a start of
				// int.MaxValue-9 and a current value of int.MinValue+10 give 20.
				int tickCurrent = Environment.TickCount;

				if ( tickStart <= tickCurrent )
					return tickCurrent - tickStart;

				//  tickStartの後で、tick countが一周した時
				return tickCurrent - tickStart;
			}
		}
		#endregion
	}
}

/*
 * Measures elapsed milliseconds between Environment.TickCount values. A current value below the
 * last one is treated as a single wrap from Int32.MaxValue to Int32.MinValue.
 */
using System;
using System.Diagnostics;

namespace Dvm
{
	/// <summary>
	/// This is utility class for tick count.
	/// </summary>
	public static class TickCount
	{
		#region generic tick count operation

		/// <summary>
		/// Calculate delta of tick count.
		/// There is rollover between previous and current tick count,
		/// it is controlled.
		/// </summary>
		public static int Delta( int last )
		{ return Delta( last, Environment.TickCount ); }

		public static int Delta( int last, int current )
		{
			// Example: last = Int32.MaxValue - 1 and current = Int32.MinValue + 1 give 1 + 1 + 1 =
			// 3 ticks.
			int delta = current < last ?
				(Int32.MaxValue - last) + (current - Int32.MinValue) + 1 :
				current - last;

			Debug.Assert( delta >= 0 );
			return delta;
		}
		#endregion
	}
}

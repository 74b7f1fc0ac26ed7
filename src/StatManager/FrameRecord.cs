/*
 * Timing totals: summed time, a call count and the longest single call time.
 */
namespace StatManager
{
	public struct FrameRecord
	{
		public ulong total_time;

		public int call_count;

		public ulong max_call_use_time;
	}
}

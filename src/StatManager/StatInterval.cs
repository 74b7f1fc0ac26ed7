/*
 * Averages and maxima for frame time and for calls made within frames.
 */
namespace StatManager
{
	public struct StatInterval
	{
		public float frame_ave;

		public float frame_max_time;

		public int frame_call_count_ave;

		public float frame_call_ave;

		public float frame_call_max_time;
	}
}

/*
 * Plain data holder for a named time mark: visit flag, start time and count, interval and frame
 * records, stat intervals.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StatManager
{
	public class TimeMarkInfo
	{
		public bool is_visit = false;
		public string mark_name;
		public ulong start_time;
		public int start_count;
		public List<ulong> interval_record;
		public bool in_for_record;
		public ulong cur_for_record_time;		
		public List<FrameRecord> frame_record_list;
		public List<StatInterval> sil;		
	}
}

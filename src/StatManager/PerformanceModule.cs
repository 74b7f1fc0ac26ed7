/*
 * Gathers runtime performance data for a Unity client that also runs Lua: CPU time per call site,
 * queue lengths, memory per asset type, object counts and object growth between two snapshots.
 * Timing works through paired StartMarkTime/EndMarkTime calls keyed by an integer flag, which
 * store intervals in the shared m_frame_time map. UpdateFrameMonitor folds each frame's intervals
 * into a FrameRecord, and PrintLog, limited by time_interval, reduces those records to a
 * StatInterval per mark, logs it and clears them. The static flags fame_static_flag,
 * mem_static_flag and print_performance_log decide which of these paths run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using LuaInterface;

namespace StatManager
{
    /// <summary>
    /// Reached through the lazily created Instance; most counters are instance fields, but the
    /// timing map, the queue map and the switches are static and shared.
    /// </summary>
    public class PerformanceModule
    {
        /// <summary>
        /// Caps each mark's sil history: PrintLog drops the oldest entry only when the count
        /// already exceeds 60, then adds one, so the list settles at 61 entries.
        /// </summary>
        private const int DEFAULT_RECORD_LENGTH = 60;
        private const int PERFRAME_RECORD_LENGTH = 10 * DEFAULT_RECORD_LENGTH;
        /// <summary>
        /// Label-to-value map rebuilt by each memory pass of Update; PrintLog divides every value
        /// by 1000 and prints it as KB. It is cleared before refilling because Dictionary.Add
        /// throws on a key that is already present.
        /// </summary>
        private Dictionary<string, float> m_stat_queue = new Dictionary<string, float>();

        /// <summary>
        /// The first access creates the instance and runs init, which fills the type list
        /// StatSceneObjects depends on. A fresh instance always has m_is_init false, so init always
        /// runs here.
        /// </summary>
        public static PerformanceModule Instance { 
            get  
            { 
                if (_instance == null)
                 {
                    _instance = new PerformanceModule ();
                    if(!_instance.m_is_init){
                        _instance.init();
                    }
                 }
                return _instance; 
            } 
        }

        private static PerformanceModule _instance = null;
        /// <summary>
        /// One second in microseconds, the unit getMicroseconds returns, so the two can be compared
        /// directly.
        /// </summary>
        private const int TIME_ONE_SECOND = 1000000;
        public PerformanceModule()
        {
        }

        /// <summary>
        /// Clears the type list and resets the static field, so a later Instance access builds and
        /// initialises a new object.
        /// </summary>
        ~PerformanceModule()
        {
            m_type_array.Clear();
            _instance = null;
        }

        /// <summary>
        /// Sets the init flag and fills m_type_array with the seven Unity types StatSceneObjects
        /// counts. The Clear keeps a repeated call from adding the types twice.
        /// </summary>
        private void init()
        {
            m_is_init = true;
            m_type_array.Clear();
            m_type_array.Add(typeof(GameObject));
            m_type_array.Add(typeof(Mesh));
            m_type_array.Add(typeof(Material));
            m_type_array.Add(typeof(Texture));
            m_type_array.Add(typeof(Animation));
            m_type_array.Add(typeof(AudioClip));
            m_type_array.Add(typeof(AnimationClip));
        }

        /// <summary>
        /// Gates UpdateFrameMonitor, RecordQueue and PushMarkTime; when false they return at once.
        /// </summary>
        private bool m_is_work = true;

        private float m_texture_mem = 0;
        private int m_texture_cnt = 0;

        /// <summary>
        /// Rolling window of per-second frame counts, newest at index 0. Its length comes from the
        /// static STAT_SECOND, which is initialised before any instance field.
        /// </summary>
        private int[] m_fps_list = new int[STAT_SECOND];

        private float m_current_mem = 0;
        private float m_total_stat_mem = 0;
        /// <summary>
        /// Baseline memory figure set from outside; Update multiplies it by 1000*1000 for its queue
        /// entry and by 1000 for the running total.
        /// </summary>
        [DoNotToLua]
        public int m_start_mem = 0;
        [DoNotToLua]
        public static uint m_start_managedheapreservedunused_mem = 0;
        [DoNotToLua]
        public static uint m_start_managedheapused_mem = 0;

        private float m_mono_mem = 0;

        private int m_mesh_cnt = 0;
        private float m_mesh_mem = 0;

        private int m_materail_cnt = 0;
        private float m_material_mem = 0;

        private int m_scene_game_objects = 0;
        private int m_scene_object = 0;
        private int m_total_object = 0;

        private float m_front_present = 0;
        private float m_front_unpresent = 0;
        private float m_font_mem = 0;

        private float m_ps_mem = 0;
        private int m_ps_cnt = 0;

        private float m_lua_script_pack_mem = 0;
        private float m_lua_mem = 0;

        private float m_shader_mem = 0;

        private float m_managedheap_reservedunsed_mem = 0;
        private float m_managedheap_used_mem = 0;
        private float m_start_bind_lua_mem = 0;
        private float m_end_bind_lua_mem = 0;
        private float m_start_require_lua = 0;
        private float m_end_require_lua = 0;

        private float m_animationclips_mem = 0;

        /// <summary>
        /// Snapshots taken by BeginObjectLeakChecks; EndObjectLeakChecks compares a fresh snapshot
        /// against them.
        /// </summary>
        private List<GameObject> m_gameobject_record = new List<GameObject>();
        private List<UnityEngine.Object> m_object_record = new List<UnityEngine.Object>();

        /// <summary>
        /// Filled by StatVerticesAndTriangles through HandleVerticesInfo; each call resets them
        /// before counting.
        /// </summary>
        [DoNotToLua]
        public int m_vertices = 0;
        [DoNotToLua]
        public int m_meshTriangles = 0;
        [DoNotToLua]
        public int m_skinnedMeshTriangles = 0;
        private int m_meshCount = 0;
        /// <summary>
        /// Types whose instance counts StatSceneObjects sums; empty until init runs.
        /// </summary>
        private List<Type> m_type_array = new List<Type>();

        // 性能开关
        [DoNotToLua]
        public static bool print_performance_log = false;
        // 渲染开关
        [DoNotToLua]
        public static bool fame_static_flag = false;
        /// <summary>
        /// Turns on the memory path: Update then collects memory figures, PrintLog prints them and
        /// ProccessMemMark logs.
        /// </summary>
        [DoNotToLua]
        public static bool mem_static_flag = false;
        /// <summary>
        /// Seconds between automatic PrintLog outputs, compared against Time.realtimeSinceStartup.
        /// </summary>
        [DoNotToLua]
        public static int time_interval = 25;
        // 统计数据的范围
        private static int STAT_SECOND = 10;


        /// <summary>
        /// Timing data per flag, static so every instance records into the same map. TimeMarkInfo
        /// is changed through the indexer (start_count -= 1), which C# only allows on a class, so
        /// those changes persist in the stored entry.
        /// </summary>
        private static Dictionary<int, TimeMarkInfo> m_frame_time = new Dictionary<int, TimeMarkInfo>();


        private bool m_is_init = false; // 是否初始化
        /// <summary>
        /// State for CaculateSmoothLevel: frames counted in the current second, the last
        /// full-second count, and the microsecond times used to find second boundaries and the last
        /// level change.
        /// </summary>
        private int fps_counter;
        private int runtime_fps;
        private float last_show_time;
        private float s_now_time;    // 最后记录的时间
        private float s_last_time;
        private int m_client_smooth_level;
        private float m_last_change_level_time;
        private float m_ignore_level_time;
        private bool m_is_in_background;
        private bool m_is_stop_level;


        /// <summary>
        /// Thresholds compared against the integer average fps: above the first is SHigh, above the
        /// second SMedium, else SLow.
        /// </summary>
        private float s_fps_high_medium_divide = 7.5f;
        private float s_fps_medium_low_divide = 3.7f;

        private const int MIN_FRAME_SECOND = 33334;

        /// <summary>
        /// Printed in PrintLog's header line for the frame monitor.
        /// </summary>
        private const int TIME_PER_FRAME = 16667;

        /// <summary>
        /// A value type, so RecordQueue changes a copy and must store it back into the map.
        /// </summary>
        private struct QueueInfo
        {
            public int max_record;
            public int min_record;
            public int avg_record;
            public int now_record;
        }

        /// <summary>
        /// Static per-queue statistics, keyed by the queue name passed to RecordQueue.
        /// </summary>
        private static Dictionary<string, QueueInfo> QueueInfoMonitorMap = new Dictionary<string, QueueInfo>();
        /// <summary>
        /// Set when UpdateFrameMonitor starts; PrintLog subtracts it from the current time to
        /// report stat_cost.
        /// </summary>
        private float stat_frame_start_time = 0;
        private float m_last_print_log_time = 0;
        private float m_current_time = 0;

        /// <summary>
        /// Keeps leak checks paired: a second Begin before End does nothing, and End without Begin
        /// does nothing.
        /// </summary>
        private bool m_checking_leaks = false;

        private float total_effect__mem;
        private float total_effect_texture_mem;

        /// <summary>
        /// Lower values mean smoother play; CaculateSmoothLevel stores the chosen level as the
        /// integer value.
        /// </summary>
        public enum SmoothLevel
        {
            SHigh = 0,
            SMedium = 1,
            SLow = 2
        }

        /// <summary>
        /// With memory stats on, each figure is computed, scaled and stored, and most are also
        /// added into m_total_stat_mem. The Stat* methods reduce bytes by /1000/1024 and the queue
        /// entry multiplies by 1000*1024, so the queue holds values near bytes and PrintLog's /1000
        /// gives KB. Start heap figures, font and sound memory are queued but not added to the
        /// total.
        /// </summary>
        private void Update()
        {
            if (mem_static_flag)
            {
                StatLuaScriptMem(0);
                m_stat_queue.Clear();
                // The used-memory reading times 1000 is the denominator for every percentage
                // PrintLog prints.
                m_current_mem = CommonProxy.GetUsedMemory() * 1000;
                m_total_stat_mem = 0;
                m_stat_queue.Add("start_memory", m_start_mem * 1000 * 1000);
                m_total_stat_mem += m_start_mem * 1000;
                m_stat_queue.Add("start_HeapReserved_mem", m_start_managedheapreservedunused_mem);
                m_stat_queue.Add("start_Heapused_mem", m_start_managedheapused_mem);
                StatFontMem();
                m_stat_queue.Add("font", m_font_mem * 1000 * 1024);

                StatTextureMem();
                m_stat_queue.Add("total_texture", m_texture_mem * 1000 * 1024);
                m_total_stat_mem += m_texture_mem * 1024;

                m_stat_queue.Add("bind_lua_mem ", GetLuaBindMem() * 1024);
                m_total_stat_mem += GetLuaBindMem() * 1024;
              

                m_stat_queue.Add("require_lua", GetRequireLuaMem() * 1024 * 1000);
                m_total_stat_mem += GetRequireLuaMem() * 1024;
                m_stat_queue.Add("lua_script_pack", m_lua_script_pack_mem);
                m_total_stat_mem += m_lua_script_pack_mem / 1000;

                StatLuaMem();
                m_stat_queue.Add("lua", m_lua_mem);
                m_total_stat_mem += m_lua_mem / 1000;

                StatMeshMem();
                m_stat_queue.Add("mesh", m_mesh_mem * 1000 * 1024);
                m_total_stat_mem += m_mesh_mem * 1024;

                StatMonoMem();
                m_stat_queue.Add("mono", m_mono_mem * 1000 * 1024);
                m_total_stat_mem += m_mono_mem * 1024;

                StatMaterialMem();
                m_stat_queue.Add("material", m_material_mem * 1000 * 1024);
                m_total_stat_mem += m_material_mem * 1024;

                StatPSMem();
                m_stat_queue.Add("ParticleSystem", m_ps_mem * 1000 * 1024);
                m_total_stat_mem += m_ps_mem * 1024;

                StatShaderMem();
                m_stat_queue.Add("shader", m_shader_mem * 1000 * 1024);
                m_total_stat_mem += m_shader_mem * 1024;

                StatAnimationClipsMem();
                m_stat_queue.Add("AnimationClip", m_animationclips_mem * 1000 * 1024);
                m_total_stat_mem += m_animationclips_mem * 1024;

                StatManagedHeapReservedUnusedSize();
                m_stat_queue.Add("HeapReseverdMem", m_managedheap_reservedunsed_mem);
                // Only growth of reserved-but-unused heap over the startup baseline counts toward
                // the total, scaled down by 1000.
                m_total_stat_mem += (m_managedheap_reservedunsed_mem - m_start_managedheapreservedunused_mem) / 1000;

                StatManagedHeapUsedSize();
                m_stat_queue.Add("HeapUsedMem", m_managedheap_used_mem);
                m_total_stat_mem += (m_managedheap_used_mem - m_start_managedheapused_mem) / 1000;
                float sounmem = GetSoundMem();
                m_stat_queue.Add("SoundMem", sounmem * 1024);
                LuaInterface.ObjectTranslator obt = LuaInterface.ObjectTranslator.Get(Singleton<LuaScriptMgr>.Instance.lua.L);

            }
            else
            {
                // With memory stats off, this closes the current frame's timing instead.
                UpdateFrameMonitor();
            }
        }

        /// <summary>
        /// Counts frames and, once more than a second has passed since s_last_time, pushes the
        /// count into m_fps_list. If more than ten seconds have passed since the last level change,
        /// it averages the window and picks a level. If the level stays the same,
        /// m_last_change_level_time is refreshed only after 120 seconds, so until then the average
        /// is recomputed every second.
        /// </summary>
        private void CaculateSmoothLevel()
        {
            fps_counter++;
            s_now_time = getMicroseconds();

            if (s_now_time - s_last_time > TIME_ONE_SECOND)
            {
                runtime_fps = fps_counter;
                fps_counter = 0;
                // Shifts from the end toward the front so each value is copied before its slot is
                // overwritten, dropping the oldest count.
                for (int i = STAT_SECOND - 1; i > 0; i--)
                {
                    m_fps_list[i] = m_fps_list[i - 1];
                }

                m_fps_list[0] = runtime_fps;

                if (s_now_time - m_last_change_level_time > TIME_ONE_SECOND * STAT_SECOND)
                {
                    int total_fps = 0;
                    for (int i = 0; i < STAT_SECOND; i++)
                    {
                        total_fps += m_fps_list[i];
                    }
                    // Integer average; e.g. a window of five 8s and five 7s sums to 75, gives 7,
                    // which is not above 7.5 but is above 3.7, so the level is SMedium. The window
                    // starts as zeros, so early averages come out low.
                    int ave_fps = total_fps / STAT_SECOND;
                    int tmp_level;
                    if (ave_fps > s_fps_high_medium_divide)
                    {
                        tmp_level = (int)SmoothLevel.SHigh;
                    }
                    else if (ave_fps > s_fps_medium_low_divide)
                    {
                        tmp_level = (int)SmoothLevel.SMedium;
                    }
                    else
                    {
                        tmp_level = (int)SmoothLevel.SLow;
                    }

                    // A new level is taken at once and restarts the ten-second gate; an unchanged
                    // level is reassigned only to refresh the timestamp after 120 seconds.
                    if (tmp_level != m_client_smooth_level)
                    {
                        m_client_smooth_level = tmp_level;
                        m_last_change_level_time = s_now_time;
                    }
                    else if (s_now_time - m_last_change_level_time > TIME_ONE_SECOND * 120)
                    {
                        m_client_smooth_level = tmp_level;
                        m_last_change_level_time = s_now_time;
                    }
                    

                }

                s_last_time = s_now_time;
            }


        }

        /// <summary>
        /// Takes whole numbers, so values with a fraction such as the 7.5 default cannot be set
        /// through this call.
        /// </summary>
        private void SetSmoothFpsConfig(int h_m_divide, int m_l_divide)
        {
            s_fps_high_medium_divide = (float)h_m_divide;
            s_fps_medium_low_divide = (float)m_l_divide;
        }


        /// <summary>
        /// Returns the level as an integer matching SmoothLevel's values.
        /// </summary>
        private int GetSmoothLevel()
        {
            return m_client_smooth_level;
        }




        /// <summary>
        /// Summarises, for each mark, the intervals recorded since the last call into one
        /// FrameRecord, then clears them. A mark with no calls this frame still gets a record with
        /// zero time and zero calls, and PrintLog's per-frame averages count that frame.
        /// </summary>
        private void UpdateFrameMonitor()
        {
            if (!m_is_work)
                return;

            if (fame_static_flag)
            {
                stat_frame_start_time = getMicroseconds();
                foreach (var record in m_frame_time)
                {
                    TimeMarkInfo mark_info = record.Value;
                    int mark_call_count = mark_info.interval_record.Count;
                    ulong frame_max_use_time = 0;
                    ulong frame_min_use_time = 999999999;
                    ulong frame_total_use_time = 0;
                    //单个调用点的最大时间
                    for (int j = 0; j < mark_info.interval_record.Count; j++)
                    {
                        // Running max and min over this frame's intervals; the min starts high so
                        // the first interval replaces it.
                        frame_max_use_time = frame_max_use_time >= mark_info.interval_record[j] ? frame_max_use_time : mark_info.interval_record[j];
                        frame_min_use_time = frame_min_use_time <= mark_info.interval_record[j] ? frame_min_use_time : mark_info.interval_record[j];
                        frame_total_use_time += mark_info.interval_record[j];
                    }
                    // FrameRecord is filled field by field without new, which C# allows only for a
                    // struct, so the list below stores a copy.
                    FrameRecord fr;
                    fr.total_time = frame_total_use_time;
                    fr.max_call_use_time = frame_max_use_time;
                    fr.call_count = mark_info.interval_record.Count;
                    record.Value.frame_record_list.Add(fr);
                    // 清空调用点的统计数据
                    record.Value.interval_record.Clear();
                }
            }
        }

        /// <summary>
        /// Counts every Component in memory by its full runtime type name, then sets five entries
        /// to the count of all objects of GameObject, Material, Mesh, Texture and Shader. Those
        /// keys are short names, so they sit beside the component keys and do not merge with them.
        /// FindObjectsOfTypeAll also returns inactive objects and loaded assets.
        /// </summary>
        private void PrintUnityClass()
        {
            //统计unity的唯一类实例
            Dictionary<string, int> dic = new Dictionary<string, int>();

            UnityEngine.Object[] components = Resources.FindObjectsOfTypeAll(typeof(Component));
            foreach (UnityEngine.Object c in components)
            {
                string ClassName = c.GetType().ToString();
                if (dic.ContainsKey(ClassName))
                {
                    dic[ClassName] += 1;
                }
                else
                    dic[ClassName] = 1;



            }
            dic["GameObject"] = Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length;
            dic["Material"] = Resources.FindObjectsOfTypeAll(typeof(Material)).Length;
            dic["Mesh"] = Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length;
            dic["Texture"] = Resources.FindObjectsOfTypeAll(typeof(Texture)).Length;
            dic["Shader"] = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Shader)).Length;
            QLog.PerformanceLog("PrintUnityClassCount_begin");
            QLog.PerformanceLog("obj count :  {0}", dic.Count);
            int total_count = 0;
            foreach (var record in dic)
            {
                // Sums every entry, so the logged total mixes component counts with the five
                // whole-type counts.
                total_count += dic[record.Key];
            }
            QLog.PerformanceLog("all obj count sum:  {0}", total_count);
            foreach (var record in dic)
            {
                QLog.PerformanceLog("ObjectsTypeCount  {0} : {1}", record.Key, record.Value);
            }
            QLog.PerformanceLog("PrintUnityClassCount_end");

        }

        /// <summary>
        /// Runs when logging is on and more than time_interval seconds have passed, or at once when
        /// force_flag is set, which skips both checks. The forced run also logs overall memory and
        /// the class counts from PrintUnityClass. It then reports the frame monitor and, with
        /// memory stats on, refreshes and prints the memory breakdown, textures and object counts.
        /// </summary>
        public void PrintLog(bool force_flag = false)
        {
            if (!print_performance_log && !force_flag)
                return;
            m_current_time = Time.realtimeSinceStartup;
            if (m_current_time - m_last_print_log_time > time_interval || force_flag)
            {
                m_last_print_log_time = m_current_time;
                if (force_flag)
                {
                    //打印unity分配的总内存和Resoured中的
                    QLog.PerformanceLog("Mem|Reserved:" + CommonProxy.GetUsedMemory().ToString("d") + "|" + Instance.GetTotalReservedMemory().ToString("d"));
                    // lua_gc with LUA_GCCOUNT gives Lua's memory in KB, so dividing by 1024 logs
                    // MB.
                    int lua_memory = Instance.GetLuaCount() / 1024;
                    QLog.PerformanceLog("Unity|Lua:" + Instance.GetTotalAllocatedMemory().ToString("d") + "|" + lua_memory.ToString("d"));
                    PrintUnityClass();
                }
                if (fame_static_flag)
                {
                    QLog.PerformanceLog("**********frame_monitor**************" + Time.frameCount);
                    string sbul = string.Format("{0, 42} {1, 5}KB  ", "total_time_per_frame", TIME_PER_FRAME.ToString("f0"));

                    QLog.PerformanceLog(sbul);


                    foreach (var record in m_frame_time)
                    {
                        ulong function_total_serial_cost = 0;
                        ulong function_call_single_max_time = 0;
                        ulong function_frame_single_max_time = 0;
                        int function_total_call_count = 0;

                        List<FrameRecord> frame_record_list = record.Value.frame_record_list;

                        // Combines every frame recorded since the last print: the summed time, the
                        // summed calls, the slowest frame and the slowest single call.
                        for (int i = 0; i < frame_record_list.Count; i++)
                        {
                            function_total_serial_cost += frame_record_list[i].total_time;
                            function_total_call_count += frame_record_list[i].call_count;
                            if (function_frame_single_max_time < frame_record_list[i].total_time)
                            {
                                function_frame_single_max_time = frame_record_list[i].total_time;
                            }
                            if (function_call_single_max_time < frame_record_list[i].max_call_use_time)
                            {
                                function_call_single_max_time = frame_record_list[i].max_call_use_time;
                            }
                        }
                        StatInterval s_interval = new StatInterval();
                        s_interval.frame_ave = 0;
                        s_interval.frame_call_count_ave = 0;
                        if (frame_record_list.Count > 0)
                        {
                            // Integer averages; e.g. frame totals 300, 0 and 500 us with 2, 0 and
                            // 3 calls give frame_ave 800/3 = 266 and call_ave 800/5 = 160, while
                            // frame_max_time is 500.
                            s_interval.frame_ave = (int)function_total_serial_cost / frame_record_list.Count;
                            s_interval.frame_call_count_ave = function_total_call_count / frame_record_list.Count;
                        }

                        s_interval.frame_max_time = function_frame_single_max_time;
                        s_interval.frame_call_max_time = function_call_single_max_time;
                        s_interval.frame_call_ave = 0;
                        if (function_total_call_count > 0)
                        {
                            //调用点总时间除以单个总次数
                            s_interval.frame_call_ave = (int)function_total_serial_cost / function_total_call_count;
                        }
                        // Trims the oldest history entry before adding, so the list holds at most
                        // 61 intervals.
                        if (record.Value.sil.Count > DEFAULT_RECORD_LENGTH)
                        {
                            record.Value.sil.RemoveAt(0);
                        }
                        record.Value.sil.Add(s_interval);

                        // Clears the frame records so the next print covers only frames after this
                        // one.
                        record.Value.frame_record_list.Clear();
                        sbul = string.Format("[CPU] {0, 20}   call_ave{1, 8}us    frame_ave{2, 8}us     frame_max_time{3,8}us     call_max_time{4,8}us", record.Value.mark_name.ToString(), s_interval.frame_call_ave, s_interval.frame_ave, s_interval.frame_max_time, s_interval.frame_call_max_time);
                        QLog.PerformanceLog(sbul);
                    }
                    // Time from the start of the last UpdateFrameMonitor pass to now, logged as
                    // stat_cost.
                    var diff_time = getMicroseconds() - stat_frame_start_time;
                    sbul = string.Format("{0, 8} {1, 8}", "stat_cost", diff_time);
                    QLog.PerformanceLog(sbul);
                    QLog.PerformanceLog("\n");
                }

                if (mem_static_flag)
                {
                    // Refreshes every memory figure and m_stat_queue before they are printed.
                    Update();

                string sb = string.Empty;

                    QLog.PerformanceLog("**********memory_monitor**************");
                    sb = string.Format("{0, 30} {1, 20}KB  ", "current_memory", m_current_mem.ToString("f0"));
                    QLog.PerformanceLog(sb);

                    // Share of the stat total in the current used memory, as a percentage with two
                    // decimals.
                    sb = string.Format("{0, 30} {1, 20}KB  {2, 14}% ", "total_stat_mem", m_total_stat_mem.ToString("f0"), (m_total_stat_mem * 100 / m_current_mem).ToString("f2"));
                    QLog.PerformanceLog(sb);

                    foreach (String key in m_stat_queue.Keys)
                    {
                        // Each stored value is divided by 1000 and cut to an integer before
                        // printing as KB and as a share of current memory.
                        int str = (int)m_stat_queue[key] / 1000;
                        sb = string.Format("{0, 30} {1, 20}KB  {2, 14}% ", key, str.ToString(), (str * 100f / m_current_mem).ToString("f2"));

                        QLog.PerformanceLog(sb);
                    }
                    ListTexture();
                    ListMonobehaviour();
                }
                QLog.PerformanceLog("\n");

            }
        }

        /// <summary>
        /// Bits per pixel for the formats listed; every other format, including the ATF ones, gives
        /// 0, so CalculateTextureSizeBytes then returns 0.
        /// </summary>
        [DoNotToLua]
        private int GetBitsPerPixel(TextureFormat format)
        {
            switch (format)
            {
                case TextureFormat.Alpha8: //	 Alpha-only texture format, 8 bit integer
                    return 8;
                case TextureFormat.ARGB4444: //	 A 16 bits/pixel texture format. Texture stores color with an alpha channel.
                    return 16;
                case TextureFormat.RGB24:	// A color texture format, 8 bits per channel.
                    return 24;
                case TextureFormat.RGBA32:	//Color with alpha texture format, 8 bits per channel.
                    return 32;
                case TextureFormat.ARGB32:	//Color with alpha texture format, 8 bits per channel.
                    return 32;
                case TextureFormat.RGB565:	//	 A 16 bit color texture format.
                    return 16;
                case TextureFormat.DXT1:	// Compressed color texture format.
                    return 4;
                case TextureFormat.DXT5:	// Compressed color with alpha channel texture format.
                    return 8;
                case TextureFormat.RGBA4444:
                    return 16;
                case TextureFormat.PVRTC_RGB2: 	// PowerVR (iOS) 2 bits/pixel compressed color texture format.
                    return 2;
                case TextureFormat.PVRTC_RGBA2: 	// PowerVR (iOS) 2 bits/pixel compressed with alpha channel texture format.
                    return 2;
                case TextureFormat.PVRTC_RGB4: 	// PowerVR (iOS) 4 bits/pixel compressed color texture format.
                    return 4;
                case TextureFormat.PVRTC_RGBA4:	// PowerVR (iOS) 4 bits/pixel compressed with alpha channel texture format.
                    return 4;
                case TextureFormat.ETC_RGB4:	// ETC (GLES2.0) 4 bits/pixel compressed RGB texture format.
                    return 4;
                case TextureFormat.ATC_RGB4:	// ATC (ATITC) 4 bits/pixel compressed RGB texture format.
                    return 4;
                case TextureFormat.ATC_RGBA8:	// ATC (ATITC) 8 bits/pixel compressed RGB texture format.
                    return 8;
                case TextureFormat.BGRA32:	// Format returned by iPhone camera
                    return 32;
                case TextureFormat.ATF_RGB_DXT1:
                    return 0;
                case TextureFormat.ATF_RGBA_JPG:
                    return 0;
                case TextureFormat.ATF_RGB_JPG:
                    return 0;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// For a Texture2D it sums every mip level, halving width and height each step with integer
        /// division. E.g. 256x256 RGBA32 with 3 mips gives 262144 + 65536 + 16384 = 344064 bytes. A
        /// Cubemap counts six faces of the top level only, and any other texture type gives 0.
        /// </summary>
        [DoNotToLua]
        private int CalculateTextureSizeBytes(Texture tTexture)
        {
            int tWidth = tTexture.width;
            int tHeight = tTexture.height;
            if (tTexture is Texture2D)
            {
                Texture2D tTex2D = tTexture as Texture2D;
                int tBitsPerPixel = GetBitsPerPixel(tTex2D.format);
                int tMipMapCount = tTex2D.mipmapCount;
                int tMipLevel = 1;
                int tSize = 0;
                while (tMipLevel <= tMipMapCount)
                {
                    tSize += tWidth * tHeight * tBitsPerPixel / 8;
                    tWidth /= 2;
                    tHeight /= 2;
                    tMipLevel++;
                }
                return tSize;
            }
            if (tTexture is Cubemap)
            {
                Cubemap tCubemap = tTexture as Cubemap;
                int tBitsPerPixel = GetBitsPerPixel(tCubemap.format);
                return tWidth * tHeight * 6 * tBitsPerPixel / 8;
            }
            return 0;
        }

        [DoNotToLua]
        public int StatTextureCnt()
        {
            UnityEngine.Object[] textures = Resources.FindObjectsOfTypeAll(typeof(Texture));

            m_texture_cnt = textures.Length;
            return m_texture_cnt;
        }

        /// <summary>
        /// Sums Profiler's runtime size of every loaded texture in bytes, then divides by 1000 and
        /// 1024 in float; Update multiplies the result back when storing it.
        /// </summary>
        [DoNotToLua]
        public float StatTextureMem()
        {
            m_texture_mem = 0;
            UnityEngine.Object[] textures = Resources.FindObjectsOfTypeAll(typeof(Texture));
            foreach (Texture go in textures)
            {
                m_texture_mem += UnityEngine.Profiler.GetRuntimeMemorySize(go);
            }
            m_texture_mem = m_texture_mem / 1000 / 1024;
            return m_texture_mem;
        }

        #region for debug

        /// <summary>
        /// Logs each monitored queue with its running average from RecordQueue.
        /// </summary>
        [DoNotToLua]
        public void ListQueue()
        {
            QLog.PerformanceLog("**********queue monitorr**************");
            string str = string.Empty;
            foreach (string queue_name in QueueInfoMonitorMap.Keys)
            {
                str = string.Format("{0, 30} {1, 20}", queue_name, QueueInfoMonitorMap[queue_name].avg_record);
                QLog.PerformanceLog(str);
            }
            QLog.PerformanceLog(string.Empty);
        }
        /// <summary>
        /// Sorts all loaded shaders largest first and logs the first 19 (the counter is raised
        /// before the &lt; 20 test), while the total covers every shader.
        /// </summary>
        [DoNotToLua]
        public void ListShader()
        {


            QLog.PerformanceLog("**********shader monitorr**************");
            // sort by size 
			UnityEngine.Shader[] shaders = (UnityEngine.Shader[])Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Shader));

            System.Array.Sort(shaders, delegate(UnityEngine.Shader s1, UnityEngine.Shader s2) { return Profiler.GetRuntimeMemorySize(s2).CompareTo(Profiler.GetRuntimeMemorySize(s1)); });
            string str = string.Empty;
            float total_size = 0;
            int stat_counter = 0;
            foreach (UnityEngine.Shader shader in shaders)
            {
                stat_counter++;
                if (stat_counter < 20)
                {
                    str = string.Format("{0, 80} {1, 20}kb", shader.name, Profiler.GetRuntimeMemorySize(shader) / 1000);
                    QLog.PerformanceLog(str);
                }
                total_size += Profiler.GetRuntimeMemorySize(shader);
            }
            str = string.Format("{0, 80} {1, 20}kb", "Shader Total ", total_size / 1000);
            QLog.PerformanceLog(str);
            QLog.PerformanceLog(string.Empty);
        }

        /// <summary>
        /// Sorts textures largest first, logs those over 20 KB and prints the total in MB. The
        /// Texture2D cast throws for other texture types, and the catch then logs the type name
        /// instead of the format. It also leaves m_texture_mem holding KB until StatTextureMem next
        /// overwrites it.
        /// </summary>
        [DoNotToLua]
        public void ListTexture()
        {
            QLog.PerformanceLog("**********texture list**************");
            string str = string.Empty;
            m_texture_mem = 0;
            int size = 0;
            int count = 0;
            // sort by size 
			UnityEngine.Texture[] textures = (UnityEngine.Texture[])Resources.FindObjectsOfTypeAll(typeof(Texture));

            System.Array.Sort(textures, delegate(UnityEngine.Texture t1, UnityEngine.Texture t2) { return Profiler.GetRuntimeMemorySize(t2).CompareTo(Profiler.GetRuntimeMemorySize(t1)); });
            foreach (UnityEngine.Texture go in textures)
            {
                count++;
                // Shifting right by 10 turns bytes into whole KB, dropping the remainder.
                size = (int)Profiler.GetRuntimeMemorySize(go) >> 10;
                m_texture_mem += size;
                if (size > 20)
                {
                    try{
                        str = string.Format("{0, 30} {1, 20}KB  {2, 20} ", go.name, size.ToString("f0"), ((Texture2D)go).format.ToString());
                        QLog.PerformanceLog(str);
                        
                    }catch
                    {
                        str = string.Format("{0, 30} {1, 20}KB  {2, 20} ", go.name, size.ToString("f0"), go.GetType().ToString());
                        QLog.PerformanceLog(str);
                    }
                }
            }
            str = string.Format("{0, 30} {1, 20}Mb", "total_texture", (m_texture_mem / 1024).ToString("f0"));
            QLog.PerformanceLog(str);
            QLog.PerformanceLog(string.Empty);
        }

        /// <summary>
        /// Works only on Android: it calls getNativeHeapAllocateSize on the current Unity activity,
        /// and the Java side must provide that method. It overwrites m_total_stat_mem, which Update
        /// also rebuilds.
        /// </summary>
        public float StatTotalMem()
        {
            var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            m_total_stat_mem = jo.Call<long>("getNativeHeapAllocateSize") / 1024f / 1000f;
            return m_total_stat_mem;
        }

        public float StatMonoMem()
        {
            // Profiler.GetMonoHeapSize returns an integer type, so both divisions are integer and
            // truncate before the float assignment; e.g. 5,000,000 bytes becomes 5000 and then 4.
            m_mono_mem = Profiler.GetMonoHeapSize() / 1000 / 1024;
            return m_mono_mem;
        }

        /// <summary>
        /// Returns 0 for a null type instead of calling Unity.
        /// </summary>
        private int GetObjectsOfTypeAll(System.Type type)
        {
            if (type == null)
                return 0;
            UnityEngine.Object[] objects = Resources.FindObjectsOfTypeAll(type);
            return objects.Length;
        }

        public int StatMeshCnt()
        {
            m_mesh_cnt = GetObjectsOfTypeAll(typeof(Mesh));
            return m_mesh_cnt;
        }

        public float StatMeshMem()
        {
            UnityEngine.Object[] objects = Resources.FindObjectsOfTypeAll(typeof(Mesh));
            m_mesh_mem = 0;
            foreach (UnityEngine.Object go in objects)
            {
                m_mesh_mem += UnityEngine.Profiler.GetRuntimeMemorySize(go);
            }
            m_mesh_mem = m_mesh_mem / 1000 / 1024;
            return m_mesh_mem;
        }

        public int StatMaterialCnt()
        {
            m_materail_cnt = GetObjectsOfTypeAll(typeof(Material));
            return m_materail_cnt;
        }

        public float StatMaterialMem()
        {
            m_material_mem = 0;
            UnityEngine.Object[] objects = Resources.FindObjectsOfTypeAll(typeof(Material));
            foreach (UnityEngine.Object go in objects)
            {
                m_material_mem += UnityEngine.Profiler.GetRuntimeMemorySize(go);
            }
            m_material_mem = m_material_mem / 1000 / 1024;
            return m_material_mem;
        }
        public int StatSceneGameObjects()
        {
            UnityEngine.Object[] objects = Resources.FindObjectsOfTypeAll(typeof(GameObject));
            m_scene_game_objects = objects.Length;
            return m_scene_game_objects;
        }
        /// <summary>
        /// Sums the counts of the types init placed in m_type_array; it returns 0 if init has not
        /// run. Texture here also counts every texture subclass.
        /// </summary>
        public int StatSceneObjects()
        {
            m_scene_object = 0;
            foreach (System.Type type in m_type_array)
            {
                m_scene_object += GetObjectsOfTypeAll(type);
            }

            return m_scene_object;
        }
        public int StatTotalObjects()
        {
            m_total_object = GetObjectsOfTypeAll(typeof(UnityEngine.Object));
            return m_total_object;
        }
        /// <summary>
        /// Builds a new map of queue name to running average, so callers cannot change the stored
        /// statistics through it.
        /// </summary>
        [DoNotToLua]
        public Dictionary<string, int> GetQueue()
        {
            Dictionary<string, int> tmo_queue_monitor = new Dictionary<string, int>();
            foreach (string queue_name in QueueInfoMonitorMap.Keys)
            {
                tmo_queue_monitor.Add(queue_name, QueueInfoMonitorMap[queue_name].avg_record);
            }
            return tmo_queue_monitor;
        }
        /// <summary>
        /// Tracks max, min and latest length per queue. The average is the old average and the new
        /// length halved with integer division, so recent values dominate: lengths 10, 20 and 5
        /// give 10, then 15, then 10. The changed struct copy is stored back by removing and
        /// re-adding the key.
        /// </summary>
        [DoNotToLua]
        public void RecordQueue(string queuname, int len)
        {
            if (!m_is_work)
                return;
            if (QueueInfoMonitorMap.ContainsKey(queuname))
            {
                QueueInfo qi = QueueInfoMonitorMap[queuname];
                if (len > qi.max_record)
                    qi.max_record = len;
                if (len < qi.min_record)
                    qi.min_record = len;
                qi.avg_record = (qi.avg_record + len) / 2;
                qi.now_record = len;
                QueueInfoMonitorMap.Remove(queuname);
                QueueInfoMonitorMap.Add(queuname, qi);
            }
            else
            {

                QueueInfo qi = new QueueInfo();
                qi.max_record = len;
                qi.min_record = len;
                qi.avg_record = len;
                qi.now_record = len;
                QueueInfoMonitorMap.Add(queuname, qi);
            }

        }

        private void FontPresent(uint size)
        {
            m_front_present += size;
        }

        private void FontUnPresent(uint size)
        {
            m_front_unpresent += size;
        }
        /// <summary>
        /// Sums Profiler's runtime size of all loaded fonts, then divides by 1000 twice.
        /// </summary>
        public float StatFontMem()
        {
			UnityEngine.Object[] fonts = Resources.FindObjectsOfTypeAll(typeof(Font));
            m_font_mem = 0;
            if (fonts != null)
            {
                foreach (UnityEngine.Object go in fonts)
                {
                    m_font_mem += UnityEngine.Profiler.GetRuntimeMemorySize(go);
                }
            }
            m_font_mem = m_font_mem / 1000 / 1000;
            return m_font_mem;
        }
        /// <summary>
        /// Sums Profiler's runtime size of every ParticleSystem, then divides by 1000 twice.
        /// </summary>
        public float StatPSMem()
        {
            UnityEngine.Object[] ps = Resources.FindObjectsOfTypeAll(typeof(ParticleSystem));
            m_ps_mem = 0;
            if (ps != null)
            {
                foreach (UnityEngine.Object go in ps)
                {
                    m_ps_mem += UnityEngine.Profiler.GetRuntimeMemorySize(go);
                }
            }
            m_ps_mem = m_ps_mem / 1000 / 1000;
            return m_ps_mem;
        }
        /// <summary>
        /// Adds up the live particles of every ParticleSystem in memory, not the number of systems.
        /// </summary>
        public int StatPSCnt()
        {
            m_ps_cnt = 0;

            UnityEngine.Object[] ps_nodes = Resources.FindObjectsOfTypeAll(typeof(ParticleSystem));

            HandleParticleCount(ps_nodes, ref m_ps_cnt);

            return m_ps_cnt;
        }

        public void StatUsedEffect()
        {
        }

        private string CaculateAEffecMem(ParticleInstance fx)
        {
            return string.Empty;

        }

        private void PrintEffectLog(List<AttachedFX> list)
        {
        }



        public void ListPS()
        {
            StatUsedEffect();
        }

        public void ListModel()
        {
        }

        /// <summary>
        /// Lua memory in KB from GetLuaCount, times 1000 so PrintLog's /1000 shows KB again.
        /// </summary>
        public void StatLuaMem()
        {
            m_lua_mem = GetLuaCount() * 1000;
        }

        /// <summary>
        /// LUA_GCCOUNT returns the memory in use by the Lua state of LuaScriptMgr, in KB.
        /// </summary>
        public int GetLuaCount()
        {
            return LuaDLL.lua_gc(Singleton<LuaScriptMgr>.Instance.lua.L, LuaGCOptions.LUA_GCCOUNT, 0);
        }
        /// <summary>
        /// Profiler reports bytes; two divisions by 1024 give whole MB.
        /// </summary>
        [DoNotToLua]
        public uint GetTotalAllocatedMemory()
        {
            return Profiler.GetTotalAllocatedMemory() / 1024 / 1024;
        }
        [DoNotToLua]
        public uint GetTotalReservedMemory()
        {
            return Profiler.GetTotalReservedMemory() / 1024 / 1024;
        }

        /// <summary>
        /// Stores the Lua pack figure from CommonProxy; Update queues it as it is and adds it to
        /// the total after dividing by 1000.
        /// </summary>
        public void StatLuaScriptMem(float sz)
        {
            m_lua_script_pack_mem = CommonProxy.GetLuaPakCount();

        }


        /// <summary>
        /// Same byte sum as the other Stat methods, over all loaded shaders, divided by 1024 and
        /// 1000.
        /// </summary>
        public float StatShaderMem()
        {
            m_shader_mem = 0;
			UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Shader));
            foreach (UnityEngine.Shader go in objs)
            {
                m_shader_mem += Profiler.GetRuntimeMemorySize(go);
            }
            m_shader_mem = m_shader_mem / 1024 / 1000;
            return m_shader_mem;
        }
        public float StatAnimationClipsMem()
        {
            m_animationclips_mem = 0;
			UnityEngine.Object[] animationclips = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.AnimationClip));
            foreach (UnityEngine.AnimationClip go in animationclips)
            {
                m_animationclips_mem += Profiler.GetRuntimeMemorySize(go);
            }
            m_animationclips_mem = m_animationclips_mem / 1024 / 1000;
            return m_animationclips_mem;
        }
        /// <summary>
        /// Stored in raw bytes, unscaled; Update subtracts the startup baseline before adding to
        /// the total.
        /// </summary>
        [DoNotToLua]
        public float StatManagedHeapReservedUnusedSize()
        {
            m_managedheap_reservedunsed_mem = Profiler.GetTotalUnusedReservedMemory() ;
            return m_managedheap_reservedunsed_mem;
        }
        [DoNotToLua]
        public float StatManagedHeapUsedSize()
        {
            m_managedheap_used_mem = Profiler.usedHeapSize;
            return m_managedheap_used_mem;
        }
        public int GetCurrentMem()
        {
            return CommonProxy.GetUsedMemory();
        }
        /// <summary>
        /// With memory stats on, logs the mark name with the current used memory, labelled in M.
        /// </summary>
        public void ProccessMemMark(string mark_name)
        {
            if (!mem_static_flag)
                return;
            int current_mem = CommonProxy.GetUsedMemory();
            QLog.PerformanceLog("[sMemMark] " + mark_name + "  " + current_mem + " M");
        }

        /// <summary>
        /// End reading minus start reading of the Lua binding memory; 0 while both are unset.
        /// </summary>
        public float GetLuaBindMem()
        {
            return m_end_bind_lua_mem - m_start_bind_lua_mem;
        }

        public float GetRequireLuaMem()
        {
            return m_end_require_lua - m_start_require_lua;
        }

        /// <summary>
        /// Adds Profiler's runtime size of every AudioSource component and every AudioClip, then
        /// divides by 1024 to return KB.
        /// </summary>
        public float GetSoundMem()
        {
            float soundmem = 0;
            UnityEngine.Object[] audiosources = Resources.FindObjectsOfTypeAll(typeof(AudioSource));
            foreach (UnityEngine.Object go in audiosources)
            {
                AudioSource _go = go as AudioSource;
                soundmem += Profiler.GetRuntimeMemorySize(_go);
            }
            audiosources = Resources.FindObjectsOfTypeAll(typeof(AudioClip));
            foreach (UnityEngine.Object go in audiosources)
            {
                AudioClip _go = go as AudioClip;
                soundmem += Profiler.GetRuntimeMemorySize(_go);
            }
            return soundmem / 1024;//返回KB单位
        }

        /// <summary>
        /// Passes every GameObject in memory to HandleVerticesInfo, which resets and refills the
        /// four public and private counters.
        /// </summary>
        public void StatVerticesAndTriangles()
        {
			UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.GameObject));
            HandleVerticesInfo(objs, ref m_vertices, ref m_meshTriangles, ref m_skinnedMeshTriangles, ref m_meshCount);
        }

        /// <summary>
        /// The foreach casts each element to ParticleSystem, so the array must hold only particle
        /// systems.
        /// </summary>
        private void HandleParticleCount(UnityEngine.Object[] objs, ref int particleCount)
        {
            particleCount = 0;
            foreach (ParticleSystem ps in objs)
            {
                particleCount += ps.particleCount;
            }
        }

        /// <summary>
        /// Reorders entries by count, largest first, by rebuilding the dictionary; the printed
        /// order relies on it enumerating entries in the order they were re-added.
        /// </summary>
        private void DictionarySort(ref Dictionary<string, int> dic)
        {
            if (dic.Count > 0)
            {
                List<KeyValuePair<string, int>> newlist = new List<KeyValuePair<string, int>>(dic);
                newlist.Sort(delegate (KeyValuePair<string, int> s1,KeyValuePair<string,int> s2){
                    return s2.Value.CompareTo(s1.Value);
                });
                dic.Clear();
                foreach(var item in newlist){
                    dic.Add(item.Key,item.Value);
                }
            }
        }
        /// <summary>
        /// Counts components per type through their GameObjects and every other object by type
        /// name, then adds each Behaviour under its object name, so names and type names share one
        /// map. After sorting it logs the first 49 entries, while the total counts them all.
        /// </summary>
        private void ListMonobehaviour()
        {
            //Get all GameObject and Ghild
            UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object));
            UnityEngine.Object[] behaviour = Resources.FindObjectsOfTypeAll(typeof(Behaviour));
            Dictionary<string, int> countlist = new Dictionary<string, int>();
            foreach (UnityEngine.Object go in objs)
            {
                // Unity overloads equality so destroyed objects compare equal to null; both checks
                // skip such objects.
                if (go != null && !go.Equals(null))
                {
                    GameObject _go = go as GameObject;
                    if (_go != null && !_go.Equals(null))
                    {
                        // GetComponents runs for every GameObject and lists only its own
                        // components, so each component is counted once, here.
                        UnityEngine.Object[] comps = _go.GetComponents(typeof(Component));

                        if (comps != null && !comps.Equals(null))
                        {
                            foreach (UnityEngine.Object _c in comps)
                            {
                                if (_c != null && !_c.Equals(null))
                                {
                                    string cname = _c.GetType().ToString();

                                    if (!string.IsNullOrEmpty(cname))
                                    {
                                        if (countlist.ContainsKey(cname))
                                        {
                                            countlist[cname]++;
                                        }
                                        else
                                        {
                                            countlist.Add(cname, 1);
                                        }
                                    }
                                }
                            }
                        }


                    }
                    // Every object that is not a component also adds its own type name;
                    // components were counted above through their GameObject.
                    string bname = go is Component ? null : go.GetType().ToString();
                    if (!string.IsNullOrEmpty(bname) && countlist.ContainsKey(bname))
                    {
                        countlist[bname]++;
                    }
                    else if (!string.IsNullOrEmpty(bname))
                    {
                        countlist.Add(bname, 1);
                    }   
                }
            }
            // Counted by the object's name rather than its type, so a Behaviour also counted by
            // type above adds here again under its name.
            foreach (UnityEngine.Object _b in behaviour)
            {
                if (_b != null && !_b.Equals(null))
                {
                    if (countlist.ContainsKey(_b.name))
                    {
                        countlist[_b.name]++;
                    }
                    else
                    {
                        countlist.Add(_b.name, 1);
                    }
                }
            }
            QLog.PerformanceLog("**********Object monitorr**************");
            DictionarySort(ref countlist);
            string str = string.Empty;
            float total_size = 0;
            int stat_counter = 0;
            foreach (string key in countlist.Keys)
            {
                stat_counter++;
                if (stat_counter < 50)
                {
                    str = string.Format("{0, 80} {1, 20}", key, countlist[key]);
                    QLog.PerformanceLog(str);
                }
                total_size += countlist[key];
            }
            countlist.Clear();
            str = string.Format("{0, 80} {1, 20}", "Object Count Total ", total_size);
            QLog.PerformanceLog(str);
            QLog.PerformanceLog(string.Empty);
        }

        /// <summary>
        /// Only root GameObjects search their children, so each mesh below a root is counted
        /// once.
        /// </summary>
        private void HandleVerticesInfo(UnityEngine.Object[] objs, ref int vertices, ref int meshTriangles, ref int skinnedMeshTriangles, ref int meshCount)
        {
            vertices = 0;
            skinnedMeshTriangles = 0;
            meshTriangles = 0;
            meshCount = 0;
            foreach (GameObject com in objs)
            {
                if (com.transform.parent != null)
                    continue;
                //Mesh Filter
                HandleMeshFilterInfo(com, ref vertices, ref meshTriangles, ref meshCount);
                //Mesh Skin
                HandleSkinnedMeshRendererInfo(com, ref vertices, ref skinnedMeshTriangles, ref meshCount);
            }
        }
        /// <summary>
        /// Walks the MeshFilters under the root and adds vertices and triangles (index count / 3)
        /// of readable shared meshes. meshCount still rises for filters whose mesh is missing or
        /// unreadable.
        /// </summary>
        private void HandleMeshFilterInfo(GameObject go, ref int vertices, ref int meshTriangles, ref int meshCount)
        {
            Component[] fils;
            MeshFilter fil;

            fils = go.GetComponentsInChildren(typeof(MeshFilter));
            for (int i = 0; i < fils.Length; i++)
            {
                fil = (MeshFilter)fils[i];
                if (fil != null && fil.sharedMesh != null && fil.sharedMesh.isReadable)
                {
                    vertices += fil.sharedMesh.vertexCount;
                    meshTriangles += fil.sharedMesh.triangles.Length / 3;
                }
                meshCount++;
            }
        }
        /// <summary>
        /// Same as HandleMeshFilterInfo for SkinnedMeshRenderers, with triangles added to the
        /// skinned total.
        /// </summary>
        private void HandleSkinnedMeshRendererInfo(GameObject go, ref int vertices, ref int skinnedMeshTriangles, ref int meshCount)
        {
            Component[] skis;
            skis = go.GetComponentsInChildren(typeof(SkinnedMeshRenderer));

            foreach (SkinnedMeshRenderer ski in skis)
            {
                if (ski != null && ski.sharedMesh != null && ski.sharedMesh.isReadable)
                {
                    vertices += ski.sharedMesh.vertexCount;
                    skinnedMeshTriangles += ski.sharedMesh.triangles.Length / 3;
                }
                meshCount++;
            }
        }

        #endregion

        /// <summary>
        /// Puts a mark into loop mode: StartMarkTime raises start_count, and the decrement cancels
        /// it, so this call starts no timing. Each later Start/End pair inside the loop then adds
        /// its interval to cur_for_record_time instead of the list, and EndForRecord stores the sum
        /// as one interval.
        /// </summary>
        public void BeginForRecord(int time_flag, string mark_name, int data_level)
        {
            StartMarkTime(time_flag, mark_name, data_level);
            if (m_frame_time.ContainsKey(time_flag))
            {
                m_frame_time[time_flag].in_for_record = true;
                m_frame_time[time_flag].cur_for_record_time = 0;
                if (fame_static_flag)
                    m_frame_time[time_flag].start_count -= 1;
            }
        }

        /// <summary>
        /// Stores the sum gathered since BeginForRecord as one interval; it does not check
        /// fame_static_flag.
        /// </summary>
        public void EndForRecord(int time_flag, string mark_name, int data_level)
        {
            if (m_frame_time.ContainsKey(time_flag))
            {
                m_frame_time[time_flag].interval_record.Add(m_frame_time[time_flag].cur_for_record_time);
            }
        }
        /// <summary>
        /// Counts nested starts for the same flag so only the outermost Start/End pair is timed. A
        /// new flag creates its record with the count at 1 and the clock started. For an existing
        /// flag the clock restarts only when the count rises from 0 to 1.
        /// </summary>
        public void StartMarkTime(int time_flag, string mark_name, int data_level = 0)
        {
            if (!fame_static_flag)
                return;

            if (!m_frame_time.ContainsKey(time_flag))
            {
                List<int> visit_lst = new List<int>();
                visit_lst.Add(11000000);
                // is_visit is true only when the flag matches an entry of visit_lst.
                bool is_visit = false;
                for (int i = 0; i < visit_lst.Count; i++)
                {
                    if (visit_lst[i] == time_flag)
                    {
                        is_visit = true;
                        break;
                    }
                }
                TimeMarkInfo mark = new TimeMarkInfo();
                mark.is_visit = is_visit;
                mark.mark_name = mark_name;
                mark.start_time = getMicroseconds();
                mark.start_count = 1;
                mark.interval_record = new List<ulong>();
                mark.in_for_record = false;
                mark.cur_for_record_time = 0;
                mark.frame_record_list = new List<FrameRecord>();
                mark.sil = new List<StatInterval>();
                m_frame_time.Add(time_flag, mark);
            }
            else
            {
                m_frame_time[time_flag].start_count += 1;
                // 开始计时
                if (m_frame_time[time_flag].start_count == 1)
                    m_frame_time[time_flag].start_time = getMicroseconds();
            }
        }

        /// <summary>
        /// Lowers the nesting count and, when it reaches zero, measures from start_time. Starts and
        /// Ends must pair for each flag: an End without a Start drives the count below zero, and
        /// later pairs then never reach 1 and 0 to restart and stop the clock. Intervals over 1000
        /// us are also logged at once when logging is on.
        /// </summary>
        public void EndMarkTime(int time_flag)
        {
            if (!fame_static_flag)
                return;
            if (m_frame_time.ContainsKey(time_flag))
            {
                m_frame_time[time_flag].start_count -= 1;
                if (m_frame_time[time_flag].start_count == 0)
                {
                    // 计时结束
                    ulong interval = getMicroseconds() - m_frame_time[time_flag].start_time;
                    if (print_performance_log && interval > 1000)
                    {
                        string str = string.Format("[CPU_frame]{0,20} {1, 20} {2,10}us", UnityEngine.Time.frameCount, m_frame_time[time_flag].mark_name, interval);
                        QLog.PerformanceLog(str);
                    }

                    // In loop mode the interval adds to the running sum that EndForRecord later
                    // stores; otherwise it is kept as a separate call.
                    if (m_frame_time[time_flag].in_for_record)
                    {
                        m_frame_time[time_flag].cur_for_record_time += interval;
                    }
                    else
                    {
                        // 记录时间點
                        m_frame_time[time_flag].interval_record.Add(interval);
                    }
                }
            }
        }
        //lua 的时间标记统计开始
        public void StartLuaMarkTime(int time_flag, string mark_name)
        {
            // Adds 90000000 to the Lua flag so Lua marks use their own key range; e.g. Lua flag 5
            // becomes key 90000005.
            StartMarkTime(90000000 + time_flag, mark_name, 0);
        }

        //lua 的时间标记统计结束
        public void EndLuaMarkTime(int time_flag)
        {
            EndMarkTime(90000000 + time_flag);
        }

        /// <summary>
        /// Stores a time measured by the caller as one call for an existing mark; unlike
        /// StartMarkTime it ignores fame_static_flag and checks only m_is_work.
        /// </summary>
        public void PushMarkTime(int time_flag, ulong time)
        {
            if (!m_is_work)
                return;
            if (m_frame_time.ContainsKey(time_flag))
            {
                // 记录时间點
                m_frame_time[time_flag].interval_record.Add(time);
            }
        }
        /// <summary>
        /// Returns the live shared map, so changes made by the caller affect the statistics.
        /// </summary>
        [DoNotToLua]
        public Dictionary<int, TimeMarkInfo> GetTimeMarkInfo()
        {
            return m_frame_time;
        }

        /// <summary>
        /// Gets the microseconds.
        /// </summary>
        private ulong getMicroseconds()
        {
            // Seconds since startup, as a float, times one million and cast to whole microseconds.
            return (ulong)(Time.realtimeSinceStartup * 1000 * 1000);

        }

        /// <summary>
        /// Unloads unused assets and runs a garbage collection before the snapshot, so the baseline
        /// holds only objects still in use.
        /// </summary>
        public void BeginObjectLeakChecks()
        {
            if (!m_checking_leaks)
            {
                m_checking_leaks = true;
                m_gameobject_record.Clear();
                m_object_record.Clear();
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                m_gameobject_record = new List<GameObject>(Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[]);
                m_object_record = new List<UnityEngine.Object>(Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object)));
            }

        }

        /// <summary>
        /// Takes a new snapshot and logs GameObjects and objects present now but absent from the
        /// baseline. Except compares by object equality, drops duplicates and is evaluated while
        /// the foreach runs. Only the object baseline is cleared afterward; the GameObject baseline
        /// stays until the next Begin.
        /// </summary>
        public void EndObjectLeakChecks()
        {
            if (m_checking_leaks)
            { 
                m_checking_leaks = false;

                List<GameObject> gol = new List<GameObject>(Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[]);
                List<UnityEngine.Object> ol = new List<UnityEngine.Object>(Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object)));
                var go_delta = (from t in gol
                                select t).Except(m_gameobject_record);
                var go_target = (from t in ol
                                 select t).Except(m_object_record);
                QLog.PerformanceLog("--------------------------------------------- ------------------------------------");
                QLog.PerformanceLog("--------------------------------------------- ------------------------------------");
                QLog.PerformanceLog("--------------------------------------------- ------------------------------------");
                QLog.PerformanceLog("-----------------------------delta GameObject ------------------------------------");
                QLog.PerformanceLog("-----------------------------before count : " + m_gameobject_record.Count);
                QLog.PerformanceLog("-----------------------------after count : " + gol.Count);

                foreach (var item in go_delta)
                {
                    QLog.PerformanceLog("name:" + ((GameObject)item).name);
                }

                QLog.PerformanceLog("--------------------------------------------- ------------------------------------");
                QLog.PerformanceLog("--------------------------------------------- ------------------------------------");
                QLog.PerformanceLog("--------------------------------------------- ------------------------------------");
                QLog.PerformanceLog("-----------------------------delta Object ------------------------------------");
                QLog.PerformanceLog("-----------------------------before count : " + m_object_record.Count);
                QLog.PerformanceLog("-----------------------------after count : " + ol.Count);
                foreach (var item in go_target)
                {
                    QLog.PerformanceLog("name:" + ((UnityEngine.Object)item).name +  
				                    "  type:" + ((UnityEngine.Object)item).GetType().ToString());
                }
                QLog.PerformanceLog("--------------------------------------------- ------------------------------------");
                QLog.PerformanceLog("--------------------------------------------- ------------------------------------");
                QLog.PerformanceLog("--------------------------------------------- ------------------------------------");
                m_object_record.Clear();
            }
        }
    }
}

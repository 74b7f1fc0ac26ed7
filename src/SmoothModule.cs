/*
 * Measures frames per real-time second and, from a fifteen-second history, picks a smoothness
 * level and applies a matching hardware quality tier. OnUpdate must run once per frame, since each
 * call counts one frame. Thresholds come from SetSmoothFpsConfig and should be set before levels
 * are judged.
 */
using UnityEngine;


public class SmoothModule : Singleton<SmoothModule>
{
	/// <summary>
	/// Units per second for getMicroseconds, so every time field here is in microseconds.
	/// </summary>
	const int TIME_ONE_SECOND = 1000000;

	int fps_counter = 0;
	int runtime_fps = 0;
	int last_ave_fps = 0;
	float s_now_time;
	float s_last_time;
	int m_client_smooth_level;

	static int STAT_SECOND = 15;
	/// <summary>
	/// Per-second frame counts, newest at index 0 and oldest at index 14; slots hold 0 until
	/// filled.
	/// </summary>
	int[] m_fps_list = new int[STAT_SECOND];
	/// <summary>
	/// Time of the last level change or scene-change reset; a new level is judged only 15 seconds
	/// after it.
	/// </summary>
	float m_last_change_level_time;

	float s_fps_high_medium_divide;
	float s_fps_medium_low_divide;

	public enum SmoothLevel
	{
		SHigh = 0,
		SMedium = 1,
		SLow = 2,
	};

	public static SmoothModule GetInstance()
	{ 
		return Singleton<SmoothModule>.GetInstance();
	}

	[DoNotToLua]
	public void OnUpdate()
	{
		CaculateSmoothLevel();
	}

	/// <summary>
	/// The methods to calculate CaculateSmootherLevel range from performence of machine.
	/// </summary>
	[DoNotToLua]
	public void CaculateSmoothLevel()
	{
        s_now_time = (float)this.getMicroseconds();
		

		fps_counter++;
		if (s_now_time - s_last_time > TIME_ONE_SECOND)
		{
            
			// During a scene change the second is discarded and the 15-second wait restarts, so
			// loading stalls never count as low frame rate.
			if (TerrainHelper.changingScenetimeDelayFlag)
			{
				fps_counter = 0;
				s_last_time = s_now_time;
				m_last_change_level_time = s_now_time;
				return;
			}

			runtime_fps = fps_counter;
			fps_counter = 0;

			for (int i = (STAT_SECOND - 1); i > 0; --i)
				m_fps_list[i] = m_fps_list[i - 1];
			m_fps_list[0] = runtime_fps;

			if (s_now_time - m_last_change_level_time > (TIME_ONE_SECOND) * STAT_SECOND)
			{
				int min_fps = m_fps_list[0];
				int sum_fps = 0;
				for(int i = 0; i < STAT_SECOND; ++i)
				{
					if (m_fps_list[i] < min_fps)
						min_fps = m_fps_list[i];
					sum_fps += m_fps_list[i];
				}
				// One lowest count is dropped before averaging. For example, fourteen 30s and one
				// 10 give (430 - 10) / 14 = 30.
				int ave_fps = (int)((sum_fps - min_fps) / (STAT_SECOND - 1));

				// The first full window's average is the first reference.
				if (last_ave_fps == 0 && m_fps_list[STAT_SECOND - 1] > 0)
					last_ave_fps = ave_fps;

				// Only a drop of more than 3 from the reference acts; a rise leaves both the level
				// and the reference unchanged.
				if ((last_ave_fps - ave_fps) > 3)
				{
					int quality_level = 0;

					if (ave_fps > s_fps_high_medium_divide)
					{
						quality_level = 0;
					}
					else if(ave_fps > s_fps_medium_low_divide)
					{
						quality_level = 1;
					}
					else
					{
						quality_level = 2;
					}

					if (quality_level != m_client_smooth_level)
					{
						QLog.Log("---------SmoothLevel->ave_fps : {0} ----------", ave_fps.ToString());
						m_client_smooth_level = quality_level;
						m_last_change_level_time = s_now_time;
						SetPlayerQualityLevel(quality_level);
					}

					last_ave_fps = ave_fps;
				}
			}

			s_last_time = s_now_time;
		}
	}

	public void SetSmoothFpsConfig(int h_m_divide, int m_l_divide)
	{
		s_fps_high_medium_divide = (float)h_m_divide;
		s_fps_medium_low_divide = (float)m_l_divide;
	}

	public int GetSmoothLevel()
	{
		return m_client_smooth_level;
	}

	void SetPlayerQualityLevel(int level)
	{
		// A High-first device moves between High and Medium, a Medium-first device between Medium
		// and Low; other combinations change nothing.
		if(HardWareQuality.GetFirstQualityLevel() == HardWareQuality.QualityLevelType.High)
		{
			if(level == (int)SmoothModule.SmoothLevel.SHigh)
			{
				HardWareQuality.SetPlayerQualityLevel((int)HardWareQuality.QualityLevelType.High);
			}
				
			if(level == (int)SmoothModule.SmoothLevel.SMedium)
			{
				HardWareQuality.SetPlayerQualityLevel((int)HardWareQuality.QualityLevelType.Medium);
			}
		}

		if(HardWareQuality.GetFirstQualityLevel() == HardWareQuality.QualityLevelType.Medium)
		{
			if(level == (int)SmoothModule.SmoothLevel.SMedium)
			{
				HardWareQuality.SetPlayerQualityLevel((int)HardWareQuality.QualityLevelType.Medium);
			}

			if(level == (int)SmoothModule.SmoothLevel.SLow)
			{
				HardWareQuality.SetPlayerQualityLevel((int)HardWareQuality.QualityLevelType.Low);
			}
		}
	}

	private ulong getMicroseconds()
	{
		// Unlike scaled game time, realtimeSinceStartup ignores Time.timeScale.
		return (ulong)(Time.realtimeSinceStartup * TIME_ONE_SECOND);
	}
}

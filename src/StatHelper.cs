/*
 * A singleton Unity component that gathers runtime statistics and diagnostics and draws them with
 * the immediate-mode GUI. Update counts frames and, every half second while the stats GUI is
 * enabled, turns the count into an FPS value, samples particle-system and memory counts, and
 * refreshes vertex and triangle stats. OnGUI only reads those cached fields to draw labels. Errors
 * reported through AlertWindow are queued for an on-screen alert and, when uploading is enabled,
 * hashed with MD5 and posted once per distinct hash. Named timers record elapsed milliseconds for
 * the detail overlay, and the remaining flags are toggled and read from outside.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using StatManager;
using System.Security.Cryptography;
using System.Text;


public class StatHelper : MonoBehaviour
{
    // singleton instance
    private static StatHelper mInst;

    // show stats gui or not
    public bool m_enable_gui;
    public bool m_enable_gui_detail;

    // stat performance
    public bool m_display_stats_performance;

    /// <summary>
    /// These two default to true, so setting m_enable_gui alone is enough to show the FPS, memory
    /// and PS labels.
    /// </summary>
    private bool m_display_stats_fps_only = true;
    private bool m_display_stats_mem_only = true;
    /// <summary>
    /// When true, Update logs each half-second window whose average frame time exceeds 30 ms.
    /// </summary>
    private bool m_print_stats_spf = true;

    public bool enableFpsPanel;

    /// <summary>
    /// Time of the last memory sample; it starts at 0, so the first measured window after five
    /// seconds of realtime takes a sample.
    /// </summary>
    private float m_last_time;
    private float m_current_time;

    private bool m_open_log_debug;
    private bool m_open_log_effect_debug;
    private bool m_open_log_model_debug;

    /// <summary>
    /// Reference layout of 480 by 854; Awake divides the real screen size by these, so a
    /// 1080-pixel-wide screen gives a width scale of 2.25 for the alert window.
    /// </summary>
    private float m_fScreenWidth = 480f;
    private float m_fScreenHeight = 854f;
    private float m_fScaleWidth;
    private float m_fScaleHeight;

    private bool m_hide_all_effect = false;
    private bool m_hide_mainrole_effect = false;
    private bool m_hide_otherrole_effect = false;
    private bool m_hide_scene_effect = false;

    /// <summary>
    /// count_Fps counts frames while start_count is true; when it equals count_frame, Update logs
    /// the Lua interaction counter and resets both counters to 0.
    /// </summary>
    public float count_Fps = 0;
    public float count_frame = 1;
    public bool start_count = false;
    // FPS
    private float f_Fps;
    /// <summary>
    /// Length in seconds of the window over which frames are averaged into f_Fps.
    /// </summary>
    private float f_UpdateInterval=0.5f;
    private float f_LastInterval;
    private int i_Frames;

    // mem
    private int m_used_memory;

    //lua error
    private List<string> mErrorList = new List<string>();
    /// <summary>
    /// Static, so the error queue and PS count can be set or read without going through the
    /// instance.
    /// </summary>
    public static bool mErrorPrint = false;
    public static int mPSCnt = 0;

    //upload error
    private Dictionary<string, int> g_error_md5_record = new Dictionary<string, int>();

    //timer
    private Dictionary<string, float> m_item_list = new Dictionary<string, float>();
    /// <summary>
    /// m_item_list holds start times from BeginTimer; this one holds the last measured duration in
    /// milliseconds per name, which OnGUITimer draws.
    /// </summary>
    private Dictionary<string, float> m_show_item_list = new Dictionary<string, float>();

    /// <summary>
    /// Gates every upload in AlertWindow, independently of whether the error is queued for display.
    /// </summary>
    public static bool m_upload_lua_error;

    /// <summary>
    /// Set through the two setters below and not read anywhere in this class.
    /// </summary>
    public bool mLuaMgrUpdate = true;
    public bool mXClientUpdate = true;
    void Awake()
    {
        // Computed once, so a later resolution change does not rescale the alert window.
        m_fScaleWidth = Screen.width * 1f / m_fScreenWidth;
        m_fScaleHeight = Screen.height * 1f / m_fScreenHeight;
    }
	
    public void setLuaMgrUpdate(bool isUpdate)
    {
        mLuaMgrUpdate = isUpdate;
    }
	
    public void setXClientUpdate(bool isUpdate)
    {
        mXClientUpdate = isUpdate;
    }
    /// <summary>
    /// Lazily creates a GameObject that survives scene loads and attaches the component; later
    /// calls return the same instance, and Instance simply delegates here.
    /// </summary>
    public static StatHelper CreateInstance()
    {
        if (mInst == null)
        {
            GameObject go = new GameObject("StatHelper");
            DontDestroyOnLoad(go);
            mInst = go.AddComponent<StatHelper>();
        }
        return mInst;
    }

    public static StatHelper Instance()
    {
        return CreateInstance();
    }
    

    public float GetNowFPS()
    {
        return f_Fps;
    }

    public bool GetEnableGUI()
    {
        return m_enable_gui;
    }

    public bool GetEnableGUIDetail()
    {
        return m_enable_gui_detail;
    }

    public void SetEnableGUI(bool enable)
    {
        m_enable_gui = enable;
    }

    public void SetEnableGUIDetail(bool enable)
    {
        m_enable_gui_detail = enable;
    }

    public void SetEnableDisplayPerformance(bool enable)
    {
        m_display_stats_performance = enable;
    }

    public void SetEnableDisplayFpsOnly(bool enable)
    {
        m_display_stats_fps_only = enable;
    }

    public void SetEnableDisplayMemOnly(bool enable)
    {
        m_display_stats_mem_only = enable;
    }

    public void SetEnablePrintStatSpf(bool enable)
    {
        m_print_stats_spf = enable;
    }
    public void SetHideAllEffect(bool hide)
    {
        m_hide_all_effect = hide;
    }
    public bool GetHideAllEffect()
    {
        return m_hide_all_effect;
    }
    public void SetHideMainRoleEffect(bool hide)
    {
        m_hide_mainrole_effect = hide;
    }
    public bool GetHideMainRoleEffect()
    {
        return m_hide_mainrole_effect;
    }
    public void SetHideOtherRoleEffect(bool hide)
    {
        m_hide_otherrole_effect = hide;
    }
    public bool GetHideOtherRoleEffect()
    {
        return m_hide_otherrole_effect;
    }
    public void SetHideSceneEffect(bool hide)
    {
        m_hide_scene_effect = hide;
    }
    public bool GetHideSceneEffect()
    {
        return m_hide_scene_effect;
    }

    public void SetOpenLogDebug(bool enable)
    {
        QLog.Log("set log debug : {0}", enable);
        m_open_log_debug = enable;
    }

    public bool GetOpenLogDebug()
    {
        return m_open_log_debug;
    }

    public void SetOpenLogModelDebug(bool enable)
    {
        QLog.Log("set model log debug : {0}", enable);
        m_open_log_model_debug = enable;
    }

    public bool GetOpenLogModelDebug()
    {
        return m_open_log_model_debug;
    }

    public void SetOpenLogEffectDebug(bool enable)
    {
        QLog.Log("set effect log debug : {0}", enable);
        m_open_log_effect_debug = enable;
    }

    public bool GetOpenLogEffectDebug()
    {
        return m_open_log_effect_debug;
    }

    public bool getEnableFpsPanel()
    {
        return enableFpsPanel;
    }

    /// <summary>
    /// Keeps the flag and the StaticPanel in step: enabling creates the panel, disabling destroys
    /// it.
    /// </summary>
    public void setEnableFpsPanel(bool enable)
    {
        enableFpsPanel = enable;
        if (enable)
        {
            StaticPanel.CreateInstance();
        }
        else
        {
            StaticPanel.Destroy();
        }
    }

    void Start()
    {
        // Seeds the averaging window so the first FPS value covers the frames since Start.
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
    }

	//draw fpsGUI
    void OnGUI()
    {
        // alert
        if (mErrorList.Count > 0)
        {
            // Only the first queued error is drawn; the window stays up until DoAlertWindow
            // empties the list.
            GUI.Window(0, new Rect(Screen.width / 2 - 100 * m_fScaleWidth, Screen.height / 2 - 75 * m_fScaleHeight, 300 * m_fScaleWidth, 528 * m_fScaleHeight), DoAlertWindow, "error");
        }

        if (GetEnableGUI())
        {
            if (m_display_stats_fps_only)
            {
                int genTop = 320;
                GUI.Label(new Rect(0, genTop, 200, 200), "FPS:" + f_Fps.ToString("f2"));
            }

            if (m_display_stats_mem_only)
            {

                int genTop = 320;
                GUI.Label(new Rect(0, genTop + 15, 200, 200), "Mem:" + m_used_memory.ToString("d"));
                GUI.Label(new Rect(0, genTop + 30, 200, 200), "PS:" + mPSCnt.ToString("d"));
            }

            if (m_display_stats_performance)
            {
                int genTop = 270;

                GUI.Label(new Rect(0, genTop, 200, 200), "FPS:" + f_Fps.ToString("f2"));
                GUI.Label(new Rect(0, genTop + 15, 200, 200), "Mem:" + m_used_memory.ToString("d"));
                
                // These statistics are queried on every OnGUI pass, which Unity may run several
                // times per frame.
                GUI.Label(new Rect(0, genTop + 30, 200, 200), "gameObject " + PerformanceModule.Instance.StatSceneGameObjects());
                GUI.Label(new Rect(0, genTop + 45, 200, 200), "Texture mem: " + PerformanceModule.Instance.StatTextureMem().ToString("f2"));
                GUI.Label(new Rect(0, genTop + 60, 200, 200), "Mesh mem: " + PerformanceModule.Instance.StatMeshMem().ToString("f2"));
                GUI.Label(new Rect(0, genTop + 75, 200, 200), "Animation mem: " + PerformanceModule.Instance.StatAnimationClipsMem().ToString("f2"));
                // Triangle and vertex counts are cached fields, refreshed in Update only while
                // m_display_stats_performance is set.
                GUI.Label(new Rect(0, genTop + 90, 200, 200), "meshTriangles: " + PerformanceModule.Instance.m_meshTriangles);
                GUI.Label(new Rect(0, genTop + 105, 200, 200), "skinnedMeshTriangles: " + PerformanceModule.Instance.m_skinnedMeshTriangles);
                GUI.Label(new Rect(0, genTop + 120, 200, 200), "vertices: " + PerformanceModule.Instance.m_vertices);
                GUI.Label(new Rect(0, genTop + 135, 200, 200), "meshCount: " + PerformanceModule.Instance.StatMeshCnt());
            }
            
            if (m_enable_gui_detail)
            {
                OnGUITimer();
            }

        }
    }

	//count fps,psCnt
    void Update()
    {
        m_current_time = Time.realtimeSinceStartup;

        i_Frames++;
        // Counts every frame whether or not the stats GUI is on.
        if (start_count)
        {
            count_Fps++;
        }

        if (count_Fps == count_frame && start_count)
        {
            QLog.Log("每" + count_frame + "帧c# lua交互次数：" + LuaScriptMgr.getLuaObjectCount);
            count_Fps = 0;

            LuaScriptMgr.getLuaObjectCount = 0;
        }

        // Returns until half a second has passed, while i_Frames keeps accumulating across the
        // skipped frames.
        if (Time.realtimeSinceStartup < f_LastInterval + f_UpdateInterval)
        {
            return;
        }

        // With the GUI off the window is never reset, so the first FPS after enabling averages the
        // whole disabled period, e.g. 600 frames over 10 s gives 60.
        if (GetEnableGUI())
        {
            // Average over the window, e.g. 30 frames in 0.5 s gives 60 FPS.
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            mPSCnt = PerformanceModule.Instance.StatPSCnt();


            if (m_print_stats_spf)
            {
                // Milliseconds per frame: 25 FPS gives 40 ms and is logged, 40 FPS gives 25 ms and
                // is not.
                float spf = 1000.0f / f_Fps;

                if (spf > 30f)
                {
                    QLog.Log("Now SPF bigger than 30ms ,  the time is " + spf + " ms");
                }
            }

            m_current_time = Time.realtimeSinceStartup;
            // Memory is sampled at most once every five seconds, and only when the memory label is
            // enabled.
            if (m_current_time - m_last_time > 5)
            {
                m_last_time = Time.realtimeSinceStartup;

                if (m_display_stats_mem_only)
                {
                    m_used_memory = CommonProxy.GetUsedMemory();
                }
            }

            // Starts the next averaging window from now.
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;

            //model preformance update
            if (m_display_stats_performance)
            {
                PerformanceModule.Instance.StatVerticesAndTriangles();
            }
        }
    }

	//show all the whole game scene textures
    public void ShowTextureList()
    {
        StatManager.PerformanceModule.Instance.ListTexture();
    }

    public void PrintMemPerformanceLog()
    {
        PerformanceModule.Instance.PrintLog(true);
        Singleton<InputEventManager>.Instance.PrintObjectLog();
    }

    /// <summary>
    /// Queues content for display only when printing is on, the type does not contain "c#", and
    /// fewer than six entries wait, so the queue never exceeds six.
    /// </summary>
    public void AlertWindow(string type, string content, bool isUpload = true)
    {
        if (mErrorPrint && !type.Contains("c#") && mErrorList.Count < 6)
        {
            mErrorList.Add(content);
        }

        if (m_upload_lua_error && isUpload)
        {
            upLoadError(type, content);
        }
    }

    /// <summary>
    /// Hashes the UTF-8 bytes and writes two lowercase hex digits per byte, giving a 32-character
    /// string.
    /// </summary>
    public string StrToMD5(string str)
    {
        Byte[] encodeByte = Encoding.GetEncoding("UTF-8").GetBytes(str);
        MD5 md5 = new MD5CryptoServiceProvider();
        Byte[] reslutByte = md5.ComputeHash(encodeByte);
        string reslutStr = string.Empty;
        for (int i = 0; i < reslutByte.Length; i++)
        {
            reslutStr += reslutByte[i].ToString("x2");
        }
        return reslutStr.ToLower();
    }

    /// <summary>
    /// Content longer than 200 characters is hashed on its first 199 only, so long errors sharing
    /// that prefix count as one; the hash is the deduplication key for this instance's lifetime.
    /// </summary>
    public void upLoadError(string type, string content)
    {
        int index = 0;
        string md5String = content;

        if (content.Length > 200)
        {
            md5String = content.Substring(0, 199);
        }

        string md5 = StrToMD5(md5String);

        if (!g_error_md5_record.ContainsKey(md5))
        {
            index++;
            // The hash is recorded before the request is made, so a failed request or a missing
            // URL still stops that error from being sent again.
            g_error_md5_record.Add(md5, index);

            QLog.Log("start upload {0} error", type);

            WWWForm upload_form = new WWWForm();
            upload_form.AddField("sys_type", CommonProxy.getDeviceModel());
            upload_form.AddField("res_ver", 47558 + "");
            upload_form.AddField("code_type", type);
            upload_form.AddField("error_id", md5);
            if (Protocal.g_read_msg_type != 0)
            {
                QLog.Log("upload error NetId = " + Protocal.g_read_msg_type);
            }
            upload_form.AddField("msg", content);
            // Local time formatted with the current culture.
            upload_form.AddField("cur_time", DateTime.Now.ToLocalTime().ToString());
            upload_form.AddField("code_ver", "0000");
            if (CommonProxy.error_url != null)
            {
                Singleton<HttpAccessor>.GetInstance().StartRequestGetEx(CommonProxy.error_url, AsyncHttpResponse, 15000, 3, upload_form);
            }
            else
            {
                QLog.Log("Have not get the CommonProxy.error_url, can't send wwwform");
            }
        }
    }

    /// <summary>
    /// Completion callback for the upload; it only logs the status and, on anything other than 200
    /// OK, the error.
    /// </summary>
    private void AsyncHttpResponse(HttpRequestResult result)
    {
        QLog.Log("Http Status Code :" + result.Status);
        if (result.Status == HttpStatusCode.OK)
        {
            QLog.Log("upload success");
        }
        else
        {
            QLog.Log("upload error fail :" + result.Error);
        }
    }

    /// <summary>
    /// Shows the oldest queued error; pressing close removes it so the next OnGUI pass shows the
    /// following one, and the window disappears once the list is empty.
    /// </summary>
    private void DoAlertWindow(int windowID)
    {
        GUI.Label(new Rect(0 * m_fScaleWidth, 20 * m_fScaleHeight, 300 * m_fScaleWidth, 528 * m_fScaleHeight), mErrorList[0]);
        if (GUI.Button(new Rect(226 * m_fScaleWidth, 420 * m_fScaleHeight, 38 * m_fScaleWidth, 35 * m_fScaleHeight), "close"))
        {
            mErrorList.RemoveAt(0);
            return;
        }
    }

    public void OKCancleWindow()
    {

    }

    /// <summary>
    /// Window body whose OK button quits the application.
    /// </summary>
    private void DoOKCancleWindow(int windowid)
    {
        GUI.Label(new Rect(10, 30, 200, 150), "逻辑DLL已更新，确认退出？");

        GUI.backgroundColor = Color.white;
        if (GUI.Button(new Rect(210, 170, 80, 20), "OK"))
        {
            Application.Quit();
        }
    }

    public void GetFXCreateCount()
    {
        QLog.Log("log fx create count info");
        Singleton<FxManager>.GetInstance().PrintCreateParticleCount();
    }

    public void GetModelRootNodeAllInfo()
    {
        QLog.Log("log model root info");
        Singleton<CharacterSpawnManager>.GetInstance().GetModelRootNodeAllInfo();
    }

    public void GetModelTemplatePoolNodeAllInfo()
    {
        QLog.Log("log model template info");
        Singleton<CharacterSpawnManager>.GetInstance().GetModelTemplatePoolNodeAllInfo();
    }

    /// <summary>
    /// Overwrites any earlier start time for the same name.
    /// </summary>
    public void BeginTimer(string name)
    {
        m_item_list[name] = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Returns seconds but stores milliseconds, e.g. a start at 2.0 s and an end at 2.35 s stores
    /// 350 and returns 0.35; an unknown name stores and returns 0, and the start is kept, so a
    /// second call measures from the same start.
    /// </summary>
    public float EndTimer(string name)
    {
        float time = 0f;
        if (m_item_list.ContainsKey(name))
        {
            time = Time.realtimeSinceStartup - m_item_list[name];
        }

        m_show_item_list[name] = time * 1000f;

        string str_log = name + ":" + m_show_item_list[name].ToString("f2") + "ms";
        QLog.Log("[key_stat] " + str_log);

        return time;
    }

    public void BeginSample(string name)
    {
    }

    public void EndSample()
    {
    }

    /// <summary>
    /// Draws one row per timer from y = 115 in 15-pixel steps, in the dictionary's enumeration
    /// order.
    /// </summary>
    private void OnGUITimer()
    {
        int i = 1;
        foreach (string item in m_show_item_list.Keys)
        {
            string str_log = item + ":" + m_show_item_list[item].ToString("f2") + "ms";
            GUI.Label(new Rect(0, 100 + 15 * i, 500, 200), str_log);
            i++;
        }
    }
    /// <summary>
    /// Uses a 12-hour clock, and the brackets in both the format and the pattern wrap the timestamp
    /// twice; LogTimeMS adds four fractional-second digits.
    /// </summary>
    public void LogTime(string str)
    {
        Debug.Log(string.Format("[{0}]: {1}", DateTime.Now.ToString("[yyyy/MM/dd/ hh:mm:ss]"), str));
    }

    public void LogTimeMS(string str)
    {
        Debug.Log(string.Format("[{0}]: {1}", DateTime.Now.ToString("[yyyy/MM/dd/ hh:mm:ss:ffff]"), str));
    }
}

/*
 * Holds client-wide settings as static state and loads them from Lua config scripts. ReadAllConfig
 * runs the engine config script, reads debug and engine switches out of ConfigTable, then runs the
 * platform script and copies PlatformTable.common into static fields. The panel setting script
 * runs last when its Lua switch is on. Most URL and download properties keep a private copy and
 * mirror each change into CommonProxy, while version and level are stored in ResService. The
 * ReadConfig helpers map dotted keys onto nested ConfigTable entries and catch failures, so a
 * missing or unreadable key leaves the caller's default in place.
 */
using UnityEngine;
using System.Text;
using System;
using LitJson;
using LuaInterface;
using System.Linq;

public class ClientInfo
{

    /// <summary>
    /// Backing fields for the mirrored properties below. Each setter writes both here and to the
    /// matching CommonProxy member, but only when the value differs, so CommonProxy is written once
    /// per real change.
    /// </summary>
    static string _resRoot;
    static string _resRootBak;
    static int _remoteResVersion;
    static string _sdkVersion;
    static string _forceUpdaUrl;
    public static string levelPackUrl;
    public static bool bUpdateZipMode = false;
    public static string upLoad_clientLog_url = string.Empty;
    public static bool upLoad_last_clientLog_flag = true;
    public static bool open_debug_module = true;

    public static string resRoot
    {
        set
        {
            // Compares against the getter, which returns _resRoot, so assigning the same root
            // again skips the CommonProxy write.
            if (resRoot != value)
            {
                _resRoot = value;
                CommonProxy.resRoot = value;
            }
        }
        get
        {
            return _resRoot;
        }
    }
    public static string resRootBak
    {
        set
        {
            if (value != _resRootBak)
            {
                _resRootBak = value;
                CommonProxy.resRootBak= value;
            }
        }
        get
        {
            return _resRootBak;
        }
    }

    public static int remoteResVersion
    {
        set
        {
            if (value != _remoteResVersion)
            {
                _remoteResVersion = value;
                CommonProxy.remoteResVersion = value;
            }
        }
        get
        {
            return _remoteResVersion;
        }
    }
    public static string sdkVersion
    {
        set
        {
            if (value != _sdkVersion)
            {
                _sdkVersion = value;
                CommonProxy.sdkVersion = value;
            }
        }
        get
        {
            return _sdkVersion;
        }
    }
    public static string forceUpdateUrl
    {
        set
        {
            if (value != _forceUpdaUrl)
            {
                _forceUpdaUrl = value;
                CommonProxy.forceUpdateUrl = value;
            }
        }
        get
        {
            return _forceUpdaUrl;
        }
    }

    static string _error_url;
    public static string error_url
    {
        set
        {
            if (value != _error_url)
            {
                _error_url = value;
                CommonProxy.error_url = value;
            }
        }
        get
        {
            return _error_url;
        }
    }


    //敏捷资源包特殊逻辑
    static bool _bSceneResDownload;
    static bool _bPlayResDownload;
    /// <summary>
    /// Set by ReadPlatformConfig from skip_update, true only when that value converts to 1.
    /// </summary>
    public static bool bSkipUpdate = false;//跳过前置更新

    static bool _bOpenUrlRewrite;
    public static bool bSceneResDownload
    {
        set
        {
            if (value != _bSceneResDownload)
            {
                _bSceneResDownload = value;
                CommonProxy.bSceneResDownload = value;
            }
                
        }
        get
        {
            return _bSceneResDownload;
        }
    }

    public static bool bPlayResDownload
    {
        set
        {
            if (value != _bPlayResDownload)
            {
                _bPlayResDownload = value;
                CommonProxy.bPlayResDownload = value;
            }
        }
        get
        {
            return _bPlayResDownload;
        }
    }

    public static bool bOpenUrlRewrite
    {
        set
        {
            if(value != _bOpenUrlRewrite)
            {
                _bOpenUrlRewrite = value;
                CommonProxy.bOpenUrlRewrite = value;
            }
        }
        get
        {
            return _bOpenUrlRewrite;
        }
    }

    //游戏当前版本号
    public static int localResVersion
    {
        set
        {
            // The version has no field here; every read and write goes through ResService, and
            // nothing is mirrored to CommonProxy.
            ResService.Instance.SetGlobalVersion(value);
        }
        get
        {
            return ResService.Instance.GetGlobalVersion();
        }
    }

    //资源包等级
    public static int ResLevel
    {
        set
        {
            ResService.Instance.SetLocalLevel(value);
        }
        get
        {
            return ResService.Instance.GetLocalLevel();
        }
    }

    //是否是大资源包
    public static bool IsFullPackage
    {
        set
        {
            if (value)
            {
                // 40 is the only level the getter treats as full; any other stored level reads as
                // not full.
                ResLevel = 40; //大资源包 （100%），代表所有资源拿全了
            }
            else {
                ResLevel = 0;//敏捷  (0%) ，代表只有最基础的资源 
            }
            // Reads back through the getter, so CommonProxy receives ResLevel == 40 as ResService
            // now reports it, not the raw argument.
            CommonProxy.IsFullPackage = IsFullPackage;

        }
        get {
            return ResLevel == 40;
        }
    }
    
    //发送请求的资源等级
    public static int LevelForRequest {
       
       get
       {
           // Example: for a full package this sends ResLevel (40). Otherwise it is 0 only when
           // both scene and play on-demand downloads are on; scene on and play off gives 40.
           if (IsFullPackage)
           {
               return ResLevel;//大资源包 请求的是 当前资源等级
           }
           else {
               if (bSceneResDownload && bPlayResDownload)
               {
                   return 0;//均已开启按需下载，请求资源为 0% 基础
               }
               else {
                   return 40;//敏捷资源包没开启按需下载，继续传100%
               }
           }
       }
    }
    //发送请求的资源版本号
    public static int VersionForRequest
    {

        get
        {
            // A package that is not full always requests version 0, so the locally stored version
            // is only sent when IsFullPackage is true.
            if (IsFullPackage)
            {
                return localResVersion;//大资源包 请求的是 当前版本号
            }

            return 0;

        }
    }


    public static void ReadAllConfig()
    {
        // Order matters here. ConfigTable is cleared and refilled by the engine script before
        // ReadDebugConfig looks keys up in it. PlatformTable is cleared again after
        // ReadDebugConfig, which may itself have reloaded it, so the final platform read uses the
        // BResReadOutSide value just configured.
        LuaScriptMgr.Instance.ClearTable("ConfigTable");
        ReadEngineConfig();
        ReadDebugConfig();
        LuaScriptMgr.Instance.ClearTable("PlatformTable");

        ReadPlatformConfig();
        // readSettingByLua is set inside ReadDebugConfig from
        // EngineModule.panel_setting_read_type, so this check sees the freshly loaded value.
        if (UIResourceManager.readSettingByLua)
        {   //开关通过lua，而非json
            ReadPanelSetting();//不然读不到立即设置的 平台sdk等
        }
    }
    public static void ReadPanelSetting()
    {
        //页面设置文件
        string settingFile = "misc/" + ClientInfo.GetOsType() + "/panel_setting.lua";
        try
        {
            // This first tries the readable copy through FileHelperEx. On any exception it runs
            // the copy in StreamingAssets instead.
            byte[] sourceBytes = Encoding.UTF8.GetBytes(FileHelperEx.Instance.ReadAllText(settingFile));
            LuaScriptMgr.GetInstance().DoFile(ref sourceBytes, ref settingFile);
        }
        catch (Exception e)
        {
            QLog.Log("Load panel_setting error, try to reload engineconfig from asset : {0}", e.Message);
            try
            {
                byte[] sourceBytes = FileHelperEx.Instance.ReadAllBytesInStreamingAsset(settingFile);
                LuaScriptMgr.GetInstance().DoFile(ref sourceBytes, ref settingFile);
            }
            catch (Exception e2)
            {
                // A second failure is only logged; nothing is thrown to the caller, and
                // ReadAllConfig continues.
                QLog.Log("Load panel_setting error, stop the game : {0}", e2.Message);
            }
        }
    }

    public static void ReadEngineConfig()
    {
        // 先更新配置
        string engineconfig = "scriptspak/engineconfig.lua";
        // The debug script is chosen in debug builds, in the editor, or when DitchName equals
        // either listed value. Within ReadAllConfig this runs before ReadPlatformConfig, so
        // DitchName still holds whatever an earlier platform read left, or null if there was none.
        if (Debug.isDebugBuild || Application.isEditor
            || DitchName == "88"
            || DitchName == "longy")
        {
            engineconfig = "scriptspak/engineconfig_debug.lua";
        }
        QLog.Log("Load Engine Config {0}", engineconfig);
        try
        {
            byte[] sourceBytes = Encoding.UTF8.GetBytes(FileHelperEx.Instance.ReadAllText(engineconfig));
            LuaScriptMgr.GetInstance().DoFile(ref sourceBytes, ref engineconfig);
        }
        catch (Exception e)
        {
            QLog.Log("Load engineconfig error, try to reload engineconfig from asset : {0}", e.Message);
            try
            {
                byte[] sourceBytes = FileHelperEx.Instance.ReadAllBytesInStreamingAsset(engineconfig);
                LuaScriptMgr.GetInstance().DoFile(ref sourceBytes, ref engineconfig);
            }
            catch (Exception e2)
            {
                QLog.Log("Load engineconfig error, stop the game : {0}", e2.Message);
            }
        }
    }

    public static int LoginMode;
    public static string DitchName;
    public static string ConfigUrl;
    public static string ConfigUrl2;
    public static string ConfigUrl3;
    public static string StaticUrl;
    public static string LocalSDKVersion;
    public static bool bIsAppstore;
    public static bool bNoLoadingLogo = false; //默认打开，为了兼容旧平台
    public static bool IsOpenDllUpdate;
    public static bool IsUpdateAfterLogin;	//资源升级是否要在三方登录之后
    public static ForceUpdateOption UpdateOption;
    public static void ReadPlatformConfig()
    {
        try
        {
            string file = "platform/platform.lua";
            byte[] bytes;
            // BResReadOutSide picks between the external file and the StreamingAssets copy.
            // ReadDebugConfig sets this flag, which is why it rereads the platform file after
            // changing it.
            if (ResService.Instance.BResReadOutSide)
            {
                bytes = FileHelperEx.Instance.ReadAllBytes(file);
            }
            else {
                bytes = FileHelperEx.Instance.ReadAllBytesInStreamingAsset(file);
            }
           
            LuaScriptMgr.GetInstance().DoFile(ref bytes, ref file);
            LuaTable config = LuaScriptMgr.Instance.GetLuaTable("PlatformTable.common");
            // Convert.ToInt32 returns 0 for a null object, so a numeric key absent from the table
            // reads as 0 and the flags derived from it become false.
            LoginMode = Convert.ToInt32(config["login_mode"]);
            DitchName = (string)config["ditch_name"];
            ConfigUrl = (string)config["config_url"];
            ConfigUrl2 = (string)config["config_url2"];
            ConfigUrl3 = (string)config["config_url3"];
            LocalSDKVersion = (string)config["sdk_version"];
            bSkipUpdate = 1 == Convert.ToInt32(config["skip_update"]);
            // closeBitmap is reset to false when the key is absent, so a reload cannot carry over
            // an earlier true.
            if (config["no_useBitmap_flag"] != null)
                UIHelper.closeBitmap = 1 == Convert.ToInt32(config["no_useBitmap_flag"]);
            else
                UIHelper.closeBitmap = false;
            bSceneResDownload = Convert.ToInt32(config["scene_res_download"]) == 1;
            bPlayResDownload = Convert.ToInt32(config["play_res_download"]) == 1;
            // A full package overrides both on-demand download flags. The setters then mirror
            // false to CommonProxy if they had just been turned on.
            if (IsFullPackage)
            {
                bSceneResDownload = false;
                bPlayResDownload = false;
            }
            StaticUrl = (string)config["plat_url_device_static"];
            bIsAppstore = 1 == Convert.ToInt32(config["appstore"]);
            bNoLoadingLogo = 1 == Convert.ToInt32(config["no_loading_logo"]);
        }
        catch (Exception e)
        {

            QLog.Log("Load platform error, stop the game : {0}", e.Message);
        }
    }

    public static void ReadDebugConfig()
    {

        QLog.Log("ClientInfo Reload Debug Config");
     
        // The same key feeds both HTTP thread counts. Because ReadConfigNumber ignores 0, each
        // keeps its prior value when the key is missing or 0.
        ReadConfigNumber("EngineModule.http_thread", ref WWWDownloader2.threadNum);
        ReadConfigNumber("EngineModule.http_thread", ref HttpAccessor.threadNum);
        ReadConfigNumber("EngineModule.max_download_thread", ref ResService.Instance.m_download_thread_num);

        ReadConfigBool("PrintModule.error_printer", ref StatHelper.mErrorPrint);
        //使用新日志
        QLog.m_out_to_console = false;
        ReadConfigBool("PrintModule.out_to_console", ref QLog.m_out_to_console);
        StatHelper.m_upload_lua_error = false;
        ReadConfigBool("upload_lua_error", ref StatHelper.m_upload_lua_error);
        xClientProxy.m_upload_csharp_error = false;
        ReadConfigBool("upload_csharp_error", ref xClientProxy.m_upload_csharp_error);
        //串听,默认不串听
        QLog.m_out_to_log_server = false;
        ReadConfigBool("out_log_to_server", ref QLog.m_out_to_log_server);
        ReadConfigBool("open_qdcrash", ref PlatformMsgHandler.is_open_qdcrash);
        PlatformMsgHandler.is_pop_window = true;//默认弹
        ReadConfigBool("pop_window", ref PlatformMsgHandler.is_pop_window);
      
        QLog.m_log_by_stream_write = false;
        ReadConfigBool("log_by_stream_write", ref QLog.m_log_by_stream_write);

        QLog.m_log_by_agent = false;
        ReadConfigBool("log_by_agent_write", ref QLog.m_log_by_agent);


        //控制资源技术优先读取外部还是streamingassets
        ResService.Instance.BResReadOutSide = false;
        // Uses the returning overload, which yields false on any failure, so a missing key means
        // reading from StreamingAssets first.
        ResService.Instance.BResReadOutSide = ReadConfigBool("read_out_res_first");
        QLog.Log("ResService BResReadOutSide: {0}", ResService.Instance.BResReadOutSide);
        if (ResService.Instance.BResReadOutSide)
        {    //重新读平台文件
            LuaScriptMgr.Instance.ClearTable("PlatformTable");
            ReadPlatformConfig();//qdpf_config.lua等
        }
        //控制是否要检查md5
        ResService.GetInstance().BCheckMd5 = true;
        // MD5 checking defaults to on and is turned off only when check_md5 converts to something
        // other than 1.
        ReadConfigBool("check_md5", ref ResService.GetInstance().BCheckMd5);
        //控制资源下载时长
        ResService.GetInstance().ResDownloadTimeoutSecond = 120;
        int delayFixRes = ReadConfigNumber("res_download_timeout_second");
        // A missing key or any value of 0 or less gives 120 seconds. For example, 30 stays 30, and
        // 0 becomes 120.
        ResService.GetInstance().ResDownloadTimeoutSecond = delayFixRes <= 0.1 ? 120 : delayFixRes;
        Protocal.m_is_check_protocol_align = false;
        Protocal.m_is_check_protocol_align = ReadConfigBool("is_check_protocol_align");

        UIHelper.openInterceptChar = false;
        UIHelper.openInterceptChar = ReadConfigBool("open_intercept_char");

        UIHelper.openUIProfiler = false;
        UIHelper.openUIProfiler = ReadConfigBool("open_ui_profiler");
        {
            // Logs the two upload flags after they were read above, so the log shows the effective
            // values.
            QLog.Log("m_upload_csharp_error = {0}, m_upload_lua_error = {1}", xClientProxy.m_upload_csharp_error, StatHelper.m_upload_lua_error);
            if (QLog.m_out_to_log_server)
            {
                string hostname = string.Empty;
                // Hostname starts empty and port at 0. The ReadConfig calls only replace them when
                // the keys read cleanly, and a port of 0 is never written.
                ReadConfigString("log_server_host_name", ref hostname);
                int port = 0;
                ReadConfigNumber("log_server_port", ref port);
                RemoteLog.Instance.Start(hostname, port);
            }

            int num = 0;
            ReadConfigNumber("DisplayModule.display_stats", ref num);
            // Each display switch is an int that enables its feature only when it equals exactly
            // 1.
            StatHelper.CreateInstance().SetEnableGUI(num == 1);

            int dispDetail = 0;
            ReadConfigNumber("DisplayModule.display_stats_detail", ref dispDetail);
            StatHelper.CreateInstance().SetEnableGUIDetail(dispDetail == 1);

            // Cache times are doubles. If a key cannot be read, the current value of the
            // UIResourceManager field stays as it is.
            ReadConfigDouble("EngineModule.atlas_cache", ref UIResourceManager.ResCacheTime);
            ReadConfigDouble("EngineModule.icon_cache", ref UIResourceManager.IconCacheTime);
            ReadConfigNumber("EngineModule.uiresource_force_unload_cnt", ref UIResourceManager.ForceUnloadCnt);
            ReadConfigNumber("EngineModule.atlas_preload_cache_time", ref UIResourceManager.PreloadCachTime);
            

            ReadConfigBool("EngineModule.debug_loading", ref WWWLoader.debugLoading);
            //config也从本地读
            ReadConfigBool("EngineModule.panel_setting_read_type", ref UIResourceManager.readSettingByLua);
            int dispDebugCamera = 0;
            ReadConfigNumber("EngineModule.debug_ui_camera", ref dispDebugCamera);
            Util.SetUICameraDebug(dispDebugCamera == 1);

            ReadConfigDouble("EngineModule.gc_time", ref xClientProxy.mGCDelayTime);
            // Example: with no label_standard_char key the string stays ")_-", so standardChar
            // becomes ')' and standardString becomes ")_-".
            string standard_char = ")_-";
            ReadConfigString("EngineModule.label_standard_char", ref standard_char);
            NGUIText.standardChar = standard_char[0];
            NGUIText.standardString = standard_char;
            float fixedDeltaTime = 0.2f;

            ReadConfigNumber("DisplayModule.display_stats_detail", ref dispDetail);

            int dispPerf = 0;
            ReadConfigNumber("DisplayModule.display_stats_performance", ref dispPerf);
            StatHelper.CreateInstance().SetEnableDisplayPerformance(dispPerf == 1);

            int dispFpsOnly = 0;
            ReadConfigNumber("DisplayModule.display_stats_fps_only", ref dispFpsOnly);
            StatHelper.CreateInstance().SetEnableDisplayFpsOnly(dispFpsOnly == 1);

            int dispMemOnly = 0;
            ReadConfigNumber("DisplayModule.display_stats_mem_only", ref dispMemOnly);
            StatHelper.CreateInstance().SetEnableDisplayMemOnly(dispMemOnly == 1);

            int printSpf = 0;
            ReadConfigNumber("PerformancePrintModule.print_stats_spf", ref printSpf);
            StatHelper.CreateInstance().SetEnablePrintStatSpf(printSpf == 1);

            ReadConfigBool("PerformancePrintModule.print_performance_log", ref StatManager.PerformanceModule.print_performance_log);
            ReadConfigBool("PerformancePrintModule.print_fps_static", ref StatManager.PerformanceModule.fame_static_flag);
            ReadConfigBool("PerformancePrintModule.print_mem_static", ref StatManager.PerformanceModule.mem_static_flag);
            ReadConfigNumber("PerformancePrintModule.time_interval_print", ref StatManager.PerformanceModule.time_interval);

            QLog.m_out_to_file = false;
            ReadConfigBool("PrintModule.out_to_file", ref QLog.m_out_to_file);
            QLog.Log("QLog.m_out_to_file {0}", QLog.m_out_to_file);
            // Only a nonzero configured value replaces the current HttpAccessor stack size.
            ReadConfigNumber("thread_stack_size", ref HttpAccessor.threadStackSize);


            // One key drives both the module switch and UI trace events, so they cannot be
            // configured apart.
            ReadConfigBool("EngineModule.open_debug_module", ref open_debug_module);//热更调试配置开关
            ReadConfigBool("EngineModule.open_debug_module", ref UIHelper.openUITraceEvent);//热更调试配置开关

            // fixedDeltaTime is never read from config, so each run of this method sets Unity's
            // fixed physics step to 0.2 seconds.
            Time.fixedDeltaTime = fixedDeltaTime;
        }        
    }

    /*
     * 读取本地配置，配置在scriptspak/
     */
    private static string GetTableName(ref string key)
    {
        // Splits at the last dot. For example, "EngineModule.http_thread" gives table
        // "ConfigTable.EngineModule" and key "http_thread". "a.b.c" gives "ConfigTable.a.b" and
        // "c". A key with no dot stays as it is and uses "ConfigTable".
        string tableName = "ConfigTable";
        if (key.Contains("."))
        {
            int index = key.LastIndexOf(".");
            tableName += "." + key.Substring(0, index);
            key = key.Substring(index + 1);
        }

        return tableName;
    }

    /// <summary>
    /// Returns true only when the value converts to 1. Any exception, including a missing table, is
    /// logged and yields false.
    /// </summary>
    public static bool ReadConfigBool(string key)
    {
        bool num = false;
        try
        {
            string tableName = GetTableName(ref key);
            num = (Convert.ToInt32(LuaScriptMgr.Instance.GetLuaTable(tableName)[key]) == 1);
        }
        catch (Exception e)
        {
            QLog.Log("Read Config Error {0}", e);
        }
        return num;

    }

    /// <summary>
    /// Unlike the returning overload, a failure here leaves num unchanged, so callers preset their
    /// default before calling.
    /// </summary>
    public static void ReadConfigBool(string key, ref bool num)
    {
        try
        {
            string tableName = GetTableName(ref key);
            num = ( Convert.ToInt32(LuaScriptMgr.Instance.GetLuaTable(tableName)[key]) == 1);
        }
        catch (Exception e)
        {
            QLog.Log("Read Config Error {0}", e);
        }
    }

    public static void ReadConfigDouble(string key, ref double num)
    {
        try
        {
            string tableName = GetTableName(ref key);
            num = Convert.ToDouble(LuaScriptMgr.Instance.GetLuaTable(tableName)[key]);
        }
        catch (Exception e)
        {
            QLog.Log("Read Config Error {0}", e);
        }
    }

    /// <summary>
    /// A value of 0 can never be distinguished from an absent key; both return 0, and failures are
    /// logged as warnings.
    /// </summary>
    public static int ReadConfigNumber(string key)
    {
        int num = 0;
        try
        {
            string tableName = GetTableName(ref key);
            int real_num = Convert.ToInt32(LuaScriptMgr.Instance.GetLuaTable(tableName)[key]);
            if (real_num != 0)
                num = real_num;
        }
        catch (Exception e)
        {
            QLog.LogWarning("Read Config Error {0}", e);
        }
        return num;
    }

    /// <summary>
    /// num is only overwritten by a nonzero value. A configured 0 therefore cannot turn a setting
    /// off; the caller's existing value remains.
    /// </summary>
    public static void ReadConfigNumber(string key, ref int num)
    {
        try
        {
            string tableName = GetTableName(ref key);
            int real_num = Convert.ToInt32(LuaScriptMgr.Instance.GetLuaTable(tableName)[key]);
            if (real_num != 0)
                num = real_num;
        }
        catch (Exception e)
        {
            QLog.LogWarning("Read Config Error {0}", e);
        }
    }

    /// <summary>
    /// Any stored value is turned into a string with ToString. A null entry throws inside the try,
    /// so str keeps its prior value.
    /// </summary>
    public static void ReadConfigString(string key, ref string str)
    {
        try
        {
            string tableName = GetTableName(ref key);
            str = LuaScriptMgr.Instance.GetLuaTable(tableName)[key].ToString();
        }
        catch (Exception e)
        {
            QLog.Log("Read Config Error {0}", e);
        }
    }
    public static void ReadLoadingModuleString(string key, ref string str)
    {
        // Loading strings come from UILoadPanel's own table, not from ConfigTable.
        UILoadPanel.Instance.ReadLoadingModuleString(key, ref str);
    }

    public static string GetOsType()
    {
        // The returned platform string also builds the panel settings path in ReadPanelSetting.
        return XDevice.Instance.GetPlatForm();
    }

    public static bool CheckClientNeedUpdate()
    {
        // Returns true only for a forced update, after showing the forced alert. The confirm case
        // shows the optional alert but returns false, so the caller continues.
        switch (UpdateOption)
        {
            case ForceUpdateOption.NO_UPDATE:
                QLog.Log("key-path>>>>>>>> app no need to force update");
                return false;
            case ForceUpdateOption.NEED_CONFIRM_UPDATE:
                UILoadPanel.Instance.popUpdateAlertView(false);
                return false;
            case ForceUpdateOption.FORCE_UPDATE:
                QLog.Log("key-path>>>>>>>> app need force update");
                UILoadPanel.Instance.popUpdateAlertView(true);
                return true;
        }
        // Any value not listed above is treated as needing no update.
        return false;
    }

    /// <summary>
    /// 跳过检查网络可达性
    /// </summary>
    /// <returns></returns>
    public static bool SkipCheckInternetReachability()
    {
        // App Store builds, as flagged by the platform config, skip the reachability check.
        return bIsAppstore;
    }

    /// <summary>
    /// These setters go through the properties, so CommonProxy mirroring and the ResLevel change of
    /// IsFullPackage both still happen.
    /// </summary>
    public static void SetIsFullPackage(bool flag) {
        IsFullPackage = flag;
    }
    public static void SetbSceneResDownload(bool flag)
    {
        bSceneResDownload = flag;
    }
    public static void SetbPlayResDownload(bool flag)
    {
        bPlayResDownload = flag;
    }
}

/*
 * MonoBehaviour that boots the client and then drives its per-frame managers. Awake sets up paths,
 * CommonProxy delegates, UI and settings; Update then waits, calling FirstInit on frame 2 and Init
 * on frame 3 before setting mBInit, after which each frame ticks the Lua manager and the engine
 * singletons, gated by StatHelper flags. FixedUpdate and LateUpdate do nothing until mBInit is
 * true. Static fields track when to unload unused assets and run GC: the check fires after
 * mGCDelayTime seconds or once the queued weight reaches the threshold. Reload is a coroutine that
 * reloads config, Lua and resources, then starts Lua or reports a reconnect.
 */
using NetInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using StatManager;

public class xClientProxy : MonoBehaviour
{
    /// <summary>
    /// Runs before the first Update. Clears the platform string on three classes, stores this
    /// component as the static instance, publishes CommonProxy delegates and reads settings;
    /// anything needing the Lua state waits for FirstInit and Init.
    /// </summary>
    private void Awake()
    {
        string str = string.Empty;
        ResCommon.m_platform_ = str;
        CommonProxy.m_platform_ = str;
        XDevice.m_platform_ = str;
        // StartCoroutineFunc and every static coroutine helper run on this instance, so calling
        // them before Awake throws a null reference.
        instance = this;
        IsReConnect = false;
        Util.Initpath();
        Util.SetNoBackupFlag();
        SetDelegate();
        HardWareQuality.Init();
        UIResourceManager.CreateInstance();
        GameUIManager.CreateInstance();
        ShaderManager.GetInstance().Init();
        Setting();
        UILoadPanel.Instance.OpenView();
        if (Debug.isDebugBuild)
        {
            QLog.Log("Awake log : dll is debug model.......");
        }
    }

    /// <summary>
    /// Called once from Update on frame 2. Opens logging, initialises the Lua collector, keeps this
    /// object alive across scene loads, and builds the 3D UI only when the ConfigTable entry
    /// TestModule.show_uiroot3d converts to 1.
    /// </summary>
    private void FirstInit()
    {
        QLog.OpenLog(5);
        QLog.Log("[keypath] CS Engine Version: {0}", Version.ENGINE_VERSION);
        Singleton<LuaCollector>.GetInstance().Init();
        DontDestroyOnLoad(base.gameObject);
        UILoadPanel.Instance.Init();
        // Any value that converts to something other than 1 leaves the 3D UI uncreated.
        if (Convert.ToInt32(Singleton<LuaScriptMgr>.Instance.GetLuaTable("ConfigTable")["TestModule.show_uiroot3d"]) == 1)
        {
            GameUIManager.instance.Create3DUI();
        }
        QLog.Log("[keypath] xClientProxy_FirstInit_end");
    }

    /// <summary>
    /// Called once from Update on frame 3, after FirstInit. Optionally hooks the C# log callback,
    /// binds C# types into the Lua state, starts the resource, HTTP, update and texture decoding
    /// services, and starts the unload timer.
    /// </summary>
    private void Init()
    {
        QLog.Log("[keypath] xClientProxy_Init_begin");
        HardWareQuality.PrintDeviceInfo();
        PlatformMsgHandler.Init();
        GetCmdLine();
        // HandleLog receives messages only if this static flag is already true here; OnDisable
        // later unregisters it.
        if (m_upload_csharp_error)
        {
            QLog.Log("Init upload C# error");
            Application.RegisterLogCallback(new Application.LogCallback(HandleLog));
        }
        Singleton<LuaLoader>.Instance.Init();
        // LoadMainLua runs main.lua only once LuaBinder.register_over is true, so this binding
        // gates script loading.
        LuaBinder.Bind(Singleton<LuaScriptMgr>.Instance.lua);
        Singleton<ResService>.CreateInstance();
        Singleton<HttpAccessor>.Instance.Start();
        Singleton<UpdateControllerEx>.Instance.Init();
        Singleton<TexDecoder>.GetInstance().Start();
        Singleton<UpdateControllerEx>.Instance.ToShowPanel();
        ShaderManager.GetInstance().FindAll("shaderEX", null);
        QKeyboard.SetUIScreenSize();
        // Seeds the timer so the first time-based unload check comes mGCDelayTime seconds (60 by
        // default) after Init.
        mLastGcTime = Time.realtimeSinceStartup;
        QLog.Log("[keypath] xClientProxy_Init_end");
    }

    /// <summary>
    /// Unregisters HandleLog whenever this component is disabled or destroyed.
    /// </summary>
    private void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    /// <summary>
    /// The frame counter gates startup: frame 1 returns, frame 2 runs FirstInit and returns, frame
    /// 3 runs Init and falls through to the normal tick. After that, LuaLoader frame registration
    /// and the unload check run every frame, while Lua and manager updates depend on StatHelper
    /// flags.
    /// </summary>
    void Update()
    {
        if (!mBInit)
        {
            this.mFrameCount++;
            if (mFrameCount < 2)
            {
                return;
            }
            if (mFrameCount == 2)
            {
                FirstInit();
            }
            if (mFrameCount < 3)
            {
                return;
            }
            Init();
            mBInit = true;
        }
        Singleton<LuaLoader>.Instance.FrameRegister();
        // One deltaTime is read per frame and passed to each manager that takes it, so all of them
        // see the same value.
        float deltaTime = Time.deltaTime;
        // The Lua update and the C# manager block below are switched separately; either can be
        // skipped for a frame alone.
        if (StatHelper.Instance().mLuaMgrUpdate)
        {
            Singleton<LuaScriptMgr>.GetInstance().Update();
        }
        if (StatHelper.Instance().mXClientUpdate)
        {
            Singleton<UpdateControllerEx>.Instance.Update(deltaTime);
            Singleton<SpawnDataManager>.GetInstance().OnUpdate();
            Singleton<ModelDataManager>.GetInstance().OnUpdate();
            Singleton<FxManager>.GetInstance().OnUpdate(deltaTime);
            Singleton<InputEventManager>.GetInstance().OnUpdate(deltaTime);
            Singleton<Aoi>.GetInstance().OnUpdate();
            Singleton<HttpAccessor>.Instance.OnUpdate();
            Singleton<DownloadManager>.Instance.Update();
            Singleton<ResService>.Instance.Update(deltaTime);
            Singleton<ZipLoader>.Instance.Update();
            Singleton<TexDecoder>.GetInstance().OnUpdate();
            Singleton<soundManager>.GetInstance().OnUpdate();
            Singleton<SmoothModule>.GetInstance().OnUpdate();
        }
        // Runs whatever the StatHelper flags say, so timed unloading goes on even when manager
        // updates are off.
        CheckUnloadUnusedAssets();
    }

    /// <summary>
    /// Skips Lua fixed updates until Init has finished in Update.
    /// </summary>
    private void FixedUpdate()
    {
        if (!mBInit)
            return;
        Singleton<LuaScriptMgr>.GetInstance().FixedUpdate();
    }

    /// <summary>
    /// After initialisation, runs ModelDataManager's late update every frame and logs how long the
    /// very first call took.
    /// </summary>
    private void LateUpdate()
    {
        if (!mBInit)
            return;
        var now = Time.realtimeSinceStartup;
        Singleton<ModelDataManager>.GetInstance().OnLateUpdate();
        if (first)
        {
            first = false;
            QLog.Log("ModelDataManager.first update {0}", Time.realtimeSinceStartup - now);
        }
    }

    /// <summary>
    /// Shared shutdown path for OnApplicationQuit and OnCancleGameStart; param is never read. Calls
    /// the Lua Stop function first, then shuts down the HTTP, texture decoder and resource
    /// services.
    /// </summary>
    private void OnQuitGame(string param)
    {
        QLog.Log("[keypath] xClientProxy_OnQuitGame_begin");
        Singleton<LuaScriptMgr>.GetInstance().CallLuaFunction("Stop", new object[0]);
        Singleton<HttpAccessor>.Instance.OnDestroy();
        Singleton<TexDecoder>.GetInstance().OnDestroy();
        Singleton<ResService>.Instance.OnDestroy();
        QLog.Log("[keypath] xClientProxy_OnQuitGame_end");
    }

    public void OnCancleGameStart()
    {
        OnQuitGame(null);
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Static coroutine that reloads in stages, yielding one frame between steps so the work
    /// spreads over several frames. Config, the Lua pak, Lua globals and registrations, main.lua,
    /// UI, effects and scene models reload in that order; then a fresh start launches Lua once
    /// shaders are ready, while a reconnect runs the reload Lua file and calls ReConnectSuccess.
    /// </summary>
    public static IEnumerator Reload()
    {
        QLog.Log("[keypath] xClientProxy_Reload_begin at Time: {0}", Time.realtimeSinceStartup);
        ClientInfo.ReadAllConfig();
        yield return null;
        // A failed pak reload is only logged; the remaining steps still run.
        if (!Singleton<LuaLoader>.Instance.ReloadPak())
        {
            QLog.Log("[keypath] LuaLoad reload pak error");
        }
        yield return null;
        // These globals are pushed before main.lua is loaded further down.
        Singleton<LuaScriptMgr>.GetInstance().PushGlobalIndexToLua("USE_TOLUA_1", true);
        Singleton<LuaScriptMgr>.GetInstance().PushGlobalIndexToLua("OPEN_LUA_GC", true);
        Singleton<LuaScriptMgr>.GetInstance().PushGlobalIndexToLua("OPEN_DEBUG_MODULE", ClientInfo.open_debug_module);
        Singleton<LuaScriptMgr>.GetInstance().PushGlobalIndexToLua("OPEN_JUDGE_FUNCTION_EXIST", true);
        Singleton<LuaLoader>.Instance.Start();
        Singleton<LuaLoader>.Instance.RegisterAll();
        yield return null;
        // LoadMainLua runs main.lua at most once per process, guarded by mLoadMainLua, so a second
        // Reload skips it.
        LoadMainLua();
        yield return null;
        UIResourceManager.instance.Reload();
        yield return null;
        Singleton<FxManager>.Instance.ReLoad();
        yield return null;
        Singleton<SceneModelLoadManager>.Instance.ReLoad();
        yield return null;
        if (!IsReConnect)
        {
            // After a downloaded update, shaders are searched again and Lua starts from the
            // completion callback; clearing the flag sends a later Reload down the direct path.
            if (Singleton<UpdateControllerEx>.Instance.bHasUpdate)
            {
                ShaderManager.ShaderFindComplete onShaderFind = () =>
                {
                    StartCoroutineFunc(StartLuaAfterShaderComplete());
                }; 
                ShaderManager.GetInstance().FindAll("shaderEX", onShaderFind);
                Singleton<UpdateControllerEx>.Instance.bHasUpdate = false;
            }
            else
            {
                StartCoroutineFunc(StartLuaAfterShaderComplete());
            }
        }
        else
        {
            LuaScriptMgr.Instance.ReloadFile("reload");
            Singleton<LuaScriptMgr>.GetInstance().SetLuaUpdateFun("update");
            LuaScriptMgr.Instance.CallLuaFunction("ReConnectSuccess", new object[0]);
        }
        // Reached when this coroutine ends, which can be before Lua has started, since
        // StartLuaAfterShaderComplete runs as its own coroutine.
        QLog.Log("[keypath] xClientProxy_Reload_end at Time: {0}", Time.realtimeSinceStartup);
    }

    /// <summary>
    /// Polls once per frame until CheckAllShaderLoadComplete returns true, logging each waiting
    /// frame, then calls StartLua.
    /// </summary>
    private static IEnumerator StartLuaAfterShaderComplete()
    {
        while (!ShaderManager.GetInstance().CheckAllShaderLoadComplete())
        {
            QLog.Log("Shader not load complete yet, can't start lua!!!");
            yield return null;
        }
        QLog.Log("[keypath] xClientProxy startLua");
        StartLua();
    }

    private void GetCmdLine()
    {
    }

    /// <summary>
    /// Called every frame after init. The window opens when mGCDelayTime seconds have passed since
    /// mLastGcTime or the weight reaches the threshold, and opening it always resets the timer;
    /// assets are unloaded only if a request is pending. Example: with defaults 60 and 100000,
    /// weight 100000 unloads at once, weight 5 waits for 60 seconds, and a request made just after
    /// an idle reset waits nearly a full interval.
    /// </summary>
    private void CheckUnloadUnusedAssets()
    {
        float time = Time.realtimeSinceStartup;
        float deltaTime = time - mLastGcTime;
        if (deltaTime >= mGCDelayTime || mNeedUnloadUnusedAssetsWeight >= mNeedUnloadUnusedAssetsThreshold)
        {
            mLastGcTime = time;
            if (mNeedUnloadUnusedAssets)
            {
                QLog.LogWarning("KeyPath: xClientProxy update do UnloadUnusedAssets and GC, mNeedUnloadUnusedAssetsWeight = {0}, deltaTime = {1} s", mNeedUnloadUnusedAssetsWeight, deltaTime);
                DoUnloadUnusedAssets();
            }
        }
    }

    /// <summary>
    /// Waits for Unity's asynchronous unload to finish, yields one more frame, then runs a full GC
    /// and clears the pending flag and weight. If GC.Collect throws, the error is logged and the
    /// flag and weight stay set, so a later check retries; the timer resets either way.
    /// </summary>
    private static IEnumerator IUnloadUnusedAssets()
    {
        var op = Resources.UnloadUnusedAssets();
        while (!op.isDone)
        {
            yield return null;
        }
        yield return null;
        try
        {
            System.GC.Collect();
            mNeedUnloadUnusedAssets = false;
            mNeedUnloadUnusedAssetsWeight = 0;
        }
        catch (Exception e)
        {
            QLog.LogError(" GC.Collect() has error : {0}", e);
        }
        mLastGcTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Immediate managed GC without unloading assets; published as CommonProxy.GCCollectFun.
    /// </summary>
    public static void DoGCCollect()
    {
        System.GC.Collect();
        QLog.Log("KeyPath: XclientProxy do gc.collect !");
    }

    /// <summary>
    /// Starts the unload coroutine on the static instance, so Awake must have run first.
    /// </summary>
    public static void DoUnloadUnusedAssets()
    {
        StartCoroutineFunc(IUnloadUnusedAssets());
    }

    /// <summary>
    /// Queues an unload instead of doing it now: marks it pending and adds weight, but drops the
    /// request entirely while a scene is loading. Example: three calls with weight 40000 reach
    /// 120000, past the default 100000, so the next check unloads at once; weight 0 only marks it
    /// pending and waits for the timer.
    /// </summary>
    public static void UnloadUnusedAssets(int weight = 0)
    {
        if (!TerrainHelper.GetInstance().IsLoadingScene())
        {
            mNeedUnloadUnusedAssets = true;
            mNeedUnloadUnusedAssetsWeight += weight;
        }
    }

    /// <summary>
    /// Runs main.lua only after LuaBinder has finished registering and only the first time; an
    /// early call does nothing and leaves mLoadMainLua false, so a later call still loads it.
    /// </summary>
    public static void LoadMainLua()
    {
        if (LuaBinder.register_over && !mLoadMainLua)
        {
            Singleton<LuaScriptMgr>.GetInstance().DoFile("main.lua");
            mLoadMainLua = true;
        }
    }

    /// <summary>
    /// Calls Lua start, makes update the per-frame Lua function, calls OnCreateUiManager, reads
    /// skin quality and registers the network receive callback, in that order.
    /// </summary>
    public static void StartLua()
    {
        Singleton<LuaScriptMgr>.GetInstance().CallLuaFunction("start", new object[0]);
        Singleton<LuaScriptMgr>.GetInstance().SetLuaUpdateFun("update");
        Singleton<LuaScriptMgr>.GetInstance().CallLuaFunction("OnCreateUiManager", new object[0]);
        Singleton<ModelDataManager>.GetInstance().ReadModelDataSkinQuality();
        ProtocalAnalyze.RegisterRecvCallback();
    }

    /// <summary>
    /// Forwards only Error and Exception messages with non-empty text; warnings and plain logs are
    /// dropped. Text mentioning LuaScriptException or LuaLog goes to QLog.LuaLog, everything else
    /// to QLog.LogError.
    /// </summary>
    private void HandleLog(string condition, string stackTrace, LogType type)
    {
        var is_exception = type == LogType.Exception || type == LogType.Error;
        if (string.IsNullOrEmpty(condition))
            return;
        if (is_exception)
        {
            // The buffer is shared static state, so it is cleared before and after use to keep
            // other text out of this message.
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat(" type :{0} \t condition :{1}\n c#  stackTrace :{2} \n", type, condition, stackTrace);
            if (condition.Contains("LuaScriptException") || condition.Contains("LuaLog"))
            {
                QLog.LuaLog(1, CommonConst.StringBuffer.ToString());
            }
            else
            {
                QLog.LogError(CommonConst.StringBuffer.ToString());
            }
            CommonConst.StringBuffer.Length = 0;
        }
    }

    /// <summary>
    /// Sets sleepTimeout to -1, Unity's never-sleep value, then reads client config, applies Util
    /// parameters and sets a Mono environment variable.
    /// </summary>
    private void Setting()
    {
        Screen.sleepTimeout = -1;
        ClientInfo.ReadAllConfig();
        Util.SetParams();
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }

    private void Restart()
    {
    }

    /// <summary>
    /// Static entry point for running coroutines from code without a MonoBehaviour; each coroutine
    /// lives on this component and stops if it is destroyed or deactivated.
    /// </summary>
    public static void StartCoroutineFunc(IEnumerator func)
    {
        instance.StartCoroutine(func);
    }

    private void OnApplicationQuit()
    {
        OnQuitGame(null);
    }
    /// <summary>
    /// Re-arms GetMemWarning so the next memory warning triggers another cleanup.
    /// </summary>
    public static void Reset()
    {
        if (mGetMemWarning)
        {
            mGetMemWarning = false;
        }
    }

    /// <summary>
    /// Handles one memory warning until Reset runs: logs used memory, starts the asset unload
    /// coroutine and forces a full Lua garbage collection.
    /// </summary>
    public void GetMemWarning()
    {
        if (!mGetMemWarning)
        {
            QLog.LogWarning("KeyPath: GetMemWarning, do UnloadUnusedAssets and GC, Memory : " + XDevice.GetInstance().GetUsedMemory());
            DoUnloadUnusedAssets();
            LuaInterface.LuaDLL.lua_gc(Singleton<LuaScriptMgr>.GetInstance().lua.L, LuaInterface.LuaGCOptions.LUA_GCCOLLECT, 0);
            mGetMemWarning = true;
        }
    }

    /// <summary>
    /// Changes the interval in seconds used by CheckUnloadUnusedAssets, taking effect at the next
    /// frame's check.
    /// </summary>
    public static void SetGCDelayTime(double time)
    {
        mGCDelayTime = time;
    }

    /// <summary>
    /// Sets the queued weight at which CheckUnloadUnusedAssets unloads without waiting for the
    /// delay.
    /// </summary>
    public static void SetGCWeightThreshold(int threshold)
    {
        mNeedUnloadUnusedAssetsThreshold = threshold;
    }

    /// <summary>
    /// Publishes engine and service functions through CommonProxy's static delegate fields so code
    /// holding only CommonProxy can call them. Several targets are bound to singleton or device
    /// instances, so those instances are fetched here during Awake.
    /// </summary>
    private void SetDelegate()
    {
        CommonProxy.GCCollectFun = (CommonProxy.TypeNullNull)DoGCCollect;
        CommonProxy.SetGCWeightThresholdFun = (CommonProxy.TypeIntNull)SetGCWeightThreshold;
        CommonProxy.SetGCDelayTimeFun = (CommonProxy.TypeDoubleNull)SetGCDelayTime;
        CommonProxy.ResetFun = (CommonProxy.TypeNullNull)Reset;
        CommonProxy.readBytesFromAssetsFun = (CommonProxy.TypeStringBytes)Unity3DHelper.readBytesFromAssets;
        CommonProxy.StartCoroutineFuncFun = (CommonProxy.TypeStartCoroutineFunc)StartCoroutineFunc;
        CommonProxy.LoadTextureFun = (CommonProxy.TypeLoadTexture)SyncResLoader.LoadTexture;
        CommonProxy.LoadGameObjectFromBundleFun = (CommonProxy.TypeLoadGameObjectFromBundle)SyncResLoader.LoadGameObjectFromBundle;
        CommonProxy.GetReadOnlyPathFun = (CommonProxy.TypeStringString)Util.GetReadOnlyPath;
        CommonProxy.GetHTTPDownloadPathFun = (CommonProxy.TypeGetHTTPDownloadPath)Util.GetHTTPDownloadPath;
        CommonProxy.GetReadablePathFun = (CommonProxy.TypeStringString)Util.GetReadablePath;
        CommonProxy.GetDownStreamPathFun = (CommonProxy.TypeStringString)Util.GetDownStreamPath;
        CommonProxy.GetDownWritablePathFun = (CommonProxy.TypeStringString)Util.GetDownWritablePath;
        CommonProxy.GetDownReadOnlyPathFun = (CommonProxy.TypeStringString)Util.GetDownReadOnlyPath;
        CommonProxy.GetAssetPathFun = (CommonProxy.TypeStringString)Util.GetAssetPath;
        CommonProxy.GetWritablePathFun = (CommonProxy.TypeStringString)Util.GetWritablePath;
        CommonProxy.GetFilePathWithVersionFun = (CommonProxy.TypeStringString)Singleton<ResService>.GetInstance().GetFilePathWithVersion;
        CommonProxy.IsIos512MFun = (CommonProxy.TypeNullBool)XDevice.GetInstance().IsIos512M;
        CommonProxy.ReadFileWithVersionFun = (CommonProxy.TypeStringBytes)Singleton<ResService>.Instance.ReadFileWithVersion;
        CommonProxy.SetIsFullPackageFun = (CommonProxy.TypeBoolNull)ClientInfo.SetIsFullPackage;
        CommonProxy.SetbSceneResDownloadFun = (CommonProxy.TypeBoolNull)ClientInfo.SetbSceneResDownload;
        CommonProxy.SetbPlayResDownloadFun = (CommonProxy.TypeBoolNull)ClientInfo.SetbPlayResDownload;
        CommonProxy.getCPUMaxFreqKHzFun = (CommonProxy.TypeNullInt)Unity3DHelper.getCPUMaxFreqKHz;
        CommonProxy.getNumberOfCPUCoresFun = (CommonProxy.TypeNullInt)Unity3DHelper.getNumberOfCPUCores;
        CommonProxy.AddBatchDownloadFun = (CommonProxy.TypeAddBatchDownload)Singleton<DownloadManager>.Instance.AddBatchDownload;
        CommonProxy.GetMemoryVailFun = (CommonProxy.TypeNullFloat)Unity3DHelper.get_memory_vail;
        CommonProxy.GetUsedMemoryFun = (CommonProxy.TypeNullInt)XDevice.GetInstance().GetUsedMemory;
        CommonProxy.getDeviceModelFun = (CommonProxy.TypeNullString)XDevice.GetInstance().getDeviceModel;
        CommonProxy.ClearLuaPakFun = (CommonProxy.TypeNullNull)Singleton<LuaLoader>.Instance.ClearLuaPak;
        CommonProxy.GetLuaPakCountFun = (CommonProxy.TypeNullInt)Singleton<LuaLoader>.Instance.GetLuaPakCount;
        CommonProxy.SetHttpCallBackFun = (CommonProxy.TypeLuaFunctionNull)PlatformMsgHandler.SetHttpCallBack;
        CommonProxy.UnloadUnusedAssetsFun = (CommonProxy.TypeIntNull)UnloadUnusedAssets;
        CommonProxy.DoUnloadUnusedAssetsFun = (CommonProxy.TypeNullNull)DoUnloadUnusedAssets;
        CommonProxy.GetTotalDownSizeFun = (CommonProxy.TypeNullFloat)Singleton<DownloadManager>.Instance.GetTotalDownSize;
        CommonProxy.GetShowDownSizeFun = (CommonProxy.TypeNullFloat)Singleton<DownloadManager>.Instance.GetShowDownSize;
        CommonProxy.GetShowDownSpeedFun = (CommonProxy.TypeNullFloat)Singleton<DownloadManager>.Instance.GetShowDownSpeed;
    }
    
    /// <summary>
    /// Set in Awake; every static coroutine helper depends on it.
    /// </summary>
    private static xClientProxy instance = null;
    /// <summary>
    /// Becomes true on frame 3 after Init; FixedUpdate and LateUpdate skip work until then.
    /// </summary>
    private bool mBInit = false;
    private bool first = true;
    /// <summary>
    /// Counts startup frames only; it stops increasing once mBInit is true.
    /// </summary>
    private int mFrameCount = 0;
    /// <summary>
    /// Seconds between timed unload checks, 60 by default.
    /// </summary>
    public static double mGCDelayTime = 60;
    /// <summary>
    /// Queued weight at which an unload runs without waiting for the timer.
    /// </summary>
    public static int mNeedUnloadUnusedAssetsThreshold = 100000;
    /// <summary>
    /// Selects the reconnect branch in Reload instead of starting Lua again; Awake sets it false.
    /// </summary>
    public static bool IsReConnect;
    public static bool m_upload_csharp_error;
    /// <summary>
    /// True from a handled GetMemWarning until Reset clears it.
    /// </summary>
    public static bool mGetMemWarning;
    /// <summary>
    /// Sum of weights from UnloadUnusedAssets since the last successful GC; IUnloadUnusedAssets
    /// resets it to 0.
    /// </summary>
    private static int mNeedUnloadUnusedAssetsWeight;
    /// <summary>
    /// Pending-unload flag; without it the timed check only resets the timer.
    /// </summary>
    private static bool mNeedUnloadUnusedAssets;
    private static bool mLoadMainLua;
    /// <summary>
    /// realtimeSinceStartup of the last opened check window or finished unload.
    /// </summary>
    private static float mLastGcTime;
}

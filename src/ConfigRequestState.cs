/*
 * Runs the startup check against the server's mobile config. On entry it checks the network and
 * storage, resets the download services and requests the primary config URL. One second later it
 * also requests ConfigUrl2, and it re-sends the primary request every 15 seconds. The first good
 * response fills the Lua MobileTable and copies its settings into ClientInfo, then ends in an
 * error, a skip, a finish or an update. The update goes through DoUpdateStaff, ResourceCheck and
 * GoToDownload to UpdateControllerEx. The frame update and the HTTP callback share
 * _bConfigResponsed and the retry counters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LitJson;
using StateMachine;
using UnityEngine;

public class ConfigRequestState : GameStatePredependency.IGameStateListner
{
    // 检查服务器版本更新请求相关参数
    bool _bConfigResponsed = false;   // 控制文件列表，首部文件下载完成后，该参数为true，让从Lua控制文件获取参数
    /// <summary>
    /// Counts 404 responses during one entry; the second one ends the state with
    /// LS_CONFIG_FILE_ERROR.
    /// </summary>
    int _bConfigResponseFailedTimes = 0;      // 第一次更新控制文件请求失败数，用来确认是用非备份的文件更新时发生的错误还是控制文件更新流程一开始就发生的错误

    /// <summary>
    /// Seconds since the loading dots were last redrawn; reaching one second triggers the next
    /// redraw.
    /// </summary>
    float _processTime = 0.0f;
    /// <summary>
    /// Seconds since the last primary request. It drives the retry at 15 seconds and the simulated
    /// progress below 10 seconds.
    /// </summary>
    float _requestTime = 0.0f;
    /// <summary>
    /// Number of dots in the next redraw.
    /// </summary>
    int _pointCount = 0;

    /// <summary>
    /// Makes sure the backup request to ConfigUrl2 is sent only once per entry.
    /// </summary>
    bool _resendConfig = false;
    float _resendConfigTime = 0.0f;
    /// <summary>
    /// Set by GoToDownload while the mobile-data prompt is shown, so the dot animation stops
    /// overwriting the prompt text.
    /// </summary>
    private bool _isConfirmingUpdate = false;               // 是否正在进行提示玩家确认更新
    private int _requestCount = 0;                          // 请求mobile.cfg的次数
    /// <summary>
    /// Base text for the dot animation; ResourceCheck replaces it while scanning.
    /// </summary>
    private string _tipsConfig = string.Empty;

    #region GameStateInterface
    /// <summary>
    /// 返回状态的名称
    /// </summary>
    /// <returns></returns>
    public string StateName
    {
        get
        {
            return "ConfigRequest";
        }
    }

    /// <summary>
    /// 进入状态机时的反应函数
    /// </summary>
    /// <param name="pCurState"></param>
    public override void OnStateEnter(StateMachineState pCurState)
    {
        QLog.Log("Enter State: {0}", StateName);
        // Default text, passed by ref so ReadLoadingModuleString can replace it with a localized
        // string.
        _tipsConfig = "正在发送更新请求";
        ClientInfo.ReadLoadingModuleString("request_mobile_config", ref _tipsConfig);
        // 读取控制表
        _bConfigResponsed = false;
        // Reset here so each entry into the state starts with fresh retry and response counters.
        _bConfigResponseFailedTimes = 0;
        _resendConfig = false;
        _requestCount = 0;
        // The reachability check can be bypassed through ClientInfo. Either failed check leaves
        // before any request is sent.
        if (!ClientInfo.SkipCheckInternetReachability() && Application.internetReachability == NetworkReachability.NotReachable)
        {
            UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_NO_INTERNET_ERROR);
            return;
        }

        if (!Unity3DHelper.checkSDCardUsable())
        {
            UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_SD_CARD_UNMOUNT);
            return;
        }

        UILoadPanel.Instance.ShowTips(_tipsConfig);
        // Clears any queue left by an earlier attempt before the new request.
        // DownloadManager.Reset also reads ConfigTable from Lua, so Lua must already be loaded.
        DownloadManager.GetInstance().Reset();
        ResService.GetInstance().StopDownloadOrWriteFile();
        // 重置resservice
        ResService.GetInstance().Start();
        // First request, to the primary URL; OnStateUpdate handles the retries and the backup URL.
        StartMobileConfigReqGet(ClientInfo.ConfigUrl);
    }

    /// <summary>
    /// 离开状态时的反应函数
    /// </summary>
    /// <param name="pCurState"></param>
    public override void OnStateQuit(StateMachineState pCurState)
    {
        QLog.Log("Quit State: {0}", StateName);
    }

    /// <summary>
    /// 状态机生存期内每帧响应函数
    /// </summary>
    /// <param name="pCurState"></param>
    /// <param name="elapseTime"></param>
    public override void OnStateUpdate(StateMachineState pCurState, float elapseTime)
    {
        // Dot animation: the first redraw shows no dots. When six dots are shown the count resets
        // to 0 and is then incremented, so later cycles show 1 to 6 dots.
        _processTime += Time.deltaTime;
        if (_processTime > 1f && !_isConfirmingUpdate)
        {
            string tips = string.Empty;
            for (int i = 0; i < _pointCount; i++)
            {
                tips += ".";
            }
            if (_pointCount >= 6)
            {
                _pointCount = 0;
            }
            UILoadPanel.Instance.ShowTips(_tipsConfig + tips);
            _processTime = 0;
            _pointCount++;
        }

        if (!_bConfigResponsed)           // 还没收到控制文件信息
        {
            // Retry timer. After each 15-second gap the primary URL is re-sent, up to three times.
            // The fourth timeout, about 60 seconds after entry, ends in LS_CONFIG_FILE_ERROR.
            _requestTime += Time.deltaTime;
            if (_requestTime > 15)
            {
                // for: 重试三次， 加上第一次请求
                if (_requestCount >= 3)
                {
                    UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_CONFIG_FILE_ERROR);
                    return;
                }
                else
                {
                    StartMobileConfigReqGet(ClientInfo.ConfigUrl);
                    _requestCount++;
                    _requestTime = 0f;
                }
            }
            else if (_requestTime < 10)
            {
                // Simulated progress of _requestTime / 100, so it stays below 0.1. That meets the
                // 0.1 set when the config arrives.
                UILoadPanel.Instance.SetProcess(_requestTime / 100);        // 模拟进度条
            }
        }

        // Sends the backup request once, as soon as the unanswered wait passes one second.
        if (!_resendConfig && !_bConfigResponsed)
        {
            _resendConfigTime += Time.deltaTime;
            if (_resendConfigTime > 1f)
            {
                _resendConfig = true;
                _resendConfigTime = 0f;
                StartMobileConfigReqGet(ClientInfo.ConfigUrl2);
            }
        }
    }

    /// <summary>
    /// 释放自身资源接口
    /// </summary>
    public override void Free()
    {

    }
    #endregion

    /// <summary>
    /// 请求控制文件
    /// </summary>
    /// <param name="configUrl"></param>
    public void StartMobileConfigReqGet(string configUrl)
    {
        // CommonConst.StringBuffer is shared, and DownloadManager also writes JSON into it. It is
        // cleared first and turned into a string at once, before anything else can reuse it.
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}?ditch_name={1}&os_type={2}&local_res_version={3}&level={4}&real_local_res_version={5}&real_level={6}&sdk_version={7}&channel_id={8}",
            configUrl,
            ClientInfo.DitchName,
            ClientInfo.GetOsType(),
            ClientInfo.VersionForRequest,
            ClientInfo.LevelForRequest,
            ClientInfo.localResVersion,
            ClientInfo.ResLevel,
            ClientInfo.LocalSDKVersion,
            XDevice.GetInstance().getChannelId());

        string sSendUrl = CommonConst.StringBuffer.ToString();
        QLog.Log("[EngineKeyPath]>>>>>>>>send_url {0}", sSendUrl);
        // Both the primary and the backup request use this callback, so MobileConfigCallBack must
        // cope with a second response.
        HttpAccessor.GetInstance().StartRequestGetEx(sSendUrl, MobileConfigCallBack, 15000, 3);
    }

    /// <summary>
    /// 更新控制表Callback
    /// </summary>
    /// <param name="result"></param>
    void MobileConfigCallBack(HttpRequestResult result)
    {
        QLog.Log("key-path>> MobileConfigCallBack nCode: {0}", result.Status);
        QLog.Log("key-path>> MobileConfigCallBack error: {0}", result.Error);
        if (result.Status == System.Net.HttpStatusCode.OK)
        {
            string content = result.Content;
            // An empty body is only logged; the 15-second retry in OnStateUpdate covers it.
            if (string.IsNullOrEmpty(content))
            {
                QLog.Log("key-path>> MobileConfigCallBack empry response");
            }
            else
            {
                MobileJsonTable jsonTable = new MobileJsonTable();
                try
                {
                    // The body is parsed twice: ParseVelvitoJson gives the JSON fields used here,
                    // and ParseVelvitoLua later gives the Lua code for MobileTable.
                    string luaConfig = HTTPParser.ParseVelvitoJson(content);
                    // 解析Json
                    JsonData jdata = LitJson.JsonMapper.ToObject(luaConfig);
                    // Status 1 and 2 end the state with an error, and any other value continues. A
                    // missing or non-integer field throws into the catch, which only logs, so
                    // _bConfigResponsed stays false and the timer retries.
                    jsonTable.status = int.Parse(jdata["status"].ToString());
                    switch (jsonTable.status)
                    {
                        case 1:
                            UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_CONFIG_FILE_ERROR);
                            return;
                        case 2:
                            UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_CONFIG_DIFF_FILE_ERROR);
                            return;
                        default:
                            jsonTable.zip_mode = int.Parse(jdata["zip_mode"].ToString());
                            // diff_file_list is mapped only when it is an object with a "list"
                            // key.
                            if (JsonDataContainsKey(jdata["diff_file_list"], "list"))
                            {
                                jsonTable.diff_file_list = JsonMapper.ToObject<DiffFileList>(jdata["diff_file_list"].ToJson());
                            }
                            // Each optional field below keeps its default when it is absent from
                            // the response.
                            if (JsonDataContainsKey(jdata, "remote_file_md5"))
                            {
                                jsonTable.remote_file_md5 = jdata["remote_file_md5"].ToString();
                            }
                            if (JsonDataContainsKey(jdata, "remote_file_size"))
                            {
                                jsonTable.remote_file_size = int.Parse(jdata["remote_file_size"].ToString());
                            }
                            if (JsonDataContainsKey(jdata, "remain_file_md5"))
                            {
                                jsonTable.remain_file_md5 = jdata["remain_file_md5"].ToString();
                            }
                            if (JsonDataContainsKey(jdata, "remain_file_size"))
                            {
                                jsonTable.remain_file_size = int.Parse(jdata["remain_file_size"].ToString());
                            }

                            // Whichever response is fully accepted first wins; a later one is
                            // dropped here, before it can reload MobileTable.
                            if (_bConfigResponsed == true)
                            {
                                QLog.Log("[KeyPath] mobile config already success, ignore the second config");
                                return;
                            }

                            // Clearing first stops keys from an earlier MobileTable from surviving
                            // the new DoString.
                            Singleton<LuaScriptMgr>.Instance.ClearTable("MobileTable");

                            string luaConfig2 = HTTPParser.ParseVelvitoLua(content);
                            LuaScriptMgr.Instance.DoString(luaConfig2);

                            QLog.Log("[keypath]MobileTable_______   {0}", luaConfig2);
                            QLog.Log("[keypath]remote_version_______{0}", Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["remote_version"]);

                            // Setting this stops both the retry timer and the pending backup
                            // request in OnStateUpdate.
                            _bConfigResponsed = true;

                            UILoadPanel.Instance.SetProcess(0.1f);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    QLog.Log("key-path>>>>>>>>http请求更新失败:");
                    QLog.Log("key-path>>>>>>>> {0}", ex.Message);
                    QLog.Log("key-path>>>>>>>> {0}", ex.StackTrace);
                    return;
                }

                // From here on the settings come from the Lua MobileTable, not from the JSON.
                ClientInfo.resRoot = (string)Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["res_root"];
                ClientInfo.resRootBak = (string)Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["res_root_bak"];

                // The local version is captured before any download changes it; the full-package
                // branch below compares it with the remote version.
                int localVersion = ClientInfo.localResVersion;
                ClientInfo.remoteResVersion = Convert.ToInt32(Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["remote_version"]);
                ClientInfo.UpdateOption = (ForceUpdateOption)Convert.ToInt32(Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["force_update"]);
                // The key is the OS type followed by "_update_url".
                ClientInfo.forceUpdateUrl = (string)Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")[ClientInfo.GetOsType() + "_update_url"];
                ClientInfo.error_url = (string)Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["error_url"];
                ClientInfo.upLoad_clientLog_url = (string)Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["upLoad_clientLog_url"];
                // Flags are integers in the table: 0 means false for the log-upload flag, and only
                // 1 means true for the three flags below it.
                ClientInfo.upLoad_last_clientLog_flag = Convert.ToInt32(Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["upLoad_last_clientLog_flag"]) == 0 ? false : true;
                ClientInfo.bOpenUrlRewrite = Convert.ToInt32(Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["open_urlrewrite"]) == 1;
                ClientInfo.IsOpenDllUpdate = Convert.ToInt32(Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["open_dllupdate"]) == 1;
                ClientInfo.IsUpdateAfterLogin= Convert.ToInt32(Singleton<LuaScriptMgr>.Instance.GetLuaTable("MobileTable")["update_after_login"]) == 1;

                QLog.Log("key-path>>resRoot: {0}", ClientInfo.resRoot);
                QLog.Log("key-path>>localVersion[{0}]  remoteVersion[{1}]  tempVersion[{2}]", localVersion, ClientInfo.remoteResVersion, ResService.Instance.GetTempVersion());
                QLog.Log("key-path>>force_update: {0}", ClientInfo.sdkVersion);
                QLog.Log("key-path>>forceUpdateUrl: {0}", ClientInfo.forceUpdateUrl);

                // 检查版本
                if (ClientInfo.IsUpdateAfterLogin == false)
                {
                    // When updating happens before login, a client that needs an update is stopped
                    // only under FORCE_UPDATE. Without force it goes on to the resource update.
                    if (ClientInfo.CheckClientNeedUpdate())
                    {
                        if (ClientInfo.UpdateOption == ForceUpdateOption.FORCE_UPDATE)
                        {
                            UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_SDK_ERROR);
                            return;
                        }
                    }
                }
                else
                {
                    // When updating happens after login, FORCE_UPDATE here means skipping the
                    // resource update at this stage.
                    if (ClientInfo.UpdateOption == ForceUpdateOption.FORCE_UPDATE)
                    {
                        ClientInfo.bSkipUpdate = true;
                    }
                }

                // 热更跳过
                if (ClientInfo.bSkipUpdate)
                {
                    // Skipping turns off both resource-download flags and jumps straight to the
                    // finished state at full progress.
                    ClientInfo.bSceneResDownload = false;
                    ClientInfo.bPlayResDownload = false;
                    QLog.Log("skip update");
                    string tip5 = "进入游戏中..";
                    ClientInfo.ReadLoadingModuleString("enter_game", ref tip5);
                    UILoadPanel.Instance.ShowTips(tip5);
                    UILoadPanel.Instance.SetProcess(1f);
                    UpdateControllerEx.Instance.ToUpdateFinish();
                    return;
                }

                // 开始走资源检查
                UILoadPanel.Instance.ShowLoadCircle(false);
                // A non-full package always goes through DoUpdateStaff, even when the versions
                // match. A full package does so only when the local and remote versions differ.
                if (ClientInfo.IsFullPackage == false)
                {
                    QLog.Log("key-path>>>>>>>>非满包要走更新流程");
                    UpdateControllerEx.Instance.bHasUpdate = true;
                    DoUpdateStaff(jsonTable);
                }
                else
                {
                    // 如果是满包客户端，告知资源系统http回调已经成功 
                    // 检查资源
                    QLog.Log("[KeyPath]no need to open resource download");
                    ClientInfo.bPlayResDownload = false;
                    ClientInfo.bSceneResDownload = false;
                    if (localVersion == ClientInfo.remoteResVersion)
                    {
                        QLog.Log("[KeyPath]MobileConfigCallBack set remote version download is true ");
                        UpdateControllerEx.Instance.ToUpdateFinish();
                    }
                    else
                    {
                        QLog.Log("key-path>>>>>>>>游戏资源需要更新");
                        UpdateControllerEx.Instance.bHasUpdate = true;
                        DoUpdateStaff(jsonTable);
                    }
                }
            }
        }
        // Http请求失败
        else if ((int)result.Status == 404)
    {
        // Two requests are sent per round, primary and backup, so one 404 is tolerated and the
        // second ends the state. Other non-OK statuses do nothing here and are left to the retry
        // timer.
        _bConfigResponseFailedTimes += 1;
        if (_bConfigResponseFailedTimes < 2)
        {
            return;
        }
        QLog.Log("[KeyPath] 404 at first two times, directory to config error");
        UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_CONFIG_FILE_ERROR);
    }
    }

    /// <summary>
    /// 判断本地资源与服务器资源的差异，准备更新
    /// </summary>
    /// <param name="table"></param>
    public void DoUpdateStaff(MobileJsonTable table)
    {
        // The server's zip_mode value is cast directly to FileType.
        FileType fileType = (FileType)table.zip_mode;
        // 先将压缩更新包的文件列表保存下来，以应付haotai解压过程中
        // IOS在下载控制文件之前需要保存压缩包列表
        if (fileType == FileType.ZipFile)
        {
            // For zip updates the key list is handed to UpdateControllerEx before any download
            // starts.
            string[] zipList = table.diff_file_list.list.Keys.ToArray<string>();
            UpdateControllerEx.GetInstance().SetZipFileList(zipList);
        }

        int tempVersion = ResService.Instance.GetTempVersion();
        // A temp version equal to remote but not local means an earlier download to this version
        // stopped partway. For example, local 100, remote 102 and temp 102 resume from
        // tmp_download.json. DownloadManager writes that file and the temp version.
        if (ClientInfo.remoteResVersion == tempVersion && ClientInfo.localResVersion != tempVersion)      // 上次更新暂停时候的情况， 则检测临时文件
        {
            // 读取临时文件是否存在
            if (System.IO.File.Exists(Util.GetWritablePath("pack/rawpack/tmp_download.json")))
            {
                QLog.Log("[keypath] update with tmp_download.json");
                string tempJsonString = FileHelperEx.Instance.ReadAllText("pack/rawpack/tmp_download.json");
                DiffFileList tempFileList = null;
                try
                {
                    tempFileList = JsonMapper.ToObject<DiffFileList>(tempJsonString);
                }
                catch(System.Exception)
                {
                    //临时文件破损，直接重新下载吧
                    QLog.Log("[KeyPath] tmp_download.json is broken, go to download diff list");
                    // If the saved list cannot be parsed, the server's full list is used instead.
                    tempFileList = table.diff_file_list;
                }
                table.diff_file_list = tempFileList;
                GoToDownload(table, fileType);
            }
            else
            {
                QLog.Log("[KeyPath] Can't find tmp_download.json");
                // Without the saved list, every listed file is checked against local versions.
                xClientProxy.StartCoroutineFunc(ResourceCheck(table, fileType));
            }
        }
        else if (ClientInfo.IsFullPackage == false)
        {
            // Non-full packages are always scanned file by file.
            QLog.Log("[keypath] mini packege resource check diff_file_list");
            xClientProxy.StartCoroutineFunc(ResourceCheck(table, fileType));
        }
        else
        {
            // MobileConfigCallBack only sends a full package here when local and remote differ. In
            // that case temp equals remote (handled above), temp equals local, or temp differs
            // from both, so the three branches cover every case. If temp equals local, nothing was
            // left half-done and the server list is downloaded as is.
            if (ClientInfo.remoteResVersion != tempVersion && ClientInfo.localResVersion == tempVersion)     // 直接进入资源下载流程
            {
                QLog.Log("[keypath] update with diff_file_list");
                GoToDownload(table, fileType);
            }
            else if (ClientInfo.remoteResVersion != tempVersion && ClientInfo.localResVersion != tempVersion)    // 两个版本都不一样 需要对资源进行一个遍历对比
            {
                QLog.Log("[keypath] resource check diff_file_list");
                xClientProxy.StartCoroutineFunc(ResourceCheck(table, fileType));
            }
        }
    }

    /// <summary>
    /// 扫描资源，比较本地资源与服务器资源差异
    /// </summary>
    /// <param name="table"></param>
    /// <returns></returns>
    public System.Collections.IEnumerator ResourceCheck(MobileJsonTable table, FileType fileType)
    {
        // With no file list, a version difference still goes to GoToDownload, which at least
        // fetches the two version files. Equal versions finish immediately.
        if (table.diff_file_list == null || table.diff_file_list.list == null || table.diff_file_list.list.Count == 0)
        {
            if (ClientInfo.localResVersion != ClientInfo.remoteResVersion)
            {
                QLog.Log("[keypath] GoToDownload  ClientInfo.localResVersion[{0}] ClientInfo.remoteResVersion[{1}]", ClientInfo.localResVersion, ClientInfo.remoteResVersion);
                GoToDownload(table, fileType);        // 数据异常，还是下载一次好了
            }
            else
            {
                UILoadPanel.Instance.SetProcess(1f);
                UpdateControllerEx.Instance.ToUpdateFinish();
            }
            
            yield break;
        }

        // Zip updates skip the per-file scan and download the listed archives directly.
        if (fileType == FileType.ZipFile)
        {
            GoToDownload(table, fileType);
            yield break;
        }
        _tipsConfig = "正在检查资源";
        ClientInfo.ReadLoadingModuleString("resource_check", ref _tipsConfig);
        UILoadPanel.Instance.ShowSimpleTipsPanel(_tipsConfig);
        // Yields one frame so the tips panel is drawn before the scan starts.
        yield return null;
        QLog.Log("[keypath] ResourceCheck begin");

        // 创建一个需要下载的结果
        DiffFileList outResList = new DiffFileList();
        // 遍历本地资源
        int count = 0;
        // Builds a new list holding only the entries ResService reports as outdated for the
        // server's version, and adds up their sizes.
        foreach (KeyValuePair<string, DataInfo> res in table.diff_file_list.list)
        {
            string resName = res.Key;
            DataInfo resInfo = res.Value;
            if (ResService.GetInstance().CheckIsNeedUpdate(resName, resInfo.version))    // 本地资源更新
            {
                outResList.list.Add(res.Key, resInfo);
                outResList.size += resInfo.size;
            }
            count++;
            // Yields every 100 entries to spread the scan across frames. For example, 250 entries
            // yield after the 100th and the 200th.
            if (count % 100 == 0)
            {
                yield return null;
            }
        }

        // 如果处理的结果数量大于0 则走更新流程
        if (outResList.list.Count > 0 || ClientInfo.localResVersion != ClientInfo.remoteResVersion)
        {
            QLog.Log("[keypath] GoToDownload  outResList.list.Count[{0}]  ClientInfo.localResVersion[{1}] ClientInfo.remoteResVersion[{2}]", outResList.list.Count, ClientInfo.localResVersion, ClientInfo.remoteResVersion);
            table.diff_file_list = outResList;
            GoToDownload(table, fileType);
        }
        else
        {
            UILoadPanel.Instance.SetProcess(1f);
            UpdateControllerEx.Instance.ToUpdateFinish();
        }
        QLog.Log("[keypath] ResourceCheck end");
        // Runs after either branch, because both GoToDownload and ToUpdateFinish return without
        // waiting.
        UILoadPanel.Instance.CloseSimpletipsPanel();
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    /// <param name="table"></param>
    public void GoToDownload(MobileJsonTable table, FileType fileType)
    {
        // Uses the same rule as ResourceCheck: download if any file is listed or the versions
        // differ; otherwise finish.
        if ((table.diff_file_list != null && table.diff_file_list.list != null && table.diff_file_list.list.Count > 0) || ClientInfo.localResVersion != ClientInfo.remoteResVersion)
        {
            string tip4 = "正在下载最新文件";
            ClientInfo.ReadLoadingModuleString("downing_files", ref tip4);
            UILoadPanel.Instance.ShowTips(tip4);

            // The containers are created if missing, so the two version files below can always be
            // added.
            if (table.diff_file_list == null)
            {
                table.diff_file_list = new DiffFileList();
            }
            if (table.diff_file_list.list == null)
            {
                table.diff_file_list.list = new Dictionary<string, DataInfo>();
            }

            // 把remote_file 和 remain_file添加进下载队列
            string remoteFileKey = "/version/remote/" + ClientInfo.GetOsType() + "_remote_file.json";
            if (!table.diff_file_list.list.ContainsKey(remoteFileKey))
            {
                DataInfo remoteData = new DataInfo();
                remoteData.size = table.remote_file_size;
                remoteData.md5 = table.remote_file_md5;
                remoteData.priority = 0;
                remoteData.version = ClientInfo.remoteResVersion;
                table.diff_file_list.list.Add(remoteFileKey, remoteData);
                table.diff_file_list.size += table.remote_file_size;
            }

            string remainFileKey = "/version/remote/" + ClientInfo.GetOsType() + "_remain_file.json";
            if (!table.diff_file_list.list.ContainsKey(remainFileKey))
            {
                DataInfo remainData = new DataInfo();
                remainData.md5 = table.remain_file_md5;
                remainData.priority = 0;
                remainData.version = ClientInfo.remoteResVersion;
                remainData.size = table.remain_file_size;
                table.diff_file_list.list.Add(remainFileKey, remainData);
                table.diff_file_list.size += table.remain_file_size;
            }

            // 检查储存空间
            long systemFreeSpace = Unity3DHelper.getSDCardAvailaleSize();
            QLog.Log("[KeyPath] Available system space: {0}", systemFreeSpace);
            if (table.diff_file_list.size > systemFreeSpace)
            {
                UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_SPACE_NOT_ENOUGH);
                return;
            }

            bool is2G3GConnected = Unity3DHelper.is2GConnected() || Unity3DHelper.is3GConnected()
                                                || Unity3DHelper.is4GConnected();
            // Asks for consent only on 2G, 3G or 4G without Wi-Fi. Any other connection state
            // downloads right away.
            if (!Unity3DHelper.isWifiConnected() && is2G3GConnected)
            {
                _isConfirmingUpdate = true;
                string content = "你当前未使用Wifi，，是否使用手机流量下载资源?";
                ClientInfo.ReadLoadingModuleString("confirm_update_tips", ref content);
                UILoadPanel.Instance.ShowTips(content);
                // The callback carries the user's choice: yes starts the download with the same
                // list, no ends in LS_USER_CANCEL_UPDATE.
                UILoadPanel.Instance.ShowConfirmUpdateButton(true, table.diff_file_list.size, (isUpdate) =>
                {
                    if (isUpdate)
                    {
                        QLog.Log("[KeyPath]GoToDownload User sure to download resource without wifi");
                        UpdateControllerEx.Instance.ToFileDownload(table.diff_file_list, fileType);
                    }
                    else
                    {
                        QLog.Log("[KeyPath]GoToDownload User cancel download");
                        UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_USER_CANCEL_UPDATE);
                    }
                });
            }
            else
            {
                UpdateControllerEx.Instance.ToFileDownload(table.diff_file_list, fileType);
            }
        }
        else
        {
            UILoadPanel.Instance.SetProcess(1f);
            UpdateControllerEx.Instance.ToUpdateFinish();
        }
    }

    public bool JsonDataContainsKey(JsonData data, string key)
    {
        // Returns false for null or non-object data such as arrays or strings, so callers can
        // probe optional fields without type errors.
        bool result = false;
        if (data == null)
        {
            return result;
        }
        if (!data.IsObject)
        {
            return result;
        }
        if (data == null)
        {
            return result;
        }
        if (data.Keys.Contains(key))
        {
            result = true;
        }
        return result;
    }
}

/*
 * Manages resource versions and downloads for the client. It reads a bundled local version table
 * and a per-OS remote version table, each mapping a path to its md5, size and version. It keeps
 * per-file update records and client-wide settings in a local database queried with SQL, and
 * compares versions to decide whether a file must be fetched and whether to read it from
 * persistent data or streaming assets. Download requests enter through CreateNewLoadQuest, which
 * files them into a foreground or background sorted queue keyed by priority and arrival order, and
 * gathers every caller's callback under the normalized path. Once Start has run, Update dispatches
 * at most one queued request per call while fewer than m_download_thread_num are in flight, then
 * drains the thread-shared finish queue, retrying failures and otherwise invoking the collected
 * callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using LitJson;
using System.Threading;
using System.Linq;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// Pairs a resource path with a size; Create is a factory that fills both fields on a new instance.
/// </summary>
public class ResourceData
{
    public string mPath;
    public int mSize;

    public ResourceData() { }

    public static ResourceData Create(string path, int size)
    {
        ResourceData dt = new ResourceData();
        dt.mPath = path;
        dt.mSize = size;
        return dt;
    }
};

/// <summary>
/// Holds a resource's path and name alongside loaded Unity assets of three kinds: a texture, a UI
/// font and an audio clip.
/// </summary>
public class ResourceInfo
{
    public string mPath;
    public string mName;

    public Texture mTexture;    // Texture is Unity Object, need to recall unity dll, not good
    public UIFont mFont;
    public AudioClip mAudioClip;

    public ResourceInfo() { }
};


/// <summary>
/// Constructing it opens the update database and loads both version tables, so creation does file
/// and database work.
/// </summary>
public class ResService : Singleton<ResService>
{
    private static readonly AutoResetEvent WriteEvent = new AutoResetEvent(false);
    /// <summary>
    /// Counter placed in the low bits of each queue key by CombineLoadPriority; it makes every key
    /// unique and orders equal-priority requests first come, first served.
    /// </summary>
    private ulong m_res_request_handle_count = 0;

    /* cache the url in streamingAsset
     */
    public static Dictionary<string, string> UrlCacheDict = new Dictionary<string, string>();
    /* cache the resource status info, 
     */
    public static Dictionary<string, LocalResourceStatus> ResourceStatusCacheDict = new Dictionary<string, LocalResourceStatus>();

    /// <summary>
    /// Bundled version table read from streaming assets; GetLocalJsonResVersion treats a null table
    /// or a missing path as version 0.
    /// </summary>
    private Dictionary<string, ResInfo> local_res_list;
    /// <summary>
    /// Remote version table loaded by ReloadRemoteVersionJson; lookups that miss return 0 or an
    /// empty md5 instead of throwing.
    /// </summary>
    private Dictionary<string, ResInfo> remote_res_list;

    /// <summary>
    /// Paths from the remain-file JSON, filled by ReloadRemainFileJson; CheckRes and
    /// CheckRemainFileCompleteCor both walk it and expect it to be loaded.
    /// </summary>
    private string[] _remainFileList;
    private string[] _remoteFileList;
    public string[] remainFileList { get { return _remainFileList; } set { _remainFileList = value; } }
    public string[] remoteFileList { get { return _remoteFileList; } set { _remoteFileList = value; } }

    /// <summary>
    /// Cap on requests in flight across both downloaders, since UnHanlderResDownLoad compares it
    /// with the single m_downloading_list2; it is also the thread count Start passes to the
    /// foreground downloader, so set it before Start.
    /// </summary>
    public int m_download_thread_num = 3;
    /// <summary>
    /// Gate for Update: nothing is dispatched or completed until Start sets it.
    /// </summary>
    private bool _bDownloadFile = false;

    public bool BPHPResReadOutSide = false;	//default use version manager
    private bool _BResReadOutSide = false;
    /// <summary>
    /// The setter mirrors the value into CommonProxy; when true, ReadFileWithVersion and
    /// GetFilePathWithVersion skip the version lookup entirely.
    /// </summary>
    public bool BResReadOutSide
    {
        get { return _BResReadOutSide; }
        set
        {
            _BResReadOutSide = value;
            CommonProxy.BResReadOutSide = value;
        }
    }

    public bool BCheckMd5 = false;
    /// <summary>
    /// One-shot hook that Update fires when nothing is in flight or waiting in either list; it is
    /// cleared after firing, and EachResDownload clears it early on a failed download.
    /// </summary>
    public voidDelegate allResDownloadCallback = null;

    private int _ResDownloadTimeoutSecond = 120;
    /// <summary>
    /// The setter stores the value here and mirrors it into CommonProxy.
    /// </summary>
    public int ResDownloadTimeoutSecond
    {
        get { return _ResDownloadTimeoutSecond; }
        set
        {
            _ResDownloadTimeoutSecond = value;
            CommonProxy.ResDownloadTimeoutSecond = value;
        }
    }

    public delegate void ResNotFoundDelegate();

    public ResService()
    {
        // Raises the process-wide limit on concurrent HTTP connections per host, so several
        // downloads to the same server can run at once.
        ServicePointManager.DefaultConnectionLimit = 50;

        Reset();
    }

    /// <summary>
    /// Opens the update database before the version tables are read, because version lookups query
    /// it; calling it again reloads both tables.
    /// </summary>
    public void Reset()
    {
        SQLTools.Instance.OpenOrCreateDB("pack/rawpack/update_res.qxdb");

        InitLocalVersionJson();
        ReloadRemoteVersionJson();
    }

    /// <summary>
    /// Must run before Update does any work: it starts the foreground downloader's threads and sets
    /// the flag Update checks.
    /// </summary>
    public void Start()
    {
        QLog.Log("Use {0} thread to download file", m_download_thread_num);
        m_downloader2.Start(m_download_thread_num);
        _bDownloadFile = true;
    }

    /// <summary>
    /// Drops pending callbacks, foreground waiting requests, finished results and pending file
    /// writes. The background list and the in-flight list are left as they are, so results that
    /// arrive later find no callback entry and Update only logs them.
    /// </summary>
    public void StopDownloadOrWriteFile()
    {
        QLog.Log("[KeyPath]StopDownloadOrWriteFile");
        m_res_request_map.Clear();
        m_unhandle_res_request_list.Clear();
        lock (m_finish_queue_locker)
        {
            m_finish_queue.Clear();
        }
        lock (m_file_to_write_locker)
        {
            m_file_to_write_queue.Clear();
        }
    }

    /// <summary>
    /// Only clears each downloader's start flag; waiting requests stay in the lists.
    /// </summary>
    public void StopDownloadThread()
    {
        QLog.Log("[KeyPath] stop download thread");
        m_downloader2.SetThreadStartFlag(false);
        if (m_back_downloader2 != null)
        {
            m_back_downloader2.SetThreadStartFlag(false);
        }
    }

    // Server正在响应的请求表，path为key，DownloadFileCompleteCallback 回调队列为 value
    private Dictionary<string, Queue<DownloadFileCompleteCallback>> m_res_request_map = new Dictionary<string, Queue<DownloadFileCompleteCallback>>();
    // 下载中的任务表，下载队列中的path为key，线程Id为value
    private Dictionary<string, int> m_downloading_list2 = new Dictionary<string, int>();
    // 未下载的任务表，load_priority为key， ResFile为value
    private SortedDictionary<ulong, DownResInfo> m_unhandle_res_request_list = new SortedDictionary<ulong, DownResInfo>();
    // 未下载的后台任务表，享受打包时间heldtime小的文件下
    private SortedDictionary<ulong, DownResInfo> m_unhandle_back_res_request_list = new SortedDictionary<ulong, DownResInfo>();
    /// <summary>
    /// Maps a path to its key only for requests waiting in the background list, so
    /// CreateNewLoadQuest can find and remove one when a request with a priority below 5 arrives
    /// for the same path.
    /// </summary>
    private Dictionary<string, ulong> m_unhandle_res_key_list = new Dictionary<string, ulong>();
    // 已下载的任务队列，内部为download_file
    private Queue<DownResInfo> m_finish_queue = new Queue<DownResInfo>();
    /// <summary>
    /// Guards m_finish_queue, which AddToFinishQueue fills and Update drains.
    /// </summary>
    private readonly object m_finish_queue_locker = new object();
    // 下载工作器
    WWWDownloader2 m_downloader2 = new WWWDownloader2();
    /// <summary>
    /// Background downloader, created by the first StartDownLoadResSilence; background-list
    /// requests are started on it, so it must exist before UnHanlderResDownLoad reaches that list.
    /// </summary>
    WWWDownloader2 m_back_downloader2;
    // 文件存储队列
    private Queue<DownResInfo> m_file_to_write_queue = new Queue<DownResInfo>();
    private readonly object m_file_to_write_locker = new object();

    /// <summary>
    /// Per-call order: check the completion hook, dispatch one waiting request, update the
    /// downloaders, then drain finished results.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (_bDownloadFile)
        {
            // Fires only when both waiting lists and the in-flight list are empty; callbacks still
            // held in m_res_request_map do not hold it back.
            if (allResDownloadCallback != null && m_downloading_list2.Count == 0 && m_unhandle_res_request_list.Count == 0 && m_unhandle_back_res_request_list.Count == 0)
            {
                allResDownloadCallback();
                allResDownloadCallback = null;
            }
            UnHanlderResDownLoad();
            m_downloader2.OnUpdate();
            if (m_back_downloader2 != null)
            {
                m_back_downloader2.OnUpdate();
            }
            while (m_finish_queue.Count != 0)
            {
                DownResInfo down_info;
                lock (m_finish_queue_locker)
                {
                    down_info = m_finish_queue.Dequeue();
                }
                // Removing the path from the in-flight list frees a slot for UnHanlderResDownLoad
                // and lets a later CreateNewLoadQuest for it queue normally.
                m_downloading_list2.Remove(down_info.Path);

                // A failed result is requeued up to three times, so a path is tried at most four
                // times. Retries always go to the foreground list with a fresh key, even if the
                // request began in the background list, and the callbacks wait in
                // m_res_request_map for the final outcome.
                if (down_info.Result != DownloadResult.SUCCESS && down_info.RetryTime < 3)
                {
                    down_info.RetryTime++;
                    ulong key = CombineLoadPriority(down_info.priority);
                    m_unhandle_res_request_list.Add(key, down_info);
                    QLog.Log("[key-path] Retry_Download_Resource: {0}", down_info.Path);
                }
                else
                {
                    // Callbacks are keyed by the normalized path. Each queued callback gets the
                    // same DownResInfo, whether it succeeded or not, and the entry is then
                    // removed, so a later request starts a fresh download.
                    string id = CommonProxy.NormalizePath(down_info.Path);

                    if (m_res_request_map.ContainsKey(id))
                    {
                        Queue<DownloadFileCompleteCallback> callback_queue = m_res_request_map[id];
                        while (callback_queue.Count != 0)
                        {
                            DownloadFileCompleteCallback callback = callback_queue.Dequeue();
                            callback(down_info);
                        }

                        m_res_request_map.Remove(id);
                    }
                    else
                    {
                        QLog.Log("[key-path] ResService callback error, not in callback queue  {0}", id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the request from the remote table: a path missing there gets an empty md5 and version
    /// 0, and the output goes to the writable location for the normalized path.
    /// </summary>
    public void CreateNewLoadQuest(string path, AssetPRI priority, DownloadFileCompleteCallback callback)
    {
        path = CommonProxy.NormalizePath(path); //归一化
        CreateNewLoadQuest(new DownResInfo()
        {
            Path = path,
            md5 = GetRemoteResMd5(path),
            priority = (int)priority,
            version = GetRemoteResVersion(path),
            OutputPath = CommonProxy.GetWritablePath(path),
            Callback = callback
        });
    }

    /// <summary>
    /// Handles three cases by the path's state. If it is already in flight, only the callback is
    /// added. If it is already waiting, the callback is added, and a background entry moves to the
    /// foreground list when the new priority is below 5. Otherwise it is queued in the foreground
    /// list for priority below 5, or the background list for 5 and above. Example: a path waiting
    /// in the background at priority 6, requested again at priority 2, is queued in the foreground
    /// under a new key.
    /// </summary>
    public void CreateNewLoadQuest(DownResInfo data)
    {
        string path = CommonProxy.NormalizePath(data.Path);    // 确保归一化，处理路径问题
        data.Path = path;
        if (m_downloading_list2.ContainsKey(data.Path))
        {
            AddToRequestMap(data);
            return;
        }
        if (m_res_request_map.ContainsKey(path))
        {
            if (m_unhandle_res_key_list.ContainsKey(data.Path))
            {
                ulong old_key = m_unhandle_res_key_list[data.Path];
                // Promotion queues the new DownResInfo, so its md5 and output path replace the
                // waiting one's; a path already waiting in the foreground list is not queued
                // again.
                if (data.priority < 5)
                {
                    m_unhandle_back_res_request_list.Remove(old_key);
                    m_unhandle_res_key_list.Remove(data.Path);
                    old_key = CombineLoadPriority(data.priority);
                    m_unhandle_res_request_list.Add(old_key, data);
                }
            }
        }
        else
        {
            ulong key = CombineLoadPriority(data.priority);
            if (data.priority >= 5)
            {
                m_unhandle_back_res_request_list.Add(key, data);
                m_unhandle_res_key_list.Add(data.Path, key);
            }
            else
            {
                m_unhandle_res_request_list.Add(key, data);
            }
        }
        AddToRequestMap(data);
    }

    /// <summary>
    /// Creates the path's callback queue on first use and skips a callback already present, judged
    /// by delegate equality, so a caller asking twice is notified once.
    /// </summary>
    private void AddToRequestMap(DownResInfo data)
    {
        if (!m_res_request_map.ContainsKey(data.Path))
        {
            m_res_request_map.Add(data.Path, new Queue<DownloadFileCompleteCallback>());
        }
        // 避免同一目标路径添加相同的回调函数
        if (data.Callback != null && !m_res_request_map[data.Path].Contains(data.Callback))
        {
            m_res_request_map[data.Path].Enqueue(data.Callback);
        }
    }

    /// <summary>
    /// Sums, as an int, the bytes m_downloader2 reports for the thread id recorded with each
    /// in-flight path.
    /// </summary>
    public int GetDownloadingSize()
    {
        int BytesDownloaded = 0;
        foreach (KeyValuePair<string, int> kvp in m_downloading_list2)
        {
            BytesDownloaded += (int)m_downloader2.GetByteDownloaded(kvp.Value);
        }
        return BytesDownloaded;
    }

    /// <summary>
    /// The enqueue is locked because Update dequeues under the same lock; results are acted on only
    /// in a later Update.
    /// </summary>
    public void AddToFinishQueue(DownResInfo down_info)
    {
        lock (m_finish_queue_locker)
        {
            m_finish_queue.Enqueue(down_info);
        }
    }

    /// <summary>
    /// Starts at most one request per call, and only while fewer than m_download_thread_num are in
    /// flight. The foreground list is served before the background list; within a list the smallest
    /// key goes first, which means the lowest priority number, then the oldest request.
    /// </summary>
    private void UnHanlderResDownLoad()
    {
        if (m_unhandle_res_request_list.Count == 0 && m_unhandle_back_res_request_list.Count == 0)
        {
            return;
        }
        if (m_downloading_list2.Count < m_download_thread_num)
        {
            DownResInfo info = null;
            int threadId = 0;
            if (m_unhandle_res_request_list.Count > 0)
            {
                ulong key = m_unhandle_res_request_list.Keys.First();
                info = m_unhandle_res_request_list[key];
                threadId = m_downloader2.StartRequestGetEx(info);
                m_unhandle_res_request_list.Remove(key);
            }
            else if (m_unhandle_back_res_request_list.Count > 0)
            {
                ulong key = m_unhandle_back_res_request_list.Keys.First();
                info = m_unhandle_back_res_request_list[key];
                threadId = m_back_downloader2.StartRequestGetEx(info);
                m_unhandle_back_res_request_list.Remove(key);
                m_unhandle_res_key_list.Remove(info.Path);
            }
            // A path already marked in flight keeps its earlier thread id.
            if (info != null && !m_downloading_list2.ContainsKey(info.Path))
            {
                m_downloading_list2.Add(info.Path, threadId);
            }
        }
    }

    public void HttpDownloadComplete(DownResInfo down_info)
    {
        QLog.Log("HttpDownloadComplete: {0}", down_info.Path);
        this.AddToFinishQueue(down_info);
    }


    /// <summary>
    /// Inits the local version json from streamingAsset
    /// </summary>
    void InitLocalVersionJson()
    {

        // Parsed as a map from path to ResInfo, so the entries carry md5, size and version fields.
        string resfileContent = FileHelperEx.Instance.ReadAllTextInStreamingAsset("pack/rawpack/local_res.json");
        local_res_list = JsonMapper.ToObject<Dictionary<string, ResInfo>>(resfileContent);
    }

    // -----
    // Remote Web there is a remote json file in Resource/version/remote/
    // -----

    // 加载远程资源表
    public void ReloadRemoteVersionJson()
    {
        // The file name is prefixed with the OS type from CommonProxy, and the table's keys are
        // copied into remoteFileList.
        string resfileContent = FileHelperEx.Instance.ReadAllText("version/remote/" + CommonProxy.GetOsType() + "_remote_file.json");
        remote_res_list = JsonMapper.ToObject<Dictionary<string, ResInfo>>(resfileContent);
        remoteFileList = remote_res_list.Keys.ToArray();
        QLog.Log("reload remote version json finish: {0}", remote_res_list.Count);
    }

    //加载后台下载任务记录
    public void ReloadRemainFileJson()
    {
        // A plain JSON array of paths, also chosen by OS type.
        string resfileContent = FileHelperEx.Instance.ReadAllText("version/remote/" + CommonProxy.GetOsType() + "_remain_file.json");
        remainFileList = JsonMapper.ToObject<string[]>(resfileContent);
    }

    /// <summary>
    /// The background downloader is created only once, so a later call with another threadNum keeps
    /// the first thread count; each call starts a new CheckRes pass.
    /// </summary>
    public void StartDownLoadResSilence(int threadNum)
    {
        QLog.Log("[KeyPath] ResService.StartDownLoadResSilence  threadNum[{0}]", threadNum);
        if (m_back_downloader2 == null)
        {
            m_back_downloader2 = new WWWDownloader2();
            m_back_downloader2.Start(threadNum);
        }
        CommonProxy.StartCoroutineFunc(CheckRes());
    }

    private IEnumerator CheckRes()
    {
        // Waits one frame before loading the remain list.
        yield return null;
        ReloadRemainFileJson();

        for (int i = 0; i < remainFileList.Length; i++)
        {
            // Yields on every even index, once per two files, so a long list is spread over
            // frames; a list of 5 yields at indexes 0, 2 and 4.
            if (i % 2 == 0)
            {
                yield return null;
            }
            string res = remainFileList[i];
            if (Singleton<ResService>.GetInstance().CheckIsNeedUpdate(res))
            {
                string path = res;
                // Files under /gui/ get DownloadPRI_VeryLow and all others DownloadPRI_Bottom;
                // CreateNewLoadQuest picks the list from the numeric value of that priority.
                AssetPRI priority = AssetPRI.DownloadPRI_Bottom;
                if (path.Contains("/gui/"))
                {
                    priority = AssetPRI.DownloadPRI_VeryLow;
                }
                CreateNewLoadQuest(path, priority, EachResDownload);
            }
        }
        // Armed after every needed file has been queued; Update fires it once both lists and the
        // in-flight list are empty.
        allResDownloadCallback = AllResDownLoad;
        QLog.Log("[keypath] Add all res in download list");
    }

    /// <summary>
    /// Any final failure clears the completion hook, so AllResDownLoad does not run for this pass.
    /// </summary>
    private void EachResDownload(DownResInfo info)
    {
        if (info.Result != DownloadResult.SUCCESS)
        {
            QLog.Log("[KeyPath] res download error  path[{0}]   error[{1}]", info.Path, info.Result);
            allResDownloadCallback = null;
        }
    }

    /// <summary>
    /// Marks the package as full, turns off scene and play resource downloading, and stops both
    /// downloaders' threads.
    /// </summary>
    private void AllResDownLoad()
    {
        CommonProxy.SetIsFullPackage(true);
        CommonProxy.SetbSceneResDownload(false);
        CommonProxy.SetbPlayResDownload(false);
        StopDownloadThread();
    }

    public void CheckRemainFileComplete()
    {
        CommonProxy.StartCoroutineFunc(CheckRemainFileCompleteCor());
    }

    /// <summary>
    /// Checks one file per frame. Only if none still needs an update does it set the same three
    /// flags as AllResDownLoad, without stopping the downloaders. remainFileList must already be
    /// loaded.
    /// </summary>
    public IEnumerator CheckRemainFileCompleteCor()
    {
        bool downloadComplete = true;
        for (int i = 0; i < remainFileList.Length; i++)
        {
            if (CheckIsNeedUpdate(remainFileList[i]))
            {
                QLog.Log("[KeyPath]CheckRemainFileCompleteCor file not download:  {0}", remainFileList[i]);
                downloadComplete = false;
            }
            yield return null;
        }
        if (downloadComplete)
        {
            QLog.Log("[KeyPath]Close remain file download");
            CommonProxy.SetbPlayResDownload(false);
            CommonProxy.SetbSceneResDownload(false);
            CommonProxy.SetIsFullPackage(true);
        }
        QLog.Log("[KeyPath]Check remian file download complete");
    }

    /// <summary>
    /// A database record wins; a version of 0, which also covers no row, falls back to the bundled
    /// table. Example: no row and a bundled version 3 gives 3.
    /// </summary>
    public int GetLocalResVersion(string path)
    {
        int version = GetLocalDBResVersion(path);
        return version == 0 ? GetLocalJsonResVersion(path) : version;
    }

    private int GetLocalDBResVersion(string path)
    {
        return GetUpdateFileInfo<int>(path, "version");                
    }

    /// <summary>
    /// A missing path throws from the indexer and is caught, giving 0, the same result as a null
    /// table.
    /// </summary>
    private int GetLocalJsonResVersion(string path)
    {
        try
        {
            if (local_res_list == null)
            {
                return 0;
            }

            ResInfo info = local_res_list[path];
            return Convert.ToInt32(info.version.ToString());
        }
        catch
        {
            return 0;
        }
    }

    private string GetLocalResMd5(string path)
    {
        return GetUpdateFileInfo<string>(path, "md5");        
    }

    /// <summary>
    /// Doubles single quotes so a value stays inside its SQL string literal, e.g. a'b becomes a''b;
    /// null is returned unchanged.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// The column name in key goes into the SQL unescaped, while file is escaped. No row gives
    /// default(T); otherwise the first row's value for that column is cast to T.
    /// </summary>
    public T GetUpdateFileInfo<T>(string file, string key)
    {
        string sqlStatement = string.Format("select {0} from update_file_info where path = '{1}'", key, EscapeSql(file));
        DataTable dt = SQLTools.Instance.ExecuteQuery(sqlStatement);
        T info = default(T);
        if (dt != null && dt.Rows != null && dt.Rows.Count != 0)
        {
            info = (T)dt[0][key];
        }
        return info;
    }

    /// <summary>
    /// Any failure, whether a path missing from the table or a null table, returns 0, which
    /// CheckIsNeedUpdate reads as not present remotely.
    /// </summary>
    public int GetRemoteResVersion(string path)
    {
        try
        {
            ResInfo info = remote_res_list[path];

            return Convert.ToInt32(info.version.ToString());
        }
        catch (Exception)
        {
            // why the resource is not exist?
            // check the Unity resource 
            // under develop on editor scene, the scene and played art resource are not generted

            return 0;
        }
    }

    /// <summary>
    /// A missing path gives an empty string.
    /// </summary>
    public string GetRemoteResMd5(string path)
    {
        try
        {
            return remote_res_list[path].md5.ToString();
        }
        catch (Exception)
        {
            // why the resource is not exist?
            // check the Unity resource 
            // under develop on editor scene, the scene and played art resource are not generted
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns 0 for a missing path, so BatchEnsureFileList counts no bytes for it.
    /// </summary>
    public int GetRemoteResSize(string path)
    {
        try
        {
            ResInfo info = remote_res_list[path];
            return Convert.ToInt32(info.size.ToString());
        }
        catch (Exception)
        {
            return 0;
        }
    }


    /// <summary>
    /// Writes the path's database record with replace into and marks the path as persistent data in
    /// the status cache, so later reads use the written copy without a fresh lookup.
    /// </summary>
    public void UpdateRes(string path, Int32 version, string md5)
    {
        string sqlStatement = string.Format("replace into update_file_info(path, version, md5) values('{0}', {1}, '{2}')", EscapeSql(path), version, EscapeSql(md5));
        SQLTools.Instance.ExecuteQuery(sqlStatement);
        ResourceStatusCacheDict[path] = LocalResourceStatus.READ_PERSISTENTDATA;
    }

    /// <summary>
    /// Field names match the keys in both version JSON tables, which JsonMapper maps by name.
    /// </summary>
    private struct ResInfo
    {
        public string md5;
        public int size;
        public int version;
    }

    /// <summary>
    /// A stored 0, or no row, falls back to the version shipped in streaming assets, which must
    /// parse as an integer.
    /// </summary>
    public int GetGlobalVersion()
    {
        int localVersion = GetClientInfo("local_version");
        
        if (localVersion == 0)
        {
            //this version repsent the local resource version with apk package
            localVersion = Convert.ToInt32(FileHelperEx.Instance.ReadAllTextInStreamingAsset("version/version.txt"));
        }
        return localVersion;
    }

    public void SetGlobalVersion(int version)
    {
        SetClientInfo("local_version", version);
			
    }

    public int GetOriginVersion()
    {
        return GetClientInfo("origin_version");
    }

    public void SetOriginVersion(int version)
    {
        SetClientInfo("origin_version", version);
    }

    public void SetTempVersion(int version)
    {
        SetClientInfo("tmp_version", version);
    }

    public int GetTempVersion()
    {
        return GetClientInfo("tmp_version");
    }

    public int GetOriginLevel()
    {
        return GetClientInfo("origin_level");
    }

    public void SetOriginLevel(int level)
    {
        SetClientInfo("origin_level", level);
    }

    public int GetLocalLevel()
    {
        return GetClientInfo("local_level");
    }

    public void SetLocalLevel(int level)
    {
        SetClientInfo("local_level", level);
    }

    /// <summary>
    /// True when the first_game value is 0 or absent.
    /// </summary>
    public bool CheckFirstEnterGame()
    {
        return GetClientInfo("first_game") == 0;
    }

    /// <summary>
    /// The flag is inverted when stored: true writes 0, so CheckFirstEnterGame keeps returning
    /// true, and false writes 1.
    /// </summary>
    public void SetFirstEnterGameFlag(bool flag)
    {
        int iFlag = 0;
        if (!flag)
            iFlag = 1;
        SetClientInfo("first_game", iFlag);
    }

    /// <summary>
    /// Shared by every client_info getter; a missing row yields 0.
    /// </summary>
    private int GetClientInfo(string key)
    {
        string sqlStatement = string.Format("select info_value from client_info where info_type = '{0}'", EscapeSql(key));
        DataTable dt = SQLTools.Instance.ExecuteQuery(sqlStatement);
        int info = 0;
        if (dt != null && dt.Rows != null && dt.Rows.Count != 0)
        {
            info = (int)dt[0]["info_value"];
        }
        return info;
    }

    private void SetClientInfo(string key, int value)
    {
        QLog.Log(string.Format("[KeyPath] set {0} with {1}", key, value));
        string sqlStatement = string.Format("replace into client_info(info_type, info_value) values('{0}', {1})", EscapeSql(key), value);
        SQLTools.Instance.ExecuteQuery(sqlStatement);
    }

    #region Optimize

    /// <summary>
    /// Builds a sort key whose top byte is 255 - (7 - priority), so priority 0 gives 248 and
    /// priority 5 gives 253; the low bits take the next counter value. Example: priority 2 with the
    /// counter reaching 10 gives (250 &lt;&lt; 56) | 10, which sorts before every priority-3 key
    /// and after earlier priority-2 keys.
    /// </summary>
    private ulong CombineLoadPriority(int priority)
    {
        ulong key = 255ul - (7ul - (ulong)priority);
        key <<= 56;
        return key |= ++m_res_request_handle_count;
    }

    /// <summary>
    /// Recovers the priority from a key's top byte; a top byte of 250 gives 7 - 5 = 2.
    /// </summary>
    private static ulong UnCombineLoadPriority(ulong val)
    {
        val >>= 56;
        return 7ul - (255ul - val);
    }

    /// <summary>
    /// 检测资源是否要更新
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public bool CheckIsNeedUpdate(string file)
    {
        // The remote table is looked up with the normalized path; the original file is passed on
        // and normalized again.
        string normalPath = CommonProxy.NormalizePath(file);
        int remoteVersion = GetRemoteResVersion(normalPath);
        return CheckIsNeedUpdate(file, remoteVersion);            
    }

    public bool CheckIsNeedUpdate(string file, int remoteVersion)
    {
        string normalPath = CommonProxy.NormalizePath(file);

        // A file absent from the remote table is never reported as needing an update.
        if (remoteVersion == 0)
        {
            QLog.Log("[KeyPath]CheckIsNeedUpdate remote version not exist   {0} ", file);
            return false;
        }

        // local version
        int localVersion = GetLocalResVersion(normalPath);
        // Only a strictly newer remote version counts: remote 5 against local 4 is true, remote 4
        // against local 4 is false.
        return remoteVersion > localVersion ? true : false;        
    }

    /// <summary>
    /// Appends to output_filelist without clearing it, so the logged count includes earlier
    /// entries; the return value sums the remote sizes of only the files added in this call.
    /// </summary>
    public int BatchEnsureFileList(string[] filelist, ref List<string> output_filelist)
    {
        QLog.Log("[KeyPath] BatchEnsureFileList input_filelist_count[{0}]", filelist.Count());
        int bytesNeedDownload = 0;
        for (int i = 0; i < filelist.Length; i++)
        {
            string path = CommonProxy.NormalizePath(filelist[i]);
            if (CheckIsNeedUpdate(filelist[i]))
            {
                output_filelist.Add(path);
                bytesNeedDownload += GetRemoteResSize(path);
            }
        }
        QLog.Log("[KeyPath] BatchEnsureFileList output_filelist_count[{0}]  download_size[{1}]", output_filelist.Count, bytesNeedDownload);
        return bytesNeedDownload;
    }

    /// <summary>
    /// Get the file location
    /// Where Is the file? in streamingAsset or persistentDataPath
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public LocalResourceStatus GetLocalResourceStatus(string path)
    {
        {
            //check cache if cached
            if (ResourceStatusCacheDict.ContainsKey(path))
                return ResourceStatusCacheDict[path];
        }

        {
            //local cache not contains the needed resource, query the database to get resource status

            string normalPath = CommonProxy.NormalizePath(path);
            // The cache is keyed by the path as passed, while the lookups use its normalized form.
            // Both versions 0 means not found; otherwise a database version at least as high as
            // the bundled one selects persistent data. Example: database 3 and bundled 2 gives
            // persistent data, while database 0 and bundled 2 gives streaming assets.
            int localDBResVersion = GetLocalDBResVersion(normalPath);
            int localJsonResVersion = GetLocalJsonResVersion(normalPath);

            if (localJsonResVersion == 0 && localDBResVersion == 0)
            {
                //resource not exist
                ResourceStatusCacheDict.Add(path, LocalResourceStatus.RESOURCE_NOT_FOUND);
                return LocalResourceStatus.RESOURCE_NOT_FOUND;
            }

            //otherwise
            if (localDBResVersion >= localJsonResVersion)
            {
                ResourceStatusCacheDict.Add(path, LocalResourceStatus.READ_PERSISTENTDATA);
                return LocalResourceStatus.READ_PERSISTENTDATA;
            }
            else
            {
                ResourceStatusCacheDict.Add(path, LocalResourceStatus.READ_STREAMINGASSETS);
                return LocalResourceStatus.READ_STREAMINGASSETS;
            }
        }
    }

    /// <summary>
    /// clear the cache dict
    /// </summary>
    public void ClearResourceStatusCache()
    {
        // Cached statuses are never recomputed, so this must be called after database records
        // change other than through UpdateRes.
        if (ResourceStatusCacheDict != null)
        {
            ResourceStatusCacheDict.Clear();
        }
    }

    public byte[] ReadFileWithVersion(string path)
    {
        // Reading from outside skips the version lookup and reads the path through
        // FileHelperEx.ReadAllBytes.
        if (BResReadOutSide)
        {
            return FileHelperEx.Instance.ReadAllBytes(path);
        }

        // Persistent data is read with ReadAllBytes; any other status, including not found, reads
        // from streaming assets.
        LocalResourceStatus status = GetLocalResourceStatus(path);
        if (GetLocalResourceStatus(path) == LocalResourceStatus.READ_PERSISTENTDATA)
        {
            return FileHelperEx.Instance.ReadAllBytes(path);
        }
        return FileHelperEx.Instance.ReadAllBytesInStreamingAsset(path);
    }

    /// <summary>
    /// return the real local path
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public string GetFilePathWithVersion(string path)
    {
        // Reading from outside returns the readable path without consulting versions.
        if (BResReadOutSide)
        {
            return CommonProxy.GetReadablePath(path);
        }

        LocalResourceStatus status = GetLocalResourceStatus(path);
        if (GetLocalResourceStatus(path) == LocalResourceStatus.READ_PERSISTENTDATA)
        {
            return CommonProxy.GetWritablePath(path);
        }

        // scripts path patch
        if (path.StartsWith("/scriptspak"))
        {
            path = path.Replace("scriptspak", "scriptspak");
            return CommonProxy.GetWritablePath(path);
        }

        // All remaining paths, including those with no version record, resolve to the read-only
        // location.
        return CommonProxy.GetReadOnlyPath(path);
    }

    #endregion

    /// <summary>
    /// Closes the database when the object is finalized.
    /// </summary>
    ~ResService()
    {
        Stop();
    }

    public void Stop()
    {
        SQLTools.Instance.CloseDB();
    }

    public void StopWriteDB()
    {
    }

    /// <summary>
    /// Clears the queues before destroying the downloaders; the background one is destroyed only if
    /// it was created.
    /// </summary>
    public void OnDestroy()
    {
        StopDownloadOrWriteFile();
        m_downloader2.OnDestroy();

        if (m_back_downloader2 != null)
        {
            m_back_downloader2.OnDestroy();
        }
    }
};

/*
 * Per-frame download queue. AddBatchDownload loads a list, drops paths that resolve outside the
 * writable root and keeps a separate copy of unfinished entries. Each Update sends one file to
 * ResService, or completes it at once when the local copy is current, and refreshes a speed
 * average each second. EachFileDownloadComplete adds up sizes and periodically writes the
 * unfinished list to tmp_download.json with the remote version as temp version, which
 * ConfigRequestState.DoUpdateStaff uses to resume. It fires the batch callback on the last success
 * or the first failure, then calls Reset.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 下载队列，记录可以下载的文件和总共需要下载的文件
/// </summary>
public class DiffFileList
{
    /// <summary>
    /// Sum of the entry sizes, kept up to date by callers: GoToDownload adds to it and
    /// AddBatchDownload subtracts filtered entries.
    /// </summary>
    public int size;
    public FileType file_type;
    public Dictionary<string, DataInfo> list = new Dictionary<string, DataInfo>();

    public DiffFileList(DiffFileList list)
    {
        // Copies the dictionary, so removing entries from the copy leaves the source list
        // unchanged.
        this.list = new Dictionary<string, DataInfo>(list.list);
        this.file_type = list.file_type;
        this.size = list.size;
    }

    public DiffFileList()
    {

    }
}

/// <summary>
/// 实现资源下载管理接口
/// </summary>
public class DownloadManager : Singleton<DownloadManager>
{
    // 网速历史记录的个数
    const int MaxHistorySize = 5;

    // 所有文件下载成功，主要委托函数
    public delegate void DownloadNecessaryComplete();

    // 所有文件下载成功后回调接口
    DownloadAllComplete _downloadAllCallback;

    // 下载管理是否空闲
    bool _isDownloading = false;

    // 当前下载文件队列长度
    DiffFileList _downloadList = new DiffFileList();

    // 当前暂停前未下载完成的列表
    DiffFileList _unfinishList = new DiffFileList();

    // 需下载总大小
    float _totalDownSize = 0f;

    // 当前速度
    float _currentDownSpeed = 0f;

    // 全局下载速度
    float _globalDownSpeed = 0f;

    // 总的网速计时器
    float _lastCalcTime = 0f;

    // 所有在当前机器下载的文件大小
    float _lastCalcDownSize = 0;

    // 当前下载文件大小
    int _currentDownSize = 0;

    // 实际下载文件大小
    int _actualDownSize = 0;

    // 开始下载时间
    float _calBeginTime = 0;

    // 计算一共需要下载文件的个数
    private int _needDownloadCount = 0;

    // 实际下载文件个数
    private int _actualDownloadCount = 0;

    // 暂存的列表
    private string[] _zipList;

    // 下载列表数目储存次数
    private int _downloadStoreCount = 0;

    // 获取当前下载总容量
    public float TotalDownSize
    {
        get
        {
            return _totalDownSize;
        }
        set
        {
            _totalDownSize = value;
        }
    }
    public float GetTotalDownSize()
    {
        return TotalDownSize;
    }

    // 获取当前已下载的容量
    public float ShowDownSize
    {
        get
        {
            // Converts bytes to megabytes in 8 KB steps. For example, 3,145,728 bytes >> 13 gives
            // 384, and 384 / 128 gives 3.0.
            return ((_currentDownSize>>13) / 128f);
        }
    }
    public float GetShowDownSize()
    {
        return ShowDownSize;
    }

    // 获取当前速度
    public float ShowDownSpeed
    {
        get
        {
            // Blends 80% of the average since Reset with 20% of the five-second average, both in
            // bytes per millisecond.
            return 0.8f * _globalDownSpeed + 0.2f * _currentDownSpeed;
        }
    }
    public float GetShowDownSpeed()
    {
        return ShowDownSpeed;
    }

    /// <summary>
    /// Sliding window of the last five one-second samples, with the newest at the end.
    /// </summary>
    private float[] _historySpeedPerSec = new float[MaxHistorySize];

    #region 接口实现

    /// <summary>
    /// 初始化下载管理器
    /// </summary>
    public void Reset()
    {
        _totalDownSize = 0;
        _currentDownSpeed = 0;
        _globalDownSpeed = 0;
        _needDownloadCount = 0;
        _actualDownloadCount = 0;
        _currentDownSize = 0;
        _actualDownSize = 0;
        // Start time in milliseconds, used as the base for the global speed.
        _calBeginTime = Time.time * 1000;
        _isDownloading = false;
        if (null != _downloadList)
        {
            // Clears the lists in place. AddBatchDownload uses the caller's DiffFileList object
            // itself, so this also empties that object.
            _downloadList.list.Clear();
            _downloadList.size = 0;
        }

        if (null != _unfinishList)
        {
            _unfinishList.list.Clear();
            _unfinishList.size = 0;
        }

        // A value of 0 falls back to 3, so the modulo in EachFileDownloadComplete never divides by
        // zero.
        _downloadStoreCount = Convert.ToInt32(Singleton<LuaScriptMgr>.Instance.GetLuaTable("ConfigTable")["EngineModule.download_store_count"]);
        if (_downloadStoreCount == 0)
        {
            _downloadStoreCount = 3;
        }

    }

    /// <summary>
    /// 更新接口
    /// </summary>
    public void Update()
    {
        // 读取下载队列首部
        if (_downloadList.list.Count != 0)
        {
            // Takes one entry per call, the first key the dictionary yields.
            string ResName = _downloadList.list.Keys.First();

            // 构造新的下载资源信息
            DownResInfo dataInfo = new DownResInfo();
            dataInfo.Path = ResName;
            dataInfo.md5 = _downloadList.list[dataInfo.Path].md5.ToString();
            dataInfo.priority = int.Parse(_downloadList.list[dataInfo.Path].priority.ToString());
            dataInfo.version = int.Parse(_downloadList.list[dataInfo.Path].version.ToString());
            dataInfo.OutputPath = Util.GetWritablePath(dataInfo.Path);
            // 下掉远程配置表的路径有 // 问题
            dataInfo.OutputPath = dataInfo.OutputPath.Replace("//", "/");

            // 文件类型
            dataInfo.FileType = _downloadList.file_type;
            // 设置文件下载完毕回调
            dataInfo.Callback = new DownloadFileCompleteCallback(EachFileDownloadComplete);

            // 从下载队列中移除
            _downloadList.list.Remove(ResName);

            // 缩短断开后继续检查资源的版本的流程
            if (File.Exists(Util.GetWritablePath(dataInfo.Path)) && !ResService.Instance.CheckIsNeedUpdate(dataInfo.Path, dataInfo.version))
            {
                // A local file that is already current counts as downloaded, using the remote
                // size. Completion runs synchronously, and the speed update is skipped for this
                // frame.
                dataInfo.Result = DownloadResult.SUCCESS;
                dataInfo.Size = ResService.Instance.GetRemoteResSize(dataInfo.Path);
                EachFileDownloadComplete(dataInfo);
                return;
            }
            else
            {
                dataInfo.Result = DownloadResult.UNHANDLE;
                // 由资源服务器处理这次下载
                ResService.Instance.CreateNewLoadQuest(dataInfo);
            }
        }

        // 计算网速
        if (_isDownloading)
        {
            int calcSpanTime = 1000;
            float currentTime = Time.time * 1000;
            // Takes a speed sample only once at least 1000 ms have passed since the last one.
            if (currentTime >= (_lastCalcTime + calcSpanTime))
            {
                float calcTime = currentTime - _lastCalcTime;

                // Adds the bytes ResService is still downloading, so the sample also reflects
                // files in progress.
                float currentDownSize = _actualDownSize + ResService.Instance.GetDownloadingSize();
                float downSizePreSec = 0f;
                if (currentDownSize > _lastCalcDownSize)
                {
                    downSizePreSec = currentDownSize - _lastCalcDownSize;
                    _lastCalcTime = currentTime;
                    _lastCalcDownSize = currentDownSize;
                }
                else
                {
                    // When nothing new arrived, the sample is 0 and only the timestamp moves on.
                    downSizePreSec = 0;
                    _lastCalcTime = currentTime;
                }

                if (calcTime != 0)
                {
                    for (int i = 1; i < MaxHistorySize; i++)
                    {
                        _historySpeedPerSec[i - 1] = _historySpeedPerSec[i];
                    }
                    // The newest sample goes into the last slot and all five are averaged. For
                    // example, samples 0,0,0,0,500 give 100, so the first seconds are damped.
                    _historySpeedPerSec[MaxHistorySize - 1] = (float)downSizePreSec / calcTime;
                    float historySpeed = 0f;
                    for (int i = 0; i < MaxHistorySize; i++)
                    {
                        historySpeed += _historySpeedPerSec[i];
                    }
                    _currentDownSpeed = historySpeed / MaxHistorySize;
                }
                if (currentTime - _calBeginTime != 0)
                {
                    // Uses only completed bytes over the time since Reset.
                    _globalDownSpeed = _actualDownSize / (currentTime - _calBeginTime);
                }
            }
        }
    }

    /// <summary>
    /// 添加下载文件
    /// </summary>
    /// <param name="downloadList"></param>
    public void AddBatchDownload(DiffFileList downloadList, DownloadAllComplete allCallback, FileType fileType = FileType.NormalFile)
    {
        // Reset comes first, so any earlier queue and counters are dropped.
        Reset();

        // 获取新添加列表文件
        _downloadList = downloadList;
        // The keys are copied first so entries can be removed inside the loop; the total size is
        // reduced by each rejected entry.
        foreach (string key in _downloadList.list.Keys.ToArray<string>())
        {
            if (!IsInsideWritableRoot(key))
            {
                QLog.Log("[KeyPath] skip download outside writable path: {0}", key);
                _downloadList.size -= _downloadList.list[key].size;
                _downloadList.list.Remove(key);
            }
        }
        _downloadList.file_type = fileType;
        // Same bytes-to-megabytes conversion as ShowDownSize.
        _totalDownSize = (_downloadList.size >> 13)/128f;
        QLog.Log("need to download: {0} M",_totalDownSize);

        _downloadAllCallback = allCallback;
        _needDownloadCount = _downloadList.list.Count;
        _isDownloading = true;

        // 压缩文件则保存文件列表
        if (fileType == FileType.ZipFile)
        {
            _zipList = _downloadList.list.Keys.ToArray<string>();
        }

        // An empty batch reports success at once, with no file list, and stops here.
        if (_needDownloadCount == 0)
        {
            _isDownloading = false;
            _downloadAllCallback(DownloadResult.SUCCESS, null);
            return;
        }

        // The unfinished copy is made after filtering, so it matches the queue.
        _unfinishList = new DiffFileList(_downloadList);
    }
    public void AddBatchDownload(string[] downloadList, int size, DownloadAllComplete allCallback, FileType fileType = FileType.NormalFile)
    {
        Reset();
        _downloadAllCallback = allCallback;
        _needDownloadCount = downloadList.Length;
        _isDownloading = true;
        for (int i = 0; i < downloadList.Length; ++i)
        {
            DataInfo info = new DataInfo();
            string path = downloadList[i];
            if (!IsInsideWritableRoot(path))
            {
                QLog.Log("[KeyPath] skip download outside writable path: {0}", path);
                // Rejected paths are taken off the expected count, so completion can still be
                // reached.
                _needDownloadCount--;
                continue;
            }
            // MD5 and version come from ResService's remote info. DataInfo.size stays unset, and
            // the total comes from the size argument.
            info.md5 = ResService.Instance.GetRemoteResMd5(path);
            info.priority = 0;
            info.version = ResService.Instance.GetRemoteResVersion(path);
            // A path repeated in the array is queued only once.
            if (!_downloadList.list.ContainsKey(path))
            {
                _downloadList.list.Add(path, info);
            }
            if (!_unfinishList.list.ContainsKey(path))
            {
                _unfinishList.list.Add(path, info);
            }
        }
        _downloadList.file_type = fileType;
        _totalDownSize = (size>>13)/128f;

        // 压缩文件则保存文件列表
        if (fileType == FileType.ZipFile)
        {
            _zipList = _downloadList.list.Keys.ToArray<string>();
        }

        if (_needDownloadCount == 0)
        {
            _isDownloading = false;
            _downloadAllCallback(DownloadResult.SUCCESS, null);
        }
    }

    #endregion 

    /// <summary>
    /// 判断资源的输出路径是否位于可写目录之内
    /// </summary>
    /// <param name="resName"></param>
    /// <returns></returns>
    private static bool IsInsideWritableRoot(string resName)
    {
        try
        {
            string root = Util.GetWritablePath(string.Empty);
            // An empty root falls back to the current directory.
            string rootFull = Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root);
            // The trailing separator stops "/a/b" from matching "/a/bc/file" as a prefix.
            if (!rootFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !rootFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                rootFull += Path.DirectorySeparatorChar;
            }
            // Applies the same "//" collapse as Update, so the check tests the real output path.
            // GetFullPath resolves ".." segments before the comparison.
            string outputFull = Path.GetFullPath(Util.GetWritablePath(resName).Replace("//", "/"));
            return outputFull.StartsWith(rootFull, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            // Any path error counts as outside, so that entry is skipped.
            return false;
        }
    }

    /// <summary>
    /// 单个资源下载结束
    /// </summary>
    /// <param name="dataInfo"></param>
    private void EachFileDownloadComplete(DownResInfo dataInfo)
    {
        if (dataInfo.Result == DownloadResult.SUCCESS)
        {
            // _currentDownSize feeds the size display and _actualDownSize feeds the speed
            // averages; both get the same amount.
            _currentDownSize += (int)dataInfo.Size;

            // 更新实际下载文件大小
            _actualDownSize += (int)dataInfo.Size;
            _unfinishList.size -= dataInfo.Size;

            _actualDownloadCount++;
            _unfinishList.list.Remove(dataInfo.Path);

            // 每下载若干个文件记录一次未下载文件列表，保存到tmp_download.json文件，多次更新失败后下次更新时使用
            if (_actualDownloadCount % _downloadStoreCount == 0 && _unfinishList.list.Count != 0)
            {
                CommonConst.StringBuffer.Length = 0;
                JsonWriter writer = new JsonWriter(CommonConst.StringBuffer);
                JsonMapper.ToJson(_unfinishList, writer);
                FileHelperEx.Instance.WriteAllText("pack/rawpack/tmp_download.json", CommonConst.StringBuffer.ToString());
                // Sets the temp version to the remote version while the local version is still
                // old, which DoUpdateStaff treats as a download to resume.
                ResService.Instance.SetTempVersion(ClientInfo.remoteResVersion);
            }
            // Completion is counted by files, not bytes. Zip batches hand back the saved key list.
            if (_needDownloadCount == _actualDownloadCount)
            {
                // 压缩文件则将文件列表传出
                if (_downloadList.file_type == FileType.ZipFile)
                {
                    _downloadAllCallback(DownloadResult.SUCCESS, _zipList.ToArray<string>());
                }
                else
                {
                    _downloadAllCallback(DownloadResult.SUCCESS, null);
                }
                Reset();
            }
        }
        else
        {
            // Any single failure ends the whole batch with that result. The queue is cleared, and
            // tmp_download.json keeps its last saved state.
            _downloadAllCallback(dataInfo.Result, null);
            Reset();
        }
    }
}

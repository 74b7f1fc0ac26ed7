/*
 * Runs a pool of background threads that download files over HTTP GET. StartRequestGetEx builds a
 * request with a new id and URL, queues it under a lock and signals the threads. A worker takes
 * the request, streams the body through its own scratch buffer and adds each chunk to a per-id
 * byte counter. It then checks or computes the MD5, writes the file, and puts the result on
 * ResponseQueue. OnUpdate takes one result per call, drops its byte counter and passes it to
 * ResService; Start must run before any request is served, and OnDestroy clears the run flag so
 * the worker loops end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;
using System.IO;

public class WWWDownloader2
{
    /// <summary>
    /// Pending requests, filled by StartRequestGetEx and drained by the workers; every access in
    /// this class holds _httpThreadRequestLocker.
    /// </summary>
    public Queue<DownResInfoEx> RequestQueue = new Queue<DownResInfoEx>();
    private readonly object _httpThreadRequestLocker = new object();
    /// <summary>
    /// Finished requests, filled by the workers through AddToFinishQueue and drained by OnUpdate
    /// under _httpThreadResponseLocker.
    /// </summary>
    public Queue<DownResInfoEx> ResponseQueue = new Queue<DownResInfoEx>();
    private readonly object _httpThreadResponseLocker = new object();
    /// <summary>
    /// Auto-reset, so each Set releases at most one waiting worker; the others find new work
    /// through their 200 ms wait timeout.
    /// </summary>
    private readonly AutoResetEvent DownloadEvent = new AutoResetEvent(false);
    private readonly object _byteDownloadDicLocker = new object();
    /// <summary>
    /// Bytes received so far, keyed by request id; the entry is created when a worker starts the
    /// request and removed by OnUpdate.
    /// </summary>
    private readonly Dictionary<int, long> _byteDownloadedDic = new Dictionary<int, long>();

    public static int threadStackSize = 8192000;
    /// <summary>
    /// Thread count used by the parameterless Start.
    /// </summary>
    public static int threadNum = 1;

    private List<Thread> _threads;
    private bool _threadStartFlag;
    private List<byte[]> _bufferList;
    /// <summary>
    /// Ids start at 0 and go up by one per request.
    /// </summary>
    private int _requestId;
    public void Start()
    {
        Start(threadNum);
    }

    public void Start(int threadNum)
    {
        // This is a process-wide setting, so it also affects other HttpWebRequest users in the
        // same process.
        ServicePointManager.DefaultConnectionLimit = 50;

        _threadStartFlag = true;

        if (_threads == null)
        {
            _threads = new List<Thread>();
        }

        // Buffers are added until the list holds one per thread, so a later Start with a larger
        // threadNum gets buffers for its new workers.
        if (_bufferList == null)
        {
            _bufferList = new List<byte[]>();
        }

        for (int i = _bufferList.Count; i < threadNum; ++i)
        {
            byte[] buffer = new byte[4096];
            _bufferList.Add(buffer);
        }

        // Slots whose thread is still alive are left alone and dead ones are replaced, so calling
        // Start again does not double the workers. The index i becomes the thread id and picks
        // _bufferList[i]. A smaller threadNum does not stop threads that are already running.
        for (int i = 0; i < threadNum; ++i)
        {
            if(i >= _threads.Count)
            {
                Thread thread = new Thread(HandleHttpRequest, threadStackSize) { IsBackground = true };
                thread.Start(i);
                _threads.Add(thread);
            }
            else if(!_threads[i].IsAlive)
            {
                _threads[i] = new Thread(HandleHttpRequest, threadStackSize) { IsBackground = true };
                _threads[i].Start(i);
            }

        }
        QLog.Log("key-path>>>>HttpRequest Start With {0} Thread", threadNum);
    }


    void HandleHttpRequest(object status)
    {
        int threadId = (int)status;
        QLog.Log("HttpRequest Thread {0} Start", threadId);

        // The flag is checked once per loop, so after it is cleared a thread exits only when its
        // current download or 200 ms wait ends.
        while (this._threadStartFlag)
        {
            DownResInfoEx data;
            bool needWait;

            lock (_httpThreadRequestLocker)
            {
                if (this.RequestQueue.Count == 0)
                {
                    data = null;
                    needWait = true;
                }
                else
                {
                    data = this.RequestQueue.Dequeue();
                    needWait = false;
                }
            }
            // The wait happens outside the lock, so StartRequestGetEx can still enqueue work
            // meanwhile. After the wait, data is null and the loop goes back to check the queue.
            if (needWait)
            {
                DownloadEvent.WaitOne(200);
            }
            if(data != null) {
                // Records which worker runs the request, so StartRequestInThread uses only this
                // worker's scratch buffer.
                data.ThreadId = threadId;
                StartRequestInThread(data);
            }
        }

        QLog.Log(string.Format("[KeyPath] Download thread {0} stop", threadId));
    }


	public int StartRequestGetEx(DownResInfo request)
	{
        var requestData = new DownResInfoEx(request);
        requestData.Id = GetRequestId();
        // Requests that have been retried get a URL built with the third argument set to true.
        if (request.RetryTime > 0) {
            requestData.Url = CommonProxy.GetHTTPDownloadPath(requestData.Path, requestData.version, true);
        }
        else {
            requestData.Url = CommonProxy.GetHTTPDownloadPath(requestData.Path, requestData.version, false);
        }
        QLog.Log("[key-path]WWWDownloader2 Request Enqueue {0}", requestData.Url);

		lock(_httpThreadRequestLocker)
		{
			this.RequestQueue.Enqueue(requestData);
		}
		// The signal is sent after the lock is released; the returned id is the key for
		// GetByteDownloaded.
		this.DownloadEvent.Set();
		return requestData.Id;
	}

    private int GetRequestId()
    {
        return _requestId++;
    }

    /// <summary>
    /// Returns 0 for an id that no worker has started yet, or whose result OnUpdate has already
    /// taken.
    /// </summary>
    public long GetByteDownloaded(int requestId)
    {
        long downloadCount = 0;
        lock(_byteDownloadDicLocker)
        {
            if(_byteDownloadedDic.ContainsKey(requestId))
            {
                downloadCount = _byteDownloadedDic[requestId];
            }
        }

        return downloadCount;
    }

	void StartRequestInThread(DownResInfoEx requestData)
	{
        HttpWebRequest request = null;
        HttpWebResponse response = null;
        try
        {
            request = (HttpWebRequest)WebRequest.Create(requestData.Url);
            request.Credentials = CredentialCache.DefaultCredentials;
            // The setting is in seconds and Timeout wants milliseconds, so 30 becomes 30000.
            request.Timeout = ResService.GetInstance().ResDownloadTimeoutSecond * 1000;
            request.Proxy = null;
            request.KeepAlive = true;
            request.Method = "GET";

            // The counter is created before GetResponse, so progress reads 0 while the server has
            // not yet replied.
            lock(_byteDownloadDicLocker)
            {
                if(!_byteDownloadedDic.ContainsKey(requestData.Id))
                {
                    _byteDownloadedDic.Add(requestData.Id, 0);
                }
            }

            using(response = (HttpWebResponse)request.GetResponse())
            {
                Stream receiveStream = response.GetResponseStream();
                if (receiveStream == null)
                {
                    QLog.Log("receive stream is null!!");
                    requestData.Result = DownloadResult.FAILED;
                    AddToFinishQueue(requestData);
                    return;
                }

                Array.Clear(_bufferList[requestData.ThreadId], 0, _bufferList[requestData.ThreadId].Length);
                byte[] buffer;
                using (MemoryStream ms = new MemoryStream())
                {
                    int readCount = 0;
                    // Reads up to 4096 bytes per call; a 10000-byte body arrives as 4096, 4096 and
                    // 1808. Each chunk is added to the counter before it is copied into the
                    // MemoryStream.
                    while ((readCount = receiveStream.Read(_bufferList[requestData.ThreadId], 0, _bufferList[requestData.ThreadId].Length)) > 0)
                    {
                        lock(_byteDownloadDicLocker)
                        {
                            _byteDownloadedDic[requestData.Id] = _byteDownloadedDic[requestData.Id] + readCount;
                        }

                        ms.Write(_bufferList[requestData.ThreadId], 0, readCount);
                    }

                    buffer = ms.ToArray();
                }

                //add MD5 validate;
                if (ResService.GetInstance().BCheckMd5)
                {
                    // Both hashes are lowercased, so the comparison ignores case.
                    string currentMd5 = CommonProxy.MD5Buffer(ref buffer).ToLower();
                    string requestMd5 = requestData.md5.ToLower();

                    if (currentMd5 == requestMd5)
                    {
                        requestData.Result = DownloadResult.SUCCESS;
                        GetStreamComplete(buffer, requestData);
                    }
                    else
                    {
                        QLog.Log("[KeyPath]md5 error: {0}", requestData.Path);
                        QLog.Log("[KeyPath]md5 1: {0}", currentMd5);
                        QLog.Log("[KeyPath]md5 2: {0}", requestMd5);

                        requestData.Result = DownloadResult.MD5_NOT_MATCH;
                        // A null buffer makes GetStreamComplete do nothing, so no file is written
                        // and Size and Buffer keep the values copied from the original request.
                        GetStreamComplete(null, requestData);
                    }
                }
                else
                {
                    // The computed hash is stored, so UpdateRes in GetStreamComplete records the
                    // MD5 of the bytes actually received.
                    requestData.md5 = CommonProxy.MD5Buffer(ref buffer).ToLower();
                    requestData.Result = DownloadResult.SUCCESS;
                    GetStreamComplete(buffer, requestData);
                }

                AddToFinishQueue(requestData);
            }

            
        }
        catch(WebException ex)
        {
            QLog.Log("http request WebException {0} error {1}", requestData.Path, ex.Message);
            requestData.Error = ex.Message;
            requestData.Result = DownloadResult.FAILED;
            AddToFinishQueue(requestData);
        }
        catch (Exception ex)
        {
            QLog.Log("http request Exception {0} error {1}", requestData.Path, ex.Message);
            QLog.Log(ex.StackTrace);
            requestData.Error = ex.Message;
            requestData.Result = DownloadResult.FAILED;
            AddToFinishQueue(requestData);
        }
        finally
        {
            // Runs on every path, including after the using block has already disposed the
            // response.
            if(request != null)
                request.Abort();
            if (response != null)
                response.Close();
        }
	}

    /// <summary>
    /// Only fills in results with data. A file write that fails turns SUCCESS into FAILED, and RES
    /// files are registered with ResService under their path, version and md5.
    /// </summary>
    private void GetStreamComplete(byte[] buffer, DownResInfoEx download_result)
    {
        if (buffer == null)
            return;
            
        
        download_result.Size = buffer.Length;
        download_result.Buffer = buffer;
        if (download_result.Result == DownloadResult.SUCCESS)
        {
            if (!FileHelperEx.WriteFile(buffer, download_result.OutputPath))
            {
                download_result.Result = DownloadResult.FAILED;
            }
            else if (download_result.FileType == ResourceFileType.RES)
            {
                ResService.GetInstance().UpdateRes(download_result.Path, download_result.version, download_result.md5);
            }
            
        }
    }

    private void AddToFinishQueue(DownResInfoEx result)
    {
        lock (_httpThreadResponseLocker)
        {
            // A null result is ignored rather than queued.
            if (result != null)
            {
                QLog.Log("WWWDownloader2 Response Enqueue url: {0}", result.Path);
                this.ResponseQueue.Enqueue(result);
            }
        }
    }

    public void OnUpdate()
	{
		// The count is read without the lock as a quick early exit. One result is handled per
		// call, so n finished downloads take n calls.
		if(ResponseQueue.Count == 0) 
		{
			return;
		}

        DownResInfoEx result;

        lock (_httpThreadResponseLocker)
        {
            result = this.ResponseQueue.Dequeue();
        }

        lock(_byteDownloadDicLocker)
        {
            // After this removal, GetByteDownloaded returns 0 for the id.
            _byteDownloadedDic.Remove(result.Id);
        }
        ResService.GetInstance().HttpDownloadComplete(result);
    }


        /// <summary>
        /// Clearing the flag stops the loops without sending a signal, so workers see it within 200
        /// ms. Setting it true does not revive threads that have exited; only Start replaces dead
        /// ones.
        /// </summary>
        public void SetThreadStartFlag(bool flag)
        {
            this._threadStartFlag = flag;
        }

        public void OnDestroy()
	{
		QLog.Log("WWWDownloader2 OnDestroy");
		this._threadStartFlag = false;
		// Wakes one waiting worker at once; the others see the cleared flag when their 200 ms wait
		// ends.
		this.DownloadEvent.Set();
	}

    /// <summary>
    /// Carries a request through both queues and adds the request id, final URL, worker index and
    /// error message.
    /// </summary>
    public class DownResInfoEx : DownResInfo
    {
        public int Id;
        public string Url;
        public int ThreadId;
        public string Error;

        /// <summary>
        /// Copies each field one by one; reference fields such as Callback and Buffer point to the
        /// same objects as in the source.
        /// </summary>
        public DownResInfoEx(DownResInfo info)
        {
            this.priority = info.priority;
            this.md5 = info.md5;
            this.version = info.version;
            this.size = info.size;
            this.Path = info.Path;
            this.RetryTime = info.RetryTime;
            this.Callback = info.Callback;
            this.Result = info.Result;
            this.Size = info.Size;
            this.Buffer = info.Buffer;
            this.OutputPath = info.OutputPath;
            this.FileType = info.FileType;
        }
    }
}

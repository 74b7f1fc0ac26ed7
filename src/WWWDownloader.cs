/*
 * Downloads one resource file over HTTP on thread-pool callbacks and hands the result to
 * ResService. CreateWWWDownloader resets state, builds the URL from the path and version, and
 * starts an asynchronous GET. RespCallback begins reading the body in 1024-byte chunks.
 * ReadCallBack appends each chunk to a memory stream and issues the next read until a read returns
 * zero. Each asynchronous step gets a 30-second wait registration that reports a time-out, and the
 * total elapsed time is checked against a configurable limit. Callbacks that end the request claim
 * a shared flag with Interlocked.Exchange, so a time-out and a finished read do not both report.
 */
using System.IO;
using System.Net;
using System.Threading;
using System;
using System.Text;

public class WWWDownloader 
{
    /// <summary>
    /// In milliseconds, this limits each single wait registration. mMaxTimeoutSecond separately
    /// bounds the whole download, measured from Reset.
    /// </summary>
    private const int MAX_TIME_OUT = 30000;
    private const int BUFFER_SIZE = 1024;

    /// <summary>
    /// Set to true when a download starts and to false at the end of GetStreamComplete. That end
    /// point usually runs on a thread-pool thread.
    /// </summary>
    public bool isDownloading = false;

    private DownResInfo m_down_info;
    /// <summary>
    /// Stamped in Reset; ReadCallBack compares the current time against it to enforce
    /// mMaxTimeoutSecond.
    /// </summary>
    private DateTime _downloadTime;
    private int mByteDownload = 0;
    private int mRetryTimes = 0;
    /// <summary>
    /// 120 applies until Reset overwrites it with CommonProxy.ResDownloadTimeoutSecond.
    /// </summary>
    private int mMaxTimeoutSecond = 120;
    private DownloadResult m_download_result;
    private string url;

    /// <summary>
    /// Collects the body in arrival order. Reset disposes it, and each download gets a fresh one.
    /// </summary>
    private MemoryStream mStream;



    public int bytesDownloaded
    {
        set { mByteDownload = value; }
        get { return mByteDownload; }
    }

    /// <summary>
    /// Clears the previous download's state. CreateWWWDownloader calls it first, so one instance
    /// handles one download at a time.
    /// </summary>
    public void Reset()
    {
        isDownloading = false;
        m_down_info = null;
        m_download_result = DownloadResult.UNHANDLE;
        _downloadTime = DateTime.Now;
        url = String.Empty;
    
        mByteDownload = 0;

        if (mStream != null)
        {
            mStream.Dispose();
            mStream = null;
        }

        mMaxTimeoutSecond = CommonProxy.ResDownloadTimeoutSecond;
    }

    public void CreateWWWDownloader(DownResInfo data)
    {
        Reset();
        QLog.Log("CreateWWWDownloader: {0}", data.Path);
        isDownloading = true;
        m_down_info = data;
        mStream = new MemoryStream();

        url = CommonProxy.GetHTTPDownloadPath(data.Path, data.version, false);
        try
        {
            var request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            request.KeepAlive = true;
            // A null Proxy makes HttpWebRequest connect directly, with no proxy lookup.
            request.Proxy = null;

            RequestState state = new RequestState();
            state.request = request;

            IAsyncResult result = request.BeginGetResponse(RespCallback, state);
            // With executeOnlyOnce set to true, TimeoutCallback fires once. That happens either
            // when the response arrives, with timedOut false, or after 30000 ms, with timedOut
            // true.
            ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, TimeoutCallback, state, MAX_TIME_OUT, true);         
        }
        catch (System.Net.WebException e)
        {
            QLog.Log("[KeyPath] HttpWebRequest WebException: {0}, status code: {1}, file: {2}", e.Message, e.Status, url);
            // Failures while starting the request report at once, without touching the completed
            // flag.
            GetStreamComplete(null, DownloadResult.FAILED);
            return;
        }
        catch (System.Exception e)
        {
            QLog.Log("[KeyPath]HttpWebRequest Exception: {0}, file: {1}", e.Message, url);
            GetStreamComplete(null, DownloadResult.FAILED);
            return;
        }
    }

    private void RespCallback(IAsyncResult asynchronousResult)
    {
        RequestState state = null;
        try
        {
            // State of request is asynchronous.
            state = (RequestState)asynchronousResult.AsyncState;
            HttpWebRequest myHttpWebRequest = state.request;
            // A non-success HTTP status surfaces here as a WebException and is reported as FAILED.
            state.response = (HttpWebResponse)myHttpWebRequest.EndGetResponse(asynchronousResult);

            // Read the response into a Stream object.
            Stream responseStream = state.response.GetResponseStream();
            state.streamResponse = responseStream;

            IAsyncResult asynchronousInputRead = responseStream.BeginRead(state.BufferRead, 0, BUFFER_SIZE, ReadCallBack, state);
            ThreadPool.RegisterWaitForSingleObject(asynchronousInputRead.AsyncWaitHandle, TimeoutCallback, state, MAX_TIME_OUT, true);
            return;
        }
        catch (System.Net.WebException e)
        {
            QLog.Log("[KeyPath]Http Response WebException: {0}, status code: {1}, file: {2}", e.Message, e.Status, url);
            // state is null only if the exception came before it was read. In that case the report
            // goes out without the flag.
            if (state == null || Interlocked.Exchange(ref state.completed, 1) == 0)
                GetStreamComplete(null, DownloadResult.FAILED);
            return;
        }
    }

    private void ReadCallBack(IAsyncResult asyncResult)
    {        
        try
        {
            RequestState requestState = (RequestState)asyncResult.AsyncState;
            Stream responseStream = requestState.streamResponse;
            int read = responseStream.EndRead(asyncResult);
            if (read > 0)
            {
                var curuTime = DateTime.Now;
                // Elapsed time is measured from Reset, not from the last chunk. With a 120-second
                // limit, a download still receiving data at 121 seconds ends as TIME_OUT.
                if ((curuTime - _downloadTime).TotalSeconds > mMaxTimeoutSecond)
                {
                    if (Interlocked.Exchange(ref requestState.completed, 1) == 0)
                        GetStreamComplete(null, DownloadResult.TIME_OUT);
                    if (requestState.request != null)
                    {
                        requestState.request.Abort();
                    }

                    if (requestState.response != null)
                    {
                        requestState.response.Close();
                    }
                }
                else
                {
                    // The chunk is written before the next read is issued, so chunks stay in
                    // order. Each read gets its own 30-second wait.
                    bytesDownloaded += read;
                    mStream.Write(requestState.BufferRead, 0, read);
                    IAsyncResult nextRead = responseStream.BeginRead(requestState.BufferRead, 0, BUFFER_SIZE, ReadCallBack, requestState);
                    ThreadPool.RegisterWaitForSingleObject(nextRead.AsyncWaitHandle, TimeoutCallback, requestState, MAX_TIME_OUT, true);
                }
            }
            else
            {
                // A zero-byte read marks the end of the body. The flag is claimed first so a late
                // time-out cannot report as well.
                if (Interlocked.Exchange(ref requestState.completed, 1) != 0)
                    return;
                var dataBuffer = mStream.ToArray();
                // With MD5 checking on, the computed hash must equal the recorded one, ignoring
                // case. With it off, the computed hash is stored in m_down_info, and UpdateRes
                // later records that value.
                if (Singleton<ResService>.GetInstance().BCheckMd5)
                {
                    var nowMd5 = CommonProxy.MD5Buffer(ref dataBuffer).ToLower();
                    var recordMd5 = m_down_info.md5.ToLower();
                    if (nowMd5 == recordMd5)
                    {
                        GetStreamComplete(dataBuffer, DownloadResult.SUCCESS);
                    }
                    else
                    {
                        QLog.Log("[KeyPath]md5 error: {0}", m_down_info.Path);
                        QLog.Log("[KeyPath]md5 1: {0}", nowMd5);
                        QLog.Log("[KeyPath]md5 2: {0}", recordMd5);
                        GetStreamComplete(null, DownloadResult.MD5_NOT_MATCH);
                    }                    
                }
                else
                {
                    m_down_info.md5 = CommonProxy.MD5Buffer(ref dataBuffer).ToLower();
                    GetStreamComplete(dataBuffer, DownloadResult.SUCCESS);
                }
                responseStream.Close();
                requestState.request.Abort();
                requestState.response.Close();
            }
        }
        catch (System.Net.WebException e)
        {
            QLog.Log("[KeyPath] ReadCallBack WebException: {0}, status code: {1}, file: {2}", e.Message, e.Status, url);
            if (Interlocked.Exchange(ref ((RequestState)asyncResult.AsyncState).completed, 1) == 0)
                GetStreamComplete(null, DownloadResult.FAILED);
        }
        catch (System.Exception e)
        {
            QLog.Log("[KeyPath] ReadCallBack Exception: {0}, file: {1}", e.Message, url);
            if (Interlocked.Exchange(ref ((RequestState)asyncResult.AsyncState).completed, 1) == 0)
                GetStreamComplete(null, DownloadResult.FAILED);
        }
    }

    /// <summary>
    /// timedOut false means the awaited operation finished, and it is ignored. On true, the first
    /// claimant reports TIME_OUT and aborts the request. The pending End call then fails, and its
    /// handler finds the flag already set.
    /// </summary>
    private void TimeoutCallback(System.Object state, bool timedOut)
    {
        if (timedOut)
        {
            var requestState = state as RequestState;
            if (requestState == null || Interlocked.Exchange(ref requestState.completed, 1) != 0)
            {
                return;
            }
            GetStreamComplete(null, DownloadResult.TIME_OUT);
            var request = requestState.request;
            if (request != null)
            {
                request.Abort();
            }
        }
    }

    /// <summary>
    /// A buffer is passed only with SUCCESS; it sets Size and Buffer, and the file is written. A
    /// failed write turns the result into FAILED. Only kResource files update ResService's record.
    /// The result is then always reported and isDownloading cleared.
    /// </summary>
    private void GetStreamComplete(byte[] buffer, DownloadResult download_result)
    {
        if (buffer != null)
        {
            m_down_info.Size = buffer.Length;
            m_down_info.Buffer = buffer;

            if (download_result == DownloadResult.SUCCESS)
            {
                bool ret = FileHelperEx.WriteFile(buffer, m_down_info.OutputPath);
                if (ret)
                {
                    if (m_down_info.FileType == FileType.kResource)
                    {
                        Singleton<ResService>.GetInstance().UpdateRes(m_down_info.Path, m_down_info.version, m_down_info.md5);
                    }
                }
                else
                {
                    download_result = DownloadResult.FAILED;
                }
            }
        }
        m_down_info.Result = download_result;

        Singleton<ResService>.GetInstance().HttpDownloadComplete(m_down_info);

        isDownloading = false;
    }

    /// <summary>
    /// Per-request state passed through every asynchronous callback. completed stays 0 until one
    /// path claims it with Interlocked.Exchange, which sets it to 1.
    /// </summary>
    public class RequestState
    {
        private const int BUFFER_SIZE = 1024;
        public StringBuilder requestData;
        public byte[] BufferRead;
        public HttpWebRequest request;
        public HttpWebResponse response;
        public Stream streamResponse;
        public int completed;
        public RequestState()
        {
            BufferRead = new byte[BUFFER_SIZE];
            requestData = new StringBuilder("");
            request = null;
            streamResponse = null;
        }
    }
}

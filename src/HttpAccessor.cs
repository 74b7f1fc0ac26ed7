/*
 * Runs HTTP requests on a pool of background worker threads and hands their results back to
 * whichever thread polls OnUpdate. StartRequestGetEx assigns an id, puts the request on
 * RequestQueue and signals DownloadEvent. Each worker takes requests off that queue under a lock,
 * performs them synchronously with HttpWebRequest and puts an HttpRequestResult on ResponseQueue.
 * OnUpdate takes one result per call and either runs its callback or, for a failed request with
 * retries left, enqueues the same request again. Start must run before requests are served, and
 * OnDestroy stops the workers; HttpUploadFile sends a multipart upload on the calling thread and
 * queues its result the same way.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using UnityEngine;

public class HttpAccessor : Singleton<HttpAccessor>
{
    /// <summary>
    /// One read buffer per worker, indexed by the worker's id; a worker only ever reads into its
    /// own entry, so these 4096-byte arrays need no lock.
    /// </summary>
    private readonly List<byte[]> _bufferList = new List<byte[]>();

    List<Thread> _threads;

    /// <summary>
    /// Pending requests; every access goes through _httpThreadRequestLocker because callers and
    /// workers touch the queue from different threads.
    /// </summary>
    public Queue<HttpRequestData> RequestQueue = new Queue<HttpRequestData>();
    readonly object _httpThreadRequestLocker = new object();

    /// <summary>
    /// Finished results waiting for OnUpdate; workers and the upload thread add to it under
    /// _httpThreadResponseLocker.
    /// </summary>
    public Queue<HttpRequestResult> ResponseQueue = new Queue<HttpRequestResult>();
    readonly object _httpThreadResponseLocker = new object();
    /// <summary>
    /// Auto-reset, so each Set wakes at most one waiting worker; static, so it is shared by every
    /// instance.
    /// </summary>
    static readonly AutoResetEvent DownloadEvent = new AutoResetEvent(false);
    int _requestId;

    bool _threadStartFlag;

    /// <summary>
    /// Read by Start, so a change takes effect only if made before Start runs.
    /// </summary>
    public static int threadNum = 1;
    /// <summary>
    /// Stack size in bytes for each worker thread, 1 MB, also used for HttpManager's upload thread.
    /// </summary>
    public static int threadStackSize = 1 * 1024 * 1024;

    public void Start()
    {
        // Raises how many concurrent connections HttpWebRequest may open to one host, so parallel
        // requests to the same server are not held back by the per-host cap.
        ServicePointManager.DefaultConnectionLimit = 50;
        _threadStartFlag = true;
        _threads = new List<Thread>();
        for (var i = 0; i < threadNum; i++)
        {
            // Buffer i belongs to the thread started with id i; the id reaches the worker through
            // Start and is copied into each request's ThreadId.
            var buffer = new byte[4096];
            _bufferList.Add(buffer);
            var t = new Thread(HandleHttpRequest, threadStackSize);
            t.IsBackground = true;
            t.Start(i);
        }

        QLog.Log("key-path>>>>HttpRequest Start With {0} Thread", threadNum);
    }
    
    public static HttpAccessor GetInstance()
    {
        return Singleton<HttpAccessor>.GetInstance();
    }

    void HandleHttpRequest(object status)
    {
        var id = (int) status;
        QLog.Log("HttpRequest Thread {0} Start", id);

        // Loops until OnDestroy clears the flag; a request already dequeued is finished before the
        // flag is checked again.
        while (_threadStartFlag)
        {
            HttpRequestData request;
            lock (_httpThreadRequestLocker)
            {
                if (RequestQueue.Count == 0)
                {
                    request = null;
                }
                else
                {
                    request = RequestQueue.Dequeue();
                }
            }

            if (request == null)
            {
                // Sleeps until StartRequestGetEx signals or 200 ms pass; the timeout lets idle
                // workers notice the stop flag and pick up requests whose signal went to another
                // thread.
                DownloadEvent.WaitOne(200);
            }

            if (request != null)
            {
                // ThreadId selects this worker's buffer inside StartRequestInThread.
                request.ThreadId = id;
                StartRequestInThread(request);
            }
        }
    }

    /// <summary>
    /// A non-null postForm turns the request into a POST; retryOnce is stored as RetryTime, the
    /// counter OnUpdate checks before resending.
    /// </summary>
    public int StartRequestGetEx(string url, Action<HttpRequestResult> callback, int timeout = 15000,
        int retryOnce = 0, WWWForm postForm = null)
    {
        var request = new HttpRequestData
        {
            Url = url,
            Callback = callback,
            Timeout = timeout,
            RetryTime = retryOnce,
            PostForm = postForm
        };
        return StartRequestGetEx(request);
    }

    public int StartRequestGetEx(HttpRequestData request)
    {
        // A retried request passes through here again and gets a new id, so the id returned to the
        // first caller differs from the one in the final result.
        request.Id = GetRequestId();
        QLog.Log("[key-path]HttpAccessor Request Enqueue {0}", request.Url);

        lock (_httpThreadRequestLocker)
        {
            RequestQueue.Enqueue(request);
        }

        // Wakes one idle worker; if none is waiting, the event stays set and the next WaitOne
        // returns at once.
        DownloadEvent.Set();
        return request.Id;
    }

    /// <summary>
    /// Ids count up from 0 in call order.
    /// </summary>
    private int GetRequestId()
    {
        return _requestId++;
    }

    public long GetByteDownloaded(int requestId)
    {
        return 0;
    }
    // 此方法在Task线程中运行
    void StartRequestInThread(HttpRequestData requestData)
    {
        // Performs one request synchronously: on success it queues a result with Status, UTF-8
        // Content and raw Buffer and no Error; when an exception is caught it queues a result
        // whose Error holds the message and lowers RetryTime by one so OnUpdate can decide on a
        // retry.
        System.Net.HttpWebRequest httpRequest = null;
        HttpWebResponse httpResponse = null;
        try
        {
            httpRequest = (HttpWebRequest) WebRequest.Create(requestData.Url);
            httpRequest.Credentials = CredentialCache.DefaultCredentials;
            httpRequest.Timeout = requestData.Timeout;
            // A null Proxy sends the request directly instead of looking up a system proxy.
            httpRequest.Proxy = null;
            httpRequest.KeepAlive = true;

            // Advertises compressed bodies; the Content-Encoding check below unwraps them.
            httpRequest.Headers.Add("Accept-Encoding", "gzip,deflate");
            if (requestData.PostForm != null)
            {
                httpRequest.Method = "POST";
                httpRequest.ContentType = "application/x-www-form-urlencoded";
                // ContentLength is set before GetRequestStream; the body is the form's already
                // encoded bytes.
                httpRequest.ContentLength = requestData.PostForm.data.Length;
                var sendStream = httpRequest.GetRequestStream();
                sendStream.Write(requestData.PostForm.data, 0, requestData.PostForm.data.Length);
                sendStream.Flush();
                sendStream.Close();
            }
            else
            {
                httpRequest.Method = "GET";
            }
            
            using ( httpResponse = (HttpWebResponse) httpRequest.GetResponse() )
            {
                var receiveStream = httpResponse.GetResponseStream();
                if (receiveStream == null)
                {
                    QLog.Log("receive stream is null!!");
                    return;
                }
                var ce = httpResponse.Headers["Content-Encoding"];
                if (ce != null)
                {
                    ce = ce.ToLower();
                    // gzip gets a SharpZipLib GZip reader and deflate a SharpZipLib inflater; any
                    // other encoding is read as raw bytes.
                    if (ce == "gzip") receiveStream = new GZipInputStream(receiveStream);
                    else if (ce == "deflate") receiveStream = new InflaterInputStream(receiveStream);
                }
                

                Array.Clear(_bufferList[requestData.ThreadId], 0, _bufferList[requestData.ThreadId].Length);

                byte[] result;
                // Copies the whole body into memory in chunks of up to 4096 bytes, so the full
                // response ends up held twice, as bytes in Buffer and as the UTF-8 string in
                // Content.
                using (var ms = new System.IO.MemoryStream())
                {
                    int _bytesRead;
                    while ((_bytesRead = receiveStream.Read(_bufferList[requestData.ThreadId], 0, _bufferList[requestData.ThreadId].Length)) > 0)
                    {
                        ms.Write(_bufferList[requestData.ThreadId], 0, _bytesRead);
                    }
                    result = ms.ToArray();
                }

                var request = new HttpRequestResult
                {
                    Id = requestData.Id,
                    Url = requestData.Url,
                    Status = httpResponse.StatusCode,
                    Content = System.Text.Encoding.UTF8.GetString(result),
                    Buffer = result,
                    Request = requestData,
                    Callback = requestData.Callback
                };
                AddToFinishQueue(request);
            }
        }
        catch (WebException e)
        {
            QLog.Log("http request WebException {0} error {1}", requestData.Url, e.Message);
            // HttpWebRequest throws for 4xx and 5xx replies with Status ProtocolError, so the
            // server's code is kept; timeouts, name failures and other transport errors are
            // reported as NotFound.
            HttpRequestResult response = new HttpRequestResult
            {
                Status = (e.Status == WebExceptionStatus.ProtocolError)
                    ? ((HttpWebResponse) e.Response).StatusCode
                    : HttpStatusCode.NotFound,
                Error = e.Message,
                Request = requestData,
                Callback = requestData.Callback,
                Id = requestData.Id,
            };
            // Each failure spends one retry: with RetryTime 2, the first failure leaves 1 and
            // OnUpdate re-enqueues, and the second leaves 0 and the callback receives the error.
            // The default 0 becomes -1, so there is no resend.
            response.Request.RetryTime--;
            AddToFinishQueue(response);
        }
        catch (Exception e)
        {
            QLog.Log("http request Exception {0} error {1}", requestData.Url, e.Message);
            HttpRequestResult response = new HttpRequestResult
            {
                Status = HttpStatusCode.NotFound,
                Error = e.Message,
                Request = requestData,
                Callback = requestData.Callback,
                Id = requestData.Id,
            };
            response.Request.RetryTime--;
            AddToFinishQueue(response);
        }
        finally
        {
            // Runs on every path, including the early return for a null stream, after the using
            // block has disposed the response.
            if (httpRequest != null)
            {
                httpRequest.Abort();
            }

            if (httpResponse != null)
            {
                httpResponse.Close();
            }
        }
    }

    /// <summary>
    /// Null results are dropped; each accepted result is handed out once by OnUpdate.
    /// </summary>
    void AddToFinishQueue(HttpRequestResult result)
    {
        lock (_httpThreadResponseLocker)
        {
            if (result != null)
            {
                QLog.Log("HttpAccessor Response Enqueue url: {0} status: {1}", result.Url, result.Status);
                ResponseQueue.Enqueue(result);
            }
        }
    }

    // main thread
    public void OnUpdate()
    {
        // Handles at most one result per call, so a burst of N results takes N calls to deliver.
        if (ResponseQueue.Count == 0) return;
        HttpRequestResult response;
        lock (_httpThreadResponseLocker)
        {
            response = ResponseQueue.Dequeue();
        }

        // A result with no Error goes straight to the callback, whatever its status code.
        if (String.IsNullOrEmpty(response.Error))
        {
            response.Callback(response);
        }
        else if (response.Request.RetryTime > 0)
        {
            // Re-enqueues the same HttpRequestData object, keeping its lowered RetryTime, Url,
            // form and callback; the callback hears nothing about the failed attempt.
            QLog.Log("[KeyPath]HttpAccessor Retry Request :{0}", response.Request.Url);
            StartRequestGetEx(response.Request);
        }
        else
        {
            // Out of retries: the callback receives the result with Error set.
            response.Callback(response);
        }
    }

    public void OnDestroy()
    {
        QLog.Log("HttpAccessor OnDestroy");
        // Workers exit at their next loop check; Set wakes one waiting worker at once, and the
        // rest leave when their 200 ms wait ends.
        _threadStartFlag = false;
        DownloadEvent.Set();
    }

    /// <summary>
    /// Sends a file as multipart/form-data on the calling thread and queues a result for OnUpdate
    /// only when the reply is 200 OK and a callback was given. Exceptions while writing the body
    /// reach the caller; those from GetResponse or reading the reply are logged and nothing is
    /// queued.
    /// </summary>
    public void HttpUploadFile(string url, string file, string paramName, string contentType,
        System.Collections.Specialized.NameValueCollection nvc, Action<HttpRequestResult> callback)
    {
        QLog.Log("Uploading {0} to {1}", file, url);
        // The boundary is built from the current tick count in hex, which makes a clash with the
        // file's bytes unlikely.
        var boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
        // Starts with CRLF, so each boundary line also ends the previous part's data.
        var beginBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

        var request = (HttpWebRequest) WebRequest.Create(url);
        request.ContentType = "multipart/form-data; boundary=" + boundary;
        request.Method = "POST";
        request.KeepAlive = true;
        request.Timeout = 3000;
        request.Credentials = CredentialCache.DefaultCredentials;
        request.AllowWriteStreamBuffering = true;

        var requestStream = request.GetRequestStream();

        string formDataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
        // Writes one form-data part per collection key, all before the file part.
        foreach (string key in nvc.Keys)
        {
            requestStream.Write(beginBoundary, 0, beginBoundary.Length);
            string formitem = string.Format(formDataTemplate, key, nvc[key]);
            byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
            requestStream.Write(formitembytes, 0, formitembytes.Length);
        }

        requestStream.Write(beginBoundary, 0, beginBoundary.Length);

        string headerTemplate =
            "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";
        // The file argument goes into filename as given, path included.
        string header = string.Format(headerTemplate, paramName, file, contentType);
        byte[] headerbytes = Encoding.UTF8.GetBytes(header);
        requestStream.Write(headerbytes, 0, headerbytes.Length);

        var fileStream = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        var buffer = new byte[4096];
        int bytesRead = 0;
        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
        {
            requestStream.Write(buffer, 0, bytesRead);
        }

        fileStream.Close();

        // The closing boundary ends with two dashes, marking the last part.
        byte[] endBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
        requestStream.Write(endBoundary, 0, endBoundary.Length);
        requestStream.Close();

        HttpWebResponse response = null;
        try
        {
            response = (HttpWebResponse) request.GetResponse();
            if (response.StatusCode == HttpStatusCode.OK && callback != null)
            {
                string responseText;
                using (var reader = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    responseText = reader.ReadToEnd();
                }
                // This request holds only the callback; Error stays null, so OnUpdate calls the
                // callback without a retry, and Buffer is left unfilled.
                var requestData = new HttpRequestData();
                requestData.Callback = callback;
                var result = new HttpRequestResult
                {
                    Id = GetRequestId(),
                    Url = url,
                    Status = response.StatusCode,
                    Content = responseText,
                    Request = requestData,
                    Callback = requestData.Callback
                };

                AddToFinishQueue(result);
            }
        }
        catch (Exception ex)
        {
            QLog.LogWarning("Error uploading file :{0}", ex.ToString());
            if (response != null)
            {
                response.Close();
                response = null;
            }
        }

        finally
        {
            request = null;
        }
    }
}

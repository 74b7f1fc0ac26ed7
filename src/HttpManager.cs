/*
 * Lets Lua scripts configure and start one HTTP call. Setters store the url, parameters, timeout,
 * retry count, Lua callback and file paths, and the Async methods read that state when they run.
 * AsyncHttpRequest turns the parameters into a query string or a POST form and hands the call to
 * HttpAccessor, with AsyncHttpResponse or AsyncHttpResponseEx as the completion; these run from
 * HttpAccessor.OnUpdate and call the Lua function with a code of 1 or -1, a text and its length.
 * StartToUploadFile runs the upload on its own thread, and its result returns through the same
 * queue to AsyncHttpResponse. AsyncHttpGetRequest instead hands a built GET url to the current
 * Android activity.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Threading;
using LuaInterface;
using ProtoBuf;
using UnityEngine;

public class HttpManager
{
    public HttpManager()
    {
        connect_time_out = 15000;
        url = String.Empty;
        m_is_post = false;
        m_load_priority = 0;
        is_write_file_mode = false;
        download_path = String.Empty;
        upload_path = String.Empty;
        paramName = String.Empty;
        // Passed to HttpAccessor as RetryTime; at 1 the first failure drops it to 0, so the error
        // is reported with no resend.
        m_retry_conut = 1;

        m_params_list.Clear();

        contentType = String.Empty;

        uploadFileThread = null;
    }

    public void SetConnectTimeOut(int connect_time_out)
    {
        // Scripts pass seconds, and HttpAccessor expects milliseconds. For example, 15 becomes
        // 15000. Without a call the timeout is 15000 ms, HttpAccessor's own default.
        this.connect_time_out = (connect_time_out*1000);
    }

    public void SetUrl(string url)
    {
        this.url = url;
    }
    /// <summary>
    /// Each failure spends one count, so a count of N allows N - 1 resends.
    /// </summary>
    public void SetRetryCount(int count)
    {
        this.m_retry_conut = count;
    }
    public string GetUrl()
    {
        return this.url;
    }

    public void SetIsPost(bool is_post)
    {
        this.m_is_post = is_post;
    }
    public bool GetIsPost()
    {
        return this.m_is_post;
    }

    public void SetCallBackFunc(LuaFunction call_back)
    {
        this.call_back = call_back;
    }

    public void SetLoadPriority(int load_priority)
    {
        this.m_load_priority = load_priority;
    }

    /// <summary>
    /// A repeated key overwrites the earlier value; a null key makes the dictionary throw, which is
    /// logged and otherwise ignored.
    /// </summary>
    public void SetParams(string key, string value)
    {
        try
        {
            if (!m_params_list.ContainsKey(key))
            {
                m_params_list.Add(key, value);
            }
            else
            {
                m_params_list[key] = value;
            }
        }
        catch (Exception e)
        {
            QLog.Log(e.Message);
        }
    }

    public void SetWriteFileMode(bool is_write_file_mode)
    {
        this.is_write_file_mode = is_write_file_mode;
    }

    public void SetDownloadPath(string download_path)
    {
        this.download_path = download_path;
    }

    public void SetContentType(String contentType)
    {
        this.contentType = contentType;
    }

    public void SetUpLoadPath(String paramName, String upload_path)
    {
        this.paramName = paramName;
        this.upload_path = upload_path;
    }

    private int connect_time_out;
    private String url;
    private bool m_is_post;
    private LuaFunction call_back;
    private int m_load_priority;
    private bool is_write_file_mode;
    private string download_path;
    private int m_retry_conut;

    /// <summary>
    /// Request parameters, used as query string or form fields by AsyncHttpRequest and as form
    /// fields by upload.
    /// </summary>
    private Dictionary<string, string> m_params_list = new Dictionary<string, string>();
    /// <summary>
    /// Key-to-path map kept for lookup by scripts; the upload itself uses upload_path.
    /// </summary>
    private Dictionary<string, string> m_upload_file_path_list = new Dictionary<string, string>();
    private String upload_path;
    private String contentType;
    private String paramName;
    private Thread uploadFileThread;

    /// <summary>
    /// Builds the url the same way as the GET branch of AsyncHttpRequest and passes it to the
    /// activity's DoGetRequest method over JNI, after registering the Lua callback through
    /// CommonProxy; this reply does not pass through HttpAccessor.
    /// </summary>
    public void AsyncHttpGetRequest()
    {
        string url = this.url;
        bool is_first = true;
        foreach (KeyValuePair<string, string> temp in m_params_list)
        {
            if (is_first)
            {
                // Keys and values are inserted without escaping, in the dictionary's enumeration
                // order: base api with a=1 and b=2 gives api?a=1&b=2.
                url = string.Format("{0}?{1}={2}", url, temp.Key, temp.Value);
                is_first = false;
            }
            else
            {
                url = string.Format("{0}&{1}={2}", url, temp.Key, temp.Value);
            }
        }
        QLog.Log("call java DoGetRequest");
        CommonProxy.SetHttpCallBack(this.call_back);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("DoGetRequest", url);
    }

    private void GetHttpResponse(string response)
    {
        // A null, empty or literal error reply becomes code -1 with an empty string; anything else
        // becomes code 1 with the text.
        if (response == null || response == string.Empty || response == "error")
        {
            response = string.Empty;
            if (this.call_back != null)
            {
                this.call_back.Call(-1, response, response.Length, true); //-1:标识失败;
            }
        }
        else
        {
            if (this.call_back != null)
            {
                if (this.call_back != null)
                {
                    this.call_back.Call(1, response, response.Length, true);
                }

            }
        }
    }
    //发异步请求
    public void AsyncHttpRequest()
    {
        var url = this.url;        
        
        
        WWWForm formData = null;

        // POST sends the parameters as a form body and leaves the url untouched; GET appends them
        // to the url.
        if (m_is_post)
        {
            formData = new WWWForm();

            foreach (KeyValuePair<string, string> temp in m_params_list)
            {
                formData.AddField(temp.Key, temp.Value);
            }
        }
        else
        {
            bool is_first = true;

            foreach (KeyValuePair<string, string> temp in m_params_list)
            {
                if (is_first)
                {
                    url = string.Format("{0}?{1}={2}", url, temp.Key, temp.Value);
                    is_first = false;
                }
                else
                {
                    url = string.Format("{0}&{1}={2}", url, temp.Key, temp.Value);
                }
            }      
        }

        // Write-file mode routes the reply to AsyncHttpResponseEx, which saves the raw bytes
        // instead of passing the text to Lua.
        if (is_write_file_mode == false)
        {
            HttpAccessor.GetInstance().StartRequestGetEx(url, AsyncHttpResponse,connect_time_out,m_retry_conut,formData);
        }
        else
        {
            HttpAccessor.GetInstance().StartRequestGetEx(url, AsyncHttpResponseEx,connect_time_out,m_retry_conut, formData);
        }
    }

    private void AsyncHttpResponse(HttpRequestResult result)
    {
        var response_data = String.Empty;
        // Only 200 counts as success; any other status reports code -1, even when the result has
        // no Error.
        if (result.Status == System.Net.HttpStatusCode.OK)
        {   
            response_data = result.Content;
            if (this.call_back != null)
            {
                this.call_back.Call(1, response_data, response_data.Length, true);
            }
        }
        else
        {
            response_data = result.Error ?? String.Empty;
            QLog.Log("AsyncHttpResponse {0} error: {1}", url, response_data);
            if (this.call_back != null)
            {
                this.call_back.Call(-1, response_data, response_data.Length, true);
            }
        }
        
        // Set only by StartToUploadFile, so this wait applies only while an upload thread is
        // recorded.
        if (uploadFileThread != null)
        {
            if (uploadFileThread.IsAlive)
            {
                uploadFileThread.Join(); // Thread.Abort throws on .NET; the upload has queued its result and is ending.
            }
            uploadFileThread = null;
        }
    }

    private void AsyncHttpResponseEx(HttpRequestResult result)
    {
        if (result.Status == System.Net.HttpStatusCode.OK)
        {
            try
            {
                // The file name is whatever follows the last slash of the configured url, without
                // the query added for GET: files/a.zip gives a.zip, and a url with no slash gives
                // the whole url, since LastIndexOf returns -1.
                var length = url.LastIndexOf("/");
                var name = url.Substring(length + 1, url.Length - length - 1);
                var content_data = result.Buffer;
                FileHelperEx.WriteFile(content_data, CommonProxy.GetWritablePath(download_path + "/" + name));
                CommonProxy.UnloadUnusedAssets(1);

                if (this.call_back != null)
                {
                    // On success the script receives the saved file name, not the content; a write
                    // failure is only logged, and the callback is not called.
                    this.call_back.Call(1, name, name.Length, true);
                }
            }
            catch (Exception e)
            {
                QLog.Log(e.Message);
            }
        }
        else  if(this.call_back != null)
        {
            // Error is null for a non-OK reply that came without an exception, so an empty string
            // is passed in that case.
            var error_text = result.Error ?? String.Empty;
            this.call_back.Call(-1, error_text, error_text.Length, false);
        }        
    }

    /// <summary>
    /// Overwrites any earlier path under the same key.
    /// </summary>
    public void SetUploadFilePath(String key, String value)
    {
        m_upload_file_path_list[key] = value;
    }

    public String GetUploadFilePathByKey(String key)
    {
        if (m_upload_file_path_list.ContainsKey(key) == false)
        {
            return string.Empty;
        }

        return m_upload_file_path_list[key];
    }
    
    public void StartToUploadFile()
    {
      
        // The constructor sets these strings to empty, so these checks catch only nulls passed to
        // the setters; the path check stops only when both upload_path and paramName are null.
        if (url == null)
        {
            Debug.LogError("url is null, please check your parament");
            return;
        }

        if (upload_path == null && paramName == null)
        {
            Debug.LogError("upload_path is null, please check your parament");
            return;
        }

        if (contentType == null)
        {
            Debug.LogWarning("Warning : content-type is null, it make causes a mistake,  please check your parament");
        }

        // The upload blocks on network I/O, so it runs off the calling thread; the field lets
        // AsyncHttpResponse wait for it to finish.
        uploadFileThread = new Thread(upload, HttpAccessor.threadStackSize);
        uploadFileThread.Start();
        
    }

    void upload()
    {
        System.Collections.Specialized.NameValueCollection nvc =
            new System.Collections.Specialized.NameValueCollection();

        // Each parameter becomes a separate form-data field in front of the file part.
        foreach (KeyValuePair<string, string> temp in m_params_list)
        {
            nvc.Add(temp.Key, temp.Value);
        }

        // The result is queued through HttpAccessor, so AsyncHttpResponse runs on the main loop.
        // An exception left on this thread would end the process on .NET (Mono only logged it).
        try
        {
            HttpAccessor.GetInstance().HttpUploadFile(url, upload_path, paramName, contentType, nvc, AsyncHttpResponse);
        }
        catch (Exception e)
        {
            QLog.LogWarning("Error uploading file :{0}", e.ToString());
        }
    }
};

using System;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using UnityEngine;
using LuaInterface;

/// <summary>
/// The platform side of the client: the switches read from the engine config (is_open_qdcrash:
/// crash reports; is_pop_window: error pop-ups), the first-run device report to the platform's
/// statistics URL (WebLog), and the upload of the client log to the server's log URL
/// (StartPostUpload), whose result goes to the Lua function given to SetHttpCallBack. The
/// component lives on the object "PlatformMsgHandler", kept across scenes, so that the native side
/// can reach it by name.
/// </summary>
public class PlatformMsgHandler : MonoBehaviour
{
    public static bool is_open_qdcrash = false;
    public static bool is_pop_window = true;

    static PlatformMsgHandler mInstance;
    static LuaFunction mHttpCallBack;

    public static PlatformMsgHandler GetInstance()
    {
        if (mInstance == null)
        {
            GameObject go = new GameObject("PlatformMsgHandler");
            DontDestroyOnLoad(go);
            mInstance = go.AddComponent<PlatformMsgHandler>();
        }
        return mInstance;
    }

    public static void Init()
    {
        GetInstance();
        // No crash-report SDK runs here; the switch is only reported.
        QLog.Log("PlatformMsgHandler Init: crash report {0}, pop window {1}", is_open_qdcrash, is_pop_window);
    }

    /// <summary>
    /// The Lua function called with (ok, reply text) when a log upload has finished. A new
    /// function replaces (and releases) the previous one.
    /// </summary>
    public static void SetHttpCallBack(LuaFunction callBack)
    {
        if (mHttpCallBack != null && mHttpCallBack != callBack)
        {
            mHttpCallBack.Dispose();
        }
        mHttpCallBack = callBack;
    }

    /// <summary>
    /// First-run report: one GET to PlatformTable.common.plat_url_device_static with the channel,
    /// the OS and the device. Nothing is sent when the platform config has no such URL.
    /// </summary>
    public static void WebLog()
    {
        try
        {
            string url = ClientInfo.StaticUrl;
            if (string.IsNullOrEmpty(url))
            {
                QLog.Log("[KeyPath] WebLog: no plat_url_device_static, nothing sent");
                return;
            }
            XDevice device = XDevice.GetInstance();
            url += (url.Contains("?") ? "&" : "?") + string.Format("ditch_name={0}&os_type={1}&device_id={2}&device_model={3}&channel_id={4}",
                Escape(ClientInfo.DitchName), Escape(CommonProxy.GetOsType()), Escape(device.getDeviceId()),
                Escape(device.getDeviceModel()), Escape(device.getChannelId()));
            Singleton<HttpAccessor>.GetInstance().StartRequestGetEx(url, (result) =>
            {
                QLog.Log("[KeyPath] WebLog reply: {0} {1}", result.Status, result.Error);
            }, 15000, 2);
        }
        catch (Exception e)
        {
            QLog.LogWarning("WebLog error: {0}", e.Message);
        }
    }

    /// <summary>
    /// Uploads the client log file (log/qlog.txt, else the log agent's log/qlog.log, in the
    /// writable folder) to MobileTable.upLoad_clientLog_url as multipart field "file", with the
    /// platform user name, on a worker thread. Answers the Lua HTTP callback with false at once when
    /// there is no URL or no log file.
    /// </summary>
    public void StartPostUpload(string platUserName)
    {
        string url = ClientInfo.upLoad_clientLog_url;
        string file = FindLogFile();
        if (string.IsNullOrEmpty(url) || file == null)
        {
            QLog.Log("StartPostUpload: nothing to upload (url [{0}], log file [{1}])", url, file);
            CallHttpCallBack(false, string.Empty);
            return;
        }
        NameValueCollection nvc = new NameValueCollection();
        nvc.Add("user_name", platUserName ?? string.Empty);
        nvc.Add("ditch_name", ClientInfo.DitchName ?? string.Empty);
        nvc.Add("os_type", CommonProxy.GetOsType());
        // A copy is sent, so the logger can keep writing to the file meanwhile.
        string copy = file + ".upload";
        Thread thread = new Thread(() =>
        {
            try
            {
                File.Copy(file, copy, true);
                Singleton<HttpAccessor>.GetInstance().HttpUploadFile(url, copy, "file", "text/plain", nvc, (result) =>
                {
                    CallHttpCallBack(result.Status == System.Net.HttpStatusCode.OK, result.Content);
                });
            }
            catch (Exception e)
            {
                // HttpUploadFile answers only a 200 reply; a failure is only logged here.
                QLog.LogWarning("StartPostUpload error: {0}", e.Message);
            }
        }, HttpAccessor.threadStackSize);
        thread.IsBackground = true;
        thread.Start();
    }

    static string FindLogFile()
    {
        string[] names = { "log/qlog.txt", "log/qlog.log" };
        for (int i = 0; i < names.Length; i++)
        {
            string path = Path.Combine(Application.persistentDataPath, names[i]);
            if (File.Exists(path))
            {
                return path;
            }
        }
        return null;
    }

    static void CallHttpCallBack(bool ok, string content)
    {
        if (mHttpCallBack != null)
        {
            mHttpCallBack.Call(ok, content);
        }
    }

    static string Escape(string s)
    {
        return Uri.EscapeDataString(s ?? string.Empty);
    }
}

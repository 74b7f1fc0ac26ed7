/*
 * Forwards push-notification setup from Lua to the current Android activity. Each private Jpush_
 * method looks up the activity through UnityPlayer on every call, caching nothing, and invokes the
 * activity method of the same name with its arguments unchanged. Each public method only calls one
 * private method. The one piece of added logic is in GetJpushRegistationID, which replaces a null
 * ID with a fixed text, and Free does nothing.
 */
using UnityEngine;
using LuaInterface;

public class JPushHelper : Singleton<JPushHelper>
{
    public static JPushHelper GetInstance()
    {
        return Singleton<JPushHelper>.GetInstance();
    }

    public static void Free()
    {
         
    }
    /** 初始化Jpush */
    private void Jpush_Init()
    {
        QLog.Log("jpush init");
        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("Jpush_Init");
    }
    /** 停止推送Jpush */
    private void Jpush_Stop()
    {

        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("Jpush_Stop");

    }
    /** 恢复推送Jpush */
    private void Jpush_Resume()
    {
        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("Jpush_Resume");
    }
    /** 获得JpushRegistationID */
    private string Jpush_GetRegistationID()
    {
        QLog.Log("jpush getID");
        string ret = "";
        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        // Call<string> returns the Java method's string result, and GetJpushRegistationID turns a
        // null result into "Not Found".
        ret = currentActivity.Call<string>("Jpush_GetRegistationID");
        return ret;
    }
    /** 设置Tag */
    private void Jpush_SetTag(string mTag)
    {
        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        // The tag string reaches Java unmodified, with no null or empty check made here.
        currentActivity.Call("Jpush_SetTag", mTag);
    }
    /** 设置Alias */
    private void Jpush_SetAlias(string mAlias)
    {
        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("Jpush_SetAlias", mAlias);
    }
    /** 设置推送时间 */
    private void Jpush_SetPushTime(string m_days, string m_startTime, string m_endTime)
    {
        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        // The days and the start and end times stay strings here; how they are parsed is up to the
        // Java method.
        currentActivity.Call("Jpush_SetPushTime", m_days, m_startTime, m_endTime);
    }

    /** 调用初始化JpushAPI */
    public void InitJpush()
    {
        // Init, stop and resume give no result back, so nothing here reports whether the Java side
        // succeeded.
        Jpush_Init();
    }

    /** 调用停止JpushAPI */
    public void StopJpush()
    {
        Jpush_Stop();
    }

    /** 调用恢复JpushAPI */
    public void ResumeJpush()
    {
        Jpush_Resume();
    }

    /** 调用获得JpushRegistationID的API */
    public string GetJpushRegistationID()
    {
        string api = Jpush_GetRegistationID();
        // Only null is replaced, so an empty ID comes back as the empty string and a check against
        // "Not Found" will not catch it.
        if (api == null)
            return "Not Found";
        else
            return api;
    }

    /** 调用设置标签的API */
    public void SetJpushTag(string mTag)
    {
        Jpush_SetTag(mTag);
    }

    /** 调用设置别名的API */
    public void SetJpushAlias(string mAlias)
    {
        Jpush_SetAlias(mAlias);
    }

    /** 调用设置推送时间的API */
    public void SetJpushPushTime(string m_days, string m_startTime, string m_endTime)
    {
        Jpush_SetPushTime(m_days, m_startTime, m_endTime);
    }
}

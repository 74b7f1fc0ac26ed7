using LitJson;
using UnityEngine;
using LuaInterface;


public class WXVoiceHelper : Singleton<WXVoiceHelper>
{
    public static LuaFunction m_voice_finish_handler;
    public static LuaFunction m_volume_change_handler;
	
    // Constructor
    public WXVoiceHelper()
	{
	}

    //获取实例
    public static WXVoiceHelper GetInstance()
    {

        return Singleton<WXVoiceHelper>.GetInstance();
    }

    public void setWXKey(string key)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("setWXKey", key);
#endif
    }

    //开始录音
    public bool VoiceStart(LuaFunction voice_finish_handler, LuaFunction volume_change_handler)
    {
        m_voice_finish_handler = voice_finish_handler;
        m_volume_change_handler = volume_change_handler;

#if UNITY_ANDROID && !UNITY_EDITOR
 AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
jo.Call("VoiceStart");
#endif
        return true;
    }

    //结束录音
    public bool VoiceStop()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
jo.Call("VoiceStop");
#endif
        return true;
    }

	//返回录音结果
	public LuaFunction GetVoiceFinishHandler()
	{
		return m_voice_finish_handler;
	}

	public LuaFunction GetVolumeChangeHandler()
	{
		return m_volume_change_handler;
	}

    //中断录音并不进行识别
    public bool VoiceCancel()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
jo.Call("VoiceCancel");
#endif
        return true;
    }

	public void OnVoiceFinish(string resultMsg, bool isSuc)
	{
		if (m_voice_finish_handler != null)
		{
			if (!isSuc || string.IsNullOrEmpty(resultMsg))
			{
				m_voice_finish_handler.Call(false, resultMsg);
			}
			else
			{
				m_voice_finish_handler.Call(true, resultMsg);
			}
		}
	}

    public void OnVolumeChange(int volume)
    {
        if (m_volume_change_handler != null)
        {

            m_volume_change_handler.Call(volume);
        }
    }


}

/*
 * Bridges voice capture between Lua and the current Android activity: VoiceSetPath, VoiceStart,
 * VoiceStop and VoiceCancel each fetch the activity through UnityPlayer and call its method of the
 * same name. VoiceStart first stores the two Lua handlers in static fields, which every instance
 * shares, and OnVoiceFinish and OnVolumeChange pass results on to them. Stopping or cancelling
 * leaves the stored handlers in place, so they stay set until the next VoiceStart replaces them.
 */
using System;
using LuaInterface;
using UnityEngine;
using StateMachine;
using UnityEngine.UI;
using ProtoBuf;

public class IflytekVoiceHelper:Singleton<IflytekVoiceHelper>
{
    /** 語音聊天完畢回調. */
    [DoNotToLua]
    public static LuaFunction m_voice_finish_handler = null;
    /** 语音聊天音量改变回调. */
    [DoNotToLua]
    public static LuaFunction m_volume_change_handler = null;

    public static IflytekVoiceHelper GetInstance()
    {
        return Singleton<IflytekVoiceHelper>.GetInstance();
    }

    public void VoiceSetPath()
    {
        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        Debug.LogError("VoiceSetPath");
        currentActivity.Call("VoiceSetPath", Application.persistentDataPath);
    }

    public bool VoiceStart(LuaFunction voice_finish_handler, LuaFunction volume_change_handler)
    {
        m_voice_finish_handler = voice_finish_handler;
        m_volume_change_handler = volume_change_handler;

        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("VoiceStart");
        // Always true, because the Java call returns nothing that could be checked.
        return true;
    }

    public bool VoiceStop()
    {
        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("VoiceStop");
        return true;
    }

    public bool VoiceCancel()
    {
        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("VoiceCancel");
        return true;
    }

    [DoNotToLua]
     public void OnVoiceFinish(string s_result)
     {
         if (m_voice_finish_handler != null)
         {
             // The result is '@'-separated, so "hello@3@abc" becomes Call(true, "hello", 3,
             // "abc").
             string[] textresult = s_result.Split('@');
             // An "error" first field reports failure with 0 and an empty string. Any other result
             // needs at least three fields, with the second parsable as an integer, or the array
             // indexing or Int32.Parse throws.
             if (textresult[0].Equals("error"))
             {
                 m_voice_finish_handler.Call(false,textresult[0], 0, string.Empty);
             }
             else
             {
                 m_voice_finish_handler.Call(true, textresult[0],Int32.Parse(textresult[1]), textresult[2]);
             }
         }
     }

    [DoNotToLua]
    public void OnVolumeChange(int volume)
    {
        if (m_volume_change_handler != null)
        {
            m_volume_change_handler.Call(volume);
        }
    }
}

/*
 * Records voice clips through the GCloud voice engine, uploads them, converts them to text and
 * reports each result to a Lua callback; it can also download and play a clip by its file id. A
 * single instance lives on a persistent GameObject created by GetInstance. VoiceSetPath must run
 * next, because it fetches the engine and registers the callbacks that every other method relies
 * on. VoiceStop and VoiceCancel queue the clip length in mSoundTime and upload the clip. The
 * upload and speech-to-text callbacks take the oldest queued length and pass it to OnVoiceFinish,
 * which calls the Lua handler.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class GCloudVoiceHelper : MonoBehaviour
{
    /// <summary>
    /// When StartRecording returns this code, the start is treated as failed: VoiceStart logs and
    /// returns false.
    /// </summary>
    private const int RECORD_FAILED_CODE = 12291;

    /// <summary>
    /// FIFO of clip lengths in seconds. One length is added per stopped recording and removed when
    /// that clip's upload fails or its text conversion reports back. Results are matched to lengths
    /// by order alone, so the oldest length goes to the next result.
    /// </summary>
    private List<int> mSoundTime = new List<int>();

    /** 语音聊天完毕回调. */
    [DoNotToLua]
    public static LuaFunction m_voice_finish_handler = null;
    /** 语音聊天音量改变回调. */
    [DoNotToLua]
    public static LuaFunction m_volume_change_handler = null;

    private gcloud_voice.IGCloudVoice m_voiceengine;

    private string m_recordpath;
    private string m_downloadpath;
    private string mSaveFilePath;
    private static string m_fileid = string.Empty;
    private DateTime startTime;
    private TimeSpan time;
    /// <summary>
    /// Set by GetInstance on first use; later calls return the same component.
    /// </summary>
    private static GCloudVoiceHelper intance;

    private bool mIsRecording;
    private bool mIsComeIn;
    private bool mIsOut;

    public static GCloudVoiceHelper GetInstance()
    {
        if (intance == null)
        {
            intance = new GameObject("GCloudVoiceManagr").AddComponent<GCloudVoiceHelper>(); ;
            DontDestroyOnLoad(intance.gameObject);
        }
        return intance;
    }

    public void VoiceSetPath()
    {
        m_voiceengine = gcloud_voice.GCloudVoice.GetEngine();
        m_recordpath = CommonProxy.GetWritablePath("/recording.dat");
        m_downloadpath = CommonProxy.GetWritablePath("/download.dat");
        InitGCloudVoice();
        Debug.LogError("VoiceSetPath");
    }

    private void InitGCloudVoice()
    {
        // Unix time in whole seconds, passed to SetAppInfo as a string.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        string timeUtc = Convert.ToInt64(ts.TotalSeconds).ToString();

        m_voiceengine.SetServerInfo("udp://cn.voice.gcloudcs.com:10001");
        int nApplyMessageKeyRequestID = m_voiceengine.SetAppInfo("YOUR_GCLOUD_APP_ID", "YOUR_GCLOUD_APP_KEY", timeUtc);
        //初始化
        m_voiceengine.Init();
        //回调申请语音KEY
        m_voiceengine.OnApplyMessageKeyComplete += delegate (gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code)
        {
        };
        //回调录音上传文件
        m_voiceengine.OnUploadReccordFileComplete += delegate (gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid)
        {
            mIsComeIn = true;
            if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE)
            {
                m_fileid = fileid;
                // On a successful upload the clip goes on to speech-to-text, and its queued length
                // stays until OnSpeechToText consumes it. On failure the length is consumed right
                // here, with a false result.
                int converok = m_voiceengine.SpeechToText(m_fileid, 0, 6000);
            }
            else if (mSoundTime.Count > 0)
            {
                OnVoiceFinish(mSoundTime[0], fileid, false, string.Empty);
                mSoundTime.RemoveAt(0);
            }
        };

        //回调语音下载
        m_voiceengine.OnDownloadRecordFileComplete += delegate (gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid)
        {
            if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_DONE)
            {
                // Plays the fixed download path rather than filepath; GetVoice always downloads to
                // m_downloadpath.
                m_voiceengine.PlayRecordedFile(m_downloadpath);

            }
        };

        //回调播放
        m_voiceengine.OnPlayRecordFilComplete += delegate (gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string filepath)
        {
        };

        //语音转换为文本
        m_voiceengine.OnSpeechToText += delegate (gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string fileID, string result)
        {
            // Success and failure both pop the oldest length. On failure, OnVoiceFinish passes 0
            // and an empty string to Lua whatever result holds.
            if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_STT_SUCC)
            {
                m_fileid = fileID;
                if(mSoundTime.Count > 0)
                {
                    var soundVoice = "soundKey#" + mSoundTime[0] + "#" + m_fileid + "#" + result;
                    OnVoiceFinish(mSoundTime[0], m_fileid, true, result);
                    mSoundTime.RemoveAt(0);
                }
            }
            else
            {
                if (mSoundTime.Count > 0)
                {
                    var soundVoice = "soundKey#" + mSoundTime[0] + "#" + m_fileid + "#";
                    OnVoiceFinish(mSoundTime[0], m_fileid, false, result);
                    mSoundTime.RemoveAt(0);
                }
            }
        };
        //申请语音KEY
        //	summary:当需要使用语音功能时,需要向连麦后台申请KEY,这也算一种鉴权方式,最大超时时间 10000ms.
        //		在收到 IGCloudVoice.OnApplyMessageKeyComplete回掉后,才可进行录音认证,发送录音文件等操作.
        m_voiceengine.ApplyMessageKey(10000);
        //设置模式
        m_voiceengine.SetMode(gcloud_voice.GCloudVoiceMode.Translation);

        mSaveFilePath = CommonProxy.GetWritablePath("/voice-speex.spx");
    }

    public bool VoiceStart(LuaFunction voice_finish_handler, LuaFunction volume_change_handler)
    {
        // The handlers are static, so each VoiceStart replaces the previous ones, and results
        // still queued from earlier clips go to the new handler.
        m_voice_finish_handler = voice_finish_handler;
        m_volume_change_handler = volume_change_handler;
        Debug.LogError("VoiceStart" + "  1");
        startTime = DateTime.Now;
        // m_voiceengine stays null until VoiceSetPath runs, so calling VoiceStart before it
        // throws.
        int result = m_voiceengine.StartRecording(m_recordpath);
        if (result == RECORD_FAILED_CODE)
        {
            QLog.LogError("没有录音设备或者没有录音设备权限！！！");
            return false;
        }

        mIsRecording = true;
        mIsOut = false;
        return true;
    }

    public bool VoiceStop()
    {
        m_voiceengine.StopRecording();
        if (m_voice_finish_handler != null)
        {
            Debug.LogError("VoiceStop" + "  1");
        }
        if (mIsRecording)
        {
            // Seconds is the seconds component (0 to 59) of the elapsed time, and one is added to
            // it: a 2.4 s clip is queued as 3.
            time = DateTime.Now - startTime;
            mSoundTime.Add(time.Seconds+1);
            mIsRecording = false;
            int texts = m_voiceengine.UploadRecordedFile(m_recordpath, 60000);

        }

        // Returns false in every case; callers learn the outcome through the Lua handler.
        return false;
    }

    public bool VoiceCancel()
    {
        m_voiceengine.StopRecording();
        // Same steps as VoiceStop apart from logging: the clip is still queued and uploaded, so it
        // still leads to a handler call.
        if (mIsRecording)
        {
            time = DateTime.Now - startTime;
            mSoundTime.Add(time.Seconds+1);
            mIsRecording = false;
            int texts = m_voiceengine.UploadRecordedFile(m_recordpath, 60000);

        }
        return false;
    }

    [DoNotToLua]
    public void OnVoiceFinish(int time, string fileid, bool result, string msg)
    {
        Debug.LogError("OnVoiceFinish" + "  " + m_voice_finish_handler);

        if (m_voice_finish_handler != null)
        {
            Debug.LogError("OnVoiceFinish" + "  0: " + m_voice_finish_handler);
            if (!result)
            {
                Debug.LogError("OnVoiceFinish" + "  1");
                m_voice_finish_handler.Call(false, fileid,0, string.Empty);
            }
            else
            {
                Debug.LogError("OnVoiceFinish" + "  2");
                m_voice_finish_handler.Call(true, fileid, time, msg);
            }
        }
    }

    [DoNotToLua]
    public void OnVoiceFinish(string s_result)
    {
        if (m_voice_finish_handler != null)
        {
            // Expects fields separated by '@'. When the first field is "error", failure is
            // reported; otherwise the fields are id, whole-number seconds and text, so "abc@3@hi"
            // calls the handler with true, "abc", 3, "hi". Fewer than three fields, or a second
            // field that is not a number, throws.
            string[] textresult = s_result.Split('@');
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

    void Update()
    {	// 语音引擎消息轮询函数, 建议每帧调用，以保证语音SDK的功能正常运行
        // Skips polling until VoiceSetPath has assigned the engine.
        if (m_voiceengine == null)
        {
            return;
        }
        int retPoll = m_voiceengine.Poll();
    }

    [DoNotToLua]
    public void OnVolumeChange(int volume)
    {

    }

    public void GetVoice(string key)
    {
        // Null or empty keys are ignored; any other key is downloaded to m_downloadpath and then
        // played by the download callback.
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        int result = m_voiceengine.DownloadRecordedFile(key, m_downloadpath, 6000);
    }

    public bool ShouldSend()
    {
        // True from a successful VoiceStart until VoiceStop or VoiceCancel.
        return mIsRecording;
    }
}

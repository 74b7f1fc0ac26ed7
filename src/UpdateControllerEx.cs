using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using StateMachine;
using UnityEngine.UI;
using System.Linq;
using ProtoBuf;

/// <summary>
/// Update state that hands DownloadList to DownloadManager and, on success, moves to extraction for
/// zip files or straight to finish otherwise.
/// </summary>
public class FileDownloadState : GameStatePredependency.IGameStateListner
{
    public DiffFileList DownloadList = null;
    private string downloading_tips1;
    private string downloading_tips2;
    private string downloading_tips3;
    private string downloading_tips4;
    private string download_finish_tips;
    private string mTipsConfig = string.Empty;
    public FileType fileType;

    public string StateName
    {
        get
        {
            return "FileDownload";
        }
    }

    public override void OnStateEnter(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Enter State: {0}", StateName);

        // Each tip starts with a built-in default and is overwritten only if the loading module
        // string table has the key.
        downloading_tips1 = "已下载";
        ClientInfo.ReadLoadingModuleString("downloading_tips1", ref downloading_tips1);
        downloading_tips2 = "M/";
        ClientInfo.ReadLoadingModuleString("downloading_tips2", ref downloading_tips2);
        downloading_tips3 = "M, 下载速度:";
        ClientInfo.ReadLoadingModuleString("downloading_tips3", ref downloading_tips3);
        downloading_tips4 = "KB/s";
        ClientInfo.ReadLoadingModuleString("downloading_tips4", ref downloading_tips4);
        mTipsConfig = "正在下载最新文件";
        ClientInfo.ReadLoadingModuleString("downing_files", ref mTipsConfig);

        string load_tips = "正在下载最新文件";
        ClientInfo.ReadLoadingModuleString("downing_files", ref load_tips);
        UILoadPanel.Instance.ShowTips(load_tips); ;

        // Only registers the batch; the result comes back later through UpdateDownloadCompleted,
        // so this state stays active until that callback changes state.
        DownloadManager.Instance.AddBatchDownload(DownloadList, UpdateDownloadCompleted, fileType);
    }

    private void UpdateDownloadCompleted(DownloadResult result, string[] file_list = null)
    {
        // Every failure result maps to a distinct LoadingError; a result not listed here leaves
        // the state running with no transition.
        if (result == DownloadResult.SUCCESS)
        {
            UILoadPanel.Instance.ShowUpdateTips(download_finish_tips);
            QLog.Log("key->path>>>>> download complete file completed");

            // Zip downloads must reload the remote version data before extraction starts, so the
            // extract step sees the versions of the new archive.
            if (fileType == FileType.ZipFile)
            {
                ResService.Instance.ReloadRemoteVersionJson();
                UpdateControllerEx.Instance.ToFileExtract();
            }
            else
            {
                UILoadPanel.Instance.SetProcess(1f);
                UpdateControllerEx.Instance.ToUpdateFinish();
            }
        }
        else if (result == DownloadResult.TIME_OUT)
        {
            UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_TIMEOUT);
        }
        else if (result == DownloadResult.MD5_NOT_MATCH)
        {
            // For DitchName "88" a checksum mismatch is shown as the server updating rather than
            // as a checksum error.
            if (ClientInfo.DitchName == "88")
                UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_SERVER_IS_UPDATING);
            else
                UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_MD5_NOT_MATCH);
        }
        else if (result == DownloadResult.FAILED)
        {
            UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_FILE_DOWNLOAD_ERROR);
        }
    }

    public override void OnStateQuit(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Quit State: {0}", StateName);
    }

    private float process_time = 0;
    private int point_count = 0;

    /// <summary>
    /// Runs every frame while downloading to refresh the size and speed text and the progress bar.
    /// </summary>
    public override void OnStateUpdate(StateMachine.StateMachineState pCurState, float elapseTime)
    {
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}{1:N2}{2}{3:N2}{4}{5:N2}{6}", downloading_tips1,
            DownloadManager.Instance.ShowDownSize, downloading_tips2, DownloadManager.Instance.TotalDownSize, downloading_tips3,
            DownloadManager.Instance.ShowDownSpeed, downloading_tips4);
        UILoadPanel.Instance.ShowUpdateTips(CommonConst.StringBuffer.ToString());
        // Download progress fills the bar from 0.1 to 1.0: with 30 of 60 M done the bar shows 0.5
        // * 0.9 + 0.1 = 0.55. A TotalDownSize of zero (under 8 KB) keeps the bar at 0.1, not NaN.
        UILoadPanel.Instance.SetProcess(DownloadManager.Instance.TotalDownSize > 0 ? DownloadManager.Instance.ShowDownSize / DownloadManager.Instance.TotalDownSize * 0.9f + 0.1f : 0.1f);

        // About once per second the tip is redrawn with a growing row of dots, from none up to
        // six, then back to none.
        process_time += Time.deltaTime;
        if (process_time > 1)
        {
            string point = string.Empty;
            for (int i = 0; i < point_count; i++)
            {
                point += ".";
            }

            // The counter resets after it reaches six, then the increment below makes the next
            // frame show one dot, not zero.
            if (point_count >= 6)
            {
                point_count = 0;
            }

            UILoadPanel.Instance.ShowTips(mTipsConfig + point);
            process_time = 0;
            point_count++;
        }
    }

    public override void Free()
    {

    }
}
/// <summary>
/// Update state that unpacks extractList once and then waits for ZipLoader to report success or
/// failure.
/// </summary>
public class FileExtractState : GameStatePredependency.IGameStateListner
{
    public string[] extractList;
    private string mTipsConfig;
    public string StateName
    {
        get
        {
            return "FileExtract";
        }
    }

    public override void OnStateEnter(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Enter State: {0}", StateName);
        mTipsConfig = "正在解压文件";
        ClientInfo.ReadLoadingModuleString("extracting_file",ref mTipsConfig);
        UILoadPanel.Instance.ShowTips(mTipsConfig);

        // Cleared on every entry so a new visit to this state starts its own unzip.
        mWorking = false;
    }

    public override void OnStateQuit(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Quit State: {0}", StateName);
    }

    private float process_time = 0;
    private int point_count = 0;
    private bool mWorking = false;

    public override void OnStateUpdate(StateMachine.StateMachineState pCurState, float elapseTime)
    {
        // The unzip is started on the first update, not on enter, and mWorking keeps later frames
        // from starting it again while it runs.
        if (!mWorking)
        {
            ZipLoader.Instance.UnzipFile(extractList, (ZipLoader.UnzipResult result) =>
            {
                if (result == ZipLoader.UnzipResult.Success)
                {
                    Debug.Log("key->path>>>>> unzip file completed");
                    UILoadPanel.Instance.SetProcess(1f);
                    UpdateControllerEx.Instance.ToUpdateFinish();
                }
                else
                {
                    UpdateControllerEx.Instance.ToUpdateError(LoadingError.LS_EXTRACT_ERROR);
                }
            });
            mWorking = true;
        }

        process_time += Time.deltaTime;
        if (process_time > 1)
        {
            string point = string.Empty;
            for (int i = 0; i < point_count; i++)
            {
                point += ".";
            }

            if (point_count >= 6)
            {
                point_count = 0;
            }

            UILoadPanel.Instance.ShowTips(mTipsConfig + point);
            process_time = 0;
            point_count++;
        }
    }

    public override void Free()
    {

    }


}
/// <summary>
/// Decides whether stored version data must be reset from the versions packaged in StreamingAssets,
/// then always moves on to the config request.
/// </summary>
public class FirstTimeGameState : GameStatePredependency.IGameStateListner
{
    private bool m_is_first_enter_game = false;

    public string StateName
    {
        get
        {
            return "FirstTimeGame";
        }
    }

    public override void OnStateEnter(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Enter State: {0}", StateName);

        // On first launch every stored version value is seeded from the packaged version and level
        // files; both files must hold plain integers or Convert.ToInt32 throws.
        if (ResService.Instance.CheckFirstEnterGame())
        {
            int origin_version = Convert.ToInt32(FileHelperEx.Instance.ReadAllTextInStreamingAsset("version/version.txt"));
            int origin_level = Convert.ToInt32(FileHelperEx.Instance.ReadAllTextInStreamingAsset("version/level.txt"));
            PlatformMsgHandler.WebLog();
            QLog.Log("[keypath] First Time Enter Game. origin_version[{0}] origin_level[{1}]", origin_version, origin_level);
            string info = "如果您是第一次打开游戏,请耐心等待加载";
            ClientInfo.ReadLoadingModuleString("first_enter_game", ref info);
            UILoadPanel.Instance.ShowTips(info);
            ResService.Instance.SetOriginLevel(origin_level);
            ResService.Instance.SetOriginVersion(origin_version);
            ResService.Instance.SetGlobalVersion(origin_version);
            ResService.Instance.SetLocalLevel(origin_level);
            ResService.Instance.SetTempVersion(origin_version);

            // The Lua package is exported before the first-launch flag is cleared, so an
            // interruption before this point repeats the whole first-launch setup on the next
            // start.
            LuaLoader.GetInstance().ExportLuaPak(string.Empty);

            ResService.Instance.SetFirstEnterGameFlag(false);
        }
        else
        {
            int current_level = Convert.ToInt32(FileHelperEx.Instance.ReadAllTextInStreamingAsset("version/level.txt"));
            int last_level = ResService.Instance.GetOriginLevel();
            int current_version = Convert.ToInt32(FileHelperEx.Instance.ReadAllTextInStreamingAsset("version/version.txt"));
            int last_version = ResService.Instance.GetOriginVersion();

            // A packaged version or level that differs from the stored origin values is taken as a
            // reinstall and resets the stored data to the packaged values.
            if (current_level != last_level || current_version != last_version)
            {
                QLog.Log("Re Install detected, change request version from {0} to {1} and level from {2} to {3}", last_level, current_level, last_version, current_version);
                int ver = current_version;
                int level = current_level;
                ResService.Instance.SetOriginVersion(ver);
                ResService.Instance.SetOriginLevel(level);
                ResService.Instance.SetGlobalVersion(ver);
                ResService.Instance.SetLocalLevel(level);
                // Unlike first launch, the temp version is set to -1 instead of the packaged
                // version.
                ResService.Instance.SetTempVersion(-1);

                LuaLoader.GetInstance().ExportLuaPak(string.Empty);
            }
        }

        UpdateControllerEx.Instance.ToConfigRequest();
    }

    public override void OnStateQuit(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Quit State: {0}", StateName);
    }

    public override void OnStateUpdate(StateMachine.StateMachineState pCurState, float elapseTime)
    {

    }

    public override void Free()
    {

    }
}
/// <summary>
/// Single persistent voice object that records, uploads and transcribes voice messages and reports
/// each result to a Lua handler.
/// </summary>
public class GCloudVoiceHelper : MonoBehaviour
{
    /// <summary>
    /// StartRecording returns this value when there is no recording device or no permission.
    /// </summary>
    private const int RECORD_FAILED_CODE = 12291;

    /// <summary>
    /// Queue of recording lengths in seconds; each speech-to-text result takes the oldest entry, so
    /// results must arrive in recording order.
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
    private static GCloudVoiceHelper intance;

    private bool mIsRecording;
    private bool mIsComeIn;
    private bool mIsOut;

    /// <summary>
    /// Created on first use and kept across scene loads so the per-frame Poll in Update keeps
    /// running.
    /// </summary>
    public static GCloudVoiceHelper GetInstance()
    {
        if (intance == null)
        {
            intance = new GameObject("GCloudVoiceManagr").AddComponent<GCloudVoiceHelper>(); ;
            DontDestroyOnLoad(intance.gameObject);
        }
        return intance;
    }

    /// <summary>
    /// Must be called before any other voice method, since it creates the engine and sets the
    /// record and download files.
    /// </summary>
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
        // Current Unix time in whole seconds, passed to SetAppInfo.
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
            // After an upload succeeds, the returned file id is sent on for speech-to-text with a
            // 6000 ms timeout.
            mIsComeIn = true;
            if (code == gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE)
            {
                m_fileid = fileid;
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
            // Both success and failure pop one queued length so the queue stays aligned with
            // recordings; a result with an empty queue reports nothing.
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

    /// <summary>
    /// Stores the Lua handlers and starts recording; returns false only when there is no device or
    /// no permission.
    /// </summary>
    public bool VoiceStart(LuaFunction voice_finish_handler, LuaFunction volume_change_handler)
    {
        m_voice_finish_handler = voice_finish_handler;
        m_volume_change_handler = volume_change_handler;
        Debug.LogError("VoiceStart" + "  1");
        startTime = DateTime.Now;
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
            // Length is rounded up by one second: a 2.4 s recording is stored as 3.
            // TimeSpan.Seconds drops whole minutes, so 61 s gives 2.
            time = DateTime.Now - startTime;
            mSoundTime.Add(time.Seconds+1);
            mIsRecording = false;
            int texts = m_voiceengine.UploadRecordedFile(m_recordpath, 60000);

        }

        return false;
    }

    /// <summary>
    /// Same as VoiceStop: a cancelled recording is still measured, queued and uploaded.
    /// </summary>
    public bool VoiceCancel()
    {
        m_voiceengine.StopRecording();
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
                // On failure the handler gets a length of 0 and an empty text instead of the
                // engine message.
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
            // Expects "fileid@seconds@text"; anything but "error" in the first field needs all
            // three parts and an integer second part, or this throws.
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

    /// <summary>
    /// The engine delivers its callbacks only through Poll, so it runs once per frame.
    /// </summary>
    void Update()
    {	// 语音引擎消息轮询函数, 建议每帧调用，以保证语音SDK的功能正常运行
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

    /// <summary>
    /// Downloads a message by file id; the completion callback then plays the downloaded file. Null
    /// or empty keys are ignored.
    /// </summary>
    public void GetVoice(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        int result = m_voiceengine.DownloadRecordedFile(key, m_downloadpath, 6000);
    }

    public bool ShouldSend()
    {
        return mIsRecording;
    }
}

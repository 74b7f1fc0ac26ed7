/*
 * Shows the loading-screen message for an update failure and halts resource transfer. The owner
 * stores the failure code through UpdateError, then the state machine enters this state.
 * OnStateEnter builds a table mapping each code to a text key and a fallback text, picks the
 * matching row, and lets ClientInfo supply the text stored under that key. It then shows the
 * message, with the numeric code appended except on a user cancel, and stops ResService transfers.
 * The state then stays idle, since OnStateUpdate does nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class UpdateErrorState : StateMachine.GameStatePredependency.IGameStateListner
{
    /// <summary>
    /// Write-only through UpdateError; it must be set before the state is entered, because
    /// OnStateEnter reads it immediately.
    /// </summary>
    LoadingError m_update_error;
    /// <summary>
    /// Each row holds an error code, a loading-module string key, and a fallback text that is
    /// preloaded before the key lookup.
    /// </summary>
    private List<Tuple<LoadingError, string, string>> mErrorList = new List<Tuple<LoadingError, string, string>>();
    public LoadingError UpdateError
    {
        set
        {
            m_update_error = value;
        }

    }

    public string StateName
    {
        get { return "UpdateError"; }
    }

    public override void OnStateEnter(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Enter State: {0}", StateName);
        // Cleared first so that entering this state again does not append a second copy of every
        // row.
        mErrorList.Clear();
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_FILE_RELEASE_FAILED, "file_release_error", "文件释放失败"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_CONFIG_FILE_ERROR, "request_config_error", "请求配置文件失败，请检查网络"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_SDK_ERROR, "force_update", "当前客户端版本过低，请先更新客户端"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_FILE_DOWNLOAD_ERROR, "file_download_error", "文件下载失败"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_TIMEOUT, "file_download_timeout", "文件下载超时"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_MD5_NOT_MATCH, "file_md5_not_match", "文件下载校验失败"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_EXTRACT_ERROR, "extract_error", "解压文件失败"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_PLATFORM_ERROR, "platform_error", "本地配置文件有误"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_NO_INTERNET_ERROR, "wifi_error", "没有网络，请检查网络连接"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_SPACE_NOT_ENOUGH, "no_space_error", "内存空间不足"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_SD_CARD_UNMOUNT, "sd_card_unmount", "sd卡加载失败"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_USER_CANCEL_UPDATE, "cancel_update_error", "您取消了更新"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_SERVER_IS_UPDATING, "server_updating", "88正在更新，请骚等片刻再进入游戏"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_CONFIG_PARAMTER_ERROR, "config_paramter_error", "请求配置参数错误"));
        mErrorList.Add(new Tuple<LoadingError, string, string>(LoadingError.LS_CONFIG_DIFF_FILE_ERROR, "diff_file_error", "差异文件生成失败"));

        // First throws InvalidOperationException if m_update_error has no row, so any code this
        // state can receive must appear in the table above.
        Tuple<LoadingError, string, string> item = mErrorList.First(error => error.Item1 == m_update_error);
        string error_tips = item.Item3;
        // error_tips is preloaded with the fallback text and passed by ref, so the lookup can
        // replace it with the text stored under the key.
        ClientInfo.ReadLoadingModuleString(item.Item2, ref error_tips);
        UILoadPanel.Instance.ShowLoadCircle(false);
        if (m_update_error == LoadingError.LS_USER_CANCEL_UPDATE)
        {
            UILoadPanel.Instance.ShowTips(error_tips);
        }
        else
        {
            string error_code = "错误码";
            ClientInfo.ReadLoadingModuleString("error_code", ref error_code);
            // Appends the label and the enum's integer value; for example, if the code's value
            // were 7, the tip would read the message, three spaces, the label and then (7).
            UILoadPanel.Instance.ShowTips(string.Format("{0}   {1}({2})", error_tips, error_code, (int)m_update_error));
        }
        // Called after the message is shown, on every error including a user cancel.
        ResService.Instance.StopDownloadOrWriteFile();
    }

    public override void OnStateQuit(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Quit State: {0}", StateName);
    }

    public override void OnStateUpdate(StateMachine.StateMachineState pCurState, float elapseTime)
    {
    }

    /// <summary>
    /// Empties the table; OnStateEnter rebuilds it on the next entry in any case.
    /// </summary>
    public override void Free()
    {
        mErrorList.Clear();
    }
}

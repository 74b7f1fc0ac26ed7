/*
 * Update-flow state that downloads the files in DownloadList and moves the update controller on
 * when the batch ends. Entering the state loads the display strings and starts the batch through
 * DownloadManager, with UpdateDownloadCompleted as the callback. Each update frame redraws the
 * size and speed line, the progress bar and a dotted tip. The download result picks the next step:
 * extraction for zip files, the finish state for others, or an error state for each failure kind.
 */
using UnityEngine;
using StateMachine;

public class FileDownloadState : GameStatePredependency.IGameStateListner
{
    /// <summary>
    /// Both DownloadList and fileType must be set before the state is entered, since OnStateEnter
    /// passes them straight to AddBatchDownload.
    /// </summary>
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

        // Each text starts with a built-in default and is then passed by ref to
        // ReadLoadingModuleString under its key.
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

        DownloadManager.Instance.AddBatchDownload(DownloadList, UpdateDownloadCompleted, fileType);
    }

    private void UpdateDownloadCompleted(DownloadResult result, string[] file_list = null)
    {
        if (result == DownloadResult.SUCCESS)
        {
            UILoadPanel.Instance.ShowUpdateTips(download_finish_tips);
            QLog.Log("key->path>>>>> download complete file completed");

            // Zip downloads reload the remote version JSON before the extract step; other files
            // end the update with the bar full.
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
            // A checksum mismatch is reported as LS_SERVER_IS_UPDATING when ClientInfo.DitchName
            // is "88", and as LS_MD5_NOT_MATCH otherwise.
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

    public override void OnStateUpdate(StateMachine.StateMachineState pCurState, float elapseTime)
    {
        // Setting Length to 0 empties the shared buffer for reuse each frame. The N2 format gives
        // two decimals, e.g. "12.50M/60.00M" between the tip texts.
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}{1:N2}{2}{3:N2}{4}{5:N2}{6}", downloading_tips1,
            DownloadManager.Instance.ShowDownSize, downloading_tips2, DownloadManager.Instance.TotalDownSize, downloading_tips3,
            DownloadManager.Instance.ShowDownSpeed, downloading_tips4);
        UILoadPanel.Instance.ShowUpdateTips(CommonConst.StringBuffer.ToString());
        // Download progress fills the bar from 0.1 to 1.0: with 30 of 60 M done the bar shows 0.5
        // * 0.9 + 0.1 = 0.55. A TotalDownSize of zero (under 8 KB) keeps the bar at 0.1, not NaN.
        UILoadPanel.Instance.SetProcess(DownloadManager.Instance.TotalDownSize > 0 ? DownloadManager.Instance.ShowDownSize / DownloadManager.Instance.TotalDownSize * 0.9f + 0.1f : 0.1f);

        process_time += Time.deltaTime;
        // Once a second passes, the tip is redrawn with point_count dots. The counts run 0, 1, …
        // 6, then 1 to 6 again, because the reset to 0 comes before the increment.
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

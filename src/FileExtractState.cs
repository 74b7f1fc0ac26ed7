/*
 * Update-flow state that unzips the files named in extractList and hands the outcome to
 * UpdateControllerEx. Success leads to the finish state with a full bar; any other result leads to
 * an extract error. The unzip starts on the first update frame rather than on entry, and each
 * second the tip text gains another dot.
 */
using UnityEngine;
using StateMachine;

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

        // Resetting mWorking on entry lets a re-entered state start a new unzip.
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
            // Set after the call so later frames only animate the tip instead of starting the
            // unzip again.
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

            // The dots run up to six, then restart at one.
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

/*
 * Finishes the update flow. On entry it shows the enter-game message at full progress, then each
 * update polls the loading panel and, once IsProcessEnd is true, runs Reload. Reload records the
 * new resource version and moves x3d.bytes onto x3d.bytes.new, writing a dll_status.txt JSON flag
 * file. It then clears caches, refreshes remote version data when the package is not a full one,
 * starts the client reload coroutine, and marks the update controller finished.
 */
using UnityEngine;
using System.IO;
using LitJson;

public class UpdateFinishState : StateMachine.GameStatePredependency.IGameStateListner
{

	void SetDllStatus(bool replace, bool update)
	{
		DllStatus status = new DllStatus {
			Replace = replace,
			Update = update
		};
		// The shared StringBuffer is reset to empty so earlier content is not written out with
		// this JSON; for example, Replace true and Update false serialize as
		// {"Replace":true,"Update":false}.
		CommonConst.StringBuffer.Length = 0;
		JsonWriter writer = new JsonWriter (CommonConst.StringBuffer);
		JsonMapper.ToJson (status, writer);
		// Overwrites any earlier dll_status.txt in the writable path.
		File.WriteAllText(Util.GetWritablePath("dll_status.txt"), CommonConst.StringBuffer.ToString());
	}

    public string StateName
    {
        get { return "UpdateFinish"; }
    }

    public override void OnStateEnter(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Enter State: {0}", StateName);
        string tips = "进入游戏中..";
        UILoadPanel.Instance.ShowLoadCircle(false);
        ClientInfo.ReadLoadingModuleString("enter_game", ref tips);
        UILoadPanel.Instance.ShowTips(tips);
        UILoadPanel.Instance.SetProcess(1.0f);
    }

    public override void OnStateQuit(StateMachine.StateMachineState pCurState)
    {
        QLog.Log("Quit State: {0}", StateName);
    }

    public override void OnStateUpdate(StateMachine.StateMachineState pCurState, float elapseTime)
    {
        // Checked on every frame while this state is current.
        if (UILoadPanel.Instance.IsProcessEnd) 
        {
            Reload();
        }
    }

    private void Reload()
    {
        if (!ClientInfo.bSkipUpdate)
        {
            ClientInfo.localResVersion = ClientInfo.remoteResVersion;
            // Both paths sit under misc/<os type>/ in the writable directory; below, x3d.bytes is
            // moved onto the x3d.bytes.new name.
            string replaceDllFile = Util.GetWritablePath (string.Format("misc/{0}/x3d.bytes",ClientInfo.GetOsType ()));
            string dllFile = Util.GetWritablePath (string.Format("misc/{0}/x3d.bytes.new",ClientInfo.GetOsType ()));

            if (ClientInfo.IsOpenDllUpdate && File.Exists (replaceDllFile))
            {
                this.SetDllStatus(true, false);
                // File.Move throws when the destination exists, so any older x3d.bytes.new is
                // deleted first; File.Delete does nothing when the file is missing.
                File.Delete(dllFile);
                File.Move(replaceDllFile, dllFile);
            }
            else if (File.Exists (dllFile))
            {
                // When there is no x3d.bytes to move but an x3d.bytes.new file is present, the
                // status records Update instead of Replace.
                this.SetDllStatus(false, true);
            }
        }

        Util.ClearUrlCache();
        if (Singleton<UpdateControllerEx>.Instance.bHasUpdate)
        {
            ResService.Instance.ClearResourceStatusCache();
        }
        if (!ClientInfo.IsFullPackage)
        {
            ResService.Instance.ReloadRemoteVersionJson();
        }
        // Started after the remote version reload request and before the full-package download
        // thread is stopped; isUpdateFinish is set last.
        xClientProxy.StartCoroutineFunc(xClientProxy.Reload());
        if (ClientInfo.IsFullPackage)
        {
            ResService.Instance.StopDownloadThread();
        }
		Singleton<UpdateControllerEx>.Instance.isUpdateFinish = true;
    }

    public override void Free()
    {

    }

	/// <summary>
	/// LitJson serializes this class through its public fields, so renaming a field changes the
	/// keys written to dll_status.txt.
	/// </summary>
	public class DllStatus
	{
		public bool Replace;
		public bool Update;
	}
}

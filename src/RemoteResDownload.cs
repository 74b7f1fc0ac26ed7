using System;

/// <summary>
/// Background download of the resources an agile (partial) package left out: once the update has
/// finished, the files listed in version/remote/&lt;os&gt;_remain_file.json that are missing or
/// outdated are fetched at the lowest priority (ResService.StartDownLoadResSilence), and the
/// package becomes a full one when all have arrived. A full package, or a package without a
/// remain-file list, downloads nothing. Started once per run.
/// </summary>
public class RemoteResDownload : Singleton<RemoteResDownload>
{
    /// <summary>Download threads given to the background downloader.</summary>
    const int ThreadNum = 1;

    bool mStarted = false;

    public void StartResDownLoad()
    {
        if (mStarted)
            return;
        if (ClientInfo.IsFullPackage)
        {
            QLog.Log("[KeyPath] RemoteResDownload: full package, nothing to download");
            return;
        }
        byte[] list = null;
        try
        {
            list = FileHelperEx.Instance.ReadAllBytes("version/remote/" + CommonProxy.GetOsType() + "_remain_file.json");
        }
        catch (Exception e)
        {
            QLog.Log("[KeyPath] RemoteResDownload: no remain file list: {0}", e.Message);
        }
        if (list == null || list.Length == 0)
        {
            QLog.Log("[KeyPath] RemoteResDownload: no remain file list, nothing to download");
            return;
        }
        mStarted = true;
        // The remain list is checked against the manifest the update just downloaded.
        Singleton<ResService>.GetInstance().ReloadRemoteVersionJson();
        Singleton<ResService>.GetInstance().StartDownLoadResSilence(ThreadNum);
    }
}

/// <summary>
/// Void callback taking a DownloadResult and an optional file list that defaults to null.
/// </summary>
public delegate void DownloadAllComplete(DownloadResult isSuccess, string[] file_list = null);

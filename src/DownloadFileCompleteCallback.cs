/// <summary>
/// Void callback type whose one argument, named path, is a DownResInfo value.
/// </summary>
public delegate void DownloadFileCompleteCallback(DownResInfo path);

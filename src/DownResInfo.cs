public class DownResInfo : DataInfo
{
    public string Path;
    public int RetryTime;
    public DownloadFileCompleteCallback Callback;//  a callback to set download result.
    public DownloadResult Result;
    /// <summary>
    /// Separate from the inherited lowercase size field; setting one leaves the other unchanged.
    /// </summary>
    public int Size;//file size
    public byte[] Buffer;
    public string OutputPath;
    public FileType FileType;
}

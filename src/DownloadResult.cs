/// <summary>
/// Download outcomes numbered from 0, so UNHANDLE is the default enum value.
/// </summary>
public enum DownloadResult
{
	UNHANDLE,
	SUCCESS,
	FAILED,
	TIME_OUT,
	MD5_NOT_MATCH
}

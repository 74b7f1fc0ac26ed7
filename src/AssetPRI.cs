/// <summary>
/// Download priorities from Necessary at 0 to Bottom at 6; Max and UrgentPreload share 7.
/// </summary>
public enum AssetPRI
{
	DownloadPRI_Necessary,
	DownloadPRI_Superlative,
	DownloadPRI_High,
	DownloadPRI_Common,
	DownloadPRI_Low,
	DownloadPRI_VeryLow,
	DownloadPRI_Bottom,
	DownloadPRI_Max,
	DownloadPRI_UrgentPreload = DownloadPRI_Max
}

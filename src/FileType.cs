/// <summary>
/// NormalFile is 0, ZipFile 1, kOther 2; kResource and RES both alias NormalFile.
/// </summary>
public enum FileType
{
	NormalFile,
	ZipFile,
	kOther,
	kResource = NormalFile,
	RES = NormalFile
}

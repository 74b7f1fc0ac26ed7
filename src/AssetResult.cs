/// <summary>
/// Two load outcomes, numbered from 1, so the default 0 matches neither.
/// </summary>
public enum AssetResult
{
	Result_Succeed = 1,
	Result_Error
}

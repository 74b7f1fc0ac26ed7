/// <summary>
/// Three update levels, from NO_UPDATE at 0 up to FORCE_UPDATE at 2.
/// </summary>
public enum ForceUpdateOption
{
	NO_UPDATE,
	NEED_CONFIRM_UPDATE,
	FORCE_UPDATE
}

/// <summary>
/// Three remote states numbered 0 to 2: needs update, no update needed, not found.
/// </summary>
public enum RemoteResourceStatus
{
	RES_NEED_UPDATE,
	RES_NO_NEED_UPDATE,
	RES_REMOTE_NOT_FOUND
}

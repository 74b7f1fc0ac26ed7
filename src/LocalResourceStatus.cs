/// <summary>
/// Three statuses numbered 0 to 2; READ_READONLY aliases READ_STREAMINGASSETS.
/// </summary>
public enum LocalResourceStatus
{
	READ_STREAMINGASSETS,
	READ_PERSISTENTDATA,
	RESOURCE_NOT_FOUND,
	READ_READONLY = READ_STREAMINGASSETS
}

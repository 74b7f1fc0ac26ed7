/// <summary>
/// Decode priorities numbered 0 to 2; none aliases NORMAL, the zero value.
/// </summary>
public enum TexDecodePriority
{
	NORMAL,
	PARTICLE,
	MODEL,
	none = NORMAL
}

/// <summary>
/// Three uint hash fields; RealPathInfo keeps one for a path and one for its parent.
/// </summary>
public struct PathHashInfo
{
	public uint hash0;
	public uint hash1;
	public uint hash2;
}

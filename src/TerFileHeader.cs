/// <summary>
/// Header of three uints: a fourcc tag, a version and orient_length.
/// </summary>
public struct TerFileHeader
{
	public uint fourcc;
	public uint version;
	public uint orient_length;
}

/// <summary>
/// Per-file record: path, MD5 string with an enable flag, two hash sets, version and size.
/// </summary>
public struct RealPathInfo
{
	public string str_path;
	public string file_md5;
	public bool md5_enable;
	public PathHashInfo hash_info;
	public PathHashInfo parent_hash_info;
	public int version;
	public int size;
}

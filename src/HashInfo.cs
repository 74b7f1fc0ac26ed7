// 用于保存文件的hash信息
public class HashInfo
{
    public uint hash1;
    public uint hash2;
    public uint hash3;
    /// <summary>
    /// Hashes the same path three times, passing 0, 1 and 2 as DataEncrypt.HashString's first
    /// argument.
    /// </summary>
    public static HashInfo GetPathHashInfo(string path)
    {
        return new HashInfo { hash1 = DataEncrypt.HashString(0, path), hash2 = DataEncrypt.HashString(1, path), hash3 = DataEncrypt.HashString(2, path) };
    }
}

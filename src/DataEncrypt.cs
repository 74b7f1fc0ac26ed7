/// <summary>
/// Path hashing for HashInfo.
/// </summary>
public class DataEncrypt
{
    /// <summary>
    /// FNV-1a (32-bit) over the string's UTF-16 code units, its offset basis moved by the seed (times
    /// the golden-ratio constant), so seeds 0, 1 and 2 give three independent hashes of one path.
    /// Case-sensitive.
    /// </summary>
    public static uint HashString(int seed, string s)
    {
        uint hash = 2166136261u ^ (uint)seed * 0x9E3779B9u;
        for (int i = 0; i < s.Length; i++)
        {
            hash ^= s[i];
            hash *= 16777619u;
        }
        return hash;
    }
}

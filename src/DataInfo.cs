/// <summary>
/// Plain data holder for a resource's priority, md5 string, version and size.
/// </summary>
public class DataInfo
{
    public int priority;
    public string md5;
    public int version;
    public int size;
}

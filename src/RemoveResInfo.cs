/// <summary>
/// Reference record of a cached UI resource (atlas, icon, texture) in UIResourceManager: how many
/// owners hold it and when it expires once none does.
/// </summary>
public class RemoveResInfo
{
    public int count;
    public float time;
    public ResourceType resourceType;
    public float timeOut;
}

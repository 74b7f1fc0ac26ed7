/// <summary>
/// Plain data record holding a minimap's height, width and path.
/// </summary>
public struct MiniMapBase
{
	public int minimap_height;
	public int minimap_width;
	public string minimap_path;
}

/// <summary>
/// Plain data record for a background map's path, its camera values and its sizes.
/// </summary>
public struct BackGroundBase
{
	public string base_map;
	public int base_cam_x;
	public int base_cam_y;
	public int base_cam_ratio;
	public int base_map_width;
	public int base_map_height;
	public int ori_map_height;
	public int ori_map_width;
}

/// <summary>
/// Water layer record: texture name, alpha, grid list string and flow speed.
/// </summary>
public struct WaterObjectBase
{
	public string texture_name;
	public float alpha;
	public string water_grid_list;
	public float water_speed;
}

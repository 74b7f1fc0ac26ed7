/// <summary>
/// Tile sprite placement record: type, name, level, position, start and end points, degree,
/// per-axis scale and shield level.
/// </summary>
public struct TileSpriteBase
{
	public int type;
	public string name;
	public uint level;
	public int pos_x;
	public int pos_y;
	public int start_x;
	public int start_y;
	public int end_x;
	public int end_y;
	public int degree;
	public float scale_x;
	public float scale_y;
	public int shield_level;
}

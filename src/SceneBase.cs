/// <summary>
/// Scene description: tile size, path and level, map dimensions, several data sizes and object
/// counts, plus a terrain texture list string.
/// </summary>
public struct SceneBase
{
	public int tile_size;
	public string tile_path;
	public int map_height;
	public int map_width;
	public int tile_level;
	public uint tile_data_size;
	public uint tile_sprite_data_size;
	public int tile_sprite_count;
	public int particle_count;
	public uint mask_data_size;
	public int water_count;
	public int grid_count;
	public string terrain_texture_list;
}

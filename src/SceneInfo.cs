//场景信息结构定义

class SceneInfo
{
	public SceneInfo()
	{
	
	}

	// 将文件流转换为 SceneInfo
	public static XReadStream readFromStream( XReadStream src_stream, out SceneBase scene_info )
	{
		// 组装
		src_stream.Read(out scene_info.tile_size);
		// The reads run in the fixed order of the file layout, so moving any line misreads every
		// later field.
		src_stream.Read(out scene_info.tile_path);
		src_stream.Read(out scene_info.map_height);
		src_stream.Read(out scene_info.map_width);
		src_stream.Read(out scene_info.tile_level);
		src_stream.Read(out scene_info.tile_data_size);                   
		src_stream.Read(out scene_info.tile_sprite_data_size);            
		src_stream.Read(out scene_info.tile_sprite_count);                
		src_stream.Read(out scene_info.particle_count);      
		src_stream.Read(out scene_info.mask_data_size);           
		src_stream.Read(out scene_info.water_count);
		src_stream.Read(out scene_info.grid_count);

        
		src_stream.Read(out scene_info.terrain_texture_list);
		
		// The same stream is returned, positioned after the terrain texture list, for further
		// reads.
		return src_stream;
	}
	
	
	// 将 SceneInfo 序列化为文件流 ，没有调试好，不要用
	public static XReadStream writeToStream( XReadStream src_stream, out SceneBase scene_info )
	{
		// Only gives the out parameter its default value; the stream comes back untouched.
		scene_info = default(SceneBase);
		return src_stream;
	}

}

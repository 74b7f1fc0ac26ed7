/*
 * Static helpers that move scene background settings between an XReadStream and a BackGroundBase.
 */
using UnityEngine;

/// <summary>
/// 场景配置文件信息
/// </summary>
class BackGroundInfo
{
	public static XReadStream	readFromStream( XReadStream src_stream, out BackGroundBase back_info )
	{
		// Fields are read in this fixed order, which must match the stream's layout; returning the
		// stream allows chained reads.
		src_stream.Read( out back_info.base_map );
		src_stream.Read( out back_info.base_cam_x );
		src_stream.Read( out back_info.base_cam_y );
		src_stream.Read( out back_info.base_cam_ratio );
		src_stream.Read( out back_info.base_map_width );
		src_stream.Read( out back_info.base_map_height );
		src_stream.Read( out back_info.ori_map_width );
		src_stream.Read( out back_info.ori_map_height );

		return	src_stream;
	}

	public static XReadStream	writeToStream( XReadStream src_stream, out BackGroundBase back_info )
	{
		// Only assigns a new BackGroundBase to back_info; the stream is returned as received.
		back_info = new BackGroundBase();
		return	src_stream;
	}
}

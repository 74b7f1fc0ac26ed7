/*
 * Fills a water object's texture name, alpha, grid list and speed from an XReadStream in that
 * order, and returns the same stream so reads can be chained.
 */
using UnityEngine;

internal class WaterObjectInfo
{
    public WaterObjectInfo()
    {
    }

    static public XReadStream readFromStream(XReadStream src_stream, out WaterObjectBase water_info)
    {
        src_stream.Read(out water_info.texture_name);
        src_stream.Read(out water_info.alpha);
        src_stream.Read(out water_info.water_grid_list);
        src_stream.Read(out water_info.water_speed);

        return src_stream;
    }

    static public XReadStream writeToStream(XReadStream src_stream, out WaterObjectBase water_info)
    {
        water_info = default(WaterObjectBase);
        return src_stream;
    }
}

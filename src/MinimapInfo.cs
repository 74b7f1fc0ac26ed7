/*
 * Reads a minimap's height, width and path, in that order, from an XReadStream into the out
 * parameter and returns the same stream for chaining.
 */
using UnityEngine;

class MiniMapInfo
{
    public static XReadStream readFromStream(XReadStream src_stream, out MiniMapBase minimap_info)
    {
        // Fields are read in stream order; changing the order breaks the layout the data is
        // expected in.
        src_stream.Read(out minimap_info.minimap_height);
        src_stream.Read(out minimap_info.minimap_width);
        src_stream.Read(out minimap_info.minimap_path);

        return src_stream;
    }

    public static XReadStream writeToStream(XReadStream src_stream, out MiniMapBase minimap_info)
    {
        // Only assigns a new MiniMapBase to the out parameter; nothing is read from or written to
        // the stream.
        minimap_info = new MiniMapBase();
        return src_stream;
    }
}

/// <summary>
/// Reads one tile sprite record field by field into the out value, in the exact order the fields
/// sit in the stream, and returns the same stream. Because TileSpriteBase is filled one field at a
/// time through an out parameter, it is a struct, and every field must be read before the method
/// returns.
/// </summary>
class TileSpriteInfo
{
    public TileSpriteInfo()
    {
    }

    static public XReadStream readFromStream(XReadStream src_stream, out TileSpriteBase tile_sprite_info)
    {
        src_stream.Read(out tile_sprite_info.type);
        src_stream.Read(out tile_sprite_info.name);
        src_stream.Read(out tile_sprite_info.level);
        src_stream.Read(out tile_sprite_info.pos_x);
        src_stream.Read(out tile_sprite_info.pos_y);
        src_stream.Read(out tile_sprite_info.start_x);
        src_stream.Read(out tile_sprite_info.start_y);
        src_stream.Read(out tile_sprite_info.end_x);
        src_stream.Read(out tile_sprite_info.end_y);
        src_stream.Read(out tile_sprite_info.degree);
        src_stream.Read(out tile_sprite_info.scale_x);
        src_stream.Read(out tile_sprite_info.scale_y);
        src_stream.Read(out tile_sprite_info.shield_level);

        return src_stream;
    }

    static public XReadStream writeToStream(XReadStream src_stream, out TileSpriteBase tile_sprite_info)
    {
        tile_sprite_info = new TileSpriteBase();
        return src_stream;
    }
}

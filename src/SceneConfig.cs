/// <summary>
/// Map file constants: the header's fourcc and version, and the zone flag bits of the grid.
/// </summary>
public static class SceneConfig
{
    public const uint WINCLIENT_SCENE_FILE = 0x4E454353; // "SCEN"
    public const uint SCENE_FILE_VERSION = 1;

    public const byte ZONE_TYPE_NONE = 0;
    public const byte ZONE_TYPE_BLOCK = 1;
    public const byte ZONE_TYPE_SHADOW = 2;
    public const byte ZONE_TYPE_SAFE = 4;
    public const byte ZONE_TYPE_OBSTRUCTION = 8;
}

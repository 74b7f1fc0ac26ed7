/*
 * Reads a compressed scene map from a byte array and keeps its per-cell zone flags in m_v.
 * loadMapFile wraps AnalyseFileToMgr, which checks the header's fourcc and version, inflates the
 * payload and passes a stream over it to AnalyseMapInfo. AnalyseMapInfo reads the scene, minimap
 * and background records and steps past the grid, tile sprite, particle and water records.
 * AnalyseZoneData then fills m_v with mask_width columns of mask_height bytes. The print methods
 * dump one flag of m_v as a text grid, so they need a completed load and a width and height no
 * larger than the mask sizes.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

public class TerrainLoader
{
    /// <summary>
    /// Zone mask size in cells, set by AnalyseMapInfo from the map size rounded up to whole
    /// gird_size cells.
    /// </summary>
    public int mask_width;
    public int mask_height;
    /// <summary>
    /// Zone flags indexed [x][y]: the outer array holds mask_width columns, and each inner array
    /// holds the mask_height cells down one column.
    /// </summary>
    public byte[][] m_v;
    /// <summary>
    /// Cell edge used to turn map size into mask size, and so how many zone bytes AnalyseZoneData
    /// reads from the stream.
    /// </summary>
    public int gird_size = 16;

    public TerrainLoader()
    {

    }

    public static TerrainLoader GetInstance()
    {
        return Singleton<TerrainLoader>.GetInstance();
    }

    public void loadMapFile(byte[] info_array)
    {
        // An empty array only logs, and any exception thrown while parsing is caught and logged
        // with its message, so the caller never sees an exception from a bad file.
        if (info_array.Length == 0)
        {
            QLog.Log("No map file set!");
            return;
        }
        try
        {
            AnalyseFileToMgr(info_array);
        }
        catch (System.Exception e)
        {
            QLog.Log("TerrainLoader AnalyseFileToMgr Error ! Please check the map file! {0}", e.Message);
            return;
        }
    }
    public void AnalyseFileToMgr(byte[] info_array)
    {
        if (info_array == null || info_array.Length == 0)
        {
            QLog.LogWarning("Can't Find Terrain Data!");
            return;
        }

        int data_length = info_array.Length;

        TerFileHeader file_header = new TerFileHeader();

        // The header is marshalled from the start of the array, and its marshalled size, taken
        // below, marks where the compressed payload begins.
        file_header = (TerFileHeader)StructOperateHelper.ByteToStruct(info_array, typeof(TerFileHeader));

        if (file_header.fourcc != SceneConfig.WINCLIENT_SCENE_FILE)
        {
            QLog.LogWarning("TerrianFile Format Error!");
            return;
        }

        if (file_header.version != SceneConfig.SCENE_FILE_VERSION)
        {
            QLog.LogWarning("TerrianFile Need Update!");
            return;
        }

        // orient_length is the inflated size, so out_buffer and the stream built later are sized
        // to exactly that many bytes.
        uint orient_length = file_header.orient_length;

        byte[] out_buffer = new byte[orient_length];

        int pos = Marshal.SizeOf(file_header);
        // Example: a 1,000-byte array with a 20-byte header leaves a 980-byte compressed payload,
        // which is copied into temp_buffer.
        int rest_length = data_length - pos;

        byte[] temp_buffer = new byte[rest_length];
        Array.Copy(info_array, pos, temp_buffer, 0, rest_length);

        // If Inflate returns -1, the load ends without a log and m_v is left as it was.
        if (DataDeflate.Inflate(temp_buffer, rest_length, out_buffer, (int)orient_length) == -1)
            return;

        MemoryStream out_memStream = new MemoryStream();

        out_memStream.Write(out_buffer, 0, (int)orient_length);


        XReadStream mem_file = new XReadStream(out_memStream, orient_length);

        AnalyseMapInfo(mem_file);

        out_memStream.Dispose();

        CommonProxy.DoGCCollect();
    }

    public void AnalyseMapInfo(XReadStream mem_file)
    {
        SceneBase scene_base = new SceneBase();
        MiniMapBase minimap_base = new MiniMapBase();
        BackGroundBase bg_base = new BackGroundBase();

        // These three reads must come first and in this order: each one consumes its record from
        // the stream, and scene_base supplies the counts and sizes used afterward.
        SceneInfo.readFromStream(mem_file, out scene_base);
        MiniMapInfo.readFromStream(mem_file, out minimap_base);
        BackGroundInfo.readFromStream(mem_file, out bg_base);

        uint grid_size = 16;
        // Seek is given 16 bytes per grid record, so 10 grids give 160.
        mem_file.Seek(grid_size * scene_base.grid_count);

        if (scene_base.tile_sprite_count > 0)
        {
            TileSpriteBase tileSprite_base = new TileSpriteBase();

            // Tile sprite, particle and water records are read only to advance the stream to the
            // zone data; each loop overwrites its single local and keeps nothing.
            for (int i = 0; i < scene_base.tile_sprite_count; ++i)
            {
                TileSpriteInfo.readFromStream(mem_file, out tileSprite_base);
            }
        }

        if (scene_base.particle_count > 0)
        {
            // Particle records are read with the tile sprite layout.
            TileSpriteBase particle_base = new TileSpriteBase();

            for (int i = 0; i < scene_base.particle_count; ++i)
            {
                TileSpriteInfo.readFromStream(mem_file, out particle_base);
            }
        }

        if (scene_base.water_count > 0)
        {
            WaterObjectBase waterObject_base = new WaterObjectBase();

            for (int i = 0; i < scene_base.water_count; ++i)
            {
                WaterObjectInfo.readFromStream(mem_file, out waterObject_base);
            }
        }
        // Ceiling division: a map 100 wide with gird_size 16 gives (100 + 15) / 16 = 7 columns.
        mask_width = (scene_base.map_width + gird_size - 1) / gird_size;
        mask_height = (scene_base.map_height + gird_size - 1) / gird_size;
        AnalyseZoneData(mem_file, mask_width, mask_height);
    }

    public void AnalyseZoneData(XReadStream out_stream, int width, int height)
    {
        // Every column is allocated before the read so that Read can fill width × height bytes
        // into them.
        m_v = new byte[width][];
        for (int index = 0; index < width; index++)
        {
            m_v[index] = new byte[height];
        }
        out_stream.Read(m_v, width, height);
    }

    public void printOutPath(int width, int height)
    {
        FileStream fs = new FileStream("F:\\out.txt", FileMode.Create);
        StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
        // Rows are written top to bottom by j, with one character per column i in each row; a cell
        // prints L when its block bit is set and a space when it is clear.
        for (int j = 0; j < height; j++) {
			for (int i = 0; i < width; i++) {
				if ((m_v[i][j] & SceneConfig.ZONE_TYPE_BLOCK) == 0) {
                    sw.Write(" ");
				} else {
                    sw.Write("L");
				}
			}
            sw.Write(Environment.NewLine);
		}
        sw.Close();
        fs.Close();
    }

    public void printShaderPath(int width, int height)
    {
        FileStream fs = new FileStream("F:\\shader.txt", FileMode.Create);
        StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                // This test is the reverse of printOutPath's: cells with the shadow bit set print
                // a space, and all other cells print L.
                if ((m_v[i][j] & SceneConfig.ZONE_TYPE_SHADOW) != 0)
                {
                    sw.Write(" ");
                }
                else
                {
                    sw.Write("L");
                }
            }
            sw.Write(Environment.NewLine);
        }
        sw.Close();
        fs.Close();
    }

    public void printSafePath(int width, int height)
    {
        FileStream fs = new FileStream("F:\\safe.txt", FileMode.Create);
        StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                // Cells with the safe bit set print a space, and all other cells print L.
                if ((m_v[i][j] & SceneConfig.ZONE_TYPE_SAFE) != 0)
                {
                    sw.Write(" ");
                }
                else
                {
                    sw.Write("L");
                }
            }
            sw.Write(Environment.NewLine);
        }
        sw.Close();
        fs.Close();
    }

    public void printObstructionPath(int width, int height)
    {
        FileStream fs = new FileStream("F:\\obstruction.txt", FileMode.Create);
        StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                // Cells with the obstruction bit set print a space, and all other cells print L.
                if ((m_v[i][j] & SceneConfig.ZONE_TYPE_OBSTRUCTION) != 0)
                {
                    sw.Write(" ");
                }
                else
                {
                    sw.Write("L");
                }
            }
            sw.Write(Environment.NewLine);
        }
        sw.Close();
        fs.Close();
    }
}

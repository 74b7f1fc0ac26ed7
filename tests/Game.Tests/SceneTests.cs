using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Scene leaves: the map file (TerrainLoader), zones and path finding (MapInstance), area of
/// interest (Aoi) and the gear base (GearParent).
/// </summary>
public class SceneTests
{
    // ---- map file written here, as TerrainLoader reads it ----

    static void WriteString(BinaryWriter w, string s)
    {
        byte[] b = Encoding.UTF8.GetBytes(s);
        w.Write(b.Length);
        w.Write(b);
    }

    /// <summary>
    /// Header {fourcc, version, inflated length}, then the zlib-deflated body: scene, minimap,
    /// background, 2 grid records, 1 tile sprite, 1 particle, 1 water, then the zone grid column by
    /// column (16 map units a cell).
    /// </summary>
    static byte[] MapFile(byte[,] grid, uint fourcc = SceneConfig.WINCLIENT_SCENE_FILE,
                          uint version = SceneConfig.SCENE_FILE_VERSION)
    {
        int width = grid.GetLength(0), height = grid.GetLength(1);
        MemoryStream body = new MemoryStream();
        BinaryWriter w = new BinaryWriter(body);
        // SceneBase
        w.Write(64); WriteString(w, "tile/场景01"); w.Write(height * 16 - 5); w.Write(width * 16 - 5); w.Write(3);
        w.Write(0u); w.Write(0u); w.Write(1); w.Write(1); w.Write(0u); w.Write(1); w.Write(2);
        WriteString(w, "a.png;b.png");
        // MiniMap
        w.Write(128); w.Write(96); WriteString(w, "minimap/m01");
        // BackGround
        WriteString(w, "bg01"); for (int i = 0; i < 7; i++) w.Write(i);
        // grid records, skipped by the reader
        w.Write(Enumerable.Repeat((byte)0xEE, 32).ToArray());
        // one tile sprite and one particle
        for (int k = 0; k < 2; k++)
        {
            w.Write(1); WriteString(w, "sprite"); w.Write(2u);
            for (int i = 0; i < 7; i++) w.Write(i);
            w.Write(1.5f); w.Write(2.5f); w.Write(0);
        }
        // water
        WriteString(w, "water"); w.Write(0.5f); WriteString(w, "1,2,3"); w.Write(0.1f);
        // zone grid
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                w.Write(grid[x, y]);
        w.Flush();
        byte[] raw = body.ToArray();

        MemoryStream packed = new MemoryStream();
        using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            z.Write(raw, 0, raw.Length);

        MemoryStream file = new MemoryStream();
        BinaryWriter fw = new BinaryWriter(file);
        fw.Write(fourcc); fw.Write(version); fw.Write((uint)raw.Length);
        fw.Write(packed.ToArray());
        fw.Flush();
        return file.ToArray();
    }

    /// <summary>
    /// 10x10 cells, a wall on column 5 from row 1 to 8: the gaps are rows 0 and 9.
    /// </summary>
    static byte[,] WallGrid()
    {
        byte[,] grid = new byte[10, 10];
        for (int y = 1; y <= 8; y++)
            grid[5, y] = SceneConfig.ZONE_TYPE_BLOCK;
        return grid;
    }

    static TerrainLoader LoadFromDisk(byte[] fileBytes)
    {
        string dir = Path.Combine(Path.GetTempPath(), "SceneTests_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            string path = Path.Combine(dir, "scene01.bytes");
            File.WriteAllBytes(path, fileBytes);
            TerrainLoader loader = new TerrainLoader();
            loader.loadMapFile(File.ReadAllBytes(path));
            return loader;
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    static MapInstance MapFrom(byte[,] grid)
    {
        TerrainLoader loader = new TerrainLoader();
        loader.loadMapFile(MapFile(grid));
        MapInstance map = MapInstance.GetInstance();
        map.CreateZoneInfo(loader.m_v, loader.mask_width, loader.mask_height);
        return map;
    }

    static AStarPoint[] Path2To8(MapInstance map)
    {
        Assert.True(map.FindWay(new Vector2(2, 2), new Vector2(8, 2), 0));
        return map.getPath();
    }

    // The map file loaded into MapInstance, a path around the wall, a dynamic block.
    [Fact]
    public void MapFile_LoadedIntoMapInstance_PathGoesAroundWall_AndSetBlockReroutesIt()
    {
        TerrainLoader loader = LoadFromDisk(MapFile(WallGrid()));
        Assert.Equal(10, loader.mask_width);
        Assert.Equal(10, loader.mask_height);

        MapInstance map = MapInstance.GetInstance();
        map.CreateZoneInfo(loader.m_v, loader.mask_width, loader.mask_height);
        Assert.True(map.IsBlock(5, 4));
        Assert.False(map.IsBlock(4, 4));
        Assert.False(map.IsStraightLine(new Vector2(2, 2), new Vector2(8, 2)));

        // Turning points from the end back to the start, through the near gap (row 0).
        AStarPoint[] path = Path2To8(map);
        Assert.Equal(new AStarPoint(8, 2), path.First());
        Assert.Equal(new AStarPoint(2, 2), path.Last());
        Assert.Equal(0, path.Min(p => p.y));
        Assert.DoesNotContain(path, p => map.IsBlock(p.x, p.y));

        // The server blocks the near gap: the path takes the far one (row 9).
        Assert.True(map.SetBlock(new Vector2(5, 0), true));
        path = Path2To8(map);
        Assert.Equal(9, path.Max(p => p.y));
        Assert.True(path.Min(p => p.y) >= 1);

        // Unblocked: back through the near gap.
        Assert.True(map.SetBlock(new Vector2(5, 0), false));
        path = Path2To8(map);
        Assert.Equal(0, path.Min(p => p.y));

        // Both gaps blocked: no way.
        map.SetBlock(new Vector2(5, 0), true);
        map.SetBlock(new Vector2(5, 9), true);
        Assert.False(map.FindWay(new Vector2(2, 2), new Vector2(8, 2), 0));
    }

    public static IEnumerable<object[]> BadMapFiles()
    {
        yield return new object[] { "wrong fourcc", MapFile(WallGrid(), fourcc: 0x3150414D) };
        yield return new object[] { "wrong version", MapFile(WallGrid(), version: SceneConfig.SCENE_FILE_VERSION + 1) };
        byte[] truncated = MapFile(WallGrid());
        Array.Resize(ref truncated, truncated.Length - 8);
        yield return new object[] { "truncated body", truncated };
        byte[] corrupt = MapFile(WallGrid());
        for (int i = 20; i < corrupt.Length; i++) corrupt[i] ^= 0x5A;
        yield return new object[] { "corrupt body", corrupt };
        yield return new object[] { "shorter than a header", new byte[] { 0x53, 0x43, 0x45 } };
    }

    // A refused file leaves the grid of the last good file in place.
    [Theory]
    [MemberData(nameof(BadMapFiles))]
    public void TerrainLoader_RefusesBadFile_AndKeepsThePreviousGrid(string what, byte[] file)
    {
        TerrainLoader loader = new TerrainLoader();
        loader.loadMapFile(MapFile(WallGrid()));
        byte[][] good = loader.m_v;
        Assert.NotNull(good);

        loader.loadMapFile(file);
        Assert.True(ReferenceEquals(good, loader.m_v), what);
    }

    // ClosePath cleared every zone flag when a gear block was removed (&= NONE), and MapInstance
    // counted a blocked cell with another flag as free (== 1).
    [Fact]
    public void GearUnblock_KeepsTheCellsOtherZoneFlags()
    {
        byte[,] grid = WallGrid();
        grid[2, 5] = SceneConfig.ZONE_TYPE_SAFE;
        grid[3, 5] = SceneConfig.ZONE_TYPE_BLOCK | SceneConfig.ZONE_TYPE_SAFE;
        MapInstance map = MapFrom(grid);

        // The segment overload blocks as a pushable gear.
        map.SetBlock(new Vector2(2.1f, 5.1f), new Vector2(2.3f, 5.2f), true);
        Assert.True(map.IsBlock(2, 5));
        map.SetBlock(new Vector2(2.1f, 5.1f), new Vector2(2.3f, 5.2f), false);
        Assert.False(map.IsBlock(2, 5));
        Assert.True(map.IsSafeArea(new Vector2(2, 5)));

        // A cell blocked in the map stays blocked when a gear block on it is removed.
        map.SetBlock(new Vector2(3.1f, 5.1f), new Vector2(3.3f, 5.2f), true);
        map.SetBlock(new Vector2(3.1f, 5.1f), new Vector2(3.3f, 5.2f), false);
        Assert.True(map.IsBlock(3, 5));
        Assert.True(map.IsSafeArea(new Vector2(3, 5)));
    }

    [Fact]
    public void ObstructionArea_BlocksOnlyWhileSwitchedOn()
    {
        byte[,] grid = WallGrid();
        grid[5, 0] = SceneConfig.ZONE_TYPE_OBSTRUCTION;
        MapInstance map = MapFrom(grid);

        Assert.True(map.IsObstructionArea(new Vector2(5, 0)));
        Assert.False(map.IsBlock(5, 0));
        Assert.Equal(0, Path2To8(map).Min(p => p.y));

        map.SetObstructionAreaBlock(true);
        Assert.True(map.IsBlock(5, 0));
        Assert.Equal(9, Path2To8(map).Max(p => p.y));
    }

    [Fact]
    public void OutOfMapCells_AreBlocked_AndSetBlockRefusesThem()
    {
        MapInstance map = MapFrom(WallGrid());
        Assert.True(map.IsBlock(-1, 3));
        Assert.True(map.IsBlock(3, 10));
        Assert.False(map.SetBlock(new Vector2(10, 3), true));
        Assert.False(map.FindWay(new Vector2(2, 2), new Vector2(12, 2), 0));
    }

    // Map x is world z and map y is world x, both halved; only the terrain layer counts.
    [Fact]
    public void CanHitTerrain_LinecastsDownOnTheTerrainLayer()
    {
        PlayerLoop.Reset();
        GameObject ground = new GameObject("ground");
        ground.layer = CommonConst.TerrainLayer;
        ground.transform.position = new Vector3(2f, 0f, 5f);
        ground.AddComponent(typeof(BoxCollider));
        GameObject wall = new GameObject("wall");
        wall.layer = CommonConst.DefaultLayer;
        wall.transform.position = new Vector3(10f, 0f, 10f);
        wall.AddComponent(typeof(BoxCollider));

        MapInstance map = MapInstance.GetInstance();
        Assert.True(map.canHitTerrain(10f, 4f));
        Assert.False(map.canHitTerrain(4f, 10f));
        Assert.False(map.canHitTerrain(20f, 20f));
        PlayerLoop.Reset();
    }

    // ---- area of interest ----

    static Aoi NewAoi(List<string> events)
    {
        Singleton<Aoi>.DestroyInstance();
        Aoi aoi = Aoi.GetInstance();
        aoi.RegisterEnterCallBackDelegate(AoiType.ScenePrefab, (type, id) => events.Add("enter " + type + " " + id));
        aoi.RegisterLeaveCallBackDelegate(AoiType.ScenePrefab, (type, id) => events.Add("leave " + type + " " + id));
        aoi.SetEnable(true);
        return aoi;
    }

    // Area of interest: default radii enter 39, leave 45.
    [Fact]
    public void Aoi_WatcherMovingPastTwoMarkers_FiresEnterThenLeave_InOrder()
    {
        List<string> events = new List<string>();
        Aoi aoi = NewAoi(events);
        int watcher = aoi.AddEntity(true, AoiType.MainRole, 1, new Vector2(0, 0));
        aoi.AddEntity(false, AoiType.ScenePrefab, 11, new Vector2(100, 0));
        aoi.AddEntity(false, AoiType.ScenePrefab, 22, new Vector2(200, 0));

        for (int x = 0; x <= 300; x += 20)
        {
            aoi.EntityUpdate(watcher, new Vector2(x, 0));
            aoi.OnUpdate();
            if (x == 60) Assert.Empty(events);
            if (x == 80) Assert.Equal(new[] { "enter ScenePrefab 11" }, events);
        }

        Assert.Equal(new[] { "enter ScenePrefab 11", "leave ScenePrefab 11", "enter ScenePrefab 22", "leave ScenePrefab 22" }, events);
    }

    [Fact]
    public void Aoi_LeaveRadiusHolds_AndHotListCatchesSmallSteps()
    {
        List<string> events = new List<string>();
        Aoi aoi = NewAoi(events);
        int watcher = aoi.AddEntity(true, AoiType.MainRole, 1, new Vector2(80, 0));
        aoi.AddEntity(false, AoiType.ScenePrefab, 7, new Vector2(100, 0));

        aoi.OnUpdate();                                   // 20 away: inside the enter radius
        Assert.Equal(new[] { "enter ScenePrefab 7" }, events);

        aoi.EntityUpdate(watcher, new Vector2(58, 0));    // 42: outside enter, inside leave
        aoi.OnUpdate();
        Assert.Single(events);

        aoi.EntityUpdate(watcher, new Vector2(36, 0));    // 64: outside leave
        aoi.OnUpdate();
        Assert.Equal("leave ScenePrefab 7", events.Last());

        aoi.EntityUpdate(watcher, new Vector2(58, 0));    // 42: parked on the hot list
        aoi.OnUpdate();
        Assert.Equal(2, events.Count);

        aoi.EntityUpdate(watcher, new Vector2(62, 0));    // a step below the move threshold: 38
        aoi.OnUpdate();
        Assert.Equal(new[] { "enter ScenePrefab 7", "leave ScenePrefab 7", "enter ScenePrefab 7" }, events);
    }

    [Fact]
    public void Aoi_MarkerWalkingAwayFromStillWatcher_Leaves()
    {
        List<string> events = new List<string>();
        Aoi aoi = NewAoi(events);
        aoi.AddEntity(true, AoiType.MainRole, 1, new Vector2(0, 0));
        int marker = aoi.AddEntity(false, AoiType.ScenePrefab, 7, new Vector2(20, 0));
        aoi.OnUpdate();
        aoi.EntityUpdate(marker, new Vector2(100, 0));    // the marker walks out of the leave radius
        aoi.OnUpdate();
        Assert.Equal(new[] { "enter ScenePrefab 7", "leave ScenePrefab 7" }, events);
    }

    [Fact]
    public void Aoi_WatcherDeleted_MarkerEntersNewWatcherAtSameSpot()
    {
        List<string> events = new List<string>();
        Aoi aoi = NewAoi(events);
        aoi.AddEntity(true, AoiType.MainRole, 1, new Vector2(0, 0));
        aoi.AddEntity(false, AoiType.ScenePrefab, 7, new Vector2(20, 0));
        aoi.OnUpdate();
        aoi.DelEntity(AoiType.MainRole, 1);               // its markers leave with it
        aoi.AddEntity(true, AoiType.MainRole, 1, new Vector2(0, 0));
        aoi.OnUpdate();
        Assert.Equal(new[] { "enter ScenePrefab 7", "leave ScenePrefab 7", "enter ScenePrefab 7" }, events);
    }

    [Fact]
    public void Aoi_Disabled_FiresNothing()
    {
        List<string> events = new List<string>();
        Aoi aoi = NewAoi(events);
        aoi.SetEnable(false);
        aoi.AddEntity(true, AoiType.MainRole, 1, new Vector2(0, 0));
        aoi.AddEntity(false, AoiType.ScenePrefab, 7, new Vector2(5, 0));
        aoi.OnUpdate();
        Assert.Empty(events);
    }

    // ---- gears ----

    // ScenePrefabLoadManager sets the saved props right after AddComponent, before Start.
    [Fact]
    public void MobilePlatformDoor_Vector3PropSetThroughGearParent()
    {
        PlayerLoop.Reset();
        GameObject go = new GameObject("platform");
        GearParent gear = go.AddComponent(typeof(MobilePlatformDoor)) as GearParent;
        Assert.NotNull(gear);

        gear.SetVector3PropValue("beginGo", new Vector3(1f, 2f, 3f));
        gear.SetVector3PropValue("moving", new Vector3(0f, 5f, 0f));
        gear.SetVector3PropValue("noSuchProp", new Vector3(9f, 9f, 9f));
        gear.SetFloatPropValue("beginBack", 4f);                    // not a float prop: skipped

        MobilePlatformDoor door = (MobilePlatformDoor)gear;
        Assert.Equal(new Vector3(1f, 2f, 3f), door.beginGo);
        Assert.Equal(new Vector3(0f, 5f, 0f), door.moving);
        Assert.Equal(new Vector3(0f, 100f, 0f), door.beginBack);

        PlayerLoop.RunFrame();                                     // Start keeps the props
        Assert.Equal("MobilePlatformDoor", door.gearType);
        Assert.Equal(new Vector3(1f, 2f, 3f), door.beginGo);

        door.ChangeBeginGo();
        Assert.Equal(new Vector3(1f, 2f, 3f), go.transform.localPosition);
        PlayerLoop.Reset();
    }
}

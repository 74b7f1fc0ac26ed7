using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// Scene jobs: the program started (GameStart) with small scene bundles, generated here in the stand-in format,
// in its StreamingAssets copy; each job driven by a Lua chunk through the real bindings.
public class SceneJobTests
{
    // ---- stand-in bundles, made here ----

    static byte[] Zip(params (string entry, object data)[] files)
    {
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (var (entry, data) in files)
                using (Stream s = zip.CreateEntry(entry).Open())
                {
                    byte[] b = data as byte[] ?? Encoding.UTF8.GetBytes((string)data);
                    s.Write(b, 0, b.Length);
                }
        return ms.ToArray();
    }

    static byte[] Proto<T>(T value)
    {
        var ms = new MemoryStream();
        ProtoBuf.Serializer.Serialize(ms, value);
        return ms.ToArray();
    }

    static byte[] Image(int w, int h, bool jpg)
    {
        var ms = new MemoryStream();
        var writer = new StbImageWriteSharp.ImageWriter();
        if (jpg) writer.WriteJpg(new byte[w * h * 3], w, h, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, 90);
        else writer.WritePng(new byte[w * h * 3], w, h, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms);
        return ms.ToArray();
    }

    /// <summary>Map file (TerrainLoader): header, then a zlib body with no sprites, particles, water or grid records, then the zone grid by column.</summary>
    static byte[] MapFile(byte[,] zone)
    {
        var body = new MemoryStream();
        var w = new BinaryWriter(body);
        w.Write(64); w.Write(0); w.Write(zone.GetLength(1) * 16); w.Write(zone.GetLength(0) * 16);
        for (int i = 0; i < 20; i++) w.Write(0);
        for (int x = 0; x < zone.GetLength(0); x++)
            for (int y = 0; y < zone.GetLength(1); y++) w.Write(zone[x, y]);
        byte[] raw = body.ToArray();
        var file = new MemoryStream();
        var f = new BinaryWriter(file);
        f.Write(SceneConfig.WINCLIENT_SCENE_FILE); f.Write(SceneConfig.SCENE_FILE_VERSION); f.Write((uint)raw.Length);
        using (var z = new ZLibStream(file, CompressionLevel.Fastest, true)) z.Write(raw, 0, raw.Length);
        return file.ToArray();
    }

    static SceneModelInfoProto Node(string name, string type, string mat, float x, float z, params SceneModelInfoProto[] children) => new SceneModelInfoProto
    {
        name = name, type = type, mat = mat, px = x, pz = z, rw = 1, sx = 1, sy = 1, sz = 1,
        sceneModelInfoList = children.Length > 0 ? children.ToList() : null,
    };

    static byte[] FbxMat(string type, string mats, string fbx) => Proto(new Dictionary<string, Dictionary<string, List<string>>>
    {
        [type] = new Dictionary<string, List<string>> { ["mat"] = mats.Split(',').ToList(), ["fbx"] = fbx.Split(',').ToList() },
    });

    /// <summary>A _mesh bundle: one mesh and a model prefab of each name.</summary>
    static byte[] Meshes(params string[] names) => Zip(names.Select(n => (n + ".prefab", (object)$"{n}: MeshFilter(sharedMesh=m), MeshRenderer, Animation, MeshCollider"))
        .Prepend(("m.mesh", "v 0 0 0\nv 1 0 0\nv 0 0 1\nf 0 1 2")).ToArray());

    const string SceneMatInfo = "{\"components_mats\":{\"rockmat\":{\"shader\":\"T1/Scene/Texture\",\"texture\":\"rocktex\"}," +
        "\"hallbundle\":{\"allinbundle\":\"true\"},\"hallmat\":{\"shader\":\"T1/Scene/Unlit/Texture\",\"texture\":\"halltex\"}," +
        "\"hallplain\":{\"texture\":\"halltex\"}}}";

    /// <summary>
    /// The bundles (paths under assetbundle/android/) of scene "town": a terrain box in the Unity scene, a 20x20 zone map
    /// with a wall, the model tree group1/rock01, the component "rock" (material with a texture, mesh), the lightmap, a prop
    /// "tree01" placed twice, a gear "door01" with a script and an effect "fire"; the other scene "cave" (scene model info and
    /// prefab);
    /// the UI backdrop "uiscene2" (component "hall": a material made in the bundle, one with a texture and one with a texture
    /// but no shader entry; lightmap index 2).
    /// </summary>
    static Dictionary<string, byte[]> SceneBundles()
    {
        var zone = new byte[20, 20];
        for (int y = 0; y < 19; y++) zone[10, y] = SceneConfig.ZONE_TYPE_BLOCK;
        string prefabInfo = "[{\"prefabName\":\"tree01\",\"prefabType\":\"tree\",\"hashkey\":101,\"prefabPosition_x\":10,\"prefabPosition_z\":30}," +
            "{\"prefabName\":\"door01\",\"prefabType\":\"gear\",\"hashkey\":102,\"prefabPosition_x\":-50,\"attachedScript\":{\"0\":{\"GameObjectPathName\":" +
            "\"door01/plate\",\"scriptName\":\"MobilePlatformDoor\",\"vector3Prop\":{\"beginGo\":{\"x\":1,\"y\":2,\"z\":3}}}}}," +
            "{\"prefabName\":\"tree01\",\"prefabType\":\"tree\",\"hashkey\":103,\"prefabPosition_x\":10,\"prefabPosition_z\":34}]";
        var effects = new List<PrefabTransformInfoProto> { new PrefabTransformInfoProto { name = "fire", hashkey = 201, px = 20, pz = 40, rw = 1, sx = 1, sy = 1, sz = 1 } };
        byte[] lightmap = Zip(("LightmapFar-0.png", Image(4, 4, false)));
        return new Dictionary<string, byte[]>
        {
            ["scene/town.unity3d"] = Zip(("town.unity", $"Terrain: BoxCollider(center=0,-0.5,0, size=200,1,200), GameObject(layer={CommonConst.TerrainLayer})")),
            ["map/data/townData.unity3d"] = Zip(("town.bytes", MapFile(zone)), ("town_fbx_mat_info.bytes", FbxMat("rock", "rockmat", "rock01")),
                ("town_model_info.bytes", Proto(new List<SceneModelInfoProto> { Node("group1", "EmptyGameObject", null, 0, 0, Node("rock01", "Model", "rockmat", 5, 6)) })),
                ("town_prefab_info.json", prefabInfo), ("town_effect_info.bytes", Proto(effects))),
            ["map/lightmap/town.unity3d"] = lightmap,
            ["components/rock_mats.unity3d"] = Zip(("rocktex.bytes", Image(2, 2, true))),
            ["components/rock_mesh.unity3d"] = Meshes("rock01"),
            ["map/model/gear/door01.unity3d"] = Zip(("door01.prefab", "door01/plate: BoxCollider")),
            ["map/model/tree/tree01.unity3d"] = Zip(("tree01.prefab", "tree01: BoxCollider\ntree01/leaves: MeshRenderer")),
            ["effect/SceneEffect/fire.prefab.unity3d"] = Zip(("fire.prefab", "fire: ParticleSystem")),
            ["map/data/uiscene2Data.unity3d"] = Zip(("uiscene2_fbx_mat_info.bytes", FbxMat("hall", "hallbundle,hallmat,hallplain", "hall01,hall02,hall03")),
                ("uiscene2_model_info.bytes", Proto(new List<SceneModelInfoProto> { Node("hall01", "Model", "hallbundle", 1, 2), Node("hall02", "Model", "hallmat", 3, 4), Node("hall03", "Model", "hallplain", 5, 6) }))),
            ["map/lightmap/uiscene2.unity3d"] = lightmap,
            ["map/lightmap/uiscene3.unity3d"] = lightmap,
            ["scene/cave.unity3d"] = Zip(("cave.unity", "Sun: Light")),
            ["map/data/caveData.unity3d"] = Zip(("cave.bytes", MapFile(zone)), ("cave_fbx_mat_info.bytes", FbxMat("rock", "rockmat", "rock01")),
                ("cave_info.bytes", Proto(new SceneModelInfo { modelDependType = { "rock" }, modelPosition_x = 5, modelRotation_w = 1, modelScale_x = 1, modelScale_y = 1, modelScale_z = 1 }))),
            ["map/prefab/cave_prefab.unity3d"] = Zip(("cave_prefab.prefab", "cave_prefab/ground: BoxCollider\ncave_prefab/zudang01: BoxCollider")),
            ["components/hall_mats.unity3d"] = Zip(("hallbundle.mat", "T1/Default"), ("halltex.bytes", Image(2, 2, true))),
            ["components/hall_mesh.unity3d"] = Meshes("hall01", "hall02", "hall03"),
        };
    }

    // ---- the program, started with the scene data in its StreamingAssets ----

    static GameStart Game()
    {
        var g = new GameStart();
        string lr = Path.Combine(g.Streaming, "pack/rawpack/local_res.json");
        var listed = new StringBuilder("{");
        foreach (var kv in SceneBundles())
        {
            string rel = "assetbundle/android/" + kv.Key;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(g.Streaming, rel)));
            File.WriteAllBytes(Path.Combine(g.Streaming, rel), kv.Value);
            listed.Append($"\"/{rel}\":{{\"md5\":\"\",\"size\":{kv.Value.Length},\"version\":1}},");
        }
        File.WriteAllText(lr, listed + File.ReadAllText(lr).Trim().Substring(1));
        File.WriteAllText(Path.Combine(g.Streaming, "misc/android/SceneMatInfo.txt"), SceneMatInfo);
        g.StartGame();
        return g;
    }

    static void Until(GameStart g, string luaCondition) => g.RunUntil(() => g.Lua("return " + luaCondition) is true, luaCondition, 600);

    static object[] Lua(string chunk) => LuaScriptMgr.Instance.DoString(chunk);

    // ChangeScene of a small scene (its model-build stages reach Lua's NotifyProgressStage, which SceneModelLoadManager
    // took once at the start), then a watcher walks up to its prop and effect and away.
    [Fact]
    public void ChangeScene_BuildsTheSceneLoadsItsMapAndSpawnsPropsAndEffectsAsAWatcherNears()
    {
        using var g = Game();
        Lua(@"
            stages, calls = {}, {}
            local th = TerrainHelper.GetInstance()
            th.NotifyProgressStage = function(s, i) stages[#stages + 1] = s end
            function cb(name) return function() calls[#calls + 1] = name end end
            th:ChangeScene('town', false, cb('unload'), cb('data'), cb('scene'), cb('model'))");
        Until(g, "#calls == 4");
        object[] r = Lua(@"
            local th, map = TerrainHelper.GetInstance(), MapInstance.GetInstance()
            return table.concat(calls, ','), table.concat(stages, ','), th:IsLoadingScene(), map:IsBlock(10, 5), map:IsBlock(10, 19), th:GetNowPosHeight(3, 4)");
        Assert.Equal(new object[] { "unload,data,scene,model", "ChangeSceneBegin,UnloadScene,LoadSceneData,LoadUnityScene,LoadSceneModel," +
            "LoadSceneMesh,LoadSceneMesh,LoadSceneMeshEnd,SceneModelLoadEnd,ChangeSceneEnd", false, true, false, 0.0 }, r);
        Transform root = TerrainHelper.GetInstance().SceneRootTransform, rock = root.Find("group1/rock01");
        Material mat = rock.GetComponent<MeshRenderer>().sharedMaterial;
        Assert.Equal((new Vector3(5, 0, 6), "scene_rockmat", 2), (rock.position, mat.name, mat.mainTexture.width));
        Assert.Null(rock.GetComponent<Animation>());
        g.RunUntil(() => root.Find("door01/plate") != null, "the gear");                  // a gear: at once, with its script
        Assert.Equal((new Vector3(-50, 0, 0), new Vector3(1, 2, 3)), (root.Find("door01").position, root.Find("door01/plate").GetComponent<MobilePlatformDoor>().beginGo));

        // A watcher (map cells: x = world z * 2, y = world x * 2) walks to the prop and away again.
        Lua("aoi = Aoi.GetInstance() aoi:SetEnable(true) me = aoi:AddEntity(true, 1, 1, { x = -300, y = -300 })");
        Transform fx = TerrainHelper.GetInstance().SceneEffectRootTransform;
        var errors = new List<string>();
        Application.RegisterLogCallback((text, trace, type) => { if (type == LogType.Exception) errors.Add(text); });
        foreach (var (x, y, near) in new[] { (-300, -300, false), (60, 20, true), (-300, -300, false) })
        {
            Lua($"aoi:EntityUpdate(me, {{ x = {x}, y = {y} }})");
            g.RunFrames(10);
            Assert.Equal(near, root.Find("tree01") != null);
            Assert.Equal(near, fx.childCount > 0);
            if (!near) continue;
            Assert.Equal((new Vector3(10, 0, 30), new Vector3(20, 0, 40)), (root.Find("tree01").position, fx.GetChild(0).position));
            Assert.Equal(new[] { new Vector3(10, 0, 30), new Vector3(10, 0, 34) }, root.Cast<Transform>().Where(t => t.name == "tree01").Select(t => t.position));
        }

        // With scene effects hidden by the player the prop still comes and the effect does not (nor an exception).
        Lua("StatHelper.Instance():SetHideSceneEffect(true) aoi:EntityUpdate(me, { x = 60, y = 20 })");
        g.RunFrames(10);
        Lua("StatHelper.Instance():SetHideSceneEffect(false)");
        Assert.Equal((true, 0), (root.Find("tree01") != null, fx.childCount));
        Assert.Empty(errors);
        Lua("aoi:EntityUpdate(me, { x = -300, y = -300 })");
        g.RunFrames(10);

        // A scene with no bundles: no data, so no map (the old walls go with the old map: every cell blocks), and a Unity
        // scene that fails to load, which ends the change; the next change runs, its bundles waiting for download slots
        // that other loads hold.
        Lua("calls = {} TerrainHelper.GetInstance():ChangeScene('ghost', false, cb('unload'), cb('data'), cb('scene'), cb('model'))");
        g.RunUntil(() => Lua("return TerrainHelper.GetInstance():IsLoadingScene()")[0] is false, "the end of the failed change");
        Assert.Equal(new object[] { "unload,data", true }, Lua("return table.concat(calls, ','), MapInstance.GetInstance():IsBlock(3, 3)"));
        Lua("calls = {} for i = 1, 6 do AsyncResLoader.AsyncLoadCommTexFromLua({ 'icon/busy' .. i .. '.unity3d' }, function() end) end " +
            "TerrainHelper.GetInstance():ChangeScene('town', false, cb('unload'), cb('data'), cb('scene'), cb('model'))");
        Until(g, "#calls == 4");
    }

    // Path finding from Lua on a map Lua gives: around a wall through its gap, a block on the gap, a stop short of the goal.
    [Fact]
    public void FindWay_FromLua_GoesThroughTheGap_UntilItIsBlocked()
    {
        using var g = Game();
        object[] r = Lua(@"
            local map = MapInstance.GetInstance()
            local grid = {}
            for x = 1, 12 do grid[x] = {} for y = 1, 12 do grid[x][y] = x == 7 and y < 12 and 1 or 0 end end
            map:CreateZoneInfo(grid, 12, 12)
            local function way(range)
                if not map:FindWay({ x = 2, y = 2 }, { x = 10, y = 2 }, range, false) then return 'none' end
                local path, pts = map:getPath(), {}
                for i = 0, path.Length - 1 do pts[#pts + 1] = path[i].x .. ':' .. path[i].y end
                return table.concat(pts, ' ')
            end
            local open, short = way(0), way(3)
            map:SetBlock({ x = 6, y = 11 }, true)
            local blocked = way(0)
            map:SetBlock({ x = 6, y = 11 }, false)
            return open, short, blocked, way(0), map:IsStraightLine({ x = 2, y = 2 }, { x = 10, y = 2 })");
        string around = "10:2 10:7 6:11 5:10 5:5 2:2";         // turning points, from the goal back to the start
        Assert.Equal(new object[] { around, "10:5 10:7 6:11 5:10 5:5 2:2", "none", around, false }, r);
    }

    // The started program ticks the area of interest; Lua's watcher walks past an NPC marker (Lua callbacks) and a
    // model that SceneModelAoiManagerr spawns while it is near.
    [Fact]
    public void Aoi_LuaWatcherWalking_CallsLuaBackAndSpawnsAoiModels()
    {
        using var g = Game();
        var rock = new GameObject("rock01");
        rock.AddComponent<MeshRenderer>();
        Singleton<SceneModelLoadManager>.Instance.mSceneModelDic["rock01"] = rock;
        var root = new GameObject("models");
        Singleton<SceneModelAoiManagerr>.Instance.RegistSceneModel(new List<SceneModelInfoProto> { Node("grp", "EmptyGameObject", null, 0, 0, Node("rock01", "Model", "rockmat", 60, 0)) }, root);
        Lua(@"
            events = {}
            aoi = Aoi.GetInstance()
            aoi:SetEnable(true)
            aoi:RegisterEnterCallBack(2, function(t, id) events[#events + 1] = 'enter ' .. t .. ' ' .. id end)
            aoi:RegisterLeaveCallBack(2, function(t, id) events[#events + 1] = 'leave ' .. t .. ' ' .. id end)
            aoi:AddEntity(false, 2, 7, { x = 0, y = 100 })
            me = aoi:AddEntity(true, 1, 1, { x = -300, y = 0 })");
        foreach (int y in new[] { 0, 100, 120, 300 })
        {
            Lua($"aoi:EntityUpdate(me, {{ x = 0, y = {y} }})");
            g.RunFrames(2);
            Assert.Equal(y == 100 || y == 120, root.transform.Find("grp/rock01") != null);
        }
        Assert.Equal(new object[] { "enter 2 7", "leave 2 7" }, Lua("return table.unpack(events)"));
    }

    // A snapshot of the current scene at once, of another one once SceneLoadForCut has put it up (+200 x/z) and taken it down.
    [Fact]
    public void ShowShotCut_ReturnsTheTextureThroughTheLuaCallback()
    {
        using var g = Game();
        Lua(@"
            shots = {}
            local sc = SceneShotcut.GetInstance()
            local function shot() shots[#shots + 1] = sc.shotcut end
            sc:ShowShotCut('', { x = 1, y = 0, z = 2 }, 32, 16, shot)     -- '': no Unity scene loaded yet
            sc:ShowShotCut('cave', { x = 1, y = 0, z = 2 }, 64, 48, shot)");
        Assert.Equal(16, ((Texture2D)Lua("return shots[1]")[0]).height);
        Until(g, "#shots == 2");
        var tex = (Texture2D)Lua("return shots[2]")[0];
        Assert.Equal((64, 48), (tex.width, tex.height));
        Assert.Null(GameObject.Find("cave"));                    // the cut scene's root, with the prefab under it
    }

    // A tread gear made from Lua calls its start function when the main role's collider steps on it and its end
    // function when it steps off; without repetition it starts once.
    [Fact]
    public void TreadAboveGear_CallsLuaWhenTheMainRoleStepsOnAndOff()
    {
        using var g = Game();
        var plate = new GameObject("plate");
        var hero = new GameObject("hero");
        hero.AddComponent<BoxCollider>();
        hero.AddComponent<Rigidbody>().isKinematic = true;
        hero.transform.position = new Vector3(5, 0, 0);
        Lua(@"
            function gear(plate, hero)
                local md = ModelDataManager.GetInstance():CreateModelData(1, 0, nil, VisualPropertyInfo.New())
                ModelDataManager.GetInstance():LinkGameObject2Model(hero, md:GetId())
                treads = {}
                local function on(what) return function() treads[#treads + 1] = what end end
                GearsManager.GetInstance():CreateTreadAboveGear(plate, false, on('start'), on('end'))
            end");
        LuaScriptMgr.Instance.GetLuaFunction("gear").Call(plate, hero);
        foreach (float x in new[] { 0f, 5f, 0.2f, 5f })
        {
            hero.transform.position = new Vector3(x, 0, 0);
            g.RunFrames(7);                                      // past a fixed step (the game sets 0.2 s)
        }
        Assert.Equal("start,end,end", Lua("return table.concat(treads, ',')")[0]);
    }

    // The one wind object pushes the shader wind each frame from its arguments; switched off, values set directly stay.
    [Fact]
    public void GlobalWind_FromLua_AnimatesTheShaderWindUntilSwitchedOff()
    {
        using var g = Game();
        Lua("wind = GlobalWindManager.CreateGlobalWindManager()");
        g.RunFrames(1);
        Vector4 before = Shader.GetGlobalVector("_Wind_VertexColor");
        g.RunFrames(3);
        Assert.NotEqual(before.x, Shader.GetGlobalVector("_Wind_VertexColor").x);
        Assert.Equal(0.1f, Shader.GetGlobalVector("_Wind_VertexColor").w);
        Assert.Equal(0.13f, Shader.GetGlobalFloat("_Detail_Amp"));

        Lua("wind:SetArg(0, 4, 0, { x = 1, y = 1, z = 1, w = 0.7 }) wind:SetVectorColorWindArg(0.5, 0.6)");
        g.RunFrames(1);
        Assert.Equal((new Vector4(0, 0, 0, 0.7f), Vector4.zero, 0.5f), (Shader.GetGlobalVector("_Wind_VertexColor"), Shader.GetGlobalVector("_Wind_UV"), Shader.GetGlobalFloat("_Detail_Amp")));

        Lua("wind:OpenGlobalWind(false) wind:SetShaderWindDirectly({ x = 1, y = 2, z = 3, w = 4 }, { x = 5, y = 6, z = 7, w = 8 })");
        g.RunFrames(2);
        Assert.Equal(new Vector4(5, 6, 7, 8), Shader.GetGlobalVector("_Wind_UV"));
        Assert.True(g.Lua("return GlobalWindManager.CreateGlobalWindManager() == wind") is true);
    }

    // The UI backdrop; each material of a component is made (a material made in the bundle ended the list).
    [Fact]
    public void LoadUIScene_BuildsTheBackdropWithEveryMaterialOnItsLightmapIndex()
    {
        using var g = Game();
        Lua("TerrainHelper.GetInstance():LoadUIScene('uiscene2', function(root) uiroot = root end)");
        Until(g, "uiroot ~= nil");
        Transform root = ((GameObject)Lua("return uiroot")[0]).transform;
        MeshRenderer inBundle = root.Find("hall01").GetComponent<MeshRenderer>(), made = root.Find("hall02").GetComponent<MeshRenderer>();
        Assert.Equal("hallbundle", inBundle.sharedMaterial.name);
        Assert.Equal("scene_hallmat", made.sharedMaterial?.name);
        Assert.Equal(2, made.sharedMaterial.mainTexture.width);
        Assert.Equal(2, root.Find("hall03").GetComponent<MeshRenderer>().sharedMaterial.mainTexture?.width);   // no alpha map
        Assert.Equal(2, made.lightmapIndex);
        Assert.Equal(3, LightmapSettings.lightmaps.Length);

        // A backdrop without its data bundle builds no models (not the previous backdrop's); its failed data batch, pooled,
        // does not report that failure again when later loads that fail reuse it.
        Lua("uiroot = nil TerrainHelper.GetInstance():LoadUIScene('uiscene3', function(root) uiroot = root end)");
        Until(g, "uiroot ~= nil");
        Assert.Equal(0, ((GameObject)Lua("return uiroot")[0]).transform.childCount);
        for (int i = 0; i < 3; i++)
        {
            Lua("AsyncResLoader.AsyncLoadCommTexFromLua({ 'icon/missing" + i + ".unity3d' }, function() end)");
            g.RunFrames(20);
        }
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(g.Log, "uiscene3Data.unity3d failed to load"));
    }
}

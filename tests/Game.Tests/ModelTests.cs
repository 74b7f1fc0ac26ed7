using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Models made from Lua through the real bindings after the program has started, on model bundles
// written into the StreamingAssets copy (stand-in format) before the start.
public class ModelTests
{
    const string Os = "/assetbundle/android/";

    // A bundle: a zip of text or byte entries, the first one its main asset.
    static byte[] Zip(params (string name, object data)[] entries)
    {
        var ms = new MemoryStream();
        using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (var (name, data) in entries)
                using (Stream s = z.CreateEntry(name).Open())
                    s.Write(data as byte[] ?? Encoding.UTF8.GetBytes((string)data));
        return ms.ToArray();
    }

    static void Put(string root, JsonObject manifest, string path, byte[] bytes, int version = 1)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(root + path));
        File.WriteAllBytes(root + path, bytes);
        manifest[path] = new JsonObject { ["md5"] = Convert.ToHexStringLower(MD5.HashData(bytes)), ["size"] = bytes.Length, ["version"] = version };
    }

    /// <summary>
    /// Starts the program with the model data: a player (bone with its own skinned renderer, three clips, head, head2,
    /// body and weapon parts, one material), a monster (bone with a Ride socket, clips, mesh, material), an item prefab,
    /// the circle-shadow dummy, misc/textures/{fadeout,slash01,CharacterShadowFadeout,Light}.png and the character shaders
    /// declaring _Color and _intensity.
    /// The "ghost" monster is only on the update server, newer in the remote manifest, with play_res_download on.
    /// Lua gets look(bone, anim, part, mesh, mat, ...) and make(key, type, look) (done[key] set by the success callback).
    /// </summary>
    static GameStart Start()
    {
        var g = new GameStart();
        string local = Path.Combine(g.Streaming, "pack/rawpack/local_res.json"), remote = Path.Combine(g.Streaming, "version/remote/android_remote_file.json");
        var lm = (JsonObject)JsonNode.Parse(File.ReadAllText(local));
        var rm = (JsonObject)JsonNode.Parse(File.ReadAllText(remote));
        void Bundle(string rel, params (string, object)[] entries) => Put(g.Streaming, lm, Os + rel, Zip(entries));
        string Bone(string extra) => "characterbase: Animation" + extra + "\nBip_Root:\nBip_Root/Bip_Spine:\nBip_Root/Bip_Prop1:\nBip_Root/Ride: Transform(localPosition=0,1,0)\n";
        (string, object)[] Anims(params string[] clips) => clips.Select(c => (c.Split(' ')[0] + ".anim", (object)c.Substring(c.IndexOf(' ') + 1).Replace(";", "\n"))).ToArray();
        (string, object)[] Mesh(float top, string bones) => new (string, object)[] { ("meshHolder.asset", "MeshHolder(MeshContent=content, BoneContent=" + bones + ")"),
            ("content.prefab", "content: SkinnedMeshRenderer(sharedMesh=part)"), ("part.mesh", $"v -0.5 0 -0.5\nv 0.5 {top} 0.5\nv 0.5 0 -0.5\nf 0 1 2\n") };
        var mat = new (string, object)[] { ("holder.asset", "ShaderHolder(ShaderName=\"T1/Character/Unlit/Texture\")"), ("MainTex.bytes", new Texture2D(4, 4).EncodeToJPG()) };

        Bundle("model/characters/hero_bone.unity3d", ("characterbase.prefab", Bone(", SkinnedMeshRenderer")));
        Bundle("model/characters/hero_anim.unity3d", Anims("idle 1;wrapMode Loop", "run 0.5;wrapMode Loop", "attack 1"));
        Bundle("model/characters/hero_head_mesh.unity3d", Mesh(1.8f, "Bip_Root;Bip_Spine"));
        Bundle("model/characters/hero_head2_mesh.unity3d", Mesh(2.4f, "Bip_Spine"));
        Bundle("model/characters/hero_body_mesh.unity3d", Mesh(1.2f, "Bip_Root"));
        Bundle("model/characters/hero_weapon_mesh.unity3d", Mesh(1f, "Bip_Prop1"));
        Bundle("model/characters/hero_mat.unity3d", mat);
        Bundle("model/monster/wolf_bone.unity3d", ("characterbase.prefab", Bone("")));
        Bundle("model/monster/wolf_anim.unity3d", Anims("idle 1;wrapMode Loop", "run 0.5"));
        Bundle("model/monster/wolf_mesh.unity3d", Mesh(1f, "Bip_Root"));
        Bundle("model/monster/wolf_mat.unity3d", mat);
        Bundle("model/item/box.unity3d", ("box.prefab", "box: MeshFilter(sharedMesh=cube), MeshRenderer"), ("cube.mesh", "v 0 0 0\nv 1 1 1\nv 1 0 0\nf 0 1 2\n"));
        Bundle("model/prefab/circleshadow_prefab.unity3d", ("circleshadow.prefab", "circleshadow: MeshFilter(sharedMesh=disc), MeshRenderer"), ("disc.mesh", "v -1 0 -1\nv 1 0 1\nf 0 1 0\n"));
        foreach (string t in new[] { "fadeout", "slash01", "CharacterShadowFadeout", "Light" })
            Put(g.Streaming, lm, "/misc/textures/" + t + ".png", new Texture2D(2, 2).EncodeToPNG());
        foreach (string part in new[] { "bone", "anim", "mesh", "mat" })
            Put(g.ServerDir, rm, Os + "model/monster/ghost_" + part + ".unity3d", File.ReadAllBytes(g.Streaming + Os + "model/monster/wolf_" + part + ".unity3d"), 2);
        File.WriteAllText(local, lm.ToJsonString());
        File.WriteAllText(remote, rm.ToJsonString());
        string platform = Path.Combine(g.Streaming, "platform/platform.lua");
        File.WriteAllText(platform, File.ReadAllText(platform).Replace("play_res_download = 0", "play_res_download = 1"));
        File.WriteAllText(Path.Combine(g.Streaming, "version/level.txt"), "30");                                // not the full package
        using (var shaders = ZipFile.Open(g.Streaming + Os + "shader/shaderEX.unity3d", ZipArchiveMode.Update))
        {
            foreach (ZipArchiveEntry e in shaders.Entries.Where(e => e.Name.StartsWith("Character")).ToList())
            {
                string name;
                using (var r = new StreamReader(e.Open())) name = r.ReadToEnd().Trim();
                e.Delete();
                using var w = new StreamWriter(shaders.CreateEntry(name.Replace("/", "_") + ".shader").Open());
                w.Write("Shader \"" + name + "\" { Properties { _MainTex (\"Base\", 2D) = \"white\" {} _Color (\"Color\", Color) = (1,1,1,1) _intensity (\"Intensity\", Float) = 1 } }");
            }
        }
        g.StartGame();
        g.Lua(@"
            done = {}
            function look(bone, anim, ...)
              local v, p = VisualPropertyInfo.New(), {...}
              if bone then v:setBoneAndAnim(bone, anim) end
              for i = 1, #p, 3 do v:addPartElement(p[i], p[i + 1], p[i + 2]) end
              return v
            end
            function make(key, etype, v) return ModelDataManager.GetInstance():CreateModelData(key, etype, function() done[key] = true end, v) end
            HERO = { 'hero_bone', 'hero_anim', 'Head', 'hero_head_mesh', 'hero_mat', 'Body', 'hero_body_mesh', 'hero_mat' }
            WOLF = { 'wolf_bone', 'wolf_anim', 'body', 'wolf_mesh', 'wolf_mat' }");
        return g;
    }

    static void Until(GameStart g, string luaCondition) => g.RunUntil(() => g.Lua("return " + luaCondition) is true, luaCondition, 300);

    static T Get<T>(GameStart g, string expr) => (T)g.Lua("return " + expr);

    static object[] LuaAll(string chunk) => LuaScriptMgr.Instance.DoString(chunk);

    // SkinQualityConfig read at the start; a player of two parts merged onto its bone's renderer, two
    // monsters sharing one template, an item prefab, a model whose bundles are still on the server shown as the dummy
    // until they are downloaded; success callbacks run in LateUpdate, not inside CreateModelData.
    [Fact]
    public void PlayerNpcItemAndDummyAreBuiltFromBundlesAndCalledBack()
    {
        using GameStart g = Start();
        g.Lua(@"
            hero = make(1, 0, look(table.unpack(HERO)))
            w1, w2 = make(2, 3, look(table.unpack(WOLF))), make(3, 3, look(table.unpack(WOLF)))
            local iv = VisualPropertyInfo.New()
            iv:setPrefabName('model/item/box.unity3d')
            box = make(4, 5, iv)
            ghost = ModelDataManager.GetInstance():CreateModelData(5, 3, function() done[5] = true end,
              look('ghost_bone', 'ghost_anim', 'body', 'ghost_mesh', 'ghost_mat'), false, function() ghost_dummy = true end)");
        Until(g, "done[1] and done[2] and done[3] and done[4] and ghost_dummy");

        var hero = Get<GameObject>(g, "hero:GetInstanceObj()");
        var skin = hero.GetComponent<SkinnedMeshRenderer>();
        Assert.Equal((6, 1), (skin.sharedMesh.vertexCount, skin.sharedMesh.subMeshCount));     // head + body, one material
        Assert.Equal(new[] { "Bip_Root", "Bip_Spine", "Bip_Root" }, skin.bones.Select(b => b.name));
        Assert.Equal("hero_mat", skin.sharedMaterial.name);
        Assert.NotNull(skin.sharedMaterial.mainTexture);                                          // decoded on the texture thread
        Assert.Equal((SkinQuality.Bone2, LayerMask.NameToLayer("User"), 3), (skin.quality, hero.layer, hero.animation.GetClipCount()));
        Assert.Equal(1.8, Convert.ToDouble(g.Lua("return hero:GetModelHeight()")), 3);

        GameObject w1 = Get<GameObject>(g, "w1:GetInstanceObj()"), w2 = Get<GameObject>(g, "w2:GetInstanceObj()");
        Assert.NotSame(w1, w2);
        Assert.Same(w1.GetComponent<SkinnedMeshRenderer>().sharedMesh, w2.GetComponent<SkinnedMeshRenderer>().sharedMesh);
        Assert.Equal(SkinQuality.Bone1, w1.GetComponent<SkinnedMeshRenderer>().quality);
        Assert.NotNull(GameObject.Find("ModelTemplatePool").transform.Find("wolf_mesh_wolf_mat"));
        Assert.NotNull(Get<GameObject>(g, "box:GetInstanceObj()").GetComponent<MeshRenderer>());

        // The ghost's bundles were missing: the dummy first, the real model once they are downloaded.
        Assert.Equal("model/prefab/circleshadow_prefab.unity3d(Clone)", Get<ModelData>(g, "ghost").GetInstance().InstanceObject.name);
        Until(g, "done[5]");
        Assert.Equal("ghost_mat", Get<GameObject>(g, "ghost:GetInstanceObj()").GetComponent<SkinnedMeshRenderer>().sharedMaterial.name);

        // All from the caches: built inside CreateModelData, called back in the frame's LateUpdate.
        Assert.Equal(new object[] { null, true }, LuaAll("hero2 = make(6, 1, look(table.unpack(HERO))) return done[6], hero2:GetInstanceObj() ~= nil"));
        g.RunFrames(1);
        Assert.True(g.Lua("return done[6]") is true);
    }

    // A part swapped on a player; a change into a role's default look (all parts cached, so it completes at
    // once) takes the role template: the model keeps a live object, and destroying it leaves the template's mesh,
    // shared with the other players of that look, alone.
    [Fact]
    public void ChangeElementSwapsAPartAndTakesTheRoleTemplate()
    {
        using GameStart g = Start();
        g.Lua(@"
            for _, p in ipairs({ 'head', 'body', 'weapon' }) do VisualPropertyInfo.SetRawRoleRes('hero', p, 'hero_' .. p .. '_mesh', 'hero_mat') end
            RAW = { 'Head', 'hero_head_mesh', 'hero_mat', 'Body', 'hero_body_mesh', 'hero_mat', 'Weapon', 'hero_weapon_mesh', 'hero_mat' }
            a = make(1, 1, look(table.unpack(HERO)))
            b = make(2, 1, look('hero_bone', 'hero_anim', table.unpack(RAW)))");
        Until(g, "done[1] and done[2]");
        g.Lua("a:ChangeElement(look(nil, nil, 'Head', 'hero_head2_mesh', 'hero_mat'), function() changed = 1 end)");
        Until(g, "changed == 1");
        var skin = Get<GameObject>(g, "a:GetInstanceObj()").GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(new[] { "Bip_Spine", "Bip_Root" }, skin.bones.Select(t => t.name));          // head2's bone, then the body's
        Assert.Equal(2.4, Convert.ToDouble(g.Lua("return a:GetModelHeight()")), 3);

        Mesh shared = Get<GameObject>(g, "b:GetInstanceObj()").GetComponent<SkinnedMeshRenderer>().sharedMesh;
        g.Lua("a:ChangeElement(look(nil, nil, table.unpack(RAW)), function() changed = 2 end)");
        Assert.True(g.Lua("return changed == 2") is true);
        g.RunFrames(1);
        Assert.Same(shared, Get<GameObject>(g, "a:GetInstanceObj()").GetComponent<SkinnedMeshRenderer>().sharedMesh);
        g.Lua("a:Destroy()");
        g.RunFrames(1);
        Assert.True(shared != null);
    }

    // SetAnimation plays and cross-fades; a callback registered at half of a looping 1 s clip fires at 0.5 s,
    // once in AnimCBOnce mode and on every loop in AnimCBLoop mode.
    [Fact]
    public void AnimationsPlayCrossFadeAndCallBackAtTheirTime()
    {
        using GameStart g = Start();
        g.Lua("hero = make(1, 0, look(table.unpack(HERO)))");
        Until(g, "done[1]");
        Animation anim = Get<GameObject>(g, "hero:GetInstanceObj()").animation;
        g.Lua(@"
            hits = { once = 0, loop = 0 }
            hero:SetAnimation('idle', 2, 0, 0)
            hero:RegisterAnimCallback('idle', function() hits.once = hits.once + 1 end, 1, 0.5)
            hero:RegisterAnimCallback('idle', function() hits.loop = hits.loop + 1 end, 2, 0.5)");
        Assert.True(anim.IsPlaying("idle"));
        g.RunFrames(12);                                                      // 0.4 s
        Assert.Equal("0 0", g.Lua("return hits.once .. ' ' .. hits.loop"));
        g.RunFrames(6);                                                       // 0.6 s
        Assert.Equal("1 1", g.Lua("return hits.once .. ' ' .. hits.loop"));
        g.RunFrames(30);                                                      // 1.6 s
        Assert.Equal("1 2", g.Lua("return hits.once .. ' ' .. hits.loop"));

        Assert.True(g.Lua("return hero:SetAnimation('run', 2, 1, 0)") is true);
        g.Lua("hero:SetAnimationSpeed(2)");
        Assert.True(anim.IsPlaying("run") && !anim.IsPlaying("idle"));
        Assert.Equal(2f, anim["run"].speed);
        Assert.Equal(0.5, Convert.ToDouble(g.Lua("return hero:GetAnimateLength('run')")), 3);
        g.Lua("hero:PauseAnimation()");
        Assert.Equal(0f, anim["run"].speed);
    }

    // SetPosition(x, y, z) stores (z, y, x); SmoothDir turns 20 degrees a frame the short way round; a rider bound
    // to a mount's Ride bone slides its z offset in by 0.03 a frame, its position and turns then go to the mount.
    [Fact]
    public void PositionTurnAndMount()
    {
        using GameStart g = Start();
        g.Lua("hero, wolf = make(1, 0, look(table.unpack(HERO))), make(2, 3, look(table.unpack(WOLF)))");
        Until(g, "done[1] and done[2]");
        Transform hero = Get<Transform>(g, "hero:GetTransform()"), wolf = Get<Transform>(g, "wolf:GetTransform()");
        g.Lua("hero:SetPosition(1, 2, 3) hero:SmoothDir(90)");
        Assert.Equal(new Vector3(3, 2, 1), hero.position);
        g.RunFrames(2);
        Assert.Equal(40f, hero.eulerAngles.y, 3);
        g.RunFrames(3);
        Assert.Equal(90f, hero.eulerAngles.y, 3);
        g.Lua("hero:SmoothDir(350)");
        g.RunFrames(1);
        Assert.Equal(70f, hero.eulerAngles.y, 3);                                       // left, not right
        g.RunFrames(5);
        Assert.Equal(350f, hero.eulerAngles.y, 3);

        Assert.True(g.Lua("return hero:BindMount(wolf, { x = 0, y = 0, z = 0.07 })") is true);
        Assert.Equal("Ride", hero.parent.name);
        Assert.Equal(350f, wolf.eulerAngles.y, 3);                                      // the mount took the rider's yaw
        g.RunFrames(2);
        Assert.Equal(0.06f, hero.localPosition.z, 4);
        g.RunFrames(2);
        Assert.Equal(0.07f, hero.localPosition.z, 4);
        g.Lua("hero:SetPosition(5, 0, 6) hero:SmoothDir(10)");
        g.RunFrames(1);
        Assert.Equal(new Vector3(6, 0, 5), wolf.position);
        Assert.Equal(10f, wolf.eulerAngles.y, 3);
        g.Lua("hero:UnBindMount()");
        Assert.Equal("ModelInstanceRoot", hero.parent.name);
        Assert.Equal(new Vector3(6, 0, 5), hero.position);
        Assert.True((hero.eulerAngles - new Vector3(0, 10, 0)).magnitude < 1e-3, "yaw only");
    }

    // Flash lerps the model's own material colours between two colours and puts each back; blink raises
    // _intensity for its duration; fade-out takes the alpha to 0 over its duration in seconds and then destroys the
    // model; shatter swaps the box collider for a convex mesh collider, then the model is destroyed.
    [Fact]
    public void MaterialEffectsFlashBlinkFadeOutAndShatter()
    {
        using GameStart g = Start();
        g.Lua(@"
            hero, wolf = make(1, 0, look(table.unpack(HERO))), make(2, 3, look(table.unpack(WOLF)))
            local iv = VisualPropertyInfo.New()
            iv:setPrefabName('model/item/box.unity3d')
            box = make(3, 5, iv)");
        Until(g, "done[1] and done[2] and done[3]");
        var skin = Get<GameObject>(g, "hero:GetInstanceObj()").GetComponent<SkinnedMeshRenderer>();
        skin.materials = new[] { skin.materials[0], new Material(skin.materials[0]) { color = Color.gray } };
        g.Lua("hero:OpenFlashEffect({ r = 1, g = 0, b = 0, a = 1 }, { r = 0, g = 0, b = 1, a = 1 }, 2)");
        g.RunFrames(2);
        Color c = skin.materials[0].color;
        Assert.True(c.g == 0 && Math.Abs(c.r + c.b - 1) < 1e-4, c.ToString());
        g.Lua("hero:CloseFlashEffect()");
        Assert.Equal(new[] { Color.white, Color.gray }, skin.materials.Select(m => m.color));

        g.Lua("hero:SetBlinkEffect(0.3, 6)");
        g.RunFrames(3);
        Assert.InRange(skin.materials[0].GetFloat("_intensity"), 1.1f, 6f);
        g.RunFrames(10);
        Assert.Equal(1f, skin.materials[0].GetFloat("_intensity"));

        var wolf = Get<GameObject>(g, "wolf:GetInstanceObj()").GetComponent<SkinnedMeshRenderer>();
        g.Lua("wolf:SetFadeOutEffect(0, 1, true)");
        g.RunFrames(20);                                                                // 0.67 s
        Assert.InRange(wolf.materials[0].color.a, 0.2f, 0.5f);
        g.RunFrames(15);
        Assert.True(g.Lua("return ModelDataManager.GetInstance():GetModelData(wolf:GetId()) == nil") is true);

        GameObject box = Get<GameObject>(g, "box:GetInstanceObj()");
        Assert.True(g.Lua("return box:SetEnableShatter(2, 3, true)") is true);
        g.RunFrames(1);
        Assert.Null(box.GetComponent<BoxCollider>());
        Assert.True(box.GetComponent<MeshCollider>().convex && box.GetComponent<ShatterTool>().cuts == 3);
        g.Lua("box:TriggerShatter()");
        Assert.True(g.Lua("return ModelDataManager.GetInstance():GetModelData(box:GetId()) == nil") is true);
        Assert.Null(ModelDataManager.GetInstance().GetModelDataByObject(box));
    }

    // The weapon trail runs 1.2 along the weapon bone; the highlighter goes constant, flashing, off and on; the
    // motion ghost is the main camera's MotionBlur; the head light a projector 3 up; the circle shadow follows the
    // model; dissolve in/out (added by name) drive _Amount then leave; the material setters write the model's copies.
    [Fact]
    public void TrailHighlightGhostHeadLightShadowDissolveAndMaterialSetters()
    {
        using GameStart g = Start();
        var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        g.Lua("hero, wolf = make(1, 0, look(table.unpack(HERO))), make(2, 3, look(table.unpack(WOLF)))");
        // Highlighting a model still loading does nothing, without an error.
        Assert.Equal(new object[] { true, true, true }, LuaAll(@"local c = { r = 1, g = 0, b = 0, a = 1 }
            return pcall(hero.ConstantHighLightOn, hero, c), pcall(hero.FlashHighLightOn, hero, c, c, 2), pcall(hero.OnceHighLight, hero, c)"));
        Until(g, "done[1] and done[2]");
        GameObject hero = Get<GameObject>(g, "hero:GetInstanceObj()");
        g.Lua(@"
            RED, BLUE = { r = 1, g = 0, b = 0, a = 1 }, { r = 0, g = 0, b = 1, a = 1 }
            hero:OpenWeaponTrail() hero:OpenMotionGhost() hero:OpenHeadLight(2, 0.8, 6) hero:ConstantHighLightOn(RED)
            shadow = hero:OpenCircleShadow(true)");
        var trail = hero.GetComponent<Xft.XWeaponTrail>();
        Assert.True(trail.enabled && trail.MyMaterial.mainTexture != null && g.Lua("return shadow") is true);
        Assert.Equal("T1/Particles/Additive", trail.MyMaterial.shader.name);
        Assert.Equal(("Bip_Prop1", 1.2f), (trail.PointEnd.parent.name, trail.PointEnd.localPosition.z));
        var hl = hero.GetComponent<HighlightingSystem.Highlighter>();
        Assert.Equal((HighlightingSystem.Highlighter.Mode.Constant, Color.red), (hl.mode, hl.color));
        Assert.True(cam.GetComponent<HighlightingSystem.HighlightingMobile>() != null && cam.GetComponent<MotionBlur>().enabled);
        var light = hero.transform.Find("HeadLight");
        var pj = light.GetComponent<Projector>();
        Assert.Equal((new Vector3(0, 3, 0), 2f, 6f, "T1/ModelEffect/ProjectorLight"), (light.position, pj.orthographicSize, pj.farClipPlane, pj.material.shader.name));
        Transform shadow = hero.GetComponentsInChildren<MeshRenderer>().Single().transform;
        g.Lua("hero:SetPosition(1, 0, 2)");
        g.RunFrames(2);
        Assert.Equal((new Vector3(2, 3, 1), new Vector3(2, 0, 1)), (light.position, shadow.position));
        g.Lua("hero:FlashHighLightOn(RED, BLUE, 2)");
        Assert.Equal((HighlightingSystem.Highlighter.Mode.Flashing, Color.blue), (hl.mode, hl.flashingColor));
        g.Lua("hero:FlashHighLightOff() hero:CloseWeaponTrail() hero:CloseMotionGhost() hero:CloseHeadLight() hero:OpenCircleShadow(false)");
        Assert.Equal(HighlightingSystem.Highlighter.Mode.Off, hl.mode);
        Assert.False(trail.enabled || cam.GetComponent<MotionBlur>().enabled || light.gameObject.activeSelf || shadow.gameObject.activeSelf);
        g.Lua("hero:OnceHighLight(BLUE) hero:OpenCircleShadow(true) hero:SetPosition(3, 0, 4)");
        Assert.Equal((HighlightingSystem.Highlighter.Mode.On, true, new Vector3(4, 0, 3)), (hl.mode, shadow.gameObject.activeSelf, shadow.position));

        Material hm = hero.GetComponent<SkinnedMeshRenderer>().materials[0], wm = Get<GameObject>(g, "wolf:GetInstanceObj()").GetComponent<SkinnedMeshRenderer>().materials[0];
        g.Lua("hero:AddComponent('DissolveTime_Birth', false) wolf:AddComponent('DissolveTime_Decease', false)");
        g.RunFrames(30);                                                                // 1 s
        Assert.Equal(0.5f, hm.GetFloat("_Amount"), 2);
        Assert.Equal(0.75f, wm.GetFloat("_Amount"), 2);
        g.RunFrames(31);
        Assert.Equal((0f, 1f), (hm.GetFloat("_Amount"), wm.GetFloat("_Amount")));
        Assert.Null(hero.GetComponent<DissolveTime_Birth>());

        var tex = new Texture2D(2, 2);
        ((LuaInterface.LuaFunction)g.Lua("return function(t) hero:ChangeMaterialTexture('_MainTex', t) end")).Call(tex);
        g.Lua("hero:ChangeMaterialColor('_Color', BLUE) hero:ChangeMaterialAlpha(0.5) hero:ChangeMaterialFloat('_intensity', 3)");
        Material m = hero.GetComponent<SkinnedMeshRenderer>().materials[0];
        Assert.Equal((tex, new Color(0, 0, 1, 0.5f), 3f), (m.mainTexture, m.color, m.GetFloat("_intensity")));
    }

    // A ray from the main camera through a screen point hits the models' colliders; the scene keys of the models
    // hit come back, less those on the excluded layers; a model is found again from its object.
    [Fact]
    public void ScreenPickingFindsTheModelsOnTheRay()
    {
        using GameStart g = Start();
        g.Lua("hero, wolf = make(1, 0, look(table.unpack(HERO))), make(2, 3, look(table.unpack(WOLF)))");
        Until(g, "done[1] and done[2]");
        var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0.5f, -10);
        object[] r = LuaAll($@"
            hero:SetPosition(0, 0, 0)
            wolf:SetPosition(5, 0, 0)                    -- (z, y, x): 5 behind the hero
            local mgr = ModelDataManager.GetInstance()
            local p = {{ x = {Screen.width / 2}, y = {Screen.height / 2}, z = 0 }}
            local all, n = mgr:GetHitEntitysByScreenPos(p, {{}})
            local some, m = mgr:GetHitEntitysByScreenPos(p, {{ {LayerMask.NameToLayer("User")} }})
            local _, none = mgr:GetHitEntitysByScreenPos({{ x = 0, y = 0, z = 0 }}, {{}})
            return n, m, none, all, some");
        Assert.Equal(new object[] { 2.0, 1.0, 0.0 }, r.Take(3).Select(Convert.ToDouble).Cast<object>());
        Assert.Equal(new[] { 1, 2 }, ((int[])r[3]).OrderBy(k => k));
        Assert.Equal(new[] { 2 }, (int[])r[4]);
        Assert.Same(Get<ModelData>(g, "wolf"), ModelDataManager.GetInstance().GetModelDataByObject(Get<GameObject>(g, "wolf:GetInstanceObj()")));
    }

    // A destroyed monster's object goes to the instance pool and the next monster of that look takes it back, at
    // the origin again; a destroyed player's object is destroyed; both models leave the manager.
    [Fact]
    public void DestroyReturnsTheMonsterToThePool()
    {
        using GameStart g = Start();
        g.Lua("hero, wolf = make(1, 0, look(table.unpack(HERO))), make(2, 3, look(table.unpack(WOLF)))");
        Until(g, "done[1] and done[2]");
        GameObject hero = Get<GameObject>(g, "hero:GetInstanceObj()"), wolf = Get<GameObject>(g, "wolf:GetInstanceObj()");
        g.Lua("wolf:SetPosition(4, 0, 3) hero:Destroy() wolf:Destroy()");
        g.RunFrames(1);
        Assert.True(hero == null);
        Assert.Equal(("ModelInstancePool", false), (wolf.transform.parent.name, wolf.activeSelf));
        Assert.True(g.Lua("local m = ModelDataManager.GetInstance() return m:GetModelData(hero:GetId()) == nil and m:GetModelData(wolf:GetId()) == nil") is true);
        g.Lua("wolf2 = make(3, 3, look(table.unpack(WOLF)))");
        Until(g, "done[3]");
        Assert.Same(wolf, Get<GameObject>(g, "wolf2:GetInstanceObj()"));
        Assert.Equal(("ModelInstanceRoot", true, Vector3.zero), (wolf.transform.parent.name, wolf.activeInHierarchy, wolf.transform.position));
    }

    // A portrait of a clone of the model, rendered by its own camera into the sprite's one-sprite atlas and
    // turned by dragging the sprite, the model itself left where it was; the projected shadow's camera and projector
    // follow their target at the offset.
    [Fact]
    public void PortraitOfACloneAndProjectedShadow()
    {
        using GameStart g = Start();
        g.Lua("hero = make(1, 0, look(table.unpack(HERO)))");
        Until(g, "done[1]");
        GameObject hero = Get<GameObject>(g, "hero:GetInstanceObj()");
        g.Lua(@"
            hero:SetPosition(1, 0, 2)
            av = AvatarManager.GetInstance():CreateAvatar(hero, 128, 64, 1.3, true)
            sp = UIExFrameASprite.Create('portrait', nil)
            av:SetUiSprite(sp, true)
            av:CreateAvatarPreview(sp)");
        var sprite = Get<UISprite>(g, "sp");
        GameObject clone = GameObject.Find("avatar");
        Assert.Equal((new Vector3(2, 0, 1), LayerMask.NameToLayer("User")), (hero.transform.position, hero.layer));
        Assert.Equal((new Vector3(0, -2020, 0), LayerMask.NameToLayer("Avatar")), (clone.transform.position, clone.layer));
        Assert.Equal(new Vector3(0, -2019, 10), GameObject.Find("FullAvatarCam").transform.position);
        var avCam = GameObject.Find("FullAvatarCam").GetComponent<Camera>();       // the 128x64 portrait's camera sees only the Avatar layer
        Assert.Equal((2f, 1 << LayerMask.NameToLayer("Avatar")), (avCam.aspect, avCam.cullingMask));
        Assert.Equal(("playerAvatar", 128, 64), (sprite.spriteName, sprite.width, sprite.height));
        var rt = (RenderTexture)sprite.atlas.spriteMaterial.GetTexture("_MainTex");
        Assert.Equal((128, 64), (rt.width, rt.height));
        UIEventListener drag = sprite.GetComponent<UIEventListener>();
        drag.onPress(sprite.gameObject, true);
        drag.onDrag(sprite.gameObject, new Vector2(30, 0));
        Assert.Equal(330f, clone.transform.eulerAngles.y, 3);
        g.Lua("av:DestroyFromMgr()");
        g.RunFrames(1);
        Assert.True(clone == null && GameObject.Find("FullAvatarCam") == null);

        g.Lua(@"
            shadow = CharacterShadow.CreateProjectShadow()
            shadow:SetTarget(hero, { x = 5, y = 10, z = -2 }, 0)
            shadow:SetArg(4, 3, 0.5, 256, 0, 0)");
        g.RunFrames(2);
        Transform eye = GameObject.Find("ChildCamProjector").transform;
        Assert.Equal(new Vector3(7, 10, -1), eye.position);
        Assert.Equal(-Vector3.up, Vector3.Normalize(new Vector3(0, eye.forward.y, 0)));
        var projector = eye.GetComponent<Projector>();
        float near = new Vector3(5, 10, -2).magnitude;
        Assert.Equal((4f, near, near + 3), (projector.orthographicSize, projector.nearClipPlane, projector.farClipPlane));
        Assert.Equal(256, eye.GetComponent<Camera>().targetTexture.width);
    }

    // The frame rate is sampled each real second over 15 s; when the average (less the slowest second) has fallen by
    // more than 3 from the last one acted on (first: the first full window's), the quality level follows the divides.
    // A drop from 30 to 8 fps lowers the 15 s average by less than 3 a second, so it is caught only against that reference.
    [Fact]
    public void SmoothModuleLowersTheLevelWhenTheFrameRateDrops()
    {
        using GameStart g = Start();
        g.SleepMs = 0;
        g.Lua("SmoothModule.GetInstance():SetSmoothFpsConfig(27, 27)");
        void RunAt(int fps, double seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 1; clock.Elapsed.TotalSeconds < seconds; i++)
            {
                g.RunFrames(1);
                while (clock.Elapsed.TotalSeconds < (double)i / fps) System.Threading.Thread.Sleep(1);
            }
        }
        RunAt(30, 17);
        Assert.Equal(0.0, Convert.ToDouble(g.Lua("return SmoothModule.GetInstance():GetSmoothLevel()")));
        RunAt(8, 8);
        Assert.Equal(2.0, Convert.ToDouble(g.Lua("return SmoothModule.GetInstance():GetSmoothLevel()")));
    }
}

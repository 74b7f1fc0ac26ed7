using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Scene, attached and screen effects, the effect checker (and the texture decode on the effect path): effects driven from Lua through the real bindings
// after the program has started, on effect bundles written into the StreamingAssets copy before the start.
public class EffectTests
{
    /// <summary>
    /// Starts the program with the effect data: "fx_hit" (a prefab of two particle systems, lifetime 1.5 s, whose
    /// material Texture/fx_hit.mat takes texture fx_hit_tex, a JPEG with an alpha JPEG, decoded as shared), "fx_ui"
    /// (a prefab with no dependencies), "fx_broken" (a mesh with no material and an inactive child) and an item model
    /// "box" with a child "hand" 2 above its root.
    /// </summary>
    static GameStart Start()
    {
        RGBConvert.shareTexEffectTexDic.Clear();
        var g = new GameStart();
        string local = Path.Combine(g.Streaming, "pack/rawpack/local_res.json");
        var manifest = (JsonObject)JsonNode.Parse(File.ReadAllText(local));
        void Bundle(string rel, params (string name, object data)[] entries)
        {
            var ms = new MemoryStream();
            using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (var (name, data) in entries)
                    using (Stream s = z.CreateEntry(name).Open())
                        s.Write(data as byte[] ?? Encoding.UTF8.GetBytes((string)data));
            string path = "/assetbundle/android/" + rel;
            Directory.CreateDirectory(Path.GetDirectoryName(g.Streaming + path));
            File.WriteAllBytes(g.Streaming + path, ms.ToArray());
            manifest[path] = new JsonObject { ["md5"] = Convert.ToHexStringLower(MD5.HashData(ms.ToArray())), ["size"] = ms.Length, ["version"] = 1 };
        }
        void Misc(string name, string text) => File.WriteAllText(Path.Combine(g.Streaming, "misc/android", name), text);
        byte[] Jpg(Color c)
        {
            var t = new Texture2D(8, 4);
            t.SetPixels(Enumerable.Repeat(c, 32).ToArray());
            return t.EncodeToJPG();
        }
        var spark = new (string, object)[] { ("spark.mat", "T1/Particles/Additive\n_MainTex sparktex\n"), ("sparktex.png", new Texture2D(2, 2).EncodeToPNG()) };
        const string ps = "ParticleSystem(startLifetime={0}, duration={1}), ParticleSystemRenderer(sharedMaterial=spark)";

        Misc("effect.txt", "{\"m_ResourcesInfo\":{\"fx_hit.prefab\":[\"Texture/fx_hit.mat\"]}}");
        Misc("effect_mat.txt", "{\"m_ResourcesInfo\":{\"fx_hit\":{\"Shader\":\"T1/Particles/Additive\",\"MainText\":\"fx_hit_tex\",\"_TintColor_r\":\"0.5\"}}}");
        Misc("effect_share_tex.txt", "[\"fx_hit\"]");
        Bundle("effect/fx_hit.prefab.unity3d", new (string, object)[] { ("fx_hit.prefab",
            "fx_hit: " + string.Format(ps, "0.5", "1") + "\nfx_hit/spark: " + string.Format(ps, "0.2", "0.5")) }.Concat(spark).ToArray());
        Bundle("effect/Texture/fx_hit.mat.unity3d", ("fx_hit.mat", "T1/Particles/Additive\n_TintColor 1 1 1 1\n"));
        Bundle("effect/Texture/fx_hit_tex.png.unity3d", ("fx_hit_tex.bytes", Jpg(Color.red)), ("fx_hit_tex_a.bytes", Jpg(Color.gray)));
        Bundle("effect/fx_ui.prefab.unity3d", new (string, object)[] { ("fx_ui.prefab", "fx_ui: " + string.Format(ps, "1", "1")) }.Concat(spark).ToArray());
        Bundle("effect/fx_broken.prefab.unity3d", ("fx_broken.prefab", "fx_broken: MeshRenderer\nfx_broken/tail: GameObject(active=false)"));
        Bundle("model/item/box.unity3d", ("box.prefab", "box: MeshFilter(sharedMesh=cube), MeshRenderer\nbox/hand: Transform(localPosition=0,2,0)"),
            ("cube.mesh", "v 0 0 0\nv 1 1 1\nv 1 0 0\nf 0 1 2\n"));
        File.WriteAllText(local, manifest.ToJsonString());
        g.StartGame();
        Exceptions.Clear();
        Application.RegisterLogCallback((text, trace, type) => { if (type == LogType.Exception) Exceptions.Add(text); });
        g.Lua("log = {} function note(what) return function() log[#log + 1] = what end end");
        return g;
    }

    static readonly List<string> Exceptions = new List<string>();

    static void Until(GameStart g, string luaCondition, int frames = 300) => g.RunUntil(() => g.Lua("return " + luaCondition) is true, luaCondition, frames);

    static GameObject Go(GameStart g, string expr) => (GameObject)g.Lua("return " + expr);

    static Vector3 V(object[] r) => new Vector3(Convert.ToSingle(r[0]), Convert.ToSingle(r[1]), Convert.ToSingle(r[2]));

    // A scene effect created before its template exists stands on a placeholder while effect.txt's
    // material and texture bundles load and the texture decodes (shared: effect_share_tex.txt), then the clone takes
    // the placeholder's place; Lua's success callback, play, the timeout after the particles' lifetime, the destroy
    // callback, and the object back in the pool for the next create; the effect budget. Chain lightning and the
    // position setters.
    [Fact]
    public void SceneEffectWaitsForItsTemplatePlaysTimesOutAndIsPooled()
    {
        using GameStart g = Start();
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");     // a device whose numbers have decimal commas
        g.Lua("fx = SceneFx.New() fx:Create('fx_hit', { x = 1, y = 2, z = 3 }, 0, 1, note('ok'), note('gone'))");
        Assert.Equal("_tempFxObj", Go(g, "fx:GetGameobject()").name);
        Until(g, "log[1] == 'ok'");
        CultureInfo.CurrentCulture = culture;
        GameObject go = Go(g, "fx:GetGameobject()");
        Assert.Equal("fx_hit", go.name);
        Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
        Texture2D tex = RGBConvert.shareTexEffectTexDic["fx_hit_tex"];
        Assert.Equal((8, 4, TextureFormat.RGBA32), (tex.width, tex.height, tex.format));
        Assert.Equal(0.5f, Resources.FindObjectsOfTypeAll<Material>().First(m => m.mainTexture == tex).GetColor("_TintColor").r);
        float played = Time.time;

        // Chain lightning: a line from the effect to the target, redrawn each frame.
        g.Lua("fx:SetLightningEffect({ x = 1, y = 2, z = 7 })");
        g.RunFrames(2);
        LineRenderer line = go.GetComponent<LineRenderer>();
        Assert.Equal(15, line.positionCount);
        Assert.Equal(new Vector3(1, 2, 3), line.GetPosition(0));
        Assert.Equal(new Vector3(1, 2, 7), line.GetPosition(14));
        g.Lua("fx:SetLightningEffect({ x = 1, y = 2, z = 5 })");     // 10 points, then sideways as far away: they follow
        g.RunFrames(1);
        g.Lua("fx:SetLightningEffect({ x = 3, y = 2, z = 3 })");
        g.RunFrames(1);
        Assert.InRange(Vector3.Distance(new Vector3(1 + 2f / 3, 2, 3), line.GetPosition(3)), 0f, 0.3f);

        // Both setters swap x and z (design x = program z).
        Assert.Equal(new Vector3(6, 5, 4), V(LuaScriptMgr.Instance.DoString("fx:SetPosition({ x = 4, y = 5, z = 6 }) local p = fx:GetPosition() return p.x, p.y, p.z")));
        Assert.Equal(new Vector3(9, 8, 7), V(LuaScriptMgr.Instance.DoString("fx:SetPosition(7, 8, 9) local p = fx:GetPosition() return p.x, p.y, p.z")));

        Until(g, "log[2] == 'gone'");
        Assert.InRange(Time.time - played, 1.5f, 1.7f);
        g.RunFrames(2);
        g.Lua("again = SceneFx.New() again:Create('fx_hit', { x = 0, y = 0, z = 0 }, 2, 1)");
        Assert.Same(go, Go(g, "again:GetGameobject()"));
        Assert.Empty(Exceptions);

        // An effect whose bundle fails to load is loaded again on its next create.
        int Lost() => System.Text.RegularExpressions.Regex.Matches(g.Log, "fx_lost.prefab.unity3d failed").Count;
        g.Lua("SceneFx.New():Create('fx_lost', {}, 0, 1)");
        g.RunUntil(() => Lost() == 1, "first load failed", 300);
        g.RunFrames(5);
        g.Lua("SceneFx.New():Create('fx_lost', {}, 0, 1)");
        g.RunUntil(() => Lost() == 2, "loaded again", 300);

        // Past the effect budget (one here, taken by "again") a new effect gets a placeholder that never loads and
        // ends at once; UI effects are not counted.
        HardWareQuality.QualityInfo q = HardWareQuality.GetQualityInfo();
        short budget = q.mParticleBalanceCount;
        try
        {
            q.mParticleBalanceCount = 1;
            g.Lua("over, ui = SceneFx.New(), SceneFx.New() over:Create('fx_hit', {}, 0, 1, note('over'), note('over gone')) ui:Create('fx_hit', {}, 0, 2)");
            Assert.Equal(("_tempFxObj", "fx_hit"), (Go(g, "over:GetGameobject()").name, Go(g, "ui:GetGameobject()").name));
            Until(g, "log[4] == 'over gone'", 3);
        }
        finally
        {
            q.mParticleBalanceCount = budget;
        }
    }

    // Preload calls Lua back once, a second preload is refused; the main-role reserve is handed to the next
    // create; a scene change frees the templates but keeps the reserve, and preloading again keeps the new template
    // even though the reserve slot is taken; objects back from play go to the reserve or the cache; unused templates
    // are freed after their live time (with effect debug logs on), MainUI ones and those with cached objects are kept.
    [Fact]
    public void PreloadMainRoleReserveAndTemplateExpiry()
    {
        using GameStart g = Start();
        object[] r = LuaScriptMgr.Instance.DoString(@"
            fm = FxManager.GetInstance()
            return fm:PreInstanceMainRoleFx('fx_ui', note('pre'), 1, true, true), fm:PreLoadFxTemplate('fx_ui', note('x'), 1, true)");
        Assert.Equal(new object[] { true, false }, r);
        Until(g, "log[1] == 'pre'");
        GameObject reserve = GameObject.Find("PreInstanceMainRoleEffectRoot").transform.GetChild(0).gameObject;
        Assert.Equal(false, g.Lua("return fm:PreLoadFxTemplate('fx_ui', note('x'), 1, true)"));

        g.Lua("PoolManager.instance:ClearAllCache(false) fm:PreInstanceMainRoleFx('fx_ui', note('again'), 1, true, true)");
        Until(g, "log[2] == 'again'");
        g.RunFrames(2);
        g.Lua("a, b = SceneFx.New(), SceneFx.New() a:Create('fx_ui', {}, 2, 1) b:Create('fx_ui', {}, 2, 1)");
        Assert.Same(reserve, Go(g, "a:GetGameobject()"));
        Assert.Equal("fx_ui", Go(g, "b:GetGameobject()").name);           // cloned at once from the new template
        Assert.Equal(new[] { "pre", "again" }, new[] { g.Lua("return log[1]"), g.Lua("return log[2]") });

        // Back from play: the first into the empty reserve, the others into the instance cache, each object in
        // one place only (three reused at once, all alive two frames later).
        g.Lua("c = SceneFx.New() c:Create('fx_ui', {}, 2, 1) a:Destroy() b:Destroy() c:Destroy()");
        g.RunFrames(1);
        g.Lua("reused = {} for i = 1, 3 do reused[i] = SceneFx.New() reused[i]:Create('fx_ui', {}, 2, 1) end");
        g.RunFrames(2);
        for (int i = 1; i <= 3; i++)
            Assert.True(Go(g, "reused[" + i + "]:GetGameobject()") != null, "reused " + i);

        HardWareQuality.QualityInfo q = HardWareQuality.GetQualityInfo();
        var saved = (q.mFxUpdateFrequency, q.mFxTemplateLiveTime);
        try
        {
            g.Lua(@"fm:PreLoadFxTemplate('fx_hit', note('hit'), 1, true) fm:PreLoadFxTemplate('fx_broken', note('ui'), 3, true)
                local q = HardWareQuality.GetQualityInfo() q.mFxUpdateFrequency = 0 q.mFxTemplateLiveTime = 0
                StatHelper.Instance():SetOpenLogEffectDebug(true)");
            Until(g, "#log == 4");
            Transform templates = GameObject.Find("FxTemplatePool").transform;
            g.RunUntil(() => templates.childCount == 2, "fx_hit's template freed", 30);
            g.RunFrames(3);
            Assert.Equal(new[] { "fx_broken", "fx_ui" }, Enumerable.Range(0, 2).Select(i => templates.GetChild(i).name).OrderBy(n => n));
        }
        finally
        {
            (q.mFxUpdateFrequency, q.mFxTemplateLiveTime) = saved;
        }
        Assert.Empty(Exceptions);
    }

    // An effect attached to a model's bone is parented there with its offset (the placeholder first, then the
    // loaded object in its place) and follows the model; a play-once effect is dropped when it times out, and one
    // whose success callback removes it goes at once.
    [Fact]
    public void AttachedEffectFollowsTheModelsBone()
    {
        using GameStart g = Start();
        g.Lua(@"
            local v = VisualPropertyInfo.New() v:setPrefabName('model/item/box.unity3d')
            box = ModelDataManager.GetInstance():CreateModelData(1, 5, note('box'), v)");
        Until(g, "log[1] == 'box'");
        g.Lua(@"
            function attach(name, mode, kind, done)
                local info = AttachFxBuildInfo.New()
                info.PSName = name info.FxType = kind info.FxWeight = 1 info.SucCallBack = done or note(name)
                info.StickMode:Set(mode, 'hand', { x = 0, y = 0.5, z = 0 })
                return box:AttachFx(info)
            end
            halo = attach('fx_ui', 1, 1)        -- UserBone, StaticFx
            burst = attach('fx_hit', 0, 3)      -- Spawn, PlayOnceFx
            -- UserBoneNoRotation, removed by its own success callback
            dropped = attach('fx_ui', 2, 1, function() box:RemoveStaticFx(dropped) note('dropped')() end)
            box:SetPosition(5, 0, 5)");
        Until(g, "#log == 4");
        GameObject halo = Go(g, "halo:GetGameobject()");
        Assert.Equal(("fx_ui", "hand"), (halo.name, halo.transform.parent.name));
        Assert.Equal(new Vector3(5, 2.5f, 5), halo.transform.position);
        g.Lua("box:SetPosition(2, 0, -1)");                               // x and z swapped
        g.RunFrames(1);
        Assert.Equal(new Vector3(-1, 2.5f, 2), halo.transform.position);

        Until(g, "burst:GetGameobject() == nil and dropped:GetGameobject() == nil", 100);
        Assert.NotNull(Go(g, "halo:GetGameobject()"));
        Assert.Empty(Exceptions);
    }

    // The screen effects are added to, switched on and off on, and cleared from the main camera; the gray flash
    // switches itself off after its two pulses; the blurred screenshot is a blurred UITexture under the UI root.
    [Fact]
    public void ScreenEffectsOnTheMainCameraAndBlurredScreenshot()
    {
        using GameStart g = Start();
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        g.Lua(@"
            ImageEffectManager.GrayScreenEffect(true) ImageEffectManager.RedScreenEffect(true) ImageEffectManager.RedScreenEffect(false)
            ImageEffectManager.BlurScreenEffect(true) ImageEffectManager.MotionBlurScreenEffect(true, 2, 1.5, 3)
            ImageEffectManager.waterWaveEffect()");
        g.RunFrames(1);
        Assert.True(cam.GetComponent<GrayScreenEffect>().enabled);
        Assert.False(cam.GetComponent<RedScreenEffect>().enabled);
        Assert.True(cam.GetComponent<BlurScreenEffect>().enabled && cam.GetComponent<MotionBlurScreenEffect>().enabled);
        Assert.Equal(new[] { 0.25f, 0.5f, 0.75f }, cam.GetComponents<TwirlEffect>().Select(t => t.center.x));

        g.Lua("ImageEffectManager.GrayScreenEffect(false) ImageEffectManager.FadeInGrayScreenEffect(0.3, 1.3, true)");
        Assert.True(cam.GetComponent<GrayScreenEffect>().enabled);
        int frames = g.RunUntil(() => !cam.GetComponent<GrayScreenEffect>().enabled, "the gray flash's end", 30);
        Assert.InRange(frames * g.FrameTime, 0.45f, 0.5f);                // 0.15 s, then 0.3 s

        g.Lua("ImageEffectManager.clearEffect()");
        g.RunFrames(1);
        Assert.Empty(cam.GetComponents<ImageEffectBase>());

        var shot = (UITexture)g.Lua("return BlurScreen.GrepScene(2, 1.5, 3)");
        Assert.Same(GameUIManager.instance.uiRoot.transform, shot.transform.parent);
        Assert.True(shot.mainTexture is RenderTexture && shot.Blur);
        Assert.Equal((2, 1.5f, 3), (shot.power, shot.radius, shot.iterations));
        Assert.Empty(Exceptions);
    }

    // The effect checker loads every effect bundle under StreamingAssets (relative to the working folder) one a frame
    // and logs the ones with a missing material and the ones with an inactive part.
    [Fact]
    public void EffectCheckerLogsMissingMaterialsAndInactiveParts()
    {
        using GameStart g = Start();
        string cwd = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(g.Root);
        try
        {
            Singleton<EffectCheckTest>.GetInstance().checkMissEffect();
            string dir = Path.Combine(g.Root, "effect_check_file");
            g.RunUntil(() => File.Exists(Path.Combine(dir, "playing_active_prefab.log")), "the checker's logs", 300);
            Assert.Equal("fx_broken   丢失了材质或贴图\n", File.ReadAllText(Path.Combine(dir, "playing_miss_mat_prefab.log")));
            Assert.Equal("fx_broken   存在active为false\n", File.ReadAllText(Path.Combine(dir, "playing_active_prefab.log")));
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            EffectCheckTest.mIsUpdate = false;
        }
    }
}

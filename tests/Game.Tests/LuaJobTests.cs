using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LuaInterface;
using UnityEngine;
using Xunit;

// LuaHelper and LuaCollector, SyncResLoader and AsyncResLoader with PoolManager, LevelZipManager, FileHelperEx and
// MonoHelper: Lua chunks through the real bindings in the started program (GameStart).
public class LuaJobTests
{
    // Runs chunk as a function of args; its results.
    static object[] Lua(string chunk, params object[] args) =>
        ((LuaFunction)LuaScriptMgr.Instance.DoString("return function(...) " + chunk + " end")[0]).Call(args);

    static string Md5(byte[] b) => Convert.ToHexStringLower(MD5.HashData(b));

    [Fact]
    public void LuaHelperLibraryAndLuaCollectorReleasingADroppedModel()
    {
        using var g = new GameStart();
        g.StartGame();
        var root = new GameObject("root");
        var label = NGUITools.AddChild<UILabel>(NGUITools.AddChild(root));
        NGUITools.AddChild<UILabel>(root).name = "second";

        object[] r = Lua(@"
            local root = ...
            clicked = LuaHelper.VoidDelegate(function(go) clicked_by = go end)
            local labels, n = LuaHelper.GetComponentsInChildren(root, 'UILabel')
            local children, cn = LuaHelper.GetAllChild(root)
            LuaHelper.DoLuaString('done = 1')
            local t = LuaHelper.GetType('UILabel')
            return LuaHelper.GetComponentInChildren(root, 'UILabel'), n, cn, done, LuaHelper.IsMemExist(t, 'text'),
                LuaHelper.IsMemExist(t, 'nothing'), LuaHelper.GetType('NoSuchClass'), LuaHelper.ObjectIsExisted(root),
                LuaHelper.GetStringWidth('ab中', 20, false, false)", root);
        Assert.Same(label, r[0]);
        Assert.Equal(new object[] { 2.0, 2.0, 1.0, true, false, null, true }, r.Skip(1).Take(7));
        // The width sums the default font's advances (ASCII half the size, others the size) at the UI root's scale: 640
        // virtual pixels on a 720 pixel screen, so size 20 asks 22 px glyphs, 11 + 11 + 22 of them scaled back.
        Assert.Equal(44 * 640.0 / 720, Convert.ToDouble(r[8]), 3);
        ((UIEventListener.VoidDelegate)g.Lua("return clicked"))(root);
        Assert.Same(root, g.Lua("return clicked_by"));

        // A model Lua creates and then drops is destroyed when the Lua GC collects it (LuaCollector).
        g.Lua(@"
            local m = ModelDataManager.GetInstance():CreateModelData(1, 1, nil, VisualPropertyInfo.New(), true)
            model_id = m:GetId()
            kept = ModelDataManager.GetInstance():CreateModelData(1, 1, nil, VisualPropertyInfo.New(), true)");
        g.Lua("collectgarbage() collectgarbage()");
        Assert.Null(ModelDataManager.GetInstance().GetModelData(Convert.ToInt32(g.Lua("return model_id"))));
        Assert.NotNull(ModelDataManager.GetInstance().GetModelData(Convert.ToInt32(g.Lua("return kept:GetId()"))));
    }

    // Synchronous loads (a prefab, a bundle, /misc textures cached by name), shared textures for Lua
    // (one from the cache, one loaded in a batch, given in request order), and PoolManager clearing that cache.
    [Fact]
    public void SyncAndAsyncLoadsShareTheTextureCacheThatPoolManagerClears()
    {
        using var g = new GameStart();
        WindowTests.Bundle(g, "ui/thing", ("thing.prefab", "thing: UIWidget\nchild: UILabel"));
        WindowTests.Bundle(g, "tex/bg", ("bg.png", new Texture2D(4, 4).EncodeToPNG()));
        WindowTests.Bundle(g, "tex/fg", ("fg.png", new Texture2D(2, 2).EncodeToPNG()));
        File.WriteAllBytes(Path.Combine(g.Streaming, "misc/icon.png"), new Texture2D(3, 3).EncodeToPNG());
        g.StartGame();

        object[] r = Lua(@"
            bg = SyncResLoader.LoadTextureFromBundle('tex/bg.unity3d')
            AsyncResLoader.AsyncLoadCommTexFromLua({'tex/bg.unity3d', 'tex/fg.unity3d'}, function(...) got = {...} end)
            return SyncResLoader.LoadGameObjectFromBundle('ui/thing.unity3d'), SyncResLoader.LoadBundle('ui/thing.unity3d'),
                SyncResLoader.LoadTexture('icon.png'), SyncResLoader.LoadTexture('icon.png'), SyncResLoader.LoadTexture('none.png'),
                SyncResLoader.LoadBundle('none.unity3d')");
        Assert.NotNull(((GameObject)r[0]).transform.Find("child").GetComponent<UILabel>());
        Assert.True(((AssetBundle)r[1]).Contains("thing"));
        var icon = (Texture2D)r[2];
        Assert.Equal(3, icon.width);
        Assert.Same(icon, r[3]);
        Assert.Null(r[4]);
        Assert.Null(r[5]);
        g.RunUntil(() => g.Lua("return got ~= nil") is true, "the shared textures", 100);
        var bg = (Texture2D)g.Lua("return bg");
        Assert.Same(bg, g.Lua("return got[1]"));
        Assert.Equal(2, ((Texture2D)g.Lua("return got[2]")).width);
        Assert.Same(g.Lua("return got[2]"), g.Lua("return SyncResLoader.LoadTextureFromBundle('tex/fg.unity3d')"));

        g.Lua("PoolManager.instance:ClearAllCache(true)");
        Assert.True(bg == null && icon == null);                     // destroyed with the cache
        Assert.NotSame(bg, g.Lua("return SyncResLoader.LoadTextureFromBundle('tex/bg.unity3d')"));
    }

    // MonoHelper calls the Lua functions registered on it on start, every update, on a trigger and when it is
    // destroyed; the level pack test below runs FileHelperEx's writes and reads.
    [Fact]
    public void MonoHelperCallsItsLuaFunctions()
    {
        using var g = new GameStart();
        g.StartGame();
        var helper = new GameObject("helper").AddComponent<MonoHelper>();
        helper.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        helper.gameObject.AddComponent<Rigidbody>();
        var other = new GameObject("other");
        other.AddComponent<BoxCollider>();
        other.transform.position = new Vector3(10, 0, 0);
        Lua(@"
            local h = ...
            calls = {}
            h:RigisterStartCall(function() calls[#calls + 1] = 'start' end)
            h:RigisterUpdateCall(function() calls[#calls + 1] = 'update' end)
            h:RigisterTriggerEnter(function(go) entered = go end)
            h:RigisterOnDestroy(function() calls[#calls + 1] = 'destroy' end)", helper);
        g.RunFrames(2);
        other.transform.position = Vector3.zero;                    // triggers are tested after a fixed step
        int n = g.RunUntil(() => g.Lua("return entered") != null, "the trigger", 30);
        UnityEngine.Object.Destroy(helper.gameObject);
        g.RunFrames(1);
        Assert.Equal("start," + string.Concat(Enumerable.Repeat("update,", 3 + n)) + "destroy", g.Lua("return table.concat(calls, ',')"));
        Assert.Same(other, g.Lua("return entered"));
    }

    // The level list from the server (cached after the first answer), a level zip downloaded with its MD5
    // checked (a wrong MD5 writes nothing), then extracted into the writable folder.
    [Fact]
    public void LevelPacksAreListedDownloadedCheckedAndExtracted()
    {
        using var g = new GameStart();
        byte[] level = Zip(("misc/level1.txt", "level one"));
        Directory.CreateDirectory(Path.Combine(g.ServerDir, "pack"));
        File.WriteAllBytes(Path.Combine(g.ServerDir, "pack/level_1.zip"), level);
        g.ServerFile("control/level_pack.php", "{\"1\": {\"url\": \"pack/level_1.zip\"}}");
        g.StartGame();
        // The remote manifest an update brought lists the level's files.
        Directory.CreateDirectory(Path.Combine(g.Persistent, "version/remote"));
        File.WriteAllText(Path.Combine(g.Persistent, "version/remote/android_remote_file.json"),
            "{\"/misc/level1.txt\": {\"md5\": \"" + Md5(Encoding.UTF8.GetBytes("level one")) + "\", \"size\": 9, \"version\": 2}}");
        ResService.Instance.ReloadRemoteVersionJson();

        Lua(@"
            local lz, md5 = LevelZipManager.GetInstance(), ...
            lz:GetAvailableZip(function(text, ok) listed = {text, ok} end)
            lz:DownloadLevelZip('pack/level_1.zip', 'ffff', function(id, url, size, ok) bad = {url, size, ok} end)", Md5(level));
        g.RunUntil(() => g.Lua("return listed ~= nil and bad ~= nil") is true, "list and download", 300);
        Assert.Equal("{\"1\": {\"url\": \"pack/level_1.zip\"}}/true", g.Lua("return listed[1] .. '/' .. tostring(listed[2])"));
        Assert.Equal("pack/level_1.zip 0 false", g.Lua("return table.concat({bad[1], bad[2], tostring(bad[3])}, ' ')"));
        Assert.False(File.Exists(Path.Combine(g.Persistent, "pack/level_1.zip")));

        int asked = g.Requests.Count;
        Lua(@"
            local lz, md5 = LevelZipManager.GetInstance(), ...
            lz:GetAvailableZip(function(text, ok) cached = ok end)
            lz:DownloadLevelZip('pack/level_1.zip', md5:upper(), function(id, url, size, ok)
                got = {url, size, ok}
                lz:ExtractZip({url}, function(ok) extracted = ok end)
            end)", Md5(level));
        g.RunUntil(() => g.Lua("return extracted ~= nil") is true, "extraction", 300);
        Assert.Equal(true, g.Lua("return cached"));
        Assert.Equal(asked + 1, g.Requests.Count);                   // the list came from the cache
        Assert.Equal($"pack/level_1.zip {level.Length} true", g.Lua("return table.concat({got[1], got[2], tostring(got[3])}, ' ')"));
        Assert.Equal(true, g.Lua("return extracted"));
        Assert.Equal("level one", File.ReadAllText(Path.Combine(g.Persistent, "misc/level1.txt")));
        Assert.Equal(2, ResService.Instance.GetLocalResVersion("/misc/level1.txt"));
    }

    static byte[] Zip(params (string entry, string text)[] files)
    {
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (var (entry, text) in files)
                using (var s = zip.CreateEntry(entry).Open()) s.Write(Encoding.UTF8.GetBytes(text));
        return ms.ToArray();
    }
}

using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// Windows opened and closed from Lua (GameUIManager.ShowWindow), the atlas/icon/template cache, the
// scroll list and fade overlay, scene touch input and the image picker, in the started program (GameStart).
public class WindowTests
{
    static readonly byte[] Png = new Texture2D(2, 2).EncodeToPNG();

    // A stand-in bundle under StreamingAssets/assetbundle/android/<rel>.unity3d, listed in local_res.json.
    internal static void Bundle(GameStart g, string rel, params (string entry, object data)[] files)
    {
        string path = "/assetbundle/android/" + rel + ".unity3d";
        string file = Path.Combine(g.Streaming, path.TrimStart('/'));
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
            foreach (var (entry, data) in files)
                using (var s = zip.CreateEntry(entry).Open())
                {
                    byte[] b = data as byte[] ?? Encoding.UTF8.GetBytes((string)data);
                    s.Write(b, 0, b.Length);
                }
        string manifest = Path.Combine(g.Streaming, "pack/rawpack/local_res.json");
        string json = File.ReadAllText(manifest);
        int brace = json.IndexOf('{');
        File.WriteAllText(manifest, json.Substring(0, brace + 1) + "\"" + path + "\": {\"md5\": \"\", \"size\": 1, \"version\": 1},"
            + json.Substring(brace + 1));
    }

    // The atlas "common" (a PNG atlas), the icon bundle "item" (icon "box") and the window layouts; PanelSetting lists win_a's
    // atlas and win_b without a dependence list.
    static void UiBundles(GameStart g)
    {
        Bundle(g, "gui/Atlas/common", ("common.prefab", "common: UIAtlas(spriteMaterial=common_mat, beWithPng=true, CacheTime=0.3)"),
            ("common_mat.mat", "Unlit/Transparent Colored\n_MainTex common"), ("common.png", Png));
        Bundle(g, "gui/Icon/item", ("box.png", Png));
        Bundle(g, "gui/UI/win_a", ("win_a.prefab", "win_a: UIPanel\ntitle: UILabel(text=Hi)\nicon: UIExFrameASprite(AtlasName=common, spriteName=star)"));
        Bundle(g, "gui/UI/win_b", ("win_b.prefab", "win_b: UIPanel\npic: UITexture(TexturePath=item, TextureName=box)"));
        Bundle(g, "gui/UI/win_list", ("win_list.prefab", "win_list: UIPanel\nitem: UIWidget\nitem/title: UILabel"));
        File.WriteAllText(Path.Combine(g.Streaming, "misc/android/PanelSetting.txt"),
            "{\"mPreloadDatas\": {\"win_a\": {\"mPanelData\": {\"mPath\": \"gui/UI/win_a\"}, \"mDependence\": [{\"name\": \"common\", \"type\": 0}]}," +
            "\"win_b\": {\"mPanelData\": {\"mPath\": \"gui/UI/win_b\"}}}}");
    }

    const string WindowLib = @"
        log = {}
        function window(name, index, t)
            t = t or {}
            t.layout_name, t.panel_index, t.panel_time_out = name, index, t.panel_time_out or 30
            local function note(what) return function() log[#log + 1] = name .. ':' .. what end end
            t.__InitGameUIPanel = function(root, ...)
                local a = {...}
                t.root, t.widgets, t.comps = root, {}, {}
                for i = 1, #a, 3 do t.widgets[a[i]], t.comps[a[i]] = a[i + 2], a[i + 1] end
                log[#log + 1] = name .. ':init'
            end
            t.__OnShow, t.__LateCallback = note('show'), note('late')
            t.__OnDisplay = function() log[#log + 1] = name .. ':display@' .. frame_count end
            t.__OnClose, t.__OnRemove = note('close'), note('remove')
            _G[name] = t
            return t
        end
        function logtext() return table.concat(log, ',') end";

    static string Log(GameStart g) => (string)g.Lua("return logtext()");

    [Fact]
    public void ShowWindowOpensTwoWindowsAsOneGroupAndClosesThem()
    {
        using var g = new GameStart();
        UiBundles(g);
        g.StartGame();
        g.Lua(WindowLib);
        g.Lua("GameUIManager.instance:ShowWindow(window('win_a', 1), true)");
        UIResourceManager.readSettingByLua = true;          // the second window names its icon in its Lua table
        try { g.Lua("GameUIManager.instance:ShowWindow(window('win_b', 2, {ref_icon = 'item'}), true)"); }
        finally { UIResourceManager.readSettingByLua = false; }
        g.RunUntil(() => Log(g).Contains("late"), "__LateCallback", 100);
        g.RunFrames(2);

        // Both layouts init and show, then the group is displayed in one frame, once every window has its resources.
        string[] log = Log(g).Split(',');
        Assert.Equal(new[] { "win_a:init", "win_a:show", "win_b:init", "win_b:show" }, log.Take(4));
        Assert.Matches(@"^win_a:display@(\d+),win_b:display@\1,win_a:late,win_b:late$", string.Join(",", log.Skip(4)));
        Assert.Equal("icon=UIExFrameASprite;title=UILabel;win_a=UIPanel;pic=UITexture;win_b=UIPanel;", g.Lua(@"
            local s = ''
            for _, t in ipairs({win_a, win_b}) do
                local names = {} for k in pairs(t.widgets) do names[#names + 1] = k end table.sort(names)
                for _, k in ipairs(names) do s = s .. k .. '=' .. t.widgets[k] .. ';' end
            end
            return s"));
        UIExFrameASprite sprite = GameObject.Find("icon").GetComponent<UIExFrameASprite>();
        Assert.Same(GameObject.Find("UI_Resource/common").GetComponent<UIAtlas>(), sprite.atlas);   // the PanelSetting atlas
        Assert.NotNull(GameObject.Find("pic").GetComponent<UITexture>().mainTexture);                // the Lua refs' icon
        Assert.Equal(1f, GameObject.Find("win_a").GetComponent<UIPanel>().alpha, 3);                  // faded in

        g.Lua("GameUIManager.instance:ShowWindow(win_a, false) GameUIManager.instance:ShowWindow(win_b, false)");
        g.RunFrames(1);
        Assert.EndsWith(",win_a:close,win_a:remove,win_b:close,win_b:remove", Log(g));
        Assert.Null(GameObject.Find("win_a"));
        Assert.Null(GameObject.Find("win_b"));
    }

    // Reload reads PanelSetting after main.lua has run: a window main.lua opens then is still displayed.
    [Fact]
    public void WindowShownBeforePanelSettingLoadsIsStillDisplayed()
    {
        using var g = new GameStart();
        UiBundles(g);
        File.AppendAllText(Path.Combine(g.Streaming, "main.lua"), WindowLib + "\nGameUIManager.instance:ShowWindow(window('win_a', 1), true)\n");
        g.StartGame();
        g.RunUntil(() => Log(g).Contains("display"), "__OnDisplay", 100);
        g.RunFrames(3);
        Assert.NotNull(GameObject.Find("icon").GetComponent<UIExFrameASprite>().atlas);
    }

    // A layout kept as a hidden template; the atlas released once its cache time has passed with no owner;
    // a sprite made outside a window gets its atlas lazily (the resource manager's per-frame batch).
    [Fact]
    public void AtlasIsReleasedAfterItsCacheTimeAndLoadedAgainForALazySprite()
    {
        using var g = new GameStart();
        UiBundles(g);
        g.StartGame();
        g.Lua(WindowLib + " UIResourceManager.AtlasRemoveRepeatrate = 0");
        // panel_time_out 0: the template entry made when loading began expires while the layout loads.
        g.Lua("GameUIManager.instance:ShowWindow(window('win_a', 1, {panel_time_out = 0}), true)");
        g.RunUntil(() => Log(g).Contains("display"), "__OnDisplay", 100);
        GameObject shown = GameUIManager.instance.uiRoot.transform.Find("win_a").gameObject;
        GameObject template = GameUIManager.instance.uiTemplate.Find("win_a")?.gameObject;
        Assert.NotNull(template);                                   // a hidden copy, not the window shown
        Assert.False(template.activeSelf);
        Assert.NotSame(shown, template);

        g.Lua("GameUIManager.instance:ShowWindow(win_a, false)");
        var clock = System.Diagnostics.Stopwatch.StartNew();
        g.RunFrames(1);
        Assert.NotNull(GameObject.Find("UI_Resource/common"));       // cached after its last owner went
        g.RunUntil(() => GameObject.Find("UI_Resource/common") == null, "atlas release", 400);
        Assert.True(clock.Elapsed.TotalSeconds >= 0.3, "released after its CacheTime");

        var lazy = (UIExFrameASprite)g.Lua("local sp = UIExFrameASprite.Create('lazy', GameUIManager.instance.uiRoot) sp.AtlasName = 'common' return sp");
        g.RunUntil(() => lazy.atlas != null, "lazy atlas", 100);
        UIResourceManager.AtlasRemoveRepeatrate = 1f;
    }

    // A scroll list a window builds from Lua (cells filled through the Lua function, moved to a cell), and the
    // fade overlay (alpha up and down over its duration, then the Lua callback and the overlay gone).
    [Fact]
    public void ScrollListAndFadeOverlayRunFromLua()
    {
        using var g = new GameStart();
        UiBundles(g);
        g.StartGame();
        g.Lua(WindowLib + @"
            fills = {}
            local w = window('win_list', 3)
            w.__OnDisplay = function()
                list = UIScrollViewContent.CreateScrollView(w.root, {x = 300, y = 100}, {x = 100, y = 100}, 10, 0,
                    ObjectCommon.GetChild(w.root, 'item', true), function(item, index, title)
                        fills[#fills + 1] = {item, index, title}
                    end, 'title|UILabel', true)
            end
            GameUIManager.instance:ShowWindow(w, true)
            function filled()
                local r = {}
                for i, f in ipairs(fills) do r[i] = f[2] end
                table.sort(r)
                return table.concat(r, ',')
            end");
        g.RunUntil(() => g.Lua("return list ~= nil") is true, "the list", 100);
        Assert.Equal("0,1,2", g.Lua("return filled()"));
        g.Lua("fills = {} list:MoveTo(7, false)");
        g.RunFrames(3);
        Assert.Equal("7,8,9", g.Lua("return filled()"));
        for (int i = 1; i <= 3; i++)                        // each view is named by its cell and its title was passed
        {
            var item = (GameObject)g.Lua($"return fills[{i}][1]");
            Assert.Equal(g.Lua($"return tostring(fills[{i}][2])"), item.name);
            Assert.Same(item.transform.Find("title").GetComponent<UILabel>(), g.Lua($"return fills[{i}][3]"));
        }

        g.Lua("faded = nil UIFadeInOutPanel.BeginFade():Init(0.3, {r = 0, g = 0, b = 0, a = 1}, function() faded = frame_count end)");
        g.RunFrames(1);
        UITexture overlay = GameUIManager.instance.uiRoot.transform.Find("FadeInOutPanel").GetComponentInChildren<UITexture>();
        float peak = 0f;
        int start = Convert.ToInt32(g.Lua("return frame_count"));
        g.RunUntil(() => { peak = Math.Max(peak, overlay == null ? 0f : overlay.alpha); return g.Lua("return faded") != null; }, "fade end", 30);
        Assert.True(peak > 0.9f, "alpha rises to about 1");
        Assert.InRange(Convert.ToInt32(g.Lua("return faded")) - start, 8, 11);   // 0.3 s of 1/30 s frames
        g.RunFrames(1);
        Assert.Null(GameUIManager.instance.uiRoot.transform.Find("FadeInOutPanel"));
    }

    // Touches on the scene catcher reach InputEventManager's Lua functions and a tap on a window's button its
    // on_click, a screen point is picked on the terrain collider, the joystick's events reach the Lua functions
    // JoyStickController binds, the image picker resizes a JPEG in the temporary folder and reads it back as a
    // texture, and the back key and a finger going down reach InputEventManager and MouseShatter.
    [Fact]
    public void SceneTouchTerrainPickJoystickAndImagePickerFromLua()
    {
        using var g = new GameStart();
        Bundle(g, "gui/UI/win_btn", ("win_btn.prefab", "win_btn: UIPanel\nok: UISprite(width=120, height=40, depth=5), BoxCollider(size=120,40,0), Transform(localPosition=200,-100,0)"));
        g.StartGame();
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(5, 20, 5);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        var terrain = new GameObject("terrain") { layer = CommonConst.TerrainLayer };
        terrain.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        Directory.CreateDirectory(g.Temporary);
        File.WriteAllBytes(Path.Combine(g.Temporary, "photo.jpg"), new Texture2D(8, 6).EncodeToJPG(90));

        g.Lua(@"
            touch = {}
            local im = InputEventManager.GetInstance()
            local function at(what) return function(pos) touch[#touch + 1] = string.format('%s %.1f %.1f', what, pos.x, pos.y) end end
            im.onClick, im.onPress, im.onRelease = at('click'), at('press'), at('release')
            im.onDrag = function(pos, delta) touch[#touch + 1] = string.format('drag %.1f %.1f', pos.x, delta.x) end
            local hit = im:GetHitTerrianPos({x = 640, y = 360, z = 0})        -- the middle of the 1280x720 screen
            pick = string.format('%.1f %.1f %.1f %s', hit.x, hit.y, hit.z, tostring(im:IsCanReach()))
            local miss = im:GetHitTerrianPos({x = -20000, y = 360, z = 0})
            pick = pick .. string.format(' / %.1f %s', miss.x, tostring(im:IsCanReach()))
            JoyStickController.Init()
            local joy = JoyStickController.GetInstance()
            joy:BindMoveTouchStart(function() touch[#touch + 1] = 'stick' end)
            joy:BindMoveEvent(function(x, y) touch[#touch + 1] = string.format('move %.1f %.1f', x, y) end)
            joy:BindMoveEndEvent(function() touch[#touch + 1] = 'stop' end)
            local picker = ImagePicker.GetInstance()
            resized = picker:ResizeJpegImage('/photo.jpg', '/small.jpg', 4, 3, 80)
            small = picker:ReadFileByPath(picker:getTempPath() .. '/small.jpg')
            nofile = picker:ReadFileByPath(picker:getTempPath() .. '/none.jpg')");
        Assert.Equal("5.0 0.5 5.0 true / 0.0 false", g.Lua("return pick"));
        Assert.Equal(true, g.Lua("return resized"));
        var small = (Texture2D)g.Lua("return small");
        Assert.Equal((4, 3), (small.width, small.height));
        Assert.Null(g.Lua("return nofile"));

        // The touches as the player delivers them: a drag on the scene (3 pixels are no drag yet), a tap, then a tap on a
        // window's button over the scene catcher (virtual pixel (200, -100): screen pixels are 9/8 of them at 1280x720).
        UICamera.Press(new Vector2(12, 34));
        UICamera.Move(new Vector2(15, 34));
        UICamera.Move(new Vector2(25, 34));
        UICamera.Release();
        UICamera.Press(new Vector2(100, 200));
        UICamera.Release();
        g.Lua(WindowLib + @"
            local w = window('win_btn', 4)
            w.__OnDisplay = function()
                local ok = ObjectCommon.GetChild(w.root, 'ok', true)
                UIEventListener.Get(ok).on_click = function(go) touch[#touch + 1] = 'on_click ' .. tostring(go == ok) end
            end
            GameUIManager.instance:ShowWindow(w, true)");
        g.RunUntil(() => Log(g).Contains("late"), "__LateCallback", 100);
        UICamera.Press(new Vector2(865, 247));
        UICamera.Release();
        var stick = new GameObject("stick").AddComponent<EasyJoystick>();
        stick.Touch(true, Vector2.zero);
        stick.Touch(true, new Vector2(0f, 2f));
        stick.Touch(true, Vector2.zero);
        Assert.Equal("press 12.0 34.0,drag 25.0 10.0,release 25.0 34.0,press 100.0 200.0,release 100.0 200.0,click 100.0 200.0,"
            + "on_click true,stick,move 0.0 1.0,stop", g.Lua("return table.concat(touch, ',')"));

        // The finger going down is mouse button 0 down in the next frame (MouseShatter); the back key reaches the device.
        var glass = new GameObject("glass");
        glass.AddComponent<MouseShatter>();
        var shattered = glass.AddComponent<ShatterProbe>();
        PlayerLoop.SendMouseButtonDown();
        PlayerLoop.SendBackKey();
        g.RunFrames(3);
        Assert.Equal(1, shattered.count);                   // in the frame it goes down only
        Assert.Contains("UnityPlayerActivity.exitDialog", g.Log);
    }

    class ShatterProbe : MonoBehaviour
    {
        public int count;
        void Shatter(Vector3 point) => count++;
    }
}

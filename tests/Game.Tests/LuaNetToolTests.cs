using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CookieManagerSpace;
using UnityEngine;
using Xunit;

// The game server, heartbeat, HTTP and cookie store, and the dev tools (profiler, stats, Lua error upload, UITestMain),
// from Lua through the bindings LuaBinder registered in the started program.
public class LuaNetToolTests
{
    /// <summary>Lays out what the test needs in the fixture's folders (edit), then starts the program.</summary>
    static GameStart Start(Action<GameStart> edit = null)
    {
        var g = new GameStart();
        edit?.Invoke(g);
        g.StartGame();
        return g;
    }

    static void Until(GameStart g, string luaCondition, int frames = 300) => g.RunUntil(() => g.Lua("return " + luaCondition) is true, luaCondition, frames);

    // Connect to the echo game server (a separate process), send a message built with Protocal, read the
    // echo in OnNetRecv, the heartbeat's 4-byte message echoed too, then disconnect; NetManager's callbacks fire in
    // the frame where Lua calls NetManager.Update.
    [Fact]
    public void LuaTalksToTheEchoServerAndKeepsAHeartbeat()
    {
        var psi = new ProcessStartInfo("python3", "\"" + Path.Combine(GameStart.RepoRoot, "stubs/server/echo_server.py") + "\" 0") { RedirectStandardOutput = true };
        using Process server = Process.Start(psi);
        try
        {
            string line = server.StandardOutput.ReadLine();
            Assert.StartsWith("echo server listening on 127.0.0.1:", line);
            using GameStart g = Start();
            g.Lua(@"
                net, got, phase = NetManager.GetInstance(), {}, 'connecting'
                function OnNetAsyncConnected(ok, handle, id)
                    net_id, phase = id, ok and 'connected' or 'failed'
                    Protocal.WriteBegin(1001) Protocal.WriteFMT('is8f', 42, 'hero', 1.5) Protocal.Send(id)
                    HeartbeatThread.GetInstance():Run(8150, id)
                end
                function OnNetRecv(msg_type, id)
                    got[#got + 1] = msg_type == 1001 and table.concat({ msg_type, Protocal.ReadFMT('is8f') }, ' ') or tostring(msg_type)
                    if #got == 2 then net:Disconnect(id) end
                end
                function OnNetDisconnect(id) phase = id == net_id and 'closed' or 'closed ' .. id end
                net:OnInit() net:Start()
                handle = net:ConnectAsyn('127.0.0.1', " + line.Substring(line.LastIndexOf(':') + 1) + ", 5000)");
            ProtocalAnalyze.RegisterRecvCallback();                     // as StartLua does, for the new OnNetRecv
            Assert.NotEqual(-1.0, Convert.ToDouble(g.Lua("return handle")));
            Assert.Equal(-1.0, Convert.ToDouble(g.Lua("return net:ConnectAsyn('no-such-host.invalid', 8000, 5000)")));   // a name that doesn't resolve
            g.RunUntil(() => g.Lua("net:Update() return phase") is "closed", "connect, echo, heartbeat, disconnect", 300);
            Assert.Equal(new[] { "1001 42 hero 1.5", "8150" }, ((string)g.Lua("table.sort(got) return table.concat(got, '|')")).Split('|'));
            Assert.Equal(false, g.Lua("local hb = HeartbeatThread.GetInstance() hb:Stop() net:OnDestroy() return hb:GetHBThreadState()"));
        }
        finally
        {
            HeartbeatThread.GetInstance().Stop();
            server.Kill();
        }
    }

    // HttpManager from Lua (with its default connect timeout) saves a GET reply to a file, posts a form, reports a 404, uploads a file;
    // UploadFile uploads an image and saves a downloaded one as JPG; the callbacks come on the main thread from the
    // program's HttpAccessor; the cookie store keeps its records in one file.
    [Fact]
    public void HttpFromLuaAndTheCookieStore()
    {
        byte[] png = new Texture2D(4, 2).EncodeToPNG();
        using GameStart g = Start(s =>
        {
            s.ServerFile("pack/level_9.zip", "PK-level-9");
            s.ServerFile("report", "thanks");
            s.ServerFile("upload", "uploaded");
            File.WriteAllBytes(Path.Combine(s.ServerDir, "head.png"), png);
        });
        string photo = Path.Combine(g.Persistent, "photo.jpg"), saved = Path.Combine(g.Persistent, "head.jpg");
        File.WriteAllBytes(photo, png);
        g.Lua(@"
            url, replies = 'http://127.0.0.1:" + g.Port + @"/', {}
            local function keep(what) return function(a, b) replies[what] = tostring(a) .. ' ' .. tostring(b) end end
            local function http(path, post, setup)
                local m = HttpManager.New() m:SetUrl(url .. path) m:SetIsPost(post)
                m:SetCallBackFunc(keep(path)) setup(m) return m
            end
            http('pack/level_9.zip', false, function(m) m:SetParams('ver', '9') m:SetWriteFileMode(true) m:SetDownloadPath('levels') end):AsyncHttpRequest()
            http('report', true, function(m) m:SetParams('msg', 'hi') end):AsyncHttpRequest()
            http('missing', false, function(m) end):AsyncHttpRequest()
            http('upload', true, function(m) m:SetUpLoadPath('myFile', '" + photo + @"') m:SetContentType('image/jpg') end):StartToUploadFile()
            local u = UploadFile.New() u:SetParams('uid', '7')
            u:StartUploadFile(url .. 'upload', '" + photo + @"', keep('image up'))
            u:StartDownLoadFile(url .. 'head.png', keep('image down'), '" + saved + @"')");
        Until(g, "(replies['pack/level_9.zip'] and replies.report and replies.missing and replies.upload and replies['image up'] and replies['image down']) ~= nil");
        Assert.Equal(new object[] { "1 level_9.zip", "1 thanks", "1 uploaded", "true nil", "true nil" },
            LuaScriptMgr.Instance.DoString("return replies['pack/level_9.zip'], replies.report, replies.upload, replies['image up'], replies['image down']"));
        Assert.Equal("PK-level-9", File.ReadAllText(Path.Combine(g.Persistent, "levels/level_9.zip")));
        Assert.Contains("/pack/level_9.zip?ver=9", g.Requests);
        Assert.StartsWith("-1 ", (string)g.Lua("return replies.missing"));   // 404: the error text
        Assert.Contains("/head.png?uid=7", g.Requests);
        var back = new Texture2D(1, 1);
        Assert.True(back.LoadImage(File.ReadAllBytes(saved)) && back.width == 4);

        string path = (string)g.Lua(@"
            local c = CookieManagerSpace.CookieManager.GetInstance()
            c:CreateCookie('model_a', 'md5a') c:WriteAllCookie('model_b,cloud_b,local_b|bad,1|model_a,cloud_a,local_a')
            return c:GetCookiePath()");
        var cookies = GameUtils.BinnaryReadDictionary<ContentEntry>(path);
        Assert.Equal(new[] { "model_a", "model_b" }, cookies.Keys.OrderBy(k => k));
        Assert.Equal(("cloud_a", "local_a", null), (cookies["model_a"].value_cloud, cookies["model_a"].value_local, cookies["model_a"].value));

        // A folder in the record file's place: the file can't be written, so CreateCookie gives up with false.
        File.Delete(path);
        Directory.CreateDirectory(path);
        Assert.Equal(false, g.Lua("return CookieManagerSpace.CookieManager.GetInstance():CreateCookie('model_c', 'md5c')"));
    }

    // The profiler's Lua marks and object-leak check write through QLog's performance log when the config turns
    // frame statistics on; StatHelper's timers log their time; a Lua error is uploaded once to the config's error_url.
    [Fact]
    public void ProfilerMarksTimersAndLuaErrorUpload()
    {
        using GameStart g = Start(s =>
        {
            File.AppendAllText(Path.Combine(s.Streaming, "scriptspak/engineconfig.lua"),
                "\nConfigTable.PerformancePrintModule = {print_stats_spf = 0, print_fps_static = 1}\nConfigTable.upload_lua_error = 1\n");
            string reply = Path.Combine(s.ServerDir, "mobile_config.txt");
            File.WriteAllText(reply, File.ReadAllText(reply).Replace("error_url = \"\"", "error_url = \"http://127.0.0.1:" + s.Port + "/error_report\""));
            s.ServerFile("error_report", "ok");
        });
        g.Lua(@"pm, stat = StatManager.PerformanceModule.Instance, StatHelper.Instance()
            pm:StartLuaMarkTime(5, 'lua_tick') pm:StartLuaMarkTime(5, 'lua_tick') pm:EndLuaMarkTime(5) pm:EndLuaMarkTime(5)
            pm:BeginObjectLeakChecks()");
        new GameObject("leaked");
        object[] r = LuaScriptMgr.Instance.DoString(@"
            pm:EndObjectLeakChecks() pm:PrintLog(true)
            stat:BeginTimer('load')
            stat:AlertWindow('lua', 'attempt to index a nil value', true) stat:AlertWindow('lua', 'attempt to index a nil value', true)
            return stat:EndTimer('load'), stat:EndTimer('never begun'), pm:StatSceneGameObjects() > 0");
        Assert.True(Convert.ToDouble(r[0]) >= 0 && Convert.ToDouble(r[1]) == 0 && r[2] is true);
        g.RunUntil(() => g.Log.Contains("upload success"), "the error upload's reply", 100);
        Assert.Single(g.Requests, q => q == "/error_report");
        Assert.Matches(@"\[Performance\] \[CPU\]\s+lua_tick\s+call_ave", g.Log);
        Assert.Contains("[Performance] name:leaked", g.Log);
        Assert.Matches(@"\[key_stat\] load:\d+\.\d\dms", g.Log);
        Assert.Contains("[key_stat] never begun:0.00ms", g.Log);
    }

    // UITestMain on the first scene (GameMain there, its update flow off) runs platform/platform.txt, binds the wraps, and
    // opens its inline Lua test window (shown by GameUIManager from its prefab), whose button runs the real label's text.
    [Fact]
    public void UITestMainRunsTheLabelTextAsLua()
    {
        using var g = new GameStart();
        WindowTests.Bundle(g, "gui/UI/LuaTestPanel", ("LuaTestPanel.prefab", "LuaTestPanel: UIPanel\nDoLuaBtn: UIWidget\nlb_lua: UILabel(text=\"ran = 'lb_lua'\")"));
        File.WriteAllText(Path.Combine(g.Streaming, "platform/platform.txt"), @"
            for _, m in ipairs({ 'utils.utils', 'gameui.uibase.uirendermanager', 'common.compat2d', 'common.uitool', 'common.luaunity',
                'common.uitool.richlabel', 'common.uitool.uilabel', 'common.uitool.scrollview', 'common.uitool.uiicon',
                'common.uitool.uislider', 'common.uitool.uisprite' }) do package.preload[m] = function() end end
            package.preload['common.base_ui_panel'] = function()
                function BaseClass(base) local c = setmetatable({}, { __index = base }) c.New = function() local o = setmetatable({}, { __index = c }) o:__init() return o end return c end
                BaseUIPanel = {}
                function BaseUIPanel:OpenView()
                    local view = self
                    self.panel_index, self.panel_time_out = 1, 30
                    self.__InitGameUIPanel = function(root) view.root = root end
                    self.__OnShow = function() opened = view.layout_name view:loadLayoutCallback() end
                    GameUIManager.instance:ShowWindow(self, true)
                end
                function BaseUIPanel:getControl(name) return ObjectCommon.GetChild(self.root, name, true) end
                function BaseUIPanel:bindEvent(control, fn) click = fn end
            end");
        g.Launch().enabled = false;         // the scene's GameMain: its Awake binds the CommonProxy hooks, its update flow stays off
        new GameObject("UITest").AddComponent<UITestMain>();
        g.RunUntil(() => g.Lua("return opened") != null, "the test window", 100);
        Assert.Equal("LuaTestPanel", g.Lua("return opened"));
        Assert.Equal(CameraClearFlags.SolidColor, GameUIManager.instance.camera.clearFlags);
        Assert.Equal("lb_lua", g.Lua("click() return ran"));
    }
}

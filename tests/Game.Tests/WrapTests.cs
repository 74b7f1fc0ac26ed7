using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LuaInterface;
using Xunit;

// J9: the wraps LuaBinder names, registered as LuaBinder does and driven from Lua.
public class WrapTests
{
    static LuaScriptMgr Mgr => LuaScriptMgr.Instance;

    static void Register(string module, Action<LuaState> wrap)
    {
        LuaState L = Mgr.lua;
        L.BeginModule(null);
        if (module != null) L.BeginModule(module);
        wrap(L);
        if (module != null) L.EndModule();
        L.EndModule();
    }

    // A wrap of the build by name (the ones whose class is not in yet are not compiled), in LuaBinder's module:
    // "UnityEngine_GameObject" in UnityEngine, "UIRect_AnchorPoint" in UIRect, Singleton_X in the global table.
    static void Register(Type wrap)
    {
        string n = wrap.Name.Substring(0, wrap.Name.Length - 4);
        string module = !n.StartsWith("Singleton_") && n.Contains('_') ? n.Substring(0, n.IndexOf('_')) : null;
        Register(module, L => wrap.GetMethod("Register").Invoke(null, new object[] { L }));
    }

    static Type WrapType(string name) => typeof(MapInstanceWrap).Assembly.GetType(name + "Wrap");

    [Fact]
    public void EveryWrapOfTheBuildRegistersAndLinksItsBase()
    {
        var wraps = typeof(MapInstanceWrap).Assembly.GetTypes()
            .Where(t => t.Name.EndsWith("Wrap") && t.GetMethod("Register", new[] { typeof(LuaState) }) != null).ToList();
        Assert.True(wraps.Count > 100, wraps.Count + " wraps");
        foreach (Type w in wraps) Register(w);

        object[] r = Mgr.DoString(@"
            return UnityEngine.GameObject.GetClassType(), UIRect.AnchorPoint.GetClassType(), UISprite.GetClassType(),
                   MapInstance.Instance, Singleton_MapInstance.GetInstance(), NGUIMath ~= nil, type(QLog.Log),
                   AStarPoint.New(3, 4).y");
        Assert.Equal(typeof(UnityEngine.GameObject), r[0]);
        Assert.Equal(typeof(UIRect.AnchorPoint), r[1]);
        Assert.Equal(typeof(UISprite), r[2]);
        Assert.Same(MapInstance.GetInstance(), r[3]);                  // a static of Singleton<MapInstance>, found through the base
        Assert.Same(MapInstance.GetInstance(), r[4]);
        Assert.Equal(true, r[5]);
        Assert.Equal("function", r[6]);
        Assert.Equal(4.0, Convert.ToDouble(r[7]));
    }

    [Fact]
    public void MapInstanceThroughSingletonAnswersIsBlock()
    {
        Register(null, MapInstanceWrap.Register);
        Register(null, Singleton_MapInstanceWrap.Register);
        object[] r = Mgr.DoString(@"
            local map = Singleton_MapInstance.GetInstance()
            local grid = {}
            for x = 1, 4 do grid[x] = { 0, 0, 0, 0 } end
            grid[3][2] = 1                                    -- cell (2, 1) blocked
            map:CreateZoneInfo(grid, 4, 4)
            local ok, err = pcall(function() return map:IsBlock('x', 1) end)
            return map:IsBlock(2, 1), map:IsBlock(1, 1), map:IsBlock({ x = 2.5, y = 1.2 }), map:IsBlock(2, 1, true), ok, err");
        Assert.Equal(new object[] { true, false, true, true, false }, r.Take(5).ToArray());
        Assert.Contains("IsBlock", (string)r[5]);
    }

    [Fact]
    public void PlatformSdkAnswersTheChannelIdFromConfig()
    {
        Register(null, PlatformSDKWrap.Register);
        Register(null, Singleton_PlatformSDKWrap.Register);
        object[] r = Mgr.DoString(@"
            PlatformTable = { common = { ditch_name = 'longy' } }
            local sdk = PlatformSDK.GetInstance()
            local a = sdk:CallPlatformFunc(3, '')
            PlatformTable.common.channel_id = 1007
            local b = Singleton_PlatformSDK.Instance:CallPlatformFunc(3, '')
            PlatformTable = nil
            return a, b, sdk:CallPlatformFunc(3, ''), sdk:CallPlatformFunc(8, 'pay')");
        Assert.Equal(new object[] { "longy", "1007", "", "" }, r);
    }

    [Fact]
    public void HttpManagerMadeInLuaCallsItsLuaFunctionBack()
    {
        Register(WrapType("HttpManager"));
        var seen = new List<string>();
        var listener = new HttpListener();
        string url = "http://127.0.0.1:" + FreePort() + "/";
        listener.Prefixes.Add(url);
        listener.Start();
        var server = new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    lock (seen) seen.Add(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl);
                    byte[] data = Encoding.UTF8.GetBytes("hello " + ctx.Request.QueryString["who"]);
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                    ctx.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true };
        server.Start();
        HttpAccessor.GetInstance().Start();
        try
        {
            Mgr.DoString(@"
                http_reply = nil
                local h = HttpManager.New()
                h:SetUrl('" + url + @"')
                h:SetConnectTimeOut(10)
                h:SetParams('who', 'lua')
                h:SetCallBackFunc(function(code, body, len, ok) http_reply = { code = code, body = body, len = len } end)
                h:AsyncHttpRequest()");
            DateTime end = DateTime.Now.AddSeconds(15);
            while (Mgr.DoString("return http_reply == nil")[0] is true && DateTime.Now < end)
            {
                HttpAccessor.GetInstance().OnUpdate();
                Thread.Sleep(5);
            }
            object[] r = Mgr.DoString("return http_reply.code, http_reply.body, http_reply.len");
            Assert.Equal(new object[] { 1.0, "hello lua", 9.0 }, r.Select(o => o is long l ? (object)(double)l : o).ToArray());
            lock (seen) Assert.Equal(new[] { "GET /?who=lua" }, seen);
        }
        finally
        {
            HttpAccessor.GetInstance().OnDestroy();
            listener.Close();
        }
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

/// <summary>
/// The program's own start for tests. new GameStart(config) lays out a temp folder: StreamingAssets (a copy of the
/// repo's, so a test may add or change data before Launch), Persistent, Temporary and Server (a copy of
/// stubs/server, served on 127.0.0.1 by an HttpListener on a free port; platform.lua and the server's replies are
/// rewritten to that port, config_url and config_url2 to the reply file `config`). Launch() sets the paths and
/// creates "GameMain" with xClientProxy, as stubs/Player does; StartGame() also runs frames until main.lua's
/// start() has run. Frames are FrameTime seconds of game time, a few ms of real time apart. Console output (QLog,
/// Debug.Log) is kept in Log while the fixture lives. Dispose quits the game (OnApplicationQuit), resets the
/// engine and the game's singletons (Reset(), also usable alone), stops the server and deletes the folder.
/// </summary>
public sealed class GameStart : IDisposable
{
    public static readonly string RepoRoot = FindRepoRoot();
    public readonly string Root, Streaming, Persistent, Temporary, ServerDir;
    public readonly int Port;
    /// <summary>Game time of a frame (seconds) and the real time slept after it (ms).</summary>
    public float FrameTime = 1f / 30f;
    public int SleepMs = 5;
    /// <summary>While true the server takes requests and never answers them.</summary>
    public volatile bool Silent;
    /// <summary>Paths (with query) the server was asked for, in order.</summary>
    public readonly List<string> Requests = new List<string>();

    readonly HttpListener listener = new HttpListener();
    readonly LogWriter log = new LogWriter();
    TextWriter savedOut;
    bool launched;

    public GameStart(string config = "mobile_config.txt")
    {
        Root = Path.Combine(Path.GetTempPath(), "gamestart_" + Guid.NewGuid().ToString("N"));
        Streaming = Path.Combine(Root, "StreamingAssets");
        Persistent = Path.Combine(Root, "PersistentData");
        Temporary = Path.Combine(Root, "TemporaryCache");
        ServerDir = Path.Combine(Root, "Server");
        Copy(Path.Combine(RepoRoot, "StreamingAssets"), Streaming);
        Copy(Path.Combine(RepoRoot, "stubs/server"), ServerDir);
        File.Delete(Path.Combine(ServerDir, "echo_server.py"));

        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();

        string host = "127.0.0.1:" + Port;
        Rewrite(Path.Combine(Streaming, "platform/platform.lua"), s => s.Replace("127.0.0.1:8000", host).Replace("/mobile_config.txt", "/" + config));
        foreach (string f in Directory.GetFiles(ServerDir, "*.txt")) Rewrite(f, s => s.Replace("127.0.0.1:8000", host));
    }

    /// <summary>Writes a file under the served folder (rel like "misc/news.txt").</summary>
    public void ServerFile(string rel, string text) => Write(Path.Combine(ServerDir, rel), text);

    /// <summary>Resets, sets the data paths, creates "GameMain" with xClientProxy (its Awake runs now).</summary>
    public xClientProxy Launch()
    {
        Reset();
        Application.SetStreamingAssetsPath(Streaming);
        Application.SetPersistentDataPath(Persistent);
        Application.SetTemporaryCachePath(Temporary);
        if (savedOut == null) savedOut = Console.Out;
        Console.SetOut(log);
        launched = true;
        return new GameObject("GameMain").AddComponent<xClientProxy>();
    }

    /// <summary>Launch, then frames until main.lua's start() has run.</summary>
    public void StartGame(int maxFrames = 1500)
    {
        Launch();
        RunUntil(() => LuaStarted, "main.lua start()", maxFrames);
    }

    public bool LuaStarted => Lua("return started == true") is true;

    /// <summary>Runs the chunk; its first result (null when none).</summary>
    public object Lua(string chunk)
    {
        object[] r = LuaScriptMgr.Instance.DoString(chunk);
        return r != null && r.Length > 0 ? r[0] : null;
    }

    public void RunFrames(int n)
    {
        for (int i = 0; i < n; i++) Frame();
    }

    /// <summary>Runs frames until done() (checked before each frame); throws with the log's tail after maxFrames.</summary>
    public int RunUntil(Func<bool> done, string what, int maxFrames = 1500)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done()) return i;
            Frame();
        }
        if (done()) return maxFrames;
        string text = Log;
        throw new TimeoutException("no " + what + " after " + maxFrames + " frames; log tail:\n" + text.Substring(Math.Max(0, text.Length - 4000)));
    }

    void Frame()
    {
        PlayerLoop.RunFrame(FrameTime);
        if (SleepMs > 0) Thread.Sleep(SleepMs);
    }

    /// <summary>What the game printed since the fixture was made.</summary>
    public string Log => log.Text;

    /// <summary>The update states entered, in order (the "Enter State: X" lines).</summary>
    public List<string> States => Regex.Matches(Log, @"Enter State: (\w+)").Select(m => m.Groups[1].Value).ToList();

    /// <summary>The text of a UILabel field of the loading panel ("_tipsLabel", "_processLabel").</summary>
    public static string PanelText(string field) =>
        ((UILabel)typeof(UILoadPanel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UILoadPanel.Instance))?.text;

    /// <summary>What a fresh start needs: the engine, the Lua VM and binder, and the singletons the start makes.</summary>
    public static void Reset()
    {
        PlayerLoop.Reset();
        ResService rs = Singleton<ResService>.GetInstance(0);
        if (rs != null)
        {
            rs.OnDestroy();
            rs.Stop();
            GC.SuppressFinalize(rs);   // its finalizer would close whatever database is open then
        }
        Singleton<HttpAccessor>.GetInstance(0)?.OnDestroy();
        Singleton<ResService>.DestroyInstance();
        Singleton<HttpAccessor>.DestroyInstance();
        Singleton<DownloadManager>.DestroyInstance();
        Singleton<UpdateControllerEx>.DestroyInstance();
        Singleton<RemoteResDownload>.DestroyInstance();
        Singleton<ShaderManager>.DestroyInstance();
        Singleton<soundManager>.DestroyInstance();
        Singleton<FxManager>.DestroyInstance();
        Singleton<LuaLoader>.DestroyInstance();
        Singleton<LuaScriptMgr>.DestroyInstance();
        LuaScriptMgr.m_data_path = null;
        // What a start or a job leaves behind: the model, scene and collector singletons.
        foreach (Action reset in new Action[] { Singleton<LuaCollector>.DestroyInstance, Singleton<ModelDataManager>.DestroyInstance,
                 Singleton<CharacterSpawnManager>.DestroyInstance, Singleton<SpawnDataManager>.DestroyInstance, Singleton<AvatarManager>.DestroyInstance,
                 Singleton<SmoothModule>.DestroyInstance, Singleton<Aoi>.DestroyInstance, Singleton<MapInstance>.DestroyInstance,
                 Singleton<SceneLoadManager>.DestroyInstance, Singleton<SceneModelLoadManager>.DestroyInstance, Singleton<ScenePrefabLoadManager>.DestroyInstance,
                 Singleton<SceneEffectLoadManager>.DestroyInstance, Singleton<UISceneLoadManager>.DestroyInstance, Singleton<SceneLoadForCut>.DestroyInstance,
                 Singleton<SceneShotcut>.DestroyInstance, Singleton<SceneModelAoiManagerr>.DestroyInstance })
            reset();
        TerrainHelper.changingScenetimeDelayFlag = false;
        ResService.ResourceStatusCacheDict.Clear();
        ResService.UrlCacheDict.Clear();
        LuaBinder.binder_delgate_dic = new Dictionary<LuaBinder.LuaBindDelegate, string>();   // RegisterAll nulls both
        typeof(LuaBinder).GetField("tmpList", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<LuaBinder.LuaBindDelegate>());
        LuaBinder.register_over = false;
        xClientProxy.Reset();
        typeof(xClientProxy).GetField("mLoadMainLua", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    public void Dispose()
    {
        if (launched)
        {
            PlayerLoop.SendApplicationQuit();
            Reset();
        }
        listener.Abort();
        if (savedOut != null) Console.SetOut(savedOut);
        Application.SetStreamingAssetsPath(null);
        Application.SetPersistentDataPath(null);
        Application.SetTemporaryCachePath(null);
        try { Directory.Delete(Root, true); } catch (Exception) { }
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            lock (Requests) Requests.Add(ctx.Request.RawUrl);
            if (Silent) continue;                      // never answered; Abort closes it
            try
            {
                string file = Path.Combine(ServerDir, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/'));
                byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : null;
                ctx.Response.StatusCode = body == null ? 404 : 200;
                if (body != null) ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }
    }

    static string FindRepoRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    static void Copy(string from, string to)
    {
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string dest = Path.Combine(to, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(dest));
            File.Copy(f, dest);
        }
    }

    static void Rewrite(string file, Func<string, string> edit) => File.WriteAllText(file, edit(File.ReadAllText(file)));

    static void Write(string path, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    sealed class LogWriter : TextWriter
    {
        readonly StringBuilder sb = new StringBuilder();
        public override Encoding Encoding => Encoding.UTF8;
        public override void Write(char c) { lock (sb) sb.Append(c); }
        public override void Write(string s) { lock (sb) sb.Append(s); }
        public override void WriteLine(string s) { lock (sb) sb.Append(s).Append('\n'); }
        public string Text { get { lock (sb) return sb.ToString(); } }
    }
}

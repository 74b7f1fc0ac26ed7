/*
 * Exercises the game's networking against servers on the loopback address: HTTP calls through
 * HttpAccessor, HttpManager and UploadFile, the marker sections cut out by HTTPParser, and a
 * socket round trip driven from Lua through NetManager and Protocal against an echo process. Each
 * HTTP test starts a LocalHttp listener whose handler records what arrived and answers. The test
 * then issues requests and drives callbacks on the test thread by calling the update side
 * repeatedly (Pump, PumpLua, PumpNet or Unity frames) until results appear or a deadline passes.
 * Lua-side tests register wrap types into the global table and define callbacks that store result
 * tables in globals, which C# then polls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using LuaInterface;
using UnityEngine;
using Xunit;

// NetManager and NetManaInterface against the echo server with Protocal from Lua; HTTP (HttpAccessor: GET/POST,
// gzip, retries; HttpManager: save to file, multipart upload; the mobile-config markers; UploadFile over WWW).
// Every server is on 127.0.0.1.
public class NetworkTests : IClassFixture<NetworkTests.HttpService>
{
    // HttpAccessor's workers are started once for the class, as xClientProxy.Init does once.
    public class HttpService : IDisposable
    {
        /// <summary>
        /// xUnit builds this fixture once before the first test of the class and disposes it after
        /// the last, so the tests share one started HttpAccessor.
        /// </summary>
        public HttpService() { HttpAccessor.GetInstance().Start(); }
        public void Dispose() { HttpAccessor.GetInstance().OnDestroy(); }
    }

    // A loopback HTTP server; handle answers each request on the listener's thread.
    sealed class LocalHttp : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        public readonly string Url;
        /// <summary>
        /// Filled from the listener thread, so writes to it are taken under its own lock.
        /// </summary>
        public readonly List<string> Log = new List<string>();

        public LocalHttp(Action<HttpListenerContext, string> handle)
        {
            // HttpListener prefixes must end with a slash; handlers match on RawUrl, which starts
            // after the port, e.g. "/flaky".
            Url = "http://127.0.0.1:" + FreePort() + "/";
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            // GetContext blocks until a request arrives; once Dispose closes the listener it
            // throws, and the empty catch ends the loop and the thread.
            Thread t = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext ctx = m_listener.GetContext();
                        // The whole body is read before the handler runs, so handlers get it as a
                        // string; a GET gives an empty string, which the HttpManager test uses to
                        // tell GET from POST.
                        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        lock (Log)
                            Log.Add(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl);
                        handle(ctx, body);
                        // Closing after the handler sends the reply; handlers that only set
                        // StatusCode (500, 204) rely on this to answer with no body.
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            // A background thread does not keep the test process alive if the loop is still
            // blocked.
            t.IsBackground = true;
            t.Start();
        }

        public void Dispose() { m_listener.Close(); }
    }

    static int FreePort()
    {
        // Port 0 lets the system choose a free port; the listener is stopped right away so
        // HttpListener can bind the same number.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// Writes text as the whole response, gzip-compressed and marked with Content-Encoding when
    /// asked, so clients must decode it to match.
    /// </summary>
    static void Reply(HttpListenerContext ctx, string text, bool gzip)
    {
        byte[] data = Encoding.UTF8.GetBytes(text);
        if (gzip)
        {
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so ms can still be read after disposing the GZipStream, which
            // writes the gzip trailer; ToArray comes after the using block for that reason.
            using (GZipStream gz = new GZipStream(ms, CompressionLevel.Fastest, true))
                gz.Write(data, 0, data.Length);
            data = ms.ToArray();
            ctx.Response.AddHeader("Content-Encoding", "gzip");
        }
        // The length is set to the final, possibly compressed, byte count before anything is
        // written to OutputStream.
        ctx.Response.ContentLength64 = data.Length;
        ctx.Response.OutputStream.Write(data, 0, data.Length);
    }

    // Runs the main-thread side (one response a frame) until the wanted number of callbacks came.
    static void Pump(List<HttpRequestResult> results, int count)
    {
        // The 15 second deadline keeps a lost callback from hanging the run; the final assert then
        // reports it as a count mismatch.
        DateTime end = DateTime.Now.AddSeconds(15);
        while (results.Count < count && DateTime.Now < end)
        {
            HttpAccessor.GetInstance().OnUpdate();
            Thread.Sleep(5);
        }
        Assert.Equal(count, results.Count);
    }

    [Fact]
    public void HttpAccessorGetAndPostWithGzipReplies()
    {
        // Set on the listener thread and read only after Pump has seen the matching callback.
        string postBody = null, postType = null, acceptEncoding = null;
        using (LocalHttp server = new LocalHttp((ctx, body) =>
        {
            if (ctx.Request.HttpMethod == "POST")
            {
                postBody = body;
                postType = ctx.Request.ContentType;
                Reply(ctx, "{\"posted\":true}", true);
            }
            else
            {
                acceptEncoding = ctx.Request.Headers["Accept-Encoding"];
                Reply(ctx, "版本 47558", true);
            }
        }))
        {
            List<HttpRequestResult> results = new List<HttpRequestResult>();
            // The last argument is the retry count, as the retry test shows; 0 means a single
            // attempt.
            HttpAccessor.GetInstance().StartRequestGetEx(server.Url + "config?os_type=android", results.Add, 5000, 0);
            Pump(results, 1);
            Assert.Equal(HttpStatusCode.OK, results[0].Status);
            Assert.Null(results[0].Error);
            // The gzip reply must come back decoded both as Content and as the UTF-8 bytes in
            // Buffer, with non-ASCII text intact.
            Assert.Equal("版本 47558", results[0].Content);
            Assert.Equal(Encoding.UTF8.GetBytes("版本 47558"), results[0].Buffer);
            // The header value the accessor sends on a GET, checked as exact text.
            Assert.Equal("gzip,deflate", acceptEncoding);

            WWWForm form = new WWWForm();
            form.AddField("code_type", "lua");
            form.AddField("error_id", "42");
            // The same call with a WWWForm is sent as a POST; the fields arrive urlencoded in the
            // order they were added.
            HttpAccessor.GetInstance().StartRequestGetEx(server.Url + "error", results.Add, 5000, 0, form);
            Pump(results, 2);
            Assert.Equal("{\"posted\":true}", results[1].Content);
            Assert.Equal("application/x-www-form-urlencoded", postType);
            Assert.Equal("code_type=lua&error_id=42", postBody);
        }
    }

    [Fact]
    public void HttpAccessorRetriesAfterAFailure()
    {
        int hits = 0;
        using (LocalHttp server = new LocalHttp((ctx, body) =>
        {
            // Interlocked because the handler runs on the listener thread; the first hit answers
            // 500 with no body, later hits answer "second try".
            if (Interlocked.Increment(ref hits) == 1)
                ctx.Response.StatusCode = 500;
            else
                Reply(ctx, "second try", false);
        }))
        {
            // RetryTime 2: the first failure is retried once, and only the final result calls back.
            List<HttpRequestResult> results = new List<HttpRequestResult>();
            HttpAccessor.GetInstance().StartRequestGetEx(server.Url + "flaky", results.Add, 5000, 2);
            Pump(results, 1);
            // Two hits with one result: the 500 was retried and only the OK reached the callback.
            Assert.Equal(2, hits);
            Assert.Equal(HttpStatusCode.OK, results[0].Status);
            Assert.Equal("second try", results[0].Content);

            // With no retry left, the failure itself calls back.
            hits = 0;
            HttpAccessor.GetInstance().StartRequestGetEx(server.Url + "flaky", results.Add, 5000, 0);
            Pump(results, 2);
            // With retry count 0 the server sees exactly one request and the 500 itself is
            // returned with a non-empty Error.
            Assert.Equal(1, hits);
            Assert.Equal(HttpStatusCode.InternalServerError, results[1].Status);
            Assert.False(string.IsNullOrEmpty(results[1].Error));
        }
    }

    // Frames of HttpAccessor.OnUpdate until the Lua global result is set; returns its fields.
    static object[] PumpLua(string result)
    {
        DateTime end = DateTime.Now.AddSeconds(15);
        object[] r;
        // When the global is still nil the chunk returns nothing, giving null or an empty array;
        // once set, table.unpack returns its fields as the array.
        while ((r = LuaScriptMgr.Instance.DoString("if " + result + " then return table.unpack(" + result + ") end")) == null || r.Length == 0)
        {
            Assert.True(DateTime.Now < end, "no callback for " + result);
            HttpAccessor.GetInstance().OnUpdate();
            Thread.Sleep(5);
        }
        return r;
    }

    [Fact]
    public void HttpManagerSavesAReplyToAFileForItsLuaFunction()
    {
        // xClientProxy's hook: writable paths under Application.persistentDataPath.
        if (CommonProxy.GetWritablePathFun == null)
            CommonProxy.GetWritablePathFun = Util.GetWritablePath;
        byte[] zip = Encoding.UTF8.GetBytes("PK-level-3");
        string query = null;
        using (LocalHttp server = new LocalHttp((ctx, body) =>
        {
            query = ctx.Request.RawUrl;
            // The GET has an empty body and gets the file text; the POST gets its own body echoed
            // after "posted ".
            Reply(ctx, body.Length > 0 ? "posted " + body : "PK-level-3", true);
        }))
        {
            LuaScriptMgr.Instance.DoString("saved, posted = nil, nil " +
                "function on_saved(code, name, len, ok) saved = { code, name, len, ok } end " +
                "function on_posted(code, text, len, ok) posted = { code, text, len, ok } end");
            // Any file left from an earlier run is removed so the content check below proves this
            // run wrote it.
            string file = CommonProxy.GetWritablePath("http_test/level_3.zip");
            if (File.Exists(file))
                File.Delete(file);

            HttpManager get = new HttpManager();
            get.SetUrl(server.Url + "pack/level_3.zip");
            get.SetParams("ver", "3");
            get.SetConnectTimeOut(5);
            get.SetWriteFileMode(true);
            get.SetDownloadPath("http_test");
            get.SetCallBackFunc(LuaScriptMgr.Instance.GetLuaFunction("on_saved"));
            get.AsyncHttpRequest();
            object[] saved = PumpLua("saved");
            // On a GET, SetParams values are sent in the query string.
            Assert.Equal("/pack/level_3.zip?ver=3", query);
            // Lua numbers come back as double, hence Convert; a code of 1 is what this test
            // expects for success, and the name passed back is the file name without the download
            // folder.
            Assert.Equal(1.0, Convert.ToDouble(saved[0]));
            Assert.Equal("level_3.zip", saved[1]);
            Assert.Equal(true, saved[3]);
            // The saved file holds the decoded bytes, not the gzip stream the server sent.
            Assert.Equal(zip, File.ReadAllBytes(file));

            HttpManager post = new HttpManager();
            post.SetUrl(server.Url + "report");
            post.SetIsPost(true);
            post.SetParams("msg", "hi");
            post.SetConnectTimeOut(5);
            post.SetCallBackFunc(LuaScriptMgr.Instance.GetLuaFunction("on_posted"));
            post.AsyncHttpRequest();
            object[] posted = PumpLua("posted");
            Assert.Equal(1.0, Convert.ToDouble(posted[0]));
            // On a POST the same SetParams call becomes the body "msg=hi", echoed back as the
            // callback text.
            Assert.Equal("posted msg=hi", posted[1]);
        }
    }

    [Fact]
    public void HttpManagerUploadsAFileAsMultipartFromLua()
    {
        string contentType = null, body = null;
        // A unique temp name keeps parallel or repeated runs from sharing the upload file.
        string file = Path.Combine(Path.GetTempPath(), "upload_" + Guid.NewGuid().ToString("N") + ".jpg");
        File.WriteAllText(file, "JPEG-BYTES");
        try
        {
            using (LocalHttp server = new LocalHttp((ctx, b) =>
            {
                // The download at the end of the test is answered 204 with no body.
                if (ctx.Request.RawUrl == "/nothing") { ctx.Response.StatusCode = 204; return; }
                contentType = ctx.Request.ContentType;
                body = b;
                Reply(ctx, "uploaded", false);
            }))
            {
                LuaState L = LuaScriptMgr.Instance.lua;
                L.BeginModule(null);
                // Registering between BeginModule(null) and EndModule puts HttpManager in _G so
                // the Lua chunk can call HttpManager.New.
                HttpManagerWrap.Register(L);
                L.EndModule();
                LuaScriptMgr.Instance.DoString(@"
                    uploaded = nil
                    function upload(url, file)
                        local m = HttpManager.New()
                        m:SetUrl(url)
                        m:SetParams('uid', '1001')
                        m:SetUpLoadPath('myFile', file)
                        m:SetContentType('image/jpg')
                        m:SetCallBackFunc(function(code, text, len, ok) uploaded = { code, text } end)
                        m:StartToUploadFile()
                    end");
                LuaScriptMgr.Instance.CallLuaFunction("upload", server.Url + "upload", file);
                object[] uploaded = PumpLua("uploaded");
                Assert.Equal(1.0, Convert.ToDouble(uploaded[0]));
                Assert.Equal("uploaded", uploaded[1]);

                Assert.StartsWith("multipart/form-data; boundary=", contentType);
                // The boundary is everything after the first '=' in the header, prefixed with "--"
                // as every part's delimiter; the closing delimiter adds a trailing "--".
                string boundary = "--" + contentType.Substring(contentType.IndexOf('=') + 1);
                Assert.Contains(boundary + "\r\nContent-Disposition: form-data; name=\"uid\"\r\n\r\n1001\r\n", body);
                // The filename in the part header is the full path handed to SetUpLoadPath, and
                // the file part is the last one before the closing boundary.
                Assert.Contains(boundary + "\r\nContent-Disposition: form-data; name=\"myFile\"; filename=\"" + file + "\"\r\nContent-Type: image/jpg\r\n\r\nJPEG-BYTES\r\n" + boundary + "--\r\n", body);

                // A download answered 204 (not OK, yet no exception): the callback gets -1 and an empty error.
                LuaScriptMgr.Instance.DoString("nothing = nil local m = HttpManager.New() m:SetUrl('" + server.Url + "nothing') m:SetConnectTimeOut(5) " +
                    "m:SetWriteFileMode(true) m:SetCallBackFunc(function(code, text) nothing = { code, text } end) m:AsyncHttpRequest()");
                object[] nothing = PumpLua("nothing");
                // One tuple compare checks the code and the error text together.
                Assert.Equal((-1.0, ""), (Convert.ToDouble(nothing[0]), (string)nothing[1]));
            }
        }
        finally
        {
            File.Delete(file);
        }
    }

    // Runs the coroutines UploadFile starts through CommonProxy, as xClientProxy does.
    public class CoroutineRunner : MonoBehaviour { }

    [Fact]
    public void UploadFileUploadsAndSavesAnImageAsJpgFromLua()
    {
        // A 4x2 image with default colours and one white pixel, so its size can be checked after a
        // PNG-to-JPG round trip.
        Texture2D image = new Texture2D(4, 2);
        image.SetPixels(new Color[8]);
        image.SetPixel(1, 1, Color.white);
        byte[] png = image.EncodeToPNG();
        string body = null, query = null;
        string saved = Path.Combine(Path.GetTempPath(), "head_" + Guid.NewGuid().ToString("N") + ".jpg");
        // The upload source gets its own name so the downloaded copy lands on a different path.
        string file = saved + ".src";
        File.WriteAllBytes(file, png);
        GameObject host = new GameObject("coroutines");
        CoroutineRunner runner = host.AddComponent<CoroutineRunner>();
        // The previous hook is kept and restored in finally so later tests see it unchanged.
        CommonProxy.TypeStartCoroutineFunc oldRunner = CommonProxy.StartCoroutineFuncFun;
        CommonProxy.StartCoroutineFuncFun = e => runner.StartCoroutine(e);
        try
        {
            using (LocalHttp server = new LocalHttp((ctx, b) =>
            {
                if (ctx.Request.HttpMethod == "POST")
                {
                    body = b;
                    Reply(ctx, "ok", false);
                }
                else
                {
                    query = ctx.Request.RawUrl;
                    // The GET is answered with the raw PNG bytes, which the download must turn
                    // into a JPG on disk.
                    ctx.Response.OutputStream.Write(png, 0, png.Length);
                }
            }))
            {
                LuaState L = LuaScriptMgr.Instance.lua;
                L.BeginModule(null);
                UploadFileWrap.Register(L);
                L.EndModule();
                LuaScriptMgr.Instance.DoString(@"
                    up, down = nil, nil
                    function transfer(url, file, saved)
                        local u = UploadFile.New()
                        u:SetParams('uid', '1001')
                        u:StartUploadFile(url .. 'head', file, function(ok, err) up = { ok, err or '' } end)
                        u:StartDownLoadFile(url .. 'head', function(ok, err) down = { ok, err or '' } end, saved)
                    end");
                LuaScriptMgr.Instance.CallLuaFunction("transfer", server.Url, file, saved);
                DateTime end = DateTime.Now.AddSeconds(15);
                object[] r;
                // The chunk returns whether both callbacks fired, then each first field; "up and
                // up[1]" stays nil until up is set, so reading r[0] is valid every time.
                while ((r = LuaScriptMgr.Instance.DoString("return up ~= nil and down ~= nil, up and up[1], down and down[1]"))[0].Equals(false))
                {
                    Assert.True(DateTime.Now < end, "no UploadFile callback");
                    // Runs a player-loop frame so the coroutines started through CommonProxy can
                    // advance.
                    UnityEngine.PlayerLoop.RunFrame();
                    Thread.Sleep(5);
                }
                Assert.Equal(true, r[1]);
                Assert.Equal(true, r[2]);

                // The upload is a WWWForm multipart: the params, then the file as myFile/head.jpg.
                Assert.Contains("name=\"uid\"\r\n\r\n1001\r\n", body);
                Assert.Contains("name=\"myFile\"; filename=\"head.jpg\"", body);
                Assert.Contains("image/jpg", body);
                // The download sends the params in the query and saves the image re-encoded as JPG.
                Assert.Equal("/head?uid=1001", query);
                byte[] jpg = File.ReadAllBytes(saved);
                // 0xFF 0xD8 is the JPEG start-of-image marker, so the saved file is JPG rather
                // than the PNG that was served.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpg[0], jpg[1] });
                Texture2D back = new Texture2D(1, 1);
                Assert.True(back.LoadImage(jpg));
                // Width 4 and height 2 survive re-encoding, which would fail if the file were
                // truncated or replaced.
                Assert.Equal(4, back.width);
                Assert.Equal(2, back.height);
            }
        }
        finally
        {
            CommonProxy.StartCoroutineFuncFun = oldRunner;
            UnityEngine.Object.DestroyImmediate(host);
            File.Delete(file);
            if (File.Exists(saved))
                File.Delete(saved);
        }
    }

    [Fact]
    public void HTTPParserCutsTheMobileConfigSections()
    {
        // Text before the markers and the newlines between sections must be ignored; only the text
        // between each start and end marker is returned.
        string reply = "header\nvelvito_json_start:{\"status\":0,\"zip_mode\":1,\"diff_file_list\":{\"list\":{}}}velvito_json_end\n" +
                       "velvito_lua_start:MobileTable = { remote_version = 12 }velvito_lua_end\n";
        JsonData json = JsonMapper.ToObject(HTTPParser.ParseVelvitoJson(reply));
        Assert.Equal(0, (int)json["status"]);
        Assert.Equal(1, (int)json["zip_mode"]);
        Assert.Equal("MobileTable = { remote_version = 12 }", HTTPParser.ParseVelvitoLua(reply));
    }

    // The game-server stand-in, started as README says; it prints its port.
    sealed class EchoServer : IDisposable
    {
        readonly System.Diagnostics.Process m_process;
        public readonly ushort Port;

        public EchoServer()
        {
            string script = Path.Combine(RepoRoot(), "stubs/server/echo_server.py");
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("python3", "\"" + script + "\" 0");
            psi.RedirectStandardOutput = true;
            psi.UseShellExecute = false;
            m_process = System.Diagnostics.Process.Start(psi);
            // ReadLine blocks until the script prints its first line, so the port is known before
            // any test connects.
            string line = m_process.StandardOutput.ReadLine();
            Assert.StartsWith("echo server listening on 127.0.0.1:", line);
            // The port is the text after the last colon of that line.
            Port = ushort.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        public void Dispose()
        {
            // Kill then wait, so the process has exited before the next test starts another.
            m_process.Kill();
            m_process.WaitForExit();
        }

        static string RepoRoot()
        {
            string dir = AppContext.BaseDirectory;
            // Walks up from the test binaries one parent at a time until the folder holding
            // Game.sln is found.
            while (!File.Exists(Path.Combine(dir, "Game.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    // Binds what these jobs use, as LuaBinder does (module null = _G), and runs the chunk.
    static void RunLua(string chunk)
    {
        // All three wraps are registered before the chunk runs, since the chunk calls
        // NetManager.GetInstance at load time.
        LuaState L = LuaScriptMgr.Instance.lua;
        L.BeginModule(null);
        Singleton_NetManagerWrap.Register(L);
        NetManagerWrap.Register(L);
        ProtocalWrap.Register(L);
        L.EndModule();
        LuaScriptMgr.Instance.DoString(chunk);
    }

    // Lua's frame (NetManager.Update, where the socket callbacks fire) until it reports the phase.
    static object[] PumpNet(string until)
    {
        // The loop runs at least one frame; on timeout it returns the last state, so the caller's
        // assert shows the phase reached, e.g. an error text naming the field that differed.
        DateTime end = DateTime.Now.AddSeconds(10);
        object[] state;
        do
        {
            Thread.Sleep(5);
            state = LuaScriptMgr.Instance.CallLuaFunction("frame");
        }
        while ((string)state[0] != until && DateTime.Now < end);
        return state;
    }

    /// <summary>
    /// The Lua state machine for the socket test: phase moves from connecting to sent, echoed and
    /// disconnected, or stops at a text naming what went wrong. sent has twelve values, one per
    /// field in the format, covering negatives, values past 32 bits, plus and minus 2^40 and
    /// fractions exact in binary (1.5, 2.25), so each compares equal after the echo. The reader
    /// rereads from the first field, checks the two single writes, saves the two file fields under
    /// echo_recv, then disconnects; frame runs NetManager.Update and reports phase and ids.
    /// </summary>
    const string NetLua = @"
        local phase, net_id, disconnected = 'connecting', nil, nil
        local sent = { -5, 200, -300, 60000, -70000, 4000000000, -2^40, 2^40, 1.5, 2.25, 'hero 英雄', 7 }
        local net = NetManager.GetInstance()
        function connect(port)
            net:OnInit()
            net:Start()
            return net:ConnectAsyn('127.0.0.1', port, 5000)
        end
        function OnNetAsyncConnected(is_suc, handle, id)
            if not is_suc then phase = 'connect failed' return end
            net_id = id
            phase = 'sent'
            Protocal.WriteBegin(1001)
            Protocal.WriteFMT('cChHiIlLfds16i', table.unpack(sent))
            Protocal.WriteInt(77) Protocal.WriteString('end', 4)  -- single writes: the value in slot 1
            Protocal.WriteFMT('FF', 'echo_a.txt', 'echo_b.txt')
            Protocal.Send(id)
        end
        function OnNetRecv(msg_type, id)
            if msg_type ~= 1001 or id ~= net_id then phase = 'bad message ' .. msg_type .. ' ' .. id return end
            local first = Protocal.ReadFMT('c')
            Protocal.g_read_msg_length = 4 -- back to the first field (a setter: value in slot 2)
            local got = { Protocal.ReadFMT('cChHiIlLfds16i') }
            local tail_i, tail_s = Protocal.ReadFMT('is4')
            Protocal.SetFileSavePath('echo_recv')
            files = { Protocal.ReadFMT('FF') }
            if first ~= sent[1] or #got ~= #sent then phase = 'read ' .. #got .. ' fields' return end
            if tail_i ~= 77 or tail_s ~= 'end' then phase = 'single writes read back as ' .. tostring(tail_i) .. ' ' .. tostring(tail_s) return end
            for k = 1, #sent do
                if got[k] ~= sent[k] then phase = 'field ' .. k .. ' read back as ' .. tostring(got[k]) return end
            end
            phase = 'echoed'
            net:Disconnect(id)
        end
        function OnNetDisconnect(id)
            disconnected = id
            phase = 'disconnected'
        end
        function frame()
            net:Update()
            return phase, net_id, disconnected
        end";

    [Fact]
    public void LuaTalksToTheEchoServerThroughNetManager()
    {
        using (EchoServer server = new EchoServer())
        {
            RunLua(NetLua);
            // Called after the Lua chunk has defined its callbacks and before the connection is
            // opened.
            ProtocalAnalyze.RegisterRecvCallback();
            // The two file fields in the message name these files, so they must exist in
            // persistentDataPath before sending.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "echo_a.txt"), "first");
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "echo_b.txt"), "second");
            try
            {
                // connect returns ConnectAsyn's result; -1 here would mean the attempt was refused
                // at once.
                Assert.NotEqual(-1.0, Convert.ToDouble(LuaScriptMgr.Instance.CallLuaFunction("connect", server.Port)[0]));
                // Connected, sent, echoed, read back, disconnected: all inside frames.
                object[] state = PumpNet("disconnected");
                Assert.Equal("disconnected", state[0]);
                Assert.NotNull(state[1]);
                // The id given to OnNetDisconnect must be the one OnNetAsyncConnected reported.
                Assert.Equal(Convert.ToUInt32(state[1]), Convert.ToUInt32(state[2]));
                // After the disconnect, sending on the same id must return false.
                Assert.False(NetManager.GetInstance().Send(Convert.ToUInt32(state[1]), new byte[4], 4));
                // Two file fields of one message are saved under their own names.
                object[] files = LuaScriptMgr.Instance.DoString("return files[1], files[2]");
                // The names read back from the echo are looked up under echo_recv, and their
                // contents must match the files sent, in the same order.
                Assert.Equal(new[] { "first", "second" }, Array.ConvertAll(files, f => File.ReadAllText(Path.Combine(Application.persistentDataPath, "echo_recv", (string)f))));
            }
            finally
            {
                // Runs in finally so a failing test does not leave a live NetManager for the next
                // one.
                NetManager.GetInstance().OnDestroy();
            }
        }
    }
}

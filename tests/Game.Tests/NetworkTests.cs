using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

// J54 (HttpAccessor: GET/POST, gzip, retries, multipart upload; the mobile-config markers).
// Every server is on 127.0.0.1.
public class NetworkTests : IClassFixture<NetworkTests.HttpService>
{
    // HttpAccessor's workers are started once for the class, as xClientProxy.Init does once.
    public class HttpService : IDisposable
    {
        public HttpService() { HttpAccessor.GetInstance().Start(); }
        public void Dispose() { HttpAccessor.GetInstance().OnDestroy(); }
    }

    // A loopback HTTP server; handle answers each request on the listener's thread.
    sealed class LocalHttp : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        public readonly string Url;
        public readonly List<string> Log = new List<string>();

        public LocalHttp(Action<HttpListenerContext, string> handle)
        {
            Url = "http://127.0.0.1:" + FreePort() + "/";
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            Thread t = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext ctx = m_listener.GetContext();
                        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        lock (Log)
                            Log.Add(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl);
                        handle(ctx, body);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            t.IsBackground = true;
            t.Start();
        }

        public void Dispose() { m_listener.Close(); }
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static void Reply(HttpListenerContext ctx, string text, bool gzip)
    {
        byte[] data = Encoding.UTF8.GetBytes(text);
        if (gzip)
        {
            MemoryStream ms = new MemoryStream();
            using (GZipStream gz = new GZipStream(ms, CompressionLevel.Fastest, true))
                gz.Write(data, 0, data.Length);
            data = ms.ToArray();
            ctx.Response.AddHeader("Content-Encoding", "gzip");
        }
        ctx.Response.ContentLength64 = data.Length;
        ctx.Response.OutputStream.Write(data, 0, data.Length);
    }

    // Runs the main-thread side (one response a frame) until the wanted number of callbacks came.
    static void Pump(List<HttpRequestResult> results, int count)
    {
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
            HttpAccessor.GetInstance().StartRequestGetEx(server.Url + "config?os_type=android", results.Add, 5000, 0);
            Pump(results, 1);
            Assert.Equal(HttpStatusCode.OK, results[0].Status);
            Assert.Null(results[0].Error);
            Assert.Equal("版本 47558", results[0].Content);
            Assert.Equal(Encoding.UTF8.GetBytes("版本 47558"), results[0].Buffer);
            Assert.Equal("gzip,deflate", acceptEncoding);

            WWWForm form = new WWWForm();
            form.AddField("code_type", "lua");
            form.AddField("error_id", "42");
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
            Assert.Equal(2, hits);
            Assert.Equal(HttpStatusCode.OK, results[0].Status);
            Assert.Equal("second try", results[0].Content);

            // With no retry left, the failure itself calls back.
            hits = 0;
            HttpAccessor.GetInstance().StartRequestGetEx(server.Url + "flaky", results.Add, 5000, 0);
            Pump(results, 2);
            Assert.Equal(1, hits);
            Assert.Equal(HttpStatusCode.InternalServerError, results[1].Status);
            Assert.False(string.IsNullOrEmpty(results[1].Error));
        }
    }

    [Fact]
    public void HttpAccessorUploadsAFileAsMultipart()
    {
        string contentType = null, body = null;
        string file = Path.Combine(Path.GetTempPath(), "upload_" + Guid.NewGuid().ToString("N") + ".jpg");
        File.WriteAllText(file, "JPEG-BYTES");
        try
        {
            using (LocalHttp server = new LocalHttp((ctx, b) =>
            {
                contentType = ctx.Request.ContentType;
                body = b;
                Reply(ctx, "uploaded", false);
            }))
            {
                NameValueCollection nvc = new NameValueCollection();
                nvc["uid"] = "1001";
                List<HttpRequestResult> results = new List<HttpRequestResult>();
                HttpAccessor.GetInstance().HttpUploadFile(server.Url + "upload", file, "myFile", "image/jpg", nvc, results.Add);
                Pump(results, 1);
                Assert.Equal("uploaded", results[0].Content);

                Assert.StartsWith("multipart/form-data; boundary=", contentType);
                string boundary = "--" + contentType.Substring(contentType.IndexOf('=') + 1);
                Assert.Contains(boundary + "\r\nContent-Disposition: form-data; name=\"uid\"\r\n\r\n1001\r\n", body);
                Assert.Contains(boundary + "\r\nContent-Disposition: form-data; name=\"myFile\"; filename=\"" + file + "\"\r\nContent-Type: image/jpg\r\n\r\nJPEG-BYTES\r\n" + boundary + "--\r\n", body);
            }
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void HTTPParserCutsTheMobileConfigSections()
    {
        string reply = "header\nvelvito_json_start:{\"status\":0,\"zip_mode\":1,\"diff_file_list\":{\"list\":{}}}velvito_json_end\n" +
                       "velvito_lua_start:MobileTable = { remote_version = 12 }velvito_lua_end\n";
        JsonData json = JsonMapper.ToObject(HTTPParser.ParseVelvitoJson(reply));
        Assert.Equal(0, (int)json["status"]);
        Assert.Equal(1, (int)json["zip_mode"]);
        Assert.Equal("MobileTable = { remote_version = 12 }", HTTPParser.ParseVelvitoLua(reply));
    }
}

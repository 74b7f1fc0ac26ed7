// Part of the Unity engine stand-in: WWW (file:// read from disk, http:// and https:// fetched in the background with HttpClient).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A download. file:// URLs are read when the WWW is made (isDone at once); http(s):// URLs are fetched on a
    /// background task (GET, or POST when data is given) and isDone turns true when the answer is in. A status of 400
    /// or more sets error ("404 Not Found") and keeps the body. Yield it from a coroutine to wait for it.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly string m_Url;
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        volatile bool m_Done;
        string m_Error;
        byte[] m_Bytes = new byte[0];
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        long m_Received;
        long m_Expected = -1;
        volatile bool m_Uploaded;
        AssetBundle m_Bundle;
        bool m_Disposed;

        public WWW(string url) : this(url, null, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? ToDictionary(form.headers) : null, null) { }

        public WWW(string url, byte[] postData) : this(url, postData, null, null) { }

        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers), null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers, object unused)
        {
            m_Url = url ?? "";
            Start(postData, headers);
        }

        static Dictionary<string, string> ToDictionary(Hashtable h)
        {
            if (h == null) return null;
            var d = new Dictionary<string, string>();
            foreach (DictionaryEntry e in h) d[e.Key.ToString()] = e.Value?.ToString() ?? "";
            return d;
        }

        // ---- the transfer ----

        void Start(byte[] postData, Dictionary<string, string> headers)
        {
            Uri uri;
            if (!Uri.TryCreate(m_Url, UriKind.Absolute, out uri))
            {
                Finish(null, "<url> malformed");
                return;
            }
            if (uri.IsFile)
            {
                string path = uri.LocalPath;
                try
                {
                    if (!File.Exists(path)) { Finish(null, "Couldn't open file " + path); return; }
                    byte[] data = File.ReadAllBytes(path);
                    m_Expected = data.Length;
                    m_Received = data.Length;
                    m_Uploaded = true;
                    Finish(data, null);
                }
                catch (Exception ex)
                {
                    Finish(null, "Couldn't open file " + path + ": " + ex.Message);
                }
                return;
            }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                Finish(null, "Unsupported URL scheme: " + uri.Scheme);
                return;
            }
            var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
            string contentType = "application/x-www-form-urlencoded";
            if (headers != null)
            {
                foreach (var kv in headers)
                {
                    if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = kv.Value; continue; }
                    request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                }
            }
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            else m_Uploaded = true;
            CancellationToken token = m_Cancel.Token;
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage resp = await s_Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
                    {
                        m_Uploaded = true;
                        var hdrs = new Dictionary<string, string>();
                        hdrs["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        foreach (var h in resp.Headers) hdrs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        foreach (var h in resp.Content.Headers) hdrs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        m_ResponseHeaders = hdrs;
                        m_Expected = resp.Content.Headers.ContentLength ?? -1;
                        var ms = new MemoryStream();
                        using (Stream s = await resp.Content.ReadAsStreamAsync(token).ConfigureAwait(false))
                        {
                            var buf = new byte[16384];
                            int n;
                            while ((n = await s.ReadAsync(buf, 0, buf.Length, token).ConfigureAwait(false)) > 0)
                            {
                                ms.Write(buf, 0, n);
                                Interlocked.Add(ref m_Received, n);
                            }
                        }
                        int code = (int)resp.StatusCode;
                        Finish(ms.ToArray(), code >= 400 ? code + " " + resp.ReasonPhrase : null);
                    }
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    Finish(null, "Aborted");
                }
                catch (Exception ex)
                {
                    Exception inner = ex is HttpRequestException && ex.InnerException != null ? ex.InnerException : ex;
                    Finish(null, inner is TaskCanceledException ? "Request timeout" : inner.Message);
                }
                finally
                {
                    request.Dispose();
                }
            });
        }

        void Finish(byte[] data, string error)
        {
            if (m_Done) return;
            m_Bytes = data ?? new byte[0];
            m_Error = error;
            m_Done = true;
        }

        // ---- results ----

        public string url => m_Url;
        public bool isDone => m_Done;
        public string error => m_Done ? m_Error : null;

        public float progress
        {
            get
            {
                if (m_Done) return 1f;
                long exp = Interlocked.Read(ref m_Expected), got = Interlocked.Read(ref m_Received);
                return exp > 0 ? Math.Min(0.99f, (float)got / exp) : 0f;
            }
        }

        /// <summary>
        /// In this stub upload progress is only ever 0 or 1: it stays 0 during a POST and jumps to
        /// 1 once the response headers arrive, or at once for a GET or a file. Unity instead
        /// reports the share of the request body sent so far.
        /// </summary>
        public float uploadProgress => m_Uploaded || m_Done ? 1f : 0f;
        public int size => m_Done ? m_Bytes.Length : 0;

        /// <summary>The downloaded bytes (empty until done).</summary>
        public byte[] bytes => m_Done ? m_Bytes : new byte[0];

        /// <summary>The bytes as UTF-8 text (a BOM is skipped); "" until done.</summary>
        public string text => m_Done ? AssetFiles.Text(m_Bytes) : "";

        /// <summary>A new texture from the downloaded PNG/JPEG each time; an 8x8 placeholder when the data is no image.</summary>
        public Texture2D texture => MakeTexture(true);

        Texture2D MakeTexture(bool readable)
        {
            var t = new Texture2D(8, 8, TextureFormat.ARGB32, false) { name = "" };
            if (m_Done && m_Bytes.Length > 0) t.LoadImage(m_Bytes);
            if (!readable) t.isReadable = false;
            return t;
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (tex == null) throw new ArgumentNullException(nameof(tex));
            if (m_Done && m_Bytes.Length > 0 && !tex.LoadImage(m_Bytes)) Debug.LogError("WWW.LoadImageIntoTexture: the data is no image (" + m_Url + ").");
        }

        /// <summary>The bundle in the downloaded bytes (made once, on first use); null until done or when the data is no bundle.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done || !string.IsNullOrEmpty(m_Error)) return null;
                if (m_Bundle == null) m_Bundle = AssetBundle.FromBytes(m_Bytes, m_Url);
                return m_Bundle;
            }
        }

        public AudioClip audioClip => GetAudioClip(true, false, AudioType.UNKNOWN);
        public AudioClip GetAudioClip(bool threeD) => GetAudioClip(threeD, false, AudioType.UNKNOWN);
        public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip(threeD, stream, AudioType.UNKNOWN);

        /// <summary>
        /// The stub ignores threeD, stream and audioType. It builds the clip from all the
        /// downloaded bytes plus a name and extension taken from the URL with any query string cut
        /// off. Unity honours stream and uses an explicit audioType rather than only the URL.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            string path = m_Url;
            int q = path.IndexOf('?');
            if (q >= 0) path = path.Substring(0, q);
            return AudioClip.FromFile(AssetFiles.AssetName(path), AssetFiles.Extension(path), m_Done ? m_Bytes : new byte[0]);
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            if (!m_Done) m_Cancel.Cancel();
        }
    }
}

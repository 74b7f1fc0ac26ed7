/*
 * Tests the resource layer against files made in a temporary folder. The version manifests and the
 * version database decide whether a path needs an update and which copy is read. The threaded
 * download queue fetches from a loopback HTTP server, with md5 checks and a backup root. ZipLoader
 * unpacks an archive into the writable folder, and the object pools rent, reset and shrink
 * objects. Every test except the pool test first builds a ResourceEnv, which points Application's
 * paths and the CommonProxy hooks at the temp folder before the ResService singleton is made.
 * Disposing the env at the end stops the service, clears the hooks and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// ResService (manifests and the SQLite version DB; the threaded download queue), ZipLoader's extraction, the
// pools, FileHelperEx's writable-copy-first reads. Data is made in a temp folder.
public class ResourceTests
{
    // StreamingAssets and the writable folder in a temp folder, and the CommonProxy hooks that
    // xClientProxy.SetDelegate sets for these classes. ResService is made by the test.
    sealed class ResourceEnv : IDisposable
    {
        /// <summary>
        /// The folder name carries a fresh GUID, so each env gets its own tree; Dispose deletes
        /// that whole tree, including both subfolders.
        /// </summary>
        public readonly string Root;
        public readonly string Streaming;
        public readonly string Writable;

        public ResourceEnv()
        {
            Root = Path.Combine(Path.GetTempPath(), "res_" + Guid.NewGuid().ToString("N"));
            Streaming = Path.Combine(Root, "StreamingAssets");
            Writable = Path.Combine(Root, "PersistentData");
            Directory.CreateDirectory(Streaming);
            Directory.CreateDirectory(Writable);
            // Both Application paths are set before Util.Initpath runs, so anything it derives
            // from them sees the temp folders; Dispose repeats the same order with null.
            Application.SetStreamingAssetsPath(Streaming);
            Application.SetPersistentDataPath(Writable);
            Util.Initpath();
            // These hooks send ResService's path lookups and asset reads to Util and
            // Unity3DHelper; Dispose sets each one back to null.
            CommonProxy.readBytesFromAssetsFun = Unity3DHelper.readBytesFromAssets;
            CommonProxy.GetWritablePathFun = Util.GetWritablePath;
            CommonProxy.GetReadablePathFun = Util.GetReadablePath;
            CommonProxy.GetReadOnlyPathFun = Util.GetReadOnlyPath;
            CommonProxy.GetHTTPDownloadPathFun = Util.GetHTTPDownloadPath;
            // A service left over from an earlier test is destroyed and the static status cache is
            // emptied, so the next GetInstance reads this env's manifests and not stale answers.
            Singleton<ResService>.DestroyInstance();
            ResService.ResourceStatusCacheDict.Clear();
        }

        public void WriteStreaming(string rel, byte[] data) { Write(Streaming, rel, data); }
        public void WriteWritable(string rel, byte[] data) { Write(Writable, rel, data); }

        /// <summary>
        /// The parent folders are created first, so a nested relative path such as
        /// "pack/rawpack/local_res.json" can be written into an empty root.
        /// </summary>
        static void Write(string root, string rel, byte[] data)
        {
            string path = Path.Combine(root, rel);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
        }

        public void Dispose()
        {
            // Only when GetInstance(0) returns a service is it destroyed, stopped and removed from
            // the singleton slot; otherwise only the static state is reset.
            ResService rs = Singleton<ResService>.GetInstance(0);
            if (rs != null)
            {
                rs.OnDestroy();
                rs.Stop();
                // Its finalizer would close whatever database is open then.
                GC.SuppressFinalize(rs);
                Singleton<ResService>.DestroyInstance();
            }
            ResService.ResourceStatusCacheDict.Clear();
            CommonProxy.readBytesFromAssetsFun = null;
            CommonProxy.GetWritablePathFun = null;
            CommonProxy.GetReadablePathFun = null;
            CommonProxy.GetReadOnlyPathFun = null;
            CommonProxy.GetHTTPDownloadPathFun = null;
            // resRoot and resRootBak are set only by the download test, but every env clears them,
            // so a later test starts without them.
            CommonProxy.resRoot = null;
            CommonProxy.resRootBak = null;
            Application.SetStreamingAssetsPath(null);
            Application.SetPersistentDataPath(null);
            Util.Initpath();
            // Deletion errors, such as a file still held open, are swallowed; in that case the
            // folder is left behind rather than failing the test.
            try { Directory.Delete(Root, true); } catch (Exception) { }
        }
    }

    static byte[] Bytes(string s) { return Encoding.UTF8.GetBytes(s); }

    /// <summary>
    /// Gives lower-case hex; the tests compare the md5 values that ResService stores after a
    /// download or an unzip against this form.
    /// </summary>
    static string Md5(string s) { return Convert.ToHexStringLower(MD5.HashData(Bytes(s))); }

    // A version manifest (local_res.json / <os>_remote_file.json): path → md5, size, version.
    static byte[] Manifest(params (string path, string md5, int version)[] entries)
    {
        // Example: Manifest(("/ui/a.unity3d","aa",3)) yields
        // {"/ui/a.unity3d":{"md5":"aa","size":100,"version":3}}, and no entries yield "{}".
        var sb = new StringBuilder("{");
        foreach (var e in entries)
        {
            // A length above 1 means an entry already follows the opening brace, so commas go only
            // between entries.
            if (sb.Length > 1) sb.Append(',');
            sb.AppendFormat("\"{0}\":{{\"md5\":\"{1}\",\"size\":100,\"version\":{2}}}", e.path, e.md5, e.version);
        }
        return Bytes(sb.Append('}').ToString());
    }

    [Fact]
    public void ManifestsAndVersionDbDecideUpdatesAndLocation()
    {
        using (var env = new ResourceEnv())
        {
            // The package holds a at version 3 and b at 5. The remote manifest has a at 4, b at 5
            // and new at 1, which gives the four update cases asserted below.
            env.WriteStreaming("pack/rawpack/local_res.json", Manifest(("/ui/a.unity3d", "aa", 3), ("/ui/b.unity3d", "bb", 5)));
            env.WriteStreaming("version/remote/android_remote_file.json", Manifest(("/ui/a.unity3d", "aa", 4), ("/ui/b.unity3d", "bb", 5), ("/ui/new.unity3d", "nn", 1)));
            // The package's global version, "100", is what GetGlobalVersion returns until a value
            // is stored.
            env.WriteStreaming("version/version.txt", Bytes("100"));
            ResService rs = Singleton<ResService>.GetInstance();

            // Remote newer than the package's JSON, equal, only remote, only local.
            Assert.True(rs.CheckIsNeedUpdate("ui/a.unity3d"));
            // The check just above passed "ui/a.unity3d" without a leading slash and is expected
            // to match the manifest's "/ui/a.unity3d" entry.
            Assert.False(rs.CheckIsNeedUpdate("/ui/b.unity3d"));
            Assert.True(rs.CheckIsNeedUpdate("/ui/new.unity3d"));
            Assert.False(rs.CheckIsNeedUpdate("/ui/gone.unity3d"));
            // a exists only as the package copy, so it is read from StreamingAssets; new has no
            // local copy anywhere.
            Assert.Equal(LocalResourceStatus.READ_STREAMINGASSETS, rs.GetLocalResourceStatus("/ui/a.unity3d"));
            Assert.Equal(LocalResourceStatus.RESOURCE_NOT_FOUND, rs.GetLocalResourceStatus("/ui/new.unity3d"));

            // A downloaded file's row in the DB outranks the package's JSON.
            rs.UpdateRes("/ui/a.unity3d", 4, "aa");
            rs.UpdateRes("/ui/new.unity3d", 1, "nn");
            // The statuses computed above are held in ResourceStatusCacheDict; clearing it makes
            // the next asserts recompute them from the new DB rows.
            rs.ClearResourceStatusCache();
            Assert.False(rs.CheckIsNeedUpdate("/ui/a.unity3d"));
            Assert.False(rs.CheckIsNeedUpdate("/ui/new.unity3d"));
            Assert.Equal(LocalResourceStatus.READ_PERSISTENTDATA, rs.GetLocalResourceStatus("/ui/a.unity3d"));
            Assert.Equal(LocalResourceStatus.READ_PERSISTENTDATA, rs.GetLocalResourceStatus("/ui/new.unity3d"));
            // A DB row older than a newer package's JSON: the package's copy is read.
            rs.UpdateRes("/ui/b.unity3d", 4, "bb");
            rs.ClearResourceStatusCache();
            // b's DB row says 4 but the package JSON says 5, so the higher package version wins
            // and StreamingAssets is read.
            Assert.Equal(LocalResourceStatus.READ_STREAMINGASSETS, rs.GetLocalResourceStatus("/ui/b.unity3d"));

            // The remote manifest's writable copy (downloaded by an update) is read before the package's.
            env.WriteWritable("version/remote/android_remote_file.json", Manifest(("/ui/a.unity3d", "a2", 6)));
            // The reload picks up the writable manifest, which has a at version 6 with md5 "a2".
            // The DB row for a is 4, so a needs an update again.
            rs.ReloadRemoteVersionJson();
            Assert.True(rs.CheckIsNeedUpdate("/ui/a.unity3d"));
            Assert.Equal("a2", rs.GetRemoteResMd5("/ui/a.unity3d"));

            // client_info: the package's version until one is stored; the first-entry flag.
            Assert.Equal(100, rs.GetGlobalVersion());
            rs.SetGlobalVersion(120);
            Assert.Equal(120, rs.GetGlobalVersion());
            // On a fresh DB this is true until SetFirstEnterGameFlag(false) stores the flag.
            Assert.True(rs.CheckFirstEnterGame());
            rs.SetFirstEnterGameFlag(false);
            Assert.False(rs.CheckFirstEnterGame());

            // The DB is in the writable folder and outlives the service.
            rs.Stop();
            // Stop then Reset reopens the service on the same writable folder, and the stored
            // global version and b's row are read back from disk.
            rs.Reset();
            Assert.Equal(120, rs.GetGlobalVersion());
            Assert.Equal(4, rs.GetLocalResVersion("/ui/b.unity3d"));
        }
    }

    [Fact]
    public void ReadFileWithVersionReadsTheWritableCopyBeforeStreamingAssets()
    {
        using (var env = new ResourceEnv())
        {
            // c is at 2 in the package and 3 remotely. With no DB row yet, the packaged bytes are
            // still what is read.
            env.WriteStreaming("pack/rawpack/local_res.json", Manifest(("/misc/c.txt", "cc", 2)));
            env.WriteStreaming("version/remote/android_remote_file.json", Manifest(("/misc/c.txt", "cc", 3)));
            env.WriteStreaming("misc/c.txt", Bytes("packaged"));
            ResService rs = Singleton<ResService>.GetInstance();

            Assert.Equal("packaged", Encoding.UTF8.GetString(rs.ReadFileWithVersion("/misc/c.txt")));
            // While no newer copy is recorded, the path returned is the read-only StreamingAssets
            // one.
            Assert.Equal(Util.GetReadOnlyPath("/misc/c.txt"), rs.GetFilePathWithVersion("/misc/c.txt"));
            // A path listed in no manifest and present on no disk reads as null.
            Assert.Null(rs.ReadFileWithVersion("/misc/none.txt"));

            // Once the update's copy is recorded, it is the one read.
            env.WriteWritable("misc/c.txt", Bytes("updated"));
            // The md5 recorded here is that of the exact bytes written to the writable copy just
            // above.
            rs.UpdateRes("/misc/c.txt", 3, Md5("updated"));
            Assert.Equal("updated", Encoding.UTF8.GetString(rs.ReadFileWithVersion("/misc/c.txt")));
            Assert.Equal(Path.Combine(env.Writable, "misc/c.txt"), rs.GetFilePathWithVersion("/misc/c.txt"));

            // FileHelperEx: the writable copy when there is one, else StreamingAssets.
            Assert.Equal("updated", FileHelperEx.Instance.ReadAllText("misc/c.txt"));
            Assert.Equal("packaged", FileHelperEx.Instance.ReadAllTextInStreamingAsset("/misc/c.txt"));
            env.WriteStreaming("misc/d.txt", Bytes("only packaged"));
            Assert.Equal("only packaged", FileHelperEx.Instance.ReadAllText("/misc/d.txt"));
        }
    }

    // A loopback HTTP server; each request's path and query are logged, handle answers it.
    sealed class LocalHttp : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        public readonly string Url;
        /// <summary>
        /// Written by the listener thread and read by the test thread, so every access takes a lock
        /// on the list.
        /// </summary>
        public readonly List<string> Log = new List<string>();

        public LocalHttp(Action<HttpListenerContext> handle)
        {
            // Binding to port 0 lets the OS pick a free port. The listener is stopped at once so
            // HttpListener can register that port in its prefix.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            // Requests are served one at a time. handle only sets the status and body, because
            // this loop closes the response afterwards. Once Dispose closes the listener,
            // GetContext throws and the catch ends the thread.
            Thread t = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext ctx = m_listener.GetContext();
                        lock (Log)
                            Log.Add(ctx.Request.RawUrl);
                        handle(ctx);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            // As a background thread, a loop still blocked in GetContext cannot keep the test
            // process alive.
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Counts whole-string matches, query included; a URL never requested gives 0.
        /// </summary>
        public int Count(string rawUrl)
        {
            lock (Log)
                return Log.FindAll(u => u == rawUrl).Count;
        }

        public void Dispose() { m_listener.Close(); }
    }

    [Fact]
    public void DownloadQueueChecksMd5RetriesOnTheBackupRootAndReportsFailure()
    {
        // a: right on the main root; b: corrupt there, right on the backup root; c: corrupt on both;
        // d: on neither.
        var files = new Dictionary<string, string>
        {
            { "/main/ui/a.unity3d", "alpha" },
            { "/main/ui/b.unity3d", "corrupt" },
            { "/bak/ui/b.unity3d", "bravo" },
            { "/main/ui/c.unity3d", "corrupt" },
            { "/bak/ui/c.unity3d", "corrupt" },
        };
        using (var env = new ResourceEnv())
        using (var http = new LocalHttp(ctx =>
        {
            string body;
            // AbsolutePath drops the query, so "?v=2" does not affect the lookup.
            if (files.TryGetValue(ctx.Request.Url.AbsolutePath, out body))
            {
                byte[] data = Bytes(body);
                ctx.Response.OutputStream.Write(data, 0, data.Length);
            }
            else
            {
                // d, on either root, and any path missing from the table get a 404 with an empty
                // body.
                ctx.Response.StatusCode = 404;
            }
        }))
        {
            // With an empty local manifest "{}", all four files exist only remotely and each must
            // be downloaded.
            env.WriteStreaming("pack/rawpack/local_res.json", Manifest());
            env.WriteStreaming("version/remote/android_remote_file.json", Manifest(
                ("/ui/a.unity3d", Md5("alpha"), 2), ("/ui/b.unity3d", Md5("bravo"), 2),
                ("/ui/c.unity3d", Md5("charlie"), 2), ("/ui/d.unity3d", Md5("delta"), 2)));
            // The main root has no trailing slash and the backup root has one. The logged URLs
            // below still come out as "/main/ui/..." and "/bak/ui/...".
            CommonProxy.resRoot = http.Url + "main";
            CommonProxy.resRootBak = http.Url + "bak/";
            ResService rs = Singleton<ResService>.GetInstance();
            // With md5 checking on, a "corrupt" body does not match the remote manifest's md5; c
            // ends as MD5_NOT_MATCH and is not saved.
            rs.BCheckMd5 = true;
            // The thread count is set before Start.
            rs.m_download_thread_num = 2;
            rs.Start();

            // Add throws on a duplicate key, so a second callback for the same path would fail the
            // test.
            var results = new Dictionary<string, DownResInfo>();
            foreach (string name in new[] { "a", "b", "c", "d" })
                rs.CreateNewLoadQuest("ui/" + name + ".unity3d", AssetPRI.DownloadPRI_Common, info => results.Add(info.Path, info));
            // The 30-second deadline bounds the loop if a callback never comes; the count assert
            // then fails.
            DateTime end = DateTime.UtcNow.AddSeconds(30);
            while (results.Count < 4 && DateTime.UtcNow < end)
            {
                // Update is pumped from the test thread with a 0.02-second delta, and the short
                // sleep keeps the loop from spinning.
                rs.Update(0.02f);
                Thread.Sleep(5);
            }

            Assert.Equal(4, results.Count);
            Assert.Equal(DownloadResult.SUCCESS, results["/ui/a.unity3d"].Result);
            Assert.Equal(DownloadResult.SUCCESS, results["/ui/b.unity3d"].Result);
            Assert.Equal(DownloadResult.MD5_NOT_MATCH, results["/ui/c.unity3d"].Result);
            Assert.Equal(DownloadResult.FAILED, results["/ui/d.unity3d"].Result);
            // d has three retries in all: the first try on main failed, then all three on the
            // backup root failed.
            Assert.Equal(3, results["/ui/d.unity3d"].RetryTime);

            // Good files are saved and recorded; bad ones are neither.
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(env.Writable, "ui/a.unity3d")));
            Assert.Equal("bravo", File.ReadAllText(Path.Combine(env.Writable, "ui/b.unity3d")));
            Assert.False(File.Exists(Path.Combine(env.Writable, "ui/c.unity3d")));
            Assert.False(File.Exists(Path.Combine(env.Writable, "ui/d.unity3d")));
            // Successful downloads write a DB row, so they no longer need an update; c's md5
            // failure leaves it needing one.
            Assert.False(rs.CheckIsNeedUpdate("/ui/a.unity3d"));
            Assert.False(rs.CheckIsNeedUpdate("/ui/b.unity3d"));
            Assert.True(rs.CheckIsNeedUpdate("/ui/c.unity3d"));
            Assert.Equal(Md5("bravo"), rs.GetUpdateFileInfo<string>("/ui/b.unity3d", "md5"));
            Assert.Equal(LocalResourceStatus.READ_PERSISTENTDATA, rs.GetLocalResourceStatus("/ui/a.unity3d"));

            // One try on the main root, the retries on the backup root; four tries in all.
            Assert.Equal(1, http.Count("/main/ui/a.unity3d?v=2"));
            Assert.Equal(0, http.Count("/bak/ui/a.unity3d?v=2"));
            Assert.Equal(1, http.Count("/main/ui/b.unity3d?v=2"));
            Assert.Equal(1, http.Count("/bak/ui/b.unity3d?v=2"));
            Assert.Equal(1, http.Count("/main/ui/c.unity3d?v=2"));
            Assert.Equal(3, http.Count("/bak/ui/c.unity3d?v=2"));
            Assert.Equal(1, http.Count("/main/ui/d.unity3d?v=2"));
            Assert.Equal(3, http.Count("/bak/ui/d.unity3d?v=2"));
        }
    }

    [Fact]
    public void ZipLoaderExtractsEntriesWhoseMd5MatchesAndRefusesTheOthers()
    {
        using (var env = new ResourceEnv())
        {
            // old is at version 3 both locally and remotely. z1 and z2 exist only remotely, and
            // z2's manifest md5 is of a different string than the bytes zipped for it.
            env.WriteStreaming("pack/rawpack/local_res.json", Manifest(("/ui/old.unity3d", Md5("old"), 3)));
            env.WriteStreaming("version/remote/android_remote_file.json", Manifest(
                ("/ui/z1.unity3d", Md5("zulu one"), 3), ("/ui/z2.unity3d", Md5("what the manifest says"), 3),
                ("/ui/old.unity3d", Md5("old"), 3)));
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                archive.CreateEntry("ui/");
                foreach (var e in new[] { ("ui/z1.unity3d", "zulu one"), ("ui/z2.unity3d", "zulu two"), ("ui/old.unity3d", "not extracted") })
                {
                    using (Stream s = archive.CreateEntry(e.Item1).Open())
                        s.Write(Bytes(e.Item2), 0, Bytes(e.Item2).Length);
                }
            }
            // The archive sits under the writable folder, and UnzipFile is given that relative
            // path.
            env.WriteWritable("pack/level1.zip", zip.ToArray());
            ResService rs = Singleton<ResService>.GetInstance();
            rs.BCheckMd5 = true;

            // null means the callback has not fired yet; the loop polls ZipLoader.Update on the
            // test thread, with a 20-second limit.
            ZipLoader.UnzipResult? result = null;
            ZipLoader.Instance.UnzipFile(new[] { "pack/level1.zip" }, r => result = r);
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            while (result == null && DateTime.UtcNow < end)
            {
                ZipLoader.Instance.Update();
                Thread.Sleep(5);
            }

            // One bad entry makes the whole result ResMd5Error, yet z1 stays extracted and
            // recorded; the good entries are not rolled back.
            Assert.Equal(ZipLoader.UnzipResult.ResMd5Error, result);
            Assert.Equal("zulu one", File.ReadAllText(Path.Combine(env.Writable, "ui/z1.unity3d")));
            Assert.False(rs.CheckIsNeedUpdate("/ui/z1.unity3d"));
            Assert.Equal(Md5("zulu one"), rs.GetUpdateFileInfo<string>("/ui/z1.unity3d", "md5"));
            Assert.False(File.Exists(Path.Combine(env.Writable, "ui/z2.unity3d")));
            Assert.True(rs.CheckIsNeedUpdate("/ui/z2.unity3d"));
            // An entry already up to date is skipped.
            Assert.False(File.Exists(Path.Combine(env.Writable, "ui/old.unity3d")));
        }
    }

    public class PooledThing : IPooledObjSupporter, IDisposable
    {
        /// <summary>
        /// Counting Reset calls and recording Dispose shows which objects the pool reset and which
        /// it destroyed.
        /// </summary>
        public int Resets;
        public bool Disposed;
        public void Reset() { Resets++; }
        public void Dispose() { Disposed = true; }
    }

    public class PooledBehaviour : MonoBehaviour, IPooledObjSupporter
    {
        public int Resets;
        public void Reset() { Resets++; }
    }

    [Fact]
    public void ObjectPoolsHandOutAndTakeBackObjects()
    {
        // ObjectPool: two made up front; a returned object is reset and handed out again; more than
        // shrinkPoint idle objects are destroyed down to the minimum.
        var pool = new ObjectPool();
        int shrinks = 0;
        pool.PoolShrinked += () => shrinks++;
        // Per the comment above, two objects are made up front and more than three idle objects
        // trigger a shrink.
        Assert.True(pool.Initialize(typeof(PooledThing), null, 2, 3));
        Assert.Equal(2, pool.idleObjCount);
        var things = new List<PooledThing>();
        for (int i = 0; i < 4; i++)
            things.Add((PooledThing)pool.RentObject());
        // Four rents give four distinct objects: the two made up front plus two new ones.
        Assert.Equal(4, pool.curObjCount);
        Assert.Equal(4, new HashSet<PooledThing>(things).Count);
        pool.GiveBackObject(things[0].GetHashCode());
        // A second give-back of the same hash code is ignored: Resets stays 1 and the idle count
        // stays 1.
        pool.GiveBackObject(things[0].GetHashCode());
        Assert.Equal(1, things[0].Resets);
        Assert.Equal(1, pool.idleObjCount);
        Assert.Same(things[0], pool.RentObject());
        // All four come back, and the idle count climbs to 4. That passes 3, so the pool shrinks
        // once down to 2 and disposes the other two.
        foreach (PooledThing t in things)
            pool.GiveBackObject(t.GetHashCode());
        Assert.Equal(1, shrinks);
        Assert.Equal(2, pool.curObjCount);
        Assert.Equal(2, things.FindAll(t => t.Disposed).Count);

        // MonoBehaviourPool: each component on its own GameObject under the parent, inactive while idle.
        PlayerLoop.Reset();
        try
        {
            var parent = new GameObject("PoolRoot");
            var mbPool = new MonoBehaviourPool();
            // Two rents below give two distinct components; re-renting the returned one later
            // keeps curObjCount at 2.
            Assert.True(mbPool.Initialize(typeof(PooledBehaviour), 1, 2, parent, "pooled"));
            var first = (PooledBehaviour)mbPool.RentObject();
            var second = (PooledBehaviour)mbPool.RentObject();
            Assert.NotSame(first, second);
            Assert.True(first.gameObject.activeSelf);
            Assert.Same(parent.transform, first.transform.parent);
            Assert.Equal("pooled", first.gameObject.name);
            mbPool.GiveBackObject(first.GetHashCode());
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal(1, first.Resets);
            // The returned component comes back on the next rent and its GameObject is active
            // again.
            Assert.Same(first, mbPool.RentObject());
            Assert.True(first.gameObject.activeSelf);
            Assert.Equal(2, mbPool.curObjCount);

            // ObjectCachePool: cached objects by key, oldest first; past the maximum each key loses a
            // third; keys not hit for mWornTime are emptied and dropped by Update.
            // Time.realtimeSinceStartup past mWornTime (below), so a key never hit counts as cold.
            while (Time.realtimeSinceStartup < 1f)
                Thread.Sleep(10);
            var released = new List<GameObject>();
            // Released objects are collected in the list. With a maximum of 3, the fourth "fx" add
            // goes past it and the oldest entry, g1, is released.
            var cache = new ObjectCachePool(go => released.Add(go), 3);
            GameObject g1 = new GameObject("g1"), g2 = new GameObject("g2"), g3 = new GameObject("g3"), g4 = new GameObject("g4");
            Assert.True(cache.AddCache("fx", g1));
            // Adding the same object again under the same key returns false and does not store it
            // twice.
            Assert.False(cache.AddCache("fx", g1));
            Assert.True(cache.AddCache("fx", g2));
            Assert.True(cache.AddCache("fx", g3));
            Assert.True(cache.AddCache("fx", g4));
            Assert.Equal(new[] { g1 }, released);
            // Hits come out oldest first, g2 then g3, leaving only g4 under "fx".
            Assert.Same(g2, cache.TryHitCache("fx"));
            Assert.Same(g3, cache.TryHitCache("fx"));

            // The two fields changed below are saved here and written back in finally, so the
            // changed values do not outlive this test.
            HardWareQuality.QualityInfo quality = HardWareQuality.GetQualityInfo();
            float frequency = quality.mUpdateFrequency, worn = quality.mWornTime;
            try
            {
                // A frequency of 0 lets the next Update sweep at once. With mWornTime at 0.5 s and
                // the clock already past 1 s, the never-hit "cold" key is stale, while "fx" was
                // hit just before.
                quality.mUpdateFrequency = 0f;
                quality.mWornTime = 0.5f;
                GameObject cold = new GameObject("cold");
                cache.AddCache("cold", cold);
                cache.Update();
                Assert.Contains(cold, released);
                Assert.False(cache.IsContainCacheInfo("cold"));
                Assert.True(cache.IsContainCacheInfo("fx"));
                Assert.Same(g4, cache.TryHitCache("fx"));
                // Once g4 is taken the key "fx" is empty, and a hit returns null.
                Assert.Null(cache.TryHitCache("fx"));
            }
            finally
            {
                quality.mUpdateFrequency = frequency;
                quality.mWornTime = worn;
            }
        }
        finally
        {
            // The reset runs again in finally, whether or not an assert failed, mirroring the
            // reset before the block.
            PlayerLoop.Reset();
        }
    }
}

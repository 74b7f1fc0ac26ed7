using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Paths, checksums and download URLs of resources. A resource path is relative to a root
/// ("ui/a.unity3d" or "/ui/a.unity3d"). Roots: writable = persistent data (downloaded and unpacked
/// resources, the version DB), read-only = StreamingAssets (what the package ships), readable = the
/// writable copy when there is one, else the read-only one. The GetDown* ones are the same places
/// as URLs for WWW. xClientProxy hands these to CommonProxy's hooks.
/// </summary>
public static class Util
{
    static string s_writablePath;
    static string s_readOnlyPath;

    /// <summary>
    /// Keeps the two roots. Unity answers Application's paths on the main thread only, and the
    /// download and unzip threads build paths too. Called first thing in xClientProxy.Awake; a path
    /// asked for before that takes the roots then.
    /// </summary>
    public static void Initpath()
    {
        s_writablePath = Application.persistentDataPath;
        s_readOnlyPath = Application.streamingAssetsPath;
        QLog.Log("[keypath] Util.Initpath writable[{0}] readonly[{1}]", s_writablePath, s_readOnlyPath);
    }

    /// <summary>
    /// iOS keeps the writable folder out of iCloud backups with this flag; Android has no such flag.
    /// </summary>
    public static void SetNoBackupFlag()
    {
    }

    /// <summary>
    /// Applies the engine settings read with the config: the frame rate of the quality level.
    /// </summary>
    public static void SetParams()
    {
        Application.targetFrameRate = HardWareQuality.GetTargetFrameRate();
    }

    /// <summary>
    /// Forgets the URLs cached for StreamingAssets files (ResService.UrlCacheDict): after an update a
    /// file may have a newer copy in the writable folder.
    /// </summary>
    public static void ClearUrlCache()
    {
        ResService.UrlCacheDict.Clear();
    }

    /// <summary>
    /// The texture assetName from the channel's own bundle (StreamingAssets, or the outside copy first
    /// when resources are read from outside, as ClientInfo reads platform/platform.lua). The bundle is
    /// unloaded, the texture kept. Null when the bundle or the texture is missing.
    /// </summary>
    public static Texture GetPlatformBundleTexture(string bundlePath, string assetName)
    {
        byte[] bytes = CommonProxy.BResReadOutSide ? FileHelperEx.Instance.ReadAllBytes(bundlePath) : FileHelperEx.Instance.ReadAllBytesInStreamingAsset(bundlePath);
        if (bytes == null || bytes.Length == 0)
        {
            QLog.LogWarning("GetPlatformBundleTexture: no bundle {0}", bundlePath);
            return null;
        }
        AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(bytes);
        if (bundle == null)
        {
            return null;
        }
        Texture texture = bundle.Load(assetName, typeof(Texture)) as Texture;
        bundle.Unload(false);
        return texture;
    }

    /// <summary>
    /// CommonProxy.NormalizePath: the form of the manifest keys and the version DB's paths.
    /// </summary>
    public static string NormalizePath(string path)
    {
        return CommonProxy.NormalizePath(path);
    }

    public static string GetWritablePath(string url)
    {
        if (s_writablePath == null)
        {
            Initpath();
        }
        return s_writablePath + NormalizePath(url);
    }

    public static string GetReadOnlyPath(string url)
    {
        if (s_readOnlyPath == null)
        {
            Initpath();
        }
        return s_readOnlyPath + NormalizePath(url);
    }

    public static string GetReadablePath(string url)
    {
        string path = GetWritablePath(url);
        return File.Exists(path) ? path : GetReadOnlyPath(url);
    }

    public static string GetDownStreamPath(string url)
    {
        return "file://" + GetReadablePath(url);
    }

    public static string GetDownWritablePath(string url)
    {
        return "file://" + GetWritablePath(url);
    }

    public static string GetDownReadOnlyPath(string url)
    {
        return "file://" + GetReadOnlyPath(url);
    }

    /// <summary>
    /// Resource path of a bundle: "/assetbundle/&lt;os&gt;/" + resName, as UIResourceManager builds its
    /// own. Example: "effect/fire.prefab.unity3d" gives "/assetbundle/android/effect/fire.prefab.unity3d".
    /// </summary>
    public static string GetAssetPath(string resName)
    {
        return NormalizePath("/assetbundle/" + CommonProxy.GetOsType() + NormalizePath(resName));
    }

    /// <summary>
    /// URL of a resource on the update server: res_root from the server config (res_root_bak when
    /// useBakUrl, which the retries ask for; res_root again when there is no backup), the normalized
    /// path and the resource's version, as a query so that a cache never answers an older copy, or as
    /// the first path segment when the config turns on open_urlrewrite. Examples, res_root
    /// "http://h/res", version 7: "http://h/res/ui/a.unity3d?v=7", rewritten "http://h/res/7/ui/a.unity3d".
    /// </summary>
    public static string GetHTTPDownloadPath(string url, int version, bool useBakUrl = false)
    {
        string root = useBakUrl && !string.IsNullOrEmpty(CommonProxy.resRootBak) ? CommonProxy.resRootBak : CommonProxy.resRoot;
        root = root.TrimEnd('/');
        if (CommonProxy.bOpenUrlRewrite)
        {
            return root + "/" + version + NormalizePath(url);
        }
        return root + NormalizePath(url) + "?v=" + version;
    }

    public static string MD5Buffer(byte[] buffer)
    {
        return CommonProxy.MD5Buffer(ref buffer);
    }

    public static string MD5Stream(Stream stream)
    {
        return CommonProxy.MD5Stream(ref stream);
    }

    /// <summary>
    /// Turns NGUI's event debugging (UICamera.debug: the object under the touch on screen) on or off
    /// on every UI camera.
    /// </summary>
    public static void SetUICameraDebug(bool flag)
    {
        for (int i = 0; i < UICamera.list.size; i++)
        {
            UICamera.list[i].debug = flag;
        }
    }
}

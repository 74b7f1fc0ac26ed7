/*
 * Manages downloadable level packs for Lua: it fetches and caches the remote pack list, stores the
 * local pack list, downloads pack archives with an MD5 check, and unzips them. Remote and local
 * pack info are kept as JSON text in two files under pack/. The remote list is fetched over HTTP
 * only when no cached copy exists. Download and unzip calls return request ids from HttpAccessor
 * and ZipLoader, which Lua can pass back to GetByteDownloaded and GetUnzipBytes. Results reach Lua
 * through callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LuaInterface;

using LitJson;

public class LevelPack
{
    public class Md5
    {
        private string md5;
    }

    public int level;
    public int size;
    public string type;
    public Dictionary<string, Md5> list;
}

public class LevelZipManager : Singleton<LevelZipManager>
{
    public static LevelZipManager GetInstance()
    {
        return Singleton<LevelZipManager>.GetInstance();
    }

    public void SaveAvailableJson(JsonData json)
    {
        // An empty JSON object or array is not written, so any existing cache file is kept.
        if (json.Count != 0)
        {
            FileHelperEx.Instance.WriteAllText("pack/remote_pack_info.json", json.ToJson());
        }
    }

    public void SetLocalLevel(int level)
    {
        ClientInfo.ResLevel  = level;
    }

    private void SaveAvailableJson(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            FileHelperEx.Instance.WriteAllText("pack/remote_pack_info.json", json);
        }
    }

    public void SaveLocalPackInfo(string info)
    {
        FileHelperEx.Instance.WriteAllText("pack/local_pack_info.json", info);
    }

    public string GetLocalPackInfo()
    {
        if(File.Exists(Util.GetWritablePath("pack/local_pack_info.json")))
            return FileHelperEx.Instance.ReadAllText("pack/local_pack_info.json");
        return string.Empty;
    }

    public void GetAvailableZip(LuaFunction callback)
    {
        // While the cache file exists the server is not asked again, and the cached text is always
        // reported as a success.
        if (File.Exists(Util.GetWritablePath("pack/remote_pack_info.json")))
        {
            callback.Call(FileHelperEx.Instance.ReadAllText("pack/remote_pack_info.json"), true);
            return;
        }
        System.Uri uri = new System.Uri(ClientInfo.ConfigUrl);
        // The config server's host and port (Authority): Host alone would drop a port the config URL names.
        string url = uri.Scheme + @"://" + uri.Authority + @"/control/level_pack.php?os_type=" + ClientInfo.GetOsType();
        HttpAccessor.Instance.StartRequestGetEx(url, (result) =>
        {
            this.SaveAvailableJson(result.Content);
            // Lua gets the raw content, plus true when the request reported no error. The cache
            // write just before this is skipped when the content is null or empty.
            callback.Call(result.Content, string.IsNullOrEmpty(result.Error));
        });
    }

    public int DownloadLevelZip(string url, string md5, LuaFunction callback)
    {
        return HttpAccessor.Instance.StartRequestGetEx(Util.GetHTTPDownloadPath(url, ClientInfo.remoteResVersion)
            , (result) =>
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    // Both hashes are lower-cased before comparing, so hex digits in either case
                    // match.
                    if (Util.MD5Buffer(result.Buffer).ToLower() == md5.ToLower())
                    {
                        FileHelperEx.Instance.WriteAllBytes(url, result.Buffer);
                        // Inside this branch the error is known to be empty, so the final argument
                        // is true. Every failure path instead reports a size of 0 and false.
                        callback.Call(result.Id, url, result.Buffer.Length, string.IsNullOrEmpty(result.Error));
                    }
                    else
                    {
                        QLog.Log("LevelZipManager Download MD5 not match: {0}", url);
                        callback.Call(result.Id, url, 0, false);
                    }
                }
                else
                {
                    QLog.Log("LevelZipManager Download Error: {0}", result.Error);
                    callback.Call(result.Id, url, 0, false);

                }
            });
    }

    public int ExtractZip(string[] list, LuaFunction callback)
    {
        return ZipLoader.Instance.UnzipFile(list.ToArray(), (result) =>
        {
            // Lua receives a single bool, which is true only for ZipLoader.UnzipResult.Success.
            callback.Call(ZipLoader.UnzipResult.Success == result);
        });
    }

    public int GetUnzipBytes(int id)
    {
        return ZipLoader.Instance.GetUnzipBytes(id);
    }

    public long GetByteDownloaded(int requestId)
    {
        return HttpAccessor.Instance.GetByteDownloaded(requestId);
    }

    public void StopZipFile(bool flag)
    {
        ZipLoader.Instance.StopZipFile(flag);
    }
}

public class LocalResInfo
{
    public uint md5;
    public int version;
    public int size;
}

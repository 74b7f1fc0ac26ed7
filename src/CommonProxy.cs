/*
 * Gives static access to engine, memory, path, download and Lua services through public delegate
 * slots that callers assign from outside the class. Each wrapper method checks its slot and
 * forwards the call when it is set. When the slot is null, the wrapper does nothing or returns a
 * fixed fallback such as null, 0, false or 1. Until the slots are filled, calls quietly take these
 * fallbacks and raise no error. The class also holds shared static settings, two slash-normalizing
 * path helpers and three MD5 hex helpers that share one string builder.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

public class CommonProxy
{
    /// <summary>
    /// Delegate type names spell the signature as parameter type then return type, so TypeIntNull
    /// takes an int and returns nothing, and TypeStringBytes takes a string and returns a byte
    /// array.
    /// </summary>
    public delegate void TypeNullNull();
    /// <summary>
    /// Invoked by DoGCCollect; while null, that call does nothing.
    /// </summary>
    public static TypeNullNull GCCollectFun;
    public delegate void TypeIntNull(int weight);
    public static TypeIntNull UnloadUnusedAssetsFun;
    public static TypeIntNull SetGCWeightThresholdFun;
    public delegate void TypeDoubleNull(double time);
    public static TypeDoubleNull SetGCDelayTimeFun;
    public static TypeNullNull DoUnloadUnusedAssetsFun;
    public delegate void TypeStartCoroutineFunc(IEnumerator func);
    public static TypeStartCoroutineFunc StartCoroutineFuncFun;
    public static TypeNullNull ResetFun;
    public delegate UnityEngine.Texture2D TypeLoadTexture(string resName);
    public static TypeLoadTexture LoadTextureFun;
    public delegate UnityEngine.GameObject TypeLoadGameObjectFromBundle(string resName);
    public static TypeLoadGameObjectFromBundle LoadGameObjectFromBundleFun;
    public delegate string TypeStringString(string path);
    public static TypeStringString GetFilePathWithVersionFun;
    public static TypeStringString GetAssetPathFun;
    public static TypeStringString GetWritablePathFun;
    public delegate bool TypeNullBool();
    public static TypeNullBool IsIos512MFun;
    public static TypeStringString GetReadOnlyPathFun;
    public delegate string TypeGetHTTPDownloadPath(string url, int version, bool useBakUrl);
    public static TypeGetHTTPDownloadPath GetHTTPDownloadPathFun;
    public static TypeStringString GetReadablePathFun;
    public static TypeStringString GetDownStreamPathFun;
    public static TypeStringString GetDownWritablePathFun;
    public static TypeStringString GetDownReadOnlyPathFun;
    public delegate byte[] TypeStringBytes(string url);
    public static TypeStringBytes ReadFileWithVersionFun;
    public static TypeStringBytes readBytesFromAssetsFun;
    public delegate void TypeBoolNull(bool flag);
    public static TypeBoolNull SetIsFullPackageFun;
    public static TypeBoolNull SetbSceneResDownloadFun;
    public static TypeBoolNull SetbPlayResDownloadFun;
    public delegate int TypeNullInt();
    public static TypeNullInt getNumberOfCPUCoresFun;
    public static TypeNullInt getCPUMaxFreqKHzFun;
    /// <summary>
    /// The kOther default applies only when a caller invokes the delegate directly;
    /// AddBatchDownload always passes its own fileType through.
    /// </summary>
    public delegate void TypeAddBatchDownload(string[] downloadList, int size, DownloadAllComplete allCallback, FileType fileType = FileType.kOther);
    public static TypeAddBatchDownload AddBatchDownloadFun;
    public delegate float TypeNullFloat();
    public static TypeNullFloat GetMemoryVailFun;
    public static TypeNullInt GetUsedMemoryFun;
    public delegate string TypeNullString();
    public static TypeNullString getDeviceModelFun;
    public static TypeNullNull ClearLuaPakFun;
    public static TypeNullInt GetLuaPakCountFun;
    public delegate void TypeLuaFunctionNull(LuaInterface.LuaFunction callBack);
    public static TypeLuaFunctionNull SetHttpCallBackFun;
    public static TypeNullFloat getNativeHeapAllocateSizeFun;
    public static TypeNullFloat GetTotalDownSizeFun;
    public static TypeNullFloat GetShowDownSizeFun;
    public static TypeNullFloat GetShowDownSpeedFun;
    /// <summary>
    /// These static settings are stored as given, and nothing in this class reads or checks them.
    /// </summary>
    public static string resRoot;
    public static string resRootBak;
    public static int remoteResVersion;
    public static string sdkVersion;
    public static string forceUpdateUrl;
    public static string error_url;

    public static bool debugUILog = false;

    public static bool bSceneResDownload;
    public static bool bPlayResDownload;
    public static bool bOpenUrlRewrite;
    public static bool IsFullPackage;
    /// <summary>
    /// GetPlatForm returns this value when it is non-empty, so setting it overrides the "android"
    /// fallback.
    /// </summary>
    public static string m_platform_ = string.Empty;
    public static string m_data_path = string.Empty;
    public static int ResDownloadTimeoutSecond = 120;
    public static bool BResReadOutSide = false;

    /// <summary>
    /// Yields 0 while GetShowDownSizeFun is unassigned, which callers cannot tell apart from a real
    /// size of zero; TotalDownSize and ShowDownSpeed behave the same way.
    /// </summary>
    public static float ShowDownSize
    {
        get
        {
            if (GetShowDownSizeFun != null)
            {
                return GetShowDownSizeFun();
            }

            return 0;
        }
    }

    public static float TotalDownSize
    {
        get
        {
            if (GetTotalDownSizeFun != null)
            {
                return GetTotalDownSizeFun();
            }
            return 0;
        }
    }

    public static float ShowDownSpeed
    {
        get
        {
            if (GetShowDownSpeedFun != null)
            {
                return GetShowDownSpeedFun();
            }
            return 0;
        }
    }


    // ***** commen interface -- start *****
    // get os type: android or apple  check for ab
    public static string GetOsType()
    {
        // Same result as GetPlatForm.
        return GetPlatForm();
    }

    /// <summary>
    /// Returns m_platform_ when it is neither null nor empty, and otherwise "android"; for example,
    /// "ios" gives "ios" and "" gives "android".
    /// </summary>
    public static string GetPlatForm()
    {
        if (!string.IsNullOrEmpty(m_platform_))
            return m_platform_;

        return "android";
    }

    /// <summary>
    /// call common proxy load texture
    /// </summary>
    public static UnityEngine.Texture2D LoadTexture(string resName)
    {
        if (LoadTextureFun != null)
        {
            return LoadTextureFun(resName);
        }
        return null;
    }

    public static UnityEngine.GameObject LoadGameObjectFromBundle(string resName)
    {
        if (LoadGameObjectFromBundleFun != null)
        {
            return LoadGameObjectFromBundleFun(resName);
        }
        return null;
    }

    public static void DoGCCollect()
    {
        if (GCCollectFun != null)
        {
            GCCollectFun();
        }
    }

    /// <summary>
    /// A caller that passes no weight sends 1; the value reaches UnloadUnusedAssetsFun unchanged.
    /// </summary>
    public static void UnloadUnusedAssets(int weight = 1)
    {
        if (UnloadUnusedAssetsFun != null)
        {
            UnloadUnusedAssetsFun(weight);
        }
    }


    // 新增UnloadUnusedAssets逻辑控制函数

    public static void StartCoroutineFunc(IEnumerator func)
    {
        if (StartCoroutineFuncFun != null)
        {
            StartCoroutineFuncFun(func);
        }
    }

    // GC决策引擎接口
    public static void SetGCWeightThreshold(int threshold)
    {
        if (SetGCWeightThresholdFun != null)
        {
            SetGCWeightThresholdFun(threshold);
        }
    }

    public static void SetGCDelayTime(double time)
    {
        if (SetGCDelayTimeFun != null)
        {
            SetGCDelayTimeFun(time);
        }
    }

    // 执行实际的资源卸载
    public static void DoUnloadUnusedAssets()
    {
        if (DoUnloadUnusedAssetsFun != null)
        {
            DoUnloadUnusedAssetsFun();
        }
    }

    // 重置GC决策状态
    public static void Reset()
    {
        if (ResetFun != null)
        {
            ResetFun();
        }
    }

    /// <summary>
    /// 获取带版本的文件路径
    /// </summary>
    public static string GetFilePathWithVersion(string path)
    {
        // A null or empty path returns null before the delegate is consulted, so
        // GetFilePathWithVersionFun never receives an empty path.
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        if (GetFilePathWithVersionFun != null)
        {
            return GetFilePathWithVersionFun(path);
        }
        return null;
    }

    public static string GetAssetPath(string resName)
    {
        if (GetAssetPathFun != null)
        {
            return GetAssetPathFun(resName);
        }

        return null;
    }

    // Documents/music  web/music
    public static string GetWritablePath(string url)
    {
        if (GetWritablePathFun != null)
        {
            return GetWritablePathFun(url);
        }
        return null;
    }

    public static bool IsIos512M()
    {
        if (IsIos512MFun != null)
        {
            return IsIos512MFun();
        }
        return false;
    }

    public static string GetReadOnlyPath(string url)
    {
        if (GetReadOnlyPathFun != null)
        {
            return GetReadOnlyPathFun(url);
        }
        return null;
    }

    /// <summary>
    /// Divides the pixel diagonal by dpi to get inches, and uses 100 when dpi reports 0. For
    /// example, 1920x1080 at dpi 400 gives sqrt(4852800), about 2202.9, and 2202.9 / 400 is about
    /// 5.51.
    /// </summary>
    public static float GetDeviceScreenSize()
    {
        return (float)(Math.Sqrt(UnityEngine.Screen.width * UnityEngine.Screen.width + UnityEngine.Screen.height * UnityEngine.Screen.height) / (UnityEngine.Screen.dpi != 0 ? UnityEngine.Screen.dpi : 100f));
    }

    public static string GetHTTPDownloadPath(string url, int version, bool useBakUrl = false)
    {
        if (GetHTTPDownloadPathFun != null)
        {
            return GetHTTPDownloadPathFun(url, version, useBakUrl);
        }
        return null;
    }

    /// <summary>
    /// The params array is built at the call site even when flag is false; only the QLog.Log call
    /// is skipped.
    /// </summary>
    public static void Iflog(bool flag, string content, params object[] args)
    {
        if (flag)
        {
            QLog.Log(content, args);
        }
    }

    // make sure the path starts with / and collapse double slashes
    public static string NormalizePath(string path)
    {
        // A null path throws NullReferenceException here.
        if (!path.StartsWith("/"))
        {
            path = "/" + path;
        }
        // Replace makes a single pass, so "a//b" becomes "/a/b", but "///" becomes "//".
        return path.Replace("//", "/");
    }

    // Documents/music  web/music
    public static string GetReadablePath(string url)
    {
        if (GetReadablePathFun != null)
        {
            return GetReadablePathFun(url);
        }
        return null;
    }

    // Documents/music  web/music
    public static string GetDownStreamPath(string url)
    {
        if (GetDownStreamPathFun != null)
        {
            return GetDownStreamPathFun(url);
        }
        return null;
    }

    public static string GetDownWritablePath(string url)
    {
        if (GetDownWritablePathFun != null)
        {
            return GetDownWritablePathFun(url);
        }
        return null;
    }

    public static string GetDownReadOnlyPath(string url)
    {
        if (GetDownReadOnlyPathFun != null)
        {
            return GetDownReadOnlyPathFun(url);
        }
        return null;
    }

    /// <summary>
    /// One builder is shared by md5file, MD5Buffer and MD5Stream; each clears and fills it under a
    /// lock, since the download threads hash concurrently.
    /// </summary>
    private static StringBuilder sbmd5file = new StringBuilder();

    /// <summary>
    /// Opens the file read-only, hashes its whole content, closes it and returns the 16-byte digest
    /// as 32 lowercase hex characters. Any failure, such as a missing file, is rethrown as a new
    /// Exception whose message carries the original message. The ref parameter is never reassigned.
    /// </summary>
    public static string md5file(ref string file)
    {
        string ret;
        try
        {
            FileStream fs = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            MD5 md5 = new MD5CryptoServiceProvider();
            // Hashing runs outside the lock, so concurrent callers serialize only the short hex
            // formatting step.
            byte[] retVal = md5.ComputeHash(fs);
            fs.Close();

            lock (sbmd5file)
            {
            // Clearing the builder drops the previous caller's digest; without it, results would
            // accumulate.
            sbmd5file.Length = 0;
            for (int i = 0; i < retVal.Length; i++)
            {
                // "x2" writes two lowercase hex digits per byte with a leading zero, so byte 10
                // becomes "0a" and every result stays 32 characters long.
                sbmd5file.Append(retVal[i].ToString("x2"));
            }
            ret = sbmd5file.ToString();
            }
        }
        catch (Exception ex)
        {
            throw new Exception("md5file() fail, error:" + ex.Message);
        }

        return ret;
    }

    /// <summary>
    /// Hashes the whole array; a null buffer makes ComputeHash throw, and that error surfaces as
    /// the wrapped "MD5Buffer() fail" exception.
    /// </summary>
    public static string MD5Buffer(ref byte[] buffer)
    {
        string ret;
        try
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(buffer);

            lock (sbmd5file)
            {
            sbmd5file.Length = 0;
            for (int i = 0; i < retVal.Length; i++)
            {
                sbmd5file.Append(retVal[i].ToString("x2"));
            }
            ret = sbmd5file.ToString();
            }
        }
        catch (Exception ex)
        {
            throw new Exception("MD5Buffer() fail, error:" + ex.Message);
        }

        return ret;
    }

    /// <summary>
    /// ComputeHash reads from the stream's current position to its end. The stream is left open and
    /// positioned at its end, so a caller that reads it again must rewind it first.
    /// </summary>
    public static string MD5Stream(ref System.IO.Stream stream)
    {
        string ret;
        try
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(stream);

            lock (sbmd5file)
            {
            sbmd5file.Length = 0;
            for (int i = 0; i < retVal.Length; i++)
            {
                sbmd5file.Append(retVal[i].ToString("x2"));
            }
            ret = sbmd5file.ToString();
            }
        }
        catch (Exception ex)
        {
            throw new Exception("MD5Stream() fail, error:" + ex.Message);
        }

        return ret;
    }

    /// <summary>
    /// Returns null when ReadFileWithVersionFun is unassigned, the same result a failed read
    /// through the delegate might give.
    /// </summary>
    public static byte[] ReadFileWithVersion(string path)
    {
        if (ReadFileWithVersionFun != null)
        {
            return ReadFileWithVersionFun(path);
        }
        return null;
    }

    // readPath assumed on File System
    public static byte[] readBytesFromAssets(string path)
    {
        if (readBytesFromAssetsFun != null)
        {
            return readBytesFromAssetsFun(path);
        }
        return null;
    }

    /// <summary>
    /// Only forwards the flag; the static IsFullPackage field is not written here. The same holds
    /// for the two setters below and their bSceneResDownload and bPlayResDownload fields.
    /// </summary>
    public static void SetIsFullPackage(bool flag)
    {
        if (SetIsFullPackageFun != null)
        {
            SetIsFullPackageFun(flag);
        }
    }

    public static void SetbSceneResDownload(bool flag)
    {
        if (SetbSceneResDownloadFun != null)
        {
            SetbSceneResDownloadFun(flag);
        }
    }

    public static void SetbPlayResDownload(bool flag)
    {
        if (SetbPlayResDownloadFun != null)
        {
            SetbPlayResDownloadFun(flag);
        }
    }
    /// <summary>
    /// Returns 1 rather than 0 when unassigned, so a division by the core count stays defined;
    /// getCPUMaxFreqKHz uses the same fallback.
    /// </summary>
    public static int getNumberOfCPUCores()
    {
        if (getNumberOfCPUCoresFun != null)
        {
            return getNumberOfCPUCoresFun();
        }
        return 1;
    }

    public static int getCPUMaxFreqKHz()
    {
        if (getCPUMaxFreqKHzFun != null)
        {
            return getCPUMaxFreqKHzFun();
        }
        return 1;
    }

    /// <summary>
    /// When AddBatchDownloadFun is unassigned, nothing is queued and allCallback is never invoked,
    /// so a caller waiting on it gets no completion.
    /// </summary>
    public static void AddBatchDownload(string[] downloadList, int size, DownloadAllComplete allCallback, FileType fileType = FileType.kOther)
    {
        if (AddBatchDownloadFun != null)
        {
            AddBatchDownloadFun(downloadList, size, allCallback, fileType);
        }
    }

    /// <summary>
    /// Returns 0f when GetMemoryVailFun is unassigned.
    /// </summary>
    public static float get_memory_vail()
    {
        if (GetMemoryVailFun != null)
        {
            return GetMemoryVailFun();
        }
        return 0f;
    }

    public static int GetUsedMemory()
    {
        if (GetUsedMemoryFun != null)
        {
            return GetUsedMemoryFun();
        }
        return 0;
    }

    /// <summary>
    /// Returns null when unassigned, so callers must handle a missing model string.
    /// </summary>
    public static string getDeviceModel()
    {
        if (getDeviceModelFun != null)
        {
            return getDeviceModelFun();
        }
        return null;
    }
    public static void ClearLuaPak()
    {
        if (ClearLuaPakFun != null)
        {
            ClearLuaPakFun();
        }
    }

    /// <summary>
    /// Reports 0 paks when unassigned, which callers cannot tell apart from an empty pak set.
    /// </summary>
    public static int GetLuaPakCount()
    {
        if (GetLuaPakCountFun != null)
        {
            return GetLuaPakCountFun();
        }
        return 0;
    }

    /// <summary>
    /// The Lua callback is only handed on; this class keeps no reference to it.
    /// </summary>
    public static void SetHttpCallBack(LuaInterface.LuaFunction callBack)
    {
        if (SetHttpCallBackFun != null)
        {
            SetHttpCallBackFun(callBack);
        }
    }

    /// <summary>
    /// Removes at most one leading slash and then collapses "//" in one pass, so "/a//b" gives
    /// "a/b" and "//a" gives "/a". A null path throws.
    /// </summary>
    public static string StripFirstSplash(string path)
    {
        if (path.StartsWith("/"))
            path = path.Substring(1);
        return path.Replace("//", "/");
    }

    /// <summary>
    /// Returns 0 when getNativeHeapAllocateSizeFun is unassigned.
    /// </summary>
    public static float getNativeHeapAllocateSize()
    {
        if (getNativeHeapAllocateSizeFun != null)
        {
            return getNativeHeapAllocateSizeFun();
        }
        return 0;
    }
}

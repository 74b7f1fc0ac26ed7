/*
 * A singleton facade that answers device, network, screen, memory, clipboard and file queries,
 * mostly by forwarding each call to the static Unity3DHelper methods and otherwise to Unity APIs
 * such as SystemInfo, Handheld and Application, or to ClientInfo. Most members are stateless
 * pass-throughs with no required call order. Two static fields hold shared state: m_platform_
 * overrides the platform string that GetPlatForm reports, and touchFunCnt caches the first answer
 * of IsIos512M for the rest of the process.
 */
using UnityEngine;
using System.IO;

public class XDevice : Singleton<XDevice> 
{
    /// <summary>
    /// Platform override; when non-empty, GetPlatForm returns it instead of the default "android",
    /// and it is the only way IsIos512M can see "ios".
    /// </summary>
    [DoNotToLua]
    public static string m_platform_ = string.Empty;

    /// <summary>
    /// Cache for IsIos512M: 0 means not yet evaluated, 1 means cached true and 3 means cached
    /// false; any other value causes a fresh evaluation.
    /// </summary>
    private static int touchFunCnt = 0;
    /// <summary>
    /// 获取平台。
    /// </summary>
    /// <returns></returns>
    public static Platform getTargetPlatform()
    {
        // Android only
        return Platform.ANDROID;
    }
    //获取实例
    public static XDevice GetInstance()
    {

        return Singleton<XDevice>.GetInstance();
    }

    /// <summary>
    /// 返回设备识别码
    /// </summary>
    /// <returns></returns>
    public string getDeviceId()
    {
        
        return Unity3DHelper.getDeviceId();
    }

    /// <summary>
    /// 返回渠道ID
    /// </summary>
    /// <returns></returns>
    [DoNotToLua]
    public string getChannelId() {
        return PlatformSDK.GetInstance().CallPlatformFunc(3,string.Empty);
    }

    /// <summary>
    /// 返回内存使用量
    /// </summary>
    /// <returns>The used memory.</returns>
    public int GetUsedMemory()
    {
        // The float size is truncated toward zero by the cast, so 1234.9 becomes 1234; this reads
        // the same value as getNativeHeapAllocateSize below.
        return (int)Unity3DHelper.getNativeHeapAllocateSize();
    }

    public float getNativeHeapAllocateSize()
    {
        return Unity3DHelper.getNativeHeapAllocateSize();
    }

    public float getNativeHeapSize()
    {
        return Unity3DHelper.getNativeHeapSize();
    }

    public float getNativeHeapFreeSize()
    {
        return Unity3DHelper.getNativeHeapFreeSize();
    }

    /// <summary>
    /// Wifi状态
    /// </summary>
    /// <returns></returns>
    public bool isWifiConnected()
    {
        return Unity3DHelper.isWifiConnected();
    }

    /// <summary>
    /// 是否启动2G
    /// </summary>
    /// <returns></returns>
    public bool is2GConnected()
    {
        return Unity3DHelper.is2GConnected();
    }

    /// <summary>
    /// 3G
    /// </summary>
    /// <returns></returns>
    public bool is3GConnected()
    {
        return Unity3DHelper.is3GConnected();
    }

    /// <summary>
    /// 4G
    /// </summary>
    /// <returns></returns>
    public bool is4GConnected()
    {
        return Unity3DHelper.is4GConnected();
    }

    public void jumpToLink(string url)
    {
        Unity3DHelper.jumpToLink(url);
    }

    /*设备识别*/

    public string getMacAddress()
    {
        return Unity3DHelper.getMacAddress();
    }

    /// <summary>
    /// get sdk version
    /// </summary>
    /// <returns></returns>
    public string getSdkVersion()
    {
        return Unity3DHelper.getSdkVersion();
    }

    /// <summary>
    /// get device system info
    /// </summary>
    /// <returns></returns>
    public string getDeviceSystemInfo()
    {
        return Unity3DHelper.getDeviceSystemInfo();
    }

    /// <summary>
    /// get device model
    /// </summary>
    /// <returns></returns>
    public string getDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    /// <summary>
    /// get device app screen size
    /// </summary>
    /// <returns></returns>
    public Vector2 getScreenSize()
    {
        return Unity3DHelper.getScreenSize();
    }

    public Vector2 getScreenPhysicsSize()
    {
        return Unity3DHelper.getScreenPhysicsSize();
    }

    //屏幕尺寸
    public double getScreenInches()
    {
        return Unity3DHelper.getScreenInches();
    }

    //屏幕dpi
    public int getDPI()
    {
        return Unity3DHelper.getDPI();
    }

    /// <summary>
    /// Android 获取内存缓存位置
    /// </summary>
    /// <returns></returns>
    public string getCachePath()
    {
        // Appends a '/' so callers can concatenate a file name directly onto the returned cache
        // directory.
        return Application.temporaryCachePath + '/';
    }

    /// <summary>
    /// Android 获取可写路径
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public string getWriteablePath(string url)
    {
        //Unity API(Android\IOS)可写
        return Util.GetWritablePath(url);
    }

    // 仅限android 检查文件是否存在
    public bool IsFileExist(string fileName) {
        // The path is checked as given, not passed through Util.GetWritablePath. File.Exists
        // returns false rather than throwing for null, empty, invalid or inaccessible paths.
        return System.IO.File.Exists(fileName);
    }

    //返回运行平台
    public string GetPlatForm()
    {
        // A non-empty override wins; otherwise the answer falls back to "android".
        if (!string.IsNullOrEmpty(m_platform_))
        {
            return m_platform_;
        }
		return "android";
    }

    public string GetPackageName()
    {
        return Unity3DHelper.getPackageName();
    }

    public int GetLocalResVersion()
    {
        return ClientInfo.localResVersion;
    }
    public int GetResLevel()
    {
        return ClientInfo.ResLevel;
    }
    public string GetManufacturer()
    {
        return Unity3DHelper.getManufacturer();
    }

    //复制文字到剪贴板
    public void CopyToClipBoard(string text)
    {
        Unity3DHelper.copyToClipBoard(text);
    }

    //获取剪贴板文字
    public string GetTextFormClipBoard()
    {
        return Unity3DHelper.getTextFormClipBoard();
    }

    /// <summary>
    /// 电池电量
    /// </summary>
    /// <returns>-1 error</returns>
    public int GetBatteryLevel()
    {
        return Unity3DHelper.getBatteryLevel();
    }

    public void PostUploadLog(string platUserName)
    {
        PlatformMsgHandler.GetInstance().StartPostUpload(platUserName);
    }

    /// <summary>
    /// 打开网页
    /// </summary>
    /// <param name="url"></param>
    public void OpenBowser(string url)
    {
        QLog.Log("OpenBowser begin");
        Unity3DHelper.OpenBowser(url);
    }

    public void UpdateLibrary(string fileName)
    {
        QLog.Log("UpdatePhoto begin");
        Unity3DHelper.UpdateLibrary(fileName);
    }
    public void Vibrate()
    {
        Handheld.Vibrate();
    }

    public void PlayMovie(string path, Color bgColor, UnityEngine.FullScreenMovieControlMode controlMode
        , UnityEngine.FullScreenMovieScalingMode scalingMode)
    {
        Handheld.PlayFullScreenMovie(path, bgColor, controlMode, scalingMode);
    }

    public bool IsIos512M()
    {
        // The first call evaluates and stores the outcome in the static touchFunCnt, and nothing
        // here resets it. For example, if platform is "ios" and systemMemorySize is 512, the field
        // becomes 1 and every later call returns true without reading memory again.
        if(touchFunCnt == 1)
        {
            return true;
        }
        else if(touchFunCnt == 3)
        {
            return false;
        }
        else
        {
            // The limit is inclusive, so a device reporting exactly 512 counts as a 512M device.
            if(GetPlatForm().Equals("ios") && HardWareQuality.systemMemorySize <= 512)
            {
                QLog.Log(string.Format("Device is iOS 512M ,platform = {0}, systemMemorySize = {1}", GetPlatForm(), HardWareQuality.systemMemorySize));
                touchFunCnt = 1;
                return true;
            }
            else
            {
                touchFunCnt = 3;
                return false;
            }
        }
    }

    public bool CreateDictionary(string file)
    {
        // Only the parent directory of the writable path is created, never the file itself; for
        // "a/b/c.txt" this ensures the folder that would hold c.txt exists.
        string outFilename = Util.GetWritablePath(file);
        bool bRet;
        try
        {
            System.IO.FileInfo outFileInfo = new System.IO.FileInfo(outFilename);
            System.IO.DirectoryInfo outDirInfo = outFileInfo.Directory;

            // DirectoryInfo.Create also creates any missing intermediate folders, so a nested path
            // is handled in one call.
            if (!outDirInfo.Exists)
            {
                outDirInfo.Create();
            }

            bRet = true;
        }
        catch (System.Exception ex)
        {
            // Any exception, such as an invalid path or missing permission, is logged and turned
            // into a false return instead of propagating to the caller.
            QLog.Log("CreateDirectory error   file[{0}]    error[{1}]", outFilename, ex.Message);
            bRet = false;
        }
        return bRet;
    }
}

/*
 * Keeps device hardware facts and three quality presets as static state. Init copies SystemInfo
 * and CommonProxy readings into the static fields, and the print and string methods report them.
 * SetPlayerQualityLevel clamps the level, switches Unity's quality level, applies the matching
 * preset's camera distances and passes its GC threshold to CommonProxy. All three presets start
 * with identical defaults, so the Set…QualityInfo methods must run before SetPlayerQualityLevel
 * for their values to take effect.
 */
using System;
using UnityEngine;
using UnityEngineInternal;

public class HardWareQuality
{
    private HardWareQuality()
    {
        
    }

    public enum QualityLevelType
    {
        Low,
        Medium,
        High,
    }

    /// <summary>
    /// Holds per-level settings, and each new instance carries these defaults, such as a 120 far
    /// clip and a 30 target frame rate.
    /// </summary>
    public class QualityInfo
    {
        public float mCameraClipFar = 120;
        public float mTerrainLayerCullDistance = 45;
        public float mObjectLayerClipDistance = 35;
        public float mMonsterLayerCullDistance = 35;
        public float mNPCLayerCullDistance = 35;
        public float mStaticEffectLayerCullDistance = 30;

        public int mTargetFrameRate = 30;
        public short mParticleBalanceCount = 60;

        public float mFxUpdateFrequency = 60;
        public float mFxTemplateLiveTime = 120;

        public float mUpdateFrequency = 20;
        public float mWornTime = 180;

        public Vector2 mSceneEffectAoiRadis = new Vector2(70, 80);
        public int mSceneEffectCount = 20;
        public int mPlayerCount = 20;
        public int mPlayerWingCount = 20;
        public float mMemoryVailRatio = 0.2f;
        public float mMemoryBaselineRatio = -1;
        public int mGCWeightThreshold = 100;
    }

    public static QualityInfo mHighQuality = new QualityInfo();
    public static QualityInfo mMediumQuality = new QualityInfo();
    public static QualityInfo mLowQuality = new QualityInfo();


    /// <summary>
    /// The default 0 is Low, so GetQualityInfo returns the low preset until a level is set.
    /// </summary>
    static QualityLevelType mPlayerQualityLevel = 0;
    static QualityLevelType mFirstQualityLevel = QualityLevelType.Low;

    static QualityLevelType mCpuQuality = 0;
    static QualityLevelType mMemoryQuality = 0;

    public static string deviceModel = string.Empty;
    public static string processorType = string.Empty;
    public static int processorCount = 0;
    public static int cpuCores = 0;
    public static double processorFreq = 0;

    public static int systemMemorySize = 0;

    public static string graphicsDeviceVersion = string.Empty;
    public static string graphicsDeviceName = string.Empty;

    public static int graphicsMemorySize = 0;
    public static int graphicsPixelFillrate = 0;

    #region 初始化
    public static void Init()
    {
        processorType = SystemInfo.processorType;
        deviceModel = SystemInfo.deviceModel;
        processorCount = SystemInfo.processorCount;
        cpuCores = (int)CommonProxy.getNumberOfCPUCores();
        // Divides the kHz reading by 1024, so 2,048,000 kHz gives 2000, which the reports print
        // with two decimals.
        processorFreq = CommonProxy.getCPUMaxFreqKHz() / 1024.0f;
        graphicsDeviceName = SystemInfo.graphicsDeviceName;
        graphicsDeviceVersion = SystemInfo.graphicsDeviceVersion;
        graphicsPixelFillrate = SystemInfo.graphicsPixelFillrate;
        systemMemorySize = SystemInfo.systemMemorySize;
        graphicsMemorySize = SystemInfo.graphicsMemorySize;
    }

    /// <summary>
    /// Reports the values captured by Init; before Init runs, the strings are empty and the numbers
    /// are zero.
    /// </summary>
    public static void PrintDeviceInfo()
    {        
        QLog.Log("This Device's cpuName = {0}, devcieModel = {1}", processorType,deviceModel);
        QLog.Log("processorCount = {0}, cpuCores = {1}, processorFreq = {2}(MHz)", processorCount, cpuCores, processorFreq.ToString("f2"));
        QLog.Log("graphicsDeviceName = {0}, graphicsDeviceVersion = {1}, graphicsPixelFillrate = {2}", graphicsDeviceName, graphicsDeviceVersion, graphicsPixelFillrate);
        QLog.Log("systemMemorySize = {0}, graphicsMemorySize = {1}", systemMemorySize, graphicsMemorySize);
    }

    public static string GetDeviceHareWareInfo()
    {
        // The shared buffer is emptied first so that text from an earlier use is not included.
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("This Device's cpuName = {0}, devcieModel = {1}\n", processorType, deviceModel);
        CommonConst.StringBuffer.AppendFormat("processorCount = {0}, cpuCores = {1}, processorFreq = {2}(MHz)\n", processorCount, cpuCores, processorFreq.ToString("f2"));
        CommonConst.StringBuffer.AppendFormat("graphicsDeviceName = {0}, graphicsDeviceVersion = {1}, graphicsPixelFillrate = {2}\n", graphicsDeviceName, graphicsDeviceVersion, graphicsPixelFillrate);
        CommonConst.StringBuffer.AppendFormat("systemMemorySize = {0}, graphicsMemorySize = {1}", systemMemorySize, graphicsMemorySize);
        return CommonConst.StringBuffer.ToString();
    }
    #endregion

    #region 品质
    public static void SetFirstQualityLevel(int level)
    {
        // Out-of-range input is clamped, so 5 becomes High (2) and -1 becomes Low (0). This value
        // is only stored and logged and changes no setting.
        if (level > (int)QualityLevelType.High)
        {
            level = (int)QualityLevelType.High;
        }
        if (level < (int)QualityLevelType.Low)
        {
            level = (int)QualityLevelType.Low;
        }
        mFirstQualityLevel = (QualityLevelType)level;
        QLog.Log("---------FirstQualityLevel: {0} -level ---------------", mFirstQualityLevel.ToString());
    }

    public static void SetPlayerQualityLevel(int level)
    {
        // An exception from any step is logged as a warning and skips the remaining steps, so a
        // failure in camera setup also leaves the GC threshold unchanged.
        try
        {
            if (level > (int)QualityLevelType.High)
            {
                level = (int)QualityLevelType.High;
            }
            if (level < (int)QualityLevelType.Low)
            {
                level = (int)QualityLevelType.Low;
            }

            mPlayerQualityLevel = (QualityLevelType)level;
            QLog.Log("---------PlayerQualityLevel: {0} -level ---------------", mPlayerQualityLevel.ToString());

            SetQualitySetting();
            SetCameraQuality();
            SetQualityRelateProperty();
        }
        catch (Exception ex)
        {
            QLog.LogWarning(ex.Message.ToString());
        }
    }
    #endregion

    /// <summary>
    /// Uses the enum value 0 to 2 directly as the index into the project's quality levels.
    /// </summary>
    static void SetQualitySetting()
    {      
        QualitySettings.SetQualityLevel((int)mPlayerQualityLevel); //强制切换品质等级，便于设置生效
    }

    public static void SetCameraQuality()
    {
        QualityInfo quality = GetQualityInfo();
        Camera mainCamera = Camera.main;
        // Without a main camera nothing is changed, and only the camera that is main at call time
        // gets the distances.
        if (mainCamera != null)
        {
            mainCamera.farClipPlane = quality.mCameraClipFar;
            int terrainLayer = CommonConst.TerrainLayer;
            int effectLayer = CommonConst.EffectLayer;
            int monsterLayer = CommonConst.MonsterLayer;
            int npcLayer = CommonConst.NpcLayer;
            int rawObjLayer = CommonConst.ItemLayer;
            float[] distances = mainCamera.layerCullDistances;

            // A negative layer number skips that layer and leaves its cull distance as it was.
            if (terrainLayer >= 0)
            {
                distances[terrainLayer] = quality.mTerrainLayerCullDistance;
            }
            if (effectLayer >= 0)
            {
                distances[effectLayer] = quality.mStaticEffectLayerCullDistance;
            }
            if (monsterLayer >= 0)
            {
                distances[monsterLayer] = quality.mMonsterLayerCullDistance;
            }
            if (npcLayer >= 0)
            {
                distances[npcLayer] = quality.mNPCLayerCullDistance;
            }
            if (rawObjLayer >= 0)
            {
                distances[rawObjLayer] = quality.mObjectLayerClipDistance;
            }
            // Assigning the array back is what applies the edited distances to the camera.
            mainCamera.layerCullDistances = distances;
        }
    }

    static void SetQualityRelateProperty()
    {
        // The threshold comes from the preset for the current player level.
        CommonProxy.SetGCWeightThreshold(GetGCWeightThreshold());
    }

    #region 设置获取品质信息
    /// <summary>
    /// Each setter replaces the stored object, so a later SetPlayerQualityLevel or SetCameraQuality
    /// is needed to apply the new values.
    /// </summary>
    public static void SetHighQualityInfo(QualityInfo high)
    {
        mHighQuality = high;
    }

    public static void SetMediumQualityInfo(QualityInfo medium)
    {
        mMediumQuality = medium;
    }

    public static void SetLowQualityInfo(QualityInfo low)
    {
        mLowQuality = low;
    }

    public static QualityInfo GetQualityInfo()
    {
        // Any value outside the three named levels falls back to the low preset.
        switch(mPlayerQualityLevel)
        {
            case QualityLevelType.High:
                return mHighQuality;

            case QualityLevelType.Medium:
                return mMediumQuality;

            case QualityLevelType.Low:
                return mLowQuality;

            default:
                return mLowQuality;
        }
    }

    public static QualityLevelType GetPlayerQualityLevel()
    {
        return mPlayerQualityLevel;
    }
    public static QualityLevelType GetFirstQualityLevel()
    {
        return mFirstQualityLevel;
    }
    /// <summary>
    /// These getters read the preset for the current player level, so their results change after
    /// SetPlayerQualityLevel.
    /// </summary>
    public static short GetParticleBalanceCount()
    {
        QualityInfo quality = GetQualityInfo();
        return quality.mParticleBalanceCount;
    }
    public static int GetTargetFrameRate()
    {
        QualityInfo quality = GetQualityInfo();
        return quality.mTargetFrameRate;
    }
    public static int GetGCWeightThreshold()
    {
        QualityInfo quality = GetQualityInfo();
        return quality.mGCWeightThreshold;
    }

    /// <summary>
    /// This count is fixed per level rather than taken from QualityInfo: 2 for High and Medium, 1
    /// for Low.
    /// </summary>
    public static int GetParseSceneMatCntPerFrame()
    {
        if (mPlayerQualityLevel == QualityLevelType.High)
        {
            return 2;
        }
        else if (mPlayerQualityLevel == QualityLevelType.Medium)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    #endregion
}

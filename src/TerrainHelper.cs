using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LuaInterface;
using LitJson;

/// <summary>
/// The scene changer, driven from Lua (TerrainHelperWrap). One instance, on the object
/// "TerrainHelper" kept across scenes, made by the first GetInstance.
///
/// A scene "s" is made of these bundles (paths for CommonProxy.GetAssetPath):
/// - scene/s.unity3d: the Unity scene (loaded with Application.LoadLevelAsync);
/// - map/data/sData.unity3d: the scene data, TextAssets "s" (the map file: zone grid for path
///   finding), "s_fbx_mat_info" (protobuf Dictionary: component type → {"fbx": meshes, "mat":
///   materials}), "s_model_info" (protobuf List of SceneModelInfoProto: the static model tree),
///   "s_prefab_info" (JSON array of ScenePrefabInfo: props and gears) and "s_effect_info"
///   (protobuf List of PrefabTransformInfoProto: scene effects); each one may be missing;
/// - map/lightmap/s.unity3d: the lightmap (Texture2D "LightmapFar-0"), needed when the scene has
///   models;
/// - components/&lt;type&gt;_mats.unity3d and components/&lt;type&gt;_mesh.unity3d for each component
///   type of s_fbx_mat_info.
///
/// ChangeScene(s, clearPool, onUnload, onDataLoad, onSceneLoad, onSceneModelLoad) runs, one frame
/// or more apart:
/// 1. the previous scene's props, effects, models and roots are removed; with clearPool the
///    character and effect pools are emptied and unused assets unloaded; onUnload();
///    with checkType Download (and scene downloads on) the scene, data and lightmap bundles that
///    are missing or outdated are downloaded first;
/// 2. the scene data is read into SceneModelLoadManager, ScenePrefabLoadManager and
///    SceneEffectLoadManager, the map into MapInstance; onDataLoad(); with checkType Download the
///    component, effect and gear bundles are downloaded next;
/// 2.1 the Unity scene is loaded (SceneLoadManager); the roots SceneRoot and SceneEffectRoot are
///    made; onSceneLoad(); if its bundle fails to load, this is logged and the change ends here;
/// 3. the props and effects are registered with the area of interest, the static models are built
///    (SceneModelLoadManager); IsLoadingScene turns false; onSceneModelLoad().
/// NotifyProgressStage(stage) and NotifyTipsStage(stage) are called at each step (stage names:
/// ChangeSceneBegin, UnloadScene, LoadSceneData, LoadUnityScene, LoadSceneModel, ChangeSceneEnd),
/// current_load_tips holds the last tips stage. changingScenetimeDelayFlag stays true from the
/// start of a change until Lua calls loadingEnd.
/// The data of the scenes named by SetNeedCacheConfigFileSceneList is kept after leaving them, so
/// changing back reads no data bundle; the others' is dropped.
/// </summary>
public class TerrainHelper : MonoBehaviour
{
    /// <summary>What ChangeScene does about scene bundles that are missing or outdated.</summary>
    public enum ResCheckType
    {
        /// <summary>Nothing first: the bundle loader fetches each one when it is asked for it.</summary>
        None = 0,
        /// <summary>The scene's bundles are downloaded before they are loaded (when scene downloads are on).</summary>
        Download = 1,
    }

    public const string LoadingSceneName = "loading";

    public LuaFunction NotifyProgressStage;
    public LuaFunction NotifyTipsStage;
    public ResCheckType checkType = ResCheckType.None;
    public GameObject SceneRoot;
    public Transform SceneRootTransform;
    public GameObject SceneEffectRoot;
    public Transform SceneEffectRootTransform;
    public string current_load_tips = string.Empty;

    /// <summary>Set by SceneLoadManager once the Unity scene of the change has loaded.</summary>
    public bool mLoadUnitySceneComplete = false;

    /// <summary>The main scene's lightmap (SceneModelLoadManager sets it; the UI scene keeps it at index 0).</summary>
    public static LightmapData mainscene_lightmap_data;

    /// <summary>True from the start of a scene change until Lua calls loadingEnd.</summary>
    public static bool changingScenetimeDelayFlag = false;

    static TerrainHelper mInstance;

    class SceneMap
    {
        public byte[][] zone;
        public int width;
        public int height;
    }

    bool mIsLoadingScene = false;
    string mCurrentSceneName = string.Empty;
    readonly HashSet<string> mCacheSceneSet = new HashSet<string>();
    readonly HashSet<string> mSceneDataLoaded = new HashSet<string>();
    readonly Dictionary<string, SceneMap> mSceneMapDic = new Dictionary<string, SceneMap>();
    readonly List<string> mSceneResList = new List<string>();
    LuaFunction mUnLoadResCompleteCallBack;

    public static TerrainHelper Instance
    {
        get { return GetInstance(); }
    }

    public static TerrainHelper GetInstance()
    {
        if (mInstance == null)
        {
            GameObject go = new GameObject("TerrainHelper");
            DontDestroyOnLoad(go);
            mInstance = go.AddComponent<TerrainHelper>();
        }
        return mInstance;
    }

    /// <summary>True while a scene change runs (BatchManager then unloads all unused bundles at once).</summary>
    public bool IsLoadingScene()
    {
        return mIsLoadingScene;
    }

    public bool GetChangingScenetimeDelayFlag()
    {
        return changingScenetimeDelayFlag;
    }

    #region bundle names

    public string GetSceneFileBundle(string sceneName)
    {
        return "scene/" + sceneName + ".unity3d";
    }

    public string GetSceneDataFileBundle(string sceneName)
    {
        return "map/data/" + sceneName + "Data.unity3d";
    }

    public string GetLightMapFileBundle(string sceneName)
    {
        return "map/lightmap/" + sceneName + ".unity3d";
    }

    /// <summary>The _mats and _mesh bundles of every component type of the scene (empty before its data is read).</summary>
    public string[] GetComponentsTypeList(string sceneName)
    {
        Dictionary<string, Dictionary<string, List<string>>> info;
        if (sceneName == null || !Singleton<SceneModelLoadManager>.Instance.mSceneFbxMatInfoDic.TryGetValue(sceneName, out info) || info == null)
        {
            return new string[0];
        }
        List<string> list = new List<string>();
        foreach (string type in info.Keys)
        {
            list.Add("components/" + type + "_mats.unity3d");
            list.Add("components/" + type + "_mesh.unity3d");
        }
        return list.ToArray();
    }

    /// <summary>The bundles of the scene's effects, once each (empty before its data is read).</summary>
    public string[] GetSceneEffectFileBundle(string sceneName)
    {
        List<PrefabTransformInfoProto> infos;
        List<string> list = new List<string>();
        if (sceneName != null && Singleton<SceneEffectLoadManager>.Instance.SceneEffectInfoList.TryGetValue(sceneName, out infos) && infos != null)
        {
            for (int i = 0; i < infos.Count; i++)
            {
                string bundle = "effect/SceneEffect/" + infos[i].name + ".prefab.unity3d";
                if (!list.Contains(bundle))
                {
                    list.Add(bundle);
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>The bundles of the scene's gears, once each (empty before its data is read).</summary>
    public string[] GetSceneGearFileBundle(string sceneName)
    {
        List<ScenePrefabInfo> infos;
        List<string> list = new List<string>();
        if (sceneName != null && Singleton<ScenePrefabLoadManager>.Instance.ScenePrefabInfoDic.TryGetValue(sceneName, out infos) && infos != null)
        {
            for (int i = 0; i < infos.Count; i++)
            {
                if (infos[i].prefabType != "gear")
                {
                    continue;
                }
                string bundle = "map/model/gear/" + infos[i].prefabName + ".unity3d";
                if (!list.Contains(bundle))
                {
                    list.Add(bundle);
                }
            }
        }
        return list.ToArray();
    }

    #endregion

    /// <summary>
    /// Ground height at world (x = b, z = a): a ray down the terrain layer from 500 to -500. -1
    /// while the scene is not loaded or where there is no terrain.
    /// </summary>
    public float GetNowPosHeight(float a, float b)
    {
        if (!mLoadUnitySceneComplete)
        {
            return -1f;
        }
        RaycastHit hit;
        if (Physics.Raycast(new Vector3(b, 500f, a), Vector3.down, out hit, 1000f, 1 << CommonConst.TerrainLayer))
        {
            return hit.point.y;
        }
        return -1f;
    }

    /// <summary>Names the scenes whose data is kept after leaving them.</summary>
    public void SetNeedCacheConfigFileSceneList(string[] sceneList)
    {
        mCacheSceneSet.Clear();
        if (sceneList == null)
        {
            return;
        }
        for (int i = 0; i < sceneList.Length; i++)
        {
            if (!string.IsNullOrEmpty(sceneList[i]))
            {
                mCacheSceneSet.Add(sceneList[i]);
            }
        }
    }

    #region scene change

    /// <summary>The order of the steps and callbacks is in the class summary. A change asked for while one runs is refused.</summary>
    public void ChangeScene(string sceneName, bool clearPool, LuaFunction onUnload, LuaFunction onDataLoad, LuaFunction onSceneLoad, LuaFunction onSceneModelLoad)
    {
        if (string.IsNullOrEmpty(sceneName))
        {
            QLog.LogError("[ChangeScene] no scene name");
            return;
        }
        if (mIsLoadingScene)
        {
            QLog.LogWarning("[ChangeScene] {0} refused: a scene change is running", sceneName);
            return;
        }
        mIsLoadingScene = true;
        changingScenetimeDelayFlag = true;
        mLoadUnitySceneComplete = false;
        StartCoroutine(ChangeSceneCor(sceneName, clearPool, onUnload, onDataLoad, onSceneLoad, onSceneModelLoad));
    }

    IEnumerator ChangeSceneCor(string sceneName, bool clearPool, LuaFunction onUnload, LuaFunction onDataLoad, LuaFunction onSceneLoad, LuaFunction onSceneModelLoad)
    {
        QLog.Log("[key-path] [ChangeScene] 1 - Change scene begin {0} (from {1})", sceneName, mCurrentSceneName);
        StatHelper.Instance().BeginTimer("change_scene");
        Notify("ChangeSceneBegin", true);

        // 1. The previous scene goes.
        Notify("UnloadScene", false);
        ClearCurrentScene();
        if (clearPool)
        {
            yield return UnLoadResourceInPoolCor(null);
        }
        CallLua(onUnload);

        bool download = checkType == ResCheckType.Download && CommonProxy.bSceneResDownload;
        if (download)
        {
            yield return DownloadCor(new string[] { GetSceneFileBundle(sceneName), GetSceneDataFileBundle(sceneName), GetLightMapFileBundle(sceneName) }, null);
        }

        // 2. The scene data.
        Notify("LoadSceneData", true);
        if (!mSceneDataLoaded.Contains(sceneName))
        {
            bool dataDone = false;
            LoadDataBundle(sceneName, (ab) => ReadSceneData(sceneName, ab), () => dataDone = true);
            while (!dataDone)
            {
                yield return null;
            }
        }
        ApplyMap(sceneName);
        QLog.Log("[key-path] [ChangeScene] 2 - Load scene data end {0}", sceneName);
        CallLua(onDataLoad);

        if (download)
        {
            List<string> bundles = new List<string>(GetComponentsTypeList(sceneName));
            bundles.AddRange(GetSceneEffectFileBundle(sceneName));
            bundles.AddRange(GetSceneGearFileBundle(sceneName));
            yield return DownloadCor(bundles.ToArray(), null);
        }

        // 2.1 The Unity scene; SceneLoadManager sets mLoadUnitySceneComplete after OnSceneLoad.
        Notify("LoadUnityScene", true);
        SceneLoadManager sceneLoader = Singleton<SceneLoadManager>.Instance;
        bool sceneFailed = false;
        sceneLoader.OnSceneLoad = () =>
        {
            CreateSceneRoots();
            mCurrentSceneName = sceneName;
            CallLua(onSceneLoad);
        };
        sceneLoader.OnSceneLoadFail = () => sceneFailed = true;
        sceneLoader.LoadScene(sceneName);
        while (!mLoadUnitySceneComplete)
        {
            if (sceneFailed)
            {
                QLog.LogError("[ChangeScene] {0}: the Unity scene failed to load, the change ends", sceneName);
                mIsLoadingScene = false;
                yield break;
            }
            yield return null;
        }

        // 3. Props, effects and static models.
        Notify("LoadSceneModel", true);
        ScenePrefabLoadManager prefabLoader = Singleton<ScenePrefabLoadManager>.Instance;
        prefabLoader.SetCurrentScenePreabInfo(sceneName);
        prefabLoader.RegistScenePrefab(sceneName);
        SceneEffectLoadManager effectLoader = Singleton<SceneEffectLoadManager>.Instance;
        effectLoader.SetCurrentEffectInfoList(sceneName);
        effectLoader.RegistSceneEffect(sceneName);

        // A scene without components has no static models (and SceneModelLoadManager would wait for
        // its empty batches for ever).
        Dictionary<string, Dictionary<string, List<string>>> fbxMatInfo;
        SceneModelLoadManager modelLoader = Singleton<SceneModelLoadManager>.Instance;
        if (modelLoader.mSceneFbxMatInfoDic.TryGetValue(sceneName, out fbxMatInfo) && fbxMatInfo != null && fbxMatInfo.Count > 0)
        {
            bool modelDone = false;
            modelLoader.OnSceneModelLoad = () => modelDone = true;
            modelLoader.LoadSceneModel(sceneName);
            while (!modelDone)
            {
                yield return null;
            }
        }

        DropUncachedSceneData(sceneName);
        mIsLoadingScene = false;
        StatHelper.Instance().EndTimer("change_scene");
        QLog.Log("[key-path] [ChangeScene] 4 - Change scene end {0}", sceneName);
        Notify("ChangeSceneEnd", true);
        CallLua(onSceneModelLoad);
        CommonProxy.UnloadUnusedAssets(1);
    }

    /// <summary>
    /// Removes the current scene's props, effects, static models and roots (the Unity scene itself
    /// goes with the next level load).
    /// </summary>
    void ClearCurrentScene()
    {
        Singleton<ScenePrefabLoadManager>.Instance.ClearScenePrefab();
        Singleton<SceneEffectLoadManager>.Instance.ClearSceneEffect();
        Singleton<SceneModelLoadManager>.Instance.ClearSceneModelInfo();
        if (SceneRoot != null)
        {
            Destroy(SceneRoot);
        }
        if (SceneEffectRoot != null)
        {
            Destroy(SceneEffectRoot);
        }
        SceneRoot = null;
        SceneRootTransform = null;
        SceneEffectRoot = null;
        SceneEffectRootTransform = null;
    }

    void CreateSceneRoots()
    {
        if (SceneRoot == null)
        {
            SceneRoot = new GameObject("SceneRoot");
        }
        SceneRootTransform = SceneRoot.transform;
        if (SceneEffectRoot == null)
        {
            SceneEffectRoot = new GameObject("SceneEffectRoot");
        }
        SceneEffectRootTransform = SceneEffectRoot.transform;
    }

    /// <summary>The scene's map into path finding; without a map the previous one is dropped (every cell blocks).</summary>
    void ApplyMap(string sceneName)
    {
        SceneMap map;
        if (mSceneMapDic.TryGetValue(sceneName, out map) && map != null)
        {
            MapInstance.GetInstance().CreateZoneInfo(map.zone, map.width, map.height);
        }
        else
        {
            QLog.LogWarning("[ChangeScene] scene {0} has no map file", sceneName);
            MapInstance.GetInstance().CreateZoneInfo(new byte[0][], 0, 0);
        }
    }

    /// <summary>Reads the assets of the scene data bundle into the scene managers (each asset may be missing).</summary>
    void ReadSceneData(string sceneName, AssetBundle ab)
    {
        TextAsset map = ab.Load(sceneName) as TextAsset;
        if (map != null)
        {
            TerrainLoader loader = new TerrainLoader();
            loader.loadMapFile(map.bytes);
            if (loader.m_v != null)
            {
                mSceneMapDic[sceneName] = new SceneMap { zone = loader.m_v, width = loader.mask_width, height = loader.mask_height };
            }
        }

        byte[] bytes = LoadBytes(ab, sceneName + "_fbx_mat_info");
        if (bytes != null)
        {
            Singleton<SceneModelLoadManager>.Instance.mSceneFbxMatInfoDic[sceneName] =
                ProtoBuf.Serializer.Deserialize<Dictionary<string, Dictionary<string, List<string>>>>(new MemoryStream(bytes));
        }

        bytes = LoadBytes(ab, sceneName + "_model_info");
        if (bytes != null)
        {
            Singleton<SceneModelLoadManager>.Instance.mSceneModelInfoProtoDic[sceneName] =
                ProtoBuf.Serializer.Deserialize<List<SceneModelInfoProto>>(new MemoryStream(bytes));
        }

        TextAsset prefabInfo = ab.Load(sceneName + "_prefab_info") as TextAsset;
        if (prefabInfo != null)
        {
            Singleton<ScenePrefabLoadManager>.Instance.ScenePrefabInfoDic[sceneName] = JsonMapper.ToObject<List<ScenePrefabInfo>>(prefabInfo.text);
        }

        bytes = LoadBytes(ab, sceneName + "_effect_info");
        if (bytes != null)
        {
            Singleton<SceneEffectLoadManager>.Instance.SceneEffectInfoList[sceneName] =
                ProtoBuf.Serializer.Deserialize<List<PrefabTransformInfoProto>>(new MemoryStream(bytes));
        }
        mSceneDataLoaded.Add(sceneName);
    }

    /// <summary>Drops the data of the scenes that are neither current nor to be cached.</summary>
    void DropUncachedSceneData(string currentScene)
    {
        List<string> loaded = new List<string>(mSceneDataLoaded);
        for (int i = 0; i < loaded.Count; i++)
        {
            string name = loaded[i];
            if (name == currentScene || mCacheSceneSet.Contains(name))
            {
                continue;
            }
            mSceneDataLoaded.Remove(name);
            mSceneMapDic.Remove(name);
            Singleton<SceneModelLoadManager>.Instance.mSceneFbxMatInfoDic.Remove(name);
            Singleton<SceneModelLoadManager>.Instance.mSceneModelInfoProtoDic.Remove(name);
            Singleton<ScenePrefabLoadManager>.Instance.ScenePrefabInfoDic.Remove(name);
            Singleton<SceneEffectLoadManager>.Instance.SceneEffectInfoList.Remove(name);
        }
    }

    static byte[] LoadBytes(AssetBundle ab, string name)
    {
        TextAsset asset = ab.Load(name) as TextAsset;
        return asset == null ? null : asset.bytes;
    }

    /// <summary>
    /// Loads the data bundle of scene name, hands its AssetBundle to read, then calls done; a
    /// missing bundle or a reading error is logged and done is called all the same.
    /// </summary>
    void LoadDataBundle(string sceneName, Action<AssetBundle> read, Action done)
    {
        bool finished = false;
        Action finish = () =>
        {
            if (!finished)
            {
                finished = true;
                done();
            }
        };
        string url = CommonProxy.GetAssetPath(GetSceneDataFileBundle(sceneName));
        WWWLoaderBatch batch = null;
        batch = BatchManager.instance.CreateBatchLoader((b) =>
        {
            if (!WWWLoaderBatch.CheckBatchValid(b))
            {
                finish();
                return;
            }
            WWWLoader loader = b.dependentLoaderQueue[0].GetMainAssetLoader();
            try
            {
                if (loader != null && loader.assetBundle != null)
                {
                    read(loader.assetBundle);
                }
            }
            catch (Exception e)
            {
                QLog.LogError("[ChangeScene] scene data {0} error: {1}", sceneName, e.ToString());
            }
            b.BatchRefCount--;
            finish();
        });
        batch.SetBatchName("SceneDataLoad");
        DependentWWWAssetLoader dataLoader = BatchManager.instance.AddDependentLoaderToBatch(batch, url, null, null, AssetPRI.DownloadPRI_High, false);
        if (dataLoader == null)
        {
            QLog.LogWarning("[ChangeScene] no scene data bundle for {0}", sceneName);
            WWWLoaderBatch.ClearBatch(batch);
            finish();
            return;
        }
        // A failed load raises no batch event; it is seen when its loader completes.
        batch.eachLoaderCompleteEvent = () =>
        {
            if (batch._isErrorLoaderExist)
            {
                QLog.LogWarning("[ChangeScene] scene data bundle {0} failed to load", url);
                finish();
            }
        };
        batch.CmpInsertElementToBatch();
    }

    #endregion

    #region loading scene, pools

    /// <summary>
    /// Empties the current scene and loads the (empty) loading level, so that the old scene's
    /// memory goes before the next one loads.
    /// </summary>
    public void LoadLoadingScene()
    {
        changingScenetimeDelayFlag = true;
        ClearCurrentScene();
        mLoadUnitySceneComplete = false;
        mCurrentSceneName = LoadingSceneName;
        Application.LoadLevelAsync(LoadingSceneName);
    }

    /// <summary>Lua's loading screen has closed: frame timing (SmoothModule) counts again.</summary>
    public void loadingEnd()
    {
        changingScenetimeDelayFlag = false;
        QLog.Log("[key-path] [ChangeScene] loading end {0}", mCurrentSceneName);
    }

    /// <summary>The Lua function called when UnLoadResourceInPool has finished.</summary>
    public void RegisterUnLoadResCompleteCallBack(LuaFunction callBack)
    {
        if (mUnLoadResCompleteCallBack != null && mUnLoadResCompleteCallBack != callBack)
        {
            mUnLoadResCompleteCallBack.Dispose();
        }
        mUnLoadResCompleteCallBack = callBack;
    }

    /// <summary>
    /// Empties the character and effect pools (the main role's effects stay), unloads the assets
    /// nothing uses any more and collects garbage, then calls the registered Lua function.
    /// </summary>
    public void UnLoadResourceInPool()
    {
        StartCoroutine(UnLoadResourceInPoolCor(mUnLoadResCompleteCallBack));
    }

    IEnumerator UnLoadResourceInPoolCor(LuaFunction callBack)
    {
        PoolManager.instance.ClearAllCache(false);
        AsyncOperation op = Resources.UnloadUnusedAssets();
        while (!op.isDone)
        {
            yield return null;
        }
        GC.Collect();
        CallLua(callBack);
    }

    #endregion

    #region UI scene

    /// <summary>
    /// Loads the backdrop scene sceneName (its name must end with its lightmap index, e.g.
    /// "uiscene1"): the model tree and component table from its data bundle ("name_model_info",
    /// "name_fbx_mat_info"), then the models (UISceneLoadManager); a previous backdrop is removed.
    /// onDone(root) follows, with the backdrop's root object.
    /// </summary>
    public void LoadUIScene(string sceneName, LuaFunction onDone)
    {
        UISceneLoadManager uiLoader = Singleton<UISceneLoadManager>.Instance;
        // Each load starts from empty lists: a missing data bundle builds no models.
        uiLoader.UISceneModelInfoList = new List<SceneModelInfoProto>();
        uiLoader.UISceneFbxMatInfo = new Dictionary<string, Dictionary<string, List<string>>>();
        LoadDataBundle(sceneName, (ab) =>
        {
            byte[] bytes = LoadBytes(ab, sceneName + "_model_info");
            if (bytes != null)
            {
                uiLoader.UISceneModelInfoList = ProtoBuf.Serializer.Deserialize<List<SceneModelInfoProto>>(new MemoryStream(bytes));
            }
            bytes = LoadBytes(ab, sceneName + "_fbx_mat_info");
            if (bytes != null)
            {
                uiLoader.UISceneFbxMatInfo = ProtoBuf.Serializer.Deserialize<Dictionary<string, Dictionary<string, List<string>>>>(new MemoryStream(bytes));
            }
        }, () =>
        {
            if (uiLoader.UISceneRoot != null)
            {
                Destroy(uiLoader.UISceneRoot);
                uiLoader.UISceneRoot = null;
            }
            UISceneLoadManager.now_uiscene_name = sceneName;
            uiLoader.OnUISceneModelLoad = () => CallLua(onDone, uiLoader.UISceneRoot);
            uiLoader.LoadUIScene();
        });
    }

    #endregion

    #region scene resource download

    /// <summary>Adds a bundle (a path as the Get*FileBundle functions give) to the list DownloadSceneRes fetches.</summary>
    public void AddSceneResInfo(string res)
    {
        if (!string.IsNullOrEmpty(res) && !mSceneResList.Contains(res))
        {
            mSceneResList.Add(res);
        }
    }

    /// <summary>Downloads the listed bundles that are missing or outdated, then callBack(ok); the list is emptied.</summary>
    public void DownloadSceneRes(LuaFunction callBack)
    {
        DownloadSceneResEx(callBack, false);
    }

    /// <summary>
    /// With onlyCheck, callBack(count, bytes) tells how many listed bundles need a download and
    /// their size, and the list stays; otherwise as DownloadSceneRes.
    /// </summary>
    public void DownloadSceneResEx(LuaFunction callBack, bool onlyCheck)
    {
        List<string> need = OutdatedBundles(mSceneResList.ToArray());
        if (onlyCheck)
        {
            long size = 0;
            for (int i = 0; i < need.Count; i++)
            {
                size += Singleton<ResService>.Instance.GetRemoteResSize(need[i]);
            }
            CallLua(callBack, need.Count, size);
            return;
        }
        mSceneResList.Clear();
        StartCoroutine(DownloadCor(need, (ok) => CallLua(callBack, ok)));
    }

    /// <summary>Starts the silent background download of the remaining resources (threadNum threads).</summary>
    public void StartDownloadResSilence(int threadNum)
    {
        Singleton<ResService>.GetInstance().StartDownLoadResSilence(threadNum);
    }

    static List<string> OutdatedBundles(string[] bundles)
    {
        List<string> need = new List<string>();
        for (int i = 0; i < bundles.Length; i++)
        {
            string path = CommonProxy.NormalizePath(CommonProxy.GetAssetPath(bundles[i]));
            if (!need.Contains(path) && Singleton<ResService>.Instance.CheckIsNeedUpdate(path))
            {
                need.Add(path);
            }
        }
        return need;
    }

    IEnumerator DownloadCor(string[] bundles, Action<bool> done)
    {
        return DownloadCor(OutdatedBundles(bundles), done);
    }

    /// <summary>Downloads the resource paths, waits for all of them, then done(every one succeeded).</summary>
    IEnumerator DownloadCor(List<string> paths, Action<bool> done)
    {
        int remaining = paths.Count;
        bool ok = true;
        for (int i = 0; i < paths.Count; i++)
        {
            Singleton<ResService>.Instance.CreateNewLoadQuest(paths[i], AssetPRI.DownloadPRI_High, (info) =>
            {
                if (info.Result != DownloadResult.SUCCESS)
                {
                    QLog.LogWarning("[ChangeScene] download {0} failed: {1}", info.Path, info.Result);
                    ok = false;
                }
                remaining--;
            });
        }
        while (remaining > 0)
        {
            yield return null;
        }
        if (done != null)
        {
            done(ok);
        }
    }

    #endregion

    void Notify(string stage, bool tips)
    {
        if (NotifyProgressStage != null)
        {
            CallLua(NotifyProgressStage, stage);
        }
        if (tips)
        {
            current_load_tips = stage;
            if (NotifyTipsStage != null)
            {
                CallLua(NotifyTipsStage, stage);
            }
        }
    }

    /// <summary>Calls a Lua function if there is one; a Lua error is logged and the change goes on.</summary>
    static void CallLua(LuaFunction func, params object[] args)
    {
        if (func == null)
        {
            return;
        }
        try
        {
            func.Call(args);
        }
        catch (Exception e)
        {
            QLog.LogError("TerrainHelper Lua callback error: {0}", e.Message);
        }
    }
}

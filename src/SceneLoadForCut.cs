/*
 * Loads a scene for a cut through a chain of batched downloads, where each batch's completion
 * callback starts the next batch: first the scene bundle, then the scene's data bundle, then the
 * component material and mesh bundles along with the scene prefab. The data bundle supplies two
 * protobuf tables: the model placement (SceneModelInfo) and the per-model lists of material and
 * mesh asset names. During the same step a JSON file is read that maps material paths to shader
 * and texture names. The final callback rebuilds shaders and textures on the component materials,
 * instantiates the prefab under a new root and raises OnSceneLoad. The scene name moves between
 * steps through sceneKey and LoadingSceneName, not through the batches, and DestroyScene tears
 * down the root and the caches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using ProtoBuf;
using LitJson;
using System.Text;

public class SceneLoadForCut : Singleton<SceneLoadForCut>
{
    /// <summary>
    /// Root object created afresh in LoadSceneModelComplete and named after the batch, which is the
    /// scene key; the prefab is parented under it and DestroyScene destroys it.
    /// </summary>
    private GameObject mSceneModelRoot = null;
    private Transform mSceneModelRootTransform = null;
    public bool isLoadSuccess = false;
    public delegate void SceneLoadComplete();
    public SceneLoadComplete OnSceneLoad;
    private Dictionary<string, UnityEngine.Object> map_config_dic = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// Scene name to the config TextAssets read from its data bundle, under the keys "map_info" and
    /// "map_fbx_mat_info"; a repeat load of the same scene overwrites the entry, and
    /// LoadSceneModelInfo reads it with the same key.
    /// </summary>
    private Dictionary<string, ConfigData> SceneConfigFile = new Dictionary<string, ConfigData>();
    /// <summary>
    /// Deserialized placement info per scene key; the whole map is cleared once it holds more than
    /// five entries, just before the next entry is stored.
    /// </summary>
    public Dictionary<string, SceneModelInfo> SceneInfoList = new Dictionary<string, SceneModelInfo>();
    /// <summary>
    /// Maps scene key, then model type (the part of a component bundle name before the first
    /// underscore), then "mat" or "fbx", to the asset names to load from that type's _mats or _mesh
    /// bundle.
    /// </summary>
    public Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>> mSceneFbxMatInfoDic = new Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>>();
    /// <summary>
    /// Scene whose models are being loaded; set by LoadSceneModel and compared with each loader's
    /// first parameter to pick out the scene bundle in LoadSceneComplete and the prefab bundle in
    /// LoadSceneModelComplete.
    /// </summary>
    private string LoadingSceneName = string.Empty;
    /// <summary>
    /// Scene passed to the latest LoadScene call; both completion handlers read this field rather
    /// than their batch, so each step goes on with that scene even if LoadScene was called again in
    /// the meantime.
    /// </summary>
    private string sceneKey = string.Empty;

    /// <summary>
    /// Parsed SceneMatInfo.txt: group, then material path, then "shader" or "texture", mapping to a
    /// name; only the "components_mats" group is read here. The whole map is replaced on every
    /// config load.
    /// </summary>
    private Dictionary<string, Dictionary<string, Dictionary<string, string>>> mSceneMatTexInfoDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();


    public static SceneLoadForCut GetInstance()
    {
        return Singleton<SceneLoadForCut>.GetInstance();
    }


    /// <summary>
    /// Starts the chain. The batch gets LoadSceneComplete as its callback and is submitted only
    /// when createSceneAsset queued at least one loader; an empty batch is cleared instead.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        sceneKey = sceneName;
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(LoadSceneComplete);
        batch.SetBatchName("SceneLoad");
        if (createSceneAsset(ref sceneName, ref batch))
        {
            if (batch.totalDependentAssetNumInQueue < 1)
            {
                WWWLoaderBatch.ClearBatch(batch);
            }
            else
            {
                batch.CmpInsertElementToBatch();
            }
        }
    }

    /// <summary>
    /// Queues one high-priority loader for "scene/&lt;name&gt;.unity3d" and makes the scene name
    /// its only asset parameter, which the completion handler uses to recognise it. Returns false
    /// only for a null name; the ref parameters are never reassigned.
    /// </summary>
    private bool createSceneAsset(ref string sceneName, ref WWWLoaderBatch batch)
    {
        AssetPRI priority = AssetPRI.DownloadPRI_High;
        if (sceneName != null)
        {
            string url;
            DependentWWWAssetLoader loader;

            string filePath = "scene/" + sceneName + ".unity3d";
            url = CommonProxy.GetAssetPath(filePath);
            loader = BatchManager.instance.AddDependentLoaderToBatch(batch, url, null, null, priority, false);
            // Clearing first guarantees that index 0, which the completion handler compares, holds
            // the scene name.
            loader.MainLoader.assetParams.Clear();

            loader.MainLoader.assetParams.Add(sceneName);
            return true;
        }
        return false;
    }

    void LoadSceneComplete(WWWLoaderBatch LoaderBatch)
    {
        // The handler does nothing unless the batch has finished with no error loader and has a
        // loader queue.
        if (LoaderBatch == null || !LoaderBatch.Flag_BatchHasCompleted || LoaderBatch._isErrorLoaderExist || LoaderBatch.dependentLoaderQueue == null)
            return;
        //check valid, only care about the main loader
        if (!WWWLoaderBatch.CheckBatchValid(LoaderBatch))
        {
            return;
        }
        int i, icount = LoaderBatch.dependentLoaderQueue.Count;
        for (i = 0; i < icount; i++)
        {
            DependentWWWAssetLoader loader = LoaderBatch.dependentLoaderQueue[i];
            // A loader with no parameters releases the batch once and ends the handler early, so
            // later loaders are skipped and LoadSceneConfig is not called.
            if (loader == null || loader.MainLoader.assetParams == null || loader.MainLoader.assetParams.Count < 1)
            {
                LoaderBatch.BatchRefCount--;
                return;
            }

            WWWLoader mainAssetLoader = loader.GetMainAssetLoader();
            // Only the loader whose parameter equals LoadingSceneName has its contents loaded;
            // LoadSceneModel sets that field, so it matches only when this scene is the one whose
            // models were last requested.
            if (mainAssetLoader != null && mainAssetLoader.assetParams[0].Equals(LoadingSceneName))
            {
                LoadSceneAsset(ref mainAssetLoader);
            }
        }

        // One release for the whole batch, then the chain moves on to the data bundle of the scene
        // held in sceneKey.
        LoaderBatch.BatchRefCount--;
        LoadSceneConfig(sceneKey);

    }

    //场景加载到内存
    void LoadSceneAsset(ref WWWLoader mainAssetLoader)
    {
        StatHelper.Instance().BeginTimer("LoadSceneAsset");
        mainAssetLoader.LoadAll();
    }

    /// <summary>
    /// Queues the data bundle "map/data/&lt;scene&gt;Data.unity3d" with the scene name as its
    /// parameter and LoadSceneConfigComplete as the callback. For a null name no loader is added,
    /// so the count is 0 and the batch is cleared instead of submitted.
    /// </summary>
    private void LoadSceneConfig(string sceneName)
    {
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(LoadSceneConfigComplete);
        batch.SetBatchName("SceneConfigLoad");
        if (sceneName != null)
        {
            string url;
            DependentWWWAssetLoader loader;

            // The shared CommonConst.StringBuffer is reset before each use, so its contents hold
            // only until the next AppendFormat on it.
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("map/data/{0}Data.unity3d", sceneName);
            url = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());
            loader = BatchManager.instance.AddDependentLoaderToBatch(batch, url, null, null, AssetPRI.DownloadPRI_High, false);
            loader.MainLoader.assetParams.Clear();

            loader.MainLoader.assetParams.Add(sceneName);
        }
        if (batch.totalDependentAssetNumInQueue < 1)
        {
            WWWLoaderBatch.ClearBatch(batch);
        }
        else
        {
            batch.CmpInsertElementToBatch();
        }

    }

    void LoadSceneConfigComplete(WWWLoaderBatch LoaderBatch)
    {
        if (LoaderBatch == null || !LoaderBatch.Flag_BatchHasCompleted || LoaderBatch._isErrorLoaderExist || LoaderBatch.dependentLoaderQueue == null)
            return;
        //check valid, only care about the main loader
        if (!WWWLoaderBatch.CheckBatchValid(LoaderBatch))
        {
            return;
        }
        // Reads only the loader at index 0: its parameter is the scene name, and its bundle must
        // contain an asset of that name before the TextAssets "<scene>_info" and
        // "<scene>_fbx_mat_info" are looked up.
        ConfigData sceneConfigData = new ConfigData();
        string sceneName = (string)LoaderBatch.dependentLoaderQueue[0].MainLoader.assetParams[0];
        var mapfile = LoaderBatch.dependentLoaderQueue[0].MainLoader.assetBundle.Load(sceneName);
        // Without the named asset, nothing is stored and the chain ends here, before
        // LoadSceneModelInfo.
        if (mapfile == null)
        {
            QLog.LogWarning("no scene data file!!!");
            return;
        }
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}{1}", sceneName, "_info");
        TextAsset file = LoaderBatch.dependentLoaderQueue[0].MainLoader.assetBundle.Load(CommonConst.StringBuffer.ToString()) as TextAsset;
        // A missing TextAsset leaves its key out. LoadSceneModelInfo then warns and stops when
        // "map_info" is missing, and stores placement info but loads no models when
        // "map_fbx_mat_info" is missing.
        if (file != null)
        {
            sceneConfigData.map_config_dic.Add("map_info", file);
        }

        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}{1}", sceneName, "_fbx_mat_info");
        TextAsset file2 = LoaderBatch.dependentLoaderQueue[0].MainLoader.assetBundle.Load(CommonConst.StringBuffer.ToString()) as TextAsset;
        if (file2 != null)
        {
            sceneConfigData.map_config_dic.Add("map_fbx_mat_info", file2);
        }

        // The indexer replaces any earlier entry for the scene, where Add would throw.
        SceneConfigFile[sceneName] = sceneConfigData;

        //ReadSceneMatInfo
        mSceneMatTexInfoDic.Clear();
        // Reads the versioned SceneMatInfo.txt for the current platform as UTF-8 JSON. If parsing
        // throws, the copy under StreamingAssets is read and parsed instead, and an exception from
        // that second parse is not caught.
        string sceneMatInfos = System.Text.Encoding.UTF8.GetString(Singleton<ResService>.Instance.ReadFileWithVersion("/misc/" + CommonProxy.GetPlatForm() + "/SceneMatInfo.txt"));
        try
        {
            mSceneMatTexInfoDic = JsonMapper.ToObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(sceneMatInfos);
        }
        catch (Exception err)
        {
            QLog.Log("Load File SceneMatInfo.txt error: {0}", err.Message);
            sceneMatInfos = System.Text.Encoding.UTF8.GetString(FileHelperEx.Instance.ReadAllBytesInStreamingAsset("misc/" + CommonProxy.GetPlatForm() + "/SceneMatInfo.txt"));
            mSceneMatTexInfoDic = JsonMapper.ToObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(sceneMatInfos);
        }


        // The batch is released only on this success path; the chain then continues with the model
        // info of sceneKey.
        LoaderBatch.BatchRefCount--;

        LoadSceneModelInfo(sceneKey);

    }

    /// <summary>
    /// Deserializes the scene's placement and its per-model asset lists from the stored config and
    /// starts loading the model bundles only when both are present. SceneConfigFile must already
    /// hold sceneID, because indexing a missing key throws KeyNotFoundException.
    /// </summary>
    private void LoadSceneModelInfo(string sceneID)
    {

        TextAsset mapInfoAsset;
        //add a check for adding model
        if (!SceneConfigFile[sceneID].map_config_dic.TryGetValue("map_info", out mapInfoAsset))
        {
            QLog.LogWarning("no scene map_info data!!  sceneID: {0}", sceneID);
            return;
        }

        System.IO.MemoryStream stream = new System.IO.MemoryStream(mapInfoAsset.bytes);
        SceneModelInfo info = ProtoBuf.Serializer.Deserialize<SceneModelInfo>(stream);
        // The cache keeps at most six scenes. With six entries the count exceeds 5, so all entries
        // are dropped and the new scene becomes the only one.
        if (SceneInfoList.Count > 5)//限定最大场景场景数量
        {
            SceneInfoList.Clear();
        }
        SceneInfoList[sceneID] = info;
        TextAsset fbxMatInfoAsset;
        //add a check for adding model
        if (SceneConfigFile[sceneID].map_config_dic.TryGetValue("map_fbx_mat_info", out fbxMatInfoAsset))
        {
            System.IO.MemoryStream stream2 = new System.IO.MemoryStream(fbxMatInfoAsset.bytes);
            Dictionary<string, Dictionary<string, List<string>>> info2 = ProtoBuf.Serializer.Deserialize<Dictionary<string, Dictionary<string, List<string>>>>(stream2);
            // Same six-entry limit, applied to this map on its own, separately from SceneInfoList.
            if (mSceneFbxMatInfoDic.Count > 5)//限定最大场景场景数量
            {
                mSceneFbxMatInfoDic.Clear();
            }
            mSceneFbxMatInfoDic[sceneID] = info2;

            // Reached only after both tables were stored, so LoadSceneModelComplete can index
            // mSceneFbxMatInfoDic by this scene.
            LoadSceneModel(sceneID + string.Empty, false);
        }
        else
        {
            QLog.LogWarning("no scene map_fbx_mat_info data!!  sceneID: {0}", sceneID);
            return;
        }
    }

    /// <summary>
    /// Records the scene as LoadingSceneName before queuing, so the completion handler can tell the
    /// prefab loader from the component loaders; the batch name, the scene key, later becomes the
    /// root object's name.
    /// </summary>
    private void LoadSceneModel(string scenekey, bool is_uiscene)
    {
        LoadingSceneName = scenekey;
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(LoadSceneModelComplete);
        batch.SetBatchName(scenekey);
        if (createSceneModelAsset(scenekey, ref batch))
        {
            if (batch.totalDependentAssetNumInQueue < 1)
            {
                WWWLoaderBatch.ClearBatch(batch);
            }
            else
            {
                batch.CmpInsertElementToBatch();
            }
        }
    }

    /// <summary>
    /// For each type in modelDependType, queues "components/&lt;type&gt;_mats.unity3d" and
    /// "components/&lt;type&gt;_mesh.unity3d", each tagged with its file name without extension;
    /// for example, type "rock" gives the parameters "rock_mats" and "rock_mesh". The prefab bundle
    /// is queued last and tagged with the scene key itself. Returns false and queues nothing when
    /// SceneInfoList lacks the key.
    /// </summary>
    private bool createSceneModelAsset(string scenekey, ref WWWLoaderBatch batch)
    {
        AssetPRI priority = AssetPRI.DownloadPRI_High;
        if (SceneInfoList.ContainsKey(scenekey))
        {
            SceneModelInfo info = SceneInfoList[scenekey];
            DependentWWWAssetLoader dependentloader = new DependentWWWAssetLoader();
            for (int i = 0; i < info.modelDependType.Count; i++)
            {
                CommonConst.StringBuffer.Length = 0;
                CommonConst.StringBuffer.AppendFormat("components/{0}_mats.unity3d", info.modelDependType[i]);
                string matllist = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());
                dependentloader = BatchManager.instance.AddDependentLoaderToBatch(batch, matllist, null, null, priority, false);
                dependentloader.MainLoader.assetParams.Add(System.IO.Path.GetFileNameWithoutExtension(matllist));

                CommonConst.StringBuffer.Length = 0;
                CommonConst.StringBuffer.AppendFormat("components/{0}_mesh.unity3d", info.modelDependType[i]);
                string meshlist = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());
                dependentloader = BatchManager.instance.AddDependentLoaderToBatch(batch, meshlist, null, null, priority, false);
                dependentloader.MainLoader.assetParams.Add(System.IO.Path.GetFileNameWithoutExtension(meshlist));
            }

            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("map/prefab/{0}_prefab.unity3d", scenekey);
            string SceneNamePrefab = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());
            dependentloader = BatchManager.instance.AddDependentLoaderToBatch(batch, SceneNamePrefab, null, null, priority, false);
            dependentloader.MainLoader.assetParams.Add(scenekey);

            return true;

        }
        return false;
    }

    /// <summary>
    /// Dispatches each loader by its parameter: the scene key instantiates the prefab, a name
    /// containing "_mats" rebuilds that type's materials, and a name containing "_mesh" loads that
    /// type's meshes. The batch is released once per loader, inside the loop.
    /// </summary>
    void LoadSceneModelComplete(WWWLoaderBatch LoaderBatch)
    {
        // The root is created before the batch checks, so a new root exists even when the handler
        // returns early.
        mSceneModelRoot = new GameObject(LoaderBatch.GetBatchName());
        mSceneModelRootTransform = mSceneModelRoot.transform;
        //add a check for adding model
        if (LoaderBatch == null || !LoaderBatch.Flag_BatchHasCompleted || LoaderBatch._isErrorLoaderExist || LoaderBatch.dependentLoaderQueue == null)
            return;
        //check valid, only care about the main loader
        if (!WWWLoaderBatch.CheckBatchValid(LoaderBatch))
        {
            return;
        }
        int i, icount = LoaderBatch.dependentLoaderQueue.Count;
        for (i = 0; i < icount; i++)
        {
            DependentWWWAssetLoader loader = LoaderBatch.dependentLoaderQueue[i];
            if (loader == null || loader.MainLoader.assetParams == null || loader.MainLoader.assetParams.Count < 1)
            {
                LoaderBatch.BatchRefCount--;
                return;
            }

            WWWLoader mainAssetLoader = loader.GetMainAssetLoader();
            if (mainAssetLoader != null)
            {

                // Equality is tested first, so a scene key that itself contains "_mats" or "_mesh"
                // is still treated as the prefab.
                if (mainAssetLoader.assetParams[0].Equals(LoadingSceneName))//加载场景模型
                {
                    LoadSceneModelAsset(ref mainAssetLoader);
                }
                else if (mainAssetLoader.assetParams[0].ToString().Contains("_mats"))
                {

                    // Caches the textures built for this bundle by name, so materials sharing a
                    // texture share one Texture2D; it is also passed to ConvertToRGBByScene and is
                    // emptied after the bundle, so no sharing crosses bundles.
                    Dictionary<string, Texture2D> mDictTex = new Dictionary<string, Texture2D>();

                    string mat_string = mainAssetLoader.assetParams[0].ToString();
                    // Model type is the text before the first underscore: "rock_mats" gives
                    // "rock", while "big_rock_mats" gives "big".
                    string model_string = mainAssetLoader.assetParams[0].ToString().Split('_')[0];
                    string group_string = "components_mats";
                    // Indexing throws KeyNotFoundException if the scene, the type or the "mat"
                    // entry is missing; only a null list is skipped.
                    if (mSceneFbxMatInfoDic[LoadingSceneName][model_string]["mat"] != null)
                    {
                        List<string> mat_name_list = mSceneFbxMatInfoDic[LoadingSceneName][model_string]["mat"];

                        int cIndexm = 0;
                        for (int icountz = mat_name_list.Count; cIndexm < icountz; cIndexm++)
                        {
                            string matPath = mat_name_list[cIndexm];
                            Material cMat = mainAssetLoader.assetBundle.Load(matPath, typeof(Material)) as Material;
                            if (cMat != null)
                            {
                                string shader_name = string.Empty;
                                Shader shader;
                                // A material with a "shader" entry gets ShaderManager.FindShader's
                                // result; any other gets SceneTexShader and an empty shader name,
                                // which then fails the "Alpha" and "T1/Scene/Unlit/Texture" tests
                                // below. The material path must exist in the "components_mats"
                                // group, or the indexer throws.
                                if (mSceneMatTexInfoDic[group_string][matPath].TryGetValue("shader", out shader_name))
                                {
                                    shader = ShaderManager.Instance.FindShader(shader_name);
                                }
                                else
                                {
                                    shader_name = string.Empty;
                                    shader = ShaderManager.Instance.SceneTexShader;
                                }
                                cMat.shader = shader;

                                string texName = string.Empty;
                                // A missing "texture" entry leaves texName null, and the alpha
                                // name then becomes "_a".
                                mSceneMatTexInfoDic[group_string][matPath].TryGetValue("texture", out texName);
                                string alphaTexName = texName + "_a";

                                TextAsset rawTexture = mainAssetLoader.assetBundle.Load(texName, typeof(TextAsset)) as TextAsset;
                                TextAsset alphaTexture = mainAssetLoader.assetBundle.Load(texName + "_a", typeof(TextAsset)) as TextAsset;

                                // Without conversion, the TextAssets hold encoded image bytes for
                                // Texture2D.LoadImage; with RGBConvert.bConvert set, they go to
                                // ConvertToRGBByScene together with the material, the cache and
                                // both names.
                                if (!RGBConvert.bConvert)   //使用贴图资源，无rgb转换
                                {
                                    if (rawTexture == null)
                                    {
                                        QLog.Log(cMat.name + " Scene Texture is null !!!");
                                    }
                                    else
                                    {
                                        Texture2D t;
                                        if (!mDictTex.TryGetValue(texName, out t))
                                        {
                                            // LoadImage resizes the 1x1 placeholder to the image's
                                            // size; Apply(false, true) uploads it without
                                            // recomputing mipmaps and makes the texture no longer
                                            // readable, which frees its CPU-side copy.
                                            t = new Texture2D(1, 1);
                                            t.LoadImage(rawTexture.bytes);
                                            t.Apply(false, true);
                                            t.name = texName;
                                            cMat.mainTexture = t;

                                            mDictTex.Add(texName, t);
                                        }
                                        else
                                        {
                                            cMat.mainTexture = t;
                                        }
                                        if (alphaTexture == null)
                                        {
                                            QLog.Log(cMat.name + " Scene alpha Texture is null !!!");
                                        }
                                        else
                                        {
                                            // The alpha texture is bound to "_AlphaTex" only when
                                            // the shader name contains "Alpha"; otherwise an
                                            // existing alpha TextAsset is ignored.
                                            if (shader_name.Contains("Alpha"))
                                            {
                                                Texture2D ta;
                                                if (mDictTex.TryGetValue(alphaTexName, out ta))
                                                {
                                                    cMat.SetTexture("_AlphaTex", ta);
                                                }
                                                else
                                                {
                                                    ta = new Texture2D(1, 1);
                                                    ta.LoadImage(alphaTexture.bytes);
                                                    ta.Apply(false, true);
                                                    ta.name = alphaTexName;
                                                    cMat.SetTexture("_AlphaTex", ta);

                                                    mDictTex.Add(alphaTexName, ta);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (rawTexture == null)
                                    {
                                        QLog.Log(cMat.name + " Scene Texture is null !!!");
                                    }
                                    else if (shader_name.Contains("T1/Scene/Unlit/Texture"))
                                    {
                                        bool convertAlpha = false;
                                        byte[] rgbBytes = rawTexture.bytes;
                                        RGBConvert.ConvertToRGBByScene(rgbBytes, rgbBytes.Length, null, 0, convertAlpha, cMat, ref mDictTex, texName, alphaTexName);
                                    }
                                    else
                                    {
                                        if (alphaTexture != null)
                                        {
                                            byte[] aBytes = alphaTexture.bytes;
                                            if (aBytes.Length > 0)
                                            {
                                                bool convertAlpha = true;
                                                byte[] rgbBytes = rawTexture.bytes;
                                                RGBConvert.ConvertToRGBByScene(rgbBytes, rgbBytes.Length, aBytes, aBytes.Length, convertAlpha, cMat, ref mDictTex, texName, alphaTexName);
                                                // continue skips the colour-only conversion that
                                                // follows, which is meant for materials without a
                                                // usable alpha map.
                                                continue;
                                            }
                                        }
                                        // Without an alpha map, or with an empty one, the colour texture is converted alone.
                                        RGBConvert.ConvertToRGBByScene(rawTexture.bytes, rawTexture.bytes.Length, null, 0, false, cMat, ref mDictTex, texName, alphaTexName);
                                    }
                                }
                            }
                        }

                    }
                    mDictTex.Clear();

                }
                else if (mainAssetLoader.assetParams[0].ToString().Contains("_mesh"))
                {
                    // Same model-type rule as for "_mats"; each listed mesh is loaded from the
                    // bundle by name, and the results are not kept here.
                    string model_string = mainAssetLoader.assetParams[0].ToString().Split('_')[0];
                    if (mSceneFbxMatInfoDic[LoadingSceneName][model_string]["fbx"] != null)
                    {
                        List<string> fbx_name_list = mSceneFbxMatInfoDic[LoadingSceneName][model_string]["fbx"];
                        int cIndex = 0;
                        for (int icountf = fbx_name_list.Count; cIndex < icountf; cIndex++)
                        {
                            string meshPath = fbx_name_list[cIndex];
                            mainAssetLoader.assetBundle.Load(meshPath);
                        }
                    }
                }
            }
            LoaderBatch.BatchRefCount--;
        }
    }

    /// <summary>
    /// Instantiates the prefab under the root, static-batches each direct child whose lower-cased
    /// name does not contain "zudang", places the prefab from the scene's SceneModelInfo and raises
    /// OnSceneLoad. The prefab's parameter must be a key in SceneInfoList.
    /// </summary>
    void LoadSceneModelAsset(ref WWWLoader mainAssetLoader)
    {
        string sceneName = (string)mainAssetLoader.assetParams[0];
        GameObject mSceneModelPrefab = mainAssetLoader.Instantiate() as GameObject;
        mSceneModelPrefab.transform.parent = mSceneModelRootTransform;
        for (int i = 0; i < mSceneModelPrefab.transform.childCount; i++)
        {
            if (!mSceneModelPrefab.transform.GetChild(i).gameObject.name.ToLower().Contains("zudang"))
            {
                GameObject obj = mSceneModelPrefab.transform.GetChild(i).gameObject;
                // After Combine, the objects inside each combined child can no longer move
                // relative to one another.
                StaticBatchingUtility.Combine(obj);
            }
        }
        string modelname = mSceneModelPrefab.name;//加载出来的名字有"（Clone）",所以重新获取
        SceneModelInfo info = SceneInfoList[sceneName];
        // Local position is the stored offset plus (200, 0, 200), so a stored (10, 5, -20) gives
        // (210, 5, 180). Rotation takes the stored x, y, z and w directly as a quaternion.
        mSceneModelPrefab.transform.localPosition = new Vector3(200 + info.modelPosition_x, 0 + info.modelPosition_y, 200 + info.modelPosition_z);
        mSceneModelPrefab.transform.localRotation = new Quaternion(info.modelRotation_x, info.modelRotation_y, info.modelRotation_z, info.modelRotation_w);
        mSceneModelPrefab.transform.localScale = new Vector3(info.modelScale_x, info.modelScale_y, info.modelScale_z);
        // Only a renderer on the prefab's root object is changed; child renderers keep their own
        // shadow settings.
        if (mSceneModelPrefab.renderer != null)
        {
            mSceneModelPrefab.renderer.castShadows = false;
            mSceneModelPrefab.renderer.receiveShadows = true;
        }

        // Invoked without a null check, so a handler must be attached before LoadScene is called.
        OnSceneLoad();
    }

    /// <summary>
    /// Destroys the root and its prefab at once, then clears the config, placement and material
    /// tables and sceneKey; LoadingSceneName and isLoadSuccess keep their values.
    /// </summary>
    public void DestroyScene()
    {
        GameObject.DestroyImmediate(mSceneModelRoot);
        mSceneModelRootTransform = null;
        SceneConfigFile.Clear();
        mSceneFbxMatInfoDic.Clear();
        SceneInfoList.Clear();
        sceneKey = string.Empty;
        mSceneMatTexInfoDic.Clear();
    }
}

/*
 * Loads one scene's materials, mesh prefabs and lightmap through three separate batch loads, then
 * builds and static-batches the scene hierarchy. LoadSceneModel stores the scene key, clears three
 * completion flags and starts the three batches. Each batch callback fills shared state
 * (mSceneMatDic, mSceneModelDic or the lightmap settings), sets its own flag and calls
 * LoadSceneModelComplete, which starts the build coroutine only when all three flags are set. The
 * build reads the scene's layout protos, instantiates models with the cached materials, combines
 * each group, then clears the per-load caches and invokes OnSceneModelLoad. ReLoad must have
 * filled mSceneMatTexInfoDic, and other code must fill mSceneFbxMatInfoDic and
 * mSceneModelInfoProtoDic for the scene key, before a load.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using LuaInterface;
using LitJson;
public class SceneModelLoadManager : Singleton<SceneModelLoadManager>
{
    #region member

    /// <summary>
    /// Read from TerrainHelper at each use, so functions Lua sets later are called. Each use is
    /// guarded against null.
    /// </summary>
    private LuaFunction NotifyProgressStage { get { return TerrainHelper.GetInstance().NotifyProgressStage; } }
    private LuaFunction NotifyTipsStage { get { return TerrainHelper.GetInstance().NotifyTipsStage; } }

    /// <summary>
    /// Scene key, then scene type (the bundle asset name up to its first '_'), then "fbx" or "mat",
    /// then asset names. The mesh and material callbacks index the first two levels directly, so a
    /// missing key throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>> mSceneFbxMatInfoDic = new Dictionary<string, Dictionary<string, Dictionary<string, List<string>>>>();
    /// <summary>
    /// Filled by ReLoad from SceneMatInfo.txt. The "components_mats" entry maps each material name
    /// to its settings ("allinbundle", "shader", "texture").
    /// </summary>
    public Dictionary<string, Dictionary<string, Dictionary<string, string>>> mSceneMatTexInfoDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
    /// <summary>
    /// Root layout nodes per scene key; each node can hold child nodes in sceneModelInfoList.
    /// </summary>
    public Dictionary<string, List<SceneModelInfoProto>> mSceneModelInfoProtoDic = new Dictionary<string, List<SceneModelInfoProto>>();

    /// <summary>
    /// Mesh prefabs by asset name, filled by LoadMeshComplete and cleared by SceneModelLoadEnd
    /// after each build.
    /// </summary>
    public Dictionary<string, GameObject> mSceneModelDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Survives between loads until ClearSceneModelInfo, so later loads skip materials that are
    /// already here.
    /// </summary>
    public Dictionary<string, Material> mSceneMatDic = new Dictionary<string, Material>();

    /// <summary>
    /// Group objects gathered while building, each passed to StaticBatchingUtility.Combine, then
    /// cleared in SceneModelLoadEnd.
    /// </summary>
    public List<GameObject> mCombineGroupList = new List<GameObject>();

    /// <summary>
    /// The three flags are reset by LoadSceneModel and each is set by one batch callback.
    /// </summary>
    private bool mLoadingMatComplete = false;
    private bool mLoadingMeshComplete = false;
    private bool mLoadingLightMapComplete = false;

    private string mLoadingSceneName = string.Empty;
    /// <summary>
    /// Counts materials created since the last frame yield. LoadOneSceneMatAsset increments it and
    /// LoadMatComplete resets it. It is not reset when a load begins, so a leftover count carries
    /// into the next load.
    /// </summary>
    private int mTmpParseMatCnt = 0;
    public delegate void SceneModelLoadComplete();
    /// <summary>
    /// Invoked from SceneModelLoadEnd after a build finishes.
    /// </summary>
    public SceneModelLoadComplete OnSceneModelLoad;

    #endregion
    
    /// <summary>
    /// The read is outside the try, so only a failure to parse the versioned file falls back to the
    /// copy in streaming assets. The fallback parse has no guard of its own.
    /// </summary>
    public void ReLoad()
    {
        QLog.Log("SceneModelLoadManager Reload");
        {
            // Cleared first, so an exception in the fallback leaves the dictionary empty instead
            // of holding the previous data.
            mSceneMatTexInfoDic.Clear();
            // CommonConst.StringBuffer is shared across methods, so it is emptied before every
            // use.
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("/misc/{0}/SceneMatInfo.txt",CommonProxy.GetPlatForm());
   
            string json = System.Text.Encoding.UTF8.GetString(CommonProxy.ReadFileWithVersion(CommonConst.StringBuffer.ToString()));

            try
            {
                mSceneMatTexInfoDic = JsonMapper.ToObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(json);
            }
            catch (Exception e)
            {
                QLog.Log("Error: Load File SceneMatInfo.txt : {0}", e.Message);
                QLog.Log("Reloading SceneMatInfo.txt from streamingasset");
                json = System.Text.Encoding.UTF8.GetString(FileHelperEx.Instance.ReadAllBytesInStreamingAsset("misc/"+CommonProxy.GetPlatForm() +"/SceneMatInfo.txt"));
                mSceneMatTexInfoDic = JsonMapper.ToObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(json);
            }
        }
    }

    /// <summary>
    /// After this, GetSceneMaterial misses for every name, so the next load creates all materials
    /// again.
    /// </summary>
    public void ClearSceneModelInfo()
    {
        mSceneModelDic.Clear();
        mCombineGroupList.Clear();
        mSceneMatDic.Clear();
    }

    /// <summary>
    /// Returns null both for an absent name and for an entry whose Material compares equal to null,
    /// which includes destroyed Unity objects.
    /// </summary>
    public Material GetSceneMaterial(string matName)
    {
        Material mat = null;
        if (mSceneMatDic.TryGetValue(matName, out mat) && mat != null)
        {
            return mat;
        }
        return null;
    }

    /// <summary>
    /// Empty names and null materials are ignored. For a repeated name the latest material replaces
    /// the earlier one.
    /// </summary>
    public void AddSceneMaterial(string matName, Material mat)
    {
        if (string.IsNullOrEmpty(matName) || mat == null)
        {
            return;
        }
        mSceneMatDic[matName] = mat;
    }

    public void LoadSceneModel(string scenekey)
    {
        QLog.Log("[key-path] [ChangeScene] 3.2 - Load scene model begin {0}", scenekey);

        StatManager.PerformanceModule.Instance.ProccessMemMark("[ChangeScene] LoadSceneModel Begin: ");
        StatHelper.Instance().BeginTimer("load_scene_model");

        // The flags are cleared before any batch is created, because any batch callback may call
        // LoadSceneModelComplete.
        mLoadingSceneName = scenekey;
        mLoadingLightMapComplete = false;
        mLoadingMatComplete = false;
        mLoadingMeshComplete = false;
        // The call order does not matter for completion, because each callback sets only its own
        // flag.
        CreateSceneMatsAsset();
        CreateSceneMeshAsset();
        CreateSceneLightMapAsset();

    }

    private void CreateSceneMeshAsset()
    {
        // The callback runs LoadMeshComplete with the finished batch.
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader((b) =>
        {
            LoadMeshComplete(b);
        });

        batch.SetBatchName("SceneMeshLoad");

        // If the scene key is absent, the batch is committed with no loaders.
        if (mSceneFbxMatInfoDic.ContainsKey(mLoadingSceneName))
        {
            string[] arr = TerrainHelper.GetInstance().GetComponentsTypeList(mLoadingSceneName);
            int i = 0;
            for (int length = arr.Length; i < length; i++)
            {

                string bundleName = CommonProxy.GetAssetPath(arr[i]);

                // Only bundle paths containing "_mesh" are queued here; "_mats" paths go to the
                // material batch.
                if (!bundleName.Contains("_mesh")) continue;

                DependentWWWAssetLoader assetLoader = BatchManager.instance.AddDependentLoaderToBatch(batch, bundleName);
                // The callback reads this name back as assetParams[0]. For example,
                // "a/forest_mesh.unity3d" gives "forest_mesh", and its prefix "forest" selects the
                // scene type.
                assetLoader.MainLoader.assetParams.Add(Path.GetFileNameWithoutExtension(bundleName));
            }
        }

        batch.CmpInsertElementToBatch();

    }

    private void CreateSceneMatsAsset()
    {
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader((b) =>
        {
            // Run as a coroutine so that material creation can be spread over several frames.
            CommonProxy.StartCoroutineFunc(LoadMatComplete(b));
        });

        batch.SetBatchName("SceneMatsLoad");

        if (mSceneFbxMatInfoDic.ContainsKey(mLoadingSceneName))
        {

            string[] arr = TerrainHelper.GetInstance().GetComponentsTypeList(mLoadingSceneName);
            int i = 0;
            for (int length = arr.Length; i < length; i++)
            {
                string bundleName = CommonProxy.GetAssetPath(arr[i]);

                // Only bundle paths containing "_mats" are queued, and each gets its file name as
                // its first parameter, the same way as the mesh batch.
                if (!bundleName.Contains("_mats")) continue;

                DependentWWWAssetLoader assetLoader = BatchManager.instance.AddDependentLoaderToBatch(batch, bundleName);
                assetLoader.MainLoader.assetParams.Add(Path.GetFileNameWithoutExtension(bundleName));
            }
        }

        batch.CmpInsertElementToBatch();

    }

    private void CreateSceneLightMapAsset()
    {
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader((b) =>
        {
            LoadLightMapComplete(b);
        });

        batch.SetBatchName("SceneLightMapLoad");
        // The lightmap batch holds a single bundle and adds no asset parameters, because
        // LoadLightMapComplete does not read any.
        string lightMapFileName = TerrainHelper.GetInstance().GetLightMapFileBundle(mLoadingSceneName);
        string bundleName = CommonProxy.GetAssetPath(lightMapFileName);
        BatchManager.instance.AddDependentLoaderToBatch(batch, bundleName);

        batch.CmpInsertElementToBatch();
    }

    /// <summary>
    /// 单个场景的批次加载完成
    /// </summary>
    void LoadLightMapComplete(WWWLoaderBatch batch)
    {
        // An invalid batch returns without setting the flag, so the scene build never starts for
        // this load.
        if (!WWWLoaderBatch.CheckBatchValid(batch))
        {
            QLog.Log("Load Light map error");
            return;
        }

        for (int i = 0; i < batch.dependentLoaderQueue.Count; ++i)
        {
            DependentWWWAssetLoader item = batch.dependentLoaderQueue[i];

            // A null entry releases the batch and returns early, also leaving the flag unset.
            if (item == null)
            {
                batch.BatchRefCount--;
                return;
            }

            WWWLoader mainAssetLoader = item.GetMainAssetLoader();
            if (mainAssetLoader != null)
            {
                // Only the asset named "LightmapFar-0" is read from each bundle.
                Texture2D lightMapTex = mainAssetLoader.assetBundle.Load("LightmapFar-0") as Texture2D;

                if (lightMapTex != null)
                {
                    LightmapData lightMapData = new LightmapData();
                    lightMapData.lightmapFar = lightMapTex;

                    TerrainHelper.mainscene_lightmap_data = lightMapData;
                    // Replaces the whole lightmap array with one entry, so only renderers whose
                    // lmindex is 0 sample this texture.
                    LightmapSettings.lightmaps = new LightmapData[1] { lightMapData };
                    QLog.Log("[key-path] [ChangeScene] 3.3 - Load scene lightmap end");

                }
                else
                {
                    QLog.LogWarning("Error : cann't load lightmap file!");
                }
            }
        }
        // The batch is released once, after every entry has been handled.
        batch.BatchRefCount--;

        mLoadingLightMapComplete = true;
        LoadSceneModelComplete();
    }

    void LoadMeshComplete(WWWLoaderBatch batch)
    {
        if (!WWWLoaderBatch.CheckBatchValid(batch))
        {
            QLog.Log("Load Mesh error");
            return;
        }

        for (int i = 0; i < batch.dependentLoaderQueue.Count; ++i)
        {
            DependentWWWAssetLoader item = batch.dependentLoaderQueue[i];

            // A missing or parameterless entry ends the callback without setting the flag.
            if (item == null || item.MainLoader.assetParams == null || item.MainLoader.assetParams.Count < 1)
            {
                batch.BatchRefCount--;
                return;
            }

            WWWLoader mainAssetLoader = item.GetMainAssetLoader();
            string parmName = mainAssetLoader.assetParams[0].ToString();
            // For example, "forest_mesh" gives the scene type "forest".
            string sceneType = parmName.Split('_')[0];

            if (mainAssetLoader != null)
            {

                List<string> nameList = null;
                // Only the "fbx" list is used here; the "mat" list of the same scene type is
                // handled by LoadMatComplete.
                if (mSceneFbxMatInfoDic[mLoadingSceneName][sceneType].TryGetValue("fbx", out nameList) && nameList != null)
                {
                    for (int m = 0; m < nameList.Count; m++)
                    {
                        // An asset that is not in the bundle is stored as null, and
                        // CreateOneMeshGameObject later skips any node that names it.
                        mSceneModelDic[nameList[m]] = mainAssetLoader.assetBundle.Load(nameList[m]) as GameObject;
                    }

                }


            }
        }
        batch.BatchRefCount--;
        mLoadingMeshComplete = true;
        LoadSceneModelComplete();
    }

    IEnumerator LoadMatComplete(WWWLoaderBatch batch)
    {
        if (!WWWLoaderBatch.CheckBatchValid(batch))
        {
            QLog.Log("Load Mat error");
            yield break;
        }
        // Requires ReLoad to have produced a "components_mats" entry; otherwise the indexer
        // throws.
        Dictionary<string, Dictionary<string, string>> componentsDic = mSceneMatTexInfoDic["components_mats"];
        Shader defaultSceneShader = Singleton<ShaderManager>.Instance.SceneTexShader;

        for (int i = 0; i < batch.dependentLoaderQueue.Count; ++i)
        {
            DependentWWWAssetLoader item = batch.dependentLoaderQueue[i];

            if (item == null || item.MainLoader.assetParams == null || item.MainLoader.assetParams.Count < 1)
            {
                batch.BatchRefCount--;
                yield break;
            }
            WWWLoader mainAssetLoader = item.GetMainAssetLoader();
            if (mainAssetLoader != null)
            {
                string parmName = mainAssetLoader.assetParams[0].ToString();
                string sceneType = parmName.Split('_')[0];
                // Texture cache per bundle, so materials from the same bundle share a decoded
                // texture.
                Dictionary<string, Texture2D> loadedDic = new Dictionary<string, Texture2D>();


                List<string> matList;


                if (mSceneFbxMatInfoDic[mLoadingSceneName][sceneType].TryGetValue("mat", out matList) && matList != null)
                {

                    int index = 0;
                    int nMax = matList.Count;
                    
                    while (index < nMax)
                    {
                        // Materials already cached from an earlier bundle or load are skipped and
                        // do not count toward the per-frame budget.
                        if (GetSceneMaterial(matList[index])==null) {
                            LoadOneSceneMatAsset(mainAssetLoader, componentsDic, loadedDic, matList[index], defaultSceneShader);
                            // 一帧载入的材质超过数目就下一帧再载入
                            int matCntOneFrame = HardWareQuality.GetParseSceneMatCntPerFrame();
                            // For example, with a budget of 5, the fifth material created makes
                            // the coroutine yield one frame and resets the count to 0.
                            if (mTmpParseMatCnt >= matCntOneFrame)
                            {
                                mTmpParseMatCnt = 0;
                                yield return 0;
                            }
                        }
                        index ++;
                    }
                }
                loadedDic.Clear();

            }
        }
        // The flag is set before the extra one-frame yield, and the completion check runs after
        // it.
        batch.BatchRefCount--;
        mLoadingMatComplete = true;
        yield return 0;
        LoadSceneModelComplete();
    }

    /// <summary>
    /// A material comes from one of three paths: a prebuilt material in the bundle, a new material
    /// with a texture loaded directly from the bundle (iOS), or a new material with a texture
    /// decoded or converted from raw bytes.
    /// </summary>
    void LoadOneSceneMatAsset(WWWLoader mainAssetLoader, Dictionary<string, Dictionary<string, string>> componentsDic, Dictionary<string, Texture2D> loadedDic, string matName, Shader defaultSceneShader)
    {
        string shaderName = string.Empty;
        string textureName = string.Empty;
        Shader shader = defaultSceneShader;
        // A material without settings is logged and skipped, and the frame counter is not
        // incremented.
        if (!componentsDic.ContainsKey(matName))
        {
            QLog.Log("[keypath  error!] componentsDic don't contain mat:{0}", matName);
            return;
        }

        string allInBundle = string.Empty;
        // "allinbundle" equal to "true" takes the prebuilt material as it is, with no shader or
        // texture setup. AddSceneMaterial drops it if the load returned null.
        if(componentsDic[matName].TryGetValue("allinbundle",out allInBundle) && allInBundle == "true")//material in bundle
        {
            Material mat = mainAssetLoader.assetBundle.Load(matName, typeof(Material)) as Material;
            mTmpParseMatCnt ++;
            AddSceneMaterial(matName, mat);
            return;
        }
               
        // Without a "shader" setting, the default scene shader from ShaderManager is kept.
        if (componentsDic[matName].TryGetValue("shader", out shaderName))
        {
            shader = Singleton<ShaderManager>.Instance.FindShader(shaderName);
        }
        
        Material material = new Material(shader);
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("scene_{0}", matName);
        material.name = CommonConst.StringBuffer.ToString();
        
        // A missing "texture" setting leaves textureName null, because TryGetValue clears its out
        // parameter on a miss.
        componentsDic[matName].TryGetValue("texture", out textureName);
        // On iOS the texture is stored in the bundle as a Texture2D. Other platforms store raw
        // bytes as a TextAsset and decode or convert them here.
        if (CommonProxy.GetPlatForm().Equals("ios"))
        {
            Texture2D m_tex2D =  mainAssetLoader.assetBundle.Load(textureName, typeof(Texture2D)) as Texture2D;
            material.mainTexture = m_tex2D;
        }
        else
        {
            if (RGBConvert.bSceneConvert)
            {
                LoadTextureByConvert(mainAssetLoader, shaderName, material, loadedDic, textureName, defaultSceneShader);
            }
            else
            {
                LoadTextureDirect(mainAssetLoader, shaderName, material, loadedDic, textureName, defaultSceneShader);
            }
        }

        // Counted and cached even when its texture failed to load, leaving the material without a
        // main texture.
        mTmpParseMatCnt ++;
        AddSceneMaterial(matName, material);
    }

    void LoadSceneModelComplete()
    {
        if (mLoadingLightMapComplete && mLoadingMatComplete && mLoadingMeshComplete)
        {
            // Starts the build only when all three flags are set.
            CommonProxy.StartCoroutineFunc(LoadSceneMesh());
        }
    }

    IEnumerator LoadSceneMesh()
    {
        if (NotifyProgressStage != null)
        {
            NotifyProgressStage.Call("LoadSceneMesh");
        }

        List<SceneModelInfoProto> sceneModelInfoProtoList = new List<SceneModelInfoProto>();
        // Needs protos for the scene and a scene root. Otherwise only a warning is logged, and
        // SceneModelLoadEnd and OnSceneModelLoad never run for this load.
        if (mSceneModelInfoProtoDic.TryGetValue(mLoadingSceneName, out sceneModelInfoProtoList) && sceneModelInfoProtoList != null && TerrainHelper.GetInstance().SceneRoot != null)
        {
            // The whole object tree is built in one frame, then the coroutine yields before
            // combining.
            CreateGroupMeshGameObject(sceneModelInfoProtoList, TerrainHelper.GetInstance().SceneRootTransform);
            yield return 0;
            for (int i = 0; i < mCombineGroupList.Count; i++)
            {
                if (NotifyProgressStage != null)
                {
                    NotifyProgressStage.Call("LoadSceneMesh", i);
                }
                StaticBatchingUtility.Combine(mCombineGroupList[i]);
                // Yields after every fourth group (i = 3, 7, 11, …) to limit the work done in one
                // frame.
                if (i % 4 == 3)
                {
                    yield return 0;
                }
            }
            if (NotifyProgressStage != null)
            {
                NotifyProgressStage.Call("LoadSceneMeshEnd");
            }
            yield return 0;
            SceneModelLoadEnd();
        }
        else
        {
            QLog.LogWarning("Error: [ChangeScene] 3.2.1 -  Load scene model error!");
        }

        yield break;
    }

    /// <summary>
    /// Recursive through CreateOneMeshGameObject, which calls back here for each node that has
    /// children.
    /// </summary>
    void CreateGroupMeshGameObject(List<SceneModelInfoProto> sceneModelInfoDic, Transform parent)
    {
        int nMax = sceneModelInfoDic.Count;
        for (int i = 0; i < nMax; i++)
        {
            CreateOneMeshGameObject(sceneModelInfoDic[i], parent);
        }
    }

    void CreateOneMeshGameObject(SceneModelInfoProto msi, Transform parent)
    {
        List<SceneModelInfoProto> msiList = msi.sceneModelInfoList;

        Vector3 position = new Vector3(msi.px, msi.py, msi.pz);
        Quaternion rotation = new Quaternion(msi.rx, msi.ry, msi.rz, msi.rw);
        Vector3 localScale = new Vector3(msi.sx, msi.sy, msi.sz);
        // Per-instance lightmap scale and offset, applied together with lmindex to the renderer.
        Vector4 lightmapTilingOffset = new Vector4(msi.loffsetx, msi.loffsety, msi.loffsetz, msi.loffsetw);

        GameObject go = null;

        if (msi.type.Equals("Model"))
        {
            GameObject goModle;
            // A model whose prefab is missing or null is skipped together with its whole subtree.
            if (mSceneModelDic.TryGetValue(msi.name, out goModle) && goModle != null)
            {
                go = GameObject.Instantiate(goModle) as GameObject;

                MeshRenderer mr = go.GetComponent<MeshRenderer>();
                if (mr != null)
                {
                    // If the proto's material is not cached, the prefab's own material is kept.
                    Material mat = GetSceneMaterial(msi.mat);
                    if (mat != null)
                    {
                        mr.sharedMaterial = mat;
                    }
                    mr.lightmapTilingOffset = lightmapTilingOffset;
                    mr.lightmapIndex = msi.lmindex;
                }

                MeshFilter mf = go.GetComponent<MeshFilter>();
                if (mf != null)
                {
                    // Changes the shared mesh asset, so every instance of the prefab loses these
                    // channels. The name checks still work on the instance's "(Clone)" name,
                    // because they test for a substring.
                    mf.sharedMesh.tangents = null;
                    if (!go.name.Contains("needColor"))
                    {
                        mf.sharedMesh.colors = null;
                        mf.sharedMesh.colors32 = null;
                    }
                    if (!go.name.Contains("needNormal"))
                    {
                        mf.sharedMesh.normals = null;
                    }
                }

                Animation ani = go.GetComponent<Animation>();
                if (ani != null)
                {
                    // Animations and mesh colliders are removed from every instantiated model.
                    GameObject.DestroyImmediate(ani, true);
                }

                MeshCollider mc = go.GetComponent<MeshCollider>();
                if (mc != null)
                {
                    GameObject.DestroyImmediate(mc, true);
                }
            }
            else
            {
                return;
            }
        }
        else if (msi.type.Equals("EmptyGameObject"))
        {
            go = new GameObject(msi.name);
        }
        // Renaming drops the "(Clone)" suffix that Instantiate adds.
        go.name = msi.name;
        go.layer = msi.layer;

        Transform selfTransform = go.transform;
        // Set while the object has no parent. Assigning Transform.parent afterwards keeps world
        // position, rotation and scale, so these proto values act as world-space values.
        selfTransform.localPosition = position;
        selfTransform.localRotation = rotation;
        selfTransform.localScale = localScale;
        selfTransform.parent = parent;

        // Leaf nodes are never added to the combine list, not even empty ones.
        if (msiList == null || msiList.Count == 0)
        {
            return;
        }

        CreateGroupMeshGameObject(msiList, selfTransform);

        // Only group objects that have children are combined. They are added after their subtree,
        // so inner groups come before outer ones in the list.
        if (msi.type.Equals("EmptyGameObject"))
        {
            mCombineGroupList.Add(go);
        }
    }

    /// <summary>
    /// Converts raw bytes through RGBConvert. A separate alpha texture named "&lt;texture&gt;_a" is
    /// looked up only when the material's shader has an _AlphaTex property.
    /// </summary>
    void LoadTextureByConvert(WWWLoader mainAssetLoader, string shaderName, Material mat, Dictionary<string, Texture2D> loadedDic, string textureName, Shader defaultSceneShader)
    {
        string alphaName = string.Empty;
        TextAsset imageBytes = mainAssetLoader.assetBundle.Load(textureName, typeof(TextAsset)) as TextAsset;
        if (imageBytes == null)
        {
            QLog.LogWarning("Error: Scene Texture is null !!! mat = {0}", mat.name);
            return;
        }
        bool hasAlphaTex = false;
        if(mat.HasProperty("_AlphaTex"))
        {
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("{0}_a", textureName);
            alphaName = CommonConst.StringBuffer.ToString();

            TextAsset alphaBytes = mainAssetLoader.assetBundle.Load(alphaName, typeof(TextAsset)) as TextAsset;
            if (alphaBytes != null)
            {
                byte[] radw256 = alphaBytes.bytes;
                // The alpha path is taken only when the alpha asset exists and is non-empty.
                if (radw256.Length > 0)
                {
                    hasAlphaTex = true;
                    byte[] rgbdw256 = imageBytes.bytes;
                    RGBConvert.ConvertToRGBByScene(rgbdw256, rgbdw256.Length, radw256, radw256.Length, hasAlphaTex, mat, ref loadedDic, textureName, alphaName);
                }
            }

            // The shader supports alpha but no alpha data was found, so the material falls back to
            // the default scene shader.
            if (!hasAlphaTex)
            {
                mat.shader = defaultSceneShader;
            }
        }

        // Reached when the shader lacks _AlphaTex or alpha data was missing; the RGB data is
        // converted without alpha.
        if (!hasAlphaTex)
        {
            byte[] rgbdw256 = imageBytes.bytes;
            RGBConvert.ConvertToRGBByScene(rgbdw256, rgbdw256.Length, null, 0, hasAlphaTex, mat, ref loadedDic, textureName, alphaName);
        }
    }

    /// <summary>
    /// Decodes encoded image bytes with Texture2D.LoadImage, which resizes the 1×1 placeholder.
    /// Apply(false, true) skips mipmap updates and frees the CPU copy of the pixels.
    /// </summary>
    void LoadTextureDirect(WWWLoader mainAssetLoader, string shaderName, Material mat, Dictionary<string, Texture2D> loadedDic, string textureName, Shader defaultSceneShader)
    {
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}_a", textureName);
        string bAlphaName = CommonConst.StringBuffer.ToString();

        TextAsset textureAsset = mainAssetLoader.assetBundle.Load(textureName, typeof(TextAsset)) as TextAsset;
        TextAsset alphaAsset = mainAssetLoader.assetBundle.Load(bAlphaName, typeof(TextAsset)) as TextAsset;

        if (textureAsset == null)
        {
            QLog.LogWarning("Error: Scene Texture is null !!! mat = {0}", mat.name);
            return;
        }
        
        Texture2D tex = null;

        // A texture already decoded for another material in the same bundle is reused.
        if (loadedDic.TryGetValue(textureName, out tex))
        {
            mat.mainTexture = tex;
        }
        else
        {
            tex = new Texture2D(1, 1);
            tex.LoadImage(textureAsset.bytes);
            tex.Apply(false, true);
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("scene_{0}", textureName);
            tex.name = CommonConst.StringBuffer.ToString();
            mat.mainTexture = tex;
            loadedDic.Add(textureName, tex);
        }
        // Alpha is applied only when "<texture>_a" exists and the configured shader name contains
        // "Alpha"; otherwise the shader is replaced by the default one.
        if (alphaAsset == null)
        {
            mat.shader = defaultSceneShader;
        }
        else
        {
            if (string.IsNullOrEmpty(shaderName) || !shaderName.Contains("Alpha"))
            {
                mat.shader = defaultSceneShader;
            }
            else
            {
                Texture2D alpTex = null;
                // Alpha textures are cached under their "_a" name, separately from the main
                // texture.
                if (loadedDic.TryGetValue(bAlphaName, out alpTex))
                {
                    mat.SetTexture("_AlphaTex", alpTex);
                }
                else
                {
                    alpTex = new Texture2D(1, 1);
                    alpTex.LoadImage(alphaAsset.bytes);
                    alpTex.Apply(false, true);
                    CommonConst.StringBuffer.Length = 0;
                    CommonConst.StringBuffer.AppendFormat("scene_{0}", bAlphaName);
                    alpTex.name = CommonConst.StringBuffer.ToString();
                    mat.SetTexture("_AlphaTex", alpTex);
                    loadedDic.Add(bAlphaName, alpTex);
                }
            }
        }

    }

    /// <summary>
    /// Clears the prefabs and the group list but keeps mSceneMatDic, so materials persist into
    /// later loads. It then invokes the completion delegate and ends the timer started in
    /// LoadSceneModel.
    /// </summary>
    void SceneModelLoadEnd()
    {
        if (NotifyProgressStage != null)
        {
            NotifyProgressStage.Call("SceneModelLoadEnd");
        }

        mSceneModelDic.Clear();
        mCombineGroupList.Clear();

        OnSceneModelLoad();
        QLog.Log("[key-path] [ChangeScene] 3.4 - Load scene model end");

        StatHelper.Instance().EndTimer("load_scene_model");
        StatManager.PerformanceModule.Instance.ProccessMemMark("[ChangeScene]  LoadSceneModel End: ");
    }
}

/*
 * Loads the UI scene's lightmap and its per-component material and mesh bundles in one batch, then
 * builds the scene's object hierarchy from UISceneModelInfoList. LoadUIScene queues the bundles
 * listed by UISceneFbxMatInfo, and LoadUISceneComplete runs when the batch finishes. It sends each
 * bundle by its tag: material bundles build materials and cache them in SceneModelLoadManager,
 * mesh bundles fill mSceneModelDic with prefabs, and the lightmap bundle sets
 * LightmapSettings.lightmaps. CreateMeshGameObject then instantiates the tree under a new root,
 * statically batches its groups and fires OnUISceneModelLoad. UISceneFbxMatInfo and
 * UISceneModelInfoList must be filled before LoadUIScene, and the prefab and group lists are
 * cleared after each load.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UISceneLoadManager : Singleton<UISceneLoadManager>
{
    //加载结束回调
    public delegate void UISceneModelLoadComplete();
    /// <summary>
    /// Invoked from LoadUISceneComplete once the hierarchy has been built and batched, before
    /// mSceneModelDic and mCombineGroupList are cleared.
    /// </summary>
    public UISceneModelLoadComplete OnUISceneModelLoad;

    public GameObject UISceneRoot;

    //主界面底图信息
    public List<SceneModelInfoProto> UISceneModelInfoList = new List<SceneModelInfoProto>();
    /// <summary>
    /// Keyed by component name; each inner dictionary holds an "fbx" list of prefab names and a
    /// "mat" list of material names. The completion handler recovers the key by splitting the
    /// bundle name at '_' and taking the first piece, so a key must not contain '_'.
    /// </summary>
    public Dictionary<string, Dictionary<string, List<string>>> UISceneFbxMatInfo
        = new Dictionary<string, Dictionary<string, List<string>>>();

    /// <summary>
    /// Maps an fbx name to the prefab loaded from a mesh bundle; CreateMeshGameObject looks nodes
    /// up here by model.name.
    /// </summary>
    public Dictionary<string, GameObject> mSceneModelDic = new Dictionary<string, GameObject>();//保存每个scene的mesh数据,释放时直接清空
    /// <summary>
    /// Holds EmptyGameObject nodes that received children; each one is passed to
    /// StaticBatchingUtility.Combine.
    /// </summary>
    public List<GameObject> mCombineGroupList = new List<GameObject>();//保存要combine的根节点

    /// <summary>
    /// Besides naming the lightmap bundle, its last character is parsed with int.Parse as the
    /// lightmap slot, both for LightmapSettings and for every renderer. A name ending in '2' uses
    /// slot 2.
    /// </summary>
    public static string now_uiscene_name = "uiscene";

    public void LoadUIScene()
    {
        // LoadUISceneComplete is the batch's completion callback.
        WWWLoaderBatch.BatchComplete onComplete = LoadUISceneComplete;
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(onComplete, null, null, null);
        batch.SetBatchName("UISceneLoad");
        if (createUISceneAsset(ref batch))
        {
            // With no dependent loaders queued, the batch is cleared instead of started.
            if (batch.totalDependentAssetNumInQueue < 1)
            {
                WWWLoaderBatch.ClearBatch(batch);
            }
            else
            {
                //插入的不再是Prefab，没有LoaderBatch
                batch.CmpInsertElementToBatch();
            }
        }
    }

    /// <summary>
    /// Queues one lightmap loader, then a _mats and a _mesh loader for each component, all at high
    /// priority. The first asset param of each loader is the tag that LoadUISceneComplete reads
    /// back, "lightmap" or the file name without extension. For key "rocks", the queued file is
    /// "components/rocks_mats.unity3d" with tag "rocks_mats".
    /// </summary>
    private bool createUISceneAsset(ref WWWLoaderBatch batch)
    {
        //一个组只会有一个lightmap
        string lightmapName = TerrainHelper.GetInstance().GetLightMapFileBundle(now_uiscene_name);
        string lightmapPath = CommonProxy.GetAssetPath(lightmapName);

        var lightmapBaseAssetLoader = BatchManager.instance.AddDependentLoaderToBatch(batch, lightmapPath, null, null, AssetPRI.DownloadPRI_High, false);
        lightmapBaseAssetLoader.MainLoader.assetParams.Add("lightmap");

        foreach (var data in UISceneFbxMatInfo)
        {
            // CommonConst.StringBuffer is shared by every method here, so it is emptied before
            // each new path is built.
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("components/{0}_mats.unity3d", data.Key);
            string fileName = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());
            var componentBaseAssetLoader = BatchManager.instance.AddDependentLoaderToBatch(batch, fileName, null, null, AssetPRI.DownloadPRI_High, false);
            componentBaseAssetLoader.MainLoader.assetParams.Add(Path.GetFileNameWithoutExtension(fileName));

            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("components/{0}_mesh.unity3d", data.Key);
            fileName = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());
            componentBaseAssetLoader = BatchManager.instance.AddDependentLoaderToBatch(batch, fileName, null, null, AssetPRI.DownloadPRI_High, false);
            componentBaseAssetLoader.MainLoader.assetParams.Add(Path.GetFileNameWithoutExtension(fileName));
        }

        return true;
    }

    public void  LoadUISceneComplete(WWWLoaderBatch LoaderBatch)
    {
        // The root is created before the validity check, so it exists even when the batch is
        // rejected.
        UISceneRoot = new GameObject("UIScene");

        if (!WWWLoaderBatch.CheckBatchValid(LoaderBatch))
        {
            return;
        }

        int loadCount = LoaderBatch.dependentLoaderQueue.Count;
        for (int i = 0; i < loadCount; ++i)
        {
            DependentWWWAssetLoader baseAssetLoader = LoaderBatch.dependentLoaderQueue[i];
            // A loader with no tag decrements the ref count and returns at once. The remaining
            // loaders, mesh building and the callback are all skipped.
            if (baseAssetLoader == null || baseAssetLoader.MainLoader.assetParams == null || baseAssetLoader.MainLoader.assetParams.Count < 1)
            {
                LoaderBatch.BatchRefCount--;
                return;
            }
            WWWLoader mainAssetLoader = baseAssetLoader.GetMainAssetLoader();
            if (mainAssetLoader != null)
            {
                string assetBundleName = mainAssetLoader.assetParams[0].ToString();
                // "_mats" is tested before "_mesh", and "lightmap" must match exactly. Any other
                // tag is ignored.
                if (assetBundleName.Contains("_mats"))
                {
                    LoadUISceneMatAsset(ref mainAssetLoader);
                }
                else if (assetBundleName.Contains("_mesh"))
                {
                    string componentName = assetBundleName.Split('_')[0];
                    // Dictionary indexers throw if the component or its "fbx" key is absent; only
                    // a null list is skipped.
                    if (UISceneFbxMatInfo[componentName]["fbx"] != null)
                    {
                        List<string> fbxNames = UISceneFbxMatInfo[componentName]["fbx"];
                        for (int j = 0; j < fbxNames.Count; j++)
                        {
                            // A name listed twice keeps the prefab from the last load.
                            mSceneModelDic[fbxNames[j]] = mainAssetLoader.assetBundle.Load(fbxNames[j]) as GameObject;
                        }
                    }
                }
                else if (assetBundleName.Equals("lightmap"))
                {
                    Texture2D nearTexture = mainAssetLoader.assetBundle.Load("LightmapFar-0") as Texture2D;
                    if (nearTexture != null)
                    {
                        LightmapData lightDataFar = new LightmapData();
                        lightDataFar.lightmapFar = nearTexture;
                        int light_index = int.Parse(now_uiscene_name.Substring(now_uiscene_name.Length- 1));
                        // The array runs up to the UI slot: slot 0 keeps the main scene lightmap,
                        // slots in between are empty, and the UI lightmap takes the last slot.
                        // With index 2 this gives [main, empty, ui]. With index 0 the UI lightmap
                        // replaces the main one in slot 0.
                        LightmapData[] datas = new LightmapData[light_index + 1];
                        datas[0] = TerrainHelper.mainscene_lightmap_data;
                        for(int j = 1; j < datas.Length; j++)
                        {
                            datas[j] = new LightmapData();
                        }
                        datas[light_index] = lightDataFar;
                        LightmapSettings.lightmaps = datas;
                    }
                    else
                    {
                        QLog.LogWarning("Error : cann't load lightmap file!");
                    }
                }
            }
        }

        // Runs after every bundle is processed, so the materials and prefabs the nodes need are
        // already cached.
        LoadUISceneMesh(); 
        OnUISceneModelLoad.Invoke();

        LoaderBatch.BatchRefCount--;

        // The prefab references are dropped after instantiation, so building again needs a fresh
        // load.
        mSceneModelDic.Clear();
        mCombineGroupList.Clear();


        QLog.Log("[key-path] [ui_scene] Load success !  {0}", now_uiscene_name);
    }

    /// <summary>
    /// Combining happens only after the whole tree is built and parented, so each group's batch
    /// covers all of its descendants.
    /// </summary>
    public void LoadUISceneMesh()
    {

        CreateMeshGameObject(UISceneModelInfoList, UISceneRoot.transform);

        for (int i = 0; i < mCombineGroupList.Count; i++)
        {
            StaticBatchingUtility.Combine(mCombineGroupList[i]);
        }

    }

    //由场景数据递归进行组合GameObject，在根节点挂载资源或节点信息
    public void CreateMeshGameObject(List<SceneModelInfoProto> SceneInfoList, Transform parent)
    {
        // These value types are reused across iterations; every field is set again before each
        // use.
        Vector3 pos = Vector3.zero;
        Quaternion quat = Quaternion.identity;
        Vector3 scale = Vector3.zero;
        Vector4 lightOffset = Vector4.zero;

        for (int i = 0, length = SceneInfoList.Count; i < length; i++)
        {
            SceneModelInfoProto model = SceneInfoList[i];
            List<SceneModelInfoProto> childModel = model.sceneModelInfoList;

            pos.Set(model.px, model.py, model.pz);
            quat.Set(model.rx, model.ry, model.rz, model.rw);
            scale.Set(model.sx, model.sy, model.sz);
            lightOffset.Set(model.loffsetx, model.loffsety, model.loffsetz, model.loffsetw);

            GameObject sceneModelObj = null;
            // Only "Model" and "EmptyGameObject" create objects. A node of any other type is
            // skipped together with its children.
            if (model.type.Equals("Model"))
            {
                GameObject modelPrb;
                // A missing or null prefab logs a warning, and the node and its whole subtree are
                // skipped.
                if (mSceneModelDic.TryGetValue(model.name, out modelPrb) && modelPrb != null)
                {
                    sceneModelObj = GameObject.Instantiate(modelPrb) as GameObject;

                    MeshRenderer render = sceneModelObj.GetComponent<MeshRenderer>();
                    if (render != null)
                    {
                        // The material comes from the SceneModelLoadManager cache that
                        // LoadUISceneMatAsset fills.
                        render.sharedMaterial = Singleton<SceneModelLoadManager>.GetInstance().GetSceneMaterial(model.mat);

                        // Uses the same slot that LoadUISceneComplete assigned the UI lightmap to.
                        render.lightmapIndex = int.Parse(now_uiscene_name.Substring(now_uiscene_name.Length - 1));
                        render.lightmapTilingOffset = lightOffset;
                    }

                    Animation anim = sceneModelObj.GetComponent<Animation>();
                    if (anim != null)
                    {
                        // Animation and MeshCollider components are stripped from each instance.
                        GameObject.DestroyImmediate(anim, true);
                    }

                    MeshCollider meshCpllider = sceneModelObj.GetComponent<MeshCollider>();
                    if (meshCpllider != null)
                    {
                        GameObject.DestroyImmediate(meshCpllider, true);
                    }
                }
                else
                {
                    QLog.LogWarning("{0} mSceneModelDic don't have  {1}", now_uiscene_name, model.name);
                }

            }
            else if (model.type.Equals("EmptyGameObject"))
            {
                sceneModelObj = new GameObject(model.name);
            }

            if (sceneModelObj == null)
            {
                continue;
            }

            sceneModelObj.name = model.name;

            Transform sceneModelTF = sceneModelObj.transform;
            // The pose is applied while the object is still unparented, so these values act in
            // world space; assigning Transform.parent afterwards keeps that world pose.
            sceneModelTF.localPosition = pos;
            sceneModelTF.localRotation = quat;
            sceneModelTF.localScale = scale;
            sceneModelTF.parent = parent;

            // Leaves do not recurse and are never added as combine roots.
            if (childModel == null || childModel.Count == 0)
            {
                continue;
            }

            CreateMeshGameObject(childModel, sceneModelTF);

            // A group is added after its subtree, so nested groups appear in the list before their
            // ancestors.
            if (model.type.Equals("EmptyGameObject"))
            {
                mCombineGroupList.Add(sceneModelObj);
            }
        }

    }


    /// <summary>
    /// For each material name of the bundle's component that is not already cached, either
    /// registers a material built into the bundle ("allinbundle" is "true") or builds one from the
    /// shader and texture entries in the "components_mats" info. loadedTexDic lives only for this
    /// call, so textures are shared only between materials of one bundle.
    /// </summary>
    public void LoadUISceneMatAsset(ref WWWLoader mainAssetLoader)
    {
        Dictionary<string, Texture2D> loadedTexDic = new Dictionary<string, Texture2D>();//查重图片，避免相同图片多个mat重复加载
        string componentName = mainAssetLoader.assetParams[0].ToString().Split('_')[0];
        // Indexing throws if "components_mats" or an entry for a material name is missing.
        Dictionary<string, Dictionary<string, string>> MatInfo = Singleton<SceneModelLoadManager>.GetInstance().mSceneMatTexInfoDic["components_mats"];
        if (UISceneFbxMatInfo[componentName]["mat"] != null)
        {
            List<string> matNames = UISceneFbxMatInfo[componentName]["mat"];
            for (int i = 0; i < matNames.Count; i++)
            {
                string eachMatName = matNames[i];
                Material mat = Singleton<SceneModelLoadManager>.GetInstance().GetSceneMaterial(eachMatName);
                // Materials already in the cache are left untouched.
                if (mat == null)
                {
                    string shaderName = string.Empty;
                    string textureName = string.Empty;
                    var SceneShader = Singleton<ShaderManager>.Instance.SceneTexShader;
                    // SceneTexShader is used when the info has no "shader" entry.
                    Shader mtlShader = SceneShader;
                    string value;

                    //是否为bundle内已经打好的材质
                    if (MatInfo[eachMatName].TryGetValue("allinbundle", out value) && value == "true")
                    {
                        Material AllinBundleMat = mainAssetLoader.assetBundle.Load(eachMatName, typeof(Material)) as Material;
                        Singleton<SceneModelLoadManager>.GetInstance().AddSceneMaterial(eachMatName, AllinBundleMat);
                        continue;
                    }
                    
                    if (MatInfo[eachMatName].TryGetValue("shader", out shaderName))
                    {
                        mtlShader = Singleton<ShaderManager>.Instance.FindShader(shaderName);
                    }
                    else
                    {
                        // A failed TryGetValue leaves the out value null; it is reset to empty so
                        // the Contains checks in the texture loaders receive a string.
                        shaderName = string.Empty;
                    }
                    mat = new Material(mtlShader);
                    CommonConst.StringBuffer.Length = 0;
                    CommonConst.StringBuffer.AppendFormat("scene_{0}", eachMatName);
                    mat.name = CommonConst.StringBuffer.ToString();
                    MatInfo[eachMatName].TryGetValue("texture", out textureName);

                    // On iOS the texture is loaded as a Texture2D asset. On other platforms the
                    // raw bytes are loaded as a TextAsset and decoded, through RGBConvert when
                    // bConvert is set and through Texture2D.LoadImage otherwise.
                    if (CommonProxy.GetPlatForm() == "ios")
                    {
                        //ios暂时没有打bytes，82类的设备没办法
                        Texture2D tex = mainAssetLoader.assetBundle.Load(textureName, typeof(Texture2D)) as Texture2D;
                        mat.mainTexture = tex;

                    }
                    else if (RGBConvert.bConvert == true)
                    {
                        LoadTextureByConvert(mainAssetLoader, shaderName, mat, loadedTexDic, textureName, SceneShader);
                    }
                    else
                    {
                        LoadTextureDirect(mainAssetLoader, shaderName, mat, loadedTexDic, textureName, SceneShader);
                    }

                    // Registered under the plain material name, the same key CreateMeshGameObject
                    // looks up through model.mat.
                    Singleton<SceneModelLoadManager>.GetInstance().AddSceneMaterial(eachMatName, mat);
                }
            }
        }
        loadedTexDic.Clear();
    }

    /// <summary>
    /// Shaders whose name contains T1/Scene/Unlit/Texture are converted without alpha. Other
    /// shaders use "{texture}_a" as the alpha source when it exists and is non-empty, and fall back
    /// to colour only otherwise. Texture "wall" pairs with alpha "wall_a".
    /// </summary>
    private void LoadTextureByConvert(WWWLoader mainAssetLoader, string shaderName, Material mat,
        Dictionary<string, Texture2D> loadedDic, string textureName, Shader defaultSceneShader)
    {
        string alphaTextureName = string.Empty;
        TextAsset textureAsset = mainAssetLoader.assetBundle.Load(textureName, typeof(TextAsset)) as TextAsset;
        if (textureAsset == null)
        {
            QLog.LogWarning("Error: Scene Texture is null !!! mat = {0}", mat.name);
            return;
        }

        if (shaderName.Contains("T1/Scene/Unlit/Texture"))
        {
            //texture模式，暂只考虑一个alpha的map上
            bool hasAlpha = false;
            byte[] textureContent = textureAsset.bytes;
            RGBConvert.ConvertToRGBByScene(textureContent, textureContent.Length, null, 0, hasAlpha, mat, ref loadedDic, textureName, alphaTextureName);
        }
        else
        {
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("{0}_a", textureName);
            alphaTextureName = CommonConst.StringBuffer.ToString();

            TextAsset alphaTextureAsset = mainAssetLoader.assetBundle.Load(alphaTextureName, typeof(TextAsset)) as TextAsset;
            if (alphaTextureAsset != null)
            {
                byte[] alphaTextureContent = alphaTextureAsset.bytes;
                if (alphaTextureContent.Length > 0)
                {
                    bool hasAlpha = true;
                    byte[] textureContent = textureAsset.bytes;
                    RGBConvert.ConvertToRGBByScene(textureContent, textureContent.Length, alphaTextureContent, alphaTextureContent.Length, hasAlpha, mat, ref loadedDic, textureName, alphaTextureName);
                    return;
                }
            }
            // Without an alpha map, or with an empty one, the colour texture is converted alone.
            RGBConvert.ConvertToRGBByScene(textureAsset.bytes, textureAsset.bytes.Length, null, 0, false, mat, ref loadedDic, textureName, alphaTextureName);
        }
    }


    /// <summary>
    /// Decodes the texture bytes with LoadImage and caches the result in loadedDic by name, so
    /// materials that share a texture share one Texture2D. The "{texture}_a" alpha map is attached
    /// as _AlphaTex only for shader names containing "Alpha".
    /// </summary>
    private void LoadTextureDirect(WWWLoader mainAssetLoader, string shaderName, Material mat,
        Dictionary<string, Texture2D> loadedDic, string textureName, Shader defaultSceneShader)
    {
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}_a", textureName);
        string alphaTextureName = CommonConst.StringBuffer.ToString();

        TextAsset textureAsset = mainAssetLoader.assetBundle.Load(textureName, typeof(TextAsset)) as TextAsset;
        TextAsset alphaTextureAsset = mainAssetLoader.assetBundle.Load(alphaTextureName, typeof(TextAsset)) as TextAsset;

        if (textureAsset == null)
        {
            QLog.LogWarning("Error: Scene Texture is null !!! mat = {0}", mat.name);
            return;
        }

        Texture2D tex2D = new Texture2D(1, 1);
        if (!loadedDic.TryGetValue(textureName,out tex2D))
        {
            tex2D = new Texture2D(1, 1);
            tex2D.LoadImage(textureAsset.bytes);
            // Apply with makeNoLongerReadable set to true releases the CPU-side copy once the
            // texture is uploaded.
            tex2D.Apply(false, true);

            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("uiscene_{0}", textureName);
            tex2D.name = CommonConst.StringBuffer.ToString();
            mat.mainTexture = tex2D;

            loadedDic.Add(textureName, tex2D);
        }
        else
        {
            mat.mainTexture = tex2D;
        }
        

        // The missing-alpha warning is logged before the shader check, so it appears for non-alpha
        // shaders as well.
        if (alphaTextureAsset == null)
        {
            QLog.LogWarning("Error: {0} Scene alpha Texture is null !!!", mat.name);
            return;
        }
        if (!shaderName.Contains("Alpha"))
        {
            return;
        }

        Texture2D alphaTex2D = new Texture2D(1, 1);
        // An alpha texture already decoded for another material of this bundle is reused.
        if (loadedDic.TryGetValue(alphaTextureName, out alphaTex2D))
        {
            mat.SetTexture("_AlphaTex", alphaTex2D);
        }
        else
        {
            alphaTex2D = new Texture2D(1, 1);
            alphaTex2D.LoadImage(alphaTextureAsset.bytes);
            alphaTex2D.Apply(false, true);

            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("uiscene_{0}", alphaTextureName);
            alphaTex2D.name = CommonConst.StringBuffer.ToString();
            mat.SetTexture("_AlphaTex", alphaTex2D);

            loadedDic.Add(alphaTextureName, alphaTex2D);
        }

        
    }
}

/*
 * Builds an NPC character from a VisualPropertyInfo by loading its bone, animation, mesh and
 * material assets asynchronously, then assembling one skinned GameObject from them.
 * CreateWithConfig queues every load into one batch, tagging each loader's assetParams with an
 * AssetType at [0] and a resource name at [1]; AssetLoadingComplete reads those tags to route each
 * result. Bone and animation results go into a SpawnData shared under mManagerKey, while mesh and
 * material go into mCurrentConfiguration under the single part key "body". Generate later turns a
 * READY SpawnData into a pooled template once, marks it Created, and hands out instances.
 * ChangeMaterial swaps the shared material on the instance last produced by Generate.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCSpawn : CharacterSpawn
{
    /// <summary>
    /// mManagerKey is not assigned here, yet every later SpawnData lookup depends on it.
    /// </summary>
    public NPCSpawn(int id, int sceneKey, EntityType eType, bool useDummyRes) 
    { 
        mId = id;
        mSceneKey = sceneKey;
        mEntityType = eType;
        mIsUseDummyRes = useDummyRes;
        SetSkinQuality();
    }

    /// <summary>
    /// The only part key this class uses. Mesh loading, material loading and Generate all read it,
    /// so they meet on the same CharacterElement. Because it is a public static field, changing it
    /// affects every NPCSpawn.
    /// </summary>
    public static string partName = "body";

    public override void CreateWithConfig(VisualPropertyInfo partNameList)
    {
        if (StatHelper.Instance().GetOpenLogModelDebug())
        {
            QLog.LogDebug("NPCSpawn->CreateWithConfig()");
        }
        
        // Read before the dummy check, so the absolute-path flag is recorded even when dummy
        // resources are used.
        if (partNameList != null)
        {
            mUseAbsolutePath = partNameList.getUseAbsolutePath();   //是否使用绝对路径
        }

        // Dummy resources skip all validation and real asset loading.
        if (mIsUseDummyRes)
        {
            LoadDummyAsset();
            return;
        }

        // Exactly one part and non-empty bone and animation names are required. meshName[0] and
        // materialName[0] are indexed further down without their own check.
        if (partNameList == null 
            || partNameList.partCount != 1
            || string.IsNullOrEmpty(partNameList.boneName)
            || string.IsNullOrEmpty(partNameList.animName))
        {
            QLog.LogWarning("Create Npc Spawn failed:invalid VisualPropertyInfo");
            return;
        }

        SpawnData npcSpawnData = Singleton<CharacterSpawnManager>.GetInstance().GetNpcSpawnData(mManagerKey);
        
        //构建bone资源路径
        mBoneName = partNameList.boneName;
        // AssetLoadingComplete runs when the batch finishes, and AssetNotFoundHandle is the
        // callback for assets that cannot be found.
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(AssetLoadingComplete, null, null, AssetNotFoundHandle);
        batch.SetBatchName("NPCSpawn");
        GameObject go = null;
        if(go == null)
        {
            // The bone loader is tagged BoneAsset plus the bone name. AssetLoadingComplete casts
            // [0] to AssetType and later steps cast [1] to string, so this two-entry layout must
            // be kept.
            string boneAssetPath = GetResPath(mBoneName);
            DependentWWWAssetLoader bondDependentWWWAssetLoader = BatchManager.instance.AddDependentLoaderToBatch(
                batch, 
                boneAssetPath, 
                null, 
                null, 
                AssetPRI.DownloadPRI_Common, 
                false);
            bondDependentWWWAssetLoader.MainLoader.assetParams.Add(AssetType.BoneAsset);
            bondDependentWWWAssetLoader.MainLoader.assetParams.Add(mBoneName);
        }
        else
        {
            npcSpawnData.mCharacterAssetSO = go;
        }

        //构建Animation资源路径
        string animationAssetPath = GetResPath(partNameList.animName);
        DependentWWWAssetLoader animationDependentWWWAssetLoader = BatchManager.instance.AddDependentLoaderToBatch(
            batch, 
            animationAssetPath, 
            null, 
            null, 
            AssetPRI.DownloadPRI_Common, 
            true);
        animationDependentWWWAssetLoader.MainLoader.assetParams.Add(AssetType.AnimationAsset);
        animationDependentWWWAssetLoader.MainLoader.assetParams.Add(partNameList.animName);

        //user original Mesh
        LoadElement(partName, partNameList.meshName[0], partNameList.materialName[0], batch);

        // When nothing ended up queued, the batch is cleared and the completion event fires at
        // once instead of waiting for AssetLoadingComplete.
        if (batch.totalDependentAssetNumInQueue < 1)
        {
            WWWLoaderBatch.ClearBatch(batch);
            CallLoadCompleteEvent();
        }
        else
        {
            batch.CmpInsertElementToBatch();
        }
    }

    /// <summary>
    /// Returns false only for dummy resources. On a cache miss it still returns true, although the
    /// material is applied later in ChangeMaterialLoadingComplete, or not at all if loading fails.
    /// </summary>
    public override bool ChangeMaterial(string materialAsset)
    {
        if (mIsUseDummyRes)
        {
            return false;
        }

        Material material = Singleton<CharacterSpawnManager>.GetInstance().GetMaterial(materialAsset);
        if (material == null)
        {
            string matPath = GetResPath(materialAsset);
            // No not-found handler is passed, so a missing material raises no dummy dispatch.
            WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(ChangeMaterialLoadingComplete, null, null, null);
            batch.SetBatchName("NPCChangeMaterial");
            DependentWWWAssetLoader texDependentWWWAssetLoader = BatchManager.instance.AddDependentLoaderToBatch(
                batch, 
                matPath, 
                null, 
                null, 
                AssetPRI.DownloadPRI_Common, 
                true);
            texDependentWWWAssetLoader.MainLoader.assetParams.Add(AssetType.TextureAsset);
            texDependentWWWAssetLoader.MainLoader.assetParams.Add(materialAsset);

            batch.CmpInsertElementToBatch();
        }
        else
        {
            ChangeMaterialInternal(material);
        }
        return true;
    }

    /// <summary>
    /// Releases the batch reference once on each exit for a non-null batch, except when
    /// CheckBatchValid rejects it. Each queued entry's material comes from the manager cache, or is
    /// built by SetEtcMaterial and added to the cache, and is then applied. A malformed entry ends
    /// the loop early, so later entries are not applied.
    /// </summary>
    public void ChangeMaterialLoadingComplete(WWWLoaderBatch batch)
    {
        if (mAlreadyDestroyed)
        {
            if (batch != null)
            {
                batch.BatchRefCount--;
            }
            return;
        }
        if (!WWWLoaderBatch.CheckBatchValid(batch))
        {
            return;
        }

        int loadAssetCount = batch.dependentLoaderQueue.Count;
        for (int index = 0; index < loadAssetCount; ++index)
        {
            DependentWWWAssetLoader dependentAssetLoader = batch.dependentLoaderQueue[index];
            if (dependentAssetLoader == null || dependentAssetLoader.MainLoader.assetParams == null || dependentAssetLoader.MainLoader.assetParams.Count < 2)
            {
                batch.BatchRefCount--;
                return;
            }

            WWWLoader mainAssetLoader = dependentAssetLoader.GetMainAssetLoader();
            string materialName = (string)mainAssetLoader.assetParams[1];

            Material matAsset = Singleton<CharacterSpawnManager>.GetInstance().GetMaterial(materialName);
            if (matAsset == null)
            {
                SetEtcMaterial(ref matAsset, mainAssetLoader, materialName, true);
                matAsset = Singleton<CharacterSpawnManager>.GetInstance().AddMaterial(materialName, matAsset);
            }
            ChangeMaterialInternal(matAsset);
        }

        batch.BatchRefCount--;
    }

    /// <summary>
    /// Applies the material only after Generate has stored an instance with a renderer in
    /// mCharacterAssetSO. Otherwise the call is silently ignored.
    /// </summary>
    private void ChangeMaterialInternal(Material mat)
    {
        if (mat != null && mCharacterAssetSO != null && mCharacterAssetSO.renderer != null)
        {
            mCharacterAssetSO.renderer.sharedMaterial = mat;
        }
    }

    /// <summary>
    /// Installs a fresh CharacterElement under partName, replacing any earlier one. The mesh is
    /// always queued for loading, while the material is taken from the manager cache when present
    /// and queued only on a miss.
    /// </summary>
    protected override bool LoadElement(string partName, string partNameAsset, string materialAsset, WWWLoaderBatch batch)
    {
        CharacterElement element = new CharacterElement();
        mCurrentConfiguration[partName] = element;

        // Mesh and material load at low priority, while bone and animation in CreateWithConfig use
        // DownloadPRI_Common.
        AssetPRI pri = AssetPRI.DownloadPRI_Low;

        //构建"meshHolder"资源Loader
        UnityEngine.Object meshObj = null;      //refresh，不走缓存
        if (meshObj == null)
        {
            string meshAssetName = GetResPath(partNameAsset);
            DependentWWWAssetLoader meshDependentWWWAssetLoader = BatchManager.instance.AddDependentLoaderToBatch(
                batch, 
                meshAssetName, 
                null, 
                null, 
                pri, 
                false);
            meshDependentWWWAssetLoader.MainLoader.assetParams.Add(AssetType.MeshAsset);
            meshDependentWWWAssetLoader.MainLoader.assetParams.Add(partNameAsset);
        }
        else
        {
            LoadMesh(partName, meshObj);
        }

        //构建"material"资源Loader
        Material mat = Singleton<CharacterSpawnManager>.GetInstance().GetMaterial(materialAsset);
        if (mat == null)
        {
            string matAssetName = GetResPath(materialAsset);
            DependentWWWAssetLoader textureDependentWWWAssetLoader = BatchManager.instance.AddDependentLoaderToBatch(
                batch, 
                matAssetName, 
                null, 
                null, 
                pri, 
                true);
            textureDependentWWWAssetLoader.MainLoader.assetParams.Add(AssetType.TextureAsset);
            textureDependentWWWAssetLoader.MainLoader.assetParams.Add(materialAsset);
        }
        else
        {
            LoadMaterial(partName, mat);
        }

        return true;
    }

	/// <summary>
	/// Routes each finished loader by its AssetType tag.
	/// </summary>
	protected void AssetLoadingComplete(WWWLoaderBatch batch)
    {
        SpawnData npcSpawnData = Singleton<CharacterSpawnManager>.GetInstance().GetNpcSpawnData(mManagerKey);
        // A destroyed spawn stops early only once the shared SpawnData is READY or Created. Until
        // then, loading continues so that other spawns sharing mManagerKey still get a filled
        // SpawnData.
        if (mAlreadyDestroyed && npcSpawnData.IsReadyOrCreated())
        {
            if (batch != null)
            {
                batch.BatchRefCount--;
            }
            return;
        }
        if (!WWWLoaderBatch.CheckBatchValid(batch))
        {
            return;
        }

        if (StatHelper.Instance().GetOpenLogModelDebug())
        {
            QLog.LogDebug("NPCSpawn->AssetLoadingComplete()");
        }
        int loadAssetCount = batch.dependentLoaderQueue.Count;
        for (int index = 0; index < loadAssetCount; ++index)
        {
            DependentWWWAssetLoader dependentAssetLoader = batch.dependentLoaderQueue[index];
            if (dependentAssetLoader == null || dependentAssetLoader.MainLoader.assetParams == null || dependentAssetLoader.MainLoader.assetParams.Count < 2)
            {
                batch.BatchRefCount--;
                return;
            }

            WWWLoader mainAssetLoader = dependentAssetLoader.GetMainAssetLoader();
            if (mainAssetLoader != null)
            {
                // Types other than these four are ignored. LoadAnimAsset can attach clips only if
                // the bone object is already in SpawnData when its entry is reached.
                switch ((AssetType)mainAssetLoader.assetParams[0])
                {
                    case AssetType.BoneAsset:
                        LoadBoneAsset(npcSpawnData, mainAssetLoader);
                        break;

                    case AssetType.MeshAsset:
                        LoadMeshAsset(mainAssetLoader);
                        break;

                    case AssetType.TextureAsset:
                        LoadMaterialAsset(mainAssetLoader);
                        break;

                    case AssetType.AnimationAsset:
                        LoadAnimAsset(npcSpawnData, mainAssetLoader);
                        break;
                }
            }
        }
		TrySetUseDummyRes();

		// The SpawnData becomes READY only when AsyncMaterialCompleted returns true. Otherwise
		// this callback leaves its status unchanged.
		if (AsyncMaterialCompleted())
		{
			npcSpawnData.SetSpawnStatus(SpawnData.SpawnStatus.READY);
		}

        batch.BatchRefCount--;
    }

    /// <summary>
    /// When "characterbase" fails to load, an empty GameObject is stored instead. It has no
    /// Animation component, so LoadAnimAsset then logs its warning rather than adding clips.
    /// </summary>
    private void LoadBoneAsset(SpawnData npcSpawnData, WWWLoader mainAssetLoader)
    {
        UnityEngine.Object boneObj = mainAssetLoader.Load("characterbase");
        if (boneObj == null)
        {
            string boneName = (string)mainAssetLoader.assetParams[1];
            QLog.LogWarning("NpcSpawn's bone is null, boneName={0}", boneName); 
            npcSpawnData.mCharacterAssetSO = new GameObject();
            return;
        }

        // A bone object from an earlier load is destroyed before being replaced, so only one copy
        // stays in SpawnData.
        if (npcSpawnData.mCharacterAssetSO != null)
        {
            GameObject.Destroy(npcSpawnData.mCharacterAssetSO);
        }

        npcSpawnData.mCharacterAssetSO = GameObject.Instantiate(boneObj) as GameObject;
        // The shared StringBuffer is reset before formatting. For example, key "npc01" and scene 3
        // give the name "npc01_3".
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}_{1}", mManagerKey, mSceneKey);
        npcSpawnData.mCharacterAssetSO.name = CommonConst.StringBuffer.ToString();
    }

    private void LoadAnimAsset(SpawnData npcSpawnData, WWWLoader mainAssetLoader)
    {
        // The choice between all clips and the filtered list comes from the ModelData found by
        // mId. If there is no ModelData, every clip is added.
        ModelData md = ModelDataManager.GetInstance().GetModelData(mId);
        bool useSubAnimRes = false;
        if(md != null)
        {
            VisualPropertyInfo info = md.GetVPI();
            useSubAnimRes = info.getUseSubAnimRes();
        }

        UnityEngine.Object[] animObj = mainAssetLoader.LoadAll();
        if (npcSpawnData.mCharacterAssetSO != null && npcSpawnData.mCharacterAssetSO.animation != null && animObj != null)
        {
            if(!useSubAnimRes)
            {
                int animCount = animObj.Length;
                for (int index = 0; index < animCount; ++index)
                {
                    AnimationClip ac = animObj[index] as AnimationClip;
                    npcSpawnData.mCharacterAssetSO.animation.AddClip(ac, ac.name);
                }
            }
            else
            {
                //需要使用新的资源读取方式
                List<string> subAnimationNameList = VisualPropertyInfo.GetSubAnimNameList();
                int animCount = animObj.Length;
                for (int index = 0; index < animCount; ++index)
                {
                    AnimationClip ac = animObj[index] as AnimationClip;

                    //进行过滤
                    if(subAnimationNameList.Contains(ac.name))
                    {
                        npcSpawnData.mCharacterAssetSO.animation.AddClip(ac, ac.name);
                    }
                }
            }
        }
        else
        {
            QLog.LogWarning("warning: NPCSpawn LoadAnimAsset failed !!! managerKey = {0}", mManagerKey);
        }
    }

    /// <summary>
    /// Loads the "meshHolder" object as a MeshHolder and passes it to LoadMesh under the "body"
    /// part. If it is missing, only a warning is logged and the element is left without a mesh.
    /// </summary>
    private void LoadMeshAsset(WWWLoader mainAssetLoader)
    {
        UnityEngine.Object meshObj = mainAssetLoader.Load("meshHolder", typeof(MeshHolder));
        if (meshObj == null)
        {
            string meshName = (string)mainAssetLoader.assetParams[1];
            QLog.LogWarning("NpcSpawn's Mesh is null, meshName={0}", meshName); 
            return;
        }

        LoadMesh(partName, meshObj);
    }

    /// <summary>
    /// Takes the material from the cache, or builds it with SetEtcMaterial and caches it. The
    /// material is applied immediately even if its texture is still pending.
    /// </summary>
    private void LoadMaterialAsset(WWWLoader mainAssetLoader)
    {
        bool bAsyncResFlag = false;
        string materialName = (string)mainAssetLoader.assetParams[1];
        Material mat = Singleton<CharacterSpawnManager>.GetInstance().GetMaterial(materialName);
        if (mat == null)
        {
            bAsyncResFlag = SetEtcMaterial(ref mat, mainAssetLoader, materialName, false);
            mat = Singleton<CharacterSpawnManager>.GetInstance().AddMaterial(materialName, mat);
        }  
        else
        {
            // A cached material without a main texture counts as still loading.
            if(mat.mainTexture == null)
            {
                bAsyncResFlag = true;
            }
        }

        LoadMaterial(partName, mat);

        if (bAsyncResFlag)
        {
            // mTotalThreadMatCount grows only when ModelDataManager accepts the registration.
            // AddCompleteThreadMatCount advances the matching completed count.
            if(ModelDataManager.GetInstance().AddAsyncMaterial(materialName, mId, mManagerKey))
            {
                mTotalThreadMatCount ++ ;
            }
        }
    }

    /// <summary>
    /// Handles each SpawnData state. Created means taking an instance from the pool; READY means
    /// building the template once through Generate(root) and marking it Created; a failed build
    /// sets it to EMPTY. In every case where go is still null, SpawnData.Spawn supplies the
    /// instance.
    /// </summary>
    private GameObject GetGameObjectFromSpawn()
    {
        GameObject go = null;
        SpawnData npcSpawnData = Singleton<CharacterSpawnManager>.GetInstance().GetNpcSpawnData(mManagerKey);
        if (npcSpawnData.IsCreated())
        {
            go = Singleton<CharacterSpawnManager>.GetInstance().GetInstaceFromPool(mManagerKey);
        }
        else if (npcSpawnData.IsReady())
        {
            // The template is renamed to the bare manager key before it is parked under the
            // template root.
            npcSpawnData.mCharacterAssetSO.name = mManagerKey;
            GameObject npcSpawn = Generate(npcSpawnData.mCharacterAssetSO);
            // Generate(root) returns root even when no SkinnedMeshRenderer is found, so such a
            // template is still marked Created. Only an exception, which returns null, leads to
            // EMPTY.
            if (npcSpawn != null)
            {
                Singleton<CharacterSpawnManager>.GetInstance().AddToObjectTemplateRoot(npcSpawnData.mCharacterAssetSO);
                npcSpawnData.SetSpawnStatus(SpawnData.SpawnStatus.Created);
            }
            else
            {
                npcSpawnData.SetSpawnStatus(SpawnData.SpawnStatus.EMPTY);
                QLog.LogWarning("NpcSpawn create template failed, managerkey = {0}", mManagerKey);
            }
        }
        else
        {
            QLog.LogWarning("NpcSpawn status invalid, status = {0}, managerkey = {1}", npcSpawnData.GetSpawnStatus(), mManagerKey);
        }

        if(go == null)
        {
            go = npcSpawnData.Spawn();
        }

        go.SetActive(true);
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}_{1}", mManagerKey, mSceneKey);
        go.name = CommonConst.StringBuffer.ToString();

        // Stores the instance that ChangeMaterialInternal later modifies.
        mCharacterAssetSO = go;
        return go;
    }

    public override GameObject Generate()
    {
        if (mIsUseDummyRes)
        {
            if (StatHelper.Instance().GetOpenLogModelDebug())
            {
                QLog.LogDebug("NPCSpawn->GenerateDummy()");
            }
            return GenerateDummy();
        }
        else
        {
            return GetGameObjectFromSpawn();
        }
    }

	/// <summary>
	/// Merges the body part's skinned mesh onto root. The mesh is bound to root's transforms by
	/// bone name, the source renderer's object is destroyed, and root is returned.
	/// </summary>
	public override GameObject Generate(GameObject root, bool changeElement = false)
    {
        GameObject result;
        try
        {
        	if (root == null)
	        {
	            result = null;
				return result;
	        }

	        if (StatHelper.Instance().GetOpenLogModelDebug())
	        {
	            QLog.LogDebug("NPCSpawn->Generate()");
	        }

	        mTmpMaterials.Clear();
	        mDiffMatBones.Clear();
	        // mAllBones is gathered only while it is null, so later calls reuse the transforms
	        // found under the first root.
	        if (mAllBones == null)
	        {
	            mAllBones = root.GetComponentsInChildren<Transform>();
	        }

	        CharacterElement element;
	        mCurrentConfiguration.TryGetValue(partName, out element);
	        SkinnedMeshRenderer skinnedMeshRenderer = element.GetSkinnedMeshRenderer();
	        if (skinnedMeshRenderer == null)
	        {
	            QLog.LogWarning("skinnedMeshRenderer's Mesh is null, resName={0}", mManagerKey);
				result = root;
	            return result;
	        }
	        mTmpMaterials.AddRange(skinnedMeshRenderer.sharedMaterials);

	        string[] boneNameList = element.GetBoneNames();
	        List<string> allBonesName;
	        // Reuses the shared static name list when its capacity is enough. For example, 80
	        // bones against a capacity of 64 allocate a new list of 80.
	        if (mAllBones.Length > ObjectSpawn.mTmpAllBonesName.Capacity)
	        {
	            allBonesName = new List<string>(mAllBones.Length);
	        }
	        else
	        {
	            ObjectSpawn.mTmpAllBonesName.Clear();
	            allBonesName = ObjectSpawn.mTmpAllBonesName;
	        }
	        for (int index = 0; index < mAllBones.Length;index++ )
	        {
	            allBonesName.Add(mAllBones[index].name);
	        }
	        // For each name from GetBoneNames, in that order, the first transform with an equal
	        // name is added. Names with no match are skipped, which makes the bones array shorter
	        // than the name list.
	        for (int index = 0; index < boneNameList.Length; index++)
	        {
	            for (int i = 0; i < mAllBones.Length; i++)
	            {
	                if (allBonesName[i].Equals(boneNameList[index]))
	                {
	                    mDiffMatBones.Add(mAllBones[i]);
	                    break;
	                }
	            }
	        }

	        SkinnedMeshRenderer skinnedMeshRendererIns = root.GetComponent<SkinnedMeshRenderer>();
	        if (skinnedMeshRendererIns == null)
	        {
	            skinnedMeshRendererIns = root.AddComponent<SkinnedMeshRenderer>();
	        }
	        skinnedMeshRendererIns.quality = mSkinQuality;
	        skinnedMeshRendererIns.sharedMesh = skinnedMeshRenderer.sharedMesh;
            
	        // These changes go to the shared mesh asset, so colors and tangents are removed for
	        // every renderer using that mesh.
	        skinnedMeshRendererIns.sharedMesh.colors = null;
	        skinnedMeshRendererIns.sharedMesh.colors32 = null;
	        skinnedMeshRendererIns.sharedMesh.tangents = null;
	        skinnedMeshRendererIns.bones = mDiffMatBones.ToArray();
	        skinnedMeshRendererIns.sharedMaterials = mTmpMaterials.ToArray();
	        // Unity defers Destroy to the end of the frame. The mesh and materials have already
	        // been copied onto root.
	        GameObject.Destroy(skinnedMeshRenderer.gameObject);
	        result = root;
		}
		catch (System.Exception e)
		{
			// Any failure is logged and null is returned, which GetGameObjectFromSpawn treats as a
			// failed template build.
			QLog.LogWarning(e.ToString());
			result = null;
		}
        return result;
    }

    protected override void DispatchAssetNotFound()
    {
        // The spawn is handed to the shared SpawnData for dummy-resource handling only when
        // dispatch is allowed and a manager key exists.
        if (canDispatchDummy && !string.IsNullOrEmpty(mManagerKey))
        {
            SpawnData npcSpawnData = Singleton<CharacterSpawnManager>.GetInstance().GetNpcSpawnData(mManagerKey);
            npcSpawnData.DispatchDummyResCallBack(this);
        }
    }

    /// <summary>
    /// 增加已完成的线程材质数
    /// </summary>
    public override void AddCompleteThreadMatCount()
    {
        mCompleteThreadMatCount ++ ;
    }
}

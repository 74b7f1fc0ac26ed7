/*
 * Builds a player character model from a VisualPropertyInfo part list. It reuses bone, animation,
 * mesh and material templates held by CharacterSpawnManager, and queues anything missing into a
 * WWWLoaderBatch. CreateWithConfig and ChangeElement each fill a batch through LoadBoneElement and
 * createElementAsset, then either finish at once when nothing was queued or submit the batch. The
 * batch callback runs HandleLoadingComplete, which sends each loader to the bone, mesh, material
 * or animation handler according to the AssetType tag it stored. batch.batchParams holds one
 * offset per queued loader, and HandleLoadingComplete reads batchParams[i] for
 * dependentLoaderQueue[i], so queuing must add exactly one offset per loader in queue order.
 * Assets loaded from bundles are registered back as templates for later spawns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class PlayerSpawn : CharacterSpawn
{    
    /// <summary>
    /// Set once CreateWithConfig starts a batch or once ChangeElement has run; while it is still
    /// false, ChangeElement merges its parts into the cached ModelData VisualPropertyInfo.
    /// </summary>
    private bool mHaveCreatedRes;

    /// <summary>
    /// mSceneKey is later appended to the bone object's name; for example, bone "b01" with scene
    /// key 3 becomes "b01_3".
    /// </summary>
    public PlayerSpawn(int id, int sceneKey, EntityType eType, bool useDummyRes)
    {
        mId = id;
        mSceneKey = sceneKey;
        mEntityType = eType;
        mIsUseDummyRes = useDummyRes;
        mHaveCreatedRes = false;
        SetSkinQuality();    
    }
        
    /// <summary>
    /// Has four exits: dummy mode, an invalid config (no event fired), an existing role template
    /// (completes at once), or a batch load that completes in AssetLoadingComplete.
    /// </summary>
    public override void CreateWithConfig(VisualPropertyInfo partList)
    {
        if (StatHelper.Instance().GetOpenLogModelDebug())
        { QLog.LogDebug("PlayerSpawn->CreateWithConfig()"); }

        mUseAbsolutePath = partList.getUseAbsolutePath();

        // Dummy mode returns before validation, so the only thing read from the part list is the
        // absolute-path flag.
        if (mIsUseDummyRes)
        {
            LoadDummyAsset();  
            return;
        }      
              
        // A valid config needs at least one part plus both a bone name and an animation name.
        if (partList == null || partList.partCount<=0 || string.IsNullOrEmpty(partList.boneName) 
            || string.IsNullOrEmpty(partList.animName) )
        {
            QLog.LogWarning("Create Player Spawn failed:invalid VisualPropertyInfo");
            return;
        }
        mRawRoleType = partList.GetRawRoleType();
        //已有该类型的模型，也无需再次Load.并且直接调用加载完成回调
        if (!string.IsNullOrEmpty(mRawRoleType) && CharacterSpawnManager.GetInstance().HaveRoleObjectTemplate(mRawRoleType))
        {
            // The event fires synchronously, before this method returns, and mHaveCreatedRes stays
            // false.
            CallLoadCompleteEvent();
            return;
        }

        // Set before queuing, so a ChangeElement call made while this batch loads skips the
        // ModelData merge.
        mHaveCreatedRes = true;

        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(AssetLoadingComplete, null, null, AssetNotFoundHandle);
        batch.SetBatchName("CreatePlayerSpawn");
        // batchParams must start empty because its entries are matched by position against the
        // batch's loader queue.
        batch.batchParams.Clear();

        // The names are kept in fields because LoadBoneAsset and LoadAnimAsset read them from
        // here, not from the loader params.
        mBoneName = partList.boneName;
        mAnimName = partList.animName;
        // The bone and animation loaders are queued before any part loaders, so they are processed
        // first in HandleLoadingComplete.
        LoadBoneElement(batch);

        int partCount = partList.partCount;
        // partName, meshName and materialName must each hold at least partCount entries.
        for (int i = 0; i < partCount; i++)
        {
            LoadElement(partList.partName[i],partList.meshName[i],partList.materialName[i], batch);
        }               
        // If every asset came from templates, nothing was queued: the batch is discarded and
        // completion fires at once.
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

    //骨架、动作
    private void LoadBoneElement(WWWLoaderBatch batch)
    {
        //加载骨架
        mCharacterAssetSO = CharacterSpawnManager.GetInstance().CloneBoneFromTemplate(mBoneName);
        // No bone template exists, so a bundle loader is queued; its params hold the BoneAsset tag
        // and the bone name starting at the recorded offset.
        if (mCharacterAssetSO == null)
        {
            //从AssetBundle中加载
            string url = GetResPath(mBoneName);
            DependentWWWAssetLoader dependentLoader =  BatchManager.instance.AddDependentLoaderToBatch(batch, url, null, null, AssetPRI.DownloadPRI_Common, false);
            //保存原参数列表的长度，用于计算相关的数据的下标
            batch.batchParams.Add(dependentLoader.MainLoader.assetParams.Count); 
            dependentLoader.MainLoader.assetParams.Add(AssetType.BoneAsset);
            dependentLoader.MainLoader.assetParams.Add(mBoneName);
        }
        else
        {
            // A bone cloned from a template is named bone_sceneKey here; a bone loaded from a
            // bundle gets the same name in LoadBoneAsset.
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("{0}_{1}", mBoneName, mSceneKey);
            mCharacterAssetSO.name = CommonConst.StringBuffer.ToString();
        }
        
        //加载动作
        Object[] animList = CharacterSpawnManager.GetInstance().GetAnimFromTempalte(mAnimName);
        if (animList == null)
        {
            string url = GetResPath(mAnimName);
            DependentWWWAssetLoader dependentLoader =  BatchManager.instance.AddDependentLoaderToBatch(batch, url, null, null, AssetPRI.DownloadPRI_Common, true);
            batch.batchParams.Add(dependentLoader.MainLoader.assetParams.Count); //保存原参数列表的长度，用于计算相关的数据的下标
            dependentLoader.MainLoader.assetParams.Add(AssetType.AnimationAsset);
            dependentLoader.MainLoader.assetParams.Add(mAnimName);
        }
        else
        {
            // If the bone is still downloading, the template clips are attached later in
            // LoadBoneAsset once the bone exists.
            if (mCharacterAssetSO != null)
            {
                AddAnimClip(animList);
            }
        }
    }

    //加载资源
    protected override bool LoadElement(string partName, string partNameAsset, string materialAsset, WWWLoaderBatch batch)
    {
        // Lowercasing keeps mCurrentConfiguration keys consistent with ChangeElement, which
        // lowercases as well.
        partName = partName.ToLower();
        CharacterElement element = new CharacterElement();
        // This replaces any element already stored under the same part name.
        mCurrentConfiguration[partName] = element;

       return createElementAsset(partName, partNameAsset, materialAsset, batch);
    }      

    /// <summary>
    /// For one part, applies a template mesh and material or queues them. Each queued loader stores
    /// three params: tag, asset name and part name. LoadMeshAsset and LoadMaterialAsset read the
    /// names at offset+1 and offset+2. Returns true on every path.
    /// </summary>
    private bool createElementAsset(string partName, string partNameAsset, string materialAsset, WWWLoaderBatch batch)
    {
        //低优先级，放到下载队列的底下去下载
        const AssetPRI mainAssetPri = AssetPRI.DownloadPRI_Low;
  
        //从模板中获取Mesh
        Object mesh = CharacterSpawnManager.GetInstance().GetPlayerMesh(partNameAsset);
        if (mesh == null)
        {
            //从AssetBundle中加载
            string url = GetResPath(partNameAsset);
            DependentWWWAssetLoader dependentLoader = BatchManager.instance.AddDependentLoaderToBatch(batch, url, null, null, mainAssetPri, false);
            batch.batchParams.Add(dependentLoader.MainLoader.assetParams.Count);
            //存储用于分析下载的参数
            dependentLoader.MainLoader.assetParams.Add(AssetType.MeshAsset);
            dependentLoader.MainLoader.assetParams.Add(partNameAsset);
            dependentLoader.MainLoader.assetParams.Add(partName);
        }
        else
        {
            LoadMesh(partName, mesh);
        }

        // An empty material name means only the mesh is handled for this part.
        if (!string.IsNullOrEmpty(materialAsset))
        {
            //从模板中获取Material
            Material mat = CharacterSpawnManager.GetInstance().GetMaterial(materialAsset);
            if (mat == null)
            {
                //从AssetBundle中加载
                string url = GetResPath(materialAsset);
                DependentWWWAssetLoader dependentLoader = BatchManager.instance.AddDependentLoaderToBatch(batch, url, null, null, mainAssetPri, true);
                batch.batchParams.Add(dependentLoader.MainLoader.assetParams.Count);
                //存储用于分析下载的参数
                dependentLoader.MainLoader.assetParams.Add(AssetType.TextureAsset);
                dependentLoader.MainLoader.assetParams.Add(materialAsset);
                dependentLoader.MainLoader.assetParams.Add(partName);
            }
            else
            {
                LoadMaterial(partName, mat);
                // A template material without a main texture is still counted as a pending async
                // material.
                if (mat.mainTexture == null)
                {
                    AddThreadMaterialCnt(materialAsset);
                }
            }
        }    
        return true;
    }

    //换装
    public override void ChangeElement(VisualPropertyInfo partList)
    {
        // Unlike creation, the bone and animation names are optional here; only the part list is
        // required.
        if (partList == null || partList.partCount <= 0)
        {
            QLog.LogWarning("ChangeElement failed:invalid VisualPropertyInfo");
            return;
        }
        mRawRoleType = partList.GetRawRoleType();
        mUseAbsolutePath = partList.getUseAbsolutePath();

        //如果是未加载到位的对象，需要把当前主角装备更新到ModelInfo中去(主要为了顶替之前缓存的换装信息)
        if (!mHaveCreatedRes)
        {
            //取得modelinfo信息
            ModelData data = ModelDataManager.GetInstance().GetModelData(mId);
            // Whenever ModelData exists for mId, the new parts are merged into its
            // VisualPropertyInfo.
            if (data != null)
            {
                VisualPropertyInfo vpi = data.GetVPI();
                VisualPropertyInfo.MergeVisualInfo(partList, vpi);
            }
            // Set whether or not ModelData existed, so the merge runs at most once.
            mHaveCreatedRes = true;
        }

        // Uses different callbacks from creation, so a finished change fires the part-complete
        // event instead of load-complete.
        WWWLoaderBatch batch = BatchManager.instance.CreateBatchLoader(ChangeAssetLoadingComplete,null, null, AssetNotFoundHandle2);
        batch.SetBatchName("ChangeElementSpawn");
        batch.batchParams.Clear();
        //换骨架和动作
        if (!string.IsNullOrEmpty(partList.boneName))
        {
            mBoneName = partList.boneName;
            if (!string.IsNullOrEmpty(partList.animName))
            {
                mAnimName = partList.animName;
            }
            LoadBoneElement(batch);
        }
        //换装
        int partCount = partList.partCount;
        for (int i = 0; i < partCount; i++)
        {
            string partName = partList.partName[i];
            partName = partName.ToLower();
            // A slot missing either its mesh or its material name is removed, not loaded; for
            // example, mesh "m1" with an empty material drops the part.
            if (string.IsNullOrEmpty(partList.meshName[i]) || string.IsNullOrEmpty(partList.materialName[i]))
            {
                if (mCurrentConfiguration.ContainsKey(partName))
                {
                    mCurrentConfiguration.Remove(partName);
                }
                continue;
            }
            // An existing element is reset and kept under its key; a new part gets a fresh
            // element.
            if (mCurrentConfiguration.ContainsKey(partName))
            {
                mCurrentConfiguration[partName].Reset() ;
            } 
            else
            {
                CharacterElement element = new CharacterElement();
                mCurrentConfiguration[partName] = element;
            }

            createElementAsset(partName,partList.meshName[i], partList.materialName[i], batch);
        }
   
        // Same pattern as in creation: if nothing was queued, the batch is discarded and the
        // part-complete event fires immediately.
        if (batch.totalDependentAssetNumInQueue < 1)
        {
            WWWLoaderBatch.ClearBatch(batch);
            CallLoadPartCompleteEvent();
        }
        else
        {
            batch.CmpInsertElementToBatch();
        }
    }

	/// <summary>
	/// Processes with forceSync true. If the spawn is already destroyed, it only releases the
	/// batch's reference count.
	/// </summary>
	private void ChangeAssetLoadingComplete(WWWLoaderBatch batch)
    {
        if (!mAlreadyDestroyed)
        {
            bool result = HandleLoadingComplete(batch, true);
            if (result)
            {
                CallLoadPartCompleteEvent();
            }
        }
        else
        {
            if(batch!=null )
            { batch.BatchRefCount--; }
        }

	}
    
    /// <summary>
    /// Processes with forceSync false, then applies TrySetUseDummyRes before firing the
    /// load-complete event.
    /// </summary>
    private void AssetLoadingComplete(WWWLoaderBatch batch)
    {
        if (!mAlreadyDestroyed)
        {
            bool result = HandleLoadingComplete(batch, false);
            if (result)
            {
                TrySetUseDummyRes();
                CallLoadCompleteEvent();
            }
        }
        else
        {
            if (batch != null)
            { batch.BatchRefCount--; }
        }
    }

    //材质需要同步等待的功能, 加载人物装备、怪物会用到
    private bool HandleLoadingComplete(WWWLoaderBatch batch, bool forceSync = false)
    {
        // Handles loaders in queue order and returns true only if all were processed. An invalid
        // batch returns false without touching the ref count; every other path decrements
        // BatchRefCount once.
        try
        {
            if (!WWWLoaderBatch.CheckBatchValid(batch))
            {
                
                return false;
            }

            if (StatHelper.Instance().GetOpenLogModelDebug())
            { QLog.LogDebug("PlayerSpawn->HandleLoadingComplete()"); }

            int batchCount = batch.dependentLoaderQueue.Count;            
            for (int i = 0; i < batchCount; i++)
            {
                DependentWWWAssetLoader loader = batch.dependentLoaderQueue[i];

                //加载失败,无法继续处理
                if (loader == null || loader.MainLoader.assetParams == null || loader.MainLoader.assetParams.Count < 2)
                {
                    batch.BatchRefCount--;
                    return false;
                }

                WWWLoader mainAssetLoader = loader.GetMainAssetLoader();
                
                // Worked example: if a loader's assetParams held 3 entries when it was queued, the
                // offset is 3, so the tag is at 3, the asset name at 4 and the part name at 5.
                int paramsIndex = (int)batch.batchParams[i];                            
                if (mainAssetLoader != null)
                {
                    // Tags not listed in the switch are skipped without error.
                    switch ((AssetType)mainAssetLoader.assetParams[paramsIndex])
                    {
                        case AssetType.BoneAsset:
                            LoadBoneAsset(mainAssetLoader, paramsIndex);
                            break;
                        case AssetType.MeshAsset:
                            LoadMeshAsset(mainAssetLoader, paramsIndex);
                            break;
                        case AssetType.TextureAsset:
                            LoadMaterialAsset(mainAssetLoader, paramsIndex, forceSync);
                            break;
                        case AssetType.AnimationAsset:
                            LoadAnimAsset(mainAssetLoader, paramsIndex);
                            break;
                    }
                }                
            }
            batch.BatchRefCount--;
        }
        catch (Exception e)
        {
            batch.BatchRefCount--;
            QLog.LogWarning("AssetLoading Exception: {0}", e.ToString());
            return false;
        }

        return true;
    }

    //骨架
    private void LoadBoneAsset(WWWLoader mainAssetLoader, int paramIndex)
    {
        //加载骨架
        mCharacterAssetSO = CharacterSpawnManager.GetInstance().CloneBoneFromTemplate(mBoneName);
        // The template is checked again; if one now exists it is cloned, and the downloaded bundle
        // is not used.
        if (mCharacterAssetSO == null)
        {
            // Instantiates the bundle asset named "characterbase".
            Object asset = mainAssetLoader.Load("characterbase");
            mCharacterAssetSO = Object.Instantiate(asset) as GameObject;
            // If instantiation fails, a placeholder object stands in and the load-complete event
            // fires here, skipping animation and naming; the remaining loaders are still
            // processed.
            if (mCharacterAssetSO == null)
            {
                QLog.LogWarning("PlayerSpawn's bone is null, boneName={0}", mBoneName);
                mCharacterAssetSO = new GameObject();
                mCharacterAssetSO.name = "NullBoneName";
                CallLoadCompleteEvent();
                return;
            }
            // The new instance itself is registered as the template for this bone name.
            CharacterSpawnManager.GetInstance().AddBoneTemplate(mBoneName, mCharacterAssetSO);
        }

        //加载动作
        Object[] animList = CharacterSpawnManager.GetInstance().GetAnimFromTempalte(mAnimName);
        // Clips are attached only if an animation template exists already; otherwise LoadAnimAsset
        // attaches them when its loader is processed.
        if (animList != null)
        {
            AddAnimClip(animList);
        }
       
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}_{1}", mBoneName, mSceneKey);
        mCharacterAssetSO.name = CommonConst.StringBuffer.ToString();           
    }

    //动作
    private void LoadAnimAsset(WWWLoader mainAssetLoader, int paramIndex)
    {
        // The download is used only when no template exists yet, and its contents become the
        // template.
        Object[] animList = CharacterSpawnManager.GetInstance().GetAnimFromTempalte(mAnimName);
        if (animList == null)
        {
            animList = mainAssetLoader.LoadAll();
            CharacterSpawnManager.GetInstance().AddAnimTemplate(mAnimName, animList);
        }
        AddAnimClip(animList);
    }

    /// <summary>
    /// Adds clips only to an object that has an Animation component with no clips yet. Repeated
    /// calls from LoadBoneElement, LoadBoneAsset and LoadAnimAsset therefore attach the list at
    /// most once. Each entry is cast to AnimationClip.
    /// </summary>
    private void AddAnimClip(Object[] animList)
    {
        if (animList == null || mCharacterAssetSO == null)
        {
            return;
        }
        if (mCharacterAssetSO.animation == null)
        {
            return;
        }
        if (mCharacterAssetSO.animation.GetClipCount() >= 1)
        {
            return;
        }
        for (int j = 0; j < animList.Length; j++)
        {
            var clip = animList[j] as AnimationClip;
            mCharacterAssetSO.animation.AddClip(clip, clip.name);
        }
    }

    //Mesh
    private void LoadMeshAsset(WWWLoader mainAssetLoader, int paramIndex)
    {
        // Needs the tag, mesh name and part name at offset, offset+1 and offset+2; with fewer
        // entries the loader is skipped silently.
        if (mainAssetLoader.assetParams.Count >= paramIndex + 3)
        {
            string meshNameAsset = (string)mainAssetLoader.assetParams[paramIndex + 1];
            string partName = (string)mainAssetLoader.assetParams[paramIndex + 2];
            Object meshObject = CharacterSpawnManager.GetInstance().GetPlayerMesh(meshNameAsset);
            if (meshObject == null)
            {
                // Loads the MeshHolder object named "meshHolder" and registers it under the mesh
                // asset name.
                meshObject = mainAssetLoader.Load("meshHolder", typeof(MeshHolder));
                CharacterSpawnManager.GetInstance().AddPlayerMesh(meshNameAsset, meshObject);

                LoadMesh(partName, meshObject);
            }
            else
            {
                LoadMesh(partName, meshObject);
            }
        }
    }

    //Texture
    private void LoadMaterialAsset(WWWLoader mainAssetLoader, int paramIndex, bool forceSync)
    {
        // threadFlag marks a material still waiting for its texture, so it gets counted through
        // AddThreadMaterialCnt.
        bool threadFlag = false;
        if (mainAssetLoader.assetParams.Count >= paramIndex + 3)
        {
            string materialNameAsset = (string)mainAssetLoader.assetParams[paramIndex + 1];
            string partName = (string)mainAssetLoader.assetParams[paramIndex + 2];
            Material mat = CharacterSpawnManager.GetInstance().GetMaterial(materialNameAsset);
            if (mat == null)
            {
                // SetEtcMaterial builds the material from the bundle and returns the pending flag.
                // AddMaterial's return value replaces mat, so the registered instance is the one
                // applied.
                threadFlag = SetEtcMaterial(ref mat, mainAssetLoader, materialNameAsset, forceSync);
                mat = CharacterSpawnManager.GetInstance().AddMaterial(materialNameAsset, mat);                      
            }
            else
            {
                if (mat.mainTexture == null)
                {
                    threadFlag = true;                
                }
            }
            LoadMaterial(partName, mat);
            if (threadFlag)
            {
                AddThreadMaterialCnt(materialNameAsset);
            }
        }
    }

    /// <summary>
    /// Returns true whenever ModelData exists for mId, even if AddAsyncMaterial turns the material
    /// down; mTotalThreadMatCount grows only when it is accepted.
    /// </summary>
    private bool AddThreadMaterialCnt(string materialName)
    {
        ModelData data = ModelDataManager.GetInstance().GetModelData(mId);
        if (data != null)
        {
            if (ModelDataManager.GetInstance().AddAsyncMaterial(materialName, mId,null))
            {
                mTotalThreadMatCount++;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

}

/*
 * Builds the GameObject for an item entity, either from a prefab or from a separately loaded mesh,
 * optional bone rig and material, and raises the load-complete event once the object exists.
 * CreateWithConfig first asks CharacterSpawnManager's pool for a finished object by mManagerKey
 * and, only on a miss, chooses between CreateWithPrefab and CreateWithMesh. Both queue assets on a
 * BatchManager batch whose callback, OnPrefabLoadingComplete or OnMeshLoadingComplete, builds the
 * object into mCharacterAssetSO, which Generate returns and Destroy destroys. The mesh path reuses
 * meshes and materials cached in CharacterSpawnManager and runs synchronously when both are
 * cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawn : ObjectSpawn
{
    private string mPrefabName;
    private string mMeshFileName;
    private string mMaterialFileName;
    private string mBoneFileName;

    private GameObject mMeshObj;
    private Material mMaterialObj;


    /// <summary>
    /// Stores the identity fields and the dummy-resource choice, then lets Reset clear every name
    /// and loaded-asset field so creation starts from a blank state.
    /// </summary>
    public ItemSpawn(int id, int sceneKey, EntityType eType, bool useDummyRes)
    {
        mId = id;
        mSceneKey = sceneKey;
        mEntityType = eType;
        mIsUseDummyRes = useDummyRes;
        Reset();
    }


    public override void Reset()
    {
        base.Reset();

        mPrefabName = string.Empty;
        mMeshFileName = string.Empty;
        mMaterialFileName = string.Empty;
        mBoneFileName = string.Empty;
        mManagerKey = string.Empty;
        mCharacterAssetSO = null;
        mMaterialObj = null;
        mMeshObj = null;
    }

    public override void Destroy()
    {
        // Sets the destroyed flag and destroys only the built object; meshes and materials held in
        // the CharacterSpawnManager caches stay there.
        mAlreadyDestroyed = true;

		if(mCharacterAssetSO != null){
			UnityEngine.Object.Destroy(mCharacterAssetSO);
			mCharacterAssetSO=null;
		}
    }


    public override void CreateWithConfig(VisualPropertyInfo vpi)
    {
        if (StatHelper.Instance().GetOpenLogModelDebug())
        {
            QLog.LogDebug("ItemSpawn->CreateWithConfig()");
        }

        if (vpi != null)
        {
            mUseAbsolutePath = vpi.getUseAbsolutePath();
        }

        // Dummy resources skip the config check, so a null vpi is still accepted in this case.
        if (mIsUseDummyRes)
        {
            LoadDummyAsset();
            return;
        }

        if (vpi == null)
        {
            QLog.LogWarning("Create Item Spawn failed:invalid VisualPropertyInfo");
            return;
        }

        mCharacterAssetSO = CharacterSpawnManager.GetInstance().GetInstaceFromPool(mManagerKey);
        if (mCharacterAssetSO == null) // 池子里没有，需要重新创建
        {
            // Without a prefab name the item must have exactly one part; its first mesh name,
            // first material name and the bone name drive the mesh path.
            if (string.IsNullOrEmpty(vpi.prefabName))
            {
                if (vpi.partCount != 1)
                {
                    QLog.LogWarning("Create Item Spawn failed:invalid VisualPropertyInfo");
                    return;
                }

                CreateWithMesh(vpi.meshName[0], vpi.materialName[0], vpi.boneName);
            }
            else
            {
                CreateWithPrefab(vpi.prefabName);
            }
        }
        else
        {
            //从池子里拿到了已经创建好的模型，不需要重新下载和创建
            if (StatHelper.Instance().GetOpenLogModelDebug())
            {
                QLog.LogDebug("ItemSpawn->CreateWithConfig  GetInstanceFromPool   managerKey: {0}", mManagerKey);
            }
            // A pooled object needs no loading, so the completion event fires before this method
            // returns.
            CallLoadCompleteEvent();
        }
    }


    public void CreateWithPrefab(string prefabName)
    {
        try
        {
            mPrefabName = prefabName;
            var fileName = CommonProxy.GetAssetPath(mPrefabName);

            // The prefab path is given as the batch's main file and also added as its single
            // dependent loader, which OnPrefabLoadingComplete reads at index 0.
            var batchMainLoader = BatchManager.instance.CreateBatchLoader(OnPrefabLoadingComplete, fileName, null,
                    AssetNotFoundHandle);
            batchMainLoader.SetBatchName("ItemPrefabObjectSpawn");

            BatchManager.instance.AddDependentLoaderToBatch(batchMainLoader, fileName, null, null,
                AssetPRI.DownloadPRI_Common, false);

            batchMainLoader.CmpInsertElementToBatch();
        }
        catch (Exception e)
        {
            QLog.LogWarning(e.ToString());
        }
    }


    /// <summary>
    /// 使用Mesh的方式创建模型
    /// </summary>
    /// <param name="meshFile"></param>
    /// <param name="matFile"></param>
    public void CreateWithMesh(string meshFile, string matFile, string boneFile)
    {
        try
        {
            var pri = AssetPRI.DownloadPRI_Common;

            // Cached templates are looked up first; a batch is created only when the mesh, the
            // material or both are missing.
            mMeshObj = CharacterSpawnManager.GetInstance().GetItemMesh(meshFile);
            mMaterialObj = CharacterSpawnManager.GetInstance().GetMaterial(matFile);

            WWWLoaderBatch batchMainLoader = null;
            if (mMeshObj == null || mMaterialObj == null)
            {
                var batchName = "ItemMeshObjectSpawn";
                batchMainLoader = BatchManager.instance.CreateBatchLoader(OnMeshLoadingComplete, null, null,
                    AssetNotFoundHandle);
                batchMainLoader.SetBatchName(batchName);
            }

            if (mMeshObj == null)
            {
                var meshPath = GetResPath(meshFile);
                // Loaders are added in a fixed order (mesh, then bone, then material), and
                // OnMeshLoadingComplete reads them back by that same index order.
                BatchManager.instance.AddDependentLoaderToBatch(batchMainLoader, meshPath, null, null, pri, false);
                mMeshFileName = meshFile;

                if (!string.IsNullOrEmpty(boneFile))
                {
                    meshPath = GetResPath(boneFile);
                    BatchManager.instance.AddDependentLoaderToBatch(batchMainLoader, meshPath, null, null, pri, false);
                    mBoneFileName = boneFile;
                }
            }
            else
            {
                // The cached mesh serves as a template, so a copy is instantiated and activated
                // here.
                mMeshObj = UnityEngine.Object.Instantiate(mMeshObj) as GameObject;
                mMeshObj.SetActive(true);
            }


            if (mMaterialObj == null)
            {
                var matPath = GetResPath(matFile);
                BatchManager.instance.AddDependentLoaderToBatch(batchMainLoader, matPath, null, null, pri, true);
                mMaterialFileName = matFile;
            }

            // 如果两个值都不为空则不需要等待下载就可以处理了
            if (batchMainLoader == null)
            {
                // Both assets came from the caches, so the object is assembled before the
                // completion event fires and listeners find it ready.
                CreateItemFromMesh();
                CallLoadCompleteEvent(); //创建完成,触发回调
            }
            else
            {
                batchMainLoader.CmpInsertElementToBatch();
            }
        }
        catch (System.Exception e)
        {
            QLog.LogWarning(e.ToString());
        }
    }


    public override GameObject Generate()
    {
        if (mIsUseDummyRes)
        {
            if (StatHelper.Instance().GetOpenLogModelDebug())
            {
                QLog.LogDebug("ItemSpawn->GenerateDummy()");
            }

            return GenerateDummy();
        }

        if (StatHelper.Instance().GetOpenLogModelDebug())
        {
            QLog.LogDebug("ItemSpawn->Generate()");
        }

        // Null until one of the loading paths has finished building the object.
        return mCharacterAssetSO;
    }

    public void OnMeshLoadingComplete(WWWLoaderBatch batch)
    {
        try
        {
            if (WWWLoaderBatch.CheckBatchValid(batch))
            {
                // index tracks the next queued loader. With mesh, bone and material all queued
                // they sit at 0, 1 and 2; if only the material was queued, the mesh block is
                // skipped and the material is read at 0.
                int index = 0;
                bool needCreateAsyncMaterial = false;
                if (mMeshObj == null)
                {
                    // The cache is checked again after the download. On a hit a copy is taken from
                    // the cache, yet index still advances past the loaders queued for mesh and
                    // bone.
                    mMeshObj = CharacterSpawnManager.GetInstance().GetItemMesh(mMeshFileName);
                    if (mMeshObj == null)
                    {
                        WWWLoader meshLoader = batch.dependentLoaderQueue[index].GetMainAssetLoader();
                        // The mesh bundle holds a MeshHolder asset named "meshHolder" whose
                        // MeshContent is instantiated; the bone bundle's "characterbase" object is
                        // instantiated and bound to that mesh.
                        var meshHolder = meshLoader.Load("meshHolder", typeof(MeshHolder)) as MeshHolder;
                        mMeshObj = UnityEngine.Object.Instantiate(meshHolder.MeshContent) as GameObject;
                        if (!string.IsNullOrEmpty(mBoneFileName))
                        {
                            meshLoader = batch.dependentLoaderQueue[index + 1].GetMainAssetLoader();
                            var boneObj = meshLoader.Load("characterbase");
                            var bone = UnityEngine.Object.Instantiate(boneObj) as GameObject;
                            AddBoneToGameObject(bone, meshHolder);
                        }
                        // A separate copy goes into the cache, so the instance used here can
                        // change without altering the cached template.
                        CharacterSpawnManager.GetInstance().AddItemMesh(mMeshFileName, UnityEngine.Object.Instantiate(mMeshObj) as GameObject);
                    }
                    else
                    {
                        mMeshObj = UnityEngine.Object.Instantiate(mMeshObj) as GameObject;
                        mMeshObj.SetActive(true);
                    }
                    index++;
                    if (!string.IsNullOrEmpty(mBoneFileName))
                    {
                        index++;
                    }
                }

                if (mMaterialObj == null)
                {
                    mMaterialObj = CharacterSpawnManager.GetInstance().GetMaterial(mMaterialFileName);
                    if (mMaterialObj == null && index < batch.dependentLoaderQueue.Count)
                    {
                        WWWLoader matLoader = batch.dependentLoaderQueue[index].GetMainAssetLoader();
                        // SetEtcMaterial reports whether the material still needs an asynchronous
                        // build, and the material returned by AddMaterial is the one kept.
                        needCreateAsyncMaterial = SetEtcMaterial(ref mMaterialObj, matLoader, mMaterialFileName, false);

                        mMaterialObj = CharacterSpawnManager.GetInstance().AddMaterial(mMaterialFileName, mMaterialObj);
                    }
                    else if (mMaterialObj.mainTexture == null)
                    {
                        // 如果是全局的材质，要判断该材质的贴图是否存在，不存在要重新加载贴图
                        needCreateAsyncMaterial = true;
                    }

                    if (needCreateAsyncMaterial)
                    {
                        ModelData md = ModelDataManager.GetInstance().GetModelData(mId);

                        // The asynchronous material is requested only when model data exists for
                        // mId, and the thread material counter grows only when AddAsyncMaterial
                        // accepts the request.
                        if (md != null && ModelDataManager.GetInstance().AddAsyncMaterial(mMaterialFileName, mId, null))
                        {
                            mTotalThreadMatCount += 1;
                        }
                    }

                    index++;
                }

                TrySetUseDummyRes();
                CreateItemFromMesh();

                CallLoadCompleteEvent(); //创建完成,触发回调

                // The batch reference is released only on this valid path with no exception.
                batch.BatchRefCount -= 1;
            }
        }
        catch (Exception e)
        {
            QLog.LogWarning(e.ToString());
        }
    }

    private void AddBoneToGameObject(GameObject boneObj, MeshHolder mh)
    {
        if (mMeshObj != null && boneObj != null && mh != null)
        {
            // BoneContent lists bone names in order. For each name the first matching transform is
            // taken, and names with no match are skipped, so the list can come out shorter.
            var boneNames = mh.BoneContent;
            var bones = boneObj.GetComponentsInChildren<Transform>();
            List<Transform> boneList = new List<Transform>();
            for (int i = 0; i < boneNames.Length; i++)
            {
                for (int j = 0; j < bones.Length; j++)
                {
                    if (bones[j].name.Equals(boneNames[i]))
                    {
                        boneList.Add(bones[j]);
                        break;
                    }
                }
            }

            // The rig is parented under the mesh, any SkinnedMeshRenderer on the rig root is
            // destroyed at the end of the frame, and the ordered bones are handed to the mesh's
            // own SkinnedMeshRenderer.
            boneObj.transform.parent = mMeshObj.transform;
            SkinnedMeshRenderer rendeer = boneObj.GetComponent<SkinnedMeshRenderer>();
            if (rendeer != null)
            {
                UnityEngine.Object.Destroy(rendeer);
            }

            SkinnedMeshRenderer itemRenderer = mMeshObj.GetComponent<SkinnedMeshRenderer>();
            if (itemRenderer != null)
            {
                itemRenderer.bones = boneList.ToArray();
            }
        }
    }

    private void CreateItemFromMesh()
    {
        // Does nothing unless both mesh and material are present, so the cache-hit path in
        // CreateWithMesh builds an object only when both lookups succeeded.
        if (mMeshObj != null && mMaterialObj != null)
        {
            mCharacterAssetSO = mMeshObj;

            if (mCharacterAssetSO != null)
            {
                var transforms = mCharacterAssetSO.GetComponentsInChildren<Transform>();
                for (int i = 0; i < transforms.Length; i++)
                {
                    // Every renderer in the active hierarchy gets the same material as
                    // sharedMaterial, so no per-renderer material copies are made.
                    if (transforms[i].gameObject != null && transforms[i].gameObject.renderer != null)
                    {
                        transforms[i].gameObject.renderer.sharedMaterial = mMaterialObj;
                    }
                }

                // The shared StringBuffer is cleared first; with mManagerKey "key" and mSceneKey
                // 3, the object is named "key_3".
                CommonConst.StringBuffer.Length = 0;
                CommonConst.StringBuffer.AppendFormat("{0}_{1}", mManagerKey, mSceneKey);
                mCharacterAssetSO.name = CommonConst.StringBuffer.ToString();

                // The mesh now lives on as mCharacterAssetSO, and clearing both fields lets a
                // later load start fresh.
                mMeshObj = null;
                mMaterialObj = null;
            }
        }
    }


    private void OnPrefabLoadingComplete(WWWLoaderBatch batch)
    {
        try
        {
            if (WWWLoaderBatch.CheckBatchValid(batch))
            {
                // Only one dependent loader was queued, so index 0 holds the prefab; a missing
                // loader still releases the batch reference.
                var loader = batch.dependentLoaderQueue[0];
                if (loader == null)
                {
                    batch.BatchRefCount -= 1;

                    return;
                }

                var w = loader.GetMainAssetLoader();
                // The object is instantiated from the loader's main asset and becomes what
                // Generate returns.
                mCharacterAssetSO = w.Instantiate() as GameObject;

                TrySetUseDummyRes();
                CallLoadCompleteEvent(); //创建完成,触发回调
                batch.BatchRefCount -= 1;
            }
        }
        catch (Exception e)
        {
            QLog.LogWarning(e.ToString());
        }
    }
}

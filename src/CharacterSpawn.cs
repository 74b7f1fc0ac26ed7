/*
 * Merges a character's skinned mesh parts onto one SkinnedMeshRenderer on a root object, grouping
 * parts that share a material. Generate() either builds a dummy or passes mCharacterAssetSO as the
 * root to Generate(root, changeElement). That method first asks CharacterSpawnManager for a cached
 * clone for mRawRoleType. Without one, it combines the parts in mCurrentConfiguration and
 * registers a copy as the template. The static lists are scratch buffers shared by every instance
 * and refilled on each combine, and InstantiateGenerate clones whatever mCharacterAssetSO ends up
 * holding.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSpawn : ObjectSpawn
{
	public enum AssetType
	{
		BoneAsset=0,
		MeshAsset=1,
		TextureAsset=2,
		AnimationAsset=3,
		Light=4,
	}

	/// <summary>
	/// Calls Init so the configuration dictionary exists before any LoadMesh or LoadMaterial
	/// lookup.
	/// </summary>
	public CharacterSpawn()
	{
		Init();
	}

	public void Init()
	{
		mCurrentConfiguration = new Dictionary<string, CharacterElement>();
		mBoneName = string.Empty;
        mCharacterAssetSO = null;
		mAllBones = null;
		mAlreadyDestroyed = false;
        mRawRoleType = string.Empty;
	}

    /// <summary>
    /// Reads the quality from ModelDataManager's config using the entity type's name as the key.
    /// For any other entity type mSkinQuality keeps its current value, which is High after Reset.
    /// </summary>
    public void SetSkinQuality()
    {
        if (mEntityType == EntityType.MainRole)
        {
             mSkinQuality = ModelDataManager.GetInstance().mSkinQualityConfig["MainRole"];
        }
        else if (mEntityType == EntityType.OtherRole)
        {
            mSkinQuality = ModelDataManager.GetInstance().mSkinQualityConfig["OtherRole"];
        }
        else if (mEntityType == EntityType.Monster)
        {
            mSkinQuality = ModelDataManager.GetInstance().mSkinQualityConfig["Monster"];
        }
        else if (mEntityType == EntityType.NPC)
        {
            mSkinQuality = ModelDataManager.GetInstance().mSkinQualityConfig["NPC"];
        }
        else if (mEntityType == EntityType.Mount)
        {
            mSkinQuality = ModelDataManager.GetInstance().mSkinQualityConfig["Mount"];
        }
    }

	/// <summary>
	/// Sets the destroyed flag first, then destroys the held character object and clears the
	/// reference so it is not destroyed twice.
	/// </summary>
	public override void Destroy ()
	{	
		mAlreadyDestroyed = true;

        if (mCharacterAssetSO != null)
        {
            GameObject.Destroy(mCharacterAssetSO);
            mCharacterAssetSO = null;
        }
	}

	//------------------------------------------------------
	public void ClearConfiguration()
	{
		// Each element is reset before the dictionary is emptied. Clearing inside the loop would
		// invalidate the enumerator, so the clear comes afterwards.
		foreach(KeyValuePair<string, CharacterElement> kv in mCurrentConfiguration)
		{
            kv.Value.Reset();
		}
		mCurrentConfiguration.Clear();
	}

	/// <summary>
	/// Unlike Destroy, this only drops the reference to mCharacterAssetSO and does not destroy the
	/// object.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		ClearConfiguration ();
		mAllBones = null;
        mCharacterAssetSO = null;
		mUseAbsolutePath = false;
        mSkinQuality  = SkinQuality.High;
	}


	public string GetBoneName()
	{
		return mBoneName;
	}

	public void SetBoneName(string boneName)
	{
		mBoneName = boneName;
	}

	/// <summary>
	/// The part must already be in mCurrentConfiguration. Returns false for a null asset or an
	/// unknown part name.
	/// </summary>
	public bool LoadMesh(string partName,Object meshAsset)
	{
		if (meshAsset == null)
			return false;

		CharacterElement ele;
		if (mCurrentConfiguration.TryGetValue (partName, out ele))
        {
			ele.LoadMeshAsset(meshAsset);
			return true;
		}
		return false;
	}


	/// <summary>
	/// Same lookup rule as LoadMesh: false when partName has no element, otherwise the material is
	/// handed to that element.
	/// </summary>
	public bool LoadMaterial(string partName,Material mat)
	{
		CharacterElement ele;
		if (mCurrentConfiguration.TryGetValue (partName, out ele))
		{
			ele.SetMaterial(mat);
			return true;
		}

		return false;
	}

    /// <summary>
    /// With dummy resources a placeholder is generated; otherwise the held character object serves
    /// as the combine root.
    /// </summary>
    public override GameObject Generate()
	{
		if(mIsUseDummyRes)
        {
            if (StatHelper.Instance().GetOpenLogModelDebug())
            {
                QLog.LogDebug("CharacterSpawn->GenerateDummy()");
            }
			return GenerateDummy();
		}
		
		return Generate(mCharacterAssetSO);
	}

    public override GameObject Generate(GameObject root, bool changeElement = false)
    {
        // On a cache hit the clone replaces mCharacterAssetSO, destroying the previous object, and
        // root is not combined at all.
        GameObject rootTemplate = CharacterSpawnManager.GetInstance().CloneRoleObjectFromTemplate(mRawRoleType);
        if (rootTemplate != null)
        {
            if(mCharacterAssetSO != null)
            {
                GameObject.Destroy(mCharacterAssetSO);
            }
            mCharacterAssetSO = rootTemplate;

            // The shared StringBuilder is emptied before use, and the clone is named
            // roleType_sceneKey.
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("{0}_{1}", mRawRoleType, mSceneKey);
            mCharacterAssetSO.name = CommonConst.StringBuffer.ToString();
        }
        else
        {
            try
            {
                if (root == null)
                {
                    rootTemplate = null;
                }
                else
                {
                    if (StatHelper.Instance().GetOpenLogModelDebug())
                    {
                        QLog.LogDebug("CharacterSpawn->Generate()");
                    }
                    // These static buffers still hold data from the previous Generate call on any
                    // instance.
                    mTmpMaterials.Clear();
                    mDiffMatCombineIns.Clear();
                    mDiffMatBones.Clear();

                    // Counts the pooled mTmpCombineIns entries consumed so far. Each submesh and
                    // each merged group takes one.
                    int tmpCombineInsIndex = 0;
                    
                    mAllBones = root.GetComponentsInChildren<Transform>();

                    foreach (CharacterElement ele in mCurrentConfiguration.Values)
                    {
                        SkinnedMeshRenderer skin = ele.GetSkinnedMeshRenderer();

                        // A linear search for an already seen material leaves index as the part's
                        // group slot. For body with material A, legs with A and a weapon with B:
                        // body creates slot 0, legs finds 0, and the weapon creates slot 1.
                        int index = 0;
                        for (; index < mTmpMaterials.Count; index++)
                        {
                            if (IsMaterialEqual(mTmpMaterials[index], skin.sharedMaterial))
                            {
                                break;
                            }
                        }

                        // A new slot is emptied because its static list still holds the last
                        // call's entries.
                        if (index == mTmpMaterials.Count)
                        {//一个都不在列表中
                            mTmpMaterials.Add(skin.sharedMaterial);
                            //目前模型资源存储最多情况 index最大值为4
                            mSameMatCombineIns[index].Clear();
                            mSameMatBones[index].Clear();
                        }
                        //fix bug: body与legging贴图一致，合并后，导致角色没有腿的问题
                        for (int i = 0; i < skin.sharedMesh.subMeshCount; i++)
                        {
                            // CombineInstance is a struct, so the pooled entry is a copy that gets
                            // filled and stored. A mesh with two submeshes adds two entries to its
                            // group.
                            CombineInstance comInstance = mTmpCombineIns[tmpCombineInsIndex];
                            tmpCombineInsIndex++;
                            comInstance.mesh = skin.sharedMesh;
                            comInstance.subMeshIndex = i;
                            mSameMatCombineIns[index].Add(comInstance);
                        }

                        // Unity defers Destroy to the end of the frame, so the part's sharedMesh
                        // can still be read in this call.
                        GameObject.Destroy(skin.gameObject);

                        string[] allBonesName = ele.GetBoneNames();

                        List<string> tmpAllBonesName;
                        // If root has more transforms than the shared name list can hold, a new
                        // list sized to fit is used for this part instead.
                        if (mAllBones.Length > mTmpAllBonesName.Capacity)
                        {//扩容
                            tmpAllBonesName = new List<string>(mAllBones.Length);
                        }
                        else
                        {
                            mTmpAllBonesName.Clear();
                            tmpAllBonesName = mTmpAllBonesName;
                        }

                        for (int i = 0; i < mAllBones.Length; i++)
                        {
                            tmpAllBonesName.Add(mAllBones[i].name);
                        }

                        // Each of the part's bone names takes the first root transform with an
                        // equal name, in the part's bone order. Names with no match add nothing.
                        for (int i = 0; i < allBonesName.Length; i++)
                        {
                            for (int j = 0; j < mAllBones.Length; j++)
                            {
                                if (tmpAllBonesName[j].Equals(allBonesName[i]))
                                {
                                    mSameMatBones[index].Add(mAllBones[j]);
                                    break;
                                }
                            }
                        }
                    }

                    // For example, a group holding body and legs has two instances. They are
                    // merged into the pooled mesh mTmpMeshs[index] as a single submesh, while a
                    // one-instance group is used as it is.
                    for (int index = 0; index < mTmpMaterials.Count; index++)
                    {
                        CombineInstance comIns;
                        if (mSameMatCombineIns[index].Count > 1)
                        {
                            comIns = mTmpCombineIns[tmpCombineInsIndex];
                            tmpCombineInsIndex++;
                            mTmpMeshs[index].Clear(false);
                            // mergeSubMeshes is true and useMatrices is false, so vertices stay in
                            // mesh space and come out as one submesh.
                            mTmpMeshs[index].CombineMeshes(mSameMatCombineIns[index].ToArray(), true, false);
                            comIns.mesh = mTmpMeshs[index];
                        }
                        else
                        {
                            comIns = mSameMatCombineIns[index][0];
                        }

                        comIns.subMeshIndex = 0;
                        mDiffMatCombineIns.Add(comIns);

                        // Bones are appended in group order, matching the order of the groups'
                        // vertex data in the final mesh.
                        mDiffMatBones.AddRange(mSameMatBones[index].ToArray());
                    }

                    // Only the root's own renderer receives the result. Without one, the combined
                    // data is built but never applied.
                    SkinnedMeshRenderer originalSkin = root.GetComponent<SkinnedMeshRenderer>();

                    if (originalSkin != null)
                    {
                        originalSkin.quality = mSkinQuality;

                        // A fresh mesh is used when the renderer has none or when elements are
                        // being changed.
                        if (originalSkin.sharedMesh == null || changeElement)
                        {//draw call merge and 副武器启用后 合并角色自身没有的武器会出现sharedMesh为空的现象
                            originalSkin.sharedMesh = new Mesh(); 
                        }

                        // mergeSubMeshes is false, so group k becomes submesh k and lines up with
                        // mTmpMaterials[k], which is assigned below.
                        originalSkin.sharedMesh.CombineMeshes(mDiffMatCombineIns.ToArray(), false, false);
                        // These null assignments remove the vertex colour and tangent streams from
                        // the combined mesh.
                        originalSkin.sharedMesh.colors = null;
                        originalSkin.sharedMesh.colors32 = null;
                        originalSkin.sharedMesh.tangents = null;

                        originalSkin.bones = mDiffMatBones.ToArray();
                        originalSkin.sharedMaterials = mTmpMaterials.ToArray();
                    }

                    rootTemplate = root;

                    // The stored copy lets later calls with the same role type take the clone path
                    // instead of recombining.
                    if(!string.IsNullOrEmpty(mRawRoleType) && rootTemplate != null)
                    {
                        GameObject roleObjectTemplate = Object.Instantiate(rootTemplate) as GameObject;
                        CharacterSpawnManager.GetInstance().AddRoleObjectTemplate(mRawRoleType, roleObjectTemplate);
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any exception during combining is logged as a warning and yields a null result.
                QLog.LogWarning(e.ToString());
                rootTemplate = null;
            }
        }

		return rootTemplate;
	}

	public override GameObject InstantiateGenerate()
	{
		if(mCharacterAssetSO == null)
		{
			return null;
		}

		// The clone's rotation is reset to identity. Null is returned when no character object
		// exists.
		GameObject character = GameObject.Instantiate(mCharacterAssetSO) as GameObject;
		character.transform.rotation = Quaternion.identity;
		return character;
	}

	/// <summary>
	/// These are static scratch buffers shared by all instances, so their contents only hold
	/// meaning during one Generate call.
	/// </summary>
	protected static List<CombineInstance> mDiffMatCombineIns = new List<CombineInstance>();
	protected static List<List<CombineInstance>> mSameMatCombineIns = new List<List<CombineInstance>>();
	protected static List<Transform> mDiffMatBones = new List<Transform>();
	protected static List<List<Transform>> mSameMatBones = new List<List<Transform>>();
	protected static List<Material> mTmpMaterials = new List<Material>();
	protected static List<Mesh> mTmpMeshs = new List<Mesh>();
    protected static List<CombineInstance> mTmpCombineIns = new List<CombineInstance>();
	/// <summary>
	/// Five slots bound the number of distinct material groups, and mTmpCombineIns is sized at
	/// twice that.
	/// </summary>
	protected static int mMaxPartCount = 5;
	static CharacterSpawn()
	{
		for(int i = 0; i < mMaxPartCount; i++)
		{
			mSameMatCombineIns.Add(new List<CombineInstance>());
			mSameMatBones.Add(new List<Transform>());
			mTmpMeshs.Add(new Mesh());
		}
		
		for(int i = 0, length = mMaxPartCount * 2; i < length; i++)
		{
			mTmpCombineIns.Add(new CombineInstance());
		}
	}

    /// <summary>
    /// Defaults to High and is overwritten by SetSkinQuality, then applied to the root renderer
    /// during combining.
    /// </summary>
    protected SkinQuality mSkinQuality = SkinQuality.High;
    /// <summary>
    /// Keyed by part name. LoadMesh and LoadMaterial only find parts already present here.
    /// </summary>
    public Dictionary<string,CharacterElement> mCurrentConfiguration;
	protected string mBoneName;
	protected string mAnimName;
	protected Transform[] mAllBones;
    /// <summary>
    /// The key into the role template cache. An empty value skips registering a template after
    /// combining.
    /// </summary>
    protected string mRawRoleType;
}

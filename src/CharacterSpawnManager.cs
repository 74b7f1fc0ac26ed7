/*
 * Keeps process-wide caches for spawning characters and items in Unity. It holds pooled model
 * instances in an ObjectCachePool, and keeps bone, animation, item and role templates, materials,
 * meshes, textures and per-name NPC spawn data in string-keyed dictionaries. Pooled instances and
 * object templates are deactivated and parented under one of four root GameObjects made in the
 * constructor and marked DontDestroyOnLoad, so they survive scene changes. The template and asset
 * Add methods keep the first value stored for a key, and callers later clone or fetch by that key.
 * ClearAllCache empties most caches, and six flags set through SetClearTemplateStrategy decide
 * which of the longer-lived ones it spares.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSpawnManager :  Singleton< CharacterSpawnManager >
{
    public CharacterSpawnManager()
    {
        // Each root is a scene-level GameObject; parenting cached objects under it groups them,
        // and the roots' own DontDestroyOnLoad carries their children across scene loads.
        mInstanceRootNode = new GameObject( "ModelInstanceRoot" );
        mInstancePoolNode = new GameObject( "ModelInstancePool" );
        mBoneTemplatePoolNode = new GameObject( "BoneTemplatePool" );
        mObjectTemplatePoolNode = new GameObject( "ModelTemplatePool" );

        // Transforms are cached once so the Add methods can reparent without fetching .transform
        // each time.
        mInstanceRootTransform = mInstanceRootNode.transform;
        mInstancePoolTransform = mInstancePoolNode.transform;
        mBoneTemplatePoolTransform = mBoneTemplatePoolNode.transform;
        mObjectTemplatePoolTransform = mObjectTemplatePoolNode.transform;

        Object.DontDestroyOnLoad( mBoneTemplatePoolNode );
        Object.DontDestroyOnLoad( mInstanceRootNode );
        Object.DontDestroyOnLoad( mInstancePoolNode );
        Object.DontDestroyOnLoad( mObjectTemplatePoolNode );

        mNPCSpawnMap         = new Dictionary< string, SpawnData >();
        mBoneTemplate        = new Dictionary< string, GameObject >();
        mAnimTemplate        = new Dictionary< string, Object[] >();
        mMaterialMap         = new Dictionary< string, Material >();
        mPlayerMeshMap       = new Dictionary< string, Object >();
        mItemMeshMap         = new Dictionary< string, GameObject >();
        mItemObjectTemplate  = new Dictionary< string, GameObject >();
        mRoleObjectTemplate  = new Dictionary< string, GameObject >();
        mCommTextureMap      = new Dictionary< string, Texture2D >();

        // ReleaseModelInstance is handed to the pool as its release callback, so any instance the
        // pool drops is destroyed.
        mModelInstacePool 
            = new ObjectCachePool( new ObjectCachePool.ReleaseCacheHandle( ReleaseModelInstance ),
                                   40 );

        // Defaults: bone templates, animation clips and player meshes survive ClearAllCache, while
        // materials, item meshes and common textures are cleared by it.
        mClearBoneTemplateOnLoad  = false;
        mClearAnimTemplateOnLoad  = false;
        mClearPlayerMeshOnLoad    = false;
        mClearMaterialMapOnLoad   = true;
        mClearItemMeshOnLoad      = true;
        mClearCommTextureOnLoad   = true;
    }

    // Add To Node
    public void AddToInstanceRoot( GameObject go )
    {
        if ( go != null )
        {
            // Unlike the other AddTo methods, this one leaves the object active, because live
            // instances go here rather than cached ones.
            go.transform.parent = mInstanceRootTransform;
        }
    }

    public void AddToInstancePoolRoot( GameObject go )
    {
        if ( go != null )
        {
            // Deactivating before reparenting keeps a pooled instance from rendering or running
            // while it waits in the pool.
            go.SetActive( false );

            go.transform.parent = mInstancePoolTransform;
        }
    }

    public void AddToObjectTemplateRoot( GameObject go )
    {
        if ( go != null )
        {
            go.SetActive( false );

            go.transform.parent = mObjectTemplatePoolTransform;
        }
    }

    public void AddToBoneTemplateRoot( GameObject go )
    {
        if ( go != null )
        {
            go.SetActive( false );

            go.transform.parent = mBoneTemplatePoolTransform;
        }
    }

    // 实例缓存
    public GameObject GetInstaceFromPool( string managerKey )
    {
        // A miss returns null, and the caller must then build a new instance itself.
        GameObject go = mModelInstacePool.TryHitCache( managerKey );
        if ( go != null )
        {
            // Moving it to the scene root takes it out of the pool node before it is shown again.
            go.transform.parent = null;
            go.SetActive( true );
        }

        return go;
    }

    public void AddInstaceToPool( string key, GameObject go )
    {
        if ( string.IsNullOrEmpty( key ) || go == null )
        {
            return;
        }

        // Either way the caller gives up go: it is either pooled and hidden, or destroyed at once
        // when the pool refuses it.
        if ( mModelInstacePool.AddCache( key, go ) )
        {
            if (StatHelper.Instance().GetOpenLogModelDebug())
            {
                QLog.LogDebug("CharacterSpawnManager->AddInstaceToPool  AddCache    key: {0}", key);
            }

            AddToInstancePoolRoot( go );
        }
        else
        {
            Object.Destroy( go );
        }
    }

    // 释放Model Instance时调用
    void ReleaseModelInstance( GameObject go )
    {
        if ( go != null )
        {
            Object.Destroy( go );
        }
    }

    // Bone Template
    public bool HavaBoneTemplate( string boneName )
    {
        return mBoneTemplate.ContainsKey(boneName);
    }

    public GameObject CloneBoneFromTemplate( string boneName )
    {
        GameObject go;
        // Templates are kept inactive, so a clone starts inactive and must be switched on before
        // it is returned; a missing key or a destroyed template gives null.
        if ( mBoneTemplate.TryGetValue( boneName, out go ) )
        {
            if ( go != null )
            {
                GameObject clone = Object.Instantiate( go ) as GameObject;

                clone.SetActive( true );

                return clone;
            }
        }

        return null;
    }

    public void AddBoneTemplate( string boneName, GameObject newBone )
    {
        if ( string.IsNullOrEmpty( boneName ) || newBone == null )
        {
            return;
        }

        // A duplicate name is ignored; the first bone stored under a key stays the template.
        if ( !mBoneTemplate.ContainsKey( boneName ) )
        {
            // A copy is stored rather than newBone itself, so the caller keeps its object and the
            // template is unaffected by later changes to it.
            GameObject bone = Object.Instantiate( newBone ) as GameObject;

            bone.name = boneName;

            AddToBoneTemplateRoot( bone );

            mBoneTemplate.Add( boneName, bone );

            Object.DontDestroyOnLoad( bone );
        }
    }

    // Animation Template
    public bool HaveAnimTemplate( string key )
    {
        return mAnimTemplate.ContainsKey( key );
    }

    public Object[] GetAnimFromTempalte( string key )
    {
        Object[] anims;
        // The stored array itself is returned, so a change to its entries alters what every later
        // caller gets.
        if ( mAnimTemplate.TryGetValue( key, out anims ) && anims != null )
        {
            return anims;
        }

        return null;
    }

    public void AddAnimTemplate( string key, Object[] anims )
    {
        if ( string.IsNullOrEmpty( key ) || anims == null )
        {
            return;
        }

        // First key wins; a later array under the same key is dropped without notice.
        if ( !mAnimTemplate.ContainsKey( key ) )
        {
            mAnimTemplate.Add( key, anims );
        }
    }

    // ItemObject Template
    public GameObject CloneItemObjectFromTemplate( string key )
    {
        GameObject go = null;
        if ( mItemObjectTemplate.TryGetValue( key, out go ) && go != null )
        {
            // The template is stored inactive, so the clone has to be activated here.
            GameObject clone = Object.Instantiate( go ) as GameObject;

            clone.SetActive( true );

            return clone;
        }

        return null;
    }

    /// <summary>
    /// Returns the template object itself, not a clone; changes made to it carry into every later
    /// clone.
    /// </summary>
    public GameObject GetItemObjectFromTemplate(string key)
    {
        GameObject go = null;
        mItemObjectTemplate.TryGetValue(key, out go);
        return go;
    }

    public void AddItemObjectTemplate( string key, GameObject go )
    {
        // Like the other adders, a null go is skipped and nothing is added to the map.
        if ( !mItemObjectTemplate.ContainsKey( key ) && go != null )
        {
            // The passed object itself becomes the template: it is renamed to the key, deactivated
            // and reparented, so the caller should not keep using it as a live object.
            mItemObjectTemplate.Add( key, go );
            go.name = key;

            AddToObjectTemplateRoot( go );
        }
    }

    public bool HaveItemObjectTemplate( string key )
    {
        return mItemObjectTemplate.ContainsKey( key );
    }
    

    // RoleObject Template
    public GameObject CloneRoleObjectFromTemplate(string key)
    {
        GameObject go = null;
        if (mRoleObjectTemplate.TryGetValue(key, out go) && go != null)
        {
            GameObject clone = Object.Instantiate(go) as GameObject;

            clone.SetActive(true);

            return clone;
        }

        return null;
    }

    public void AddRoleObjectTemplate(string key, GameObject go)
    {
        if (!mRoleObjectTemplate.ContainsKey(key) && go != null)
        {
            // As with item templates, the caller's object is taken over, renamed and hidden rather
            // than copied.
            mRoleObjectTemplate.Add(key, go);
            go.name = key;

            AddToObjectTemplateRoot(go);
        }
    }

    public bool HaveRoleObjectTemplate(string key)
    {
        return mRoleObjectTemplate.ContainsKey(key);
    }
    
    // Material
    public Material GetMaterial(string matName)
    {
        Material mat;

        if (mMaterialMap.TryGetValue(matName, out mat))
        {
            return mat;
        }

        return null;
    }

    public Material AddMaterial(string matName, Material newMat)
    {
        // When the key is already cached the stored material wins and newMat is ignored; for
        // example AddMaterial("skin", b) after AddMaterial("skin", a) returns a.
        Material mat = GetMaterial(matName);
        if (mat != null)
        {
            return mat;
        }

        if (newMat == null)
        {
            return null;
        }

        mMaterialMap.Add(matName, newMat);

        return newMat;
    }

    // Player Mesh
    public Object GetPlayerMesh(string meshName)
    {
        Object obj;
        if ( mPlayerMeshMap.TryGetValue( meshName, out obj ) )
        {
            return obj;
        }

        return null;
    }

    public void AddPlayerMesh(string meshName, Object newMesh)
    {
        if ( string.IsNullOrEmpty( meshName ) || 
             newMesh == null )
        {
            return;
        }

        if ( !mPlayerMeshMap.ContainsKey( meshName ) )
        {
            // Player meshes are kept across loads unless the player-mesh flag is set, and even
            // then ClearAllCache only removes them from the map.
            mPlayerMeshMap.Add( meshName, newMesh );

            Object.DontDestroyOnLoad( newMesh );
        }
    }

    // Item Mesh
    public GameObject GetItemMesh( string meshName )
    {
        GameObject go = null;
        if ( mItemMeshMap.TryGetValue( meshName, out go ) && go != null )
        {
            return go;
        }

        return null;
    }

    public void AddItemMesh( string meshName, GameObject newMesh )
    {
        if ( string.IsNullOrEmpty( meshName ) || 
             newMesh == null )
        {
            return;
        }

        if ( !mItemMeshMap.ContainsKey( meshName ) )
        {
            mItemMeshMap.Add( meshName, newMesh );

            // Item meshes are hidden under the template root, so callers use them as sources
            // rather than as visible objects.
            AddToObjectTemplateRoot( newMesh );

            Object.DontDestroyOnLoad( newMesh );
        }
    }

    // Npc Spawn Data
    public SpawnData GetNpcSpawnData( string name )
    {
        // Never returns null: a miss creates an empty SpawnData and stores it, so HaveNpcSpawnData
        // returns true for that name from then on.
        SpawnData data;
        if ( mNPCSpawnMap.TryGetValue( name, out data ) )
        {
            return data;
        }

        data = new SpawnData();

        mNPCSpawnMap.Add( name, data );

        return data;
    }

    public bool HaveNpcSpawnData( string name )
    {
        // An empty or null name is rejected here, which avoids the exception
        // Dictionary.ContainsKey throws on a null key.
        if ( string.IsNullOrEmpty( name ) )
        {
            return false;
        }

        return mNPCSpawnMap.ContainsKey( name );
    }

    // Common Texture 2D
    public Texture2D GetCommTexture2D( string texName )
    {
        Texture2D tex;
        if ( mCommTextureMap.TryGetValue( texName, out tex ) )
        {
            return tex;
        }

        return null;
    }

    public void AddCommTexture2D( string texName, Texture2D tex )
    {
        // Unlike the other adders there is no empty-key check; only a null texture or an existing
        // key is skipped.
        if ( !mCommTextureMap.ContainsKey( texName ) && tex != null )
        {
            mCommTextureMap.Add( texName, tex );

            Object.DontDestroyOnLoad( tex );
        }        
    }
    
    /// <summary>
    /// Ignores the clear flags and always drops the instance pool plus bone, item and role
    /// templates; materials, meshes, textures, animations and NPC spawn data are left as they are.
    /// </summary>
    public void ForceClearAllCache()
    {
        mModelInstacePool.ClearAllCache(); // Model Instance

        foreach ( KeyValuePair< string, GameObject > pair in mBoneTemplate )  // Bone Template
        {
            // Destroy takes effect at the end of the frame, so detaching first removes the object
            // from the pool node at once.
            pair.Value.transform.parent = null;

            Object.Destroy( pair.Value );
        }

        mBoneTemplate.Clear();

        foreach ( KeyValuePair< string, GameObject > pair in mItemObjectTemplate )  // Item Object Template
        {
            pair.Value.transform.parent = null;

            Object.Destroy( pair.Value );
        }

        mItemObjectTemplate.Clear();

        foreach (KeyValuePair<string, GameObject> pair in mRoleObjectTemplate)  // Role Object Template
        {
            pair.Value.transform.parent = null;
			Object.Destroy(pair.Value);
        }
		mRoleObjectTemplate.Clear();
    }

    /// <summary>
    /// Always clears the instance pool, NPC spawn data, SpawnDataManager and the item and role
    /// templates; bone, animation, player mesh, material, item mesh and texture caches are cleared
    /// only when their flag is set.
    /// </summary>
    public void ClearAllCache()
    {
        mModelInstacePool.ClearAllCache();  // Model Instance

        foreach (KeyValuePair<string, SpawnData> pair in mNPCSpawnMap) // Npc Spawn Data
        {
            // Each SpawnData gets its own Destroy call before the map is emptied, so nothing stays
            // that the cleared map no longer reaches.
            pair.Value.Destroy();
        }
        mNPCSpawnMap.Clear();

        Singleton<SpawnDataManager>.GetInstance().Clear();

        if (mClearBoneTemplateOnLoad)  
        {
            foreach ( KeyValuePair< string, GameObject > pair in mBoneTemplate )
            {
                pair.Value.transform.parent = null;

                Object.Destroy( pair.Value );
            }

            mBoneTemplate.Clear();
        }

        foreach ( KeyValuePair< string, GameObject > pair in mItemObjectTemplate ) // Item Object Template
        {
            pair.Value.transform.parent = null;

            Object.Destroy( pair.Value );
        }

        mItemObjectTemplate.Clear();

        foreach (KeyValuePair<string, GameObject> pair in mRoleObjectTemplate)  // Role Object Template
        {
            pair.Value.transform.parent = null;
            Object.Destroy(pair.Value);
        }
        mRoleObjectTemplate.Clear();

        if ( mClearMaterialMapOnLoad )
        {
            foreach ( KeyValuePair< string, Material > pair in mMaterialMap ) // Material
            {
                Object.Destroy( pair.Value );
            }

            mMaterialMap.Clear();
        }
       
        if ( mClearCommTextureOnLoad )
        {
            foreach ( KeyValuePair< string, Texture2D > pair in mCommTextureMap )  // Common Texture 2D
            {
                // DestroyImmediate with allowDestroyingAssets true is used here, which also
                // destroys textures that are loaded assets, not just runtime copies.
                Object.DestroyImmediate( pair.Value, true );
            }

            mCommTextureMap.Clear();
        }

        if ( mClearItemMeshOnLoad )
        {
            foreach ( KeyValuePair< string, GameObject > pair in mItemMeshMap ) // Item Mesh
            {
                Object.Destroy( pair.Value );
            }

            mItemMeshMap.Clear();
        }

        if ( mClearAnimTemplateOnLoad )
        {
            // Animation clips and player meshes are only dropped from their maps, not destroyed.
            mAnimTemplate.Clear();
        }

        if ( mClearPlayerMeshOnLoad )
        {
            mPlayerMeshMap.Clear();
        }
    }

    /// <summary>
    /// The new flags take effect on the next ClearAllCache call; ForceClearAllCache does not read
    /// them.
    /// </summary>
    public void SetClearTemplateStrategy( bool clearBone, 
                                          bool clearAnim, 
                                          bool clearPlayerMesh,
                                          bool clearMat,
                                          bool clearItemMesh,
                                          bool clearCommTex )
    {
        mClearBoneTemplateOnLoad  = clearBone;
        mClearAnimTemplateOnLoad  = clearAnim;
        mClearPlayerMeshOnLoad    = clearPlayerMesh;
        mClearMaterialMapOnLoad   = clearMat;
        mClearItemMeshOnLoad      = clearItemMesh;
        mClearCommTextureOnLoad   = clearCommTex;
    }

    public void PoolUpdate()
    {
        // Forwards to the pool's Update; the pool only advances when an owner calls this.
        if ( mModelInstacePool != null )
        {
            mModelInstacePool.Update();
        }
    }

    //================================Debug Code======================

    public void ManualClearAllCache( bool clearInstancePool, bool clearTemplate )
    {
        // The two switches are independent, so either cache can be emptied on its own for testing.
        if ( clearInstancePool )
        {
            mModelInstacePool.ClearAllCache(); // Model Instance
        }

        if ( clearTemplate )
        {
            // Template clearing here covers only NPC spawn data and item object templates; bone
            // and role templates are kept.
            foreach ( KeyValuePair< string, SpawnData > pair in mNPCSpawnMap )  // Npc Spawn Data
            {
                pair.Value.Destroy();
            }

            mNPCSpawnMap.Clear();

            foreach ( KeyValuePair< string, GameObject > pair in mItemObjectTemplate )  // Item Object Template
            {
                pair.Value.transform.parent = null;

                Object.Destroy( pair.Value );
            }
            
            mItemObjectTemplate.Clear();
        }
    }

    public void ManualClearMaterialCache( string keyName )
    {
        Material mat;

        if ( mMaterialMap.TryGetValue( keyName, out mat ) )
        {
            if ( mat != null )
            {
                Object.Destroy( mat );
            }

            // The key is removed even when the stored material is already null or destroyed.
            mMaterialMap.Remove( keyName );
        }
    }

    public void GetModelRootAllInfo( GameObject root )
    {
        // Only direct children are inspected; grandchildren of root are not listed.
        int childNum = root.transform.childCount;
        if ( childNum == 0 )
        {
            return;
        }

        for ( int i = 0; i < childNum; ++i )
        {
            GameObject child = root.transform.GetChild( i ).gameObject;

            MeshRenderer   mr  = child.GetComponent< MeshRenderer >();
            SkinnedMeshRenderer smr = child.GetComponent< SkinnedMeshRenderer >();
            Animation anim = child.GetComponent< Animation >();

            string modelName     = child.name;
            bool   meshExist     = false;
            bool   skinnedExist  = false;
            bool   matExist      = false;
            bool   animationExit = false;

            if ( mr != null )
            {
                meshExist = true;

                // sharedMaterial is read instead of material, so logging does not create a
                // material copy.
                Material mat =  mr.sharedMaterial;
                if ( mat != null )
                {
                    matExist = true;
                }
            }
            if ( smr != null )
            {
                skinnedExist = true;

                Material mat = smr.sharedMaterial;
                if ( mat != null )
                {
                    // matExist is true when either renderer has a shared material.
                    matExist = true;
                }
            }

            if ( anim != null )
            {
                animationExit = true;
            }

            // Prints one row per child, the name padded to 20 characters and each flag to 8, to
            // line up under the header the callers print.
            QLog.LogDebug( "{0, 20}  {1,8}    {2,8}  {3,8}   {4,8}", 
                          modelName, meshExist, skinnedExist, matExist, animationExit );
        }
    }    

    public void GetModelTemplatePoolNodeAllInfo()
    {
        QLog.LogDebug( "------------------------------------------------------" );
        QLog.LogDebug( "-----------ModelTemplatePoolNode All Info ------------" );
        QLog.LogDebug( "------------------------------------------------------" );
        QLog.LogDebug( "modelName    meshRenderExist    skinnedMeshRenderExist    matExist    animationExits" );

        // Lists the item, role and item-mesh templates parked under the template root.
        GetModelRootAllInfo( mObjectTemplatePoolNode );
    }

    public void GetModelRootNodeAllInfo()
    {
        QLog.LogDebug( "------------------------------------------------------" );
        QLog.LogDebug( "---------------ModelRootNode All Info ----------------" );
        QLog.LogDebug( "------------------------------------------------------" );
        QLog.LogDebug( "modelName    meshRenderExist    skinnedMeshRenderExist    matExist    animationExits" );

        // Lists the live instances that were placed under the instance root.
        GetModelRootAllInfo( mInstanceRootNode );
    }   

    /// <summary>
    /// Root nodes made in the constructor; the debug listing reads children from two of them.
    /// </summary>
    private GameObject mInstanceRootNode;
    private GameObject mInstancePoolNode;
    private GameObject mBoneTemplatePoolNode;
    private GameObject mObjectTemplatePoolNode;

    private Transform mInstanceRootTransform;
    private Transform mInstancePoolTransform;
    private Transform mBoneTemplatePoolTransform;
    private Transform mObjectTemplatePoolTransform;
    
    private Dictionary< string, GameObject >        mBoneTemplate;          // 骨骼架子
    private Dictionary< string, Object[] >          mAnimTemplate;          // 动画片段 

    private Dictionary< string, GameObject >        mItemObjectTemplate; // 道具Object模板 ，如宝箱、采集道具等，工程中仅有不移动的模型来Clone
    private Dictionary< string, GameObject >        mRoleObjectTemplate; // 角色模型模板，如怪物，场景玩家等

    private Dictionary< string, Material >          mMaterialMap;           // 材质
    private Dictionary< string, Object >            mPlayerMeshMap;         // 玩家Mesh
    private Dictionary< string, GameObject >        mItemMeshMap;           // Item Mesh

    private Dictionary< string, SpawnData >         mNPCSpawnMap;           // NPC生成数据
        
    private Dictionary< string, Texture2D >         mCommTextureMap;        // 通用Texture2D

    // Model Instance Pool
    private ObjectCachePool mModelInstacePool;

    // 流程来控制某些模板何时消除
    private bool mClearBoneTemplateOnLoad;  // 是否切换场景时清空Bone Template
    /// <summary>
    /// These flags are set by the constructor and SetClearTemplateStrategy and read only by
    /// ClearAllCache.
    /// </summary>
    private bool mClearAnimTemplateOnLoad;
    private bool mClearMaterialMapOnLoad;
    private bool mClearPlayerMeshOnLoad;
    private bool mClearItemMeshOnLoad;
    private bool mClearCommTextureOnLoad;
}

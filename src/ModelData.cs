/*
 * Drives one game entity's visible model on top of an ObjectSpawn. SetInitData picks a spawn class
 * by EntityType and registers OnCharacterCreated (and, for players, OnChangeElementComplete) as
 * load events. Each finished load runs SetInstanceObject, which adopts the generated GameObject,
 * links it to the id in ModelDataManager and gives it collider, rigidbody, scale, position,
 * animation and layer. The Lua callbacks for success, dummy-resource success, switching back from
 * dummy and part changes are each disposed right after they are called. Once creation has
 * succeeded, Update turns the model toward mWantOrg, moves attached effects and eases a mount
 * offset; most other methods edit the transform, materials or add-on components and return early
 * while GetInstanceObj reports null. Destroy tears down effects and callbacks and either destroys
 * the object or returns it to the CharacterSpawnManager pool under mManagerKey, and Reset clears
 * the fields so a pool can reuse this instance.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// Implements IPooledObjSupporter: Reset brings an instance back to its constructed state so it can
/// be handed out again, while id, scene key, entity type and visual info are only replaced by the
/// next SetInitData.
/// </summary>
public class ModelData : IPooledObjSupporter
{
    /// <summary>
    /// Created by EngineBuild and kept for the life of this ModelData; it loads and regenerates the
    /// object, and Reset destroys it.
    /// </summary>
    [DoNotToLua]
    public ObjectSpawn mObjectSpawn;			// Only used for caching

    private VisualPropertyInfo mVisualInfo;     // External property, used to create model appearance
    /// <summary>
    /// Raw role type of the VisualPropertyInfo passed to ChangeElement, held until
    /// OnChangeElementComplete writes it into mVisualInfo; RemoveGameObject reads the raw role type
    /// to decide whether the shared mesh is destroyed.
    /// </summary>
    private string mChangeVisualRawType;

    private LuaFunction mSucCallBack;            // [Callback]The success callback for creating model appearance
    private LuaFunction mUseBackSucCallBack;     // The success callback for changing from dummy to real object.
    private LuaFunction mDummyResSucCallBack;    // [Callback]The success callback for creating dummy res model appearance
    private LuaFunction mChangeElementCallBack;  // The success callback for loading model resources

    private EntityType mEntityType;              // Entity type, refer to the EntityType enumeration
    private Instance mInstance;                  // Entity object
    private AnimManager mAnimationManager;         // Anim Manager
    private string mBornAnimName;                // Play this anim when model load complete
    private int mSceneKey = 0;                   // SceneKey for this ModelData, this id is an unique value for each ModelData
    /// <summary>
    /// Set by OnMonsterGenerate and OnItemGenerate from mesh, material or prefab names; the player
    /// path does not set it, and RemoveGameObject uses it as the pool key.
    /// </summary>
    private string mManagerKey;                  // ManagerKey for this ModelData
    private Vector3 mPosition = Vector3.zero;    // Position after model created
    /// <summary>
    /// Holds the position seen by the previous IsObjectMoving call.
    /// </summary>
    private Vector3 mPrePosition;                // Position of Server
    private bool mIsHided = false;               // Is this model hided?
    private bool mUseDummyResInit = false;       // Is this model init create by using the dummy res?

    /// <summary>
    /// Scale factor set through SetScale; RefreshFinalScale writes localScale as mOriginScale times
    /// this value.
    /// </summary>
    private float mDynScale = 1.0f;
    /// <summary>
    /// The generated object's own localScale, captured in SetInstanceObject; RemoveGameObject
    /// writes it back before pooling so the next user captures the unscaled value.
    /// </summary>
    private Vector3 mOriginScale;

    /// <summary>
    /// Current yaw in degrees that UpdateDir and ImmediateDir write into the transform; UpdateDir
    /// wraps it back after crossing 360 or 0 while stepping.
    /// </summary>
    private float mOrg = 0;
    private float mWantOrg = 0.0f;				// Target rotation angle, smooth to this angle while BL_ObjectManager.OnSceneMgrUpdate
    /// <summary>
    /// Signed degrees left to turn, computed by ComputeAngle: positive turns by increasing mOrg,
    /// negative by decreasing it, and magnitudes up to 0.001 count as finished.
    /// </summary>
    private float mRoAngle = 0.0f;				// Rotation angle
    private float mRoSpeed = 20;				// Rotation speed，the smaller the slower(default 20 degree per frame)

    private Vector3 mWantDir;					// Ultimate target direction

    private List<AttachedFX> mAttachedFXListForCurrentAnim; // Used to manage attached FX for current animation

    private List<AttachedFX> mPlayOnceFx;                   // Used to manage play once AttachedFx

    private List<AttachedFX> mStaticFx;                     // Used to manage static AttachedFx
    private List<AttachedFX> mDynamicFx;					// Used to manage dynamic AttachedFx

    /// <summary>
    /// Shared by every ModelData and only used for immediate calculations, so no value is meant to
    /// survive between calls.
    /// </summary>
    private static Quaternion mTmpRotation;					// Avoid proc GC alloc
    private static Vector3 mTmpVector;						// Avoid proc GC alloc

    private bool mCreateSucced;                             // Is this model create succeed? 
    private bool mIsOpenCircleShadow = false;				// Is this model open circle shadow effect?

    private GameObject mCircleShadowObject = null;			// CircleShadow object
    private Transform mCircleShadowTransform = null;		// CircleShadow object transform,used to update position while model moving

    /// <summary>
    /// While true, position and yaw changes go to mMountModel's transform instead of this model's
    /// own, because BindMount has parented this model under the mount's Ride bone.
    /// </summary>
    private bool mBindToMount = false;
    private ModelData mMountModel;
    /// <summary>
    /// Remaining local-z distance that UpdateMountOffset eases in at 0.03 per update after
    /// BindMount received an offset.z of at least 0.05 in magnitude.
    /// </summary>
    private float mMountSmoothOffset;
    /// <summary>
    /// Parent transform from before BindMount or BindModel, restored by UnBindMount and
    /// UnBindModel.
    /// </summary>
    private Transform mOldParent;

    private HighlightingSystem.Highlighter mHighlightgo;					// Model High Light object component

    private Xft.XWeaponTrail mTrail;										// Model trail effect component

    private FlashObject mFlashComponent;									// Model flicker effect component
    private BlinkObject mBlinkComponent;									// Model blink effect component

    private GameObject mHeadLight = null;									// Model head light

    private Material[] mRawMats = null;						                // For restore material

    private bool mCanCacheInstance = true;                                  // Skin effect will change material, which enable cache

    /// <summary>
    /// AnimationCallback component found or added by LazyAddAnimCBComponent; Reset only disables it
    /// and drops the reference.
    /// </summary>
    private AnimationCallback mAnimationCBComponent;

    private int mId;                                                        // Entity uid, matching with Lua

    #region Public Func
    // Constructor
    public ModelData() { Init(); }

    // Create the containers and set every member to its initial value
    private void Init()
    {
        // Every container is created here once; Reset later only clears them, so these lists live
        // as long as the ModelData.
        mInstance = new Instance();
        mAnimationManager = new AnimManager();
        mAttachedFXListForCurrentAnim = new List<AttachedFX>();
        mPlayOnceFx = new List<AttachedFX>();
        mStaticFx = new List<AttachedFX>();
        mDynamicFx = new List<AttachedFX>();
        mPosition = Vector3.zero;
        mOrg = 0.0f;
        mWantOrg = 0.0f;
        mRoAngle = 0.0f;
        mRoSpeed = 20.0f;
        mDynScale = 1.0f;
        mOriginScale.Set(1.0f, 1.0f, 1.0f);
        mIsHided = false;
        mUseDummyResInit = false;
        mCreateSucced = false;
        mCircleShadowObject = null;
        mCircleShadowTransform = null;
        mIsOpenCircleShadow = false;
        mBindToMount = false;
        mMountModel = null;
        mMountSmoothOffset = 0.0f;
        mOldParent = null;
        mHighlightgo = null;
        mTrail = null;
        mFlashComponent = null;
        mBlinkComponent = null;
        mAnimationCBComponent = null;
        mHeadLight = null;
        mRawMats = null;
        mCanCacheInstance = true;
        mBornAnimName = string.Empty;
    }

    // Release the resources and restore the initial values, so that this instance can be reused
    [DoNotToLua]
    public void Reset()
    {
        // Returns this object to its constructed state for pooling: the instance is uncast, the
        // spawn and the owned add-on objects are destroyed, each stored Lua function is disposed,
        // and the state fields get the values Init gives them. The blink and animation-callback
        // components are only disabled, not destroyed.
        mInstance.UnCast();
        mAnimationManager.Reset();

        if (mObjectSpawn != null)
        {
            mObjectSpawn.Destroy();
            mObjectSpawn = null;
        }

        if (mCircleShadowObject != null)
        {
            UnityEngine.Object.Destroy(mCircleShadowObject);
            mCircleShadowObject = null;
            mCircleShadowTransform = null;
        }

        if (mHighlightgo != null)
        {
            mHighlightgo.Die();
            mHighlightgo = null;
        }

        if (mTrail != null)
        {
            UnityEngine.Object.Destroy(mTrail);
            mTrail = null;
        }

        if (mHeadLight != null)
        {
            UnityEngine.Object.Destroy(mHeadLight);
            mHeadLight = null;
        }

        if (mFlashComponent != null)
        {
            UnityEngine.Object.Destroy(mFlashComponent);
            mFlashComponent = null;
        }

        if (mBlinkComponent != null)
        {
            mBlinkComponent.enabled = false;
            mBlinkComponent = null;
        }

        if (mAnimationCBComponent != null)
        {
            mAnimationCBComponent.enabled = false;
            mAnimationCBComponent = null;
        }

        if (mSucCallBack != null)
        {
            mSucCallBack.Dispose();
            mSucCallBack = null;
        }

        if (mDummyResSucCallBack != null)
        {
            mDummyResSucCallBack.Dispose();
            mDummyResSucCallBack = null;
        }

        if (mUseBackSucCallBack != null)
        {
            mUseBackSucCallBack.Dispose();
            mUseBackSucCallBack = null;
        }

        if (mChangeElementCallBack != null)
        {
            mChangeElementCallBack.Dispose();
            mChangeElementCallBack = null;
        }

        mAttachedFXListForCurrentAnim.Clear();
        mPlayOnceFx.Clear();
        mStaticFx.Clear();
        mDynamicFx.Clear();
        mPosition = Vector3.zero;
        mOrg = 0.0f;
        mWantOrg = 0.0f;
        mRoAngle = 0.0f;
        mRoSpeed = 20.0f;
        mDynScale = 1.0f;
        mOriginScale.Set(1.0f, 1.0f, 1.0f);
        mIsHided = false;
        mUseDummyResInit = false;
        mCreateSucced = false;
        mCircleShadowObject = null;
        mCircleShadowTransform = null;
        mIsOpenCircleShadow = false;
        mBindToMount = false;
        mMountSmoothOffset = 0.0f;
        mMountModel = null;
        mOldParent = null;
        mRawMats = null;
        mCanCacheInstance = true;
        mBornAnimName = string.Empty;
    }

    // Initialize ModelData instance
    [DoNotToLua]
    public void SetInitData(int id, int sceneKey, EntityType eType, LuaFunction sucCallBack, VisualPropertyInfo vpi, bool useDummyRes, LuaFunction dummyResSucCallBack)
    {
        // Must be called after construction or Reset before any other use: it stores identity and
        // Lua callbacks, then EngineBuild starts the asynchronous load whose completion arrives in
        // OnCharacterCreated. With useDummyRes the first load uses dummy resources and
        // UseBackNormalRes later switches to the real ones.
        if (StatHelper.Instance().GetOpenLogModelDebug())
            QLog.LogDebug("ModelData->SetInitData sceneKey:{0}", sceneKey);

        mId = id;

        mSceneKey = sceneKey;
        mEntityType = eType;
        mSucCallBack = sucCallBack;
        mDummyResSucCallBack = dummyResSucCallBack;
        mVisualInfo = vpi;
        mUseDummyResInit = useDummyRes;

        EngineBuild(useDummyRes);
    }

    // Destroy before exit, won't be called by Lua, for this is used in C#
    public void Destroy()
    {
        // Same as Destroy(true), so the instance object may go back to the spawn pool.
        Destroy(true);
    }

    // Normally, cacheInstance will be true. But in the processing like ModelData cache,
    // cacheInstance must be false, for renderer has been changed to dummy.
    public void Destroy(bool CacheInstance)
    {
        // The order matters: attached effects and animation callbacks are cleared while the
        // instance object is still valid, RemoveGameObject then uncasts it, and only afterwards is
        // the id dropped from ModelDataManager. With CacheInstance false the object is destroyed
        // instead of pooled.
        RemoveAllAttachedFX();
        ClearAllAnimCallBack();
        RemoveGameObject(CacheInstance);
        ModelDataManager.GetInstance().RemoveModelData(mId);
    }

    public int GetId()
    {
        return mId;
    }

    //============================================================================
    [DoNotToLua]
    public string getManagerKey() { return mManagerKey;}

    // Get visual property information
    [DoNotToLua]
    public VisualPropertyInfo GetVPI()
    {
        return mVisualInfo;
    }

    // Update logic callback for this model, Usually used for update attached fx
    [DoNotToLua]
    public void Update()
    {
        // Until the first successful load nothing is updated, so effects, smooth turning and mount
        // easing all wait for mCreateSucced.
        if (mCreateSucced)
        {
            UpdateAttachedFX();
            UpdateDir();
            UpdateMountOffset();
        }
    }

    // Is this model created success?
    [DoNotToLua]
    public bool IsCreateSuc()
    {
        return mCreateSucced;
    }

    /// <summary>
    /// Acts only after creation succeeded; the function is disposed after one call, so later calls
    /// do nothing until SetInitData stores a new one.
    /// </summary>
    [DoNotToLua]
    public void DoSucCallBack()
    {
        // NOTE:We must be sure the LuaBaseRef is not Null or Equals Null!!!
        if (mCreateSucced && mSucCallBack != null && mSucCallBack.Equals(null) == false)
        {
            mSucCallBack.Call();

            // Tested again after the call so that a callback which led to this field being cleared
            // is not disposed a second time.
            if (mSucCallBack != null)
            {
                mSucCallBack.Dispose();
                mSucCallBack = null;
            }
        }
    }

    /// <summary>
    /// Runs and disposes the callback for a load that finished on dummy resources.
    /// </summary>
    private void DoDummyResSucCallBack()
    {
        if (mDummyResSucCallBack != null)
        {
            mDummyResSucCallBack.Call();

            if (mDummyResSucCallBack != null)
            {
                mDummyResSucCallBack.Dispose();
                mDummyResSucCallBack = null;
            }
        }
    }

    // Change back to normal res, that instanceObject is changed to real object.
    private void DoUseBackCallBack()
    {
        // Runs and disposes the callback stored by UseBackNormalRes once the real resources have
        // replaced the dummy.
        if (mUseBackSucCallBack != null)
        {
            mUseBackSucCallBack.Call();
            if (mUseBackSucCallBack != null)
            {
                mUseBackSucCallBack.Dispose();
                mUseBackSucCallBack = null;
            }
        }
    }

	// Update position/LocalAngles for AttachedFx while it created!!!
	private void UpdateAttachedFX()
	{
		// All four lists are walked from the end so an entry can be removed during the walk; only
		// play-once effects are removed here, as soon as IsTimeOut reports true, and they go back
		// to CAttachedFxManager after Clear.
		for (int i = mAttachedFXListForCurrentAnim.Count - 1; i >= 0; i--)
			mAttachedFXListForCurrentAnim[i].Update(this);
		
		for (int i = mStaticFx.Count - 1; i >= 0; i--)
			mStaticFx[i].Update(this);
		
		for (int i = mDynamicFx.Count - 1; i >= 0; i--)
			mDynamicFx[i].Update(this);
		
		for (int i = mPlayOnceFx.Count - 1; i >= 0; i--)
		{
			AttachedFX tFX = mPlayOnceFx[i];
			tFX.Update(this);
			
			if (tFX.IsTimeOut())
			{
				mPlayOnceFx.RemoveAt(i);
				tFX.Clear();
				Singleton<CAttachedFxManager>.GetInstance().DestroyAttachedFx(tFX);
			}
		}
	}

	/// <summary>
	/// Advances one step of mRoSpeed degrees toward mWantOrg per update. Example with speed 20:
	/// mOrg 0 and mWantOrg 30 give mOrg 20 with 10 left, then an overshoot to 40 with -10 left, so
	/// mOrg snaps to 30 and mRoAngle to 0. The result goes to the mount's transform when bound,
	/// else to this model's.
	/// </summary>
	private void UpdateDir()
	{
		if (Mathf.Abs(mRoAngle) <= 0.001f)
			return;

		if (mRoAngle > 0)
		{
			mOrg += mRoSpeed;
			mRoAngle -= mRoSpeed;

			// Wraps after crossing 360; e.g. mOrg 350 with mWantOrg 10 gives mRoAngle 20, and one
			// 20-degree step yields 370, wrapped to 10.
			if (mOrg > 360.0F)
				mOrg -= 360.0f;

			// Overshoot or exact arrival ends the turn precisely on the target.
			if (mRoAngle <= 0)
			{
				mOrg = mWantOrg;
				mRoAngle = 0;
			}
		}
		else
		{
			mOrg -= mRoSpeed;
			mRoAngle += mRoSpeed;

			if (mOrg < 0.0f)
				mOrg += 360.0f;

			if (mRoAngle >= 0)
			{
				mOrg = mWantOrg;
				mRoAngle = 0.0f;
			}
		}

        // Only yaw is replaced; pitch and roll of the chosen transform are kept. A missing
        // transform skips the write, but mOrg has already advanced.
        if (mBindToMount && mMountModel != null)
        {
            var mountTransform = mMountModel.GetInstance().GetTransform();
            if (mountTransform == null)
                return;
            mTmpVector.Set(mountTransform.eulerAngles.x, mOrg, mountTransform.eulerAngles.z);
            mountTransform.eulerAngles = mTmpVector;
        }
        else
        {
			var instanceTransform = mInstance.GetTransform();
			if (instanceTransform == null)
				return;
			mTmpVector.Set(instanceTransform.eulerAngles.x, mOrg, instanceTransform.eulerAngles.z);
			instanceTransform.eulerAngles = mTmpVector;
        }
    }

    /// <summary>
    /// Moves the rider's local z by at most 0.03 per update until mMountSmoothOffset is used up.
    /// Example: 0.1 moves 0.03, 0.03, 0.03 and then the last 0.01; -0.1 moves the same amounts in
    /// the negative direction.
    /// </summary>
    private void UpdateMountOffset()
    {
        // Change pos on y axis
        if (mBindToMount && Mathf.Abs(mMountSmoothOffset) > 0.001f && IsInstanceObjValid())
        {
            float changeStep = -0.0300f;
            Vector3 curPos = mInstance.GetTransform().localPosition;
            if (mMountSmoothOffset > 0)
            {
                changeStep = -changeStep;
                // The last step is clipped to the remainder, so the total moved equals the offset
                // given to BindMount.
                if (mMountSmoothOffset <= changeStep)
                    changeStep = mMountSmoothOffset;
            }
            else if (mMountSmoothOffset >= changeStep)
            {
                changeStep = mMountSmoothOffset;
            }

            mMountSmoothOffset -= changeStep;
            mInstance.GetTransform().localPosition = new Vector3(curPos.x, curPos.y, curPos.z + changeStep);
        }
    }

    // cacheInstance normally is true, it'll be false when the model is used backup.
    private void RemoveGameObject(bool cacheInstance = true)
    {
        // Does nothing while the object is missing or still the dummy. The object is destroyed
        // when caching is refused, when a material edit set mCanCacheInstance false, or for any
        // player; otherwise it is reset and handed to the CharacterSpawnManager pool under
        // mManagerKey.
        if (IsInstanceObjValid())
        {
            ModelDataManager.GetInstance().UnLinkGameObject2Model(mInstance.InstanceObject);
            if ((!cacheInstance || (!mCanCacheInstance)) || (this.IsPlayer()))
            {
                // DestroyImmediate with allowDestroyingAssets true removes the mesh itself, and
                // this happens only when the visual info has no raw role type.
                if ((mInstance.Renderer != null && mInstance.Renderer.sharedMesh)
                    && string.IsNullOrEmpty(mVisualInfo.GetRawRoleType()))
                    GameObject.DestroyImmediate(mInstance.Renderer.sharedMesh, true);
                GameObject instanceObject = mInstance.UnCast();
                if (instanceObject != null)
					GameObject.Destroy(instanceObject);
            }
            else
            {
                // Materials, position and yaw are restored before pooling so the next model taking
                // this object starts from neutral values.
                ResetObject();
                GameObject instanceObject = mInstance.UnCast();
				Singleton<CharacterSpawnManager>.GetInstance().AddInstaceToPool(this.mManagerKey, instanceObject);
                // Scale goes back to the captured original so a later SetOriginalScale does not
                // pick up this user's dynamic scale.
                instanceObject.transform.localScale = mOriginScale;
                if (mObjectSpawn != null)
                {
                    mObjectSpawn.ResetObject();
                }
            }
        }
    }

    // Reset object to original status, that for different model usage.
    // Like player model will need to reset scale/position/material etc. properties
    private void ResetObject()
    {
        // Restores the saved shared materials, moves the object to the world origin and sets yaw
        // to 0 while keeping pitch and roll.
        if (IsInstanceObjValid())
        {
            // keep the origin scale after restore the appearance!!
            SetNormalEffect();

            mInstance.mTransform.position = Vector3.zero;
            Vector3 angle = mInstance.mTransform.eulerAngles;
            mTmpVector.Set(angle.x, 0.0f, angle.z);
            mInstance.mTransform.eulerAngles = mTmpVector;
        }
    }

    // Create model obj from EngineDLL using VisualInfo
    // Return : true, create succeed!!!
    private bool EngineBuild(bool useDummyRes)
    {
        // Creates the spawn only on the first call: players get PlayerSpawn; monsters, NPCs,
        // mounts, anim items and wings get NPCSpawn; items and weapons get ItemSpawn; any other
        // entity type gets none. The result is always true and does not report whether loading
        // started.
        if (mObjectSpawn == null)
        {
            if (IsPlayer())
            {
                mObjectSpawn = new PlayerSpawn(mId, mSceneKey, mEntityType, useDummyRes);
                OnCharacterGenerate();
            }
            else if (IsMonster() || IsNpc() || IsMount() || IsAnimItem() || IsWing())
            {
                mObjectSpawn = new NPCSpawn(mId, mSceneKey, mEntityType, useDummyRes);
                OnMonsterGenerate();
            }
            else if (IsItem() || IsWeapon())
            {
                mObjectSpawn = new ItemSpawn(mId, mSceneKey, mEntityType, useDummyRes);
                OnItemGenerate();
            }
        }
        return true;
    }

    /// <summary>
    /// Only acts while the spawn is still on dummy resources: it stores the callback, clears the
    /// dummy flag and reruns the same generate path, whose completion reaches OnCharacterCreated.
    /// </summary>
    public void UseBackNormalRes(LuaFunction callBack)
    {
        if (mObjectSpawn != null && mObjectSpawn.IsUsingDummy())
        {
            mUseBackSucCallBack = callBack;
            mObjectSpawn.SetUsingDummy(false);
            if (IsPlayer())
                OnCharacterGenerate();
            else if (IsMonster() || IsNpc() || IsMount() || IsAnimItem() || IsWing())
                OnMonsterGenerate();
            else if (IsItem() || IsWeapon())
                OnItemGenerate();
        }
    }

    // Create the character
    private void OnCharacterGenerate()
    {
        // ObjectSpawn need to gurantee it will send LoadStart Event
        mObjectSpawn.RegisterLoadCompleteEvent(OnCharacterCreated);
        // Players also receive part-change completion, which ChangeElement relies on to finish
        // through OnChangeElementComplete.
        mObjectSpawn.RegisterPartCompleteEvent(OnChangeElementComplete);
        mObjectSpawn.CreateWithConfig(mVisualInfo);
    }

    // Create the Monster/npc
    private void OnMonsterGenerate()
    {
        // Monsters need exactly one part plus a bone name and an animation name; otherwise only a
        // warning is logged and no load is started from here.
        if (mVisualInfo == null || mVisualInfo.partCount != 1 || string.IsNullOrEmpty(mVisualInfo.boneName) || string.IsNullOrEmpty(mVisualInfo.animName))
        {
            QLog.LogWarning("Create Monster failed:invalid VisualPropertyInfo sceneKey = {0}", mSceneKey);
            return;
        }

        // ObjectSpawn need to gurantee it will send LoadStart Event
        mObjectSpawn.RegisterLoadCompleteEvent(OnCharacterCreated);

        // The shared StringBuffer is emptied before the pool key is built from the first mesh and
        // material names, e.g. mesh m01 and material mat01 give m01_mat01, or m01_mat01_subAnim
        // when the sub-animation resource is used.
        CommonConst.StringBuffer.Length = 0;
        if (mVisualInfo.getUseSubAnimRes())
			CommonConst.StringBuffer.AppendFormat("{0}_{1}_{2}", mVisualInfo.meshName[0], mVisualInfo.materialName[0], "subAnim");
        else
			CommonConst.StringBuffer.AppendFormat("{0}_{1}", mVisualInfo.meshName[0], mVisualInfo.materialName[0]);
        
        mManagerKey = CommonConst.StringBuffer.ToString();
        mObjectSpawn.SetManagerKey(mManagerKey);

        // Real loads are shared per manager key: each entity adds its id to the key's SpawnData,
        // and only the request that finds it EMPTY marks it LOADING and starts the load, while
        // later requests wait on the same data.
        if (!mObjectSpawn.IsUsingDummy())
        {
			SpawnData spawnData = Singleton<CharacterSpawnManager>.GetInstance().GetNpcSpawnData(mManagerKey);
            // A data entry marked ready whose object is gone is put back to EMPTY so this request
            // loads it again.
            if (spawnData.IsInvalidStatus())
            {
                // simply change status
                QLog.LogWarning("NpcSpawnData is Ready, but gameobject is null! check it!! {0}", mManagerKey);
                spawnData.SetSpawnStatus(SpawnData.SpawnStatus.EMPTY);
            }

            spawnData.AddRequestEntityUID(new EntitySpawnData { mId = mId });
            // Add this entity to waiting queue
			Singleton<SpawnDataManager>.GetInstance().AddSpawnData(mManagerKey, spawnData);
            // Empty means not loaded
            if (spawnData.IsEmpty())
            {
                spawnData.SetSpawnStatus(SpawnData.SpawnStatus.LOADING);
                mObjectSpawn.CreateWithConfig(mVisualInfo);
            }
            // A key already known to have no asset reports that through the spawn's not-found
            // handling straight away.
            if (spawnData.assetNotFound)
            {
                mObjectSpawn.AssetNotFoundHandle(null, null);
            }
        }
        else
        {
            // Dummy loads skip the shared queue and load directly.
            mObjectSpawn.CreateWithConfig(mVisualInfo);
        }
    }

    /// <summary>
    /// Restarts a load with the current visual info; does nothing before SetInitData has created a
    /// spawn.
    /// </summary>
    [DoNotToLua]
    public void CreateWithConfig()
    {
        if(mObjectSpawn != null)
        {
            mObjectSpawn.CreateWithConfig(mVisualInfo);
        }
    }

    // Create the Item
    void OnItemGenerate()
    {
        // Items are accepted with a prefab name or with exactly one part; the pool key is the
        // prefab name when set, else the first mesh and material names joined by an underscore.
        if (mVisualInfo == null || (string.IsNullOrEmpty(mVisualInfo.prefabName) && mVisualInfo.partCount != 1))
        {
            QLog.LogWarning("Create Item failed:invalid VisualPropertyInfo sceneKey = {0}", mSceneKey);
            return;
        }

        // ObjectSpawn need to gurantee it will send LoadStart Event
        mObjectSpawn.RegisterLoadCompleteEvent(OnCharacterCreated);

        CommonConst.StringBuffer.Length = 0;
        if (string.IsNullOrEmpty(mVisualInfo.prefabName))
        {
			CommonConst.StringBuffer.AppendFormat("{0}_{1}", mVisualInfo.meshName[0], mVisualInfo.materialName[0]);
            mManagerKey = CommonConst.StringBuffer.ToString();
        }
        else
        {
			CommonConst.StringBuffer.AppendFormat("{0}", mVisualInfo.prefabName);
            mManagerKey = CommonConst.StringBuffer.ToString();
        }
        mObjectSpawn.SetManagerKey(mManagerKey);

        mObjectSpawn.CreateWithConfig(mVisualInfo);
    }

    // Callback called after model created.
    // InstanceObject is the actual model. Different model type's InstanceObject is different:
    // --Player:	SkinnedMeshRenderer
    // --Monster:	IParticleSystemComponent
    // --Item:		MeshRenderer
    private void OnCharacterCreated()
    {
        // Reached on every finished load. The new object is adopted first, then the callback is
        // chosen: for a dummy-initialised model the first load only marks success and queues the
        // id with AddDelayCallBackModel, a later dummy load runs the dummy callback and a later
        // real load runs the use-back callback; otherwise success is set at once, a dummy load
        // runs the dummy callback and a real load is queued. Exceptions are logged, not rethrown.
        try
        {
            if (StatHelper.Instance().GetOpenLogModelDebug())
                QLog.LogDebug("ModelData->OnCharacterCreated() \n mUseDummyResInit:{0}, mCreateSucced:{1}, mSceneKey:{2}", mUseDummyResInit, mCreateSucced, mSceneKey);

            mObjectSpawn.UnRegisterLoadCompleteEvent(null);
            SetInstanceObject();

            if (mUseDummyResInit)
            {
                if (!mCreateSucced)
                {
                    ModelDataManager.GetInstance().AddDelayCallBackModel(mId);
                    mCreateSucced = true;
                }
                // using dummy res, change back
                else if (mObjectSpawn.IsUsingDummy())
                {
                    DoDummyResSucCallBack();
                }
                else
                {
                    DoUseBackCallBack();
                }
            }
            else
            {
                mCreateSucced = true;
                if (mObjectSpawn.IsUsingDummy())
                {
                    DoDummyResSucCallBack();
                }
                else
                {
                    ModelDataManager.GetInstance().AddDelayCallBackModel(mId);
                }
            }
        }
        catch (Exception e)
        {
            QLog.LogWarning("OnCharacterCreated: {0}", e.ToString());
        }
    }

    private void OnUserCreated()
    {
    }

    // Change Element, means change visual info, that each element linked to a bone, for each character,
    // a visual info is a bone joint, we need to transplant the information from one to the other while changeElement.
    // Change element include: weapon, wing, body, part etc.
    // Usage, change main role weapon from shema to #0033
    // player.changeElement(...)
    public void ChangeElement(VisualPropertyInfo vpi, LuaFunction callBack)
    {
        // Changing parts needs a finished real load, and only one change may be pending: a
        // non-null mChangeElementCallBack means the previous change has not reached
        // OnChangeElementComplete yet. A null callBack leaves no such marker.
        if (!mCreateSucced || mObjectSpawn.IsUsingDummy())
        {
            QLog.LogWarning("Model resources not load complete yet, can't start changeElement!!!, scenekey={0}", mSceneKey);
            return;
        }

        if (mChangeElementCallBack != null)
        {
            QLog.LogWarning("The previous changeElement not finish yet, can't start another changeElement!!!, scenekey={0}", mSceneKey);
            return;
        }
        try
        {
            mChangeElementCallBack = callBack;
            // The raw role type is only written into mVisualInfo once the change completes.
            mChangeVisualRawType = vpi.GetRawRoleType();
            mObjectSpawn.ChangeElement(vpi);
        }
        catch (System.Exception exp)
        {
            QLog.LogWarning(exp.ToString());
        }
    }

    /// <summary>
    /// Finishes a part change: if the spawn still reports the current object it is regenerated in
    /// place; if the spawn now holds a different object, SetInstanceObject(true) adopts it and
    /// grafts over the old object's non-bone children. The saved raw role type is then written and
    /// the change callback runs once, which also clears the way for the next ChangeElement.
    /// </summary>
    [DoNotToLua]
    public void OnChangeElementComplete()
    {
        // Means it's the first time setInstanceObject
        if (mInstance.InstanceObject == mObjectSpawn.GetObject())
        {
            mObjectSpawn.Generate(mInstance.InstanceObject, true);
        }
        // A new bone, or a role template that replaced the merged root, takes the object's place.
        if (mInstance.InstanceObject != mObjectSpawn.GetObject())
        {
            SetInstanceObject(true);
        }
        mVisualInfo.SetRawRoleType(mChangeVisualRawType);
        if (mChangeElementCallBack != null)
        {
            mChangeElementCallBack.Call();

            if (mChangeElementCallBack != null)
            {
                mChangeElementCallBack.Dispose();
                mChangeElementCallBack = null;
            }
        }
    }

    // Set model object and initial with some value.
    // forceChangeObject set as no for changeElement
    void SetInstanceObject(bool forceChangeObject = false)
    {
        // Adopts the object produced by the spawn; a null result leaves the current object in
        // place. The old object is unlinked, its non-bone children moved over and then destroyed,
        // and scale, position, collider, rigidbody, animation, visibility and layer are set up on
        // the new transform.
        GameObject oldObject = null;
        GameObject newObject = mObjectSpawn.Generate();

        if (newObject == null)
        {
            QLog.LogWarning("Create ModelData Failed, instanceObject is Null. {0}", mVisualInfo.GetInfo());
            return;
        }

        if (mInstance.InstanceObject != null)
        {
            oldObject = mInstance.UnCast();
        }

        mInstance.Cast(newObject, true);
        Singleton<CharacterSpawnManager>.GetInstance().AddToInstanceRoot(newObject);

        if (oldObject != null)
        {
            ModelDataManager.GetInstance().UnLinkGameObject2Model(oldObject);
            // !!!!! Graft old part to newObject, only used for changeElement
            GraftOldObjectChild(oldObject);
            GameObject.Destroy(oldObject);
        }

        // Clear rawMat because of new instanceObject!!!
        mRawMats = null;

        ModelDataManager.GetInstance().LinkGameObject2Model(mInstance.InstanceObject, mId);

        // The new object's own localScale becomes the origin and is multiplied by the current
        // dynamic scale, so SetScale values survive object changes.
        SetOriginalScale(mInstance.mTransform.localScale);

        // A stored position is reapplied; a model whose stored position is exactly zero keeps
        // wherever the new object was placed.
        if (mPosition != Vector3.zero)
            SetPosition(mPosition);
        AddBoxColliderComponent();
        AddRigidBodyComponent();

        mAnimationManager.OnInit(this);

        // The born animation plays once on the first object that becomes available and is then
        // cleared.
        if (!string.IsNullOrEmpty(mBornAnimName))
        {
            SetAnimation(mBornAnimName, WrapMode.Once, EAnimCrossFadeType.False, 0.0f);
            mBornAnimName = string.Empty;
        }

        // Restore animation for PVE
        RestoreCurAnimation();

        if (mInstance.Renderer != null)
        {
            // The hidden flag set by SetHideObject carries over to each new renderer, and shadow
            // casting and receiving are turned off.
            mInstance.Renderer.enabled = !mIsHided;
            mInstance.Renderer.castShadows = false;
            mInstance.Renderer.receiveShadows = false;
        }

        // don't change layer if it is a mock object / has no related avatar, in whom case we have no renderer at all.
        if (mObjectSpawn.IsUsingDummy() == false)
        {
            // Layers are only assigned to real objects; the main role is tested before players
            // because it also counts as a player.
            if (IsMainRole())
            {
                mInstance.InstanceObject.layer = CommonConst.UserLayer;
            }
            else if (IsPlayer() || IsWing())
            {
                mInstance.InstanceObject.layer = CommonConst.PlayerLayer;
            }
            else if (IsMonster() || IsMount())
            {
                mInstance.InstanceObject.layer = CommonConst.MonsterLayer;
            }
            else if (IsNpc())
            {
                mInstance.InstanceObject.layer = CommonConst.NpcLayer;
            }
            else if (IsItem() || IsAnimItem() || IsWeapon())
            {
                mInstance.InstanceObject.layer = CommonConst.ItemLayer;
            }
        }

        if (IsMainRole())
        {
            OnUserCreated();
        }
    }

    // Copy oldObject child which is not part of bone, 
    // Old object will be destroyed soon, if do not graft that part, then it will lose.
    // When is being called: Change Part
    // NOTE: It can be optimized
    private void GraftOldObjectChild(GameObject oldObject)
    {
        // Children are collected first and moved afterwards because reparenting removes them from
        // the old object and would shift the loop's indices. Children whose names start with Bip_,
        // in any letter case, are left behind.
        if (oldObject != null)
        {
            // Store each grafted child
            List<Transform> childList = new List<Transform>();
			int childCount = oldObject.transform.childCount;
            for (int counter = 0; counter < childCount; ++counter)
            {
				Transform child = oldObject.transform.GetChild(counter);
				if(!child.name.StartsWith("Bip_", StringComparison.OrdinalIgnoreCase)){
                    childList.Add(oldObject.transform.GetChild(counter));
                }
            }

            // Graft children to new InstanceObject
            for (int i = 0; i < childList.Count; i++)
            {
                // Assigning Transform.parent keeps the world pose, so local position, scale and
                // rotation are saved and reapplied to keep the same offset from the new parent.
                Vector3 lp = childList[i].localPosition;
                Vector3 ls = childList[i].localScale;
                Vector3 led = childList[i].localEulerAngles; 
                childList[i].parent = mInstance.mTransform;
                childList[i].localPosition = lp;
                childList[i].localScale = ls;
                childList[i].localEulerAngles = led;
            }
        }
    }

    /// <summary>
    /// Wings get no collider and an existing collider is reused and enabled. Skinned models use
    /// their local bounds with the centre lifted by extents.y so the bottom sits at local y 0; e.g.
    /// extents (0.4, 0.9, 0.3) give centre y 0.9 and, for non-items, size (0.6, 1.8, 0.6).
    /// </summary>
    private void AddBoxColliderComponent()
    {
        if (IsWing())
        {
            return;
        }

        if (mObjectSpawn == null || mInstance.InstanceObject == null)
        {
            QLog.LogWarning("AddBoxColliderComponent: Invalid InstanceObj, sceneKey = {0}, {1}", mSceneKey, mVisualInfo.GetInfo());
            return;
        }

        if (mInstance.Boxcollider != null)
        {
            mInstance.Boxcollider.enabled = true;
        }
        else
        {
            mInstance.Boxcollider = mInstance.InstanceObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
        }

        mInstance.Boxcollider.isTrigger = false;

        SkinnedMeshRenderer smr = mInstance.Renderer;
        if (smr != null)
        {
            // Keep the collider bottom on the ground, so that the player controller is grounded
            Vector3 lbcenter = smr.localBounds.center;
            mInstance.Boxcollider.center = new Vector3(lbcenter.x, smr.localBounds.extents.y, lbcenter.z);
            if (IsItem() || IsWeapon())
            {
                // need to accurate, so use extents*2f
                mInstance.Boxcollider.size = smr.localBounds.extents * 2f;
            }
            else
            {
                mInstance.Boxcollider.size = Vector3.Scale(smr.localBounds.extents, new Vector3(1.5f, 2f, 2f));
            }
        }
        else
        {
            Bounds bounds = new Bounds();
            if (mInstance.MeshRenders != null)
            {
                // A dummy uses its first mesh's world bounds tripled when its half-height exceeds
                // 0.5; otherwise a fixed 2-unit cube centred 1 unit up.
                if (mObjectSpawn.IsUsingDummy() && mInstance.MeshRenders.Length > 0)
                {
                    Bounds bd = mInstance.MeshRenders[0].bounds;
                    Vector3 center = bd.center;
                    if (bd.extents.y > 0.5f)
                    {
                        mInstance.Boxcollider.center = new Vector3(center.x, bd.extents.y, center.z);
                        mInstance.Boxcollider.size = bd.extents * 3f;
                    }
                    else
                    {
                        mInstance.Boxcollider.center = new Vector3(0.0f, 1f, 0.0f);
                        mInstance.Boxcollider.size = new Vector3(2f, 2f, 2f);
                    }
                }
                else
                {
                    // Real mesh models merge all renderer bounds in world space; only the centre
                    // is converted to local space, while the size comes from the world extents.
                    for (int i = 0; i < mInstance.MeshRenders.Length; i++)
                    {
                        if (i == 0)
                        {
                            bounds = mInstance.MeshRenders[i].bounds;
                        }
                        else
                        {
                            bounds.Encapsulate(mInstance.MeshRenders[i].bounds);
                        }
                    }

                    mInstance.Boxcollider.center = mInstance.GetTransform().InverseTransformPoint(bounds.center);
                    mInstance.Boxcollider.size = bounds.extents * 2f;
                }
            }
        }
    }

    /// <summary>
    /// A rigidbody that already exists is left as it is. A new one is kinematic without gravity,
    /// with X/Z position and X/Z rotation frozen, and detects collisions only for the main role.
    /// </summary>
    private void AddRigidBodyComponent()
    {
        if (IsInstanceObjValid())
        {
            Rigidbody rigidbody = mInstance.InstanceObject.GetComponent<Rigidbody>();
            if (rigidbody == null)
            {
                rigidbody = mInstance.InstanceObject.AddComponent<Rigidbody>();
                rigidbody.isKinematic = true;
                rigidbody.useGravity = false;
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                rigidbody.constraints |= RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                // Main role will need to work well with other rigidbody
                // Other does not need to collision!!!
                if (!IsMainRole())
                {
                    rigidbody.detectCollisions = false;
                }
            }
        }
    }

    /// <summary>
    /// Lets physics move the model with gravity; ChangeToNormalWorld switches it back to kinematic.
    /// Both expect an instance object to exist.
    /// </summary>
    public void ChangeToPhysicWorld()
    {
        Rigidbody rigidBody = mInstance.InstanceObject.GetComponent<Rigidbody>();
        if (rigidBody != null)
        {
            rigidBody.isKinematic = false;
            rigidBody.useGravity = true;
        }
    }

    public void ChangeToNormalWorld()
    {
        Rigidbody rigidBody = mInstance.InstanceObject.GetComponent<Rigidbody>();
        if (rigidBody != null)
        {
            rigidBody.isKinematic = true;
            rigidBody.useGravity = false;
        }
    }

    /// <summary>
    /// Plays at speed 1 from startTime with the given wrap and cross-fade mode; the result is what
    /// AnimManager reports.
    /// </summary>
    public bool SetAnimation(string animName, WrapMode wrapMode, EAnimCrossFadeType type = EAnimCrossFadeType.Default, float startTime = 0f)
    {
        return mAnimationManager.PlayAnimation(animName, 1f, startTime, wrapMode, type);
    }

    public void PlayAnimation(string animName)
    {
        mAnimationManager.PlayAnimation(animName);
    }

    private void RestoreCurAnimation()
    {
        mAnimationManager.RestoreCurAnimation();
    }

    public void SetBornAnimName(string name)
    {
        mBornAnimName = name;
    }

    public void PauseAnimation()
    {
        mAnimationManager.PauseAnimation();
    }

    public void ResumeAnimation()
    {
        mAnimationManager.ResumeAnimation();
    }

    public void SetAnimationSpeed(float speed)
    {
        mAnimationManager.SetAnimationSpeed(speed);
    }

    public float GetAnimateLength(string anim_name)
    {
        return mAnimationManager.GetAnimateLength(anim_name);
    }

    public void SetAnimateCrossFade(string anim_name, float length)
    {
        mAnimationManager.SetAnimateCrossFade(anim_name, length);
    }

    /// <summary>
    /// Describes one registered animation callback; key is the unique name under which
    /// AnimationCallback stores it.
    /// </summary>
    public class AnimCBObject
    {
        public string anim_name;
        public float anim_time;
        public AnimCBMode anim_mode;
        public LuaFunction lua_callback;

        public string key;
    }

    public enum AnimCBMode
    {
        AnimCBNone = 0,
        // Callback will delete after play
        AnimCBOnce = 1,
        // Callback won't delete until you clear it manually
        AnimCBLoop = 2,
    }

    /// <summary>
    /// Selects the value passed to the float overload of RegisterAnimCallback: AnimStart becomes 0
    /// and AnimEnd becomes 1.
    /// </summary>
    public enum AnimCBTime
    {
        AnimStart = 0,
        AnimEnd = 1,
    }

    public void RegisterAnimCallback(string anim_name, LuaFunction callback, AnimCBMode mode, AnimCBTime time)
    {
        if (time == AnimCBTime.AnimStart)
		{
            RegisterAnimCallback(anim_name, callback, mode, 0.0f);
		}
		else if(time == AnimCBTime.AnimEnd)
		{
			RegisterAnimCallback(anim_name, callback, mode, 1.0f);
		}
    }
		
    /// <summary>
    /// The key appends a new Guid to the name and time, so every call creates a separate entry even
    /// for the same animation. AnimManager must accept the name, otherwise a warning is logged and
    /// nothing is stored; a null callback or a missing Animation component registers nothing.
    /// </summary>
    public void RegisterAnimCallback(string anim_name, LuaFunction callback, AnimCBMode mode, float time)
    {
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("RegisterAnimCallback: Invalid InstanceObj, sceneKey = {0}, {1}", mSceneKey, mVisualInfo.GetInfo());
            return;
        }

        if (callback != null)
        {
            AnimationCallback animCallback = LazyAddAnimCBComponent();
            if (animCallback != null)
            {
                //NOTE:key's relative to time.
                string key = anim_name + time.ToString() + System.Guid.NewGuid().ToString();

                if (!animCallback.ContainCallback(key))
                {
                    AnimCBObject animCBObject = new AnimCBObject();
                    animCBObject.anim_name = anim_name;
                    animCBObject.lua_callback = callback;
                    animCBObject.anim_mode = mode;
                    animCBObject.anim_time = time;
                    animCBObject.key = key;

                    if (string.IsNullOrEmpty(mAnimationManager.RegisterAnimCallback(ref animCBObject)))
                    {
                        QLog.LogWarning("RegisterAnimCallback failed, invalid animation name!!! objectName = {0}, animName = {1}", 
                            mInstance.InstanceObject.name, anim_name);
                        return;
                    }
                    animCallback.AddCallback(key, animCBObject);
                }
                else
                {
                    animCallback.ChangeCallbackState(key, mode, callback);
                }
            }
        }
    }

    /// <summary>
    /// Finds or creates the AnimationCallback component once per instance: first on the root
    /// object, otherwise it is added to the GameObject holding the Animation. It is enabled on
    /// every call.
    /// </summary>
    AnimationCallback LazyAddAnimCBComponent()
    {
        if (!IsInstanceObjValid() || mInstance.ObjAnimation == null)
        {
            QLog.LogWarning("RegisterAnimCallback: no animation component, sceneKey = {0}, {1}", mSceneKey, mVisualInfo.GetInfo());
            return null;
        }

        if (mAnimationCBComponent == null)
        {
            mAnimationCBComponent = mInstance.InstanceObject.GetComponent<AnimationCallback>();
            if (mAnimationCBComponent == null)
            {
                GameObject go = mInstance.ObjAnimation.gameObject;
                if (go != null)
                {
                    //比如NPC会拿animation作为animCallback体，针对NPC的一些不获取Animation的优化
                    mAnimationCBComponent = go.AddComponent(typeof(AnimationCallback)) as AnimationCallback;
                }
                else
                {
                    mAnimationCBComponent = mInstance.InstanceObject.AddComponent(typeof(AnimationCallback)) as AnimationCallback;
                }
            }
        }
        mAnimationCBComponent.enabled = true;

        return mAnimationCBComponent;
    }

    /// <summary>
    /// Clears callbacks only while the object is still valid, which is why Destroy calls it before
    /// RemoveGameObject.
    /// </summary>
    private void ClearAllAnimCallBack()
    {
        if (!IsInstanceObjValid())
        {
            return;
        }

        if (mAnimationCBComponent != null)
        {
            mAnimationCBComponent.ClearAllCallback();
        }
    }

    // While Animation state changed, remove all animation fx
    [DoNotToLua]
    public void OnAnimationChanged(string aniFrom, string aniTo)
    {
        // Any animation change drops the effects attached for the current animation; aniFrom and
        // aniTo are not consulted.
        RemoveAnimFx();
    }

    public Instance GetInstance()
    {
        return mInstance;
    }

    /// <summary>
    /// Reports null while the spawn is missing or on dummy resources, so every method gated by
    /// IsInstanceObjValid does nothing during that time.
    /// </summary>
    public GameObject GetInstanceObj()
    {
        // object is dummy, under that case we cannot get any element
        if (mObjectSpawn == null || mObjectSpawn.IsUsingDummy())
            return null;
        return mInstance.InstanceObject;
    }

    public Transform GetTransform()
    {
        return mInstance.mTransform;
    }

    bool IsInstanceObjValid()
    {
        return GetInstanceObj() != null;
    }

    /// <summary>
    /// True only for a real object with a skinned renderer; the material and effect methods use it
    /// to choose the skinned path.
    /// </summary>
    bool IsSkinRenderValid()
    {
        return GetInstanceObj() != null && mInstance.Renderer != null;
    }

    public int GetSceneKey()
    {
        return mSceneKey;
    }

    /// <summary>
    /// Asks the spawn for a separate instantiated copy; null before a spawn exists.
    /// </summary>
    [DoNotToLua]
    public GameObject GetAvatarInstance()
    {
        if (mObjectSpawn == null)
            return null;

        return mObjectSpawn.InstantiateGenerate();
    }

    public Vector3 GetPosition()
    {
        return mPosition;
    }

    // check the input x ,z 
    // if there are high difference between the input terrrain_y and the current y
    // then try to fix it with current height.
    float fixMainRoleTerrainHeight(float x, float terrrain_y, float z)
    {
        if ((Math.Abs(mPosition.z - z) > 1.0f) || (Math.Abs(mPosition.x - x) > 1.0f))
        {
            return terrrain_y;
        }

        if (Math.Abs(mPosition.y - terrrain_y) > 0.4)
        {
            return mPosition.y;
        }

        return terrrain_y;
    }

    /// <summary>
    /// Stores the position and moves the mount instead of this model while bound, since this model
    /// is then a child of the mount's Ride bone. The circle shadow follows only while unbound.
    /// </summary>
    [DoNotToLua]
    public void SetPosition(Vector3 newPos)
    {
        mPosition = newPos;
        if (mBindToMount)
        {
            mMountModel.SetPosition(newPos);
        }
        else
        {
            mInstance.Pos = mPosition;
            if (mIsOpenCircleShadow)
            {
                SetCircleShadowPosition();
            }
        }
    }

    /// <summary>
    /// The arguments are stored swapped: x goes into the z component and z into the x component, so
    /// (1, 2, 3) becomes (3, 2, 1). Otherwise it behaves like SetPosition(Vector3).
    /// </summary>
    public void SetPosition(float x, float y, float z)
    {
        mPosition.Set(z, y, x);
        if (mBindToMount)
        {
            mMountModel.SetPosition(mPosition);
        }
        else
        {
            mInstance.Pos = mPosition;
            if (mIsOpenCircleShadow)
            {
                SetCircleShadowPosition();
            }
        }
    }

    /// <summary>
    /// Offsets the stored position and applies it; SetPosition writes mPosition to itself, which
    /// leaves the sum unchanged.
    /// </summary>
    public void SetPositionByDistance(Vector3 distance)
    {
        mPosition = mPosition + distance;
        SetPosition(mPosition);
    }

    /// <summary>
    /// Only applies while the object has a parent, such as after BindMount or BindModel.
    /// </summary>
    public void SetLocalPosition(float x, float y, float z)
    {
        // For navmesh, wing, not exist problem
        if (IsInstanceObjValid() && mInstance.GetTransform().parent != null)
        {
            mInstance.GetTransform().localPosition = new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// Places the shadow 0.1 above the terrain. A result of -0.9 after adding 0.1, i.e. a terrain
    /// height of -1, falls back to the model's own y.
    /// </summary>
    void SetCircleShadowPosition()
    {
        if (mCircleShadowTransform != null)
        {
            float height = (TerrainHelper.GetInstance().GetNowPosHeight(mPosition.z, mPosition.x) + 0.1f);
            if (Math.Abs(height + 0.9f) < 0.0001)
            {
                height = mPosition.y; // Height isn't ready
            }
            mTmpVector.Set(mPosition.x, height, mPosition.z);
            mCircleShadowTransform.position = mTmpVector;
        }
    }

    //======================================================================================
    // Set scale and localScatle of the instanceObject
    // Normally will not be used, for we used the SetScale as directional.
    // If you want your scale can be used, then you need plus the 
    // [original scale] * [dynamic scale], that will be restored
    // while you change the appearance.
    public void SetScale(float s)
    {
        // Zero and negative scales are rejected. Example: an original scale of 1.2 on all axes
        // with s = 2 gives a localScale of 2.4.
        if (s <= 0)
        {
            QLog.LogWarning("SetScale:Scale can't be negative");
            return;
        }

        mDynScale = s;
        RefreshFinalScale();
    }

    void SetOriginalScale(Vector3 scale)
    {
        mOriginScale = scale;
        RefreshFinalScale();
    }

    /// <summary>
    /// Skipped while the object is missing or dummy; the values are kept and applied when
    /// SetInstanceObject next captures the origin.
    /// </summary>
    void RefreshFinalScale()
    {
        if (!IsInstanceObjValid())
        {
            return;
        }
        mInstance.mTransform.localScale = mOriginScale * mDynScale;
    }

    // Warning:SetBoundsCenter's value should be localBounds.center
    public void SetBoundsCenter(Vector3 center)
    {
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("SetBoundsCenter: Invalid InstanceObj, sceneKey = {0}", mSceneKey);
            return;
        }
        BoxCollider boxDll = mInstance.Boxcollider;
        if (boxDll != null)
        {
            boxDll.center = center;
        }
    }

    // Warning:SetBoundsSize's value should be localBounds.extents * 2f 
    public void SetBoundsSize(Vector3 size)
    {
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("SetBoundsSize: Invalid InstanceObj, sceneKey = {0}", mSceneKey);
            return;
        }
        BoxCollider boxDll = mInstance.Boxcollider;
        if (boxDll != null)
        {
            boxDll.size = size;
        }
    }

    public void SetLayer(int layer)
    {
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("SetLayer: Invalid InstanceObj, sceneKey = {0}", mSceneKey);
            return;
        }
        mInstance.InstanceObject.layer = layer;
    }

    /// <summary>
    /// Starts a smooth turn toward a horizontal direction: y is dropped, the vector normalised and
    /// its yaw taken from a look rotation, e.g. (1, 0, 0) gives 90 and (0, 0, -1) gives 180. A
    /// direction with no horizontal part is ignored and the current turn continues.
    /// </summary>
    public void SmoothDir(Vector3 destDir)
    {
        destDir.y = 0; // Here must be 0.
        destDir.Normalize(); // Here need adjust, dot = 1/0/-1
        mWantDir = destDir;

        if (mWantDir.x != 0 || mWantDir.z != 0)
        {
            mTmpRotation.SetLookRotation(mWantDir);
            mWantOrg = mTmpRotation.eulerAngles.y;
            ComputeAngle();
        }
    }

    /// <summary>
    /// Takes the target yaw in degrees directly; ComputeAngle picks the turn direction and
    /// UpdateDir performs it.
    /// </summary>
    public void SmoothDir(float wantOrg)
    {
        mWantOrg = wantOrg;
        ComputeAngle();
    }

    /// <summary>
    /// Turns at once: mOrg and the target both become the new yaw, and the mount's transform is
    /// rotated instead when bound. Does nothing while the object is missing or dummy.
    /// </summary>
    public void ImmediateDir(Vector3 destDir)
    {
        if (!IsInstanceObjValid())
        {
            return;
        }

        destDir.y = 0.0f; // Here must be 0.
        destDir.Normalize(); // Here need adjust, dot = 1/0/-1
        mWantDir = destDir;
        if (mWantDir.x != 0 || mWantDir.z != 0)
        {
            mTmpRotation.SetLookRotation(mWantDir);
            mWantOrg = mTmpRotation.eulerAngles.y;
            mOrg = mWantOrg;

            if (mBindToMount && mMountModel != null)
            {
                var mountTransform = mMountModel.GetInstance().GetTransform();

                mTmpVector.Set(mountTransform.eulerAngles.x, mWantOrg, mountTransform.eulerAngles.z);
                mountTransform.eulerAngles = mTmpVector;
            }
            else
            {
                var instanceTransform = mInstance.GetTransform();

                mTmpVector.Set(instanceTransform.eulerAngles.x, mWantOrg, instanceTransform.eulerAngles.z);
                instanceTransform.eulerAngles = mTmpVector;
            }
        }
    }

	/// <summary>
	/// Picks the shorter way round: offsets of 180 or more become negative turns and offsets below
	/// -180 become positive ones. Examples: mOrg 10 and target 350 give offset 340 and mRoAngle
	/// -20; mOrg 350 and target 10 give -340 and mRoAngle 20; an offset of exactly 180 turns by
	/// -180.
	/// </summary>
	private void ComputeAngle()
	{
		float fOffset = mWantOrg - mOrg;

		// Turn right
		if (fOffset > 0.0f)
		{
			if (fOffset >= 180.0f)
			{
				mRoAngle = fOffset - 360.0f;
			}
			else
			{
				mRoAngle = fOffset;
			}
		}

		// Turn left
		if (fOffset < 0.0f)
		{
			if (fOffset >= -180.0f)
			{
				mRoAngle = fOffset;
			}
			else
			{
				mRoAngle = 360.0f + fOffset;
			}
		}
	}

    /// <summary>
    /// Adds angle degrees of rotation about the world up axis, on the mount's transform when bound.
    /// </summary>
    public void SetRotateZ(float angle)
    {
        if(IsInstanceObjValid())
        {
            if (mBindToMount && mMountModel != null)
            {
                mMountModel.GetInstance().GetTransform().Rotate(Vector3.up, angle, Space.World);
            }
            else
            {
                mInstance.GetTransform().Rotate(Vector3.up, angle, Space.World);
            }
        }
    }

    /// <summary>
    /// Sets absolute world Euler angles, on the mount when bound; mOrg is not changed here.
    /// </summary>
    public void SetRotateByEuler(Vector3 angle) 
    {
        // For navmesh, not exist problem
        if(IsInstanceObjValid())
        {
		    if (mBindToMount && mMountModel != null)
		    {
			    mMountModel.GetInstance().GetTransform().eulerAngles = angle;
		    }
		    else
		    {
			    mInstance.GetTransform().eulerAngles = angle;
		    }
        }
    }

    /// <summary>
    /// Sets this model's own local rotation, even while bound to a mount.
    /// </summary>
    public void SetLocalRotate(Vector3 angle)
    {
        // For navmesh, not exist problem
        if (IsInstanceObjValid())
        {
            mInstance.GetTransform().localEulerAngles = angle;
        }
    }

    // Set rotation speed
    // speed-The smaller value indicate the slower speed
    public void SetSmoothRotateSpeed(float speed)
    {
        // Degrees added per UpdateDir step; the default is 20.
        mRoSpeed = speed;
    }

    /// <summary>
    /// Zero vector while the object is missing or dummy.
    /// </summary>
    public Vector3 GetForwardDir()
    {
        if (!IsInstanceObjValid())
        {
            return Vector3.zero;
        }

        return mInstance.mTransform.forward;
    }

	/// <summary>
	/// While a turn is still running the target yaw replaces the current one, so callers see where
	/// the model will face; pitch and roll come from the transform.
	/// </summary>
	public Vector3 GetWantedEulerAngle()
	{
		if (!IsInstanceObjValid())
		{
			return Vector3.zero;
		}

		Transform transform = mInstance.GetTransform();
		if (Mathf.Abs(mRoAngle) <= 0.001f)
		{
			return transform.eulerAngles;
		}
		else
		{
			return new Vector3(transform.eulerAngles.x, mWantOrg, transform.eulerAngles.z);
		}
    }
    // C++ Proto Updatepos sometimes use the same data will lead to play the run motion while standing!
    // So we add here met code logic to check whether the ModelData really move!!! 
    [DoNotToLua]
    public bool IsObjectMoving()
    {
        // Compares against the position seen on the previous call and then remembers the current
        // one, so a second call without a new position returns false. OpenMotionGhost hands this
        // method to MotionBlur.
        bool isNotMove = mPrePosition.Equals(mPosition);
        mPrePosition = mPosition;
        return !isNotMove;
    }

    public EntityType GetEntityType()
    {
        return mEntityType;
    }

    [DoNotToLua]
    public bool IsMainRole()
    {
        return (mEntityType == EntityType.MainRole);
    }

    [DoNotToLua]
    public bool IsOtherRole()
    {
        return (mEntityType == EntityType.OtherRole);
    }

    /// <summary>
    /// Main role and other roles both count as players.
    /// </summary>
    [DoNotToLua]
    public bool IsPlayer()
    {
        return (mEntityType == EntityType.OtherRole || mEntityType == EntityType.MainRole);
    }

    bool IsNpc()
    {
        return (mEntityType == EntityType.NPC);
    }

    bool IsMonster()
    {
        return (mEntityType == EntityType.Monster);
    }

    bool IsAnimItem()
    {
        return (mEntityType == EntityType.AnimItem);
    }

    bool IsWing()
    {
        return (mEntityType == EntityType.Wing);
    }
    bool IsItem()
    {
        return (mEntityType == EntityType.Item);
    }

    bool IsMount()
    {
        return (mEntityType == EntityType.Mount);
    }

    bool IsWeapon()
    {
        return (mEntityType == EntityType.Weapon);
    }

    [DoNotToLua]
    public string GetVisualInfo()
    {
        if (mVisualInfo != null)
        {
            return mVisualInfo.GetInfo();
        }
        return "VisualInfo is Null";
    }

    /// <summary>
    /// Logs a warning and returns null while the object is missing or dummy.
    /// </summary>
    public Transform GetBoneByName(string boneName)
    {
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("GetBoneByName: Invalid InstanceObj, sceneKey = {0}, boneName = {1}, {2}", 
                mSceneKey, boneName, mVisualInfo.GetInfo());
            return null;
        }

        return mInstance.GetBoneByName(boneName);
    }

    /// <summary>
    /// Only acts on a real change of state. A skinned renderer or a single mesh renderer is toggled
    /// and the attached effects hidden with it; any other object is deactivated as a whole. It
    /// checks the raw object, so it also works on a dummy, and SetInstanceObject reads the flag for
    /// later objects.
    /// </summary>
    public void SetHideObject(bool hide)
    {
        if (mInstance.InstanceObject == null)
        {
            QLog.LogWarning("SetHideObject: Invalid InstanceObj, sceneKey = {0}, {1}", mSceneKey, mVisualInfo.GetInfo());
            return;
        }

        if (mIsHided != hide)
        {
            if (mInstance.Renderer != null)
            {
                mInstance.Renderer.enabled = !hide;
                HideAllAttachedFx(hide);
            }
            else if (mInstance.MeshRenders != null && mInstance.MeshRenders.Length == 1)
            {
                mInstance.MeshRenders[0].enabled = !hide;
                HideAllAttachedFx(hide);
            }
            else
            {
                mInstance.InstanceObject.SetActive(!hide);
            }
            mIsHided = hide;
        }
    }

    /// <summary>
    /// Height from the skinned local bounds, e.g. extents.y 0.9 gives 1.8 regardless of transform
    /// scale; otherwise the collider height; 0 when neither exists.
    /// </summary>
    public float GetModelHeight()
    {
        if (IsSkinRenderValid())
        {
            return mInstance.Renderer.localBounds.extents.y * 2f;
        }
        else if (mInstance.Boxcollider != null)
        {
            return mInstance.Boxcollider.size.y;
        }
        return 0;
    }

    /// <summary>
    /// Undoes material edits on a skinned model: the per-renderer materials are destroyed and the
    /// shared materials saved by TrySaveRawMats are put back. Nothing happens if no edit saved
    /// them.
    /// </summary>
    public void SetNormalEffect()
    {
        if (mRawMats != null && IsSkinRenderValid())
        {
            if (mInstance.Renderer.materials != null)
            {
                for (int i = 0; i < mInstance.Renderer.materials.Length; ++i)
                {
                    UnityEngine.Object.Destroy(mInstance.Renderer.materials[i]);
                }
            }
            mInstance.Renderer.sharedMaterials = mRawMats;
        }
    }

    // Add some component to the instance(UnityEngine.GameObject, etc.)
    // e.g: Camera, AudioListener, etc.
    public Component AddComponent(string name, bool removeOld)
    {
        // The type name is tried as given, then in the x3dLogic assembly, then in UnityEngine. An
        // existing component is returned and, if it is a MonoBehaviour, enabled; with removeOld it
        // is destroyed and a new one added. An unresolved name returns null.
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("AddComponent: Invalid InstanceObj, sceneKey = {0}", mSceneKey);
            return null;
        }

        System.Type t = System.Type.GetType(name);

        if (t == null)
        {
            string fulPath = string.Format("{0},x3dLogic", name);
            t = System.Type.GetType(fulPath);
        }

        if (t == null)
        {
            string fulPath = string.Format("{0},UnityEngine", name);
            t = System.Type.GetType(fulPath);
        }

        if (t != null)
        {
            Component component = mInstance.InstanceObject.GetComponent(t);
            if (component == null)
            {
                component = mInstance.InstanceObject.AddComponent(t);
            }
            else if (removeOld)
            {
                GameObject.Destroy(component);
                component = mInstance.InstanceObject.AddComponent(t);
            }
            else
            {
                MonoBehaviour bh = component as MonoBehaviour;
                if (bh != null)
                {
                    bh.enabled = true;
                }
            }

            return component;
        }
        return null;
    }

    /// <summary>
    /// Saves the shared materials only before the first edit, so SetNormalEffect returns to the set
    /// that was in use before any change; SetInstanceObject clears the saved set for a new object.
    /// </summary>
    private void TrySaveRawMats()
    {
        if (mRawMats == null && IsSkinRenderValid())
        {
            mRawMats = mInstance.Renderer.sharedMaterials;
        }
    }

    /// <summary>
    /// Only skinned models are handled; the spawn applies the named material asset after the
    /// originals are saved.
    /// </summary>
    public void ChangeMaterial(string materialAsset)
    {
        if (!IsSkinRenderValid()) return;
        TrySaveRawMats();
        mObjectSpawn.ChangeMaterial(materialAsset);
    }

    /// <summary>
    /// Skinned models keep their originals via TrySaveRawMats so the change can be undone; the
    /// mesh-renderer path has no such backup, so it sets mCanCacheInstance to false and
    /// RemoveGameObject then destroys the object instead of pooling it. The other ChangeMaterial
    /// methods follow the same split.
    /// </summary>
    public void ChangeMaterialShader(UnityEngine.Shader shader)
    {
		if (IsSkinRenderValid()) 
		{
			TrySaveRawMats();
			// Reading Renderer.materials gives this renderer its own material instances, so the
			// shared materials stay untouched.
			UnityEngine.Material[] mats = mInstance.Renderer.materials;
			for (int i = 0; i < mats.Length; ++i)
			{
				mats[i].shader = shader;
			}
		} else if (IsInstanceObjValid())
        {
			var mrs = mInstance.MeshRenders;
            if (mrs != null)
            {
	            for (int j = 0; j < mrs.Length; ++j)
	            {
		            var mats = mrs[j].materials;
		            for (int i = 0; i < mats.Length; ++i)
		            {
			            mats[i].shader = shader;
		            }
	            }
				mCanCacheInstance = false;
            }
		}

    }

    public void ChangeMaterialTexture(string propertyName, UnityEngine.Texture texture)
    {
		if (IsSkinRenderValid()) 
		{
			TrySaveRawMats();
			UnityEngine.Material[] mats = mInstance.Renderer.materials;
			for (int i = 0; i < mats.Length; ++i)
			{
				mats[i].SetTexture(propertyName, texture);
			}
		} else if (IsInstanceObjValid())
		{
			var mrs = mInstance.MeshRenders;
			if (mrs != null)
			{
				for (int j = 0; j < mrs.Length; ++j)
				{
					var mats = mrs[j].materials;
					for (int i = 0; i < mats.Length; ++i)
					{
						mats[i].SetTexture(propertyName, texture);
					}
				}
				mCanCacheInstance = false;
			}
		}
    }

    public void ChangeMaterialColor(string propertyName, UnityEngine.Color color)
    {
		if (IsSkinRenderValid()) 
		{
			TrySaveRawMats();
			UnityEngine.Material[] mats = mInstance.Renderer.materials;
			for (int i = 0; i < mats.Length; ++i)
			{
				mats[i].SetColor(propertyName, color);
			}
		} else if (IsInstanceObjValid())
		{
			var mrs = mInstance.MeshRenders;
			if (mrs != null)
			{
				for (int j = 0; j < mrs.Length; ++j)
				{
					var mats = mrs[j].materials;
					for (int i = 0; i < mats.Length; ++i)
					{
						mats[i].SetColor(propertyName, color);
					}
				}
				mCanCacheInstance = false;
			}
		}
    }

    /// <summary>
    /// Materials on the opaque character shader are switched to the transparent character shader
    /// before alpha is written into _Color; materials without _Color keep their colour.
    /// </summary>
    public void ChangeMaterialAlpha(float value)
    {
		if (IsSkinRenderValid()) 
		{
			TrySaveRawMats();
			UnityEngine.Material[] mats = mInstance.Renderer.materials;
			for (int i = 0; i < mats.Length; ++i)
			{
				if (mats[i].shader == ShaderManager.GetInstance().CharacterTexShader)
				{
					mats[i].shader = ShaderManager.GetInstance().CharacterTranspartShader;
				}
				if (mats[i].HasProperty("_Color"))
				{
					UnityEngine.Color tcolor = mats[i].GetColor("_Color");
					tcolor.a = value;
					mats[i].SetColor("_Color", tcolor);
				}
			}
		} else if (IsInstanceObjValid())
        {
			var mrs = mInstance.MeshRenders;
            if (mrs != null)
            {
	            for (int j = 0; j < mrs.Length; j++)
	            {
		            var mats = mrs[j].materials;
		            for (int i = 0; i < mats.Length; ++i)
		            {
			            if (mats[i].shader == ShaderManager.GetInstance().CharacterTexShader)
			            {
				            mats[i].shader = ShaderManager.GetInstance().CharacterTranspartShader;
			            }
			            if (mats[i].HasProperty("_Color"))
			            {
				            Color tcolor = mats[i].GetColor("_Color");
				            tcolor.a = value;
				            mats[i].SetColor("_Color", tcolor);
			            }
		            }
	            }
				mCanCacheInstance = false;
            }
		}
    }

    public void ChangeMaterialFloat(string propertyName, float value)
    {
		if (IsSkinRenderValid()) 
		{
			TrySaveRawMats();
			UnityEngine.Material[] mats = mInstance.Renderer.materials;
			for (int i = 0; i < mats.Length; ++i)
			{
				mats[i].SetFloat(propertyName, value);
			}
		} else if (IsInstanceObjValid())
		{
			var mrs = mInstance.MeshRenders;
			if (mrs != null)
			{
				for (int j = 0; j < mrs.Length; ++j)
				{
					var mats = mrs[j].materials;
					for (int i = 0; i < mats.Length; ++i)
					{
						mats[i].SetFloat(propertyName, value);
					}
				}
				mCanCacheInstance = false;
			}
		}
    }

    /// <summary>
    /// Scale and offset are set on the same texture property of every material.
    /// </summary>
    public void ChangeMaterialTextureArg(string propertyName, UnityEngine.Vector2 scale, UnityEngine.Vector2 offset)
    {
		if (IsSkinRenderValid()) 
		{
			TrySaveRawMats();
			UnityEngine.Material[] mats = mInstance.Renderer.materials;
			for (int i = 0; i < mats.Length; ++i)
			{
				mats[i].SetTextureScale(propertyName, scale);
				mats[i].SetTextureOffset(propertyName, offset);
			}
		} else if (IsInstanceObjValid())
		{
			var mrs = mInstance.MeshRenders;
			if (mrs != null)
			{
				for (int j = 0; j < mrs.Length; ++j)
				{
					var mats = mrs[j].materials;
					for (int i = 0; i < mats.Length; ++i)
					{
						mats[i].SetTextureScale(propertyName, scale);
						mats[i].SetTextureOffset(propertyName, offset);
					}
				}
				mCanCacheInstance = false;
			}
		}
    }

    /// <summary>
    /// First material whose name contains keyName, taken from the renderer's own instances; null
    /// for non-skinned or missing objects.
    /// </summary>
    public Material GetPartElementMat(string keyName)
    {
        if (IsSkinRenderValid())
        {
            Material[] mats = mInstance.Renderer.materials;

            for (int i = 0; i < mats.Length; ++i)
            {
                if (mats[i].name.Contains(keyName))
                {
                    return mats[i];
                }
            }
        }
        return null;
    }

	/// <summary>
	/// Returns the per-renderer material instances, so edits made to them affect only this model.
	/// </summary>
	public Material[] GetAllElementMat()
    {
		if (IsSkinRenderValid())
        {
			return mInstance.Renderer.materials;
		}

		return null;
    }

    // Start shatter game object
    public bool SetEnableShatter(int generationLimit, int cuts, bool fillcut)
    {
        // Prepares the object for ShatterTool: it needs a MeshFilter, gets a world UV mapper and a
        // rigidbody if absent, has its box collider replaced by a convex mesh collider, and the
        // tool is initialised with the given limits.
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("SetEnableShatter: Invalid InstanceObj, sceneKey = {0}", mSceneKey);
            return false;
        }

        MeshFilter filter = mInstance.InstanceObject.GetComponent<MeshFilter>();
        if (filter == null)
        {
            QLog.LogWarning("SetEnableShatter require the game object has a MeshFilter attached!");
            return false;
        }

        WorldUvMapper uvMapper = mInstance.InstanceObject.GetComponent<WorldUvMapper>();
        if (uvMapper == null)
        {
            mInstance.InstanceObject.AddComponent(typeof(WorldUvMapper));
        }

        Rigidbody rigidBody = mInstance.InstanceObject.GetComponent<Rigidbody>();
        if (rigidBody == null)
        {
            rigidBody = mInstance.InstanceObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
        }

        BoxCollider boxCollider = mInstance.Boxcollider;
        if (boxCollider != null)
        {
            GameObject.Destroy(boxCollider);
        }

        MeshCollider meshCollider = mInstance.InstanceObject.GetComponent<MeshCollider>();
        if (meshCollider == null)
        {
            meshCollider = mInstance.InstanceObject.AddComponent(typeof(MeshCollider)) as MeshCollider;
            meshCollider.convex = true;
        }

        ShatterTool shatterTool = mInstance.InstanceObject.GetComponent<ShatterTool>();
        if (shatterTool == null)
        {
            shatterTool = mInstance.InstanceObject.AddComponent(typeof(ShatterTool)) as ShatterTool;
        }

        shatterTool.Init(generationLimit, cuts, fillcut);

        return true;
    }

    /// <summary>
    /// Shatters at the object's world position and then destroys this model through Destroy(),
    /// which also unregisters the id; without a ShatterTool the model is still destroyed.
    /// </summary>
    public void TriggerShatter()
    {
        if (IsInstanceObjValid())
        {
            ShatterTool shatterTool = mInstance.InstanceObject.GetComponent<ShatterTool>();
            if (shatterTool != null)
            {
				Vector3 pos = mInstance.mTransform.TransformPoint(Vector3.zero);
                shatterTool.Shatter(pos);
            }
            ModelDataManager.GetInstance().UnLinkGameObject2Model(mInstance.InstanceObject);
            this.Destroy();
        }
    }

    /// <summary>
    /// The first call builds the trail: two empty anchors under the Bip_Prop1 bone, 1.2 units apart
    /// along its local z, and an additive material with the slash texture. Later calls only
    /// reactivate it, and without the texture or bone nothing is created.
    /// </summary>
    public void OpenWeaponTrail()
    {
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("OpenWeaponTrail: Invalid InstanceObj, sceneKey = {0}", mSceneKey);
            return;
        }

        if (mTrail != null)
        {
            mTrail.Activate();
        }
        else
        {
            Texture2D t = CommonProxy.LoadTexture("textures/slash01.png");
            Transform tf = GetBoneByName("Bip_Prop1");
            if (t != null && tf != null)
            {
                GameObject startP = new GameObject();
                startP.name = "startP";
                startP.transform.parent = tf;
                startP.transform.localPosition = new Vector3(0.0f, 0.0f, 0f);
                GameObject endP = new GameObject();
                endP.name = "endP";
                endP.transform.parent = tf;
                endP.transform.localPosition = new Vector3(0.0f, 0.0f, 1.2f);
                mTrail = mInstance.InstanceObject.AddComponent(typeof(Xft.XWeaponTrail)) as Xft.XWeaponTrail;
                mTrail.PointStart = startP.transform; // try old PointStart value
                mTrail.PointEnd = endP.transform;// try old PointEnd value

                Shader shader = ShaderManager.GetInstance().FindShader("T1/Particles/Additive");
                Material material = new Material(shader);
                material.mainTexture = t;
                mTrail.MyMaterial = material;
                mTrail.Init();

                mTrail.Activate();
            }
            else
            {
                QLog.LogWarning("Invalid texture or Invalid bone name, XWeaponTrail failed!!!");
            }
        }
    }

    public void CloseWeaponTrail()
    {
        if (mTrail != null)
        {
            mTrail.Deactivate();
        }
    }

    /// <summary>
    /// Needs a skinned renderer; the originals are saved first so SetNormalEffect can undo the
    /// colour changes. The component is found or added once, re-enabled when it already existed,
    /// and given new colours and frequency on each call.
    /// </summary>
    public void OpenFlashEffect(Color srcClr, Color dstClr, float frequency)
    {
        if (!IsSkinRenderValid())
        {
            QLog.LogWarning("Null object or no SkinMeshRender, not support FlashEffect!!!");
            return;
        }

        TrySaveRawMats();

        if (mFlashComponent == null)
        {
            mFlashComponent = mInstance.InstanceObject.GetComponent("FlashObject") as FlashObject;
            if (mFlashComponent == null)
            {
                mFlashComponent = mInstance.InstanceObject.AddComponent(typeof(FlashObject)) as FlashObject;
            }
        }
        else
        {
            mFlashComponent.SetEnable(true);
        }
        mFlashComponent.SetColor(srcClr, dstClr);
        mFlashComponent.SetFrequency(frequency);
    }

    public void CloseFlashEffect()
    {
        if (mFlashComponent != null)
        {
            mFlashComponent.SetEnable(false);
        }
    }

    /// <summary>
    /// Same pattern as OpenFlashEffect, but returns silently when there is no skinned renderer.
    /// </summary>
    public void SetBlinkEffect(float duration, float toIntensity)
    {
        if (!IsSkinRenderValid())
        {
            return;
        }

        TrySaveRawMats();

        if (mBlinkComponent == null)
        {
            mBlinkComponent = mInstance.InstanceObject.GetComponent("BlinkObject") as BlinkObject;
            if (mBlinkComponent == null)
            {
                mBlinkComponent = mInstance.InstanceObject.AddComponent(typeof(BlinkObject)) as BlinkObject;
            }
        }
        else
        {
            mBlinkComponent.SetEnable(true);
        }
        mBlinkComponent.SetArg(duration, toIntensity);
    }

    // delay – 多久后开始消逝,单位妙
    // duration – 消逝过程,单位妙
    // autoDestroy – 消逝过程后是否自动销毁ModelData对象
    public void SetFadeOutEffect(float delay, float duration, bool autoDestroy)
    {
        // The originals are saved, then the fade component is found or added and enabled; it
        // receives this ModelData so it can destroy it when autoDestroy is set.
        if (!IsSkinRenderValid())
        {
            QLog.LogWarning("Null object or no SkinMeshRender, not support FadeOutEffect!!!");
            return;
        }

        TrySaveRawMats();

        FadeOutObject fadeOutObject = mInstance.InstanceObject.GetComponent<FadeOutObject>();
        if (fadeOutObject == null)
        {
            fadeOutObject = mInstance.InstanceObject.AddComponent(typeof(FadeOutObject)) as FadeOutObject;
        }
        fadeOutObject.SetTimeArg(delay, duration);
        fadeOutObject.SetAutoDestroy(autoDestroy, this);
        fadeOutObject.SetEnable(true);
    }

    /// <summary>
    /// The first call builds an orthographic projector 3 units above the model looking straight
    /// down, using size, intensity and farClip; later calls only reactivate it, so new argument
    /// values are not applied.
    /// </summary>
    public void OpenHeadLight(float size, float intensity, float farClip)
    {
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("OpenHeadLight: Invalid InstanceObj, sceneKey = {0}", mSceneKey);
            return;
        }

        if (mHeadLight == null)
        {
            mHeadLight = new GameObject("HeadLight", typeof(Projector));
            Shader shader = ShaderManager.GetInstance().FindShader("T1/ModelEffect/ProjectorLight");
            Material material = new Material(shader);
            Texture2D FalloffTexture = CommonProxy.LoadTexture("textures/CharacterShadowFadeout.png");
            FalloffTexture.wrapMode = TextureWrapMode.Clamp;
            Texture2D ShadowTexture = CommonProxy.LoadTexture("textures/Light.png");
            ShadowTexture.wrapMode = TextureWrapMode.Clamp;
            material.SetTexture("_FalloffTex", FalloffTexture);
            material.SetTexture("_ShadowTex", ShadowTexture);
            material.SetFloat("_Intensity", intensity);

            Projector projector = mHeadLight.GetComponent(typeof(Projector)) as Projector;
            projector.nearClipPlane = 0.1f;
            projector.farClipPlane = farClip;
            projector.isOrthoGraphic = true;
            projector.orthographicSize = size;
            projector.aspectRatio = 1;
            projector.material = material;
            projector.ignoreLayers = 0;

            mHeadLight.transform.parent = GetInstance().GetTransform();
            mHeadLight.transform.localPosition = new Vector3(0, 3.0f, 0);
            mHeadLight.transform.localEulerAngles = new Vector3(90.0f, 0.0f, 0.0f);
        }
        else
        {
            mHeadLight.SetActive(true);
        }
    }

    public void CloseHeadLight()
    {
        if (mHeadLight != null)
        {
            mHeadLight.SetActive(false);
        }
    }

    /// <summary>
    /// Returns false without an object. Opening reuses an existing shadow or clones one from the
    /// CharacterSpawnManager template for the shadow path; if no template exists yet, one is
    /// loaded, registered as the template and cloned, so later models clone without loading. The
    /// shadow sits 0.1 above the model as its child, and closing only deactivates it.
    /// </summary>
    public bool OpenCircleShadow(bool flag)
    {
        // 逻辑层的OpenCircleShadow开了，但是GameObject还是null
        if (mInstance.InstanceObject == null)
        {
            return false;
        }

        if (flag)
        {
            if (mCircleShadowObject == null)
            {
                string path = ObjectSpawn.GetCircleShadowResPath();
				mCircleShadowObject = Singleton<CharacterSpawnManager>.GetInstance().CloneItemObjectFromTemplate(path);
                if (mCircleShadowObject == null)
                {
                    mIsOpenCircleShadow = flag;
                    GameObject circleShadowTemplate = CommonProxy.LoadGameObjectFromBundle(path);
                    mCircleShadowObject =
                        UnityEngine.Object.Instantiate(circleShadowTemplate) as GameObject;

					Singleton<CharacterSpawnManager>.GetInstance().AddItemObjectTemplate(path, mCircleShadowObject);
					mCircleShadowObject = Singleton<CharacterSpawnManager>.GetInstance().CloneItemObjectFromTemplate(path);
                }
                if (mCircleShadowObject != null)
                {
                    mCircleShadowTransform = mCircleShadowObject.transform;
                    mCircleShadowTransform.parent = mInstance.mTransform;
                    mCircleShadowTransform.localPosition = new Vector3(0.0f, 0.1f, 0.0f);
                }
            }
            else
            {
                mCircleShadowObject.SetActive(true);
                mCircleShadowTransform = mCircleShadowObject.transform;
                mCircleShadowTransform.localPosition = new Vector3(0.0f, 0.1f, 0.0f);
            }
        }
        else
        {
            if (mIsOpenCircleShadow && mCircleShadowObject != null)
            {
                mCircleShadowObject.SetActive(false);
                mCircleShadowTransform = null;
            }
        }

        mIsOpenCircleShadow = flag;
        return true;
    }

    // NOTE:When you call this func, you must be sure the ModelData is main role!!!
    public void OpenMotionGhost()
    {
        // Works only for the main role and needs Camera.main. The MotionBlur component is added
        // once and subscribed to IsObjectMoving at that time; later calls only re-enable it.
        if (!IsMainRole())
        {
            QLog.LogWarning("OpenMotionGhost: Only main role support motion ghost effect");
            return;
        }

        if (Camera.main == null || Camera.main.Equals(null) || Camera.main.gameObject == null || Camera.main.gameObject.Equals(null))
        {
            QLog.LogWarning("ModelData OpenMotionGhost Camera.main.gameObject is null !!!");
            return;
        }

        MotionBlur motionBlur = Camera.main.gameObject.GetComponent(typeof(MotionBlur)) as MotionBlur;
        if (motionBlur == null)
        {
            motionBlur = Camera.main.gameObject.AddComponent(typeof(MotionBlur)) as MotionBlur;
            motionBlur.IsObjectMoving += IsObjectMoving;
        }
        else
        {
            motionBlur.enabled = true;
        }
    }

    public void CloseMotionGhost()
    {
		// Only disables the camera's MotionBlur; the IsObjectMoving subscription stays in place.
		if (Camera.main == null || Camera.main.Equals(null) || Camera.main.gameObject == null || Camera.main.gameObject.Equals(null))
		{
			QLog.LogWarning(" ModelData CloseMotionGhost Camera.main.gameObject is null !!!");
			return;
		}

        MotionBlur motionBlur = Camera.main.gameObject.GetComponent(typeof(MotionBlur)) as MotionBlur;
        if (motionBlur != null)
        {
            // use enbale to control, for its not good to Add/Remove components
            motionBlur.enabled = false;
        }
    }

    // Attach an AttachedFx object to current ModelData, the AttachedFx will 
    // always follow the ModelData and update position as you like
    public AttachedFX AttachFx(AttachFxBuildInfo buildInfo)
    {
        // Returns null without doing anything when the effect name is empty or the global
        // hide-effect settings cover this model. A created effect goes into the list matching its
        // FxType, which decides how Update treats it; one that fails to build goes straight back
        // to the manager. An unknown FxType is logged, and the effect is returned but not put in
        // any list.
        if (buildInfo == null || string.IsNullOrEmpty(buildInfo.PSName))
        {
            return null;
        }

        if (StatHelper.Instance().GetHideAllEffect())
            return null;

        if (StatHelper.Instance().GetHideMainRoleEffect() && IsMainRole())
            return null;

        if (StatHelper.Instance().GetHideOtherRoleEffect() && (!IsMainRole()))
            return null;

        AttachedFX fx = Singleton<CAttachedFxManager>.GetInstance().CreateAttachedFx();
        if (fx == null)
        {
            return null;
        }

        if (IsMainRole())
        {
            buildInfo.IsMainRole = true;
        }

        if (!fx.Create(this, buildInfo))
        {
            fx.Clear();
            Singleton<CAttachedFxManager>.GetInstance().DestroyAttachedFx(fx);
            return null;
        }

        // Add to corresponding list
        switch (buildInfo.FxType)
        {
            case AttachedFX.TAttachedFxType.AnimFx:
                mAttachedFXListForCurrentAnim.Add(fx);
                break;
            case AttachedFX.TAttachedFxType.StaticFx:
                mStaticFx.Add(fx);
                break;
            case AttachedFX.TAttachedFxType.DynamicFx:
                mDynamicFx.Add(fx);
                break;
            case AttachedFX.TAttachedFxType.PlayOnceFx:
                mPlayOnceFx.Add(fx);
                break;
            default:
                QLog.LogWarning("Unknown FxType to Attach, fxName={0}", buildInfo.PSName);
                break;
        }

        return fx;
    }

    // Remove effect attached to ModelData for current animation. Used when animation changed
    public void RemoveAnimFx()
    {
        // Every entry goes back to CAttachedFxManager and the list is emptied; null entries are
        // skipped.
        for (int i = mAttachedFXListForCurrentAnim.Count - 1; i >= 0; i--)
        {
            var attachfx = mAttachedFXListForCurrentAnim[i];
            if (attachfx != null)
            {
                attachfx.Clear();
                Singleton<CAttachedFxManager>.GetInstance().DestroyAttachedFx(attachfx);
            }
        }
        mAttachedFXListForCurrentAnim.Clear();
    }

    /// <summary>
    /// Searches the dynamic list from the end by hash code, releases the first match and returns
    /// true; returns false for null or an effect not in this list. RemoveStaticFx does the same on
    /// the static list.
    /// </summary>
    public bool RemoveDynamicFx(AttachedFX fx)
    {
        if (fx != null)
        {
            int fxHashCode = fx.GetHashCode();
            for (int i = mDynamicFx.Count - 1; i >= 0; i--)
            {
                AttachedFX tFX = mDynamicFx[i];
                if (fxHashCode == tFX.GetHashCode())
                {
                    tFX.Clear();
                    Singleton<CAttachedFxManager>.GetInstance().DestroyAttachedFx(tFX);
                    mDynamicFx.RemoveAt(i);
                    return true;
                }
            }
        }
        return false;
    }

    public bool RemoveStaticFx(AttachedFX fx)
    {
        if (fx != null)
        {
            int fxHashCode = fx.GetHashCode();
            for (int i = mStaticFx.Count - 1; i >= 0; i--)
            {
                AttachedFX tFX = mStaticFx[i];
                if (fxHashCode == tFX.GetHashCode())
                {
                    tFX.Clear();
                    Singleton<CAttachedFxManager>.GetInstance().DestroyAttachedFx(tFX);
                    mStaticFx.RemoveAt(i);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Releases every tracked effect of all four kinds to CAttachedFxManager and empties the lists;
    /// Destroy calls this first.
    /// </summary>
    public void RemoveAllAttachedFX()
    {
        // Remove all Animation fx
        for (int i = 0; i < mAttachedFXListForCurrentAnim.Count; ++i)
        {
            mAttachedFXListForCurrentAnim[i].Clear();
            Singleton<CAttachedFxManager>.GetInstance().DestroyAttachedFx(mAttachedFXListForCurrentAnim[i]);
        }
        mAttachedFXListForCurrentAnim.Clear();

        // Remove all Play Once fx
        for (int i = 0; i < mPlayOnceFx.Count; ++i)
        {
            mPlayOnceFx[i].Clear();
            Singleton<CAttachedFxManager>.GetInstance().DestroyAttachedFx(mPlayOnceFx[i]);
        }
        mPlayOnceFx.Clear();


        // Remove all static fx
        for (int i = 0; i < mStaticFx.Count; ++i)
        {
            mStaticFx[i].Clear();
            Singleton<CAttachedFxManager>.GetInstance().DestroyAttachedFx(mStaticFx[i]);
        }
        mStaticFx.Clear();

        // Remove all dynamic one's
        for (int i = 0; i < mDynamicFx.Count; ++i)
        {
            mDynamicFx[i].Clear();
            Singleton<CAttachedFxManager>.GetInstance().DestroyAttachedFx(mDynamicFx[i]);
        }
        mDynamicFx.Clear();
    }

    /// <summary>
    /// Applies the hidden state to every tracked effect; SetHideObject calls it when it toggles a
    /// renderer.
    /// </summary>
    public void HideAllAttachedFx(bool hide)
    {
        for (int i = 0; i < mAttachedFXListForCurrentAnim.Count; ++i)
        {
            mAttachedFXListForCurrentAnim[i].SetHideObject(hide);
        }

        for (int i = 0; i < mPlayOnceFx.Count; ++i)
        {
            mPlayOnceFx[i].SetHideObject(hide);
        }

        for (int i = 0; i < mStaticFx.Count; ++i)
        {
            mStaticFx[i].SetHideObject(hide);
        }

        for (int i = 0; i < mDynamicFx.Count; ++i)
        {
            mDynamicFx[i].SetHideObject(hide);
        }
    }

    // Mount : horse / chariot / étc.
    // Bind this model to mount
    // offset : bind position offset
    // Return : true==success, false==failed
    public bool BindMount(ModelData mount, Vector3 offset)
    {
        // Parents this model to the mount's Ride bone after undoing any earlier mount. The mount
        // takes over this model's Euler angles and layer, and the rider's local rotation becomes
        // 90 degrees about x. An offset.z of at least 0.05 in size is eased in by
        // UpdateMountOffset, using only z; a smaller offset is passed whole to Parent. Returns
        // false with a warning when the bone is missing.
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("BindMount failed: Invalid InstanceObj, sceneKey = {0}", mSceneKey);
            return false;
        }

        if (mount == null)
        {
            QLog.LogWarning("BindMount failed: mount is null");
            return false;
        }

		UnBindMount();

		if(mount == null)
            return false;
		
		string mountRide = "Ride";
		var transform = mount.GetBoneByName(mountRide);
        if (transform != null)
		{
			mOldParent = mInstance.GetTransform().parent;
			mBindToMount = true;
			mMountModel = mount;
            mMountModel.GetInstance().GetTransform().eulerAngles = mInstance.GetTransform().eulerAngles;

            if (Mathf.Abs(offset.z) >= 0.05f)
            {
                mInstance.Parent(transform);
                mMountSmoothOffset = offset.z;
            }
            else
            {
                mInstance.Parent(transform, offset);
                mMountSmoothOffset = 0.0f;
            }

            mInstance.GetTransform().localRotation = Quaternion.Euler(90.0f, 0.0f, 0.0f);
			
			mMountModel.SetLayer(mInstance.InstanceObject.layer);
            return true;
		}

		QLog.LogWarning("BindMount : Can't Find bone socket, boneName = {0}, {1}", mountRide, mVisualInfo.GetInfo());
		return false;
    }

    // Unbind this model from the mount, keep only the yaw of the current direction
    public void UnBindMount()
    {
        // Only acts while bound and the object is real. The old parent is restored, pitch and roll
        // are dropped keeping yaw, and the stored position is reapplied to this model now that
        // mBindToMount is false.
        if (mBindToMount && IsInstanceObjValid())
        {
            mBindToMount = false;
            mMountSmoothOffset = 0.0f;
            mMountModel = null;
            Vector3 angle = mInstance.GetTransform().eulerAngles;
            mInstance.Parent(mOldParent);
            mInstance.GetTransform().eulerAngles = new Vector3(0.0f, angle.y, 0.0f);
            SetPosition(mPosition);
        }
    }

    // -----freeze-----
    // Warning: Use backup transform
    // Bind this model to socket of Parent model
    // Mode : the mode of bind detail, like the name of the sockt name && position offset
    // -----freeze-----
    public bool BindModel(FxStickMode mode, ModelData model)
    {
        // Parents this model to a bone of another model at mode.Offset and copies that model's
        // layer. mBindToMount is not set, so positioning still targets this model's own transform.
        if (mode == null || model == null || !IsInstanceObjValid())
        {
            return false;
        }

        var transform = model.GetBoneByName(mode.BoneName);
        if (transform != null)
        {
            mOldParent = mInstance.GetTransform().parent;

            mInstance.Parent(transform, mode.Offset);
			
			SetLayer(model.GetInstanceObj().layer);
			
            return true;
        }

        QLog.LogWarning("BindModel : Can't Find bone socket, boneName = {0}, {1}", mode.BoneName, mVisualInfo.GetInfo());
        return false;
    }

    /// <summary>
    /// Restores the parent saved by BindModel and reapplies the stored position.
    /// </summary>
    public void UnBindModel()
    {
        if (IsInstanceObjValid())
        {
            mInstance.Parent(mOldParent);
            SetPosition(mPosition);
        }
    }

    // -----freeze-----
    // Warning: --Protected api, only for internal use--
    // Attach an GameObject to this model
    // NOTE : we use a hack way to let cloned material effect work
    public bool AttachObject(FxStickMode mode, GameObject go)
    {
        // Places a foreign GameObject under a bone of this model at mode.Offset in local space;
        // only the local position is set, and the reparenting keeps the object's world rotation
        // and scale.
        if (mode == null || go == null)
        {
            return false;
        }

        Transform transform = GetBoneByName(mode.BoneName);
        if (transform != null)
        {
            go.transform.parent = transform;
            go.transform.localPosition = mode.Offset;
            return true;
        }

        QLog.LogWarning("AttachObject : Can't Find bone socket, boneName = {0}, {1}", mode.BoneName, mVisualInfo.GetInfo());
        return false;
    }

    #endregion

    #region Set Distortion/highlight effect

    /// <summary>
    /// Makes sure the main camera has an enabled HighlightingMobile component, and adds the
    /// Highlighter to this model only once.
    /// </summary>
    private void LazyAddHightLightComponent()
    {
        if (!IsInstanceObjValid())
        {
            QLog.LogWarning("LazyAddHightLightComponent: Invalid InstanceObj, sceneKey = {0}", mSceneKey);
            return;
        }

        HighlightingSystem.HighlightingMobile tMobileHighLight =
            Camera.main.gameObject.GetComponent(typeof(HighlightingSystem.HighlightingMobile)) as HighlightingSystem.HighlightingMobile;
        if (tMobileHighLight == null)
        {
            Camera.main.gameObject.AddComponent(typeof(HighlightingSystem.HighlightingMobile));
        }
        else
        {
            tMobileHighLight.enabled = true;
        }

        //To skip the useless clone, which is useless when sharing shader
        if (mHighlightgo == null)
        {
            mHighlightgo = mInstance.InstanceObject.AddComponent(typeof(HighlightingSystem.Highlighter)) as HighlightingSystem.Highlighter;
        }
    }

    /// <summary>
    /// Adds the highlight components on first use; the off methods do nothing if they were never
    /// added.
    /// </summary>
    public void ConstantHighLightOn(Color clr)
    {
        if (mHighlightgo == null)
        {
            LazyAddHightLightComponent();
        }
        if (mHighlightgo != null)
            mHighlightgo.ConstantOn(clr);
    }

    public void ConstantHighLightOff()
    {
        if (mHighlightgo != null)
        {
            mHighlightgo.ConstantOff();
        }
    }

    public void FlashHighLightOn(Color clr1, Color clr2, float freq)
    {
        if (mHighlightgo == null)
        {
            LazyAddHightLightComponent();
        }
        if (mHighlightgo != null)
            mHighlightgo.FlashingOn(clr1, clr2, freq);
    }

    public void FlashHighLightOff()
    {
        if (mHighlightgo != null)
        {
            mHighlightgo.FlashingOff();
        }
    }

    /// <summary>
    /// A one-time highlight in the given colour, with the components added lazily as for the
    /// constant highlight.
    /// </summary>
    public void OnceHighLight(Color clr)
    {
        if (mHighlightgo == null)
        {
            LazyAddHightLightComponent();
        }

        if (mHighlightgo != null)
            mHighlightgo.On(clr);
    }
    #endregion
}

/*
 * Wraps one GameObject so callers can move, parent, relayer and query it even when no object is
 * attached. Cast attaches an object and UnCast detaches it; both clear the cached renderer, mesh
 * renderers, collider, animation and bone lookups, which the properties then rebuild lazily from
 * the current object. Transform accessors return zero values and skip writes while mTransform is
 * null. Bone lookups index into the cached child Transform array, and ReplaceInstanceObject swaps
 * the object while keeping its parent and local pose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Instance : IDisposable , IPooledObjSupporter 
{
    public Transform mTransform;
    protected GameObject mObject;
    protected SkinnedMeshRenderer mRender;
	protected MeshRenderer[] mMeshRenders = null;
    protected BoxCollider mBoxCollider;
    protected Animation mAnimation;
    protected Transform[] mBones;
    protected Vector3 mTempPos;

    public GameObject InstanceObject
    {
        get { return mObject; }
        set { mObject = value; }
    }


    /// <summary>
    /// Looked up once and cached: first the root's own SkinnedMeshRenderer, then the first one
    /// found among the children; it stays cached until Cast, UnCast or Reset clears it.
    /// </summary>
    public SkinnedMeshRenderer Renderer
    {
        get
        {
            if (mRender == null)
            {
                mRender = GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
                if (mRender == null)
                {
                    mRender = mObject.GetComponentInChildren<SkinnedMeshRenderer>();
                }
            }
            return mRender;
        }
    }

	/// <summary>
	/// A MeshRenderer on the root yields a one-element array; otherwise every MeshRenderer below,
	/// inactive ones included, is collected. An empty array is cached as well, so the search is not
	/// repeated.
	/// </summary>
	public MeshRenderer[] MeshRenders{
		get{
			if(mMeshRenders==null){
				MeshRenderer repMR=GetComponent(typeof(MeshRenderer)) as MeshRenderer;
				if(repMR!=null){
					mMeshRenders=new MeshRenderer[1];
					mMeshRenders[0]=repMR;
				}else{
					mMeshRenders = mObject.GetComponentsInChildren<MeshRenderer>(true);
				}
			}
			return mMeshRenders;
		}
	}


    public Transform[] Bones
    {
        get
        {
            if (mBones == null)
            {
                // Holds the root and its active descendants in hierarchy order; their positions in
                // this array are the bone IDs used by GetBoneByID and GetBoneIDByName.
                mBones = mObject.GetComponentsInChildren<Transform>();
            }
            return mBones;
        }
        set { mBones = value; }
    }


    public Animation ObjAnimation
    {
        get
        {
            // An Animation on the root is set to animate only when its renderers are visible,
            // while one found on a child is set to AlwaysAnimate.
            if (mAnimation == null)
            {
                mAnimation = GetComponent(typeof(Animation)) as Animation;
                if (mAnimation == null)
                {
                    mAnimation = mObject.GetComponentInChildren(typeof(Animation)) as Animation;
                    if (mAnimation !=null)
                    {
                        mAnimation.cullingType = AnimationCullingType.AlwaysAnimate;
                    }	
                }
                else
                {
                    mAnimation.cullingType = AnimationCullingType.BasedOnRenderers;
                }
            }
            return mAnimation;
        }
    }


    public BoxCollider Boxcollider
    {
        get
        {
            if (mBoxCollider == null)
            {
                mBoxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
            }
            return mBoxCollider;
        }
        set { mBoxCollider = value; }
    }


    public bool IsVisible
    {
        // Reads the field, not the Renderer property, so it reports true until the renderer has
        // been looked up, and also while the renderer is missing or disabled.
        get { return mRender == null || mRender.enabled == false || mRender.isVisible; }
    }

    public Vector3 Pos
    {
        get { return mTransform != null ? mTransform.position : Vector3.zero; }
        set
        {
            if (mTransform != null)
            {
                mTransform.position = value;
            }
        }
    }

    public Vector3 LocalPos
    {
        get { return mTransform != null ? mTransform.localPosition : Vector3.zero; }
        set
        {
            if (mTransform != null)
            {
                mTransform.localPosition = value;
            }
        }
    }

    public Vector3 Scale
    {
        get { return mTransform != null ? mTransform.localScale : Vector3.zero; }
        set
        {
            if (mTransform != null)
            {
                mTransform.localScale = value;
            }
        }
    }

    public float scale
    {
        set
        {
            if (mTransform != null)
            {
                // Sets a uniform scale; a value of 2 makes the local scale (2,2,2).
                mTempPos.Set(value, value, value);
                mTransform.localScale = mTempPos;
            }
        }
    }

    public Quaternion Rotate
    {
        // Without a transform this returns an all-zero quaternion, not Quaternion.identity.
        get { return mTransform != null ? mTransform.rotation : new Quaternion(); }
        set
        {
            if (mTransform != null)
            {
                mTransform.rotation = value;
            }
        }
    }


    public Quaternion LocalRotate
    {
        get { return mTransform != null ? mTransform.localRotation : new Quaternion(); }
        set
        {
            if (mTransform != null)
            {
                mTransform.localRotation = value;
            }
        }
    }
    
    public virtual void Cast(GameObject go, bool destroyOldObject = true)
    {
        // The old object is detached first so the caches are cleared before Unity destroys it;
        // pass false to keep the old object alive, as ReplaceInstanceObject does.
        if (destroyOldObject && mObject != null)
        {
            GameObject unCastObject = UnCast();
            UnityEngine.Object.DestroyObject(unCastObject);
        }

        mObject = go;
        if (mObject != null)
        {
            mTransform = mObject.transform;

            // The caches belong to the previous object and are reset so the lazy properties look
            // them up again on the new one.
            mBones = null;
            mRender = null;
			mMeshRenders = null;
			mBoxCollider=null;
			mAnimation=null;
        }
        else
        {
            mTransform = null;
            mBones = null;
            mRender = null;
            mMeshRenders = null;
            mAnimation=null;
            mBoxCollider = null;
        }

    }


    public virtual GameObject UnCast()
    {
        GameObject oldObject = mObject;
        mObject = null;
        mTransform = null;
        mRender = null;
        mMeshRenders=null;
		mBoxCollider = null;
        // Goes through the Bones setter, which only stores null in mBones.
        Bones = null;
        mAnimation = null;
        return oldObject;
    }

    public UnityEngine.Object GetComponent(System.Type type)
    {
        if (mObject != null)
        {
            // The active state is restored afterwards, so callers see no change, although
            // activating the object runs OnEnable and OnDisable on its components.
            bool oldActive = mObject.activeSelf;
            if (!oldActive)
            {
                mObject.SetActive(true);
            }
            UnityEngine.Object result = mObject.GetComponent(type);
            if (!oldActive)
            {
                mObject.SetActive(false);
            }
            return result;
        }
        return null;
    }


    /// <summary>
    /// Position is taken from the translation column and scale from the diagonal; this assumes mTransform is set.
    /// </summary>
    public void SetMatrix(Matrix4x4 matrix)
    {
        mTempPos.Set(matrix.m03, matrix.m13, matrix.m23);
        mTransform.position = mTempPos;
        mTempPos.Set(matrix.m00, matrix.m11, matrix.m22);
        mTransform.localScale = mTempPos;
    }
    
    public bool Empty()
    {
        return mObject == null;
    }

    public Transform GetTransform()
    {
        return mTransform;
    }

    public void Parent(Instance parent)
    {
        if (parent == null)
        {
            return;
        }

        // parent.InstanceObject must be set, because its transform is read directly.
        Parent(parent.InstanceObject.transform);
    }

    public void Parent(UnityEngine.Transform transform)
    {
        if (mTransform == null)
        {
            return;
        }

        // Snaps the object onto the new parent with zero offset and no local rotation; local scale
        // is left as it was.
        mTransform.parent = transform;
        mTransform.localPosition = Vector3.zero;
        mTransform.localRotation = Quaternion.identity;
    }

    public void Parent(UnityEngine.Transform transform, Vector3 offset)
    {
        if (mTransform == null)
        {
            return;
        }

        mTransform.parent = transform;
        mTransform.localPosition = offset;
        mTransform.localRotation = Quaternion.identity;
    }

    public void UnParent()
    {
        if (mTransform == null)
        {
            return;
        }

        mTransform.parent = null;
    }
    
    private static List<UnityEngine.Transform> bufferBones = null;

    public Transform GetBoneByID(int boneID)
    {
        // Also returns null for any ID at or past the array end, which includes the 0xFF not-found
        // value when there are fewer than 256 bones.
        if (Bones == null || Bones.Length <= boneID)
        {
            return null;
        }

        return Bones[boneID];
    }

    public int GetBoneIDByName(string boneName)
    {
        // 0xFF (255) doubles as the not-found result, which GetBoneByName checks for.
        const int INVALID_BONE_ID = 0xFF;

        if (Bones == null)
        {
            return INVALID_BONE_ID;
        }

        int boneID = INVALID_BONE_ID;
        // A linear search in which the first bone whose name matches exactly wins; null entries
        // are skipped.
        for (int i = 0; i < Bones.Length; i++)
        {
            Transform t = Bones[i];
            if (t != null && t.name.Equals(boneName))
            {
                boneID = i;
                break;
            }
        }

        return boneID;
    }

    public Transform GetBoneByName(string boneName)
    {
        if (string.IsNullOrEmpty(boneName))
        {
            return (null);
        }

        int boneId = GetBoneIDByName(boneName);
        if (boneId != 0xFF)
        {
            return Bones[boneId];
        }

        return (null);
    }

    public virtual void SetLayer(int layer)
    {
        if (InstanceObject == null)
        {
            return;
        }

        SetLayer(InstanceObject, layer);
    }

    private void SetLayer(GameObject obj, int layer)
    {
        if (obj == null)
        {
            return;
        }

        // Recursion descends only from objects whose layer changes, so children below an object
        // that already has the layer are not visited.
        if (obj.layer != layer)
        {
            obj.layer = layer;
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject childObj = obj.transform.GetChild(i).gameObject;
                if (childObj != null)
                {
                    SetLayer(childObj, layer);
                }
            }
        }
    }

    public int GetLayer()
    {
        if (InstanceObject != null)
        {
            return InstanceObject.layer;
        }
        return 0;
    }

    public bool IsActive()
    {
        return InstanceObject != null && InstanceObject.activeSelf;
    }

    public void SetActive(bool active)
    {
        if (InstanceObject != null)
        {
            InstanceObject.SetActive(active);
        }   
    }

    public virtual void Reset()
    {
        // Drops the references without destroying the object.
        mObject = null;
        mTransform = null;
        mRender = null;
        mBoxCollider = null;
        Bones = null;
    }

    public virtual void Dispose()
    {
    }

    /// <summary>
    /// 替换节点上GameObject对象
    /// </summary>
    /// <param name="go">要替换的GameObject对象</param>
    /// <returns>返回原来Model节点上的GameObject对象</returns>
    public virtual GameObject ReplaceInstanceObject(GameObject go)
    {
        // The parent and the local position, rotation and scale are read before UnCast, because
        // UnCast clears mTransform; they are then applied to the new object so it takes the old
        // one's place.
        GameObject oldGo = mObject;
        if (oldGo != null)
        {
            Transform parent = oldGo.transform.parent;
            Vector3 localPos = oldGo.transform.localPosition;
            Quaternion localRot = oldGo.transform.localRotation;
            Vector3 localScale = oldGo.transform.localScale;

            UnCast();
            Cast(go, false);
            if (go != null)
            {
                Transform goTranform = go.transform;
                goTranform.parent = parent;
                goTranform.localPosition = localPos;
                goTranform.localRotation = localRot;
                goTranform.localScale = localScale;
            }
        }
        else
        {
            Cast(go, false);
        }

        // The old object is detached but not destroyed, so the caller owns it from here; the
        // result is null if nothing was attached.
        return oldGo;
    }
}

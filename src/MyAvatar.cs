/*
 * Renders a model with its own orthographic camera into a temporary render texture and shows it in
 * an NGUI UISprite through a one-sprite UIAtlas; dragging the sprite rotates the model. The
 * constructor creates the atlas, takes the model, places it on the avatar layer and builds the
 * camera. SetUiSprite then sizes the sprite, registers the atlas entry and attaches a collider
 * with press/drag handlers, and CreateAvatarPreview renders and assigns the material. A cloned
 * model is owned and destroyed here, while an entity's own instance is moved, rotated and animated
 * through mEntity. Destroy and Clear tear everything down.
 */
using UnityEngine;

public class MyAvatar 
{
    /// <summary>
    /// Model position and last rotation, which RefreshAvatar reapplies after reloading the model.
    /// </summary>
    private Vector3 mObjPos = Vector3.zero;
    private Vector3 mCurRotate = Vector3.zero;

    /// <summary>
    /// These defaults are overwritten by every constructor call.
    /// </summary>
    private int mWidth = 300;
    private int mHeight = 300;
    private Material FullAvatarMat;
    private RenderTexture mFullRenderTexture;
    private Camera FullAvatarCam;
    private float mOrthographicSize = 1.3f;

    /// <summary>
    /// Order matters: InitCommon creates the atlas first, and InitAvatar reaches InitCamera, which
    /// needs the model's position. Both layers are AvatarLayer, so the camera sees exactly what
    /// SetAvatar moves onto that layer.
    /// </summary>
    public MyAvatar(ModelData entity, Vector3 pos, int width, int height,float orsize, bool isClone)
    {
        this.mEntityId = entity.GetId();
        this.mLayer = CommonConst.AvatarLayer;
        this.mCullingLayer = CommonConst.AvatarLayer;
        this.mObjPos = pos;
        this.mWidth = width;
        this.mHeight = height;
        this.mOrthographicSize = orsize;
        this.mIsCloneObj = isClone;
        
        InitCommon();
        InitAvatar(entity);
    }

    private void InitCommon()
    {
        this.mAtlasGameObject = null;
        this.mCurPlayAnimName = string.Empty;
        InitAvatarAtlas();
    }

    private bool InitAvatar(ModelData entity)
    {
        // Returns false when the entity or its instance object is missing; in that case no model
        // or camera is set up.
        if (null == entity || null == entity.GetInstance().InstanceObject)
            return false;

        GameObject avatar;
        // A clone comes from GetAvatarInstance and is owned here; otherwise mEntity is kept so
        // that position, rotation and animation go through the entity.
        if (this.mIsCloneObj)
        {
            avatar = entity.GetAvatarInstance();
            if (null == avatar)
                return false;
            avatar.name = "avatar";
        }
        else
        {
            mEntity = entity;
            avatar = entity.GetInstance().InstanceObject;
        }

        SetAvatar(avatar);
        return true;
    }

    private bool SetAvatar(GameObject obj)
    {
        // Only a cloned previous model is destroyed when it is replaced; a non-clone belongs to
        // its entity.
        if (null != this.mGameObj && this.mIsCloneObj)
            GameObject.Destroy(this.mGameObj);
        this.mGameObj = obj;
        // A null object returns before InitCamera, so no camera or render texture is created.
        if (null == this.mGameObj)
            return false;

        ObjectCommon.SetObjectAndChildrenLayer(this.mGameObj, this.mLayer);

        // set position
        if (mEntity != null)
        {
            mEntity.SetPosition(mObjPos);
        }
        else
        {
            this.mGameObj.transform.position = mObjPos;
        }
        SkinnedMeshRenderer skinMeshRenderer = this.mGameObj.GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
        if (null == skinMeshRenderer)                                                                       
        {
            skinMeshRenderer = this.mGameObj.GetComponentInChildren<SkinnedMeshRenderer>();
        }
        // Bone1 skinning is raised to Bone2, which allows up to two bone influences per vertex.
        if (null != skinMeshRenderer && skinMeshRenderer.quality == SkinQuality.Bone1)
        {
            skinMeshRenderer.quality = SkinQuality.Bone2;
        }
        InitCamera();
        return true;
    }

    public void DestroyFromMgr()
    {
        AvatarManager.GetInstance().DestroyAvatar(this);
    }

    // remove objects
    public void Destroy()
    {
        // The model is dropped first, then Clear releases the camera, atlas, handlers and render
        // texture.
        DestroyAvatar();
        Clear();
    }

    public void Clear()
    {
        // The target texture is detached before the camera's GameObject is destroyed immediately.
        if (null != this.FullAvatarCam)
        {
            this.FullAvatarCam.targetTexture = null;
            GameObject.DestroyImmediate(this.FullAvatarCam.gameObject);
            this.FullAvatarCam = null;
        }
        if (null != mAtlasGameObject)
        {
            GameObject.Destroy(mAtlasGameObject);
            mAtlasGameObject = null;
        }
        if (null != mAvatarAtlas)
        {
            GameObject.Destroy(mAvatarAtlas);
            mAvatarAtlas = null;
        }
        // This acts only while mUISprite is set, so it must run before mUISprite is nulled below.
        RemoveBoxClloiderEvent();

        if (null != mUISprite)
        {
            mUISprite.atlas = null;
        }
        mUISprite = null;

        // GetFullAvatar leaves the render texture active, so it is unbound before being released.
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(this.mFullRenderTexture);
        this.mFullRenderTexture = null;
        GameObject.Destroy(this.FullAvatarMat);
        this.FullAvatarMat = null;

    }

    [DoNotToLua()]
    public void DestroyAvatar()
    {
        if (null != this.mGameObj)
        {
            // Only clones are destroyed; the entity reference is dropped in both cases.
            if (mIsCloneObj)
            {
                GameObject.Destroy(this.mGameObj);
            }
            mEntity = null;
            this.mGameObj = null;
        }
    }

    
    private UIAtlas InitAvatarAtlas()
    {
        // Created once; repeated calls return the same atlas.
        if (null == mAvatarAtlas && null == mAtlasGameObject)
        {
            mAtlasGameObject = new GameObject();
            mAtlasGameObject.name = "AvatarObject";
            this.mAvatarAtlas = mAtlasGameObject.AddComponent<UIAtlas>();
        }
        return this.mAvatarAtlas;
    }
    /// <summary>
    /// Renders the model now via GetFullAvatar and uses the resulting material for the atlas. If
    /// the camera or material is missing, the atlas gets a null material. The frame sprite is
    /// cleared before the atlas is attached.
    /// </summary>
    public void CreateAvatarPreview(UISprite uiSprite)
    {
        if(uiSprite != null && this.mAvatarAtlas != null)
        {
           this.mAvatarAtlas.spriteMaterial = GetFullAvatar();
           if(uiSprite is UIExFrameASprite)
           {
               UIExFrameASprite frameSprite = uiSprite as UIExFrameASprite;
               frameSprite.Clear();
           }
           uiSprite.atlas = this.mAvatarAtlas;
           // Matches the single entry that SetUiSprite adds, so SetUiSprite must run first for
           // this name to resolve.
           uiSprite.spriteName = "playerAvatar";
        }

    }

    public UIAtlas SetUiSprite(UISprite uiSprite, bool isDrag)
    {
        if (null == uiSprite)
        {
            QLog.LogWarning("Create avatar failed, uiSprite is null");
            return null;
        }

        mUISprite = uiSprite;
        uiSprite.width = mWidth;
        uiSprite.height = mHeight;
        
        if (null != this.mAvatarAtlas)
        {
            UISpriteData uiSpriteData = new UISpriteData();
            uiSpriteData.name = "playerAvatar";
            // The rect covers the whole mWidth x mHeight texture, for example 0,0 to 300,300 with
            // the defaults.
            uiSpriteData.SetRect(0, 0, mWidth,mHeight);
            uiSpriteData.paddingLeft = 0;
            uiSpriteData.paddingRight = 0;
            uiSpriteData.paddingBottom = 0;
            uiSpriteData.paddingTop = 0;

            // Cleared first so the atlas always holds exactly this one entry.
            this.mAvatarAtlas.spriteList.Clear();
            this.mAvatarAtlas.spriteList.Add(uiSpriteData);
        }
        SetChildBoxCllider(uiSprite,isDrag);
        return mAvatarAtlas;
    }

    public void SetBoxColliderInfo(Vector3 center, Vector3 size)
    {
        if (null != mUISprite)
        {
            BoxCollider box = mUISprite.gameObject.GetComponent<BoxCollider>();
            if (null != box)
            {
                box.size = size;
                box.center = center;
            }
        }
        else
        {
            QLog.LogWarning("Set Avatar info error: mUISprite is null, use SetUiSprite before SetBoxColliderInfo !!!");
        }
    }

    private void SetChildBoxCllider(UISprite  uiSprite,bool isDrag)
    {
        // A collider is added only if missing, and its size is set only on creation, from the
        // sprite size that SetUiSprite just set.
        BoxCollider boxCllider = uiSprite.gameObject.GetComponent<BoxCollider>();
        if (null == boxCllider)
        {
            boxCllider = uiSprite.gameObject.AddComponent<BoxCollider>();
            boxCllider.size = new Vector3(uiSprite.width, uiSprite.height, 0f);
        }

        // The listener is looked up only once; later calls with another sprite keep the first one.
        if (null == this.mEventListener)
        {
            this.mEventListener = boxCllider.gameObject.GetComponent<UIEventListener>();
            if (null == this.mEventListener)
            {
                this.mEventListener = boxCllider.gameObject.AddComponent<UIEventListener>();
            }
        }
        // Without isDrag, no handlers are assigned and the model can't be rotated by dragging.
        if (isDrag)
        {
            this.mEventListener.onPress = OnPress;
            this.mEventListener.onDrag = OnDrag;
        }
    }

    private void RemoveBoxClloiderEvent()
    {
        if (null != mUISprite && null != this.mEventListener)
        {
            this.mEventListener.onPress = null;
            this.mEventListener.onDrag = null;
        }
    }

    public UIEventListener GetEventListener()
    {
        return this.mEventListener;
    }

    public void OnPress(GameObject go, bool pressed)
    {
        // True between press and release; OnDrag rotates only during that span.
        this.mCanRotate = pressed;
    }

    public void OnDrag(GameObject go, Vector2 delta)
    {
        // Dragging 10 pixels right rotates by -10 degrees about world up on the non-entity path.
        // The resulting euler angles are stored for RefreshAvatar.
        if (this.mCanRotate && null != this.mGameObj)
        {
            if (mEntity != null)
            {
                mEntity.SetRotateZ(-delta.x);
            }
            else
            {
                mGameObj.transform.Rotate(Vector3.up, -delta.x, Space.World);
            }
            mCurRotate = mGameObj.transform.eulerAngles;
        }
    }

    public bool SetAvatarAnimation(string aniName, WrapMode mode)
    {
        // An Animation component on the model is required even when playback goes through mEntity.
        if (null == this.mGameObj || null == this.mGameObj.animation)
        {
            return false;
        }

        if (mEntity != null)
        {
            mEntity.SetAnimation(aniName, mode);
        }
        else
        {
            mGameObj.animation.Play(aniName);
            mGameObj.animation.wrapMode = mode;
        }
        // Remembered so that RefreshAvatar can replay it with looping.
        mCurPlayAnimName = aniName;

        return true;
    }

    public bool RefreshAvatar()
    {
        // Looks the entity up again by id, rebuilds the model, then restores the stored rotation
        // and animation.
        ModelData entity = ModelDataManager.GetInstance().GetModelData(mEntityId);
        if (null != entity)
        {
            InitAvatar(entity);

            if (mEntity != null)
            {
                mEntity.SetRotateByEuler(mCurRotate);
            }
            else if (null != this.mGameObj)
            {
                this.mGameObj.transform.eulerAngles = mCurRotate;
            }
            SetAvatarAnimation(this.mCurPlayAnimName, WrapMode.Loop);
            return true;
        }
        return false;
    }

    private Material GetFullAvatar()
    {
        // Set before the null check, so the texture stays active even when null is returned, until
        // Clear resets it.
        RenderTexture.active = this.mFullRenderTexture;
        if (this.FullAvatarCam == null || this.FullAvatarMat == null)
            return null;
        // Renders one frame on demand into the camera's target texture, which the material then
        // samples as _MainTex.
        this.FullAvatarCam.Render();
        this.FullAvatarMat.SetTexture("_MainTex", this.mFullRenderTexture);
        return this.FullAvatarMat;
    }
    /// <summary>
    /// Aspect matches the render texture size, and orthographic projection keeps the
    /// portrait scale independent of distance.
    /// </summary>
    private void InitializeCamera(ref Camera camera, Color color, int layer, float orthographicSize)
    {
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = color;
        // Example: 300x300 gives an aspect of 1.0, and a size of 1.3 shows a view 2.6 units tall.
        camera.cullingMask = 1 << layer;
        camera.orthographic = true;
        camera.aspect = (float)this.mWidth / this.mHeight;
        camera.orthographicSize = orthographicSize;
        camera.nearClipPlane = 0f;
    }
    private bool InitCamera()
    {
        if (null == this.FullAvatarMat)
        {     
            // The material and texture are created only if missing, so repeated calls reuse them;
            // a missing shader returns false.
            Shader shader = ShaderManager.GetInstance().FindShader("T1/UI/UIHeadMask");
            if (null == shader)
                return false;
            this.FullAvatarMat = new Material(shader);
            if (null == this.FullAvatarMat)
                return false;
        }

        if (null == this.mFullRenderTexture)
        {
            // A 16-bit depth buffer and an antiAliasing value of 2, sized mWidth x mHeight to
            // match the sprite rect.
            this.mFullRenderTexture = RenderTexture.GetTemporary(this.mWidth, this.mHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 2);
            this.mFullRenderTexture.useMipMap = false;
            this.mFullRenderTexture.filterMode = FilterMode.Bilinear;
        }
            

        if (null == this.FullAvatarCam)
        {
            GameObject objFullAC = new GameObject("FullAvatarCam");
            objFullAC.AddComponent(typeof(Camera));
            this.FullAvatarCam = objFullAC.camera;
            // Color.clear already has zero alpha, so the background is transparent around the
            // model.
            Color color = Color.clear;
            color.a = 0f;
            this.InitializeCamera(ref this.FullAvatarCam, color, this.mCullingLayer, this.mOrthographicSize);

            // With the model at the origin, the camera sits at (0,1,10), yawed about 180 degrees
            // to face back toward it. This placement happens only when the camera is first
            // created.
            Vector3 initOffset = new Vector3(0f, 1f, 10f);
            this.FullAvatarCam.transform.position = this.mGameObj.transform.position  + initOffset;
            this.FullAvatarCam.transform.localEulerAngles = new Vector3(5f, 180.1f, 0f);

            this.FullAvatarCam.targetTexture = this.mFullRenderTexture;
            this.FullAvatarCam.farClipPlane = 60f;
            return true;
        }
        else
            return true;
    }

    /// <summary>
    /// The offset adds to the current position, so two calls with (0,0,1) move the camera 2 units.
    /// </summary>
    public void SetCameraPosition(Vector3 offset)
    {
        if (null != this.FullAvatarCam)
        {
            this.FullAvatarCam.transform.position =  this.FullAvatarCam.transform.position + offset;
        }
    }

    /// <summary>
    /// The offset accumulates as in SetCameraPosition, while the angles and far clip replace the
    /// old values.
    /// </summary>
    public void SetCameraArg(Vector3 offset, Vector3 eulerAngle, float farclip)
    {
        if (null != this.FullAvatarCam)
        {
            this.FullAvatarCam.transform.position = this.FullAvatarCam.transform.position + offset;
            this.FullAvatarCam.transform.localEulerAngles= eulerAngle;
            this.FullAvatarCam.farClipPlane = farclip;
        }
    }

    public void SetActive(bool flag)
    {
        if (null != this.FullAvatarCam)
        {
            this.FullAvatarCam.enabled = flag;
        }
    }

    // avatar variables.
    private UIAtlas mAvatarAtlas;
    /// <summary>
    /// Holder object for the UIAtlas component; Clear destroys both.
    /// </summary>
    private GameObject mAtlasGameObject;
    private GameObject mGameObj;
    /// <summary>
    /// Used by RefreshAvatar to fetch the model data again.
    /// </summary>
    private int mEntityId;
    /// <summary>
    /// Non-null only on the non-clone path, and dropped by DestroyAvatar.
    /// </summary>
    private ModelData mEntity = null;
    private bool mIsCloneObj;
    private UISprite mUISprite;
    private bool mCanRotate;
    private string mCurPlayAnimName;
    private int mLayer;
    /// <summary>
    /// Layer the camera renders; mLayer is the layer the model is moved onto, and the constructor
    /// sets both to AvatarLayer.
    /// </summary>
    private int mCullingLayer;

    private UIEventListener mEventListener = null;
}

/*
 * Loads, caches and unloads the UI's atlases, icon bundles, icon textures and window prefabs.
 * Loading goes through BatchManager batches, and a resource is released once nothing references it
 * and its expiry time has passed. One component on a persistent "UI_Resource" object publishes its
 * loaders as delegates on ResCommon, UIHelper and UIAtlas, and widgets reach it through those
 * delegates. Widgets queued during a frame are grouped under one content key in LateUpdate and set
 * up only after every atlas and icon bundle that group needs has loaded. Reference counts and
 * expiry times live in mRemoveResInfoMap: AddResRefMap raises or arms them, ReduceResRefCount
 * lowers them, and the per-frame TryUnloadUIResouce pass releases entries that are unreferenced
 * and expired. Window prefabs are also kept as hidden templates and cloned on later loads until
 * their timeout runs out.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using LitJson;
using ProtoBuf;
using Object = UnityEngine.Object;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Awake and CreateInstance both set mInst only while it is empty, so the first component to
/// register becomes the one every static path uses.
/// </summary>
public class UIResourceManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake or CreateInstance; the instance getter calls CreateInstance when this is still
    /// null.
    /// </summary>
    private static UIResourceManager mInst;

    /// <summary>
    /// Records each atlas or icon bundle that has been instantiated or registered, with its loader
    /// url and name. GetAtlases, LateUpdate and the window dependency lookups consult it so they
    /// skip loading what is already present.
    /// </summary>
    private UILoadResource mLoadedResources = new UILoadResource();
    /// <summary>
    /// Maps a GameObject that holds a counted reference to the resource name it was counted under.
    /// One entry per object means an object adds at most one count until ReduceResRefCount removes
    /// it.
    /// </summary>
    private Dictionary<GameObject, string> mResObjRefMap = new Dictionary<GameObject, string>();

    /// <summary>
    /// Panel dependency data parsed from PanelSetting JSON by InitSetting. It is null until Reload
    /// reads the file, and Clear sets it back to null.
    /// </summary>
    protected UIPanelData mUIPanelConfigData;

    /// <summary>
    /// Keys are atlas names, icon bundle paths, or "iconPath/iconName" for cached icon textures.
    /// count is the number of live holders, and time is when the entry may be unloaded; time is
    /// float.MaxValue while an object holds it.
    /// </summary>
    Dictionary<string, RemoveResInfo> mRemoveResInfoMap = new Dictionary<string, RemoveResInfo>();

    // 预加载缓存时间
    public static double ResCacheTime = 5.0f;
    // 图标资源缓存时间
    public static double IconCacheTime = 5.0f;

    /// <summary>
    /// Seconds used both as the atlas CacheTime and as the reference timeout for atlases loaded
    /// through PreLoadAtlas.
    /// </summary>
    public static int PreloadCachTime = 20;

    /// <summary>
    /// Minimum number of seconds between two unload passes in TryUnloadUIResouce, unless the pass
    /// is forced.
    /// </summary>
    public static float AtlasRemoveRepeatrate = 1f;

    // 上一次清理时间
    float mLastTickTime = 0.0f;

    public static int ForceUnloadCnt = 5;
    /// <summary>
    /// 资源加载超时时间
    /// </summary>
    float mBetterListTimeout = 30.0f;

    /// <summary>
    /// Scratch list rebuilt on each LateUpdate that has queued widgets. It holds "/gui/..." paths
    /// of the atlases and icon bundles for one content group, which is why LoadAtlas passes
    /// absolutePath true.
    /// </summary>
    private List<string> mAtlasList = new List<string>();

    /// <summary>
    /// When above zero, the unload pass releases expired atlases only while the loaded-resource
    /// count exceeds this cap. At zero or below, every expired atlas is released.
    /// </summary>
    public int AtlasMaxCache;

    /// <summary>
    /// Incremented once per LateUpdate that has queued widgets, so each content group gets a fresh
    /// key in the three content dictionaries.
    /// </summary>
    private int mContentKey;

    /// <summary>
    /// 一个Content里面的所有ui控件只能在全部资源加载完成后统一进行处理
    /// key = content
    /// </summary>
    private Dictionary<int, List<UIExFrameASprite>> mContentSpriteList = new Dictionary<int, List<UIExFrameASprite>>();
    /// <summary>
    /// Textures and labels are grouped under the same content key as the sprites, and are released
    /// together in LoadAtlas's callback.
    /// </summary>
    private Dictionary<int, List<UITexture>> mContentTextureList = new Dictionary<int, List<UITexture>>();
    private Dictionary<int, List<UILabel>> mContentLabelList = new Dictionary<int, List<UILabel>>();

    /// <summary>
    /// Filled during the frame by the ResCommon push delegates. LateUpdate copies them into the
    /// content dictionaries and clears them, so the next frame starts a new group.
    /// </summary>
    private List<UIExFrameASprite> mCreateSpriteList = new List<UIExFrameASprite>();
    private List<UITexture> mCreateTextureList = new List<UITexture>();
    private List<UILabel> mCreateLabelList = new List<UILabel>();

    private string mResPath = string.Empty;

    /// <summary>
    /// Cached icon textures keyed "iconPath/iconName", with the alpha texture under the same key
    /// plus "_a". GetIcon only caches textures wider or taller than 127 pixels.
    /// </summary>
    private Dictionary<string, Texture2D> mTextureCacheMap = new Dictionary<string, Texture2D>();
    /// <summary>
    /// The loader of each icon bundle that is kept loaded, keyed by icon path.
    /// InstantiateIconResource adds an entry and raises the loader's mRefCount; ReleaseIcon lowers
    /// that count and removes the entry.
    /// </summary>
    private Dictionary<string, WWWLoader> mIconBundleCacheMap = new Dictionary<string, WWWLoader>();

    float mGCTick = 0.0f;
    bool mNeedGC = false;

    /// <summary>
    /// One entry per window layout name. windowObj is a hidden clone used as a template, and it
    /// expires in TryUnloadUIResouce once timeOut seconds have passed since startTime.
    /// </summary>
    private Dictionary<string, WindowTemplateInfo> mWindowTemplate = new Dictionary<string, WindowTemplateInfo>();
    /// <summary>
    /// windowObj stays null while the window prefab is still loading; LoadWindowEnd fills it.
    /// </summary>
    class WindowTemplateInfo
    {
        public string windowName;
		public GameObject windowObj;
        public float timeOut;
        public float startTime;
	}

    /// <summary>
    /// When true, window dependencies come from the comma-separated loadPanelRefAtlas and
    /// loadPanelRefIcon strings, and Reload does not read PanelSetting JSON.
    /// </summary>
    [DoNotToLua]
    public static bool readSettingByLua = false;

    /// <summary>
    /// Returns the live dictionary itself, not a copy; UIAtlas.DelGetSpriteAtlasMap receives this
    /// method in CreateInstance.
    /// </summary>
    private Dictionary<GameObject, string> GetResObjRefMap()
    {
        return mResObjRefMap;
    } 

    /// <summary>
    /// The setter pushes the timeout to the Vector3, Vector2 and Color32 BetterList pools.
    /// CreateInstance also sets the int pool, which this setter leaves unchanged.
    /// </summary>
    public float betterListTimeout
    {
        get { return mBetterListTimeout; }
        set
        {
            mBetterListTimeout = value;
            BetterList<Vector3>.timeOut = value;
            BetterList<Vector2>.timeOut = value;
            BetterList<Color32>.timeOut = value;
        }
    }

    /// <summary>
    /// Returns the live map, so changes made by the caller affect the unload pass.
    /// </summary>
    [DoNotToLua]
    public Dictionary<string, RemoveResInfo> GetRemoveResInfoMap()
    {
        return mRemoveResInfoMap;
    }

    /// <summary>
    /// Reuses the UIResourceManager component on an existing "UI_Resource" object, or creates that
    /// object, and then wires every delegate. Inside this block the instance getter returns mInst,
    /// which is already assigned, so using it here does not call CreateInstance again.
    /// </summary>
    [DoNotToLua]
    public static void CreateInstance()
    {
        QLog.Log("UIResourceManager Init");
        if (mInst == null)
        {
            GameObject resource_obj = GameObject.Find("UI_Resource");
            if (resource_obj != null)
            {
                mInst = resource_obj.GetComponent<UIResourceManager>();
            }
            else
            {
                resource_obj = new GameObject("UI_Resource");
                // The manager object sits far off screen. Instantiated atlases become its
                // children, and DontDestroyOnLoad keeps them across scene loads.
                resource_obj.transform.localPosition = new Vector3(-10000, -10000, 0);
                mInst = resource_obj.AddComponent< UIResourceManager>();
                DontDestroyOnLoad(resource_obj);
            }
            // Widgets reach atlas loading, icon loading and the per-frame content queues only
            // through these ResCommon delegates.
            ResCommon.instance.getAtlas = instance.GetAtlas;
            ResCommon.instance.getAtlases = (al, fun) => { instance.GetAtlases(al, fun);};

            ResCommon.instance.getIcon = instance.GetIcon;

            ResCommon.instance.pushSpriteIntoCreateContentList = instance.PushSpriteIntoResInitList;
            ResCommon.instance.pushTextureIntoCreateContentList = instance.PushTextureIntoResInitList;
            ResCommon.instance.pushLabelIntoCreateContentList = instance.PushLabelIntoResInitList;

            // Paths containing "Font/Arial" return null without reading anything. Other font
            // bundles are read with version lookup, and a failed read is logged and also returns
            // null.
            ResCommon.instance.readtesInStreamingAsset = delegate(string p)
            {
                var data = (byte[]) null;
                if (!p.Contains("Font/Arial"))
                {
                    data = CommonProxy.ReadFileWithVersion(p);
                    if (data == null) QLog.Log("[KeyPath]Read Font bundle error!{0}", p);
                }

                return data;
            };

            UIHelper.doLuaString = Singleton<LuaScriptMgr>.GetInstance().DoString;
            // The atlasName argument is not used: ReduceResRefCount looks up the name recorded for
            // the sprite's GameObject in mResObjRefMap.
            UIExFrameASprite.ReduceAtlasCountHandler = (sp, atlasName) => { mInst.ReduceResRefCount(sp.gameObject, atlasName); };
            UIHelper.callLuaFunction = (lf, args) => { return ((LuaFunction) lf).Call(args); };
            UIHelper.log = QLog.Log;
            UIHelper.logWarning = QLog.LogWarning;
            UIHelper.logError = QLog.LogError;
            UIHelper.logDebug = QLog.LogDebug;
            UIHelper.ifLog = (log, args) => { if (CommonProxy.debugUILog) QLog.Log(log, args); };
            // Pooling is turned on for four BetterList element types, and each pool gets the same
            // timeout. TryUnloadUIResouce calls BetterList.Update for these pools on its own
            // throttle.
            BetterList<Vector3>.UsePool = true;
            BetterList<Vector2>.UsePool = true;
            BetterList<Color32>.UsePool = true;
            BetterList<int>.UsePool = true;
            BetterList<Vector3>.timeOut = instance.mBetterListTimeout;
            BetterList<Vector2>.timeOut = instance.mBetterListTimeout;
            BetterList<Color32>.timeOut = instance.mBetterListTimeout;
            BetterList<int>.timeOut = instance.mBetterListTimeout;
            UIAtlas.DelGetSpriteAtlasMap = mInst.GetResObjRefMap;
            EasyJoystick.joystickLoadTexture = CommonProxy.LoadTexture;

        }
    }

    /// <summary>
    /// Resolves an icon in three ways: from the texture cache, from an already loaded icon bundle
    /// (synchronously), or by starting LoadIcon. fun is called only for empty input or after an
    /// asynchronous load; the two synchronous branches assign the texture without calling it.
    /// </summary>
    [DoNotToLua]
    public void GetIcon(UITexture t, string iconName, string iconPath, voidDelegate fun)
    {
        if (string.IsNullOrEmpty(iconPath) || string.IsNullOrEmpty(iconName))
        {
            QLog.Log("[Key path: err happens!]get icon err, path or name is empty stack:{0}", UIHelper.GetStackTraceModelName());
            if (fun != null) fun();
            return;
        }

        // For example, iconPath "item" and iconName "sword" give the cache key "item/sword", and
        // its alpha key is "item/sword_a".
        var url = iconPath + "/" + iconName;
        if (mTextureCacheMap.ContainsKey(url))
        {
            var tex = mTextureCacheMap[url];
            var text_a = (Texture2D) null;
            // With a null holder, AddResRefMap zeroes the count and pushes the expiry to now plus
            // ResCacheTime, because Type_Texture is not Type_Icon. Each use therefore extends the
            // cache life.
            AddResRefMap(null, url, ResourceType.Type_Texture);

            if (mTextureCacheMap.ContainsKey(url + "_a"))
            {
                text_a = mTextureCacheMap[url + "_a"];
            }

            // When an alpha texture exists, a new material with the split-alpha shader is built on
            // every call. mainTexture is cleared so that the material, with _AlphaTex2, drives
            // rendering.
            if (tex != null && text_a != null)
            {
                var mat = new Material(Singleton<ShaderManager>.Instance.UITranspartEtcUsingRShader);
                mat.mainTexture = tex;
                mat.SetTexture("_AlphaTex2", text_a);
                t.mainTexture = null;
                t.material = mat;
                t.shader = Singleton<ShaderManager>.Instance.UITranspartEtcUsingRShader;
            }
            else if (tex != null)
            {
                t.mainTexture = tex;
                t.material = null;
            }
            else
            {
                QLog.Log("[Key path: err happens!], texture is null  {0}  {1}", iconPath, iconName);
            }
        }
        else if (mIconBundleCacheMap.ContainsKey(iconPath))
        {
            try
            {
                var ab = mIconBundleCacheMap[iconPath].assetBundle;
                if (ab.Contains(iconName))
                {
                    var tex = (Texture2D) null;
                    var texa = (Texture2D) null;
                    if (ab.Contains(iconName + "_a"))
                    {
                        var mat = new Material(Singleton<ShaderManager>.Instance.UITranspartEtcUsingRShader);
                        mat.mainTexture = ab.Load(iconName) as Texture;
                        // Only textures wider or taller than 127 pixels are loaded again and
                        // cached by url. For example, 128x64 is cached and 64x64 is not. Smaller
                        // ones are read from the bundle on each request.
                        if (mat.mainTexture.width > 127 || mat.mainTexture.height > 127)
                        {
                            tex = ab.Load(iconName) as Texture2D;
                            texa = ab.Load(iconName + "_a") as Texture2D;
                        }

                        mat.SetTexture("_AlphaTex2", ab.Load(iconName + "_a") as Texture);
                        t.mainTexture = null;
                        t.material = mat;
                        t.shader = Singleton<ShaderManager>.Instance.UITranspartEtcUsingRShader;
                    }
                    else
                    {
                        t.mainTexture = ab.Load(iconName) as Texture;
                        if (t.mainTexture.width > 127 || t.mainTexture.height > 127)
                        {
                            tex = ab.Load(iconName) as Texture2D;
                        }

                        t.material = null;
                    }

                    // A non-null tex means the texture was cached, so its reference is tracked
                    // under the url as Type_Texture. Otherwise the bundle entry keyed by iconPath
                    // is refreshed as Type_Icon. The url is absent from the cache here because the
                    // first branch handles cached urls, so Add does not collide.
                    if (tex != null)
                    {
                        mTextureCacheMap.Add(url, tex);
                        if (texa != null) mTextureCacheMap.Add(url + "_a", texa);
                        AddResRefMap(null, url, ResourceType.Type_Texture);
                    }
                    else
                    {
                        AddResRefMap(null, iconPath, ResourceType.Type_Icon);
                    }

                }
                else
                {
                    QLog.Log("can't find {0}", url);
                }
            }
            catch (Exception)
            {
            }
        }
        else LoadIcon(iconPath, fun);
    }

    /// <summary>
    /// A sprite that is already queued is not added twice.
    /// </summary>
    private void PushSpriteIntoResInitList(UIExFrameASprite sp)
    {
        if (!mCreateSpriteList.Contains(sp)) mCreateSpriteList.Add(sp);
    }

    private void PushTextureIntoResInitList(UITexture tex)
    {
        if (!mCreateTextureList.Contains(tex)) mCreateTextureList.Add(tex);
    }

    /// <summary>
    /// The label is hidden with alpha 0 until its content group's resources have loaded. Labels are
    /// not checked for duplicates; a repeated label is just set visible more than once.
    /// </summary>
    private void PushLabelIntoResInitList(UILabel lb)
    {
        lb.alpha = 0;
        mCreateLabelList.Add(lb);
    }

    /// <summary>
    /// Turns everything queued during this frame into one content group. The group's atlas paths
    /// and missing icon bundle paths are gathered, the widgets are moved under a new content key,
    /// and LoadAtlas sets them up once all of those resources are loaded.
    /// </summary>
    private void LateUpdate()
    {
        if ((mCreateSpriteList.Count == 0) && (mCreateTextureList.Count == 0) && (mCreateLabelList.Count == 0))
        {
            return;
        }

        ++mContentKey;
        mAtlasList.Clear();
        for (int i = 0, count = mCreateSpriteList.Count; i < count; ++i)
        {
            var sp = mCreateSpriteList[i];
            if (sp != null && !string.IsNullOrEmpty(sp.AtlasName))
            {
                // A sprite's atlas maps to "/gui/Atlas/<name>.unity3d", and each path is listed
                // once.
                mResPath = GetAtlasPath(sp.AtlasName);
                if (!mAtlasList.Contains(mResPath))
                {
                    mAtlasList.Add(mResPath);
                }
            }
        }

        for (int i = 0, count = mCreateTextureList.Count; i < count; ++i)
        {
            var sp = mCreateTextureList[i];
            if (sp != null && !string.IsNullOrEmpty(sp.TexturePath) && !string.IsNullOrEmpty(sp.TextureName))
            {
                // A texture whose icon is neither a cached texture nor a loaded bundle adds its
                // bundle path to the group, so the group waits for it, and also starts LoadIcon so
                // the bundle gets registered in mIconBundleCacheMap.
                CommonConst.StringBuffer.Length = 0;
                mResPath = CommonConst.StringBuffer.AppendFormat("/gui/Icon/{0}.unity3d", sp.TexturePath).ToString();
                if (!mTextureCacheMap.ContainsKey(sp.TexturePath + "/" + sp.TextureName) && !mIconBundleCacheMap.ContainsKey(sp.TexturePath))
                {
                    if (!mAtlasList.Contains(mResPath))
                    {
                        mAtlasList.Add(mResPath);
                    }
                    LoadIcon(sp.TexturePath, null);
                }

            }
        }


        // Add cannot collide because mContentKey was just incremented.
        mContentSpriteList.Add(mContentKey, new List<UIExFrameASprite>());
        mContentSpriteList[mContentKey].AddRange(mCreateSpriteList);
        mContentTextureList.Add(mContentKey, new List<UITexture>());
        mContentTextureList[mContentKey].AddRange(mCreateTextureList);

        mContentLabelList.Add(mContentKey, new List<UILabel>());
        mContentLabelList[mContentKey].AddRange(mCreateLabelList);

        mCreateSpriteList.Clear();
        mCreateTextureList.Clear();
        mCreateLabelList.Clear();

        LoadAtlas(mContentKey);
    }

    /// <summary>
    /// The completion callback looks up lists by the captured contentKey, so groups created in
    /// later frames are not touched. The null checks skip widgets destroyed while the load was
    /// running. Textures that already received a mainTexture meanwhile are left alone.
    /// </summary>
    private void LoadAtlas(int contentKey)
    {
        GetAtlases(mAtlasList,
            () =>
            {
                if (mContentSpriteList.ContainsKey(contentKey))
                {
                    var list_sp = mContentSpriteList[contentKey];
                    for (int j = 0, count = list_sp.Count; j < count; j++)
                    {
                        if (list_sp[j] != null)
                        {
                            list_sp[j].InitAtlas();
                            list_sp[j].CreatePanel();
                        }
                    }
                    mContentSpriteList.Remove(contentKey);
                }

                if (mContentTextureList.ContainsKey(contentKey))
                {
                    var list_tex = mContentTextureList[contentKey];
                    for (int j = 0, count = list_tex.Count; j < count; j++)
                    {
                        var tex = list_tex[j];
                        if (tex != null && tex.mainTexture == null)
                        {
                            tex.GetTexture();
                            tex.CreatePanel();
                        }
                    }
                    mContentTextureList.Remove(contentKey);
                }

                if (mContentLabelList.ContainsKey(contentKey))
                {
                    var list_lb = mContentLabelList[contentKey];
                    for (int j = 0, count = list_lb.Count; j < count; j++)
                    {
                        var lb = list_lb[j];
                        if (lb != null)
                        {
                            lb.alpha = 1;
                        }
                    }
                    mContentLabelList.Remove(contentKey);
                }
            }, true);
    }

    /// <summary>
    /// Creates the manager on first access if no component has registered yet.
    /// </summary>
    public static UIResourceManager instance
    {
        get
        {
            if (mInst == null)
                CreateInstance();
            return mInst;
        }
    }


    /// <summary>
    /// For example, "hero" gives "/gui/Atlas/hero.unity3d". The shared StringBuffer is reset first,
    /// and ToString returns a new string, so later reuse of the buffer does not change the result.
    /// </summary>
    private string GetAtlasPath(string atlas)
    {
        CommonConst.StringBuffer.Length = 0;
        return CommonConst.StringBuffer.AppendFormat("/gui/Atlas/{0}.unity3d", atlas).ToString();
    }

    [DoNotToLua]
    public UIPanelData panelData
    {
        get
        {
            return mUIPanelConfigData;
        }
    }


    /// <summary>
    /// Zeroing every count makes all tracked resources eligible, and the forced unload pass ignores
    /// expiry times, so everything tracked is released. Templates are destroyed first, then panel
    /// settings are read again unless Lua supplies them.
    /// </summary>
    [DoNotToLua]
    public void Reload()
    {
        foreach(var kvpRemoveRec in mRemoveResInfoMap)
        {
            kvpRemoveRec.Value.count = 0;
        }
        foreach(var obj in mWindowTemplate)
        {
            Destroy(obj.Value.windowObj);
        }
        mWindowTemplate.Clear();
        TryUnloadUIResouce(true);
        if (!readSettingByLua)
        {
            ReloadSettingJson();
        }
    }

    /// <summary>
    /// Only parsing and InitSetting run inside the try. If they throw, the same file is read from
    /// StreamingAssets and parsed, and that second attempt has no catch of its own.
    /// </summary>
    void ReloadSettingJson()
    {
        QLog.Log("UIResourceManager Reload");
        StatHelper.Instance().BeginTimer("Load PanelSetting");
        // panelData reads null while the reload is running, so getWindowRefResourceByJson reports
        // windows as not found until InitSetting finishes.
        mUIPanelConfigData = null;

        string jsonString = string.Empty;
        StatHelper.Instance().BeginTimer("Read PanelSetting File");

        jsonString = System.Text.Encoding.UTF8.GetString(Singleton<ResService>.Instance.ReadFileWithVersion("/misc/" + CommonProxy.GetOsType() + "/PanelSetting.txt"));

		
        try
        {
            JsonData jd = JsonMapper.ToObject(jsonString);
            InitSetting(jd);
        }
        catch (Exception e)
        {
            QLog.Log("Load File UIAtlasSetting.txt error: {0}", e.Message);
            QLog.Log("reloading from streamingasset");
            jsonString = System.Text.Encoding.UTF8.GetString(FileHelperEx.Instance.ReadAllBytesInStreamingAsset("misc/" + CommonProxy.GetOsType() + "/PanelSetting.txt"));
            JsonData jd = JsonMapper.ToObject(jsonString);
            InitSetting(jd);
        }
    }

    /// <summary>
    /// Expects {"mPreloadDatas": {panelName: {"mPanelData": {"mPath": ...}, "mDependence":
    /// [{"name", "type"}]}}}. type is read as an int and cast to ResourceType. A panel without
    /// mDependence is parsed but not added to PanelInfos, so it has no entry in panelData.
    /// </summary>
    private void InitSetting(JsonData d)
    {
        if (d == null || d["mPreloadDatas"] == null)
        {
            QLog.Log("[Key path: err happens!]PanelSetting json is broken!");
            return;
        }
        var preloadData = d["mPreloadDatas"];
        var enumerator = preloadData.Keys.GetEnumerator();
        mUIPanelConfigData = new UIPanelData();
        while (enumerator.MoveNext())
        {
            var jd = preloadData[enumerator.Current];
            var resourceData = new UIResourceData();
            resourceData.Path = jd["mPanelData"]["mPath"].ToString();
            var depend = jd.Keys.Contains("mDependence") ? jd["mDependence"] : null;
            if (depend != null)
            {
                for (int i = 0, count = depend.Count; i < count; i++)
                {
                    var dependsData = new DependsData();
                    dependsData.name = depend[i]["name"].ToString();
                    dependsData.type = (ResourceType)(int)depend[i]["type"];
                    resourceData.Dependence.Add(dependsData);
                }
                mUIPanelConfigData.PanelInfos.Add(enumerator.Current, resourceData);
            }
        }
        enumerator.Dispose();
    }

    /// <summary>
    /// When a UI_Resource object already exists in the scene, its component registers here before
    /// CreateInstance looks for it.
    /// </summary>
    void Awake()
    {
        if (mInst == null)
            mInst = this;
    }

    void OnDestory()
    {
        ResCommon.BindResDelegate();
        Clear();
    }

    [DoNotToLua]
    public void Clear()
    {
        if (mUIPanelConfigData != null)
        {
            mUIPanelConfigData.Clear();
            mUIPanelConfigData = null;
        }
    }


    /// <summary>
    /// //判断资源文件名是否在我们根节点下，如果有，直接返回节点对象，同时如果加载是通过异步的话，检查请求是否完成
    /// </summary>
    /// <param name="obj">持有资源的GameObject</param>
    /// <param name="name">当前配置的资源</param>
    [DoNotToLua]
    public UIAtlas GetAtlas(GameObject obj, string name, voidDelegate fun)
    {
        if (string.IsNullOrEmpty(name))
        {
            QLog.Log("[Key path: err happens!] want to get empty atlas stack:{0}", UIHelper.GetStackTraceModelName());
            if (fun != null) fun();
            return null;
        }

        UIAtlas atlas = null;
        GameObject has_atlas_go = ObjectCommon.GetChild(base.gameObject, name);
        if (has_atlas_go != null)
        {
            atlas = has_atlas_go.GetComponent<UIAtlas>();
            if (atlas != null)
            {
                if (obj != null)
                {
                    AddResRefMap(obj, name, ResourceType.Type_Atlas, atlas.CacheTime);
                }
                return atlas;
            }
        }

        // The batch has no dependencies. The callback instantiates its main asset loader and then
        // releases its hold on the batch.
        var batch = AddWWWLoaderQueueToBatch(GetAtlasPath(name), new List<string>(), (bc) =>
        {
            if (bc.dependentLoaderQueue.Count > 0)
                InstantiateUIResource(bc.dependentLoaderQueue[0].GetMainAssetLoader());

            // Completion callbacks in this class decrement BatchRefCount once they have finished
            // with the batch's loaders.
            bc.BatchRefCount--;
            if (fun != null) fun();
        }, AssetPRI.DownloadPRI_High);
        return null;
    }

    /// <summary>
    /// Shared scratch list that each GetAtlases call clears and refills.
    /// </summary>
    private List<string> dependsAtlas = new List<string>();

    /// <summary>
    /// absolutePath false means the entries are atlas names; true means they are already "/gui/..."
    /// paths. Entries already recorded are dropped. The first remaining entry becomes the batch's
    /// main url and the rest become its dependencies. For example, ["a","b"] with "a" loaded gives
    /// a batch for "/gui/Atlas/b.unity3d" with no dependencies. When nothing is missing, fun is
    /// called synchronously.
    /// </summary>
    [DoNotToLua]
    public void GetAtlases(List<string> atlasList, voidDelegate fun, bool absolutePath=false)
    {
        if (atlasList != null && atlasList.Count > 0)
        {
            dependsAtlas.Clear();
            for (int i = 0, count = atlasList.Count; i < count; i++)
            {
                string name = atlasList[i];
                if (!mLoadedResources.Contains(!absolutePath?GetAtlasPath(name):name))
                {
                    dependsAtlas.Add(!absolutePath ? GetAtlasPath(name) : name);
                }
            }

            if (dependsAtlas.Count > 0)
            {
                var url = dependsAtlas[0];
                // The main url is removed so that it is not also added as a dependency of its own
                // batch.
                dependsAtlas.Remove(url);

                var batch = AddWWWLoaderQueueToBatch(url, dependsAtlas, (bc) =>
                {
                    for (int i = 0; i < bc.dependentLoaderQueue.Count; i++)
                    {
                        // Icon bundle urls in the batch are passed here too, but
                        // InstantiateUIResource returns early for "/gui/Icon" urls. Only
                        // LoadIcon's own batch registers icon bundles.
                        if (!mLoadedResources.Contains(bc.dependentLoaderQueue[i].MainLoader.url))
                            InstantiateUIResource(bc.dependentLoaderQueue[i].MainLoader);
                    }

                    bc.BatchRefCount--;
                    if (fun != null) fun();
                }, AssetPRI.DownloadPRI_High);
            }
            else
            {
                if (fun != null) fun();
            }
        }
        else
        {
            if (fun != null) fun();
        }
    }

    /// <summary>
    /// Runs the unload pass every frame; AtlasRemoveRepeatrate throttles the real work inside.
    /// </summary>
    void Update()
    {
        TryUnloadUIResouce(false);
    }

    /// <summary>
    /// Reused on every unload pass by resetting size to 0 instead of allocating new lists.
    /// </summary>
    private BetterList<string> atlList = new BetterList<string>();
    private BetterList<string> iconList = new BetterList<string>();

    [DoNotToLua]
    public void ResetGCTime()
    {
        mGCTick = Time.realtimeSinceStartup;
        mNeedGC = true;
    }

    /// <summary>
    /// Collects unreferenced, expired keys (or every unreferenced key when forced), then releases
    /// icons and textures first and atlases second, subject to AtlasMaxCache. Finally it expires at
    /// most one window template. Any exception is logged as a warning and ends the pass.
    /// </summary>
    [DoNotToLua]
    public void TryUnloadUIResouce(bool force)
    {
        try
        {
            float timeTick = Time.realtimeSinceStartup;
            if (force || timeTick - mLastTickTime > AtlasRemoveRepeatrate)
            {
                mLastTickTime = timeTick;
                // The BetterList pools are updated on the same throttle as the resource release.
                BetterList<Vector3>.Update();
                BetterList<Vector2>.Update();
                BetterList<Color32>.Update();
                BetterList<int>.Update();

                var item = mRemoveResInfoMap.GetEnumerator();
                atlList.size = 0;
                iconList.size = 0;
                while (item.MoveNext())
                {
                    var key = item.Current.Key;
                    var info = item.Current.Value;
                    if (info != null)
                    {
                        // Held entries have count above zero and time float.MaxValue, so they are
                        // skipped. Keys are gathered into lists first because removing from the
                        // dictionary while enumerating it would invalidate the enumerator.
                        if (info.count == 0)
                        {
                            if (force || timeTick > info.time)
                            {
                                if ((info.resourceType == ResourceType.Type_Atlas))
                                {
                                    atlList.Add(key);
                                }
                                else
                                {
                                    iconList.Add(key);
                                }
                            }
                        }
                    }
                }
                item.Dispose();

                // Type_Icon and Type_Texture keys both go through this list; RemoveResData chooses
                // the release method by resource type.
                if (iconList.size > 0)
                {
                    for (int i = 0; i < iconList.size; i++)
                    {
                        var key = iconList[i];
                        RemoveResData(key, mRemoveResInfoMap[key].resourceType);
                        mRemoveResInfoMap.Remove(key);
                    }
                }

                if (atlList.size > 0)
                {
                    // For example, with 12 loaded resources, AtlasMaxCache 10 and 5 expired
                    // atlases, min(5, 12 - 10) = 2 atlases are released. Which ones go follows the
                    // map's enumeration order, not the order of expiry.
                    if (AtlasMaxCache > 0)
                    {
                        if (mLoadedResources.Count() > AtlasMaxCache)
                        {
                            for (int i = 0, count = Mathf.Min(atlList.size, mLoadedResources.Count() - AtlasMaxCache); i < count; i++)
                            {
                                var key = atlList[i];
                                RemoveResData(key, mRemoveResInfoMap[key].resourceType);
                                mRemoveResInfoMap.Remove(key);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < atlList.size; i++)
                        {
                            var key = atlList[i];
                            RemoveResData(key, mRemoveResInfoMap[key].resourceType);
                            mRemoveResInfoMap.Remove(key);
                        }
                    }
                }

                // At most one template is destroyed or dropped per pass, because removing from
                // mWindowTemplate invalidates its enumerator and the loop must break right away.
                var items = mWindowTemplate.GetEnumerator();
                while (items.MoveNext())
                {
                    var kvp = items.Current;
                    var key = kvp.Key;
                    var value = kvp.Value;
                    if (value != null)
                    {
                        if (timeTick - value.startTime > value.timeOut)
                        {
                            Destroy(value.windowObj);
                            mWindowTemplate.Remove(key);
                            CommonProxy.UnloadUnusedAssets(1);
                            break;
                        }
                    }
                    else
                    {
                        // An entry with a null value is removed without any unload.
                        mWindowTemplate.Remove(key);
                        break;
                    }
                }
                items.Dispose();
            }
        }
        catch (Exception e)
        {

            QLog.LogWarning(e.ToString());
        }
    }

    /// <summary>
    /// atlasPath is the full "/assetbundle/&lt;os&gt;/gui/Atlas/&lt;name&gt;.unity3d" url built by
    /// RemoveResData. The recorded name locates the child atlas. Its material textures are
    /// detached, except the sprite texture of a png atlas, which is only dropped from the atlas.
    /// Then the child is destroyed and the record removed. An unrecorded path does nothing.
    /// </summary>
    void ReleaseAtlasData(string atlasPath)
    {
        var info = mLoadedResources.GetResourceInfo(atlasPath);
        if (info != null)
        {
            UIAtlas oldAtlas = ObjectCommon.GetChildComponent<UIAtlas>(base.gameObject, info.mName);
            if (oldAtlas != null)
            {
                if (oldAtlas.spriteMaterial != null)
                {
                    if (!oldAtlas.beWithPng)
                    {
                        oldAtlas.spriteMaterial.mainTexture = null;
                    }
                    oldAtlas.spriteMaterial = null;
                }
                if (oldAtlas.grayMaterial != null)
                {
                    oldAtlas.grayMaterial.mainTexture = null;
                }
                oldAtlas.grayMaterial = null;
            }
            Destroy(ObjectCommon.GetChild(base.gameObject, info.mName));
            mLoadedResources.Remove(info);
        }
    }

    /// <summary>
    /// The key is "iconPath/iconName". The alpha entry is removed only together with its main
    /// entry. Only dictionary entries are dropped; the Texture2D objects are not destroyed here.
    /// </summary>
    void ReleaseIconTexture(string iconPath)
    {
        if (mTextureCacheMap.ContainsKey(iconPath))
        {
            mTextureCacheMap.Remove(iconPath);
            if (mTextureCacheMap.ContainsKey(iconPath + "_a"))
            {
                mTextureCacheMap.Remove(iconPath + "_a");
            }
        }
    }

    /// <summary>
    /// Builds the full bundle url from the icon path, for example "item" gives
    /// "/assetbundle/&lt;os&gt;/gui/Icon/item.unity3d". Only when that url is recorded does it
    /// lower the loader's mRefCount and forget the bundle; otherwise mIconBundleCacheMap keeps its
    /// entry.
    /// </summary>
    void ReleaseIcon(string iconPath)
    {
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("/assetbundle/{0}/gui/Icon/{1}.unity3d", CommonProxy.GetOsType(), iconPath);
        var info = mLoadedResources.GetResourceInfo(CommonConst.StringBuffer.ToString());

        if (info != null)
        {
            if (mIconBundleCacheMap.ContainsKey(iconPath))
            {
                mIconBundleCacheMap[iconPath].mRefCount--;
                mIconBundleCacheMap.Remove(iconPath);
            }

            mLoadedResources.Remove(info);
        }
    }

    bool IsIconPath(string name)
    {
        return name.Contains("/gui/Icon");
    }

    /// <summary>
    /// Calls CommonProxy.UnloadUnusedAssets(2) on each removal before releasing by type. An atlas
    /// name is expanded to its full bundle url. Exceptions are logged here, so the unload loop
    /// still removes the key and carries on with the next one.
    /// </summary>
    void RemoveResData(string name, ResourceType sType)
    {
        try
        {
            CommonProxy.UnloadUnusedAssets(2);
            if (sType == ResourceType.Type_Atlas)
            {
                CommonConst.StringBuffer.Length = 0;
                ReleaseAtlasData(CommonConst.StringBuffer.AppendFormat("/assetbundle/{0}/gui/Atlas/{1}.unity3d", CommonProxy.GetOsType(), name).ToString());
            }
            else if (sType == ResourceType.Type_Icon)
            {
                ReleaseIcon(name);
            }
            else if (sType == ResourceType.Type_Texture)
            {
                ReleaseIconTexture(name);
            }
        }
        catch (Exception e)
        {
            QLog.LogWarning(e.ToString());
        }
    }

    /// <summary>
    /// Loads one icon bundle at the highest priority. On completion, InstantiateIconResource
    /// registers it and fun runs. The batch name is then replaced by the icon path.
    /// </summary>
    void LoadIcon(string iconPath, voidDelegate fun)
    {
        if (string.IsNullOrEmpty(iconPath))
        {
            QLog.Log("[Key path: err happens!] want to load empty icon , stack:{0}", UIHelper.GetStackTraceModelName());
            if (fun != null) fun();
            return;
        }
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("/gui/Icon/{0}.unity3d", iconPath);

        var dependes = new List<string>(); //icon 资源不要在有其他任何资源依赖
        WWWLoaderBatch WWWBatch = AddWWWLoaderQueueToBatch(CommonConst.StringBuffer.ToString(), dependes, (WWWLoaderBatch batch) =>
        {
            InstantiateIconResource(batch);
            if (fun != null) fun();

        },AssetPRI.DownloadPRI_Superlative);
        WWWBatch.SetBatchName(iconPath);
        WWWBatch.CmpInsertElementToBatch();
    }

    /// <summary>
    /// Both window lookups return this shared list, so the next call clears what a caller received.
    /// LoadWindow passes it straight to GetAtlases, which copies what it needs.
    /// </summary>
    List<string> windowRefResList = new List<string>();
    /// <summary>
    /// Returns "/gui/..." paths of the window's atlases and icon bundles that are not loaded yet.
    /// For icons it also starts LoadIcon, so the bundle is registered in mIconBundleCacheMap. A
    /// window without panel data gets an empty list and is logged.
    /// </summary>
    List<string> getWindowRefResourceByJson(string layoutName)
    {
        windowRefResList.Clear();
        // PanelSetting is read by Reload, after main.lua has run: until then no window has listed dependencies.
        var resData = panelData?.GetData(layoutName);
        if (resData == null)
        {
            QLog.Log("[Key path: err happens! show window] {0} not find!", layoutName);
            return windowRefResList;
        }

        foreach (var dependsData in resData.Dependence)
        {
            if (dependsData.type == ResourceType.Type_Atlas)
            {
                string url = GetAtlasPath(dependsData.name);
                if (!mLoadedResources.Contains(url))
                {
                    windowRefResList.Add(url);
                }
            }
            else if (dependsData.type == ResourceType.Type_Icon)
            {
                if (!mIconBundleCacheMap.ContainsKey(dependsData.name))
                {
                    string url = GetUrlFromIconPath(dependsData.name);
                    if (!mLoadedResources.Contains(url))
                    {
                        LoadIcon(dependsData.name, null);
                        windowRefResList.Add(url);
                    }
                }
            }
        }
        return windowRefResList;
    }

    /// <summary>
    /// Comma-separated atlas names for the next window when readSettingByLua is true. For example,
    /// "common,hero" gives two atlas paths, and empty segments such as in "a,,b" are skipped.
    /// </summary>
    public string loadPanelRefAtlas = string.Empty;

    /// <summary>
    /// Comma-separated icon paths for the next window, read in the same way as loadPanelRefAtlas.
    /// </summary>
    public string loadPanelRefIcon = string.Empty;

    /// <summary>
    /// Builds the list from the two comma-separated fields without duplicates. Unlike the JSON
    /// lookup, icon bundles here are not started with LoadIcon; they are only queued for
    /// GetAtlases.
    /// </summary>
    List<string> getWindowRefResourceByLua()
    {
        windowRefResList.Clear();
        var atlasList = loadPanelRefAtlas.Split(new char[] { ',' });
        for (int i = 0,count = atlasList.Length; i < count; i++)
        {
            if (!string.IsNullOrEmpty(atlasList[i]))
            {
                string url = GetAtlasPath(atlasList[i]);
                if (!mLoadedResources.Contains(url) && !windowRefResList.Contains(url))
                {
                    windowRefResList.Add(url);
                }
            }
        }

        var iconList = loadPanelRefIcon.Split(new char[] { ',' });
        for (int i = 0, count = iconList.Length; i < count; i++)
        {
            if (!string.IsNullOrEmpty(iconList[i]))
            {
                string url = GetUrlFromIconPath(iconList[i]);
                if (!string.IsNullOrEmpty(url))
                {
                    if (!mLoadedResources.Contains(url) && !windowRefResList.Contains(url))
                    {
                        windowRefResList.Add(url);
                    }
                }
            }
        }
        return windowRefResList;
    }

    /// <summary>
    /// A cached template is cloned, activated and handed to GameUIManager at once, and its timer
    /// restarts. Otherwise a placeholder entry is stored and the prefab is loaded, with
    /// LoadWindowEnd receiving the layout name. Dependencies are gathered in both cases, and
    /// PanelResourceReadyCallback runs when they have loaded, or right away when none are missing.
    /// It does not wait for the prefab itself.
    /// </summary>
    [DoNotToLua]
    public void LoadWindow(GameUIManager.StaticWindow window)
    {
        try
        {
            WindowTemplateInfo info = null;
            mWindowTemplate.TryGetValue(window.LayoutName, out info);
            if (info != null && info.windowObj != null)
            {
                info.timeOut = window.TimeOut;
                info.startTime = Time.realtimeSinceStartup;
                var win = Object.Instantiate(info.windowObj) as GameObject;
                win.SetActive(true);
                GameUIManager.instance.LoadWindowCallBack(win, info.windowName);
            }
            else
            {
                if (info == null)
                {
                    info = new WindowTemplateInfo();
                    info.windowName = window.LayoutName;
                    info.timeOut = window.TimeOut;
                    info.startTime = Time.realtimeSinceStartup;
                    info.windowObj = null;
                    mWindowTemplate.Add(window.LayoutName, info);
                }
                else
                {
                    info.startTime = Time.realtimeSinceStartup;
                }

                // Loads "/gui/UI/<LayoutName>.unity3d" with no dependencies. The layout name goes
                // into batchParams[0], where LoadWindowEnd reads it.
                WWWLoaderBatch WWWBatch = AddWWWLoaderQueueToBatch("/gui/UI/" + window.LayoutName + ".unity3d", null,
                    LoadWindowEnd, AssetPRI.DownloadPRI_Superlative, window.LayoutName);
            }


            List<string> GetDependsList;
            if (readSettingByLua)
            {
                GetDependsList = getWindowRefResourceByLua();
            }
            else
            {
                GetDependsList = getWindowRefResourceByJson(window.LayoutName);
            }
            if ((GetDependsList != null) && (GetDependsList.Count > 0))
            {
                GetAtlases(GetDependsList, ()=> { window.PanelResourceReadyCallback(); }, true);
            }
            else
            {
                window.PanelResourceReadyCallback();
            }
        }
        catch (Exception e)
        {
            QLog.LogWarning("[Key path: err happens! show window] LoadWindow Exception: {0}", e.ToString());
        }
    }

    /// <summary>
    /// Prefixes every url with "/assetbundle/&lt;os&gt;", so "/gui/Atlas/hero.unity3d" becomes
    /// "/assetbundle/&lt;os&gt;/gui/Atlas/hero.unity3d". It stores param as the batch's single
    /// parameter, adds the main loader before each dependency loader, all at common priority, and
    /// inserts the batch. The completion callbacks here treat dependentLoaderQueue[0] as the main
    /// asset.
    /// </summary>
    WWWLoaderBatch AddWWWLoaderQueueToBatch(string MainAssetUrl,List<string> dependes, WWWLoaderBatch.BatchComplete fun, AssetPRI assetPRIType = AssetPRI.DownloadPRI_Common, string param="")
    {
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("/assetbundle/{0}{1}", CommonProxy.GetOsType(), MainAssetUrl);
        var batch = BatchManager.instance.CreateBatchLoader(fun, CommonConst.StringBuffer.ToString(), dependes, null);
        batch.batchParams.Clear();
        batch.batchParams.Add(param);

        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("UIResourceManager {0}" , MainAssetUrl);
        batch.SetBatchName(CommonConst.StringBuffer.ToString());

        if (MainAssetUrl == null) return null;
        

        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("/assetbundle/{0}{1}", CommonProxy.GetOsType(), MainAssetUrl);
        BatchManager.instance.AddDependentLoaderToBatch(batch, CommonConst.StringBuffer.ToString(), null, null, AssetPRI.DownloadPRI_Common, false);
        if (dependes != null && dependes.Count > 0)
        {
            for (int i = 0; i < dependes.Count; i++)
            {
                CommonConst.StringBuffer.Length = 0;
                CommonConst.StringBuffer.AppendFormat("/assetbundle/{0}{1}", CommonProxy.GetOsType(), dependes[i]);
                BatchManager.instance.AddDependentLoaderToBatch(batch, CommonConst.StringBuffer.ToString(), null, null, AssetPRI.DownloadPRI_Common, false);
            }
        }

        batch.CmpInsertElementToBatch();
        return batch;
    }

    /// <summary>
    /// On success, instantiates the window prefab, keeps a hidden clone as the template under
    /// GameUIManager.uiTemplate, and hands the instantiated window to GameUIManager. Each handled
    /// outcome releases the batch hold.
    /// </summary>
    protected void LoadWindowEnd(WWWLoaderBatch batch)
    {
        // A batch that has not completed or has no loaders is released without showing anything.
        if (batch.dependentLoaderQueue == null || batch.dependentLoaderQueue.Count < 1 || !batch.Flag_BatchHasCompleted)
        {
            batch.BatchRefCount--;

            return;
        }
        try
        {
            if (batch.dependentLoaderQueue.Count < 1)
            {
                batch.BatchRefCount--;
            }
            else
            {
                DependentWWWAssetLoader depenLoader = batch.dependentLoaderQueue[0];
                string windowName = batch.batchParams[0] as string;
                GameObject obj = null;
                if ((depenLoader.MainLoader != null) && (string.IsNullOrEmpty(depenLoader.MainLoader.error)))
                {
                    obj = depenLoader.MainLoader.Instantiate() as GameObject;
                }
                if (obj == null)
                {
                    QLog.Log("[Key path: err happens! show window] load window end , but cant Instantiate window! window name:{0}", windowName);
                    batch.BatchRefCount--;
                    return;
                }

                //实例化一个Window模板，隐藏，下次使用的时候直接clone实例化一个
                WindowTemplateInfo info = null;
                mWindowTemplate.TryGetValue(windowName, out info);
                // If the placeholder expired while the prefab was loading, a fresh entry with a
                // 15-second timeout is created.
                if (info == null)
                {
                    info = new WindowTemplateInfo();
                    info.timeOut = 15.0f;
                    info.startTime = Time.realtimeSinceStartup;
                    info.windowName = windowName;
                    mWindowTemplate.Add(windowName, info);
                }
                // The template is always a hidden copy: the window shown must not be destroyed as an expired template.
                {
                    if (info.windowObj != null)
                    {
                        Destroy(info.windowObj);
                    }
                    info.windowObj = Instantiate(obj) as GameObject;
                    info.windowObj.transform.parent = GameUIManager.instance.uiTemplate;
                    info.windowObj.SetActive(false);
                    info.windowObj.name = windowName;
                    info.startTime = Time.realtimeSinceStartup;
                }
                GameUIManager.instance.LoadWindowCallBack(obj, windowName);
                batch.BatchRefCount--;
            }
        }
        catch (Exception e)
        {
            QLog.LogWarning(e.ToString());
        }
    }


    /// <summary>
    /// With a holder obj, the object is counted once (an object already mapped adds nothing), and
    /// time is set to float.MaxValue so the entry cannot expire while held. Without a holder, which
    /// is how icons and newly instantiated atlases are registered, the count is set to 0 and only
    /// the expiry time keeps the entry.
    /// </summary>
    void AddResRefMap(GameObject obj, string name, ResourceType sType, float timeOut = 0.0f)
    {
        try
        {
            if (obj != null)
            {
                if (!mResObjRefMap.ContainsKey(obj))
                {
                    if (mRemoveResInfoMap.ContainsKey(name))
                    {
                        mRemoveResInfoMap[name].count++;
                        mRemoveResInfoMap[name].time = float.MaxValue;
                        mRemoveResInfoMap[name].resourceType = sType;
                        mRemoveResInfoMap[name].timeOut = timeOut;
                    }
                    else
                    {
                        RemoveResInfo info = new RemoveResInfo();
                        mRemoveResInfoMap.Add(name, info);
                        mRemoveResInfoMap[name].count = 1;
                        mRemoveResInfoMap[name].time = float.MaxValue;
                        mRemoveResInfoMap[name].resourceType = sType;
                        mRemoveResInfoMap[name].timeOut = timeOut;
                    }
                    mResObjRefMap[obj] = name;
                }

            }
            else
            {
                if (!mRemoveResInfoMap.ContainsKey(name))
                {
                    RemoveResInfo info = new RemoveResInfo();
                    mRemoveResInfoMap.Add(name, info);
                }

                mRemoveResInfoMap[name].count = 0;

                // timeOut near zero falls back to the type default. For example, at time 100 a
                // Type_Atlas with timeOut 0 expires at 105 with ResCacheTime 5, and with timeOut
                // 20 it expires at 120.
                mRemoveResInfoMap[name].time = timeOut <= 0.001f ? (Time.realtimeSinceStartup + ((sType != ResourceType.Type_Icon) ? (float)ResCacheTime : (float)IconCacheTime)) : 
                                    (Time.realtimeSinceStartup + timeOut);
                mRemoveResInfoMap[name].resourceType = sType;
                mRemoveResInfoMap[name].timeOut = timeOut;
            }
        }
        catch (Exception e)
        {
            QLog.LogWarning("[Key path: err happens!]AddResRefMap Exception: {0}", e.ToString());
        }
    }

    /// <summary>
    /// The name parameter is not used; the name recorded for obj is. The object's mapping is
    /// removed even when the count is already zero, so a second call for the same object does
    /// nothing. For example, count 2 drops to 1 and stays held, and count 1 drops to 0, which sets
    /// time to now plus timeOut or the type default.
    /// </summary>
    [DoNotToLua]
    public void ReduceResRefCount(GameObject obj, string name)
    {
        try
        {
            if (obj != null)
            {
                if (mResObjRefMap.ContainsKey(obj))
                {
                    var url = mResObjRefMap[obj];
                    if (mRemoveResInfoMap.ContainsKey(url))
                    {
                        if (mRemoveResInfoMap[url].count >= 1)
                        {
                            mRemoveResInfoMap[url].count--;

                            if (mRemoveResInfoMap[url].count <= 0)
                            {
                                if (mRemoveResInfoMap[url].timeOut > 0.001)
                                {
                                    mRemoveResInfoMap[url].time = Time.realtimeSinceStartup + mRemoveResInfoMap[url].timeOut;
                                }
                                else
                                {
                                    mRemoveResInfoMap[url].time = Time.realtimeSinceStartup + ((mRemoveResInfoMap[url].resourceType != ResourceType.Type_Icon) ? (float)ResCacheTime : (float)IconCacheTime);
                                }
                            }
                        }
                    }
                    mResObjRefMap.Remove(obj);
                }
            }
        }
        catch (Exception e)
        {
            QLog.LogWarning("ReduceResRefCount Exception: {0}", e.ToString());
        }
    }

    /// <summary>
    /// For example, "item" gives "/gui/Icon/item.unity3d".
    /// </summary>
    string GetUrlFromIconPath(string iconPath)
    {
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("/gui/Icon/{0}.unity3d", iconPath);
        return CommonConst.StringBuffer.ToString();
    }

    /// <summary>
    /// Inverse of GetUrlFromIconPath, and it also accepts the full prefixed url:
    /// "/assetbundle/&lt;os&gt;/gui/Icon/item.unity3d" gives "item". The url must contain
    /// "/gui/Icon/"; otherwise IndexOf returns -1 and Substring throws.
    /// </summary>
    string GetIconPathFromUrl(string url)
    {
        string temp = string.Empty;
        temp = url.Substring(url.IndexOf("/gui/Icon/"));
        temp = temp.Replace(".unity3d", string.Empty);
        return temp.Replace("/gui/Icon/", string.Empty);
    }

    /// <summary>
    /// Registers each icon bundle url once. It records the url, raises the loader's mRefCount to
    /// match the decrement in ReleaseIcon, caches the loader by icon path and arms an Icon-type
    /// expiry. The batch hold is released in either case.
    /// </summary>
    void InstantiateIconResource(WWWLoaderBatch batch)
    {
        var loader = batch.dependentLoaderQueue[0].MainLoader;
        if (mLoadedResources.GetResourceInfo(loader.url) == null)
        {
            var iconPath = GetIconPathFromUrl(loader.url);

            mLoadedResources.AddResourceInfo(loader.url, iconPath);

            loader.mRefCount++;
            mIconBundleCacheMap.Add(iconPath, loader);
            AddResRefMap(null, iconPath, ResourceType.Type_Icon);
        }

        batch.BatchRefCount--;
    }

    /// <summary>
    /// Turns a loaded atlas bundle into a child atlas of this manager. Icon urls and urls already
    /// recorded are skipped. The atlas then gets its shader and textures: ETC split-alpha from
    /// TextAsset bytes for non-png atlases, or a plain transparent shader with a Texture2D from the
    /// bundle for png atlases. Finally an expiry is armed with the atlas CacheTime.
    /// </summary>
    void InstantiateUIResource(WWWLoader loader)
    {
        if (loader == null)
        {
            QLog.LogWarning("[Key path: err happens! show window] In ResourceInstantiateComplete loader = null");
            return;
        }

        if (IsIconPath(loader.url)) return;

        if (mLoadedResources.GetResourceInfo(loader.url) != null) return; 

        var obj = loader.Instantiate() as GameObject;
        if (obj == null) return;
        CommonProxy.Iflog(CommonProxy.debugUILog, "[key:init atlas] [{0,-30}]time:{1:#0.000}", obj.name, Time.realtimeSinceStartup);
        Transform tran = obj.transform;
        // For example, "hero(Clone)" becomes "hero", so GetAtlas and ReleaseAtlasData can find the
        // child by atlas name.
        obj.name = obj.name.Replace("(Clone)", string.Empty);

        // Reparenting keeps the world transform and changes the local values, so the prefab's
        // local position, scale and rotation are saved here and written back afterwards.
        var position = tran.localPosition;
        var scale = tran.localScale;
        var rotation = tran.localRotation;

        tran.parent = base.gameObject.transform;
        tran.parent = transform;
        tran.localPosition = position;
        tran.localScale = scale;
        tran.localRotation = rotation;

        var atlas = obj.GetComponent<UIAtlas>();
        if (atlas.spriteMaterial == null)
        {
            QLog.LogWarning("[Key path: err happens! show window] InstantiateUIResource waring atlas.spriteMaterial {0}", loader.url);
            return;
        }

        mLoadedResources.AddResourceInfo(loader.url, atlas.name);
        if (atlas != null)
        {
            if (!atlas.beWithPng)
            {
                if (atlas.spriteMaterial != null)
                {
                    var shader = Singleton<ShaderManager>.Instance.UITranspartEtcUsingRShader;
                    if (shader == null)
                        throw new System.Exception("T1/UI/Transparent_Colored_ETC_Alpha_using_R_channel can't find");
                    atlas.spriteMaterial.shader = shader;
                }

                var texture = loader.assetBundle.Load(atlas.name, typeof(TextAsset)) as TextAsset;
                var texture_a = loader.assetBundle.Load(atlas.name + "_a", typeof(TextAsset)) as TextAsset;


                // RGBConvert.bConvert decides whether RGBConvert decodes the bytes into the
                // material. Alpha is merged when a non-empty alpha TextAsset exists; without one,
                // only the RGB texture is converted.
                if (RGBConvert.bConvert)
                {
                    if (texture == null)
                    {
                        QLog.LogWarning("[Key path: err happens!] {0} Atlas's texture is null", atlas.name);
                        return;
                    }

                    if (texture_a != null)
                    {
                        var argA = texture_a.bytes;
                        if (argA.Length > 0)
                        {
                            var mergeAlpha = true;
                            var argRGB = texture.bytes;
                            RGBConvert.ConvertToRGB(argRGB, argRGB.Length, argA, argA.Length, mergeAlpha, atlas.spriteMaterial);
	                        atlas.spriteMaterial.GetTexture("_MainTex").filterMode = atlas.filterMode;
	                        atlas.spriteMaterial.GetTexture("_AlphaTex").filterMode = atlas.filterMode;
                        }
                    }
                    else
                    {
                        bool mergeAlpha = false;
                        var argRGB = texture.bytes;
                        RGBConvert.ConvertToRGB(argRGB, argRGB.Length, null, 0, mergeAlpha, atlas.spriteMaterial);
	                    atlas.spriteMaterial.GetTexture("_MainTex").filterMode = atlas.filterMode;
                    }
                }
                else
                {
                    if (texture != null)
                    {
                        // The 1x1 size is a placeholder that LoadImage replaces with the image's
                        // own size. Apply(false, true) uploads the texture without mipmaps and
                        // makes it no longer readable.
                        Texture2D tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
                        tex.LoadImage(texture.bytes);
                        tex.name = atlas.name;
                        tex.Apply(false, true);
                        tex.filterMode = atlas.filterMode;
                        atlas.spriteMaterial.mainTexture = tex;
                    }

                    if (texture_a != null)
                    {
                        Texture2D tex_a = new Texture2D(1, 1, TextureFormat.Alpha8, false);
                        tex_a.LoadImage(texture_a.bytes);
                        tex_a.Apply(false, true);
                        tex_a.name = atlas.name + "_a";
                        tex_a.filterMode = atlas.filterMode;
                        atlas.spriteMaterial.SetTexture("_AlphaTex", tex_a);
                    }
                }
            }
            else
            {
                if (atlas.spriteMaterial != null)
                {
                    var shader = Singleton<ShaderManager>.Instance.UITranspartColorShader;
                    if (shader == null)
                        throw new System.Exception("Unlit/Transparent Colored can't find");
                    atlas.spriteMaterial.shader = shader;
                   
                    var tex = loader.assetBundle.Load(atlas.name, typeof(Texture2D)) as Texture2D;
                    if (tex != null)
                    {
                        tex.name = atlas.name;
                        tex.filterMode = atlas.filterMode;
                        atlas.spriteMaterial.mainTexture = tex;
                    }

                }
            }
            // An atlas CacheTime of zero falls back to ResCacheTime in AddResRefMap.
            AddResRefMap(null, atlas.name, ResourceType.Type_Atlas, atlas.CacheTime);
        }
        else
        {
            QLog.LogWarning("[Key path: err happens!] atlas null name: {0}", obj.name);
        }
    }

    /// <summary>
    /// A loaded atlas gets CacheTime set to PreloadCachTime and is counted with its own GameObject
    /// as the holder, so it stays held until ReduceResRefCount is called for that object. Otherwise
    /// the atlas is loaded first, and the same steps run in the completion callback.
    /// </summary>
    public void PreLoadAtlas(string atlasname)
    {
        if (ObjectCommon.GetChild(base.gameObject, atlasname) != null)
        {
            var childObj = ObjectCommon.GetChild(base.gameObject, atlasname);
            UIAtlas localAtlas = childObj.GetComponent<UIAtlas>();
            if (localAtlas!=null)
            {
                localAtlas.CacheTime = PreloadCachTime;
            }         
            AddResRefMap(childObj, atlasname, ResourceType.Type_Atlas, PreloadCachTime);
            return;
        }

        WWWLoaderBatch.BatchComplete fun = (batch) =>
        {
            InstantiateUIResource(batch.dependentLoaderQueue[0].GetMainAssetLoader());
            var childObj = ObjectCommon.GetChild(base.gameObject, atlasname);
            batch.BatchRefCount--;
            if (childObj != null)
            {
                UIAtlas localAtlas = childObj.GetComponent<UIAtlas>();
                if (localAtlas != null)
                {
                    localAtlas.CacheTime = PreloadCachTime;
                }
                AddResRefMap(childObj, atlasname, ResourceType.Type_Atlas, PreloadCachTime);
            }
        };

        WWWLoaderBatch WWWBatch = AddWWWLoaderQueueToBatch(GetAtlasPath(atlasname), 
            new List<string>(), fun,AssetPRI.DownloadPRI_High);
    }

    public void ReleaseCachAtlas()
    {
    }
}

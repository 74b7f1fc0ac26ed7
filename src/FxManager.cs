/*
 * Loads particle effect prefabs from asset bundles, keeps one inactive template per effect name,
 * and hands out ParticleInstance objects. Each instance is backed by a reserved main-role copy, a
 * cached instance, a fresh clone of the template or an empty placeholder. ReLoad reads three
 * per-OS JSON tables that drive loading: CreateLoaderBatch expands an effect into its dependency
 * and texture bundles, DelegateAddTemplete configures the loaded materials, queues texture
 * decoding and registers the template, and DecodeCallBack marks it ready and calls back every
 * instance that waited in LoadSuccessDic. Finished instances go through AddFxToRemoveList, and
 * OnUpdate, run each frame, sends them to the reserve, the cache or a destroy queue, which it
 * drains one object per call. An active count caps how many real objects CreateParticleInstance
 * hands out, and PoolUpdate releases templates left unused past a hardware-quality live time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;
using LuaInterface;

/// <summary>
/// Singleton reached through GetInstance; the constructor runs Init, so every map, pool and root
/// transform exists before any public call.
/// </summary>
public class FxManager : Singleton<FxManager>
{

    /// <summary>
    /// Pool of ParticleInstance objects; DecodeCallBack finds waiting instances in it again by
    /// their hash code.
    /// </summary>
    private ObjectPool mParticleInstancePool;
    /// <summary>
    /// Effect name to inactive template object plus its decode state; every clone is instantiated
    /// from the entry here.
    /// </summary>
    private Dictionary<string, TemplateEffectInfo> mFxTemplateMap;
    /// <summary>
    /// Effect name to the realtimeSinceStartup of its last recorded use; TryClearOutDataTemplate
    /// sets -1 once it has released that name's template.
    /// </summary>
    private Dictionary<string, float> mLastUseTimeStamp;
    /// <summary>
    /// Per-name "used since the last sweep" flag; TryClearOutDataTemplate turns a set flag into a
    /// fresh timestamp and then clears it.
    /// </summary>
    private Dictionary<string, bool> mIsLastUseTimeCache;
    /// <summary>
    /// Realtime of the last template sweep, used to space sweeps by the quality setting's update
    /// frequency.
    /// </summary>
    private float mLastClearTime;

    /// <summary>
    /// Cache of inactive instances keyed by effect name, or by FakeGameObjectName for placeholders;
    /// objects it gives up come back through ReleaseFxGameObject.
    /// </summary>
    private ObjectCachePool mFxObjectPool;

    /// <summary>
    /// Scene effects ticked by OnUpdate in list order.
    /// </summary>
    private List<SceneFx> mSceneFxList;

    /// <summary>
    /// Instances waiting for removal, each with a due time on the Time.time clock.
    /// </summary>
    private List<Fx2Remove> mFx2RemoveList;
    private ObjectPool mFx2RomvePool;

    /// <summary>
    /// Objects waiting to be destroyed, keyed by their hash code; OnUpdate destroys at most one per
    /// call, and ClearAllCache destroys all of them at once.
    /// </summary>
    private Dictionary<int, GameObject> mObjectToDestroy;

    /// <summary>
    /// Number of live real instances that count toward the budget; IsSystemLeisure compares it with
    /// HardWareQuality.GetParticleBalanceCount.
    /// </summary>
    private int mActiveParticleTotolCount;

    [DoNotToLua]
    public Dictionary<string, int> mActiveParticleCount;
    /// <summary>
    /// Effect name to count, written out by PrintCreateParticleCount and emptied by ClearAllCache.
    /// </summary>
    private Dictionary<string, int> mCreateParticleCount;

    /// <summary>
    /// Used as a set of PSKeys whose instances stay out of the total count; the string value
    /// carries nothing.
    /// </summary>
    private Dictionary<int, string> mIgnoreCountList;
    /// <summary>
    /// Used as a set of effect names registered through PreInstanceMainRoleFx; key and value are
    /// the same name, and these names stay out of the total count.
    /// </summary>
    private Dictionary<string, string> mMainRoleEffectList;
    /// <summary>
    /// Name given to empty placeholder objects; because it contains "_temp",
    /// AddMainRoleGameObjectToPool never accepts a placeholder.
    /// </summary>
    public string FakeGameObjectName = "_tempFxObj";

    private delegate void LoadFxBundleSuccess(ParticleInstance pi);
    //一个FxTemplate加载好了就需要回调所有LoadingEffectInfo 
    //对于加载失败的情况默认不管了，超时后去掉设置特效自身Destroy
    private struct LoadingEffectInfo
    {
        /// <summary>
        /// Hash code of the rented ParticleInstance, used as the key to fetch it back from
        /// mParticleInstancePool.
        /// </summary>
        public int hashCode;
        /// <summary>
        /// PSKey read at rent time; DecodeCallBack calls back only if the pooled object under
        /// hashCode still reports this key.
        /// </summary>
        public int psKey;
        /// <summary>
        /// Called with the instance once the template is decoded; CreateParticleInstance always
        /// passes LoadBundleSuccess.
        /// </summary>
        public LoadFxBundleSuccess loadCallBack;
        public LoadingEffectInfo(int _hashCode, int _psKey, LoadFxBundleSuccess fun)
        {
            hashCode = _hashCode;
            psKey = _psKey;
            loadCallBack = fun;
        }
    }
    /// <summary>
    /// Effect name to the instances waiting for its template. A key is present from the first
    /// waiting create until DecodeCallBack or a load failure removes it, and while it is present
    /// later creates only append instead of starting another batch.
    /// </summary>
    private Dictionary<string, List<LoadingEffectInfo>> LoadSuccessDic;

    /// <summary>
    /// Pooled record pairing an instance with its removal time, held in mFx2RemoveList.
    /// </summary>
    private class Fx2Remove : IDisposable, IPooledObjSupporter
    {
        public ParticleInstance Instance;
        public float mRemoveTime;

        /// <summary>
        /// Clears the record so a re-rented one carries no old instance or time.
        /// </summary>
        public void Reset()
        {
            Instance = null;
            mRemoveTime = 0;
        }
        public void Dispose() { }
    }

    [DoNotToLua]
    public enum EffectDecodeLevel
    {
        ignore = -1,
        begin = 0,
        end = 1
    }

    [DoNotToLua]
    public struct TemplateEffectInfo
    {
        [DoNotToLua]
        public GameObject go;
        [DoNotToLua]
        public EffectDecodeLevel decodedLevel;
        [DoNotToLua]
        public TemplateEffectInfo(GameObject _go, EffectDecodeLevel flag = EffectDecodeLevel.ignore)
        {
            go = _go;
            decodedLevel = flag;
        }
    }

    /// <summary>
    /// Lua callback per effect name for a pending preload; the presence of a key also stops a
    /// second preload of that name.
    /// </summary>
    private Dictionary<string, LuaFunction> mPreLoadCallBackMap;

    /// <summary>
    /// Creation weight per effect name. MainUI templates are kept by TryClearOutDataTemplate and by
    /// ClearAllCache(false), and names without a weight are never aged out.
    /// </summary>
    private Dictionary<string, FxWeight> mFxWeightMap;

    /// <summary>
    /// Parent for cached inactive instances.
    /// </summary>
    private Transform mFxPoolTransform;
    /// <summary>
    /// Parent for live instances and new placeholders.
    /// </summary>
    private Transform mSceneFxRootTransform;
    /// <summary>
    /// Parent for inactive templates.
    /// </summary>
    private Transform mFxTemplateTransform;
    /// <summary>
    /// Parent for reserved main-role instances.
    /// </summary>
    private Transform mMainRoleEffecTransform;

    private bool mIsInited = false;

    // 预先加载主角特效使用
    private Dictionary<string, GameObject> mMainRoleEffectGameObjects = new Dictionary<string, GameObject>();

    //不同平台的特效依赖资源
    private class EffectDependInfo
    {
        /// <summary>
        /// Prefab or asset path to the paths it depends on, filled from effect.txt.
        /// </summary>
        public Dictionary<string, List<string>> m_ResourcesInfo = new Dictionary<string, List<string>>();
    }
    //所有的mat依赖资源
    [DoNotToLua]
    public class EffectMatDependInfo
    {
        [DoNotToLua]
        public Dictionary<string, Dictionary<string, string>> m_ResourcesInfo = new Dictionary<string, Dictionary<string, string>>();
    }
    /// <summary>
    /// Replaced wholesale by ReLoad; until then dependency lookups find nothing and a batch loads
    /// only the main prefab bundle.
    /// </summary>
    private EffectDependInfo FxdependInfo = new EffectDependInfo();
    private EffectMatDependInfo MatdependInfo = new EffectMatDependInfo();
    /// <summary>
    /// Effect names whose batches are created with the share-texture flag, which is passed on to
    /// RGBConvert.AddMultiDecodeInfo.
    /// </summary>
    private static List<string> mEffectShareTex = new List<string>();
    /// <summary>
    /// When true, PoolUpdate skips the timed template sweep.
    /// </summary>
    public static bool mIsOnlyChangeSceneRelease = false;

    public FxManager()
    {
        Init();
    }

    public static FxManager GetInstance()
    {
        return Singleton<FxManager>.GetInstance();
    }

    [DoNotToLua]
    public void ReLoad()
    {
        QLog.Log("FxManager Reload");
        FxdependInfo.m_ResourcesInfo.Clear();
        MatdependInfo.m_ResourcesInfo.Clear();
        mEffectShareTex.Clear();
        try
        {
            // Path is "/misc/<os type>/effect.txt", read through ResService's versioned reader and
            // decoded as UTF-8 JSON.
            string isJson = System.Text.Encoding.UTF8.GetString(Singleton<ResService>.Instance.ReadFileWithVersion("/misc/" + CommonProxy.GetOsType() +"/effect.txt"));
            FxdependInfo = JsonMapper.ToObject<EffectDependInfo>(isJson);
            CommonProxy.DoGCCollect();
        }
        catch (Exception err)
        {
            QLog.Log("Load File effect.txt error: {0}", err.Message);
        }

        try
        {
            string isJson = System.Text.Encoding.UTF8.GetString(Singleton<ResService>.Instance.ReadFileWithVersion("/misc/" + CommonProxy.GetOsType() + "/effect_mat.txt"));
            MatdependInfo = JsonMapper.ToObject<EffectMatDependInfo>(isJson);
            CommonProxy.DoGCCollect();
        }
        catch (Exception err)
        {
            QLog.Log("Load File effect_mat.txt error: {0}", err.Message);
        }

        try
        {
            string isJson = System.Text.Encoding.UTF8.GetString(Singleton<ResService>.Instance.ReadFileWithVersion("/misc/" + CommonProxy.GetOsType() + "/effect_share_tex.txt"));
            // A JSON array of effect names; CreateParticleInstance and PreLoadFxTemplate check
            // membership with List.Contains.
            mEffectShareTex = JsonMapper.ToObject<List<string>>(isJson);
        }
        catch (Exception err)
        {
            QLog.Log("Load File effect_share_tex.txt error: {0}", err.Message);
        }
    }

    private void Init()
    {
        if (mIsInited)
            return;

        mMainRoleEffectGameObjects.Clear();
        // Cache pool for inactive instances; ReleaseFxGameObject receives the objects the pool
        // drops.
        mFxObjectPool = new ObjectCachePool(ReleaseFxGameObject, 80);

        mParticleInstancePool = new ObjectPool();
        mParticleInstancePool.Initialize(typeof(ParticleInstance), null, 50, 100);

        mFx2RomvePool = new ObjectPool();
        mFx2RomvePool.Initialize(typeof(Fx2Remove), null, 50, 100);

        // The four root objects are marked DontDestroyOnLoad so pooled, live, template and
        // reserved objects parented under them survive scene loads.
        GameObject Go1 = new GameObject("FxInstancePool");
        GameObject Go2 = new GameObject("SceneFxInstaceRoot");
        GameObject Go3 = new GameObject("FxTemplatePool");
        GameObject Go4 = new GameObject("PreInstanceMainRoleEffectRoot");

        UnityEngine.Object.DontDestroyOnLoad(Go1);
        UnityEngine.Object.DontDestroyOnLoad(Go2);
        UnityEngine.Object.DontDestroyOnLoad(Go3);
        UnityEngine.Object.DontDestroyOnLoad(Go4);

        mFxPoolTransform        = Go1.transform;
        mSceneFxRootTransform   = Go2.transform;
        mFxTemplateTransform    = Go3.transform;
        mMainRoleEffecTransform = Go4.transform;

        mFxTemplateMap      = new Dictionary<string, TemplateEffectInfo>();
        mPreLoadCallBackMap = new Dictionary<string, LuaFunction>();
        mFxWeightMap        = new Dictionary<string, FxWeight>();
        mLastUseTimeStamp   = new Dictionary<string, float>();
        mIsLastUseTimeCache = new Dictionary<string, bool>();

        mActiveParticleCount    = new Dictionary<string, int>();
        mCreateParticleCount    = new Dictionary<string, int>();

        mMainRoleEffectList     = new Dictionary<string, string>();
        mIgnoreCountList        = new Dictionary<int, string>();

        mFx2RemoveList          = new List<Fx2Remove>();
        mSceneFxList            = new List<SceneFx>();

        mObjectToDestroy        = new Dictionary<int, GameObject>();
        LoadSuccessDic          = new Dictionary<string, List<LoadingEffectInfo>>();
        // Starting the sweep clock now means the first sweep waits a full update interval.
        mLastClearTime          = Time.realtimeSinceStartup;

        mIsInited               = true;
    }

    /// <summary>
    /// Depth first: the dependencies of each entry are added before the entry's own list. Example:
    /// with A.prefab -&gt; [b, c] and b -&gt; [d], the result is [d, b, c]. A dependency reached by
    /// two paths is added twice, and the recursion relies on the table having no cycles. Returns
    /// false when the path has no entry, leaving depends untouched.
    /// </summary>
    bool GetAllDepenList(string prefab_path, ref List<string> depends)
    {
        List<string> depend_list;
        if( FxdependInfo.m_ResourcesInfo.TryGetValue(prefab_path, out depend_list) && depend_list!=null)
        {
            for (int i = 0; i < depend_list.Count; i++)
            {
                GetAllDepenList(depend_list[i], ref depends);
            }
            depends.AddRange(depend_list); 
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as a preload, but the name is registered as a main-role effect, which keeps its
    /// instances out of the total count, and isMainRoleNeedInstance is passed through so a reserved
    /// copy can be made when the template arrives.
    /// </summary>
    public bool PreInstanceMainRoleFx(string name, LuaFunction sucCallBack, FxWeight createWeight, bool loadPrefabDirectly, bool isMainRoleNeedInstance)
    {
        return PreLoadFxTemplate(name, sucCallBack, createWeight, loadPrefabDirectly, isMainRoleNeedInstance, true);
    }

    public bool PreLoadFxTemplate(string name, LuaFunction sucCallBack, FxWeight createWeight, bool loadPrefabDirectly)
    {
        return PreLoadFxTemplate(name, sucCallBack, createWeight, loadPrefabDirectly, false, false);
    }

    public bool PreLoadFxTemplate(string name, LuaFunction sucCallBack, FxWeight createWeight, bool loadPrefabDirectly, bool isMainRoleNeedInstance, bool isMainRoleEffect)
    {
        if (string.IsNullOrEmpty(name)) return false;
        mFxWeightMap[name] = createWeight;
        if (isMainRoleEffect)
        {
            mMainRoleEffectList[name] = name;
        }

        if (!mFxTemplateMap.ContainsKey(name) && !mPreLoadCallBackMap.ContainsKey(name))
        {
            mPreLoadCallBackMap[name] = sucCallBack;

            // Multicast order puts DelegateAddTemplete first, so the Lua callback runs after the
            // template has been registered. DelegateAddTemplete returns normally when it gives up,
            // so the Lua callback still runs even when no template was added.
            WWWLoaderBatch.BatchComplete cb = DelegateAddTemplete;
            cb += DelegatePreLoadComplete;
            if (mEffectShareTex.Contains(name))
            {
                CreateLoaderBatch(name, cb, loadPrefabDirectly, isMainRoleNeedInstance, true);
            }
            else
            {
                CreateLoaderBatch(name, cb, loadPrefabDirectly, isMainRoleNeedInstance);
            }
            return true;
        }
        return false;
    }

    private void DelegatePreLoadComplete(WWWLoaderBatch LoaderBatch)
    {
        if (!WWWLoaderBatch.CheckBatchValid(LoaderBatch))
            return;

        if (LoaderBatch.batchParams.Count > 0)
        {
            string name = (string)LoaderBatch.batchParams[0];
            LuaFunction luaFunc;
            if (mPreLoadCallBackMap.TryGetValue(name, out luaFunc))
            {
                if (luaFunc != null)
                {
                    luaFunc.Call();
                }
                
                // Removing the entry lets a later preload of the same name start again once the
                // template is gone.
                mPreLoadCallBackMap.Remove(name);
                if (luaFunc != null)
                {
                    luaFunc.Dispose();
                }
            }
        }
    }

    [DoNotToLua]
    public ParticleInstance CreateParticleInstance(string name, Vector3 pos, FxWeight createrWeight = FxWeight.DestroyOnLoad, LuaFunction sucCallBack = null, bool forceCreate = false, bool ignoreCount = false, bool isMainRole = false)
    {
        if (string.IsNullOrEmpty(name))
            return null;

        if (StatHelper.Instance().GetOpenLogDebug())
        {
            QLog.LogDebug(string.Format("CreateParticleInstance name {0}  begin ", name));
        }

        ParticleInstance ps = mParticleInstancePool.RentObject() as ParticleInstance;
        if (ps == null)
        {
            return null;
        }

        ps.RegisterLuaSucCB(sucCallBack);//回调设置很重要 实例化对象如果没有设置的话只会返回个描述满满的对象。

        GameObject Go = null;

        // CloneFromTemplate sets this when the template exists but is still decoding; no new batch
        // is then started, because DecodeCallBack will serve the waiting list.
        bool gTempLoading = false;
        if (Go == null)
        {
            // Over budget, only forceCreate or a UI weight still gets a real object.
            if (IsSystemLeisure() || forceCreate || createrWeight == FxWeight.UI || createrWeight == FxWeight.MainUI)//当游戏系统资源释放完毕，即游戏体系加载完毕
            {
                if (Go == null)
                {
                    // Taking an object from the reserve marks the instance as main role even if
                    // the caller passed false.
                    Go = GetMainRoleObjectFromPool(name);
                    if (Go != null)
                    {
                        isMainRole = true;
                    }

                }
                if (Go == null)
                {
                    Go = GetGameObjectFromPool(name);
                }

                if (Go == null)
                {
                    Go = CloneFromTemplate(name, out gTempLoading);
                }

                if (StatHelper.Instance().GetOpenLogDebug())
                {
                    QLog.LogDebug(string.Format("CreateParticleInstance name {0}  Get gameobject from cache and GameObejct exist: {1}   ", name, Go != null));
                }
            }
            else
            {
                // Over budget, Go ends up non-null, so the reuse branch below runs. The
                // placeholder instance is marked complete, is not counted because of its name, and
                // is never replaced by the real effect here.
                Go = RentFakeGameObject(pos);
                ps.IsUsingFakeObject = true;
                if (StatHelper.Instance().GetOpenLogDebug())
                {
                    QLog.LogDebug(string.Format("CreateParticleInstance name {0}  Get gameobject from fake pool ", name));
                }
            }
        }


        // An existing weight, for instance one from a preload, is kept.
        if (!mFxWeightMap.ContainsKey(name))
        {
            mFxWeightMap[name] = createrWeight;
        }

        ps.IsIgnoreCount = ignoreCount;
        if (createrWeight == FxWeight.UI || createrWeight == FxWeight.MainUI)//处理调整不可回收情况，中断错误
        {
            ps.IsIgnoreCount = true;
            ps.IsUIEffect = true;
            ps.SetObjectCanBeCache(false);
        }

        // The key and hash are captured now so DecodeCallBack can find this exact instance later
        // in the pool.
        int name_ps_key = ps.PSKey;
        int ps_hashcode = ps.GetHashCode();
        // Only adds when ignoreCount is true; an existing key is never removed here.
        AddToIgnoreCountList(ps.IsIgnoreCount, name_ps_key);

        // Reached when the template is missing or still decoding; the caller gets a placeholder
        // cast into the instance right away.
        if (Go == null)
        {
            Go = RentFakeGameObject(pos);
            ps.IsUsingFakeObject = true;
            ps.Cast(Go);

            WWWLoaderBatch.BatchComplete cb = DelegateAddTemplete;
            LoadingEffectInfo info = new LoadingEffectInfo(ps_hashcode, name_ps_key, LoadBundleSuccess);
            List<LoadingEffectInfo> list;
            // Only the first waiter for a name starts a batch. Example: three creates of one
            // effect before it loads give one batch and a list of three waiters, all served by a
            // single DecodeCallBack.
            if (!LoadSuccessDic.TryGetValue(name, out list) || list == null)
            {
                list = new List<LoadingEffectInfo>();
                LoadSuccessDic.Add(name, list);
                list.Add(info);
                if (!gTempLoading)
                {
                    // MainUI effects load with the share-texture flag just like names in
                    // mEffectShareTex.
                    if (createrWeight == FxWeight.MainUI || mEffectShareTex.Contains(name))
                    {
                        CreateLoaderBatch(name, cb, false, false, true);
                    }
                    else
                    {
                        CreateLoaderBatch(name, cb, false);
                    }
                }
            }
            else
            {
                list.Add(info);
            }
        }
        else
        {
            // Object already in hand: move it to the scene root at pos, cast it, mark the instance
            // complete and count it under the object's name.
            RecoverGameObject(Go, pos);
            ps.Cast(Go);
            ps.IsCreateComplete = true;
            ps.IsMainRole = isMainRole;
            AddActiveParticleCount(Go.name, ps.PSKey);

            if (StatHelper.Instance().GetOpenLogDebug())
            {
                QLog.LogDebug(string.Format("CreateParticleInstance name {0}  recovert gameobject ", name));
            }
        }

        // Position and name are stored only if the instance holds an object after Cast.
        if (ps.InstanceObject != null)
        {
            ps.Pos = pos;
            ps.PSName = name;
        }
        return ps;
    }

    private bool IsDecodedEnd(string name)
    {
        TemplateEffectInfo info;
        if (mFxTemplateMap.TryGetValue(name, out info))
        {
            if (info.go != null && info.decodedLevel == EffectDecodeLevel.begin)
            {
                return false;
            }
        }
        return true;
    }

    // 在(非新手引导等)必须在loading界面显示时执行
    void CreateLoaderBatch(string name, WWWLoaderBatch.BatchComplete batchComplete, bool loadPrefabDirectly = false, bool isMainRoleNeedInstance = false, bool isShareTex = false)
    {
        
        // The shared StringBuffer must be emptied before each format, since it still holds the
        // previous string.
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("{0}.prefab", name);
        string main_path = CommonConst.StringBuffer.ToString();
        List<string> depends_list = new List<string>();
        GetAllDepenList(main_path, ref depends_list);
        // len is read once, so the texture URLs appended inside the loop are not themselves
        // expanded again as dependencies.
        for (int i=0,len = depends_list.Count; i<len; i++)
        {
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("assetbundle/{0}/effect/{1}.unity3d", CommonProxy.GetPlatForm(), depends_list[i]);
            string path = depends_list[i];
            depends_list[i] = CommonConst.StringBuffer.ToString();

            if (path.Contains(".mat"))
            {
                // The material key drops ".mat" and the "Texture/" folder to match the keys in
                // effect_mat.txt.
                path = path.Replace(".mat", string.Empty).Replace("Texture/",string.Empty);
                string maintext="",masktext="";
                Dictionary<string,string> mat_info;
                if (MatdependInfo.m_ResourcesInfo.TryGetValue(path, out mat_info) && mat_info != null)
                {
                    if (mat_info.TryGetValue("MainText", out maintext) && !maintext.Equals(string.Empty)) 
                    {
                        CommonConst.StringBuffer.Length = 0;
                        CommonConst.StringBuffer.AppendFormat("assetbundle/{0}/effect/Texture/{1}.png.unity3d", CommonProxy.GetPlatForm(), maintext);
                       depends_list.Add(CommonConst.StringBuffer.ToString());
                    }
                    if (mat_info.TryGetValue("MaskText", out masktext) && !masktext.Equals(string.Empty))
                    {
                        CommonConst.StringBuffer.Length = 0;
                        CommonConst.StringBuffer.AppendFormat("assetbundle/{0}/effect/Texture/{1}.png.unity3d", CommonProxy.GetPlatForm(), masktext);
                        depends_list.Add(CommonConst.StringBuffer.ToString());
                    }
                    
                }
            }
        }

        CommonConst.StringBuffer.Length = 0;
        // Only the main prefab URL goes through CommonProxy.GetAssetPath; dependency URLs are
        // passed as built above.
        CommonConst.StringBuffer.AppendFormat("effect/{0}.prefab.unity3d", name);
        string main_asset_url = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());
        AddWWWLoaderQueueToBatch(main_asset_url, depends_list, batchComplete, name, AssetPRI.DownloadPRI_Common, loadPrefabDirectly, isMainRoleNeedInstance, isShareTex);
    }

    private void AddWWWLoaderQueueToBatch(string MainAssetUrl, List<string> dependes, WWWLoaderBatch.BatchComplete fun, string name, AssetPRI assetPRIType = AssetPRI.DownloadPRI_Common, bool loadPrefabDirectly = false, bool isMainRoleNeedInstance = false, bool isShareTex = false)
    {
        WWWLoaderBatch loadBatch = BatchManager.instance.CreateBatchLoader(fun, MainAssetUrl, dependes, null);
        loadBatch.SetBatchName(name);
        
        loadBatch.batchParams.Add(name);
        loadBatch.batchParams.Add(isMainRoleNeedInstance);
        loadBatch.batchParams.Add(isShareTex);
        loadBatch.batchParams.Add(loadPrefabDirectly);

        if (MainAssetUrl != null)
        {
            DependentWWWAssetLoader mainLoader = BatchManager.instance.AddDependentLoaderToBatch(loadBatch, MainAssetUrl, null, null, AssetPRI.DownloadPRI_Common, false);
        }
        if (dependes != null && dependes.Count > 0)
        {
            // A direct prefab load skips every dependency bundle, so only the prefab is fetched.
            if (loadPrefabDirectly == false)
            {
                for (int i = 0; i < dependes.Count; i++)
                {
                    DependentWWWAssetLoader dependee = BatchManager.instance.AddDependentLoaderToBatch(loadBatch, dependes[i], null, null, AssetPRI.DownloadPRI_Common, false);
                    // The file name without its last extension becomes the loader's tag. Example:
                    // ".../Texture/fire.mat.unity3d" gives "fire.mat" and
                    // ".../fire_main.png.unity3d" gives "fire_main.png"; DelegateAddTemplete sorts
                    // loaders by these suffixes.
                    dependee.MainLoader.assetParams.Add(Path.GetFileNameWithoutExtension(dependes[i]));
                }
            }  
        } 
        // A failed load raises no batch event. Its waiters are dropped when the failed loader
        // completes, so the next create of this effect starts a new batch.
        loadBatch.eachLoaderCompleteEvent = () =>
        {
            if (loadBatch._isErrorLoaderExist)
            {
                // Clearing the event makes the loaders that complete later do nothing more.
                loadBatch.eachLoaderCompleteEvent = null;
                LoadSuccessDic.Remove(name);
            }
        };
        loadBatch.CmpInsertElementToBatch();
    }

    private GameObject RentFakeGameObject(Vector3 pos)
    {
        GameObject go_tmp = GetGameObjectFromPool(FakeGameObjectName);
        if (go_tmp == null)
        {
            go_tmp = new GameObject(FakeGameObjectName);
            go_tmp.transform.parent = mSceneFxRootTransform;
            go_tmp.transform.position = pos;
        }
        else
        {
            RecoverGameObject(go_tmp, pos);
        }
        return go_tmp;
    }

    private void DelegateAddTemplete(WWWLoaderBatch LoaderBatch)
    {
        if (!WWWLoaderBatch.CheckBatchValid(LoaderBatch))
            return;

        string keyname=null;
        if (LoaderBatch.batchParams.Count > 0)
        {
            keyname = LoaderBatch.batchParams[0].ToString();
        }
       
        bool isMainRoleNeedInstance = false;
        if (LoaderBatch.batchParams.Count > 1)
        {
            isMainRoleNeedInstance = (bool)LoaderBatch.batchParams[1];
        }

        bool isShareTex = false;
        if (LoaderBatch.batchParams.Count > 2)
        {
            isShareTex = (bool)LoaderBatch.batchParams[2];
        }

        bool loadPrefabDirectly = false;
        if (LoaderBatch.batchParams.Count > 3)
        {
            loadPrefabDirectly = (bool)LoaderBatch.batchParams[3];
        }

        Dictionary<string, Material> MultiDecodeMats = new Dictionary<string, Material>();
        Dictionary<string, TextAsset> MultiDecodeTexts = new Dictionary<string, TextAsset>();
        
        // Starts at 1 because entry 0 is the prefab loader.
        for (int i = 1, idx_len = LoaderBatch.dependentLoaderQueue.Count; i < idx_len; i++)
        {
            DependentWWWAssetLoader info = LoaderBatch.dependentLoaderQueue[i];
            if (info == null || !info.IsCompleted() || info._ContainLoadFail || info.GetMainAssetLoader()==null)
            {
                LoaderBatch.BatchRefCount--;
                LoadSuccessDic.Remove(keyname);
                return;
            }

            string pathname = string.Empty;
            // A loader without a tag leaves pathname empty and falls through to the last branch,
            // which changes nothing.
            if (info.MainLoader.assetParams.Count != 0)
            {
                pathname = info.MainLoader.assetParams[0].ToString();
            }

            if (pathname.Contains(".mat"))
            {
                // Materials are keyed without ".mat", the same form used as keys in MatdependInfo.
                string matname = pathname.Replace(".mat", string.Empty);                
                Material MultiDecodeMat = info.MainLoader.assetBundle.mainAsset as Material;
                MultiDecodeMats[matname] = MultiDecodeMat;
            }
            else if (pathname.Contains(".png"))
            {
                // Each texture bundle is read for two TextAssets, the colour data under the
                // texture name and the alpha data under name + "_a". Example: "fire_main.png"
                // loads "fire_main" and "fire_main_a".
                string texname = pathname.Replace(".png",string.Empty);
                TextAsset MultiDecodeText = info.MainLoader.assetBundle.Load(texname, typeof(TextAsset)) as TextAsset;
                CommonConst.StringBuffer.Length = 0;
                CommonConst.StringBuffer.AppendFormat("{0}_a",texname);
                string tex_alphaname = CommonConst.StringBuffer.ToString();
                TextAsset MultiDecodeText_a = info.MainLoader.assetBundle.Load(tex_alphaname, typeof(TextAsset)) as TextAsset;

                MultiDecodeTexts[texname] = MultiDecodeText;
                MultiDecodeTexts[tex_alphaname] = MultiDecodeText_a;
                
            }
            else
            {
                UnityEngine.Object mainAsset = info.MainLoader.assetBundle.mainAsset;
            }
        }

        string shaderName = @"T1/Particles/Additive";
        string MainText = "";
        string MaskText = "";

        string _TintColor_r = "1";
        string _TintColor_g = "1";
        string _TintColor_b = "1";
        string _TintColor_a = "1";

        string _USpeed = "1";
        string _VSpeed = "1";

        string _UMainTexSpeed = "1";
        string _VMainTexSpeed = "1";

        string _UMaskTexSpeed = "1";
        string _VMaskTexSpeed = "1";

        Vector2 mainTextureOffset = Vector2.zero;
        Vector2 maskTextureOffset = Vector2.zero;

        Vector2 mainTextureScale = new Vector2(1, 1);
        Vector2 maskTextureScale = new Vector2(1, 1);

        string MainTextureOffset_x = "0";
        string MainTextureOffset_y = "0";

        string MaskTextureOffset_x = "0";
        string MaskTextureOffset_y = "0";

        string MainTextureScale_x = "1";
        string MainTextureScale_y = "1";

        string MaskTextureScale_x = "1";
        string MaskTextureScale_y = "1";

        foreach (var defaultMatItem in MultiDecodeMats)
        {
            string matname = defaultMatItem.Key;
            Material defaultMat = defaultMatItem.Value;
            Dictionary<string, string> mat_info;
            // Every loaded material needs settings in effect_mat.txt; one without them stops the
            // build, drops the waiters for the name and leaves no template.
            if (MatdependInfo.m_ResourcesInfo.TryGetValue(matname, out mat_info) == false || mat_info == null || mat_info.Count == 0)
            {
                QLog.LogWarning("Error: Not exist this mat => {0}",matname);
                LoadSuccessDic.Remove(keyname);
                return;
            }

            // TryGetValue sets the out value to null for a missing key, so each material reads its
            // own Shader, MainText and MaskText and never inherits them from the previous
            // material.
            mat_info.TryGetValue("Shader", out shaderName);
            mat_info.TryGetValue("MainText", out MainText);
            mat_info.TryGetValue("MaskText", out MaskText);           
            defaultMat.shader = ShaderManager.GetInstance().FindShader(shaderName);

            // Tint is applied only when the shader has _TintColor. Example: "_TintColor_a" = "0.5"
            // with the other channels absent gives Color(1, 1, 1, 0.5).
            if (defaultMat.HasProperty("_TintColor"))
            {
                mat_info.TryGetValue("_TintColor_r", out _TintColor_r);
                mat_info.TryGetValue("_TintColor_g", out _TintColor_g);
                mat_info.TryGetValue("_TintColor_b", out _TintColor_b);
                mat_info.TryGetValue("_TintColor_a", out _TintColor_a);

                // A missing key leaves the value null, so each value falls back to 1 (tint, speeds
                // and scales) or 0 (offsets). The values are read with a decimal point whatever the
                // device's language.
                _TintColor_r = _TintColor_r == null ? "1" : _TintColor_r;
                _TintColor_g = _TintColor_g == null ? "1" : _TintColor_g;
                _TintColor_b = _TintColor_b == null ? "1" : _TintColor_b;
                _TintColor_a = _TintColor_a == null ? "1" : _TintColor_a;

                defaultMat.SetColor("_TintColor", new Color(
                    float.Parse(_TintColor_r, CultureInfo.InvariantCulture),
                    float.Parse(_TintColor_g, CultureInfo.InvariantCulture),
                    float.Parse(_TintColor_b, CultureInfo.InvariantCulture),
                    float.Parse(_TintColor_a, CultureInfo.InvariantCulture)));
            }

           
            // UV scroll speeds are set only when the shader has both properties; a missing value
            // falls back to 1.
            if (defaultMat.HasProperty("_USpeed")&& defaultMat.HasProperty("_VSpeed"))
            {
                mat_info.TryGetValue("_USpeed", out _USpeed);
                mat_info.TryGetValue("_VSpeed", out _VSpeed);
                _USpeed = _USpeed == null ? "1" : _USpeed;
                _VSpeed = _VSpeed == null ? "1" : _VSpeed;
                defaultMat.SetFloat("_USpeed", float.Parse(_USpeed, CultureInfo.InvariantCulture));
                defaultMat.SetFloat("_VSpeed", float.Parse(_VSpeed, CultureInfo.InvariantCulture));
            }

            if (defaultMat.HasProperty("_UMainTexSpeed") && defaultMat.HasProperty("_VMainTexSpeed"))
            {
                mat_info.TryGetValue("_UMainTexSpeed", out _UMainTexSpeed);
                mat_info.TryGetValue("_VMainTexSpeed", out _VMainTexSpeed);
                _UMainTexSpeed = _UMainTexSpeed == null ? "1" : _UMainTexSpeed;
                _VMainTexSpeed = _VMainTexSpeed == null ? "1" : _VMainTexSpeed;
                defaultMat.SetFloat("_UMainTexSpeed", float.Parse(_UMainTexSpeed, CultureInfo.InvariantCulture));
                defaultMat.SetFloat("_VMainTexSpeed", float.Parse(_VMainTexSpeed, CultureInfo.InvariantCulture));
            }

            if (defaultMat.HasProperty("_UMaskTexSpeed") && defaultMat.HasProperty("_VMaskTexSpeed"))
            {
                mat_info.TryGetValue("_UMaskTexSpeed", out _UMaskTexSpeed);
                mat_info.TryGetValue("_VMaskTexSpeed", out _VMaskTexSpeed);
                _UMaskTexSpeed = _UMaskTexSpeed == null ? "1" : _UMaskTexSpeed;
                _VMaskTexSpeed = _VMaskTexSpeed == null ? "1" : _VMaskTexSpeed;
                defaultMat.SetFloat("_UMaskTexSpeed", float.Parse(_UMaskTexSpeed, CultureInfo.InvariantCulture));
                defaultMat.SetFloat("_VMaskTexSpeed", float.Parse(_VMaskTexSpeed, CultureInfo.InvariantCulture));
            }

            // The main texture offset and scale are set only when a shader was found; absent
            // values give offset (0, 0) and scale (1, 1).
            if (defaultMat.shader != null)
            {
                mat_info.TryGetValue("MainTextureOffset_x", out MainTextureOffset_x);
                mat_info.TryGetValue("MainTextureOffset_y", out MainTextureOffset_y);
                mat_info.TryGetValue("MainTextureScale_x", out MainTextureScale_x);
                mat_info.TryGetValue("MainTextureScale_y", out MainTextureScale_y);

                MainTextureOffset_x = MainTextureOffset_x == null ? "0" : MainTextureOffset_x;
                MainTextureOffset_y = MainTextureOffset_y == null ? "0" : MainTextureOffset_y;
                MainTextureScale_x = MainTextureScale_x == null ? "1" : MainTextureScale_x;
                MainTextureScale_y = MainTextureScale_y == null ? "1" : MainTextureScale_y;

                mainTextureOffset.Set(float.Parse(MainTextureOffset_x, CultureInfo.InvariantCulture), float.Parse(MainTextureOffset_y, CultureInfo.InvariantCulture));
                mainTextureScale.Set(float.Parse(MainTextureScale_x, CultureInfo.InvariantCulture), float.Parse(MainTextureScale_y, CultureInfo.InvariantCulture));

                defaultMat.mainTextureOffset = mainTextureOffset;
                defaultMat.mainTextureScale = mainTextureScale;

                //只有需要遮罩纹理的Shader设置遮罩纹理属性
                if (defaultMat.HasProperty("_MaskTex"))
                {
                    mat_info.TryGetValue("MaskTextureOffset_x", out MaskTextureOffset_x);
                    mat_info.TryGetValue("MaskTextureOffset_y", out MaskTextureOffset_y);
                    mat_info.TryGetValue("MaskTextureScale_x", out MaskTextureScale_x);
                    mat_info.TryGetValue("MaskTextureScale_y", out MaskTextureScale_y);

                    MaskTextureOffset_x = MaskTextureOffset_x == null ? "0" : MaskTextureOffset_x;
                    MaskTextureOffset_y = MaskTextureOffset_y == null ? "0" : MaskTextureOffset_y;
                    MaskTextureScale_x = MaskTextureScale_x == null ? "1" : MaskTextureScale_x;
                    MaskTextureScale_y = MaskTextureScale_y == null ? "1" : MaskTextureScale_y;

                    maskTextureOffset.Set(float.Parse(MaskTextureOffset_x, CultureInfo.InvariantCulture), float.Parse(MaskTextureOffset_y, CultureInfo.InvariantCulture));
                    maskTextureScale.Set(float.Parse(MaskTextureScale_x, CultureInfo.InvariantCulture), float.Parse(MaskTextureScale_y, CultureInfo.InvariantCulture));

                    defaultMat.SetTextureOffset("_MaskTex", maskTextureOffset);
                    defaultMat.SetTextureScale("_MaskTex", maskTextureScale);
                }
            }

            // MultiDecodeTexts must hold both the texture key and its "_a" key, since the indexer
            // throws for a texture whose bundle was not in the batch. When alpha data exists, both
            // byte arrays go to RGBConvert under the effect name for a later combined decode.
            // Otherwise the colour bytes are decoded right away, and Apply(false, true) uploads
            // them without mipmaps and frees the readable copy.
            if (string.IsNullOrEmpty(MainText) == false)
            {
                TextAsset mainTexRGBText = MultiDecodeTexts[MainText];
                TextAsset mainTexAlphaText = MultiDecodeTexts[MainText + "_a"];
                if (mainTexAlphaText != null)
                {
                    RGBConvert.AddMultiDecodeInfo(keyname, MainText, defaultMat, mainTexRGBText.bytes, mainTexAlphaText.bytes, false, isShareTex);
                }
                else
                {
                    Texture2D texture = new Texture2D(1, 1);
                    texture.LoadImage(mainTexRGBText.bytes);
                    texture.Apply(false,true);
                    texture.name = MainText;
                    defaultMat.mainTexture = texture;
                }
            }


            // Same path as the main texture, but the last flag marks it as the mask and the direct
            // fallback sets _MaskTex.
            if (string.IsNullOrEmpty(MaskText) == false)
            {
                TextAsset maskTexRGBText = MultiDecodeTexts[MaskText];
                TextAsset maskTexAlphaText = MultiDecodeTexts[MaskText + "_a"];
                if (maskTexAlphaText != null)
                {
                    RGBConvert.AddMultiDecodeInfo(keyname, MaskText, defaultMat, maskTexRGBText.bytes, maskTexAlphaText.bytes, true, isShareTex);
                }
                else
                {
                    Texture2D texture = new Texture2D(1, 1);
                    texture.LoadImage(maskTexRGBText.bytes);
                    texture.Apply(false, true);
                    texture.name = MaskText;
                    defaultMat.SetTexture("_MaskTex", texture);
                }
            }

        }

        // Decoding is started under the effect name; DecodeCallBack matches result.KeyName against
        // the template map and the waiting list, so that key must be this same name.
        if (!loadPrefabDirectly)
        {
            RGBConvert.StartMultiDecode(keyname, TexDecodeType.JPG2PNG, TexDecodePriority.PARTICLE);
        }

        // Instantiate gives a live copy of the prefab, and that copy becomes the template.
        GameObject MultiDecodeGo = LoaderBatch.dependentLoaderQueue[0].MainLoader.Instantiate() as GameObject;
        if (MultiDecodeGo == null)
        {
            QLog.LogWarning("Error: Effect Prefab Gameobject is null!!: {0}",keyname);
            LoaderBatch.BatchRefCount--;
            LoadSuccessDic.Remove(keyname);
            return;
        }
        // Renamed from Unity's "(Clone)" suffix to the bare effect name, so the template key,
        // cache key and active counts all use the same string.
        MultiDecodeGo.name = keyname;
        MultiDecodeGo.layer = CommonConst.EffectLayer;
        ObjectCommon.SetObjectAndChildrenLayer(MultiDecodeGo, CommonConst.EffectLayer);
        //直接加载不需解码时设为解码结束，否则等待解码完成
        EffectDecodeLevel IsDecoded = EffectDecodeLevel.begin;
        if (loadPrefabDirectly)
        {
            IsDecoded = EffectDecodeLevel.end;
        }
        // If a template with this name already exists, it is kept and this fresh copy goes into
        // the instance cache as a ready instance.
        if (AddTemplate(MultiDecodeGo, IsDecoded) == false)
        {
            AddGameObjectToPool(MultiDecodeGo.name, MultiDecodeGo);
        }

        // A reserved copy is made only if the template can be cloned now; while decoding is at
        // begin, CloneFromTemplate returns null and nothing is reserved.
        if (isMainRoleNeedInstance)
        {
            bool gTempLoading;
            GameObject go_temp = CloneFromTemplate(MultiDecodeGo.name, out gTempLoading);
            if (go_temp != null)
            {
                if (!AddMainRoleGameObjectToPool(go_temp.name, go_temp))
                {
                    // The reserve slot holds a different live object, so this clone is queued for
                    // destruction.
                    PushGameObjectToDestroy(go_temp);
                }
            } 
        }

        // The success path also releases the batch reference.
        LoaderBatch.BatchRefCount--;
    }
    [DoNotToLua]
    public void DecodeCallBack(TexDecoderResult result)
    {
        string keyname = result.KeyName;
        if (string.IsNullOrEmpty(keyname)) return;

        TemplateEffectInfo info;
        if (mFxTemplateMap.TryGetValue(keyname, out info))
        {
            if (info.go != null && info.decodedLevel == EffectDecodeLevel.begin)
            {
                info.decodedLevel = EffectDecodeLevel.end;
                // Written back because TemplateEffectInfo is a struct copy.
                mFxTemplateMap[keyname] = info;
            }
        }

        List<LoadingEffectInfo> ls;
        if(LoadSuccessDic.TryGetValue(keyname,out ls) && ls != null)
        {
            for (int i = 0; i < ls.Count; i++)
            {
                LoadingEffectInfo load_info = ls[i];
                ParticleInstance pi = mParticleInstancePool.GetObjectByKey(load_info.hashCode) as ParticleInstance;
                if (pi != null && pi.PSKey == load_info.psKey && load_info.loadCallBack != null)
                {
                    load_info.loadCallBack(pi);
                }
            }
        }

        LoadSuccessDic.Remove(keyname);
    }

    private void LoadBundleSuccess(ParticleInstance particleInstance)
    {
        particleInstance.LoadResourceComplete(particleInstance);
    }

    private bool AddTemplate(GameObject template, EffectDecodeLevel decodeLevel = EffectDecodeLevel.ignore)
    {
        if (template == null || mFxTemplateMap.ContainsKey(template.name))
            return false;

        UnityEngine.Object.DontDestroyOnLoad(template);
        AddToFxTemplateRoot(template);
        TemplateEffectInfo info = new TemplateEffectInfo(template, decodeLevel);
        mFxTemplateMap.Add(template.name, info);

        mLastUseTimeStamp[template.name] = Time.realtimeSinceStartup;
        mIsLastUseTimeCache[template.name] = true;

        return true;
    }

    [DoNotToLua]
    public GameObject CloneFromTemplate(string name, out bool effectLoadStatus)
    {
        effectLoadStatus = false;
        if (string.IsNullOrEmpty(name))
            return null;

        TemplateEffectInfo info;
        if (!mFxTemplateMap.TryGetValue(name, out info) || info.go == null)
            return null;

        if (info.decodedLevel == EffectDecodeLevel.begin)
        {
            effectLoadStatus = true;
            return null;
        }

        float Timer = Time.realtimeSinceStartup;
        GameObject go = UnityEngine.Object.Instantiate(info.go) as GameObject;
        float TimerDelta = (Time.realtimeSinceStartup - Timer) * 1000f;

        if (StatHelper.Instance().GetOpenLogEffectDebug())
        {
            QLog.LogDebug("CloneFromTemplate Instantiate: {0} > {1}", name, TimerDelta);
        }

        if (go != null)
        {
            RecoverGameObject(go, Vector3.zero);
            go.name = name;
            mLastUseTimeStamp[name] = Time.realtimeSinceStartup;
            mIsLastUseTimeCache[name] = true;
        }

        return go;
    }

    [DoNotToLua]
    public bool AddMainRoleGameObjectToPool(string key,GameObject go)
    {
        if (string.IsNullOrEmpty(key) || go==null || go.name.Contains("_temp"))
            return false;

        GameObject exist_go=null;
        if (mMainRoleEffectGameObjects.TryGetValue(key, out exist_go) && exist_go!=null && exist_go.GetHashCode() != go.GetHashCode())
        {
            return false;
        }

        go.SetActive(false);
        mMainRoleEffectGameObjects[key] = go;

        Transform tran = go.transform;
        tran.parent = mMainRoleEffecTransform;
        tran.localScale = Vector3.one;
        tran.localEulerAngles = Vector3.zero;

        UnityEngine.Object.DontDestroyOnLoad(go);
        return true;
    }

    public void ClearMainRoleGameObjectsPool()
    {
        List<string> key_list = new List<string>();
        foreach (var item in mMainRoleEffectGameObjects)
        {
            string key = item.Key;
            key_list.Add(key);    
        }

        for (int i = 0, len=key_list.Count; i < len; i++)
        {
            GameObject go = mMainRoleEffectGameObjects[key_list[i]];
            if (go != null)
            {
                GameObject.Destroy(go);
            }
        }

        mMainRoleEffectGameObjects.Clear();
    }

    [DoNotToLua]
    public void AddGameObjectToPool(string key, GameObject obj)
    {
        if (string.IsNullOrEmpty(key) || obj == null) return;

        AddToFxPoolRoot(obj);
        if (!mFxObjectPool.AddCache(key, obj))
        {
            PushGameObjectToDestroy(obj);
        }
    }

    [DoNotToLua]
    public void AddFakeGameObjectToPool(GameObject obj)
    {
        if (obj == null || !obj.name.Equals(FakeGameObjectName))
            return;

        AddToFxPoolRoot(obj);
        if (!mFxObjectPool.AddCache(FakeGameObjectName, obj))
        {
            PushGameObjectToDestroy(obj);
        }
    }

    private void RecoverGameObject(GameObject Go, Vector3 pos)
    {
        if (Go == null)
            return;

        Go.SetActive(true);
        Transform tran   = Go.transform;
        tran.parent      = mSceneFxRootTransform;
        tran.position    = pos;
    }

    [DoNotToLua]
    public GameObject GetMainRoleObjectFromPool(string name)
    {
        GameObject go;
        if (mMainRoleEffectGameObjects.TryGetValue(name, out go) && go != null)
        {
            mMainRoleEffectGameObjects[name] = null;

            return go;
        }
        return null;
    }

    [DoNotToLua]
    public GameObject GetGameObjectFromPool(string name)
    {
        GameObject cState = mFxObjectPool.TryHitCache(name);
        if (cState != null)
        {
            mLastUseTimeStamp[name] = Time.realtimeSinceStartup;
            mIsLastUseTimeCache[name] = true;
        }
        return cState;
    }

    private void AddToFxPoolRoot(GameObject Go)
    {
        if (Go == null)
            return;

        Go.SetActive(false);

        Transform tran      = Go.transform;
        tran.parent         = mFxPoolTransform;
        tran.localScale     = Vector3.one;
        tran.localEulerAngles = Vector3.zero;
    }

    private void AddToFxTemplateRoot(GameObject Go)
    {
        if (Go == null)
            return;

        Go.SetActive(false);
        Transform tran = Go.transform;
        tran.parent = mFxTemplateTransform;
    }

    // every frame update all the SceneFx
    [DoNotToLua]
    public void OnUpdate(float deltaTime)
    {
        float cur = Time.time;
        for (int i = 0; i < mSceneFxList.Count; i++)
        {
            SceneFx sceneFx = mSceneFxList[i];
            if (sceneFx != null && !sceneFx.Equals(null))
                sceneFx.Update();
        }

        // Walks backwards so RemoveAt does not skip the next entry.
        for (int i = mFx2RemoveList.Count - 1; i >= 0; i--)
        {
            Fx2Remove fx = mFx2RemoveList[i];
            // Due times and this check both use Time.time, so a slowed or paused timeScale delays
            // removals too.
            if (fx != null && fx.mRemoveTime <= cur)
            {
                mFx2RemoveList.RemoveAt(i);
                DestroyParticleInstance(fx);
            }
        }

        // Destroy to object
        GameObject go = PopGameObjectToDestroy();
        
        if (go != null)
        {
            GameObject.Destroy(go);

        }
        
        if (EffectCheckTest.mIsUpdate)
        {
            Singleton<EffectCheckTest>.GetInstance().OnUpdate();
        }
    }

    [DoNotToLua]
    public void PoolUpdate()
    {
        if (mFxObjectPool != null)
        {
            mFxObjectPool.Update();
        }

        if (!mIsOnlyChangeSceneRelease)
        {
            TryClearOutDataTemplate();
        }
    }

    [DoNotToLua]
    public void TryClearOutDataTemplate()
    {
        float curtime = Time.realtimeSinceStartup;
        float updata_frequency = HardWareQuality.GetQualityInfo().mFxUpdateFrequency;
        float live_time = HardWareQuality.GetQualityInfo().mFxTemplateLiveTime;

        if (curtime - mLastClearTime > updata_frequency)
        {
            mLastClearTime = curtime;

            List<string> IsLastUseTimeCacheList = new List<string>();
            foreach (var item in mIsLastUseTimeCache)
            {
                string item_name = item.Key;
                if (mFxObjectPool.IsContainCacheInfo(item_name) == true)
                    continue;

                if (mIsLastUseTimeCache[item_name] == true)
                {
                    mLastUseTimeStamp[item_name] = curtime;
                }

                IsLastUseTimeCacheList.Add(item_name);
            }

            // Flags are cleared after the loop because writing to a Dictionary while it is being
            // enumerated invalidates the enumerator.
            for (int i = 0; i < IsLastUseTimeCacheList.Count; i++)
            {
                mIsLastUseTimeCache[IsLastUseTimeCacheList[i]] = false;
            }

            List<string> prepare_release_fx = new List<string>();
            foreach (var item in mLastUseTimeStamp)
            {
                string item_name = item.Key;
                FxWeight outweight;
                if (!mFxWeightMap.TryGetValue(item_name, out outweight) || outweight == FxWeight.MainUI)//常驻内存
                    continue;

                if (mIsLastUseTimeCache[item_name] == true)
                    continue;

                float lastuse = item.Value;
                TemplateEffectInfo info;
                // Example with a live time of 60 s: last use at 100 and a sweep at 170 gives 70 >=
                // 60, so the template is destroyed and its stamp becomes -1, which the lastuse > 0
                // test then skips until the name is used again.
                if (lastuse > 0 && curtime - lastuse >= live_time && mFxTemplateMap.TryGetValue(item_name, out info) && info.go)
                {
                    mFxTemplateMap.Remove(item_name);

                    GameObject.Destroy(info.go);
                    CommonProxy.UnloadUnusedAssets(1);
                    prepare_release_fx.Add(item_name);

                    if (StatHelper.Instance().GetOpenLogEffectDebug())
                    {
                        QLog.LogDebug("FxManager->TryClearOutDataTemplate  fxName : {0}  curTime : {1} delete !!!", item_name, curtime);
                    }
                }
            }

            // Stamps are updated after the loop for the same enumerator reason.
            for (int i = 0; i < prepare_release_fx.Count; i++)
            {
                mLastUseTimeStamp[prepare_release_fx[i]] = -1f;
            }
        }
    }

    [DoNotToLua]
    public void AddFxToRemoveList(ParticleInstance fx, float timeOut)
    {
        if (fx == null || fx.Equals(null))
            return;

        fx.Stop();

        float rmTime = timeOut + Time.time;
        for (int i = 0; i < mFx2RemoveList.Count; i++)
        {
            if (mFx2RemoveList[i] != null && mFx2RemoveList[i].Instance == fx)
            {
                mFx2RemoveList[i].mRemoveTime = rmTime;
                return;
            }
        }

        Fx2Remove newFx = mFx2RomvePool.RentObject() as Fx2Remove;

        // If the pool gives no record, the instance stays stopped and is not scheduled.
        if (newFx == null)
            return;

        newFx.Instance= fx;
        newFx.mRemoveTime = rmTime;
        mFx2RemoveList.Add(newFx);
    }

    private void DestroyParticleInstance(Fx2Remove tmpFx)
    {
        // Step 01 : reset the particleInstance
        ParticleInstance fx = tmpFx.Instance;
        if (fx != null)
        {
            string fxName = fx.PSName;
            GameObject Go = fx.UnCast();
            if (Go != null)
            {
                bool isInMainRoleList = false;
                // Only names that once had a reserved slot go back to the reserve. If the slot is
                // taken by another object, this one is cached or destroyed below like any other.
                if (mMainRoleEffectGameObjects.ContainsKey(fxName))
                {
                    isInMainRoleList = AddMainRoleGameObjectToPool(fxName, Go);
                }
                if (!isInMainRoleList)
                {
                    // NeedDestroy is true for placeholders; they are cached under the placeholder
                    // name and never counted.
                    bool NeedDestroy = Go.name.Equals(FakeGameObjectName);
                    if (fx.ObjectCanBeCache() == true)
                    {
                        AddToFxPoolRoot(Go);
                        if (NeedDestroy)
                        {
                            if (!mFxObjectPool.AddCache(FakeGameObjectName, Go))
                            {
                                PushGameObjectToDestroy(Go);
                            }
                        }
                        else
                        {
                            // Caching counts as a use, so a template whose instances sit in the
                            // pool is protected from the sweep.
                            mIsLastUseTimeCache[fxName] = true;
                            if (!mFxObjectPool.AddCache(fxName, Go))
                            {
                                PushGameObjectToDestroy(Go);
                            }
                        }
                    }
                    else
                    {
                        PushGameObjectToDestroy(Go);
                    }

                    if (!NeedDestroy)
                    {
                        SubActiveParticleCount(fxName,fx.PSKey);
                    }
                }
            }

            mParticleInstancePool.GiveBackObject(fx.GetHashCode());
        }

        mFx2RomvePool.GiveBackObject(tmpFx.GetHashCode());
    }

    private void ReleaseFxGameObject(GameObject go)
    {
        if (go != null)
        {
            PushGameObjectToDestroy(go);
        }
    }

    private void PushGameObjectToDestroy(GameObject go)
    {
        if (go != null)
        {
            int hashcode = go.GetHashCode();
            GameObject needclear = null;
            if (mObjectToDestroy.TryGetValue(hashcode, out needclear) && needclear != null)
            {
                GameObject.Destroy(mObjectToDestroy[hashcode]);
                mObjectToDestroy[hashcode] = null;
                needclear = null;
            }
            mObjectToDestroy[hashcode] = go;
        }
    }

    private GameObject PopGameObjectToDestroy()
    {
        int key = -1;
        GameObject go = null;
        var enumerator = mObjectToDestroy.GetEnumerator();
        if (enumerator.MoveNext())
        {
            key = enumerator.Current.Key;
            go = enumerator.Current.Value;            
        }
        enumerator.Dispose();

        if(mObjectToDestroy.Count != 0)
            mObjectToDestroy.Remove(key);

        return go;
    }

    [DoNotToLua]
    public void ClearAllCache(bool clearHighWeightResource = false)
    {
        if (clearHighWeightResource)
        {
            ClearMainRoleGameObjectsPool();
        }

        for (int i = mFx2RemoveList.Count - 1; i >= 0; i--)
        {
            Fx2Remove fx = mFx2RemoveList[i];
            if (fx != null)
            {
                mFx2RemoveList.RemoveAt(i);
                DestroyParticleInstance(fx);
            }
        }
        mFxObjectPool.ClearAllCache();
        mActiveParticleTotolCount = 0;
        mActiveParticleCount.Clear();
        mCreateParticleCount.Clear();

        // Names are collected first and removed afterwards, so the weight map is not changed while
        // it is enumerated.
        var mKeyNames = mFxWeightMap.GetEnumerator();
        List<string> needDelete = new List<string>(mFxWeightMap.Count);
        
        while (mKeyNames.MoveNext())
        {
            string kName = mKeyNames.Current.Key;
            if (mFxTemplateMap.ContainsKey(kName))
            {
                if (clearHighWeightResource)
                {
                    needDelete.Add(kName);
                }
                else
                {
                    if (mKeyNames.Current.Value != FxWeight.MainUI)//常驻内存
                    {
                        needDelete.Add(kName);
                    }
                }
            }
        } 
        mKeyNames.Dispose();
        
        for (int i = 0; i < needDelete.Count; i++)
        {
            // Templates are queued and then destroyed in the loop below within the same call.
            PushGameObjectToDestroy(mFxTemplateMap[needDelete[i]].go);
            mFxWeightMap.Remove(needDelete[i]);
            mFxTemplateMap.Remove(needDelete[i]);
            mLastUseTimeStamp.Remove(needDelete[i]);
            mIsLastUseTimeCache.Remove(needDelete[i]);
        }

        var obj_enumator = mObjectToDestroy.GetEnumerator();
        while (obj_enumator.MoveNext())
        {
            KeyValuePair<int, GameObject> item = obj_enumator.Current;
            if (item.Value != null)
            {
                GameObject.Destroy(item.Value);
            }
        }
        obj_enumator.Dispose();
        mObjectToDestroy.Clear();
    }

    // Return SceneFx List Reference
    [DoNotToLua]
    public List<SceneFx> GetSceneFxList()
    {
        return mSceneFxList;
    }
    [DoNotToLua]
    public void AddSceneFx(SceneFx sfx)
    {
        mSceneFxList.Add(sfx);
    }

    [DoNotToLua]
    public void RemoveSceneFx(SceneFx sfx)
    {
        if (mSceneFxList.Contains(sfx))
        {
            mSceneFxList.Remove(sfx);
        }
    }

    [DoNotToLua]
    public void AddToIgnoreCountList(bool ignoreCount,int psKey)
    {
        if (ignoreCount == true)
        {
            mIgnoreCountList[psKey] = string.Empty;
        }
    }
    [DoNotToLua]
    public void AddActiveParticleCount(string ps_name, int ps_key)
    {
        if (string.IsNullOrEmpty(ps_name))
            return;

        if (ps_name.Equals(FakeGameObjectName))
            return;

       if (!mMainRoleEffectList.ContainsKey(ps_name) && !mIgnoreCountList.ContainsKey(ps_key))
        {
            mActiveParticleTotolCount++;
            if (StatHelper.Instance().GetOpenLogEffectDebug())
            {
                QLog.LogDebug("FxManager->AddActiveParticleCount ++++++ \n   ps_name : {0}, ps_key : {1}, mActiveParticleTotolCount : {2} ", ps_name, ps_key, mActiveParticleTotolCount);
            }
        }

        if (!mActiveParticleCount.ContainsKey(ps_name))
        {
            mActiveParticleCount[ps_name] = 1;
        }
        else
        {
            mActiveParticleCount[ps_name]++;
        }

        mFxObjectPool.CalShrinkSpeed(ps_name, mActiveParticleCount[ps_name]);
    }

    private void SubActiveParticleCount(string ps_name, int ps_key)
    {
        if (string.IsNullOrEmpty(ps_name))
            return;

        if (ps_name.Equals(FakeGameObjectName))
            return;

        if (!mMainRoleEffectList.ContainsKey(ps_name) && !mIgnoreCountList.ContainsKey(ps_key))
        {
            mActiveParticleTotolCount--;
            if (StatHelper.Instance().GetOpenLogEffectDebug())
            {
                QLog.LogDebug("FxManager->SubActiveParticleCount ------ \n   ps_name : {0}, ps_key : {1}, mActiveParticleTotolCount : {2} ", ps_name, ps_key, mActiveParticleTotolCount);
            }
        }

        if (mActiveParticleTotolCount < 0)
        {
            QLog.LogWarning("Warning: Active particleCount small than zero, something wrong!!!!");
            mActiveParticleTotolCount = 0;
        }

        if (mActiveParticleCount.ContainsKey(ps_name))
        {
            int count = --mActiveParticleCount[ps_name];
            if (count < 0) count = 0;
            mFxObjectPool.CalShrinkSpeed(ps_name, count);
        }
    }

    private bool IsSystemLeisure()
    {
        if (StatHelper.Instance().GetOpenLogEffectDebug())
            QLog.LogDebug("mActiveParticleTotolCount: {0} Max:{1}", mActiveParticleTotolCount, HardWareQuality.GetParticleBalanceCount());
        
        return mActiveParticleTotolCount < HardWareQuality.GetParticleBalanceCount();
    }

    [DoNotToLua]
    public void PrintCreateParticleCount()
    {
        QLog.LogDebug("------------------------------------------------------");
        QLog.LogDebug("--------------CreateParticleCount Info ---------------");
        QLog.LogDebug("------------------------------------------------------");
        QLog.LogDebug("Count  :  name                                        ");
        foreach (KeyValuePair<string, int> pair in mCreateParticleCount)
        {
            QLog.LogDebug("{0} : {1}", pair.Value, pair.Key);
        }
    }

}

/*
 * Loads one resource through a Unity WWW request and exposes the result as bytes, text, texture,
 * audio or a cached asset bundle. LoadResThroughWWW is the entry point. When resource downloading
 * is on and ResService reports the path needs an update, it queues a download whose success
 * callback starts the loading coroutine; otherwise it starts that coroutine directly. The
 * coroutine picks a local or remote path, waits for the request, saves remote bytes, marks the
 * loader done and fires the queue, up-layer and batch callbacks in that order. UnLoad releases the
 * bundle and disposes the request, and Reset returns every field to its default so the component
 * can be reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WWWLoader : MonoBehaviour
{
    public enum AssetType
    {
		AssetType_AssetBundle,
		AssetType_Text,
		AssetType_Texture,
		AssetType_StreamAudio,
		AssetType_Movie,
    }

    protected AssetPRI mPRIType = AssetPRI.DownloadPRI_Common;
    protected WWW mCurWWW = null;
    protected AssetBundle mAssetBundle = null;
    protected AssetResult mLoadResult = AssetResult.Result_Succeed;
    protected AssetType mAssetType = AssetType.AssetType_AssetBundle;
    protected UnityEngine.Object[] mLoadObjects = null;
    protected List<object> mParams = new List<object>();
    protected string mAssetUrl = null;
    /// <summary>
    /// Public and settable through WWWLoaderRefCount; nothing here changes it except Reset, which
    /// sets it to 0.
    /// </summary>
    public int mRefCount = 0;
    /// <summary>
    /// Set by LoadAll once it has filled mLoadObjects, and cleared by UnLoad, so LoadAll returns
    /// the cached array only while the bundle is still loaded.
    /// </summary>
    protected bool mLoaded = false;
    protected bool mIsDone = false;
    /// <summary>
    /// Makes UnLoad run once; LoadAll and Reset clear it again.
    /// </summary>
    protected bool mUnLoaded = false;
    /// <summary>
    /// When true, the coroutine calls LoadAll after the request finishes and before any callback
    /// fires, so listeners find the objects already loaded.
    /// </summary>
    protected bool mLoadAllAfterSelfComplete = false;

    public static bool debugLoading = false;

    public delegate void LoadCompleteCallBack_QueueLayer(string path, WWWLoader asset);
    public delegate void LoadCompleteCallBack_BatchLayer();
    public LoadCompleteCallBack_UpLayer mLoadCompleteCallBack_UpLayer = null;

    public event LoadCompleteCallBack_QueueLayer mCurrLoadCompleteCallBack_QueueLayer = null;
    public event LoadCompleteCallBack_BatchLayer mCurrLoadComplete_InvokeBatchCB = null;
    public ResourceNotFoundCallBack_UpLayer mResourceNotFoundCallBack = null;
    public delegate void ResourceDownloadCallback(DownResInfo down_res);

    public delegate void LoadCompleteCallBack_UpLayer(DependentWWWAssetLoader thisLoader);
    public delegate void ResourceNotFoundCallBack_UpLayer(string url);
    public List<object> assetParams
    {
        get
        {
            return mParams;
        }
        set
        {
            if(!ReferenceEquals(mParams, value))
            {
                mParams = value;
            }
        }
    }

    public string url
    {
        get
        {
            return mAssetUrl;
        }
        set
        {
            if(mAssetUrl != value)
            {
                mAssetUrl = value;
            }
        }
    }

    public AssetPRI assetPRIType
    {
        get
        {
            return mPRIType;
        }
        set
        {
            if(mPRIType != value)
            {
                mPRIType = value;
            }
        }
    }

    public AssetType assetType
    {
        get
        {
            return mAssetType;
        }
        set
        {
            if(mAssetType != value)
            {
                mAssetType = value;
            }
        }
    }

    public bool loadAllAfterSelfComplete
    {
        get { return mLoadAllAfterSelfComplete; }
        set { mLoadAllAfterSelfComplete = value; }
    }

    /// <summary>
    /// Empty until a request exists, because error returns a non-null message while mCurWWW is
    /// null.
    /// </summary>
    public string _name
    {
        get
        {
            if(error == null
 && assetBundle != null && assetBundle.mainAsset != null)
            {
                return assetBundle.mainAsset.name;
            }

            return string.Empty;
        }
    }

    public int WWWLoaderRefCount
    {
        get
        {
            return mRefCount;
        }

        set
        {
            if(mRefCount != value)
            {
                mRefCount = value;
            }
        }
    }
    /// <summary>
    /// Returns -1 rather than 0 before a request is created, so callers can tell "not started" from
    /// "started, nothing received".
    /// </summary>
    public float progress
    {
        get
        {
            if(null == mCurWWW)
            {
                return -1.0f;
            }

            return mCurWWW.progress;
        }
    }

    public float uploadProgress
    {
        get
        {
            if(null == mCurWWW)
            {
                return 0.0f;
            }

            return mCurWWW.uploadProgress;
        }
    }

    /// <summary>
    /// mIsDone is set only after the coroutine's wait, so this stays false while the request is
    /// still running. It becomes true on failure too; check error for the outcome.
    /// </summary>
    public bool isDone
    {
        get
        {
            return null != mCurWWW && mIsDone == true;
        }
    }

    public byte[] bytes
    {
        get
        {
            if( null == mCurWWW)
            {
                return null;
            }

            return mCurWWW.bytes;
        }
    }

    public string text
    {
        get
        {
            if(null == mCurWWW)
            {
                return null;
            }

            return mCurWWW.text;
        }
    }

    public Texture2D texture
    {
        get
        {
            if(null == mCurWWW)
            {
                return null;
            }

            return mCurWWW.texture;
        }
    }

    /// <summary>
    /// Returns a non-null message while no request exists, so every string.IsNullOrEmpty(error)
    /// check treats a loader that has not started as failed.
    /// </summary>
    public string error
    {
        get
        {
            if(null == mCurWWW)
            {
                return "Need Create WWW !!!";
            }

            return mCurWWW.error;
        }
    }

    /// <summary>
    /// Creates the bundle lazily from the request on first access and caches it in mAssetBundle. It
    /// returns null for non-bundle asset types and for failed requests. An exception during
    /// creation is logged and also yields null, so a later access retries.
    /// </summary>
    public AssetBundle assetBundle
    {
        get
        {
            if(null != mAssetBundle)
            {
                return mAssetBundle;
            }
            
            if(null == mCurWWW)
            {
                return null;
            }
            if(AssetType.AssetType_AssetBundle != mAssetType ||
               !string.IsNullOrEmpty(mCurWWW.error))
            {
                return null;
            }

            try
            {
                mAssetBundle = mCurWWW.assetBundle;
            }
            catch(Exception e)
            {
                QLog.Log(e.ToString());
                mAssetBundle = null;
            }

            return mAssetBundle;
        }

        set
        {
            mAssetBundle = value;
        }
    }

    public AudioClip audioClip
    {
        get
        {
            if(null == mCurWWW)
            {
                return null;
            }

            return mCurWWW.audioClip;
        }
    }

    /// <summary>
    /// True only when all three completion callbacks are cleared, as after Reset.
    /// </summary>
    public bool debugJudgeCBRight()
    {
        return mCurrLoadComplete_InvokeBatchCB == null 
        && mCurrLoadCompleteCallBack_QueueLayer == null 
        && mLoadCompleteCallBack_UpLayer == null;
    }

    /// <summary>
    /// Clears mParams in place, so a list handed in through assetParams is emptied too. It neither
    /// unloads the bundle nor disposes the request; it only drops the references.
    /// </summary>
    public void Reset()
    {
        mCurWWW = null;
        mAssetBundle = null;
        mAssetUrl = null;
        mRefCount = 0;
        mLoaded = false;
        mUnLoaded = false;
        mIsDone = false;
        mLoadAllAfterSelfComplete = false;
        mLoadObjects = null;
        mLoadResult = AssetResult.Result_Succeed;
        mPRIType = AssetPRI.DownloadPRI_Common;
        mAssetType = AssetType.AssetType_AssetBundle;
        mParams.Clear();
        mCurrLoadCompleteCallBack_QueueLayer = null;
        mResourceNotFoundCallBack = null;
        mLoadCompleteCallBack_UpLayer = null;
        mCurrLoadComplete_InvokeBatchCB = null;
    }

    /// <summary>
    /// Keeps the GameObject across scene loads, so coroutines started on this component and pending
    /// callbacks survive a scene change.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Success starts the coroutine on this component. Failure is only logged, and none of the
    /// completion callbacks fire.
    /// </summary>
    void downloadDelegate(DownResInfo info)
    {
        if (info.Result == DownloadResult.SUCCESS)
        {
            StartCoroutine(CoroutineLoadResThroughWWW());
        }
        else
        {
            QLog.Log("Download Resource Failed: {0}", url);
        }
    }

    public void LoadResThroughWWW()
    {
        if (CommonProxy.bPlayResDownload)
        {
            if (Singleton<ResService>.Instance.CheckIsNeedUpdate(url))
            {
                if (null != mResourceNotFoundCallBack)
                {
                    // Receives the url as it was set, before the coroutine adds a leading slash.
                    mResourceNotFoundCallBack(url);
                }
                Singleton<ResService>.Instance.CreateNewLoadQuest(url, this.assetPRIType, downloadDelegate);

            }


            else
                CommonProxy.StartCoroutineFunc(CoroutineLoadResThroughWWW());

        }
        else
            CommonProxy.StartCoroutineFunc(CoroutineLoadResThroughWWW());
    }
    public IEnumerator CoroutineLoadResThroughWWW()
    {
        // Reloading the same loader first unloads the previous bundle with false, so objects
        // already loaded from it stay alive.
        if(null != mCurWWW)
        {
            UnLoad(false);
            mCurWWW = null;
            mAssetBundle = null;
        }
        mIsDone = false;
        string path = string.Empty;
        bool NeedSave = false;
        // Writes back through the url property, so later reads, callbacks and saved paths see the
        // slash form; for example "ui/a.ab" becomes "/ui/a.ab".
        if (!url.StartsWith("/"))
        {
            url = "/" + url;
        }
        if (CommonProxy.BResReadOutSide)
        {
            path = CommonProxy.GetDownStreamPath(url);
        }
        else
        {
            LocalResourceStatus status = Singleton<ResService>.Instance.GetLocalResourceStatus(url);
            if (status == LocalResourceStatus.READ_PERSISTENTDATA)
            {
                path = CommonProxy.GetDownWritablePath(url);
            }
            else if (status == LocalResourceStatus.READ_READONLY)
            {
                path = CommonProxy.GetDownReadOnlyPath(url);
            }
            else
            {
                if (url.StartsWith("/"))
                {
                    // Collapses doubled slashes in the url only. For example, "/ui//a.ab" becomes
                    // ConfigUrl3 + "/ui/a.ab".
                    path = ClientInfo.ConfigUrl3 + url.Replace(@"//", "/");
                }
                else
                {
                    path = ClientInfo.ConfigUrl3 + "/" + url.Replace(@"//", "/");
                }

                // Only the remote branch saves, so a freshly fetched file is copied into the
                // writable path after a successful load.
                NeedSave = true;
            }
        }

        mCurWWW = new WWW(path);
        if (debugLoading)
        {
            QLog.Log("======> Loading Res: {0}   {1}", url, path);
        }

        // Suspends until the WWW request finishes, whether it succeeds or fails.
        yield return mCurWWW;
        if (mCurWWW.isDone)
        {
            if (string.IsNullOrEmpty(error))
            {
                mLoadResult = AssetResult.Result_Succeed;
                // Version and md5 are recorded only when the write returns true. If the write
                // fails, ResService keeps its old record for this url.
                if (NeedSave && FileHelperEx.WriteFile(mCurWWW.bytes, CommonProxy.GetWritablePath(url)))
                {
                    Singleton<ResService>.GetInstance().UpdateRes(url, Singleton<ResService>.Instance.GetRemoteResVersion(url), Singleton<ResService>.Instance.GetRemoteResMd5(url));
                }
            }
            else
            {
                // The shared StringBuilder is truncated before reuse so text from earlier messages
                // does not leak into this one.
                CommonConst.StringBuffer.Length = 0;
                CommonConst.StringBuffer.AppendFormat("Load resource {0} path: {1} failed: {2}", url, path, error);
                QLog.LuaLog(1, CommonConst.StringBuffer.ToString());
                mLoadResult = AssetResult.Result_Error;
            }

            // Set before LoadAll and the callbacks, so isDone reads true inside them even when
            // mLoadResult is Result_Error.
            mIsDone = true;

            if (loadAllAfterSelfComplete)
            {
                LoadAll();
            }

            WWWLoaderCallbacks();
        }
        else
        {
            QLog.LogError("In fun CoroutineLoadResThroughWWW-- isDone value is false");
        }
    }

    /// <summary>
    /// Each callback runs in its own try block, so an exception in one is logged and the later ones
    /// still run.
    /// </summary>
    private void WWWLoaderCallbacks()
    {
        if (null != mCurrLoadCompleteCallBack_QueueLayer)
        {
            try
            {
                mCurrLoadCompleteCallBack_QueueLayer(url, this);
            }
            catch (Exception e)
            {
                QLog.LogError(e.ToString());
            }
        }

        if (null != mLoadCompleteCallBack_UpLayer)
        {
            try
            {
                WWWLoaderUpLayerCB();
            }
            catch (Exception e)
            {
                QLog.LogError(e.ToString());
            }
        }

        if (null != mCurrLoadComplete_InvokeBatchCB)
        {
            try
            {
                mCurrLoadComplete_InvokeBatchCB();
            }
            catch (Exception e)
            {
                QLog.LogError(e.ToString());
            }
        }
    }

    /// <summary>
    /// Builds a new DependentWWWAssetLoader that wraps this loader on every call; the up-layer
    /// callback receives that wrapper, not this object.
    /// </summary>
    private void WWWLoaderUpLayerCB()
    {
        if (null != mLoadCompleteCallBack_UpLayer)
        {
            DependentWWWAssetLoader thisWWWLoader = new DependentWWWAssetLoader();
            thisWWWLoader.MainLoader = this;
            mLoadCompleteCallBack_UpLayer(thisWWWLoader);
        }
    }

    /// <summary>
    /// Returns null when there is no bundle, including for non-bundle asset types. On
    /// OutOfMemoryException it asks CommonProxy to unload unused assets and returns null without
    /// retrying.
    /// </summary>
    public UnityEngine.Object Load(string name)
    {
        try
        {
            if (null == assetBundle)
            {
                return null;
            }

            return assetBundle.Load(name);

        }
        catch (System.OutOfMemoryException e)
        {
            QLog.LogError(e.ToString());
            CommonProxy.DoUnloadUnusedAssets();
            return null;
        }
        catch (Exception e)
        {
            QLog.LogError("WWWLoader Load Exception: {0}", e.ToString());
            return null;
        }
    }

    /// <summary>
    /// Same as Load(name), but passes the requested type through to the bundle lookup.
    /// </summary>
    public UnityEngine.Object Load(string name, Type type)
    {
        try
        {
            if (null == assetBundle)
            {
                return null;
            }

            return assetBundle.Load(name, type);

        }
        catch (System.OutOfMemoryException e)
        {
            QLog.LogError(e.ToString());
            CommonProxy.DoUnloadUnusedAssets();
            return null;
        }
        catch (Exception e)
        {
            QLog.LogError("WWWLoader Load Exception: {0}", e.ToString());
            return null;
        }
    }

    /// <summary>
    /// The first successful call loads every object and caches the array; later calls return that
    /// same array until UnLoad clears mLoaded. If the bundle is null or an exception is thrown,
    /// mLoaded stays false, so the next call tries again.
    /// </summary>
    public UnityEngine.Object[] LoadAll()
    {
        try
        {
            if (mLoaded)
            {
                if (null == mLoadObjects)
                {
                    return null;
                }
                else
                {
                    return mLoadObjects;
                }

            }
            else
            {
                if (null == assetBundle)
                {
                    return null;
                }
                mLoadObjects = assetBundle.LoadAll();

                mLoaded = true;
                mUnLoaded = false;

                return mLoadObjects;
            }
        }
        catch (System.OutOfMemoryException e)
        {
            QLog.LogError(e.ToString());
            CommonProxy.DoUnloadUnusedAssets();
            return null;
        }
        catch (Exception e)
        {
            QLog.LogError("WWWLoader LoadAll Exception: {0}", e.ToString());
            return null;
        }
    }

    /// <summary>
    /// Clones the bundle's main asset and copies its name onto the clone, which drops the "(Clone)"
    /// suffix Unity adds. It returns null when there is no bundle or main asset, or when an
    /// exception is thrown.
    /// </summary>
    public UnityEngine.Object Instantiate()
    {
        try
        {
            if (null == assetBundle)
            {
                return null;
            }

            UnityEngine.Object Obj = assetBundle.mainAsset;
            if (null == Obj)
            {
                return null;
            }

            var back_obj = UnityEngine.Object.Instantiate(Obj) as UnityEngine.Object;
            back_obj.name = Obj.name;
            return back_obj;
        }
        catch (Exception e)
        {
            QLog.LogError("WWWLoader Instantiate Exception: {0}", e.ToString());
            return null;
        }
    }

    /// <summary>
    /// Same as Instantiate(), but places the clone at the given position and rotation.
    /// </summary>
    public UnityEngine.Object Instantiate(Vector3 pos, Quaternion q)
    {
        try
        {
            if (null == assetBundle)
            {
                return null;
            }

            UnityEngine.Object Obj = assetBundle.mainAsset;
            if (null == Obj)
            {
                return null;
            }

            var back_obj = UnityEngine.Object.Instantiate(Obj, pos, q) as UnityEngine.Object;
            back_obj.name = Obj.name;
            return back_obj;
        }
        catch (Exception e)
        {
            QLog.LogError("WWWLoader Instantiate Exception: {0}", e.ToString());
            return null;
        }
    }

    /// <summary>
    /// Reading assetBundle here can create the bundle from the request just so it can be unloaded.
    /// When no bundle exists, as for text, texture or audio loads, the method returns before
    /// disposing the request. After a full unload, both mAssetBundle and mCurWWW are null, so
    /// assetBundle returns null until the next load.
    /// </summary>
    public void UnLoad(bool unloadAllLoadedObjects)
    {
        if (mUnLoaded)
        {
            return;
        }

        if (null == assetBundle)
        {
            return;
        }

        assetBundle.Unload(unloadAllLoadedObjects);
        mUnLoaded = true;
        mLoaded = false;
        mAssetBundle = null;
        if (null != mCurWWW)
        {
            mCurWWW.Dispose();
            mCurWWW = null;
        }
    }

    /// <summary>
    /// Does nothing before a request exists or after UnLoad has disposed it.
    /// </summary>
    public void LoadImagetoTexture(Texture2D tex)
    {
        if(null == mCurWWW)
        {
            return ;
        }

        mCurWWW.LoadImageIntoTexture(tex);
    }

    /// <summary>
    /// These overloads forward to the request and return null when there is no request.
    /// </summary>
    public AudioClip GetAudioClip(bool threeD)
    {
        if(null == mCurWWW)
        {
            return null;
        }

        return mCurWWW.GetAudioClip(threeD);
    }

    public AudioClip GetAudioClip(bool threeD, bool stream)
    {
        if(null == mCurWWW)
        {
            return null;
        }

        return mCurWWW.GetAudioClip(threeD, stream);
    }

    public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
    {
        if(null == mCurWWW)
        {
            return null;
        }

        return mCurWWW.GetAudioClip(threeD, stream, audioType);
    }
}

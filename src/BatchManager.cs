/*
 * Queues asset bundle downloads through pooled WWWLoader components, grouped into WWWLoaderBatch
 * objects. A caller creates a batch, then adds asset URLs to it; each URL gets one shared loader
 * kept in the total list, and later requests for the same URL attach to that loader instead of
 * starting another download. At most mMaxParaLoadCount loaders download at once; the rest wait,
 * and each finished download promotes the waiting loader with the lowest priority value. Update
 * later returns released batches to their pool, drops loader reference counts, and unloads loaders
 * nobody references.
 */
using UnityEngine;
using System.Collections.Generic;

public class BatchManager : MonoBehaviour 
{
	private static BatchManager _Instance = null;
	/// <summary>
	/// Created on first access only: a GameObject that survives scene loads carries the component,
	/// and both pools are initialized before the instance is returned.
	/// </summary>
	public static BatchManager instance
	{
		get
		{
			if(_Instance == null)
			{
				GameObject go = new GameObject("BatchManager");
				GameObject.DontDestroyOnLoad(go);
				_Instance = go.AddComponent(typeof(BatchManager)) as BatchManager;
				_Instance.mWWWLoaderPool.Initialize(typeof(WWWLoader), 20,40, go,"Asset");
				_Instance.mWWWLoaderBatchPool.Initialize(typeof(WWWLoaderBatch),null, 5, 10);
			}
			return _Instance;
		}
	}

	/// <summary>
	/// Disposes the loader pool and empties the two batch lists; the loader lists and the batch
	/// pool are left as they are.
	/// </summary>
	public void Destroy()
	{
		mWWWLoaderPool.Dispose();
		mWWWLoaderPool = null;
		mBatchLoaderQueue.Clear();
		mDownloadedBatchs.Clear();
	}

	/// <summary>
	/// Incremented for every batch; RemoveToDownloadedBatchList matches batches by this id rather
	/// than by reference.
	/// </summary>
	private int mBatchTotalId = 0;
	private  List<WWWLoaderBatch> mBatchLoaderQueue = new List<WWWLoaderBatch>();	 
    private  List<WWWLoaderBatch> mDownloadedBatchs = new List<WWWLoaderBatch>();	// 已下载的batch队列

	/// <summary>
	/// Every loader started through AddDependentLoaderToBatch, whether waiting, loading or done;
	/// used to find an existing loader by URL and to unload loaders whose reference count reaches
	/// zero.
	/// </summary>
	private  List<WWWLoader> mWWWAssetLoaderQueue_TotalList	= new List<WWWLoader>();

	//下载等待队列
	private  List<WWWLoader>	mWWWAssetLoaderQueue_WaitList = new List<WWWLoader>();
	//下载中队列
	private  List<WWWLoader> mWWWAssetLoaderQueue_LoadingList = new List<WWWLoader>();
	//最大并行下载量
	private  int mMaxParaLoadCount = 3;

	private MonoBehaviourPool mWWWLoaderPool = new MonoBehaviourPool();
	private ObjectPool	mWWWLoaderBatchPool = new ObjectPool();

	/// <summary>
	/// Non-positive counts are ignored. Lowering the limit does not stop loads already running; it
	/// only applies when a loader is admitted.
	/// </summary>
	public void SetMaxParaCount(int count)
	{
		if (count <= 0)
		{
			return;
		}

		mMaxParaLoadCount = count;
        QLog.Log("BatchManager SetMaxParaCount count = {0}", count);
	}

	public void Update()
	{
		if( mDownloadedBatchs.Count > 0 )
        {
			for(int i = 0; i < mDownloadedBatchs.Count; i++)
            {
				WWWLoaderBatch currBatch = mDownloadedBatchs[i];
                // A batch whose reference count has dropped to zero releases one reference on the
                // main loader of each of its dependent loaders, then goes back to the pool.
                if (currBatch.BatchRefCount <= 0)
                {
                    // 主Loader的Batch已被释放
                    for (int j = currBatch.dependentLoaderQueue.Count - 1; j >= 0; j--)
                    {
                        var dependentLoader = currBatch.dependentLoaderQueue[j];
                        var mainLoader = dependentLoader.MainLoader;
                        mainLoader.WWWLoaderRefCount--;
                    }

                    DestroyLoaderBatch(currBatch);
                    mDownloadedBatchs.RemoveAt(i);

					// Only one batch is handled per frame; the break also stops the loop from
					// going on over indexes that RemoveAt has shifted.
					break;
                }
			}
		}

		// 释放没有任何引用的资源
        bool needUnload = false;
		if (mWWWAssetLoaderQueue_TotalList.Count > 0)
		{
			// Normally at most four loaders are unloaded per frame; while a scene is loading the
			// limit becomes the list size, so all unreferenced loaders go at once.
			int batch_count = 4;
			if (TerrainHelper.GetInstance() != null && TerrainHelper.GetInstance().IsLoadingScene())
            {
                batch_count = mWWWAssetLoaderQueue_TotalList.Count;
            }
            // Walking backwards keeps RemoveAt from skipping entries.
            for (int i = mWWWAssetLoaderQueue_TotalList.Count - 1; i >= 0; i--)
            {
                WWWLoader loaderNode = mWWWAssetLoaderQueue_TotalList[i];
                if (loaderNode.WWWLoaderRefCount <= 0)
                {
                    needUnload = true;
                    loaderNode.UnLoad(false);
                    DestoryLoader(loaderNode);
                    mWWWAssetLoaderQueue_TotalList.RemoveAt(i);
					batch_count --;
					if(batch_count <= 0)
					{
						break;
					}
                }
            }
        }

        // UnloadUnusedAssets runs only in frames that released a loader.
        if (needUnload)
        {
            CommonProxy.UnloadUnusedAssets();
        }
	}

	/// <summary>
	/// Rents a batch, gives it the next id and its callbacks, and starts it with one reference held
	/// for the caller.
	/// </summary>
	public WWWLoaderBatch CreateBatchLoader(WWWLoaderBatch.BatchComplete fun, string sMainUrl = null, List<string> depends = null, WWWLoaderBatch.BatchNotFoundCallBack fun2 = null)
	{
		//生成一个批任务
        WWWLoaderBatch batch = CreateLoaderBatch();
        batch.miBatchID = mBatchTotalId++;
		batch.mBatchCompleteEvent = fun;
		batch.mBatchNotFoundEvent = fun2;
		mBatchLoaderQueue.Add(batch);
        batch.BatchRefCount++;
        return batch;
	}
	
	public DependentWWWAssetLoader AddDependentLoaderToBatch(WWWLoaderBatch batch, string assetUrl, List<string> dependes = null,
                                           WWWLoader.LoadCompleteCallBack_UpLayer WWWLoaderCmpCBFun = null,
                                           AssetPRI assetPRIType = AssetPRI.DownloadPRI_Common,
                                           bool loadAllAfterSelfComplete = false)
	{
        // Returns null when batch is null, the URL is empty, or a dependes list is given.
        if (batch == null || string.IsNullOrEmpty(assetUrl) || (dependes != null))
        {
            return null;
        }

        // A URL whose loader is still in the total list is not downloaded again; the batch
        // attaches to that loader instead.
        WWWLoader mainLoader = FindWWWLoaderFromLoaderList(assetUrl);

		if(mainLoader == null)
		{
            DependentWWWAssetLoader dependentWWWAssetLoader = null;
            // If the batch already holds a dependent loader for this URL, nothing is created and
            // null is returned.
            if (batch.FindDependentLoaderInQueue(assetUrl) == null)
            {
                    mainLoader = LoadResources(batch, assetUrl, WWWLoaderCmpCBFun,
                                               WWWLoader.AssetType.AssetType_AssetBundle,
							                   batch.BatchNotFoundHandle, assetPRIType,
                                               loadAllAfterSelfComplete);

                    dependentWWWAssetLoader = batch.AddLoaderToDependQueue(mainLoader);
                    mWWWAssetLoaderQueue_TotalList.Add(mainLoader);
            }

            return dependentWWWAssetLoader;
		}
		else
        {
            // An existing loader is attached differently depending on whether its download has
            // finished.
            if (!mainLoader.isDone)
            {
                DependentWWWAssetLoader dependentWWWAssetLoader = batch.AddExistUncmpLoader(mainLoader,
                                                                                            WWWLoaderCmpCBFun,
                                                                                            batch.BatchNotFoundHandle);
                return dependentWWWAssetLoader;
            }
            else
            {
                return batch.AddExistCmpLoader(mainLoader, WWWLoaderCmpCBFun);
            }
        }
	}
	
	/// <summary>
	/// Takes a pooled loader, resets and configures it, and hooks OnAssetDownloaded for queue
	/// bookkeeping and the batch callback for batch progress.
	/// </summary>
	WWWLoader LoadResources(WWWLoaderBatch batch, string path, WWWLoader.LoadCompleteCallBack_UpLayer fun,
                            WWWLoader.AssetType assetType,
                            WWWLoader.ResourceNotFoundCallBack_UpLayer fun2,
                            AssetPRI assetPRIType = AssetPRI.DownloadPRI_Common,
                            bool loadAllAfterSelfComplete = false)
    {
        var loaderNode = instance.CreateLoader();
        loaderNode.name = path;

        loaderNode.Reset();
        loaderNode.assetPRIType = assetPRIType;
        loaderNode.assetType = assetType;
        loaderNode.url = path;
        loaderNode.loadAllAfterSelfComplete = loadAllAfterSelfComplete;

        loaderNode.mLoadCompleteCallBack_UpLayer = fun;
        loaderNode.mResourceNotFoundCallBack = fun2;
        loaderNode.mCurrLoadCompleteCallBack_QueueLayer += OnAssetDownloaded;
        loaderNode.mCurrLoadComplete_InvokeBatchCB += batch.AfterEachLoaderCmpInvokeBatchCB;

        // Update decrements this count once for each dependent loader of a released batch that
        // points at this loader.
        loaderNode.WWWLoaderRefCount++;

        // Starts at once while fewer than mMaxParaLoadCount loaders are downloading; otherwise
        // waits for OnAssetDownloaded to promote it.
        if (mWWWAssetLoaderQueue_LoadingList.Count < mMaxParaLoadCount)
        {
            mWWWAssetLoaderQueue_LoadingList.Add(loaderNode);
            loaderNode.LoadResThroughWWW();
        }
        else
        {
            mWWWAssetLoaderQueue_WaitList.Add(loaderNode);
        }

        return loaderNode;
    }

	private void OnAssetDownloaded(string path,WWWLoader asset)
	{
		// Frees the finished loader's slot before choosing the next one.
		if( mWWWAssetLoaderQueue_LoadingList.Contains(asset) )
		{
			mWWWAssetLoaderQueue_LoadingList.Remove(asset);
		}

        // 尝试再投入一个下载
        AssetPRI minPri = AssetPRI.DownloadPRI_UrgentPreload;
        WWWLoader leastPriAssetLoader = null;
        var waitListCount = mWWWAssetLoaderQueue_WaitList.Count;
        for (int i = 0; i < waitListCount; i++)
        {
            var node = mWWWAssetLoaderQueue_WaitList[i];
            // The first waiting loader is always taken as a candidate, so the starting minPri does
            // not matter; after that only a strictly lower priority value replaces it, so ties go
            // to the earliest entry. Example: waiting values 2, 0, 0 pick the second entry.
            if (leastPriAssetLoader == null || node.assetPRIType < minPri)
            {
                minPri = node.assetPRIType;
                leastPriAssetLoader = node;
            }
        }

        // At most one waiting loader starts per finished download, and only when a slot is free.
        if (leastPriAssetLoader != null && mWWWAssetLoaderQueue_LoadingList.Count < mMaxParaLoadCount &&
            !mWWWAssetLoaderQueue_LoadingList.Contains(leastPriAssetLoader))
        {
            mWWWAssetLoaderQueue_WaitList.Remove(leastPriAssetLoader);
            mWWWAssetLoaderQueue_LoadingList.Add(leastPriAssetLoader);
            leastPriAssetLoader.LoadResThroughWWW();
        }
	}

	/// <summary>
	/// Removes every queued batch with the same id, then adds the batch to the downloaded list
	/// unless one with that id is already there.
	/// </summary>
	public  void RemoveToDownloadedBatchList(WWWLoaderBatch batch)
	{
        for(int i = mBatchLoaderQueue.Count-1; i>=0; i--)
        {
            if( mBatchLoaderQueue[i].miBatchID == batch.miBatchID)
                mBatchLoaderQueue.RemoveAt(i);
        }
            
        for (int i = mDownloadedBatchs.Count - 1; i >= 0; i--)
        {
            if (mDownloadedBatchs[i].miBatchID == batch.miBatchID)
                return;
        }
              
        mDownloadedBatchs.Add(batch);        
   }

   /// <summary>
   /// Linear search by URL; the first match wins.
   /// </summary>
   private  WWWLoader FindWWWLoaderFromLoaderList(string assetUrl)
   {
		for(int i = 0; i < mWWWAssetLoaderQueue_TotalList.Count; i++)
        {
			if (mWWWAssetLoaderQueue_TotalList[i].url != null && mWWWAssetLoaderQueue_TotalList[i].url.Equals(assetUrl))
            {				
				return mWWWAssetLoaderQueue_TotalList[i];
			}
		}

		return null;
	}

	public WWWLoaderBatch CreateLoaderBatch()
	{
		return mWWWLoaderBatchPool.RentObject() as WWWLoaderBatch;
	}
	
	public void DestroyLoaderBatch(WWWLoaderBatch loaderBatch)
	{
		mWWWLoaderBatchPool.GiveBackObject(loaderBatch.GetHashCode());
	}

	public 	WWWLoader CreateLoader()
	{
		return mWWWLoaderPool.RentObject()	as WWWLoader;
	}

	public void DestoryLoader(WWWLoader asset)
	{
		// Renaming clears the asset URL from the pooled object's name; LoadResources names it
		// after its URL again when it is rented.
		asset.name = "WWWLoader_pool_obj";
		mWWWLoaderPool.GiveBackObject(asset.GetHashCode());
	}
}

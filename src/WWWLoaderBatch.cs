/*
 * Groups WWWLoader downloads into one batch, wrapping each added loader in a
 * DependentWWWAssetLoader kept in a queue. Loaders that are still running report back through
 * AfterEachLoaderCmpInvokeBatchCB, and loaders that are already finished run that check straight
 * away. Once CmpInsertElementToBatch has closed the batch and every loader is done, the batch
 * fires mBatchCompleteEvent once if no loader failed, or zeroes its ref count if one did. In
 * either case it is then handed to BatchManager. Reset brings a pooled instance back to its
 * freshly built state.
 */
using UnityEngine;
using System.Collections.Generic;

public class WWWLoaderBatch : IPooledObjSupporter
{
    public int miBatchID = 0;
    string mBatchName = "NoName";
    /// <summary>
    /// Changed from outside through BatchRefCount, zeroed when the batch ends with a failed loader
    /// or is cleared, and lowered by one when CheckBatchValid rejects it.
    /// </summary>
    int mBatchRefCount = 0;
    /// <summary>
    /// Until this is set, IsBatchQueueCompleted returns false, so early loaders that finish cannot
    /// complete the batch before the rest are added.
    /// </summary>
    bool mFlag_InsertElementToBatchEnd = false;
    /// <summary>
    /// The completion check runs once per loader and again from CmpInsertElementToBatch, so this
    /// flag keeps mBatchCompleteEvent from firing more than once.
    /// </summary>
    bool mFlagBatchEventHasCalled = false;

    public delegate void BatchComplete(WWWLoaderBatch batch);
    public BatchComplete mBatchCompleteEvent = null;
    public delegate void BatchNotFoundCallBack(WWWLoaderBatch batch, string url);
    public BatchNotFoundCallBack mBatchNotFoundEvent = null;
    /// <summary>
    /// Called on every completion check, and cleared just before the batch complete event fires.
    /// </summary>
    public voidDelegate eachLoaderCompleteEvent;

    List<object> mBatchParams = new List<object>();

    List<DependentWWWAssetLoader> mDependentLoaderQueue = new List<DependentWWWAssetLoader>();

    public bool Flag_BatchHasCompleted
    {
        get { return DetectIsBatchLoadCompleted(); }
    }
    public List<object> batchParams
    {
        get { return mBatchParams; }
        set
        {
            // Stores the caller's list reference itself, so later changes through either reference
            // are shared.
            if (this.mBatchParams != value) { this.mBatchParams = value; }
        }
    }
    public List<DependentWWWAssetLoader> dependentLoaderQueue { get { return mDependentLoaderQueue; } }
    public int BatchRefCount
    {
        get { return mBatchRefCount; }
        set
        {
            if (this.mBatchRefCount != value) 
            { 
                this.mBatchRefCount = value; 
            }
        }
    }

    public int totalDependentAssetNumInQueue { get { return mDependentLoaderQueue.Count; } }
    public bool _isErrorLoaderExist
    {
        get
        {
            int numuUncmpLoader = mDependentLoaderQueue.Count;
            for (int i = 0; i < numuUncmpLoader; ++i)
            {
                // A loader not yet started also reports an error, so only finished loaders count.
                if (mDependentLoaderQueue[i]._ContainLoadFail && mDependentLoaderQueue[i].IsCompleted())
                {
                    return true;
                }
            }
            return false;
        }
    }
    
    public WWWLoaderBatch()
    {
        mBatchParams = new List<object>();
        mDependentLoaderQueue = new List<DependentWWWAssetLoader>();

        mBatchName = "NoName";
        miBatchID = 0;

        mBatchRefCount = 0;
        mBatchCompleteEvent = null;
        mBatchNotFoundEvent = null;

        mFlag_InsertElementToBatchEnd = false;
        mFlagBatchEventHasCalled = false;
    }

    /// <summary>
    /// Also clears eachLoaderCompleteEvent, which the constructor leaves alone. Both lists are
    /// emptied in place rather than replaced. myHashIndex is kept, so the hash code survives
    /// pooling.
    /// </summary>
    public void Reset()
    {
        mBatchName = "NoName";
        miBatchID = 0;

        mBatchRefCount = 0;

        mBatchParams.Clear();

        mDependentLoaderQueue.Clear();

        mBatchCompleteEvent = null;
        mBatchNotFoundEvent = null;
        eachLoaderCompleteEvent = null;

        mFlag_InsertElementToBatchEnd = false;
        mFlagBatchEventHasCalled = false;
    }

    public void SetBatchName(string BatchName)
    {
        mBatchName = BatchName;
    }

    public string GetBatchName()
    {
        return mBatchName;
    }

    //放完了依赖资源，不能再在槽中添加资源
    public void CmpInsertElementToBatch()
    {
        // The check runs right away because every loader may already be done and no further
        // callback would arrive. For example, two loaders added through AddExistCmpLoader each ran
        // the check while this flag was false, so only this call completes the batch.
        mFlag_InsertElementToBatchEnd = true;
        AfterEachLoaderCmpInvokeBatchCB();
    }

    //添加已经存在且请求中的依赖资源
    public DependentWWWAssetLoader AddExistUncmpLoader(WWWLoader Loader, WWWLoader.LoadCompleteCallBack_UpLayer WWWLoaderCmpCBFun = null, 
        WWWLoader.ResourceNotFoundCallBack_UpLayer NotFoundCallBack = null)
    {
        // A running loader reports its completion later through mCurrLoadComplete_InvokeBatchCB.
        // Adding a null callback with += leaves that delegate unchanged.
        Loader.WWWLoaderRefCount++;
        Loader.mLoadCompleteCallBack_UpLayer += WWWLoaderCmpCBFun;
        Loader.mResourceNotFoundCallBack += NotFoundCallBack;
        Loader.mCurrLoadComplete_InvokeBatchCB += AfterEachLoaderCmpInvokeBatchCB;

        return AddLoaderToDependQueue(Loader);
    }

    //添加已经存在且完毕的依赖资源
    public DependentWWWAssetLoader AddExistCmpLoader(WWWLoader Loader, WWWLoader.LoadCompleteCallBack_UpLayer WWWLoaderCmpCBFun = null)
    {
        // A finished loader will not call back, so the caller's callback gets the new wrapper
        // synchronously and the batch check runs here.
        Loader.WWWLoaderRefCount++;
        DependentWWWAssetLoader depLoader = AddLoaderToDependQueue(Loader);
        if (WWWLoaderCmpCBFun != null)
        {
            WWWLoaderCmpCBFun(depLoader);
        }

        AfterEachLoaderCmpInvokeBatchCB();
        return depLoader;
    }

    public DependentWWWAssetLoader FindDependentLoaderInQueue(string assetUrl)
    {
        // Linear search on MainLoader.url that returns the first match or null. The queue can hold
        // duplicates because adding never checks for them.
        int length = dependentLoaderQueue.Count;
        for (int i = 0; i < length; ++i)
        {
            if (dependentLoaderQueue[i].MainLoader.url == assetUrl)
            {
                return dependentLoaderQueue[i];
            }
        }

        return null;
    }

    public DependentWWWAssetLoader AddLoaderToDependQueue(WWWLoader CurrLoader)
    {
        // Every call makes a new wrapper, even when the same loader is added again.
        DependentWWWAssetLoader NewDependLoader = new DependentWWWAssetLoader();
        NewDependLoader.MainLoader = CurrLoader;
        mDependentLoaderQueue.Add(NewDependLoader);

        return NewDependLoader;
    }
    
    //每个孩子调的当前这个接口
    public void AfterEachLoaderCmpInvokeBatchCB()
    {
        if (eachLoaderCompleteEvent != null)
        {
            eachLoaderCompleteEvent();
        }

        if (IsBatchQueueCompleted())  //阈值中的所有Loader都是Completed的
        {
            if (!_isErrorLoaderExist)
            {
                try
                {
                    if (mBatchCompleteEvent != null && !mFlagBatchEventHasCalled)
                    {
                        // If the handler throws, the exception is logged with the batch name and
                        // mFlagBatchEventHasCalled stays false.
                        eachLoaderCompleteEvent = null;
                        mBatchCompleteEvent(this);
                        mFlagBatchEventHasCalled = true;
                    }
                }
                catch (System.Exception e) 
                { 
                    QLog.LogError("{0}, batchName={1}", e.ToString(), mBatchName); 
                }
            }
            else
            {
                // With a failed loader the complete event is skipped and the ref count drops to
                // zero.
                BatchRefCount = 0;
            }
            
            // Reached on every check once the queue is done, with or without errors.
            BatchManager.instance.RemoveToDownloadedBatchList(this);
        }
    }

    private bool DetectIsBatchLoadCompleted()
    {
        return IsBatchQueueCompleted() && !_isErrorLoaderExist;
    }

    private bool IsBatchQueueCompleted()
    {
        // A closed batch with an empty queue counts as complete, because the loop does not run and
        // the method returns true.
        if (mFlag_InsertElementToBatchEnd)
        {
            for (int i = 0; i < dependentLoaderQueue.Count; ++i)
            {
                // Uses the loader's isDone, whereas _isErrorLoaderExist relies on the wrapper's
                // IsCompleted.
                if (!dependentLoaderQueue[i].MainLoader.isDone)
                {
                    return false;
                }
            }
            return true;
        }

        return false;
    }

    public void BatchNotFoundHandle(string url)
    {
        if (mBatchNotFoundEvent != null)
        {
            mBatchNotFoundEvent(this, url);
            // Cleared after one call, so each batch reports not-found at most once.
            mBatchNotFoundEvent = null;
        }
    }

    public static bool CheckBatchValid(WWWLoaderBatch batch)
    {
        if (batch != null)
        {
            // Valid only if the batch has loaders and finished without a failed one. Rejection
            // also lowers BatchRefCount as a side effect.
            if (batch.dependentLoaderQueue == null || batch.dependentLoaderQueue.Count < 1 || !batch.Flag_BatchHasCompleted)
            {
                batch.BatchRefCount--;
                QLog.LogWarning("Batch Invalid:Batch name = ", batch.GetBatchName());

                return false;
            }
        }
        else
        {
            QLog.LogWarning("Batch Invalid:Batch is Null");
            return false;
        }

        return true;
    }

    public static void ClearBatch(WWWLoaderBatch batch)
    {
        if (batch != null)
        {
            batch.BatchRefCount = 0;
            // Dropping the handler means a later completion check cannot fire the event.
            batch.mBatchCompleteEvent = null;

            BatchManager.instance.RemoveToDownloadedBatchList(batch);
        }
    }

    static int hashIndex = 0;
    int myHashIndex = -1;
    /// <summary>
    /// Lazily gives each instance a sequential number from the static counter, so the first
    /// instance asked gets 1 and keeps it. When the counter reaches int.MaxValue it restarts at 0.
    /// Equals is not overridden, so equality stays by reference.
    /// </summary>
    public override int GetHashCode()
    {
        if (myHashIndex < 0)
        {
            ++hashIndex;
            if (hashIndex >= int.MaxValue)
            {
                hashIndex = 0;
            }

            myHashIndex = hashIndex;
        }

        return myHashIndex;
    }
}

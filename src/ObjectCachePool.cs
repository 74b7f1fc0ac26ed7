/*
 * Caches idle GameObjects grouped by a string key so they can be taken back instead of re-created.
 * Each key owns a CachedObjectInfo that queues its objects oldest first and stores, as its weight,
 * the time of its last cache hit. AddCache also caps the total number of idle objects by trimming
 * every group when the cap is reached. Update runs on a quality-based interval and shrinks groups
 * that have gone unused too long, then drops groups left empty. Objects are released only through
 * the ReleaseCacheHandle given to the constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectCachePool
{
    // 释放资源回调
    public delegate void ReleaseCacheHandle(GameObject go);

    private ReleaseCacheHandle releaseHandle;

    /// <summary>
    /// Cap on the total idle objects across all keys, checked by AddCache before adding.
    /// </summary>
    private int mCacheBlockMaxCount;

    /// <summary>
    /// Time of the last Update pass that did work, used to throttle Update.
    /// </summary>
    private float mLastUpdateTime;

    /// <summary>
    /// Pool keys in insertion order, kept in step with pool so Update can walk the keys by index.
    /// </summary>
    private List<string> poolKeyArray;

    private Dictionary<string, ObjectCachePool.CachedObjectInfo> pool;

    /// <summary>
    /// Optional fixed count per key that Update shrinks instead of deriving one from age; filled by
    /// CalShrinkSpeed.
    /// </summary>
    public Dictionary<string, int> shrinkSpeed;

    /// <summary>
    /// Scratch map from stale keys to their idle age, rebuilt on each Update pass.
    /// </summary>
    public Dictionary<string, float> shrinkList;

    /// <summary>
    /// Idle objects for one key. mHashTableObjects maps GameObject.GetHashCode to the object, and
    /// mKeyArray orders those hash codes oldest first.
    /// </summary>
    public class CachedObjectInfo
    {
        public string Key;

        Dictionary<int, GameObject> mHashTableObjects = new Dictionary<int,GameObject>(10);

        List<int> mKeyArray = new List<int>(10);

        /// <summary>
        /// Time of the last hit; 0 after InitCache, -1 when InitCache got an empty key.
        /// </summary>
        private float Weight;

        /// <summary>
        /// Scratch list Shrink uses, so mKeyArray is not modified while it is being indexed.
        /// </summary>
        List<int> mTempArray = new List<int>(10);

        private ReleaseCacheHandle mReleaser;

        public CachedObjectInfo()
        {
            
        }

        /**
         * 初始化缓存
         */
        public bool InitCache(string key, ReleaseCacheHandle releaser)
        {
            // 不应该为空
            if (string.IsNullOrEmpty(key))
            {
                Weight = -1;
                return false;
            }
            Key = key;
            mReleaser = releaser;
            Weight = 0;
            return true;
        }

        public void AddToCache(GameObject value)
        {
            // Objects are identified by GetHashCode, so an object whose hash is already queued is
            // ignored instead of added twice.
            int tKey = value.GetHashCode();
            // 缓存中已经有了.未取出的
            if(mHashTableObjects.ContainsKey(tKey))
            {
                return;
            }
            mKeyArray.Add(tKey);
            mHashTableObjects.Add(tKey, value);
        }

        /// <summary>
        /// Returns the oldest queued object and removes it from both collections, or null when the
        /// queue is empty.
        /// </summary>
        public GameObject TryHitCache()
        {
            GameObject tRet = null;
            if (mKeyArray.Count>0)
            {
                int tKey = mKeyArray[0];
                tRet = mHashTableObjects[tKey];
                mKeyArray.RemoveAt(0);
                mHashTableObjects.Remove(tKey);
            }
            return tRet;
        }

        public bool ContainsObj(int hashCode)
        {
            return mHashTableObjects.ContainsKey(hashCode);
        }

        public void UpdateWeight(float weight)
        {
            Weight = weight;
        }

        public float GetWeight()
        {
            return Weight;
        }

        public int GetFreeCacheCount()
        {
            return mKeyArray.Count;
        }

        /// <summary>
        /// Releases up to shrinkCount objects from the oldest end and returns how many were
        /// removed. With 5 queued and shrinkCount 8 the loop stops at 5 and returns 5.
        /// </summary>
        public int Shrink(int shrinkCount)
        {
            if (shrinkCount <= 0)
            {
                return 0;
            }
            int i = 0;
            mTempArray.Clear();

            int n = mKeyArray.Count;


            for (; i < n && i < shrinkCount; i++)
            {
                int tKey = mKeyArray[i];

                GameObject delObj = mHashTableObjects[tKey];
                if (mReleaser != null)
                {
                    mReleaser(delObj);
                }
                mTempArray.Add(tKey);
            }
            // Removal happens only after the release loop, so indices in the first loop stay
            // valid.
            for (int j = 0; j < mTempArray.Count; j++)
            {
                int tKey = mTempArray[j];
                mKeyArray.Remove(tKey);
                mHashTableObjects.Remove(tKey);
            }
            CommonProxy.UnloadUnusedAssets(1);
            return i;
        }

        /**
         * 销毁所有可用缓存
         */
        public void DestroyAllCache()
        {
            // Every queued object goes to the releaser before both collections are cleared.
            for (int i = 0; i < mKeyArray.Count; i++)
            {
                int tKey = mKeyArray[i];
                
                GameObject delObj = mHashTableObjects[tKey];
                if (mReleaser != null)
                {
                    mReleaser(delObj);
                }
            }
            mKeyArray.Clear();
            mHashTableObjects.Clear();
            CommonProxy.UnloadUnusedAssets(10);
        }
    }


    /// <summary>
    /// releaseHandle starts null, so += leaves it holding just releaser.
    /// </summary>
    public ObjectCachePool(ReleaseCacheHandle releaser,int maxCacheCount = 64)
    {
        mCacheBlockMaxCount = maxCacheCount;

        releaseHandle += releaser;
        // Update is first allowed to run one frequency interval after construction.
        mLastUpdateTime = Time.realtimeSinceStartup;

        pool = new Dictionary<string, CachedObjectInfo>(20);

        poolKeyArray = new List<string>(20);

        shrinkSpeed = new Dictionary<string, int>(10);

        shrinkList = new Dictionary<string, float>(10);
    }

    /**
     * 获取Object对应缓存对象
     */
    private CachedObjectInfo GetCacheInfo(string key)
    {
        CachedObjectInfo info;
        pool.TryGetValue(key,out info);
        return info;
    }

    /// <summary>
    /// 检查对象池中是否包含某个key
    /// </summary>
    /// <param name="key"></param>
    public bool IsContainCacheInfo(string key)
    {
        return pool.ContainsKey(key);
    }

    /**
     * 添加一个缓存对象
     */
    private ObjectCachePool.CachedObjectInfo AddCacheInfo(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }
        ObjectCachePool.CachedObjectInfo info;
        pool.TryGetValue(key, out info);
        if (info != null)
        {
            return info;
        }
        CachedObjectInfo tCachedObjectInfo = new CachedObjectInfo();
        tCachedObjectInfo.InitCache(key,releaseHandle);
        pool.Add(key,tCachedObjectInfo);
        poolKeyArray.Add(key);
        return tCachedObjectInfo;
    }

    /**
     * 当缓存超过最大配置数量，执行修复
     */
    private void TryFixPool(int totoalcacheCount)
    {
        foreach (KeyValuePair<string, CachedObjectInfo> value in pool)
        {
            CachedObjectInfo item = value.Value;
            int allCacheCount = item.GetFreeCacheCount();
            item.Shrink(allCacheCount/3);
        }
    }

    /// <summary>
    /// 添加一个对象到对象池中，维护LRU缓存
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool AddCache(string key,GameObject value)
    {
        // Returns false for an empty key, a null object, or an object already cached under this
        // key.
        if (string.IsNullOrEmpty(key) || value == null)
        {
            return false;
        }

        CachedObjectInfo info = GetCacheInfo(key);
        //该资源不存在
        if (info == null)
        {
           info = AddCacheInfo(key);
           if (info == null)
           {
               return false;
           }
        }
        else if(info.ContainsObj(value.GetHashCode()))
        {
            return false;
        }
        //调节空闲缓存数量
        int allCacheCount = GetAllCacheCount();
        // The cap is checked before adding. With the default 64 and groups of 30, 30 and 4 the
        // pool drops to 43, then this object makes 44.
        if (allCacheCount >= mCacheBlockMaxCount)
        {
             TryFixPool(allCacheCount);
        }
        info.AddToCache(value);
        return true;
    }

    /// <summary>
    /// 尝试在缓存中获得某个对象，未获得返回null
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public GameObject TryHitCache(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }
        CachedObjectInfo info = GetCacheInfo(key);
        if(info == null)
        {
            return null;
        }
        // Only a hit refreshes the weight, so a key that keeps missing keeps aging toward Update's
        // shrink threshold.
        GameObject tTmp = info.TryHitCache();
        if (tTmp!=null)
        {
            info.UpdateWeight(Time.realtimeSinceStartup);
        }
        
        return tTmp;
    }


    /// <summary>
    /// 获取所有缓存的对象总数
    /// </summary>
    /// <returns></returns>
    public int GetAllCacheCount()
    {
        int n = 0;
        foreach (KeyValuePair<string,CachedObjectInfo> value in pool)
        {
            n += value.Value.GetFreeCacheCount();
        }
        return n;
    }

    /// <summary>
    /// Releases every cached object and forgets all keys; shrinkSpeed entries stay.
    /// </summary>
    public void ClearAllCache()
    {
        foreach(KeyValuePair<string,CachedObjectInfo> value in pool)
        {
            CachedObjectInfo item = value.Value;
            item.DestroyAllCache();
        }
        pool.Clear();
        poolKeyArray.Clear();
    }

    /// <summary>
    /// Integer division then a floor of 1: 10 idle objects with objectCount 3 store 3, and 2 idle
    /// with objectCount 5 store 1. An objectCount of 0 returns early, and unknown keys are ignored.
    /// </summary>
    public void CalShrinkSpeed(string key, int objectCount)
    {
        if (objectCount == 0)
        {
            return;
        }
        CachedObjectInfo info;
        if (pool.TryGetValue(key, out info) && info != null)
        {
            float speed = info.GetFreeCacheCount() / objectCount;
            if (speed < 1.0f)
            {
                speed = 1.0f;
            }
            shrinkSpeed[key] = (int)speed;
        }
    }
    /// <summary>
    /// 每帧调用，维护对象池
    /// </summary>
    public void Update()
    {
        float tFrequency = HardWareQuality.GetQualityInfo().mUpdateFrequency;

        float checkTime = HardWareQuality.GetQualityInfo().mWornTime;

        float time = Time.realtimeSinceStartup;
        // The interval comes from HardWareQuality, so how often the pool is checked depends on the
        // device quality settings.
        if(time - mLastUpdateTime < tFrequency)
        {
            return;
        }
        shrinkList.Clear();

        mLastUpdateTime = time;

        for (int i = 0; i < poolKeyArray.Count; i++)
        {
            string tKey = poolKeyArray[i];
            // 检查物件最近是否被使用 
            float va = mLastUpdateTime - pool[tKey].GetWeight();
            if(va >= checkTime)
            {
                shrinkList[tKey] = va;
            }
        }

        //检查需要缩减的对象池
        foreach (var item in shrinkList)
        {
            float delTime = item.Value;

            CachedObjectInfo shrinkObj = pool[item.Key];
            int n = 0;
            int shrinkCount;
            if (shrinkSpeed.TryGetValue(item.Key, out n) && n != 0)
            {
                shrinkCount = n;
            }
            else
            {
                // Without a shrink speed, one object is dropped per full checkTime of idleness:
                // age 25 with checkTime 10 drops 2.
                shrinkCount = (int)(delTime / checkTime);
            }
            shrinkObj.Shrink(shrinkCount);
            //如果对象池的可用空闲对象为0,将其删除,以节省所占用的key与hashmap的空间
            int surplusCount = shrinkObj.GetFreeCacheCount();
            // An emptied key is removed from both collections; a later AddCache recreates it with
            // weight 0.
            if(surplusCount <=0 )
            {
                pool.Remove(item.Key);
                poolKeyArray.Remove(item.Key);
            }
        }

    }

}

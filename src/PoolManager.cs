/*
 * Lazily creates one persistent GameObject that hosts this component. Each frame it drives the
 * pool updates of CharacterSpawnManager and FxManager, and ClearAllCache clears both, passing the
 * high-weight flag only to FxManager.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour {

    static private PoolManager mInst;
    static public PoolManager instance
    {
        get
        {
            if (mInst == null)
            {
                GameObject go = new GameObject("PoolManager");
                // DontDestroyOnLoad keeps the pools updating across scene loads.
                DontDestroyOnLoad(go);
                mInst = go.AddComponent<PoolManager>();
            }
            return mInst;
        }
    }

    void Update()
    {
        CharacterSpawnManager.GetInstance().PoolUpdate();
        FxManager.GetInstance().PoolUpdate();
    }

	private void Destroy()
	{
		mInst = null;
		ClearAllCache(true);
	}

    public void ClearAllCache(bool clearHighWeightResource=false)
    {
        CharacterSpawnManager.GetInstance().ClearAllCache();
        FxManager.GetInstance().ClearAllCache(clearHighWeightResource);
    }

}

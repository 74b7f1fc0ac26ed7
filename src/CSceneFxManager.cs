/*
 * Singleton pool of SceneFx objects with a static GetInstance shortcut. CreateSceneFx rents one,
 * and DestroySceneFx returns that same instance to the pool by its hash code.
 */
using UnityEngine;



public class CSceneFxManager : Singleton<CSceneFxManager>
{
	ObjectPool mSceneFxPool = new ObjectPool();

	public CSceneFxManager()
	{
		mSceneFxPool.Initialize(typeof(SceneFx), null, 10, 10);
	}
    public static CSceneFxManager GetInstance()
	{
		return Singleton<CSceneFxManager>.GetInstance();
	}
	public SceneFx CreateSceneFx()
	{
		return mSceneFxPool.RentObject() as SceneFx;
	}

	public void DestroySceneFx(SceneFx sfx)
	{
		mSceneFxPool.GiveBackObject(sfx.GetHashCode());
	}
}

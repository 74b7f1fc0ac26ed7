/*
 * Singleton pool of AttachedFX objects. CreateAttachedFx rents one, and DestroyAttachedFx returns
 * it to the pool by its hash code.
 */
using UnityEngine;



public class CAttachedFxManager : Singleton<CAttachedFxManager>
{
	ObjectPool mAttachedFxPool = new ObjectPool();

	public CAttachedFxManager()
	{
		mAttachedFxPool.Initialize(typeof(AttachedFX), null, 50, 100);
	}

	public AttachedFX CreateAttachedFx()
	{
		return mAttachedFxPool.RentObject() as AttachedFX;
	}

	public void DestroyAttachedFx(AttachedFX afx)
	{
		mAttachedFxPool.GiveBackObject(afx.GetHashCode());
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SpawnData about spawn entity
/// </summary>
public class SpawnData
{
	public enum SpawnStatus
	{
		EMPTY,
		LOADING,
		READY,
		Created,
	}

    /// <summary>
    /// the gameobject will be instantiated when its resource loaded.
    /// </summary>
	public GameObject mCharacterAssetSO;	
    
    /// <summary>
    /// the list records the entities that to be instantiated each time.
    /// </summary>
    public List<EntitySpawnData> mEntitySpawnDataList;
		
	/// <summary> record the value of object spawn status </summary>
	private SpawnStatus mStatus;
	
	/// <summary> whether asset be fount or not after load asset </summary>
	public bool assetNotFound;	

	/// <summary> constructor </summary>
	public SpawnData()
	{
		
		mEntitySpawnDataList = new List<EntitySpawnData>();
		
		mStatus = SpawnStatus.EMPTY;
	}

	/// <summary> Method to add entity which be instantiated </summary>
	public void AddRequestEntityUID(EntitySpawnData entitySpawnData)
	{
		// Duplicates are kept, and RemoveRequestEntityUID removes only the first match.
		mEntitySpawnDataList.Add(entitySpawnData);
	}
	
	public void RemoveRequestEntityUID(EntitySpawnData entitySpawnData)
	{
		mEntitySpawnDataList.Remove(entitySpawnData);
	}

	/// <summary> Method to clear entity which be instantiated for decline memory use </summary>
	public void ClearRequestEntityUID()
	{
		mEntitySpawnDataList.Clear();
	}
	
	/// <summary> the method to destroy the spawn data </summary>
	public void Destroy()
	{
		mEntitySpawnDataList.Clear();
		
		if (mCharacterAssetSO != null)
		{
            UnityEngine.GameObject.Destroy(mCharacterAssetSO);
			mCharacterAssetSO = null;
		}
	}
	
	/// <summary> this method get entity count </summary>
	public int GetCount()
	{
		return mEntitySpawnDataList.Count;
	}

	/// <summary> this method to get the status of current spawn data </summary>
	public SpawnStatus GetSpawnStatus()
	{
		return mStatus;
	}
	
	/// <summary> This method to check whether spawn data is empty </summary>
	public bool IsEmpty()
	{
		return (mStatus == SpawnStatus.EMPTY);
	}
	
	/// <summary> This method to check whether spawn data is loading </summary>
	public bool IsLoading()
	{
		return (mStatus == SpawnStatus.LOADING);
	}

	/// <summary> This method to check whether spawn data is ready for instantiate  </summary>
	public bool IsReady()
	{
		return (mStatus == SpawnStatus.READY);
	}

    /// <summary>
    /// check whether the data has been instantiated.
    /// </summary>
    /// <returns></returns>
	public bool IsCreated()
	{
		return (mStatus == SpawnStatus.Created);
	}
	
	/// <summary> This method to check whether spawn data is ready for instantiate or had been instantiated  </summary>
	public bool IsReadyOrCreated()
	{
		return (mStatus == SpawnStatus.READY || mStatus == SpawnStatus.Created);
	}

	/// <summary> 
	/// This method to check whether spawn data is ready for instantiate or had been instantiated but mcharacterassetSO is null, in this situation status should be empty instead of ready or Created.
	/// </summary>
	public bool IsInvalidStatus()
	{
		// True when the status says ready or created but no asset is held.
		return (IsReadyOrCreated() && mCharacterAssetSO == null);
	}

	/// <summary> Method to instantiate create entity, please call this after the source of entity is ready </summary>
	public bool UpdateSpawn()
	{		
		// Returns true once the queued entries are handled and the manager may drop this data.
		// Returns false while empty or loading, or after a retry starts.
		if (IsReadyOrCreated())
		{
			assetNotFound = false;

			int nCount = mEntitySpawnDataList.Count;
			for (int i = 0; i < nCount; i++)
			{
				EntitySpawnData csd = mEntitySpawnDataList[i];
				ModelData model = ModelDataManager.GetInstance().GetModelData(csd.mId);
				if (model != null && model.mObjectSpawn != null)
				{
					model.mObjectSpawn.SetUsingDummy(false);
					//core used to call onLoadComplete event.

					model.mObjectSpawn.CallLoadCompleteEvent();
				}
				else// Create Error
				{
					// Only a missing first model before creation starts a retry; later misses are
					// just skipped.
					if (i == 0 && !IsCreated())
					{
						ModelData retryModel = null;

                        GameObject.Destroy(mCharacterAssetSO);
						mCharacterAssetSO = null;

						// Finds the first later entry whose model and spawner both exist.
						int j = 1;
						for (; j < nCount; j++)
						{
							EntitySpawnData other_csd = mEntitySpawnDataList[j];
							retryModel = ModelDataManager.GetInstance().GetModelData(other_csd.mId);
							if (retryModel != null && retryModel.mObjectSpawn != null)
							{
								break;
							}
						}

						// Entries before j are removed so the retry model is first. With j = 2,
						// entries 0 and 1 go.
						if (j < nCount)//retry
						{
							this.mStatus = SpawnStatus.LOADING;

							//need to be main model
							retryModel.CreateWithConfig();
							//reset spawn data
							mEntitySpawnDataList.RemoveRange(0, j);
							return false; 
						}
						else
						{
							//empty the status
							this.mStatus = SpawnStatus.EMPTY;
							// With no usable model, status goes to EMPTY and the loop ends, so the
							// list is cleared and true is returned.
							break;
						}
					}
				}
			}
			mEntitySpawnDataList.Clear();
			return true;
		}
		return false;
	}

	public void DispatchDummyResCallBack(ObjectSpawn sp)
	{
		int count = mEntitySpawnDataList.Count;
		for (int i = 0; i < count; i++)
		{
			EntitySpawnData csd = mEntitySpawnDataList[i];
			ModelData model = ModelDataManager.GetInstance().GetModelData(csd.mId);
			// Notifies every other model not yet created, skipping the spawner that reported.
			// canDispatchDummy is cleared before the handler runs.
			if (model != null && model.mObjectSpawn != null && model.mObjectSpawn != sp && !model.IsCreateSuc())
            {
                model.mObjectSpawn.canDispatchDummy = false;
                model.mObjectSpawn.AssetNotFoundHandle(null, null);
			}
		}
		// The next UpdateSpawn that finds the data ready or created clears this again.
		assetNotFound = true;
	}

	public void SetSpawnStatus(SpawnStatus spnst)
	{
		mStatus = spnst;
	}

	/// <summary> this method is to spawn entity when we need,using interface Spawn </summary>
	public GameObject Spawn()
	{
        if (mCharacterAssetSO == null)
        {
            QLog.LogWarning("Warning: Npc Spawn from null gameobject!!!");
            // Callers always get an object, which is empty when no asset is held.
            return new GameObject();
        }
        return GameObject.Instantiate(mCharacterAssetSO) as GameObject;
	}
}

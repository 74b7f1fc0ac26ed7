using System.Collections.Generic;
using UnityEngine;

public class SpawnDataManager : Singleton<SpawnDataManager>
{
	public Dictionary<string, SpawnData> mSpawnDataMap;

	/// <summary>
	/// this list record the resource id which was loaded completed and should remove from the mSpawnDataMap
	/// </summary>
	public List<string> mDelKey;

	/// <summary>
	/// constructor
	/// </summary>
	public SpawnDataManager()
	{
		mSpawnDataMap = new Dictionary<string, SpawnData>();
		mDelKey = new List<string>();
	}

	/// <summary>
	/// this Update func will be called each frame.
	/// </summary>
	public void OnUpdate()
	{
        if (mSpawnDataMap.Count > 0)
        {
            // Keys are collected and removed after enumeration, because removing from a Dictionary
            // while enumerating it throws.
            var enumer = mSpawnDataMap.GetEnumerator();
            while (enumer.MoveNext())
            {
                if (enumer.Current.Value.UpdateSpawn())
                {
                    mDelKey.Add(enumer.Current.Key);
                }
            }
            enumer.Dispose();


            //weather to remove the spawn data.
            for (int i = 0; i < mDelKey.Count; i++)
            {
                mSpawnDataMap.Remove(mDelKey[i]);
            }

            //after processing the data, we should do the memory clean
            mDelKey.Clear();
        }
	}

    /// <summary>
    /// add to spawn data  
    /// </summary>
    /// <param name="key"></param>
    /// <param name="spawnData"></param>
	public void AddSpawnData(string key, SpawnData spawnData)
	{
		// An existing key keeps its first SpawnData, and a later one is ignored without notice.
		if (!mSpawnDataMap.ContainsKey(key))
		{
			mSpawnDataMap.Add(key, spawnData);
		}
	}

    /// <summary>
    /// method to clear spawn data map
    /// </summary>
	public void Clear()
	{
		mSpawnDataMap.Clear();
	}
}

/*
 * Loads scene props for one scene and places them under the scene root. RegistScenePrefab clears
 * the previous props and hooks the AOI enter and leave callbacks. It then loads "gear" props at
 * once and registers every other prop as an AOI entity. Enter events queue a load keyed by the
 * prop's hashkey in mPendingPrefabKeys, and leave events cancel that load or destroy the placed
 * instance. A finished load goes through LoadScenePrefabComplete into LoadScenePrefabAsset, which
 * matches the instance to a pending entry, places it and attaches configured scripts.
 * SetCurrentScenePreabInfo must fill mCurrentScenePreadbInfoList before enter events arrive,
 * because onScenePrefabEnter searches that list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;


public class ScenePrefabLoadManager : Singleton<ScenePrefabLoadManager>
{
    /// <summary>
    /// Prop entries per scene key. LoadScenePrefabAsset indexes this with nowSceneKey directly, so
    /// that key must be present whenever a load completes.
    /// </summary>
    public Dictionary<string, List<ScenePrefabInfo>> ScenePrefabInfoDic = new Dictionary<string, List<ScenePrefabInfo>>();
    public List<ScenePrefabInfo> mCurrentScenePreadbInfoList;

    /// <summary>
    /// Placed instances by hashkey. This map owns them: they are destroyed on leave or on
    /// ClearScenePrefab.
    /// </summary>
    private Dictionary<int, GameObject> ScenePrefabMap = new Dictionary<int, GameObject>();
    /// <summary>
    /// Hashkeys whose load was requested but not yet placed. If a key is removed here before its
    /// load finishes, the finished instance is discarded.
    /// </summary>
    private HashSet<int> mPendingPrefabKeys = new HashSet<int>();
    public Aoi.aoiDelegate ScenePrefabEnterAoi;
    public Aoi.aoiDelegate ScenePrefabLeaveAoi;

    private static Vector3 mPosition;
    private static Quaternion mRotation;
    private static Vector3 mScale;
    /// <summary>
    /// Scratch vector reused for every AddEntity call in RegistScenePrefab.
    /// </summary>
    private static Vector2 aoiPos;

    private string nowSceneKey;

    public  void RegistScenePrefab(string scenekey)
    {
        // Clearing first empties the pending set, so loads still running for the old scene find no
        // pending key when they finish.
        ClearScenePrefab();
        nowSceneKey = scenekey;

        ScenePrefabEnterAoi = new Aoi.aoiDelegate(onScenePrefabEnter);
        ScenePrefabLeaveAoi = new Aoi.aoiDelegate(onScenePrefabLeave);
        Aoi.GetInstance().RegisterEnterCallBackDelegate(AoiType.ScenePrefab, ScenePrefabEnterAoi);
        Aoi.GetInstance().RegisterLeaveCallBackDelegate(AoiType.ScenePrefab, ScenePrefabLeaveAoi);
        List<ScenePrefabInfo> iniInfoList;
        // A missing key or a null list registers no props, but the AOI callbacks stay hooked.
        if(ScenePrefabInfoDic.TryGetValue(scenekey, out iniInfoList) && iniInfoList != null)
        {
            for (int i = 0; i < iniInfoList.Count; i++)
            {
                ScenePrefabInfo iniInfo = iniInfoList[i];
                // Gear props are loaded immediately, whatever the AOI range, and are marked
                // pending so their load is accepted.
                if(iniInfo.prefabType.Equals("gear"))
                {
                    mPendingPrefabKeys.Add(iniInfo.hashkey);
                    LoadScenePrefab(iniInfo.prefabName, iniInfo.prefabType);
                }
                else
                {
                    // The AOI position swaps the axes and doubles them. A prop at x=10, z=3 is
                    // registered at (6, 20).
                    aoiPos.Set((float)iniInfo.prefabPosition_z * 2f, (float)iniInfo.prefabPosition_x * 2f);
                    int hashkey = iniInfo.hashkey;
                    Aoi.GetInstance().AddEntity(false, AoiType.ScenePrefab, hashkey, aoiPos);
                }
            }
        }
    }

    public void ClearScenePrefab ()
    {
        // Each placed instance is destroyed before both collections are cleared.
        var it = ScenePrefabMap.GetEnumerator();
        GameObject modelObj;
        while(it.MoveNext()) 
        {
            if(ScenePrefabMap.TryGetValue(it.Current.Key, out modelObj))
            {
                GameObject.DestroyImmediate(modelObj);
            }
        }
        ScenePrefabMap.Clear();
        mPendingPrefabKeys.Clear();
    }

    public void SetCurrentScenePreabInfo(string sceneKey)
    {
        // When the key is absent, TryGetValue leaves the list null.
        ScenePrefabInfoDic.TryGetValue(sceneKey, out mCurrentScenePreadbInfoList);
    }

    void onScenePrefabEnter(AoiType type, int type_id)
    {
        Predicate<ScenePrefabInfo> conditon = delegate(ScenePrefabInfo spi)
        {
            return spi.hashkey == type_id;
        };

        if (type == AoiType.ScenePrefab)
        {
            // Already placed or still loading props are skipped, so repeated enter events never load a second copy.
            if (ScenePrefabMap.ContainsKey(type_id) || mPendingPrefabKeys.Contains(type_id))
            {
                return;
            }
            ScenePrefabInfo info = mCurrentScenePreadbInfoList.Find(conditon);
            // The key is marked pending before the load starts, so a second enter during loading
            // is ignored by the check above.
            mPendingPrefabKeys.Add(type_id);
            LoadScenePrefab(info.prefabName, info.prefabType);
        }
    }

    void onScenePrefabLeave(AoiType type, int type_id)
    {
        if (type == AoiType.ScenePrefab)
        {
            // Dropping the pending key cancels an in-flight load, because LoadScenePrefabAsset
            // destroys an instance that has no pending key.
            mPendingPrefabKeys.Remove(type_id);
        }
        if (type == AoiType.ScenePrefab && ScenePrefabMap.ContainsKey(type_id))
        {
            GameObject modelObj;
            if(ScenePrefabMap.TryGetValue(type_id, out modelObj))
            {
                GameObject.DestroyImmediate(modelObj);
            }
            ScenePrefabMap.Remove(type_id);
        }
    }

    void LoadScenePrefab(string prefabName, string prefabType)
    {
        // Each prop gets its own batch, with LoadScenePrefabComplete as the completion handler.
        WWWLoaderBatch batchLoader = BatchManager.instance.CreateBatchLoader(LoadScenePrefabComplete, null, null, null);
        batchLoader.SetBatchName("ScenePrefabLoad");
        DependentWWWAssetLoader subLoader = new DependentWWWAssetLoader();
        {
            CommonConst.StringBuffer.Length = 0;
            // The shared buffer is reset to length 0 before formatting. Type "gear" and name "box"
            // give "map/model/gear/box.unity3d".
            CommonConst.StringBuffer.AppendFormat("map/model/{0}/{1}.unity3d", prefabType, prefabName);
            string url = CommonProxy.GetAssetPath(CommonConst.StringBuffer.ToString());
            subLoader = BatchManager.instance.AddDependentLoaderToBatch(batchLoader, url, null, null, AssetPRI.DownloadPRI_High, false);
        }
        subLoader.MainLoader.assetParams.Clear();
        // The prop type is stored as the asset parameter. The completion handler rejects any
        // loader that carries no parameter.
        subLoader.MainLoader.assetParams.Add(prefabType);

        // If nothing was queued, the batch is cleared and never inserted.
        if (batchLoader.totalDependentAssetNumInQueue < 1)
        {
            WWWLoaderBatch.ClearBatch(batchLoader);
            return;
        }
        else
        {
            batchLoader.CmpInsertElementToBatch();
        }
    }

    public void LoadScenePrefabComplete(WWWLoaderBatch LoaderBatch)
    {
        // Incomplete, failed or empty batches return here without releasing the batch reference.
        if (LoaderBatch == null || !LoaderBatch.Flag_BatchHasCompleted || LoaderBatch._isErrorLoaderExist || LoaderBatch.dependentLoaderQueue == null)
        {
            return;
        }

        if (!WWWLoaderBatch.CheckBatchValid(LoaderBatch))
        {
            return;
        }

        int dependentLoaderCount = LoaderBatch.dependentLoaderQueue.Count;
        DependentWWWAssetLoader dependentLoader = null;

        for (int i = 0; i < dependentLoaderCount; i++)
        {
            dependentLoader = LoaderBatch.dependentLoaderQueue[i];
            // A loader without parameters stops processing of the whole batch. The reference is
            // still released once.
            if (dependentLoader == null || dependentLoader.MainLoader.assetParams == null || dependentLoader.MainLoader.assetParams.Count < 1)
            {
                LoaderBatch.BatchRefCount--;
                return;
            }

            WWWLoader loader = dependentLoader.GetMainAssetLoader();
            if (loader != null)
            {
                LoadScenePrefabAsset(ref loader);
            }
        }
        // One reference is released per processed batch.
        LoaderBatch.BatchRefCount--;
    }

    void LoadScenePrefabAsset(ref WWWLoader mainAssetLoader)
    {
        // The instance is created before matching, so it has to be destroyed if no pending entry
        // claims it.
        GameObject obj_tmp = mainAssetLoader.Instantiate() as GameObject;
        ScenePrefabInfo tinfo = new ScenePrefabInfo();
        // Match on name ignores case, and the first match still waiting for its load wins. With no
        // name match, tinfo keeps its default values and hashkey.
        bool nameMatched = false;
        bool keyMatched = false;
        // Example: pending keys {7}, and two entries both named "Tree" with keys 5 and 7. Key 5 is
        // skipped and key 7 is used.
        for (int i = 0; i < ScenePrefabInfoDic[nowSceneKey].Count; i++ )
        {
            if (obj_tmp.name.ToLower() == ScenePrefabInfoDic[nowSceneKey][i].prefabName.ToLower())
            {
                nameMatched = true;
                if (!keyMatched && mPendingPrefabKeys.Contains(ScenePrefabInfoDic[nowSceneKey][i].hashkey))
                {
                    tinfo = ScenePrefabInfoDic[nowSceneKey][i];
                    keyMatched = true;
                }
            }
        }
        if (nameMatched && !keyMatched)
        {
            // The prop left the area of interest before its load finished.
            GameObject.DestroyImmediate(obj_tmp);
            return;
        }
        mPendingPrefabKeys.Remove(tinfo.hashkey);

        // Dictionary.Add throws on an existing key. The pending check in onScenePrefabEnter keeps
        // one hashkey from being loaded twice.
        ScenePrefabMap.Add(tinfo.hashkey, obj_tmp);
        // The stored values are doubles narrowed to float. The world position is used unscaled
        // here, unlike the doubled AOI position.
        Vector3 tmpPosition = new Vector3((float)tinfo.prefabPosition_x, (float)tinfo.prefabPosition_y, (float)tinfo.prefabPosition_z);
        Quaternion tmpRotation = new Quaternion((float)tinfo.prefabRotation_x, (float)tinfo.prefabRotation_y, (float)tinfo.prefabRotation_z, (float)tinfo.prefabRotation_w);
        Vector3 tmpScale = new Vector3((float)tinfo.prefabScale_x, (float)tinfo.prefabScale_y, (float)tinfo.prefabScale_z);

        // The parent is set first, so position and rotation are applied as world values and the
        // scale relative to the scene root.
        obj_tmp.transform.parent = TerrainHelper.GetInstance().SceneRootTransform;
        obj_tmp.transform.position = tmpPosition;
        obj_tmp.transform.rotation = tmpRotation;
        obj_tmp.transform.localScale = tmpScale;

        //附加绑定脚本
        if (tinfo.attachedScript != null && tinfo.attachedScript.Count > 0)
        {
            try
            {
                foreach (AttachedScriptInfo info in tinfo.attachedScript.Values)
                {
                    //找到路径节点
                    Transform tmp = TerrainHelper.GetInstance().SceneRootTransform.Find(info.GameObjectPathName);
                    // The path is searched from the scene root, not from the new instance.
                    if (tmp != null)
                    {
                        //反射附加
                        Type t = Type.GetType(info.scriptName);
                        if (t == null)
                        {
                            string attachScriptName = string.Format("{0},x3dLogic", info.scriptName);
                            t = Type.GetType(attachScriptName, true);
                        }
                        if (t != null)
                        {
                            // The configured script must derive from GearParent for the setters
                            // below to work.
                            GearParent logicScript = tmp.gameObject.AddComponent(t) as GearParent;
                            //设置属性
                            foreach (var item in info.floatProp)
                            {
                                // Float properties are stored as doubles and narrowed here.
                                logicScript.SetFloatPropValue(item.Key, (float)item.Value);
                            }
                            foreach (var item in info.intProp)
                            {
                                logicScript.SetIntPropValue(item.Key, item.Value);
                            }
                            foreach (var item in info.boolProp)
                            {
                                logicScript.SetBoolPropValue(item.Key, item.Value);
                            }
                            foreach (var item in info.vector3Prop)
                            {
                                logicScript.SetVector3PropValue(item.Key, new Vector3((float)item.Value.x, (float)item.Value.y, (float)item.Value.z));
                            }
                        }
                    }
                    else
                    {
                        QLog.LogWarning("GameObject need attach script not found, gameobject path = {0} !", info.GameObjectPathName);
                    }
                }                
            }
            catch (Exception e)
            {
                // One exception skips the remaining scripts for this prop, but the prop itself
                // stays placed.
                QLog.LogWarning("Attach script exception {0}", e.ToString());
            }            
        }
    }
}

/*
 * Loads a scene's effect entries as AOI entities, creates each effect's object when its entity
 * enters the AOI range, and destroys it when it leaves. SceneFxMap, keyed by each entry's hashkey,
 * holds the live effects and stops the same id loading twice. The enter callback reads the entry
 * from mCurrentEffectInfoList, so SetCurrentEffectInfoList should select the same scene that
 * RegistSceneEffect registered. The static SceneEffectCount rises on each creation and falls on
 * each removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneEffectLoadManager: Singleton<SceneEffectLoadManager>
{
    //关卡特效info列表,由resourceManager调用
    public Dictionary<string, List<PrefabTransformInfoProto>> SceneEffectInfoList = new Dictionary<string, List<PrefabTransformInfoProto>>();
    public List<PrefabTransformInfoProto> mCurrentEffectInfoList;
    //已加载特效数量 目前除了人物模型 其他技能和场景模型都会计算进去
    public static int SceneEffectCount=0;
    private static Vector3 mPosition;
    private static Quaternion mRotation;
    private static Vector3 mScale;
    //特效aoi位置
    private static Vector2 aoiPos;
    //已加载特效fxMap
    private Dictionary<int, SceneFx> SceneFxMap = new Dictionary<int, SceneFx>();
    private string nowSceneKey;
    //重置场景后,需要重新为每个角色加载aoi回调
    public void RegistSceneEffect(string scenekey)
    {
        // Destroys any effects still loaded from the previous registration, so the map starts
        // empty for the new scene.
        ClearSceneEffect();
        nowSceneKey = scenekey;
        SceneEffectEnterAoi = onSceneEffectEnter;
        SceneEffectLeaveAoi = onSceneEffectLeave;
        // The delegates are kept in fields first so the same instances are the ones handed to the
        // AOI.
        Aoi.GetInstance().RegisterEnterCallBackDelegate(AoiType.SceneEffect, SceneEffectEnterAoi);
        Aoi.GetInstance().RegisterLeaveCallBackDelegate(AoiType.SceneEffect, SceneEffectLeaveAoi);
        //加载特效aoi大小
        Vector2 size = HardWareQuality.GetQualityInfo().mSceneEffectAoiRadis;
        // The AOI radius comes from the hardware quality settings, so it can differ between
        // devices.
        Aoi.GetInstance().SetRadis(AoiType.SceneEffect,size.x,size.y);
        List<PrefabTransformInfoProto> list;
        if (SceneEffectInfoList.TryGetValue(scenekey, out list)&&list!=null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                //fy和fz是反的，都*2，再反过来会有个偏移
                PrefabTransformInfoProto ptfip = list[i];
                // For example, px = 3 and pz = 5 give an AOI position of (10, 6).
                aoiPos.Set(ptfip.pz*2,ptfip.px*2);//不用理解为什么y,x是反的
                // This hashkey is the entity id that returns as type_id in the enter and leave
                // callbacks and keys SceneFxMap.
                int skey = ptfip.hashkey;
                Aoi.GetInstance().AddEntity(false, AoiType.SceneEffect, skey, aoiPos);
            }
        }
    }

    public void SetCurrentEffectInfoList(string sceneKey)
    {
        // If the key is missing, TryGetValue sets mCurrentEffectInfoList to null.
        SceneEffectInfoList.TryGetValue(sceneKey, out mCurrentEffectInfoList);
    }

    public void ClearSceneEffect()
    {
        // The loop only destroys effects, and the map is cleared afterwards, because removing
        // entries during enumeration would invalidate the enumerator.
        var enumerator = SceneFxMap.GetEnumerator();
        while (enumerator.MoveNext())
        {
            SceneFx sceneFx;
            if (SceneFxMap.TryGetValue(enumerator.Current.Key,out sceneFx))
            {
                sceneFx.Destroy();
            }
        }
        SceneFxMap.Clear();
    }

    public static bool FindId(int id, int type_id)
    {
        return id == type_id;
    }

    public Aoi.aoiDelegate SceneEffectEnterAoi;
    public Aoi.aoiDelegate SceneEffectLeaveAoi;

    public void onSceneEffectEnter(AoiType type,int type_id)
    {
        System.Predicate<PrefabTransformInfoProto> predicate=(ptfi=>
        {
            return ptfi.hashkey==type_id;
        });
        if (type==AoiType.SceneEffect)
        {
            // A repeated enter for an id that already has an effect is ignored, so each id keeps
            // at most one effect.
            if (SceneFxMap.ContainsKey(type_id))
            {
                return;
            }
            // The count rises before creation and is lowered again below if no GameObject comes
            // back.
            SceneEffectCount++;
            PrefabTransformInfoProto proto = mCurrentEffectInfoList.Find(predicate);
            SceneFx effect=CSceneFxManager.GetInstance().CreateSceneFx();
            mPosition.Set(proto.px, proto.py, proto.pz);
            mRotation.Set(proto.rx, proto.ry, proto.rz, proto.rw);
            mScale.Set(proto.sx, proto.sy, proto.sz);
            // The shared buffer is reset first so the path is just "SceneEffect/" plus the entry
            // name.
            CommonConst.StringBuffer.Length = 0;
            CommonConst.StringBuffer.AppendFormat("SceneEffect/{0}", proto.name);
            // Only the position goes to Create, and rotation and scale are applied to the
            // transform afterwards.
            effect.Create(CommonConst.StringBuffer.ToString(), mPosition, SceneFx.SceneFxType.PlayLoop, FxWeight.DestroyOnLoad, SceneEffectCreateSuccessCallBack);
            GameObject go = effect.GetGameobject();
            if (go == null)
            {
                effect.Destroy();
                SceneEffectCount--;
                return;
            }
            Transform transform = go.transform;
            transform.localRotation = mRotation;
            transform.localScale = mScale;
            // Assigning parent keeps the world pose, so the rotation and scale set above are what
            // appears in the world.
            transform.parent = TerrainHelper.GetInstance().SceneEffectRootTransform;
            // Only effects whose object was created are stored, and the earlier ContainsKey check
            // keeps Add from meeting a duplicate key.
            SceneFxMap.Add(type_id,effect);
        }
    }

    public void SceneEffectCreateSuccessCallBack(SceneFx fx)
    {
    }

    /// <summary>
    /// Makes sure the object has a MonoHelper and a MeshRenderer, hides its active children, and
    /// wires the visibility callbacks that show and hide those children.
    /// </summary>
    private void SetMonoHelper(GameObject go)
    {
        
        MonoHelper helper = (go.GetComponent("MonoHelper")) as MonoHelper;
        if (helper == null)
        {
            helper = go.AddComponent(typeof(MonoHelper)) as MonoHelper;
        }
        MeshRenderer rendr = go.GetComponent<MeshRenderer>();
        if (rendr == null)
        {
            go.AddComponent(typeof(MeshRenderer));
        }
        if (go.transform.childCount != 0)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject childGo = go.transform.GetChild(i).gameObject;
                if (childGo.activeSelf)
                {
                    childGo.SetActive(false);
                }
            }
        }
        helper.enabled = true;
        helper.OnBecameVisibleDelete = SceneEffectBecameVisible;
        helper.OnBecameInvisibleDelete = SceneEffectBecameInvisible;
    }

    /// <summary>
    /// Reactivates every inactive direct child when the object becomes visible.
    /// </summary>
    private void SceneEffectBecameVisible(GameObject go)
    {
        if (go.transform.childCount != 0)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject childGo = go.transform.GetChild(i).gameObject;
                if (!childGo.activeSelf)
                {
                    childGo.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Deactivates every active direct child when the object becomes invisible.
    /// </summary>
    private void SceneEffectBecameInvisible(GameObject go)
    {
        if (go.transform.childCount != 0)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject childGo = go.transform.GetChild(i).gameObject;
                if (childGo.activeSelf)
                {
                    childGo.SetActive(false);
                }
            }
        }
    }
    public void onSceneEffectLeave(AoiType type, int type_id)
    {
        if (type == AoiType.SceneEffect && SceneFxMap.ContainsKey(type_id))
        {
            SceneFx sceneFx;
            // The effect is destroyed only if it is non-null, but its entry is removed from the
            // map either way.
            if (SceneFxMap.TryGetValue(type_id,out sceneFx)&&sceneFx!=null)
            {
                sceneFx.Destroy();
            }
            SceneFxMap.Remove(type_id);
            // The count is never lowered below zero here.
            if (SceneEffectCount==0)
            {
                return;
            }
            SceneEffectCount--;
        }
    }
}

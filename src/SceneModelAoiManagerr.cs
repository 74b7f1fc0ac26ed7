/*
 * Defers creating scene models until they come into the area of interest tracked by Aoi.
 * RegistSceneModel resets earlier state, registers the enter and leave callbacks and calls
 * CreateSceneModel. That method walks the SceneModelInfoProto tree: entries with a child list
 * become group objects at once, and leaf entries become AOI entities with sequential ids and a
 * saved message. When an entity enters, onSceneModelEnter instantiates the prefab named by its
 * entry from SceneModelLoadManager, applies material, transform and lightmap data, and
 * static-batches the parent after every fifth model. When it leaves, the object is destroyed.
 * State lives in static maps that all instances share.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;
using ProtoBuf;


public class SceneModelAoiManagerr : Singleton<SceneModelAoiManagerr>
{
    /// <summary>
    /// AOI entity id to the entry and parent it was registered with; ids are unique because each
    /// comes from incrementing SceneModelCount.
    /// </summary>
    public static Dictionary<int, AoiSceneModelMsg> AoiSceneModelMsgList = new Dictionary<int, AoiSceneModelMsg>();
    /// <summary>
    /// AOI entity id to the object instantiated when it entered; the entry is removed when the
    /// entity leaves.
    /// </summary>
    public static Dictionary<int, GameObject> SceneModelList = new Dictionary<int, GameObject>();

    //prefab记数器
    private int SceneModelCount = 0;

    /// <summary>
    /// Reused for every AddEntity call instead of a new Vector2 per entry.
    /// </summary>
    private static Vector2 aoiPos;

    public Aoi.aoiDelegate SceneModelEnterAoi;
    public Aoi.aoiDelegate SceneModelLeaveAoi;

    // node实体,保存着曾经被合并的prefab个数
    private static Dictionary<String, int> combine_model_dic = new Dictionary<String, int>();

    public class AoiSceneModelMsg
    {
        public SceneModelInfoProto msi;// 模型信息
        public GameObject parent;
    }

    public SceneModelAoiManagerr()
    {
    }

    /// <summary>
    /// Leaf entries are registered, not instantiated, while entries with a child list become
    /// GameObjects at once and recurse. An entry named exactly "zudang01" is skipped together with
    /// its children.
    /// </summary>
    public void CreateSceneModel(List<SceneModelInfoProto> SceneInfoList, GameObject parent)
    {
        Vector3 pos = Vector3.zero;
        Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
        Vector3 scale = Vector3.zero;
        Vector4 offset = Vector4.zero;

        for (int i = 0; i < SceneInfoList.Count; i++)
        {
            SceneModelInfoProto info = SceneInfoList[i];
            List<SceneModelInfoProto> Temp_subSceneModelInfoList = info.sceneModelInfoList;

            if (info.name == "zudang01")
            {
                continue;
            }

            if (Temp_subSceneModelInfoList == null)
            {
                AoiSceneModelMsg msg = new AoiSceneModelMsg();
                msg.msi = info;
                msg.parent = parent;

                SceneModelCount++;
                //设置预设体坐标轴颠倒
                aoiPos.Set(info.pz * 2f, info.px * 2f);

                // The AOI point swaps and doubles the entry's own coordinates, so px 3 and pz 10
                // give (20, 6). No parent offsets are added, so a nested leaf uses only its own
                // values.
                Aoi.GetInstance().AddEntity(false, AoiType.ScenePrefab, SceneModelCount, aoiPos);
                AoiSceneModelMsgList.Add(SceneModelCount, msg);
            }
            else
            {
                GameObject node = new GameObject(info.name);
                pos.Set(info.px, info.py, info.pz);
                rotation.Set(info.rx, info.ry, info.rz, info.rw);
                scale.Set(info.sx, info.sy, info.sz);
                offset.Set(info.loffsetx, info.loffsety, info.loffsetz, info.loffsetw);

                // The transform is set before parenting, and assigning Transform.parent keeps the
                // world pose, so these values become the node's world position, rotation and
                // scale.
                node.transform.localPosition = pos;
                node.transform.localRotation = rotation;
                node.transform.localScale = scale;
                node.transform.parent = parent.transform;

                // An empty child list creates the node but no children.
                if ((Temp_subSceneModelInfoList != null) && (Temp_subSceneModelInfoList.Count != 0))
                {
                    CreateSceneModel(Temp_subSceneModelInfoList, node);
                }
            }

        }
    }

    public void RegistSceneModel(List<SceneModelInfoProto> SceneInfoList, GameObject parent)
    {
        ClearSceneModel();

        SceneModelEnterAoi = onSceneModelEnter;
        SceneModelLeaveAoi = onSceneModelLeave;

        Aoi.GetInstance().RegisterEnterCallBackDelegate(AoiType.ScenePrefab, SceneModelEnterAoi);
        Aoi.GetInstance().RegisterLeaveCallBackDelegate(AoiType.ScenePrefab, SceneModelLeaveAoi);
        Aoi.GetInstance().SetRadis(AoiType.ScenePrefab, 80f, 100f);

        CreateSceneModel(SceneInfoList, parent);
        QLog.Log("[key-path] [ChangeScene_second_step_scene_model] RegistSceneModel AOI");
    }

    /// <summary>
    /// Resets the maps and restarts ids at 1; objects already instantiated and entities already
    /// added to Aoi are not touched here.
    /// </summary>
    public void ClearSceneModel()
    {
        AoiSceneModelMsgList.Clear();
        SceneModelList.Clear();
        combine_model_dic.Clear();

        SceneModelCount = 0;
    }

    public void onSceneModelEnter(AoiType type, int type_id)
    {
        if (type == AoiType.ScenePrefab)
        {
            if (!AoiSceneModelMsgList.ContainsKey(type_id))
                return;
            SceneModelInfoProto data = AoiSceneModelMsgList[type_id].msi;
            GameObject parent = AoiSceneModelMsgList[type_id].parent;

            // The counter for a parent name rises on every enter, even when the prefab is missing
            // from mSceneModelDic, and parents that share a name share one counter.
            if (!combine_model_dic.ContainsKey(parent.name))
            {
                combine_model_dic.Add(parent.name, 1);
            }
            else
            {
                combine_model_dic[parent.name]++;
            }

            Vector3 pos = Vector3.zero;
            Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
            Vector3 scale = Vector3.zero;
            Vector4 offset = Vector4.zero;
            if (Singleton<SceneModelLoadManager>.GetInstance().mSceneModelDic.ContainsKey(data.name))
            {
                GameObject sceneModelPrefab = (GameObject)GameObject.Instantiate(Singleton<SceneModelLoadManager>.GetInstance().mSceneModelDic[data.name]);

                sceneModelPrefab.name = data.name;//去掉Clone
                Animation ani = sceneModelPrefab.GetComponent<Animation>();
                if (ani != null)
                {
                    GameObject.DestroyImmediate(ani, true);
                }
                if (Singleton<SceneModelLoadManager>.GetInstance().mSceneMatDic.ContainsKey(data.mat))
                {
                    sceneModelPrefab.GetComponent<MeshRenderer>().sharedMaterial = Singleton<SceneModelLoadManager>.GetInstance().mSceneMatDic[data.mat];
                }
                //设置参数
                pos.Set(data.px, data.py, data.pz);
                rotation.Set(data.rx, data.ry, data.rz, data.rw);
                scale.Set(data.sx, data.sy, data.sz);
                offset.Set(data.loffsetx, data.loffsety, data.loffsetz, data.loffsetw);

                // As in CreateSceneModel, the values are set before parenting, so they end up as
                // world values.
                sceneModelPrefab.transform.localPosition = pos;
                sceneModelPrefab.transform.localRotation = rotation;
                sceneModelPrefab.transform.localScale = scale;
                MeshRenderer mr = sceneModelPrefab.GetComponent<MeshRenderer>();
                if (mr != null)
                {
                    mr.lightmapTilingOffset = offset;
                    mr.lightmapIndex = data.lmindex;
                }
                sceneModelPrefab.transform.parent = parent.transform;
                // Add throws if the same id enters twice without a leave in between.
                SceneModelList.Add(type_id, sceneModelPrefab);
            }

            //5个合并为一组
            if (combine_model_dic[parent.name] == 5)
            {
                // Enters 1 to 4 under a parent only count; the fifth static-batches all of the
                // parent's current children and resets the count to 0.
                StaticBatchingUtility.Combine(parent);
                combine_model_dic[parent.name] = 0;
            }
        }
    }


    /// <summary>
    /// Destroys the entered object, at the end of the frame as GameObject.Destroy does, and forgets
    /// its id; the parent's combine counter is not lowered.
    /// </summary>
    public void onSceneModelLeave(AoiType type, int type_id)
    {
        if (type == AoiType.ScenePrefab && SceneModelList.ContainsKey(type_id))
        {
            GameObject t;
            if (SceneModelList.TryGetValue(type_id, out t))
            {
                GameObject.Destroy(t);
            }
            SceneModelList.Remove(type_id);
        }
    }
}

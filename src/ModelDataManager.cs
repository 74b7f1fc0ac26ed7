/// <summary>
/// Keeps every live ModelData under an int id from a wrapping counter, renting each one from a pool
/// and returning it on removal. Callers create models, link the GameObjects they spawn back to the
/// model id, and later resolve a hit object to its scene key through that link, for instance from a
/// screen-space raycast. Per-frame Update is forwarded to all models, while success callbacks
/// queued with AddDelayCallBackModel run in OnLateUpdate. It also records which models and spawn
/// entries wait on each asynchronously loaded material and notifies them when it returns, and holds
/// skin quality settings read from a Lua table.
/// </summary>
public class ModelDataManager : Singleton<ModelDataManager> {
  /// <summary>
  /// Live models by id; entries are added by CreateModelData and leave only through RemoveModelData
  /// or Clear.
  /// </summary>
  private System.Collections.Generic.Dictionary<int, ModelData> mModelMap;
  /// <summary>
  /// Ids whose success callback is deferred to the next OnLateUpdate; ids may repeat, and ids of
  /// removed models are skipped there.
  /// </summary>
  private System.Collections.Generic.List<int> mDelayCallBackModel;
  /// <summary>
  /// Maps a GameObject's hash code to the model id it belongs to; filled by LinkGameObject2Model
  /// and used to turn raycast hits back into models.
  /// </summary>
  private System.Collections.Generic.Dictionary<int, int> mObject2Model;
  private ObjectPool mModelDataPool;
  /// <summary>
  /// Scratch lists reused by GetHitEntitysByScreenPos so each query avoids allocating them; callers
  /// receive a fresh array copy.
  /// </summary>
  private System.Collections.Generic.List<int> mFilterLayers;
  private System.Collections.Generic.List<int> mHitResults;

  /// <summary>
  //用于异步线程下材质加载完提示外部骨骼已加载完成
  /// </summary>
  private System.Collections.Generic.Dictionary<string,
                  System.Collections.Generic.List<System
                      .Collections.Generic.KeyValuePair<int, string>>>
      mAsyncMaterialDic;

  public ModelDataManager() {
    Init();
  }

  /// <summary>
  /// Every collection and the pool are replaced, so calling Init again drops all models, links and
  /// pending callbacks without returning them; the id counter is not reset.
  /// </summary>
  public void Init() {
    mModelMap = new System.Collections.Generic.Dictionary<int, ModelData>();
    mDelayCallBackModel = new System.Collections.Generic.List<int>();
    mObject2Model =
        new System.Collections.Generic.Dictionary<int, int>();
    mModelDataPool = new ObjectPool();
    mModelDataPool.Initialize(typeof(ModelData), null, 25, 50);
    mFilterLayers = new System.Collections.Generic.List<int>(3);
    mHitResults = new System.Collections.Generic.List<int>(3);
    mAsyncMaterialDic =
        new System.Collections.Generic
            .Dictionary<
                string,
                System.Collections.Generic.List<
                    System.Collections.Generic.KeyValuePair<int, string>>>();
    mSkinQualityConfig = new System.Collections.Generic
                             .Dictionary<string, UnityEngine.SkinQuality>();
  }

  /// <summary>
  /// Skin quality per role category; empty until ReadModelDataSkinQuality fills its five keys.
  /// </summary>
  [DoNotToLua]
  public System.Collections.Generic.Dictionary<string, UnityEngine.SkinQuality>
      mSkinQualityConfig;
  [DoNotToLua]
  public void ReadModelDataSkinQuality() {
    try {
      LuaInterface.LuaTable luaModelDataConfig =
          Singleton<LuaScriptMgr>.Instance.GetLuaTable("SkinQualityConfig");
      mSkinQualityConfig["MainRole"] = (UnityEngine.SkinQuality)System.Convert.ToInt16(
              luaModelDataConfig["MainRole"]);
      mSkinQualityConfig["OtherRole"] = (UnityEngine.SkinQuality)System.Convert.ToInt16(
              luaModelDataConfig["OtherRole"]);
      mSkinQualityConfig["NPC"] =
          (UnityEngine.SkinQuality)System.Convert.ToInt16(
              luaModelDataConfig["NPC"]);
      mSkinQualityConfig["Monster"] = (UnityEngine.SkinQuality)System.Convert.ToInt16(
              luaModelDataConfig["Monster"]);
      mSkinQualityConfig["Mount"] = (UnityEngine.SkinQuality)System.Convert.ToInt16(
              luaModelDataConfig["Mount"]);

      luaModelDataConfig.Dispose();

    } catch (System.Exception e) {
      mSkinQualityConfig["MainRole"] = UnityEngine.SkinQuality.Bones2;
      mSkinQualityConfig["OtherRole"] = UnityEngine.SkinQuality.Bone1;
      mSkinQualityConfig["NPC"] = UnityEngine.SkinQuality.Bone1;
      mSkinQualityConfig["Monster"] = UnityEngine.SkinQuality.Bone1;
      mSkinQualityConfig["Mount"] = UnityEngine.SkinQuality.Bone1;
      QLog.LogWarning(
          " ReadModelDataSkinQuality error , {0} ", e);
    }
  }

  ~ModelDataManager() {}

  public static ModelDataManager GetInstance() {
    return Singleton<ModelDataManager>.GetInstance();
  }

  /// <summary>
  /// Only the id map is emptied; object links, queued callbacks and the pool keep their contents.
  /// </summary>
  public void Clear() { mModelMap.Clear(); }

  public void OnUpdate() {
    foreach (var pair in mModelMap) {
      pair.Value.Update();
    }
  }

  /// <summary>
  /// Only the ids present when the loop starts are handled and then removed, so ids queued by a
  /// callback during this pass wait for the next frame. Ids whose model was removed meanwhile are
  /// dropped silently.
  /// </summary>
  public void OnLateUpdate() {
    int count = mDelayCallBackModel.Count;
    if (count > 0) {
      for (int i = 0; i < count; ++i) {
        ModelData mta = GetModelData(mDelayCallBackModel[i]);
        if (mta != null && !mta.Equals(null)) {
          mta.DoSucCallBack();
        }
      }
      mDelayCallBackModel.RemoveRange(0, count);
    }
  }

  private int mIdCount;

  /// <summary>
  /// Ids run 1, 2, and so on up to int.MaxValue; there the counter resets to 0 and the next id is 1
  /// again, so an id can only clash with a model that outlived a full wrap.
  /// </summary>
  private int GetNextId() {
    if (mIdCount >= int.MaxValue) {
      mIdCount = 0;
    }
    ++mIdCount;
    return mIdCount;
  }

  /// <summary>
  /// The shorter overloads pass useDummyRes false and no dummy callback.
  /// </summary>
  public ModelData CreateModelData(int sceneKey, EntityType eType,
      LuaInterface.LuaFunction sucCallBack, VisualPropertyInfo vpi) {
    return CreateModelData(sceneKey, eType, sucCallBack, vpi, false);
  }

  public ModelData CreateModelData(int sceneKey, EntityType eType,
      LuaInterface.LuaFunction sucCallBack, VisualPropertyInfo vpi,
      bool useDummyRes) {
    return CreateModelData(sceneKey, eType, sucCallBack, vpi, useDummyRes,
                           null);
  }

  public ModelData CreateModelData(int sceneKey, EntityType eType,
      LuaInterface.LuaFunction sucCallBack, VisualPropertyInfo vpi,
      bool useDummyRes, LuaInterface.LuaFunction dummyResSucCallBack) {
    if (vpi == null) {
      QLog.LogWarning("Create ModelData Failed, VisualPropertyInfo is Null !!!");
      return null;
    }
    int id = GetNextId();
    // A clash after wrap-around keeps the older model and returns null with a warning instead of
    // replacing it.
    ModelData mda = GetModelData(id);
    if (mda == null) {
      // The model enters the map before SetInitData, so it is already findable by id while it
      // initialises.
      mda = mModelDataPool.RentObject() as ModelData;

      mModelMap.Add(id, mda);
      mda.SetInitData(id, sceneKey, eType, sucCallBack, vpi, useDummyRes,
                      dummyResSucCallBack);
      return mda;
    } else {
      QLog.LogWarning(
          "A same id model already exist, please check it!!!, id={0},scenekey={1}, eType={2}, new:{3}, old:{4}",
          id, sceneKey, eType, vpi.GetInfo(), mda.GetVisualInfo());
      return null;
    }
  }

  /// <summary>
  /// The id is not checked here; OnLateUpdate resolves it later and skips it if the model is gone.
  /// </summary>
  public void AddDelayCallBackModel(int id) { mDelayCallBackModel.Add(id); }

  /// <summary>
  /// Unlinks the model's spawned object, drops the id and gives the object back to the pool by its
  /// hash code; returns false for an unknown id.
  /// </summary>
  public bool RemoveModelData(int id) {
    if (mModelMap.ContainsKey(id)) {
      ModelData mda = mModelMap[id];
      UnLinkGameObject2Model(mda.GetInstance().InstanceObject);
      mModelMap.Remove(id);
      mModelDataPool.GiveBackObject(mda.GetHashCode());
      return true;
    }
    return false;
  }

  public ModelData GetModelData(int id) {
    ModelData mda;
    if (mModelMap.TryGetValue(id, out mda)) {
      return mda;
    }
    return null;
  }

  public void LinkGameObject2Model(UnityEngine.GameObject go, int id) {
    // Only the first id linked to a GameObject is kept; relinking the same object has no effect
    // until UnLinkGameObject2Model removes it.
    if (!mObject2Model.ContainsKey(go.GetHashCode())) {
      mObject2Model.Add(go.GetHashCode(), id);
    }
  }

  public void UnLinkGameObject2Model(UnityEngine.GameObject go) {
		if (go != null)
		{
			mObject2Model.Remove(go.GetHashCode());
		}
  }

  /// <summary>
  /// Succeeds only when the object is linked and its model is still registered; otherwise sceneKey
  /// gets the fixed fallback value and false is returned.
  /// </summary>
  public bool GetSceneKeyByObject(UnityEngine.GameObject go, out int sceneKey) {
    if (go != null) {
      int id = -1;
      if (mObject2Model.TryGetValue(go.GetHashCode(), out id)) {
        ModelData mda = GetModelData(id);
        if (mda != null) {
          sceneKey = mda.GetSceneKey();
          return true;
        }
      }
    }
    sceneKey = -100100000;
    return false;
  }

  /// <summary>
  /// Returns null for a null object, an unlinked object or a model already removed.
  /// </summary>
  public ModelData GetModelDataByObject(UnityEngine.GameObject go) {
    ModelData model = null;
    if (go != null) {
      int id = -1;
      if (mObject2Model.TryGetValue(go.GetHashCode(), out id)) {
        model = GetModelData(id);
      }
    }
    return model;
  }

  /// <summary>
  /// Casts an unbounded ray from the main camera through the screen point and collects the scene
  /// key of every hit object linked to a model. Layers listed in layers are excluded, not selected.
  /// Only the collider's own GameObject is looked up, so a model with several linked hit colliders
  /// yields its key more than once. Order follows RaycastAll, which is not sorted by distance; with
  /// no main camera the result is empty.
  /// </summary>
  public int[] GetHitEntitysByScreenPos(UnityEngine.Vector3 pos,
      int[] layers) {
    mHitResults.Clear();
    if (UnityEngine.Camera.main == null) {
      return mHitResults.ToArray();
    }
    mFilterLayers.Clear();
    mFilterLayers.AddRange(layers);

    UnityEngine.Ray screenRay =
        UnityEngine.Camera.main.ScreenPointToRay(pos);
    UnityEngine.RaycastHit[] allHits =
        UnityEngine.Physics.RaycastAll(screenRay, float.PositiveInfinity);
    for (int i = 0; i < allHits.Length; ++i) {
      if (allHits[i].collider == null || allHits[i].collider.gameObject == null)
        continue;
      UnityEngine.GameObject go = allHits[i].collider.gameObject;
      if (mFilterLayers.Contains(go.layer)) continue;
      int sk;
      if (GetSceneKeyByObject(go, out sk)) {
        mHitResults.Add(sk);
      }
    }

    return mHitResults.ToArray();
  }

  public void SetModelDefaultResPath(EntityType etype, string path) {
    ObjectSpawn.SetDefaultDummyResPath(etype, path);
  }

  public void SetModelResPath(EntityType etype, string path) {
    ObjectSpawn.SetResPath(etype, path);
  }

  /// <summary>
  /// These cache and strategy calls pass straight through to CharacterSpawnManager.
  /// </summary>
  public void ManualClearAllCache(bool clearInstancePool, bool clearTemplate) {
    Singleton<CharacterSpawnManager>.GetInstance().ManualClearAllCache(
        clearInstancePool, clearTemplate);
  }

  public void SetClearTemplateStrategy(bool clearBone, bool clearAnim,
      bool clearPlayerMesh, bool clearMat, bool clearItemMesh,
      bool clearCommTex) {
    Singleton<CharacterSpawnManager>.GetInstance().SetClearTemplateStrategy(
        clearBone, clearAnim, clearPlayerMesh, clearMat, clearItemMesh,
        clearCommTex);
  }

  public void ManualClearMaterialCache(string keyName) {
    Singleton<CharacterSpawnManager>.GetInstance().ManualClearMaterialCache(
        keyName);
  }

  [DoNotToLua]
  public bool AddAsyncMaterial(string keyName, int id, string managerKey) {
    if (!mAsyncMaterialDic.ContainsKey(keyName)) {
      mAsyncMaterialDic[keyName] = new System.Collections.Generic.List<
          System.Collections.Generic.KeyValuePair<int, string>>(3);
    }

    var list = mAsyncMaterialDic[keyName];
    for (int i = 0; i < list.Count; ++i) {
      var pair = list[i];
      if (id == pair.Key && managerKey == pair.Value) {
        return false;
      }
    }
    mAsyncMaterialDic[keyName].Add(new System.Collections.Generic
                                       .KeyValuePair<int, string>(id, managerKey));
    return true;
  }

  [DoNotToLua]
  public void AsyncMaterialBack(string keyName) {
    if (mAsyncMaterialDic.ContainsKey(keyName)) {
      var list = mAsyncMaterialDic[keyName];
      for (int i = 0; i < list.Count; ++i) {
        var pair = list[i];
        int mID = pair.Key;
        string mKey = pair.Value;

        if (Singleton<CharacterSpawnManager>.GetInstance().HaveNpcSpawnData(
                mKey)) {
          SpawnData sData =
              Singleton<CharacterSpawnManager>.GetInstance().GetNpcSpawnData(
                  mKey);
          sData.SetSpawnStatus(SpawnData.SpawnStatus.READY);
        }

        ModelData mda = ModelDataManager.GetInstance().GetModelData(mID);
        if (mda != null && mda.mObjectSpawn != null) {
          mda.mObjectSpawn.AddCompleteThreadMatCount();
        }
      }
      mAsyncMaterialDic.Remove(keyName);
    }
  }

  [DoNotToLua]
  public void ClearAllAsyncMat() {
    // Drops every waiter without notifying it.
    mAsyncMaterialDic.Clear();
  }
}

/*
 * Tracks 2D areas of interest between watcher and marker entities and raises Lua and C# enter and
 * leave callbacks keyed by the marker's type. When enabled, each OnUpdate first settles hot pairs,
 * meaning markers near a watcher but outside its enter radius. It then removes markers beyond the
 * leave radius from interest lists, sorts entities into moving and static groups, and tests each
 * moving group against the others; static-against-static pairs are never retested. Each entity's
 * mode holds the Move, Hot and Interest bits. Markers carrying Hot or Interest are left out of
 * pair generation, and since Interest belongs to the marker, a marker sits in at most one
 * watcher's list. All distances are compared squared.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;


public class Aoi : Singleton<Aoi>
{
    public delegate void aoiDelegate(AoiType type, int typeid);
    /// <summary>
    /// Bit flags combined in Entity.mode, so an entity can carry several of them at once.
    /// </summary>
    static int Move = 1, Hot = 2, Interest = 4;

    bool mEnabled;

    class Entity
    {
        public int id;
        public AoiType type;
        public int typeId;
        /// <summary>
        /// Raised by ChangeType. Hot pairs record both versions when they are created, and
        /// FlushPair drops any pair whose versions no longer match.
        /// </summary>
        public int version;
        public int mode;
        public bool isWatcher;
        /// <summary>
        /// lastPos is the position where Move was last set; curPos follows every EntityUpdate.
        /// </summary>
        public Vector2 curPos, lastPos;
    }
    struct EntityPair
    {
        public Entity watcher;
        public Entity marker;
        public int watcherVersion;
        public int markerVersion;
    }

    float mDefaultEnterRadis;
    float mDefaultLeaveRadis;
    float mMinEnterRadis;
    /// <summary>
    /// These lists are indexed by (int)AoiType and hold squared radii.
    /// </summary>
    List<float> mAoiEnterRadis2List;
    List<float> mAoiLeaveRadis2List;
    List<float> mHotRadis2List;
    /// <summary>
    /// The squared distance an entity must drift from lastPos before it counts as moving again. It
    /// is a quarter of the smallest squared enter radius: with the default 39, 1521 × 0.25 =
    /// 380.25, or 19.5 units.
    /// </summary>
    float mMoveRadis2;
    float mHotFactor;
    float mMoveFactor;         

    Dictionary<int, Entity> mEntityMap;
    /// <summary>
    /// Maps each watcher to the markers that came inside its enter radius and have not yet left
    /// through its leave radius.
    /// </summary>
    Dictionary<Entity, List<Entity>> mWatcherInterestMap;
    /// <summary>
    /// Holds markers between the enter radius and the hot radius of a watcher. They are rechecked
    /// on every update until they enter, leave the hot radius or go stale.
    /// </summary>
    List<EntityPair> mHotEntityPair;

    List<Entity> mStaticWatcher;
    List<Entity> mMoveWatcher;
    List<Entity> mStaticMarker;
    List<Entity> mMoveMarker;

    // temporary
    List<Entity> mTmpDelList2;

    Dictionary<AoiType, LuaFunction> mEnterCallBackMap;
    Dictionary<AoiType, LuaFunction> mLeaveCallBackMap;

    Dictionary<AoiType, aoiDelegate> mEnterCallBackDelegateMap;
    Dictionary<AoiType, aoiDelegate> mLeaveCallBackDelegateMap;

    public Aoi()
    {
        mEntityMap = new Dictionary<int, Entity>();
        mWatcherInterestMap = new Dictionary<Entity, List<Entity>>();
        mEnterCallBackMap = new Dictionary<AoiType, LuaFunction>();
        mLeaveCallBackMap = new Dictionary<AoiType, LuaFunction>();
        mEnterCallBackDelegateMap = new Dictionary<AoiType, aoiDelegate>();
        mLeaveCallBackDelegateMap = new Dictionary<AoiType, aoiDelegate>();
        mHotEntityPair = new List<EntityPair>();
        mStaticWatcher = new List<Entity>();
        mMoveWatcher = new List<Entity>();
        mStaticMarker = new List<Entity>();
        mMoveMarker = new List<Entity>();
        mTmpDelList2 = new List<Entity>();
        // Sets the defaults to enter 39 and leave 45. The wider leave radius keeps a marker near
        // the border from entering and leaving repeatedly.
        InitRadis(39.0f, 45.0f);
    }

    public static Aoi GetInstance()
    {
        return Singleton<Aoi>.GetInstance();
    }

    public void OnUpdate()
    {
        if (!mEnabled)
        {
            return;
        }
        FlushPair();
        // FlushInterestEntity must run before DistributeEntity because it reads the Move bits that
        // DistributeEntity clears. Swapping the two would hide leaves.
        FlushInterestEntity();
        DistributeEntity();
        // Static watchers against static markers are not compared, because nothing changed between
        // them since the last test.
        GenPairList(mStaticWatcher, mMoveMarker);
        GenPairList(mMoveWatcher, mStaticMarker);
        GenPairList(mMoveWatcher, mMoveMarker);
    }

    public void SetEnable(bool flag)
    {
        mEnabled = flag;
    }

    /// <summary>
    /// init by enterRadis and leaveRadis
    /// leaveRadis must be greater than enterRadis
    /// otherwise it'll conflict with AOI distribution
    /// </summary>
    /// <param name="enterRadis"></param>
    /// <param name="leaveRadis"></param>
    void InitRadis(float enterRadis, float leaveRadis)
    {
        // Six zero slots are created first so that indexing by type works.
        int maxTypeID = 6;
        mAoiEnterRadis2List = new List<float>(maxTypeID);
        mAoiLeaveRadis2List = new List<float>(maxTypeID);
        mHotRadis2List = new List<float>(maxTypeID);
        mDefaultEnterRadis = enterRadis;
        mDefaultLeaveRadis = leaveRadis;
        float  enterRadis2 = mDefaultEnterRadis * mDefaultEnterRadis;
        float leaveRadis2 = mDefaultLeaveRadis * mDefaultLeaveRadis;
        mMinEnterRadis = mDefaultEnterRadis;
        mHotFactor = 2.5f;
        mMoveFactor = 0.25f;
        mMoveRadis2 = enterRadis2 * mMoveFactor;        
        for (int i = 0; i < maxTypeID; ++i)
        {
            mAoiEnterRadis2List.Add(0);
            mAoiLeaveRadis2List.Add(0);
            mHotRadis2List.Add(0);
        }
        foreach (AoiType type in System.Enum.GetValues(typeof(AoiType)))
        {
            mAoiEnterRadis2List.Insert((int)type, enterRadis2);
            mAoiLeaveRadis2List.Insert((int)type, leaveRadis2);
            mHotRadis2List.Insert((int)type, enterRadis2 * mHotFactor);
        }
        foreach (Entity entity in mEntityMap.Values)
        {
            if (entity.isWatcher)
            {
                entity.mode |= Move;
            }
        }
    }

    public void SetRadis(AoiType type, float enterRadis, float leaveRadis)
    {
        // If either radius is negative, the whole call is ignored.
        if (enterRadis >= 0 && leaveRadis >= 0)
        {
            mAoiEnterRadis2List[(int)type] = enterRadis * enterRadis;
            mAoiLeaveRadis2List[(int)type] = leaveRadis * leaveRadis;
            mHotRadis2List[(int)type] = enterRadis * enterRadis * mHotFactor;
            // mMinEnterRadis only ever decreases, so raising radii never enlarges the move
            // threshold. With enterRadis 20, mMoveRadis2 becomes 400 × 0.25 = 100, a drift of 10
            // units.
            if (enterRadis < mMinEnterRadis)
            {
                mMinEnterRadis = enterRadis;
                mMoveRadis2 = mMinEnterRadis * mMinEnterRadis * mMoveFactor;
            }

            // Every watcher is flagged Move, so the next update compares it again against all
            // eligible markers using the new radii.
            foreach (Entity entity in mEntityMap.Values)
            {
                if (entity.isWatcher)
                {
                    entity.mode |= Move;
                }
            }
        }
    }

    /// <summary>
    /// Types that index past the list fall back to the default radius, squared.
    /// </summary>
    float GetEnterRadis2(AoiType type)
    {
        if (mAoiEnterRadis2List.Count > (int)type)
        {
            return mAoiEnterRadis2List[(int)type];
        }
        return mDefaultEnterRadis * mDefaultEnterRadis;
    }

    float GetLeaveRadis2(AoiType type)
    {
        if (mAoiLeaveRadis2List.Count > (int)type)
        {
            return mAoiLeaveRadis2List[(int)type];
        }
        return mDefaultLeaveRadis * mDefaultLeaveRadis;
    }

    float GetHotRadis2(AoiType type)
    {
        if (mHotRadis2List.Count > (int)type)
        {
            return mHotRadis2List[(int)type];
        }
        // 2.5 matches the mHotFactor that InitRadis sets.
        return mDefaultEnterRadis * mDefaultEnterRadis * 2.5f;
    }

    float Dist(Vector2 pos1, Vector2 pos2)
    {
        // Squared distance avoids a square root; every radius it is compared with is squared as
        // well.
        return Vector2.SqrMagnitude(pos1 - pos2);
    }

    float Dist(Entity a, Entity b)
    {
        return Vector2.SqrMagnitude(a.curPos - b.curPos);
    }

    bool IsNear(Vector2 pos1, Vector2 pos2)
    {
        return Dist(pos1, pos2) <= mMoveRadis2;
    }

    public void ClearAll()
    {
        mEntityMap.Clear();
        mWatcherInterestMap.Clear();
        mHotEntityPair.Clear();
    }

    int CreateId(AoiType type, int typeId)
    {
        // Packs the type into the high digits: type 3 with typeId 42 gives 30000042. Because of
        // the modulus, typeIds 42 and 10000042 of the same type share one id.
        return (int)type * 10000000 + typeId % 10000000;
    }

    public int AddEntity(bool isWatcher, AoiType type, int typeId, Vector2 pos)
    {
        int id = CreateId(type, typeId);
        // An existing id keeps its entity unchanged, including its position and role, and the same
        // id is returned.
        if (!mEntityMap.ContainsKey(id))
        {
            Entity entity = new Entity();
            entity.id = id;
            entity.curPos = pos;
            entity.lastPos = pos;
            entity.isWatcher = isWatcher;
            entity.type = type;
            entity.typeId = typeId;
            // A new entity starts with Move, so it is compared on the next enabled update.
            entity.mode = Move;
            mEntityMap[id] = entity;
        }
        return id;
    }

    public void DelEntity(AoiType type, int typeId)
    {
        int id = CreateId(type, typeId);
        Entity entity;
        if (mEntityMap.TryGetValue(id, out entity))
        {
            if (entity.isWatcher)
            {
                if (mWatcherInterestMap.ContainsKey(entity))
                {
                    // Releasing a watcher raises a leave callback for each marker in its list.
                    ReleaseInterestList(entity);
                }
                for (int i = mHotEntityPair.Count - 1; i >= 0; --i)
                {
                    EntityPair pair = mHotEntityPair[i];
                    if (pair.watcher.id == id)
                    {
                        // The marker loses Hot and gains Move, so DistributeEntity picks it up
                        // again for other watchers.
                        pair.marker.mode = (pair.marker.mode & (~Hot)) | Move;
                        mHotEntityPair.RemoveAt(i);
                    }
                }
            }
            else
            {
                // The search stops at the first list containing the marker, since Interest keeps
                // it in one list. This path raises no leave callback.
                foreach (Entity watcher in mWatcherInterestMap.Keys)
                {
                    List<Entity> markerList = mWatcherInterestMap[watcher];
                    bool isFound = false;
                    for (int i = 0; i < markerList.Count; ++i)
                    {
                        Entity marker = markerList[i];
                        if (marker.id == id)
                        {
                            markerList.RemoveAt(i);
                            isFound = true;
                            break;
                        }
                    }
                    if (isFound)
                    {
                        break;
                    }
                }
                for (int i = mHotEntityPair.Count - 1; i >= 0; --i)
                {
                    EntityPair pair = mHotEntityPair[i];
                    if (pair.marker.id == id)
                    {
                        // All hot pairs holding this marker are removed before the entity leaves
                        // the map.
                        mHotEntityPair.RemoveAt(i);
                    }
                }
            }
            mEntityMap.Remove(id);
        }
    }

    public void RegisterEnterCallBack(AoiType type, LuaFunction cb)
    {
        mEnterCallBackMap[type] = cb;
    }

    public void RegisterLeaveCallBack(AoiType type, LuaFunction cb)
    {
        mLeaveCallBackMap[type] = cb;
    }

    public void RegisterEnterCallBackDelegate(AoiType type, aoiDelegate dg)
    {
        mEnterCallBackDelegateMap[type] = dg;
    }

    public void RegisterLeaveCallBackDelegate(AoiType type, aoiDelegate dg)
    {
        mLeaveCallBackDelegateMap[type] = dg;
    }

    public void EntityUpdate(int id, Vector2 pos)
    {
        Entity entity;
        if (mEntityMap.TryGetValue(id, out entity))
        {
            entity.curPos = pos;
            // Small moves update curPos but not lastPos, so drift builds up until it passes
            // mMoveRadis2. With the defaults, a marker that moves 5 units per update is flagged on
            // the fourth update.
            if (!IsNear(pos, entity.lastPos))
            {
                entity.lastPos = pos;
                entity.mode |= Move;
            }
        }
    }

    /// <summary>
    /// Takes the packed id returned by AddEntity rather than a type and typeId.
    /// </summary>
    public void ChangeType(int id, bool isWatcher)
    {
        Entity entity;
        if (mEntityMap.TryGetValue(id, out entity))
        {
            if (entity.isWatcher != isWatcher)
            {
                if (entity.isWatcher)
                {
                    ReleaseInterestList(entity);
                }
                else
                {
                    // A marker is removed from the single watcher list that holds it, and its
                    // leave callback fires.
                    ReleaseMarker(entity);
                }
                entity.isWatcher = isWatcher;
                // The version bump invalidates hot pairs; interest lists are released above.
                entity.version += 1;
                entity.mode |= Move;
            }
        }
    }

    void ReleaseInterestList(Entity watcher)
    {
        List<Entity> markerList;
        if (mWatcherInterestMap.TryGetValue(watcher, out markerList))
        {
            // The watcher is removed from the map before its markers are released.
            mWatcherInterestMap.Remove(watcher);
            for (int i = 0; i < markerList.Count; ++i)
            {
                DelFromInterestList(watcher, markerList[i]);
                // Released markers get Move so that another watcher can take them on the next
                // update.
                markerList[i].mode |= Move;
            }
        }
    }

    void ReleaseMarker(Entity marker)
    {
        foreach (KeyValuePair<Entity, List<Entity>> kvPair in mWatcherInterestMap)
        {
            if (kvPair.Value.Remove(marker))
            {
                DelFromInterestList(kvPair.Key, marker);
                return;
            }
        }
    }

    void DistributeEntity()
    {
        mMoveWatcher.Clear();
        mStaticWatcher.Clear();
        mMoveMarker.Clear();
        mStaticMarker.Clear();
        foreach(KeyValuePair<int, Entity> kvPair in mEntityMap)
        {
            Entity entity = kvPair.Value;
            int mode = entity.mode;
            if (entity.isWatcher)
            {
                // The Move bit is used up here, so an entity is tested as moving for this update
                // only unless it moves again.
                if ((mode & Move) != 0)
                {
                    mMoveWatcher.Add(entity);
                    entity.mode = entity.mode & (~Move);
                }
                else
                {
                    mStaticWatcher.Add(entity);
                }
            }
            else
            {
                // Markers held in a hot pair or an interest list are left to FlushPair and
                // FlushInterestEntity instead.
                if ((mode & Hot) == 0 && (mode & Interest) == 0)
                {
                    if ((mode & Move) != 0)
                    {
                        mMoveMarker.Add(entity);
                        entity.mode = entity.mode & (~Move);
                    }
                    else
                    {
                        mStaticMarker.Add(entity);
                    }
                }
            }
        }
    }

    void AddToInterestList(Entity watcher, Entity marker)
    {
        // A marker already in an interest list is not added again and fires no second enter.
        if ((marker.mode & Interest) != 0)
        {
            return;
        }
        marker.mode |= Interest;

        List<Entity> markerList;
        if (!mWatcherInterestMap.TryGetValue(watcher, out markerList))
        {
            markerList = new List<Entity>();
            mWatcherInterestMap[watcher] = markerList;
        }
        markerList.Add(marker);
        LuaFunction cb;
        // Callbacks are looked up by the marker's type; the Lua callback runs before the C#
        // delegate.
        if (mEnterCallBackMap.TryGetValue(marker.type, out cb))
        {
            if (cb != null)
            {
                cb.Call(marker.type, marker.typeId);
            }
        }
        aoiDelegate dg;
        if (mEnterCallBackDelegateMap.TryGetValue(marker.type, out dg))
        {
            if (dg != null)
            {
                dg(marker.type, marker.typeId);
            }
        }
    }

    void DelFromInterestList(Entity watcher, Entity marker)
    {
        // Only the flag and the callbacks are handled here; callers remove the marker from the
        // list themselves.
        marker.mode = marker.mode & (~Interest);
        LuaFunction cb;
        if (mLeaveCallBackMap.TryGetValue(marker.type, out cb))
        {
            if (cb != null)
            {
                cb.Call(marker.type, marker.typeId);
            }
        }
        aoiDelegate dg;
        if (mLeaveCallBackDelegateMap.TryGetValue(marker.type, out dg))
        {
            if (dg != null)
            {
                dg(marker.type, marker.typeId);
            }
        }
    }

    void AddToHotList(Entity watcher, Entity marker)
    {
        // Hot keeps the marker out of pair generation while FlushPair rechecks it. The recorded
        // versions let FlushPair discard the pair after either side's ChangeType.
        marker.mode |= Hot;
        EntityPair pair;
        pair = new EntityPair();
        pair.watcher = watcher;
        pair.marker = marker;
        pair.watcherVersion = watcher.version;
        pair.markerVersion = marker.version;
        mHotEntityPair.Add(pair);
    }

    void GenPair(Entity watcher, Entity marker)
    {
        float dist = Dist(watcher, marker);
        // Splits distance into three bands. With the defaults, enter² is 1521 and hot² is 3802.5:
        // a squared distance of 1000 enters the list, 3000 becomes a hot pair and 5000 is ignored.
        if (dist < GetEnterRadis2(marker.type))
        {
            AddToInterestList(watcher, marker);
        }
        else if (dist < GetHotRadis2(marker.type))
        {
            AddToHotList(watcher, marker);
        }
        else
        {
            return;
        }
    }

    void GenPairList(List<Entity> watcherList, List<Entity> markerList)
    {
        // Every watcher is tested against every marker, so the cost grows with the product of the
        // two list sizes.
        for (int i = 0; i < watcherList.Count; ++i)
        {
            for (int j = 0; j < markerList.Count; ++j)
            {
                Entity watcher = watcherList[i];
                Entity marker = markerList[j];
                GenPair(watcher, marker);
            }
        }
    }

    void FlushPair()
    {
        for (int i = mHotEntityPair.Count - 1; i >= 0; --i)
        {
            EntityPair pair = mHotEntityPair[i];
            // A version mismatch means one side changed role since the pair was made.
            if (pair.watcher.version != pair.watcherVersion || pair.marker.version != pair.markerVersion)
            {
                pair.marker.mode = pair.marker.mode & (~Hot);
                mHotEntityPair.RemoveAt(i);
                continue;
            }
            // The marker has already joined an interest list through another pair.
            if ((pair.marker.mode & Interest) != 0)
            {
                pair.marker.mode = pair.marker.mode & (~Hot);
                mHotEntityPair.RemoveAt(i);
                continue;
            }
            float dist = Dist(pair.watcher, pair.marker);
            // Beyond the hot radius the pair is dropped, and the marker is eligible for
            // distribution again.
            if (dist > GetHotRadis2(pair.marker.type))
            {
                pair.marker.mode = pair.marker.mode & (~Hot);
                mHotEntityPair.RemoveAt(i);
                continue;
            }
            else if (dist < GetEnterRadis2(pair.marker.type))
            {
                // Inside the enter radius the hot pair is promoted to interest. Pairs still
                // between the two radii stay for the next update.
                AddToInterestList(pair.watcher, pair.marker);
                pair.marker.mode = pair.marker.mode & (~Hot);
                mHotEntityPair.RemoveAt(i);
                continue;
            }
        }
    }

    void FlushInterestEntity()
    {
        foreach (KeyValuePair<Entity, List<Entity>> kvPair in mWatcherInterestMap)
        {
            Entity watcher = kvPair.Key;
            // Leaves are checked for each pair where the watcher or the marker has moved.
            if (kvPair.Value.Count > 0)
            {
                List<Entity> markerList = kvPair.Value;
                mTmpDelList2.Clear();
                for (int i = 0; i < markerList.Count; ++i)
                {
                    Entity marker = markerList[i];
                    float dist = Dist(watcher, marker);
                    // A leave is tested only when either side moved, and it uses the wider leave
                    // radius.
                    if (((watcher.mode & Move) != 0 || (marker.mode & Move) != 0) && dist > GetLeaveRadis2(marker.type))
                    {
                        DelFromInterestList(watcher, marker);
                        mTmpDelList2.Add(marker);
                    }
                }
                // Markers are removed after the scan so that the forward loop over markerList is
                // not disturbed.
                for (int i = 0; i < mTmpDelList2.Count; ++i)
                {
                    markerList.Remove(mTmpDelList2[i]);
                }
            }
        }
    }
}

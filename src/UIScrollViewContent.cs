/*
 * Keeps a scrolling list on an NGUI UIScrollView, but gives GameObjects only to cells near the
 * visible area; those objects are clones of a template, pooled and reused. Each logical cell is a
 * Cell record with size, laid-out position, page and bounds, chained in a doubly linked list that
 * closes into a ring when cycling is on, and mCellList is an indexed snapshot of that chain.
 * CreateScrollView wires up the components, then Init hooks panel and drag events, then
 * ResetCellNum builds and lays out the cells; this order matters because later calls read
 * mScrollView and mPanel. On every clip move WrapContent binds or releases pooled clones, by page
 * number or, in cycle or auto-dock mode, by a visibility flood fill, and pushes content to Lua
 * through onUPdateItem. Docking and programmatic scrolling drive a SpringPanel toward a target
 * transform position.
 */
using UnityEngine;
using LuaInterface;
using System;
using System.Collections.Generic;

public class UIScrollViewContent : MonoBehaviour
{
    /// <summary>
    /// Counter stamped into each new ChildNode as createIndex, so every instantiated clone gets a
    /// distinct number in creation order.
    /// </summary>
    private int CellCreateCount = 0;
    /// <summary>
    /// Head and tail of the cell chain; in cycle mode mLastCell.next is mFirstCell and
    /// mFirstCell.prev is mLastCell.
    /// </summary>
    private Cell mFirstCell;
    private Cell mLastCell;
    /// <summary>
    /// Number of cells in the chain, kept by AddCell and RemoveCell and resynced from the walk in
    /// ReCalCellList.
    /// </summary>
    private int mCellCount;
    /// <summary>
    /// Array view of the chain in index order, rebuilt by ResetCellList; GetCellByIndex reads it,
    /// so it must be rebuilt after cells are added or removed.
    /// </summary>
    private BetterList<Cell> mCellList = new BetterList<Cell>();
    /// <summary>
    /// Cells overlapping the viewport in cycle or auto-dock mode, sorted at the end of WrapContent
    /// so element 0 is the leftmost or topmost.
    /// </summary>
    private List<Cell> mVisibleCellList = new List<Cell>();
    private UIScrollView mScrollView;
    private UIPanel mPanel;
    private Transform mTrans;
    public float speed = 300f;
    /// <summary>
    /// Extent of all cells along the scroll axis, from the first cell's leading edge to the last
    /// cell's trailing edge; compared with the panel size to decide whether scrolling, recycling
    /// and docking apply.
    /// </summary>
    private float mTotalWidth;
    private float mTotalHeight;
    /// <summary>
    /// Visitor for ForeachCell and ReForeachCell; returning false stops the walk.
    /// </summary>
    private delegate bool DoCell(Cell cell);
    /// <summary>
    /// When false, clones bound to cells that leave the shown pages or the viewport stay bound
    /// instead of returning to the pool.
    /// </summary>
    public bool isGiveBack = true;
    private float offset = 0f;
    public bool mAutoDock = false;
    /// <summary>
    /// When false, WrapContent moves and resizes already-bound clones in page mode without calling
    /// the Lua update for them; newly bound clones are still updated.
    /// </summary>
    bool isUpdateCell = true;
    /// <summary>
    /// Width and height given to new cells, also used to park free clones four cell widths off to
    /// the side.
    /// </summary>
    Vector2 cellDefaultSize = new Vector2(100, 100);
    /// <summary>
    /// Turning auto-dock on removes drag momentum so a release can snap through DockPanel; the
    /// setter reads mScrollView, so it can only be used after Init.
    /// </summary>
    public bool autoDock
    {
        get
        { return mAutoDock; }
        set
        {
            if (value == true)
            {
                mScrollView.dragEffect = UIScrollView.DragEffect.None;
            }
            else
            {
                mScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
            }
            mAutoDock = value;
        }
    }
    /// <summary>
    /// Makes the cell chain a ring and switches WrapContent to the flood-fill visibility path with
    /// CallRecycle repositioning cells.
    /// </summary>
    bool isCycle = false;
    GameObject templateObj;
    /// <summary>
    /// Adds the clone's createIndex as an extra argument to the item and invisible callbacks.
    /// </summary>
    public bool useCreateIndex = false;
    private SpringPanel springPanel;
    private int pageLoad;

    /// <summary>
    /// One lookup parsed from the dic string of CreateScrollView: key is the child found with
    /// ObjectCommon.GetChild, value the component type name fetched from it.
    /// </summary>
    private class kvPaire
    {
        public string key;
        public string value;
    }
    /// <summary>
    /// Last drag direction along the scroll axis, set by the drag callback in Init and read by
    /// CallRecycle to know which side needs cells.
    /// </summary>
    private enum MoveDirect
    {
        None = 0,
        Left = 1,
        Right = 2,
        Up = 3,
        Down = 4,
    }
    private MoveDirect moveDirect = MoveDirect.None;
    /// <summary>
    /// Lookups applied in order to each new clone to fill ChildNode.table.
    /// </summary>
    private List<kvPaire> childComponentPairs = new List<kvPaire>();
    /// <summary>
    /// Logical list entry, independent of any GameObject; position is the cell center in the scroll
    /// view's local space, and node is non-null only while a pooled clone is bound to it.
    /// </summary>
    private class Cell
    {
        public float height;
        public float width;
        public bool forceUpdate = true;
        public ChildNode node;
        public int index;
        public Vector2 position;
        /// <summary>
        /// How many whole panel lengths the cell's leading edge lies past the first cell, computed
        /// in ReCalCellList; page mode in WrapContent keeps three pages bound.
        /// </summary>
        public int page;
        /// <summary>
        /// Axis-aligned box from position and size, refreshed by CalCellBoundingBox whenever
        /// position changes.
        /// </summary>
        public Bounds bounds;
        //[循环列表]属性
        public bool inCycle;
        public Vector2 cyclePosition;
        public Bounds cycleBounds;
        //[嵌套列表]属性
        public bool inCircle;
        public Vector2 backUpPosition;
        /// <summary>
        /// Set during one WrapContent pass so the recursive CheckCellVisible visits each cell at
        /// most once.
        /// </summary>
        public bool check;
        public Cell prev;
        public Cell next;
    }
    /// <summary>
    /// Lazily caches the transform; Init also fills mTrans directly.
    /// </summary>
    public Transform cacheTrans
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }
    /// <summary>
    /// A pooled clone of the template with its cached lookups; parent links back to the owning
    /// content.
    /// </summary>
    private class ChildNode
    {
        public UIWidget widget;
        public Transform trans;
        public GameObject obj;
        public Cell cell;
        public UIScrollViewContent parent;
        /// <summary>
        /// Value of CellCreateCount when this clone was made.
        /// </summary>
        public int createIndex;
        /// <summary>
        /// Components collected through childComponentPairs, in its order. They are appended to
        /// every item callback's arguments.
        /// </summary>
        public List<object> table = new List<object>();
        /// <summary>
        /// Every UIWidget under the clone, inactive ones included, with the root widget among them.
        /// </summary>
        public List<UIWidget> widgets = new List<UIWidget>();
        /// <summary>
        /// Reads the hierarchy-active state but writes the object's own active flag.
        /// </summary>
        public bool active
        {
            get
            {
                return obj.activeInHierarchy;
            }
            set
            {
                obj.SetActive(value);
            }
        }
    }
    private void SetVisible(Cell cell)
    {
    }
    /// <summary>
    /// Lays out every cell after the first end to end along the scroll axis, starting from the
    /// first cell's trailing edge, and recomputes index, bounds, page and the total extent; the
    /// first cell keeps the position from EnsureFirstCell. Example horizontal, panel width 400,
    /// cells 100 wide: the first center is -150 so its right edge is -100; cell 1 gets center -50
    /// and page 0, and cell 5 has its left edge at 300, giving page (300 - (-100)) / 400 = 1.
    /// </summary>
    private void ReCalCellList()
    {
        // Nothing to lay out; totals and count keep their old values.
        if (mCellCount == 0 || mFirstCell == null)
        {
            return;
        }
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            // Running trailing edge; firstX stays fixed as the reference for page numbers.
            float offsetX = mFirstCell.position.x + mFirstCell.width * 0.5f;
            float firstX = mFirstCell.position.x + mFirstCell.width * 0.5f;
            var index = 1;
            ForeachCell(
                (cell) =>
                {
                    if (cell == mFirstCell)
                    {
                        return true;
                    }
                    cell.index = index++;
                    cell.position.y = 0;
                    cell.position.x = offsetX + cell.width / 2f;
                    CalCellBoundingBox(cell);
                    offsetX += cell.width;
                    // The int cast truncates, so a cell whose left edge sits 399 units past the
                    // reference is still on page 0.
                    cell.page = (int)((cell.position.x - cell.width * 0.5f - firstX) / mPanel.width);
                    return true;
                }
                );
            if (mCellCount > 1)
            {
                mTotalWidth = mLastCell.position.x + mLastCell.width * 0.5f - (mFirstCell.position.x - mFirstCell.width * 0.5f);
            }
            else
            {
                mTotalWidth = mFirstCell.width;
            }
            // index counts the cells visited, the first included, so this resyncs the count with
            // the chain.
            mCellCount = index;
        }
        else
        {
            // Vertical lists grow downward: offsetY starts at the first cell's bottom edge and
            // each next center sits half its height below the running edge.
            float offsetY = mFirstCell.position.y - mFirstCell.height * 0.5f;
            float firstY = mFirstCell.position.y + mFirstCell.height * 0.5f;
            var index = 1;
            ForeachCell(
                (cell) =>
                {
                    if (cell == mFirstCell)
                    {
                        return true;
                    }
                    cell.position.x = 0;
                    cell.index = index++;
                    cell.position.y = offsetY - cell.height * 0.5f;
                    CalCellBoundingBox(cell);
                    offsetY -= cell.height;
                    // Offsets below the first cell are negative, so the result is negated; with
                    // panel height 400, a cell whose top edge is 500 below the first cell's top
                    // lands on page 1.
                    cell.page = (int)((cell.position.y + cell.height * 0.5f - firstY) / mPanel.height * -1);
                    return true;
                }
                );
            mCellCount = index;
            if (mCellCount > 1)
            {
                // Total height is the first cell's top minus the last cell's bottom.
                mTotalHeight = mFirstCell.position.y + mFirstCell.height * 0.5f - (mLastCell.position.y - mLastCell.height * 0.5f);
            }
            else
            {
                mTotalHeight = mFirstCell.height;
            }
        }
    }
    /// <summary>
    /// Pool of unbound clones; returned ones are appended and GetFreeNode takes from the front.
    /// </summary>
    List<ChildNode> mFreeCellItemList = new List<ChildNode>();
    /// <summary>
    /// Takes the oldest free clone, instantiating one into the pool first when it is empty, and
    /// activates it; the caller sets position, size and name.
    /// </summary>
    private ChildNode GetFreeNode()
    {
        if (mFreeCellItemList.Count == 0)
        {
            InitGameObject();
        }
        var node = mFreeCellItemList[0];
        mFreeCellItemList.RemoveAt(0);
        if (node.obj.activeInHierarchy == false)
        {
            node.obj.SetActive(true);
        }
        return node;
    }
    /// <summary>
    /// Returns a clone to the pool: when a cell is passed, the invisible callback runs first, then
    /// the clone is renamed, hidden and parked. Callers clear cell.node only after this returns,
    /// because OnCellInvisible reads it.
    /// </summary>
    private void giveBackCell(ChildNode node, Cell cell = null)
    {
        if (cell != null)
        {
            OnCellInvisible(node.obj, cell);
        }
        node.obj.name = "FreeCell";
        node.obj.SetActive(false);
        node.obj.transform.localPosition = new Vector3(cellDefaultSize.x * 4, 0, 0);
        mFreeCellItemList.Add(node);
    }
    static Vector2 tempVector2 = Vector2.zero;
    /// <summary>
    /// Builds a UIScrollView with a soft-clipped panel of v_size under parent, adds this component
    /// and a SpringPanel, and creates c_num cells of c_size. Returns null and logs a Lua traceback
    /// when parent is missing or inactive or the scroll view has no panel. dic lists lookups as
    /// key|value entries joined by ':'; "a|b:c|d" yields two pairs, and empty entries between
    /// colons are skipped.
    /// </summary>
    public static UIScrollViewContent CreateScrollView(GameObject parent, Vector2 v_size, Vector2 c_size, int c_num, UIScrollView.Movement s_type, GameObject templateObj, LuaFunction updateFunc, string dic, bool isCycle, bool useCIndex = false)
    {
        if (parent == null || parent.activeInHierarchy == false)
        {
            UIHelper.Log("parent is null or parent.active = false, while create ScrollView");
            LuaScriptMgr.Instance.DoString("loginfo(debug.traceback())");
            return null;
        }
        UIScrollView so = NGUITools.AddChildComp("UIScrollView", parent) as UIScrollView;
        if (so == null || so.panel == null)
        {
            UIHelper.Log("err while create ScrollView");
            LuaScriptMgr.Instance.DoString("loginfo(debug.traceback())");
            return null;
        }
        so.movement = s_type;
        so.panel.clipping = UIDrawCall.Clipping.SoftClip;
        so.panel.SetRect(0f, 0f, v_size.x, v_size.y);
        so.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
        so.panel.clipSoftness = Vector2.zero;
        UIScrollViewContent so_content = so.gameObject.AddComponent<UIScrollViewContent>();
        so_content.cellDefaultSize = c_size;
        so_content.onUPdateItem = updateFunc;
        so_content.templateObj = templateObj;
        so_content.useCreateIndex = useCIndex;
        so_content.isCycle = isCycle;
        so_content.springPanel = so_content.gameObject.AddComponent<SpringPanel>();
        // Init clears this handler when auto-dock is off, as it is here since nothing sets it
        // before Init; the stop event then comes from onStoppedMoving, and SpringScrollView
        // installs its own handler per move.
        so_content.springPanel.onFinished = new SpringPanel.OnFinished(so_content.ExcuteMoveStopCallBack);
        if (!string.IsNullOrEmpty(dic))
        {
            string[] dics = dic.Split(':');
            for (int i = 0; i < dics.Length; ++i)
            {
                if (!string.IsNullOrEmpty(dics[i]))
                {
                    // Only the first two parts of each entry are used.
                    string[] key_value = dics[i].Split('|');
                    kvPaire kvP = new kvPaire();
                    kvP.key = key_value[0];
                    kvP.value = key_value[1];
                    so_content.childComponentPairs.Add(kvP);
                }
            }
        }
        // Init must run before ResetCellNum, which lays out cells against mScrollView and mPanel.
        so_content.Init(); so_content.ResetCellNum(c_num);
        return so_content;
    }
    /// <summary>
    /// Walks from the head along next until the visitor returns false, the chain ends, or a ring
    /// wraps back to the head, so cycle mode visits each cell once.
    /// </summary>
    private void ForeachCell(DoCell d)
    {
        Cell c = mFirstCell;
        if (c == null)
        {
            return;
        }
        while (d(c))
        {
            c = c.next;
            if (c == null || (c == mFirstCell))
            {
                return;
            }
        }
    }
    /// <summary>
    /// Same walk from the tail along prev.
    /// </summary>
    private void ReForeachCell(DoCell d)
    {
        Cell c = mLastCell;
        if (c == null)
        {
            return;
        }
        while (d(c))
        {
            c = c.prev;
            if (c == null || (c == mLastCell))
            {
                return;
            }
        }
    }
    /// <summary>
    /// True only when the content is strictly longer than the viewport along the scroll axis.
    /// </summary>
    private bool CanRecycle()
    {
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            return mTotalWidth > mPanel.width;
        }
        return mTotalHeight > mPanel.height;
    }
    /// <summary>
    /// Marks every cell so its clone is moved, resized and refreshed the next time WrapContent or
    /// CheckCellVisible reaches it.
    /// </summary>
    private void ResetAllFlag()
    {
        ForeachCell(
            (cell) =>
            { cell.forceUpdate = true; return true; }
            );
    }
    /// <summary>
    /// Reads the mCellList snapshot, returning null outside 0 to size - 1.
    /// </summary>
    private Cell GetCellByIndex(int index)
    {
        if (index < 0 || index >= mCellList.size)
        {
            return null;
        }
        return mCellList[index];
    }
    /// <summary>
    /// Unlinks a cell, keeps head and tail valid, returns its clone to the pool and decrements the
    /// count; positions of the rest stay stale until ReCalCellList runs.
    /// </summary>
    private void RemoveCell(Cell cell)
    {
        var p = cell.prev;
        var n = cell.next;
        // A cell that is its own neighbor is the only cell of a ring; dropping both links avoids
        // relinking it to itself.
        if (p == cell) { p = null; n = null; }
        cell.prev = null;
        cell.next = null;
        if (p != null)
        {
            p.next = n;
        }
        if (n != null)
        {
            n.prev = p;
        }
        if (cell == mFirstCell)
        {
            mFirstCell = n;
            // The new head is moved to the anchored leading position so relayout starts from it.
            EnsureFirstCell();
        }
        if (cell == mLastCell)
        {
            mLastCell = p;
        }
        if (cell.node != null)
        {
            giveBackCell(cell.node, cell);
            cell.node = null;
        }
        --mCellCount;
    }
    /// <summary>
    /// Appends at the tail. In cycle mode a lone cell links to itself, two cells point at each
    /// other both ways, and later appends keep tail.next at the head and head.prev at the tail.
    /// </summary>
    private void AddCell(Cell cell)
    {
        if (mFirstCell == null)
        {
            mFirstCell = cell;
            EnsureFirstCell();
            if (isCycle)
            {
                mFirstCell.next = cell;
                mFirstCell.prev = cell;
            }
            mLastCell = cell;
            mCellCount = 1;
            return;
        }
        if (mFirstCell == mLastCell)
        {
            mFirstCell.next = cell;
            cell.prev = mFirstCell;
            if (isCycle)
            {
                mFirstCell.prev = cell; cell.next = mFirstCell;
            }
            mLastCell = cell;
            mCellCount = 2;
            return;
        }
        mLastCell.next = cell;
        cell.prev = mLastCell;
        if (isCycle)
        {
            cell.next = mFirstCell;
            mFirstCell.prev = cell;
        }
        mLastCell = cell;
        ++mCellCount;
    }
    /// <summary>
    /// Removes one cell by index and relays out; later cells shift down, so deleting index 2 of 5
    /// leaves indices 0 to 3.
    /// </summary>
    public void DeleteCell(int index)
    {
        if (index >= mCellCount)
        {
            return;
        }
        var cell = GetCellByIndex(index);
        if (cell == null)
        {
            return;
        }
        RemoveCell(cell);
        mVisibleCellList.Remove(cell);
        isUpdateCell = true;
        // Order matters: ReCalCellList renumbers, ResetCellList rebuilds the snapshot
        // GetCellByIndex needs, and the flags make WrapContent refresh every bound clone.
        ReCalCellList();
        ResetCellList();
        ResetAllFlag();
        WrapContent();
    }
    /// <summary>
    /// Trims cells from the tail or appends default-sized ones until the count matches, then relays
    /// out, refreshes every bound clone and docks. Going from 3 to 5 appends cells that end up at
    /// indices 3 and 4.
    /// </summary>
    public void ResetCellNum(int cell_count)
    {
        if (cell_count == mCellCount)
        {
            return;
        }
        if (mCellCount > cell_count)
        {
            var t = mCellCount - cell_count;
            for (var i = 0; i < t; ++i)
            {
                RemoveCell(mLastCell);
            }
        }
        else
        {
            var t = cell_count - mCellCount;
            for (var i = 0; i < t; ++i)
            {
                AddCell(new Cell { height = cellDefaultSize.y, width = cellDefaultSize.x, forceUpdate = true });
            }
        }
        // Visibility is rebuilt from scratch, so cells dropped from the chain do not linger here.
        mVisibleCellList.Clear();
        isUpdateCell = true;
        ReCalCellList();
        ResetCellList();
        ResetAllFlag();
        WrapContent();
        DockPanel();
    }
    /// <summary>
    /// Rebuilds the indexed snapshot by walking the chain; setting size to zero reuses the
    /// BetterList's buffer.
    /// </summary>
    private void ResetCellList()
    {
        mCellList.size = 0;
        ForeachCell(
            (cell) =>
            {
                mCellList.Add(cell);
                return true;
            }
            );
    }
    private LuaFunction mClipMoveCallBack;
    /// <summary>
    /// 滑动时发射的消息
    /// </summary>
    /// <param name="lf"></param>
    public void SetClipMoveCallBack(LuaFunction lf)
    {
        mClipMoveCallBack = lf;
    }
    private LuaFunction mOnCellInvisible;
    /// <summary>
    /// Lua function called by OnCellInvisible whenever a bound clone goes back to the pool.
    /// </summary>
    public void SetCellInvisibleCallBack(LuaFunction lf)
    {
        mOnCellInvisible = lf;
    }
    private LuaFunction mMoveStopCallBack;
    /// <summary>
    /// Lua item-update function, called with the clone, the optional createIndex, the cell index
    /// and the collected components.
    /// </summary>
    private LuaFunction onUPdateItem;
    /// <summary>
    /// Called after each spring move finishes and, without auto-dock, when the scroll view stops
    /// moving.
    /// </summary>
    public void SetMoveStopCallBack(LuaFunction mf_callback)
    {
        mMoveStopCallBack = mf_callback;
    }
    private void ExcuteMoveStopCallBack()
    {
        if (mMoveStopCallBack != null)
        {
            mMoveStopCallBack.Call();
        }
    }
    /// <summary>
    /// Example: center (-150, 0) and size 100 by 100 give min (-200, -50) and max (-100, 50).
    /// </summary>
    private void CalCellBoundingBox(Cell cell)
    {
        cell.bounds.min = new Vector3(cell.position.x - cell.width * 0.5f, cell.position.y - cell.height * 0.5f, 0);
        cell.bounds.max = new Vector3(cell.position.x + cell.width * 0.5f, cell.position.y + cell.height * 0.5f, 0);
    }
    /// <summary>
    /// Anchors the head so its leading edge meets the panel's leading edge, with index 0. With
    /// panel width 400 and cell width 100 the center x is 50 - 200 = -150, left edge -200;
    /// vertically with panel height 400 and cell height 100 the center y is 200 - 50 = 150, top
    /// edge 200.
    /// </summary>
    private void EnsureFirstCell()
    {
        if (mFirstCell == null)
        {
            return;
        }
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            mFirstCell.position.x = mFirstCell.width / 2f - mPanel.width / 2f;
            mFirstCell.position.y = 0;
            mFirstCell.index = 0;
        }
        else
        {
            mFirstCell.position.y = mPanel.height / 2f - mFirstCell.height / 2f;
            mFirstCell.position.x = 0;
            mFirstCell.index = 0;
        }
        CalCellBoundingBox(mFirstCell);
    }
    /// <summary>
    /// Resizes one cell and relays out the chain. isUpdateCell is cleared, so in page mode bound
    /// clones move and resize without a Lua refresh, while the flood-fill path in CheckCellVisible
    /// still calls the update.
    /// </summary>
    public void SetCellWidth(int index, int width)
    {
        var cell = GetCellByIndex(index);
        if (cell == null)
        {
            return;
        }
        cell.width = width;
        if (cell == mFirstCell)
        {
            EnsureFirstCell();
        }
        ReCalCellList();
        ResetAllFlag();
        // Stays false until another call sets it true again.
        isUpdateCell = false;
        WrapContent();
    }

    /// <summary>
    /// Vertical counterpart of SetCellWidth, with the same refresh behaviour.
    /// </summary>
    public void SetCellHeight(int index, int height)
    {
        var cell = GetCellByIndex(index);
        if (cell == null)
        {
            return;
        }
        cell.height = height;
        if (cell == mFirstCell)
        {
            EnsureFirstCell();
        }
        ReCalCellList();
        ResetAllFlag();
        isUpdateCell = false;
        WrapContent();
    }
    /// <summary>
    /// Re-sends every bound clone to Lua at its current index.
    /// </summary>
    public void UpdateAll()
    {
        isUpdateCell = true;
        ResetAllFlag();
        WrapContent();
    }
    /// <summary>
    /// Refreshes one cell now if it is bound, otherwise when it next binds.
    /// </summary>
    public void UpdateCellIndex(int index)
    {
        Cell cell = GetCellByIndex(index);
        if (cell == null)
        {
            return;
        }
        cell.forceUpdate = true;
        isUpdateCell = true;
        WrapContent();
    }
    /// <summary>
    /// Clones the template under this object, adds drag forwarding and a collider, gathers the
    /// lookups and puts the clone in the pool.
    /// </summary>
    void InitGameObject()
    {
        GameObject go = Instantiate(templateObj) as GameObject;
        Vector3 scale = go.transform.localScale;
        Quaternion rotation = go.transform.localRotation;
        go.transform.parent = this.gameObject.transform;
        // Assigning parent keeps the world transform, so the template's local scale and rotation
        // are restored afterwards.
        go.transform.localScale = scale;
        go.transform.localRotation = rotation;
        go.AddComponent<UIDragScrollView>();
        go.SetActive(true);
        go.name = "FreeCell";
        NGUITools.AddWidgetCollider(go);
        ChildNode showNode = new ChildNode();
        showNode.createIndex = CellCreateCount++;
        showNode.trans = go.transform;
        showNode.obj = go;
        showNode.parent = this;
        showNode.widget = go.GetComponent<UIWidget>();
        if (childComponentPairs.Count > 0)
        {
            for (int i = 0, imax = childComponentPairs.Count; i < imax; ++i)
            {
                kvPaire kvP = childComponentPairs[i];
                GameObject go_temp = ObjectCommon.GetChild(go, kvP.key);
                // Missing children are skipped, so later components move forward in the table and
                // their Lua argument positions shift.
                if (go_temp != null)
                {
                    Component c_temp = go_temp.GetComponent(kvP.value);
                    showNode.table.Add(c_temp);
                }
            }
        }
        UIWidget widget = go.GetComponent<UIWidget>();
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0, imax = widgets.Length; i < imax; ++i)
        {
            UIWidget w = widgets[i];
            // The root widget drives visibility: child widgets stop computing their own and follow
            // its onVisibleChange instead.
            if (w == widget) continue;
            w.ignorCaculateVisible = true;
            // w is declared inside the loop body, so each handler captures its own widget.
            widget.onVisibleChange += (v) =>
            {
                w.SetVisibleByPanel(v);
            };
        }
        GetChildWidget(go.transform, ref showNode.widgets);
        // Passing no cell skips the invisible callback for a clone that was never bound.
        giveBackCell(showNode, null);
    }
    /// <summary>
    /// Appends every UIWidget in t's hierarchy, inactive ones and t's own included.
    /// </summary>
    private void GetChildWidget(Transform t, ref List<UIWidget> l)
    {
        UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0, imax = widgets.Length; i < imax; ++i)
        {
            l.Add(widgets[i]);
        }
    }
    /// <summary>
    /// Hooks panel and scroll view callbacks; returns early, leaving everything unset, if no
    /// UIScrollView is on this object.
    /// </summary>
    void Init()
    {
        mScrollView = GetComponent<UIScrollView>();
        if (mScrollView == null)
        {
            return;
        }
        tempVector3 = Vector3.zero;
        // Every clip move reruns WrapContent, which binds and releases clones.
        mScrollView.panel.onClipMove = OnMove;
        mPanel = mScrollView.panel;
        mPanel.alwaysOnScreen = true;
        mTrans = mScrollView.transform;
        mScrollView.onPressCallback = new UIScrollView.OnPressCallback(Press);
        mScrollView.restrictWithinPanel = false;
        // The template moves under the panel and is hidden so only clones show.
        templateObj.transform.parent = mPanel.transform;
        templateObj.name = "Template";
        templateObj.SetActive(false);
        if (autoDock)
        {
            mScrollView.dragEffect = UIScrollView.DragEffect.None;
        }
        else
        {
            // Without auto-dock the scroll view's own restriction keeps the content in range, and
            // the stop event comes from onStoppedMoving.
            springPanel.onFinished = null;
            mScrollView.onStoppedMoving = () => { ExcuteMoveStopCallBack(); };
            mScrollView.restrictWithinPanel = true;
            mScrollView.momentumAmount = 90f;
        }
        mScrollView.onDragCallback += (delta) =>
        {
            if (mScrollView.movement == UIScrollView.Movement.Horizontal)
            {
                // A non-positive delta counts as Left or Down, so a zero drag still sets a
                // direction.
                moveDirect = delta.x <= 0 ? MoveDirect.Left : MoveDirect.Right;
            }
            else
            {
                moveDirect = delta.y <= 0 ? MoveDirect.Down : MoveDirect.Up;
            }
        };
        // The scroll view measures content from cell extents through CalcSimpleBounds instead of
        // from child widgets, which exist only near the viewport.
        mScrollView.simpleBounds = CalcSimpleBounds;
    }
    /// <summary>
    /// Horizontal content spans first cell left to last cell right; vertical content runs downward,
    /// so the last cell gives the minimum and the first the maximum.
    /// </summary>
    private void CalcSimpleBounds(ref Vector3 bmin, ref Vector3 bmax)
    {
        if (mFirstCell == null) return;
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            bmin.x = mFirstCell.position.x - mFirstCell.width / 2f;
            bmin.y = mFirstCell.position.y - mFirstCell.height / 2f;
            bmax.x = mLastCell.position.x + mLastCell.width / 2f;
            bmax.y = mLastCell.position.y + mLastCell.height / 2f;
        }
        else
        {
            bmin.x = mLastCell.position.x - mLastCell.width / 2f;
            bmin.y = mLastCell.position.y - mLastCell.height / 2f;
            bmax.x = mFirstCell.position.x + mFirstCell.width / 2f;
            bmax.y = mFirstCell.position.y + mFirstCell.height / 2f;
        }
    }
    private void OnMove(UIPanel panel)
    {
        WrapContent();
    }
    /// <summary>
    /// In cycle mode, fills the gap a drag opens by placing cells from the far side of the ring
    /// against the visible run, one after another, until one crosses the panel edge. It relies on
    /// every cell having both links, which a ring gives.
    /// </summary>
    private void CallRecycle()
    {
        if (!isCycle) return;
        if (moveDirect == MoveDirect.None)
            return;
        if (mVisibleCellList.Count == 0)
        {
            return;
        }
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {

            if (mTotalWidth < mPanel.width)
            {
                return;
            }
            Cell c;
            if (moveDirect == MoveDirect.Right)
            {
                Cell f = mVisibleCellList[0];
                // No gap if the leftmost visible cell already reaches past the left edge. Example:
                // panel left -200, leftmost cell spans -180 to -80; its prev, 100 wide, is placed
                // at center -230, spanning -280 to -180, which crosses -200 and ends the loop.
                if (f.bounds.min.x < panelBounds.min.x)
                {
                    return;
                }
                c = f.prev;
            }
            else
            {
                Cell l = mVisibleCellList[mVisibleCellList.Count - 1];
                if (l.bounds.max.x > panelBounds.max.x)
                {
                    return;
                }
                c = l.next;
            }
            while (true)
            {
                if (moveDirect == MoveDirect.Right)
                {
                    c.position.y = 0f;
                    // Puts c's right edge against its next neighbor's left edge.
                    c.position.x = c.next.position.x - c.next.width * 0.5f - c.width * 0.5f;
                    CalCellBoundingBox(c);
                    if ((c.bounds.min.x < panelBounds.min.x))
                    {
                        break;
                    }
                    c = c.prev;

                }
                else
                {
                    c.position.y = 0f;
                    c.position.x = c.prev.position.x + c.prev.width * 0.5f + c.width * 0.5f;
                    CalCellBoundingBox(c);
                    if ((c.bounds.max.x > panelBounds.max.x))
                    {
                        break;
                    }
                    c = c.next;
                }

            }
        }
        else
        {
            if (mTotalHeight < mPanel.height)
            {
                return;
            }
            Cell c;
            if (moveDirect == MoveDirect.Down)
            {
                Cell d = mVisibleCellList[0];
                // Element 0 is the topmost; no gap if its top is already above the panel top.
                if (d.bounds.max.y > panelBounds.max.y)
                {
                    return;
                }
                c = d.prev;
            }
            else
            {
                Cell u = mVisibleCellList[mVisibleCellList.Count - 1];
                if (u.bounds.min.y < panelBounds.min.y)
                {
                    return;
                }
                c = u.next;
            }
            while (true)
            {
                if (moveDirect == MoveDirect.Down)
                {
                    c.position.x = 0f;
                    // Puts c's bottom edge on its next neighbor's top edge.
                    c.position.y = c.next.position.y + c.next.height * 0.5f + c.height * 0.5f;
                    CalCellBoundingBox(c);
                    if ((c.bounds.max.y > panelBounds.max.y))
                    {
                        break;
                    }
                    c = c.prev;
                }
                else
                {
                    c.position.x = 0f;
                    // Puts c's top edge on its previous neighbor's bottom edge.
                    c.position.y = c.prev.position.y - c.prev.height * 0.5f - c.height * 0.5f;
                    CalCellBoundingBox(c);
                    if ((c.bounds.min.y < panelBounds.min.y))
                    {
                        break;
                    }
                    c = c.next;
                }

            }
        }
    }
    /// <summary>
    /// Reused buffer for the viewport rectangle; only element 0, the minimum, and element 2, the
    /// maximum, are written.
    /// </summary>
    Vector3[] corners = new Vector3[4]
    {
        new Vector3(){x = 0, y = 0, z = 0 },
        new Vector3(){ x = 0, y = 0, z = 0},
        new Vector3(){ x = 0, y = 0, z = 0},
        new Vector3(){ x = 0, y = 0, z = 0},
    };
    /// <summary>
    /// Viewport rectangle from the last WrapContent, in the same space as cell positions.
    /// </summary>
    private Bounds panelBounds = new Bounds();
    /// <summary>
    /// Computes the viewport rectangle, then either binds clones for the pages around the current
    /// one or runs recycling and a visibility flood fill, and finally notifies Lua of the move.
    /// </summary>
    private void WrapContent()
    {
        if (mFirstCell == null)
        {
            return;
        }
        var scrollOffset = mPanel.clipOffset;
        // The viewport center is the clip offset plus the base region center; base region (0, 0,
        // 400, 300) with clip offset (120, 0) gives min (-80, -150) and max (320, 150).
        var offsetX = scrollOffset.x + mPanel.baseClipRegion.x;
        var offsetY = scrollOffset.y + mPanel.baseClipRegion.y;

        float minX = offsetX - 0.5f * mPanel.baseClipRegion.z;
        float minY = offsetY - 0.5f * mPanel.baseClipRegion.w;

        float maxX = minX + mPanel.baseClipRegion.z;
        float maxY = minY + mPanel.baseClipRegion.w;

        corners[0].x = minX;
        corners[0].y = minY;
        corners[2].x = maxX;
        corners[2].y = maxY;

        panelBounds.min = corners[0];
        panelBounds.max = corners[2];
        // Page mode is used only when neither cycling nor auto-dock is on.
        if (!isCycle && !autoDock)
        {
            if (mScrollView.movement == UIScrollView.Movement.Horizontal)
            {
                // Zero while the head is anchored by EnsureFirstCell, since its left edge then
                // sits at -width/2.
                float offsetMin = mFirstCell.position.x - mFirstCell.width * 0.5f + mPanel.width * 0.5f;
                var _p = mTrans.localPosition;
                // Scrolling forward moves the transform negative, so dividing by -width gives a
                // positive page; at x = -500 with width 400 the page is 1, and cells on pages 0 to
                // 2 stay bound.
                int page = (int)((_p.x - offsetMin) / -mPanel.width);
                ForeachCell(
                    (cell) =>
                    {
                        // Cells more than one page away release their clone, and the walk goes on.
                        if (cell.page < page - 1 || cell.page > page + 1)
                        {
                            if (isGiveBack && cell.node != null)
                            {
                                giveBackCell(cell.node, cell);
                                cell.node = null;
                            }
                            return true;
                        }
                        if ((cell.page <= page + 1) && ((cell.page >= page - 1)))
                        {
                            if (cell.node != null)
                            {
                                // Only flagged cells are moved, resized and renamed; UpdateCell
                                // clears the flag after calling Lua.
                                if (cell.forceUpdate == true)
                                {
                                    cell.node.obj.transform.localPosition = cell.position;
                                    cell.node.obj.name = cell.index.ToString();
                                    cell.node.widget.width = (int)cell.width;
                                    cell.node.widget.height = (int)cell.height;
                                    if (isUpdateCell) UpdateCell(cell.node.obj, cell.index);
                                }
                            }
                            else
                            {
                                // A newly bound clone is always sent to Lua, whatever isUpdateCell
                                // says.
                                cell.node = GetFreeNode();
                                cell.node.obj.transform.localPosition = cell.position;
                                cell.node.obj.name = cell.index.ToString();
                                cell.node.widget.width = (int)cell.width;
                                cell.node.widget.height = (int)cell.height;
                                UpdateCell(cell.node.obj, cell.index);
                            }
                            return true;
                        }
                        else
                        {
                            isUpdateCell = true; return false;
                        }
                    }
                    );
            }
            else
            {
                float offsetMin = mFirstCell.position.y + mFirstCell.height * 0.5f - mPanel.height * 0.5f;
                // Vertical scrolling moves the transform positive; at y = 900 with height 400 the
                // page is 2.
                int page = (int)((mTrans.localPosition.y - offsetMin) / mPanel.height);
                ForeachCell(
                    (cell) =>
                    {
                        if (cell.page < page - 1 || cell.page > page + 1)
                        {
                            if (isGiveBack && cell.node != null)
                            {
                                giveBackCell(cell.node, cell);
                                cell.node = null;
                            }
                            return true;
                        }
                        else if ((cell.page <= page + 1) && ((cell.page >= page - 1)))
                        {
                            if (cell.node != null)
                            {
                                if (cell.forceUpdate == true)
                                {
                                    cell.node.obj.transform.localPosition = cell.position;
                                    cell.node.obj.name = cell.index.ToString();
                                    cell.node.widget.width = (int)cell.width;
                                    cell.node.widget.height = (int)cell.height;
                                    if (isUpdateCell) UpdateCell(cell.node.obj, cell.index);
                                }
                            }
                            else
                            {
                                cell.node = GetFreeNode();
                                cell.node.obj.transform.localPosition = cell.position;
                                cell.node.obj.name = cell.index.ToString();
                                cell.node.widget.width = (int)cell.width;
                                cell.node.widget.height = (int)cell.height;
                                UpdateCell(cell.node.obj, cell.index);
                            }
                            return true;
                        }
                        else
                        {
                            isUpdateCell = true; return false;
                        }
                    }
                    );
            }
        }
        else
        {
            // Clears visit marks so the flood fill below can reach every cell again.
            ForeachCell((cell) => { cell.check = false; return true; });
            CallRecycle();
            // With nothing visible yet, the search starts from both ends of the chain.
            if (mVisibleCellList.Count == 0)
            {
                startCheckCell = mFirstCell;
                CheckCellVisible(mFirstCell, true);
                CheckCellVisible(mLastCell, true);
            }
            else
            {
                // Otherwise it spreads from both ends of the current visible run; startCheckCell
                // is not re-entered by the recursion without force.
                startCheckCell = mVisibleCellList[0];
                CheckCellVisible(startCheckCell, true);
                if (mVisibleCellList.Count > 0)
                {
                    CheckCellVisible(mVisibleCellList[mVisibleCellList.Count - 1], true);
                }
            }
            if (mScrollView.movement == UIScrollView.Movement.Horizontal)
            {
                // Sorting keeps element 0 at the leading edge for CallRecycle, GetFirstCellIndex,
                // DockPanel and the scroll methods.
                mVisibleCellList.Sort(CompareCellH);
            }
            else
            {
                mVisibleCellList.Sort(CompareCellV);
            }
        }
        if (mClipMoveCallBack != null)
        {
            mClipMoveCallBack.Call();
        }
    }

    /// <summary>
    /// One-dimensional overlap test along the scroll axis; shared edges do not count, so a cell
    /// spanning -200 to -100 misses a viewport spanning -100 to 300.
    /// </summary>
    private bool BoundsIntersects(Bounds left, Bounds right)
    {
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            float l_min = left.min.x, l_max = left.max.x, r_min = right.min.x, r_max = right.max.x;
            return (l_min <= r_min && l_max > r_min) || (l_max >= r_max && l_min < r_max) || (l_min >= r_min && l_max <= r_max) || (l_min <= r_min && l_max >= r_max);
        }
        else
        {
            float l_min = left.min.y, l_max = left.max.y, r_min = right.min.y, r_max = right.max.y;
            return (l_min <= r_min && l_max > r_min) || (l_max >= r_max && l_min < r_max) || (l_min >= r_min && l_max <= r_max) || (l_min <= r_min && l_max >= r_max);
        }
    }
    Cell startCheckCell;
    /// <summary>
    /// Recursive flood fill over the chain. A visible cell is recorded, bound or refreshed, and its
    /// neighbors are checked; an invisible cell is dropped and released, and only neighbors already
    /// in the visible list are followed, so the search stops at the viewport edges. Recursion depth
    /// grows with the cells walked in one pass.
    /// </summary>
    void CheckCellVisible(Cell cell, bool force = false)
    {
        if (cell == null) { return; }
        if (cell.check) { return; }
        if (force == false && cell == startCheckCell) return;
        cell.check = true;
        if (BoundsIntersects(cell.bounds, panelBounds))
        {
            if (!mVisibleCellList.Contains(cell))
                mVisibleCellList.Add(cell);
            if (cell.node != null)
            {
                // Unlike page mode, a flagged bound cell is always refreshed through Lua here.
                if (cell.forceUpdate == true)
                {
                    cell.node.obj.transform.localPosition = cell.position;
                    cell.node.obj.name = cell.index.ToString();
                    cell.node.widget.width = (int)cell.width;
                    cell.node.widget.height = (int)cell.height;
                    UpdateCell(cell.node.obj, cell.index);
                }
            }
            else
            {
                cell.node = GetFreeNode();
                cell.node.obj.transform.localPosition = cell.position;
                cell.node.obj.name = cell.index.ToString();
                cell.node.widget.width = (int)cell.width;
                cell.node.widget.height = (int)cell.height;
                UpdateCell(cell.node.obj, cell.index);
            }
        }
        else
        {
            if (mVisibleCellList.Contains(cell))
                mVisibleCellList.Remove(cell);
            if (isGiveBack && cell.node != null)
            {
                giveBackCell(cell.node, cell);
                cell.node = null;
            }
            // Once something is visible an invisible cell is a boundary, and only visible
            // neighbors are followed to finish the run.
            if (mVisibleCellList.Count > 0)
            {
                if (mVisibleCellList.Contains(cell.next))
                    CheckCellVisible(cell.next);
                if (mVisibleCellList.Contains(cell.prev))
                    CheckCellVisible(cell.prev);
                return;
            }
        }
        // Reached for visible cells, and for invisible ones while nothing is visible yet, so the
        // search keeps moving until it finds the viewport.
        CheckCellVisible(cell.next);
        CheckCellVisible(cell.prev);
    }
    /// <summary>
    /// Stops any running spring so a press takes control at once.
    /// </summary>
    void DisableSpring()
    {
        springPanel.enabled = false;
    }
    /// <summary>
    /// Orders cells left to right.
    /// </summary>
    private int CompareCellH(Cell l, Cell r)
    {
        return l.position.x.CompareTo(r.position.x);
    }
    /// <summary>
    /// Orders cells top to bottom by negating the y comparison.
    /// </summary>
    private int CompareCellV(Cell l, Cell r)
    {
        return l.position.y.CompareTo(r.position.y) * -1;
    }
    /// <summary>
    /// Springs the content so the indexed cell's leading edge meets the panel's leading edge; does
    /// nothing for an unknown index or content shorter than the viewport. With panel width 400 and
    /// 100-wide cells, index 2 has its left edge at 0, so the target x is -(0 + 200) = -200.
    /// </summary>
    private void DockPanelIndex(int index, float strength = 13.0f)
    {
        var cell = GetCellByIndex(index);
        if (cell == null)
        {
            return;
        }
        if ((mScrollView.movement == UIScrollView.Movement.Horizontal && mTotalWidth < mPanel.width) ||
            (mScrollView.movement == UIScrollView.Movement.Vertical && mTotalHeight < mPanel.height))
        {
            return;
        }
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            tempVector3.Set(-1f * (cell.position.x - cell.width * 0.5f + mPanel.width * 0.5f), 0f, 0f);
            SpringScrollView(tempVector3, strength);
        }
        else
        {
            // With panel height 400 and 100-high cells, index 2 has its top at 0, so the target y
            // is -(0 - 200) = 200.
            tempVector3.Set(0f, -1f * (cell.position.y + cell.height * 0.5f - mPanel.height * 0.5f), 0f);
            SpringScrollView(tempVector3, strength);
        }

    }
    /// <summary>
    /// Sets the spring's target and strength and enables it; each call replaces onFinished, so only
    /// the latest move's callback runs, followed by the Lua move-stop callback.
    /// </summary>
    private void SpringScrollView(Vector3 pos, float strength = 13.0f, SpringPanel.OnFinished onfinished = null)
    {
        springPanel.target = pos;
        springPanel.strength = strength;
        springPanel.enabled = true;
        springPanel.onFinished = () =>
        {
            if (onfinished != null)
            {
                onfinished();
            }
            if (mMoveStopCallBack != null)
            {
                mMoveStopCallBack.Call();
            }
        };
    }
    /// <summary>
    /// 获取第一个可视cell
    /// </summary>
    /// <returns></returns>
    public int GetFirstCellIndex()
    {
        // In page mode, scans from the head for the first cell overlapping the last computed
        // viewport, -1 if none; otherwise reads the sorted visible list, skipping the first entry
        // when its center has passed the leading edge.
        if (!isCycle && !autoDock)
        {
            for (Cell cell = mFirstCell; cell != null; cell = cell.next)
            {
                if (BoundsIntersects(cell.bounds, panelBounds))
                {
                    return cell.index;
                }
            }
            return -1;
        }
        if (mVisibleCellList.Count == 0)
        {
            return -1;
        }
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            // A leftmost cell whose center lies left of the viewport counts as mostly hidden, so
            // the next visible one is reported.
            if (mVisibleCellList[0].position.x >= corners[0].x)
            {
                return mVisibleCellList[0].index;
            }
            if (mVisibleCellList.Count == 1)
            {
                return -1;
            }
            return mVisibleCellList[1].index;
        }
        else
        {
            if (mVisibleCellList[0].position.y <= corners[2].y)
            {
                return mVisibleCellList[0].index;
            }
            if (mVisibleCellList.Count == 1)
            {
                return -1;
            }
            return mVisibleCellList[1].index;
        }
    }
    /// <summary>
    /// Scratch vector reused for spring targets; SpringScrollView receives a copy because Vector3
    /// is a struct.
    /// </summary>
    Vector3 tempVector3 = Vector3.zero;
    /// <summary>
    /// Same target formula as DockPanelIndex, without the short-content check.
    /// </summary>
    private void DockWithCell(Cell cell, float strength)
    {
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            tempVector3.y = 0f;
            tempVector3.z = 0f;
            tempVector3.x = -1f * (cell.position.x - cell.width * 0.5f + mPanel.width * 0.5f);
        }
        else
        {
            tempVector3.x = 0f;
            tempVector3.z = 0f;
            tempVector3.y = -1f * (cell.position.y + cell.height * 0.5f - mPanel.height * 0.5f);
        }
        SpringScrollView(tempVector3, strength);
    }
    /// <summary>
    /// Docks after a release or a rebuild: short content goes to the start, a view past the chain
    /// goes to start or end, and otherwise it docks to the first visible cell, or the next one when
    /// that cell's center has passed the leading edge.
    /// </summary>
    private void DockPanel(float strength = 13.0f)
    {
        if (mCellCount == 0 || mFirstCell == null)
        {
            return;
        }
        Cell c = mFirstCell;
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            if (mTotalWidth < mPanel.width)
            {
                MoveToMin();
                return;
            }
            else
            {
                if (mVisibleCellList.Count == 0)
                {
                    // Both checks can fire; MoveToMax then replaces the target MoveToMin set.
                    if (mFirstCell.position.x > panelBounds.min.x)
                    {
                        MoveToMin();
                    }
                    if (mLastCell.position.x < panelBounds.max.x)
                    {
                        MoveToMax();
                    }
                    return;
                }
                c = mVisibleCellList[0];
                if (c.position.x < panelBounds.min.x && c.next != null)
                {
                    c = c.next;
                }
                // Outside cycle mode, if the content from c to the end is shorter than the
                // viewport it moves to the end instead. Example: viewport 400, c's left edge at
                // 300 and the last right edge at 600 give 300, so MoveToMax runs.
                if (!isCycle && (mLastCell.position.x + mLastCell.width * 0.5f - (c.position.x - c.width * 0.5f)) < mPanel.width)
                {
                    MoveToMax();
                    return;
                }
                else
                {
                    DockWithCell(c, strength);
                }
            }
        }
        else
        {
            if (mTotalHeight < mPanel.height)
            {
                MoveToMin();
                return;
            }
            else
            {
                if (mVisibleCellList.Count == 0)
                {
                    if (mFirstCell.position.y < panelBounds.max.y)
                    {
                        MoveToMin();
                    }
                    if (mLastCell.position.y > panelBounds.min.y)
                    {
                        MoveToMax();
                    }
                    return;
                }
                c = mVisibleCellList[0];
                if (c.position.y > panelBounds.max.y && c.next != null)
                {
                    c = c.next;
                }
                // Same test downward: from c's top to the last cell's bottom.
                if (!isCycle && (c.position.y + c.height * 0.5f - (mLastCell.position.y - mLastCell.height * 0.5f)) < mPanel.height)
                {
                    MoveToMax();
                    return;
                }
                else
                {
                    DockWithCell(c, strength);
                }
            }
        }
    }
    private bool mPressed;
    /// <summary>
    /// Pressing stops the spring; releasing with auto-dock on docks to a cell.
    /// </summary>
    private void Press(bool pressed)
    {
        mPressed = pressed;
        if (pressed)
        {
            DisableSpring();
        }
        if (!pressed && autoDock)
        {
            DockPanel();
        }
    }
    /// <summary>
    /// Docks one cell forward, or two when the first visible cell's center has passed the leading
    /// edge. Needs at least two cells, content longer than the viewport and more than one visible
    /// cell.
    /// </summary>
    public void ScrollNext()
    {
        if (mCellCount < 2)
        {
            return;
        }
        if ((mScrollView.movement == UIScrollView.Movement.Horizontal && mTotalWidth <= mPanel.width) ||
            (mScrollView.movement == UIScrollView.Movement.Vertical && mTotalHeight <= mPanel.height))
        {
            return;
        }
        if (mVisibleCellList.Count > 1)
        {
            if (mScrollView.movement == UIScrollView.Movement.Horizontal)
            {
                // Returns when the visible run's centers span less than one panel width.
                if (mVisibleCellList[mVisibleCellList.Count - 1].position.x - mVisibleCellList[0].position.x < mPanel.width)
                {
                    return;
                }
            }
            else
            {
                if (mVisibleCellList[0].position.y - mVisibleCellList[mVisibleCellList.Count - 1].position.y < mPanel.height)
                {
                    return;
                }
            }
            var c = mVisibleCellList[0];
            if ((mScrollView.movement == UIScrollView.Movement.Horizontal && c.position.x < corners[0].x) ||
                (mScrollView.movement == UIScrollView.Movement.Vertical && c.position.y > corners[2].y))
            {
                // Near the end it stays put rather than docking past the last index.
                if (c.index < mCellCount - 2)
                {
                    DockPanelIndex(c.index + 2);
                }
                return;
            }
            if (c.index < mCellCount - 1)
            {
                DockPanelIndex(c.index + 1);
            }
        }
    }
    /// <summary>
    /// isSlip picks the default strength 13 instead of 10000.
    /// </summary>
    public void MoveTo(int index, bool isSlip)
    {
        if (mCellCount == 0)
        {
            return;
        }
        DockPanelIndex(index, isSlip ? 13f : 10000f);
    }
    /// <summary>
    /// Springs so the head's leading edge meets the viewport's leading edge; force uses strength
    /// 10000 instead of 13.
    /// </summary>
    public void MoveToMin(bool force)
    {
        if (mFirstCell == null)
        {
            return;
        }
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            tempVector3.y = 0f;
            tempVector3.z = 0f;
            tempVector3.x = -1f * (mFirstCell.position.x - mFirstCell.width * 0.5f + mPanel.width * 0.5f);
            SpringScrollView(tempVector3, force ? 10000f : 13f);
        }
        else
        {
            tempVector3.x = 0f;
            tempVector3.z = 0f;
            tempVector3.y = -1f * (mFirstCell.position.y + mFirstCell.height * 0.5f - mPanel.height * 0.5f);
            SpringScrollView(tempVector3, force ? 10000f : 13f);
        }
    }
    /// <summary>
    /// Springs so the tail's trailing edge meets the viewport's trailing edge, or to the start when
    /// content is shorter than the viewport. Last right edge 1000 with panel width 400 gives target
    /// x -(1000 - 200) = -800.
    /// </summary>
    public void MoveToMax(bool force)
    {
        if (mLastCell == null)
        {
            return;
        }
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            if (mTotalWidth < mPanel.width)
            {
                MoveToMin();
            }
            else
            {
                tempVector3.y = 0f;
                tempVector3.z = 0f;
                tempVector3.x = -1f * (mLastCell.position.x + mLastCell.width * 0.5f - mPanel.width * 0.5f);
                SpringScrollView(tempVector3, force ? 10000f : 13f);
            }
        }
        else
        {
            if (mTotalHeight < mPanel.height)
            {
                MoveToMin();
            }
            else
            {
                tempVector3.x = 0f;
                tempVector3.z = 0f;
                tempVector3.y = -1f * (mLastCell.position.y - mLastCell.height * 0.5f + mPanel.height * 0.5f);
                SpringScrollView(tempVector3, force ? 10000f : 13f);
            }
        }
    }
    /// <summary>
    /// Parameterless overload for C# callers; the attribute keeps it out of the Lua binding.
    /// </summary>
    [DoNotToLua]
    public void MoveToMax()
    {
        this.MoveToMax(false);
    }
    /// <summary>
    /// Same as above, for the start.
    /// </summary>
    [DoNotToLua]
    public void MoveToMin()
    {
        this.MoveToMin(false);
    }
    /// <summary>
    /// Disposes held Lua function references when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (onUPdateItem != null)
        {
            onUPdateItem.Dispose();
            onUPdateItem = null;
        }
        if (this.mClipMoveCallBack != null)
        {
            this.mClipMoveCallBack.Dispose();
            this.mClipMoveCallBack = null;
        }
        if (this.mMoveStopCallBack != null)
        {
            this.mMoveStopCallBack.Dispose();
            this.mMoveStopCallBack = null;
        }
    }
    /// <summary>
    /// Docks to the first visible cell when its center has passed the leading edge, otherwise to
    /// the cell before it; needs at least two cells and content longer than the viewport.
    /// </summary>
    public void ScrollPrevious()
    {
        if (mCellCount < 2)
        {
            return;
        }
        if ((mScrollView.movement == UIScrollView.Movement.Horizontal && mTotalWidth <= mPanel.width) ||
            (mScrollView.movement == UIScrollView.Movement.Vertical && mTotalHeight <= mPanel.height))
        {
            return;
        }
        if (mVisibleCellList.Count > 0)
        {
            var c = mVisibleCellList[0];
            if ((mScrollView.movement == UIScrollView.Movement.Horizontal && c.position.x < corners[0].x) ||
                (mScrollView.movement == UIScrollView.Movement.Vertical && c.position.y > corners[2].y))
            {
                DockPanelIndex(c.index);
                return;
            }
            if (c.index > 0)
            {
                DockPanelIndex(c.index - 1);
            }
        }
    }
    /// <summary>
    /// Shifts the panel transform and the spring offset by the same amount along the scroll axis,
    /// then relays out, refreshes and docks.
    /// </summary>
    public void SetOffset(float offset)
    {
        this.offset = offset;
        if (mScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            mPanel.transform.localPosition = new Vector3(offset, 0, 0);
            springPanel.offset = new Vector3(offset, 0, 0);

        }
        else
        {

            mPanel.transform.localPosition = new Vector3(0, offset, 0);
            springPanel.offset = new Vector3(0, offset, 0);
        }
        ReCalCellList();
        ResetAllFlag();
        WrapContent();
        DockPanel();
    }
    /// <summary>
    /// Shared argument buffer for the Lua calls, cleared at the start of each.
    /// </summary>
    List<object> tmp = new List<object>();

    /// <summary>
    /// Calls the Lua item function, then clears the cell's refresh flag. With useCreateIndex and
    /// two lookups it gets five arguments: clone, createIndex, index and the two components.
    /// </summary>
    private void UpdateCell(GameObject item, int index)
    {
        // Indexes at or past the count are ignored, and the flag stays set.
        if (this.onUPdateItem != null && this.mCellCount > index)
        {
            var c = GetCellByIndex(index);
            tmp.Clear();
            tmp.Add(item.gameObject);
            if (useCreateIndex) tmp.Add(c.node.createIndex);
            tmp.Add(index);
            tmp.AddRange(c.node.table.ToArray());
            onUPdateItem.Call(tmp.ToArray());
            c.forceUpdate = false;
        }
    }
    /// <summary>
    /// Same argument layout as UpdateCell, for a clone leaving its cell; also clears the refresh
    /// flag.
    /// </summary>
    private void OnCellInvisible(GameObject item, Cell cell)
    {
        if (this.mOnCellInvisible != null)
        {
            tmp.Clear();
            tmp.Add(item.gameObject);
            if (useCreateIndex) tmp.Add(cell.node.createIndex);
            tmp.Add(cell.index);
            tmp.AddRange(cell.node.table.ToArray());
            this.mOnCellInvisible.Call(tmp.ToArray());
            cell.forceUpdate = false;
        }
    }
}

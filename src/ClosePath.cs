/*
 * 功能：A*寻路算法对外接口
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//其中一个阻挡点
//X----Y
public struct AStarPoint
{
    //地图坐标
    public int x;
    public int y;
    public AStarPoint(int _x, int _y)
    {
        x = _x;
        y =_y;
    }
}

/// <summary>
/// Runs a grid A* search over a byte mask stored as columns (m_v[x][y]), keeping per-cell search
/// state in m_map and reusing it between searches. init must run before FindWay, and
/// GenerateInflexPoint reads the parent chain that the last FindWay left behind. The open list is
/// static, so all instances share one heap.
/// </summary>
public class AStarFindPath
{
    /// <summary>
    /// The values match the entries of POINT_DIR, which lays them on a 3x3 grid around the current
    /// cell with 0 at the centre and 5 left out.
    /// </summary>
    public enum ASTART_DIR
    {
        DIR_S = 0,
        Dir_LU = 1,
        Dir_U = 2,
        Dir_RU = 3,
        Dir_L = 4,
        Dir_RESERVED = 5,
        Dir_R = 6,
        Dir_LD = 7,
        Dir_D = 8,
        Dir_RD = 9,
        Dir_Count = 10,
    };

    /// <summary>
    /// Indexed as [dx + 1, dy + 1] for a neighbour offset. For example, dx = 1, dy = -1 reads [2,
    /// 0] = 7, and the centre [1, 1] = 0 is the cell itself.
    /// </summary>
    public static int[,] POINT_DIR = new int[,]{ { 1, 2, 3 }, { 4, 0, 6 }, { 7, 8, 9 } };

    /// <summary>
    /// Costs are scaled by 10000 so integer math keeps precision; a diagonal step costs 14142,
    /// about sqrt(2) times a straight step.
    /// </summary>
    public static int Straight_Weight = 10000; //直途权值
    public static int Diagonal_Weight = 14142; //斜途权值
    /// <summary>
    /// CalcWeight adds this when the step direction differs from the direction the current cell was
    /// reached by, which favours straighter paths.
    /// </summary>
    public static int Turn_Penalty = 5001; //拐弯惩罚

    //地图尺寸
    public int m_mask_width;
    /// <summary>
    /// These are the logical map bounds used by every range check; the arrays below may be larger.
    /// </summary>
    public int m_mask_height;

    //地图尺寸的临时缓存
    private int m_mask_map_width = 300;
    /// <summary>
    /// The m_map, m_reset_flag and m_map_mark_block arrays are allocated with these dimensions,
    /// which only grow once arrays exist.
    /// </summary>
    private int m_mask_map_height = 260;

    //障碍物和检测路数 行代表每一列的数据起始地址
    // v[x][0~m_height] 和地图上的x代表在同一列 
    public byte[][] m_v = null;

    //地图信息 临时生成的地图信息
    public PointInfo[,] m_map = null;

    //重置标记
    public bool[,] m_reset_flag = null;

    //运行时刻地图标记，不包括静态地图数据里的阻挡
    public byte[,] m_map_mark_block = null;

    //当前待遍历点数列表
    private static Navigation.BinaryHeap<OpenItem> m_open_list = new Navigation.BinaryHeap<OpenItem>();

    /// <summary>
    /// Passed by ref to Front only as the initial value of the popped item.
    /// </summary>
    static OpenItem m_default_item = default(OpenItem);

    //开始和结束点
    public AStarPoint m_start_point;
    /// <summary>
    /// When no path is found, FindWay rewrites this to the closest reached cell, and
    /// GenerateInflexPoint starts its walk here.
    /// </summary>
    public AStarPoint m_end_point;

    //地图数据正确性
    public bool m_is_init = false;

    //最后一段是直路 (这样给客户端方便处理转折和 很近的情况)
    public bool m_is_last_straight = false;

    // 标记障碍物区域不可通行
    public bool ObstructionAreaOpenBlock = false;

    public AStarFindPath()
    {
    }

    /// <summary>
    /// Gives the shared heap room for 128 items up front.
    /// </summary>
    static AStarFindPath()
    {
        m_open_list.Capacity = 128;
    }

    /// <summary>
    /// Before any allocation the given size is taken as is, even if it is smaller than the
    /// defaults. Afterwards each side becomes the larger of old and new, so 300x260 followed by
    /// (200, 400) gives 300x400. No arrays are allocated here; the new size applies at the next
    /// init.
    /// </summary>
    public void SetMaxMapSize(int maxWidth, int maxHeight)
    {
        //只升不降
        if (m_map == null || m_map.Length == 0)
        {
            m_mask_map_width = maxWidth;
            m_mask_map_height = maxHeight;
        }
        else
        {
            m_mask_map_width = System.Math.Max(maxWidth, m_mask_map_width);
            m_mask_map_height = System.Math.Max(maxHeight, m_mask_map_height);
        }

        QLog.Log("SetMaxMapSize: maxWidth = {0}, maxHeight = {1}", new object[] { m_mask_map_width, m_mask_map_height });
    }

    /// <summary>
    /// Stores the caller's mask array by reference, so SetBlock with is_gear writes into it. Arrays
    /// are rebuilt when they are missing or smaller than the cached size or the new map. Otherwise
    /// only the runtime marks are cleared, so SetBlock marks do not survive a new init. Always
    /// returns true.
    /// </summary>
    public bool init(byte[][] mem_mask, int mask_width, int mask_height)
    {
        m_is_init = true;
        // This is cleared on every init, so a caller that wants obstruction areas treated as
        // blocked must set it again afterwards.
        ObstructionAreaOpenBlock = false;

        m_open_list.Clear();

        m_v = mem_mask;
        m_mask_width = mask_width;
        m_mask_height = mask_height;


        bool need_alloc = false;
        if (m_map == null || m_map.Length == 0 ||
            m_map.GetLength(0) < m_mask_map_width || m_map.GetLength(1) < m_mask_map_height)
        {
            need_alloc = true;
        }

        // For example, with a 300x260 cache and a 320x200 map, the cache becomes 320x260 and the
        // arrays are rebuilt.
        if (mask_width > m_mask_map_width || mask_height > m_mask_map_height)
        {
            need_alloc = true;

            m_mask_map_width = System.Math.Max(mask_width, m_mask_map_width);
            m_mask_map_height = System.Math.Max(mask_height, m_mask_map_height);
        }

        if (need_alloc)
        {
            AllocNewArray(m_mask_map_width, m_mask_map_height);
        }
        else
        {
            System.Array.Clear(m_map_mark_block, 0, m_mask_map_width * m_mask_map_height);
        }
        return true;
    }

    /// <summary>
    /// Each cell gets a new PointInfo holding its own coordinates; any earlier search state and
    /// runtime marks are dropped.
    /// </summary>
    public void AllocNewArray(int width, int height)
    {
        QLog.LogWarning("KeyPath: AStar AllocNewArray. For better performance, this should be executed only one time !!! width={0}, height={1}", width, height);
        m_map = new PointInfo[width, height];
        m_reset_flag = new bool[width, height];
        m_map_mark_block = new byte[width, height];

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                m_map[i, j] = new PointInfo(i, j);
                m_reset_flag[i, j] = false;
                m_map_mark_block[i, j] = 0;
            }
        }
    }

    // 地图上的标记走向MASK的标记可能做了扩展
    // use_orignal将只使用v中的静态数据
    public byte GetZoneInfo(int pos_x, int pos_y, bool use_original)
    {
        //地图边界
        if (pos_x < 0 || pos_x >= m_mask_width)
            return SceneConfig.ZONE_TYPE_BLOCK;
        // Cells outside the map, and every cell before init, read as blocked, so the search never
        // steps off the grid.
        if (pos_y < 0 || pos_y >= m_mask_height)
            return SceneConfig.ZONE_TYPE_BLOCK;

        if (!m_is_init)
            return SceneConfig.ZONE_TYPE_BLOCK;

        if (use_original)
        {
            return m_v[pos_x][pos_y];
        }

        // The runtime mark is OR-ed on top of the static mask; it can add the block bit but cannot
        // clear bits set in m_v.
        return (byte)(m_v[pos_x][pos_y] | m_map_mark_block[pos_x,pos_y]);
    }

    //服务器用的动态阻挡设置
    public bool SetBlock(int logic_pos_x, int logic_pos_y, bool value, bool is_gear)
    {
        // Out-of-range cells are rejected with false; an uninitialised finder also returns false
        // below.
        if (logic_pos_x < 0 || logic_pos_x >= m_mask_width || logic_pos_y < 0 || logic_pos_y >= m_mask_height)
        {
            return false;
        }

        if (m_is_init)
        {
            if (value == true)
            {
                // With is_gear the static mask in the caller's array changes too, so the block
                // also holds for searches with use_orignal true.
                if (is_gear == true)
                    m_v[logic_pos_x][logic_pos_y] |= SceneConfig.ZONE_TYPE_BLOCK;

                m_map_mark_block[logic_pos_x, logic_pos_y] = SceneConfig.ZONE_TYPE_BLOCK;
            }
            else
            {
                // Only the block bit of the static cell is cleared and its other bits are kept,
                // while the runtime mark is reset wholesale.
                if (is_gear == true)
                    m_v[logic_pos_x][logic_pos_y] &= unchecked((byte)~SceneConfig.ZONE_TYPE_BLOCK);

                m_map_mark_block[logic_pos_x, logic_pos_y] = SceneConfig.ZONE_TYPE_NONE;
            }

            return true;
        }

        return false;
    }

    //寻路算法主函数
    //use_orignal: true使用.v(.s2的配置信息), false使用map_mark_block(运行时服务器标记的信息)
    public bool FindWay(AStarPoint start_point, AStarPoint end_point, bool use_orignal)
    {
        if (!m_is_init)     //地图函数未初始化则返回不能存在路径
            return false;

        m_is_last_straight = false;

        if (start_point.x < 0 || start_point.x >= m_mask_width ||
            start_point.y < 0 || start_point.y >= m_mask_height)
            return false;

        if (end_point.x < 0 || end_point.x >= m_mask_width ||
            end_point.y < 0 || end_point.y >= m_mask_height)
            return false;

        // Clearing the reset flags lets each PointInfo be reset lazily the first time this search
        // touches it.
        Reset();                //重置数据(维护地图，待遍历列表)

        // m_end_point must be set before CalH is used below, since CalH measures the distance to
        // it.
        m_start_point = start_point;
        m_end_point = end_point;


        //如果起始点阻挡则设置终点为起点并返回初始化结果 

        if ((m_v[start_point.x][start_point.y] & SceneConfig.ZONE_TYPE_BLOCK) == 1)
        {
            //起始点被阻挡
            m_end_point = start_point;
            // After this failure m_end_point equals the start, so a following GenerateInflexPoint
            // walks from the start cell.
            return false;
        }
        if ((m_v[start_point.x][start_point.y] & SceneConfig.ZONE_TYPE_OBSTRUCTION) != 0 && ObstructionAreaOpenBlock)
        {
            //起始点为障碍物区
            m_end_point = start_point;
            return false;
        }
        // Like the start, the target is checked against m_v alone; a runtime mark on it instead
        // keeps it from being accepted as a neighbour below.
        if ((m_v[end_point.x][end_point.y] & SceneConfig.ZONE_TYPE_BLOCK) == 1)
        {
            //目标点被阻挡
            return false;
        }
        if ((m_v[end_point.x][end_point.y] & SceneConfig.ZONE_TYPE_OBSTRUCTION) != 0 && ObstructionAreaOpenBlock)
        {
            //目标点为阻挡区
            return false;
        }

        // A start equal to the end counts as no path, and m_end_point is left equal to both.
        if (start_point.x == end_point.x && start_point.y == end_point.y)
        {
            //起始点和结束点相同
            return false;
        }

        bool find_way = false;
        AStarPoint cur_point = start_point;
        // These track the expanded cell nearest the target by heuristic, which becomes the
        // fallback end when the open list runs dry.
        AStarPoint closest_point = start_point;
        int closest_h = CalH(start_point.x, start_point.y);

        //起始点放入初始化列表
        m_map[cur_point.x, cur_point.y].reset();
        // The start is flagged so the neighbour scan, which also visits the current cell, does not
        // reset its state.
        m_reset_flag[cur_point.x, cur_point.y] = true;

        while (true)
        {
            // The block field of PointInfo is the closed marker; once set, the cell is skipped
            // both as a neighbour and when popped from the heap.
            m_map[cur_point.x, cur_point.y].block = true;

            //往各个方向遍历并挑出其中较优的点作为下次遍历的点
            int min_x = cur_point.x - 1;
            min_x = min_x < 0 ? 0 : min_x;
            int max_x = cur_point.x + 2;
            max_x = max_x > m_mask_width ? m_mask_width : max_x;

            int min_y = cur_point.y - 1;
            min_y = min_y < 0 ? 0 : min_y;
            int max_y = cur_point.y + 2;
            max_y = max_y > m_mask_height ? m_mask_height : max_y;

            for (int i = min_x; i < max_x; ++i)
            {
                for (int j = min_y; j < max_y; ++j)
                {
                    // Lazy reset: the first touch in this search clears the cell's previous state.
                    if (!m_reset_flag[i, j])
                    {
                        m_map[i, j].reset();
                        m_reset_flag[i, j] = true;
                    }

                    bool blocked = false;
                    byte next_mask = GetZoneInfo(i, j, use_orignal);
                    if ((next_mask & SceneConfig.ZONE_TYPE_BLOCK) == 1)
                    {
                        blocked = true;
                    }
                    else if (ObstructionAreaOpenBlock &&  (next_mask & SceneConfig.ZONE_TYPE_OBSTRUCTION) != 0 )
                    {
                        blocked = true;
                    }

                    //不阻挡并且未遍历过
                    if (false == blocked &&
                         !m_map[i,j].block)
                    {
                        //到达目的
                        if (i == end_point.x && j == end_point.y)
                        {
                            // The goal is accepted the first time it appears as a neighbour,
                            // without comparing costs. It takes the current cell's direction, not
                            // that of the last step.
                            m_map[i, j].Parent = m_map[cur_point.x, cur_point.y];
                            m_map[i, j].x = i;
                            m_map[i, j].y = j;
                            m_map[i, j].dir = m_map[cur_point.x, cur_point.y].dir;
                            find_way = true;
                            // This break leaves only the inner loop; the outer loop finishes its
                            // remaining columns before find_way is tested.
                            break;
                        }

                        //计算相对中心点的方向
                        int x_offset = i - cur_point.x;
                        int y_offset = j - cur_point.y;
                        // For example, i = cur.x - 1 and j = cur.y give POINT_DIR[0, 1] = 4.
                        int next_dir = POINT_DIR[x_offset + 1, y_offset + 1];

                        // 计算四方向还是八方向
                        if (x_offset < 0)
                            x_offset = -x_offset;
                        if (y_offset < 0)
                            y_offset = -y_offset;
                        // Each offset is 0 or 1 here, so a sum of 2 means both changed, which is a
                        // diagonal step; the centre cell never gets here because it is already
                        // closed.
                        bool is_slash = (x_offset + y_offset == 2);

                        CalcWeight(i, j, ref cur_point, is_slash, next_dir, use_orignal);
                    }//if
                }

            }//for

            if (find_way)
                break;

            //从Open列表中逐个获取点来进行重新检测,直到有新的路点或者open为空
            bool stop_find_way = true;
            OpenItem open_item = m_default_item;
            // Entries whose cell is already closed are stale duplicates left by CalcWeight; they
            // are dropped until an open cell comes up.
            while (m_open_list.Front(ref open_item))
            {
                m_open_list.Remove();
                if (!m_map[open_item.x,open_item.y].block)
                {
                    cur_point.x = open_item.x;
                    cur_point.y = open_item.y;
                    // Each cell chosen for expansion is compared by h, so closest_point ends as
                    // the expanded cell with the smallest estimate.
                    int cur_h = CalH(cur_point.x, cur_point.y);
                    if (cur_h < closest_h)
                    {
                        closest_h = cur_h;
                        closest_point = cur_point;
                    }
                    stop_find_way = false;
                    break;
                }
            }

            if (stop_find_way)
                break;
        }//while

        if (find_way)
            return true;

        // This is the partial result: the caller gets false, but m_end_point names the nearest
        // reachable cell, whose parent chain leads back to the start.
        m_end_point = closest_point;
        return false;
    }

    //更新权重
    public void CalcWeight(int next_x, int next_y, ref AStarPoint cur_point, bool is_slash, int next_dir, bool use_orignal)
    {
        // PointInfo is handled as a reference (its Parent is compared with null), so writes to
        // next below update the map entry itself.
        PointInfo next = m_map[next_x, next_y];
        PointInfo cur = m_map[cur_point.x, cur_point.y];

        // For example, cur.g = 10000 with a diagonal step gives 24142; if cur.dir is 6 and
        // next_dir is 9, the turn adds 5001 for 29143. A cur.dir of -1 adds no penalty.
        int weight = cur.g + (!is_slash ? Straight_Weight : Diagonal_Weight);
        if (cur.dir != -1 && cur.dir != next_dir)
        {
            weight += Turn_Penalty;
        }

        if (is_slash)//如果是斜边 则需要判断是否是偷斜
        {
            bool block_1 = false;
            bool block_2 = false;

            byte mask_1 = GetZoneInfo(next_x, cur_point.y, use_orignal);
            byte mask_2 = GetZoneInfo(cur_point.x, next_y, use_orignal);
            if ((mask_1 & SceneConfig.ZONE_TYPE_BLOCK) == 1)
            {
                block_1 = true;
            }
            else if (ObstructionAreaOpenBlock && (mask_1 & SceneConfig.ZONE_TYPE_OBSTRUCTION) != 0)
            {
                block_1 = true;
            }

            if ((mask_2 & SceneConfig.ZONE_TYPE_BLOCK) == 1)
            {
                block_2 = true;
            }
            else if (ObstructionAreaOpenBlock && (mask_2 & SceneConfig.ZONE_TYPE_OBSTRUCTION) != 0)
            {
                block_2 = true;
            }

            // A diagonal is refused only when both orthogonal cells beside it are blocked; with
            // one of them open it is still allowed.
            if (block_1 && block_2)
            {
                return;         //十字判断阻挡
            }
        }

        //只有符合Len更小 或者 未被计算过的需要更新相关的权值,并且插入到待遍历的列表中
        if (next.g == 0 || next.g > weight)
        {
            next.g = weight;
            next.Parent = cur;
            next.dir = next_dir;

            // The estimate depends only on the cell and the target, so it is computed while h is
            // still 0 and then kept.
            if (next.h == 0)            //只做一次h计算
            {
                next.h = CalH(next_x, next_y);
            }

            int f = next.h + next.g;

            // A new heap entry is pushed instead of updating the old one; the costlier older entry
            // pops later and is skipped once its cell is closed.
            OpenItem item = new OpenItem(next_x, next_y, f);
            m_open_list.Add(ref item);
        }

    }

    //计算h的启发式估价函数
    public int CalH(int pos_x, int pos_y)
    {
        int x_offset = pos_x - m_end_point.x;
        int y_offset = pos_y - m_end_point.y;

        if (x_offset < 0)
            x_offset = -x_offset;
        if (y_offset < 0)
            y_offset = -y_offset;

        // Octile distance: straight cost for every unit plus a correction per diagonal. For dx =
        // 3, dy = 1 it gives 40000 - 5858 = 34142, which is two straight steps and one diagonal.
        return Straight_Weight * (x_offset + y_offset) + (Diagonal_Weight - 2 * Straight_Weight) * System.Math.Min(x_offset, y_offset);
    }

    //获取关键拐点
    public void GenerateInflexPoint(ref List<AStarPoint> inflex_points, float range)
    {
        inflex_points.Clear();

        // Following Parent links from the end yields points ordered from the end toward the start.
        PointInfo it = m_map[m_end_point.x, m_end_point.y];

        //直线距离的range范围内, 直接返回反方向的坐标
        if (range > 0.001f)
        {
            Vector2 startPos = new Vector2(m_start_point.x, m_start_point.y);
            Vector2 endPos = new Vector2(m_end_point.x, m_end_point.y);
            Vector2 dir = endPos - startPos;

            // When start and end are within range of each other, the start is returned twice.
            if (Vector2.SqrMagnitude(dir) <= (range * range))
            {
                AStarPoint retPoint = m_start_point;
                inflex_points.Add(retPoint);
                inflex_points.Add(retPoint);

                return;
            }

            //最后一段直路，先看一条直线能不能走到, 修改为缩小步长的逼近, 直到走到目标点附近, 可能会出现锯齿折线
            if (m_is_last_straight)
            {
                // Scale multiplies the already scaled dir, so the shortening compounds. With range
                // 1 the factors are 1, 0.7, 0.4 and 0.1, after which shorten drops below zero and
                // the end itself is used.
                dir.Normalize();

                const float shortenDelta = 0.3f;
                float shorten = range;
                Vector2 targetPos = endPos;
                while(true)
                {
                    //距离不够则缩小范围继续搜索
                    Vector2 deltaScale = new Vector2(shorten, shorten);
                    dir = Vector2.Scale(dir, deltaScale);
                    targetPos = endPos - dir;

                    targetPos.x = (int)targetPos.x;
                    targetPos.y = (int)targetPos.y;//小数点后的近似值会导致后续判断有问题

                    if (Vector2.Distance(targetPos, endPos) <= (range * range))
                        break;

                    shorten -= shortenDelta;
                    if (shorten < 0.0f)
                    {
                        targetPos = endPos;
                        break;
                    }
                }
               
                // The result is the target followed by the start.
                AStarPoint retPoint = new AStarPoint((int)(targetPos.x), (int)(targetPos.y));
                inflex_points.Add(retPoint);
                inflex_points.Add(m_start_point);

                return;
            }

            //非直线距离, 在显示圈内继续前进一格坐标路点
            PointInfo last = it;
            while (it != null)
            {
                float xx = it.x - m_end_point.x;
                float yy = it.y - m_end_point.y;

                if ((range * range) < (xx * xx + yy * yy))
                    break;

                last = it;
                it = it.Parent;
            }
            it = last;
        }

        //正常路点生成
        int cur_dir = -1;
        // A point is emitted each time dir differs from that of the last emitted point, so a
        // straight run contributes only its cell nearest the end.
        while (it != null)
        {
            if (it.dir != cur_dir)
            {
                AStarPoint inflex_point = new AStarPoint(it.x, it.y);
                inflex_points.Add(inflex_point);
                cur_dir = it.dir;
            }

            it = it.Parent;
        }
    }

    /// <summary>
    /// Empties the shared heap and all reset flags; PointInfo data is left to the lazy reset in
    /// FindWay.
    /// </summary>
    private void Reset()
    {
        m_open_list.Clear();
        System.Array.Clear(m_reset_flag, 0, m_mask_map_width * m_mask_map_height);
    }
}

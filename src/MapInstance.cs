/* --------------------地图消息处理类-------------------- */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using TABLE;

public class MapInstance : Singleton<MapInstance>
{
    /// <summary>
    /// Shared scratch point written by both IsStraightLine and FindStraightEnd; every call
    /// overwrites it.
    /// </summary>
    static Vector2 mFindStraightEndPoint = new Vector2();
    /// <summary>
    /// Reused result buffer: each FindWay call clears it and fills it with turning points, so
    /// earlier results do not survive.
    /// </summary>
    public List<AStarPoint> resultPathList = new List<AStarPoint>();
    private bool mPrintMap = false;
    /// <summary>
    /// Indexed [x][y]. SetBlock and SetGearBlock read it to restore the original block bit when
    /// clearing a cell.
    /// </summary>
    public byte[][] m_v_original = null;// 原始的地图数据是书面形式,[0][0]在左下角,由于地图数据已经存储,所以不能在读入数据时翻转,只能在使用时临时处理
    /// <summary>
    /// When false, pathfinding returns a straight two-point path and SetBlock and SetGearBlock
    /// change nothing.
    /// </summary>
    private bool m_use_zone_info = true;

    // 寻路
    static AStarFindPath m_find_way = new AStarFindPath();
    public static MapInstance GetInstance()
    {
        return Singleton<MapInstance>.GetInstance();
    }

    /**
     * 设置地图的最大尺寸
     * maxWidth  地图的最大宽度(32256 / 32 = 1008)
     * maxHeight 地图的最大高度(32256 / 32 = 1008)
     */
    public void SetMaxMapSize(int maxWidth, int maxHeight)
    {
        if (null != m_find_way)
            m_find_way.SetMaxMapSize(maxWidth, maxHeight);
    }

    /**
     *  地图是水平方向凸起的 是最常见的墙的数据
     *  .XXXXXXXX.          
     *  XX.    .XX
     *  X.      .X
     */
    public void CreateZoneInfo(byte[][] mem_mask, int mask_width, int mask_height)
    {
        // Copies the mask cell by cell so the stored original stays as it was even when the
        // pathfinder's grid is changed later.
        m_v_original = new byte[mask_width][];    // 原始地图数据
        for (int i = 0; i < mask_width; i++)
        {
            m_v_original[i] = new byte[mask_height];
        }

        for (int x = 0; x < mask_width; x++)
        {
            for (int y = 0; y < mask_height; y++)
            {
                m_v_original[x][y] = mem_mask[x][y];
            }
        }

        // The pathfinder is given mem_mask directly; the copy above is kept only as the original
        // data.
        m_find_way.init(mem_mask, mask_width, mask_height);
    }



    private bool FindWay(ref AStarPoint start, ref AStarPoint end, ref List<AStarPoint> inflex_vec, float range, bool use_orignal)
    {
        inflex_vec.Clear();
        if (!m_use_zone_info)
        {
            // Without zone info the path is just the two endpoints, end first and then start, the
            // same order the list is given to callers.
            inflex_vec.Add(end);
            inflex_vec.Add(start);
            return true;
        }
        bool found = m_find_way.FindWay(start, end, use_orignal);
        if (found)
        {
            // Turning points are produced only after a successful search, and range goes straight
            // to their generation.
            m_find_way.GenerateInflexPoint(ref inflex_vec, range);
        }

        return found;
    }

    /** -------------------寻路:start:起点(客户端坐标)  end:尽量终点(客户端坐标)-------------------
     *  @range: 玩家在模型大小是3,如果在寻路时人物本身就站在墙壁上 他的格子大小就有可能是2,或被卡在1的地方(2格的地方出不去) 那么如果经过算法生成的路径相当于1就走不通 所以要估算所有卡在墙壁上的情况格子大小是2的情况并让人物走出房间
     * @use_orignal:表示起点或终点不被允许(某个格子被堵,以原始的阻挡来处理)
     * */
    public bool FindWay(Vector2 start, Vector2 end, float range, bool use_orignal = false)
    {
        // Coordinates are truncated to grid cells: (3.9, 7.2) becomes cell (3, 7).
        AStarPoint start_point = new AStarPoint((int)start.x, (int)start.y);
        AStarPoint end_point = new AStarPoint((int)end.x, (int)end.y);

        resultPathList.Clear();
        // 寻路
        bool found = FindWay(ref start_point, ref end_point, ref resultPathList, range, use_orignal);
        // 如果只有一个起点 消除一个
        if (resultPathList.Count == 1)
            found = false;
        return found;
    }



    /* 是否直线 */
    public bool IsStraightLine(Vector2 start_point, Vector2 end_point)
    {
        Vector2 dir = end_point - start_point;
        float distance = dir.magnitude;
        // Any blocked point found along the way is left in the shared mFindStraightEndPoint.
        return HandleStraightLine(start_point, dir, distance, ref mFindStraightEndPoint);
    }

    private bool HandleStraightLine(Vector2 start_point, Vector2 dir, float max_distance, ref Vector2 last_valid_point)
    {
        float length = 0;
        Vector2 test_point = start_point;
        Vector2 last_point = start_point;
        Vector2 normalizedDir = dir.normalized;
        // Walks the line in 0.5 steps and clamps the last step to the full distance; distance 1.2
        // samples lengths 0.5, 1.0 and 1.2. A zero distance skips the loop.
        while (length < max_distance)
        {
            test_point = last_point;
            length += 0.5f;
            if (length >= max_distance)
            {
                length = max_distance;
            }
            Vector2 tmpV = normalizedDir * length;
            last_point = start_point + tmpV;
            // 判断last_point这个点(last_point)是否点在阻挡墙上
            if (IsBlock((int)last_point.x, (int)last_point.y))
            {
                // 把终止点为阻档的上一点(end_point)(不是start_point)传递进去
                last_valid_point.x = (int)test_point.x;
                last_valid_point.y = (int)test_point.y;
                return false;
            }

            // With 0.5 steps each axis moves at most one cell per step, so a sum of 2 means a
            // diagonal move from one cell into another.
            int dis_x = (int)test_point.x - (int)last_point.x;
            int dis_y = (int)test_point.y - (int)last_point.y;
            if (dis_x < 0) dis_x = -dis_x;
            if (dis_y < 0) dis_y = -dis_y;

            // 判断对角点是否为阻挡(判断穿墙:一个点是block 另一个点不是block 不能直接连线 要加上弧度 避免完美的穿墙角)
            bool isSlashDot = (dis_x + dis_y == 2) ? true : false;
            // A diagonal move between two blocked side cells would slip through a wall corner, so
            // it stops the walk like a block.
            if (isSlashDot && IsBlock((int)test_point.x, (int)last_point.y) && IsBlock((int)last_point.x, (int)test_point.y))
            {
                // 把终止点为阻档的上一点(end_point)(不是start_point)传递进去
                last_valid_point.x = (int)test_point.x;
                last_valid_point.y = (int)test_point.y;
                return false;
            }
        }

        last_valid_point.x = (int)test_point.x;
        last_valid_point.y = (int)test_point.y;
        return true;
    }

    /* 是否直线 寻找在直线上能到达的点 */
    public Vector2 FindStraightEnd(Vector2 player_pos, Vector2 dir, float max_distance)
    {
        // A zero direction returns the start unchanged and leaves the shared point as it was.
        if (dir.x == 0 && dir.y == 0)
            return player_pos;
        HandleStraightLine(player_pos, dir, max_distance, ref mFindStraightEndPoint);
        // Returned by value, so later calls do not change a result the caller already holds.
        return mFindStraightEndPoint;
    }

    public AStarPoint[] getPath()
    {
        // Copies the list so callers keep their path when the next FindWay clears the buffer.
        AStarPoint[] path = resultPathList.ToArray();

        if (mPrintMap)
            printPath(path);

        return path;
    }


    /* 用GM改变地图后需要通知客户端(){做动态阻挡与解除阻挡} */
    public bool SetBlock(Vector2 pos, bool flag)
    {
        if (null == m_find_way)
            return false;

        // Out-of-range positions are rejected before indexing, using the pathfinder's mask size.
        if (pos.x < 0 || pos.x >= m_find_way.m_mask_width ||
            pos.y < 0 || pos.y >= m_find_way.m_mask_height)
            return false;

        bool ret = false;
        if (m_use_zone_info)
        {
            // Clearing a cell keeps it blocked if the original map marked it as a wall, so only
            // dynamic blocks are ever removed.
            if (!flag)
                flag = (m_v_original[(int)pos.x][(int)pos.y] & SceneConfig.ZONE_TYPE_BLOCK) != 0;
            ret = m_find_way.SetBlock((int)pos.x, (int)pos.y, flag, false);
        }
        return ret;
    }

    /* 推动块的问题 动态修改这一块 实现阻挡功能 */
    public bool SetGearBlock(Vector2 pos, bool flag)
    {
        if (null == m_find_way)
            return false;

        // Same bounds check and original-wall restore as SetBlock; only the final flag passed to
        // the pathfinder differs.
        if (pos.x < 0 || pos.x >= m_find_way.m_mask_width ||
            pos.y < 0 || pos.y >= m_find_way.m_mask_height)
            return false;

        bool ret = false;
        if (m_use_zone_info)
        {
            if (!flag)
                flag = (m_v_original[(int)pos.x][(int)pos.y] & SceneConfig.ZONE_TYPE_BLOCK) != 0;
            // 推动的障碍 实际需要一个标识 否则玩家在该位置就不能移动了
            ret = m_find_way.SetBlock((int)pos.x, (int)pos.y, flag, true);
        }
        return ret;
    }

    /* 修改格子的状态 每个格子 < 1/4 */
    public void SetBlock(Vector2 a, Vector2 b, bool flag)
    {
        // 已经小于每个格子的1/4了
        if ((a - b).sqrMagnitude < 0.25)
        {
            SetGearBlock(a, flag);
            return;
        }

        // The midpoint is marked before recursing into both halves, so cells along the whole
        // segment get covered.
        Vector2 center = (a + (b - a) * 0.5f);

        // 先以4方形处理 然后再以四方形内再分四方形
        SetGearBlock(center, flag);

        SetBlock(a, center, flag);
        SetBlock(center, b, flag);
    }

    /* 划分方格 */
    /* a -------- b */
    /* |          | */
    /* |          | */
    /* d -------- c */
    public void SetBlock(Vector2 a, Vector2 b, Vector2 c, Vector2 d, bool flag)
    {
        // 已经小于每个格子的1/4了
        if ((a - c).sqrMagnitude < 0.25)
        {
            SetGearBlock(a + (b - a) * 0.5f, flag);
            return;
        }

        Vector2 center_ac = (a + (c - a) * 0.5f);            Vector2 center_ab = (a + (b - a) * 0.5f);
        Vector2 center_bc = (b + (c - b) * 0.5f);            Vector2 center_cd = (c + (d - c) * 0.5f);
        Vector2 center_da = (d + (a - d) * 0.5f);

        // 先以4方形处理 然后再以四方形内再分四方形
        SetGearBlock(center_ac, flag);

        // The four recursive calls keep the a-b-c-d corner order, each quarter reusing edge
        // midpoints and the centre.
        SetBlock(a, center_ab, center_ac, center_da, flag);        SetBlock(center_ab, b, center_bc, center_ac, flag);
        SetBlock(center_ac, center_bc, c, center_cd, flag);        SetBlock(center_da, center_ac, center_cd, d, flag);
    }

    public bool IsBlock(Vector2 pos, bool use_original = false)
    {
        return IsBlock((int)pos.x, (int)pos.y, use_original);
    }

    public bool IsBlock(int x, int y, bool use_original = false)
    {
        byte zone = GetZoneInfo((int)x, (int)y, use_original);
        // Obstruction cells count as blocks only while ObstructionAreaOpenBlock is set through
        // SetObstructionAreaBlock.
        return (
			((zone & SceneConfig.ZONE_TYPE_BLOCK) == 1) ||		// 设置的阻挡
			((zone & SceneConfig.ZONE_TYPE_OBSTRUCTION) != 0 && m_find_way.ObstructionAreaOpenBlock)	// 障碍
			);
    }

    /* 判断安全区 */
    public bool IsSafeArea(Vector2 pos)
    {
        byte zone = GetZoneInfo(pos);
        return !((zone & SceneConfig.ZONE_TYPE_SAFE) == 0);
    }

    /* 判断障碍 */
    public bool IsObstructionArea(Vector2 pos)
    {
        byte zone = GetZoneInfo(pos);
        return !((zone & SceneConfig.ZONE_TYPE_OBSTRUCTION) == 0);
    }

    /* 设置障碍是否阻挡 */
    public void SetObstructionAreaBlock(bool is_open = false)
    {
        m_find_way.ObstructionAreaOpenBlock = is_open;
    }

    private byte GetZoneInfo(Vector2 pos, bool use_original = false)
    {
        return GetZoneInfo((int)pos.x, (int)pos.y, use_original);
    }

    private byte GetZoneInfo(int x, int y, bool use_original = false)
    {
        return m_find_way.GetZoneInfo(x, y, use_original);
    }

    /* 把map地图打印出来:方便查看地图信息 */
    public void setPrintMap(bool is_print_map) { mPrintMap = is_print_map; }

    /* 路径长度 */
    public int getPathLength() { return resultPathList.Count; }

    static Vector3 mUpPoint = new Vector3();
    static Vector3 mDownPoint = new Vector3();
    public bool canHitTerrain(float x, float y)
    {
        // Map x and y are swapped and halved into world z and x: map (10, 4) tests the vertical
        // line at world x 2, z 5.
        mUpPoint.Set(y / 2f, 500f, x / 2f);
        mDownPoint.Set(y / 2f, -500f, x / 2f);
        // Casts from height 500 down to -500 against the terrain layer only, so other colliders
        // are ignored.
        return Physics.Linecast(mUpPoint, 
                                mDownPoint,
                                1 << CommonConst.TerrainLayer);
    }

    /* 把map地图打印出来:方便查看地图信息 */
    private void printPath(AStarPoint[] path)
    {
        // FileMode.Create overwrites the file on every call; it is written only while mPrintMap is
        // set.
        FileStream fs = new FileStream("Assets/outPath_x3d_original.txt", FileMode.Create);
        StreamWriter sw = new StreamWriter(fs, Encoding.Default);

        char[][] m_out = new char[m_find_way.m_mask_width][];
        for (int i = 0; i < m_find_way.m_mask_width; i++)
        {
            m_out[i] = new char[m_find_way.m_mask_height];
        }

        // Rows are written in y order, with x running along each row.
        for (int j = 0; j < m_find_way.m_mask_height; j++)
        {
            for (int i = 0; i < m_find_way.m_mask_width; i++)
            {
                Vector2 pos = new Vector2(i, j);
                for (int p = 0; p < path.Length; p++)
                {
                    // Path cells are marked 'Q'. Otherwise obstruction wins over safe area, and
                    // safe area over block.
                    if (path[p].x == i && path[p].y == j)
                    {
                        m_out[i][j] = 'Q';
                        break;
                    }
                    // original型数据阻挡 包括障碍和阻挡一种情况 在这里分开处理
                    m_out[i][j] = IsBlock(pos) ? 'X' : ' ';                    // block
                    if (IsSafeArea(pos))
                        m_out[i][j] = 'S';	// safe area
                    if (IsObstructionArea(pos))
                        m_out[i][j] = 'B';	// obstruction
                }
                sw.Write(m_out[i][j]);
            }
            sw.Write(Environment.NewLine);
        }

        sw.Close();
        fs.Close();
    }
}

/*
 * Holds one grid cell's coordinates, blocked flag, parent link and direction; reset clears
 * everything except the coordinates so the cell can be reused.
 */
using UnityEngine;

public class PointInfo
{
	public int x;
	public int y;
	public bool block;
	public int g;
	public int h;
	private PointInfo m_parent;
	public int dir;

	public PointInfo(int i, int j)
	{
		x = i;
		y = j;
	}

	/// <summary>
	/// 父节点
	/// </summary>
	public PointInfo Parent
	{
		get { return m_parent; }
		set { m_parent = value; }
	}

	public void reset()
	{
		block = false;
		g = 0;
		h = 0;
		m_parent = null;
		dir = -1;
	}
}

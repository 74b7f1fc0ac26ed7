/*
 * Search entry holding grid coordinates x, y and a score f; CompareTo orders entries by ascending
 * f.
 */
using System;

public struct OpenItem : IComparable<OpenItem>
{
	public int x;

	public int y;

	public int f;

	public OpenItem(int _x = 0, int _y = 0, int _f = 0)
	{
		this.x = _x;
		this.y = _y;
		this.f = _f;
	}

	public int CompareTo(OpenItem other)
	{
		if (this.f < other.f)
		{
			return -1;
		}
		if (this.f > other.f)
		{
			return 1;
		}
		return 0;
	}
}

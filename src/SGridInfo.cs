/*
 * Grid record whose textures array marshals as exactly four inline ushort values.
 */
using System.Runtime.InteropServices;

public struct SGridInfo
{
	public ushort xoffset;
	public ushort yoffset;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
	public ushort[] textures;
	public uint flags;
}

using System;
using LuaInterface;

/// <summary>Lua binding of NGUIMath: the class, no members (no Lua caller uses them).</summary>
public class NGUIMathWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("NGUIMath");
		L.EndStaticLibs();
	}
}

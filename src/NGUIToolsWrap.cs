using System;
using LuaInterface;

/// <summary>Lua binding of NGUITools: the class, no members (no Lua caller uses them).</summary>
public class NGUIToolsWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("NGUITools");
		L.EndStaticLibs();
	}
}

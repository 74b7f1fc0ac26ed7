using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.Physics: the class, no members (no Lua caller uses them).</summary>
public class UnityEngine_PhysicsWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("Physics");
		L.EndStaticLibs();
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.Application: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_ApplicationWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Application), typeof(object));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.Application));
		return 1;
	}
}

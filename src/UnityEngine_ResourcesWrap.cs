using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.Resources: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_ResourcesWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Resources), typeof(object));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.Resources));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UIButtonKeys: the class and its base, no members (no Lua caller uses them).</summary>
public class UIButtonKeysWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIButtonKeys), typeof(UIKeyNavigation));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIButtonKeys));
		return 1;
	}
}

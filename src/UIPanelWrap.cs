using System;
using LuaInterface;

/// <summary>Lua binding of UIPanel: the class and its base, no members (no Lua caller uses them).</summary>
public class UIPanelWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIPanel), typeof(UIRect));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIPanel));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UIGrid: the class and its base, no members (no Lua caller uses them).</summary>
public class UIGridWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIGrid), typeof(UIWidgetContainer));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIGrid));
		return 1;
	}
}

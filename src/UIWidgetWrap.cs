using System;
using LuaInterface;

/// <summary>Lua binding of UIWidget: the class and its base, no members (no Lua caller uses them).</summary>
public class UIWidgetWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIWidget), typeof(UIRect));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIWidget));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UIButtonColor: the class and its base, no members (no Lua caller uses them).</summary>
public class UIButtonColorWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIButtonColor), typeof(UIWidgetContainer));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIButtonColor));
		return 1;
	}
}

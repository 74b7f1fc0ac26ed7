using System;
using LuaInterface;

/// <summary>Lua binding of UIScrollBar: the class and its base, no members (no Lua caller uses them).</summary>
public class UIScrollBarWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIScrollBar), typeof(UISlider));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIScrollBar));
		return 1;
	}
}

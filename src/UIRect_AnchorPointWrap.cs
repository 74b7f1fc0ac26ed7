using System;
using LuaInterface;

/// <summary>Lua binding of UIRect.AnchorPoint: the class and its base, no members (no Lua caller uses them).</summary>
public class UIRect_AnchorPointWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIRect.AnchorPoint), typeof(object));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIRect.AnchorPoint));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UILabel: the class and its base, no members (no Lua caller uses them).</summary>
public class UILabelWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UILabel), typeof(UIWidget));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UILabel));
		return 1;
	}
}

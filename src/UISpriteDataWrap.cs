using System;
using LuaInterface;

/// <summary>Lua binding of UISpriteData: the class and its base, no members (no Lua caller uses them).</summary>
public class UISpriteDataWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UISpriteData), typeof(object));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UISpriteData));
		return 1;
	}
}

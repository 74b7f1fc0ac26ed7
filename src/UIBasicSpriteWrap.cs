using System;
using LuaInterface;

/// <summary>Lua binding of UIBasicSprite: the class and its base, no members (no Lua caller uses them).</summary>
public class UIBasicSpriteWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIBasicSprite), typeof(UIWidget));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIBasicSprite));
		return 1;
	}
}

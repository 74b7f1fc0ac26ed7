using System;
using LuaInterface;

/// <summary>Lua binding of UITexture: the class and its base, no members (no Lua caller uses them).</summary>
public class UITextureWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UITexture), typeof(UIBasicSprite));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UITexture));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of TweenAlpha: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenAlphaWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenAlpha), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenAlpha));
		return 1;
	}
}

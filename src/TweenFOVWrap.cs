using System;
using LuaInterface;

/// <summary>Lua binding of TweenFOV: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenFOVWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenFOV), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenFOV));
		return 1;
	}
}

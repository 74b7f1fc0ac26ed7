using System;
using LuaInterface;

/// <summary>Lua binding of TweenScale: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenScaleWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenScale), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenScale));
		return 1;
	}
}

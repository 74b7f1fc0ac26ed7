using System;
using LuaInterface;

/// <summary>Lua binding of TweenPosition: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenPositionWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenPosition), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenPosition));
		return 1;
	}
}

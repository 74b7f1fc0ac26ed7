using System;
using LuaInterface;

/// <summary>Lua binding of TweenWidth: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenWidthWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenWidth), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenWidth));
		return 1;
	}
}

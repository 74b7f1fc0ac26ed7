using System;
using LuaInterface;

/// <summary>Lua binding of TweenColor: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenColorWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenColor), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenColor));
		return 1;
	}
}

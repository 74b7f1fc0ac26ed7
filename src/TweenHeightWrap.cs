using System;
using LuaInterface;

/// <summary>Lua binding of TweenHeight: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenHeightWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenHeight), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenHeight));
		return 1;
	}
}

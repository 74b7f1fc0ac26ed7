using System;
using LuaInterface;

/// <summary>Lua binding of TweenTransform: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenTransformWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenTransform), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenTransform));
		return 1;
	}
}

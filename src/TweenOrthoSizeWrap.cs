using System;
using LuaInterface;

/// <summary>Lua binding of TweenOrthoSize: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenOrthoSizeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenOrthoSize), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenOrthoSize));
		return 1;
	}
}

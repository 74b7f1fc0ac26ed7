using System;
using LuaInterface;

/// <summary>Lua binding of TweenRotation: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenRotationWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenRotation), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenRotation));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of TweenVolume: the class and its base, no members (no Lua caller uses them).</summary>
public class TweenVolumeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TweenVolume), typeof(UITweener));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TweenVolume));
		return 1;
	}
}

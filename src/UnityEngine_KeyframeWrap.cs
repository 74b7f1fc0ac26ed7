using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.Keyframe: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_KeyframeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Keyframe), null);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.Keyframe));
		return 1;
	}
}

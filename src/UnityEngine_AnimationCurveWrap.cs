using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.AnimationCurve: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_AnimationCurveWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AnimationCurve), typeof(object));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.AnimationCurve));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.Behaviour: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_BehaviourWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Behaviour), typeof(UnityEngine.Component));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.Behaviour));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.MonoBehaviour: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_MonoBehaviourWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.MonoBehaviour), typeof(UnityEngine.Behaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.MonoBehaviour));
		return 1;
	}
}

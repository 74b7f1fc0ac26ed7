using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.Rigidbody: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_RigidbodyWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Rigidbody), typeof(UnityEngine.Component));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.Rigidbody));
		return 1;
	}
}

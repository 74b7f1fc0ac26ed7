using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.BoxCollider: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_BoxColliderWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.BoxCollider), typeof(UnityEngine.Collider));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.BoxCollider));
		return 1;
	}
}

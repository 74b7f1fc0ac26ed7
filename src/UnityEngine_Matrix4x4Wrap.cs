using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.Matrix4x4: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_Matrix4x4Wrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Matrix4x4), null);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.Matrix4x4));
		return 1;
	}
}

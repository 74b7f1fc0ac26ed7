using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.Camera: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_CameraWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Camera), typeof(UnityEngine.Behaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.Camera));
		return 1;
	}
}

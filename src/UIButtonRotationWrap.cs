using System;
using LuaInterface;

/// <summary>Lua binding of UIButtonRotation: the class and its base, no members (no Lua caller uses them).</summary>
public class UIButtonRotationWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIButtonRotation), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIButtonRotation));
		return 1;
	}
}

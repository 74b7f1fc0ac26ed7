using System;
using LuaInterface;

/// <summary>Lua binding of UIDrawCall: the class and its base, no members (no Lua caller uses them).</summary>
public class UIDrawCallWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIDrawCall), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIDrawCall));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of EasyTouch: the class and its base, no members (no Lua caller uses them).</summary>
public class EasyTouchWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(EasyTouch), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(EasyTouch));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of HUDText: the class and its base, no members (no Lua caller uses them).</summary>
public class HUDTextWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(HUDText), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(HUDText));
		return 1;
	}
}

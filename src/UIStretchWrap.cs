using System;
using LuaInterface;

/// <summary>Lua binding of UIStretch: the class and its base, no members (no Lua caller uses them).</summary>
public class UIStretchWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIStretch), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIStretch));
		return 1;
	}
}

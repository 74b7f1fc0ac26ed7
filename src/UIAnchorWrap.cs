using System;
using LuaInterface;

/// <summary>Lua binding of UIAnchor: the class and its base, no members (no Lua caller uses them).</summary>
public class UIAnchorWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIAnchor), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIAnchor));
		return 1;
	}
}

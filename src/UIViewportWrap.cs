using System;
using LuaInterface;

/// <summary>Lua binding of UIViewport: the class and its base, no members (no Lua caller uses them).</summary>
public class UIViewportWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIViewport), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIViewport));
		return 1;
	}
}

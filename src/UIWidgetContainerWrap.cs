using System;
using LuaInterface;

/// <summary>Lua binding of UIWidgetContainer: the class and its base, no members (no Lua caller uses them).</summary>
public class UIWidgetContainerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIWidgetContainer), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIWidgetContainer));
		return 1;
	}
}

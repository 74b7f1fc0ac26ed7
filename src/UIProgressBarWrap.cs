using System;
using LuaInterface;

/// <summary>Lua binding of UIProgressBar: the class and its base, no members (no Lua caller uses them).</summary>
public class UIProgressBarWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIProgressBar), typeof(UIWidgetContainer));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIProgressBar));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UISlider: the class and its base, no members (no Lua caller uses them).</summary>
public class UISliderWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UISlider), typeof(UIProgressBar));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UISlider));
		return 1;
	}
}

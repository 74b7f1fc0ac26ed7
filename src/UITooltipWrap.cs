using System;
using LuaInterface;

/// <summary>Lua binding of UITooltip: the class and its base, no members (no Lua caller uses them).</summary>
public class UITooltipWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UITooltip), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UITooltip));
		return 1;
	}
}

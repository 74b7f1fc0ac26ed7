using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.RenderSettings: the class and its base, no members (no Lua caller uses them).</summary>
public class UnityEngine_RenderSettingsWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.RenderSettings), typeof(object));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.RenderSettings));
		return 1;
	}
}

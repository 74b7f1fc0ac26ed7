using System;
using LuaInterface;

/// <summary>Lua binding of UIEventTrigger: the class and its base, no members (no Lua caller uses them).</summary>
public class UIEventTriggerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIEventTrigger), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIEventTrigger));
		return 1;
	}
}

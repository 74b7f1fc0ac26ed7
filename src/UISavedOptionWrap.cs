using System;
using LuaInterface;

/// <summary>Lua binding of UISavedOption: the class and its base, no members (no Lua caller uses them).</summary>
public class UISavedOptionWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UISavedOption), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UISavedOption));
		return 1;
	}
}

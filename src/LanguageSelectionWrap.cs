using System;
using LuaInterface;

/// <summary>Lua binding of LanguageSelection: the class and its base, no members (no Lua caller uses them).</summary>
public class LanguageSelectionWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(LanguageSelection), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(LanguageSelection));
		return 1;
	}
}

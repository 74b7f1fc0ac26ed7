using System;
using LuaInterface;

/// <summary>Lua binding of UILocalize: the class and its base, no members (no Lua caller uses them).</summary>
public class UILocalizeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UILocalize), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UILocalize));
		return 1;
	}
}

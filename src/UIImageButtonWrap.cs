using System;
using LuaInterface;

/// <summary>Lua binding of UIImageButton: the class and its base, no members (no Lua caller uses them).</summary>
public class UIImageButtonWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIImageButton), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIImageButton));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UITextList: the class and its base, no members (no Lua caller uses them).</summary>
public class UITextListWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UITextList), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UITextList));
		return 1;
	}
}

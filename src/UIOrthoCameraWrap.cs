using System;
using LuaInterface;

/// <summary>Lua binding of UIOrthoCamera: the class and its base, no members (no Lua caller uses them).</summary>
public class UIOrthoCameraWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIOrthoCamera), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIOrthoCamera));
		return 1;
	}
}

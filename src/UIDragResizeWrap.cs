using System;
using LuaInterface;

/// <summary>Lua binding of UIDragResize: the class and its base, no members (no Lua caller uses them).</summary>
public class UIDragResizeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIDragResize), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIDragResize));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UIDragObject: the class and its base, no members (no Lua caller uses them).</summary>
public class UIDragObjectWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIDragObject), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIDragObject));
		return 1;
	}
}

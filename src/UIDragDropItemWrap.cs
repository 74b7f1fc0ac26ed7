using System;
using LuaInterface;

/// <summary>Lua binding of UIDragDropItem: the class and its base, no members (no Lua caller uses them).</summary>
public class UIDragDropItemWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIDragDropItem), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIDragDropItem));
		return 1;
	}
}

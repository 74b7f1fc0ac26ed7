using System;
using LuaInterface;

/// <summary>Lua binding of UIDragDropContainer: the class and its base, no members (no Lua caller uses them).</summary>
public class UIDragDropContainerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIDragDropContainer), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIDragDropContainer));
		return 1;
	}
}

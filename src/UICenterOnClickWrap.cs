using System;
using LuaInterface;

/// <summary>Lua binding of UICenterOnClick: the class and its base, no members (no Lua caller uses them).</summary>
public class UICenterOnClickWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UICenterOnClick), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UICenterOnClick));
		return 1;
	}
}

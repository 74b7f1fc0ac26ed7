using System;
using LuaInterface;

/// <summary>Lua binding of UICenterOnChild: the class and its base, no members (no Lua caller uses them).</summary>
public class UICenterOnChildWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UICenterOnChild), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UICenterOnChild));
		return 1;
	}
}

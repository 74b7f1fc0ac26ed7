using System;
using LuaInterface;

/// <summary>Lua binding of SpringPosition: the class and its base, no members (no Lua caller uses them).</summary>
public class SpringPositionWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SpringPosition), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(SpringPosition));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UIPlayAnimation: the class and its base, no members (no Lua caller uses them).</summary>
public class UIPlayAnimationWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIPlayAnimation), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIPlayAnimation));
		return 1;
	}
}

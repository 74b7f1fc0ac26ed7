using System;
using LuaInterface;

/// <summary>Lua binding of UIFollowTarget: the class and its base, no members (no Lua caller uses them).</summary>
public class UIFollowTargetWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIFollowTarget), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIFollowTarget));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UISpriteAnimation: the class and its base, no members (no Lua caller uses them).</summary>
public class UISpriteAnimationWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UISpriteAnimation), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UISpriteAnimation));
		return 1;
	}
}

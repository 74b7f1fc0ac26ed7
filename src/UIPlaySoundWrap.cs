using System;
using LuaInterface;

/// <summary>Lua binding of UIPlaySound: the class and its base, no members (no Lua caller uses them).</summary>
public class UIPlaySoundWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIPlaySound), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIPlaySound));
		return 1;
	}
}

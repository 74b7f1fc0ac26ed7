using System;
using LuaInterface;

/// <summary>Lua binding of UISoundVolume: the class and its base, no members (no Lua caller uses them).</summary>
public class UISoundVolumeWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UISoundVolume), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UISoundVolume));
		return 1;
	}
}

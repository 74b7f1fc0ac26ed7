using System;
using LuaInterface;

/// <summary>Lua binding of EasyJoystick: the class and its base, no members (no Lua caller uses them).</summary>
public class EasyJoystickWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(EasyJoystick), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(EasyJoystick));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of TypewriterEffect: the class and its base, no members (no Lua caller uses them).</summary>
public class TypewriterEffectWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(TypewriterEffect), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(TypewriterEffect));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UIAtlas: the class and its base, no members (no Lua caller uses them).</summary>
public class UIAtlasWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIAtlas), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIAtlas));
		return 1;
	}
}

using System;
using LuaInterface;

/// <summary>Lua binding of UIDragCamera: the class and its base, no members (no Lua caller uses them).</summary>
public class UIDragCameraWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIDragCamera), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIDragCamera));
		return 1;
	}
}

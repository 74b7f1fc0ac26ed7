using System;
using LuaInterface;

/// <summary>Lua binding of UIDraggableCamera: the class and its base, no members (no Lua caller uses them).</summary>
public class UIDraggableCameraWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIDraggableCamera), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIDraggableCamera));
		return 1;
	}
}

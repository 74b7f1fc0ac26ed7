/*
 * Exposes GameObject to Lua along with a GetComponent that takes a type name. Each callback reads
 * its arguments off the Lua stack, calls the engine and returns the count of values it pushed.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of UnityEngine.GameObject: the class and its base, and GetComponent(type name) (called by UITestMain's Lua).</summary>
public class UnityEngine_GameObjectWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.GameObject), typeof(UnityEngine.Object));
		L.RegFunction("GetClassType", GetClassType);
		L.RegFunction("GetComponent", GetComponent);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UnityEngine.GameObject));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetComponent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject obj = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg0 = ToLua.CheckString(L, 2);
			// This lookup goes by string name, and a name that matches no component gives null
			// from Unity.
			UnityEngine.Component o = obj.GetComponent(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			// Errors from the argument checks or the engine are handed to toluaL_exception for the
			// Lua caller.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}

/*
 * Exposes JoyStickController, a MonoBehaviour, to Lua. GetInstance and Init are static. Each Bind
 * callback takes the controller in slot 1 and a Lua function in slot 2, and passes that function
 * to the matching C# method. An __eq metamethod compares two controllers with UnityEngine.Object
 * equality. No New is registered, so Lua cannot construct a controller through this binding.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of JoyStickController: its public members.</summary>
public class JoyStickControllerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(JoyStickController), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("Init", Init);
		L.RegFunction("BindMoveStartEvent", BindMoveStartEvent);
		L.RegFunction("BindMoveEvent", BindMoveEvent);
		L.RegFunction("BindMoveEndEvent", BindMoveEndEvent);
		L.RegFunction("BindMoveTouchUp", BindMoveTouchUp);
		L.RegFunction("BindMoveTouchStart", BindMoveTouchStart);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			JoyStickController o = JoyStickController.GetInstance();
			// The controller is pushed with ToLua.Push rather than PushObject, since its declared
			// type is a MonoBehaviour.
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Init is static with no parameters. Calling it on an instance adds a slot and fails
			// the zero-count check.
			JoyStickController.Init();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BindMoveStartEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// CheckObject requires slot 1 to be a JoyStickController. Any other value raises a Lua
			// error.
			JoyStickController obj = (JoyStickController)ToLua.CheckObject(L, 1, typeof(JoyStickController));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// No value goes back to Lua, so the callback returns 0.
			obj.BindMoveStartEvent(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BindMoveEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			JoyStickController obj = (JoyStickController)ToLua.CheckObject(L, 1, typeof(JoyStickController));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// This has the same two-slot shape as BindMoveStartEvent, for BindMoveEvent.
			obj.BindMoveEvent(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BindMoveEndEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			JoyStickController obj = (JoyStickController)ToLua.CheckObject(L, 1, typeof(JoyStickController));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.BindMoveEndEvent(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BindMoveTouchUp(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			JoyStickController obj = (JoyStickController)ToLua.CheckObject(L, 1, typeof(JoyStickController));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// Slot 2 must be a function, or CheckLuaFunction raises a Lua error.
			obj.BindMoveTouchUp(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BindMoveTouchStart(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			JoyStickController obj = (JoyStickController)ToLua.CheckObject(L, 1, typeof(JoyStickController));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.BindMoveTouchStart(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(JoyStickController));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// The cast throws InvalidCastException when a slot holds a .NET object that is not a
			// UnityEngine.Object. The catch turns that exception into a Lua error.
			UnityEngine.Object a = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object b = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's overloaded == compares the underlying objects and treats a destroyed object
			// as equal to null. Two Lua wrappers of the same controller therefore give true.
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}

/*
 * Binds ShaderManager for Lua through tolua. Register fills the class table. Each static callback
 * checks the argument count, reads the receiver and any argument off the Lua stack, calls the
 * manager and pushes its result. On success every callback returns 1, the number of values Lua
 * gets back.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of ShaderManager: its public members.</summary>
public class ShaderManagerWrap
{
	public static void Register(LuaState L)
	{
		// Giving Singleton<ShaderManager> as the base links this table to that binding, so its
		// members resolve here as well.
		L.BeginClass(typeof(ShaderManager), typeof(Singleton<ShaderManager>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("FindShader", FindShader);
		L.RegFunction("GetDefaultShader", GetDefaultShader);
		L.RegFunction("CheckAllShaderLoadComplete", CheckAllShaderLoadComplete);
		L.RegFunction("New", _CreateShaderManager);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateShaderManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ShaderManager o = new ShaderManager();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ShaderManager o = ShaderManager.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FindShader(IntPtr L)
	{
		try
		{
			// Exactly two values are expected: the manager at index 1 and the shader name string
			// at index 2.
			ToLua.CheckArgsCount(L, 2);
			ShaderManager obj = (ShaderManager)ToLua.CheckObject(L, 1, typeof(ShaderManager));
			string arg0 = ToLua.CheckString(L, 2);
			UnityEngine.Shader o = obj.FindShader(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetDefaultShader(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ShaderManager obj = (ShaderManager)ToLua.CheckObject(L, 1, typeof(ShaderManager));
			UnityEngine.Shader o = obj.GetDefaultShader();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CheckAllShaderLoadComplete(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ShaderManager obj = (ShaderManager)ToLua.CheckObject(L, 1, typeof(ShaderManager));
			bool o = obj.CheckAllShaderLoadComplete();
			// The result goes back as a native Lua boolean, so Lua can test it in an if without
			// unwrapping anything.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Ignores any arguments and pushes the System.Type of ShaderManager, not an instance.
		ToLua.Push(L, typeof(ShaderManager));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// Serves as __tostring. Nil at index 1 makes this push nil instead of a string.
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}

/*
 * Binds AsyncResLoader to Lua. New builds an instance, but the two loading members are static
 * wrappers with no receiver, so their arguments start at slot 1 and Lua must call them with a dot.
 * Neither pushes a result, and C# exceptions are reported as Lua errors.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of AsyncResLoader: its public members.</summary>
public class AsyncResLoaderWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AsyncResLoader), typeof(object));
		L.RegFunction("AsyncLoadCommTexFromLua", AsyncLoadCommTexFromLua);
		L.RegFunction("AssetLoadingCommTexComplete", AssetLoadingCommTexComplete);
		L.RegFunction("New", _CreateAsyncResLoader);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAsyncResLoader(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			AsyncResLoader o = new AsyncResLoader();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AsyncLoadCommTexFromLua(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// The exact two-argument check rejects a colon call, which would add the receiver and
			// make the count 3; slot 1 goes through CheckStringArray and slot 2 through
			// CheckLuaFunction.
			string[] arg0 = ToLua.CheckStringArray(L, 1);
			LuaInterface.LuaFunction arg1 = ToLua.CheckLuaFunction(L, 2);
			AsyncResLoader.AsyncLoadCommTexFromLua(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AssetLoadingCommTexComplete(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Slot 1 must hold a WWWLoaderBatch object, checked by type before the static method
			// runs.
			WWWLoaderBatch arg0 = (WWWLoaderBatch)ToLua.CheckObject(L, 1, typeof(WWWLoaderBatch));
			AsyncResLoader.AssetLoadingCommTexComplete(arg0);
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
		ToLua.Push(L, typeof(AsyncResLoader));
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
}

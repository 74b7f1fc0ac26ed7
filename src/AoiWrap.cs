/*
 * Binds the Aoi class to Lua, registered with Singleton<Aoi> as its base type. Each callback
 * checks the exact stack size. Instance members take the receiver from slot 1, convert the
 * remaining slots to C# types, forward the call and return the number of results pushed.
 * Exceptions thrown inside each try block go to toluaL_exception, which reports them as Lua
 * errors. Through these members Lua can set radii, add, update, retype and delete entities, and
 * hook enter and leave callbacks either as Lua functions or as Aoi.aoiDelegate objects.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of Aoi: its public members.</summary>
public class AoiWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Aoi), typeof(Singleton<Aoi>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("OnUpdate", OnUpdate);
		L.RegFunction("SetEnable", SetEnable);
		L.RegFunction("SetRadis", SetRadis);
		L.RegFunction("ClearAll", ClearAll);
		L.RegFunction("AddEntity", AddEntity);
		L.RegFunction("DelEntity", DelEntity);
		L.RegFunction("RegisterEnterCallBack", RegisterEnterCallBack);
		L.RegFunction("RegisterLeaveCallBack", RegisterLeaveCallBack);
		L.RegFunction("RegisterEnterCallBackDelegate", RegisterEnterCallBackDelegate);
		L.RegFunction("RegisterLeaveCallBackDelegate", RegisterLeaveCallBackDelegate);
		L.RegFunction("EntityUpdate", EntityUpdate);
		L.RegFunction("ChangeType", ChangeType);
		L.RegFunction("New", _CreateAoi);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAoi(IntPtr L)
	{
		try
		{
			// New goes through the constructor directly rather than the GetInstance accessor; both
			// insist on an empty stack.
			ToLua.CheckArgsCount(L, 0);
			Aoi o = new Aoi();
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
			// GetInstance is static and takes no receiver, so it must be called with a dot: a
			// colon call pushes the class table, makes the count 1 and fails this check.
			ToLua.CheckArgsCount(L, 0);
			Aoi o = Aoi.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnUpdate(IntPtr L)
	{
		try
		{
			// Instance members count the receiver: aoi:OnUpdate() passes exactly one value, while
			// aoi.OnUpdate() passes none and fails the check.
			ToLua.CheckArgsCount(L, 1);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			obj.OnUpdate();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetEnable(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetEnable(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetRadis(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			// The number is truncated to int and cast to AoiType without any range check, so 2.7
			// becomes the AoiType for 2; the last two numbers are narrowed from double to float.
			AoiType arg0 = (AoiType)(int)LuaDLL.luaL_checknumber(L, 2);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
			obj.SetRadis(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ClearAll(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			obj.ClearAll();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddEntity(IntPtr L)
	{
		try
		{
			// Five slots are needed: receiver, a bool, the AoiType, an int and the Vector2 in slot
			// 5. The int returned by AddEntity is pushed as the single result.
			ToLua.CheckArgsCount(L, 5);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			AoiType arg1 = (AoiType)(int)LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			UnityEngine.Vector2 arg3 = ToLua.ToVector2(L, 5);
			int o = obj.AddEntity(arg0, arg1, arg2, arg3);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DelEntity(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			AoiType arg0 = (AoiType)(int)LuaDLL.luaL_checknumber(L, 2);
			// The int in slot 3 is truncated before the call, so 12.8 is passed as 12.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.DelEntity(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RegisterEnterCallBack(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			AoiType arg0 = (AoiType)(int)LuaDLL.luaL_checknumber(L, 2);
			// This is the Lua-function form; the two Delegate forms below take a C#
			// Aoi.aoiDelegate object instead.
			LuaInterface.LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			obj.RegisterEnterCallBack(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RegisterLeaveCallBack(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			AoiType arg0 = (AoiType)(int)LuaDLL.luaL_checknumber(L, 2);
			LuaInterface.LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			obj.RegisterLeaveCallBack(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RegisterEnterCallBackDelegate(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			AoiType arg0 = (AoiType)(int)LuaDLL.luaL_checknumber(L, 2);
			// Slot 3 is checked with CheckObject against Aoi.aoiDelegate, unlike the two methods
			// above, which take it through CheckLuaFunction.
			Aoi.aoiDelegate arg1 = (Aoi.aoiDelegate)ToLua.CheckObject(L, 3, typeof(Aoi.aoiDelegate));
			obj.RegisterEnterCallBackDelegate(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RegisterLeaveCallBackDelegate(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			AoiType arg0 = (AoiType)(int)LuaDLL.luaL_checknumber(L, 2);
			Aoi.aoiDelegate arg1 = (Aoi.aoiDelegate)ToLua.CheckObject(L, 3, typeof(Aoi.aoiDelegate));
			obj.RegisterLeaveCallBackDelegate(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int EntityUpdate(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			// EntityUpdate takes only the int and the Vector2 from slot 3, without the AoiType
			// that AddEntity and DelEntity take.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 3);
			obj.EntityUpdate(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ChangeType(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			Aoi obj = (Aoi)ToLua.CheckObject(L, 1, typeof(Aoi));
			// ChangeType likewise takes only the int plus a bool, with no AoiType.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.ChangeType(arg0, arg1);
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
		// Pushes the System.Type for Aoi, not an instance; no argument count is checked.
		ToLua.Push(L, typeof(Aoi));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// When slot 1 converts to null, nil is returned instead of a string.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}

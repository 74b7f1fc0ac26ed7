/*
 * Exposes FxManager to Lua through the ToLua binding, declared with Singleton<FxManager> as its
 * base. Register maps Lua names to static callbacks that read arguments from the Lua stack, call
 * FxManager and push results, returning the number of values pushed. Scripts either fetch the
 * shared instance with GetInstance or build one with New, then call the preload and pool methods
 * on it with colon syntax. FakeGameObjectName is an instance property, while
 * mIsOnlyChangeSceneRelease is a static field that is read and written without a receiver.
 */
using LuaInterface;
using System;
using UnityEngine;

public class FxManagerWrap
{
	private static Type classType = typeof(FxManager);

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(FxManager), typeof(Singleton<FxManager>), null);
		L.RegFunction("GetInstance", new LuaCSFunction(FxManagerWrap.GetInstance));
		L.RegFunction("PreInstanceMainRoleFx", new LuaCSFunction(FxManagerWrap.PreInstanceMainRoleFx));
		L.RegFunction("PreLoadFxTemplate", new LuaCSFunction(FxManagerWrap.PreLoadFxTemplate));
		L.RegFunction("ClearMainRoleGameObjectsPool", new LuaCSFunction(FxManagerWrap.ClearMainRoleGameObjectsPool));
		// Lua's New maps to _CreateFxManager, the only constructor exposed.
		L.RegFunction("New", new LuaCSFunction(FxManagerWrap._CreateFxManager));
		L.RegFunction("__tostring", new LuaCSFunction(FxManagerWrap.Lua_ToString));
		L.RegVar("FakeGameObjectName", new LuaCSFunction(FxManagerWrap.get_FakeGameObjectName), new LuaCSFunction(FxManagerWrap.set_FakeGameObjectName));
		L.RegVar("mIsOnlyChangeSceneRelease", new LuaCSFunction(FxManagerWrap.get_mIsOnlyChangeSceneRelease), new LuaCSFunction(FxManagerWrap.set_mIsOnlyChangeSceneRelease));
		L.RegFunction("GetClassType", new LuaCSFunction(FxManagerWrap.GetClassType));
		L.EndClass();
	}

	/// <summary>
	/// Builds a new FxManager through the parameterless constructor; passing any argument, as in
	/// FxManager.New(1), raises a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateFxManager(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				FxManager obj = new FxManager();
				ToLua.PushObject(L, obj);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: FxManager.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, FxManagerWrap.classType);
		return 1;
	}

	/// <summary>
	/// Static call: CheckArgsCount(0) means Lua must write FxManager.GetInstance(), since the colon
	/// form would pass an extra argument and fail the count.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInstance(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			FxManager instance = FxManager.GetInstance();
			ToLua.PushObject(L, instance);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Fixed six-argument form: manager, template name, callback function, weight as a number, then
	/// two booleans; the boolean returned by FxManager.PreInstanceMainRoleFx is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PreInstanceMainRoleFx(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 6);
			FxManager fxManager = (FxManager)ToLua.CheckObject(L, 1, typeof(FxManager));
			string fxTemplateName = ToLua.CheckString(L, 2);
			LuaFunction bindLuaFunction = ToLua.CheckLuaFunction(L, 3);
			// FxWeight arrives as its underlying number and is truncated to int before the cast,
			// so 2.5 becomes weight 2.
			FxWeight fxWeight = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 4));
			bool mAutoSetToHandLoad = LuaDLL.luaL_checkboolean(L, 5);
			bool immediately = LuaDLL.luaL_checkboolean(L, 6);
			bool b = fxManager.PreInstanceMainRoleFx(fxTemplateName, bindLuaFunction, fxWeight, mAutoSetToHandLoad, immediately);
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Chooses between two overloads by argument count: five values call the form without the last
	/// two flags, seven add the immediately and immediatelyBlockCache flags. Any other count, or a
	/// type mismatch in either form, raises a Lua error naming the method.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PreLoadFxTemplate(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 5 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(FxManager),
				typeof(string),
				typeof(LuaFunction),
				typeof(FxWeight),
				typeof(bool)
			}))
			{
				FxManager fxManager = (FxManager)ToLua.ToObject(L, 1);
				string fxTemplateName = ToLua.ToString(L, 2);
				LuaFunction bindLuaFunction = ToLua.ToLuaFunction(L, 3);
				FxWeight fxWeight = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 4));
				bool mAutoSetToHandLoad = LuaDLL.lua_toboolean(L, 5);
				bool b = fxManager.PreLoadFxTemplate(fxTemplateName, bindLuaFunction, fxWeight, mAutoSetToHandLoad);
				LuaDLL.lua_pushboolean(L, b);
				result = 1;
			}
			else if (num == 7 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(FxManager),
				typeof(string),
				typeof(LuaFunction),
				typeof(FxWeight),
				typeof(bool),
				typeof(bool),
				typeof(bool)
			}))
			{
				FxManager fxManager2 = (FxManager)ToLua.ToObject(L, 1);
				string fxTemplateName2 = ToLua.ToString(L, 2);
				LuaFunction bindLuaFunction2 = ToLua.ToLuaFunction(L, 3);
				FxWeight fxWeight2 = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 4));
				bool mAutoSetToHandLoad2 = LuaDLL.lua_toboolean(L, 5);
				bool immediately = LuaDLL.lua_toboolean(L, 6);
				bool immediatelyBlockCache = LuaDLL.lua_toboolean(L, 7);
				bool b2 = fxManager2.PreLoadFxTemplate(fxTemplateName2, bindLuaFunction2, fxWeight2, mAutoSetToHandLoad2, immediately, immediatelyBlockCache);
				LuaDLL.lua_pushboolean(L, b2);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: FxManager.PreLoadFxTemplate");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearMainRoleGameObjectsPool(IntPtr L)
	{
		int result;
		try
		{
			// Takes only the manager, given by a colon call, and pushes nothing.
			ToLua.CheckArgsCount(L, 1);
			FxManager fxManager = (FxManager)ToLua.CheckObject(L, 1, typeof(FxManager));
			fxManager.ClearMainRoleGameObjectsPool();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		if (obj != null)
		{
			LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaDLL.lua_pushnil(L);
		}
		return 1;
	}

	/// <summary>
	/// Instance getter using the same nil-receiver message pattern as the property getters in the
	/// button wrapper.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_FakeGameObjectName(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			FxManager fxManager = (FxManager)o;
			string fakeGameObjectName = fxManager.FakeGameObjectName;
			LuaDLL.lua_pushstring(L, fakeGameObjectName);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index FakeGameObjectName on a nil value");
		}
		return result;
	}

	/// <summary>
	/// Reads the static field directly, so no receiver is consulted and the getter needs no try
	/// block.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mIsOnlyChangeSceneRelease(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, FxManager.mIsOnlyChangeSceneRelease);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_FakeGameObjectName(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			FxManager fxManager = (FxManager)o;
			string fakeGameObjectName = ToLua.CheckString(L, 2);
			fxManager.FakeGameObjectName = fakeGameObjectName;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index FakeGameObjectName on a nil value");
		}
		return result;
	}

	/// <summary>
	/// Only slot 2 is read; slot 1 would hold the receiver, which a static field does not need.
	/// luaL_checkboolean rejects a non-boolean value there, and that error is forwarded through the
	/// catch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mIsOnlyChangeSceneRelease(IntPtr L)
	{
		int result;
		try
		{
			bool mIsOnlyChangeSceneRelease = LuaDLL.luaL_checkboolean(L, 2);
			FxManager.mIsOnlyChangeSceneRelease = mIsOnlyChangeSceneRelease;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}

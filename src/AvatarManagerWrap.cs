/*
 * Exposes AvatarManager to Lua through tolua. Register declares the class with
 * Singleton<AvatarManager> as its base and maps each Lua name to a static callback. Each callback
 * reads its arguments from the Lua stack, calls the C# member, pushes any result and returns how
 * many values it pushed. For member calls the instance sits at index 1. Exceptions inside the
 * guarded callbacks go to LuaDLL.toluaL_exception, which turns them into a Lua error.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of AvatarManager: its public members.</summary>
public class AvatarManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AvatarManager), typeof(Singleton<AvatarManager>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("Clear", Clear);
		L.RegFunction("CreateAvatar", CreateAvatar);
		L.RegFunction("DestroyAvatar", DestroyAvatar);
		// "New" builds a fresh AvatarManager beside the shared instance that GetInstance returns.
		L.RegFunction("New", _CreateAvatarManager);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAvatarManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			AvatarManager o = new AvatarManager();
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
			AvatarManager o = AvatarManager.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AvatarManager obj = (AvatarManager)ToLua.CheckObject(L, 1, typeof(AvatarManager));
			obj.Clear();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateAvatar(IntPtr L)
	{
		try
		{
			// Six slots: the manager, then five arguments. Numbers arrive as doubles and the int
			// casts truncate, so 2.9 becomes 2.
			ToLua.CheckArgsCount(L, 6);
			AvatarManager obj = (AvatarManager)ToLua.CheckObject(L, 1, typeof(AvatarManager));
			ModelData arg0 = (ModelData)ToLua.CheckObject(L, 2, typeof(ModelData));
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 5);
			bool arg4 = LuaDLL.luaL_checkboolean(L, 6);
			MyAvatar o = obj.CreateAvatar(arg0, arg1, arg2, arg3, arg4);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DestroyAvatar(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AvatarManager obj = (AvatarManager)ToLua.CheckObject(L, 1, typeof(AvatarManager));
			MyAvatar arg0 = (MyAvatar)ToLua.CheckObject(L, 2, typeof(MyAvatar));
			obj.DestroyAvatar(arg0);
			// Returns 0 because DestroyAvatar pushes nothing back to Lua.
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
		ToLua.Push(L, typeof(AvatarManager));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// When slot 1 yields no object, __tostring returns nil instead of raising an error; this
		// callback and GetClassType run without a try block.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}

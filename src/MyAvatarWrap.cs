/*
 * Exposes MyAvatar to Lua with a six-argument constructor and fourteen methods covering lifetime,
 * UI sprite and collider setup, input handling, animation and camera. MyAvatar is registered with
 * object as its base, so no Unity equality is registered for it. Each wrapper checks the exact
 * argument count and converts slot 1 with CheckObject. It reads the other slots with the reader
 * that matches each parameter type, calls the method, and pushes the return value when there is
 * one. Errors from the checks or from the call itself become Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of MyAvatar: its public members.</summary>
public class MyAvatarWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(MyAvatar), typeof(object));
		L.RegFunction("DestroyFromMgr", DestroyFromMgr);
		L.RegFunction("Destroy", Destroy);
		L.RegFunction("Clear", Clear);
		L.RegFunction("CreateAvatarPreview", CreateAvatarPreview);
		L.RegFunction("SetUiSprite", SetUiSprite);
		L.RegFunction("SetBoxColliderInfo", SetBoxColliderInfo);
		L.RegFunction("GetEventListener", GetEventListener);
		L.RegFunction("OnPress", OnPress);
		L.RegFunction("OnDrag", OnDrag);
		L.RegFunction("SetAvatarAnimation", SetAvatarAnimation);
		L.RegFunction("RefreshAvatar", RefreshAvatar);
		L.RegFunction("SetCameraPosition", SetCameraPosition);
		L.RegFunction("SetCameraArg", SetCameraArg);
		L.RegFunction("SetActive", SetActive);
		L.RegFunction("New", _CreateMyAvatar);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateMyAvatar(IntPtr L)
	{
		try
		{
			// New needs all six values in this order: ModelData, Vector3, two integers, a float
			// and a boolean. There are no defaults and no overloads.
			ToLua.CheckArgsCount(L, 6);
			ModelData arg0 = (ModelData)ToLua.CheckObject(L, 1, typeof(ModelData));
			// Vector3 slots are read with ToVector3, while slot 1 is checked with CheckObject.
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 2);
			// Both integers are truncated from Lua numbers: 3.7 becomes 3 and -3.7 becomes -3.
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
			float arg4 = (float)LuaDLL.luaL_checknumber(L, 5);
			bool arg5 = LuaDLL.luaL_checkboolean(L, 6);
			MyAvatar o = new MyAvatar(arg0, arg1, arg2, arg3, arg4, arg5);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DestroyFromMgr(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			// Only forwards the call; any cleanup happens inside MyAvatar.
			obj.DestroyFromMgr();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Destroy(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			obj.Destroy();
			return 0;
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
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			obj.Clear();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateAvatarPreview(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			// CheckUnityObject verifies that slot 2 is a UISprite before CreateAvatarPreview runs.
			UISprite arg0 = (UISprite)ToLua.CheckUnityObject(L, 2, typeof(UISprite));
			obj.CreateAvatarPreview(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetUiSprite(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			UISprite arg0 = (UISprite)ToLua.CheckUnityObject(L, 2, typeof(UISprite));
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			// The UIAtlas returned by SetUiSprite is pushed back, so Lua receives one result.
			UIAtlas o = obj.SetUiSprite(arg0, arg1);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetBoxColliderInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			// Both vectors are read with ToVector3 and passed in slot order.
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			obj.SetBoxColliderInfo(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetEventListener(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			// Pushes the returned UIEventListener as the call's single result.
			UIEventListener o = obj.GetEventListener();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnPress(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			// Slot 2 must be a GameObject and slot 3 a boolean; both go straight to
			// MyAvatar.OnPress.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.OnPress(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnDrag(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			// The third slot is read as a Vector2 with ToVector2.
			UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 3);
			obj.OnDrag(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetAvatarAnimation(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			string arg0 = ToLua.CheckString(L, 2);
			// The WrapMode arrives as a number and is truncated and cast with no check that it
			// names a WrapMode member. The boolean result of the call is pushed back.
			UnityEngine.WrapMode arg1 = (UnityEngine.WrapMode)(int)LuaDLL.luaL_checknumber(L, 3);
			bool o = obj.SetAvatarAnimation(arg0, arg1);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RefreshAvatar(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			// RefreshAvatar's boolean result is the only value returned to Lua.
			bool o = obj.RefreshAvatar();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetCameraPosition(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			// The position comes from slot 2 as a Vector3.
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			obj.SetCameraPosition(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetCameraArg(IntPtr L)
	{
		try
		{
			// Four arguments in this order: self, two Vector3 values, then a float that is
			// narrowed from the Lua double.
			ToLua.CheckArgsCount(L, 4);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
			obj.SetCameraArg(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetActive(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MyAvatar obj = (MyAvatar)ToLua.CheckObject(L, 1, typeof(MyAvatar));
			// luaL_checkboolean rejects a non-boolean before SetActive is called.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetActive(arg0);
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
		ToLua.Push(L, typeof(MyAvatar));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// Unlike the method wrappers, __tostring does not check the type of slot 1, and it yields
		// nil for nil.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}

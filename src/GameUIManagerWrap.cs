/*
 * Exposes GameUIManager to Lua scripts. Register declares the class, its one method, the equality
 * and string metamethods, and a getter/setter pair for each field. Every other method is a Lua C
 * callback: it reads its arguments from the Lua stack, calls into the manager or its static
 * fields, and pushes any result back. Each callback returns how many values it left on the stack,
 * which is 0 for setters and ShowWindow and 1 for the rest. Instance accessors take the manager
 * from slot 1, and setters take the new value from slot 2. In the callbacks that use try/catch, an
 * exception goes to LuaDLL.toluaL_exception, and that call's return value becomes the callback's
 * result.
 */
using System;
using LuaInterface;

public class GameUIManagerWrap
{
	/// <summary>
	/// Binds names on the Lua class between BeginClass and EndClass. Fields use RegVar, so a Lua
	/// read of a field runs its get_ callback and a Lua write runs its set_ callback.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Passing MonoBehaviour as the second type registers the class under the MonoBehaviour
		// binding as its base.
		L.BeginClass(typeof(GameUIManager), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("ShowWindow", new LuaCSFunction(GameUIManagerWrap.ShowWindow));
		// __eq is the Lua equality metamethod, so == between two manager values in Lua runs
		// op_Equality.
		L.RegFunction("__eq", new LuaCSFunction(GameUIManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(GameUIManagerWrap.Lua_ToString));
		L.RegVar("asserUrl", new LuaCSFunction(GameUIManagerWrap.get_asserUrl), new LuaCSFunction(GameUIManagerWrap.set_asserUrl));
		L.RegVar("uiRoot", new LuaCSFunction(GameUIManagerWrap.get_uiRoot), new LuaCSFunction(GameUIManagerWrap.set_uiRoot));
		L.RegVar("uiRoot3D", new LuaCSFunction(GameUIManagerWrap.get_uiRoot3D), new LuaCSFunction(GameUIManagerWrap.set_uiRoot3D));
		L.RegVar("uiCamera", new LuaCSFunction(GameUIManagerWrap.get_uiCamera), new LuaCSFunction(GameUIManagerWrap.set_uiCamera));
		L.RegVar("uiTemplate", new LuaCSFunction(GameUIManagerWrap.get_uiTemplate), new LuaCSFunction(GameUIManagerWrap.set_uiTemplate));
		L.RegVar("uiCamera3D", new LuaCSFunction(GameUIManagerWrap.get_uiCamera3D), new LuaCSFunction(GameUIManagerWrap.set_uiCamera3D));
		L.RegVar("camera", new LuaCSFunction(GameUIManagerWrap.get_camera), new LuaCSFunction(GameUIManagerWrap.set_camera));
		L.RegVar("camera3D", new LuaCSFunction(GameUIManagerWrap.get_camera3D), new LuaCSFunction(GameUIManagerWrap.set_camera3D));
		L.RegVar("UIPoolSize", new LuaCSFunction(GameUIManagerWrap.get_UIPoolSize), new LuaCSFunction(GameUIManagerWrap.set_UIPoolSize));
		L.RegVar("PreloadCachTime", new LuaCSFunction(GameUIManagerWrap.get_PreloadCachTime), new LuaCSFunction(GameUIManagerWrap.set_PreloadCachTime));
		L.RegVar("ShowWindowSameTimeLimit", new LuaCSFunction(GameUIManagerWrap.get_ShowWindowSameTimeLimit), new LuaCSFunction(GameUIManagerWrap.set_ShowWindowSameTimeLimit));
		L.RegVar("autoGC", new LuaCSFunction(GameUIManagerWrap.get_autoGC), new LuaCSFunction(GameUIManagerWrap.set_autoGC));
		// Only a getter is registered for instance and activeHeight, so this binding gives Lua no
		// way to assign them.
		L.RegVar("instance", new LuaCSFunction(GameUIManagerWrap.get_instance), null);
		L.RegVar("activeHeight", new LuaCSFunction(GameUIManagerWrap.get_activeHeight), null);
		L.RegFunction("GetClassType", new LuaCSFunction(GameUIManagerWrap.GetClassType));
		L.EndClass();
	}

	/// <summary>
	/// Cached Type object that GetClassType pushes to Lua.
	/// </summary>
	private static Type classType = typeof(GameUIManager);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Takes no arguments and pushes exactly one value, the Type, hence the return of 1.
		ToLua.Push(L, GameUIManagerWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowWindow(IntPtr L)
	{
		int result;
		try
		{
			// Three slots counting the manager itself, so manager:ShowWindow(list, true) passes
			// the check while manager.ShowWindow(list, true), with only two slots, fails it.
			ToLua.CheckArgsCount(L, 3);
			GameUIManager gameUIManager = (GameUIManager)ToLua.CheckObject(L, 1, typeof(GameUIManager));
			// The window list arrives as a LuaTable and is passed straight to
			// GameUIManager.ShowWindow, which decides how its entries are read.
			LuaTable gameObjectList = ToLua.CheckLuaTable(L, 2);
			bool show = LuaDLL.luaL_checkboolean(L, 3);
			gameUIManager.ShowWindow(gameObjectList, show);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// The explicit casts throw InvalidCastException if either operand is not a
			// UnityEngine.Object, and the catch below reports that as the callback's result.
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's overloaded == is used here, so a destroyed object compares equal to null
			// rather than by plain reference.
			bool b = obj == obj2;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_ToString(IntPtr L)
	{
		// Serves as __tostring. When ToObject yields null the result is nil rather than a string,
		// and either branch pushes exactly one value.
		object obj = ToLua.ToObject(L, 1);
		int result;
		if (obj != null)
		{
			LuaDLL.lua_pushstring(L, obj.ToString());
			result = 1;
		}
		else
		{
			LuaDLL.lua_pushnil(L);
			result = 1;
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_asserUrl(IntPtr L)
	{
		// obj is declared outside the try so the catch can tell a nil receiver from other
		// failures. If slot 1 is nil, the cast gives null, reading asserUrl throws
		// NullReferenceException, and the Lua error says "attempt to index asserUrl on a nil
		// value" instead of the exception text.
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			string s = gameUIManager.asserUrl;
			LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index asserUrl on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_uiRoot(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.GameObject o = gameUIManager.uiRoot;
			// Uses the same nil-receiver handling as get_asserUrl. The single pushed value is the
			// root GameObject.
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiRoot on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_uiRoot3D(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.GameObject o = gameUIManager.uiRoot3D;
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiRoot3D on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_uiCamera(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			// uiCamera is typed GameObject here, unlike camera and camera3D, which are Camera
			// components.
			UnityEngine.GameObject o = gameUIManager.uiCamera;
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiCamera on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_uiTemplate(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.Transform o = gameUIManager.uiTemplate;
			// uiTemplate is a Transform, and the cast decides which ToLua.Push overload receives
			// it.
			ToLua.Push(L, (UnityEngine.Object)o);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiTemplate on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_uiCamera3D(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.GameObject o = gameUIManager.uiCamera3D;
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiCamera3D on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_camera(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.Camera o = gameUIManager.camera;
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index camera on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_camera3D(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.Camera o = gameUIManager.camera3D;
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index camera3D on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_UIPoolSize(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			int num = gameUIManager.UIPoolSize;
			// UIPoolSize is an int and goes through lua_pushinteger, so Lua receives it as an
			// integer value.
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index UIPoolSize on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PreloadCachTime(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			int num = gameUIManager.PreloadCachTime;
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index PreloadCachTime on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ShowWindowSameTimeLimit(IntPtr L)
	{
		// ShowWindowSameTimeLimit is static, so no manager is read from the stack and there is no
		// try/catch. The float is widened to double for lua_pushnumber; for example, 0.5f arrives
		// in Lua as 0.5.
		LuaDLL.lua_pushnumber(L, (double)GameUIManager.ShowWindowSameTimeLimit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_autoGC(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			bool b = gameUIManager.autoGC;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index autoGC on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_instance(IntPtr L)
	{
		// instance is static. No receiver is read, and whatever GameUIManager.instance holds is
		// passed to Push without a check.
		ToLua.Push(L, GameUIManager.instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_activeHeight(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			float num = gameUIManager.activeHeight;
			// activeHeight is a float, widened to double because lua_pushnumber takes a double.
			LuaDLL.lua_pushnumber(L, (double)num);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index activeHeight on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_asserUrl(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// For a field write, Lua places the manager in slot 1 and the new value in slot 2.
			// CheckString runs before the assignment, so if the check fails, asserUrl keeps its
			// old value.
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			string asserUrl = ToLua.CheckString(L, 2);
			gameUIManager.asserUrl = asserUrl;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index asserUrl on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_uiRoot(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			// CheckUnityObject validates slot 2 against GameObject before anything is assigned,
			// and the cast then narrows its object return.
			UnityEngine.GameObject uiRoot = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			gameUIManager.uiRoot = uiRoot;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiRoot on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_uiRoot3D(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.GameObject uiRoot3D = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			gameUIManager.uiRoot3D = uiRoot3D;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiRoot3D on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_uiCamera(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.GameObject uiCamera = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			gameUIManager.uiCamera = uiCamera;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiCamera on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_uiTemplate(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			// The template is checked as a Transform, not a GameObject, matching the uiTemplate
			// field type.
			UnityEngine.Transform uiTemplate = (UnityEngine.Transform)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			gameUIManager.uiTemplate = uiTemplate;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiTemplate on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_uiCamera3D(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.GameObject uiCamera3D = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			gameUIManager.uiCamera3D = uiCamera3D;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index uiCamera3D on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_camera(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			// camera is checked as a Camera component, whereas uiCamera above is checked as a
			// GameObject.
			UnityEngine.Camera camera = (UnityEngine.Camera)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Camera));
			gameUIManager.camera = camera;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index camera on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_camera3D(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			UnityEngine.Camera camera3D = (UnityEngine.Camera)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Camera));
			gameUIManager.camera3D = camera3D;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index camera3D on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_UIPoolSize(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			// The int cast truncates the Lua number toward zero, so 3.9 stores 3 and -2.5 stores
			// -2.
			int uIPoolSize = (int)LuaDLL.luaL_checknumber(L, 2);
			gameUIManager.UIPoolSize = uIPoolSize;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index UIPoolSize on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_PreloadCachTime(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			// Uses the same truncation as UIPoolSize, so 10.7 stores 10.
			int preloadCachTime = (int)LuaDLL.luaL_checknumber(L, 2);
			gameUIManager.PreloadCachTime = preloadCachTime;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index PreloadCachTime on a nil value" : exception.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ShowWindowSameTimeLimit(IntPtr L)
	{
		int result;
		try
		{
			// The field is static, so the receiver in slot 1 is ignored and the value comes from
			// slot 2, narrowed from double to float. With no receiver read there is no nil check,
			// and the catch passes null as the message.
			float showWindowSameTimeLimit = (float)LuaDLL.luaL_checknumber(L, 2);
			GameUIManager.ShowWindowSameTimeLimit = showWindowSameTimeLimit;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_autoGC(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			GameUIManager gameUIManager = (GameUIManager)obj;
			// luaL_checkboolean reads slot 2, and the assignment runs only after that call
			// returns.
			bool flag = LuaDLL.luaL_checkboolean(L, 2);
			gameUIManager.autoGC = flag;
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, obj == null ? "attempt to index autoGC on a nil value" : exception.Message);
		}
		return result;
	}
}

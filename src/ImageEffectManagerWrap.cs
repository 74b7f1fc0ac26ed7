/*
 * Exposes the static screen-effect calls of ImageEffectManager to Lua. None of the bound members
 * needs an object, so the arguments start at slot 1: ImageEffectManager.RedScreenEffect(true)
 * passes one slot. Each callback checks the count, converts Lua values to bool, int or float,
 * calls the C# method and returns 0 or 1 for the values it pushed. Conversion failures and C#
 * exceptions both reach Lua as errors.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of ImageEffectManager: its public members.</summary>
public class ImageEffectManagerWrap
{
	public static void Register(LuaState L)
	{
		// The class is registered with object as its base, unlike the bindings that expose a
		// GetInstance from a Singleton base.
		L.BeginClass(typeof(ImageEffectManager), typeof(object));
		L.RegFunction("IsCameraMainValid", IsCameraMainValid);
		L.RegFunction("clearEffect", clearEffect);
		L.RegFunction("waterWaveEffect", waterWaveEffect);
		L.RegFunction("RedScreenEffect", RedScreenEffect);
		L.RegFunction("GrayScreenEffect", GrayScreenEffect);
		L.RegFunction("FadeInGrayScreenEffect", FadeInGrayScreenEffect);
		L.RegFunction("BlurScreenEffect", BlurScreenEffect);
		L.RegFunction("MotionBlurScreenEffect", MotionBlurScreenEffect);
		L.RegFunction("New", _CreateImageEffectManager);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateImageEffectManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ImageEffectManager o = new ImageEffectManager();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsCameraMainValid(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// No receiver is needed. The boolean result is pushed as the one return value.
			bool o = ImageEffectManager.IsCameraMainValid();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int clearEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Any argument passed here raises an argument-count error before clearEffect runs.
			ImageEffectManager.clearEffect();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int waterWaveEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ImageEffectManager.waterWaveEffect();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RedScreenEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// luaL_checkboolean raises a Lua error when slot 1 is not a boolean.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 1);
			ImageEffectManager.RedScreenEffect(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GrayScreenEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			bool arg0 = LuaDLL.luaL_checkboolean(L, 1);
			ImageEffectManager.GrayScreenEffect(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FadeInGrayScreenEffect(IntPtr L)
	{
		try
		{
			// The number of stack slots picks the overload. A count of 2 calls
			// FadeInGrayScreenEffect(float, float), and a count of 3 adds the bool. Any other
			// count, such as 1 or 4, falls through to the throw below.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2)
			{
				// luaL_checknumber returns a double, which is narrowed to float here. A non-number
				// in the slot raises a Lua error.
				float arg0 = (float)LuaDLL.luaL_checknumber(L, 1);
				float arg1 = (float)LuaDLL.luaL_checknumber(L, 2);
				ImageEffectManager.FadeInGrayScreenEffect(arg0, arg1);
				return 0;
			}
			else if (count == 3)
			{
				float arg0 = (float)LuaDLL.luaL_checknumber(L, 1);
				float arg1 = (float)LuaDLL.luaL_checknumber(L, 2);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 3);
				ImageEffectManager.FadeInGrayScreenEffect(arg0, arg1, arg2);
				return 0;
			}
			// This line is reached only when the count is neither 2 nor 3. The error text names
			// the method.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: ImageEffectManager.FadeInGrayScreenEffect");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BlurScreenEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			bool arg0 = LuaDLL.luaL_checkboolean(L, 1);
			ImageEffectManager.BlurScreenEffect(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int MotionBlurScreenEffect(IntPtr L)
	{
		try
		{
			// Four slots are read by position, in the order bool, int, float, float.
			ToLua.CheckArgsCount(L, 4);
			bool arg0 = LuaDLL.luaL_checkboolean(L, 1);
			// The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2. No rounding
			// takes place.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			float arg2 = (float)LuaDLL.luaL_checknumber(L, 3);
			float arg3 = (float)LuaDLL.luaL_checknumber(L, 4);
			ImageEffectManager.MotionBlurScreenEffect(arg0, arg1, arg2, arg3);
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
		ToLua.Push(L, typeof(ImageEffectManager));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// When slot 1 holds no object, nil is pushed instead of a string.
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}

/*
 * Exposes the fields of HardWareQuality.QualityInfo to Lua scripts through the ToLua binding
 * layer. Register opens a Lua class for the type and binds several things to it: a constructor
 * named New, a __tostring metamethod, a GetClassType function, and a getter/setter pair for each
 * of nineteen fields. Every field callback reads the instance from Lua stack slot 1 and casts it
 * to QualityInfo. A getter then pushes the field's value and returns 1. A setter reads slot 2,
 * stores it in the field and returns 0. Exceptions in the constructor and field callbacks are
 * passed to LuaDLL.toluaL_exception, with a nil-specific message when slot 1 produced no object.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds no instance state; every member that does work is static and is reached only through the
/// function pointers handed to the Lua state in Register.
/// </summary>
public class HardWareQuality_QualityInfoWrap
{
	/// <summary>
	/// Empty constructor; nothing in this class reads instance data, so creating one has no effect
	/// on the binding.
	/// </summary>
	public HardWareQuality_QualityInfoWrap() { }
	
	/// <summary>
	/// Cached Type object that GetClassType pushes to Lua, so each call reuses the same reference
	/// instead of evaluating typeof.
	/// </summary>
	static Type classType = typeof(HardWareQuality.QualityInfo);

	/// <summary>
	/// Must run against a LuaState before any script touches QualityInfo, because until then the
	/// class table and its field accessors do not exist on the Lua side.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Opens the class definition with System.Object as its base; every RegFunction and RegVar
		// call below attaches to this class only because it comes after this call and before
		// EndClass.
		L.BeginClass(typeof(HardWareQuality.QualityInfo), typeof(System.Object), null);
		// Binds the Lua name New to the constructor callback, so scripts create instances as
		// QualityInfo.New() with no arguments.
		L.RegFunction("New", _CreateHardWareQuality_QualityInfo);
		L.RegFunction("__tostring", Lua_ToString);
		// Each RegVar pairs a field name with a getter and a setter, so reading obj.mCameraClipFar
		// in Lua runs the getter and assigning to it runs the setter.
		L.RegVar("mCameraClipFar", get_mCameraClipFar, set_mCameraClipFar);
		L.RegVar("mTerrainLayerCullDistance", get_mTerrainLayerCullDistance, set_mTerrainLayerCullDistance);
		L.RegVar("mObjectLayerClipDistance", get_mObjectLayerClipDistance, set_mObjectLayerClipDistance);
		L.RegVar("mMonsterLayerCullDistance", get_mMonsterLayerCullDistance, set_mMonsterLayerCullDistance);
		L.RegVar("mNPCLayerCullDistance", get_mNPCLayerCullDistance, set_mNPCLayerCullDistance);
		L.RegVar("mStaticEffectLayerCullDistance", get_mStaticEffectLayerCullDistance, set_mStaticEffectLayerCullDistance);
		L.RegVar("mTargetFrameRate", get_mTargetFrameRate, set_mTargetFrameRate);
		L.RegVar("mParticleBalanceCount", get_mParticleBalanceCount, set_mParticleBalanceCount);
		L.RegVar("mFxUpdateFrequency", get_mFxUpdateFrequency, set_mFxUpdateFrequency);
		L.RegVar("mFxTemplateLiveTime", get_mFxTemplateLiveTime, set_mFxTemplateLiveTime);
		L.RegVar("mUpdateFrequency", get_mUpdateFrequency, set_mUpdateFrequency);
		L.RegVar("mWornTime", get_mWornTime, set_mWornTime);
		L.RegVar("mSceneEffectAoiRadis", get_mSceneEffectAoiRadis, set_mSceneEffectAoiRadis);
		L.RegVar("mSceneEffectCount", get_mSceneEffectCount, set_mSceneEffectCount);
		L.RegVar("mPlayerCount", get_mPlayerCount, set_mPlayerCount);
		L.RegVar("mPlayerWingCount", get_mPlayerWingCount, set_mPlayerWingCount);
		L.RegVar("mMemoryVailRatio", get_mMemoryVailRatio, set_mMemoryVailRatio);
		L.RegVar("mMemoryBaselineRatio", get_mMemoryBaselineRatio, set_mMemoryBaselineRatio);
		L.RegVar("mGCWeightThreshold", get_mGCWeightThreshold, set_mGCWeightThreshold);
		// Lets scripts obtain the CLR Type of QualityInfo, which is the cached classType value.
		L.RegFunction("GetClassType", GetClassType);
		// Closes the class definition; registrations after this point would not belong to
		// QualityInfo.
		L.EndClass();
	}

	/// <summary>
	/// Marks the method as a native callback of delegate type LuaCSFunction, which ahead-of-time
	/// compiled builds need so a static C# method can be called from native Lua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateHardWareQuality_QualityInfo(IntPtr L)
	{
		try
		{
			// Number of arguments Lua passed; the constructor accepts exactly zero.
			int count = LuaDLL.lua_gettop(L);

			// Only the empty call creates an object; the new instance is pushed and 1 is returned
			// because one value is left on the stack.
			if (count == 0)
			{
				HardWareQuality.QualityInfo obj = new HardWareQuality.QualityInfo();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// Any argument count other than zero is rejected. For example, QualityInfo:New()
				// with colon syntax passes the class table as an argument, so count is 1 and this
				// error is raised instead of creating an instance.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: HardWareQuality.QualityInfo.New");
			}
		}
		catch (Exception e)
		{
			// Any exception from construction or pushing is handed to toluaL_exception, and its
			// return value becomes the callback's return.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Takes no arguments and always leaves one value, the Type, on the stack.
		ToLua.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// Slot 1 is the value __tostring was invoked on; unlike the field accessors, this callback
		// has no try/catch around the conversion.
		object obj = ToLua.ToObject(L, 1);

		if (obj != null)
		{
			// Uses the object's own ToString override, so the Lua text matches what C# would print
			// for the instance.
			LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			// A null object converts to Lua nil rather than a string; 1 is still returned so Lua
			// always receives exactly one result.
			LuaDLL.lua_pushnil(L);
		}

		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mCameraClipFar(IntPtr L)
	{
		// Declared before the try block so the catch clause can tell whether slot 1 produced an
		// object when it builds the error message.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// If slot 1 held nil, o is null and either this cast or the field read below throws.
			// If it held an object of another type, the cast throws InvalidCastException.
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float ret = obj.mCameraClipFar;
			// The float is widened to a Lua double, so 0.1f arrives in Lua as about 0.10000000149,
			// not 0.1.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// When o is null, the generic exception text is replaced with an "attempt to index ...
			// on a nil value" message naming this field; otherwise the exception's own message is
			// kept.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mCameraClipFar on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mTerrainLayerCullDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// Read on every call, so a value changed through the setter is seen by the next read
			// from Lua.
			float ret = obj.mTerrainLayerCullDistance;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mTerrainLayerCullDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mObjectLayerClipDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float ret = obj.mObjectLayerClipDistance;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mObjectLayerClipDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mMonsterLayerCullDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// Same read-then-push path as the other float fields; the result is returned as one
			// Lua number.
			float ret = obj.mMonsterLayerCullDistance;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mMonsterLayerCullDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mNPCLayerCullDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float ret = obj.mNPCLayerCullDistance;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mNPCLayerCullDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mStaticEffectLayerCullDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// The value is pushed as a double like every other float field here.
			float ret = obj.mStaticEffectLayerCullDistance;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mStaticEffectLayerCullDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mTargetFrameRate(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			int ret = obj.mTargetFrameRate;
			// An int field is pushed with lua_pushinteger instead of lua_pushnumber, so scripts
			// receive it as an integer value.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mTargetFrameRate on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mParticleBalanceCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			short ret = obj.mParticleBalanceCount;
			// The short field is pushed with lua_pushnumber, so it reaches Lua as a plain number
			// even though the field holds whole values from -32768 to 32767.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mParticleBalanceCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mFxUpdateFrequency(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float ret = obj.mFxUpdateFrequency;
			// The float is converted to double on push, with the same widening seen for the other
			// float getters.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mFxUpdateFrequency on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mFxTemplateLiveTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float ret = obj.mFxTemplateLiveTime;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mFxTemplateLiveTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mUpdateFrequency(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float ret = obj.mUpdateFrequency;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mUpdateFrequency on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mWornTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// Returns the stored float as is; no scaling or conversion takes place beyond the
			// widening to double.
			float ret = obj.mWornTime;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mWornTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mSceneEffectAoiRadis(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// Vector2 is a struct, so this reads a copy of the field; the only way to change the
			// stored vector from Lua is the matching setter.
			UnityEngine.Vector2 ret = obj.mSceneEffectAoiRadis;
			// ToLua.Push has a Vector2 overload that pushes the Lua-side vector form rather than a
			// generic object reference.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mSceneEffectAoiRadis on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mSceneEffectCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// Integer fields such as this one go through lua_pushinteger.
			int ret = obj.mSceneEffectCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mSceneEffectCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mPlayerCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			int ret = obj.mPlayerCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mPlayerCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mPlayerWingCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			int ret = obj.mPlayerWingCount;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mPlayerWingCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mMemoryVailRatio(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float ret = obj.mMemoryVailRatio;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mMemoryVailRatio on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mMemoryBaselineRatio(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float ret = obj.mMemoryBaselineRatio;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mMemoryBaselineRatio on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mGCWeightThreshold(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			int ret = obj.mGCWeightThreshold;
			// The threshold is pushed as an integer, matching the other int getters.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mGCWeightThreshold on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mCameraClipFar(IntPtr L)
	{
		object o = null;

		try
		{
			// For an assignment such as info.mCameraClipFar = 500 in Lua, slot 1 holds info and
			// slot 2 holds 500.
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// luaL_checknumber rejects a slot 2 that is not a number. The double is then narrowed
			// to float: 0.1 rounds to 0.1f, and a value such as 1e39 exceeds float range and
			// becomes positive infinity.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mCameraClipFar = arg0;
			// Setters return 0 because an assignment gives no values back to Lua.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mCameraClipFar on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mTerrainLayerCullDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// Same narrowing from double to float as the other float setters; no range or sign
			// check is applied before storing.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mTerrainLayerCullDistance = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mTerrainLayerCullDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mObjectLayerClipDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mObjectLayerClipDistance = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mObjectLayerClipDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mMonsterLayerCullDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			// The value is stored directly, so a negative or zero distance passes through
			// unchanged.
			obj.mMonsterLayerCullDistance = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mMonsterLayerCullDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mNPCLayerCullDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mNPCLayerCullDistance = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mNPCLayerCullDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mStaticEffectLayerCullDistance(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mStaticEffectLayerCullDistance = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mStaticEffectLayerCullDistance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mTargetFrameRate(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// The double-to-int cast truncates toward zero, so 29.9 becomes 29 and -1.5 becomes
			// -1. A number outside the int range gives an unspecified result in the default
			// unchecked context.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.mTargetFrameRate = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mTargetFrameRate on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mParticleBalanceCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// The cast to short truncates the fractional part. Inputs outside -32768 to 32767 are
			// not range-checked here, so their result is unspecified in the default unchecked
			// context.
			short arg0 = (short)LuaDLL.luaL_checknumber(L, 2);
			obj.mParticleBalanceCount = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mParticleBalanceCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mFxUpdateFrequency(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			// The narrowed float replaces the previous field value with no validation.
			obj.mFxUpdateFrequency = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mFxUpdateFrequency on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mFxTemplateLiveTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mFxTemplateLiveTime = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mFxTemplateLiveTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mUpdateFrequency(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			// Like the other float setters, a non-number in slot 2 fails in luaL_checknumber
			// before the field is touched, so a failed call leaves the old value in place.
			obj.mUpdateFrequency = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mUpdateFrequency on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mWornTime(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			// The value is stored exactly as narrowed to float; zero and negative inputs are
			// accepted.
			obj.mWornTime = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mWornTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mSceneEffectAoiRadis(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// Slot 2 is converted to a Vector2 by ToLua.ToVector2 and the whole struct is
			// assigned, so both components are replaced together.
			UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
			obj.mSceneEffectAoiRadis = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mSceneEffectAoiRadis on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mSceneEffectCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// Truncated toward zero like every int setter in this file, so 10.7 stores 10.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.mSceneEffectCount = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mSceneEffectCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mPlayerCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// A fractional count such as 3.99 becomes 3; no clamping to a minimum or maximum
			// happens here.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.mPlayerCount = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mPlayerCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mPlayerWingCount(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// Same truncating int conversion; a negative input such as -2.5 stores -2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.mPlayerWingCount = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mPlayerWingCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mMemoryVailRatio(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mMemoryVailRatio = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mMemoryVailRatio on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mMemoryBaselineRatio(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			// The ratio is stored as given after float narrowing, with no check that it falls
			// within any particular range.
			obj.mMemoryBaselineRatio = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mMemoryBaselineRatio on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mGCWeightThreshold(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			HardWareQuality.QualityInfo obj = (HardWareQuality.QualityInfo)o;
			// The int cast drops the fraction, so 100.9 stores 100 as the threshold.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.mGCWeightThreshold = arg0;
			return 0;
		}
		catch (Exception e)
		{
			// Reached when slot 1 is nil, when slot 1 is not a QualityInfo, or when conversion of
			// slot 2 throws; the field keeps its earlier value in each of these cases.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mGCWeightThreshold on a nil value" : e.Message);
		}
	}
}

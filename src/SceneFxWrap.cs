/*
 * Exposes SceneFx to Lua through the tolua binding. Register builds a Lua class table that maps
 * names to static callbacks. Each callback reads its arguments off the stack of the given Lua
 * state, calls the matching SceneFx member and pushes any result. The int it returns is the number
 * of values left for Lua: 0 after a void call, 1 after a getter. Overloaded members (Create,
 * SetPosition, SetLightningEffect) choose a branch from the argument count and a type check of
 * every slot. C# exceptions are caught and re-raised as Lua errors through toluaL_exception, so
 * none escapes into the native caller.
 */
using System;
using LuaInterface;
using UnityEngine;

public class SceneFxWrap
{
	/// <summary>
	/// Holds no state; every member that does work is static and receives the Lua state as a
	/// pointer.
	/// </summary>
	public SceneFxWrap()
	{
	}

	/// <summary>
	/// Cached Type handed back to Lua by GetClassType, so that call does not evaluate typeof each
	/// time.
	/// </summary>
	private static Type classType = typeof(SceneFx);

	/// <summary>
	/// Instance methods expect the SceneFx in stack slot 1, which is what Lua's colon syntax
	/// supplies: fx:Play() arrives as one slot and fx:SetRotateZ(90) as two. Each RegFunction and
	/// RegVar lands in the class table opened by BeginClass, and EndClass closes it, so
	/// registrations must stay between those two calls.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SceneFx), typeof(object), null);
		L.RegFunction("Reset", new LuaCSFunction(SceneFxWrap.Reset));
		L.RegFunction("Dispose", new LuaCSFunction(SceneFxWrap.Dispose));
		L.RegFunction("Clear", new LuaCSFunction(SceneFxWrap.Clear));
		L.RegFunction("Destroy", new LuaCSFunction(SceneFxWrap.Destroy));
		L.RegFunction("Create", new LuaCSFunction(SceneFxWrap.Create));
		L.RegFunction("CreateSceneEffect", new LuaCSFunction(SceneFxWrap.CreateSceneEffect));
		L.RegFunction("CreateMainRoleEffect", new LuaCSFunction(SceneFxWrap.CreateMainRoleEffect));
		L.RegFunction("CalcTimeOut", new LuaCSFunction(SceneFxWrap.CalcTimeOut));
		L.RegFunction("IsTimeOut", new LuaCSFunction(SceneFxWrap.IsTimeOut));
		L.RegFunction("Update", new LuaCSFunction(SceneFxWrap.Update));
		L.RegFunction("Play", new LuaCSFunction(SceneFxWrap.Play));
		L.RegFunction("SetPosition", new LuaCSFunction(SceneFxWrap.SetPosition));
		L.RegFunction("SetRotateZ", new LuaCSFunction(SceneFxWrap.SetRotateZ));
		L.RegFunction("SetAbsoluteZ", new LuaCSFunction(SceneFxWrap.SetAbsoluteZ));
		L.RegFunction("LookAtTarget", new LuaCSFunction(SceneFxWrap.LookAtTarget));
		L.RegFunction("GetPosition", new LuaCSFunction(SceneFxWrap.GetPosition));
		L.RegFunction("SetHideObject", new LuaCSFunction(SceneFxWrap.SetHideObject));
		L.RegFunction("GetGameobject", new LuaCSFunction(SceneFxWrap.GetGameobject));
		L.RegFunction("SetLightningEffect", new LuaCSFunction(SceneFxWrap.SetLightningEffect));
		L.RegFunction("SetLayer", new LuaCSFunction(SceneFxWrap.SetLayer));
		L.RegFunction("EnableEmission", new LuaCSFunction(SceneFxWrap.EnableEmission));
		L.RegFunction("Pause", new LuaCSFunction(SceneFxWrap.Pause));
		L.RegFunction("Resume", new LuaCSFunction(SceneFxWrap.Resume));
		// Lua builds instances with SceneFx.New(), which is routed to _CreateSceneFx rather than
		// to a same-named method.
		L.RegFunction("New", new LuaCSFunction(SceneFxWrap._CreateSceneFx));
		// Metamethod used when Lua converts the object to a string, for example through tostring
		// or print.
		L.RegFunction("__tostring", new LuaCSFunction(SceneFxWrap.Lua_ToString));
		// Field exposed as a Lua property: reads go to the getter and assignments go to the
		// setter.
		L.RegVar("mSuccCallBack", new LuaCSFunction(SceneFxWrap.get_mSuccCallBack), new LuaCSFunction(SceneFxWrap.set_mSuccCallBack));
		// Registered under the delegate type's name, so Lua can call SceneFx.mSuccessCallBack(fn)
		// to wrap a Lua function as that delegate type.
		L.RegFunction("mSuccessCallBack", new LuaCSFunction(SceneFxWrap.SceneFx_mSuccessCallBack));
		L.RegFunction("GetClassType", new LuaCSFunction(SceneFxWrap.GetClassType));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateSceneFx(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				SceneFx o = new SceneFx();
				ToLua.PushObject(L, o);
				result = 1;
			}
			else
			{
				// luaL_throw raises a Lua error; the assignment only satisfies the int return
				// type.
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SceneFx.New");
			}
		}
		catch (Exception e)
		{
			// Turns any C# exception, such as one from the SceneFx constructor, into a Lua error
			// rather than letting it unwind through native code.
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the System.Type object itself, giving Lua a handle for reflection-style calls.
		ToLua.Push(L, SceneFxWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Reset(IntPtr L)
	{
		int result;
		try
		{
			// Exactly one slot, the instance, is allowed. CheckObject raises a Lua error when slot
			// 1 is not a SceneFx, so the cast that follows cannot see a wrong type.
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			sceneFx.Reset();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Dispose(IntPtr L)
	{
		int result;
		try
		{
			// Same single-slot pattern as Reset: validate self, call the void method, return 0
			// values.
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			sceneFx.Dispose();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Clear(IntPtr L)
	{
		int result;
		try
		{
			// Same single-slot pattern as Reset.
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			sceneFx.Clear();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Destroy(IntPtr L)
	{
		int result;
		try
		{
			// Same single-slot pattern as Reset.
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			sceneFx.Destroy();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Create(IntPtr L)
	{
		int result;
		try
		{
			// Slot counts 5, 6, 7, 9 and 10 are the only accepted forms, each counting self. An
			// 8-slot call, with just one boolean after the two callbacks, matches no branch and
			// raises the error below. Example: fx:Create(path, pos, 1, 2) gives gettop 5 and takes
			// the first branch.
			int num = LuaDLL.lua_gettop(L);
			if (num == 5 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(string),
				typeof(Vector3),
				typeof(SceneFx.SceneFxType),
				typeof(FxWeight)
			}))
			{
				// CheckTypes has already matched every slot, so the unchecked To* readers are used
				// here instead of the Check* variants.
				SceneFx sceneFx = (SceneFx)ToLua.ToObject(L, 1);
				string uri = ToLua.ToString(L, 2);
				Vector3 pos = ToLua.ToVector3(L, 3);
				// Enum arguments arrive as Lua numbers and are truncated to int before the cast,
				// so 2.9 becomes member value 2.
				SceneFx.SceneFxType fxType = (SceneFx.SceneFxType)((int)LuaDLL.luaL_checknumber(L, 4));
				FxWeight fxWeight = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 5));
				sceneFx.Create(uri, pos, fxType, fxWeight);
				result = 0;
			}
			else if (num == 6 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(string),
				typeof(Vector3),
				typeof(SceneFx.SceneFxType),
				typeof(FxWeight),
				typeof(LuaFunction)
			}))
			{
				SceneFx sceneFx2 = (SceneFx)ToLua.ToObject(L, 1);
				string uri2 = ToLua.ToString(L, 2);
				Vector3 pos2 = ToLua.ToVector3(L, 3);
				SceneFx.SceneFxType fxType2 = (SceneFx.SceneFxType)((int)LuaDLL.luaL_checknumber(L, 4));
				FxWeight fxWeight2 = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 5));
				// Slot 6 holds the extra Lua callback this form adds; it is converted to a
				// LuaFunction reference and passed on.
				LuaFunction func = ToLua.ToLuaFunction(L, 6);
				sceneFx2.Create(uri2, pos2, fxType2, fxWeight2, func);
				result = 0;
			}
			else if (num == 7 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(string),
				typeof(Vector3),
				typeof(SceneFx.SceneFxType),
				typeof(FxWeight),
				typeof(LuaFunction),
				typeof(LuaFunction)
			}))
			{
				SceneFx sceneFx3 = (SceneFx)ToLua.ToObject(L, 1);
				string uri3 = ToLua.ToString(L, 2);
				Vector3 pos3 = ToLua.ToVector3(L, 3);
				SceneFx.SceneFxType fxType3 = (SceneFx.SceneFxType)((int)LuaDLL.luaL_checknumber(L, 4));
				FxWeight fxWeight3 = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 5));
				LuaFunction func2 = ToLua.ToLuaFunction(L, 6);
				// The 7-slot form adds a second Lua callback in slot 7.
				LuaFunction luaFunction = ToLua.ToLuaFunction(L, 7);
				sceneFx3.Create(uri3, pos3, fxType3, fxWeight3, func2, luaFunction);
				result = 0;
			}
			else if (num == 9 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(string),
				typeof(Vector3),
				typeof(SceneFx.SceneFxType),
				typeof(FxWeight),
				typeof(LuaFunction),
				typeof(LuaFunction),
				typeof(bool),
				typeof(bool)
			}))
			{
				SceneFx sceneFx4 = (SceneFx)ToLua.ToObject(L, 1);
				string uri4 = ToLua.ToString(L, 2);
				Vector3 pos4 = ToLua.ToVector3(L, 3);
				SceneFx.SceneFxType fxType4 = (SceneFx.SceneFxType)((int)LuaDLL.luaL_checknumber(L, 4));
				FxWeight fxWeight4 = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 5));
				LuaFunction func3 = ToLua.ToLuaFunction(L, 6);
				LuaFunction luaFunction2 = ToLua.ToLuaFunction(L, 7);
				// The 9-slot form adds two booleans after the callbacks. Their order matches the
				// positional parameters of this SceneFx.Create overload.
				bool flag = LuaDLL.lua_toboolean(L, 8);
				bool autoplay = LuaDLL.lua_toboolean(L, 9);
				sceneFx4.Create(uri4, pos4, fxType4, fxWeight4, func3, luaFunction2, flag, autoplay);
				result = 0;
			}
			else if (num == 10 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(string),
				typeof(Vector3),
				typeof(SceneFx.SceneFxType),
				typeof(FxWeight),
				typeof(LuaFunction),
				typeof(LuaFunction),
				typeof(bool),
				typeof(bool),
				typeof(bool)
			}))
			{
				SceneFx sceneFx5 = (SceneFx)ToLua.ToObject(L, 1);
				string uri5 = ToLua.ToString(L, 2);
				Vector3 pos5 = ToLua.ToVector3(L, 3);
				SceneFx.SceneFxType fxType5 = (SceneFx.SceneFxType)((int)LuaDLL.luaL_checknumber(L, 4));
				FxWeight fxWeight5 = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 5));
				LuaFunction func4 = ToLua.ToLuaFunction(L, 6);
				LuaFunction luaFunction3 = ToLua.ToLuaFunction(L, 7);
				bool flag2 = LuaDLL.lua_toboolean(L, 8);
				bool autoplay2 = LuaDLL.lua_toboolean(L, 9);
				// The 10-slot form adds a third boolean, passed as the immediately argument.
				bool immediately = LuaDLL.lua_toboolean(L, 10);
				sceneFx5.Create(uri5, pos5, fxType5, fxWeight5, func4, luaFunction3, flag2, autoplay2, immediately);
				result = 0;
			}
			else
			{
				// Reached when the count is not one of 5, 6, 7, 9 or 10, or when any slot fails
				// CheckTypes for its branch.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: SceneFx.Create");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateSceneEffect(IntPtr L)
	{
		int result;
		try
		{
			// Not overloaded, so it requires exactly 7 slots and validates each one through the
			// Check* readers, which raise a Lua error on the wrong type.
			ToLua.CheckArgsCount(L, 7);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			string uri = ToLua.CheckString(L, 2);
			Vector3 pos = ToLua.ToVector3(L, 3);
			SceneFx.SceneFxType fxType = (SceneFx.SceneFxType)((int)LuaDLL.luaL_checknumber(L, 4));
			FxWeight fxWeight = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 5));
			LuaFunction func = ToLua.CheckLuaFunction(L, 6);
			LuaFunction func2 = ToLua.CheckLuaFunction(L, 7);
			// Both callbacks are required here, unlike the shorter Create forms.
			sceneFx.CreateSceneEffect(uri, pos, fxType, fxWeight, func, func2);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateMainRoleEffect(IntPtr L)
	{
		int result;
		try
		{
			// Exactly 9 slots. Unlike the 9-slot Create form, the two booleans here are autoplay
			// and immediately, with no other flag before them.
			ToLua.CheckArgsCount(L, 9);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			string uri = ToLua.CheckString(L, 2);
			Vector3 pos = ToLua.ToVector3(L, 3);
			SceneFx.SceneFxType fxType = (SceneFx.SceneFxType)((int)LuaDLL.luaL_checknumber(L, 4));
			FxWeight fxWeight = (FxWeight)((int)LuaDLL.luaL_checknumber(L, 5));
			LuaFunction func = ToLua.CheckLuaFunction(L, 6);
			LuaFunction func2 = ToLua.CheckLuaFunction(L, 7);
			// luaL_checkboolean reads the flag and raises an error rather than using Lua
			// truthiness.
			bool autoplay = LuaDLL.luaL_checkboolean(L, 8);
			bool immediately = LuaDLL.luaL_checkboolean(L, 9);
			sceneFx.CreateMainRoleEffect(uri, pos, fxType, fxWeight, func, func2, autoplay, immediately);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CalcTimeOut(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// Void call with no result pushed. It is separate from IsTimeOut, which only reports
			// the state.
			sceneFx.CalcTimeOut();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsTimeOut(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// The result is pushed as a Lua boolean, and the return of 1 tells Lua one value is on
			// the stack.
			bool b = sceneFx.IsTimeOut();
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Update(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// Exposes the per-frame step to Lua, so Lua code decides when it runs.
			sceneFx.Update();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Play(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			sceneFx.Play();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPosition(IntPtr L)
	{
		int result;
		try
		{
			// Two forms: a Vector3, for 2 slots, or three separate numbers, for 4 slots. Example:
			// fx:SetPosition(1, 2, 3) gives gettop 4 and takes the float branch.
			int num = LuaDLL.lua_gettop(L);
			if (num == 2 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(Vector3)
			}))
			{
				SceneFx sceneFx = (SceneFx)ToLua.ToObject(L, 1);
				Vector3 pos = ToLua.ToVector3(L, 2);
				sceneFx.SetPosition(pos);
				result = 0;
			}
			else if (num == 4 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(float),
				typeof(float),
				typeof(float)
			}))
			{
				SceneFx sceneFx2 = (SceneFx)ToLua.ToObject(L, 1);
				// Lua numbers are doubles and are narrowed to float here, so precision beyond
				// float range is lost.
				float x = (float)LuaDLL.lua_tonumber(L, 2);
				float y = (float)LuaDLL.lua_tonumber(L, 3);
				float z = (float)LuaDLL.lua_tonumber(L, 4);
				sceneFx2.SetPosition(x, y, z);
				result = 0;
			}
			else
			{
				// A 3-slot call, or one with mismatched types, matches neither form.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: SceneFx.SetPosition");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRotateZ(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// The number is range-checked as a number only and narrowed to float.
			float z = (float)LuaDLL.luaL_checknumber(L, 2);
			sceneFx.SetRotateZ(z);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAbsoluteZ(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// Same argument handling as SetRotateZ, but calls SetAbsoluteZ.
			float z = (float)LuaDLL.luaL_checknumber(L, 2);
			sceneFx.SetAbsoluteZ(z);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LookAtTarget(IntPtr L)
	{
		int result;
		try
		{
			// Three slots: self, a target position and a flag that is passed on as onlyViewZ.
			ToLua.CheckArgsCount(L, 3);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			Vector3 target = ToLua.ToVector3(L, 2);
			bool onlyViewZ = LuaDLL.luaL_checkboolean(L, 3);
			sceneFx.LookAtTarget(target, onlyViewZ);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPosition(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			Vector3 position = sceneFx.GetPosition();
			// The Vector3 result is pushed as a Lua value, giving 1 return value.
			ToLua.Push(L, position);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetHideObject(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// luaL_checkboolean reads slot 2 as the hide flag passed on to SetHideObject.
			bool hide = LuaDLL.luaL_checkboolean(L, 2);
			sceneFx.SetHideObject(hide);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetGameobject(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			GameObject gameobject = sceneFx.GetGameobject();
			// Hands the effect's GameObject to Lua as 1 return value.
			ToLua.Push(L, gameobject);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLightningEffect(IntPtr L)
	{
		int result;
		try
		{
			// Four forms, told apart by count and by slot types. With 2 slots slot 2 is an end
			// position; with 3 slots slot 2 is a Transform target and slot 3 an offset. The 6-slot
			// and 7-slot forms add color, width, count and speed to those two. Example:
			// fx:SetLightningEffect(endPos, color, 0.5, 3, 10) gives gettop 6.
			int num = LuaDLL.lua_gettop(L);
			if (num == 2 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(Vector3)
			}))
			{
				SceneFx sceneFx = (SceneFx)ToLua.ToObject(L, 1);
				Vector3 endPos = ToLua.ToVector3(L, 2);
				sceneFx.SetLightningEffect(endPos);
				result = 0;
			}
			else if (num == 3 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(Transform),
				typeof(Vector3)
			}))
			{
				SceneFx sceneFx2 = (SceneFx)ToLua.ToObject(L, 1);
				// CheckTypes has confirmed slot 2 is a Transform, so this direct cast matches.
				Transform target = (Transform)ToLua.ToObject(L, 2);
				Vector3 offset = ToLua.ToVector3(L, 3);
				sceneFx2.SetLightningEffect(target, offset);
				result = 0;
			}
			else if (num == 6 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(Vector3),
				typeof(Color),
				typeof(float),
				typeof(int),
				typeof(float)
			}))
			{
				SceneFx sceneFx3 = (SceneFx)ToLua.ToObject(L, 1);
				Vector3 endPos2 = ToLua.ToVector3(L, 2);
				Color color = ToLua.ToColor(L, 3);
				float width = (float)LuaDLL.lua_tonumber(L, 4);
				// The count is truncated from the Lua number, so 3.7 becomes 3.
				int count = (int)LuaDLL.lua_tonumber(L, 5);
				float speed = (float)LuaDLL.lua_tonumber(L, 6);
				sceneFx3.SetLightningEffect(endPos2, color, width, count, speed);
				result = 0;
			}
			else if (num == 7 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(SceneFx),
				typeof(Transform),
				typeof(Vector3),
				typeof(Color),
				typeof(float),
				typeof(int),
				typeof(float)
			}))
			{
				SceneFx sceneFx4 = (SceneFx)ToLua.ToObject(L, 1);
				Transform target2 = (Transform)ToLua.ToObject(L, 2);
				Vector3 offset2 = ToLua.ToVector3(L, 3);
				Color color2 = ToLua.ToColor(L, 4);
				float width2 = (float)LuaDLL.lua_tonumber(L, 5);
				int count2 = (int)LuaDLL.lua_tonumber(L, 6);
				float speed2 = (float)LuaDLL.lua_tonumber(L, 7);
				sceneFx4.SetLightningEffect(target2, offset2, color2, width2, count2, speed2);
				result = 0;
			}
			else
			{
				// Any other count, such as 4 or 5, or a wrong slot type, raises this error.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: SceneFx.SetLightningEffect");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLayer(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// The layer number is truncated to int before SetLayer receives it.
			int layer = (int)LuaDLL.luaL_checknumber(L, 2);
			sceneFx.SetLayer(layer);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnableEmission(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// luaL_checkboolean reads slot 2 as the emission flag passed on to EnableEmission.
			bool emission = LuaDLL.luaL_checkboolean(L, 2);
			sceneFx.EnableEmission(emission);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Pause(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// Same single-slot pattern as Reset.
			sceneFx.Pause();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Resume(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SceneFx sceneFx = (SceneFx)ToLua.CheckObject(L, 1, typeof(SceneFx));
			// Same single-slot pattern as Reset; calls Resume.
			sceneFx.Resume();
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
		// No try block here. If ToObject yields null, nil is pushed, so the metamethod still
		// returns exactly one value.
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

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mSuccCallBack(IntPtr L)
	{
		// Declared outside the try block so the catch can tell a nil self from other failures.
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			// A null obj casts without error, and the field read on the next line then throws. The
			// catch maps that case to the "index on a nil value" message.
			SceneFx sceneFx = (SceneFx)obj;
			SceneFx.mSuccessCallBack o = sceneFx.mSuccCallBack;
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			// The custom message applies only when self was nil. Otherwise, for example an
			// InvalidCastException when slot 1 holds another type, the exception's own message is
			// used.
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index mSuccCallBack on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mSuccCallBack(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			SceneFx sceneFx = (SceneFx)obj;
			SceneFx.mSuccessCallBack value = null;
			// The assigned value is taken from slot 2, so Lua's fx.mSuccCallBack = v arrives as
			// self in slot 1 and v in slot 2.
			LuaTypes luaTypes = LuaDLL.lua_type(L, 2);
			if (luaTypes != LuaTypes.LUA_TFUNCTION)
			{
				// Non-function values must already be a C# delegate of the mSuccessCallBack type,
				// such as one made by SceneFx.mSuccessCallBack(fn); anything else raises a Lua
				// error.
				value = (SceneFx.mSuccessCallBack)ToLua.CheckObject(L, 2, typeof(SceneFx.mSuccessCallBack));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				// A plain Lua function is wrapped by DelegateFactory into a delegate of the
				// field's type before it is stored.
				value = (DelegateFactory.CreateDelegate(typeof(SceneFx.mSuccessCallBack), func) as SceneFx.mSuccessCallBack);
			}
			sceneFx.mSuccCallBack = value;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index mSuccCallBack on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SceneFx_mSuccessCallBack(IntPtr L)
	{
		int result;
		try
		{
			// Called with dot syntax, so the Lua function sits in slot 1; a non-function raises an
			// error there.
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);
			// Builds the same kind of delegate the setter would make from a Lua function, so the
			// result can be stored in mSuccCallBack.
			Delegate o = DelegateFactory.CreateDelegate(typeof(SceneFx.mSuccessCallBack), func);
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}

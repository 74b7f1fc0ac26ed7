/*
 * Exposes AttachedFX to Lua. New builds an instance; the bound methods create, play, update,
 * pause, resume and dispose an effect, and place, orient and style it. Instance callbacks take the
 * AttachedFX from slot 1, convert the remaining slots and forward the call. Among the instance
 * methods only Create, IsTimeOut and GetGameobject push a result. SetLightningEffect is the one
 * overloaded entry and picks its C# overload from the argument count. The static mStaticBuildInfo
 * is readable and writable as a class variable.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of AttachedFX: its public members.</summary>
public class AttachedFXWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AttachedFX), typeof(object));
		L.RegFunction("Reset", Reset);
		L.RegFunction("Dispose", Dispose);
		L.RegFunction("Clear", Clear);
		L.RegFunction("Create", Create);
		L.RegFunction("TryStartPlay", TryStartPlay);
		L.RegFunction("IsTimeOut", IsTimeOut);
		L.RegFunction("Update", Update);
		L.RegFunction("SetRotateZ", SetRotateZ);
		L.RegFunction("SetAbsoluteZ", SetAbsoluteZ);
		L.RegFunction("LookAtTarget", LookAtTarget);
		L.RegFunction("SetLightningEffect", SetLightningEffect);
		L.RegFunction("SetHideObject", SetHideObject);
		L.RegFunction("GetGameobject", GetGameobject);
		L.RegFunction("SetLayer", SetLayer);
		L.RegFunction("EnableEmission", EnableEmission);
		L.RegFunction("Pause", Pause);
		L.RegFunction("Resume", Resume);
		L.RegFunction("New", _CreateAttachedFX);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("mStaticBuildInfo", get_mStaticBuildInfo, set_mStaticBuildInfo);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAttachedFX(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			AttachedFX o = new AttachedFX();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Reset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			obj.Reset();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Dispose(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			obj.Dispose();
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
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			obj.Clear();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Create(IntPtr L)
	{
		try
		{
			// Create needs the instance, a ModelData and an AttachFxBuildInfo, in that order; the
			// bool it returns is pushed as the only result.
			ToLua.CheckArgsCount(L, 3);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			ModelData arg0 = (ModelData)ToLua.CheckObject(L, 2, typeof(ModelData));
			AttachFxBuildInfo arg1 = (AttachFxBuildInfo)ToLua.CheckObject(L, 3, typeof(AttachFxBuildInfo));
			bool o = obj.Create(arg0, arg1);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int TryStartPlay(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			// TryStartPlay and Update both take the ModelData from slot 2 and push nothing back.
			ModelData arg0 = (ModelData)ToLua.CheckObject(L, 2, typeof(ModelData));
			obj.TryStartPlay(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsTimeOut(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			// The bool from IsTimeOut becomes the single Lua result.
			bool o = obj.IsTimeOut();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Update(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			ModelData arg0 = (ModelData)ToLua.CheckObject(L, 2, typeof(ModelData));
			obj.Update(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetRotateZ(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			// The double is narrowed to float, as in SetAbsoluteZ below.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetRotateZ(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetAbsoluteZ(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetAbsoluteZ(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LookAtTarget(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			// The Vector3 comes from slot 2 through ToVector3, and the bool in slot 3 is forwarded
			// as the second argument.
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.LookAtTarget(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetLightningEffect(IntPtr L)
	{
		try
		{
			// The overload is chosen only by stack size, receiver included. A count of 2 means
			// (Vector3), 3 means (Transform, Vector3), 6 means (Vector3, Color, float, int,
			// float), and 7 means (Transform, Vector3, Color, float, int, float). Counts such as 4
			// or 5 fall through to the error at the end.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2)
			{
				AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				obj.SetLightningEffect(arg0);
				return 0;
			}
			else if (count == 3)
			{
				AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
				// Types are never inspected to pick the branch, so with three values slot 2 goes
				// to CheckUnityObject as a Transform; no other branch is tried.
				UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
				UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
				obj.SetLightningEffect(arg0, arg1);
				return 0;
			}
			else if (count == 6)
			{
				AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
				UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
				UnityEngine.Color arg1 = ToLua.ToColor(L, 3);
				float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
				// The int in slot 5 is truncated, so 3.7 is passed as 3.
				int arg3 = (int)LuaDLL.luaL_checknumber(L, 5);
				float arg4 = (float)LuaDLL.luaL_checknumber(L, 6);
				obj.SetLightningEffect(arg0, arg1, arg2, arg3, arg4);
				return 0;
			}
			else if (count == 7)
			{
				AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
				UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
				UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
				UnityEngine.Color arg2 = ToLua.ToColor(L, 4);
				float arg3 = (float)LuaDLL.luaL_checknumber(L, 5);
				int arg4 = (int)LuaDLL.luaL_checknumber(L, 6);
				float arg5 = (float)LuaDLL.luaL_checknumber(L, 7);
				obj.SetLightningEffect(arg0, arg1, arg2, arg3, arg4, arg5);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: AttachedFX.SetLightningEffect");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetHideObject(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetHideObject(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetGameobject(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			// The returned GameObject is pushed as the one result through the general Push.
			UnityEngine.GameObject o = obj.GetGameobject();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetLayer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			// The layer number is truncated toward zero, so 8.9 is passed as 8.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetLayer(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int EnableEmission(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.EnableEmission(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Pause(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			obj.Pause();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Resume(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			AttachedFX obj = (AttachedFX)ToLua.CheckObject(L, 1, typeof(AttachedFX));
			obj.Resume();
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
		ToLua.Push(L, typeof(AttachedFX));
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

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mStaticBuildInfo(IntPtr L)
	{
		try
		{
			// The field is static, so no receiver is read; the getter pushes the single
			// AttachFxBuildInfo shared by the whole class.
			ToLua.PushObject(L, AttachedFX.mStaticBuildInfo);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mStaticBuildInfo(IntPtr L)
	{
		try
		{
			// Slot 1 holds the receiver of the assignment, so the value comes from slot 2; because
			// the field is static, the new object replaces the one value the whole class sees.
			AttachedFX.mStaticBuildInfo = (AttachFxBuildInfo)ToLua.CheckObject(L, 2, typeof(AttachFxBuildInfo));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}

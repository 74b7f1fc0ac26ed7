/*
 * Exposes VisualPropertyInfo to Lua. Register declares a Lua class whose methods, read-only
 * properties, zero-argument constructor and __tostring hook are each bound to one static callback
 * below. Every callback reads its arguments from the Lua stack, checks their count and types,
 * forwards the call to VisualPropertyInfo, pushes any return value and returns how many values it
 * pushed. Instance methods expect the object as argument 1, as in Lua colon syntax. SetRawRoleRes,
 * MergeVisualInfo, SetSubAnimNameList and GetSubAnimNameList call static members, so they take no
 * object and are called with a dot. C# exceptions are caught and raised as Lua errors through
 * toluaL_exception.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class VisualPropertyInfoWrap
{
	/// <summary>
	/// Cached Type handed back to Lua by GetClassType, so that call does not compute it each time.
	/// </summary>
	private static Type classType = typeof(VisualPropertyInfo);

	public static void Register(LuaState L)
	{
		// BeginClass opens the registration and EndClass closes it, so every RegFunction and
		// RegVar call must sit between them. Lua sees object as the base type.
		L.BeginClass(typeof(VisualPropertyInfo), typeof(object), null);
		L.RegFunction("SetRawRoleRes", new LuaCSFunction(VisualPropertyInfoWrap.SetRawRoleRes));
		L.RegFunction("MergeVisualInfo", new LuaCSFunction(VisualPropertyInfoWrap.MergeVisualInfo));
		L.RegFunction("SetSubAnimNameList", new LuaCSFunction(VisualPropertyInfoWrap.SetSubAnimNameList));
		L.RegFunction("GetSubAnimNameList", new LuaCSFunction(VisualPropertyInfoWrap.GetSubAnimNameList));
		L.RegFunction("addPartElement", new LuaCSFunction(VisualPropertyInfoWrap.addPartElement));
		L.RegFunction("setBoneName", new LuaCSFunction(VisualPropertyInfoWrap.setBoneName));
		L.RegFunction("setBoneAndAnim", new LuaCSFunction(VisualPropertyInfoWrap.setBoneAndAnim));
		L.RegFunction("setPrefabName", new LuaCSFunction(VisualPropertyInfoWrap.setPrefabName));
		L.RegFunction("setUseAbsolutePath", new LuaCSFunction(VisualPropertyInfoWrap.setUseAbsolutePath));
		L.RegFunction("getUseAbsolutePath", new LuaCSFunction(VisualPropertyInfoWrap.getUseAbsolutePath));
		L.RegFunction("setUseSubAnimRes", new LuaCSFunction(VisualPropertyInfoWrap.setUseSubAnimRes));
		L.RegFunction("SetRawRoleType", new LuaCSFunction(VisualPropertyInfoWrap.SetRawRoleType));
		L.RegFunction("GetInfo", new LuaCSFunction(VisualPropertyInfoWrap.GetInfo));
		L.RegFunction("New", new LuaCSFunction(VisualPropertyInfoWrap._CreateVisualPropertyInfo));
		L.RegFunction("__tostring", new LuaCSFunction(VisualPropertyInfoWrap.Lua_ToString));
		// These properties pass null as the setter, so Lua can read them but has no C# setter to
		// assign through.
		L.RegVar("partCount", new LuaCSFunction(VisualPropertyInfoWrap.get_partCount), null);
		L.RegVar("partName", new LuaCSFunction(VisualPropertyInfoWrap.get_partName), null);
		L.RegVar("meshName", new LuaCSFunction(VisualPropertyInfoWrap.get_meshName), null);
		L.RegVar("materialName", new LuaCSFunction(VisualPropertyInfoWrap.get_materialName), null);
		L.RegVar("boneName", new LuaCSFunction(VisualPropertyInfoWrap.get_boneName), null);
		L.RegVar("animName", new LuaCSFunction(VisualPropertyInfoWrap.get_animName), null);
		L.RegVar("prefabName", new LuaCSFunction(VisualPropertyInfoWrap.get_prefabName), null);
		L.RegFunction("GetClassType", new LuaCSFunction(VisualPropertyInfoWrap.GetClassType));
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets native Lua call this static method on ahead-of-time compiled platforms.
	/// Every callback in this class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateVisualPropertyInfo(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop counts the arguments passed to New. Only a call with none builds an
			// object, so New(1) goes to the error branch.
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				VisualPropertyInfo o = new VisualPropertyInfo();
				ToLua.PushObject(L, o);
				result = 1;
			}
			else
			{
				// luaL_throw raises the Lua error, and the result assignment only satisfies the
				// method signature.
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: VisualPropertyInfo.New");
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
		// No arguments are read, so there is nothing that can fail and no try block is needed.
		ToLua.Push(L, VisualPropertyInfoWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRawRoleRes(IntPtr L)
	{
		int result;
		try
		{
			// The count must be exactly four strings. A missing or extra argument throws, and the
			// catch below turns that into a Lua error.
			ToLua.CheckArgsCount(L, 4);
			string rawRole = ToLua.CheckString(L, 1);
			string res = ToLua.CheckString(L, 2);
			string materialName = ToLua.CheckString(L, 3);
			string subAnimRes = ToLua.CheckString(L, 4);
			VisualPropertyInfo.SetRawRoleRes(rawRole, res, materialName, subAnimRes);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int MergeVisualInfo(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Argument order decides direction: the first Lua argument is passed as from and the
			// second as to, and both must be VisualPropertyInfo objects.
			VisualPropertyInfo from = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			VisualPropertyInfo to = (VisualPropertyInfo)ToLua.CheckObject(L, 2, typeof(VisualPropertyInfo));
			VisualPropertyInfo.MergeVisualInfo(from, to);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSubAnimNameList(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The single Lua argument is converted to a C# string array before it is handed to the
			// static setter.
			string[] list = ToLua.CheckStringArray(L, 1);
			VisualPropertyInfo.SetSubAnimNameList(list);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSubAnimNameList(IntPtr L)
	{
		int result;
		try
		{
			// Zero arguments are required, so a colon call such as info:GetSubAnimNameList()
			// passes one argument and fails the check.
			ToLua.CheckArgsCount(L, 0);
			List<string> o = VisualPropertyInfo.GetSubAnimNameList();
			// The List<string> goes to Lua as a C# object rather than as a Lua table.
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int addPartElement(IntPtr L)
	{
		int result;
		try
		{
			// The count includes the object itself. info:addPartElement("p", "m", "mat") arrives
			// as four arguments, with the object at index 1.
			ToLua.CheckArgsCount(L, 4);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			string partName = ToLua.CheckString(L, 2);
			string meshName = ToLua.CheckString(L, 3);
			string matName = ToLua.CheckString(L, 4);
			visualPropertyInfo.addPartElement(partName, meshName, matName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setBoneName(IntPtr L)
	{
		int result;
		try
		{
			// Two arguments: the object and the bone name string.
			ToLua.CheckArgsCount(L, 2);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			string boneName = ToLua.CheckString(L, 2);
			visualPropertyInfo.setBoneName(boneName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setBoneAndAnim(IntPtr L)
	{
		int result;
		try
		{
			// Three arguments: the object, then the bone name and animation name in that order.
			ToLua.CheckArgsCount(L, 3);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			string boneName = ToLua.CheckString(L, 2);
			string animName = ToLua.CheckString(L, 3);
			visualPropertyInfo.setBoneAndAnim(boneName, animName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setPrefabName(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			string prefabName = ToLua.CheckString(L, 2);
			visualPropertyInfo.setPrefabName(prefabName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setUseAbsolutePath(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			// The flag must be a Lua boolean at index 2.
			bool value = LuaDLL.luaL_checkboolean(L, 2);
			visualPropertyInfo.setUseAbsolutePath(value);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getUseAbsolutePath(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			// The flag comes back to Lua as a boolean, so one value is reported.
			bool value = visualPropertyInfo.getUseAbsolutePath();
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setUseSubAnimRes(IntPtr L)
	{
		int result;
		try
		{
			// Only the object is passed; the call takes no value and returns nothing to Lua.
			ToLua.CheckArgsCount(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			visualPropertyInfo.setUseSubAnimRes();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRawRoleType(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			string rawRole = ToLua.CheckString(L, 2);
			visualPropertyInfo.SetRawRoleType(rawRole);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInfo(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)ToLua.CheckObject(L, 1, typeof(VisualPropertyInfo));
			// GetInfo's string is pushed as the one return value.
			string s = visualPropertyInfo.GetInfo();
			LuaDLL.lua_pushstring(L, s);
			result = 1;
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
		// ToObject does not check the type. When no object is found at index 1, nil is returned to
		// Lua instead of raising an error.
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
	private static int get_partCount(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// Property getters use ToObject and a cast instead of CheckObject. If the receiver is
			// nil, obj stays null, the cast passes, and reading partCount throws
			// NullReferenceException, which the catch reports as "attempt to index partCount on a
			// nil value". If the receiver is an object of another type, the cast throws and its
			// own message is kept, because obj is not null.
			obj = ToLua.ToObject(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)obj;
			int num = visualPropertyInfo.partCount;
			// partCount is pushed as a Lua integer.
			LuaDLL.lua_pushinteger(L, num);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index partCount on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_partName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)obj;
			// The list is pushed as a C# object, the same way as meshName and materialName below.
			List<string> o = visualPropertyInfo.partName;
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index partName on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_meshName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)obj;
			List<string> o = visualPropertyInfo.meshName;
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index meshName on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_materialName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)obj;
			List<string> o = visualPropertyInfo.materialName;
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index materialName on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_boneName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)obj;
			// The string getters follow the same nil-receiver rule as get_partCount, with their
			// own property name in the message.
			string s = visualPropertyInfo.boneName;
			LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index boneName on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_animName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)obj;
			string s = visualPropertyInfo.animName;
			LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index animName on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_prefabName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			VisualPropertyInfo visualPropertyInfo = (VisualPropertyInfo)obj;
			string s = visualPropertyInfo.prefabName;
			LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index prefabName on a nil value");
		}
		return result;
	}
}

/*
 * Exposes XDevice to Lua through ToLua. Register declares the XDevice class table, with
 * Singleton<XDevice> as its base type, and maps each Lua name to one of the static callbacks
 * below. Each callback that wraps an XDevice member follows the same path: check the Lua argument
 * count, read self from slot 1 when the member is an instance one, convert any further arguments,
 * call XDevice, push the result and return how many values were pushed. An exception thrown
 * anywhere in that path, including a failed argument check, is caught and turned into a Lua error.
 * GetClassType and Lua_ToString skip the count check and the try block.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of XDevice: its public members.</summary>
public class XDeviceWrap
{
	/// <summary>
	/// BeginClass opens the XDevice table and EndClass closes it. Every RegFunction between them
	/// adds one Lua name to that table, so new entries belong between these two calls. Names not
	/// found here are looked up in the class registered for Singleton&lt;XDevice&gt;.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(XDevice), typeof(Singleton<XDevice>));
		L.RegFunction("getTargetPlatform", getTargetPlatform);
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("getDeviceId", getDeviceId);
		L.RegFunction("GetUsedMemory", GetUsedMemory);
		L.RegFunction("getNativeHeapAllocateSize", getNativeHeapAllocateSize);
		L.RegFunction("getNativeHeapSize", getNativeHeapSize);
		L.RegFunction("getNativeHeapFreeSize", getNativeHeapFreeSize);
		L.RegFunction("isWifiConnected", isWifiConnected);
		L.RegFunction("is2GConnected", is2GConnected);
		L.RegFunction("is3GConnected", is3GConnected);
		L.RegFunction("is4GConnected", is4GConnected);
		L.RegFunction("jumpToLink", jumpToLink);
		L.RegFunction("getMacAddress", getMacAddress);
		L.RegFunction("getSdkVersion", getSdkVersion);
		L.RegFunction("getDeviceSystemInfo", getDeviceSystemInfo);
		L.RegFunction("getDeviceModel", getDeviceModel);
		L.RegFunction("getScreenSize", getScreenSize);
		L.RegFunction("getScreenPhysicsSize", getScreenPhysicsSize);
		L.RegFunction("getScreenInches", getScreenInches);
		L.RegFunction("getDPI", getDPI);
		L.RegFunction("getCachePath", getCachePath);
		L.RegFunction("getWriteablePath", getWriteablePath);
		L.RegFunction("IsFileExist", IsFileExist);
		L.RegFunction("GetPlatForm", GetPlatForm);
		L.RegFunction("GetPackageName", GetPackageName);
		L.RegFunction("GetLocalResVersion", GetLocalResVersion);
		L.RegFunction("GetResLevel", GetResLevel);
		L.RegFunction("GetManufacturer", GetManufacturer);
		L.RegFunction("CopyToClipBoard", CopyToClipBoard);
		L.RegFunction("GetTextFormClipBoard", GetTextFormClipBoard);
		L.RegFunction("GetBatteryLevel", GetBatteryLevel);
		L.RegFunction("PostUploadLog", PostUploadLog);
		L.RegFunction("OpenBowser", OpenBowser);
		L.RegFunction("UpdateLibrary", UpdateLibrary);
		L.RegFunction("Vibrate", Vibrate);
		L.RegFunction("PlayMovie", PlayMovie);
		L.RegFunction("IsIos512M", IsIos512M);
		L.RegFunction("CreateDictionary", CreateDictionary);
		// Lua's XDevice.New() reaches _CreateXDevice, which always constructs a new XDevice;
		// GetInstance is a separate entry.
		L.RegFunction("New", _CreateXDevice);
		// __tostring is a metamethod, so tostring(obj) in Lua is routed to Lua_ToString.
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the static method so it can be handed to native Lua as a callback
	/// on ahead-of-time platforms such as IL2CPP. Every callback in this class carries it.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateXDevice(IntPtr L)
	{
		try
		{
			// Takes no arguments, so Lua must call XDevice.New() with a dot. A colon call passes
			// the table as argument 1, and this count check then fails.
			ToLua.CheckArgsCount(L, 0);
			XDevice o = new XDevice();
			ToLua.PushObject(L, o);
			// The return value is the number of results left on the Lua stack: here one, the new
			// object.
			return 1;
		}
		catch (Exception e)
		{
			// toluaL_exception turns the caught exception into a Lua error, so the script sees an
			// error instead of the exception crossing into native code.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getTargetPlatform(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Static on XDevice, so no self is read. The Platform value goes through the general
			// ToLua.Push overload, not a LuaDLL push for a primitive.
			Platform o = XDevice.getTargetPlatform();
			ToLua.Push(L, o);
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
			// Also static. Lua calls XDevice.GetInstance() with a dot, and any argument makes the
			// count check fail.
			ToLua.CheckArgsCount(L, 0);
			XDevice o = XDevice.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getDeviceId(IntPtr L)
	{
		try
		{
			// Instance members count self as argument 1, so obj:getDeviceId() passes exactly one
			// argument; a dot call without the object fails here. CheckObject then fails unless
			// slot 1 holds an XDevice.
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.getDeviceId();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetUsedMemory(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			int o = obj.GetUsedMemory();
			// The int is pushed as a Lua integer. The heap-size queries below return floats and
			// use lua_pushnumber instead.
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getNativeHeapAllocateSize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			float o = obj.getNativeHeapAllocateSize();
			// The float widens to a Lua number, which is a double, so Lua sees the float's exact
			// binary value. For example, 0.1f arrives as 0.10000000149011612.
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getNativeHeapSize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			float o = obj.getNativeHeapSize();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getNativeHeapFreeSize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			float o = obj.getNativeHeapFreeSize();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int isWifiConnected(IntPtr L)
	{
		try
		{
			// The four connection checks are separate calls, and each pushes one Lua boolean.
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			bool o = obj.isWifiConnected();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int is2GConnected(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			bool o = obj.is2GConnected();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int is3GConnected(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			bool o = obj.is3GConnected();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int is4GConnected(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			bool o = obj.is4GConnected();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int jumpToLink(IntPtr L)
	{
		try
		{
			// Two arguments: self and the link, which CheckString reads from slot 2.
			ToLua.CheckArgsCount(L, 2);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string arg0 = ToLua.CheckString(L, 2);
			obj.jumpToLink(arg0);
			// jumpToLink returns nothing, so nothing is pushed and the Lua call yields no results.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getMacAddress(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.getMacAddress();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getSdkVersion(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.getSdkVersion();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getDeviceSystemInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.getDeviceSystemInfo();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getDeviceModel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.getDeviceModel();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getScreenSize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			// The Vector2 uses the ToLua.Push overload for Unity vectors, unlike the primitive
			// results above, which go through LuaDLL.
			UnityEngine.Vector2 o = obj.getScreenSize();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getScreenPhysicsSize(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			UnityEngine.Vector2 o = obj.getScreenPhysicsSize();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getScreenInches(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			// getScreenInches returns a double, which is pushed without narrowing.
			double o = obj.getScreenInches();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getDPI(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			int o = obj.getDPI();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getCachePath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.getCachePath();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getWriteablePath(IntPtr L)
	{
		try
		{
			// getWriteablePath takes a string after self, hence a count of 2. The path it returns
			// is pushed back as one string.
			ToLua.CheckArgsCount(L, 2);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string arg0 = ToLua.CheckString(L, 2);
			string o = obj.getWriteablePath(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsFileExist(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string arg0 = ToLua.CheckString(L, 2);
			bool o = obj.IsFileExist(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPlatForm(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.GetPlatForm();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPackageName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.GetPackageName();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetLocalResVersion(IntPtr L)
	{
		try
		{
			// GetLocalResVersion, GetResLevel and GetBatteryLevel all return ints, and each is
			// pushed as a Lua integer.
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			int o = obj.GetLocalResVersion();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetResLevel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			int o = obj.GetResLevel();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetManufacturer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.GetManufacturer();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CopyToClipBoard(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string arg0 = ToLua.CheckString(L, 2);
			obj.CopyToClipBoard(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetTextFormClipBoard(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string o = obj.GetTextFormClipBoard();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetBatteryLevel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			int o = obj.GetBatteryLevel();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int PostUploadLog(IntPtr L)
	{
		try
		{
			// Same shape as jumpToLink: self plus one string, and no results.
			ToLua.CheckArgsCount(L, 2);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string arg0 = ToLua.CheckString(L, 2);
			obj.PostUploadLog(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OpenBowser(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string arg0 = ToLua.CheckString(L, 2);
			obj.OpenBowser(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UpdateLibrary(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string arg0 = ToLua.CheckString(L, 2);
			obj.UpdateLibrary(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Vibrate(IntPtr L)
	{
		try
		{
			// Only self is passed, and nothing is returned to Lua.
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			obj.Vibrate();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int PlayMovie(IntPtr L)
	{
		try
		{
			// PlayMovie takes self plus four values: the movie path, a colour, and the control and
			// scaling modes given as their enum numbers.
			ToLua.CheckArgsCount(L, 5);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string arg0 = ToLua.CheckString(L, 2);
			UnityEngine.Color arg1 = ToLua.ToColor(L, 3);
			// luaL_checknumber gives a double, which is truncated to int and then cast to the
			// enum. So Lua passes the member's integer value: 3 selects
			// FullScreenMovieControlMode.Hidden, and 1.9 truncates to 1, which is Minimal.
			UnityEngine.FullScreenMovieControlMode arg2 = (UnityEngine.FullScreenMovieControlMode)(int)LuaDLL.luaL_checknumber(L, 4);
			// The scaling mode is converted the same way, so 0 gives None and 1 gives AspectFit.
			UnityEngine.FullScreenMovieScalingMode arg3 = (UnityEngine.FullScreenMovieScalingMode)(int)LuaDLL.luaL_checknumber(L, 5);
			obj.PlayMovie(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsIos512M(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			bool o = obj.IsIos512M();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateDictionary(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			XDevice obj = (XDevice)ToLua.CheckObject(L, 1, typeof(XDevice));
			string arg0 = ToLua.CheckString(L, 2);
			// The bool result of CreateDictionary is pushed as a Lua boolean, one result.
			bool o = obj.CreateDictionary(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Has no argument check and no try block. It pushes the System.Type of XDevice whatever
		// the caller passes, and returns one result.
		ToLua.Push(L, typeof(XDevice));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// Reached through __tostring with the object in slot 1. ToObject does no type check here,
		// and a null result makes the function push nil.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}

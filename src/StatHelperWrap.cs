/*
 * Makes the StatHelper MonoBehaviour reachable from Lua. The binding covers GUI and
 * performance-display toggles, effect hiding, debug-log switches, timers and samples, dialogs, an
 * error upload call, and direct access to several fields. Almost every callback expects the
 * StatHelper in stack slot 1 and checks the exact argument count. It then reads typed arguments
 * from slot 2 onward, calls the C# member and returns how many values it pushed. The static
 * CreateInstance and Instance functions are the only ones here that return a StatHelper without
 * needing one first. Exceptions become Lua errors; the field accessors use a clearer message when
 * the object is nil.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of StatHelper: its public members.</summary>
public class StatHelperWrap
{
	public static void Register(LuaState L)
	{
		// Every RegFunction and RegVar call made between BeginClass and EndClass lands in the
		// StatHelper class table, so all registrations must stay inside that pair.
		L.BeginClass(typeof(StatHelper), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("setLuaMgrUpdate", setLuaMgrUpdate);
		L.RegFunction("setXClientUpdate", setXClientUpdate);
		L.RegFunction("CreateInstance", CreateInstance);
		// Instance is registered as a function, not a variable, so Lua must write
		// StatHelper.Instance() rather than read StatHelper.Instance.
		L.RegFunction("Instance", Instance);
		L.RegFunction("GetNowFPS", GetNowFPS);
		L.RegFunction("GetEnableGUI", GetEnableGUI);
		L.RegFunction("GetEnableGUIDetail", GetEnableGUIDetail);
		L.RegFunction("SetEnableGUI", SetEnableGUI);
		L.RegFunction("SetEnableGUIDetail", SetEnableGUIDetail);
		L.RegFunction("SetEnableDisplayPerformance", SetEnableDisplayPerformance);
		L.RegFunction("SetEnableDisplayFpsOnly", SetEnableDisplayFpsOnly);
		L.RegFunction("SetEnableDisplayMemOnly", SetEnableDisplayMemOnly);
		L.RegFunction("SetEnablePrintStatSpf", SetEnablePrintStatSpf);
		L.RegFunction("SetHideAllEffect", SetHideAllEffect);
		L.RegFunction("GetHideAllEffect", GetHideAllEffect);
		L.RegFunction("SetHideMainRoleEffect", SetHideMainRoleEffect);
		L.RegFunction("GetHideMainRoleEffect", GetHideMainRoleEffect);
		L.RegFunction("SetHideOtherRoleEffect", SetHideOtherRoleEffect);
		L.RegFunction("GetHideOtherRoleEffect", GetHideOtherRoleEffect);
		L.RegFunction("SetHideSceneEffect", SetHideSceneEffect);
		L.RegFunction("GetHideSceneEffect", GetHideSceneEffect);
		L.RegFunction("SetOpenLogDebug", SetOpenLogDebug);
		L.RegFunction("GetOpenLogDebug", GetOpenLogDebug);
		L.RegFunction("SetOpenLogModelDebug", SetOpenLogModelDebug);
		L.RegFunction("GetOpenLogModelDebug", GetOpenLogModelDebug);
		L.RegFunction("SetOpenLogEffectDebug", SetOpenLogEffectDebug);
		L.RegFunction("GetOpenLogEffectDebug", GetOpenLogEffectDebug);
		L.RegFunction("getEnableFpsPanel", getEnableFpsPanel);
		L.RegFunction("setEnableFpsPanel", setEnableFpsPanel);
		L.RegFunction("ShowTextureList", ShowTextureList);
		L.RegFunction("PrintMemPerformanceLog", PrintMemPerformanceLog);
		L.RegFunction("AlertWindow", AlertWindow);
		L.RegFunction("StrToMD5", StrToMD5);
		L.RegFunction("upLoadError", upLoadError);
		L.RegFunction("OKCancleWindow", OKCancleWindow);
		L.RegFunction("GetFXCreateCount", GetFXCreateCount);
		L.RegFunction("GetModelRootNodeAllInfo", GetModelRootNodeAllInfo);
		L.RegFunction("GetModelTemplatePoolNodeAllInfo", GetModelTemplatePoolNodeAllInfo);
		L.RegFunction("BeginTimer", BeginTimer);
		L.RegFunction("EndTimer", EndTimer);
		L.RegFunction("BeginSample", BeginSample);
		L.RegFunction("EndSample", EndSample);
		L.RegFunction("LogTime", LogTime);
		L.RegFunction("LogTimeMS", LogTimeMS);
		// __eq is the Lua equality metamethod, so h1 == h2 on two StatHelper values runs
		// op_Equality instead of comparing userdata identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		// The variables registered below have both getters and setters. Instance fields need the
		// object in slot 1, while static fields ignore it.
		L.RegVar("m_enable_gui", get_m_enable_gui, set_m_enable_gui);
		L.RegVar("m_enable_gui_detail", get_m_enable_gui_detail, set_m_enable_gui_detail);
		L.RegVar("m_display_stats_performance", get_m_display_stats_performance, set_m_display_stats_performance);
		L.RegVar("enableFpsPanel", get_enableFpsPanel, set_enableFpsPanel);
		// count_Fps and count_frame travel as Lua numbers and are narrowed to float when written.
		L.RegVar("count_Fps", get_count_Fps, set_count_Fps);
		L.RegVar("count_frame", get_count_frame, set_count_frame);
		L.RegVar("start_count", get_start_count, set_start_count);
		// mErrorPrint, mPSCnt and m_upload_lua_error are static fields, so their accessors use
		// StatHelper directly and read no object.
		L.RegVar("mErrorPrint", get_mErrorPrint, set_mErrorPrint);
		L.RegVar("mPSCnt", get_mPSCnt, set_mPSCnt);
		L.RegVar("m_upload_lua_error", get_m_upload_lua_error, set_m_upload_lua_error);
		L.RegVar("mLuaMgrUpdate", get_mLuaMgrUpdate, set_mLuaMgrUpdate);
		L.RegVar("mXClientUpdate", get_mXClientUpdate, set_mXClientUpdate);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int setLuaMgrUpdate(IntPtr L)
	{
		try
		{
			// With a dot call such as h.setLuaMgrUpdate(true), only one value is on the stack, so
			// this count check rejects the call before CheckObject runs.
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// luaL_checkboolean demands a real boolean. Nil or 0 raises a Lua error instead of
			// counting as false.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.setLuaMgrUpdate(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int setXClientUpdate(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Same contract as setLuaMgrUpdate: the object plus one boolean, and nothing is
			// returned to Lua.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.setXClientUpdate(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// No object is read because CreateInstance is static. ToLua.Push wraps the returned
			// StatHelper for Lua.
			StatHelper o = StatHelper.CreateInstance();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Instance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Works like CreateInstance but calls the static Instance(); the result is pushed the
			// same way.
			StatHelper o = StatHelper.Instance();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetNowFPS(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// The float FPS is widened to a Lua number through lua_pushnumber.
			float o = obj.GetNowFPS();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetEnableGUI(IntPtr L)
	{
		try
		{
			// Getters take only the object, hence a count of 1, and hand back one boolean.
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			bool o = obj.GetEnableGUI();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetEnableGUIDetail(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Same pattern as GetEnableGUI: no arguments besides the object, and a single boolean
			// result.
			bool o = obj.GetEnableGUIDetail();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetEnableGUI(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// The boolean must be literal true or false; for example, SetEnableGUI(1) raises an
			// error.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetEnableGUI(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetEnableGUIDetail(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// The value goes straight to SetEnableGUIDetail; m_enable_gui_detail can also be
			// written directly through the variable accessors below.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetEnableGUIDetail(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetEnableDisplayPerformance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// The call returns 0 values, so local r = h:SetEnableDisplayPerformance(true) leaves r
			// as nil.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetEnableDisplayPerformance(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetEnableDisplayFpsOnly(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Only the boolean in slot 2 is read; any extra argument fails the earlier count check
			// of 2.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetEnableDisplayFpsOnly(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetEnableDisplayMemOnly(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Same shape as the other display toggles: object, one strict boolean, no result.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetEnableDisplayMemOnly(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetEnablePrintStatSpf(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// SetEnablePrintStatSpf takes one boolean, forwarded unchanged.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetEnablePrintStatSpf(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetHideAllEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Part of a set/get pair: SetHideAllEffect takes a boolean, and GetHideAllEffect below
			// returns one.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetHideAllEffect(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetHideAllEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Pushes the boolean result of GetHideAllEffect; a count other than 1 is rejected
			// first.
			bool o = obj.GetHideAllEffect();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetHideMainRoleEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Slot 2 carries the flag for SetHideMainRoleEffect and must be a boolean.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetHideMainRoleEffect(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetHideMainRoleEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Returns GetHideMainRoleEffect as a Lua boolean.
			bool o = obj.GetHideMainRoleEffect();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetHideOtherRoleEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// SetHideOtherRoleEffect follows the same pattern: object plus strict boolean.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetHideOtherRoleEffect(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetHideOtherRoleEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// GetHideOtherRoleEffect is read and pushed as one boolean.
			bool o = obj.GetHideOtherRoleEffect();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetHideSceneEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// The flag for SetHideSceneEffect comes from slot 2.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetHideSceneEffect(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetHideSceneEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// GetHideSceneEffect's result becomes the single Lua return value.
			bool o = obj.GetHideSceneEffect();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetOpenLogDebug(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// The debug-log switches follow the same set/get pattern as the effect toggles.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetOpenLogDebug(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetOpenLogDebug(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// GetOpenLogDebug is pushed as one boolean.
			bool o = obj.GetOpenLogDebug();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetOpenLogModelDebug(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// SetOpenLogModelDebug requires exactly the object and one boolean.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetOpenLogModelDebug(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetOpenLogModelDebug(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// The boolean from GetOpenLogModelDebug is the only value returned.
			bool o = obj.GetOpenLogModelDebug();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetOpenLogEffectDebug(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// SetOpenLogEffectDebug takes one strict boolean from slot 2.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetOpenLogEffectDebug(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetOpenLogEffectDebug(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// GetOpenLogEffectDebug is returned as a Lua boolean.
			bool o = obj.GetOpenLogEffectDebug();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getEnableFpsPanel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// getEnableFpsPanel is a method call. It is distinct from the enableFpsPanel variable
			// accessor further down, which reads the field directly.
			bool o = obj.getEnableFpsPanel();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int setEnableFpsPanel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// setEnableFpsPanel goes through the method, whereas assigning h.enableFpsPanel writes
			// the field directly.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.setEnableFpsPanel(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowTextureList(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// ShowTextureList takes no arguments besides the object and returns nothing to Lua.
			obj.ShowTextureList();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int PrintMemPerformanceLog(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// PrintMemPerformanceLog takes only the object; the Lua call yields no values.
			obj.PrintMemPerformanceLog();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AlertWindow(IntPtr L)
	{
		try
		{
			// The overload is picked by total argument count, including the object. For example,
			// h:AlertWindow("a", "b") gives 3 and calls the two-string form.
			int count = LuaDLL.lua_gettop(L);
			if (count == 3)
			{
				StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
				string arg0 = ToLua.CheckString(L, 2);
				string arg1 = ToLua.CheckString(L, 3);
				obj.AlertWindow(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
				string arg0 = ToLua.CheckString(L, 2);
				string arg1 = ToLua.CheckString(L, 3);
				// With four arguments, the last must be a boolean and selects the three-parameter
				// AlertWindow.
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.AlertWindow(arg0, arg1, arg2);
				return 0;
			}
			// Any other count, such as 2 or 5, ends here with a Lua error.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: StatHelper.AlertWindow");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StrToMD5(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			string arg0 = ToLua.CheckString(L, 2);
			// The string argument is passed to StrToMD5, and its string result is pushed with
			// lua_pushstring.
			string o = obj.StrToMD5(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int upLoadError(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// upLoadError takes two strings in Lua argument order: slot 2 becomes the first
			// parameter and slot 3 the second.
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.upLoadError(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OKCancleWindow(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// OKCancleWindow takes no arguments from Lua beyond the object and returns nothing.
			obj.OKCancleWindow();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetFXCreateCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Nothing is captured or pushed here; the callback returns 0, so the Lua call yields
			// no value.
			obj.GetFXCreateCount();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetModelRootNodeAllInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// As with GetFXCreateCount, the call runs on the C# side and Lua receives no result.
			obj.GetModelRootNodeAllInfo();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetModelTemplatePoolNodeAllInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// GetModelTemplatePoolNodeAllInfo likewise returns nothing to Lua.
			obj.GetModelTemplatePoolNodeAllInfo();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BeginTimer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			string arg0 = ToLua.CheckString(L, 2);
			// BeginTimer takes one string key and pushes no value.
			obj.BeginTimer(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int EndTimer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			string arg0 = ToLua.CheckString(L, 2);
			// EndTimer takes a string and returns its float result to Lua as a number.
			float o = obj.EndTimer(arg0);
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BeginSample(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			string arg0 = ToLua.CheckString(L, 2);
			// BeginSample takes a string, while EndSample below takes none, so their counts differ
			// (2 and 1).
			obj.BeginSample(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int EndSample(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			// Only the object is checked; EndSample receives no name from Lua.
			obj.EndSample();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LogTime(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			string arg0 = ToLua.CheckString(L, 2);
			// LogTime forwards one string and returns nothing.
			obj.LogTime(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LogTimeMS(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			StatHelper obj = (StatHelper)ToLua.CheckObject(L, 1, typeof(StatHelper));
			string arg0 = ToLua.CheckString(L, 2);
			// LogTimeMS has the same signature as LogTime: one string and no result.
			obj.LogTimeMS(arg0);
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
		// Pushes the StatHelper System.Type itself, not an instance; no arguments are read.
		ToLua.Push(L, typeof(StatHelper));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// When slot 1 gives no object, nil is pushed instead of calling ToString.
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands are cast to UnityEngine.Object. A value of another type throws
			// InvalidCastException, which is caught below and raised as a Lua error.
			UnityEngine.Object a = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object b = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, under which a destroyed object
			// compares equal to null rather than going by reference alone.
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_enable_gui(IntPtr L)
	{
		// o is declared outside the try so the catch can tell a nil object from other failures.
		// When o is null, the cast succeeds and the field read then throws NullReferenceException.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			LuaDLL.lua_pushboolean(L, obj.m_enable_gui);
			return 1;
		}
		catch (Exception e)
		{
			// For a nil object, the Lua error reads "attempt to index m_enable_gui on a nil
			// value"; otherwise it carries the exception's own message.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_enable_gui on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_enable_gui(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// The value comes from slot 2 and must be a boolean; slot 1 is the object being
			// written.
			obj.m_enable_gui = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_enable_gui on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_enable_gui_detail(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// Same nil-object handling as get_m_enable_gui, applied to m_enable_gui_detail.
			LuaDLL.lua_pushboolean(L, obj.m_enable_gui_detail);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_enable_gui_detail on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_enable_gui_detail(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// Writes the field directly, without calling SetEnableGUIDetail.
			obj.m_enable_gui_detail = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_enable_gui_detail on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_display_stats_performance(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// m_display_stats_performance is read from the field and pushed as a boolean.
			LuaDLL.lua_pushboolean(L, obj.m_display_stats_performance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_display_stats_performance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_display_stats_performance(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// A direct field write; SetEnableDisplayPerformance is not called.
			obj.m_display_stats_performance = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_display_stats_performance on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_enableFpsPanel(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// Reads the enableFpsPanel field directly rather than calling getEnableFpsPanel.
			LuaDLL.lua_pushboolean(L, obj.enableFpsPanel);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index enableFpsPanel on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_enableFpsPanel(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// Writes enableFpsPanel directly, without calling setEnableFpsPanel.
			obj.enableFpsPanel = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index enableFpsPanel on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_count_Fps(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// count_Fps reaches Lua as a number through lua_pushnumber.
			LuaDLL.lua_pushnumber(L, obj.count_Fps);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index count_Fps on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_count_Fps(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// The Lua double is narrowed to float: 0.1 is stored as about 0.100000001, and 1e40
			// becomes positive infinity.
			obj.count_Fps = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index count_Fps on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_count_frame(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// count_frame is pushed as a Lua number, like count_Fps.
			LuaDLL.lua_pushnumber(L, obj.count_frame);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index count_frame on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_count_frame(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// Same narrowing as count_Fps; a non-number in slot 2 raises a Lua error.
			obj.count_frame = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index count_frame on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_start_count(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// start_count is a boolean field read from the object in slot 1.
			LuaDLL.lua_pushboolean(L, obj.start_count);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index start_count on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_start_count(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// A boolean is required in slot 2; anything else raises a Lua error.
			obj.start_count = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index start_count on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mErrorPrint(IntPtr L)
	{
		try
		{
			// mErrorPrint is static, so no object is read and there is no nil-object message.
			LuaDLL.lua_pushboolean(L, StatHelper.mErrorPrint);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mErrorPrint(IntPtr L)
	{
		try
		{
			// The value sits in slot 2, and this change applies to the whole StatHelper class.
			StatHelper.mErrorPrint = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mPSCnt(IntPtr L)
	{
		try
		{
			// The static counter is pushed as a Lua integer.
			LuaDLL.lua_pushinteger(L, StatHelper.mPSCnt);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mPSCnt(IntPtr L)
	{
		try
		{
			// The number is truncated to int, so 4.8 is stored as 4.
			StatHelper.mPSCnt = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_upload_lua_error(IntPtr L)
	{
		try
		{
			// m_upload_lua_error is static and is read without an object.
			LuaDLL.lua_pushboolean(L, StatHelper.m_upload_lua_error);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_upload_lua_error(IntPtr L)
	{
		try
		{
			// Writing m_upload_lua_error changes the class-wide flag for every StatHelper.
			StatHelper.m_upload_lua_error = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mLuaMgrUpdate(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// mLuaMgrUpdate is read straight from the field, without going through
			// setLuaMgrUpdate.
			LuaDLL.lua_pushboolean(L, obj.mLuaMgrUpdate);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mLuaMgrUpdate on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mLuaMgrUpdate(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// A direct field write that bypasses setLuaMgrUpdate.
			obj.mLuaMgrUpdate = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mLuaMgrUpdate on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mXClientUpdate(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// mXClientUpdate is read from the field of the object in slot 1.
			LuaDLL.lua_pushboolean(L, obj.mXClientUpdate);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mXClientUpdate on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mXClientUpdate(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			StatHelper obj = (StatHelper)o;
			// Writes mXClientUpdate directly, without calling setXClientUpdate.
			obj.mXClientUpdate = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mXClientUpdate on a nil value" : e.Message);
		}
	}
}

/// <summary>
/// Exposes TerrainHelper to Lua through the LuaInterface (ToLua) binding API. Register builds a Lua
/// class table whose entries point at the static callbacks below. Each callback reads its arguments
/// from the Lua stack, forwards the call to a TerrainHelper, and pushes the results back. Instance
/// methods take the TerrainHelper in stack slot 1, so Lua calls them with colon syntax, and every
/// argument count includes that self slot. Each callback returns how many values it left on the
/// stack, following the Lua C function convention. Most of them turn any C# exception into a Lua
/// error through toluaL_exception instead of letting it cross the native boundary.
/// </summary>
public class TerrainHelperWrap
{
	/// <summary>
	/// Cached Type object for TerrainHelper, handed to Lua unchanged by GetClassType.
	/// </summary>
	private static System.Type classType = typeof(TerrainHelper);

	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the class table and names UnityEngine.MonoBehaviour as its base, so the Lua class
		// inherits from that binding. Every RegFunction and RegVar call must sit between this call
		// and EndClass, because they register into whichever class is currently open.
		L.BeginClass(typeof(TerrainHelper), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("IsLoadingScene", IsLoadingScene);
		L.RegFunction("RegisterUnLoadResCompleteCallBack", RegisterUnLoadResCompleteCallBack);
		L.RegFunction("UnLoadResourceInPool", UnLoadResourceInPool);
		L.RegFunction("LoadLoadingScene", LoadLoadingScene);
		L.RegFunction("ChangeScene", ChangeScene);
		L.RegFunction("LoadUIScene", LoadUIScene);
		L.RegFunction("AddSceneResInfo", AddSceneResInfo);
		L.RegFunction("DownloadSceneResEx", DownloadSceneResEx);
		L.RegFunction("DownloadSceneRes", DownloadSceneRes);
		L.RegFunction("StartDownloadResSilence", StartDownloadResSilence);
		L.RegFunction("loadingEnd", loadingEnd);
		L.RegFunction("GetChangingScenetimeDelayFlag", GetChangingScenetimeDelayFlag);
		L.RegFunction("GetSceneFileBundle", GetSceneFileBundle);
		L.RegFunction("GetSceneDataFileBundle", GetSceneDataFileBundle);
		L.RegFunction("GetLightMapFileBundle", GetLightMapFileBundle);
		L.RegFunction("GetComponentsTypeList", GetComponentsTypeList);
		L.RegFunction("GetSceneEffectFileBundle", GetSceneEffectFileBundle);
		L.RegFunction("GetSceneGearFileBundle", GetSceneGearFileBundle);
		L.RegFunction("SetNeedCacheConfigFileSceneList", SetNeedCacheConfigFileSceneList);
		L.RegFunction("GetNowPosHeight", GetNowPosHeight);
		// "__eq" and "__tostring" are Lua metamethod names, so == and tostring() on TerrainHelper
		// values in Lua run op_Equality and Lua_ToString.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		// Each RegVar pairs a getter with a setter, so a Lua read or assignment of the name runs
		// the matching get_ or set_ callback below.
		L.RegVar("NotifyProgressStage", get_NotifyProgressStage, set_NotifyProgressStage);
		L.RegVar("NotifyTipsStage", get_NotifyTipsStage, set_NotifyTipsStage);
		L.RegVar("checkType", get_checkType, set_checkType);
		L.RegVar("SceneRoot", get_SceneRoot, set_SceneRoot);
		L.RegVar("SceneRootTransform", get_SceneRootTransform, set_SceneRootTransform);
		L.RegVar("SceneEffectRoot", get_SceneEffectRoot, set_SceneEffectRoot);
		L.RegVar("SceneEffectRootTransform", get_SceneEffectRootTransform, set_SceneEffectRootTransform);
		L.RegVar("current_load_tips", get_current_load_tips, set_current_load_tips);
		// No setter is registered, so Lua can read Instance but has no callback for assigning it.
		L.RegVar("Instance", get_Instance, null);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the static method as callable from native Lua code, which ahead-of-time
	/// compiled platforms need in order to build the reverse-call stub.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		// Pushes the Type object itself rather than an instance, and returns 1 because exactly one
		// value was pushed.
		LuaInterface.ToLua.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetInstance(System.IntPtr L)
	{
		try
		{
			// Zero arguments are expected because GetInstance is static: Lua must call it with dot
			// syntax, and a colon call passes self, makes the count 1 and fails the check.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			TerrainHelper o = TerrainHelper.GetInstance();
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			// toluaL_exception converts the caught exception into a Lua error, and its return
			// value becomes this function's return so the error propagates into the calling
			// script.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int IsLoadingScene(System.IntPtr L)
	{
		try
		{
			// The count of 1 is only the self slot; IsLoadingScene takes no other argument.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject raises an error unless slot 1 holds a TerrainHelper, so a dot call
			// without self fails here rather than inside TerrainHelper.
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			bool o = obj.IsLoadingScene();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RegisterUnLoadResCompleteCallBack(System.IntPtr L)
	{
		try
		{
			// Two slots are expected, self plus a Lua function. The LuaFunction wrapper is passed
			// on to TerrainHelper, which decides when to invoke it. Nothing is pushed, so the
			// callback returns 0.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.RegisterUnLoadResCompleteCallBack(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int UnLoadResourceInPool(System.IntPtr L)
	{
		try
		{
			// Self is the only argument, and the method has no return value, so nothing is pushed.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			obj.UnLoadResourceInPool();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadLoadingScene(System.IntPtr L)
	{
		try
		{
			// Same self-only pattern; whatever loading work follows happens inside TerrainHelper.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			obj.LoadLoadingScene();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeScene(System.IntPtr L)
	{
		try
		{
			// Seven slots means self, a string, a boolean and four functions, e.g.
			// obj:ChangeScene("name", true, f1, f2, f3, f4). The four functions are passed
			// positionally as slots 4 to 7, so swapping them in Lua swaps the roles TerrainHelper
			// gives them.
			LuaInterface.ToLua.CheckArgsCount(L, 7);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			bool arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			LuaInterface.LuaFunction arg2 = LuaInterface.ToLua.CheckLuaFunction(L, 4);
			LuaInterface.LuaFunction arg3 = LuaInterface.ToLua.CheckLuaFunction(L, 5);
			LuaInterface.LuaFunction arg4 = LuaInterface.ToLua.CheckLuaFunction(L, 6);
			LuaInterface.LuaFunction arg5 = LuaInterface.ToLua.CheckLuaFunction(L, 7);
			obj.ChangeScene(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadUIScene(System.IntPtr L)
	{
		try
		{
			// Three slots: self, a string in slot 2 and a Lua function in slot 3.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 3);
			obj.LoadUIScene(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int AddSceneResInfo(System.IntPtr L)
	{
		try
		{
			// Two slots: self and one string, passed straight through.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.AddSceneResInfo(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int DownloadSceneResEx(System.IntPtr L)
	{
		try
		{
			// Here the function comes in slot 2 and the boolean in slot 3, the reverse of
			// ChangeScene's order, so Lua callers must match each method's own order.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			bool arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			obj.DownloadSceneResEx(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int DownloadSceneRes(System.IntPtr L)
	{
		try
		{
			// Two slots: self and the function, with no boolean as DownloadSceneResEx has.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.DownloadSceneRes(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int StartDownloadResSilence(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			// luaL_checknumber yields a double, and the cast to Int32 drops the fraction toward
			// zero: 2.9 becomes 2 and -1.5 becomes -1.
			System.Int32 arg0 = (System.Int32)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.StartDownloadResSilence(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int loadingEnd(System.IntPtr L)
	{
		try
		{
			// Self-only call with no results pushed.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			obj.loadingEnd();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetChangingScenetimeDelayFlag(System.IntPtr L)
	{
		try
		{
			// Self-only call; the boolean answer is pushed as one Lua value.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			bool o = obj.GetChangingScenetimeDelayFlag();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetSceneFileBundle(System.IntPtr L)
	{
		try
		{
			// String in, string out: slot 2 is the query string, and the returned string is pushed
			// with lua_pushstring as the single result.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			System.String o = obj.GetSceneFileBundle(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetSceneDataFileBundle(System.IntPtr L)
	{
		try
		{
			// Same string-to-string shape as GetSceneFileBundle, forwarding to
			// GetSceneDataFileBundle.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			System.String o = obj.GetSceneDataFileBundle(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetLightMapFileBundle(System.IntPtr L)
	{
		try
		{
			// Same string-to-string shape again, forwarding to GetLightMapFileBundle.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			System.String o = obj.GetLightMapFileBundle(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetComponentsTypeList(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// The array and its length are both pushed, so Lua receives two results. For a
			// three-element array, local list, n = obj:GetComponentsTypeList(s) gives n = 3.
			System.String[] o = obj.GetComponentsTypeList(arg0);
			LuaInterface.ToLua.Push(L, o);
			LuaScriptMgr.Push(L, o.Length);
			return 2;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetSceneEffectFileBundle(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// Same two-result shape: the string array followed by its length.
			System.String[] o = obj.GetSceneEffectFileBundle(arg0);
			LuaInterface.ToLua.Push(L, o);
			LuaScriptMgr.Push(L, o.Length);
			return 2;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetSceneGearFileBundle(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// Same two-result shape, forwarding to GetSceneGearFileBundle.
			System.String[] o = obj.GetSceneGearFileBundle(arg0);
			LuaInterface.ToLua.Push(L, o);
			LuaScriptMgr.Push(L, o.Length);
			return 2;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetNeedCacheConfigFileSceneList(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			// CheckStringArray converts slot 2 into a C# string array before the call, and raises
			// an error if that slot cannot be read as one.
			System.String[] arg0 = LuaInterface.ToLua.CheckStringArray(L, 2);
			obj.SetNeedCacheConfigFileSceneList(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetNowPosHeight(System.IntPtr L)
	{
		try
		{
			// Three slots: self and two numbers. Both Lua doubles are narrowed to float, so a
			// value such as 0.1 arrives as the nearest single-precision number. The float result
			// is widened back into a Lua number.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			TerrainHelper obj = (TerrainHelper)LuaInterface.ToLua.CheckObject(L, 1, typeof(TerrainHelper));
			System.Single arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			System.Single arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			System.Single o = obj.GetNowPosHeight(arg0, arg1);
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject is used instead of CheckObject, so either side may be nil or any
			// UnityEngine.Object. A value of another type fails the cast, and the catch block
			// reports it.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, which treats a destroyed object as
			// equal to null. A destroyed TerrainHelper therefore compares equal to nil from Lua.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L)
	{
		// There is no try block here. A nil argument is handled by the explicit branch, which
		// pushes nil instead of a string.
		object obj = LuaInterface.ToLua.ToObject(L, 1);

		if (obj != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaInterface.LuaDLL.lua_pushnil(L);
		}

		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_NotifyProgressStage(System.IntPtr L)
	{
		// o is declared outside the try so the catch block can tell a nil self apart from other
		// failures.
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			// Casting null yields null, so a nil self reaches the field access and throws
			// NullReferenceException there, which the catch block then recognizes through o.
			TerrainHelper obj = (TerrainHelper)o;
			LuaInterface.LuaFunction ret = obj.NotifyProgressStage;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// When self was nil, the message is replaced with a Lua-style "attempt to index" text
			// naming the property. Otherwise, for example a wrong self type causing
			// InvalidCastException, the exception's own message is kept.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index NotifyProgressStage on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_NotifyTipsStage(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			LuaInterface.LuaFunction ret = obj.NotifyTipsStage;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index NotifyTipsStage on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_checkType(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// The enum value is pushed through ToLua.Push. Lua receives whatever representation
			// that overload produces for ResCheckType.
			TerrainHelper.ResCheckType ret = obj.checkType;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index checkType on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SceneRoot(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// Reads the GameObject field and pushes it, following the same nil-self handling as
			// the getters above.
			UnityEngine.GameObject ret = obj.SceneRoot;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SceneRoot on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SceneRootTransform(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// Reads the Transform field; pushing it gives Lua the Transform binding, not its
			// GameObject.
			UnityEngine.Transform ret = obj.SceneRootTransform;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SceneRootTransform on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SceneEffectRoot(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// Same getter pattern for the effect root GameObject.
			UnityEngine.GameObject ret = obj.SceneEffectRoot;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SceneEffectRoot on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SceneEffectRootTransform(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// Same getter pattern for the effect root Transform.
			UnityEngine.Transform ret = obj.SceneEffectRootTransform;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SceneEffectRootTransform on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_current_load_tips(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			System.String ret = obj.current_load_tips;
			// Unlike the other getters, the string is pushed with lua_pushstring rather than
			// ToLua.Push.
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index current_load_tips on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Instance(System.IntPtr L)
	{
		// Static property: it reads no self slot, checks no argument count and has no try block.
		// It pushes TerrainHelper.Instance as it currently stands.
		LuaInterface.ToLua.Push(L, TerrainHelper.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_NotifyProgressStage(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// The setter requires a Lua function in slot 2. The new wrapper replaces the field's
			// previous value on the instance.
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.NotifyProgressStage = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index NotifyProgressStage on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_NotifyTipsStage(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// Same replacement rule, applied to NotifyTipsStage.
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.NotifyTipsStage = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index NotifyTipsStage on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_checkType(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// The Lua number is cast straight to the enum. Its fraction is dropped, and the cast
			// does not check that the result matches a named ResCheckType member.
			TerrainHelper.ResCheckType arg0 = (TerrainHelper.ResCheckType)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.checkType = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index checkType on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_SceneRoot(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// CheckUnityObject requires slot 2 to hold a GameObject and raises an error for other
			// types.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			obj.SceneRoot = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SceneRoot on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_SceneRootTransform(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// Requires slot 2 to hold a Transform before assigning it to the instance.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			obj.SceneRootTransform = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SceneRootTransform on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_SceneEffectRoot(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// Same GameObject check, applied to the effect root.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			obj.SceneEffectRoot = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SceneEffectRoot on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_SceneEffectRootTransform(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// Same Transform check, applied to the effect root transform.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			obj.SceneEffectRootTransform = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SceneEffectRootTransform on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_current_load_tips(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			TerrainHelper obj = (TerrainHelper)o;
			// CheckString requires slot 2 to be readable as a string before it replaces
			// current_load_tips.
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.current_load_tips = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index current_load_tips on a nil value" : e.Message);
		}
	}
}

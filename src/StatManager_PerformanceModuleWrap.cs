/*
 * Exposes StatManager.PerformanceModule to Lua through the ToLua binding layer. Register opens a
 * class table, maps each Lua-visible name to one static callback, adds a read-only Instance
 * property and closes the table. At call time each method callback checks the argument count and
 * the receiver in stack slot 1, reads any further arguments from slot 2 onward, calls the matching
 * PerformanceModule member and pushes its result. It then returns how many values it left on the
 * Lua stack. In callbacks with a try block, C# exceptions become Lua errors; the only state the
 * wrapper holds is the cached Type.
 */
using System;

public class StatManager_PerformanceModuleWrap {
	/// <summary>
	/// Register and every callback below are static and never use an instance of this wrapper, so
	/// nothing in the binding relies on this public constructor.
	/// </summary>
	public StatManager_PerformanceModuleWrap()
	{
	}

	/// <summary>
	/// Computed once and pushed by GetClassType, so every Lua call receives the same Type object
	/// for the wrapped class.
	/// </summary>
	private static Type classType = typeof(StatManager.PerformanceModule);
	/// <summary>
	/// Adds the wrapped class to the given LuaState; BeginClass and EndClass bracket every
	/// registration, so new RegFunction or RegVar lines belong between them.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(StatManager.PerformanceModule), typeof(System.Object), null);
		// Each RegFunction pairs the string Lua code looks up with one static callback; a script
		// must call the string, not the C# name, though here they match except for New, __tostring
		// and Instance.
		L.RegFunction("PrintLog", new LuaInterface.LuaCSFunction(PrintLog));
		L.RegFunction("StatTotalMem", new LuaInterface.LuaCSFunction(StatTotalMem));
		L.RegFunction("StatMonoMem", new LuaInterface.LuaCSFunction(StatMonoMem));
		L.RegFunction("StatMeshCnt", new LuaInterface.LuaCSFunction(StatMeshCnt));
		L.RegFunction("StatMeshMem", new LuaInterface.LuaCSFunction(StatMeshMem));
		L.RegFunction("StatMaterialCnt", new LuaInterface.LuaCSFunction(StatMaterialCnt));
		L.RegFunction("StatMaterialMem", new LuaInterface.LuaCSFunction(StatMaterialMem));
		L.RegFunction("StatSceneGameObjects", new LuaInterface.LuaCSFunction(StatSceneGameObjects));
		L.RegFunction("StatSceneObjects", new LuaInterface.LuaCSFunction(StatSceneObjects));
		L.RegFunction("StatTotalObjects", new LuaInterface.LuaCSFunction(StatTotalObjects));
		L.RegFunction("StatFontMem", new LuaInterface.LuaCSFunction(StatFontMem));
		L.RegFunction("StatPSMem", new LuaInterface.LuaCSFunction(StatPSMem));
		L.RegFunction("StatPSCnt", new LuaInterface.LuaCSFunction(StatPSCnt));
		L.RegFunction("StatUsedEffect", new LuaInterface.LuaCSFunction(StatUsedEffect));
		L.RegFunction("ListPS", new LuaInterface.LuaCSFunction(ListPS));
		L.RegFunction("ListModel", new LuaInterface.LuaCSFunction(ListModel));
		L.RegFunction("StatLuaMem", new LuaInterface.LuaCSFunction(StatLuaMem));
		L.RegFunction("GetLuaCount", new LuaInterface.LuaCSFunction(GetLuaCount));
		L.RegFunction("StatLuaScriptMem", new LuaInterface.LuaCSFunction(StatLuaScriptMem));
		L.RegFunction("StatShaderMem", new LuaInterface.LuaCSFunction(StatShaderMem));
		L.RegFunction("StatAnimationClipsMem", new LuaInterface.LuaCSFunction(StatAnimationClipsMem));
		L.RegFunction("GetCurrentMem", new LuaInterface.LuaCSFunction(GetCurrentMem));
		L.RegFunction("ProccessMemMark", new LuaInterface.LuaCSFunction(ProccessMemMark));
		L.RegFunction("GetLuaBindMem", new LuaInterface.LuaCSFunction(GetLuaBindMem));
		L.RegFunction("GetRequireLuaMem", new LuaInterface.LuaCSFunction(GetRequireLuaMem));
		L.RegFunction("GetSoundMem", new LuaInterface.LuaCSFunction(GetSoundMem));
		L.RegFunction("StatVerticesAndTriangles", new LuaInterface.LuaCSFunction(StatVerticesAndTriangles));
		L.RegFunction("BeginForRecord", new LuaInterface.LuaCSFunction(BeginForRecord));
		L.RegFunction("EndForRecord", new LuaInterface.LuaCSFunction(EndForRecord));
		L.RegFunction("StartMarkTime", new LuaInterface.LuaCSFunction(StartMarkTime));
		L.RegFunction("EndMarkTime", new LuaInterface.LuaCSFunction(EndMarkTime));
		L.RegFunction("StartLuaMarkTime", new LuaInterface.LuaCSFunction(StartLuaMarkTime));
		L.RegFunction("EndLuaMarkTime", new LuaInterface.LuaCSFunction(EndLuaMarkTime));
		L.RegFunction("PushMarkTime", new LuaInterface.LuaCSFunction(PushMarkTime));
		L.RegFunction("BeginObjectLeakChecks", new LuaInterface.LuaCSFunction(BeginObjectLeakChecks));
		L.RegFunction("EndObjectLeakChecks", new LuaInterface.LuaCSFunction(EndObjectLeakChecks));
		// Scripts create instances with New(), which is routed to the constructor wrapper below
		// rather than to any method called New.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateStatManager_PerformanceModule));
		// As the __tostring metamethod, Lua_ToString is what tostring(obj) and print(obj) reach
		// for these objects.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		// Getter only, with a null setter, so Instance can be read from Lua but this registration
		// gives no way to assign it.
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(get_Instance), null);
		// Lets Lua fetch the System.Type of the wrapped class.
		L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(GetClassType));
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native callback, which ahead-of-time compiled builds
	/// need so the Lua C library can call it through a function pointer.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateStatManager_PerformanceModule(IntPtr L)
	{
		try
		{
			// lua_gettop returns the number of values on the stack, which for New(...) is the
			// number of arguments passed.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only a parameterless constructor is bound: New() builds an instance, while New(1) or
			// any other argument list reaches the error branch.
			if (count == 0)
			{
				StatManager.PerformanceModule   _in_StatManager_PerformanceModule = new StatManager.PerformanceModule  ();
				// PushObject leaves the new object on the Lua stack, and returning 1 tells Lua it
				// is the call's single result.
				LuaInterface.ToLua.PushObject(L, _in_StatManager_PerformanceModule);
				return 1;
			}
			else
			{
				// Raises a Lua error naming StatManager.PerformanceModule.New, so the script sees
				// which binding rejected its arguments.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: StatManager.PerformanceModule.New");
			}
		}
		catch(System.Exception e)
		{
			// toluaL_exception turns the C# exception into a Lua error so it is reported to the
			// script rather than propagating through native Lua frames.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// No argument count is checked, so extra arguments are ignored and the cached Type is
		// pushed as the single result.
		LuaInterface.ToLua.Push(L, classType);
		return 1;
	}



	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int PrintLog(IntPtr L)
	{
		try
		{
            // Slot 1 is the receiver and slot 2 the flag, so obj:PrintLog(true) passes this count
            // of 2, while obj.PrintLog(true) supplies only one value and is rejected.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            // luaL_checkboolean requires a boolean in slot 2, so passing a number or string fails
            // before PrintLog runs.
            System.Boolean   _isPrint = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			_in.PrintLog(_isPrint);
			// Returning 0 gives Lua no results; the call's only effect is whatever PrintLog does
			// inside the module.
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatTotalMem(IntPtr L)
	{
		try
		{
            // A count of 1 means the receiver alone: obj:StatTotalMem() is accepted and
            // obj:StatTotalMem(5) is rejected for having two values.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // CheckObject refuses a slot-1 value that is not a PerformanceModule, so a wrong
            // receiver raises a Lua error before the module is called.
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			System.Single   _total = _in.StatTotalMem();
			// lua_pushnumber takes a double, so the float is widened: 123.5 arrives unchanged, but
			// a float 0.1 shows up in Lua as about 0.100000001490116.
			LuaInterface.LuaDLL.lua_pushnumber(L, _total);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatMonoMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Like StatTotalMem, a float result that Lua receives as a widened number.
			System.Single   _managedHeap = _in.StatMonoMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _managedHeap);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatMeshCnt(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// lua_pushinteger hands the count to Lua as an integer, so mesh counts carry no
			// fractional part, unlike the float memory figures.
			System.Int32   _meshCnt = _in.StatMeshCnt();
			LuaInterface.LuaDLL.lua_pushinteger(L, _meshCnt);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatMeshMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Memory statistics such as this one come back as floats; only the counts use
			// lua_pushinteger.
			System.Single   _meshHeap = _in.StatMeshMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _meshHeap);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatMaterialCnt(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Another integer count, pushed with lua_pushinteger like StatMeshCnt.
			System.Int32   _materialCnt = _in.StatMaterialCnt();
			LuaInterface.LuaDLL.lua_pushinteger(L, _materialCnt);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatMaterialMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Float memory figure that goes with the material count above; Lua receives each from
			// its own call.
			System.Single   _materialHeap = _in.StatMaterialMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _materialHeap);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatSceneGameObjects(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// StatSceneGameObjects, StatSceneObjects and StatTotalObjects share one shape:
			// receiver only, one Int32 result.
			System.Int32   _count = _in.StatSceneGameObjects();
			LuaInterface.LuaDLL.lua_pushinteger(L, _count);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatSceneObjects(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			System.Int32   _count = _in.StatSceneObjects();
			LuaInterface.LuaDLL.lua_pushinteger(L, _count);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatTotalObjects(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			System.Int32   _count = _in.StatTotalObjects();
			LuaInterface.LuaDLL.lua_pushinteger(L, _count);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatFontMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Font memory is returned as a float and widened to a Lua number like the other memory
			// statistics.
			System.Single   _fontMem = _in.StatFontMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _fontMem);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatPSMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			System.Single   _psMem = _in.StatPSMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _psMem);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatPSCnt(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// The particle system count comes back as an Int32 via lua_pushinteger, while
			// StatPSMem above returns a float.
			System.Int32   _particleSystemCnt = _in.StatPSCnt();
			LuaInterface.LuaDLL.lua_pushinteger(L, _particleSystemCnt);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatUsedEffect(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// No value is pushed and 0 is returned, so a Lua caller receives nothing; any output
			// of StatUsedEffect stays within the module.
			_in.StatUsedEffect();
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ListPS(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Like StatUsedEffect, ListPS and ListModel return nothing to Lua; whatever they
			// produce happens inside PerformanceModule.
			_in.ListPS();
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ListModel(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			_in.ListModel();
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatLuaMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Though it shares the Stat prefix with the value-returning statistics, this binding
			// pushes nothing and returns 0.
			_in.StatLuaMem();
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetLuaCount(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// The Int32 from GetLuaCount is pushed as a Lua integer.
			System.Int32   _luaCount = _in.GetLuaCount();
			LuaInterface.LuaDLL.lua_pushinteger(L, _luaCount);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatLuaScriptMem(IntPtr L)
	{
		try
		{
            // Two slots: the receiver and a numeric mark.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            // luaL_checknumber yields a double that is narrowed to float, so a mark of 16777217
            // reaches the module as 16777216, and values beyond float range become infinity.
            System.Single   _luaScriptMemMark = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			_in.StatLuaScriptMem(_luaScriptMemMark);
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatShaderMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Shader memory returns as a float and is widened for Lua.
			System.Single   _shaderMem = _in.StatShaderMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _shaderMem);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatAnimationClipsMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			System.Single   _clipMem = _in.StatAnimationClipsMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _clipMem);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetCurrentMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// GetCurrentMem returns an Int32, so unlike the float memory statistics this value
			// arrives in Lua as an integer.
			System.Int32   _currentMem = _in.GetCurrentMem();
			LuaInterface.LuaDLL.lua_pushinteger(L, _currentMem);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ProccessMemMark(IntPtr L)
	{
		try
		{
            // Receiver plus a string mark: obj:ProccessMemMark("x") passes the count of 2.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            // The mark string is handed on as read; the wrapper places no limit on its length or
            // content.
            System.String   _mark = LuaInterface.ToLua.CheckString(L, 2);
			_in.ProccessMemMark(_mark);
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetLuaBindMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Float memory figure pushed as a widened Lua number, as with GetRequireLuaMem and
			// GetSoundMem below.
			System.Single   _mem = _in.GetLuaBindMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _mem);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetRequireLuaMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			System.Single   _mem = _in.GetRequireLuaMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _mem);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetSoundMem(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			System.Single   _size = _in.GetSoundMem();
			LuaInterface.LuaDLL.lua_pushnumber(L, _size);
			return 1;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StatVerticesAndTriangles(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Returns nothing to Lua; any vertex and triangle figures stay within the module.
			_in.StatVerticesAndTriangles();
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int BeginForRecord(IntPtr L)
	{
		try
		{
            // Four slots in fixed order: receiver, kind, function name, line number; EndForRecord
            // takes the same four.
            LuaInterface.ToLua.CheckArgsCount(L, 4);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            // The (int) cast truncates toward zero, so a kind of 2.9 becomes 2 and -2.9 becomes
            // -2; fractional numbers are accepted, not rejected, and the line number is treated
            // the same way.
            System.Int32   _kind = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            System.String   _funcName = LuaInterface.ToLua.CheckString(L, 3);
            System.Int32   _line = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			// Each call is forwarded on its own; this wrapper keeps no record of open begins, so
			// whether a BeginForRecord has a matching EndForRecord is not checked here.
			_in.BeginForRecord(_kind,_funcName,_line);
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int EndForRecord(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 4);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            System.Int32   _kind = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            System.String   _funcName = LuaInterface.ToLua.CheckString(L, 3);
            System.Int32   _line = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			// Same argument conversion as BeginForRecord, so a begin given kind 7.5 and an end
			// given kind 7 both pass kind 7 to the module.
			_in.EndForRecord(_kind,_funcName,_line);
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StartMarkTime(IntPtr L)
	{
		try
		{
            // Four slots like BeginForRecord, while EndMarkTime further down takes only the
            // receiver and a line number.
            LuaInterface.ToLua.CheckArgsCount(L, 4);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            System.Int32   _kind = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            System.String   _funcName = LuaInterface.ToLua.CheckString(L, 3);
            System.Int32   _line = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			_in.StartMarkTime(_kind,_funcName,_line);
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int EndMarkTime(IntPtr L)
	{
		try
		{
            // Only the line is read, so the kind and function name given to StartMarkTime are not
            // repeated on the end call.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            System.Int32   _line = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			_in.EndMarkTime(_line);
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int StartLuaMarkTime(IntPtr L)
	{
		try
		{
            // Three slots: receiver, kind and function name, with no line number, unlike
            // StartMarkTime.
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            System.Int32   _kind = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            System.String   _funcName = LuaInterface.ToLua.CheckString(L, 3);
			_in.StartLuaMarkTime(_kind,_funcName);
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int EndLuaMarkTime(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            // EndLuaMarkTime identifies what it ends by kind alone, truncated to int like the
            // other numeric arguments.
            System.Int32   _kind = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			_in.EndLuaMarkTime(_kind);
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int PushMarkTime(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
            System.Int32   _kind = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            // The time passes through a Lua double, so it is exact only up to 2^53
            // (9007199254740992); above that, adjacent integers can collapse, and any fraction is
            // dropped by the cast to ulong.
            System.UInt64   _time = (ulong)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			_in.PushMarkTime(_kind,_time);
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int BeginObjectLeakChecks(IntPtr L)
	{
		try
		{
            // Receiver only; BeginObjectLeakChecks and EndObjectLeakChecks are two separate
            // bindings and share no state inside this wrapper.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			_in.BeginObjectLeakChecks();
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int EndObjectLeakChecks(IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            StatManager.PerformanceModule   _in = (StatManager.PerformanceModule  )LuaInterface.ToLua.CheckObject(L, 1, typeof(StatManager.PerformanceModule  ));
			// Like the begin call, this pushes nothing, so any leak report is produced by the
			// module itself.
			_in.EndObjectLeakChecks();
			return 0;
		}
		catch(Exception ex)
		{
     		return LuaInterface.LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// ToObject reads slot 1 without a type check, so the description comes from the object's
		// own ToString.
		object obj = LuaInterface.ToLua.ToObject(L, 1);

		// A null slot yields nil instead of a string, so this branch never calls ToString on null.
		if (obj != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaInterface.LuaDLL.lua_pushnil(L);
		}

		// Both branches push exactly one value, matching this return of 1.
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// Instance is read on every access from Lua, so scripts see the current static value
		// rather than one captured when Register ran.
		LuaInterface.ToLua.PushObject(L, StatManager.PerformanceModule.Instance);
		return 1;
	}

}

/// <summary>
/// Exposes the static HardWareQuality class to Lua through the ToLua binding layer. Register opens
/// a Lua class for HardWareQuality with object as its base. It binds each static method as a Lua
/// function and each static field as a variable backed by a getter/setter pair, then closes the
/// class. Every callback follows the Lua C function convention: it reads arguments from the Lua
/// stack, calls the matching static member, pushes any result and returns how many values it
/// pushed. Method wrappers and setters turn managed exceptions into Lua errors, while the getters,
/// GetClassType and Lua_ToString run without a try block.
/// </summary>
public class HardWareQualityWrap
{
	public HardWareQualityWrap() { }
	/// <summary>
	/// Evaluated once when the wrapper type initialises; GetClassType pushes this same Type object
	/// on every call.
	/// </summary>
	private static System.Type classType = typeof(HardWareQuality);
	/// <summary>
	/// Must run against a LuaState before any script touches HardWareQuality; every RegFunction and
	/// RegVar call has to sit between BeginClass and EndClass so it lands in this class's table.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof (HardWareQuality), typeof (object), (string) null);
		L.RegFunction("Init", new LuaInterface.LuaCSFunction(Init));
		L.RegFunction("PrintDeviceInfo", new LuaInterface.LuaCSFunction(PrintDeviceInfo));
		L.RegFunction("GetDeviceHareWareInfo", new LuaInterface.LuaCSFunction(GetDeviceHareWareInfo));
		L.RegFunction("SetFirstQualityLevel", new LuaInterface.LuaCSFunction(SetFirstQualityLevel));
		L.RegFunction("SetPlayerQualityLevel", new LuaInterface.LuaCSFunction(SetPlayerQualityLevel));
		L.RegFunction("SetCameraQuality", new LuaInterface.LuaCSFunction(SetCameraQuality));
		L.RegFunction("SetHighQualityInfo", new LuaInterface.LuaCSFunction(SetHighQualityInfo));
		L.RegFunction("SetMediumQualityInfo", new LuaInterface.LuaCSFunction(SetMediumQualityInfo));
		L.RegFunction("SetLowQualityInfo", new LuaInterface.LuaCSFunction(SetLowQualityInfo));
		L.RegFunction("GetQualityInfo", new LuaInterface.LuaCSFunction(GetQualityInfo));
		L.RegFunction("GetPlayerQualityLevel", new LuaInterface.LuaCSFunction(GetPlayerQualityLevel));
		L.RegFunction("GetFirstQualityLevel", new LuaInterface.LuaCSFunction(GetFirstQualityLevel));
		L.RegFunction("GetParticleBalanceCount", new LuaInterface.LuaCSFunction(GetParticleBalanceCount));
		L.RegFunction("GetTargetFrameRate", new LuaInterface.LuaCSFunction(GetTargetFrameRate));
		L.RegFunction("GetGCWeightThreshold", new LuaInterface.LuaCSFunction(GetGCWeightThreshold));
		L.RegFunction("GetParseSceneMatCntPerFrame", new LuaInterface.LuaCSFunction(GetParseSceneMatCntPerFrame));
		// __tostring is the Lua metamethod used by tostring(), so converting a HardWareQuality
		// value to text in Lua is routed to Lua_ToString.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		// Each RegVar pairs a getter and a setter, so reading mHighQuality in Lua calls
		// get_mHighQuality and assigning to it calls set_mHighQuality; the remaining fields below
		// follow the same pattern.
		L.RegVar("mHighQuality", new LuaInterface.LuaCSFunction(get_mHighQuality), new LuaInterface.LuaCSFunction(set_mHighQuality));
		L.RegVar("mMediumQuality", new LuaInterface.LuaCSFunction(get_mMediumQuality), new LuaInterface.LuaCSFunction(set_mMediumQuality));
		L.RegVar("mLowQuality", new LuaInterface.LuaCSFunction(get_mLowQuality), new LuaInterface.LuaCSFunction(set_mLowQuality));
		L.RegVar("deviceModel", new LuaInterface.LuaCSFunction(get_deviceModel), new LuaInterface.LuaCSFunction(set_deviceModel));
		L.RegVar("processorType", new LuaInterface.LuaCSFunction(get_processorType), new LuaInterface.LuaCSFunction(set_processorType));
		L.RegVar("processorCount", new LuaInterface.LuaCSFunction(get_processorCount), new LuaInterface.LuaCSFunction(set_processorCount));
		L.RegVar("cpuCores", new LuaInterface.LuaCSFunction(get_cpuCores), new LuaInterface.LuaCSFunction(set_cpuCores));
		L.RegVar("processorFreq", new LuaInterface.LuaCSFunction(get_processorFreq), new LuaInterface.LuaCSFunction(set_processorFreq));
		L.RegVar("systemMemorySize", new LuaInterface.LuaCSFunction(get_systemMemorySize), new LuaInterface.LuaCSFunction(set_systemMemorySize));
		L.RegVar("graphicsDeviceVersion", new LuaInterface.LuaCSFunction(get_graphicsDeviceVersion), new LuaInterface.LuaCSFunction(set_graphicsDeviceVersion));
		L.RegVar("graphicsDeviceName", new LuaInterface.LuaCSFunction(get_graphicsDeviceName), new LuaInterface.LuaCSFunction(set_graphicsDeviceName));
		L.RegVar("graphicsMemorySize", new LuaInterface.LuaCSFunction(get_graphicsMemorySize), new LuaInterface.LuaCSFunction(set_graphicsMemorySize));
		L.RegVar("graphicsPixelFillrate", new LuaInterface.LuaCSFunction(get_graphicsPixelFillrate), new LuaInterface.LuaCSFunction(set_graphicsPixelFillrate));
		// Lets Lua code obtain the System.Type of HardWareQuality, backed by the cached classType
		// field.
		L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(GetClassType));
		L.EndClass();
	}
	/// <summary>
	/// MonoPInvokeCallback marks the method as a native-callable callback, which AOT runtimes such
	/// as IL2CPP need before a static method can be handed to Lua as a C function pointer.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, classType);
		// Returning 1 tells Lua that exactly one value, the Type, was left on the stack as the
		// result.
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Init(System.IntPtr L)
	{
		try
		{
			// Raises if Lua passes any argument at all, so a call like Init(x) fails instead of
			// silently ignoring x; the exception lands in the catch below.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			HardWareQuality.Init();
			// Zero results: the Lua call evaluates to nothing.
			return 0;
		}
		catch(System.Exception e)
		{
			// Converts the managed exception into a Lua error and returns what toluaL_exception
			// returns, so the failure surfaces in Lua rather than unwinding through native code.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int PrintDeviceInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			HardWareQuality.PrintDeviceInfo();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetDeviceHareWareInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			System.String o = HardWareQuality.GetDeviceHareWareInfo();
			// The string from GetDeviceHareWareInfo becomes the single Lua return value.
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetFirstQualityLevel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// luaL_checknumber yields a double, and the int cast truncates toward zero, so 2.7
			// becomes 2 and -1.5 becomes -1; a non-numeric argument raises a Lua error before
			// SetFirstQualityLevel is reached.
			int level = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			HardWareQuality.SetFirstQualityLevel(level);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetPlayerQualityLevel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Same conversion as SetFirstQualityLevel: the Lua number is truncated to an int level
			// before the call.
			int level = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			HardWareQuality.SetPlayerQualityLevel(level);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetCameraQuality(System.IntPtr L)
	{
		try
		{
			// Takes no arguments and returns nothing to Lua; all of the work happens inside
			// HardWareQuality.SetCameraQuality.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			HardWareQuality.SetCameraQuality();
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetHighQualityInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject verifies that the value at index 1 is a QualityInfo before the cast, so
			// passing a table or another userdata type raises here instead of reaching
			// SetHighQualityInfo.
			HardWareQuality.QualityInfo info = (HardWareQuality.QualityInfo)LuaInterface.ToLua.CheckObject(L, 1, typeof(HardWareQuality.QualityInfo));
			HardWareQuality.SetHighQualityInfo(info);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetMediumQualityInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Same type check as SetHighQualityInfo, applied to the medium preset.
			HardWareQuality.QualityInfo info = (HardWareQuality.QualityInfo)LuaInterface.ToLua.CheckObject(L, 1, typeof(HardWareQuality.QualityInfo));
			HardWareQuality.SetMediumQualityInfo(info);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetLowQualityInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Same type check, applied to the low preset.
			HardWareQuality.QualityInfo info = (HardWareQuality.QualityInfo)LuaInterface.ToLua.CheckObject(L, 1, typeof(HardWareQuality.QualityInfo));
			HardWareQuality.SetLowQualityInfo(info);
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetQualityInfo(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			HardWareQuality.QualityInfo o = HardWareQuality.GetQualityInfo();
			// PushObject hands the QualityInfo to Lua as userdata, so Lua reads its members
			// through that type's own wrapper.
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetPlayerQualityLevel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			HardWareQuality.QualityLevelType o = HardWareQuality.GetPlayerQualityLevel();
			// Casting to System.Enum selects ToLua's enum overload of Push, so Lua receives an
			// enum value instead of a bare number.
			LuaInterface.ToLua.Push(L, (System.Enum)o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetFirstQualityLevel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			HardWareQuality.QualityLevelType o = HardWareQuality.GetFirstQualityLevel();
			// Uses the same enum push as GetPlayerQualityLevel, so both levels arrive in Lua in
			// the same form.
			LuaInterface.ToLua.Push(L, (System.Enum)o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetParticleBalanceCount(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// The Int16 widens implicitly to a double for lua_pushnumber, so Lua gets a number in
			// the range -32768 to 32767.
			System.Int16 o = HardWareQuality.GetParticleBalanceCount();
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetTargetFrameRate(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			int o = HardWareQuality.GetTargetFrameRate();
			// lua_pushinteger pushes the int without converting it to a double first.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetGCWeightThreshold(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			int o = HardWareQuality.GetGCWeightThreshold();
			// Pushed as an integer, the same way as GetTargetFrameRate.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetParseSceneMatCntPerFrame(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			int o = HardWareQuality.GetParseSceneMatCntPerFrame();
			// Pushed as an integer, like the other int getters above.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString(System.IntPtr L)
	{
		// Index 1 holds the value that tostring was applied to; the nil branch still pushes a
		// value, so this always returns exactly one result.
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
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mHighQuality(System.IntPtr L)
	{
		// Getters do not check the argument count; they read the static field at call time, so Lua
		// sees any change made from C# or through the setter.
		LuaInterface.ToLua.PushObject(L, HardWareQuality.mHighQuality);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mMediumQuality(System.IntPtr L)
	{
		LuaInterface.ToLua.PushObject(L, HardWareQuality.mMediumQuality);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mLowQuality(System.IntPtr L)
	{
		LuaInterface.ToLua.PushObject(L, HardWareQuality.mLowQuality);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_deviceModel(System.IntPtr L)
	{
		// Pushed as a Lua string; the other string fields use the same call.
		LuaInterface.LuaDLL.lua_pushstring(L, HardWareQuality.deviceModel);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_processorType(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, HardWareQuality.processorType);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_processorCount(System.IntPtr L)
	{
		// Integer fields go through lua_pushinteger, so Lua reads them as whole numbers.
		LuaInterface.LuaDLL.lua_pushinteger(L, HardWareQuality.processorCount);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_cpuCores(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushinteger(L, HardWareQuality.cpuCores);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_processorFreq(System.IntPtr L)
	{
		// processorFreq is the only double field here, so it uses lua_pushnumber and keeps its
		// fractional part.
		LuaInterface.LuaDLL.lua_pushnumber(L, HardWareQuality.processorFreq);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_systemMemorySize(System.IntPtr L)
	{
		// Pushed with the same integer call as processorCount and cpuCores.
		LuaInterface.LuaDLL.lua_pushinteger(L, HardWareQuality.systemMemorySize);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_graphicsDeviceVersion(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, HardWareQuality.graphicsDeviceVersion);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_graphicsDeviceName(System.IntPtr L)
	{
		LuaInterface.LuaDLL.lua_pushstring(L, HardWareQuality.graphicsDeviceName);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_graphicsMemorySize(System.IntPtr L)
	{
		// Integer push, the same as systemMemorySize.
		LuaInterface.LuaDLL.lua_pushinteger(L, HardWareQuality.graphicsMemorySize);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_graphicsPixelFillrate(System.IntPtr L)
	{
		// Last getter; like the others, it returns one value and has no exception handling.
		LuaInterface.LuaDLL.lua_pushinteger(L, HardWareQuality.graphicsPixelFillrate);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_mHighQuality(System.IntPtr L)
	{
		try
		{
			HardWareQuality.QualityInfo v;
			// Setters read the assigned value from stack index 2 and do not call CheckArgsCount; a
			// value that is not a QualityInfo raises before the field changes.
			v = (HardWareQuality.QualityInfo)LuaInterface.ToLua.CheckObject(L, 2, typeof(HardWareQuality.QualityInfo));
			// Replaces the static preset for every later reader, including get_mHighQuality;
			// nothing here validates its contents.
			HardWareQuality.mHighQuality = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_mMediumQuality(System.IntPtr L)
	{
		try
		{
			HardWareQuality.QualityInfo v;
			// Same read and type check as set_mHighQuality, for the medium preset.
			v = (HardWareQuality.QualityInfo)LuaInterface.ToLua.CheckObject(L, 2, typeof(HardWareQuality.QualityInfo));
			HardWareQuality.mMediumQuality = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_mLowQuality(System.IntPtr L)
	{
		try
		{
			HardWareQuality.QualityInfo v;
			// Same read and type check as set_mHighQuality, for the low preset.
			v = (HardWareQuality.QualityInfo)LuaInterface.ToLua.CheckObject(L, 2, typeof(HardWareQuality.QualityInfo));
			HardWareQuality.mLowQuality = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_deviceModel(System.IntPtr L)
	{
		try
		{
			string v;
			// CheckString reads the new value from index 2 and raises if it cannot be read as a
			// string, leaving deviceModel unchanged.
			v = LuaInterface.ToLua.CheckString(L, 2);
			HardWareQuality.deviceModel = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_processorType(System.IntPtr L)
	{
		try
		{
			string v;
			// Same string read as set_deviceModel.
			v = LuaInterface.ToLua.CheckString(L, 2);
			HardWareQuality.processorType = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_processorCount(System.IntPtr L)
	{
		try
		{
			int v;
			// The Lua number is truncated toward zero before it is stored, so assigning 7.9 stores
			// 7.
			v = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			HardWareQuality.processorCount = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_cpuCores(System.IntPtr L)
	{
		try
		{
			int v;
			// Same truncation as set_processorCount, so 4.5 stores 4.
			v = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			HardWareQuality.cpuCores = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_processorFreq(System.IntPtr L)
	{
		try
		{
			double v;
			// No truncation: the double is stored as given, matching the lua_pushnumber used by
			// the getter.
			v = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			HardWareQuality.processorFreq = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_systemMemorySize(System.IntPtr L)
	{
		try
		{
			int v;
			// Truncated to an int like the other integer setters.
			v = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			HardWareQuality.systemMemorySize = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_graphicsDeviceVersion(System.IntPtr L)
	{
		try
		{
			string v;
			// String read from index 2, matching the other string setters.
			v = LuaInterface.ToLua.CheckString(L, 2);
			HardWareQuality.graphicsDeviceVersion = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_graphicsDeviceName(System.IntPtr L)
	{
		try
		{
			string v;
			// Same string read as set_graphicsDeviceVersion.
			v = LuaInterface.ToLua.CheckString(L, 2);
			HardWareQuality.graphicsDeviceName = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_graphicsMemorySize(System.IntPtr L)
	{
		try
		{
			int v;
			// Truncated to an int before it is stored.
			v = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			HardWareQuality.graphicsMemorySize = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_graphicsPixelFillrate(System.IntPtr L)
	{
		try
		{
			int v;
			// Last setter; it truncates like the other int fields and reports failures through
			// toluaL_exception.
			v = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			HardWareQuality.graphicsPixelFillrate = v;
			return 0;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
}

/// <summary>
/// Exposes LocationService to Lua as a class whose base is Singleton&lt;LocationService&gt;, using
/// the tolua binding layer. Register, run against a LuaState, maps each Lua name to one static
/// callback here. Each callback receives the raw Lua state pointer, reads its arguments by stack
/// index, forwards to a LocationService member, pushes any result and returns the count of values
/// pushed. Instance methods expect the object at index 1, as a colon call supplies it. Every
/// callback except GetClassType and Lua_ToString turns a thrown .NET exception into a Lua error
/// through toluaL_exception.
/// </summary>
public class LocationServiceWrap
{
    /// <summary>
    /// Instances hold no state; every member that does work is static.
    /// </summary>
    public LocationServiceWrap()
    {
    }
    /// <summary>
    /// Static, so GetClassType pushes the same Type object on every call.
    /// </summary>
    private static System.Type classType = typeof(LocationService);
    public static void Register(LuaInterface.LuaState L)
    {
        // Passing Singleton<LocationService> as the base type lets Lua lookups that miss on
        // LocationService fall through to members registered for that base.
        L.BeginClass(typeof(LocationService), typeof(Singleton<LocationService>), null);
        L.RegFunction("GetInstance", new LuaInterface.LuaCSFunction(GetInstance));
        L.RegFunction("isLocatingPermitted", new LuaInterface.LuaCSFunction(isLocatingPermitted));
        L.RegFunction("isLocatingDenied", new LuaInterface.LuaCSFunction(isLocatingDenied));
        L.RegFunction("startUpdatingLocation", new LuaInterface.LuaCSFunction(startUpdatingLocation));
        L.RegFunction("stopUpdatingLocation", new LuaInterface.LuaCSFunction(stopUpdatingLocation));
        L.RegFunction("getGPSLocation", new LuaInterface.LuaCSFunction(getGPSLocation));
        L.RegFunction("getGPSLatitude", new LuaInterface.LuaCSFunction(getGPSLatitude));
        L.RegFunction("getGPSLongitude", new LuaInterface.LuaCSFunction(getGPSLongitude));
        L.RegFunction("_update", new LuaInterface.LuaCSFunction(_update));
        L.RegFunction("update", new LuaInterface.LuaCSFunction(update));
        L.RegFunction("calcGPSDistance", new LuaInterface.LuaCSFunction(calcGPSDistance));
        L.RegFunction("SetCallBack", new LuaInterface.LuaCSFunction(SetCallBack));
        L.RegFunction("UnsetCallBack", new LuaInterface.LuaCSFunction(UnsetCallBack));
        // Lua constructs objects through the name New, which maps to _CreateLocationService rather
        // than to a method of the same name.
        L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateLocationService));
        // __tostring is a metamethod, so tostring() on a LocationService value in Lua reaches
        // Lua_ToString.
        L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
        L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(GetClassType));
        // Closes the class opened by BeginClass; the RegFunction calls between the two are the
        // whole Lua surface of LocationService.
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int _CreateLocationService(System.IntPtr L)
    {
        try
        {
            // lua_gettop counts every value on the stack, so any argument at all, even nil, makes
            // the count nonzero and selects the error branch.
            int count = LuaInterface.LuaDLL.lua_gettop(L);

            if (count == 0)
            {
                // Each call to New builds a fresh object with the constructor; it does not go
                // through LocationService.GetInstance.
                LocationService obj = new LocationService();
                LuaInterface.ToLua.PushObject(L, obj);
                return 1;
            }
            // Example: LocationService.New(1) gives a count of 1 and ends here with the ctor error
            // message.
            return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LocationService.New");
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetClassType(System.IntPtr L)
    {
        // No try block is needed: nothing is read from the stack, so no argument check can fail.
        LuaInterface.ToLua.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetInstance(System.IntPtr L)
    {
        try
        {
            // Zero arguments are required, so this must be called with a dot;
            // LocationService:GetInstance() passes the class table as an argument and fails this
            // check.
            LuaInterface.ToLua.CheckArgsCount(L, 0);
            LocationService o = LocationService.GetInstance();
            LuaInterface.ToLua.PushObject(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int isLocatingPermitted(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // CheckObject raises a Lua error when index 1 is not a LocationService, as happens
            // when a dot call leaves out the object; the cast that follows relies on that check.
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            bool o = obj.isLocatingPermitted();
            LuaInterface.LuaDLL.lua_pushboolean(L, o);
            // One result: the boolean pushed just above.
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int isLocatingDenied(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            bool o = obj.isLocatingDenied();
            LuaInterface.LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int startUpdatingLocation(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            obj.startUpdatingLocation();
            // Returns 0 because the method is void, so the Lua caller gets no results.
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int stopUpdatingLocation(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            obj.stopUpdatingLocation();
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int getGPSLocation(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            // The whole position comes back as one Vector2; getGPSLatitude and getGPSLongitude
            // push single floats instead.
            UnityEngine.Vector2 o = obj.getGPSLocation();
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int getGPSLatitude(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            float o = obj.getGPSLatitude();
            // The float widens to the double that lua_pushnumber takes, so no precision is lost on
            // the way to Lua.
            LuaInterface.LuaDLL.lua_pushnumber(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int getGPSLongitude(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            float o = obj.getGPSLongitude();
            LuaInterface.LuaDLL.lua_pushnumber(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int _update(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // _update and update are separate Lua names, each bound to its own LocationService
            // method with the same one-argument shape.
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            obj._update();
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int update(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            obj.update();
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int calcGPSDistance(System.IntPtr L)
    {
        try
        {
            // Three stack values: the service at 1 and two Vector2 points at 2 and 3, as in
            // svc:calcGPSDistance(a, b).
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            UnityEngine.Vector2 arg0 = LuaInterface.ToLua.ToVector2(L, 2);
            UnityEngine.Vector2 arg1 = LuaInterface.ToLua.ToVector2(L, 3);
            float o = obj.calcGPSDistance(arg0, arg1);
            LuaInterface.LuaDLL.lua_pushnumber(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int SetCallBack(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            // CheckLuaFunction raises a Lua error for a non-function at index 2 before SetCallBack
            // is reached.
            LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
            obj.SetCallBack(arg0);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnsetCallBack(System.IntPtr L)
    {
        try
        {
            // Same shape as SetCallBack, the service plus one Lua function; which registration is
            // removed is decided inside LocationService.UnsetCallBack.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            LocationService obj = (LocationService)LuaInterface.ToLua.CheckObject(L, 1, typeof(LocationService));
            LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
            obj.UnsetCallBack(arg0);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int Lua_ToString(System.IntPtr L)
    {
        object obj = LuaInterface.ToLua.ToObject(L, 1);

        // When the lookup gives null, nil is pushed instead, so __tostring still returns exactly
        // one value.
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
}

/// <summary>
/// Binds the static helpers of LuaHelper into a Lua table named LuaHelper, so Lua code calls them
/// with a dot and no self argument. Register, run against a LuaState, maps each Lua name to one
/// static callback. Every callback other than GetClassType checks an exact argument count, reads
/// arguments from index 1 upward, calls the LuaHelper method of the same name and returns how many
/// values it pushed. Several callbacks turn a Lua function into a C# delegate type, so Lua handlers
/// can be passed where C# expects those delegates. Exceptions become Lua errors through
/// toluaL_exception, except in GetClassType.
/// </summary>
public class LuaHelperWrap
{
    public LuaHelperWrap()
    {
    }
    /// <summary>
    /// Static, so GetClassType pushes the same Type object on every call.
    /// </summary>
    private static System.Type classType = typeof(LuaHelper);
    public static void Register(LuaInterface.LuaState L)
    {
        // Opens a static library table rather than a class: there is no base type or constructor,
        // and functions get no instance at index 1.
        L.BeginStaticLibs("LuaHelper");
        L.RegFunction("IsFunctionExist", new LuaInterface.LuaCSFunction(IsFunctionExist));
        // new LuaCSFunction(GetType) picks the static GetType(IntPtr) below, since only that
        // overload matches the delegate signature; object.GetType() takes no arguments.
        L.RegFunction("GetType", new LuaInterface.LuaCSFunction(GetType));
        L.RegFunction("GetComponentInChildren", new LuaInterface.LuaCSFunction(GetComponentInChildren));
        L.RegFunction("GetComponent", new LuaInterface.LuaCSFunction(GetComponent));
        L.RegFunction("GetComponentsInChildren", new LuaInterface.LuaCSFunction(GetComponentsInChildren));
        L.RegFunction("GetAllChild", new LuaInterface.LuaCSFunction(GetAllChild));
        L.RegFunction("Action", new LuaInterface.LuaCSFunction(Action));
        L.RegFunction("VoidDelegate", new LuaInterface.LuaCSFunction(VoidDelegate));
        L.RegFunction("BoolDelegate", new LuaInterface.LuaCSFunction(BoolDelegate));
        // Registered under this exact spelling, so Lua scripts must call LuaHelper.BachDelegate as
        // written.
        L.RegFunction("BachDelegate", new LuaInterface.LuaCSFunction(BachDelegate));
        L.RegFunction("EventVoidDelegate", new LuaInterface.LuaCSFunction(EventVoidDelegate));
        L.RegFunction("VoidDelegateFromLuaFunction", new LuaInterface.LuaCSFunction(VoidDelegateFromLuaFunction));
        L.RegFunction("DoLuaString", new LuaInterface.LuaCSFunction(DoLuaString));
        L.RegFunction("GetStringWidth", new LuaInterface.LuaCSFunction(GetStringWidth));
        L.RegFunction("PrintLuaTraceBack", new LuaInterface.LuaCSFunction(PrintLuaTraceBack));
        L.RegFunction("ObjectIsExisted", new LuaInterface.LuaCSFunction(ObjectIsExisted));
        L.RegFunction("GetEngineVersion", new LuaInterface.LuaCSFunction(GetEngineVersion));
        L.RegFunction("GetMemoryVail", new LuaInterface.LuaCSFunction(GetMemoryVail));
        L.RegFunction("ClearLuaPak", new LuaInterface.LuaCSFunction(ClearLuaPak));
        L.RegFunction("IsMemExist", new LuaInterface.LuaCSFunction(IsMemExist));
        L.RegFunction("SetGCDelayTime", new LuaInterface.LuaCSFunction(SetGCDelayTime));
        L.RegFunction("SetGCWeightThreshold", new LuaInterface.LuaCSFunction(SetGCWeightThreshold));
        L.RegFunction("UnloadUnusedAssets", new LuaInterface.LuaCSFunction(UnloadUnusedAssets));
        L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(GetClassType));
        // Closes the table opened by BeginStaticLibs; only the names registered in between appear
        // in it.
        L.EndStaticLibs();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetClassType(System.IntPtr L)
    {
        // No try block is needed: nothing is read from the stack, so no argument check can fail.
        LuaInterface.ToLua.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int IsFunctionExist(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // CheckString raises a Lua error when index 1 cannot be read as a string, so
            // IsFunctionExist is never reached with a bad argument.
            string arg0 = LuaInterface.ToLua.CheckString(L, 1);
            bool o = LuaHelper.IsFunctionExist(arg0);
            LuaInterface.LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetType(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            string arg0 = LuaInterface.ToLua.CheckString(L, 1);
            System.Type o = LuaHelper.GetType(arg0);
            // The pushed Type can be handed back from Lua, for example as the first argument of
            // IsMemExist, which checks index 1 for System.Type.
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetComponentInChildren(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            // A GameObject is required at index 1; the component is named by the string at index
            // 2, not by a Type.
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
            string arg1 = LuaInterface.ToLua.CheckString(L, 2);
            UnityEngine.Component o = LuaHelper.GetComponentInChildren(arg0, arg1);
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetComponent(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
            string arg1 = LuaInterface.ToLua.CheckString(L, 2);
            UnityEngine.Component o = LuaHelper.GetComponent(arg0, arg1);
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetComponentsInChildren(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
            string arg1 = LuaInterface.ToLua.CheckString(L, 2);
            UnityEngine.Component[] o = LuaHelper.GetComponentsInChildren(arg0, arg1);
            // Two results: the array first, then its Length pushed separately, so Lua gets the
            // count without walking the array. With 3 matches the caller receives (array, 3).
            LuaInterface.ToLua.Push(L, o);
            int objCount = o.Length;
            LuaScriptMgr.Push(L, objCount);
            return 2;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetAllChild(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
            UnityEngine.Transform[] o = LuaHelper.GetAllChild(arg0);
            // Same two-result shape as GetComponentsInChildren: the Transform array, then its
            // length.
            LuaInterface.ToLua.Push(L, o);
            int objCount = o.Length;
            LuaScriptMgr.Push(L, objCount);
            return 2;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int Action(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // CheckLuaFunction raises a Lua error unless index 1 is a Lua function, so every
            // delegate builder below receives a real function reference.
            LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            // System.Action is written in full because, inside this class, the bare name Action
            // refers to this callback method.
            System.Action o = LuaHelper.Action(arg0);
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int VoidDelegate(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            UIEventListener.VoidDelegate o = LuaHelper.VoidDelegate(arg0);
            // The delegate is pushed back to Lua so scripts can assign it wherever C# expects a
            // UIEventListener.VoidDelegate.
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int BoolDelegate(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            UIEventListener.BoolDelegate o = LuaHelper.BoolDelegate(arg0);
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int BachDelegate(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            // Builds the WWWLoaderBatch.BatchComplete delegate, reached from Lua through the name
            // BachDelegate.
            WWWLoaderBatch.BatchComplete o = LuaHelper.BachDelegate(arg0);
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int EventVoidDelegate(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            EventDelegate.Callback o = LuaHelper.EventVoidDelegate(arg0);
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int VoidDelegateFromLuaFunction(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 1);
            // Same pattern as VoidDelegate, but the result has the lowercase voidDelegate type
            // rather than UIEventListener.VoidDelegate.
            voidDelegate o = LuaHelper.VoidDelegateFromLuaFunction(arg0);
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int DoLuaString(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            string arg0 = LuaInterface.ToLua.CheckString(L, 1);
            LuaHelper.DoLuaString(arg0);
            // Returns 0, so nothing the executed string produces is handed back to the caller
            // through this callback.
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetStringWidth(System.IntPtr L)
    {
        try
        {
            // Four arguments in order: string, number, boolean, boolean.
            LuaInterface.ToLua.CheckArgsCount(L, 4);
            string arg0 = LuaInterface.ToLua.CheckString(L, 1);
            // The int cast truncates toward zero: 14.9 becomes 14 and -2.5 becomes -2.
            int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            bool arg2 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
            bool arg3 = LuaInterface.LuaDLL.luaL_checkboolean(L, 4);
            float o = LuaHelper.GetStringWidth(arg0, arg1, arg2, arg3);
            LuaInterface.LuaDLL.lua_pushnumber(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int PrintLuaTraceBack(System.IntPtr L)
    {
        try
        {
            // Zero arguments; passing any value, even nil, fails CheckArgsCount.
            LuaInterface.ToLua.CheckArgsCount(L, 0);
            LuaHelper.PrintLuaTraceBack();
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int ObjectIsExisted(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // ToVarObject reads index 1 without requiring a particular type, so whatever value the
            // caller passes reaches ObjectIsExisted.
            object arg0 = LuaInterface.ToLua.ToVarObject(L, 1);
            bool o = LuaHelper.ObjectIsExisted(arg0);
            LuaInterface.LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetEngineVersion(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 0);
            int o = LuaHelper.GetEngineVersion();
            // lua_pushinteger matches the int that GetEngineVersion returns.
            LuaInterface.LuaDLL.lua_pushinteger(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetMemoryVail(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 0);
            // The float widens to the double that lua_pushnumber takes.
            float o = LuaHelper.GetMemoryVail();
            LuaInterface.LuaDLL.lua_pushnumber(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int ClearLuaPak(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 0);
            LuaHelper.ClearLuaPak();
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int IsMemExist(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            // Index 1 must already be a System.Type, such as one returned by GetType or by a
            // GetClassType call; index 2 is the member name.
            System.Type arg0 = (System.Type)LuaInterface.ToLua.CheckObject(L, 1, typeof(System.Type));
            string arg1 = LuaInterface.ToLua.CheckString(L, 2);
            bool o = LuaHelper.IsMemExist(arg0, arg1);
            LuaInterface.LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int SetGCDelayTime(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // Kept as a double, unlike SetGCWeightThreshold: a value of 0.5 stays 0.5 here but
            // would become 0 there.
            double arg0 = LuaInterface.LuaDLL.luaL_checknumber(L, 1);
            LuaHelper.SetGCDelayTime(arg0);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int SetGCWeightThreshold(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // The int cast truncates toward zero, so 10.8 reaches SetGCWeightThreshold as 10.
            int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
            LuaHelper.SetGCWeightThreshold(arg0);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int UnloadUnusedAssets(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 0);
            // Takes no arguments and returns none; the call is forwarded unchanged to
            // LuaHelper.UnloadUnusedAssets.
            LuaHelper.UnloadUnusedAssets();
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }
}

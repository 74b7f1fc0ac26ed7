/// <summary>
/// Exposes the UIKeyNavigation component to Lua script as a class derived from MonoBehaviour.
/// Register runs once against a LuaState, binding each Lua-visible name to one of the static
/// callbacks below, and it must end with EndClass so the class table is closed. Every callback
/// reads its arguments from the Lua stack (index 1 is the receiver for instance members) and
/// returns the number of values it pushed back. Instance accessors cast the receiver and let a nil
/// receiver fail inside the try, so the catch can swap in a Lua-style "attempt to index" message.
/// The static members list and current bypass the receiver entirely and touch UIKeyNavigation's
/// shared static state.
/// </summary>
public class UIKeyNavigationWrap
{
    /// <summary>
    /// Cached once so GetClassType can push the same Type object on every call without repeating
    /// the typeof lookup.
    /// </summary>
    private static System.Type classType = typeof(UIKeyNavigation);

    public static void Register(LuaInterface.LuaState L)
    {
        // Passing MonoBehaviour as the base lets Lua lookups that miss on this class fall through
        // to the members already registered for the base type.
        L.BeginClass(typeof(UIKeyNavigation), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("GetLeft", GetLeft);
        L.RegFunction("GetRight", GetRight);
        L.RegFunction("GetUp", GetUp);
        L.RegFunction("GetDown", GetDown);
        L.RegFunction("Get", Get);
        L.RegFunction("OnNavigate", OnNavigate);
        L.RegFunction("OnKey", OnKey);
        // __eq and __tostring are Lua metamethods, so Lua's == operator and tostring() on a
        // wrapped component are routed to op_Equality and Lua_ToString.
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", Lua_ToString);
        L.RegVar("list", get_list, set_list);
        L.RegVar("constraint", get_constraint, set_constraint);
        L.RegVar("onUp", get_onUp, set_onUp);
        L.RegVar("onDown", get_onDown, set_onDown);
        L.RegVar("onLeft", get_onLeft, set_onLeft);
        L.RegVar("onRight", get_onRight, set_onRight);
        L.RegVar("onClick", get_onClick, set_onClick);
        L.RegVar("onTab", get_onTab, set_onTab);
        L.RegVar("startsSelected", get_startsSelected, set_startsSelected);
        // A null setter leaves the name readable but not assignable from Lua; current and
        // isColliderEnabled are the only read-only variables here.
        L.RegVar("current", get_current, null);
        L.RegVar("isColliderEnabled", get_isColliderEnabled, null);
        L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetClassType(System.IntPtr L)
    {
        // Takes no arguments from the stack and always yields one result, the Type of
        // UIKeyNavigation.
        LuaInterface.ToLua.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetLeft(System.IntPtr L)
    {
        try
        {
            // Exactly one argument is accepted, the receiver itself, which matches a Lua colon
            // call such as nav:GetLeft(); any extra argument raises an error before the component
            // is touched.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            UIKeyNavigation obj = (UIKeyNavigation)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIKeyNavigation));
            UnityEngine.GameObject o = obj.GetLeft();
            // The returned GameObject may be null, in which case Lua receives nil as its single
            // result.
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            // Any failure, including a wrong argument count or a receiver of the wrong type, is
            // handed to toluaL_exception, whose return value becomes this callback's result.
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetRight(System.IntPtr L)
    {
        try
        {
            // Same one-argument contract as GetLeft; only the direction queried on the component
            // differs.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            UIKeyNavigation obj = (UIKeyNavigation)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIKeyNavigation));
            UnityEngine.GameObject o = obj.GetRight();
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetUp(System.IntPtr L)
    {
        try
        {
            // Same one-argument contract as GetLeft, querying the upward neighbour.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            UIKeyNavigation obj = (UIKeyNavigation)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIKeyNavigation));
            UnityEngine.GameObject o = obj.GetUp();
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetDown(System.IntPtr L)
    {
        try
        {
            // Same one-argument contract as GetLeft, querying the downward neighbour.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            UIKeyNavigation obj = (UIKeyNavigation)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIKeyNavigation));
            UnityEngine.GameObject o = obj.GetDown();
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int Get(System.IntPtr L)
    {
        try
        {
            // Four stack slots are required: the receiver, a Vector3 at index 2 and two numbers at
            // indices 3 and 4, in that order.
            LuaInterface.ToLua.CheckArgsCount(L, 4);
            UIKeyNavigation obj = (UIKeyNavigation)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIKeyNavigation));
            UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
            // luaL_checknumber yields a double, so the explicit cast narrows it to float; a Lua
            // value of 0.5 arrives as 0.5f, and a non-number in this slot raises an error.
            float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
            float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
            // The three converted values are passed through positionally, so swapping the two
            // numbers in Lua swaps them here too.
            UnityEngine.GameObject o = obj.Get(arg0, arg1, arg2);
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int OnNavigate(System.IntPtr L)
    {
        try
        {
            // Expects the receiver plus one numeric key code; the call returns no values to Lua.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            UIKeyNavigation obj = (UIKeyNavigation)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIKeyNavigation));
            // The double from Lua is cast straight to the KeyCode enum, truncating any fraction
            // toward zero (a Lua value of 1.9 becomes 1), and no check confirms the result is a
            // defined KeyCode member.
            UnityEngine.KeyCode arg0 = (UnityEngine.KeyCode)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            obj.OnNavigate(arg0);
            // Zero means nothing was pushed, so the Lua call evaluates to no results.
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int OnKey(System.IntPtr L)
    {
        try
        {
            // Same argument shape as OnNavigate: the receiver and a number converted to KeyCode.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            UIKeyNavigation obj = (UIKeyNavigation)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIKeyNavigation));
            // Uses the same truncating double-to-enum cast as OnNavigate.
            UnityEngine.KeyCode arg0 = (UnityEngine.KeyCode)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            obj.OnKey(arg0);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int op_Equality(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            // ToObject is used instead of CheckObject, so either operand may be any wrapped
            // object; anything that is not a UnityEngine.Object fails the cast and lands in the
            // catch block.
            UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
            // This comparison uses UnityEngine.Object's overloaded == operator rather than plain
            // reference equality, so a destroyed component compares equal to null.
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
	static int Lua_ToString(System.IntPtr L)
	{
		// Unlike the other callbacks, this one has no try block and does not check the argument
		// count; it only inspects stack index 1.
		object obj = LuaInterface.ToLua.ToObject(L, 1);

		if (obj != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L,obj.ToString());
		}
		else
		{
			// A receiver that converts to null gives nil rather than a string, so tostring() in
			// Lua can still return without error.
			LuaInterface.LuaDLL.lua_pushnil(L);
		}

		return 1;
	}

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_list(System.IntPtr L)
    {
        // list is static, so the receiver slot is ignored and the shared collection itself is
        // pushed with PushObject rather than being read from any instance.
        LuaInterface.ToLua.PushObject(L, UIKeyNavigation.list);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_constraint(System.IntPtr L)
    {
        // obj is declared outside the try so the catch block can tell whether the receiver was nil
        // when building its error message.
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            // Casting a null reference succeeds in C#, so a nil receiver only fails on the next
            // line as a NullReferenceException; a non-null receiver of the wrong type fails here
            // instead with an InvalidCastException.
            UIKeyNavigation o = (UIKeyNavigation)obj;
            UIKeyNavigation.Constraint ret = o.constraint;            
            LuaInterface.ToLua.Push(L, ret);            
            return 1;
        }
        catch (System.Exception e)
        {
            // Trace: with nil at index 1, obj stays null and Lua sees "attempt to index constraint
            // on a nil value"; with a non-null object of the wrong type, obj is set and Lua sees
            // the cast exception's own message.
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index constraint on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_onUp(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // The linked GameObject may be null and is pushed as is; the same receiver and error
            // pattern as get_constraint applies to each neighbour getter below.
            UnityEngine.GameObject ret = o.onUp;            
            LuaInterface.ToLua.Push(L, ret);            
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onUp on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_onDown(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Follows the get_onUp pattern, reading the downward link instead.
            UnityEngine.GameObject ret = o.onDown;            
            LuaInterface.ToLua.Push(L, ret);            
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onDown on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_onLeft(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Follows the get_onUp pattern, reading the left link.
            UnityEngine.GameObject ret = o.onLeft;            
            LuaInterface.ToLua.Push(L, ret);            
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onLeft on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_onRight(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Follows the get_onUp pattern, reading the right link.
            UnityEngine.GameObject ret = o.onRight;            
            LuaInterface.ToLua.Push(L, ret);            
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onRight on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_onClick(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Follows the get_onUp pattern, reading the click target.
            UnityEngine.GameObject ret = o.onClick;            
            LuaInterface.ToLua.Push(L, ret);            
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onClick on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_onTab(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Follows the get_onUp pattern, reading the tab target.
            UnityEngine.GameObject ret = o.onTab;            
            LuaInterface.ToLua.Push(L, ret);            
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onTab on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_startsSelected(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            bool ret = o.startsSelected;
            // A bool is pushed as a native Lua boolean through lua_pushboolean rather than as a
            // wrapped object.
            LuaInterface.LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index startsSelected on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_current(System.IntPtr L)
    {
        // current is static, so no receiver is read and this getter has no try block; a null value
        // reaches Lua as nil.
        LuaInterface.ToLua.Push(L, UIKeyNavigation.current);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int get_isColliderEnabled(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Read-only on the Lua side; only its getter was registered, with the same
            // nil-receiver message handling as the other instance getters.
            bool ret = o.isColliderEnabled;
            LuaInterface.LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index isColliderEnabled on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_list(System.IntPtr L)
    {
        try
        {
            // The new value is taken from stack index 2 and index 1 is never read, since the field
            // is static; CheckObject raises an error unless the value is a BetterList of
            // UIKeyNavigation.
            BetterList<UIKeyNavigation> arg0 = (BetterList<UIKeyNavigation>)LuaInterface.ToLua.CheckObject(L, 2, typeof(BetterList<UIKeyNavigation>));
            // Assigning replaces the shared collection for every UIKeyNavigation, not for a single
            // instance.
            UIKeyNavigation.list = arg0;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_constraint(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // The number is cast to the Constraint enum without a range check, so any numeric
            // value from Lua is stored, fraction truncated.
            UIKeyNavigation.Constraint arg0 = (UIKeyNavigation.Constraint)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            o.constraint = arg0;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index constraint on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_onUp(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // obj is captured before this argument check runs, so when the receiver is nil and
            // this check also fails, the catch still reports the nil-receiver message. This
            // receiver-then-argument order is shared by every setter below.
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
            o.onUp = arg0;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onUp on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_onDown(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Same steps as set_onUp, storing the downward link.
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
            o.onDown = arg0;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onDown on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_onLeft(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Same steps as set_onUp, storing the left link.
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
            o.onLeft = arg0;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onLeft on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_onRight(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Same steps as set_onUp, storing the right link.
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
            o.onRight = arg0;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onRight on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_onClick(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Same steps as set_onUp, storing the click target.
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
            o.onClick = arg0;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onClick on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_onTab(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // Same steps as set_onUp, storing the tab target.
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
            o.onTab = arg0;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onTab on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int set_startsSelected(System.IntPtr L)
    {
        object obj = null;

        try
        {
            obj = LuaInterface.ToLua.ToObject(L, 1);
            UIKeyNavigation o = (UIKeyNavigation)obj;
            // luaL_checkboolean reads index 2 as a boolean for the flag; the receiver is read
            // first, as in the other instance setters.
            bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
            o.startsSelected = arg0;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index startsSelected on a nil value" : e.Message);
        }
    }

}

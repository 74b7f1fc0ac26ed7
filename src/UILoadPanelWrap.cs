/*
 * Binds UILoadPanel to Lua as a MonoBehaviour subclass, with fifteen instance methods, equality
 * and string conversion, three read-write fields and the static read-only Instance. Method
 * callbacks check an argument count that includes the panel itself at slot 1, convert the
 * remaining slots, call the member and push nothing back. Field accessors skip the count check and
 * keep the looked-up object outside the try, so a nil panel can be reported by name. All errors
 * leave through toluaL_exception as Lua errors.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of UILoadPanel: its public members.</summary>
public class UILoadPanelWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UILoadPanel), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("OpenView", OpenView);
		L.RegFunction("Init", Init);
		L.RegFunction("ShowLoadCircle", ShowLoadCircle);
		L.RegFunction("popUpdateAlertView", popUpdateAlertView);
		L.RegFunction("ShowSimpleTipsPanel", ShowSimpleTipsPanel);
		L.RegFunction("CloseSimpletipsPanel", CloseSimpletipsPanel);
		L.RegFunction("ShowTipsPanel", ShowTipsPanel);
		L.RegFunction("ShowForceUpdateButton", ShowForceUpdateButton);
		L.RegFunction("ShowConfirmUpdateButton", ShowConfirmUpdateButton);
		L.RegFunction("ShowUpdateTips", ShowUpdateTips);
		L.RegFunction("ShowTips", ShowTips);
		L.RegFunction("SetProcess", SetProcess);
		L.RegFunction("ResetProcessbar", ResetProcessbar);
		L.RegFunction("Destroy", Destroy);
		L.RegFunction("UnshowViewBg", UnshowViewBg);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("IsShowComplete", get_IsShowComplete, set_IsShowComplete);
		L.RegVar("IsProcessEnd", get_IsProcessEnd, set_IsProcessEnd);
		L.RegVar("m_tip", get_m_tip, set_m_tip);
		// Instance has no setter, so Lua can read the shared panel but not replace it.
		L.RegVar("Instance", get_Instance, null);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OpenView(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Slot 1 must hold a UILoadPanel; a call written with a dot instead of a colon fails
			// the count check or this one.
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			obj.OpenView();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			obj.Init();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowLoadCircle(IntPtr L)
	{
		try
		{
			// Two slots: the panel and one boolean.
			ToLua.CheckArgsCount(L, 2);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.ShowLoadCircle(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int popUpdateAlertView(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.popUpdateAlertView(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowSimpleTipsPanel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			string arg0 = ToLua.CheckString(L, 2);
			obj.ShowSimpleTipsPanel(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CloseSimpletipsPanel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			obj.CloseSimpletipsPanel();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowTipsPanel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.ShowTipsPanel(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowForceUpdateButton(IntPtr L)
	{
		try
		{
			// Three slots: the panel and two booleans, passed in order.
			ToLua.CheckArgsCount(L, 3);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.ShowForceUpdateButton(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowConfirmUpdateButton(IntPtr L)
	{
		try
		{
			// Four slots: the panel, a boolean, a number and the Action<bool> callback.
			ToLua.CheckArgsCount(L, 4);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			// The cast to int drops any fraction, so 2.9 becomes 2.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			// The callback must be an Action<bool> object, as CheckObject checks.
			System.Action<bool> arg2 = (System.Action<bool>)ToLua.CheckObject(L, 4, typeof(System.Action<bool>));
			obj.ShowConfirmUpdateButton(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowUpdateTips(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			string arg0 = ToLua.CheckString(L, 2);
			obj.ShowUpdateTips(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowTips(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			string arg0 = ToLua.CheckString(L, 2);
			obj.ShowTips(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetProcess(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			// Narrowed from double to float; the wrapper applies no range check.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetProcess(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ResetProcessbar(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			obj.ResetProcessbar();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Destroy(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			// Calls UILoadPanel's own Destroy method on the instance, registered under the same
			// name.
			obj.Destroy();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UnshowViewBg(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UILoadPanel obj = (UILoadPanel)ToLua.CheckObject(L, 1, typeof(UILoadPanel));
			obj.UnshowViewBg();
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
		ToLua.Push(L, typeof(UILoadPanel));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// When slot 1 yields no object, nil is pushed instead of a string.
		object obj = ToLua.ToObject(L, 1);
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
			UnityEngine.Object a = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object b = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Compared as UnityEngine.Object, so Unity's equality applies and a destroyed panel
			// compares equal to nil.
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsShowComplete(IntPtr L)
	{
		// Declared before the try so the catch can tell a nil panel from other failures.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			// A null o casts without error; reading the field then throws, and the catch reports
			// an attempt to index IsShowComplete on a nil value. A value of another type fails the
			// cast and reports the cast's own message.
			UILoadPanel obj = (UILoadPanel)o;
			LuaDLL.lua_pushboolean(L, obj.IsShowComplete);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsShowComplete on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_IsShowComplete(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UILoadPanel obj = (UILoadPanel)o;
			// The message is chosen only by whether o is null, so a nil panel is reported as such
			// even when the value in slot 2 is also wrong.
			obj.IsShowComplete = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsShowComplete on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsProcessEnd(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UILoadPanel obj = (UILoadPanel)o;
			// Same nil handling as IsShowComplete: a missing panel is reported by the field's
			// name.
			LuaDLL.lua_pushboolean(L, obj.IsProcessEnd);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsProcessEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_IsProcessEnd(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UILoadPanel obj = (UILoadPanel)o;
			// As with IsShowComplete, a nil panel is reported by name even when the value is also
			// wrong.
			obj.IsProcessEnd = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsProcessEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_tip(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UILoadPanel obj = (UILoadPanel)o;
			// The tip is pushed to Lua as a string.
			LuaDLL.lua_pushstring(L, obj.m_tip);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_tip on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_tip(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UILoadPanel obj = (UILoadPanel)o;
			// The new tip is read from slot 2 with ToLua.CheckString.
			obj.m_tip = ToLua.CheckString(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_tip on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		try
		{
			// Static: no self argument; pushes whatever UILoadPanel.Instance returns at the time
			// of the call.
			ToLua.Push(L, UILoadPanel.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}

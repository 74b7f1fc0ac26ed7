/*
 * Exposes ImagePicker to Lua through a class table based on Singleton<ImagePicker>. Lua gets the
 * object with GetInstance or New, then calls instance members with it in slot 1. Free and
 * GetInstance are static and take no slots. OpenPhotoLibrary and OpenCamera each take a Lua
 * function, and OnPickFinish takes a string. Each callback validates the slot count and the types
 * first, so a mismatch raises a Lua error before the C# method runs. C# exceptions come back to
 * Lua as errors.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of ImagePicker: its public members.</summary>
public class ImagePickerWrap
{
	public static void Register(LuaState L)
	{
		// Singleton<ImagePicker> is named as the base of the class table that the registrations
		// below fill in.
		L.BeginClass(typeof(ImagePicker), typeof(Singleton<ImagePicker>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("Free", Free);
		L.RegFunction("OpenPhotoLibrary", OpenPhotoLibrary);
		L.RegFunction("OpenCamera", OpenCamera);
		L.RegFunction("OnPickFinish", OnPickFinish);
		L.RegFunction("ResizeJpegImage", ResizeJpegImage);
		L.RegFunction("ReadFileByPath", ReadFileByPath);
		L.RegFunction("ReadFileByWWW", ReadFileByWWW);
		L.RegFunction("getTempPath", getTempPath);
		L.RegFunction("New", _CreateImagePicker);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateImagePicker(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			ImagePicker o = new ImagePicker();
			// PushObject wraps the new picker for Lua. The returned 1 tells Lua that one value was
			// pushed.
			ToLua.PushObject(L, o);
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
			ToLua.CheckArgsCount(L, 0);
			ImagePicker o = ImagePicker.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Free(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Free is static and runs with no object. Calling it with colon syntax would add a
			// slot and fail the zero-count check.
			ImagePicker.Free();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OpenPhotoLibrary(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ImagePicker obj = (ImagePicker)ToLua.CheckObject(L, 1, typeof(ImagePicker));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// The Lua function reaches C# as a LuaFunction reference. The boolean result is pushed
			// unchanged.
			bool o = obj.OpenPhotoLibrary(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OpenCamera(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ImagePicker obj = (ImagePicker)ToLua.CheckObject(L, 1, typeof(ImagePicker));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			bool o = obj.OpenCamera(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnPickFinish(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ImagePicker obj = (ImagePicker)ToLua.CheckObject(L, 1, typeof(ImagePicker));
			string arg0 = ToLua.CheckString(L, 2);
			// OnPickFinish returns nothing, so no value goes back to Lua.
			obj.OnPickFinish(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ResizeJpegImage(IntPtr L)
	{
		try
		{
			// Six slots are required: the picker, two strings, then three numbers.
			ToLua.CheckArgsCount(L, 6);
			ImagePicker obj = (ImagePicker)ToLua.CheckObject(L, 1, typeof(ImagePicker));
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			// Each number is cast to int, which truncates toward zero. For example, 640.7 becomes
			// 640.
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			int arg3 = (int)LuaDLL.luaL_checknumber(L, 5);
			int arg4 = (int)LuaDLL.luaL_checknumber(L, 6);
			bool o = obj.ResizeJpegImage(arg0, arg1, arg2, arg3, arg4);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadFileByPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ImagePicker obj = (ImagePicker)ToLua.CheckObject(L, 1, typeof(ImagePicker));
			// CheckString raises a Lua error when slot 2 is not a string.
			string arg0 = ToLua.CheckString(L, 2);
			UnityEngine.Texture o = obj.ReadFileByPath(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadFileByWWW(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ImagePicker obj = (ImagePicker)ToLua.CheckObject(L, 1, typeof(ImagePicker));
			string arg0 = ToLua.CheckString(L, 2);
			// CheckUnityObject requires slot 3 to be a UITexture. A value of another type raises a
			// Lua error.
			UITexture arg1 = (UITexture)ToLua.CheckUnityObject(L, 3, typeof(UITexture));
			obj.ReadFileByWWW(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getTempPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ImagePicker obj = (ImagePicker)ToLua.CheckObject(L, 1, typeof(ImagePicker));
			string o = obj.getTempPath();
			LuaDLL.lua_pushstring(L, o);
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
		ToLua.Push(L, typeof(ImagePicker));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// When slot 1 holds no object, nil is pushed instead of a string.
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}

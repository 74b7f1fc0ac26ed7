/*
 * Makes ModelDataManager callable from Lua by binding each of its members to a static callback
 * with the LuaCSFunction signature. Register must run on a LuaState before any script can use
 * these names; it opens a class entry for ModelDataManager, attaches every callback under its Lua
 * name, then closes the entry. Each callback reads its arguments from the Lua stack, with the
 * manager instance in slot 1 for instance methods. It then calls the matching C# member, pushes
 * any results and returns how many values it pushed. All but GetClassType and Lua_ToString catch
 * exceptions and hand them to toluaL_exception, so failures come back to the Lua caller.
 */
using LuaInterface;

public class ModelDataManagerWrap
{
	public ModelDataManagerWrap() {
	}
	/// <summary>
	/// Cached once per process and pushed as-is by GetClassType, so that callback needs no lookup
	/// and no error handling.
	/// </summary>
	private static System.Type classType = typeof (ModelDataManager);
	/// <summary>
	/// Every RegFunction call must sit between BeginClass and EndClass; a name registered after
	/// EndClass would not be attached to this class entry.
	/// </summary>
	public static void Register(LuaInterface.LuaState L) {
		// Declares ModelDataManager with Singleton<ModelDataManager> as its base type; the third
		// argument is passed as null.
		L.BeginClass(typeof(ModelDataManager), typeof(Singleton<ModelDataManager>), null);
		L.RegFunction("Init", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.Init));
		L.RegFunction("GetInstance", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.GetInstance));
		L.RegFunction("Clear", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.Clear));
		L.RegFunction("OnUpdate", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.OnUpdate));
		L.RegFunction("OnLateUpdate", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.OnLateUpdate));
		L.RegFunction("CreateModelData", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.CreateModelData));
		L.RegFunction("AddDelayCallBackModel", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.AddDelayCallBackModel));
		L.RegFunction("RemoveModelData", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.RemoveModelData));
		L.RegFunction("GetModelData", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.GetModelData));
		L.RegFunction("LinkGameObject2Model", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.LinkGameObject2Model));
		L.RegFunction("UnLinkGameObject2Model", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.UnLinkGameObject2Model));
		L.RegFunction("GetSceneKeyByObject", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.GetSceneKeyByObject));
		L.RegFunction("GetModelDataByObject", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.GetModelDataByObject));
		L.RegFunction("GetHitEntitysByScreenPos", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.GetHitEntitysByScreenPos));
		L.RegFunction("SetModelDefaultResPath", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.SetModelDefaultResPath));
		L.RegFunction("SetModelResPath", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.SetModelResPath));
		L.RegFunction("ManualClearAllCache", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.ManualClearAllCache));
		L.RegFunction("SetClearTemplateStrategy", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.SetClearTemplateStrategy));
		L.RegFunction("ManualClearMaterialCache", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.ManualClearMaterialCache));
		// The Lua name "New" maps to the wrapper's own constructor callback, not to a C# method
		// called New.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(ModelDataManagerWrap._CreateModelDataManager));
		// Registered as the "__tostring" metamethod, so Lua's tostring on a bound manager is
		// routed to Lua_ToString.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.Lua_ToString));
		L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(ModelDataManagerWrap.GetClassType));
		L.EndClass();
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int _CreateModelDataManager(System.IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			
			// Only a call with no arguments is accepted: ModelDataManager.New() leaves a count of
			// 0 and pushes one object, while New(1) falls through to the error branch.
			if (count == 0)
			{
				ModelDataManager obj = new ModelDataManager();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// luaL_throw is returned so the callback still yields an int, as the LuaCSFunction
				// signature requires.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: ModelDataManager.New");
			}
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int GetClassType(System.IntPtr L) {
		ToLua.Push(L, classType);
		return 1;
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int Init(System.IntPtr L) {
		try {
			// The exact count of 1 means Lua must use colon syntax, mgr:Init(). Calling mgr.Init()
			// leaves no instance in slot 1 and fails the check.
			ToLua.CheckArgsCount(L, 1);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			obj.Init();
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int GetInstance(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			ModelDataManager o = ModelDataManager.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int Clear(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			obj.Clear();
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int OnUpdate(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			obj.OnUpdate();
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int OnLateUpdate(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			obj.OnLateUpdate();
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int CreateModelData(System.IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			
			if (count == 5 && TypeChecker.CheckTypes(L, 1, typeof(ModelDataManager), typeof(int), typeof(EntityType), typeof(LuaInterface.LuaFunction), typeof(VisualPropertyInfo)))
			{
				ModelDataManager obj = (ModelDataManager)ToLua.ToObject(L, 1);
				// CheckTypes has already vetted slot 2, so lua_tonumber is used directly. The cast
				// to int truncates toward zero, e.g. 12.9 becomes 12.
				int arg0 = (int)LuaDLL.lua_tonumber(L, 2);
				// The C# cast to an enum accepts any integer, so a number that names no defined
				// EntityType member still passes through.
				EntityType arg1 = (EntityType)(int)LuaDLL.luaL_checknumber(L, 3);
				LuaInterface.LuaFunction arg2 = ToLua.ToLuaFunction(L, 4);
				VisualPropertyInfo arg3 = (VisualPropertyInfo)ToLua.ToObject(L, 5);
				ModelData o = obj.CreateModelData(arg0, arg1, arg2, arg3);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 6 && TypeChecker.CheckTypes(L, 1, typeof(ModelDataManager), typeof(int), typeof(EntityType), typeof(LuaInterface.LuaFunction), typeof(VisualPropertyInfo), typeof(bool)))
			{
				ModelDataManager obj = (ModelDataManager)ToLua.ToObject(L, 1);
				int arg0 = (int)LuaDLL.lua_tonumber(L, 2);
				EntityType arg1 = (EntityType)(int)LuaDLL.luaL_checknumber(L, 3);
				LuaInterface.LuaFunction arg2 = ToLua.ToLuaFunction(L, 4);
				VisualPropertyInfo arg3 = (VisualPropertyInfo)ToLua.ToObject(L, 5);
				// Follows Lua truthiness: only nil and false become false, so 0 or an empty string
				// become true.
				bool arg4 = LuaDLL.lua_toboolean(L, 6);
				ModelData o = obj.CreateModelData(arg0, arg1, arg2, arg3, arg4);
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 7 && TypeChecker.CheckTypes(L, 1, typeof(ModelDataManager), typeof(int), typeof(EntityType), typeof(LuaInterface.LuaFunction), typeof(VisualPropertyInfo), typeof(bool), typeof(LuaInterface.LuaFunction)))
			{
				ModelDataManager obj = (ModelDataManager)ToLua.ToObject(L, 1);
				int arg0 = (int)LuaDLL.lua_tonumber(L, 2);
				EntityType arg1 = (EntityType)(int)LuaDLL.luaL_checknumber(L, 3);
				LuaInterface.LuaFunction arg2 = ToLua.ToLuaFunction(L, 4);
				VisualPropertyInfo arg3 = (VisualPropertyInfo)ToLua.ToObject(L, 5);
				bool arg4 = LuaDLL.lua_toboolean(L, 6);
				LuaInterface.LuaFunction arg5 = ToLua.ToLuaFunction(L, 7);
				ModelData o = obj.CreateModelData(arg0, arg1, arg2, arg3, arg4, arg5);
				ToLua.PushObject(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to method: ModelDataManager.CreateModelData");
			}
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int AddDelayCallBackModel(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			// luaL_checknumber raises a Lua error when slot 2 is not a number, before the C#
			// method is reached.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.AddDelayCallBackModel(arg0);
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int RemoveModelData(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// The bool returned by the C# call is pushed as the single Lua result.
			bool o = obj.RemoveModelData(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int GetModelData(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			ModelData o = obj.GetModelData(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int LinkGameObject2Model(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			// CheckUnityObject requires slot 2 to hold a GameObject; the int key in slot 3 is
			// truncated the same way as in the other number reads.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.LinkGameObject2Model(arg0, arg1);
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int UnLinkGameObject2Model(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			obj.UnLinkGameObject2Model(arg0);
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int GetSceneKeyByObject(System.IntPtr L) {
		try {
			// Lua must pass three values, e.g. mgr:GetSceneKeyByObject(go, 0). Only slots 1 and 2
			// are read; the int comes back from the out parameter.
			ToLua.CheckArgsCount(L, 3);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			int arg1;
			bool o = obj.GetSceneKeyByObject(arg0, out arg1);
			LuaDLL.lua_pushboolean(L, o);
			// C# guarantees the out parameter is assigned, so an int is pushed whatever the bool
			// says. Lua receives two values: the bool result, then this key.
			LuaDLL.lua_pushinteger(L, arg1);
			return 2;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int GetModelDataByObject(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			ModelData o = obj.GetModelDataByObject(arg0);
			ToLua.PushObject(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int GetHitEntitysByScreenPos(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			// Slot 2 is read as a Vector3 and slot 3 must be a table that CheckNumberArray<int>
			// turns into an int array.
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			int[] arg1 = ToLua.CheckNumberArray<int>(L, 3);
			int[] o = obj.GetHitEntitysByScreenPos(arg0, arg1);
			ToLua.Push(L, o);
			// The length is read from the returned array; if the call returned null, this line
			// throws and the catch turns it into a Lua error.
			int o_count = o.Length;
			// Pushes the count as a second result: a hit array of {4, 9} returns that array and 2.
			LuaScriptMgr.Push(L, o_count);
			return 2;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int SetModelDefaultResPath(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			// The entity type arrives as a number and is cast without range checks; CheckString
			// requires slot 3 to be a string.
			EntityType arg0 = (EntityType)(int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.SetModelDefaultResPath(arg0, arg1);
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int SetModelResPath(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			// Same argument shape as SetModelDefaultResPath: an instance, an EntityType number and
			// a string path.
			EntityType arg0 = (EntityType)(int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.SetModelResPath(arg0, arg1);
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int ManualClearAllCache(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			// The two flags are read in slot order, so the value in slot 2 becomes the first C#
			// parameter.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.ManualClearAllCache(arg0, arg1);
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int SetClearTemplateStrategy(System.IntPtr L) {
		try {
			// Exactly seven values: the instance plus six booleans.
			ToLua.CheckArgsCount(L, 7);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			// Slots 2 to 7 map to C# parameters one to six in order, so swapping two Lua arguments
			// silently swaps two flags.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
			bool arg3 = LuaDLL.luaL_checkboolean(L, 5);
			bool arg4 = LuaDLL.luaL_checkboolean(L, 6);
			bool arg5 = LuaDLL.luaL_checkboolean(L, 7);
			obj.SetClearTemplateStrategy(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int ManualClearMaterialCache(System.IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ModelDataManager obj = (ModelDataManager)ToLua.CheckObject(L, 1, typeof(ModelDataManager));
			// Takes a single string from slot 2 and pushes nothing back.
			string arg0 = ToLua.CheckString(L, 2);
			obj.ManualClearMaterialCache(arg0);
			return 0;
		}
		catch(System.Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallback(typeof (LuaCSFunction))]
	static int Lua_ToString(System.IntPtr L) {
		// Has no try block and no count check; it reads whatever sits in slot 1. It pushes nil
		// when that value converts to null, otherwise the object's ToString text.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null)
		{
			LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaDLL.lua_pushnil(L);
		}
		return 1;
	}
}

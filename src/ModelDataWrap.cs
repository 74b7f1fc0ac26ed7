/// <summary>
/// Exposes ModelData to Lua scripts through tolua. Register opens a class table for ModelData,
/// binds each Lua-side name to a static callback in this class, and adds a zero-argument New
/// constructor, a __tostring metamethod and GetClassType before closing the table. Each callback
/// gets only the raw Lua state: it reads arguments from stack slots, with slot 1 holding the
/// ModelData the method is called on, converts them to C# types, calls the matching ModelData
/// member and pushes any result back. The int a callback returns is how many values it left on the
/// stack for Lua. Bad counts or types become Lua errors through luaL_throw, and C# exceptions
/// thrown inside the try blocks are turned into Lua errors by toluaL_exception, so they do not
/// cross back into native code.
/// </summary>
public class ModelDataWrap
{
	/// <summary>
	/// Holds no state. Every binding below is static and is reached through Register, so no
	/// instance of this wrapper is needed to use it.
	/// </summary>
	public ModelDataWrap()
	{
	}

	/// <summary>
	/// Cached Type for ModelData. GetClassType pushes this stored value instead of computing typeof
	/// on each call.
	/// </summary>
	private static System.Type classType = typeof(ModelData);

	/// <summary>
	/// Must run on a LuaState before scripts can call ModelData methods. BeginClass opens the class
	/// table, typed ModelData with object as its base. Each RegFunction up to EndClass adds one
	/// entry to that table, so a registration placed after EndClass would not belong to it. The
	/// string is the name Lua code calls, and the delegate is the static callback below that serves
	/// it.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(ModelData), typeof(object), null);
		L.RegFunction("Destroy", new LuaInterface.LuaCSFunction(ModelDataWrap.Destroy));
		L.RegFunction("GetId", new LuaInterface.LuaCSFunction(ModelDataWrap.GetId));
		L.RegFunction("UseBackNormalRes", new LuaInterface.LuaCSFunction(ModelDataWrap.UseBackNormalRes));
		L.RegFunction("ChangeElement", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeElement));
		L.RegFunction("ChangeToPhysicWorld", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeToPhysicWorld));
		L.RegFunction("ChangeToNormalWorld", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeToNormalWorld));
		L.RegFunction("SetAnimation", new LuaInterface.LuaCSFunction(ModelDataWrap.SetAnimation));
		L.RegFunction("PlayAnimation", new LuaInterface.LuaCSFunction(ModelDataWrap.PlayAnimation));
		L.RegFunction("SetBornAnimName", new LuaInterface.LuaCSFunction(ModelDataWrap.SetBornAnimName));
		L.RegFunction("PauseAnimation", new LuaInterface.LuaCSFunction(ModelDataWrap.PauseAnimation));
		L.RegFunction("ResumeAnimation", new LuaInterface.LuaCSFunction(ModelDataWrap.ResumeAnimation));
		L.RegFunction("SetAnimationSpeed", new LuaInterface.LuaCSFunction(ModelDataWrap.SetAnimationSpeed));
		L.RegFunction("GetAnimateLength", new LuaInterface.LuaCSFunction(ModelDataWrap.GetAnimateLength));
		L.RegFunction("SetAnimateCrossFade", new LuaInterface.LuaCSFunction(ModelDataWrap.SetAnimateCrossFade));
		L.RegFunction("RegisterAnimCallback", new LuaInterface.LuaCSFunction(ModelDataWrap.RegisterAnimCallback));
		L.RegFunction("GetInstance", new LuaInterface.LuaCSFunction(ModelDataWrap.GetInstance));
		L.RegFunction("GetInstanceObj", new LuaInterface.LuaCSFunction(ModelDataWrap.GetInstanceObj));
		L.RegFunction("GetTransform", new LuaInterface.LuaCSFunction(ModelDataWrap.GetTransform));
		L.RegFunction("GetSceneKey", new LuaInterface.LuaCSFunction(ModelDataWrap.GetSceneKey));
		L.RegFunction("GetPosition", new LuaInterface.LuaCSFunction(ModelDataWrap.GetPosition));
		L.RegFunction("SetPosition", new LuaInterface.LuaCSFunction(ModelDataWrap.SetPosition));
		L.RegFunction("SetPositionByDistance", new LuaInterface.LuaCSFunction(ModelDataWrap.SetPositionByDistance));
		L.RegFunction("SetLocalPosition", new LuaInterface.LuaCSFunction(ModelDataWrap.SetLocalPosition));
		L.RegFunction("SetScale", new LuaInterface.LuaCSFunction(ModelDataWrap.SetScale));
		L.RegFunction("SetBoundsCenter", new LuaInterface.LuaCSFunction(ModelDataWrap.SetBoundsCenter));
		L.RegFunction("SetBoundsSize", new LuaInterface.LuaCSFunction(ModelDataWrap.SetBoundsSize));
		L.RegFunction("SetLayer", new LuaInterface.LuaCSFunction(ModelDataWrap.SetLayer));
		L.RegFunction("SmoothDir", new LuaInterface.LuaCSFunction(ModelDataWrap.SmoothDir));
		L.RegFunction("ImmediateDir", new LuaInterface.LuaCSFunction(ModelDataWrap.ImmediateDir));
		L.RegFunction("SetRotateZ", new LuaInterface.LuaCSFunction(ModelDataWrap.SetRotateZ));
		L.RegFunction("SetRotateByEuler", new LuaInterface.LuaCSFunction(ModelDataWrap.SetRotateByEuler));
		L.RegFunction("SetLocalRotate", new LuaInterface.LuaCSFunction(ModelDataWrap.SetLocalRotate));
		L.RegFunction("SetSmoothRotateSpeed", new LuaInterface.LuaCSFunction(ModelDataWrap.SetSmoothRotateSpeed));
		L.RegFunction("GetForwardDir", new LuaInterface.LuaCSFunction(ModelDataWrap.GetForwardDir));
		L.RegFunction("GetWantedEulerAngle", new LuaInterface.LuaCSFunction(ModelDataWrap.GetWantedEulerAngle));
		L.RegFunction("GetEntityType", new LuaInterface.LuaCSFunction(ModelDataWrap.GetEntityType));
		L.RegFunction("GetBoneByName", new LuaInterface.LuaCSFunction(ModelDataWrap.GetBoneByName));
		L.RegFunction("SetHideObject", new LuaInterface.LuaCSFunction(ModelDataWrap.SetHideObject));
		L.RegFunction("GetModelHeight", new LuaInterface.LuaCSFunction(ModelDataWrap.GetModelHeight));
		L.RegFunction("SetNormalEffect", new LuaInterface.LuaCSFunction(ModelDataWrap.SetNormalEffect));
		L.RegFunction("AddComponent", new LuaInterface.LuaCSFunction(ModelDataWrap.AddComponent));
		L.RegFunction("ChangeMaterial", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeMaterial));
		L.RegFunction("ChangeMaterialShader", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeMaterialShader));
		L.RegFunction("ChangeMaterialTexture", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeMaterialTexture));
		L.RegFunction("ChangeMaterialColor", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeMaterialColor));
		L.RegFunction("ChangeMaterialAlpha", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeMaterialAlpha));
		L.RegFunction("ChangeMaterialFloat", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeMaterialFloat));
		L.RegFunction("ChangeMaterialTextureArg", new LuaInterface.LuaCSFunction(ModelDataWrap.ChangeMaterialTextureArg));
		L.RegFunction("GetPartElementMat", new LuaInterface.LuaCSFunction(ModelDataWrap.GetPartElementMat));
		L.RegFunction("GetAllElementMat", new LuaInterface.LuaCSFunction(ModelDataWrap.GetAllElementMat));
		L.RegFunction("SetEnableShatter", new LuaInterface.LuaCSFunction(ModelDataWrap.SetEnableShatter));
		L.RegFunction("TriggerShatter", new LuaInterface.LuaCSFunction(ModelDataWrap.TriggerShatter));
		L.RegFunction("OpenWeaponTrail", new LuaInterface.LuaCSFunction(ModelDataWrap.OpenWeaponTrail));
		L.RegFunction("CloseWeaponTrail", new LuaInterface.LuaCSFunction(ModelDataWrap.CloseWeaponTrail));
		L.RegFunction("OpenFlashEffect", new LuaInterface.LuaCSFunction(ModelDataWrap.OpenFlashEffect));
		L.RegFunction("CloseFlashEffect", new LuaInterface.LuaCSFunction(ModelDataWrap.CloseFlashEffect));
		L.RegFunction("SetBlinkEffect", new LuaInterface.LuaCSFunction(ModelDataWrap.SetBlinkEffect));
		L.RegFunction("SetFadeOutEffect", new LuaInterface.LuaCSFunction(ModelDataWrap.SetFadeOutEffect));
		L.RegFunction("OpenHeadLight", new LuaInterface.LuaCSFunction(ModelDataWrap.OpenHeadLight));
		L.RegFunction("CloseHeadLight", new LuaInterface.LuaCSFunction(ModelDataWrap.CloseHeadLight));
		L.RegFunction("OpenCircleShadow", new LuaInterface.LuaCSFunction(ModelDataWrap.OpenCircleShadow));
		L.RegFunction("OpenMotionGhost", new LuaInterface.LuaCSFunction(ModelDataWrap.OpenMotionGhost));
		L.RegFunction("CloseMotionGhost", new LuaInterface.LuaCSFunction(ModelDataWrap.CloseMotionGhost));
		L.RegFunction("AttachFx", new LuaInterface.LuaCSFunction(ModelDataWrap.AttachFx));
		L.RegFunction("RemoveAnimFx", new LuaInterface.LuaCSFunction(ModelDataWrap.RemoveAnimFx));
		L.RegFunction("RemoveDynamicFx", new LuaInterface.LuaCSFunction(ModelDataWrap.RemoveDynamicFx));
		L.RegFunction("RemoveStaticFx", new LuaInterface.LuaCSFunction(ModelDataWrap.RemoveStaticFx));
		L.RegFunction("RemoveAllAttachedFX", new LuaInterface.LuaCSFunction(ModelDataWrap.RemoveAllAttachedFX));
		L.RegFunction("HideAllAttachedFx", new LuaInterface.LuaCSFunction(ModelDataWrap.HideAllAttachedFx));
		L.RegFunction("BindMount", new LuaInterface.LuaCSFunction(ModelDataWrap.BindMount));
		L.RegFunction("UnBindMount", new LuaInterface.LuaCSFunction(ModelDataWrap.UnBindMount));
		L.RegFunction("BindModel", new LuaInterface.LuaCSFunction(ModelDataWrap.BindModel));
		L.RegFunction("UnBindModel", new LuaInterface.LuaCSFunction(ModelDataWrap.UnBindModel));
		L.RegFunction("AttachObject", new LuaInterface.LuaCSFunction(ModelDataWrap.AttachObject));
		L.RegFunction("ConstantHighLightOn", new LuaInterface.LuaCSFunction(ModelDataWrap.ConstantHighLightOn));
		L.RegFunction("ConstantHighLightOff", new LuaInterface.LuaCSFunction(ModelDataWrap.ConstantHighLightOff));
		L.RegFunction("FlashHighLightOn", new LuaInterface.LuaCSFunction(ModelDataWrap.FlashHighLightOn));
		L.RegFunction("FlashHighLightOff", new LuaInterface.LuaCSFunction(ModelDataWrap.FlashHighLightOff));
		L.RegFunction("OnceHighLight", new LuaInterface.LuaCSFunction(ModelDataWrap.OnceHighLight));
		// Lua builds a ModelData with ModelData.New(). That name maps to _CreateModelData, not to
		// a method of the same name.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(ModelDataWrap._CreateModelData));
		// __tostring is a Lua metamethod, so tostring(model) or print(model) in a script ends up
		// in Lua_ToString.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(ModelDataWrap.Lua_ToString));
		// Scripts use this to get the System.Type object held in classType.
		L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(ModelDataWrap.GetClassType));
		// Closes the table that BeginClass opened. Every registration above has to come before
		// this call.
		L.EndClass();
	}

	/// <summary>
	/// The MonoPInvokeCallback attribute lets a static method be handed to native Lua code as a
	/// callback, which ahead-of-time compiled Mono and IL2CPP builds require. Only a call with no
	/// arguments creates an object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateModelData(System.IntPtr L)
	{
		int count = 0;
		try
		{
			// lua_gettop gives the number of arguments Lua passed. For example, ModelData.New(5)
			// gives a count of 1 and goes to the throw below.
			count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				ModelData obj = new ModelData();
				// PushObject wraps the new instance as userdata so that later method calls find it
				// in slot 1. Returning 1 tells Lua that one value was pushed.
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			// Raises a Lua error naming ModelData.New, so the script sees which call received bad
			// arguments.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: ModelData.New");
		}
		catch (System.Exception e)
		{
			// Any C# exception, including one from the ModelData constructor, is converted into a
			// Lua error here instead of propagating.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	/// <summary>
	/// Has no try block. It only pushes the cached classType and reports one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, ModelDataWrap.classType);
		return 1;
	}

	/// <summary>
	/// Serves two Lua forms, model:Destroy() and model:Destroy(flag). The overload is chosen by
	/// argument count plus a type check. Two arguments whose second is not a boolean reach the
	/// throw branch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Destroy(System.IntPtr L)
	{
		int result;
		try
		{
			// The count includes the model in slot 1, so model:Destroy(true) gives a count of 2
			// and model:Destroy() gives 1.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 1 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(ModelData)))
			{
				// ToObject is used instead of CheckObject because CheckTypes has already confirmed
				// the type in slot 1.
				ModelData modelData = (ModelData)LuaInterface.ToLua.ToObject(L, 1);
				modelData.Destroy();
				// Nothing is pushed, so Lua receives no return values.
				result = 0;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(ModelData), typeof(bool)))
			{
				ModelData modelData2 = (ModelData)LuaInterface.ToLua.ToObject(L, 1);
				// Plain lua_toboolean is enough here because CheckTypes has already confirmed that
				// slot 2 holds a boolean.
				bool bNeedClearRes = LuaInterface.LuaDLL.lua_toboolean(L, 2);
				modelData2.Destroy(bNeedClearRes);
				result = 0;
			}
			else
			{
				// This branch catches any other count, such as three arguments, as well as wrong
				// types.
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: ModelData.Destroy");
			}
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the model's id to Lua as an integer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetId(System.IntPtr L)
	{
		int result;
		try
		{
			// CheckArgsCount raises a Lua error unless exactly one value, the model itself, is on
			// the stack. CheckObject then raises one unless slot 1 holds a ModelData. The
			// single-signature callbacks below all begin with these same two checks.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			int id = modelData.GetId();
			// lua_pushinteger hands the int to Lua as an integer, and returning 1 makes it the
			// call's only result.
			LuaInterface.LuaDLL.lua_pushinteger(L, id);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes a Lua function in slot 2 and passes it to ModelData.UseBackNormalRes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int UseBackNormalRes(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			// CheckLuaFunction requires slot 2 to be a function and wraps it as a LuaFunction
			// reference that C# code can invoke later.
			LuaInterface.LuaFunction func = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			modelData.UseBackNormalRes(func);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs three slots: the model, a VisualPropertyInfo, and a completion function. Each is
	/// type-checked before ModelData.ChangeElement runs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeElement(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			// CheckObject raises a Lua error if slot 2 is not a VisualPropertyInfo userdata, for
			// example a plain Lua table.
			VisualPropertyInfo element = (VisualPropertyInfo)LuaInterface.ToLua.CheckObject(L, 2, typeof(VisualPropertyInfo));
			LuaInterface.LuaFunction changeFinishFunc = LuaInterface.ToLua.CheckLuaFunction(L, 3);
			modelData.ChangeElement(element, changeFinishFunc);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeToPhysicWorld(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.ChangeToPhysicWorld();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing. It pairs with ChangeToPhysicWorld above under the
	/// names Lua sees.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeToNormalWorld(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.ChangeToNormalWorld();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs five slots: the model, animation name, wrap mode, cross-fade type and cut percent. The
	/// boolean returned by ModelData.SetAnimation goes back to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetAnimation(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string animName = LuaInterface.ToLua.CheckString(L, 2);
			// Enum arguments arrive as Lua numbers. luaL_checknumber returns a double, the int
			// cast truncates toward zero, and the enum cast accepts any int. So 2.0 becomes
			// WrapMode value 2, and any range check is left to ModelData.SetAnimation.
			UnityEngine.WrapMode wrapMode = (UnityEngine.WrapMode)((int)LuaInterface.LuaDLL.luaL_checknumber(L, 3));
			// EAnimCrossFadeType is converted the same way as the wrap mode: number, then
			// truncated to int, then cast to the enum.
			EAnimCrossFadeType crossFadeType = (EAnimCrossFadeType)((int)LuaInterface.LuaDLL.luaL_checknumber(L, 4));
			// The cut percent is narrowed from double to float. No range is enforced at this
			// layer.
			float cutPercent = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			bool b = modelData.SetAnimation(animName, wrapMode, crossFadeType, cutPercent);
			// lua_pushboolean turns the C# bool into a Lua boolean, and returning 1 exposes it as
			// the single result.
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Passes one animation name string from slot 2 to ModelData.PlayAnimation.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int PlayAnimation(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			// CheckString raises a Lua error if slot 2 is neither a string nor convertible to one.
			string defaultAnimName = LuaInterface.ToLua.CheckString(L, 2);
			modelData.PlayAnimation(defaultAnimName);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Stores the name given in slot 2 through ModelData.SetBornAnimName. Nothing is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetBornAnimName(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string bornAnimName = LuaInterface.ToLua.CheckString(L, 2);
			modelData.SetBornAnimName(bornAnimName);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model. Pairs with ResumeAnimation below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int PauseAnimation(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.PauseAnimation();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ResumeAnimation(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.ResumeAnimation();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// The speed is narrowed to float. Zero or negative values pass through unchanged to
	/// ModelData.SetAnimationSpeed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetAnimationSpeed(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float speed = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			modelData.SetAnimationSpeed(speed);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Looks up the length of the named animation and returns it as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetAnimateLength(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string animName = LuaInterface.ToLua.CheckString(L, 2);
			float animateLength = modelData.GetAnimateLength(animName);
			// The float is widened to double for lua_pushnumber, so Lua receives it without loss.
			LuaInterface.LuaDLL.lua_pushnumber(L, (double)animateLength);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs three slots: the model, an animation name, and a cross-fade time read as a number and
	/// narrowed to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetAnimateCrossFade(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string animName = LuaInterface.ToLua.CheckString(L, 2);
			float cfTime = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			modelData.SetAnimateCrossFade(animName, cfTime);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Both overloads take five arguments and differ only in slot 5. The float branch is tested
	/// first, so a slot-5 value that passes the float check always reaches the float overload. The
	/// AnimCBTime overload runs only when that check fails and the AnimCBTime check passes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RegisterAnimCallback(System.IntPtr L)
	{
		int result;
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 5 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(ModelData), typeof(string), typeof(LuaInterface.LuaFunction), typeof(ModelData.AnimCBMode), typeof(float)))
			{
				ModelData modelData = (ModelData)LuaInterface.ToLua.ToObject(L, 1);
				// ToString and ToLuaFunction read without further checks, because CheckTypes has
				// already validated these slots.
				string animName = LuaInterface.ToLua.ToString(L, 2);
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
				// Slot 4 is read with luaL_checknumber and cast, so AnimCBMode reaches ModelData
				// as its integer value truncated toward zero.
				ModelData.AnimCBMode cbmode = (ModelData.AnimCBMode)((int)LuaInterface.LuaDLL.luaL_checknumber(L, 4));
				// lua_tonumber is used because the float check has already passed for slot 5.
				float time = (float)LuaInterface.LuaDLL.lua_tonumber(L, 5);
				modelData.RegisterAnimCallback(animName, func, cbmode, time);
				result = 0;
			}
			else if (count == 5 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(ModelData), typeof(string), typeof(LuaInterface.LuaFunction), typeof(ModelData.AnimCBMode), typeof(ModelData.AnimCBTime)))
			{
				ModelData modelData2 = (ModelData)LuaInterface.ToLua.ToObject(L, 1);
				string animName2 = LuaInterface.ToLua.ToString(L, 2);
				LuaInterface.LuaFunction func2 = LuaInterface.ToLua.ToLuaFunction(L, 3);
				ModelData.AnimCBMode cbmode2 = (ModelData.AnimCBMode)((int)LuaInterface.LuaDLL.luaL_checknumber(L, 4));
				// AnimCBTime goes through the same conversion as the mode: number, truncated to
				// int, then cast.
				ModelData.AnimCBTime tm = (ModelData.AnimCBTime)((int)LuaInterface.LuaDLL.luaL_checknumber(L, 5));
				modelData2.RegisterAnimCallback(animName2, func2, cbmode2, tm);
				result = 0;
			}
			else
			{
				// Reached for any count other than five, or when slot 5 matches neither float nor
				// AnimCBTime.
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: ModelData.RegisterAnimCallback");
			}
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the model's Instance object, wrapped as userdata by PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetInstance(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			Instance instance = modelData.GetInstance();
			LuaInterface.ToLua.PushObject(L, instance);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the model's GameObject through the tolua Push overload for that type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetInstanceObj(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.GameObject instanceObj = modelData.GetInstanceObj();
			LuaInterface.ToLua.Push(L, instanceObj);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the model's Transform as Lua userdata.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetTransform(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Transform transform = modelData.GetTransform();
			LuaInterface.ToLua.Push(L, transform);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the scene key integer from ModelData.GetSceneKey.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetSceneKey(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			int sceneKey = modelData.GetSceneKey();
			LuaInterface.LuaDLL.lua_pushinteger(L, sceneKey);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the position through tolua's Vector3 Push overload, so Lua gets its own Vector3
	/// value rather than a reference into the model.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetPosition(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Vector3 position = modelData.GetPosition();
			LuaInterface.ToLua.Push(L, position);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes the position as three separate numbers, not as a Vector3. So model:SetPosition(1, 0,
	/// 2) gives a count of 4, with the model in slot 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetPosition(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			// Each coordinate is narrowed from double to float before the call.
			float posX = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float posY = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			float posZ = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			modelData.SetPosition(posX, posY, posZ);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Unlike SetPosition, this takes one Vector3 in slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetPositionByDistance(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			// ToVector3 turns the Lua Vector3 in slot 2 into a UnityEngine.Vector3 value.
			UnityEngine.Vector3 distance = LuaInterface.ToLua.ToVector3(L, 2);
			modelData.SetPositionByDistance(distance);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Same three-number layout as SetPosition, but forwarded to ModelData.SetLocalPosition.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetLocalPosition(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float posX = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float posY = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			float posZ = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			modelData.SetLocalPosition(posX, posY, posZ);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes a single number in slot 2 as the scale and narrows it to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetScale(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float scale = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			modelData.SetScale(scale);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Reads a Vector3 from slot 2 and passes it to ModelData.SetBoundsCenter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetBoundsCenter(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Vector3 center = LuaInterface.ToLua.ToVector3(L, 2);
			modelData.SetBoundsCenter(center);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Reads a Vector3 from slot 2 and passes it to ModelData.SetBoundsSize.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetBoundsSize(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Vector3 size = LuaInterface.ToLua.ToVector3(L, 2);
			modelData.SetBoundsSize(size);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// The layer is truncated to int, so 8.9 becomes 8 and -1.5 becomes -1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetLayer(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			int layer = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			modelData.SetLayer(layer);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Has two overloads, chosen by the type of slot 2: a number selects SmoothDir(float), and a
	/// Vector3 selects SmoothDir(Vector3). The number check runs first.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SmoothDir(System.IntPtr L)
	{
		int result;
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(ModelData), typeof(float)))
			{
				ModelData modelData = (ModelData)LuaInterface.ToLua.ToObject(L, 1);
				// The number is narrowed to float and passed as a yaw in degrees.
				float yawDegree = (float)LuaInterface.LuaDLL.lua_tonumber(L, 2);
				modelData.SmoothDir(yawDegree);
				result = 0;
			}
			else if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(ModelData), typeof(UnityEngine.Vector3)))
			{
				ModelData modelData2 = (ModelData)LuaInterface.ToLua.ToObject(L, 1);
				// A Vector3 argument is passed as a velocity.
				UnityEngine.Vector3 velocity = LuaInterface.ToLua.ToVector3(L, 2);
				modelData2.SmoothDir(velocity);
				result = 0;
			}
			else
			{
				// Reached for any count other than two, or when slot 2 is neither a number nor a
				// Vector3.
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: ModelData.SmoothDir");
			}
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Passes a direction Vector3 from slot 2 to ModelData.ImmediateDir.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ImmediateDir(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Vector3 dir = LuaInterface.ToLua.ToVector3(L, 2);
			modelData.ImmediateDir(dir);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes one angle in degrees as a number and narrows it to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetRotateZ(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float degree = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			modelData.SetRotateZ(degree);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Reads an Euler-angle Vector3 from slot 2 for ModelData.SetRotateByEuler.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetRotateByEuler(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Vector3 euler = LuaInterface.ToLua.ToVector3(L, 2);
			modelData.SetRotateByEuler(euler);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Reads a Vector3 from slot 2 for ModelData.SetLocalRotate. It has the same layout as
	/// SetRotateByEuler but calls a different member.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetLocalRotate(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Vector3 euler = LuaInterface.ToLua.ToVector3(L, 2);
			modelData.SetLocalRotate(euler);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// The rotate speed is narrowed to float and passed on unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetSmoothRotateSpeed(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float speed = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			modelData.SetSmoothRotateSpeed(speed);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the forward direction as a Lua Vector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetForwardDir(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Vector3 forwardDir = modelData.GetForwardDir();
			LuaInterface.ToLua.Push(L, forwardDir);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the Vector3 from ModelData.GetWantedEulerAngle to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetWantedEulerAngle(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Vector3 wantedEulerAngle = modelData.GetWantedEulerAngle();
			LuaInterface.ToLua.Push(L, wantedEulerAngle);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the entity type through the ToLua.Push overload chosen by its static type
	/// EntityType.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEntityType(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			EntityType entityType = modelData.GetEntityType();
			LuaInterface.ToLua.Push(L, entityType);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Looks up a bone by the name in slot 2 and pushes the resulting Transform.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetBoneByName(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string boneName = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.Transform boneByName = modelData.GetBoneByName(boneName);
			LuaInterface.ToLua.Push(L, boneByName);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// luaL_checkboolean requires a real boolean in slot 2. Unlike lua_toboolean, it does not
	/// accept nil or other values as false or true.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetHideObject(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			bool hidden = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			modelData.SetHideObject(hidden);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the model height, widened from float to double for Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetModelHeight(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float modelHeight = modelData.GetModelHeight();
			LuaInterface.LuaDLL.lua_pushnumber(L, (double)modelHeight);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetNormalEffect(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.SetNormalEffect();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs three slots: the model, a component type name string, and a boolean passed to
	/// ModelData.AddComponent as its second parameter. The Component it returns is pushed back to
	/// Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int AddComponent(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string componentTypeName = LuaInterface.ToLua.CheckString(L, 2);
			bool toChilid = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			UnityEngine.Component obj = modelData.AddComponent(componentTypeName, toChilid);
			LuaInterface.ToLua.Push(L, obj);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Passes a material name string from slot 2 to ModelData.ChangeMaterial.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeMaterial(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string name = LuaInterface.ToLua.CheckString(L, 2);
			modelData.ChangeMaterial(name);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// CheckUnityObject requires slot 2 to hold a UnityEngine.Shader userdata.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeMaterialShader(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Shader shader = (UnityEngine.Shader)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Shader));
			modelData.ChangeMaterialShader(shader);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs three slots: the model, a texture name string, and a UnityEngine.Texture checked by
	/// CheckUnityObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeMaterialTexture(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string texName = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.Texture tex = (UnityEngine.Texture)LuaInterface.ToLua.CheckUnityObject(L, 3, typeof(UnityEngine.Texture));
			modelData.ChangeMaterialTexture(texName, tex);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Reads a name string and then a Color. ToColor converts the Lua Color in slot 3 into a
	/// UnityEngine.Color.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeMaterialColor(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string texName = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.Color color = LuaInterface.ToLua.ToColor(L, 3);
			modelData.ChangeMaterialColor(texName, color);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes one number in slot 2, narrows it to float, and passes it as the alpha.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeMaterialAlpha(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float alpha = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			modelData.ChangeMaterialAlpha(alpha);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes a name string and a number narrowed to float, passed as the pair to
	/// ModelData.ChangeMaterialFloat.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeMaterialFloat(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string texName = LuaInterface.ToLua.CheckString(L, 2);
			float value = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			modelData.ChangeMaterialFloat(texName, value);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs four slots: the model, a name string, a scale Vector2 and an offset Vector2, in that
	/// order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ChangeMaterialTextureArg(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string texName = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.Vector2 scale = LuaInterface.ToLua.ToVector2(L, 3);
			UnityEngine.Vector2 offset = LuaInterface.ToLua.ToVector2(L, 4);
			modelData.ChangeMaterialTextureArg(texName, scale, offset);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns the Material that ModelData.GetPartElementMat gives for the part name in slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetPartElementMat(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			string strPart = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.Material partElementMat = modelData.GetPartElementMat(strPart);
			LuaInterface.ToLua.Push(L, partElementMat);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Returns two values to Lua: the material array, then its length. A script can write local
	/// mats, n = model:GetAllElementMat(). With 3 materials, Lua receives the array and 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetAllElementMat(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Material[] allElementMat = modelData.GetAllElementMat();
			LuaInterface.ToLua.Push(L, allElementMat);
			// Reading Length on a null array raises a NullReferenceException, which the catch
			// below turns into a Lua error.
			int obj = allElementMat.Length;
			LuaScriptMgr.Push(L, obj);
			// Two values were pushed, so the result count is 2.
			result = 2;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs four slots: the model, two numbers truncated to int, and a strict boolean. The boolean
	/// from ModelData.SetEnableShatter is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetEnableShatter(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			int rawPart = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int shaterPart = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			bool removeCurMesh = LuaInterface.LuaDLL.luaL_checkboolean(L, 4);
			bool b = modelData.SetEnableShatter(rawPart, shaterPart, removeCurMesh);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int TriggerShatter(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.TriggerShatter();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model. Pairs with CloseWeaponTrail below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OpenWeaponTrail(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.OpenWeaponTrail();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CloseWeaponTrail(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.CloseWeaponTrail();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs four slots: the model, a start Color, an end Color and a time number narrowed to
	/// float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OpenFlashEffect(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Color start = LuaInterface.ToLua.ToColor(L, 2);
			UnityEngine.Color end = LuaInterface.ToLua.ToColor(L, 3);
			float time = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			modelData.OpenFlashEffect(start, end, time);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing. Pairs with OpenFlashEffect.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CloseFlashEffect(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.CloseFlashEffect();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs three slots: the model and two numbers narrowed to float, passed as time and downTime
	/// in that order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetBlinkEffect(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float time = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float downTime = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			modelData.SetBlinkEffect(time, downTime);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs four slots: total and currentTime as floats, then a strict boolean for downToZero.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetFadeOutEffect(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float total = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float currentTime = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			bool downToZero = LuaInterface.LuaDLL.luaL_checkboolean(L, 4);
			modelData.SetFadeOutEffect(total, currentTime, downToZero);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs four slots: the model, then intensity, height and distance, each narrowed to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OpenHeadLight(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			float intensity = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			float height = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			float dist = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			modelData.OpenHeadLight(intensity, height, dist);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing. Pairs with OpenHeadLight.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CloseHeadLight(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.CloseHeadLight();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes a strict boolean and returns the boolean from ModelData.OpenCircleShadow to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OpenCircleShadow(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			bool deferred = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			bool b = modelData.OpenCircleShadow(deferred);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model. Pairs with CloseMotionGhost below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OpenMotionGhost(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.OpenMotionGhost();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CloseMotionGhost(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.CloseMotionGhost();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Builds an effect from the AttachFxBuildInfo in slot 2 and returns the AttachedFX as
	/// userdata. Scripts hand that same object to RemoveDynamicFx or RemoveStaticFx later.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int AttachFx(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			AttachFxBuildInfo fxinfo = (AttachFxBuildInfo)LuaInterface.ToLua.CheckObject(L, 2, typeof(AttachFxBuildInfo));
			AttachedFX obj = modelData.AttachFx(fxinfo);
			LuaInterface.ToLua.PushObject(L, obj);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveAnimFx(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.RemoveAnimFx();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Expects an AttachedFX in slot 2, such as one returned by AttachFx, and returns the boolean
	/// from ModelData.RemoveDynamicFx.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveDynamicFx(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			AttachedFX fx = (AttachedFX)LuaInterface.ToLua.CheckObject(L, 2, typeof(AttachedFX));
			bool b = modelData.RemoveDynamicFx(fx);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Same argument layout as RemoveDynamicFx, but forwarded to ModelData.RemoveStaticFx, which
	/// returns its own boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveStaticFx(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			AttachedFX fx = (AttachedFX)LuaInterface.ToLua.CheckObject(L, 2, typeof(AttachedFX));
			bool b = modelData.RemoveStaticFx(fx);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveAllAttachedFX(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.RemoveAllAttachedFX();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Requires a real boolean in slot 2, which is passed as toHide.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int HideAllAttachedFx(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			bool toHide = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			modelData.HideAllAttachedFx(toHide);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs three slots: the rider model in slot 1, the mount ModelData in slot 2, and an offset
	/// Vector3 in slot 3. The boolean from ModelData.BindMount is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int BindMount(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			// Slot 2 is checked as a ModelData just like slot 1, so any ModelData userdata is
			// accepted here.
			ModelData mMount = (ModelData)LuaInterface.ToLua.CheckObject(L, 2, typeof(ModelData));
			UnityEngine.Vector3 offset = LuaInterface.ToLua.ToVector3(L, 3);
			bool b = modelData.BindMount(mMount, offset);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing. Pairs with BindMount.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int UnBindMount(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.UnBindMount();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs three slots: the model, an FxStickMode and another ModelData. The boolean from
	/// ModelData.BindModel is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int BindModel(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			// FxStickMode is read with CheckObject, not luaL_checknumber. So slot 2 must already
			// hold a value of that type.
			FxStickMode sourceMode = (FxStickMode)LuaInterface.ToLua.CheckObject(L, 2, typeof(FxStickMode));
			ModelData magModel = (ModelData)LuaInterface.ToLua.CheckObject(L, 3, typeof(ModelData));
			bool b = modelData.BindModel(sourceMode, magModel);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int UnBindModel(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.UnBindModel();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Attaches a GameObject in slot 3, checked by CheckUnityObject, using the FxStickMode in slot
	/// 2 read the same way as in BindModel. Returns the boolean from ModelData.AttachObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int AttachObject(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			FxStickMode stickMode = (FxStickMode)LuaInterface.ToLua.CheckObject(L, 2, typeof(FxStickMode));
			UnityEngine.GameObject gameObj = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 3, typeof(UnityEngine.GameObject));
			bool b = modelData.AttachObject(stickMode, gameObj);
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Passes the Color in slot 2 to ModelData.ConstantHighLightOn.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ConstantHighLightOn(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Color color = LuaInterface.ToLua.ToColor(L, 2);
			modelData.ConstantHighLightOn(color);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int ConstantHighLightOff(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.ConstantHighLightOff();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs four slots: the model, a from Color, a to Color and a time number narrowed to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int FlashHighLightOn(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Color from = LuaInterface.ToLua.ToColor(L, 2);
			UnityEngine.Color to = LuaInterface.ToLua.ToColor(L, 3);
			float time = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			modelData.FlashHighLightOn(from, to, time);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Takes only the model and returns nothing. Pairs with FlashHighLightOn.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int FlashHighLightOff(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			modelData.FlashHighLightOff();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Passes the Color in slot 2 to ModelData.OnceHighLight.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnceHighLight(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			ModelData modelData = (ModelData)LuaInterface.ToLua.CheckObject(L, 1, typeof(ModelData));
			UnityEngine.Color color = LuaInterface.ToLua.ToColor(L, 2);
			modelData.OnceHighLight(color);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Serves the __tostring metamethod. It has no try block and no type check on slot 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L)
	{
		object obj = LuaInterface.ToLua.ToObject(L, 1);
		int result;
		// When slot 1 converts to a non-null object, its ToString text is pushed. Otherwise nil is
		// pushed. In both cases exactly one value is returned.
		if (obj != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
			result = 1;
		}
		else
		{
			LuaInterface.LuaDLL.lua_pushnil(L);
			result = 1;
		}
		return result;
	}
}

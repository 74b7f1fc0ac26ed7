/*
 * Wraps one particle instance placed in the 3D scene and drives its lifetime. A Create overload
 * asks FxManager for the instance, puts it on the scene effect layer and registers this object
 * with FxManager. Update then fires the Lua and C# success callbacks once after loading, starts
 * playback and, for play-once types, hides or destroys the effect when its life time runs out.
 * Clear and Destroy hand the instance back to FxManager for delayed removal and run the Lua
 * destroy callback, while Reset wipes per-use state for pooled reuse. The other methods pass
 * position, rotation, layer and playback calls to the instance when it exists.
 */
using System;
using UnityEngine;
using LuaInterface;

//场景特效类
public class SceneFx : IDisposable, IPooledObjSupporter
{
    [DoNotToLua]
    /// <summary>
    /// 特效
    /// </summary>
    public ParticleInstance FX;

	/// <summary>
	/// 产生位置
	/// </summary>
	private Vector3 SpawnPos;

	/// <summary>
	/// 产生时间
	/// </summary>
	private float SpawnTime; //unit sec

	/// <summary>
	/// 计划超时时间
	/// </summary>
	private float TimeOutDate;

	/// <summary>
	/// 特效类型
	/// </summary>
	private SceneFxType FxType;

	/// <summary>
	/// 是否已经调用了lua回调 目前逻辑上只能调用一次
	/// </summary>
	private bool mHasCalledLuaCB = false;

	/// <summary>
	/// 销毁lua回调函数
	/// </summary>
	private LuaFunction mDestroyLuaCB;

	/// <summary>
	/// c#成功回调
	/// </summary>
	public mSuccessCallBack mSuccCallBack = null;

	/// <summary>
	/// 是否正在播放中
	/// </summary>
	private bool mIsPlaying;

	/// <summary>
	/// 权重
	/// </summary>
	private FxWeight mfxWeight;

	public delegate void mSuccessCallBack(SceneFx fx);
	
	//************************************************************************
	// 场景特效类型
	//************************************************************************
	public enum SceneFxType
	{
		PlayOnceDestroy = 0,  //播放一次, 生命周期结束后销毁自身
		PlayOnceHide = 1,	  //播放一次, 生命周期结束后隐藏特效
		PlayLoop = 2,		  //循环播放
        None = 3,             //无类型，不做处理
	}

	//************************************************************************
	// constructor
	//************************************************************************
	public SceneFx()
	{
	}
	
	/// <summary>
	/// 重置数据
	/// </summary>
	public void Reset()
	{
		// Leaves FX, FxType and mfxWeight as they are; Clear is what releases FX.
		SpawnPos.Set(0, 0, 0);
		SpawnTime = 0;
		TimeOutDate = 0;
		mHasCalledLuaCB = false;
		mDestroyLuaCB = null;
		mSuccCallBack = null;
		mIsPlaying = false;
	}

	public void Dispose()
	{
		Clear();
	}
	
	/// <summary>
	/// 清理数据
	/// </summary>
	public void Clear()
	{
        // The instance is queued for removal after its own DelayRemoveTime rather than removed at
        // once, and FX is dropped so a second Clear skips this step.
        if (null != FX && !FX.Empty())
        {
            Singleton<FxManager>.GetInstance().AddFxToRemoveList(FX, FX.DelayRemoveTime);

            FX = null;
        }

        if (null != mDestroyLuaCB)
        {
            mDestroyLuaCB.Call();

            // Checked again in case the Lua call has already emptied the field, for example
            // through a nested Clear or Reset.
            if (null != mDestroyLuaCB)
            {
                mDestroyLuaCB.Dispose();
                mDestroyLuaCB = null;
            }
        }
	}
	
	//销毁自身
	public void Destroy()
	{
		// Clear runs first, so the particle is queued for removal and the Lua destroy callback
		// fires before this object leaves both managers.
		Clear();
        Singleton<CSceneFxManager>.GetInstance().DestroySceneFx(this);

        Singleton<FxManager>.GetInstance().RemoveSceneFx(this);
	}


	//通用接口 3D场景特效有三种类型
	// spawnPos - 产生位置
	// fxType - 特效类型
	// fxWeigth - 特效权重
	// destroyCallBack - 销毁回调
	public void Create(string fxName, Vector3 spawnPos, SceneFxType fxType, FxWeight fxWeight, LuaFunction sucCallBack, LuaFunction destroyCallBack, bool forceCreate, bool ignoreCount)
	{
        // Same as the next overload with isMainRole false.
        Create(fxName, spawnPos, fxType, fxWeight, sucCallBack, destroyCallBack, forceCreate, ignoreCount, false);
	}

    // isMainRole: 是否是自己或自己专属(召出来的人也算)
    public void Create(string fxName, Vector3 spawnPos, SceneFxType fxType, FxWeight fxWeight, LuaFunction sucCallBack, LuaFunction destroyCallBack, bool forceCreate, bool ignoreCount, bool isMainRole)
    {
        // 和界面特效一致，隐藏特效后UI依然显示，不处理         
        if (StatHelper.Instance().GetHideAllEffect() || StatHelper.Instance().GetHideSceneEffect())
        {
            // While scene effects are hidden, only UI and MainUI weights get created; otherwise
            // nothing is stored and FX keeps its previous value, so Update does nothing for a
            // fresh object.
            if (fxWeight != FxWeight.UI && fxWeight != FxWeight.MainUI)
            {
                return;
            }
        }

        mDestroyLuaCB = destroyCallBack;
        SpawnTime = Time.time;
        SpawnPos = spawnPos;
        FxType = fxType;
        mfxWeight = fxWeight;
        // When this is null the object is never added to FxManager, and Update returns at once.
        FX = Singleton<FxManager>.GetInstance().CreateParticleInstance(fxName, SpawnPos, fxWeight, sucCallBack, forceCreate, ignoreCount, isMainRole);
      
        if(FX == null)
            return;
        
		FX.SetLayer(CommonConst.SceneEffectLayer);
        // Loop effects are forced to loop; the play-once types end through CalcTimeOut instead.
        if (FxType == SceneFxType.PlayLoop) {
            FX.SetForceLoop(true);
        }
        Singleton<FxManager>.GetInstance().AddSceneFx(this);
	}

	public void Create(string fxName, Vector3 spawnPos, SceneFxType fxType, FxWeight fxWeight, LuaFunction sucCallBack, LuaFunction destroyCallBack)
	{
		// forceCreate and ignoreCount both default to false here and in the two shorter overloads.
		Create (fxName, spawnPos, fxType, fxWeight, sucCallBack, destroyCallBack, false, false);
	}
    
    //create简化版 
    public void Create(string fxName, Vector3 spawnPos, SceneFxType fxType, FxWeight fxWeight, LuaFunction sucCallBack)
    {
        Create(fxName, spawnPos, fxType, fxWeight, sucCallBack, null, false, false);
    }
    
    public void Create(string fxName, Vector3 spawnPos, SceneFxType fxType, FxWeight fxWeight)
    {
        Create(fxName, spawnPos, fxType, fxWeight, null, null, false, false);
    }

    public void CreateSceneEffect(string fxName, Vector3 spawnPos, SceneFxType fxType, FxWeight fxWeight, LuaFunction sucCallBack, LuaFunction destroyCallBack)
    {
        // Differs from the plain overload by forcing creation and ignoring the count limit.
        Create(fxName, spawnPos, fxType, fxWeight, sucCallBack, destroyCallBack, true, true);
    }

    public void CreateMainRoleEffect(string fxName, Vector3 spawnPos, SceneFxType fxType, FxWeight fxWeight, LuaFunction sucCallBack, LuaFunction destroyCallBack, bool forceCreate, bool ignoreCount)
    {
        // Unlike Create, the hide settings block this call whatever the weight, and isMainRole is
        // always passed as true.
        if (StatHelper.Instance().GetHideAllEffect() || StatHelper.Instance().GetHideSceneEffect())
        {
            return;
        }

        mDestroyLuaCB = destroyCallBack;
        SpawnTime = Time.time;
        SpawnPos = spawnPos;
        FxType = fxType;
        mfxWeight = fxWeight;
        FX = Singleton<FxManager>.GetInstance().CreateParticleInstance(fxName, SpawnPos, fxWeight, sucCallBack, forceCreate, ignoreCount, true);
        if (FX == null)
            return;

        FX.SetLayer(CommonConst.SceneEffectLayer);
        if (FxType == SceneFxType.PlayLoop)
        {
            FX.SetForceLoop(true);
        }
        Singleton<FxManager>.GetInstance().AddSceneFx(this);
    }

    [DoNotToLua]
    public void Create(string fxName, Vector3 spawnPos, SceneFxType fxType, FxWeight fxWeight, mSuccessCallBack sucCallBack)
    {
        // Stored before creating so Update can call it after the Lua success callback; this
        // overload also forces creation and ignores the count.
        mSuccCallBack = sucCallBack;
        Create(fxName, spawnPos, fxType, fxWeight, null, null, true, true);
    }

	//计算超时时间
	public void CalcTimeOut()
	{
		// Loop and None leave TimeOutDate unchanged. Example: Play at Time.time 10 with LifeTime 2
		// gives TimeOutDate 12, so IsTimeOut turns true on the first frame after 12.
		if(FxType == SceneFxType.PlayOnceDestroy || FxType == SceneFxType.PlayOnceHide)
		{
			SpawnTime = Time.time;
			TimeOutDate = SpawnTime + FX.LifeTime;
		}
	}
	
	//是否已经完成了生命周期,超时
	public bool IsTimeOut()
	{
		// A missing FX counts as timed out; otherwise the effect must have loaded and started
		// playing, so the zero TimeOutDate before Play never ends it early.
		if(FX == null || (FX.IsCreateComplete && mIsPlaying == true && Time.time > TimeOutDate))
			return true;
		
		return false;
	}
	
	//update
	public void Update()
	{
        // Nothing happens until the instance exists and has finished loading.
        if(FX == null || FX.Equals(null) || !FX.IsCreateComplete || FX.Empty())
            return;

		// The Lua success callback fires once per use; Reset clears the flag.
		if (mHasCalledLuaCB == false) 
		{
			mHasCalledLuaCB = true;
			
			FX.CallLuaSucCallBack();
            // The callback may have cleared or destroyed the effect, so FX is checked again before
            // going on.
            if (null == FX || FX.Equals(null) || FX.Empty())
            {
                return;
            }
                

            if (mSuccCallBack != null && !mSuccCallBack.Equals(null))
			{
				// Returning here means Play starts on the next Update, after the C# callback has
				// run.
				mSuccCallBack(this);
				return;
			}
		}

        // An inactive instance neither starts nor ages, which keeps a hidden PlayOnceHide effect
        // idle.
        if (!FX.IsActive())
            return;

		if(mIsPlaying == false)
			Play();


		if(FxType == SceneFxType.PlayOnceDestroy)
		{
			if(IsTimeOut())
				Destroy();
		}
		else if(FxType == SceneFxType.PlayOnceHide)
		{
			if(IsTimeOut())
			{
                // Hiding keeps the instance; clearing mIsPlaying lets a later activation replay it
                // through Play.
                FX.SetActive(false);
                mIsPlaying = false;
			}
		}
	}

	public void Play()
	{
		mIsPlaying = true;
		if(FX != null)
		{
			// PlayOnceHide passes true as the second argument and every other type passes false;
			// all start at 0.
			if(FxType == SceneFxType.PlayOnceHide)
			{
				FX.Play(0, true);
			}
			else
			{
				FX.Play(0, false);
			}

			// The timer restarts on each Play, so a replay gets a full LifeTime.
			CalcTimeOut();
		}
	}

	//设置位置,注意 策划.x = program.z 
	public void SetPosition(Vector3 pos)
	{

		// Designer x and z are swapped: input (1, 2, 3) sets FX.Pos to (3, 2, 1).
		if(FX != null)
			FX.Pos = new Vector3(pos.z, pos.y, pos.x);
	}

	public void SetPosition(float x, float y, float z)
	{
		if(FX != null)
			FX.Pos = new Vector3(z, y, x);
	}
	
	//相对设置朝向 z为 策划z
	public void SetRotateZ(float angle)
	{
        if (FX != null && FX.IsInstanceObjValid())
        {
            // Adds angle degrees around the local up axis on top of the current rotation.
            FX.GetTransform().Rotate(Vector3.up, angle);
        }
	}
	//绝对设置朝向 z为 策划z
	public void SetAbsoluteZ(float angle)
	{
		
		if(FX != null && FX.IsInstanceObjValid())
        {
            // Replaces the whole rotation, so any x or z tilt is reset to 0.
            FX.GetTransform().eulerAngles = new Vector3(0, angle, 0);
        }

	}

	public void LookAtTarget(Vector3 worldPosTarget, bool onlyParent)
	{
		if (FX != null && FX.IsInstanceObjValid())
			FX.LookAtTarget(worldPosTarget, onlyParent);
	}

	//获得位置
	public Vector3 GetPosition()
	{
		if(FX != null)
			return FX.Pos;
		
		// Vector3.zero when there is no instance, which looks the same as a real origin position.
		return Vector3.zero;
	}
	/// <summary>
	/// hide self and all  sub-trs  object
	/// </summary>
	/// <param name="hide"></param>
	public void SetHideObject(bool hide)
	{
		if (FX != null)
		{
			FX.SetHideObject(hide);
		}
	}

	public GameObject GetGameobject()
	{
		if(FX != null)
		{
			return FX.InstanceObject;
		}
		
		return  null;
	}

	public void SetLightningEffect(Vector3 dstPos)
	{
		if (FX != null && FX.IsInstanceObjValid())
        {
            // Point target: no transform and a zero offset are passed, with Color.clear and zero
            // width and factors.
            FX.SetLightningEffect(dstPos, null, Vector3.zero, Color.clear, 0, 0, 0);
        }
			
	}
	public void SetLightningEffect(Vector3 dstPos, Color clr, float width, int segmentFac, float noiseFac)
	{
		if (FX != null && FX.IsInstanceObjValid())
			FX.SetLightningEffect(dstPos, null, Vector3.zero, clr, width, segmentFac, noiseFac);
	}

	public void SetLightningEffect(Transform targetTra, Vector3 offset)
	{
		// Transform target: the destination point is passed as zero and offset goes along with
		// targetTra.
		if (FX != null && FX.IsInstanceObjValid())
            FX.SetLightningEffect(Vector3.zero, targetTra, offset, Color.clear, 0, 0, 0);
	}
	public void SetLightningEffect(Transform targetTra, Vector3 offset, Color clr, float width, int segmentFac, float noiseFac)
	{
		if (FX != null && FX.IsInstanceObjValid())
			FX.SetLightningEffect(Vector3.zero, targetTra, offset, clr, width, segmentFac, noiseFac);
	}

	public void SetLayer(int layer)
	{
		if (FX != null)
        {
            FX.SetLayer(layer);
        }
	}

	public void EnableEmission(bool flag)
	{
		if(FX != null)
		{
			FX.EnableEmission(flag);
		}
	}

	public void Pause()
    {
		if(FX != null)
		{
			FX.Pause();
		}
	}

	public void Resume()
	{
		if(FX != null)
		{
            FX.Resume();
        }
    }
}

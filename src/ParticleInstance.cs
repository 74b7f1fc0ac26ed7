/*
 * Wraps one effect GameObject held by the Instance base and drives its particle systems, line and
 * trail renderers, first Animator and ChainLightingFx. Cast collects these components, and Play,
 * Stop, Pause, Resume and EnableEmission work on the cached arrays. An instance can start on a
 * placeholder object, and LoadResourceComplete swaps in the real effect from FxManager's pool or
 * template, returning the placeholder to the fake pool. Reset and Dispose queue the object on
 * FxManager's remove list with mDelayRemoveTime, which Cast raises to the longest trail time.
 */
using LuaInterface;
using System;
using UnityEngine;

public class ParticleInstance : Instance, IPooledObjSupporter
{
	protected Animator mAnimator;

	protected ParticleSystem[] mParticleSystem;

	protected LineRenderer[] mLineRender;

	protected TrailRenderer[] mTrailRender;

	protected ChainLightingFx mChainLightingFx;

	private string mPSName;

	private bool mIsUsingFakeObject;

	private bool mPlaying;

	private bool mIsHide;

	private bool mCreateComplete;

	/// <summary>
	/// -1 means no key has been assigned yet; PSKey assigns one lazily.
	/// </summary>
	private int mPsKey = -1;

	private LuaFunction mSucCallBack;

	private bool mObjectCanCache = true;

	/// <summary>
	/// When set, Play turns looping on for every particle system it starts.
	/// </summary>
	private bool mFroceLoop;

	/// <summary>
	/// Delay passed to FxManager when the object is queued for removal.
	/// </summary>
	private float mDelayRemoveTime;

	private bool mIsIgnoreCount;

	private bool mIsUIEffect;

	private bool mIsMainRole;

	private int mLayer = CommonConst.EffectLayer;

	/// <summary>
	/// -1 marks LifeTime as not computed yet, and Reset restores it.
	/// </summary>
	private float mMaxLifeTime = -1f;

	/// <summary>
	/// Counter shared by all instances that feeds PSKey.
	/// </summary>
	private static int hashIndex = 0;

	public bool IsMainRole
	{
		get
		{
			return this.mIsMainRole;
		}
		set
		{
			this.mIsMainRole = value;
		}
	}

	public float DelayRemoveTime
	{
		get
		{
			return this.mDelayRemoveTime;
		}
		set
		{
			this.mDelayRemoveTime = value;
		}
	}

	/// <summary>
	/// Computed once and cached as the largest startLifetime plus duration across the particle
	/// systems; for example, (1, 2) and (0.5, 3) give 3.5. With no particle systems it uses the
	/// current Animator state's length. It stays 0 when neither exists or when the Animator call
	/// fails.
	/// </summary>
	public float LifeTime
	{
		get
		{
			if (this.mMaxLifeTime < 0f)
			{
				this.mMaxLifeTime = 0f;
				if (this.mParticleSystem != null && this.mParticleSystem.Length > 0)
				{
					for (int i = this.mParticleSystem.Length - 1; i >= 0; i--)
					{
						float startLifetime = this.mParticleSystem[i].startLifetime;
						float duration = this.mParticleSystem[i].duration;
						float num = startLifetime + duration;
						if (num > this.mMaxLifeTime)
						{
							this.mMaxLifeTime = num;
						}
					}
				}
				else if (this.mAnimator != null)
				{
					try
					{
						this.mMaxLifeTime = this.mAnimator.GetCurrentAnimatorStateInfo(0).length;
					}
					catch
					{
						QLog.LogWarning("Get Animator length failed !!! fx = {0}", new object[]
						{
							this.mPSName
						});
					}
				}
			}
			return this.mMaxLifeTime;
		}
	}

	public int PSKey
	{
		get
		{
			// Each instance takes the next counter value on first read, starting at 1. Reset puts
			// it back to -1, so a reused instance gets a new key.
			if (this.mPsKey == -1)
			{
				this.mPsKey = (ParticleInstance.hashIndex += 1);
			}
			return this.mPsKey;
		}
	}

	public string PSName
	{
		get
		{
			return this.mPSName;
		}
		set
		{
			this.mPSName = value;
		}
	}

	public bool IsUsingFakeObject
	{
		get
		{
			return this.mIsUsingFakeObject;
		}
		set
		{
			this.mIsUsingFakeObject = value;
		}
	}

	public bool IsCreateComplete
	{
		get
		{
			return this.mCreateComplete;
		}
		set
		{
			this.mCreateComplete = value;
		}
	}

	public bool IsIgnoreCount
	{
		get
		{
			return this.mIsIgnoreCount;
		}
		set
		{
			this.mIsIgnoreCount = value;
		}
	}

	public bool IsUIEffect
	{
		get
		{
			return this.mIsUIEffect;
		}
		set
		{
			this.mIsUIEffect = value;
		}
	}

	public override void Reset()
	{
		// Runs before base.Reset and before mDelayRemoveTime is zeroed, so the remove list
		// receives the current object and delay.
		this.DestroyOrCacheObject();
		base.Reset();
		this.mPSName = string.Empty;
		this.mParticleSystem = null;
		this.mLineRender = null;
		this.mChainLightingFx = null;
		this.mTrailRender = null;
		this.mIsUsingFakeObject = false;
		this.mPlaying = false;
		this.mMaxLifeTime = -1f;
		this.mIsHide = false;
		this.mCreateComplete = false;
		this.mObjectCanCache = true;
		this.mSucCallBack = null;
		this.mFroceLoop = false;
		this.mDelayRemoveTime = 0f;
		this.IsIgnoreCount = false;
		this.mIsUIEffect = false;
		this.IsMainRole = false;
		this.mPsKey = -1;
	}

	public override void Dispose()
	{
		this.DestroyOrCacheObject();
	}

	/// <summary>
	/// Does nothing without an object. Otherwise it queues this instance with FxManager instead of
	/// destroying the object here.
	/// </summary>
	public void DestroyOrCacheObject()
	{
		GameObject instanceObject = this.InstanceObject;
		if (instanceObject != null)
		{
			Singleton<FxManager>.GetInstance().AddFxToRemoveList(this, this.mDelayRemoveTime);
		}
	}

	public bool IsInstanceObjValid()
	{
		return this.InstanceObject != null;
	}

	public void SetObjectCanBeCache(bool canBeCache)
	{
		this.mObjectCanCache = canBeCache;
	}

	public bool ObjectCanBeCache()
	{
		return this.mObjectCanCache;
	}

	/// <summary>
	/// Turns playOnAwake off on every cached particle system, and does nothing without an object or
	/// particle systems.
	/// </summary>
	private void CanclePlayOnAwake()
	{
		if (this.InstanceObject != null)
		{
			if (this.mParticleSystem == null || this.mParticleSystem.Length == 0)
			{
				return;
			}
			for (int i = 0; i < this.mParticleSystem.Length; i++)
			{
				this.mParticleSystem[i].playOnAwake = false;
			}
		}
	}

	public override void Cast(GameObject go, bool destroyOldObject = true)
	{
		base.Cast(go, destroyOldObject);
		if (this.mObject != null)
		{
			// Particle, line and trail lookups include inactive children. The Animator and
			// ChainLightingFx lookups cover only active ones and keep just the first found.
			this.mParticleSystem = this.mObject.GetComponentsInChildren<ParticleSystem>(true);
			this.mLineRender = this.mObject.GetComponentsInChildren<LineRenderer>(true);
			this.mTrailRender = this.mObject.GetComponentsInChildren<TrailRenderer>(true);
			Animator[] componentsInChildren = this.mObject.GetComponentsInChildren<Animator>();
			if (componentsInChildren != null && componentsInChildren.Length > 0)
			{
				this.mAnimator = componentsInChildren[0];
			}
			else
			{
				this.mAnimator = null;
			}
			ChainLightingFx[] componentsInChildren2 = this.mObject.GetComponentsInChildren<ChainLightingFx>();
			if (componentsInChildren2 != null && componentsInChildren2.Length > 0)
			{
				this.mChainLightingFx = componentsInChildren2[0];
			}
			else
			{
				this.mChainLightingFx = null;
			}
			// A real UI effect object stays inactive until Play activates it, while a placeholder
			// is left as it is.
			if (this.mIsUIEffect && !this.mIsUsingFakeObject)
			{
				this.mObject.SetActive(false);
			}
		}
		else
		{
			this.mParticleSystem = null;
			this.mLineRender = null;
			this.mChainLightingFx = null;
			this.mTrailRender = null;
			this.mAnimator = null;
		}
		// Raises the removal delay to the longest trail time so trails can fade before removal;
		// for example, trails of 0.3 and 0.8 give 0.8. A larger existing delay is kept, and having
		// no trails resets the delay to 0.
		if (this.mTrailRender != null && this.mTrailRender.Length > 0)
		{
			for (int i = 0; i < this.mTrailRender.Length; i++)
			{
				if (this.mTrailRender[i].time > this.mDelayRemoveTime)
				{
					this.mDelayRemoveTime = this.mTrailRender[i].time;
				}
			}
		}
		else
		{
			this.mDelayRemoveTime = 0f;
		}
	}

	/// <summary>
	/// Returns the object detached by the base and clears the cached arrays, the chain effect and
	/// the placeholder flag.
	/// </summary>
	public override GameObject UnCast()
	{
		GameObject gameObject = base.UnCast();
		this.mParticleSystem = null;
		this.mLineRender = null;
		this.mChainLightingFx = null;
		this.mTrailRender = null;
		this.mIsUsingFakeObject = false;
		return gameObject;
	}

	/// <summary>
	/// Does nothing while hidden or without an object. A startTime above 0.001 plays every particle
	/// system and seeks the Animator to that normalized time. Otherwise restart clears the
	/// particles and rewinds the Animator to 0 before playing. Line, trail and chain renderers are
	/// enabled in both cases.
	/// </summary>
	public void Play(float startTime = 0f, bool restart = false)
	{
		if (this.mObject == null || this.mIsHide)
		{
			return;
		}
		this.mObject.SetActive(true);
		if (startTime > 0.001f)
		{
			if (this.mParticleSystem != null)
			{
				for (int i = this.mParticleSystem.Length - 1; i >= 0; i--)
				{
					this.mParticleSystem[i].enableEmission = true;
					this.mParticleSystem[i].Play();
					if (this.mFroceLoop)
					{
						this.mParticleSystem[i].loop = true;
					}
				}
			}
			if (this.mAnimator != null)
			{
				this.mAnimator.Play(0, -1, startTime);
			}
		}
		else
		{
			if (restart && this.mAnimator != null)
			{
				this.mAnimator.Play(0, -1, 0f);
			}
			if (this.mParticleSystem != null)
			{
				for (int j = this.mParticleSystem.Length - 1; j >= 0; j--)
				{
					if (restart)
					{
						this.mParticleSystem[j].Clear();
					}
					this.mParticleSystem[j].enableEmission = true;
					this.mParticleSystem[j].Play();
					if (this.mFroceLoop)
					{
						this.mParticleSystem[j].loop = true;
					}
				}
			}
		}
		if (this.mChainLightingFx != null)
		{
			this.mChainLightingFx.enabled = true;
		}
		if (this.mLineRender != null)
		{
			for (int k = 0; k < this.mLineRender.Length; k++)
			{
				this.mLineRender[k].enabled = true;
			}
		}
		if (this.mTrailRender != null)
		{
			for (int l = 0; l < this.mTrailRender.Length; l++)
			{
				this.mTrailRender[l].enabled = true;
			}
		}
		this.mPlaying = true;
	}

	/// <summary>
	/// Deactivates the object, clears existing particles and stops emission, so a later Play starts
	/// with no leftover particles.
	/// </summary>
	public void Stop()
	{
		if (this.mObject != null)
		{
			this.mObject.SetActive(false);
		}
		if (this.mParticleSystem != null)
		{
			for (int i = this.mParticleSystem.Length - 1; i >= 0; i--)
			{
				if (this.mParticleSystem[i] != null)
				{
					this.mParticleSystem[i].Clear();
					this.mParticleSystem[i].enableEmission = false;
				}
			}
		}
		if (this.mChainLightingFx != null)
		{
			this.mChainLightingFx.enabled = false;
		}
		if (this.mLineRender != null)
		{
			for (int j = 0; j < this.mLineRender.Length; j++)
			{
				if (this.mLineRender[j] != null)
				{
					this.mLineRender[j].enabled = false;
				}
			}
		}
		if (this.mTrailRender != null)
		{
			for (int k = this.mTrailRender.Length - 1; k >= 0; k--)
			{
				if (this.mTrailRender[k] != null)
				{
					this.mTrailRender[k].enabled = false;
				}
			}
		}
		this.mPlaying = false;
	}

	public void EnableEmission(bool flag)
	{
		if (this.mObject == null)
		{
			return;
		}
		if (this.mParticleSystem != null)
		{
			for (int i = this.mParticleSystem.Length - 1; i >= 0; i--)
			{
				if (this.mParticleSystem[i] != null)
				{
					this.mParticleSystem[i].enableEmission = flag;
				}
			}
		}
	}

	public void Pause()
	{
		if (this.mObject == null)
		{
			return;
		}
		if (this.mParticleSystem != null)
		{
			for (int i = this.mParticleSystem.Length - 1; i >= 0; i--)
			{
				if (this.mParticleSystem[i] != null)
				{
					this.mParticleSystem[i].Pause();
				}
			}
		}
	}

	/// <summary>
	/// Play on a paused particle system continues from where it was paused.
	/// </summary>
	public void Resume()
	{
		if (this.mObject == null)
		{
			return;
		}
		if (this.mParticleSystem != null)
		{
			for (int i = this.mParticleSystem.Length - 1; i >= 0; i--)
			{
				if (this.mParticleSystem[i] != null)
				{
					this.mParticleSystem[i].Play();
				}
			}
		}
	}

	/// <summary>
	/// The layer is stored even without an object, so LoadResourceComplete can apply it later. Only
	/// the root's layer is compared before recursing into the children.
	/// </summary>
	public override void SetLayer(int layer)
	{
		this.mLayer = layer;
		if (this.mObject == null)
		{
			return;
		}
		if (this.mObject.layer == layer)
		{
			return;
		}
		ObjectCommon.SetObjectAndChildrenLayer(this.mObject, layer);
	}

	/// <summary>
	/// Expects InstanceObject to be set. When onlyParent is false, each particle system also turns
	/// to face the target.
	/// </summary>
	public void LookAtTarget(Vector3 worldPosTarget, bool onlyParent)
	{
		this.InstanceObject.transform.LookAt(worldPosTarget);
		if (!onlyParent && this.mParticleSystem != null)
		{
			for (int i = this.mParticleSystem.Length - 1; i >= 0; i--)
			{
				this.mParticleSystem[i].transform.LookAt(worldPosTarget);
			}
		}
	}

	/// <summary>
	/// Applies only to a completed real object, and adds a LineRenderer or ChainLightingFx on first
	/// use when one is missing. A segmentFac of 0 or less updates only the target and keeps the
	/// earlier color, width and noise.
	/// </summary>
	public void SetLightningEffect(Vector3 dstPos, Transform targetTra, Vector3 offset, Color clr, float width, int segmentFac, float noiseFac)
	{
		if (this.IsCreateComplete && this.mObject != null && !this.mIsUsingFakeObject)
		{
			if (this.mLineRender == null || this.mLineRender.Length == 0)
			{
				this.mLineRender = new LineRenderer[]
				{
					this.InstanceObject.AddComponent(typeof(LineRenderer)) as LineRenderer
				};
			}
			if (this.mChainLightingFx == null)
			{
				this.mChainLightingFx = (this.InstanceObject.AddComponent(typeof(ChainLightingFx)) as ChainLightingFx);
			}
			this.mChainLightingFx.SetChainTarget(dstPos, targetTra, offset);
			if (segmentFac > 0)
			{
				this.mChainLightingFx.SetChainArg(clr, width, segmentFac, noiseFac);
			}
		}
	}

	/// <summary>
	/// Acts only while a placeholder is in use. The real effect comes from FxManager's pool or,
	/// failing that, its template, and it keeps the placeholder's layer unless that is the default
	/// layer. It then replaces the placeholder, which goes back to the fake pool, and is counted as
	/// active under the given instance's name and key.
	/// </summary>
	public void LoadResourceComplete(ParticleInstance particleInstance)
	{
		if (!this.mIsUsingFakeObject || this.InstanceObject == null)
		{
			return;
		}
		string pSName = particleInstance.PSName;
		GameObject gameObject = Singleton<FxManager>.GetInstance().GetGameObjectFromPool(pSName);
		if (gameObject == null)
		{
			bool shouldReturn;
			gameObject = Singleton<FxManager>.GetInstance().CloneFromTemplate(pSName, out shouldReturn);
		}
		if (gameObject != null)
		{
			if (this.InstanceObject.layer != CommonConst.DefaultLayer)
			{
				this.mLayer = this.InstanceObject.layer;
			}
			ObjectCommon.SetObjectAndChildrenLayer(gameObject, this.mLayer);
			GameObject gameObject2 = base.ReplaceInstanceObject(gameObject);
			Singleton<FxManager>.GetInstance().AddFakeGameObjectToPool(gameObject2);
			this.mIsUsingFakeObject = false;
			Singleton<FxManager>.GetInstance().AddActiveParticleCount(pSName, particleInstance.PSKey);
			this.IsCreateComplete = true;
			if (StatHelper.Instance().GetOpenLogDebug())
			{
				QLog.LogDebug(string.Format("ParticleInstance LoadResourceComplete name {0}  instance partical over ", pSName), new object[0]);
			}
		}
		else
		{
			QLog.LogError("Error:Load effect failed! name: {0}", new object[]
			{
				pSName
			});
		}
	}

	/// <summary>
	/// Play does nothing while mIsHide is true, so hiding also blocks later plays until the effect
	/// is unhidden.
	/// </summary>
	public void SetHideObject(bool hide)
	{
		this.mIsHide = hide;
		this.SetActive(!hide);
	}

	/// <summary>
	/// Runs the Lua callback once and then disposes it. The field is read again after Call in case
	/// the callback cleared it, as Reset does, and the hide state is reapplied afterwards.
	/// </summary>
	public void CallLuaSucCallBack()
	{
		if (this.mSucCallBack != null && !this.mSucCallBack.Equals(null))
		{
			this.mSucCallBack.Call();
			if (this.mSucCallBack != null)
			{
				this.mSucCallBack.Dispose();
				this.mSucCallBack = null;
			}
		}
		this.SetHideObject(this.mIsHide);
	}

	public void RegisterLuaSucCB(LuaFunction cb)
	{
		this.mSucCallBack = cb;
	}

	public void SetForceLoop(bool loop)
	{
		this.mFroceLoop = loop;
	}
}

/*
 * Drives one particle effect attached to a model. Create reads an AttachFxBuildInfo, chooses a
 * spawn position and a parent (bone, model transform or none) from the stick mode, and asks
 * FxManager for a ParticleInstance. The owner then calls Update each frame: once loading completes
 * it fires the Lua success callback once, counts down the play delay, and applies per-mode
 * tracking such as following the position or detaching. IsTimeOut reports when the effect may be
 * removed, and Clear hands the instance to FxManager's remove list. A null FX means there is
 * nothing to drive, and the methods check it first.
 */
using System;
using UnityEngine;

public class AttachedFX : IDisposable, IPooledObjSupporter
{
    /// <summary>
    /// Shared by all callers, so any field left unset keeps whatever the previous user wrote unless
    /// Reset is called first.
    /// </summary>
    public static AttachFxBuildInfo mStaticBuildInfo = new AttachFxBuildInfo();

    /// <summary>
    /// In this class only StaticFx changes behaviour: Create forces such an effect to loop.
    /// </summary>
    public enum TAttachedFxType
    {
        AnimFx,
        StaticFx,
        DynamicFx,
        PlayOnceFx,
        None,
    }

    [DoNotToLua]
    public ParticleInstance FX;

    // 挂接对象（骨骼或者外部位置）
    FxStickMode StickMode;
    // 生成时的位置坐标
    Vector3 SpawnPos;
    // 生成时时间
    float SpawnTime;
    // 理论过期时间
    float TimeOutDate;
    // 生成初始偏移量，这个量是固定的
    Vector3 Offset;

    float mPlayDelay; // 延迟播放的秒数，如果小于0，说明不需要延迟，正常播放
    float mPlayForwardTime; // 前置播放的秒数
    float mBreakTime; // 打断秒数，如果小于等于0，说明不会打断

    /// <summary>
    /// Set by Play and cleared only by Reset; IsTimeOut needs it true before the clock counts.
    /// </summary>
    bool mIsPlaying; // 是否已经开始播放
    bool mHasCalledLuaCB; // 是否已经调用过lua回调
	// 强制创建特效
    bool mForceCreate;
	// 是否忽略引用计数
    bool mIgnoreCount;

    // 静止角度
    Vector3 mFixedEulerAngle;

    public AttachedFX():base()
    {
        StickMode = new FxStickMode();
        Reset();
        Clear();
    }

    /// <summary>
    /// Clears timing and playback flags only; FX, StickMode, Offset and mIgnoreCount are left as
    /// they are, and Create overwrites StickMode, Offset and mIgnoreCount.
    /// </summary>
    public void Reset()
    {
        SpawnPos.Set(0, 0, 0);
        SpawnTime = 0;
        TimeOutDate = 0;

        mPlayDelay = 0;
        mPlayForwardTime = 0;
        mBreakTime = 0;

        mIsPlaying = false;
        mHasCalledLuaCB = false;
        mForceCreate = false;

        mFixedEulerAngle = Vector3.zero;
    }

    public void Dispose()
    {
        Clear();
    }

    public void Clear()
    {
        // Detaching first keeps the object from moving with, or being destroyed along with, its
        // bone or model while it waits in the remove list for DelayRemoveTime.
        if (FX != null)
        {
            if(FX.InstanceObject != null)
            {
                FX.InstanceObject.transform.parent = null;
            }

            FxManager.GetInstance().AddFxToRemoveList(FX, FX.DelayRemoveTime);
            FX = null;
        }
    }

    public bool Create(ModelData parent, AttachFxBuildInfo buildInfo)
    {
        mPlayDelay = buildInfo.PlayDelay;
        mPlayForwardTime = buildInfo.PlayForwardTime;
        mBreakTime = buildInfo.BreakTime;

        // StickMode is this object's own instance, filled through Clone; the branches below and
        // Update may change its Mode (to Follow or to Spawn).
        StickMode.Clone(buildInfo.StickMode);
        Offset = StickMode.Offset;

        mForceCreate = buildInfo.ForceCreate;
        mIgnoreCount = buildInfo.IgnoreCount;

        switch (StickMode.Mode)
        {
            // Spawn and FollowNoRotation are not parented: the effect is placed at the model
            // position plus Offset, and for FollowNoRotation Update moves it there again each
            // frame.
            case FxStickMode.TStickMode.Spawn:
            case FxStickMode.TStickMode.FollowNoRotation:
                SpawnPos = parent.GetPosition() + Offset;
                FX = FxManager.GetInstance().CreateParticleInstance(buildInfo.PSName, SpawnPos, buildInfo.FxWeight, buildInfo.SucCallBack, buildInfo.ForceCreate, buildInfo.IgnoreCount, buildInfo.IsMainRole);
                break;
            case FxStickMode.TStickMode.UserBone:
            case FxStickMode.TStickMode.UserBoneNoRotation:
                {
                    // Without a loaded model instance there are no bones, so the effect falls back
                    // to an unparented spawn at the model position plus Offset.
                    if (parent.GetInstance() == null || parent.GetInstance().InstanceObject == null)
                    {
                        SpawnPos = parent.GetPosition() + Offset;
                        FX = FxManager.GetInstance().CreateParticleInstance(buildInfo.PSName, SpawnPos, buildInfo.FxWeight, buildInfo.SucCallBack, buildInfo.ForceCreate, buildInfo.IgnoreCount, buildInfo.IsMainRole);
                    }
                    else
                    {
                        // With the bone found, the effect is parented to it with Offset;
                        // UserBoneNoRotation later overrides only its rotation in Update.
                        Transform BoneTransform = parent.GetInstance().GetBoneByName(StickMode.BoneName);
                        if (BoneTransform != null)
                        {
                            SpawnPos = Offset + BoneTransform.position;

                            FX = FxManager.GetInstance().CreateParticleInstance(buildInfo.PSName, SpawnPos, buildInfo.FxWeight, buildInfo.SucCallBack, buildInfo.ForceCreate, buildInfo.IgnoreCount, buildInfo.IsMainRole);

                            if (FX != null && !FX.Equals(null))
                            {
                                FX.Parent(BoneTransform, Offset);
                            }
                        }
                        else
                        {
                            // A missing bone turns the mode into Follow, so the effect is parented
                            // to the model root and Update gives it no per-frame work.
                            StickMode.Mode = FxStickMode.TStickMode.Follow;
                            FX = FxManager.GetInstance().CreateParticleInstance(buildInfo.PSName, SpawnPos, buildInfo.FxWeight, buildInfo.SucCallBack, buildInfo.ForceCreate, buildInfo.IgnoreCount, buildInfo.IsMainRole);
                            if (FX != null && !FX.Equals(null))
                            {
                                FX.Parent(parent.GetInstance().GetTransform(), Offset);
                            }
                        }
                    }
                    break;
                }
            case FxStickMode.TStickMode.Follow:
            case FxStickMode.TStickMode.PartFollow:
                {
                    // Follow and PartFollow need a loaded model to parent to; without it no
                    // instance is requested here, and Create returns false if FX is still null.
                    if (parent.GetInstance() != null && parent.GetInstance().InstanceObject != null)
                    {
                        FX = FxManager.GetInstance().CreateParticleInstance(buildInfo.PSName, SpawnPos, buildInfo.FxWeight, buildInfo.SucCallBack, buildInfo.ForceCreate, buildInfo.IgnoreCount, buildInfo.IsMainRole);
                        if (FX != null && !FX.Equals(null))
                        {
                            FX.Parent(parent.GetInstance().GetTransform(), Offset);
                        }
                    }
                    break;
                }
            case FxStickMode.TStickMode.BoxColiderTop:
                {
                    if (parent.GetInstance() == null || parent.GetInstance().InstanceObject == null)
                    {
                        SpawnPos = parent.GetPosition() + Offset;
                        FX = FxManager.GetInstance().CreateParticleInstance(buildInfo.PSName, SpawnPos, buildInfo.FxWeight, buildInfo.SucCallBack, buildInfo.ForceCreate, buildInfo.IgnoreCount, buildInfo.IsMainRole);
                    }
                    else
                    {
                        // 绑在顶端，和绑在骨头不完全一样，由于骨头没有信息，只能用模型上的盒子来计算一下
                        BoxCollider box = parent.GetInstance().Boxcollider;
                        if (box != null)
                        {
                            // The collider height is added to Offset itself, e.g. Offset.y 0.5
                            // with box size.y 2 puts the effect 2.5 above the model position; size
                            // is in the collider's local units, so model scale is not applied.
                            Offset.y += box.size.y;
                        }
                        SpawnPos = parent.GetPosition() + Offset;

                        FX = FxManager.GetInstance().CreateParticleInstance(buildInfo.PSName, SpawnPos, buildInfo.FxWeight, buildInfo.SucCallBack, buildInfo.ForceCreate, buildInfo.IgnoreCount, buildInfo.IsMainRole);
                        if (FX != null && !FX.Equals(null))
                        {
                            FX.Parent(parent.GetInstance().GetTransform(), Offset);
                        }
                    }
                    break;
                }
        }

        // False tells the caller no instance was obtained; the loop flag and the attach layer are
        // applied only when one exists.
        if (FX == null)
        {
            return false;
        }
        else
        {
            if (buildInfo.FxType == TAttachedFxType.StaticFx)
            {
                FX.SetForceLoop(true);
            }

            FX.SetLayer(CommonConst.AttachEffectLayer);
        }

        return true;
    }

    /// <summary>
    /// Counts the delay down by frame time. Example: PlayDelay 0.5 at 0.1 s per frame reaches zero
    /// around the fifth call; with the Reset value 0 the first call plays. While waiting, an
    /// already active instance is stopped so it does not show early.
    /// </summary>
    public void TryStartPlay(ModelData parent)
    {
        if (!mIsPlaying)
        {
            mPlayDelay -= Time.deltaTime;
            if (mPlayDelay <= 0) //该开始播放了
            {
                if (FX != null)
                {
                    // Unparented modes take the model's wanted facing once, at play time; parented
                    // modes get their rotation from the parent.
                    if (StickMode.Mode == FxStickMode.TStickMode.Spawn || StickMode.Mode == FxStickMode.TStickMode.FollowNoRotation)
                    {
                        FX.GetTransform().eulerAngles = parent.GetWantedEulerAngle();
                    }
                }

                Play();
            }
            else
            {
                if (FX != null && FX.IsActive())
                {
                    FX.Stop();
                }
            }
        }
    }

    /// <summary>
    /// CalcTimeOut must run before mPlayDelay becomes -1, because it adds the leftover delay, zero
    /// or slightly negative, to the timeout.
    /// </summary>
    void Play()
    {
        if (FX != null) FX.Play(mPlayForwardTime);
        CalcTimeOut();
        mIsPlaying = true;
        mPlayDelay = -1;
    }

    void CalcTimeOut()
    {
        if (FX != null && !FX.IsUsingFakeObject)
        {
            SpawnTime = Time.time;
            // Example: Time.time 10, leftover delay -0.02 and LifeTime 2 give TimeOutDate 11.98.
            TimeOutDate = SpawnTime + mPlayDelay + FX.LifeTime;
        }
        else
        {
            // With no instance or a fake object, TimeOutDate 0 makes IsTimeOut true as soon as
            // creation is complete and playback has started.
            TimeOutDate = 0;
        }
    }

    public bool IsTimeOut()
    {
        // A missing FX counts as timed out; otherwise the instance must have finished creating and
        // started playing before the clock is checked, so a long load or delay does not end the
        // effect early.
        return FX == null || (FX.IsCreateComplete && mIsPlaying && Time.time > TimeOutDate);
    }

    public void Update(ModelData parent)
    {
        // Nothing runs until the instance has finished creating, so the delay countdown and the
        // callback start only after loading.
        if (parent == null || FX == null || !FX.IsCreateComplete || FX.Empty())
        {
            return;
        }

        if (!mHasCalledLuaCB && FX.IsCreateComplete)
        {
            // The flag is set before the callback so any Update reached during the callback does
            // not fire it again.
            mHasCalledLuaCB = true;
            FX.CallLuaSucCallBack();
            // The script callback may remove this effect (Clear sets FX to null).
            if (FX == null)
                return;
        }

        TryStartPlay(parent);

        // Spawn, UserBone, Follow and BoxColiderTop need no per-frame work: they either stay where
        // they were placed or move with their parent transform.
        switch (StickMode.Mode)
        {
            case FxStickMode.TStickMode.Spawn:
            case FxStickMode.TStickMode.UserBone:
            case FxStickMode.TStickMode.Follow:
            case FxStickMode.TStickMode.BoxColiderTop:
                {
                    break;
                }

            case FxStickMode.TStickMode.UserBoneNoRotation:
                {
                    // Reapplies the stored world rotation every frame to cancel the bone's
                    // rotation; it stays zero unless SetRotateZ or SetAbsoluteZ recorded another.
                    FX.GetTransform().eulerAngles = mFixedEulerAngle;
                    break;
                }

            case FxStickMode.TStickMode.FollowNoRotation:
                {
                    // Position only: the rotation set at play time is kept.
                    FX.Pos = parent.GetPosition() + Offset;
                    break;
                }

            case FxStickMode.TStickMode.PartFollow:
                {
                    // This countdown runs from the first loaded frame, even while the play delay
                    // is pending. At zero the effect is unparented and the mode becomes Spawn, so
                    // it stays where it was and stops counting; a BreakTime of 0 detaches on the
                    // first frame.
                    mBreakTime -= Time.deltaTime;
                    if (mBreakTime <= 0)	// 需要解体特效
                    {
                        FX.UnParent();
                        StickMode.Mode = FxStickMode.TStickMode.Spawn;
                    }
                    break;
                }
        }
    }

    public void SetRotateZ(float angle)
    {
        if (FX != null && FX.IsInstanceObjValid())
        {
            // This Transform.Rotate overload turns about the transform's own up axis; the
            // resulting angles are stored for UserBoneNoRotation so Update keeps them.
            FX.GetTransform().Rotate(Vector3.up, angle);
            if (StickMode.Mode == FxStickMode.TStickMode.UserBoneNoRotation)
            {
                mFixedEulerAngle = FX.GetTransform().eulerAngles;
            }
        }
    }

    public void SetAbsoluteZ(float angle)
    {
        if (FX != null && FX.IsInstanceObjValid())
        {
            // Sets world yaw only, clearing any pitch and roll.
            Vector3 eulerAngle = new Vector3(0.0f, angle, 0.0f);
            FX.GetTransform().eulerAngles = eulerAngle;
            if (StickMode.Mode == FxStickMode.TStickMode.UserBoneNoRotation)
            {
                mFixedEulerAngle = eulerAngle;
            }
        }
    }

    public void LookAtTarget(Vector3 worldPosTarget, bool onlyParent)
    {
        if (FX != null && FX.IsInstanceObjValid())
        {
			FX.LookAtTarget(worldPosTarget, onlyParent);
        }
    }

    /**
     * LightningContinious 闪电连续特效
    */
    public void SetLightningEffect(Vector3 dstPos)
    {
        if (FX != null && FX.IsInstanceObjValid())
        {
            FX.SetLightningEffect(dstPos, null, Vector3.zero, Color.clear, 0f, 0, 0f);
        }
    }

     /// <summary>
     /// The four overloads differ only in whether the target is a world position or a transform
     /// plus offset, and whether colour, width, segment and noise values are given or passed as
     /// Color.clear and zeros.
     /// </summary>
     public void SetLightningEffect(Vector3 dstPos, Color clr, float width, int segmentFac, float noiseFac)
    {
        if (FX != null && FX.IsInstanceObjValid())
        {
            FX.SetLightningEffect(dstPos, null, Vector3.zero, clr, width, segmentFac, noiseFac);
        }
    }

    public void SetLightningEffect(Transform targetTra, Vector3 offset)
    {
        if (FX != null && FX.IsInstanceObjValid())
        {
            FX.SetLightningEffect(Vector3.zero, targetTra, offset, Color.clear, 0f, 0, 0f);
        }
    }
    public void SetLightningEffect(Transform targetTra, Vector3 offset, Color clr, float width, int segmentFac, float noiseFac)
    {
        if (FX != null && FX.IsInstanceObjValid())
        {
            FX.SetLightningEffect(Vector3.zero, targetTra, offset, clr, width, segmentFac, noiseFac);
        }
    }

    /** 隐藏/显示
    */
    public void SetHideObject(bool hide)
    {
        if (FX != null && FX.IsInstanceObjValid())
        {
			FX.SetHideObject(hide);
        }
    }

    /// <summary>
    /// Returns null when there is no instance.
    /// </summary>
    public GameObject GetGameobject()
    {
        if (FX != null)
        {
            return FX.InstanceObject;
        }
        return null;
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
        if (FX != null)
        {
            FX.EnableEmission(flag);
        }
    }


    // 暂停
    public void Pause()
    {
        if (FX != null)
        {
            FX.Pause();
        }
    }

    // 恢复
    public void Resume()
    {
        if (FX != null)
        {
            FX.Resume();
        }
    }
}

/*
 * Gives one model a single AnimationBase and forwards play, pause, speed, cross-fade and
 * event-registration requests to it. OnInit binds a ModelData and its Animation component; until
 * then, the full PlayAnimation overload returns false because ChangeAnimation needs the bound
 * entity. That overload fills one static AnimationData shared by all instances. It plays the clip
 * only when the current clip is breakable or no longer playing, then reports the old and new clip
 * names to the entity. Reset clears the playback state and unbinds the entity.
 */
using UnityEngine;

public class AnimManager
{
    AnimationBase mCurrAnimation = null;
    ModelData mCharacterEntity = null;

    public AnimManager()
    {
        mCurrAnimation = new AnimationBase();
    }

    ~AnimManager()
    {
        mCurrAnimation = null;
        mCharacterEntity = null;
    }
    
    public void Reset()
    {
        mCurrAnimation.Reset();
        mCharacterEntity = null;
    }

    public void OnInit(ModelData entity)
    {
        if (entity == null)
        {
            return;
        }
        mCharacterEntity = entity;
        // A null entity returns earlier and leaves any previous binding in place. Otherwise the
        // entity's Animation component replaces the old one, and the cached state is dropped.
        mCurrAnimation.Init(entity.GetInstance().ObjAnimation);
    }

    //-------------------------------------------
    static AnimationData msTmpAnimationData = new AnimationData();

    /// <summary>
    /// Returns false without playing when no entity is bound, or when the current clip is
    /// non-breakable and IsPalying still reports true. CurAnimName is read before PlayAnimation
    /// overwrites it, so the entity receives the previous name and the new one.
    /// </summary>
    private bool ChangeAnimation(ref AnimationData nextAnim)
    {
        if (mCurrAnimation != null && mCharacterEntity != null)
        {
            if (mCurrAnimation.IsBrk() || !mCurrAnimation.IsPalying())
            {
                string CurAnimName = mCurrAnimation.CurrentAnimName;
                mCurrAnimation.PlayAnimation(nextAnim);
                mCharacterEntity.OnAnimationChanged(CurAnimName, nextAnim.AnimationName);
                return true;
            }
        }
        return false;
    }

    //播放动画，默认打断当前动画.
    public bool PlayAnimation(string animName, float speedMultifer, float startTime = 0.0f,
                              WrapMode animWrapMode = WrapMode.Default, EAnimCrossFadeType fadeType = EAnimCrossFadeType.Default)
    {
        //动画参数数据：
        msTmpAnimationData.AnimationName    = animName;
        // All six fields of the shared static struct are set in this method, so nothing carries
        // over from an earlier call or another instance. Setting AnimationBrk to true means the
        // next request can interrupt this clip.
        msTmpAnimationData.AnimationBrk     = true;
        msTmpAnimationData.AnimationSpeed   = speedMultifer;
        msTmpAnimationData.StartTime = startTime;

        if (animWrapMode != WrapMode.Default)
        {
            msTmpAnimationData.AnimWrapMode = animWrapMode;
        }
        else
        {
            // Without an explicit wrap mode, ClampForever is used, so the clip holds its last
            // frame instead of stopping.
            msTmpAnimationData.AnimWrapMode = WrapMode.ClampForever;

        }

        //走默认默认还是走模型自己的设置：
        if (fadeType == EAnimCrossFadeType.Default)
        {
            // Default and True both choose cross-fading; only a fadeType other than these two
            // plays without a fade.
            msTmpAnimationData.IsCrossFade = true;
        }
        else if (fadeType == EAnimCrossFadeType.True)
        {
            msTmpAnimationData.IsCrossFade = true;
        }
        else
        {
            msTmpAnimationData.IsCrossFade = false;
        }
 
        // The ref pass avoids a copy here. AnimationBase.PlayAnimation takes the struct by value
        // and copies the fields it keeps into its own data.
        return ChangeAnimation(ref msTmpAnimationData);
    }



    //播放动画，默认打断当前动画.
    public void PlayAnimation(string animName)
    {
        if (mCurrAnimation != null)
        {
            // This overload skips the breakable check and the entity notification. It replays the
            // clip with the stored speed and wrap mode.
            mCurrAnimation.PlayAnimation(animName);
        }
    }
    //重新播放当前动画
    public void RestoreCurAnimation()
    {
        if (mCurrAnimation != null)
        {
            mCurrAnimation.RestoreCurAnimation();
        }
    }

    public float GetAnimateLength(string anim_name)
    {
        if (mCurrAnimation != null)
        {
            // Returns 0 when the clip is unknown or no component is bound.
            return mCurrAnimation.GetAnimateTime(anim_name);
        }
        return 0.0f;
    }

    public void SetAnimateCrossFade(string anim_name, float length)
    {
        if (mCurrAnimation != null)
        {
            mCurrAnimation.AnimateCrossFade(anim_name, length);
        }
    }

    public string RegisterAnimCallback(ref ModelData.AnimCBObject anim_cb)
    {
        if (mCurrAnimation != null)
        {
            // Returns the callback's key once the clip event is added, or an empty string when the
            // clip is missing.
            return mCurrAnimation.AddEvent(ref anim_cb);
        }

        return string.Empty;
    }

    public void PauseAnimation()
    {
        if (mCurrAnimation != null)
        {
            mCurrAnimation.Pause();
        }
    }

    public void ResumeAnimation()
    {
        if ( mCurrAnimation != null)
        {
            mCurrAnimation.Resume();
        }
    }

    public void SetAnimationSpeed(float speed)
    {
        if (mCurrAnimation != null)
        {
            mCurrAnimation.SetAnimationSpeed(speed);
        }
    }

}

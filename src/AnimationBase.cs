/*
 * Drives one Unity Animation component and keeps the settings of the last requested clip in
 * mCurPlayingAnimDataName, so the clip can be replayed, paused and resumed. mAnimStateEngine
 * caches the AnimationState of the current clip. Pause, Resume and SetAnimationSpeed act only
 * through that cached state, so they do nothing until a clip has been played successfully. Init
 * binds a component and drops the cached state; Reset also restores the stored settings to their
 * defaults. AddEvent attaches clip events that send the registered key to AnimationClipCallback.
 */
using UnityEngine;

public class AnimationBase
{ 
    protected Animation mAnimation = null;

    protected AnimationState mAnimStateEngine = null;

    /// <summary>
    /// Filled by PlayAnimation(AnimationData) even when the clip is missing, so RestoreCurAnimation
    /// retries the last requested name.
    /// </summary>
    protected AnimationData mCurPlayingAnimDataName = new AnimationData();

    public string CurrentAnimName
    {
        get
        {
            return mCurPlayingAnimDataName.AnimationName;
        }
        set
        {
            mCurPlayingAnimDataName.AnimationName = value;
        }
    }
    

    public AnimationBase()
    {

    }

    public void Init(Animation anim)
    {
        // The cached state belongs to the previous component, so it must be dropped before the new
        // component is used.
        mAnimStateEngine = null;
        mAnimation = anim;
    }

    public void Reset()
    {
        mCurPlayingAnimDataName.Reset();
        mAnimation = null;
        mAnimStateEngine = null;
    }

    public void Pause()
    {
        if (mAnimStateEngine == null)
        {
            return;
        }
        // Speed 0 freezes the clip at its current time. Resume restores the stored speed rather
        // than 1.
        mAnimStateEngine.speed = 0;
    }

    public void Resume()
    {
        if (mAnimStateEngine == null)
        {
            return;
        }
        mAnimStateEngine.speed = mCurPlayingAnimDataName.AnimationSpeed;
    }

    public void SetAnimationSpeed(float speed)
    {

        if (mAnimStateEngine == null)
        {
            return;
        }
        mAnimStateEngine.speed = speed;
        // The new speed is also stored, so a later Resume returns to it instead of the speed given
        // when the clip started.
        mCurPlayingAnimDataName.AnimationSpeed = speed;

    }

    //新版播放动画
    public bool PlayAnimation(AnimationData animName)
    {

        bool bAnimationExist = true;
        // For a missing clip, the cached state is cleared, so Pause, Resume and speed changes do
        // nothing and IsPalying reports false. The name and settings are still stored below, and
        // the method returns false.
        if (!CheckAnimation(animName.AnimationName))
        {
            bAnimationExist = false;
            mAnimStateEngine = null;
        }
        else
        {  
            // The state is looked up again only when the name changes or no state is held; a repeat
            // of the same clip reuses it.
            if (mAnimStateEngine == null || mCurPlayingAnimDataName.AnimationName != animName.AnimationName)
            {
                mAnimStateEngine = mAnimation[animName.AnimationName];
            }

            mAnimStateEngine.speed = animName.AnimationSpeed;
            mAnimStateEngine.wrapMode = animName.AnimWrapMode;
            // normalizedTime is a fraction of the clip length, so a StartTime of 0.5 on a 2 s clip
            // starts playback at 1 s.
            mAnimStateEngine.normalizedTime = animName.StartTime;

            //第一次播放的时候不进行插值
            if (string.IsNullOrEmpty(mCurPlayingAnimDataName.AnimationName))
            {
                mAnimation.Play(animName.AnimationName);
            }
            else if (animName.IsCrossFade == false)
            {
                mAnimation.Play(animName.AnimationName);
            }
            else
            {
                // The cross-fade length is fixed at 0.3 seconds here; AnimateCrossFade lets a
                // caller choose the length.
                mAnimation.CrossFade(animName.AnimationName, 0.3f);
            }

        }

        // IsCrossFade and StartTime are not copied into the stored settings; only wrap mode, break
        // flag, name and speed are kept.
        mCurPlayingAnimDataName.AnimWrapMode = animName.AnimWrapMode;
        mCurPlayingAnimDataName.AnimationBrk = animName.AnimationBrk;
        mCurPlayingAnimDataName.AnimationName = animName.AnimationName;
        mCurPlayingAnimDataName.AnimationSpeed = animName.AnimationSpeed;
        return bAnimationExist;
    }

    //重播当前动画
    public void PlayAnimation(string animName)
    {
        // Also records the name and fetches the clip's state again. It reuses the stored speed and
        // wrap mode rather than taking new ones.
        if (CheckAnimation(animName))
        {
            mCurPlayingAnimDataName.AnimationName = animName;
            mAnimStateEngine = mAnimation[animName];
            mAnimStateEngine.speed = mCurPlayingAnimDataName.AnimationSpeed;
            mAnimStateEngine.wrapMode = mCurPlayingAnimDataName.AnimWrapMode;
            if (mCurPlayingAnimDataName.IsCrossFade == false)
            {
                mAnimation.Play(animName); 
            }
            else
            {
                mAnimation.CrossFade(animName, 0.3f);
            }
 
        }
    }

    public void RestoreCurAnimation()
    {
        PlayAnimation(mCurPlayingAnimDataName.AnimationName);
    }

    public bool CheckAnimation(string animName)
    {
        // Unity's Animation indexer returns null for a name that has no state, which is how a
        // missing clip is detected.
        return (mAnimation != null && mAnimation[animName] != null);
    }

    public bool IsPalying()
    {
        // A nonzero state time counts as playing even when isPlaying is false. While that holds, a
        // non-breakable clip blocks AnimManager.ChangeAnimation.
        return (mAnimation != null && mAnimStateEngine != null && (mAnimStateEngine.time != 0 || mAnimation.isPlaying));
    }

    public bool IsBrk()
    {
        return mCurPlayingAnimDataName.AnimationBrk;
    }

    public bool IsReady()
    {
        return (mAnimation != null);
    }

    public bool ChangeCurAnimWrapMode(WrapMode wrapMode)
    {
        if (mAnimStateEngine != null)
        {
            mAnimStateEngine.wrapMode = wrapMode;
            return true;
        }

        return false;
    }

    public bool AddClip(AnimationClip animClip, string animName)
    {
        if (mAnimation == null || animClip == null || string.IsNullOrEmpty(animName))
        {
            return false;
        }

        mAnimation.AddClip(animClip, animName);

        return true;
    }

    public string AddEvent(ref ModelData.AnimCBObject anim_cb)
    {
        if (!CheckAnimation(anim_cb.anim_name))
        {
            return string.Empty;
        }

        AnimationClip clip = mAnimation.GetClip(anim_cb.anim_name);
        if (clip == null)
        {
            return string.Empty;
        }

        string key = anim_cb.key;

        AnimationEvent animEvent = new AnimationEvent();
        animEvent.functionName = "AnimationClipCallback";
        animEvent.stringParameter = key;
        // anim_time is a fraction of the clip length: 0.5 on a 2 s clip fires at 1 s. The event is
        // sent by message to AnimationClipCallback with the key as argument, and
        // DontRequireReceiver avoids an error when no component handles it. Each call adds one
        // more event to the clip.
        animEvent.time = anim_cb.anim_time * clip.length;
        animEvent.messageOptions = SendMessageOptions.DontRequireReceiver;
        clip.AddEvent(animEvent);

        return key;
    }

    public float GetAnimateTime(string anim_name)
    {
        if (!CheckAnimation(anim_name))
        {
            return 0.0f;
        }

        if (string.IsNullOrEmpty(anim_name))
        {
            return 0.0f;
        }

        AnimationClip clip = mAnimation.GetClip(anim_name);
        if (clip == null)
        {
            return 0.0f;
        }

        return clip.length;
    }

    public void AnimateCrossFade(string anim_name, float length)
    {
        if (!CheckAnimation(anim_name))
        {
            return;
        }

        mAnimation.CrossFade(anim_name, length);
    }
}

/*
 * Holds the settings of one clip request. Reset gives no name, breakable, speed 1, default wrap
 * mode, no cross-fade and start time 0, whereas a fresh instance has speed 0 and AnimationBrk
 * false.
 */
using UnityEngine;

public struct AnimationData
{
    public string AnimationName;
    public bool AnimationBrk;	//新动画打断当前正在播放的动画
    public float AnimationSpeed;
    public WrapMode AnimWrapMode; //循环方式
    public bool IsCrossFade; //是否插值
    public float StartTime;


    public void Reset()
    {
        AnimationName = null;
        AnimationBrk = true;
        AnimationSpeed = 1.0f;
        AnimWrapMode = WrapMode.Default;
        IsCrossFade = false;
        StartTime = 0.0f;
    }
}

/*
 * Settings bundle that AttachedFX.Create reads when it spawns an attached particle effect:
 * resource name, stick mode, timing, weight, Lua success callback and creation flags. Reset lets
 * one instance be refilled and reused.
 */
using System;
using UnityEngine;
using LuaInterface;

public class AttachFxBuildInfo
{
    public string PSName;
    public FxStickMode StickMode;
    public AttachedFX.TAttachedFxType FxType;
    public float PlayDelay;
    public float PlayForwardTime;
    public float BreakTime;
    public FxWeight FxWeight;
    public LuaFunction SucCallBack;
    public bool ForceCreate = false;
    public bool IgnoreCount = false;
    public bool IsMainRole = false;

    /// <summary>
    /// Fields keep C# defaults until Reset runs, so a fresh instance has FxType AnimFx, the first
    /// enum member, while Reset sets None.
    /// </summary>
    public AttachFxBuildInfo()
    {
        StickMode = new FxStickMode();
    }

    public void Reset()
    {
        PSName = String.Empty;
        StickMode.Reset();
        FxType = AttachedFX.TAttachedFxType.None;
        PlayDelay = 0;
        PlayForwardTime = 0;
        BreakTime = 0;
        FxWeight = FxWeight.DestroyOnLoad;
        SucCallBack = null;
        ForceCreate = false;
        IgnoreCount = false;
        IsMainRole = false;
    }
}

/*
 * Tests that bind C# classes into the shared Lua state and drive them from Lua. Each test
 * registers the wrap classes it needs through Register, runs script through the LuaScriptMgr
 * singleton, and checks the C# objects or the values that Eval reads back.
 */
using System;
using LuaInterface;
using Xunit;

public class LuaBindingTests : IDisposable
{
    readonly LuaScriptMgr mgr;

    public LuaBindingTests()
    {
        // Reset runs here and again in Dispose, so each test's use of the shared player loop is
        // bracketed on both sides.
        UnityEngine.PlayerLoop.Reset();
        mgr = LuaScriptMgr.Instance;
    }

    public void Dispose() { UnityEngine.PlayerLoop.Reset(); }

    /// <summary>
    /// Wraps run inside BeginModule(null), the global table, optionally nested one module deeper;
    /// the EndModule calls mirror the Begin calls in reverse, so passing "HardWareQuality" exposes
    /// the type as HardWareQuality.QualityInfo.
    /// </summary>
    void Register(Action<LuaState> wrap, string module = null)
    {
        LuaState L = mgr.lua;
        L.BeginModule(null);
        if (module != null) L.BeginModule(module);
        wrap(L);
        if (module != null) L.EndModule();
        L.EndModule();
    }

    /// <summary>
    /// The "return " prefix makes an expression yield its value; only the first result is kept, so
    /// Eval("info") gives the C# object behind the Lua variable.
    /// </summary>
    object Eval(string expr) { return mgr.DoString("return " + expr)[0]; }

    [Fact]
    public void VisualPropertyInfoIsBuiltFromLua()
    {
        Register(VisualPropertyInfoWrap.Register);
        mgr.DoString(@"
            info = VisualPropertyInfo.New()
            info:addPartElement('head', 'nan_zhanshi_t_1_mesh', 'nan_zhanshi_1_mat')
            info:addPartElement('Body', 'nan_zhanshi_s_1_mesh', 'nan_zhanshi_1_mat')
            info:addPartElement('weapon', 'nan_zhanshi_w_1_mesh', 'nan_zhanshi_1_mat')
            info:setBoneAndAnim('nan_zhanshi_bone', 'nan_zhanshi_anim')");
        var info = (VisualPropertyInfo)Eval("info");
        Assert.Equal("nanzhanshi", info.GetRawRoleType());
        Assert.Equal(3.0, Convert.ToDouble(Eval("info.partCount")));
        Assert.Equal("BoneName = nan_zhanshi_bone", Eval("info:GetInfo()"));
        Assert.Equal("nan_zhanshi_anim", info.animName);
    }

    [Fact]
    public void GlobalWindIsDrivenFromLua()
    {
        Register(GlobalWindManagerWrap.Register);
        mgr.DoString(@"
            wind = GlobalWindManager.CreateGlobalWindManager()
            wind:SetArg(2, 3, 0.5, {x = 1, y = 0, z = 0, w = 0.25})
            wind:SetVectorColorWindArg(0.2, 0.4)");
        var wind = (GlobalWindManager)Eval("wind");
        // A second call to the creator must give the same instance.
        Assert.Same(wind, Eval("GlobalWindManager.CreateGlobalWindManager()"));
        Assert.Equal(2f, wind.VeterxColorWindFrequency);
        Assert.Equal(0.25f, wind.BaseVeterxColorWind.w);
        Assert.Equal(0.4f, wind.VeterxColorBranchIntensity);
        mgr.DoString("wind:OpenGlobalWind(false)");
        Assert.False(wind.enabled);
        Assert.False(wind.OpenWind);
    }

    [Fact]
    public void QualityInfoIsReadAndSetFromLua()
    {
        Register(HardWareQualityWrap.Register);
        Register(HardWareQuality_QualityInfoWrap.Register, "HardWareQuality");
        // The camera is tagged MainCamera so that the far clip of 300 set from Lua can be checked
        // on it.
        var cam = new UnityEngine.GameObject("cam").AddComponent<UnityEngine.Camera>();
        cam.tag = "MainCamera";
        var r = mgr.DoString(@"
            local q = HardWareQuality.QualityInfo.New()
            q.mCameraClipFar = 300
            q.mTargetFrameRate = 45
            HardWareQuality.SetHighQualityInfo(q)
            HardWareQuality.SetPlayerQualityLevel(5)
            local info = HardWareQuality.GetQualityInfo()
            return info.mCameraClipFar, HardWareQuality.GetTargetFrameRate(), HardWareQuality.GetPlayerQualityLevel(), HardWareQuality.mLowQuality.mTargetFrameRate");
        Assert.Equal(300.0, Convert.ToDouble(r[0]));
        Assert.Equal(45.0, Convert.ToDouble(r[1]));
        Assert.Equal((double)HardWareQuality.QualityLevelType.High, Convert.ToDouble(r[2]));
        Assert.Equal(30.0, Convert.ToDouble(r[3]));
        Assert.Equal(300f, cam.farClipPlane);
        // The quality settings are static and outlive the test, so the high-quality info and the
        // level are put back.
        HardWareQuality.mHighQuality = new HardWareQuality.QualityInfo();
        HardWareQuality.SetPlayerQualityLevel(0);
    }

    [Fact]
    public void UluaTestHelpCallsALuaFunctionOnce()
    {
        // The first result of the chunk is the counting function; the global calls shows how many
        // times C# invoked it.
        var f = (LuaFunction)mgr.DoString("calls = 0 return function() calls = calls + 1 end")[0];
        UluaTestHelp.Instance.TestFunCallBack(f);
        Assert.Equal(1.0, Convert.ToDouble(Eval("calls")));
    }
}

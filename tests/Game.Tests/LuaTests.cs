using System;
using LuaInterface;
using Xunit;

public class LuaBindingTests : IDisposable
{
    readonly LuaScriptMgr mgr;

    public LuaBindingTests()
    {
        UnityEngine.PlayerLoop.Reset();
        mgr = LuaScriptMgr.Instance;
    }

    public void Dispose() { UnityEngine.PlayerLoop.Reset(); }

    void Register(Action<LuaState> wrap, string module = null)
    {
        LuaState L = mgr.lua;
        L.BeginModule(null);
        if (module != null) L.BeginModule(module);
        wrap(L);
        if (module != null) L.EndModule();
        L.EndModule();
    }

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
    public void WrongArgumentsRaiseLuaErrorsThatPcallCatches()
    {
        Register(VisualPropertyInfoWrap.Register);
        var r = mgr.DoString(@"
            local info = VisualPropertyInfo.New()
            local ok1, e1 = pcall(function() info:setBoneAndAnim('bone') end)
            local ok2, e2 = pcall(function() VisualPropertyInfo.New(1) end)
            local ok3, e3 = pcall(function() info.setBoneName({}, 'x') end)
            return ok1, ok2, ok3, tostring(e2)");
        Assert.Equal(false, r[0]);
        Assert.Equal(false, r[1]);
        Assert.Equal(false, r[2]);
        Assert.Contains("VisualPropertyInfo", (string)r[3]);
        var ex = Assert.ThrowsAny<Exception>(() => mgr.DoString("error('boom')"));
        Assert.Contains("LuaScriptException", ex.ToString());
    }

    [Fact]
    public void DottedTableLookupReadsNestedConfigValues()
    {
        mgr.DoString("ConfigTable = { EngineModule = { http_thread = 3, name = 'x' }, flag = 1 }");
        LuaTable config = mgr.GetLuaTable("ConfigTable");
        Assert.Equal(3.0, config["EngineModule.http_thread"]);
        Assert.Equal("x", config["EngineModule.name"]);
        Assert.Equal(1.0, config["flag"]);
        Assert.Null(config["EngineModule.missing"]);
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
        Assert.Same(wind, Eval("GlobalWindManager.CreateGlobalWindManager()"));
        Assert.Equal(2f, wind.VeterxColorWindFrequency);
        Assert.Equal(0.25f, wind.BaseVeterxColorWind.w);
        Assert.Equal(0.4f, wind.VeterxColorBranchIntensity);
        mgr.DoString("wind:OpenGlobalWind(false)");
        Assert.False(wind.enabled);
        Assert.False(wind.OpenWind);
    }

    [Fact]
    public void CookieStoreIsWrittenAndReadBackFromLua()
    {
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cookie" + Guid.NewGuid().ToString("N"));
        UnityEngine.Application.SetPersistentDataPath(dir);
        try
        {
            Register(CookieManagerSpace_CookieManagerWrap.Register, "CookieManagerSpace");
            var r = mgr.DoString(@"
                local c = CookieManagerSpace.CookieManager.GetInstance()
                local first = c:CreateCookie('model_a', 'md5a')
                local second = c:CreateCookie('model_b', 'md5b')
                c:WriteAllCookie('model_c,cloud_c,local_c|bad|model_a,cloud_a,local_a')
                return first, second, c:GetCookiePath()");
            Assert.Equal(false, r[0]);      // the store had to be created first
            Assert.Equal(true, r[1]);
            var store = CookieManagerSpace.GameUtils.BinnaryReadDictionary<CookieManagerSpace.ContentEntry>((string)r[2]);
            Assert.Equal(new[] { "model_a", "model_b", "model_c" }, new System.Collections.Generic.SortedSet<string>(store.Keys));
            Assert.Equal("md5b", store["model_b"].value);
            Assert.Equal("cloud_c", store["model_c"].value_cloud);
            Assert.Equal("local_a", store["model_a"].value_local);
            Assert.Null(store["model_a"].value);     // a rewrite replaces the whole entry
        }
        finally
        {
            UnityEngine.Application.SetPersistentDataPath(null);
            if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void QualityInfoIsReadAndSetFromLua()
    {
        Register(HardWareQualityWrap.Register);
        Register(HardWareQuality_QualityInfoWrap.Register, "HardWareQuality");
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
        HardWareQuality.mHighQuality = new HardWareQuality.QualityInfo();
        HardWareQuality.SetPlayerQualityLevel(0);
    }

    [Fact]
    public void UluaTestHelpCallsALuaFunctionOnce()
    {
        var f = (LuaFunction)mgr.DoString("calls = 0 return function() calls = calls + 1 end")[0];
        UluaTestHelp.Instance.TestFunCallBack(f);
        Assert.Equal(1.0, Convert.ToDouble(Eval("calls")));
    }
}

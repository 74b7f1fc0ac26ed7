/*
 * Drives the game's startup through GameStart. Each test prepares the served files and the config
 * reply, then launches and steps frames until main.lua starts or the update flow reports an error.
 * It then checks the recorded update states, the requests the server received, the loading panel's
 * labels and the files written to the persistent folder. NoUpdate is the state sequence for a
 * reply that asks for no download, and AssertUpdated checks a downloaded file against the served
 * copy and ResService's records. Each test builds its own GameStart and disposes it through using.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The program's own start (xClientProxy on "GameMain" under the player loop)
// against the update server stand-in on 127.0.0.1, through the update flow to main.lua.
public class StartupTests
{
    /// <summary>
    /// Compared whole against g.States, so an extra, missing or reordered state fails the test.
    /// </summary>
    static readonly string[] NoUpdate = { "ShowLoadingPanel", "FirstTimeGame", "ConfigRequest", "UpdateFinish" };

    /// <summary>
    /// Lowercase hex MD5 of the whole file, the form compared with ResService's stored md5 and
    /// written into the manifest below.
    /// </summary>
    static string Md5(string file) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(file))).ToLower();

    /// <summary>
    /// For each relative path, the persistent copy must equal the served text, and ResService must
    /// hold version 2 and the persistent copy's md5 under the path with a leading slash.
    /// </summary>
    static void AssertUpdated(GameStart g, params string[] files)
    {
        foreach (string f in files)
        {
            string got = Path.Combine(g.Persistent, f);
            Assert.Equal(File.ReadAllText(Path.Combine(g.ServerDir, f)), File.ReadAllText(got));
            Assert.Equal(2, ResService.Instance.GetLocalResVersion("/" + f));                 // the DB version raised
            Assert.Equal(Md5(got), ResService.Instance.GetUpdateFileInfo<string>("/" + f, "md5"));
        }
        // Checked after the loop, so the client's overall local version is asserted even when no
        // file is given.
        Assert.Equal(2, ClientInfo.localResVersion);
    }

    [Fact]
    public void NoUpdateReloadsAndStartsMainLuaWithEveryWrapRegistered()
    {
        using var g = new GameStart();
        LuaBinder.Bind(null);                                   // the wraps it names, with their modules
        // Snapshot taken before launch: its count drives the checks below as registration empties
        // the dictionary, and each key's declaring type and value build the Lua path checked at
        // the end.
        var wraps = LuaBinder.binder_delgate_dic.ToList();
        g.Launch();
        g.RunFrames(2);                                         // frame 1 waits, frame 2 is FirstInit
        // After FirstInit the dictionary is empty; the wraps come back only when Init binds them
        // in the next frame.
        Assert.Empty(LuaBinder.binder_delgate_dic);
        g.RunFrames(1);                                         // frame 3: Init binds, FrameRegister takes 5
        Assert.Equal(wraps.Count - 5, LuaBinder.binder_delgate_dic.Count);
        g.RunFrames(1);
        // Five more per frame: with N wraps, N-5 remain after frame 3 and N-10 after frame 4.
        Assert.Equal(wraps.Count - 10, LuaBinder.binder_delgate_dic.Count);
        // Registration is still in progress, so main.lua's start() has not run yet.
        Assert.False(g.LuaStarted);

        g.RunUntil(() => g.LuaStarted, "main.lua start()");
        Assert.Equal(NoUpdate, g.States);
        Assert.Contains("xClientProxy_Reload_begin", g.Log);
        // The first request is the config request, carrying channel, platform, local res version 1
        // and level 40; the pattern anchors only this prefix, so later parameters may vary.
        Assert.Matches(@"^/mobile_config\.txt\?ditch_name=standin&os_type=android&local_res_version=1&level=40&", g.Requests[0]);
        Assert.True(UILoadPanel.Instance.IsShowComplete && UILoadPanel.Instance.IsProcessEnd);
        Assert.True(ShaderManager.GetInstance().CheckAllShaderLoadComplete());
        foreach (string shader in new[] { "T1/Default", "T1/ModelEffect/MotionBlur", "T1/ModelEffect/ProjectorLight", "T1/ModelEffect/ProjectorMultiply",
                 "T1/ModelEffect/RawModel", "T1/Particles/Additive", "T1/ScreenEffect/BlurScreen_Effect_Shader", "T1/ScreenEffect/GrayScreen_Effect_Shader",
                 "T1/ScreenEffect/MotionBlurScreen_Effect_Shader", "T1/ScreenEffect/RedScreen_Effect_Shader", "T1/ScreenEffect/TwirlScreen_Effect_Shader", "T1/UI/UIHeadMask" })
            Assert.Equal(shader, ShaderManager.GetInstance().FindShader(shader).name);       // the shader bundle holds every name looked up
        Assert.Equal("UI Root", GameUIManager.instance.uiRoot.name);

        // RegisterAll finished the rest: every class LuaBinder names is in Lua, in its module.
        Assert.True(LuaBinder.register_over);
        foreach (var w in wraps)
        {
            // The register method's declaring type ends in four extra characters that are cut off.
            // For a module, its name plus one separator character is dropped: type
            // UnityEngine_GameObjectWrap in module UnityEngine gives UnityEngine.GameObject.
            string name = w.Key.Method.DeclaringType.Name;
            name = name.Substring(0, name.Length - 4);
            string path = w.Value == null ? name : w.Value + "." + name.Substring(w.Value.Length + 1);
            // The path is the assertion message, so a class missing in Lua is named on failure.
            Assert.True(g.Lua("return " + path + " ~= nil") is true, path);
        }

        // update() each frame; the other globals the C# calls were read.
        double before = Convert.ToDouble(g.Lua("return frame_count"));
        // Three frames must raise frame_count by exactly three, one update() per frame.
        g.RunFrames(3);
        Assert.Equal(before + 3, Convert.ToDouble(g.Lua("return frame_count")));
        Assert.True(g.Lua("return ui_manager_created") is true);
        // The MainRole skin quality and the cache times on the next line were read by C# from Lua
        // during the start.
        Assert.Equal(SkinQuality.Bones2, ModelDataManager.GetInstance().mSkinQualityConfig["MainRole"]);
        Assert.Equal((5.0, 5.0), (UIResourceManager.ResCacheTime, UIResourceManager.IconCacheTime));   // engineconfig.lua's
        // Through the wrap, GetClassType returns the C# type, and tostring gives its full name.
        Assert.Equal("UnityEngine.GameObject", g.Lua("return tostring(UnityEngine.GameObject.GetClassType())"));

        // Unload policy: a memory warning (latched) and a weight past the threshold both unload and collect.
        GameObject.Find("GameMain").SendMessage("GetMemWarning");
        Assert.True(xClientProxy.mGetMemWarning);
        // Adding the threshold as weight carries the accumulated weight past it, the second
        // trigger for unloading.
        CommonProxy.UnloadUnusedAssets(xClientProxy.mNeedUnloadUnusedAssetsThreshold);
        g.RunFrames(1);
        // The next update does the unload and collect and logs it.
        Assert.Contains("xClientProxy update do UnloadUnusedAssets and GC", g.Log);

        // The device facade from Lua: the platform, what the start read, the device stand-in's answers.
        Assert.Equal("android|1|40|true|" + g.Persistent + "/a.txt", g.Lua(@"local d = XDevice.GetInstance()
            return d:GetPlatForm()..'|'..d:GetLocalResVersion()..'|'..d:GetResLevel()..'|'..tostring(d:isWifiConnected())..'|'..d:getWriteablePath('a.txt')"));

        // Quit: Lua Stop, then the services stop.
        PlayerLoop.SendApplicationQuit();
        // stopped is a global that main.lua's Stop sets, so this shows Lua was stopped on quit.
        Assert.True(g.Lua("return stopped") is true);
        Assert.Contains("xClientProxy_OnQuitGame_end", g.Log);
    }

    [Fact]
    public void AgilePackageDownloadsTheRemainingFilesSilentlyAndBecomesFull()
    {
        // An agile package updated to version 2: the remain list names two files that only the new manifest lists.
        using var g = new GameStart("mobile_config_update.txt");
        // Level 0 in the packaged level file sets up the agile package this test starts from.
        File.WriteAllText(Path.Combine(g.Streaming, "version/level.txt"), "0");
        string[] remain = { "misc/extra.txt", "misc/extra2.txt" };
        // Each remaining file's content is its own path plus a newline, compared later in the
        // persistent folder.
        foreach (string f in remain) g.ServerFile(f, f + "\n");
        string manifest = Path.Combine(g.ServerDir, "version/remote/android_remote_file.json");
        // Replaces the manifest's opening brace with a brace and one comma-terminated entry per
        // remaining file, so the old entries follow unchanged.
        File.WriteAllText(manifest, "{" + string.Concat(remain.Select(f => "\"/" + f + "\": {\"md5\": \"" + Md5(Path.Combine(g.ServerDir, f)) +
            "\", \"size\": 16, \"version\": 2},")) + File.ReadAllText(manifest).Substring(1));
        g.ServerFile("version/remote/android_remain_file.json", "[\"/misc/extra.txt\", \"/misc/extra2.txt\"]");
        string config = Path.Combine(g.ServerDir, "mobile_config_update.txt");
        // The reply carries each list's md5 and size; both are rewritten so they agree with the
        // files now served.
        foreach (string list in new[] { "remote", "remain" })
        {
            string file = Path.Combine(g.ServerDir, "version/remote/android_" + list + "_file.json");
            string reply = Regex.Replace(File.ReadAllText(config), "\"" + list + "_file_md5\": \"\\w+\"", "\"" + list + "_file_md5\": \"" + Md5(file) + "\"");
            File.WriteAllText(config, Regex.Replace(reply, "\"" + list + "_file_size\": \\d+", "\"" + list + "_file_size\": " + new FileInfo(file).Length));
        }
        g.StartGame();

        // The remaining files download with no further step from the test, and the package becomes
        // full once they are in.
        g.RunUntil(() => ClientInfo.IsFullPackage, "the full package");
        foreach (string f in remain)
        {
            Assert.Equal(f + "\n", File.ReadAllText(Path.Combine(g.Persistent, f)));
            Assert.Equal(2, ResService.Instance.GetLocalResVersion("/" + f));
            // Each was requested with the new version 2 as its v parameter.
            Assert.Contains("/" + f + "?v=2", g.Requests);
        }
    }

    [Fact]
    public void FileDiffUpdateDownloadsChecksAndRaisesVersions()
    {
        using var g = new GameStart("mobile_config_update.txt");
        g.Launch();
        var texts = new List<string>();
        // The progress label is read every frame while waiting, so the download text that is shown
        // only for a while is captured.
        g.RunUntil(() => { texts.Add(GameStart.PanelText("_processLabel")); return g.LuaStarted; }, "main.lua start()");

        Assert.Equal(new[] { "ShowLoadingPanel", "FirstTimeGame", "ConfigRequest", "FileDownload", "UpdateFinish" }, g.States);
        AssertUpdated(g, "misc/news.txt", "misc/notice.txt");
        Assert.True(File.Exists(Path.Combine(g.Persistent, "version/remote/android_remote_file.json")));
        Assert.Contains(g.Requests, r => r == "/misc/news.txt?v=2");
        // Either decimal separator is accepted in the sizes and speed.
        Assert.Contains(texts, t => t != null && Regex.IsMatch(t, @"^\[b\]Downloaded \d+[.,]\d\dM/\d+[.,]\d\dM, speed: \d+[.,]\d\dKB/s$"));
    }

    [Fact]
    public void ZipUpdateIsExtractedIntoTheWritableFolder()
    {
        using var g = new GameStart("mobile_config_zip.txt");
        g.StartGame();

        Assert.Equal(new[] { "ShowLoadingPanel", "FirstTimeGame", "ConfigRequest", "FileDownload", "FileExtract", "UpdateFinish" }, g.States);
        // The downloaded zip stays in the persistent pack folder after its files are extracted.
        Assert.True(File.Exists(Path.Combine(g.Persistent, "pack/update_2.zip")));
        AssertUpdated(g, "misc/news.txt", "misc/notice.txt");
    }

    [Fact]
    public void Md5MismatchEndsInUpdateErrorAndFocusStartsAgain()
    {
        using var g = new GameStart("mobile_config_update.txt");
        string good = File.ReadAllText(Path.Combine(g.ServerDir, "misc/news.txt"));
        // Serves altered content while the manifest still lists the good file's md5.
        g.ServerFile("misc/news.txt", "tampered\n");
        g.Launch();
        g.RunUntil(() => UpdateControllerEx.Instance.IsUpdateError(), "UpdateError");

        Assert.Equal("[b]File check failed   error code(31)", GameStart.PanelText("_tipsLabel"));
        Assert.Equal(4, g.Requests.Count(r => r.StartsWith("/misc/news.txt")));   // first try and 3 retries
        // A file that failed its check is not left in the persistent folder.
        Assert.False(File.Exists(Path.Combine(g.Persistent, "misc/news.txt")));
        g.RunFrames(10);
        Assert.True(UpdateControllerEx.Instance.IsUpdateError());               // left only on focus

        // The good file is served again before focus returns, so the restarted flow succeeds.
        g.ServerFile("misc/news.txt", good);
        PlayerLoop.SendApplicationFocus(true);
        g.RunUntil(() => g.LuaStarted, "main.lua start()");
        // The first four states are the first run up to FileDownload; the restart follows
        // UpdateError.
        Assert.Equal(new[] { "UpdateError", "FirstTimeGame", "ConfigRequest", "FileDownload", "UpdateFinish" }, g.States.Skip(4));
        AssertUpdated(g, "misc/news.txt", "misc/notice.txt");
    }

    [Fact]
    public void ForceUpdateEndsInTheSdkErrorUnlessTheUpdateWaitsForLogin()
    {
        // The same reply runs twice, differing only in update_after_login, each time with its own
        // GameStart.
        foreach (bool afterLogin in new[] { false, true })
        {
            using var g = new GameStart();
            // force_update 2 with a market URL as the update address.
            string reply = File.ReadAllText(Path.Combine(g.ServerDir, "mobile_config.txt")).Replace("force_update = 0", "force_update = 2")
                .Replace("android_update_url = \"\"", "android_update_url = \"market://details?id=game\"");
            g.ServerFile("mobile_config.txt", afterLogin ? reply.Replace("update_after_login = 0", "update_after_login = 1") : reply);
            g.Launch();
            g.RunUntil(() => g.LuaStarted || UpdateControllerEx.Instance.IsUpdateError(), "the end of the update flow");
            Assert.Equal(afterLogin, g.LuaStarted);                 // after login: the update is skipped
            if (!afterLogin)
            {
                // Without waiting for login, the flow stops at error code 21 and main.lua never
                // starts.
                Assert.EndsWith("error code(21)", GameStart.PanelText("_tipsLabel"));
                continue;
            }
            // After login Lua opens the loading screen's force-update dialog: a tap on its button (160 virtual pixels
            // wide, 80 below the middle; screen pixels are 9/8 of them), near its right end, opens the reply's update URL.
            g.Lua("UILoadPanel.Instance:ShowForceUpdateButton(true, true)");
            // The screen's middle is (640, 360). 80 virtual pixels below is 90 screen pixels, so y
            // is 270. The button's right end is 90 screen pixels right of the middle, at x 730, so
            // x 718 lands just inside it.
            UICamera.Press(new Vector2(718, 270));
            UICamera.Release();
            Assert.Contains("Application.OpenURL: market://details?id=game", g.Log);
        }
    }

    [Fact]
    public void NoReplyResendsThenEndsInTheRequestError()
    {
        // Silent withholds the replies; half-second frames let the resend timers elapse within the
        // 300-frame limit.
        using var g = new GameStart { Silent = true, FrameTime = 0.5f };
        g.Launch();
        g.RunUntil(() => UpdateControllerEx.Instance.IsUpdateError(), "UpdateError", 300);

        Assert.Equal(new[] { "ShowLoadingPanel", "FirstTimeGame", "ConfigRequest", "UpdateError" }, g.States);
        Assert.Equal(5, Regex.Matches(g.Log, @"send_url http://127\.0\.0\.1:\d+/mobile_config\.txt\?").Count);  // url, url2 after 1 s, 3 resends
        // The requests still reached the server; only the replies were missing.
        Assert.NotEmpty(g.Requests);
        Assert.Equal("[b]Update request failed, check the network   error code(20)", GameStart.PanelText("_tipsLabel"));
        Assert.False(g.LuaStarted);
    }
}

using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Sound, and voice, push and location (on the SDK and device stand-ins), from Lua through the real bindings
// after the program has started.
public class SoundVoiceTests
{
    /// <summary>
    /// Starts the program with sound bundles sound/scene/battle (1 s), sound/ui/click (1 s) and sound/ui/hit (0.5 s),
    /// each a WAV clip named after the bundle's last path segment.
    /// </summary>
    static GameStart Start()
    {
        var g = new GameStart();
        string local = Path.Combine(g.Streaming, "pack/rawpack/local_res.json");
        var manifest = (JsonObject)JsonNode.Parse(File.ReadAllText(local));
        foreach (var (name, seconds) in new[] { ("scene/battle", 1f), ("ui/click", 1f), ("ui/hit", 0.5f) })
        {
            int samples = (int)(8000 * seconds);
            var wav = new MemoryStream();
            var w = new BinaryWriter(wav);
            w.Write("RIFF"u8); w.Write(36 + samples * 2); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
            w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16); w.Write("data"u8); w.Write(samples * 2); w.Write(new byte[samples * 2]);
            var zip = new MemoryStream();
            using (var z = new ZipArchive(zip, ZipArchiveMode.Create, true))
                using (Stream s = z.CreateEntry(Path.GetFileName(name) + ".wav").Open())
                    s.Write(wav.ToArray());
            string path = "/assetbundle/android/sound/" + name + ".unity3d";
            Directory.CreateDirectory(Path.GetDirectoryName(g.Streaming + path));
            File.WriteAllBytes(g.Streaming + path, zip.ToArray());
            manifest[path] = new JsonObject { ["md5"] = Convert.ToHexStringLower(MD5.HashData(zip.ToArray())), ["size"] = zip.Length, ["version"] = 1 };
        }
        File.WriteAllText(local, manifest.ToJsonString());
        g.StartGame();
        return g;
    }

    // BGM from its bundle on the looping source; two UI sources asking for the same clip before it has loaded
    // both play it; a cached clip plays at once on the first idle source; an object sound on an AudioSource added
    // to the object, at the sound volume; the cache sweep every 60 s drops unused clips.
    [Fact]
    public void MusicUiAndObjectSoundsFromBundlesAndTheCacheSweep()
    {
        using GameStart g = Start();
        g.Lua("sm = soundManager.GetInstance() sm:PlayBGMusic('scene/battle', true) sm:PlayUISound('ui/click', false, 0) sm:PlayUISound('ui/click', false, 3)");
        AudioSource bgm = GameObject.Find("BackGroundMusic").GetComponent<AudioSource>();
        AudioSource[] ui = GameObject.Find("UISound").GetComponents<AudioSource>();
        g.RunUntil(() => bgm.clip != null && bgm.clip.name == "battle" && ui[0].isPlaying && ui[3].isPlaying, "music and both clicks", 30);
        Assert.True(bgm.loop && bgm.isPlaying);
        Assert.Equal(("click", "click"), (ui[0].clip.name, ui[3].clip.name));

        g.Lua("sm:PlayUISound('ui/click', false, -1)");
        Assert.True(ui[1].isPlaying && ui[1].clip.name == "click");          // cached: no frame needed

        var npc = new GameObject("npc");
        g.Lua("function on(go) sm:SetSoundVolume(0.3) sm:PlayObjectSound(go, 'ui/hit', false) end");
        LuaScriptMgr.Instance.CallLuaFunction("on", npc);
        g.RunUntil(() => npc.GetComponent<AudioSource>()?.isPlaying == true, "the object sound", 30);
        Assert.Equal(("hit", 0.3f, 0.3f), (npc.GetComponent<AudioSource>().clip.name, npc.GetComponent<AudioSource>().volume, ui[5].volume));

        // Uses: click 2 (loaded, then a cache hit), hit 1. Each sweep drops the clips at 0, then takes one use off
        // the others: after two sweeps only click is left, after three none.
        var cache = (System.Collections.Generic.Dictionary<string, AudioClip>)typeof(soundManager)
            .GetField("SoundCacheList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(soundManager.GetInstance());
        Assert.Equal(new[] { "ui/click", "ui/hit" }, cache.Keys.OrderBy(k => k));
        FieldInfo lastSweep = typeof(soundManager).GetField("mLastClearAudioClipTime", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (string[] left in new[] { new[] { "ui/click", "ui/hit" }, new[] { "ui/click" }, new string[0] })
        {
            lastSweep.SetValue(soundManager.GetInstance(), -100f);
            g.RunFrames(1);
            Assert.Equal(left, cache.Keys.OrderBy(k => k));
        }

        // A click that has played out stays silent over a pause and resume of all sounds.
        g.RunUntil(() => !ui[0].isPlaying, "the first click's end", 60);
        g.Lua("sm:PauseAllSound() sm:ResumeAllSound()");
        Assert.False(ui[0].isPlaying);
    }

    // GVoice through GCloudVoiceHelper and SoundRecorder answers the SDK's "no microphone" to Lua; record files
    // are moved and removed under persistentDataPath/record; the native result strings reach the Lua handlers;
    // WeChat results reach Lua; iFlytek, JPush and location calls reach the activity with their arguments.
    [Fact]
    public void VoicePushAndLocationReachTheDeviceAndAnswerLua()
    {
        using GameStart g = Start();
        string record = Path.Combine(g.Persistent, "record");
        Directory.CreateDirectory(record);
        File.WriteAllText(Path.Combine(record, "a.amr"), "voice");
        File.WriteAllText(Path.Combine(record, "old.amr"), "voice");
        object[] r = LuaScriptMgr.Instance.DoString(@"
            got = {}
            local function keep(...) local a = { ... } got[#got + 1] = tostring(a[1]) .. ' ' .. tostring(a[2]) .. ' ' .. tostring(a[3]) end
            local gv, sr = GCloudVoiceHelper.GetInstance(), SoundRecorder.GetInstance()
            local voice = { gv:VoiceStart(keep, keep), gv:VoiceStop(), sr:StartRecord(keep, keep), sr:StopRecord() }
            sr:PlayRecord('file-1') sr:EndRecord()
            sr:MoveRecord('a.amr', 'chat/b.amr') sr:RemoveRecord('old.amr')
            SoundRecorder.m_record_finish_handler = keep
            SoundRecorder.m_volume_change_handler = keep
            sr:nativeOnRecordFinish('file-1@3') sr:nativeOnRecordFinish('error@0') sr:nativeOnVolumeChanged('7')

            local wx = WXVoiceHelper.GetInstance()
            wx:setWXKey('key') wx:VoiceStart(keep, keep) wx:VoiceStop() wx:VoiceCancel() wx:OnVoiceFinish('hello', true) wx:OnVoiceFinish('', true) wx:OnVolumeChange(5)
            local fly = IflytekVoiceHelper.GetInstance()
            fly:VoiceSetPath() fly:VoiceStart(keep, keep) fly:VoiceStop() fly:VoiceCancel()

            local jp = JPushHelper.GetInstance()
            jp:InitJpush() jp:SetJpushTag('vip') jp:SetJpushAlias('hero') jp:SetJpushPushTime('0,6', '8', '22') jp:StopJpush() jp:ResumeJpush()
            local loc = LocationService.GetInstance()
            loc:startUpdatingLocation() loc:SetCallBack(keep) loc:update() loc:UnsetCallBack(keep) loc:update()
            local p = loc:getGPSLocation()
            return voice[1], voice[2], voice[3], voice[4], jp:GetJpushRegistationID(), p.x, p.y, loc:calcGPSDistance(p, { x = 1, y = 2 })");
        Assert.Equal(new object[] { false, false, true, false, "", 0.0, 0.0, 0.0 }, r);          // the device's "no data"
        Assert.Equal("true file-1 3|false error 0|7 nil nil|true hello nil|false  nil|5 nil nil|0.0 0.0 nil", g.Lua("return table.concat(got, '|')"));
        // A failed WeChat recognition with an error text reaches Lua as a failure.
        Assert.Equal("false err nil", g.Lua("got = {} WXVoiceHelper.GetInstance():OnVoiceFinish('err', false) return table.concat(got, '|')"));
        Assert.Equal("voice", File.ReadAllText(Path.Combine(record, "chat/b.amr")));
        Assert.False(File.Exists(Path.Combine(record, "a.amr")) || File.Exists(Path.Combine(record, "old.amr")));
        foreach (string call in new[] { "VoiceSetPath(\"" + g.Persistent + "\")", "VoiceStart()", "VoiceStop()", "VoiceCancel()", "Jpush_Init()",
                 "Jpush_SetTag(\"vip\")", "Jpush_SetAlias(\"hero\")", "Jpush_SetPushTime(\"0,6\", \"8\", \"22\")", "Jpush_Stop()", "Jpush_Resume()",
                 "startUpdatingLocation()", "setPendingUpdate(False)", "calcGPSDistance(0, 0, 1, 2)" })
            Assert.Contains("UnityPlayerActivity." + call, g.Log);
        // WeChat's voice calls reach the device as well (iFlytek's have the same names).
        Assert.Equal(new[] { 1, 2, 2, 2 }, new[] { "setWXKey(\"key\")", "VoiceStart()", "VoiceStop()", "VoiceCancel()" }
            .Select(c => g.Log.Split('\n').Count(l => l.Contains("UnityPlayerActivity." + c))));
    }
}

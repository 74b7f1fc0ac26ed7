using System.Collections.Generic;
using StateMachine;
using Xunit;

public class StateMachineTests
{
    /// <summary>
    /// Appends one tagged line per callback to a shared list, so one log holds the order of calls
    /// across all three states; OnEnter lets a test start another state change from inside an enter
    /// callback.
    /// </summary>
    class Recorder : GameStatePredependency.IGameStateListner
    {
        public List<string> Log;
        public string Name;
        public System.Action OnEnter;
        public override void OnStateEnter(StateMachineState s) { Log.Add("enter " + Name); if (OnEnter != null) OnEnter(); }
        public override void OnStateQuit(StateMachineState s) { Log.Add("quit " + Name); }
        public override void OnStateUpdate(StateMachineState s, float dt) { Log.Add("update " + Name + " " + dt); }
    }

    [Fact]
    public void ForcedChangesNestedChangesReEntryAndUpdate()
    {
        var log = new List<string>();
        var sm = new GameStateMachine();
        sm.CreateSink("main");
        var a = new Recorder { Log = log, Name = "A" };
        var b = new Recorder { Log = log, Name = "B" };
        var err = new Recorder { Log = log, Name = "Err" };
        sm.CreateNormalState("A", "main").SetCallbackAsCListner(a);
        sm.CreateNormalState("B", "main").SetCallbackAsCListner(b);
        var errState = sm.CreateNormalState("Err", "main");
        errState.SetCallbackAsCListner(err);
        errState.SetStateCanReEnter(true);

        sm.ChangeStateForce("A");
        sm.ChangeStateForce("A");               // not re-enterable: ignored
        // A's hook never fires, because A is never entered again after this line; only B's hook
        // produces the nested change below.
        a.OnEnter = () => sm.ChangeStateForce("B");
        b.OnEnter = () => sm.ChangeStateForce("Err");
        // Forcing B quits A and enters B; B's hook then forces Err, which quits B and enters Err
        // before this call returns.
        sm.ChangeStateForce("B");               // B's enter moves on to Err (nested)
        Assert.Equal("Err", sm.GetSinkRunState("main"));
        sm.ChangeStateForce("Err");             // re-enterable: quit then enter again
        sm.Update(0.5f);

        // Only the state that is running gets the update. The float is joined into the string with
        // the current culture, so a culture with a decimal comma would log "0,5".
        Assert.Equal(new[] { "enter A", "quit A", "enter B", "quit B", "enter Err", "quit Err", "enter Err", "update Err 0.5" }, log);
    }
}

public class PathTests
{
    /// <summary>
    /// Indexed v[x][y], so the first index is the column. Every cell starts at 0, and in these
    /// tests only cells set to ZONE_TYPE_BLOCK stop the path.
    /// </summary>
    static byte[][] Grid(int w, int h)
    {
        var v = new byte[w][];
        for (int x = 0; x < w; x++) v[x] = new byte[h];
        return v;
    }

    [Fact]
    public void FindsAWayAroundAWallAndRuntimeBlocksChangeIt()
    {
        var v = Grid(5, 5);
        // The wall fills x = 2 for y = 0..3, so any route from (0,0) to (4,0) has to pass through
        // (2,4).
        for (int y = 0; y < 4; y++) v[2][y] = SceneConfig.ZONE_TYPE_BLOCK;   // wall with a gap at y=4
        var finder = new AStarFindPath();
        finder.init(v, 5, 5);

        Assert.True(finder.FindWay(new AStarPoint(0, 0), new AStarPoint(4, 0), false));
        var points = new List<AStarPoint>();
        // The test only requires the gap cell to be among the turning points, since the route has
        // to bend there.
        finder.GenerateInflexPoint(ref points, 0);
        Assert.Contains(points, p => p.x == 2 && p.y == 4);                     // through the gap

        Assert.True(finder.SetBlock(2, 4, true, false));                         // close the gap
        Assert.False(finder.FindWay(new AStarPoint(0, 0), new AStarPoint(4, 0), false));
        Assert.True(finder.FindWay(new AStarPoint(0, 0), new AStarPoint(4, 0), true)); // static data only
        // (2,0) is part of the static wall, so a blocked end point fails even with the runtime
        // block ignored.
        Assert.False(finder.FindWay(new AStarPoint(0, 0), new AStarPoint(2, 0), false)); // end blocked
        Assert.False(finder.SetBlock(9, 9, true, false));
    }
}

public class CommandLineParserTests
{
    [Fact]
    public void ParsesKeyValuePairsAndRefusesBadTokens()
    {
        // The command map is static and shared, so it is cleared before this test and again at its
        // end.
        CommandLineParser.m_command_map.Clear();
        // "--lua=a=b" gives "a=b", so a token is split only at its first '='.
        Assert.True(CommandLineParser.ParseCommandLine("game.exe --lua=a=b --level=3"));
        Assert.Equal("a=b", CommandLineParser.GetValue("lua"));
        Assert.Equal("3", CommandLineParser.GetValue("level"));
        Assert.Equal("", CommandLineParser.GetValue("missing"));
        // Input with no "--" token, or a token with no '=', makes the parse return false.
        Assert.False(CommandLineParser.ParseCommandLine("no dashes"));
        Assert.False(CommandLineParser.ParseCommandLine("--flag"));
        CommandLineParser.m_command_map.Clear();
    }
}

public class PlayerLoopJobTests : System.IDisposable
{
    /// <summary>
    /// PlayerLoop keeps static state, so it is reset here and in Dispose; components from another
    /// test then never run in this one.
    /// </summary>
    public PlayerLoopJobTests() { UnityEngine.PlayerLoop.Reset(); }
    public void Dispose() { UnityEngine.PlayerLoop.Reset(); }

    [Fact]
    public void ModelRotateHelpTurnsItsObjectWhileSwitchedOn()
    {
        var go = new UnityEngine.GameObject("model");
        var helper = go.AddComponent<ModelRotateHelp>();
        helper.SetRotateSpeed(10f);
        UnityEngine.PlayerLoop.RunFrames(3);             // the speed in degrees a frame about y
        Assert.Equal(30f, go.transform.eulerAngles.y, 3);
        helper.EnableRotate(false);
        UnityEngine.PlayerLoop.RunFrame();
        // With rotation switched off, one more frame leaves the angle at 3 × 10 = 30 degrees.
        Assert.Equal(30f, go.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void DissolveBirthRunsOutAndRemovesItself()
    {
        var go = new UnityEngine.GameObject("model");
        var child = new UnityEngine.GameObject("body");
        child.transform.parent = go.transform;
        var skin = child.AddComponent<UnityEngine.SkinnedMeshRenderer>();
        var shared = new UnityEngine.Material((UnityEngine.Shader)null);
        shared.SetFloat("_Amount", 5f);
        skin.sharedMaterial = shared;
        var dissolve = go.AddComponent<DissolveTime_Birth>();

        // _Amount starts at 1 whatever the shared value is, and falls by 0.5 per second: 0.75
        // after 0.5 s and 0 after 2 s.
        UnityEngine.PlayerLoop.RunFrame(0.5f);
        var mat = skin.material;
        Assert.Equal(0.75f, mat.GetFloat("_Amount"), 3);
        UnityEngine.PlayerLoop.RunFrame(0.5f);
        UnityEngine.PlayerLoop.RunFrame(0.5f);
        // After 1.5 s the amount is 0.25, so the component is still there.
        Assert.True(dissolve != null);
        UnityEngine.PlayerLoop.RunFrame(0.5f);
        Assert.Equal(0f, mat.GetFloat("_Amount"), 3);
        // Unity's == is true against null once the component has been destroyed.
        Assert.True(dissolve == null);
        Assert.Equal(5f, shared.GetFloat("_Amount"));   // other models keep their value
    }

    [Fact]
    public void ProtolBufTestWritesARecordThatReadsBack()
    {
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pbtest" + System.Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(dir + "/_Resource");
        UnityEngine.Application.SetDataPath(dir);
        try
        {
            new UnityEngine.GameObject("pb").AddComponent<ProtolBufTest>();
            UnityEngine.PlayerLoop.RunFrame();
            using (var fs = System.IO.File.OpenRead(dir + "/_Resource/_effect_info.bytes"))
            {
                var obj = ProtoBuf.Serializer.Deserialize<TestObject>(fs);
                Assert.Equal("string 1", obj.StringAttr1);
                Assert.Equal(new[] { 600, -9, 0 }, obj.ArrayAttr);
                Assert.Equal(34.10091m, obj.DecimalAttr);
                Assert.Equal(new System.DateTime(2010, 2, 1), obj.EmbeddedAttr.Attr2);
            }
        }
        finally
        {
            UnityEngine.Application.SetDataPath(null);
            System.IO.Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void LoginLongPlaysItsAnimationAtOnceAndEveryTwentySeconds()
    {
        var zip = new System.IO.MemoryStream();
        using (var archive = new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create, true))
        using (var w = new System.IO.StreamWriter(archive.CreateEntry("idle.anim").Open()))
            w.Write("2");
        var clip = (UnityEngine.AnimationClip)UnityEngine.AssetBundle.CreateFromMemoryImmediate(zip.ToArray()).Load("idle");
        var go = new UnityEngine.GameObject("login");
        var anim = go.AddComponent<UnityEngine.Animation>();
        anim.AddClip(clip, "idle");
        anim.clip = clip;
        go.AddComponent<LoginLong>();
        // The first 0.1 s frame is enough for the clip to start.
        UnityEngine.PlayerLoop.RunFrame(0.1f);
        Assert.True(anim.isPlaying);
        // 5.1 s in total by now, which is past the 2 s clip.
        for (int i = 0; i < 50; i++) UnityEngine.PlayerLoop.RunFrame(0.1f);
        Assert.False(anim.isPlaying);                                     // a 2 s clip, played once
        // 20.1 s in total, so the 20-second replay has begun.
        for (int i = 0; i < 150; i++) UnityEngine.PlayerLoop.RunFrame(0.1f);
        Assert.True(anim.isPlaying);                                      // again at 20 s
    }
}

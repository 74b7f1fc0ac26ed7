/*
 * Checks that the map and singleton wraps, once registered into the shared Lua state, let a script
 * fetch the map, build a zone grid and ask which cells are blocked.
 */
using System;
using System.Linq;
using LuaInterface;
using Xunit;

// The wraps LuaBinder names, registered as LuaBinder does and driven from Lua.
public class WrapTests
{
    static LuaScriptMgr Mgr => LuaScriptMgr.Instance;

    /// <summary>
    /// Each wrap runs between BeginModule(null) and EndModule on the manager's one Lua state.
    /// </summary>
    static void Register(Action<LuaState> wrap)
    {
        LuaState L = Mgr.lua;
        L.BeginModule(null);
        wrap(L);
        L.EndModule();
    }

    [Fact]
    public void MapInstanceThroughSingletonAnswersIsBlock()
    {
        Register(MapInstanceWrap.Register);
        Register(Singleton_MapInstanceWrap.Register);
        object[] r = Mgr.DoString(@"
            local map = Singleton_MapInstance.GetInstance()
            local grid = {}
            for x = 1, 4 do grid[x] = { 0, 0, 0, 0 } end
            grid[3][2] = 1                                    -- cell (2, 1) blocked
            map:CreateZoneInfo(grid, 4, 4)
            local ok, err = pcall(function() return map:IsBlock('x', 1) end)
            return map:IsBlock(2, 1), map:IsBlock(1, 1), map:IsBlock({ x = 2.5, y = 1.2 }), map:IsBlock(2, 1, true), ok, err");
        // The table position 2.5, 1.2 must answer like cell (2, 1), and the pcall with 'x' must
        // fail, its error naming IsBlock.
        Assert.Equal(new object[] { true, false, true, true, false }, r.Take(5).ToArray());
        Assert.Contains("IsBlock", (string)r[5]);
    }
}

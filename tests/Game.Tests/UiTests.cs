/*
 * Exercises UI components through their Lua bindings without a full startup. Each test registers
 * the wraps it needs, builds GameObjects in C#, runs Lua chunks through Call, and then drives
 * frames with PlayerLoop.RunFrame and input with UICamera.Notify or EasyJoystick.Touch.
 * ResCommon.instance.getAtlas is replaced so the test controls when an atlas arrives: it keeps the
 * load callback and runs it later. The constructor and Dispose reset the player loop and the
 * static resource hooks, so none carries into another test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LuaInterface;
using UnityEngine;
using Xunit;

// The own widgets' bindings, the scroll list and the joystick, driven from Lua through the real wraps.
public class UiTests : IDisposable
{
    /// <summary>
    /// The single Lua manager every test and every Call uses.
    /// </summary>
    static LuaScriptMgr Mgr => LuaScriptMgr.Instance;

    /// <summary>
    /// Runs before each test: a cleared player loop and a fresh ResCommon, so no earlier getAtlas
    /// hook remains.
    /// </summary>
    public UiTests()
    {
        PlayerLoop.Reset();
        ResCommon.instance = new ResCommon();
    }

    /// <summary>
    /// Also clears the static atlas-release handler that the frame-sprite test sets.
    /// </summary>
    public void Dispose()
    {
        ResCommon.instance = new ResCommon();
        UIExFrameASprite.ReduceAtlasCountHandler = null;
        PlayerLoop.Reset();
    }

    /// <summary>
    /// Opens a null module, so the registered classes become Lua globals such as UIPolygon.
    /// </summary>
    static void Register(params Action<LuaState>[] wraps)
    {
        LuaState L = Mgr.lua;
        L.BeginModule(null);
        foreach (var w in wraps) w(L);
        L.EndModule();
    }

    /// <summary>
    /// Defines the chunk as the body of a global vararg function ui_test and calls it with args.
    /// The chunk reads them through '...', and its return values come back as the array. Each call
    /// redefines ui_test, replacing the previous chunk.
    /// </summary>
    static object[] Call(string chunk, params object[] args)
    {
        Mgr.DoString("function ui_test(...) " + chunk + " end");
        return Mgr.GetLuaFunction("ui_test").Call(args);
    }

    [Fact]
    public void PolygonCreatedFromLuaCallsBackWhenItsAtlasArrives()
    {
        Register(UIPolygonWrap.Register);
        var parent = new GameObject("window");
        var atlas = new GameObject("map").AddComponent<UIAtlas>();
        voidDelegate pending = null;
        // The first request that has a callback is held back: the callback is saved and null
        // returned, as if still loading. Later requests for map return the atlas at once.
        ResCommon.instance.getAtlas = (owner, name, done) =>
        {
            if (pending == null && done != null) { pending = done; return null; }
            return name == "map" ? atlas : null;
        };
        var poly = (UIPolygon)Call(@"
            local parent = ...
            local p = UIPolygon.Create('zone', parent, {x = 0, y = 0}, {x = 40, y = 10}, {x = 10, y = 30})
            loaded = nil
            p.ResLoadCallback = function(q) loaded = q end
            p:SetRes('map', 'grass')
            return p", parent)[0];
        // Size is the points' extent: x runs from 0 to 40 and y from 0 to 30.
        Assert.Equal(new[] { 40, 30 }, new[] { poly.width, poly.height });
        // Still nil because the hook kept the load callback.
        Assert.Null(Mgr.DoString("return loaded")[0]);
        pending();                                                     // the atlas bundle is loaded
        Assert.Same(poly, Mgr.DoString("return loaded")[0]);
        Assert.Same(atlas, poly.atlas);
        Assert.Equal("grass", poly.spriteName);
    }

    [Fact]
    public void FrameSpriteAndButtonCreatedAndDrivenFromLua()
    {
        Register(UIExFrameASpriteWrap.Register, ExUIButtonWrap.Register);
        var parent = new GameObject("window");
        var atlas = new GameObject("common").AddComponent<UIAtlas>();
        voidDelegate pending = null;
        var reduced = new List<string>();
        // The resource manager's hooks: the atlas "common" arrives after a load.
        ResCommon.instance.getAtlas = (owner, name, done) =>
        {
            // Any atlas other than common is never found.
            if (name != "common") return null;
            if (pending == null && done != null) { pending = done; return null; }
            return atlas;
        };
        // Records each release as sprite name and atlas name, checked after Clear.
        UIExFrameASprite.ReduceAtlasCountHandler = (sp, name) => reduced.Add(sp.name + ":" + name);

        object[] r = Call(@"
            local parent = ...
            local sp = UIExFrameASprite.Create('common', parent, 'icon', 'f1')
            loaded = 0
            sp.resLoadCallback = function(s) loaded = loaded + 1 end
            sp:AddSprite('f2')
            sp:AddSprite('f3')
            sp:ChangeSprite(1, 'f2b')
            sp:SetIntervalSec(0.1)
            sp:Play()
            local b = ExUIButton.Create('ok', parent, 'btn_n', 'common', 'btn_p', '', '', 1, 2, true)
            clicks, presses = 0, ''
            b:BindClickEvent(function(g) clicks = clicks + 1 end)
            b:BindPressEvent(function(g) presses = presses .. 'p' end)
            b:BindReleaseEvent(function(g) presses = presses .. 'r' end)
            return sp, b, sp.spriteCount, sp.AtlasName, b.sprite.SpriteName, b.tweenScale ~= nil", parent);
        var sprite = (UIExFrameASprite)r[0];
        var button = (ExUIButton)r[1];
        // Three frames, f1 from Create plus two AddSprite calls; Lua numbers arrive as double.
        Assert.Equal(3.0, Convert.ToDouble(r[2]));
        Assert.Equal("common", r[3]);
        Assert.Equal("btn_n", r[4]);
        Assert.Equal(true, r[5]);
        Assert.Same(parent.transform, sprite.transform.parent);

        // The atlas was loading: the load's callback gives it to the sprite, which calls back into Lua.
        Assert.Null(sprite.atlas);
        pending();
        Assert.Same(atlas, sprite.atlas);
        Assert.Equal(1.0, Convert.ToDouble(Mgr.DoString("return loaded")[0]));

        var frames = new List<string> { sprite.spriteName };
        // Each 0.1 s frame equals the interval, so the sprite advances once per frame and wraps
        // after the third: f1, f2b, f3, f1, f2b.
        for (int i = 0; i < 4; i++) { PlayerLoop.RunFrame(0.1f); frames.Add(sprite.spriteName); }
        Assert.Equal(new[] { "f1", "f2b", "f3", "f1", "f2b" }, frames);
        Call("local sp = ... sp:Stop()", sprite);
        PlayerLoop.RunFrame(0.1f);
        PlayerLoop.RunFrame(0.1f);
        // After Stop, two more frames leave the shown frame unchanged.
        Assert.Equal("f2b", sprite.spriteName);
        Call("local sp = ... sp:ResetToBegin() sp:Clear()", sprite);
        // Clear released the atlas once, reported as sprite icon and atlas common.
        Assert.Equal(new[] { "icon:common" }, reduced);
        Assert.Null(sprite.atlas);

        UICamera.Notify(button.gameObject, "OnPress", true);
        Assert.Equal("btn_p", button.sprite.spriteName);
        Assert.Equal(2, button.sprite.depth);
        // A quarter second of 0.05 s frames lets the press scale tween grow past 1.05.
        for (int i = 0; i < 5; i++) PlayerLoop.RunFrame(0.05f);
        Assert.True(button.transform.localScale.x > 1.05f);
        UICamera.Notify(button.gameObject, "OnPress", false);
        UICamera.Notify(button.gameObject, "OnClick", null);
        Assert.Equal("btn_n", button.sprite.spriteName);
        // After SetState(3, true) a click no longer reaches Lua: clicks stays 1, while press and
        // release each appended once.
        Call("local b = ... b:SetState(3, true)", button);
        UICamera.Notify(button.gameObject, "OnClick", null);
        object[] counts = Mgr.DoString("return clicks, presses");
        Assert.Equal(1.0, Convert.ToDouble(counts[0]));
        Assert.Equal("pr", counts[1]);
    }

    [Fact]
    public void ObjectCommonFindsChildrenAndControlsFromLua()
    {
        Register(ObjectCommonWrap.Register);
        var root = new GameObject("root");
        // root holds panel, which holds the title label and the ok button, and an inactive direct
        // child named empty.
        var panel = NGUITools.AddChild<UIPanel>(root);
        panel.name = "panel";
        var title = NGUITools.AddChild<UILabel>(panel.gameObject);
        title.name = "title";
        ExUIButton ok = ExUIButton.Create(panel.gameObject);
        ok.name = "ok";
        var empty = NGUITools.AddChild(root);
        empty.name = "empty";
        empty.SetActive(false);

        object[] r = Call(@"
            local root = ...
            local controls, n = ObjectCommon.GetControl(root, 'ok', 'title', 'empty', 'panel', 'none')
            return ObjectCommon.GetChild(root, 'title', true), ObjectCommon.GetChild(root, 'title', false),
                   ObjectCommon.GetChild(root, 'empty', false), ObjectCommon.GetChildUILabel(root, 'title'),
                   ObjectCommon.GetParentGameObject(ObjectCommon.GetChild(root, 'title', true), 'root'), controls, n", root);

        Assert.Same(title.gameObject, r[0]);
        // With false only direct children are searched: title sits under panel and is not found,
        // while the inactive direct child empty is.
        Assert.Null(r[1]);
        Assert.Same(empty, r[2]);
        Assert.Same(title, r[3]);
        Assert.Same(root, r[4]);
        var controls = (object[])r[5];
        // n counts all five names, including the one found nowhere.
        Assert.Equal(5.0, Convert.ToDouble(r[6]));
        Assert.Same(ok, controls[0]);                       // a button outranks its sprite
        Assert.Same(title, controls[1]);
        Assert.Same(empty, controls[2]);                    // no control: the object itself
        Assert.Same(panel, controls[3]);
        // A name with no object gives nil in its slot.
        Assert.Null(controls[4]);
    }

    [Fact]
    public void ScrollListRecyclesFiveViewsOverTwentyCellsWhileDragged()
    {
        var parent = new GameObject("window");
        var template = new GameObject("item");
        template.AddComponent<UIWidget>();
        NGUITools.AddChild<UILabel>(template).name = "title";
        Mgr.DoString(@"
            fills = {}
            function fill_cell(item, index, title)
                fills[#fills + 1] = { item, index, title }
            end");
        // Horizontal list with a 500x100 clip, 100x100 cells and 20 cells, so five views fit.
        // fill_cell receives each view, its index and the child named by 'title|UILabel'.
        UIScrollViewContent list = UIScrollViewContent.CreateScrollView(parent, new Vector2(500, 100), new Vector2(100, 100), 20,
            UIScrollView.Movement.Horizontal, template, Mgr.GetLuaFunction("fill_cell"), "title|UILabel", true);
        Assert.NotNull(list);
        // Creation fills cells 0 to 4, one per view.
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Fills().Select(f => f.index));
        var first = Fills()[0];
        // Views are named by the cell index they show.
        Assert.Equal("0", first.item.name);
        Assert.Same(first.item.GetComponentInChildren<UILabel>(true), first.title);
        PlayerLoop.RunFrame(0.02f);

        UIScrollView view = list.GetComponent<UIScrollView>();
        // Press, horizontal drag by dx and release on a visible cell, the events a finger on the
        // list delivers.
        void Drag(float dx)
        {
            GameObject cell = Cells(list).First();
            UICamera.Notify(cell, "OnPress", true);
            UICamera.Notify(cell, "OnDrag", new Vector2(dx, 0));
            UICamera.Notify(cell, "OnPress", false);
        }

        Drag(50);                                           // the loop brings the last cell in on the left
        Assert.Equal(19, Fills().Last().index);
        Drag(-50);
        for (int i = 0; i < 10; i++) Drag(-50);              // 500 to the left: cells 5..9 fill the clip region
        // 500 pixels left is five 100-pixel cells, so the panel sits at x -500.
        Assert.Equal(-500f, view.transform.localPosition.x, 3);
        Assert.Equal(new[] { "5", "6", "7", "8", "9" }, Cells(list).Select(c => c.name).OrderBy(n => int.Parse(n)));
        // Fills from the seventh on, kept to indices 5 and above, must be cells 5 to 9 in order.
        var indices = Fills().Skip(6).Select(f => f.index).ToList();
        Assert.Equal(new[] { 5, 6, 7, 8, 9 }, indices.Where(i => i >= 5).Distinct());
        // At most seven distinct views across all fills: views are reused rather than made one per
        // cell.
        Assert.True(Fills().Select(f => f.item).Distinct().Count() <= 7, "views are recycled");

        // MoveTo springs the panel to cell 15's edge; the stop callback runs on arrival.
        Mgr.DoString("stops = 0 function on_stop() stops = stops + 1 end");
        list.SetMoveStopCallBack(Mgr.GetLuaFunction("on_stop"));
        int before = Fills().Count;
        // At 100 pixels per cell, cell 15 lies at x -1500, reached within two frames.
        list.MoveTo(15, false);
        PlayerLoop.RunFrame(0.02f);
        PlayerLoop.RunFrame(0.02f);
        Assert.Equal(-1500f, view.transform.localPosition.x, 3);
        Assert.Equal(new[] { "15", "16", "17", "18", "19" }, Cells(list).Select(c => c.name).OrderBy(n => int.Parse(n)));
        // Only cells 15 to 19 were filled on the way.
        Assert.Equal(new[] { 15, 16, 17, 18, 19 }, Fills().Skip(before).Select(f => f.index).OrderBy(i => i));
        Assert.Equal(1.0, Convert.ToDouble(Mgr.DoString("return stops")[0]));

        // From Lua: cell 0 comes into view and is deleted; dragging on shows each remaining cell once.
        Register(UIScrollViewContentWrap.Register);
        // Two more drags pass the list's end; with looping, cell 0 comes into view before it is
        // deleted.
        Drag(-50); Drag(-50);
        Call("local l = ... l:DeleteCell(0)", list);
        for (int i = 0; i < 3; i++) Drag(-50);
        var names = Cells(list).Select(c => c.name).ToList();
        // No cell name appears twice among the visible views after the deletion.
        Assert.Equal(names.Distinct(), names);
        // Emptied and refilled with three cells: three views, no ghost fourth.
        Call("local l = ... l:ResetCellNum(0) l:ResetCellNum(3) l:MoveToMin(true)", list);
        PlayerLoop.RunFrame(0.02f);
        PlayerLoop.RunFrame(0.02f);
        Assert.Equal(new[] { "0", "1", "2" }, Cells(list).Select(c => c.name).OrderBy(n => n));
    }

    /// <summary>
    /// Visible views are active children carrying UIDragScrollView; hidden spare views are left
    /// out.
    /// </summary>
    static IEnumerable<GameObject> Cells(UIScrollViewContent list) =>
        Enumerable.Range(0, list.transform.childCount).Select(i => list.transform.GetChild(i).gameObject)
            .Where(g => g.activeSelf && g.GetComponent<UIDragScrollView>() != null);

    /// <summary>
    /// Reads Lua's fills table back entry by entry as the view, the index converted from a Lua
    /// number, and the title component.
    /// </summary>
    static List<(GameObject item, int index, object title)> Fills()
    {
        var result = new List<(GameObject, int, object)>();
        int n = Convert.ToInt32(Mgr.DoString("return #fills")[0]);
        for (int i = 1; i <= n; i++)
        {
            object[] f = Mgr.DoString($"local f = fills[{i}] return f[1], f[2], f[3]");
            result.Add(((GameObject)f[0], Convert.ToInt32(f[1]), f[2]));
        }
        return result;
    }

    [Fact]
    public void JoystickEventsReachLuaThroughTheController()
    {
        var main = new GameObject("GameMain");
        JoyStickController.Init();
        JoyStickController controller = JoyStickController.GetInstance();
        Assert.NotNull(controller);
        Mgr.DoString(@"
            joy = {}
            function joy_start() joy[#joy + 1] = 'start' end
            function joy_move(x, y) joy[#joy + 1] = string.format('move %.1f %.1f', x, y) end
            function joy_end() joy[#joy + 1] = 'end' end
            function joy_up() joy[#joy + 1] = 'up' end");
        controller.BindMoveTouchStart(Mgr.GetLuaFunction("joy_start"));
        controller.BindMoveEvent(Mgr.GetLuaFunction("joy_move"));
        controller.BindMoveEndEvent(Mgr.GetLuaFunction("joy_end"));
        controller.BindMoveTouchUp(Mgr.GetLuaFunction("joy_up"));
        var stick = new GameObject("stick").AddComponent<EasyJoystick>();

        // Pressing at zero starts. A move to (0.5, 0) reports 1.0 0.0, and a move to (0, -2)
        // reports 0.0 -1.0, so the direction is normalised. Returning to zero ends, and the
        // release reports up.
        stick.Touch(true, Vector2.zero);
        stick.Touch(true, new Vector2(0.5f, 0f));
        stick.Touch(true, new Vector2(0f, -2f));
        stick.Touch(true, Vector2.zero);
        stick.Touch(false, Vector2.zero);
        // While the controller is disabled, the move to (1, 0) reports nothing.
        controller.enabled = false;
        stick.Touch(true, new Vector2(1f, 0f));
        controller.enabled = true;
        // With the move callback cleared, the release still reports end and up.
        controller.BindMoveEvent(null);
        stick.Touch(false, Vector2.zero);

        object[] joy = Mgr.DoString("return table.concat(joy, ',')");
        Assert.Equal("start,move 1.0 0.0,move 0.0 -1.0,end,up,end,up", joy[0]);
        // Removes the GameMain object this test created.
        UnityEngine.Object.DestroyImmediate(main);
    }
}

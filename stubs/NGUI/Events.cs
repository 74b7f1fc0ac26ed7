// Stand-in for NGUI (Tasharen's UI plug-in, with the game's changes): UICamera touch state and event sending, UIEventListener, EventDelegate.
using LuaInterface;
using UnityEngine;

/// <summary>Touch input is a device: the stand-in keeps the current touch, and Notify sends an event to an object
/// as NGUI's camera does when a touch hits its collider.</summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static BetterList<UICamera> list = new BetterList<UICamera>();
    public bool debug;

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class EventDelegate
{
    public delegate void Callback();
}

/// <summary>NGUI's per-object event receiver; the game added a Lua function for each event (on_*), called with the
/// same arguments as the C# delegate.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick, onDragStart, onDragEnd;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public LuaFunction on_submit, on_click, on_doubleClick, on_hover, on_press, on_select, on_scroll, on_dragStart,
        on_drag, on_dragOver, on_dragOut, on_dragEnd, on_drop, on_key, on_tooltip;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void Call(LuaFunction f, params object[] args) { if (f != null) f.Call(args); }

    void OnSubmit() => Call(on_submit, gameObject);
    void OnClick() { if (onClick != null) onClick(gameObject); Call(on_click, gameObject); }
    void OnDoubleClick() => Call(on_doubleClick, gameObject);
    void OnHover(bool isOver) => Call(on_hover, gameObject, isOver);
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); Call(on_press, gameObject, isPressed); }
    void OnSelect(bool selected) => Call(on_select, gameObject, selected);
    void OnScroll(float delta) => Call(on_scroll, gameObject, delta);
    void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); Call(on_dragStart, gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); Call(on_drag, gameObject, delta); }
    void OnDragOver(GameObject go) => Call(on_dragOver, gameObject, go);
    void OnDragOut(GameObject go) => Call(on_dragOut, gameObject, go);
    void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); Call(on_dragEnd, gameObject); }
    void OnDrop(GameObject go) => Call(on_drop, gameObject, go);
    void OnKey(KeyCode key) => Call(on_key, gameObject, key);
    void OnTooltip(bool show) => Call(on_tooltip, gameObject, show);
}

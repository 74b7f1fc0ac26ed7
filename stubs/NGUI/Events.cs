// Stand-in for NGUI (Tasharen's UI plug-in, with the game's changes): UICamera touch state and event sending, UIEventListener, EventDelegate.
using LuaInterface;
using UnityEngine;

/// <summary>Touch input is a device: the host hands the finger to Press, Move and Release (screen pixels, origin bottom
/// left), which send the events to the object under it as NGUI's camera does; Notify sends one event to an object.</summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    /// <summary>Screen pixels a touch moves before it is a drag.</summary>
    const float dragThreshold = 4f;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static BetterList<UICamera> list = new BetterList<UICamera>();
    public bool debug;
    static GameObject mPressed;
    static Vector2 mTotalDelta;
    static bool mDragged;

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A finger goes down at pos: OnPress(true) to the object under it.</summary>
    public static void Press(Vector2 pos)
    {
        currentTouch.pos = pos;
        mPressed = Raycast(pos);
        mTotalDelta = Vector2.zero;
        mDragged = false;
        Notify(mPressed, "OnPress", true);
    }

    /// <summary>The finger moves to pos: past dragThreshold pixels OnDragStart once, then OnDrag(delta) on each move.</summary>
    public static void Move(Vector2 pos)
    {
        Vector2 delta = pos - currentTouch.pos;
        currentTouch.pos = pos;
        mTotalDelta += delta;
        if (!mDragged && mTotalDelta.magnitude > dragThreshold)
        {
            mDragged = true;
            Notify(mPressed, "OnDragStart", null);
        }
        if (mDragged) Notify(mPressed, "OnDrag", delta);
    }

    /// <summary>The finger lifts: OnDragEnd if it was dragged, OnPress(false), and OnClick if it was not.</summary>
    public static void Release()
    {
        GameObject pressed = mPressed;
        mPressed = null;
        if (mDragged) Notify(pressed, "OnDragEnd", null);
        Notify(pressed, "OnPress", false);
        if (!mDragged) Notify(pressed, "OnClick", null);
    }

    /// <summary>Of the colliders a ray through pos from each enabled UICamera's camera hits (within its clip range and
    /// culling mask), the one whose widget has the highest depth; a camera of higher depth comes first.</summary>
    static GameObject Raycast(Vector2 pos)
    {
        GameObject best = null;
        float bestCamera = 0f;
        int bestDepth = 0;
        for (int i = 0; i < list.size; i++)
        {
            Camera cam = list[i] != null ? list[i].GetComponent<Camera>() : null;
            if (cam == null || !cam.enabled) continue;
            foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(pos), cam.farClipPlane - cam.nearClipPlane, cam.cullingMask))
            {
                UIWidget w = hit.collider.GetComponent<UIWidget>();
                int depth = w != null ? w.depth : 0;
                if (best != null && (cam.depth < bestCamera || (cam.depth == bestCamera && depth <= bestDepth))) continue;
                best = hit.collider.gameObject;
                bestCamera = cam.depth;
                bestDepth = depth;
            }
        }
        return best;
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

// Stand-in for NGUI (Tasharen's UI plug-in, with the game's changes): UIScrollView, SpringPanel, UIDragScrollView.
using UnityEngine;

/// <summary>Dragging moves the panel's object along the movement axis and its clipOffset the other way, so the
/// content stays put in the world while the clip region slides over it.</summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }
    public enum DragEffect { None, MomentumAndSpring }
    public delegate void OnDragNotification();
    public delegate void OnPressCallback(bool pressed);
    public delegate void OnDragCallback(Vector2 delta);
    public delegate void SimpleBounds(ref Vector3 min, ref Vector3 max);

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public float momentumAmount = 35f;
    public OnDragNotification onStoppedMoving;
    public OnPressCallback onPressCallback;
    public OnDragCallback onDragCallback;
    public SimpleBounds simpleBounds;
    UIPanel mPanel;
    bool mDragged;

    public UIPanel panel => mPanel != null ? mPanel : (mPanel = GetComponent<UIPanel>());

    public void Press(bool pressed)
    {
        if (pressed) mDragged = false;
        if (onPressCallback != null) onPressCallback(pressed);
        if (!pressed && mDragged && onStoppedMoving != null) onStoppedMoving();
    }

    public void Drag(Vector2 delta)
    {
        if (movement == Movement.Horizontal) delta.y = 0f;
        else if (movement == Movement.Vertical) delta.x = 0f;
        mDragged = true;
        if (onDragCallback != null) onDragCallback(delta);
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
    }
}

/// <summary>Springs the panel's object towards target (plus the game's offset), moving the clip offset with it;
/// on arrival it disables itself and calls onFinished.</summary>
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public Vector3 offset = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        Vector3 goal = target + offset;
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, goal, 1f - Mathf.Exp(-strength * Time.deltaTime));
        bool done = (after - goal).sqrMagnitude < 0.01f;
        if (done) after = goal;
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null) sv.MoveRelative(after - before);
        else transform.localPosition = after;
        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }
}

/// <summary>Passes presses and drags on a list item to the scroll view above it.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView View()
    {
        for (Transform t = transform.parent; scrollView == null && t != null; t = t.parent) scrollView = t.GetComponent<UIScrollView>();
        return scrollView;
    }

    void OnPress(bool pressed) { if (View() != null) scrollView.Press(pressed); }
    void OnDrag(Vector2 delta) { if (View() != null) scrollView.Drag(delta); }
}

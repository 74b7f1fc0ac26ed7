using LuaInterface;
using UnityEngine;

/// <summary>
/// The game's button: an UIExFrameASprite on the same object shows the state's sprite, a collider
/// takes the touches, and the bound Lua functions get the object on click, press and release. With
/// the scale on, a TweenScale grows the button while it is pressed.
/// </summary>
public class ExUIButton : UIButton
{
    public UIExFrameASprite sprite;
    public string atlasName;
    public LuaFunction ClickEvent;
    public UILabel label;
    public int normalIndex, pressedIndex;
    LuaFunction mPressEvent, mReleaseEvent;
    TweenScale mTweenScale;
    bool mScale;

    public TweenScale tweenScale => mTweenScale;
    public Color color { get { return sprite != null ? sprite.color : Color.white; } set { if (sprite != null) sprite.color = value; } }

    public static ExUIButton Create(GameObject parent)
    {
        UIExFrameASprite sp = UIExFrameASprite.Create("button", parent);
        ExUIButton btn = sp.gameObject.AddComponent<ExUIButton>();
        btn.sprite = sp;
        NGUITools.AddWidgetCollider(sp.gameObject);
        return btn;
    }

    /// <summary>A button (from the pool when it has one) called objName under parent. The four names are the
    /// sprites of atlasName for the normal, pressed, hover and disabled states; normalIndex and pressedIndex are
    /// the sprite's depth in the normal and pressed states.</summary>
    public static ExUIButton Create(string objName, GameObject parent, string normalS, string atlasName, string pressedS, string hoverS,
        string disableS, int normalIndex, int pressedIndex, bool hasTweenScale)
    {
        ExUIButton btn = ResCommon.instance.getButtonFromPool != null ? ResCommon.instance.getButtonFromPool() : null;
        if (btn == null) btn = Create(parent);
        else
        {
            btn.transform.parent = parent != null ? parent.transform : null;
            btn.transform.localPosition = Vector3.zero;
            btn.transform.localScale = Vector3.one;
            if (parent != null) btn.gameObject.layer = parent.layer;
        }
        btn.name = objName;
        btn.atlasName = atlasName;
        btn.normalSprite = normalS;
        btn.pressedSprite = pressedS;
        btn.hoverSprite = hoverS;
        btn.disabledSprite = disableS;
        btn.normalIndex = normalIndex;
        btn.pressedIndex = pressedIndex;
        btn.sprite.AtlasName = atlasName;
        btn.sprite.InitAtlas();
        if (hasTweenScale) btn.EnableScale(); else btn.DisableScale();
        btn.SetState(State.Normal, true);
        return btn;
    }

    public void EnableScale()
    {
        if (mTweenScale == null)
        {
            mTweenScale = gameObject.AddComponent<TweenScale>();
            mTweenScale.to = new Vector3(1.1f, 1.1f, 1f);
            mTweenScale.duration = 0.1f;
            mTweenScale.enabled = false;
        }
        mScale = true;
    }

    public void DisableScale()
    {
        mScale = false;
        if (mTweenScale != null) { mTweenScale.enabled = false; mTweenScale.factor = 0f; transform.localScale = mTweenScale.from; }
    }

    public void BindClickEvent(LuaFunction f) { ClickEvent = f; }
    public void BindPressEvent(LuaFunction f) { mPressEvent = f; }
    public void BindReleaseEvent(LuaFunction f) { mReleaseEvent = f; }

    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        if (sprite == null) return;
        string s = state == State.Pressed ? pressedSprite : state == State.Hover ? hoverSprite : state == State.Disabled ? disabledSprite : null;
        sprite.spriteName = string.IsNullOrEmpty(s) ? normalSprite : s;
        sprite.depth = state == State.Pressed ? pressedIndex : normalIndex;
    }

    void OnPress(bool pressed)
    {
        if (state == State.Disabled) return;
        SetState(pressed ? State.Pressed : State.Normal, false);
        if (mScale && mTweenScale != null) mTweenScale.Play(pressed);
        LuaFunction f = pressed ? mPressEvent : mReleaseEvent;
        if (f != null) f.Call(gameObject);
    }

    void OnClick()
    {
        if (state != State.Disabled && ClickEvent != null) ClickEvent.Call(gameObject);
    }
}

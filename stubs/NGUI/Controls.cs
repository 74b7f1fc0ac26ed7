// Stand-in for NGUI (Tasharen's UI plug-in, with the game's changes): buttons, sliders, input, key navigation, tweens.
using LuaInterface;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public State state;

    /// <summary>
    /// This stub only stores the new state. NGUI's UIButtonColor also starts the colour tween on
    /// its target for that state.
    /// </summary>
    public virtual void SetState(State state, bool immediate) { this.state = state; }
}

public class UIButton : UIButtonColor
{
    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
}

public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }
    public GameObject target;
    public string functionName;
    public Trigger trigger;
    public bool includeChildren;
}

public class UIButtonOffset : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover, pressed;
    public float duration = 0.2f;
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f), pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
}

public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;
    public bool onHover, onPress, onClick, onDoubleClick, onSelect, onDrag, onDrop, onSubmit, onScroll;
}

public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;
}

public class UIProgressBar : UIWidgetContainer
{
    public UIWidget foregroundWidget, backgroundWidget;
    public Transform thumb;
    [SerializeField] float mValue = 1f;

    /// <summary>
    /// This stub only clamps the value to 0..1. NGUI's setter also refreshes the foreground and
    /// thumb and notifies onChange listeners.
    /// </summary>
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public enum OnReturnKey { Default, Submit, NewLine }
    public enum EditboxAlign { Left, Center, Right }
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;
    public static UIInput selection;
    public UILabel label;
    public InputType inputType;
    public OnReturnKey onReturnKey;
    public KeyboardType keyboardType;
    public Validation validation;
    public EditboxAlign editBoxAlign;
    public bool hideInput, selectAllTextOnFocus = true;
    public int characterLimit;
    public string savedAs;
    public Color activeTextColor = Color.white, caretColor = Color.white, selectionColor = Color.white, cacheColor = Color.white;
    public OnValidate onValidate;
    public LuaFunction onChangeCallBack;
    public GameObject mIOSMoveObj;
    public string defaultText = "";
    public int cursorPosition, selectionStart, selectionEnd;
    [SerializeField] string mValue = "";

    public bool inputShouldBeHidden => hideInput;
    public UITexture caret => null;
    public bool isSelected { get { return selection == this; } set { if (value) selection = this; else if (selection == this) selection = null; } }

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (value == mValue) return;
            mValue = value;
            UpdateLabel();
            UIInput last = current;
            current = this;
            if (onChangeCallBack != null) onChangeCallBack.Call(mValue);
            current = last;
        }
    }

    public void SetHolderString(string text) { defaultText = text; UpdateLabel(); }
    public void BindInputMoveObj(GameObject go) { mIOSMoveObj = go; }

    /// <summary>Keeps the characters the validation and onValidate accept, up to characterLimit.</summary>
    public string Validate(string val)
    {
        if (string.IsNullOrEmpty(val)) return "";
        var sb = new System.Text.StringBuilder(val.Length);
        foreach (char c in val)
        {
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
            char ch = onValidate != null ? onValidate(sb.ToString(), sb.Length, c) : Valid(sb.Length, c);
            if (ch != 0) sb.Append(ch);
        }
        return sb.ToString();
    }

    char Valid(int pos, char c)
    {
        switch (validation)
        {
            case Validation.Integer: return char.IsDigit(c) || (c == '-' && pos == 0) ? c : (char)0;
            case Validation.Float: return char.IsDigit(c) || c == '.' || (c == '-' && pos == 0) ? c : (char)0;
            case Validation.Alphanumeric: case Validation.Username: return char.IsLetterOrDigit(c) ? c : (char)0;
            case Validation.Name: return char.IsLetter(c) || c == ' ' ? c : (char)0;
            default: return c;
        }
    }

    public void Submit() { UIInput last = current; current = this; SaveValue(); current = last; }
    public void RemoveFocus() { isSelected = false; }
    public void SaveValue() { if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, mValue); }
    public void LoadValue() { if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs); }

    public void UpdateLabel()
    {
        if (label == null) return;
        if (mValue.Length == 0) label.text = defaultText;
        else label.text = inputType == InputType.Password || hideInput ? new string('*', mValue.Length) : mValue;
    }
}

public class UIKeyNavigation : MonoBehaviour
{
    public enum Constraint { None, Vertical, Horizontal, Explicit }
    public static BetterList<UIKeyNavigation> list = new BetterList<UIKeyNavigation>();
    public static UIKeyNavigation current;
    public Constraint constraint;
    public GameObject onUp, onDown, onLeft, onRight, onClick, onTab;
    public bool startsSelected;

    public bool isColliderEnabled { get { Collider c = GetComponent<Collider>(); return enabled && c != null && c.enabled; } }

    void OnEnable() { list.Add(this); if (startsSelected && current == null) current = this; }
    void OnDisable() { list.Remove(this); if (current == this) current = null; }

    public GameObject GetLeft() => onLeft != null ? onLeft : constraint == Constraint.Vertical || constraint == Constraint.Explicit ? null : Get(Vector3.left, 1f, 2f);
    public GameObject GetRight() => onRight != null ? onRight : constraint == Constraint.Vertical || constraint == Constraint.Explicit ? null : Get(Vector3.right, 1f, 2f);
    public GameObject GetUp() => onUp != null ? onUp : constraint == Constraint.Horizontal || constraint == Constraint.Explicit ? null : Get(Vector3.up, 2f, 1f);
    public GameObject GetDown() => onDown != null ? onDown : constraint == Constraint.Horizontal || constraint == Constraint.Explicit ? null : Get(Vector3.down, 2f, 1f);

    /// <summary>The nearest other navigable object in direction myDir; x and y weigh the distance along each axis.</summary>
    public GameObject Get(Vector3 myDir, float x, float y)
    {
        GameObject best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < list.size; ++i)
        {
            UIKeyNavigation nav = list[i];
            if (nav == this || !nav.isColliderEnabled) continue;
            Vector3 d = nav.transform.position - transform.position;
            if (Vector3.Dot(myDir, d.normalized) < 0.707f) continue;
            d.x *= x; d.y *= y;
            if (d.sqrMagnitude < bestDist) { bestDist = d.sqrMagnitude; best = nav.gameObject; }
        }
        return best;
    }

    public void OnNavigate(KeyCode key)
    {
        GameObject go = key == KeyCode.LeftArrow ? GetLeft() : key == KeyCode.RightArrow ? GetRight()
            : key == KeyCode.UpArrow ? GetUp() : key == KeyCode.DownArrow ? GetDown() : null;
        if (go != null) current = go.GetComponent<UIKeyNavigation>();
    }

    public void OnKey(KeyCode key)
    {
        if (key == KeyCode.Tab && onTab != null) current = onTab.GetComponent<UIKeyNavigation>();
        else if (key == KeyCode.Return && onClick != null) UICamera.Notify(onClick, "OnClick", null);
        else OnNavigate(key);
    }
}

/// <summary>Moves factor from 0 to 1 (or back) over duration and applies the tweened value.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float factor;
    bool mForward = true;

    public void Play(bool forward) { mForward = forward; enabled = true; }

    /// <summary>
    /// The stub steps linearly, plays once and then disables itself. NGUI's UITweener also applies
    /// an animation curve, a start delay and loop or ping-pong styles, and it fires onFinished.
    /// </summary>
    void Update()
    {
        factor = Mathf.Clamp01(factor + (duration > 0f ? Time.deltaTime / duration : 1f) * (mForward ? 1f : -1f));
        OnUpdate(factor);
        if (factor == (mForward ? 1f : 0f)) enabled = false;
    }

    protected virtual void OnUpdate(float f) { }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float f)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, f);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tw = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        UIRect rect = go.GetComponent<UIRect>();
        tw.from = rect != null ? rect.alpha : 1f;
        tw.to = alpha;
        tw.duration = duration;
        tw.factor = 0f;
        if (duration <= 0f) { tw.OnUpdate(1f); tw.enabled = false; }
        else tw.Play(true);
        return tw;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

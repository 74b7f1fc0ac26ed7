// Stand-in for NGUI (Tasharen's UI plug-in, with the game's changes): UIPanel and its clip region, UIDrawCall, UIRoot.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, SoftClip }

    /// <summary>The game's per-frame draw-call flush; nothing is drawn here.</summary>
    public static void UpdateDc() { }
}

/// <summary>Clip region: baseClipRegion is (centre x, centre y, width, height) in the panel's space, and
/// clipOffset is where the scrolled content shows through it.</summary>
public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public int depth;
    public UIDrawCall.Clipping clipping;
    public Vector2 clipSoftness = new Vector2(4f, 4f);
    public bool alwaysOnScreen;
    public OnClippingMoved onClipMove;
    [SerializeField] Vector4 mClipRange;
    [SerializeField] Vector2 mClipOffset;

    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public float width => clipping != UIDrawCall.Clipping.None ? mClipRange.z : NGUITools.screenSize.x;
    public float height => clipping != UIDrawCall.Clipping.None ? mClipRange.w : NGUITools.screenSize.y;

    public void SetRect(float x, float y, float width, float height) { mClipRange = new Vector4(x, y, width, height); }

    public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280, manualHeight = 720;
    public bool fitWidth, fitHeight = true;

    /// <summary>As NGUI's: the root's scale makes the screen's height in virtual pixels 2 units, what its orthographic
    /// camera (size 1) sees.</summary>
    void Update()
    {
        float s = 2f / (Screen.height * pixelSizeAdjustment);
        transform.localScale = new Vector3(s, s, s);
    }

    /// <summary>Virtual pixels per screen pixel under the chosen fit.</summary>
    public float pixelSizeAdjustment
    {
        get
        {
            if (scalingStyle == Scaling.Flexible) return 1f;
            if (fitWidth && (!fitHeight || (float)Screen.width / Screen.height < (float)manualWidth / manualHeight))
                return (float)manualWidth / Screen.width;
            return (float)manualHeight / Screen.height;
        }
    }
}

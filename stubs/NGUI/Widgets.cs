// Stand-in for NGUI (Tasharen's UI plug-in, with the game's changes): rects, widgets, sprites, textures, labels, atlases.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }
    public enum AnchorType { Unified, BottomLeft }

    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;
    public AnchorType anchorType;
    [SerializeField] float mAlpha = 1f;

    public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

    /// <summary>
    /// Only points all four anchors at t, unlike NGUI, whose SetAnchor also resets and updates the
    /// anchors.
    /// </summary>
    public void SetAnchor(Transform t)
    {
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
    }
}

public class UIWidget : UIRect
{
    public delegate void OnVisibleChange(bool visible);

    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    public int depth;
    public Color color = Color.white;
    public bool ignorCaculateVisible;
    public bool dirty = true;
    public OnVisibleChange onVisibleChange;
    public UIPanel panel;
    bool mVisibleByPanel = true;

    /// <summary>Set by NGUITools.AddWidgetCollider: the BoxCollider follows the widget's size.</summary>
    public bool autoResizeBoxCollider;

    /// <summary>
    /// Width and height take any value, with no lower limit, unlike NGUI, which clamps them to the
    /// widget's minimum size.
    /// </summary>
    public int width { get { return mWidth; } set { mWidth = value; ResizeCollider(); } }
    public int height { get { return mHeight; } set { mHeight = value; ResizeCollider(); } }
    public override float alpha { get { return color.a; } set { color.a = value; } }

    public void SetVisibleByPanel(bool visible)
    {
        if (mVisibleByPanel == visible) return;
        mVisibleByPanel = visible;
        if (onVisibleChange != null) onVisibleChange(visible);
    }

    void ResizeCollider()
    {
        BoxCollider box = autoResizeBoxCollider ? GetComponent<BoxCollider>() : null;
        if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
    }

    /// <summary>
    /// Only this object and its parents are searched, and with no UIPanel among them it gives null,
    /// unlike NGUI, which creates a UI root and panel when none is found.
    /// </summary>
    public UIPanel CreatePanel()
    {
        if (panel == null)
            for (Transform t = transform; t != null && panel == null; t = t.parent) panel = t.GetComponent<UIPanel>();
        return panel;
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public Type type = Type.Simple;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Material material;
    public Shader shader;
    public Vector4 border;
    public string TexturePath;
    public string TextureName;
    public int power;
    public float radius;
    public int iterations;
    public bool Blur;

    void Start()
    {
        if (dirty && mainTexture == null && material == null && !string.IsNullOrEmpty(TexturePath) && !string.IsNullOrEmpty(TextureName)
            && ResCommon.instance.pushTextureIntoCreateContentList != null)
            ResCommon.instance.pushTextureIntoCreateContentList(this);
        dirty = false;
    }

    /// <summary>Gets the icon through ResCommon.getIcon; when it is still loading, tries once more when the load ends.</summary>
    public void GetTexture()
    {
        if (ResCommon.instance.getIcon != null) ResCommon.instance.getIcon(this, TextureName, TexturePath, () =>
        {
            if (this != null && mainTexture == null && material == null && ResCommon.instance.getIcon != null)
                ResCommon.instance.getIcon(this, TextureName, TexturePath, null);
        });
    }
}

public class UIFont : MonoBehaviour
{
    public UIAtlas atlas;
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Effect { None, Shadow, Outline, Outline8, DropShadow }

    /// <summary>The dynamic font labels without a bitmap font use (the engine stand-in's Font: advances only).</summary>
    public static Font defaultFont = new Font();
    [SerializeField] string mText = "";
    public int fontSize = 16;
    public UIFont bitmapFont;
    public FontStyle fontStyle;
    public Overflow overflowMethod;
    public Effect effectStyle;
    public NGUIText.Alignment alignment;

    public string text { get { return mText; } set { mText = value ?? ""; } }

    public static UILabel Create(GameObject parent) => Create(parent, "", 16);

    public static UILabel Create(GameObject parent, string text, int size)
    {
        UILabel lb = NGUITools.AddChild<UILabel>(parent);
        lb.name = "label";
        lb.text = text;
        lb.fontSize = size;
        return lb;
    }

    void Start()
    {
        if (bitmapFont != null && bitmapFont.atlas == null && ResCommon.instance.pushLabelIntoCreateContentList != null)
            ResCommon.instance.pushLabelIntoCreateContentList(this);
    }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
    public static char standardChar;
    public static string standardString;
}

public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;

    public void SetRect(int x, int y, int width, int height)
    {
        this.x = x; this.y = y; this.width = width; this.height = height;
    }
}

public class UIAtlas : MonoBehaviour
{
    /// <summary>The game's hook: the resource manager's owner → atlas-name map.</summary>
    public static Func<Dictionary<GameObject, string>> DelGetSpriteAtlasMap;
    public Material spriteMaterial;
    public Material grayMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public float CacheTime;
    public bool beWithPng;
    public FilterMode filterMode = FilterMode.Bilinear;
}

using LuaInterface;
using UnityEngine;

/// <summary>A widget drawn as a polygon through the given points, filled with a sprite of an atlas.</summary>
public class UIPolygon : UIWidget
{
    public Vector2[] points = new Vector2[0];
    public UIAtlas atlas;
    public string atlasName;
    public string spriteName;
    public LuaFunction ResLoadCallback;

    /// <summary>A child of parent called name whose size is the points' bounding box.</summary>
    public static UIPolygon Create(string name, GameObject parent, params Vector2[] pts)
    {
        UIPolygon p = NGUITools.AddChild<UIPolygon>(parent);
        p.name = name;
        p.points = pts ?? new Vector2[0];
        if (p.points.Length > 0)
        {
            Vector2 min = p.points[0], max = p.points[0];
            foreach (Vector2 v in p.points) { min = Vector2.Min(min, v); max = Vector2.Max(max, v); }
            p.width = Mathf.RoundToInt(max.x - min.x);
            p.height = Mathf.RoundToInt(max.y - min.y);
        }
        return p;
    }

    /// <summary>Fills the polygon with sprite spriteName of atlas atlasName; ResLoadCallback(this) is called once
    /// the atlas is there (at once when it is loaded already).</summary>
    public void SetRes(string atlasName, string spriteName)
    {
        this.atlasName = atlasName;
        this.spriteName = spriteName;
        atlas = null;
        if (ResCommon.instance.getAtlas == null) return;
        SetAtlas(ResCommon.instance.getAtlas(gameObject, atlasName, () =>
        {
            if (this != null && atlas == null && this.atlasName == atlasName) SetAtlas(ResCommon.instance.getAtlas(gameObject, atlasName, null));
        }));
    }

    void SetAtlas(UIAtlas a)
    {
        if (a == null) return;
        atlas = a;
        if (ResLoadCallback != null) ResLoadCallback.Call(this);
    }
}

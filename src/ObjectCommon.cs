using System.Collections.Generic;
using UnityEngine;

/// <summary>Lookups and helpers over object trees for the UI code and Lua.</summary>
public class ObjectCommon
{
    // Bundle folders, as ObjectSpawn names them for items and characters.
    public static readonly string ObjectAssetPath = "model/item/";
    public static readonly string PlayerAssetPath = "model/characters/";
    public static readonly string ObjectAnimationAssetPath = "model/item/animation/";
    public static readonly string PlayerAnimationAssetPath = "model/characters/animation/";

    /// <summary>The descendant of root called name (only the direct children when recursive is false), active or not; null if none.</summary>
    public static GameObject GetChild(GameObject root, string name, bool recursive = true)
    {
        if (root == null) return null;
        Transform t = root.transform;
        for (int i = 0; i < t.childCount; ++i)
            if (t.GetChild(i).name == name) return t.GetChild(i).gameObject;
        if (recursive)
            for (int i = 0; i < t.childCount; ++i)
            {
                GameObject go = GetChild(t.GetChild(i).gameObject, name, true);
                if (go != null) return go;
            }
        return null;
    }

    public static T GetChildComponent<T>(GameObject root, string name) where T : Component
    {
        GameObject go = GetChild(root, name);
        return go != null ? go.GetComponent<T>() : null;
    }

    public static UIRichlabel GetChildRichLabel(GameObject root, string name) => GetChildComponent<UIRichlabel>(root, name);
    public static UIAnchor GetAnchor(GameObject root, string name) => GetChildComponent<UIAnchor>(root, name);
    public static UILabel GetChildUILabel(GameObject root, string name) => GetChildComponent<UILabel>(root, name);
    public static ExUIButton GetChildUIButton(GameObject root, string name) => GetChildComponent<ExUIButton>(root, name);
    public static UIExFrameASprite GetChildUISprite(GameObject root, string name) => GetChildComponent<UIExFrameASprite>(root, name);

    /// <summary>The UISprite on the child called name (added when missing), set to sliced.</summary>
    public static UISprite AddSlicedSpriteComponent(GameObject root, string name)
    {
        GameObject go = GetChild(root, name);
        if (go == null) return null;
        UISprite sp = go.GetComponent<UISprite>() ?? go.AddComponent<UISprite>();
        sp.type = UIBasicSprite.Type.Sliced;
        return sp;
    }

    public static void SetActive(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active) go.SetActive(active);
    }

    public static void SetObjectAndChildrenLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetObjectAndChildrenLayer(t.GetChild(i).gameObject, layer);
    }

    /// <summary>For each name, the control on root's child of that name, picked in the order windows pass
    /// controls to Lua (UIInput, UISlider, ExUIButton, UIExFrameASprite, UITexture, UIRichlabel, UILabel,
    /// UIWidget, UIPanel), else the child itself; null for a name with no child.</summary>
    public static object[] GetControl(GameObject root, object[] names)
    {
        var result = new object[names.Length];
        for (int i = 0; i < names.Length; ++i)
        {
            GameObject go = GetChild(root, names[i] as string);
            if (go == null) continue;
            result[i] = (object)go.GetComponent<UIInput>() ?? (object)go.GetComponent<UISlider>() ?? go.GetComponent<ExUIButton>()
                ?? go.GetComponent<UIExFrameASprite>() ?? go.GetComponent<UITexture>() ?? go.GetComponent<UIRichlabel>()
                ?? go.GetComponent<UILabel>() ?? go.GetComponent<UIWidget>() ?? (object)go.GetComponent<UIPanel>() ?? go;
        }
        return result;
    }

    /// <summary>The nearest ancestor of go called name; null if none.</summary>
    public static GameObject GetParentGameObject(GameObject go, string name)
    {
        for (Transform t = go == null ? null : go.transform.parent; t != null; t = t.parent)
            if (t.name == name) return t.gameObject;
        return null;
    }
}

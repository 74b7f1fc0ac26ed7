// Stand-in for NGUI (Tasharen's UI plug-in, with the game's changes): NGUITools and BetterList (with the game's buffer pool).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static Vector2 screenSize => new Vector2(Screen.width, Screen.height);

    /// <summary>Makes "UI Root" (or "UI Root (3D)") with a UIRoot and a UIPanel, and its "Camera" child with the
    /// Camera and UICamera, all on layer; answers the root's panel. The 2D camera is orthographic of size 1, clipping
    /// from -10 to 10 (the UIRoot scales its virtual pixels to that size).</summary>
    public static UIPanel CreateUI(bool advanced3D, int layer)
    {
        var root = new GameObject(advanced3D ? "UI Root (3D)" : "UI Root");
        root.layer = layer;
        root.AddComponent<UIRoot>();
        UIPanel panel = root.AddComponent<UIPanel>();
        GameObject cam = AddChild(root);
        cam.name = "Camera";
        Camera c = cam.AddComponent<Camera>();
        c.cullingMask = 1 << layer;
        if (!advanced3D)
        {
            c.orthographic = true;
            c.orthographicSize = 1f;
            c.nearClipPlane = -10f;
            c.farClipPlane = 10f;
        }
        cam.AddComponent<UICamera>();
        return panel;
    }

    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    /// <summary>The game's addition: AddChild by component type name.</summary>
    public static Component AddChildComp(string typeName, GameObject parent)
    {
        GameObject go = AddChild(parent);
        go.name = typeName;
        return go.AddComponent(typeName);
    }

    /// <summary>A BoxCollider the size of the object's widget, and following it, so touches reach it.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            box.size = new Vector3(w.width, w.height, 0f);
            w.autoResizeBoxCollider = true;
        }
        return box;
    }
}

/// <summary>A list over a plain array with a settable size. With UsePool (the game's addition) a released buffer
/// goes to a pool shared by the lists of T and is taken again by a list that grows; Update drops buffers that have
/// not been taken for timeOut seconds.</summary>
public class BetterList<T>
{
    public static bool UsePool;
    public static float timeOut = 30f;
    static readonly List<KeyValuePair<T[], float>> s_Pool = new List<KeyValuePair<T[], float>>();

    public T[] buffer;
    public int size;

    public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

    public static void Update()
    {
        float now = Time.realtimeSinceStartup;
        s_Pool.RemoveAll(p => now - p.Value > timeOut);
    }

    static T[] Take(int min)
    {
        if (UsePool)
            for (int i = 0; i < s_Pool.Count; ++i)
                if (s_Pool[i].Key.Length >= min) { T[] b = s_Pool[i].Key; s_Pool.RemoveAt(i); return b; }
        return new T[min];
    }

    static void Give(T[] b)
    {
        if (!UsePool || b == null) return;
        Array.Clear(b, 0, b.Length);
        s_Pool.Add(new KeyValuePair<T[], float>(b, Time.realtimeSinceStartup));
    }

    void AllocateMore()
    {
        T[] b = Take(buffer == null ? 32 : Math.Max(buffer.Length << 1, 32));
        if (buffer != null && size > 0) Array.Copy(buffer, b, size);
        Give(buffer);
        buffer = b;
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();
        buffer[size++] = item;
    }

    public bool Remove(T item)
    {
        for (int i = 0; i < size; ++i)
            if (EqualityComparer<T>.Default.Equals(buffer[i], item))
            {
                --size;
                Array.Copy(buffer, i + 1, buffer, i, size - i);
                buffer[size] = default(T);
                return true;
            }
        return false;
    }
}

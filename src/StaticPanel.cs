using UnityEngine;

/// <summary>The FPS panel that StatHelper switches on and off: one object kept across scenes (what it draws is visual).</summary>
public class StaticPanel : MonoBehaviour
{
    static StaticPanel s_Instance;

    public static void CreateInstance()
    {
        if (s_Instance != null) return;
        var go = new GameObject("StaticPanel");
        DontDestroyOnLoad(go);
        s_Instance = go.AddComponent<StaticPanel>();
    }

    public static void Destroy()
    {
        if (s_Instance != null) Destroy(s_Instance.gameObject);
        s_Instance = null;
    }
}

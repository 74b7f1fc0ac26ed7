/*
 * Blends every material on the first child skinned mesh between two colours along a sine wave each
 * frame. Start records each material's colour so that SetEnable(false) can restore it. If there is
 * no skinned mesh or no _Color property, the component turns itself off.
 */
using UnityEngine;
/// <summary>
/// 模型三种颜色闪烁效果
/// </summary>
public class FlashObject : MonoBehaviour
{
    [SerializeField] private float frequency =2f;
    [SerializeField] private Color dstColor = Color.red;
    [SerializeField] private Color srcColor = Color.white;

    private Color[] rawColors;
    private Material[] materials;

    public void Start()
    {
        // Negative values become 0. A frequency of 0 holds the colour at the halfway blend,
        // because the sine term stays at 0.
        frequency = Mathf.Max(0f, frequency);
        
        SkinnedMeshRenderer skinnedMeshRenderer = transform.GetComponentInChildren<SkinnedMeshRenderer>();
        
        if (skinnedMeshRenderer != null)
        {
            materials = skinnedMeshRenderer.materials;

            if (materials != null && materials.Length > 0 && materials[0].HasProperty("_Color"))
            {
                rawColors = new Color[materials.Length];
                for (int i = 0; i < materials.Length; i++)
                {
                    rawColors[i] = materials[i].color;
                }
            } 
            else
            {
                QLog.LogWarning("Material doesn't have _Color property, can't use flashobject component!");
                enabled = false;
            }
        }
        else
        {
            enabled = false;
        }
    }

    public void Update()
    {
        for (int i = 0; i < materials.Length; i++)
        {
            // The blend weight 0.5·sin(π·f·t)+0.5 runs from 0 to 1. With f = 2 the weight is
            // sin(2πt) shifted, so the colour goes src→dst→src once a second. Real time is used,
            // so time scale does not affect it.
            materials[i].color = Color.Lerp(srcColor, dstColor, 0.5f * Mathf.Sin(Time.realtimeSinceStartup * frequency * Mathf.PI) + 0.5f);
        }
    }

    /// <summary>
    /// Turning it off restores to each material the colour recorded for it in Start.
    /// </summary>
    public void SetEnable(bool flag)
    {
        if (flag)
        {
            SkinnedMeshRenderer skinnedMeshRenderer = transform.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinnedMeshRenderer != null)
            {
                // Materials are fetched again here, but rawColors is not recorded again. Turning
                // the component off later restores the colours captured in Start.
                materials = skinnedMeshRenderer.materials;
                if (materials[0].HasProperty("_Color"))
                {
                    enabled = true;
                }
            }
        }
        else
        {
            enabled = false;

            //恢复颜色
            if (materials != null && materials.Length > 0 && materials[0].HasProperty("_Color"))
            {
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].color = rawColors[i];
                }
            }
        }
    }

    public void SetColor(Color src , Color dst)
    {
        srcColor = src;
        dstColor = dst;
    }

    /// <summary>
    /// No clamp is applied here, unlike Start. A negative value runs the same wave mirrored in
    /// time.
    /// </summary>
    public void SetFrequency(float fre)
    {
        frequency = fre;
    }
}

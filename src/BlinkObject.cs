/*
 * Makes a model flash by raising the "_intensity" float on the materials of its first
 * SkinnedMeshRenderer child and letting it fall back. SetEnable(true) re-reads the materials and
 * restarts the timer; Update then writes a value each frame until duration passes and calls
 * SetEnable(false), which restores intensity 1 and disables the component. Start disables the
 * component when there is no renderer or its first material lacks the property. Time is unscaled,
 * so the flash also plays while the time scale is zero.
 */
using UnityEngine;

public class BlinkObject : MonoBehaviour
{
    Material[] materials;
    float accuTime;
    float duration = 0.3f;
    float fromIntensity = 1.0f;
    float toIntensity = 6.0f;

    public BlinkObject()
    {
         
    }

    public void Start()
    {
        var subDirLight = transform.GetComponentInChildren<SkinnedMeshRenderer>();
        if (subDirLight != null)
        { 
            // Renderer.materials returns instances owned by this renderer, so the flash does not
            // change materials shared with other objects.
            materials = subDirLight.materials;
            accuTime = 0;

            if (materials == null || materials.Length == 0 || !materials[0].HasProperty("_intensity"))
            {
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
        // Half a sine wave over the duration sets the mix, so intensity peaks at toIntensity
        // midway and returns toward fromIntensity at the end.
        float curVal = Mathf.Lerp(fromIntensity, toIntensity, Mathf.Sin(accuTime / duration * Mathf.PI));
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i] != null)
            {
                materials[i].SetFloat("_intensity", curVal);
            }
        }

        // With duration 0.3 and toIntensity 6, accuTime 0.15 gives sine 1 and intensity 6, and
        // 0.075 gives about 1 + 5 × 0.71 ≈ 4.5.
        accuTime += Time.unscaledDeltaTime;
        if (accuTime >= duration)
        {
            SetEnable(false);
        }
    }

    public void SetEnable(bool flag)
    {
        if (flag)
        {
            var subDirLight = transform.GetComponentInChildren<SkinnedMeshRenderer>();
            if (subDirLight != null)
            {
                materials = subDirLight.materials;
                
                if (materials == null || materials.Length == 0 || materials[0].HasProperty("_intensity"))
                {
                    enabled = true;
                    accuTime = 0;
                }
                else
                {
                    enabled = false;
                }
            }
            else
            {
                enabled = false;
            }
        }
        else
        {
            enabled = false;
            // 1 is the resting value, matching fromIntensity, which SetArg also fixes at 1.
            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i] != null)
                {
                    materials[i].SetFloat("_intensity", 1);
                }
            }
        }
    }

    /// <summary>
    /// Changes apply from the next Update; they do not restart the timer, which SetEnable(true)
    /// does.
    /// </summary>
    public void SetArg(float dur, float to)
    {
        fromIntensity = 1.0f;
        duration = dur;
        toIntensity = to;
    }


}

/*
 * Blurs the frame at reduced resolution and composites the blur over the full-resolution source.
 * The source is downsampled by downSampleCount into one temporary, and material pass 0 renders
 * that into a second temporary. Pass 1 then combines the source with that result, which is bound
 * as _BlurTex. Both temporaries are released every frame.
 */
using System;
using UnityEngine;


public class MotionBlurScreenEffect : ImageEffectBase
{
    public int downSampleCount = 4;
    [Range(0, 1)]
    public float SampleDist = .26f;
    [Range(1, 5)]
    public float SampleStrength = 2.94f;

    /// <summary>
    /// Sets all three parameters at once; they take effect on the next OnRenderImage.
    /// </summary>
    public void init(int count, float dist, float strength)
    {
        this.downSampleCount = count;
        this.SampleDist = dist;
        this.SampleStrength = strength;
    }

    protected override void Start()
    {
        shader = ShaderManager.GetInstance().FindShader("T1/ScreenEffect/MotionBlurScreen_Effect_Shader");
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // A zero distance or zero strength skips the effect and copies the frame straight through.
        if (SampleDist != 0 && SampleStrength != 0)
        {
           // Integer division, so for example 1920x1080 with a count of 4 gives 480x270.
           int renderWidth = source.width / downSampleCount;
           int renderHeight = source.height / downSampleCount;

           material.SetFloat("_SampleDist", SampleDist);
           material.SetFloat("_SampleStrength", SampleStrength);

           RenderTexture buffer = RenderTexture.GetTemporary(renderWidth, renderHeight, 0, RenderTextureFormat.Default);
           buffer.filterMode = FilterMode.Bilinear;
           Graphics.Blit(source, buffer);
           RenderTexture buffer2 = RenderTexture.GetTemporary(renderWidth, renderHeight, 0, RenderTextureFormat.Default);
           buffer2.filterMode = FilterMode.Bilinear;
           Graphics.Blit(buffer, buffer2, material, 0);

           material.SetTexture("_MainTex", source);
           material.SetTexture("_BlurTex", buffer2);
           Graphics.Blit(source, destination, material, 1);
           RenderTexture.ReleaseTemporary(buffer);
           RenderTexture.ReleaseTemporary(buffer2);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }
}

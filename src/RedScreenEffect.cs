using UnityEngine;

/// <summary>
/// Red tint over the whole screen while enabled (ImageEffectManager.RedScreenEffect turns it on
/// and off), drawn like GrayScreenEffect with its own shader.
/// </summary>
public class RedScreenEffect : ImageEffectBase
{
    public float intensity = 1.0f;

    protected override void Start()
    {
        shader = ShaderManager.GetInstance().FindShader("T1/ScreenEffect/RedScreen_Effect_Shader");
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_intensity", intensity);
        Graphics.Blit(source, destination, material);
    }
}

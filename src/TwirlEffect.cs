using UnityEngine;

/// <summary>
/// Screen twirl (the water-wave effect of ImageEffectManager): a swirl of the screen image around
/// center (viewport units), inside radius, with strength factor. ImageEffectManager sets the
/// public fields right after adding the component.
/// </summary>
public class TwirlEffect : ImageEffectBase
{
    public Vector2 radius = new Vector2(0.3f, 0.3f);
    public float factor = 0.5f;
    public Vector2 center = new Vector2(0.5f, 0.5f);

    protected override void Start()
    {
        shader = ShaderManager.GetInstance().FindShader("T1/ScreenEffect/TwirlScreen_Effect_Shader");
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
        material.SetFloat("_Factor", factor);
        Graphics.Blit(source, destination, material);
    }
}

/*
 * Full-screen image effect that blits each frame through the base material, using the blur shader
 * that Start looks up by name.
 */
using UnityEngine;

[AddComponentMenu("Unity/ScreenEffects/BlurScreenEffectScript")]
[ExecuteInEditMode]
public class BlurScreenEffect : ImageEffectBase
{
	protected override void Start()
	{
		base.shader = ShaderManager.GetInstance().FindShader("T1/ScreenEffect/BlurScreen_Effect_Shader");
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, material);
	}
}

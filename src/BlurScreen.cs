/*
 * Renders camera output into a screen-sized ARGB32 render texture with a 24-bit depth buffer, then
 * shows it through a new blur-enabled UITexture under the UI root. GrepScene renders only the main
 * camera and returns null when there is none. GrepSceneAndUI renders the main, 3D and UI cameras
 * in that order into one texture, skipping any that are null.
 */
using UnityEngine;

public class BlurScreen
{
	public static UITexture GrepScene(int power, float radius, int iterations)
	{
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
		rt.useMipMap = false;
		rt.filterMode = FilterMode.Bilinear;
		if (Camera.main == null)
		{
			return null;
		}
		// The target is cleared right after the manual render so the camera draws to the screen
		// again.
		Camera.main.targetTexture = rt;
		Camera.main.Render();
		Camera.main.targetTexture = null;
		RenderTexture.active = null;

		return Blur(rt, power, radius, iterations);
	}

	private static UITexture Blur(RenderTexture rt, int power, float radius, int iterations)
	{
		GameObject go = new GameObject("Screen");
		Transform trans = go.transform;
        trans.parent = GameUIManager.instance.uiRoot.transform;
        // Scale and position are reset after reparenting so the texture sits at the root's origin.
        trans.localScale = Vector3.one;
		trans.localPosition = Vector3.zero;

		UITexture texture = go.AddComponent<UITexture>();
		texture.mainTexture = rt;
		texture.power = power;
		texture.radius = radius;
		texture.iterations = iterations;
		texture.Blur = true;

		return texture;
	}
	public static UITexture GrepSceneAndUI(int power, float radius, int iterations)
	{
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
		rt.useMipMap = false;
		rt.filterMode = FilterMode.Bilinear;
		if (Camera.main != null)
		{
			Camera.main.targetTexture = rt;
			Camera.main.Render();
			Camera.main.targetTexture = null;
			RenderTexture.active = null;
		}

		Camera cam3d = GameUIManager.instance.camera3D;
		if (cam3d != null)
		{
			cam3d.targetTexture = rt;
			cam3d.Render();
			cam3d.targetTexture = null;
			RenderTexture.active = null;
		}

		Camera cam = GameUIManager.instance.camera;
		if (cam != null)
		{
			cam.targetTexture = rt;
			cam.Render();
			cam.targetTexture = null;
			RenderTexture.active = null;
		}

		return Blur(rt, power, radius, iterations);
	}
}

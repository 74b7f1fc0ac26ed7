/*
 * Draws a jittered lightning bolt from this object to a target using the first LineRenderer among
 * its children. Start configures that renderer. Each Update calls UpdateLength to refresh the
 * vertex count, direction and spacing, then places both end vertices exactly and jitters the
 * middle ones along the line. SetChainTarget picks a fixed point, or a followed Transform plus an
 * offset. SetChainArg changes color, width, density and noise at runtime.
 */
using System;
using UnityEngine;

public class ChainLightingFx : MonoBehaviour {

	public float boltWidth = 0.15f;
	public float noise = 0.1f;
	public int segmentFactor = 5;
	public Color color = Color.blue;
	private static int maxLength = 15;
	public Vector3 targetPos;
	public Transform targetTrans;
	public Vector3 offsetPos;

	LineRenderer lineRenderer;

	int length;
	float sectionLen;
	Vector3 dir;

	Transform cachedTransform;
	public void Start()
	{
		LineRenderer[] lines = gameObject.GetComponentsInChildren<LineRenderer>(true);
		if(lines != null && lines.Length > 0)
		{
			lineRenderer = lines[0];
			lineRenderer.SetWidth(boltWidth, boltWidth);
			lineRenderer.SetColors(color, color);
			// length is still 0 here, so the first UpdateLength sets the real vertex count.
			lineRenderer.SetVertexCount(length);
			lineRenderer.receiveShadows = false;
			lineRenderer.castShadows = false;
			lineRenderer.useWorldSpace = true;
			cachedTransform = transform;
		}
		else
		{
			QLog.LogWarning("ChainLightingFx need a lineRender on gameObject, no lineRender found!!");
		}
	}

	public void Update()
	{
		if (lineRenderer != null) RenderLightning();
	}

	public void RenderLightning()
	{
		UpdateLength();

		cachedTransform.LookAt(targetPos);
		Vector3 point = Vector3.zero;
		for (int i = 0; i < length; ++i)
		{
			if (i == 0)
			{
				point = cachedTransform.position;
			}
			else if (i == length - 1)
			{
				point = targetPos;
			}
			else
			{
				Vector3 randomness = new Vector3(UnityEngine.Random.Range(-noise, noise), UnityEngine.Random.Range(-noise, noise), UnityEngine.Random.Range(-noise, noise));
				point = cachedTransform.position + dir * i * sectionLen + randomness;
			}
			lineRenderer.SetPosition(i, point);
		}
	}

	public void UpdateLength()
	{
		if(targetTrans != null)
			targetPos = targetTrans.position + offsetPos;

		float distance = Vector3.Distance(cachedTransform.position, targetPos);
		// For example, a distance of 2.3 with segmentFactor 5 rounds to 12 vertices, while a
		// distance of 4 gives 20, which is capped at 15. Any count under 3 becomes 3, which keeps
		// both ends plus one jittered point.
		int tmpLen = (int)Mathf.Round(distance * segmentFactor);

		// The vertex count is refreshed only when the rounded count changes. dir and sectionLen
		// follow the target on every update.
		if (length != tmpLen)
		{
			length = tmpLen;
			if (length > maxLength) length = maxLength;
			if (length <= 2) length = 3;


			lineRenderer.SetVertexCount(length);
		}
		sectionLen = distance / (length - 1);
		dir = Vector3.Normalize(targetPos - cachedTransform.position);
	}
	public void SetChainTarget(Vector3 targetP, Transform targetTra, Vector3 offset)
	{
		targetPos = targetP;
		targetTrans = targetTra;
		offsetPos = offset;
	}
	public void SetChainArg(Color clr, float width, int segmentFac, float noiseFac)
	{
		color = clr;
		boltWidth = width;
		segmentFactor = segmentFac;
		noise = noiseFac;
		if (lineRenderer != null) {
			lineRenderer.SetColors(color, color);
			lineRenderer.SetWidth(boltWidth, boltWidth);
		}
	}
}

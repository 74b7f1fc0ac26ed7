/*
 * Holds the mesh holder and material for one character part. GetSkinnedMeshRenderer instantiates
 * the holder's mesh content, assigns the material and returns its renderer as a
 * SkinnedMeshRenderer, while GetBoneNames returns the holder's bone list.
 */
using UnityEngine;


public class CharacterElement {
	public MeshHolder meshHolder;
	public Material material;
	
	public CharacterElement()
	{
		Reset();
	}
	public void Reset () {
		this.material = null;
		meshHolder = null;
	}
	
	public void LoadMeshAsset (Object mesh)
	{
		this.meshHolder = mesh as MeshHolder;
	}
	public void SetMaterial(Material mat)
	{
		// A null material is ignored, so the previous one is kept.
		if (mat!=null) this.material=mat;
	}
	public SkinnedMeshRenderer GetSkinnedMeshRenderer()
	{
		if(meshHolder == null)
		{
			QLog.LogWarning("GetSkinnedMeshRenderer null");
			return null;
		}
		GameObject go = GameObject.Instantiate(meshHolder.MeshContent) as GameObject;
		go.renderer.sharedMaterial = material;
		return (SkinnedMeshRenderer)go.renderer;
	}
	
	public string[] GetBoneNames()
	{
		return meshHolder.BoneContent;
	}
	
	
}

using UnityEngine;

/// <summary>
/// Asset stored in a character part bundle under the name "meshHolder": the mesh object to
/// instantiate (it carries the SkinnedMeshRenderer) and the bone names in skin-weight order.
/// </summary>
public class MeshHolder : ScriptableObject
{
    public GameObject MeshContent;
    public string[] BoneContent;
}

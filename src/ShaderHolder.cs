using UnityEngine;

/// <summary>
/// Asset stored in a model material bundle; names the shader the material is built with.
/// </summary>
public class ShaderHolder : ScriptableObject
{
    public string ShaderName;
}

// Stand-in for Unity's Standard Assets image-effect base class ImageEffectBase.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material m_Material;

    /// <summary>
    /// Empty here; Unity's version disables the effect when its shader is unsupported.
    /// </summary>
    protected virtual void Start() { }

    protected Material material
    {
        get
        {
            if (m_Material == null) m_Material = new Material(shader);
            return m_Material;
        }
    }

    protected virtual void OnDisable()
    {
        if (m_Material != null) DestroyImmediate(m_Material);
    }
}

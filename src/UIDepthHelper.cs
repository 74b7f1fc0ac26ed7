using UnityEngine;

/// <summary>Gives the effect (particles) under this object a render order among the NGUI widgets.</summary>
public class UIDepthHelper : MonoBehaviour
{
    public int depth;
}

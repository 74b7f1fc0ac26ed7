using UnityEngine;

/// <summary>Keeps this object turned the way the camera looks, so it faces the camera.</summary>
public class CameraFacingBillboard : MonoBehaviour
{
    public Camera m_Camera;

    void LateUpdate()
    {
        Camera cam = m_Camera != null ? m_Camera : Camera.main;
        if (cam != null) transform.rotation = cam.transform.rotation;
    }
}

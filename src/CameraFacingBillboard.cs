using UnityEngine;

/// <summary>Keeps this object turned the way the camera looks, so it faces the camera.</summary>
public class CameraFacingBillboard : MonoBehaviour
{
    void LateUpdate()
    {
        Camera cam = Camera.main;
        if (cam != null) transform.rotation = cam.transform.rotation;
    }
}

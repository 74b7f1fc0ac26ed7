using UnityEngine;

/// <summary>
/// Motor that AutoGateDoor requires on its object. No code calls into it; it only has to exist so
/// that RequireComponent adds it.
/// </summary>
public class WelrovoSimpleMotor : MonoBehaviour
{
}

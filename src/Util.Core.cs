using UnityEngine;

/// <summary>
/// Util's member that needs NGUI's UICamera.list and UICamera.debug (not in the NGUI stand-in yet).
/// </summary>
public static partial class Util
{
    /// <summary>
    /// Turns NGUI's event debugging (UICamera.debug: the object under the touch on screen) on or off
    /// on every UI camera.
    /// </summary>
    public static void SetUICameraDebug(bool flag)
    {
        for (int i = 0; i < UICamera.list.size; i++)
        {
            UICamera.list[i].debug = flag;
        }
    }
}

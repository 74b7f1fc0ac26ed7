/*
 * On each left mouse press, sends Shatter with this object's world origin to every component on
 * its GameObject.
 */
using UnityEngine;


public class MouseShatter : MonoBehaviour
{
    public void Update()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }
        Vector3 worldPos = transform.TransformPoint(Vector3.zero);
        SendMessage("Shatter", worldPos, SendMessageOptions.RequireReceiver);
    }
}
